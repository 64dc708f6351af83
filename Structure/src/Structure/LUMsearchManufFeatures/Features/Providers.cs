/*
 * Declares a factory that hands out one provider per kind of LUMsearch feature data, and those
 * providers, each of which takes an article and returns that article's PDFs, applications, files
 * or keyed texts.
 */
using System.Collections.Generic;
using Structure.LUMsearchManufFeatures.Container;

namespace Structure.LUMsearchManufFeatures.Features
{
    /// <summary>Creates the providers of the LUMsearch features of an article.</summary>
    public interface IFeatureDataProviderFactory
    {
        IPdfProvider GetAdditionalPdfProvider();
        IApplicationImageProvider GetApplicationImageProvider();
        IPhotometricFilesProvider GetPhotometricFilesProvider();
        ISketchImageProvider GetSketchImageProvider();
        /// <summary>
        /// Implementers must match the GetDeepLingProvider name exactly as spelled.
        /// </summary>
        IDeepLinkProvider GetDeepLingProvider();
        IAdditionalProductImageProvider GetAdditionalProductImagesProvider();
    }

    public interface IPdfProvider
    {
        List<AdditionalPDF> GetPdfs(Article articleReference);
    }

    public interface IApplicationImageProvider
    {
        List<Application> GetApplications(Article articleReference);
    }

    public interface IPhotometricFilesProvider
    {
        List<File> GetFiles(Article articleReference);
    }

    /// <summary>
    /// Three provider interfaces share the same GetFiles signature, so one class implementing
    /// several of them needs explicit interface implementations to return different files.
    /// </summary>
    public interface ISketchImageProvider
    {
        List<File> GetFiles(Article articleReference);
    }

    public interface IAdditionalProductImageProvider
    {
        List<File> GetFiles(Article articleReference);
    }

    public interface IDeepLinkProvider
    {
        Dictionary<string, string> GetTexts(Article articleReference);
    }
}
