/*
 * Offers the public entry points of the import layer. The file type detector is created on first
 * request and kept in a static field, so every later call returns that same instance; colourmetry
 * and photometry parsers are new objects on each call, and the photometry overloads differ only in
 * passing a flux value through.
 */
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import.Base;
using Landeno.PhotometrySuite.Import.Detector;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import;

public static class Module
{
    private static IPhotometryFileTypeDetector? PhotometryFileTypeDetector;
    public static IColourmetryParser CreateColourmetryParser()
    {
        return new ColourmetryParser();
    }

    public static IPhotometryFileTypeDetector CreateFileTypeDetector()
    {
        if (PhotometryFileTypeDetector is not null) return PhotometryFileTypeDetector;
        PhotometryFileTypeDetector = new PhotometryFileTypeDetector();
        return PhotometryFileTypeDetector;
    }

    public static IPhotometryParser CreatePhotometryParser(LorReturnMode lorReturnMode = LorReturnMode.Lor)
    {
        return new PhotometryParser(lorReturnMode);
    }

    public static IPhotometryParser CreatePhotometryParser(double otherFlux, 
                                                            LorReturnMode lorReturnMode = LorReturnMode.Lor)
    {
        return new PhotometryParser(otherFlux, lorReturnMode);
    }
}
