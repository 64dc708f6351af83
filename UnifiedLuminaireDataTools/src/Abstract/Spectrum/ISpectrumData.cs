/*
 * Declares spectrum data as a wavelength array and an intensity array, each loaded and saved
 * separately.
 */
using System.IO;

namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

public interface ISpectrumData
{
    int[] WaveLengths { get; set; }
    double[] Intensities { get; set; }

    /// <summary>
    /// Each load and save has a Stream overload and a BinaryReader or BinaryWriter overload.
    /// </summary>
    void LoadIntensities(Stream stream);
    void LoadIntensities(BinaryReader reader);

    void LoadWaveLengths(Stream stream);
    void LoadWaveLengths(BinaryReader reader);

    void SaveIntensities(Stream stream);
    void SaveIntensities(BinaryWriter writer);

    void SaveWaveLengths(Stream stream);
    void SaveWaveLengths(BinaryWriter writer);
}
