/*
 * Contract for one format detector: reports its type and tests a reader or text.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import.Detector
{
	public interface IPhotometryDetector
	{
		PhotometryFileType GetFileType();
		bool IsFileType(StreamReader reader);
		bool IsFileType(string text);
	}
}
