/*
 * Holds a plot's axes and its curves. The major axis and abscissa are required and the minor axis
 * is optional; each constructor throws ArgumentNullException for a null axis it takes. Curves are
 * added and removed only through AddNewCurve and RemoveCurve, which attach and detach this plot's
 * handler on each curve's Samples collection. Points is a separate public collection that the
 * curve methods never touch.
 */
#nullable enable
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;

using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;

namespace Landeno.PhotometrySuite.Charts.Basics;

[DebuggerDisplay ("Curves ({" + nameof (Curves) + ".Count})")]
public class LinePlot
{
    private readonly ObservableCollection<Curve> _curves = [];

    public LinePlot (Axis majorAxis, Axis abcissa)
    {
        Abcissa = abcissa ?? throw new ArgumentNullException (nameof (abcissa));
        MajorAxis = majorAxis ?? throw new ArgumentNullException (nameof (majorAxis));
    }

    public LinePlot (Axis majorAxis, Axis minorAxis, Axis abcissa)
        : this (majorAxis, abcissa)
    {
        MinorAxis = minorAxis ?? throw new ArgumentNullException (nameof (minorAxis));
    }

    public Axis Abcissa { get; }

    /// <summary>
    /// Each access wraps the live list in a new read-only view, so callers see later additions but
    /// cannot modify it.
    /// </summary>
    public ReadOnlyObservableCollection<Curve> Curves => new (_curves);

    public Axis MajorAxis { get; }

    public Axis? MinorAxis { get; }

    public ObservableCollection<LinePlotSample> Points { get; } = [];

    public void RemoveCurve (Curve curve)
    {
        // Removing a curve that was never added is harmless: the unsubscribe does nothing and
        // Remove returns false. A curve added twice needs two removals, because each removal drops
        // one subscription and the first matching entry.
        curve.Samples.CollectionChanged -= SamplesCollectionChanged;
        _ = _curves.Remove (curve);
    }

    public void AddNewCurve (Curve curve)
    {
        // There is no duplicate check, so adding the same curve twice subscribes twice and lists
        // it twice.
        curve.Samples.CollectionChanged += SamplesCollectionChanged;
        _curves.Add (curve);
    }

    private void SamplesCollectionChanged (
        object? sender,
        NotifyCollectionChangedEventArgs e)
    {
        // The sender is matched to a curve by reference identity of its Samples collection, not by
        // equality.
        _ = _curves.FirstOrDefault (c => ReferenceEquals (c.Samples, sender));
    }
}
