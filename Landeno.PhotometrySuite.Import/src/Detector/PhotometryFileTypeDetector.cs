/*
 * Identifies a photometry format either by a case-insensitive extension lookup or by reading the
 * whole stream as text and asking an ordered list of format detectors, where the first match wins.
 * Content detection rewinds the stream first. The public overload picks the encoding through
 * CharactersetDetector, while the internal one uses a caller-given encoding and rewinds again
 * afterwards. Input that nothing matches yields UnknownPhotometryType.
 */
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Import.Abstractions;
using Landeno.PhotometrySuite.Import.Enums;
using Landeno.PhotometrySuite.Import.Exceptions;
using Landeno.PhotometrySuite.Import.Helper;

namespace Landeno.PhotometrySuite.Import.Detector;

public class PhotometryFileTypeDetector : IPhotometryFileTypeDetector
{
    private readonly List<IPhotometryDetector> _detectors;
    private readonly Dictionary<string, PhotometryFileType> _typesByExtensions;

    public PhotometryFileType GetPhotometryTypeByExtension(string filename)
    {
        // Path.GetExtension keeps the dot, so "Lamp.IES" gives ".IES", lowered to ".ies" and
        // mapped to Ies; a name without extension gives an empty string, which matches no key.
        var extension = Path.GetExtension(filename);
        if (extension != null)
        {
            var loweredExtension = extension.ToLowerInvariant();
            if (_typesByExtensions.ContainsKey(loweredExtension))
            {
                return _typesByExtensions[loweredExtension];
            }
        }

        return PhotometryFileType.UnknownPhotometryType;
    }

    public PhotometryFileType GetPhotometryTypeByContent(MemoryStream stream)
    {
        var text = GetStreamReader(stream).ReadToEnd();

        foreach (var detector in _detectors)
        {
            if (detector.IsFileType(text))
            {
                return detector.GetFileType();
            }
        }

        return PhotometryFileType.UnknownPhotometryType;
    }

    /// <summary>
    /// If no detector matches, FirstOrDefault yields the enum's zero value, UnknownPhotometryType,
    /// the same result as the public overload.
    /// </summary>
    internal PhotometryFileType GetPhotometryTypeByContent(MemoryStream stream, System.Text.Encoding encoding)
    {
        stream.Position = 0;

        var reader = new StreamReader(stream, encoding);
        var text = reader.ReadToEnd();
        stream.Position = 0;

        // Run detection with known decoding to obtain reliable results
        return _detectors.Where(detector => detector.IsFileType(text)).Select(detector => detector.GetFileType()).FirstOrDefault();
    }

    private StreamReader GetStreamReader(MemoryStream stream)
    {
        stream.Position = 0;

        return CreateStreamReader(stream);
    }

    private StreamReader CreateStreamReader(MemoryStream stream)
    {
        var charsetEncoding = CharactersetDetector.GetEncoding(stream);
        return new StreamReader(stream, charsetEncoding);
    }

    public PhotometryFileTypeDetector()
    {
        // Order matters because the first matching detector wins; Eulumdat2Detector is asked
        // before EulumdatDetector.
        _detectors =
        [
            new IesDetector(),
            new CibseTm14Detector(),
            new LtliDetector(),
            new Eulumdat2Detector(),
            new EulumdatDetector()
        ];

        // Keys must be lowercase with a leading dot to match the lowered extension; Ltli has no
        // entry, so it is found only by content.
        _typesByExtensions = new Dictionary<string, PhotometryFileType>
        {
            { ".ldt", PhotometryFileType.Eulumdat },
            { ".eld", PhotometryFileType.Eulumdat },
            { ".elx", PhotometryFileType.Eulumdat2 },
            { ".ies", PhotometryFileType.Ies },
            { ".cib", PhotometryFileType.CibseTm14 },
        };
    }
}
