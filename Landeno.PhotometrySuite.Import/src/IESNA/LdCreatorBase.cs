/*
 * Parses the raw IES string tokens for vertical angles, horizontal angles and intensities into
 * double lists. The type B and type C creators derived from this class then turn those lists into
 * half planes of the shared light distribution. The constructor stores the target distribution and
 * line position, then parses at once. CastToDoublesWasSuccessful records whether every token
 * parsed, so callers should check it before using the lists, which may be only partly filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Import.Base;

// ReSharper disable once CheckNamespace
namespace Landeno.PhotometrySuite.Import.IESNA
{
    internal class LdCreatorBase
    {
        /// <summary>
        /// The line position is only copied here and is never written back through the reference.
        /// </summary>
        protected LdCreatorBase(ref int lineIterator, int valuesPerHalfPlane, string[] vAngles, string[] hAngles, string[] values, bool readAsAbsValues, ILightDistributionImportExport ld)
        {
            Ld = ld;
            LineIterator = lineIterator;
            ValuesPerHalfPlane = valuesPerHalfPlane;
            VerticalAngles = new List<double>(vAngles.Length);
            HorizontalAngles = new List<double>(hAngles.Length);
            Values = new List<double>(values.Length);
            CastToDoublesWasSuccessful = TryCastToDoubles(vAngles, hAngles, values, readAsAbsValues);
        }

        protected int LineIterator { get; }
        protected ILightDistributionImportExport Ld { get; }

        public int ValuesPerHalfPlane     { get; protected set; }
        public List<double> Values        { get; protected set; }
        public List<double> VerticalAngles   { get; protected set; }
        public List<double> HorizontalAngles { get; protected set; }
        public bool CastToDoublesWasSuccessful { get; }

        private bool TryCastToDoubles(string[] angles, string[] planes, string[] values, bool readAsAbsValues)
        {
            /* Ld.VertikalAngles */
            foreach (var str in angles.Select(str => str.Trim(ImportConstants.TinyTrimCharacter)))
            {
                if (Parser.TryParseDouble(str, out var angle, readAsAbsValues))
                    VerticalAngles.Add(angle);
                else
                    return false;
            }

            // ValuesPerHalfPlane is replaced by the parsed vertical angle count, so the
            // constructor argument survives only when a vertical angle token fails to parse.
            ValuesPerHalfPlane = VerticalAngles.Count;

            /* Ld.HorizontalAngles */
            foreach (var str in planes.Select(str => str.Trim(ImportConstants.TinyTrimCharacter)))
            {
                if (Parser.TryParseDouble(str, out var angle, readAsAbsValues))
                    HorizontalAngles.Add(angle);
                else
                    return false;
            }

            // A single horizontal angle is set to 0, whatever its parsed value.
            if (HorizontalAngles.Count == 1)
                HorizontalAngles[0] = 0;

            /* Ld.Intensities */
            foreach (var str in values.Select(str => str.Trim(ImportConstants.TinyTrimCharacter)))
            {
                if (Parser.TryParseDouble(str, out var value, readAsAbsValues))
                    Values.Add(value);
                else
                    return false;
            }

            // A closing 360 plane duplicates the 0 plane, so the angle and its trailing block of
            // VerticalAngles.Count intensities are dropped. For example, planes 0, 180, 360 with 5
            // vertical angles and 15 values become 2 planes and 10 values.
            if (HorizontalAngles.Last().Equals(360d))
            {
                HorizontalAngles.Remove(HorizontalAngles.Last());
                Values.RemoveRange(Values.Count - VerticalAngles.Count, VerticalAngles.Count);
            }

            return true;
        }
    }
}
