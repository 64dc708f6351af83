using UnifiedLuminaireDataTools.Impl.Spectrum;

namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

/// <summary>
/// The standard wavelength grid: 380 to 780 nm in steps of 5 nm.
/// </summary>
public static class KnownSpectrumData
{
    public static int[] CreateStandardWaveLength()
    {
        var waveLengths = new int[SpectrumStandardValues.ValueCount];
        for (var i = 0; i < waveLengths.Length; i++)
            waveLengths[i] = SpectrumStandardValues.ValueFirst + i * SpectrumStandardValues.ValuesStep;
        return waveLengths;
    }
}

/// <summary>
/// Predefined spectra on the standard grid.
/// </summary>
public static class KnownSpectrumContainer
{
    private const double BlackBodyC1 = 3.741831626167616E-16;
    private const double BlackBodyC2 = 0.014387863142323088;
    private const double BlackBody3000K = 3000;

    /// <summary>
    /// A flat spectrum of 1 at every wavelength, e.g. a filter that lets all light through.
    /// </summary>
    public static ISpectrumContainer CreateOneSpectrum()
    {
        var intensities = new double[SpectrumStandardValues.ValueCount];
        for (var i = 0; i < intensities.Length; i++) intensities[i] = 1;
        return new SpectrumContainer(SpectrumType.ModifyingSpectrum, 0, intensities);
    }

    /// <summary>
    /// Planck's law at 3000 K, normalised to the larger of the values at 380 and 780 nm.
    /// </summary>
    public static ISpectrumContainer CreateBlackBody3000K()
    {
        var waveLengths = KnownSpectrumData.CreateStandardWaveLength();
        var max = Math.Max(Energy(SpectrumStandardValues.ValueFirst), Energy(SpectrumStandardValues.ValueLast));
        var intensities = waveLengths.Select(x => Energy(x) / max).ToArray();
        return new SpectrumContainer(SpectrumType.BlackBodySpectrum, BlackBody3000K, intensities, waveLengths);
    }

    private static double Energy(double waveLength)
    {
        var wls = waveLength * 1E-9;
        return BlackBodyC1 / (Math.Pow(wls, 5.0) * (Math.Exp(BlackBodyC2 / (wls * BlackBody3000K)) - 1.0));
    }
}
