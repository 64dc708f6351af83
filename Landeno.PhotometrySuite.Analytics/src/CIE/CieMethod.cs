using System;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

// ReSharper disable CompareOfFloatsByEqualityOperator

namespace Landeno.PhotometrySuite.Analytics.CIE;

/// <summary>
///     Provides methods to determine the CIE Class.
/// </summary>
public class CieMethod : ICieMethod
{
    /// <summary>
    ///     Gets the solid angles according to CIE.
    /// </summary>
    public static double[] SolidAngles = new double[] {0, 41.41, 60, 75.52, 90};

    /// <summary>
    ///     Attempts to get the CIE Class according to CIE 199:2011.
    /// </summary>
    /// <param name="data">The photometric data.</param>
    /// <param name="classification">If making the classification is possible it will be stored in this parameter.</param>
    /// <returns>True if a classification is possible otherwise false.</returns>
    public bool TryGetCIEClass(IPhotometryData? data, out string classification)
    {
        classification = "-";
        if (data is null)
        {
            return false;
        }

        if (data.Calculations.IntegratedFluxes.Sum.IsZero())
        {
            return false;
        }

        var ld = data.ReadModel.Leos[0].Photometry.LightDistribution;
        var calculator = (ILightDistributionCalculator) ld;
        double correction = 0;
        if (!calculator.IntegratedFluxes.NormalizedBelow.IsZero())
        {
            // Rounds half up to a whole percentage. Example: 0.676 becomes 67.6 + 0.5 = 68.1,
            // which floors to 68.
            correction = Math.Floor(
                calculator.IntegratedFluxes.GetDownwardPercentage() * 100 +
                0.5);
        }

        classification = $"{correction:F0}";
        return true;
    }

    /// <summary>
    ///     Gets the normalized luminous fluxes according to CIE.
    /// </summary>
    /// <param name="data">The photometric data.</param>
    public double[] GetCIENormalizedLuminousFluxes(IPhotometryData data)
    {
        var calculator = (ILightDistributionCalculator) data.ReadModel.Leos[0].Photometry.LightDistribution;
        var values = new double[SolidAngles.Length];
        // The loop stops one short because each zone needs an upper angle. Index 4 is filled only
        // from the upward flux below.
        for (var i = 0; i < values.Length - 1; i++)
        {
            values[i] = calculator.GetFluxZone(SolidAngles[i], SolidAngles[i + 1], true);
        }

        // An upward flux below 1 is folded into the last downward zone, and index 4 stays 0.
        if (calculator.IntegratedFluxes.Above < 1)
        {
            values[3] += calculator.IntegratedFluxes.Above;
        }
        else
        {
            values[4] = calculator.IntegratedFluxes.Above;
        }


        return values;
    }

    /// <summary>
    ///     Gets the luminous fluxes for the UTE (TE factor).
    /// </summary>
    /// <param name="data">The photometric data.</param>
    public double[] GetCIELuminousFluxesForUTE(IPhotometryData data)
    {
        var calculator = (ILightDistributionCalculator) data.ReadModel.Leos[0].Photometry.LightDistribution;
        var ie = GetCIENormalizedLuminousFluxes(data);
        var iEtf = new double[ie.Length];
        var downRatio = calculator.IntegratedFluxes.GetDownwardPercentage();
        // Example: NormalizedSum 1000 and a downward share of 0.8 give a divisor of 80. A zone
        // flux of 200 becomes 250.
        var ie10 = calculator.IntegratedFluxes.NormalizedSum / 10;

        // With no downward share the result is all zeros, which avoids dividing by zero.
        if (!downRatio.IsZero())
        {
            var emteValue = ie10 * downRatio;
            for (var iE = 0; iE < iEtf.Length; iE++)
            {
                iEtf[iE] = ie[iE] * 100 / emteValue;
            }
        }

        return iEtf;
    }

    /// <summary>
    ///     Gets the <see cref="CieFluxes" /> for the Luminous Photometry
    /// </summary>
    /// <param name="data">The photometric data.</param>
    /// <param name="asRelativeValues">
    ///     <b>False</b> : the values are calculated based on the maximum luminous flux of the ldt;
    ///     otherwise <b>true</b>.
    /// </param>
    /// <returns>An instance of <see cref="CieFluxes" /> with the calculated values.</returns>
    public CieFluxes GetCieFluxes(IPhotometryData data, bool asRelativeValues = false)
    {
        var ld = data.ReadModel.Leos[0].Photometry.LightDistribution;
        return this.GetCieFluxes(ld, asRelativeValues);
    }

