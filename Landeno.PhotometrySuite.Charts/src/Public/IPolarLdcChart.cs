using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts.Public
{
	/// <summary>
	/// The polar light distribution chart as the old chart entry (Charts.Module) hands it out.
	/// Create draws it and gives the bitmap for a raster format (Png, Jpeg, Bmp).
	/// </summary>
	public interface IPolarLdcChart
	{
		bool IsAvailable();

		void ValidateAndThrow();

		IBitmapWrapper Create(GfxFormat gfxFormat);
	}
}
