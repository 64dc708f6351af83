/*
 * Builds a single-observer glare rating chart. After the base chart's Create, the observer is
 * placed at the chart center; if it is valid, a GlareRatingObserverChart draws its degree labels
 * first and its rose second.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using System.Linq;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.GlareRatingChart;

public class GlareRatingPointChart(GlareRatingPointChartSettings settings)
    : GlareRatingChart(settings), IGlareRatingPointChart {
    private readonly GlareRatingDimensionsCalculator _dimensionsCalculator = new();
    /// <summary>
    /// Casts the base class's Settings back to the point-chart settings type.
    /// </summary>
    private GlareRatingPointChartSettings GlareRatingPointChartSettings => (GlareRatingPointChartSettings)Settings;

    public override bool Create() {
        base.Create();
        GlareRatingPointChartSettings.Observer.Position = GlareRatingPointChartSettings.Center;
        if (GlareRatingPointChartSettings.Observer.IsValid) {
            GlareRatingObserverChart observerChart = new GlareRatingObserverChart(this, _dimensionsCalculator);
            DrawAngles(observerChart);
            DrawObserver(observerChart);
        }

        return true;
    }

    private void DrawAngles(GlareRatingObserverChart observerChart) {
        observerChart.DrawCoordinateSystem(GlareRatingPointChartSettings, GlareRatingPointChartSettings.Observer);
    }

    private void DrawObserver(GlareRatingObserverChart observerChart) {
        // The observer's own maximum serves as globalMax, so its strongest rays get the max
        // strokes and, with HighlightGlobalMax, its central label is highlighted.
        observerChart.Draw(GlareRatingPointChartSettings,
            GlareRatingPointChartSettings.Observer,
            drawIndex: true,
            GlareRatingPointChartSettings.Observer.GlareRatingCalcResult.GlareRatingValues.Max());
    }
}
