using System.Collections.Generic;
using System.Linq;

namespace Landeno.PhotometrySuite.Core.BaseFormat;

/// <summary>
/// One C plane of a distribution: its angle and the intensities at the gamma angles.
/// </summary>
public class Halfplane
{
    public Halfplane(double angle, double[] values)
    {
        Angle = angle;
        Values = values.ToArray();
    }

    public Halfplane(double angle, IEnumerable<double> values) : this(angle, values.ToArray())
    {
    }

    /// <summary>A plane at another angle with the values of <paramref name="source"/>.</summary>
    public Halfplane(double angle, Halfplane source) : this(angle, source.Values)
    {
    }

    public double Angle { get; set; }

    public double[] Values { get; set; }
}
