using System;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Extensions;

namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public static class SpectrumGenerator
{
    #region Consts

    private const double BlackBodyH = 6.626176E-34;
    private const double BlackBodyC = 2.99792458E+8;
    private const double BlackBodyK = 1.380662E-23;

    /// <summary>
    /// C2 = h·c/k in m·K and C1 = 2π·h·c² in W·m², from the constants above.
    /// </summary>
    private const double BlackBodyC2 = 0.014387863142323088;
    private const double BlackBodyC1 = 3.741831626167616E-16;

    #endregion

    #region Methods

    /// <summary>
    /// Create a black body radiator discribed by its color temperature in Kelvin. Valid ranges are between 1000 K and 50000 K.
    /// </summary>
    /// <param name="kelvin">The color temperature between 1000 K and 50000 K</param>
    /// <exception cref="ArgumentOutOfRangeException">throws ArgumentOutOfRangeException if kelvin is out of the valid range.</exception>
    /// <returns>An ISpectrumContainer with Type BlackBodySpectrum, the given color temperature, the cie standard wave lengths as well as
    /// the calculated relative radiant power values for the black body radiator.</returns>
    public static ISpectrumContainer CreateBlackBodySpectrum(double kelvin)
    {
        if (kelvin is < 1000 or > 50000)
            throw new ArgumentOutOfRangeException(nameof(kelvin), PrimitiveConverterExtensions.ToString(kelvin), "kelvin must be between 1000 and 50000");

        // Exactly 3000 K uses the predefined spectrum instead of computing one.
        return kelvin == 3000 ? KnownSpectrumContainer.CreateBlackBody3000K() : GenerateBlackBodySpectrum(kelvin);
    }

    private static ISpectrumContainer GenerateBlackBodySpectrum(double kelvin)
    {
        var spectrum = new SpectrumContainer
        {
            Type = SpectrumType.BlackBodySpectrum,
            ColorTemperature = kelvin,
            Data = { WaveLengths = KnownSpectrumData.CreateStandardWaveLength(), Intensities = new double[81] }
        };

        var y380 = BlackBodyEnergy(380, kelvin);
        var y780 = BlackBodyEnergy(780, kelvin);

        // Normalises to the larger end value, not the peak. Where the peak lies between 380 and
        // 780 nm (about 3700–7600 K), values above 1 occur.
        var max = Math.Max(y380, y780);

        for (var i = 0; i < 81; ++i)
        {
            // i = 0…80 gives 380, 385, … 780 nm.
            var c = 380 + i * 5;
            spectrum.Data.Intensities[i] = BlackBodyEnergy(c, kelvin) / max;
        }

        return spectrum;
    }

    private static double BlackBodyEnergy(double waveLength, double temperature)
    {
        // Nanometres to metres.
        var wls = waveLength * 1E-9;
        // Planck's law: C1 / (λ⁵ · (e^(C2/(λT)) − 1)).
        return BlackBodyC1 / (Math.Pow(wls, 5.0) * (Math.Exp(BlackBodyC2 / (wls * temperature)) - 1.0));
    }

    #endregion
}
