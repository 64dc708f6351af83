using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Parser;

/// <summary>
/// Reads rows of wavelength and emission value into the spectrum of the first equipment.
/// </summary>
internal class SpdParser : Parser
{
    public SpdParser(Encoding encoding, Validate validate) : base(encoding, validate)
    {
    }

    protected override IPhotometryData ReadData()
    {
        string str;
        var wavelengths = new List<double>();
        var emissionValues = new List<double>();
        while ((str = DataReader.ReadLine()) != null)
        {
            if (!TryParseText(ref LineIterator, str, out str))
                continue;

            // The first bad row stops reading and returns without assigning a spectrum. Rows
            // already read are discarded.
            if (!GetSpectralDataFromRow(str, wavelengths, emissionValues))
                return Data;
        }

        var spectrum = new Spectrum(wavelengths.ToArray(), emissionValues.ToArray());
        // Requires at least one equipment entry.
        Data.ChangeModel.Equipments[0].Spectrum = spectrum;
        return Data;
    }

    /// <summary>
    /// Converts the two numbers in the string into double values and adds them to the wavelengths and emission values lists.
    /// The numbers need to be separated by a space or a tab. After the emission value the rest of the
    /// row is ignored.
    /// </summary>
    /// <param name="row">The string to read the numbers from.</param>
    /// <param name="wavelengths">The wavelengths list. The first number will be added to this list.</param>
    /// <param name="emissionValues">The emission values list. The second number will be added to this
    /// list</param>
    private bool GetSpectralDataFromRow(string row, IList<double> wavelengths, IList<double> emissionValues)
    {
        // Consecutive separators and leading whitespace produce no entries. For example, "500  1.2"
        // reads two values.
        var values = row.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

        // Uses the current culture, so the decimal separator depends on the machine, unlike the
        // invariant helpers in the base class.
        if (values.Length == 0 || !double.TryParse(values[0], NumberStyles.Float, CultureInfo.CurrentCulture, out var wavelength))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, "Couldn't parse wavelength!"));
            return false;
        }

        // The length is checked before indexing, so a row holding only a wavelength fails here.
        if (values.Length < 2 || !double.TryParse(values[1], NumberStyles.Float, CultureInfo.CurrentCulture, out var emissionValue))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, "Couldn't parse emissionValue!"));
            return false;
        }

        wavelengths.Add(wavelength);
        emissionValues.Add(emissionValue);
        return true;
    }
}
