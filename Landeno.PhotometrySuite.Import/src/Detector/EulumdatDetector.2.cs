/*
 * Recognises EULUMDAT content without a marker string, by checking that the header lines LdtParser
 * reads as numbers actually parse. The StreamReader overload reads the rest of the stream and
 * delegates to the string check, and any failed parse returns false at once.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import.Detector
{
	internal class EulumdatDetector : IPhotometryDetector
	{
		public PhotometryFileType GetFileType() => PhotometryFileType.Eulumdat;

		public bool IsFileType(StreamReader reader) => IsFileType(reader.ReadToEnd());

		public bool IsFileType(string text)
		{
			// "\r\n" is listed first so a Windows line break counts as one separator; otherwise
			// every pair of lines would have an empty line between them and all indices below
			// would shift.
			var lines = text.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);

			// EULUMDAT file contains at least 32 lines
			if (lines.Length < 32)
				return false;

			// Indices are zero-based. Index 0, the free-text first line, is not checked, and
			// neither are the text lines at indices 7 to 11.
			if (!int.TryParse(lines[1], out var value))
				return false;

			if (!int.TryParse(lines[2], out value))
				return false;

			if (!int.TryParse(lines[3], out value))
				return false;

			if (!double.TryParse(lines[4], out var valueDouble))
				return false;

			if (!int.TryParse(lines[5], out value))
				return false;

			if (!double.TryParse(lines[6], out valueDouble))
				return false;

			if (!double.TryParse(lines[12], out valueDouble))
				return false;

			if (!double.TryParse(lines[13], out valueDouble))
				return false;

			if (!double.TryParse(lines[14], out valueDouble))
				return false;

			if (!double.TryParse(lines[15], out valueDouble))
				return false;

			if (!double.TryParse(lines[16], out valueDouble))
				return false;

			if (!double.TryParse(lines[17], out valueDouble))
				return false;

			if (!double.TryParse(lines[18], out valueDouble))
				return false;

			if (!double.TryParse(lines[19], out valueDouble))
				return false;

			if (!double.TryParse(lines[20], out valueDouble))
				return false;

			if (!double.TryParse(lines[21], out valueDouble))
				return false;

			if (!double.TryParse(lines[22], out valueDouble))
				return false;

			if (!double.TryParse(lines[23], out valueDouble))
				return false;

			if (!double.TryParse(lines[24], out valueDouble))
				return false;

			// Index 25 is the equipment count. Indices 26, 28 and 31 are the count, flux and
			// connected load of a first equipment block, in the order LdtParser reads them.
			if (!int.TryParse(lines[25], out value))
				return false;

			if (!int.TryParse(lines[26], out value))
				return false;

			if (!double.TryParse(lines[28], out valueDouble))
				return false;

			if (!double.TryParse(lines[31], out valueDouble))
				return false;

			return true;
		}
	}
}
