using Landeno.PhotometrySuite.Core.DataInterface;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// Fluxes integrated over a distribution. The Normalized values are per klm of the flux the
/// table refers to (lm/klm); the others are the same for relative photometry and in lm for
/// absolute photometry. Below is the lower hemisphere (gamma 0° to 90°), Above the upper.
/// </summary>
public class IntegratedFluxes
{
    public IntegratedFluxes(double normalizedBelow, double normalizedAbove, double factor, double ldcTypeThreshold)
    {
        NormalizedBelow = normalizedBelow;
        NormalizedAbove = normalizedAbove;
        Below = normalizedBelow * factor;
        Above = normalizedAbove * factor;
        LdcType = GetLdcType(ldcTypeThreshold);
    }

    public double NormalizedBelow { get; }

    public double NormalizedAbove { get; }

    public double NormalizedSum => NormalizedBelow + NormalizedAbove;

    public double Below { get; }

    public double Above { get; }

    public double Sum => Below + Above;

    /// <summary>Direct, indirect or direct-indirect; a hemisphere with a share below the
    /// threshold counts as dark.</summary>
    public LdcType LdcType { get; }

    /// <summary>Downward share of the flux (0..1).</summary>
    public double GetDownwardPercentage() => NormalizedSum > 0 ? NormalizedBelow / NormalizedSum : 0;

    /// <summary>Upward share of the flux (0..1).</summary>
    public double GetUpwardPercentage() => NormalizedSum > 0 ? NormalizedAbove / NormalizedSum : 0;

    private LdcType GetLdcType(double threshold)
    {
        if (NormalizedSum <= 0)
        {
            return LdcType.Standard;
        }

        if (GetUpwardPercentage() < threshold)
        {
            return LdcType.Direct;
        }

        return GetDownwardPercentage() < threshold ? LdcType.Indirect : LdcType.DirectIndirect;
    }
}

/// <summary>
/// A direction in the C-gamma system (degree).
/// </summary>
public struct CgDirection
{
    public CgDirection(double c, double g)
    {
        C = c;
        G = g;
    }

    public double C { get; set; }

    public double G { get; set; }

    public override string ToString() => $"C{C} G{G}";
}
