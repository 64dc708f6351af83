/*
 * Gathers the files, PDFs, application entries and localized link texts attached to an article,
 * each through its own provider class. Each provider has one public method that takes the article
 * and builds a new list or dictionary on every call, keeping no state between calls.
 * RealDataFeatureDataProviderFactory creates a new provider on each request, and for photometric
 * files it hands out RealDataPhotometricFilesProvider, not PhotometricFilesProvider. Every
 * provider catches all exceptions: most then return an empty collection, while
 * PhotometricFilesProvider returns whatever it had collected before the failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StructureEnums;
using Structure.LUMsearchManufFeatures.Container;
using Structure.LumSearchDataAccess;

namespace Structure.LUMsearchManufFeatures.Features
{
    [Serializable]
    public class PhotometricFilesProvider : IPhotometricFilesProvider
    {
        public List<File> GetFiles(Article articleReference)
        {
            return GetArticleLPhotometricFiles(articleReference);
        }

        /// <summary>
        /// Walks every data item ULDEngine returns for the article, and within it each LEO, but
        /// only when the LEO's light emitting surface has an LDC file; an LEO without one
        /// contributes nothing, not even its lamp data. Files are appended in discovery order: LDC,
        /// equipment, lamp, per-channel module geometries, then optional lamp data. Each file is
        /// skipped if the list already contains it.
        /// </summary>
        private List<File> GetArticleLPhotometricFiles(Article articleReference)
        {
            // The list is declared outside the try, so on an exception the files collected so far
            // are returned rather than an empty list.
            List<File> files = new List<File>();
            try
            {
                foreach (DataItem tempDataItem in ULDEngine.GetDataItems(articleReference))
                {
                    foreach (LEO tempLeo in tempDataItem.LEOList)
                    {
                        if (tempLeo.LightEmittingSurface != null && tempLeo.LightEmittingSurface.LDC != null)
                        {
                            if (!files.Contains(tempLeo.LightEmittingSurface.LDC))
                                files.Add(tempLeo.LightEmittingSurface.LDC);

                            if (tempLeo.LampData != null)
                            {
                                // The equipment file also needs a non-null file name, while the
                                // lamp file below does not.
                                if (tempLeo.LampData.Equip != null && tempLeo.LampData.Equip.PhotometryFile != null &&
                                    tempLeo.LampData.Equip.PhotometryFile.FileName != null &&
                                    !files.Contains(tempLeo.LampData.Equip.PhotometryFile))
                                    files.Add(tempLeo.LampData.Equip.PhotometryFile);

                                if (tempLeo.LampData.Lamp != null && tempLeo.LampData.Lamp.PhotometryFile != null &&
                                    !files.Contains(tempLeo.LampData.Lamp.PhotometryFile))
                                    files.Add(tempLeo.LampData.Lamp.PhotometryFile);

                                if (tempLeo.LampData.Module != null)
                                    foreach (Channel tempChannel in tempLeo.LampData.Module.Channels)
                                    {
                                        LampGeometry tempLamp = null;
                                        Equipment tempEquip = null;
                                        // Only the last LampGeometry and the last Equipment in the
                                        // channel are kept; e.g. geometries [lampA, equipB, lampC]
                                        // yield lampC and equipB.
                                        foreach (Geometry tempGeometry in tempChannel.Geometries)
                                        {
                                            LampGeometry tempParaLamp = tempGeometry as LampGeometry;
                                            Equipment tempParaEquip = tempGeometry as Equipment;
                                            if (tempParaLamp != null)
                                                tempLamp = tempParaLamp;
                                            if (tempParaEquip != null)
                                                tempEquip = tempParaEquip;
                                        }

                                        if (tempLamp != null && tempLamp.PhotometryFile != null &&
                                            !files.Contains(tempLamp.PhotometryFile))
                                            files.Add(tempLamp.PhotometryFile);

                                        if (tempEquip != null && tempEquip.PhotometryFile != null &&
                                            !files.Contains(tempEquip.PhotometryFile))
                                            files.Add(tempEquip.PhotometryFile);
                                    }
                            }

                            if (tempLeo.LampDataOptionals != null && tempLeo.LampDataOptionals.Count > 0)
                            {
                                // Sorts the LEO's optional lamp data in place, so the optional
                                // files are added in sorted order and the LEO keeps that order
                                // afterwards.
                                tempLeo.LampDataOptionals.Sort();
                                foreach (LampData tempLampDataOptional in tempLeo.LampDataOptionals)
                                {
                                    if (tempLampDataOptional.Equip != null &&
                                        tempLampDataOptional.Equip.PhotometryFile != null &&
                                        tempLampDataOptional.Equip.PhotometryFile.FileName != null &&
                                        !files.Contains(tempLampDataOptional.Equip.PhotometryFile))
                                        files.Add(tempLampDataOptional.Equip.PhotometryFile);

                                    if (tempLampDataOptional.Lamp != null &&
                                        tempLampDataOptional.Lamp.PhotometryFile != null &&
                                        !files.Contains(tempLampDataOptional.Lamp.PhotometryFile))
                                        files.Add(tempLampDataOptional.Lamp.PhotometryFile);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                //Do nothing
            }

            return files;
        }
    }

    [Serializable]
    public class RealDataApplicationImageProvider : IApplicationImageProvider
    {
        /// <summary>
        /// Maps each LUMsearch application of the article to a container entry with name and
        /// description dictionaries and its picture; a failure on any application discards all of
        /// them and returns an empty list.
        /// </summary>
        public List<Container.Application> GetApplications(Article articleReference)
        {
            try
            {
                List<Container.Application> applications = new List<Container.Application>();
                foreach (LUMsearchApplication tempLUMsearchApplication in articleReference.LUMSearchApplications)
                {
                    Dictionary<string, string> name =
                        TransformLangDepInfoToDictionary(tempLUMsearchApplication.GetNameLDI());
                    Dictionary<string, string> description =
                        TransformLangDepInfoToDictionary(tempLUMsearchApplication.Description);

                    applications.Add(new Container.Application
                    {
                        Description = description,
                        Name = name,
                        Image = tempLUMsearchApplication.Picture,
                    });
                }

                return applications;
            }
            catch (Exception)
            {
            }

            return new List<Container.Application>();
        }

        /// <summary>
        /// Puts the untranslated content under the key "en", then each translation under its
        /// integer language ID written with the invariant culture; e.g. Content "Office" with
        /// Translations {7: "Buero"} gives {"en": "Office", "7": "Buero"}. A null ldi throws, which
        /// the caller turns into an empty result.
        /// </summary>
        private Dictionary<string, string> TransformLangDepInfoToDictionary(LanguageDependentInformation ldi)
        {
            Dictionary<string, string> returnDic = new Dictionary<string, string>();
            returnDic.Add("en", ldi.Content);
            foreach (int languageID in ldi.Translations.Keys)
            {
                string iso3 = languageID.ToString(CultureInfo.InvariantCulture);
                if (!returnDic.ContainsKey(iso3))
                    returnDic.Add(iso3, ldi.Translations[languageID]);
            }

            return returnDic;
        }
    }

    [Serializable]
    public class RealDataAdditionalProductImageProvider : IAdditionalProductImageProvider
    {
        public List<File> GetFiles(Article articleReference)
        {
            try
            {
                List<File> gallery = new List<File>();
                // Keeps article files whose NodeSubType is 60, in article order, and skips any
                // already in the gallery.
                foreach (File file in articleReference.Files)
                    if (file.NodeSubType == 60)
                        if (!gallery.Contains(file))
                            gallery.Add(file);

                return gallery;
            }
            catch { /* IGNORE */ }

            return new List<File>();
        }
    }

    [Serializable]
    public class RealDataDeepLinkProvider : IDeepLinkProvider
    {
        public Dictionary<string, string> GetTexts(Article articleReference)
        {
            try
            {
                // Only the first language dependent info with type ID 38 is used; without one the
                // method falls through to the empty dictionary.
                LanguageDependentInformation langIformation =
                    articleReference.LangDepInfos.FirstOrDefault(languageDepenentInfo =>
                        languageDepenentInfo.InformationTypeID == 38);
                Dictionary<string, string> localizedDeeplinks = new Dictionary<string, string>();
                if (langIformation != null)
                {
                    // Translations are added first so they win over the fallback; then every
                    // language in LumSearchLanguages.Languages still missing gets the untranslated
                    // content. E.g. translations {2: "b"} and languages {1, 2} give {"2": "b",
                    // "1": Content}.
                    foreach (int languageID in langIformation.Translations.Keys)
                        if (!localizedDeeplinks.ContainsKey(languageID.ToString(CultureInfo.InvariantCulture)))
                            localizedDeeplinks.Add(languageID.ToString(CultureInfo.InvariantCulture),
                                langIformation.Translations[languageID]);

                    foreach (int language in LumSearchLanguages.Languages)
                        if (!localizedDeeplinks.ContainsKey(language.ToString(CultureInfo.InvariantCulture)))
                            localizedDeeplinks.Add(language.ToString(CultureInfo.InvariantCulture),
                                langIformation.Content);

                    return localizedDeeplinks;
                }
            }
            catch
            {
                // IGNORE
            }

            return new Dictionary<string, string>();
        }
    }

    [Serializable]
    public class RealDataFeatureDataProviderFactory : IFeatureDataProviderFactory
    {
        public IPdfProvider GetAdditionalPdfProvider()
        {
            return new RealDataPdfProvider();
        }

        public IApplicationImageProvider GetApplicationImageProvider()
        {
            return new RealDataApplicationImageProvider();
        }

        public IPhotometricFilesProvider GetPhotometricFilesProvider()
        {
            return new RealDataPhotometricFilesProvider();
        }

        public ISketchImageProvider GetSketchImageProvider()
        {
            return new RealDataSketchImageProvider();
        }

        public IDeepLinkProvider GetDeepLingProvider()
        {
            return new RealDataDeepLinkProvider();
        }

        public IAdditionalProductImageProvider GetAdditionalProductImagesProvider()
        {
            return new RealDataAdditionalProductImageProvider();
        }
    }

    [Serializable]
    public class RealDataPdfProvider : IPdfProvider
    {
        public List<AdditionalPDF> GetPdfs(Article articleReference)
        {
            try
            {
                List<AdditionalPDF> additionalPdfs = new List<AdditionalPDF>();
                foreach (File fileiter in articleReference.Files)
                    if (fileiter.NodeSubType == 61)
                    {
                        // The PDF type is the internal name with "LUMsearchPDF" removed, parsed as
                        // an integer; e.g. "LUMsearchPDF3" gives type 3. A name that leaves no
                        // number makes Convert.ToInt32 throw, and the method then returns an empty
                        // list.
                        string pdfNumber = fileiter.InternalName.Replace("LUMsearchPDF", "");
                        int pdfType = Convert.ToInt32(pdfNumber);
                        AdditionalPDF tempAdditionalPdf = new AdditionalPDF();
                        // Reuses the entry already collected for this type, if there is one, so
                        // all languages of one PDF type end up in a single AdditionalPDF;
                        // otherwise the new instance is used.
                        foreach (AdditionalPDF tempAdditionalPdfIter in additionalPdfs.Where(tempAdditionalPdf =>
                                     (int)tempAdditionalPdf.LUMsearchManufFeatureAdditionalPDFType == pdfType))
                        {
                            tempAdditionalPdf = tempAdditionalPdfIter;
                            break;
                        }

                        tempAdditionalPdf.LUMsearchManufFeatureAdditionalPDFType =
                            (LUMsearchManufFeatureAddtionalPDFTypes)pdfType;
                        // Files are keyed by the language ID string; the first file seen for a
                        // language is kept and later ones are ignored.
                        if (!tempAdditionalPdf.Files.ContainsKey(fileiter.LanguageID.ToString()))
                            tempAdditionalPdf.Files.Add(fileiter.LanguageID.ToString(), fileiter);

                        // An entry taken from the list is already contained in it, so it is not
                        // appended a second time.
                        if (!additionalPdfs.Contains(tempAdditionalPdf))
                            additionalPdfs.Add(tempAdditionalPdf);
                    }

                return additionalPdfs;
            }
            catch
            {
                // IGNORE
            }

            return new List<AdditionalPDF>();
        }
    }

    [Serializable]
    public class RealDataPhotometricFilesProvider : IPhotometricFilesProvider
    {
        /// <summary>
        /// Collects files from the article itself, its geometries, geometry optionals, geometry
        /// combis and combi optionals, keeps those with FileCategory 2 and removes duplicates. Any
        /// exception while building or enumerating this tree returns an empty list, not a partial
        /// one.
        /// </summary>
        public List<File> GetFiles(Article articleReference)
        {
            try
            {
                var localFiles = articleReference.Files;
                var geometryFiles = articleReference.Geometries.SelectMany(geometry => geometry.Files);
                var optionalGeometryFiles = GetFilesFromGeometryOptionals(articleReference.GeometryOptionals);
                var combiGeometryFiles = GetFilesFromGeometryCombis(articleReference.GeometryCombis);
                var optCombiGeometryFiles = GetFilesGeometryCombiOptionals(articleReference.GeometryCombiOptionals);

                // Union already drops duplicates by the files' default equality; Distinct then
                // drops files that FileComparer considers equal.
                var returnList = localFiles.Union(geometryFiles)
                    .Union(optionalGeometryFiles)
                    .Union(combiGeometryFiles)
                    .Union(optCombiGeometryFiles)
                    .Where(@file => @file.FileCategory == 2)
                    .Distinct(new FileComparer())
                    .ToList();

                return returnList;
            }
            catch
            {
                return new List<File>();
            }
        }

        private IEnumerable<File> GetFilesFromGeometryOptionals(List<GeometryOptional> geometryOptional)
        {
            var files = geometryOptional.SelectMany(optional => optional.Files);
            var geomFiles = geometryOptional.SelectMany(optional => optional.Geometries.SelectMany(geometry => geometry.Files));
            return files.Union(geomFiles);
        }

        /// <summary>
        /// Recurses into nested combis and, through the two sibling helpers, into optionals and
        /// combi optionals at every level of nesting.
        /// </summary>
        private IEnumerable<File> GetFilesFromGeometryCombis(List<GeometryCombi> geometryCombis)
        {
            var files = geometryCombis.SelectMany(combi => combi.Files);
            var geomFiles = geometryCombis.SelectMany(combi => combi.Geometries.SelectMany(geometry => geometry.Files));
            var combiFiles = geometryCombis.SelectMany(combi => GetFilesFromGeometryCombis(combi.GeometryCombis));
            var optionalFiles = geometryCombis.SelectMany(combi => GetFilesFromGeometryOptionals(combi.GeometryOptionals));
            var combiOptionalFiles = geometryCombis.SelectMany(combi => GetFilesGeometryCombiOptionals(combi.GeometryCombiOptionals));
            return files.Union(geomFiles).Union(combiFiles).Union(optionalFiles).Union(combiOptionalFiles);
        }

        /// <summary>
        /// A combi optional contributes only its own files and, through GetFilesFromGeometryCombis,
        /// those of its combis.
        /// </summary>
        private IEnumerable<File> GetFilesGeometryCombiOptionals(List<GeometryCombiOptional> geometryCombiOptionals)
        {
            var files = geometryCombiOptionals.SelectMany(combiOptional => combiOptional.Files);
            var combiFiles = geometryCombiOptionals.SelectMany(combiOptional => GetFilesFromGeometryCombis(combiOptional.GeometryCombis));
            return files.Union(combiFiles);
        }
    }
}
