/*
 * Parses spectral data by handing the stream to SpdParser, which fills the inherited Data. The
 * base class is constructed with LorReturnMode.CorrectReturnThrowCorrectException.
 */
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Import.Enums;
using Landeno.PhotometrySuite.Import.Abstractions;
using Landeno.PhotometrySuite.Import.Helper;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometrySuite.Import.Parser;

public class ColourmetryParser : PhotometryParser, IColourmetryParser
{
    /// <summary>
    /// Initialises a new instance of the <see cref="ColourmetryParser"/> class.
    /// </summary>
    public ColourmetryParser() : base(LorReturnMode.CorrectReturnThrowCorrectException)
    {
    }

    /// <inheritdoc/>
    public override IPhotometryData Parse(MemoryStream content, Validate validation, bool useFastInterpolation = false,
        double ldcTypeThreshold = 0.05)
    {
        // The encoding is detected from the stream content first, then handed to SpdParser
        // together with the validation setting.
        var parser = new SpdParser(CharactersetDetector.GetEncoding(content), validation);
        return parser.Parse(content, Data);
    }
}
