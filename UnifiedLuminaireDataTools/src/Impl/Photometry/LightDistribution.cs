/*
 * Holds a photometric grid of C-plane angles and gamma angles, with intensity and luminance values
 * stored in flat arrays that run C-plane by C-plane (index = c * GAngles.Length + g). Assigning
 * IntensityValues recomputes the intensity maximum, the cutoff angles, the C90/C180/C270 plane
 * indices and the increment reset. Assigning LuminanceValues recomputes the luminance maximum.
 * Assigning the angle arrays recomputes nothing, so the angles must be set before the value
 * arrays, or the results come from the old grid.
 */
using System.Runtime.CompilerServices;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Impl.Photometry;
/// <inheritdoc />
public class LightDistribution : ILightDistribution
{
    /// <inheritdoc />
    public double[] CAngles { get; set; } = [];

    /// <inheritdoc />
    public double[] GAngles { get; set; } = [];

    /// <inheritdoc />
    public double[] LuminanceValues
    {
        get => luminanceValues;
        set
        {
            // The recalculation uses the CAngles and GAngles in place at the time of assignment.
            luminanceValues = value;
            CalculateLuminanceDependentParameters();
        }
    }
    private double[] luminanceValues = [];

    /// <inheritdoc />
    public double[] IntensityValues
    {
        get => intensityValues;
        set
        {
            intensityValues = value;
            CalculateIntensitiesDependentParameters();
        }
    }
    private double[] intensityValues = [];
    
    /// <inheritdoc />
    public double CutoffBelow { get; set; } = default;

    /// <inheritdoc />
    public double CutoffAbove { get; set; } = 180;

    /// <inheritdoc />
    public double GIncrement { get; set; } = default;

    /// <inheritdoc />
    public double CIncrement { get; set; } = default;

    /// <inheritdoc />
    public int C90Index { get; set; } = -1;

    /// <inheritdoc />
    public int C180Index { get; set; } = -1;

    /// <inheritdoc />
    public int C270Index { get; set; } = -1;

    /// <inheritdoc />
    public LdtSymmetry Symmetry { get; set; } = default;

    /// <inheritdoc />
    public double IMax { get; set; } = default;

    /// <inheritdoc />
    public double CIMax { get; set; } = default;

    /// <inheritdoc />
    public double GIMax { get; set; } = default;

    /// <inheritdoc />
    public double LuminanceMax { get; set; } = default;

    /// <inheritdoc />
    public double CLuminanceMax { get; set; } = default;

    /// <inheritdoc />
    public double GLuminanceMax { get; set; } = default;

    /// <inheritdoc />
    public void CalculateIntensitiesDependentParameters()
    {
        RecalculateMaxAndCutoffParams();
        RecalculateCIndexParams();
        RecalculateDeltaGParameters();
        RecalculateDeltaCParameters();
    }

