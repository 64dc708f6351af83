/*
 * Public entry point that turns a photometry file or byte stream into IPhotometryData. Each stream
 * parse starts from a fresh PhotometryData, detects the text encoding, and picks a format parser
 * from the content. It then post-processes the result with an optional extra flux and a zero-flux
 * check. The file-path overloads read the whole file into memory and forward to the stream
 * overload; Combine merges two results through PhotometryDataCombiner.
 */
using System.IO;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Exceptions;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Abstractions;
using Landeno.PhotometrySuite.Import.Detector;
using Landeno.PhotometrySuite.Import.Enums;
using Landeno.PhotometrySuite.Import.Helper;

namespace Landeno.PhotometrySuite.Import.Parser;

public class PhotometryParser : IPhotometryParser
{
    private readonly PhotometryFileTypeDetector _fileTypeDetector = new PhotometryFileTypeDetector();
    private readonly LorReturnMode _lorReturnMode;
    private readonly double _otherFlux;
    /// <summary>
    /// Set only by the file-path overload and passed to LdtParser; a direct stream parse sees the
    /// name from the last file parse, or null.
    /// </summary>
    private string _filename;
    /// <summary>
    /// False by default, so zero-flux results throw until AllowLuminousFluxZero(true) is called.
    /// </summary>
    private bool _isLuminousFluxZeroAllowed;

    public PhotometryParser(LorReturnMode lorReturnMode = LorReturnMode.LorB)
    {
        _lorReturnMode = lorReturnMode;
        // Data starts non-null, so the file-not-found message has a handler before any parse.
        Data = new PhotometryData(lorReturnMode);
    }

    public PhotometryParser(double otherFlux, LorReturnMode lorReturnMode = LorReturnMode.LorB) : this(lorReturnMode)
    {
        _otherFlux = otherFlux;
    }

    public IPhotometryData Data { get; private set; }

    public IPhotometryData Parse(string filename, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
    {
        return Parse(filename, Validate.Nothing, useFastInterpolation, ldcTypeThreshold);
    }

    public IPhotometryData Parse(string filename, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
    {
        _filename = filename;
        // A missing file returns null after a failure message rather than throwing.
        if (filename == null || !File.Exists(filename))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, "Datei wurde nicht gefunden!"));
            return null;
        }

        var fileInfo = new FileInfo(filename);
        var file = fileInfo.OpenRead();
        var buffer = new byte[fileInfo.Length];
        file.Read(buffer, 0, buffer.Length);
        file.Close();
        using var memoryStream = new MemoryStream(buffer);
        return Parse(memoryStream, validation, useFastInterpolation, ldcTypeThreshold);
    }

    public IPhotometryData Parse(MemoryStream content, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
    {
        return Parse(content, Validate.Nothing, useFastInterpolation, ldcTypeThreshold);
    }

    public virtual IPhotometryData Parse(MemoryStream content, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
    {
        // Replaced on every stream parse, so Data holds the most recent result while earlier
        // results stay with their callers.
        Data = new PhotometryData(_lorReturnMode);
        // Detection reads the stream and rewinds it to position 0 before the file-type detector
        // reads it.
        var encoding = CharactersetDetector.GetEncoding(content);
        var detectedFileType = _fileTypeDetector.GetPhotometryTypeByContent(content, encoding);
        IPhotometryData retVal;
        Parser parser;
        switch (detectedFileType)
        {
            case PhotometryFileType.Ies:
                parser = new IesParser(encoding, useFastInterpolation, ldcTypeThreshold, validation);
                break;
            case PhotometryFileType.CibseTm14:
                parser = new CibseParser(encoding, useFastInterpolation, ldcTypeThreshold, validation);
                break;
            case PhotometryFileType.Ltli:
                parser = new LtliParser(encoding, useFastInterpolation, ldcTypeThreshold, validation);
                break;
            // Nicht optimal aber da LD erkennung für japanisch nicht funktioniert wird es als Default genommen.
            default:
                // Any content the detector does not classify as IES, CIBSE TM14 or LTLI goes to
                // the LDT parser, which also receives the file name.
                parser = new LdtParser(encoding, _filename, useFastInterpolation, ldcTypeThreshold, validation);
                break;
        }

        retVal = parser.Parse(content, Data);
        // A zero otherFlux, the default from the first constructor, leaves the parsed flux
        // unchanged.
        if (!_otherFlux.Equals(0))
        {
            retVal.ChangeModel.SetOtherTotalFlux(_otherFlux);
        }

        // A summed integrated flux of exactly 0 throws a ParserException wrapping
        // LuminaireFluxIsZeroException, unless zero flux was allowed.
        if (retVal.Calculations.IntegratedFluxes.Sum.Equals(0) && !_isLuminousFluxZeroAllowed)
        {
            var innerException = new LuminaireFluxIsZeroException("Sum", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            throw new ParserException(string.Empty, ExceptionAndMessageStrings.ParserIssueString, innerException);
        }

        return retVal;
    }

    public IPhotometryData Combine(IPhotometryData photometryData, IPhotometryData photometryDataToAdd, double resultingStepSizeCAngles = 1, double resultingStepSizeGAngles = 1, bool sumLuminousFluxes = false, bool sumPowers = false)
    {
        var dataCombiner = new PhotometryDataCombiner();
        return dataCombiner.Combine(photometryData, photometryDataToAdd, resultingStepSizeCAngles, resultingStepSizeGAngles, sumLuminousFluxes, sumPowers);
    }

    /// <summary>
    /// Calling with no argument resets the flag to false, so zero flux is rejected again.
    /// </summary>
    public void AllowLuminousFluxZero(bool isLuminousFluxZeroAllowed = false)
    {
        _isLuminousFluxZeroAllowed = isLuminousFluxZeroAllowed;
    }
}
