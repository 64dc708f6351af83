/*
 * Photometry formats a detector can report; zero means unrecognised.
 */
namespace Landeno.PhotometrySuite.Import.Public
{
	public enum PhotometryFileType
	{
		UnknownPhotometryType = 0,
		Eulumdat = 1,
		Eulumdat2 = 2,
		Ies = 3,
		CibseTm14 = 4,
		Ltli = 5
	}
}
