using System.Collections.ObjectModel;
using System.Diagnostics;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts.Basics;

/// <summary>
/// A series of samples drawn against one axis, optionally as a polygon.
/// </summary>
[DebuggerDisplay("{RefAxis.ToString()} > {Text} > ({Samples.Count})")]
internal class Curve
{
    /// <summary>
    ///     Constructor
    /// </summary>
    public Curve(Axis refAxis, string text, IStrokeAndFillStyle strokeAndFillStyle, bool isPolygon = false)
    {
        Text = text;
        Style = strokeAndFillStyle;
        RefAxis = refAxis;
        IsPolygon = isPolygon;
    }

    /// <summary>
    ///     Constructor
    /// </summary>
    public Curve(ObservableCollection<LinePlotSample> samples, Axis refAxis, string description,
        IStrokeAndFillStyle strokeAndFillStyle, bool isPolygon = false) : this(refAxis, description, strokeAndFillStyle, isPolygon)
    {
        // Replaces the default empty collection with the caller's instance, so changes to that
        // collection show up in this curve.
        Samples = samples;
    }
    /// <summary>
    ///     The samples of this curve which should match the coordinate system
    /// </summary>
    public ObservableCollection<LinePlotSample> Samples { get; } = new();

    /// <summary>
    ///     The text/description of the curve
    /// </summary>
    public string Text { get; }

    /// <summary>
    ///     The axis this curves refers to
    /// </summary>
    public Axis RefAxis { get; }

    /// <summary>
    ///     Defines whether this curve is a polygon curve
    /// </summary>
    public bool IsPolygon { get; }

    /// <summary>
    ///     Defines the styling of the  curve
    /// </summary>
    public IStrokeAndFillStyle Style { get; }
}
