/*
 * Builds a glare rating chart for a single observer. The base Create call runs first. The observer
 * is then placed at the configured center, and if it is valid its compass labels and then its rays
 * and badge are drawn. The result is returned as a bitmap of the transformed canvas.
 */
using System.Linq;
using Landeno.PhotometrySuite.Charts.DataInterface.GlareRatingChart;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using Point2D = Landeno.PhotometrySuite.Gfx.Interface.Point2D;

namespace Landeno.PhotometrySuite.Charts.GlareRatingChart;

internal class GlareRatingPointChart : GlareRatingChart, IGlareRatingPointChart
{
    private readonly GlareRatingDimensionsCalculator _dimensionsCalculator = new GlareRatingDimensionsCalculator();

    /// <summary>
    ///     This constructor is used by the factory
    /// </summary>
    public GlareRatingPointChart(IGlareRatingPointChartSettings settings) : base(settings)
    {
    }

    private IGlareRatingPointChartSettings GlareRatingPointChartSettings => (IGlareRatingPointChartSettings)Settings;

    public override IBitmapWrapper Create(GfxFormat gfxFormat)
    {
        base.Create(gfxFormat);
        // Every drawing step reads Observer.Position, so it is reset to Center on each call.
        GlareRatingPointChartSettings.Observer.Position = GlareRatingPointChartSettings.Center;
        if (GlareRatingPointChartSettings.Observer.IsValid)
        {
            var observerChart = new GlareRatingObserverChart(this, _dimensionsCalculator);
            DrawAngles(observerChart);
            DrawObserver(observerChart);
        }

        return new BitmapWrapper(((INonDrawable)Canvas).Transform());
    }

    private void DrawAngles(GlareRatingObserverChart observerChart)
    {
        observerChart.DrawCoordinateSystem(GlareRatingPointChartSettings, GlareRatingPointChartSettings.Observer);
    }

    private void DrawObserver(GlareRatingObserverChart observerChart)
    {
        // globalMax is this observer's own maximum, so its peak ray and badge can take the
        // global-maximum highlight. Max throws on an empty value list.
        observerChart.Draw(GlareRatingPointChartSettings, GlareRatingPointChartSettings.Observer, true, GlareRatingPointChartSettings.Observer.GlareRatingCalcResult.GlareRatingValues.Max());
    }
}
