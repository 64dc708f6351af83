/*
 * Detects CIBSE TM14 content when the text contains "CIBSE/1" anywhere; the StreamReader overload
 * reads to the end first.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import.Detector
{
	internal class CibseTm14Detector : IPhotometryDetector
	{
		public PhotometryFileType GetFileType() => PhotometryFileType.CibseTm14;

		public bool IsFileType(StreamReader reader) => IsFileType(reader.ReadToEnd());

		public bool IsFileType(string text) => text.Contains("CIBSE/1");
	}
}
