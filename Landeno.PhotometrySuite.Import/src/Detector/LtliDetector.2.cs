/*
 * Detects LTLI content when the text contains "LTLI" anywhere; the StreamReader overload reads to
 * the end first.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import.Detector
{
	internal class LtliDetector : IPhotometryDetector
	{
		public PhotometryFileType GetFileType() => PhotometryFileType.Ltli;

		public bool IsFileType(StreamReader reader) => IsFileType(reader.ReadToEnd());

		public bool IsFileType(string text) => text.Contains("LTLI");
	}
}
