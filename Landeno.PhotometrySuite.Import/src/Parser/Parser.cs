/*
 * Abstract base for text photometry parsers. Parse copies the input bytes into a fresh stream,
 * wraps them in a StreamReader with the configured encoding as DataReader, and lets the subclass's
 * ReadData fill the shared IPhotometryData. Instance helpers advance the shared line counter and
 * report null lines through Data's message handler, so Data must be set before ReadData runs.
 * Static helpers parse single tokens without messaging.
 */
using Landeno.PhotometrySuite.Import.Abstractions;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Parser;

internal abstract class Parser : IParser
{
    protected Parser(Encoding encoding, Validate validate)
    {
        Validate = validate;
        LineIterator = 0;
        LineContent = null;
        Encoding = encoding;
        UseFastInterpolation = false;
        // The default threshold comes from Std.PercentageTreshold; the longer constructor
        // overrides both defaults.
        LdcTypeThreshold = Core.MathFunctions.Std.PercentageTreshold;
    }

    protected Parser(Encoding encoding, bool useFastInterpolation, double ldcTypeThreshold, Validate validate) : this(encoding, validate)
    {
        UseFastInterpolation = useFastInterpolation;
        LdcTypeThreshold = ldcTypeThreshold;
    }

    protected Encoding Encoding { get; }

    protected Validate Validate { get; }

    protected IPhotometryData Data { get; private set; }

    public IPhotometryData ParseStream(MemoryStream stream, IPhotometryData data)
    {
        Data = data;
        // ToArray copies the whole buffer regardless of the source's Position, and disposing the
        // reader closes only the copy.
        var memoryStream = new MemoryStream(stream.ToArray());
        using (DataReader = new StreamReader(memoryStream, Encoding))
        {
            return ReadData();
        }
    }

    protected TextReader DataReader;
    protected string LineContent;
    protected int LineIterator;
    protected bool UseFastInterpolation;
    protected double LdcTypeThreshold;

    protected abstract IPhotometryData ReadData();

    protected bool TryParseInt(ref int lineIterator, string lineContent, out int number, string description = null, bool incrementIterator = true)
    {
        // The counter moves before any check, so it advances even for lines that fail to parse.
        if (incrementIterator)
            lineIterator++;

        number = -1;

        if (lineContent == null)
        {
            // Only a missing line is reported; text that fails to parse returns false without a
            // message.
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, new ParsingError(lineIterator, lineContent, description)));
            return false;
        }

        // Decimal commas become points for invariant parsing. With NumberStyles.Float, "3,0" reads
        // as 3, while "3,5" fails because integer parsing rejects non-zero fractions.
        lineContent = lineContent.Replace(',', '.');
        if (int.TryParse(lineContent, NumberStyles.Float, CultureInfo.InvariantCulture, out var i))
        {
            number = i;
            return true;
        }

        return false;
    }

    protected bool TryParseDouble(ref int lineIterator, string lineContent, out double number, string description = null, bool incrementIterator = true)
    {
        if (incrementIterator)
            lineIterator++;

        number = -1;

        if (lineContent == null)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, new ParsingError(lineIterator, lineContent, description)));
            return false;
        }

        lineContent = lineContent.Replace(',', '.');
        if (double.TryParse(lineContent, NumberStyles.Float, CultureInfo.InvariantCulture, out var i))
        {
            number = i;
            return true;
        }

        return false;
    }

    protected bool TryParseText(ref int lineIterator, string lineContent, out string content, char[] trimCharacters = null, string description = null)
    {
        lineIterator++;
        content = lineContent;

        if (lineContent == null)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, new ParsingError(lineIterator, lineContent, description)));
            return false;
        }

        // Without trim characters, the line is returned unchanged.
        if (trimCharacters != null && !trimCharacters.Equals(string.Empty))
            content = lineContent.Trim(trimCharacters);

        return true;
    }

    /// <summary>
    /// Sets Data before delegating, so the message helpers have a target.
    /// </summary>
    public IPhotometryData Parse(MemoryStream stream, IPhotometryData data)
    {
        Data = data;
        return ParseStream(stream, data);
    }

    //Im Falle von Unterteilung über mehrere Schwärzungsstufen, sollte true übergeben werden!
    public static bool TryParseInt(string str, out int number, bool asAbsValue = false)
    {
        number = -1;
        str = str.Replace(',', '.');
        // Unlike the instance version, NumberStyles.Integer rejects any decimal point, so "3,0"
        // fails here.
        if (!int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
            return false;

        // Math.Abs throws OverflowException for int.MinValue.
        number = asAbsValue ? Math.Abs(i) : i;
        return true;
    }

    public static bool TryParseDouble(string str, out double number, bool asAbsValue = false)
    {
        number = -1;
        str = str.Replace(',', '.');
        if (!double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out var i))
            return false;

        // With asAbsValue, "-12,5" yields 12.5; on failure, number stays -1.
        number = asAbsValue ? Math.Abs(i) : i;
        return true;
    }
}
