/*
 * Contract for finding a photometry file type from a file name or stream content.
 */
using System.IO;

namespace Landeno.PhotometrySuite.Import.Public
{
	public interface IPhotometryFileTypeDetector
	{
		PhotometryFileType GetPhotometryTypeByExtension(string filename);
		PhotometryFileType GetPhotometryTypeByContent(MemoryStream stream);
	}
}
