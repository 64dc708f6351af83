// Stands in for LuminaireGraphicsCreator of Landeno.Ralneren.LuminaireData.LuminaireDataTools (the
// lighting design program's luminaire data library, outside this tree): the polar LDC diagram of a
// luminaire read by LuminaireFileReader is drawn by the project's own charts (Charts.Module) and
// encoded as JPEG by its graphics factory.
using System.Drawing;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Gfx.Factory;

namespace Landeno.Ralneren.LuminaireData.LuminaireDataTools
{
    public static class LuminaireGraphicsCreator
    {
        /// <summary>The polar diagram as JPEG bytes of the given size.</summary>
        public static byte[] LoadPolarLdc(Eulumdat2Impl luminaire, Size size)
        {
            var settings = Landeno.PhotometrySuite.Charts.Module.ChartSettings.CreateForPolarLdc();
            settings.Dimensions = new CanvasSize(size.Width, size.Height);
            var chart = Landeno.PhotometrySuite.Charts.Module.Charts.CreatePolarLdcChart(luminaire.Data, settings);
            return new GfxFactory(GfxFormat.Jpeg).SaveToByteArray(chart.Create(GfxFormat.Png));
        }
    }
}
