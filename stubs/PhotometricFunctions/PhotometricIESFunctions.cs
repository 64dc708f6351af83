// Stands in for PhotometricFunctions (an IES LM-63 text helper library outside this tree): reads
// the values that follow the TILT line of an IES file given as lines: the lamp count, lumens per
// lamp, the angle counts and the candela table, and gathers or removes the block of the 13 values
// when it spreads over several lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PhotometricFunctions
{
    public class PhotometricIESFunctions
    {
        private const int ValueCount = 13;

        /// <summary>Lumens per lamp (second value after TILT); -1 marks absolute photometry, 0 if none.</summary>
        public double GetLampLumen(List<string> lines) => ToDouble(Values(lines, ValueCount).ElementAtOrDefault(1));

        /// <summary>Number of lamps (first value after TILT), 0 if none.</summary>
        public int GetNumberOfLamps(List<string> lines) => (int)ToDouble(Values(lines, ValueCount).ElementAtOrDefault(0));

        /// <summary>The 13 values after TILT, gathered over as many lines as they take.</summary>
        public void GetMultipleUseLine(List<string> lines, ref string[] values)
        {
            var gathered = Values(lines, ValueCount);
            if (gathered.Count == ValueCount)
            {
                values = gathered.ToArray();
            }
        }

        /// <summary>Removes the lines the 13 values spread over after their first line.</summary>
        public void RemoveMultipleUseLine(ref List<string> lines)
        {
            var first = FirstValueLine(lines);
            if (first < 0 || first >= lines.Count)
            {
                return;
            }

            var count = Tokens(lines[first]).Length;
            var last = first;
            while (count < ValueCount && last + 1 < lines.Count)
            {
                last++;
                count += Tokens(lines[last]).Length;
            }

            lines.RemoveRange(first + 1, last - first);
        }

        /// <summary>The index of the line the candela values start on, -1 if the file has none.</summary>
        public int GetValuesStartIndex(List<string> lines)
        {
            var header = Values(lines, ValueCount);
            if (header.Count < ValueCount)
            {
                return -1;
            }

            // The candela values follow the 13 values, the vertical and the horizontal angles.
            var skip = ValueCount + (int)ToDouble(header[3]) + (int)ToDouble(header[4]);
            var index = FirstValueLine(lines);
            for (var seen = 0; index < lines.Count && seen < skip; index++)
            {
                seen += Tokens(lines[index]).Length;
            }

            return index < lines.Count ? index : -1;
        }

        /// <summary>The candela values per horizontal angle (key = its index), null if the table is missing.</summary>
        public void CreateDictonairyOfValues(List<string> lines, out Dictionary<int, List<string>> values)
        {
            values = null;
            var header = Values(lines, ValueCount);
            var start = GetValuesStartIndex(lines);
            if (start < 0)
            {
                return;
            }

            var vCount = (int)ToDouble(header[3]);
            var hCount = (int)ToDouble(header[4]);
            var table = lines.Skip(start).SelectMany(Tokens).ToList();
            if (vCount <= 0 || hCount <= 0 || table.Count < vCount * hCount)
            {
                return;
            }

            values = Enumerable.Range(0, hCount).ToDictionary(h => h, h => table.Skip(h * vCount).Take(vCount).ToList());
        }

        /// <summary>The line after TILT=NONE, or after the four tilt lines of TILT=INCLUDE; -1 without TILT.</summary>
        private static int FirstValueLine(List<string> lines)
        {
            var tilt = lines.FindIndex(line => line.TrimStart().StartsWith("TILT", StringComparison.InvariantCultureIgnoreCase));
            if (tilt < 0)
            {
                return -1;
            }

            return string.Compare("TILT=INCLUDE", lines[tilt].Trim(), StringComparison.InvariantCultureIgnoreCase) == 0 ? tilt + 5 : tilt + 1;
        }

        private static List<string> Values(List<string> lines, int count)
        {
            var first = FirstValueLine(lines);
            return first < 0 ? new List<string>() : lines.Skip(first).SelectMany(Tokens).Take(count).ToList();
        }

        private static string[] Tokens(string line) => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

        private static double ToDouble(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
    }
}

namespace PhotometricFunctions.Import
{
}