    /// <inheritdoc />
    public void CalculateLuminanceDependentParameters()
    {
        // With no luminance values, all three results are reset to 0 and the scan is skipped.
        if (LuminanceValues.Length == 0)
        {
            LuminanceMax = 0;
            CLuminanceMax = 0;
            GLuminanceMax = 0;
            return;
        }

        LuminanceMax = 0;
        CLuminanceMax = 0;
        GLuminanceMax = 0;

        for (long c = 0; c < CAngles.Length; c++)
            {
                long offsetC = c * GAngles.Length;
                for (long g = 0; g < GAngles.Length; g++)
                {
                    long index = offsetC + g;
                    // A luminance array shorter than the grid ends the scan early, so cells past
                    // its end are ignored.
                    if (index >= LuminanceValues.Length)
                    {
                        return;
                    }
                    // Because the test is >=, a tie moves the result to the later cell, e.g. two
                    // equal peaks at c=0 and c=2 report the C angle of c=2.
                    if (LuminanceValues[index] >= LuminanceMax)
                    {
                        LuminanceMax = LuminanceValues[index];
                        CLuminanceMax = CAngles[c];
                        GLuminanceMax = GAngles[g];
                    }
                }
            }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateMaxAndCutoffParams()
    {
        var gCount = GAngles.Length;
        var cCount = CAngles.Length;

        // The outputs are reset before the scan, so values from an earlier call or from a file
        // never carry over.
        IMax = default;
        CIMax = default;
        GIMax = default;
        CutoffBelow = default;
        CutoffAbove = 180;

        for (var c = 0; c < cCount; c++)
        {
            var cVal = CAngles[c];
            var offset = c * gCount;

            for (var g = 0; g < gCount; g++)
            {
                var index = offset + g;
                if (index >= IntensityValues.Length)
                {
                    // The break leaves only the inner loop, but every later C plane has a larger
                    // offset, so it breaks at once too.
                    break;
                }
                var value = IntensityValues[index];
                var gVal = GAngles[g];

                // max tracking 
                if (value > IMax)
                {
                    IMax = value;
                    CIMax = cVal;
                    GIMax = gVal;
                }

                // cutoff below
                if (gVal < 90.05 && value > 0.001)
                {
                    // The result is the gamma angle after the lit one, e.g. with GAngles [0, 30,
                    // 60, 90] and light at 30, CutoffBelow becomes 60; at the last index the
                    // modulo wraps to GAngles[0].
                    var gNext = GAngles[(g + 1) % gCount];
                    CutoffBelow = Math.Max(CutoffBelow, gNext);
                }

                // cutoff above
                if (gVal > 89.95 && value > 0.001)
                {
                    // The result is the gamma angle before the lit one; at index 0 the modulo
                    // wraps to the last angle, and the smallest such angle wins.
                    var gPrev = GAngles[(g - 1 + gCount) % gCount];
                    CutoffAbove = Math.Min(CutoffAbove, gPrev);
                }
            }
        }

        // The clamps keep CutoffBelow at or under 90 and CutoffAbove at or over 90, e.g. a
        // CutoffBelow of 120 found in the data becomes 90.
        CutoffBelow = Math.Min(CutoffBelow, 90);
        CutoffAbove = Math.Max(CutoffAbove, 90);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateCIndexParams()
    {
        // The defaults treat the planes as evenly spread round the circle, e.g. 24 planes give 6,
        // 12 and 18; an angle within 0.05 of 90, 180 or 270 then replaces them.
        C90Index = CAngles.Length / 4;
        C180Index = CAngles.Length / 2;
        C270Index = 3 * CAngles.Length / 4;
        for (var i = 0; i < CAngles.Length; i++)
        {
            if (Math.Abs(CAngles[i] - 90) < 0.05)
            {
                C90Index = i;
                continue;
            }
            if (Math.Abs(CAngles[i] - 180) < 0.05)
            {
                C180Index = i;
                continue;
            }
            if (Math.Abs(CAngles[i] - 270) < 0.05)
            {
                C270Index = i;
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateDeltaGParameters()
    {
        // The increments are only cleared when the angles are uneven; when they are even, the
        // existing value is kept, not recalculated from the angles.
        if (!IsCoordsysEquidistant(GAngles))
        {
            GIncrement = default;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RecalculateDeltaCParameters()
    {
        if (!IsCoordsysEquidistant(CAngles))
        {
            CIncrement = default;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsCoordsysEquidistant(double[] parameters)
    {
        // An array with no angle or a single angle counts as evenly spaced.
        if (parameters.Length <= 1)
        {
            return true;
        }

        var delta = parameters[1] - parameters[0];
        for (var i = 2; i < parameters.Length; i++)
        {
            var curr = parameters[i];
            var prev = parameters[i - 1];
            // Each step is compared to the first one with a tolerance of 0.01, e.g. [0, 10, 20,
            // 30.5] fails at the last step, since 10.5 - 10 = 0.5.
            if (System.Math.Abs(curr - prev - delta) > 0.01)
            {
                return false;
            }
        }

        return true;
    }
}
