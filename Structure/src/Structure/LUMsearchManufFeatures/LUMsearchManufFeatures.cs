/*
 * Gives one article access to its manufacturer feature data by passing each getter on to a
 * provider obtained from FeatureDataProviderFactory, together with the stored article. The
 * constructor installs RealDataFeatureDataProviderFactory, and each call asks the factory again,
 * so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using StructureEnums;
using Structure.LUMsearchManufFeatures.Container;
using Structure.LUMsearchManufFeatures.Features;

namespace Structure.LUMsearchManufFeatures
{
    [Serializable]
    public class LUMsearchManufFeatures : BasicObject
    {
        private readonly Article _articleReference;
        /// <summary>
        /// Publicly settable, so a different factory can be set after construction and is used by
        /// every later getter; setting it to null makes every getter throw.
        /// </summary>
        public IFeatureDataProviderFactory FeatureDataProviderFactory { get; set; }

        public LUMsearchManufFeatures(Article article)
        {
            _articleReference = article;
            FeatureDataProviderFactory = new RealDataFeatureDataProviderFactory();
        }

        public List<AdditionalPDF> GetAllAdditionalPDFs()
        {
            return FeatureDataProviderFactory.GetAdditionalPdfProvider().GetPdfs(_articleReference);
        }

        public Dictionary<string, string> GetDeeplinks()
        {
            return FeatureDataProviderFactory.GetDeepLingProvider().GetTexts(_articleReference);
        }

        public List<File> GetAllAdditionalProductPictures()
        {
            return FeatureDataProviderFactory.GetAdditionalProductImagesProvider().GetFiles(_articleReference);
        }

        public List<File> GetAllSketches()
        {
            return FeatureDataProviderFactory.GetSketchImageProvider().GetFiles(_articleReference);
        }

        public List<Container.Application> GetAllApplications()
        {
            return FeatureDataProviderFactory.GetApplicationImageProvider().GetApplications(_articleReference);
        }

        public List<File> GetAllPhotometricFiles()
        {
            return FeatureDataProviderFactory.GetPhotometricFilesProvider().GetFiles(_articleReference);
        }
        }
}
