/*
 * Holds parallel wavelength and intensity arrays and serializes each one separately with its own
 * count prefix. The Stream overloads wrap the stream in a BinaryReader or BinaryWriter and pass it
 * to the matching overload through the private Load and Save helpers.
 */
using System;
using System.IO;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Extensions;

namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public class SpectrumData : ISpectrumData
{
    #region Properties

    #region ISpectrumData

    public int[] WaveLengths { get; set; }

    public double[] Intensities { get; set; }

    #endregion

    #endregion

    #region Constructor

    /// <summary>
    /// Starts with two empty arrays rather than null.
    /// </summary>
    public SpectrumData()
        : this(Array.Empty<int>(), Array.Empty<double>())
    {}

    /// <summary>
    /// The given arrays are stored as they are, without copying.
    /// </summary>
    public SpectrumData(int[] waveLengths, double[] intensities)
    {
        WaveLengths = waveLengths;
        Intensities = intensities;
    }

    public SpectrumData(ISpectrumData data)
    {
        WaveLengths = data.WaveLengths.CreateCopy();
        Intensities = data.Intensities.CreateCopy();
    }

    #endregion

    #region Methods

    #region IO

    public void LoadIntensities(Stream stream)
    {
        Load(stream, LoadIntensities);
    }

    public void LoadIntensities(BinaryReader reader)
    {
        Intensities = reader.ReadDoubleArrayWithCount();
    }

    public void LoadWaveLengths(Stream stream)
    {
        Load(stream, LoadWaveLengths);
    }

    public void LoadWaveLengths(BinaryReader reader)
    {
        WaveLengths = reader.ReadIntArrayWithCount();
    }

    public void SaveIntensities(Stream stream)
    {
        Save(stream, SaveIntensities);
    }

    public void SaveIntensities(BinaryWriter writer)
    {
        writer.WriteArrayWithCount(Intensities);
    }

    public void SaveWaveLengths(Stream stream)
    {
        Save(stream, SaveWaveLengths);
    }

    public void SaveWaveLengths(BinaryWriter writer)
    {
        writer.WriteArrayWithCount(WaveLengths);
    }

    #endregion

    #region Private

    private static void Load(Stream stream, Action<BinaryReader> readAction)
    {
        // Disposing the reader also closes the passed stream, as BinaryReader does by default, so
        // a stream can serve only one call through these Stream overloads.
        using var reader = new BinaryReader(stream);
        readAction(reader);
    }

    private static void Save(Stream stream, Action<BinaryWriter> writeAction)
    {
        // Disposing the writer likewise closes the stream, so intensities and wavelengths cannot
        // both be written to one stream through the Stream overloads.
        using var writer = new BinaryWriter(stream);
        writeAction(writer);
    }

    #endregion

    #endregion
}
