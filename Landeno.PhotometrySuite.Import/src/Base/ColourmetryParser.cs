/*
 * Parses colourimetry content by getting its encoding from CharactersetDetector, creating a new
 * relative-mode photometry data object and handing both to an SpdParser, whose result is returned.
 */
namespace Landeno.PhotometrySuite.Import.Base;

internal class ColourmetryParser : PhotometryParser, IColourmetryParser 
{
    public ColourmetryParser() : base(LorReturnMode.Relative) {
    }

    public override IPhotometryData Parse(
        MemoryStream content, Validate validation,
        bool useFastInterpolation = false, double ldcTypeThreshold = 0.05) 
    {
        var parser = new SpdParser(CharactersetDetector.GetEncoding(content), validation);
        // Data is reassigned on every call, so it holds the object created for the most recent
        // parse.
        Data = Core.Module.CreatePhotometryData(LorReturnMode.Relative);
        return parser.Parse(content, Data);
    }
}
