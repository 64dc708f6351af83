/*
 * Reads a spectral power distribution as text lines of whitespace-separated numbers, the first a
 * wavelength and the second an emission value, with any further columns ignored. ReadData loops to
 * the end of the reader, skipping lines that TryParseText rejects and handing the rest to
 * GetSpectralDataFromRow, which appends to two parallel lists. The first row that fails to parse
 * stops the read and returns Data without a spectrum; otherwise the lists become a Spectrum on the
 * first equipment.
 */
using System.Globalization;
using System.Text;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Import.Base;
using Landeno.PhotometrySuite.Import.Public;
using MessageEventArgs = Landeno.PhotometrySuite.ErrorHandling.Public.MessageEventArgs;

namespace Landeno.PhotometrySuite.Import.Spectra;

/// <summary>
/// Read an .spd file.
/// </summary>
internal class SpdParser : Parser
{
    public SpdParser(Encoding encoding, Validate validate) : base(encoding, validate)
    {
    }

    /// <summary>
    /// Read file.
    /// </summary>
    protected override IPhotometryData ReadData()
    {
        string? lineContent;
        var wavelengths = new List<double>();
        var emissionValues = new List<double>();
        while ((lineContent = DataReader.ReadLine()) is not null)
        {
            // Rejected lines are skipped rather than ending the read.
            if (!TryParseText(ref LineIterator, lineContent, out lineContent)) continue;
            var success = GetSpectralDataFromRow(lineContent, wavelengths, emissionValues);
            if (!success) return Data;
        }

        var spectrum = new Core.BaseFormat.Spectrum(wavelengths.ToArray(), emissionValues.ToArray());
        Data.ChangeModel.Equipments[0].Spectrum = spectrum;
        return Data;
    }

    private bool GetSpectralDataFromRow(string row, IList<double> wavelengths, IList<double> emissionValues)
    {
        // Space and tab separate columns and runs of them count as one, so "380\t0.12" and "380
        // 0.12" both give two tokens.
        var splits = row.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Numbers parse with the invariant culture, so the decimal separator is a point.
        if (splits.Length < 1 || !double.TryParse(splits[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var wavelength))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, "Couldn't parse wavelength!"));
            return false;
        }

        if (splits.Length < 2 || !double.TryParse(splits[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var emissionValue))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, "Couldn't parse emissionValue!"));
            return false;
        }

        wavelengths.Add(wavelength);
        emissionValues.Add(emissionValue);

        return true;
    }
}
