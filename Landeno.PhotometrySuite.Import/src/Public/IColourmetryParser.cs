namespace Landeno.PhotometrySuite.Import.Public
{
	/// <summary>
	/// Reads a spectral power distribution into the first equipment's spectrum.
	/// </summary>
	public interface IColourmetryParser : IPhotometryParser
	{
	}
}