    /// <summary>
    /// Gets the <see cref="CieFluxes"/> for the photometry using a precomputed <see cref="ILightDistribution"/>.
    /// </summary>
    /// <param name="ld">The light distribution (maybe derived from <see cref="IPhotometryData.Calculations"/>).</param>
    /// <param name="asRelativeValues"><c>False</c>: returns luminous fluxes (CIE 127); <c>true</c>: returns relative fluxes (CIE 40).</param>
    /// <returns>An instance of <see cref="CieFluxes"/> with the calculated values.</returns>
    public CieFluxes GetCieFluxes(ILightDistribution ld, bool asRelativeValues = false)
    {
        var calculator = (ILightDistributionCalculator) ld;
        var x = new double[10];
        // x[i] is the cumulative flux from 0° to i·10°. x[0] stays 0 and is never read.
        for (var i = 1; i < x.Length; i++)
        {
            x[i] = calculator.GetFluxZone(0, i * 10, false);
        }

        // The weights in fc1 and fc3 each sum to 1, blending neighbouring cumulative zones. Abs
        // keeps the blend non-negative.
        var fc1 = Math.Abs(-0.0605 * x[3] + 0.9801 * x[4] + 0.0804 * x[5]);
        var fc2 = Math.Abs(x[6]);
        var fc3 = Math.Abs(0.3241 * x[7] + 0.7995 * x[8] - 0.1236 * x[9]);
        var fc4 = Math.Abs(x[9]);
        var fc = calculator.GetFluxZone(0, Std.G180Degree, false);
        // Only absolute photometry asked for relative values is rescaled. Everything else returns
        // the raw zone fluxes.
        if (!ld.IsAbsolutePhotometry || !asRelativeValues)
        {
            return new CieFluxes
            {
                Fc = fc,
                Fc1 = fc1,
                Fc2 = fc2,
                Fc3 = fc3,
                Fc4 = fc4
            };
        }

        // Scales to the reference flux. Example: a TotalFlux twice Std.ReferenceFlux gives a
        // factor of 0.5. A TotalFlux of 0 makes it infinite.
        var fcFactor = 1d / (ld.TotalFlux / Std.ReferenceFlux);

        return new CieFluxes
        {
            Fc = fc * fcFactor,
            Fc1 = fc1 * fcFactor,
            Fc2 = fc2 * fcFactor,
            Fc3 = fc3 * fcFactor,
            Fc4 = fc4 * fcFactor
        };
    }

    /// <summary>
    ///     Gets the flux codes according to <see cref="CieFluxes" />.
    /// </summary>
    /// <param name="data">The photometric data.</param>
    /// <param name="flux">The optional flux value.</param>
    /// <returns>An instance of FluxCode with the calculated values.</returns>
    public FluxCode GetFluxCode(IPhotometryData data, double flux = 0)
    {
        var ld = data.ReadModel.Leos[0].Photometry.LightDistribution;
        // A flux of 0 means "not given", and the distribution's total flux is used instead.
        if (flux.IsZero())
        {
            flux = ld.TotalFlux;
        }

        return this.GetCieFluxes(data).GetFluxCode(flux, ld.IsAbsolutePhotometry);
    }

    /// <summary>
    ///     Gets the CIE Luminaire Class according to CIE 40:1978.
    /// </summary>
    /// <exception cref="ArgumentNullException">data</exception>
    public LuminaireClass GetCIELuminaireClass(IPhotometryData data)
    {
        if (data is null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        var calculator = (ILightDistributionCalculator) data.ReadModel.Leos.First().Photometry.LightDistribution;
        var uh = calculator.IntegratedFluxes.GetUpwardPercentage();
        var dh = calculator.IntegratedFluxes.GetDownwardPercentage();
        // Classes are tested in order and their ranges overlap, so the first match wins. Example:
        // exactly 0.1 up and 0.9 down is Class_1.
        if (uh <= 0.1 && dh >= 0.9)
        {
            return LuminaireClass.Class_1;
        }

        if (uh >= 0.1 && uh <= 0.4 && dh <= 0.9 && dh >= 0.6)
        {
            return LuminaireClass.Class_2;
        }

        // Class_3 requires an exact 50/50 split. Any deviation falls through to Class_4.
        if (uh.Equals(0.5) && dh.Equals(0.5))
        {
            return LuminaireClass.Class_3;
        }

        if (uh >= 0.4 && uh <= 0.6 && dh <= 0.6 && dh >= 0.4)
        {
            return LuminaireClass.Class_4;
        }

        if (uh >= 0.6 && uh <= 0.9 && dh <= 0.4 && dh >= 0.1)
        {
            return LuminaireClass.Class_5;
        }

        if (uh >= 0.9 && dh <= 0.1)
        {
            return LuminaireClass.Class_6;
        }

        // Reached when the up and down shares fit no range, for example when they do not sum to 1.
        return LuminaireClass.NotClassified;
    }
}
