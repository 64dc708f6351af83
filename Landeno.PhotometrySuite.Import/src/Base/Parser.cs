/*
 * Shared base for line-oriented photometry parsers. Parse or ParseStream stores the target data,
 * copies the stream, opens the copy as a StreamReader in DataReader with the configured encoding,
 * and calls the subclass's ReadData. ReadData pulls lines one by one and parses them with the
 * helpers here. LineIterator and LineContent are shared state that the subclass passes by ref and
 * out, so each helper call advances the line count used in error reports. Errors go to
 * Data.MsgHandler rather than being thrown.
 */
namespace Landeno.PhotometrySuite.Import.Base;

internal abstract class Parser : IParser
{
    /// <summary>
    /// Set only inside ParseStream and disposed when ReadData returns, so all reading has to happen
    /// within ReadData.
    /// </summary>
    protected TextReader DataReader = null!;
    protected string? LineContent;
    protected int LineIterator;
    protected bool UseFastInterpolation;
    /// <summary>
    /// CibseParser passes this on when it creates the light distribution; the shorter constructor
    /// defaults it to Std.PercentageTreshold.
    /// </summary>
    protected double LdcTypeThreshold;

    protected abstract IPhotometryData ReadData();

    protected Parser(System.Text.Encoding encoding, Validate validate) 
    {
        Validate = validate;
        LineIterator = 0;
        LineContent = null;
        Encoding = encoding;
        UseFastInterpolation = false;
        LdcTypeThreshold = Std.PercentageTreshold;
    }

    protected Parser(Encoding encoding, bool useFastInterpolation, double ldcTypeThreshold, Validate validate)
        : this(encoding, validate) 
    {
        UseFastInterpolation = useFastInterpolation;
        LdcTypeThreshold = ldcTypeThreshold;
    }

    protected Encoding Encoding { get; }
    protected Validate Validate { get; }

    protected IPhotometryData Data { get; private set; } = null!;

    public IPhotometryData ParseStream(MemoryStream stream, IPhotometryData data) 
    {
        Data = data;
        // ToArray copies the whole buffer regardless of the stream's Position, so reading always
        // starts at the first byte and the caller's stream position is left unchanged.
        var ldtFile = new MemoryStream(stream.ToArray());
        using var sr = DataReader = new StreamReader(ldtFile, Encoding);
        return ReadData();
    }

    /// <summary>
    /// Counts the line before checking it, so an error names the line just read. A null line,
    /// meaning the reader ran out, is reported as an error. Text that does not parse returns false
    /// with number -1 and sends no message.
    /// </summary>
    protected bool TryParseInt(
        ref int lineIterator, string lineContent, out int number,
        string? description = null, bool incrementIterator = true) 
    {
        if (incrementIterator) {
            lineIterator++;
        }

        number = -1;
        if (lineContent == null) {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    new ErrorHandling.Public.ParsingError(lineIterator, lineContent, description)));

            return false;
        }

        lineContent = lineContent.Replace(',', '.');

        // With NumberStyles.Float an integer may carry a zero fraction, so "12,0" becomes "12.0"
        // and gives 12, while "12,5" fails.
        if (int.TryParse(lineContent, NumberStyles.Float, CultureInfo.InvariantCulture,
                out var parsedNumber)) {
            number = parsedNumber;
            return true;
        }

        return false;
    }

    protected bool TryParseDouble(ref int lineIterator, string lineContent, out double number,
        string? description = null, bool incrementIterator = true)
    {
        if (incrementIterator) {
            lineIterator++;
        }

        number = -1;
        if (lineContent == null) {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    new ErrorHandling.Public.ParsingError(lineIterator, lineContent, description)));
            
            return false;
        }

        lineContent = lineContent.Replace(',', '.');

        if (double.TryParse(lineContent, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedNumber)) {
            number = parsedNumber;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Always advances the line count. A null line is reported and gives false, and trimming
    /// happens only when characters are passed.
    /// </summary>
    protected bool TryParseText(
        ref int lineIterator,
        string lineContent,
        out string content,
        char[]? trimCharacters = null,
        string? description = null) 
    {
        lineIterator++;
        content = lineContent;
        if (lineContent == null) {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    new ErrorHandling.Public.ParsingError(lineIterator, lineContent, description)));
            return false;
        }

        if (trimCharacters != null && !trimCharacters.Equals(string.Empty)) {
            content = lineContent.Trim(trimCharacters);
        }

        return true;
    }

    public IPhotometryData Parse(MemoryStream stream, IPhotometryData data) 
    {
        Data = data;
        return ParseStream(stream, data);
    }

    /// <summary>
    /// NumberStyles.Integer admits no decimal point, so unlike the instance version "12,0" fails
    /// here; asAbsValue turns "-3" into 3.
    /// </summary>
    public static bool TryParseInt(string str, out int number, bool asAbsValue = false) 
    {
        number = -1;
        str = str.Replace(',', '.');

        if (!int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture,
                out var parsedNumber)) {
            return false;
        }

        number = asAbsValue ? Math.Abs(parsedNumber) : parsedNumber;
        return true;
    }

    public static bool TryParseDouble(string str, out double number, bool asAbsValue = false) 
    {
        number = -1;
        str = str.Replace(',', '.');

        if (!double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture,
                out var parsedNumber)) {
            return false;
        }

        number = asAbsValue ? Math.Abs(parsedNumber) : parsedNumber;
        return true;
    }
}
