namespace Landeno.PhotometrySuite.Core.BaseFormat;

/// <summary>
/// A spectral power distribution: emission values at wavelengths (nm).
/// </summary>
public class Spectrum
{
    public Spectrum(double[] wavelengths, double[] emissionValues)
    {
        Wavelengths = wavelengths;
        EmissionValues = emissionValues;
    }

    public double[] Wavelengths { get; }

    public double[] EmissionValues { get; }
}
