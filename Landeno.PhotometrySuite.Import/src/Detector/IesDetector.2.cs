/*
 * Detects IES content when the text contains "TILT=" anywhere; the StreamReader overload reads to
 * the end first.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import.Detector
{
	internal class IesDetector : IPhotometryDetector
	{
		public PhotometryFileType GetFileType() => PhotometryFileType.Ies;

		public bool IsFileType(StreamReader reader) => IsFileType(reader.ReadToEnd());

		public bool IsFileType(string text) => text.Contains("TILT=");
	}
}
