using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.LightDistributionChart;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Gfx.Bitmap;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;
using GfxFormat = Landeno.PhotometrySuite.Gfx.Factory.GfxFormat;
using IChart = Landeno.PhotometrySuite.Charts.Abstractions.Interfaces.IChart;

namespace Landeno.PhotometrySuite.Charts.Module;

/// <summary>
/// The old chart entry: the settings its callers start from.
/// </summary>
public static class ChartSettings
{
    public static IPolarLdcSettings CreateForPolarLdc()
    {
        return new PolarLdcSettings();
    }
}

/// <summary>
/// The old chart entry: the charts, drawn by the bitmap renderer.
/// </summary>
public static class Charts
{
    /// <summary>
    /// The settings must come from ChartSettings.CreateForPolarLdc.
    /// </summary>
    public static Public.IPolarLdcChart CreatePolarLdcChart(IPhotometryData data, IPolarLdcSettings settings)
    {
        return new RasterChart(new PolarLdcChart(data, (PolarLdcSettings)settings));
    }

    private sealed class RasterChart(IChart chart) : Public.IPolarLdcChart
    {
        public bool IsAvailable()
        {
            return chart.IsAvailable();
        }

        public void ValidateAndThrow()
        {
            chart.ValidateAndThrow();
        }

        /// <summary>
        /// The chart is drawn once as PNG and decoded; the caller encodes the bitmap in the format
        /// it saves. Vector formats have no bitmap and are refused.
        /// </summary>
        public IBitmapWrapper Create(GfxFormat gfxFormat)
        {
            if (gfxFormat is not (GfxFormat.Png or GfxFormat.Jpeg or GfxFormat.Bmp))
            {
                throw new NotSupportedException($"The format '{gfxFormat}' gives no bitmap.");
            }

            byte[] png = new BitmapRenderer(Abstractions.GfxBase.GfxFormat.PNG).SaveToByteArray(chart);
            return new BitmapWrapper(SKBitmap.Decode(png));
        }
    }
}
