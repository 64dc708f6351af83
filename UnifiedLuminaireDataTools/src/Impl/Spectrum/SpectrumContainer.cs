/*
 * Holds one spectrum: its type, its color temperature and an intensity array over the standard
 * wavelengths. Callers can build it point by point with BeginEnterData, any number of EnterData
 * calls and then FinishEnterData, which sorts the collected points and interpolates them onto 81
 * wavelengths. The binary form stores only the type, the temperature and the intensities, and
 * loading restores the standard wavelengths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Spectrum;

public class SpectrumContainer : ItemBase, ISpectrumContainer
{
    #region Members

    /// <summary>
    /// Points collected between BeginEnterData and FinishEnterData, keyed by frequency.
    /// </summary>
    private readonly Dictionary<double, double> _tempData = new();
    private bool _creatingSpectrum;

    #endregion

    #region Properties

    #region ISpectrumContainer

    public double ColorTemperature { get; set; }

    public ISpectrumData Data { get; set; } = new SpectrumData();

    public SpectrumType Type { get; set; }

    #endregion

    #endregion

    #region Constructor

    public SpectrumContainer()
    {}

    public SpectrumContainer(SpectrumType type, double colorTemperature, double[] intensities)
        : this(type, colorTemperature, intensities, KnownSpectrumData.CreateStandardWaveLength())
    {}

    public SpectrumContainer(SpectrumType type, double colorTemperature, double[] intensities, int[] waveLengths)
    {
        Type = type;
        ColorTemperature = colorTemperature;
        Data.Intensities = intensities;
        Data.WaveLengths = waveLengths;
    }

    /// <summary>
    /// A new SpectrumData is built from the other container's data, so this container does not
    /// share the other's SpectrumData object.
    /// </summary>
    public SpectrumContainer(ISpectrumContainer other)
    {
        ColorTemperature = other.ColorTemperature;
        Type = other.Type;
        Data = new SpectrumData(other.Data);
    }

    #endregion

    #region Methods

    #region Public

    #region ISpectrumContainer

    public void BeginEnterData()
    {
        if (_creatingSpectrum)
            throw new InvalidStateException("BeginEnterData called while data entering is already running");

        _creatingSpectrum = true;
        _tempData.Clear();
    }

    public void EnterData(double frequency, double intensity)
    {
        // A repeated frequency overwrites the earlier intensity, so the last value entered wins.
        if (_tempData.ContainsKey(frequency)) _tempData[frequency] = intensity;
        else _tempData.Add(frequency, intensity);
    }

    public void FinishEnterData()
    {
        if (!_creatingSpectrum)
            throw new InvalidStateException("FinishEnterData called without beeing in enter data state");

        _creatingSpectrum = false;

        // If no points were entered, Data keeps its previous arrays.
        if (_tempData.Count == 0) return;

        Data.Intensities = new double[81];
        Data.WaveLengths = KnownSpectrumData.CreateStandardWaveLength();

        //sort values
        var tempData =
            _tempData.Select(x => new TempData { Frequency = x.Key, Intensity = x.Value })
                     .OrderBy(x => x.Frequency)
                     .ToList();

        //handle common cases
        if (tempData.Count == 1)
        {
            // A single point gives a flat spectrum with its intensity at all 81 wavelengths.
            for (var i = 0; i < 81; i++) Data.Intensities[i] = tempData[0].Intensity;
            return;
        }

        var last = tempData[^1];
        // A copy of the last point placed at 780 carries its intensity flat up to that end, so
        // wavelengths near the top still find an upper neighbour.
        if (last.Frequency < 780) tempData.Add(last with { Frequency = 780 });

        //interpolate the light value for every wavelength
        for (var i = 0; i < 81; i++)
        {
            var dCurrent = Data.WaveLengths[i];

            var j = tempData.FindLastIndex(y => y.Frequency < dCurrent);
            // FindLastIndex returns -1 for wavelengths at or below the first point; clamping to 0
            // makes them use the first segment, so they are extrapolated.
            j = j > 0 ? j : 0;
            var dMin = tempData[j].Frequency;
            var dMax = tempData[j + 1].Frequency;
            var dIntensityMin = tempData[j].Intensity;
            var dIntensityMax = tempData[j + 1].Intensity;

            double Calculate(double current)
            {
                var difference = dMax - dMin;
                // With points (400, 1.0) and (500, 2.0), wavelength 450 gives 50/100 * 1.0 + 1.0 =
                // 1.5 and wavelength 380 gives 0.8; points less than 5 apart yield the lower
                // intensity.
                if (difference < 5.0) return dIntensityMin;
                return (current - dMin) / difference * (dIntensityMax - dIntensityMin) + dIntensityMin;
            }

            Data.Intensities[i] = Calculate(dCurrent);
        }

        _tempData.Clear(); // empty the dictionary after all data is finished
    }

    #endregion ISpectrumContainer

    #region IO

    public override void Load(BinaryReader reader)
    {
        // The leading int32 is skipped on load and written as 0 by Save.
        reader.ReadInt32(); // reserved
        Type = reader.ReadEnum<SpectrumType>();
        ColorTemperature = reader.ReadDouble();
        Data.LoadIntensities(reader);
        Data.WaveLengths = KnownSpectrumData.CreateStandardWaveLength();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.Write(0); // reserved
        writer.WriteEnum(Type);
        writer.Write(ColorTemperature);
        Data.SaveIntensities(writer);
    }

    #endregion

    #endregion

    #endregion

    private sealed record TempData
    {
        #region Properties

        public double Frequency { get; set; }

        public double Intensity { get; set; }

        #endregion
    }
}
