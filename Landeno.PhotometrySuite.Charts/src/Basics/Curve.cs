/*
 * Holds one plotted line series: an observable list of samples together with its label, the axis
 * it refers to, a stroke-and-fill style and a flag marking it as a closed polygon. Everything
 * except the sample list's contents is fixed at construction.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Basics;

namespace Landeno.PhotometrySuite.Charts.Basics;

[DebuggerDisplay("{RefAxis.ToString()} > {Text} > ({Samples.Count})")]
public class Curve {
    public ObservableCollection<LinePlotSample> Samples { get; } = new();

    /// <summary>
    /// initializes an empty instance of <see cref="Curve"/>
    /// </summary>
    public Curve(Axis refAxis, string text, StrokeAndFillStyle strokeAndFillStyle, bool isPolygon = false) {
        Text = text;
        Style = strokeAndFillStyle;
        RefAxis = refAxis;
        IsPolygon = isPolygon;
    }

    public Curve(ObservableCollection<LinePlotSample> samples, Axis refAxis, string description, StrokeAndFillStyle strokeAndFillStyle, bool isPolygon = false)
        : this(refAxis, description, strokeAndFillStyle, isPolygon) {
        // This runs after the chained constructor, so the supplied collection replaces the default
        // empty one and is kept as the same instance.
        Samples = samples;
    }

    public string Text { get; }
    public Axis RefAxis { get; }
    public bool IsPolygon { get; }
    public StrokeAndFillStyle Style { get; }
}
