/*
 * Builds a ULD product from an article in memory: product texts and default mounting, then per
 * data item its size, colour, optional 3D model and LEOs, and per LEO its geometry, photometry and
 * lamp data. The product is saved into a version 3 compound file in a MemoryStream whose bytes are
 * returned, written to disk or handed to RalneRenHost. Languages gives the language ids every text
 * loop walks, starting with 0.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OblaNix.Impl;
using OblaNix.Impl.MathTypes;
using Structure.RalneRen;
using StructureEnums;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.MathTypes;
using UnifiedLuminaireDataTools.Impl.Mountings;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Picture;
using UnifiedLuminaireDataTools.Impl.Spectrum;
using UnifiedLuminaireDataTools.Impl.Uld;
using UldMountingTypes = UnifiedLuminaireDataTools.Abstract.Mountings.UldMountingTypes;

namespace Structure
{
    /// <summary>
    /// Writes a catalogue article as a luminaire data (ULD) file: the product with its texts per language,
    /// a data item per geometry with LEOs (GetDataItems), each LEO with its lamp data (the default one,
    /// then the optional ones) and the photometric object of its LDC; and sends it into the open RalneRen project.
    /// </summary>
    public static partial class ULDEngine
    {
        /// <summary>The ULD file of an article (a compound file whose root storage is the ULD product).</summary>
        public static byte[] CreateUld(Article article)
        {
            // A null manufacturer or identifier becomes an empty string, here and in the data
            // items.
            var product = new UldProduct
            {
                ArticleId = article.ID,
                Manufacturer = article.Manufacturer ?? string.Empty,
                GlobalId = article.InternalIdentifier ?? string.Empty,
            };
            // ArticleNo and OrderNo both take GetNumber, so they always match.
            foreach (var language in Languages(article))
                product.Texts[language] = new ProductTextContainer
                {
                    ArticleName = article.GetName(language),
                    ArticleNo = article.GetNumber(language),
                    OrderNo = article.GetNumber(language),
                    Description = article.GetDescription(language),
                };
            // Only a Mounting node sets defaults, keyed by its RalnerenMountingType cast to the
            // ULD enum; any other node leaves the map empty.
            if (article.MountingNode is Mounting mounting)
                product.DefaultMountingParams[(UldMountingTypes)mounting.RalnerenMountingType] =
                    new MountingParameterContainer { DefaultDistance = mounting.DefaultDistance, DefaultMountingHeight = mounting.MountingHeight };

            // Each data item from GetDataItems becomes one ULD data item, in the same order.
            foreach (var dataItem in GetDataItems(article))
                product.DataItems.Add(ToUldDataItem(article, dataItem));

            using (var stream = new MemoryStream())
            {
                using (var compoundFile = OblaNix.CompoundFile.CompoundFile.Create(stream, OpenMcdf.Version.V3))
                {
                    // The root storage holds the whole product; ToArray runs after the compound
                    // file is saved and disposed, so the returned bytes include that save.
                    product.Save(compoundFile.RootStorage);
                    compoundFile.Save();
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        /// WriteAllBytes overwrites an existing file at fileName.
        /// </summary>
        public static void SaveAsUld(Article article, string fileName) => System.IO.File.WriteAllBytes(fileName, CreateUld(article));

        /// <summary>Creates the ULD file of an article and puts it into the open RalneRen project (replacing a file of the same name when replace is set).</summary>
        public static void CreateULDAndSendToProject(Article article, bool replace) =>
            RalneRenHost.ReceiveUld(Helper.CreateProperFileName(article.GetName(0) is string name && name.Length > 0 ? name : article.InternalName ?? article.ID.ToString()) + ".uld",
                CreateUld(article), replace);

        /// <summary>The languages of an object's texts: the base language 0 and every translated one.</summary>
        private static IEnumerable<ushort> Languages(BasicObject obj) =>
            new[] { 0 }.Concat(obj.LangDepInfos.SelectMany(info => info.Translations.Keys)).Distinct().Select(language => (ushort)language);

        /// <summary>
        /// Size and colour come from the data item's geometry; the texts repeat the article's, per
        /// language.
        /// </summary>
        private static UldDataItem ToUldDataItem(Article article, DataItem dataItem)
        {
            var geometry = dataItem.Geo;
            var item = new UldDataItem
            {
                ArticleId = article.ID,
                Manufacturer = article.Manufacturer ?? string.Empty,
                Size = new Vector3D(geometry.SizeX, geometry.SizeY, geometry.SizeZ),
                Color = new RgbColor(geometry.Color),
                TALSALIOName = geometry.TALSALIO?.FileName ?? string.Empty,
            };
            // The model name is set even when there is no content; a model is loaded only from
            // non-empty bytes.
            if (geometry.TALSALIO?.BinaryContent is byte[] talsalio && talsalio.Length > 0)
            {
                var model = new TalsalioDescr();
                model.LoadFile(talsalio);
                item.Model3D = model;
            }

            foreach (var language in Languages(article))
            {
                item.Texts[language].ArticleName = article.GetName(language);
                item.Texts[language].ArticleNo = article.GetNumber(language);
                item.Texts[language].OrderNo = article.GetNumber(language);
                item.Texts[language].Description = article.GetDescription(language);
            }

            // Emergency surfaces go to a separate list, so each LEO lands in exactly one of the
            // two.
            foreach (var leo in dataItem.LEOList)
            {
                var uldLeo = ToUldLeo(article, leo);
                (leo.LightEmittingSurface.Emergency ? item.EmergencyLightEmittingObjs : item.LightEmittingObjs).Add(uldLeo);
            }

            return item;
        }

        private static UldLightEmittingObject ToUldLeo(Article article, LEO leo)
        {
            var surface = leo.LightEmittingSurface;
            // A missing modifier puts that axis at 0 and missing C heights are 0; Rectangle maps
            // to Rectangle, Circular and Disk to Circle, any other shape to Undefined;
            // IsAbsolutePhotometry comes from the default lamp data only.
            var uldLeo = new UldLightEmittingObject(surface.Emergency)
            {
                Id = surface.ID,
                Name = surface.GetName(0) is string name && name.Length > 0 ? name : surface.InternalName ?? string.Empty,
                Size = new Vector3D(surface.SizeX, surface.SizeY, surface.SizeZ),
                Position = new Vector3D(surface.ModX?.Displacement ?? 0d, surface.ModY?.Displacement ?? 0d, surface.ModZ?.Displacement ?? 0d),
                Shape2D = surface.Shape2D == (int)Shape2D.Rectangle ? LightEmittingPartShape.Rectangle
                    : surface.Shape2D == (int)Shape2D.Circular || surface.Shape2D == (int)Shape2D.Disk ? LightEmittingPartShape.Circle
                    : LightEmittingPartShape.Undefined,
                DistType = (LumDistType)surface.LumDistType,
                LvkRotation = surface.LDCRotation,
                LampCanOverridePhotometry = surface.LampCanOverridePhotometry,
                IsAbsolutePhotometry = leo.LampData?.Lamp?.LampData.IsAbsolutePhotometry ?? false,
                HeightC0 = surface.CHeights?.HeightC0 ?? 0d,
                HeightC90 = surface.CHeights?.HeightC90 ?? 0d,
                HeightC180 = surface.CHeights?.HeightC180 ?? 0d,
                HeightC270 = surface.CHeights?.HeightC270 ?? 0d,
                PhotometricObject = ToPhotometricObject(surface.LDC, article.Manufacturer),
            };
            // Display names use the surface's own languages, not the article's.
            foreach (var language in Languages(surface))
                uldLeo.Texts[language].DisplayName = surface.GetName(language);
            // The default lamp data comes first, then the optionals; null entries are dropped, so
            // without a default the first entry is an optional one.
            foreach (var lampData in new[] { leo.LampData }.Concat(leo.LampDataOptionals).Where(lampData => lampData != null))
                uldLeo.LampDatas.Add(ToUldLampData(lampData));
            return uldLeo;
        }

        /// <summary>
        /// The photometric object of an LDC file: the file's name and the manufacturer, with the light distribution
        /// the photometry import reads from the file (all C planes after the symmetry, intensities in cd/klm,
        /// efficiencies in percent, direct ratios). A file the import can't read gives the object with an empty distribution.
        /// </summary>
        private static UldPhotometricObject ToPhotometricObject(File ldc, string manufacturer)
        {
            // No content gives null, while unreadable content gives an object with only name and
            // manufacturer.
            if (ldc?.BinaryContent == null || ldc.BinaryContent.Length == 0)
                return null;
            var photometricObject = new UldPhotometricObject { Name = ldc.FileName ?? string.Empty, Manufacturer = manufacturer ?? string.Empty };
            Landeno.PhotometrySuite.Core.Interfaces.IPhotometryData data;
            // Any exception thrown while parsing is swallowed and the partly filled object is
            // returned.
            try
            {
                using (var stream = new MemoryStream(ldc.BinaryContent))
                    data = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser().Parse(stream);
            }
            catch (System.Exception)
            {
                return photometricObject;
            }

            // Only the first LEO of the parsed file is used.
            var distribution = data.ReadModel.Leos[0].Photometry.LightDistribution;
            photometricObject.Symmetry = (UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry)distribution.LdtSymmetry;
            photometricObject.CAngles = distribution.CAngles;
            photometricObject.GAngles = distribution.GAngles;
            // After the angles: the setter computes the maximum, the cutoffs and the C90/C180/C270 indices from them.
            photometricObject.IntensityValues = distribution.IValues;
            photometricObject.CIncrement = distribution.CIncrement;
            photometricObject.GIncrement = distribution.GIncrement;
            // LightOutputRatio is a fraction: 0.8 with DownwardFluxFraction 0.75 gives Eta 80,
            // EtaBelow 60 and EtaAbove 20.
            photometricObject.Eta = data.LightOutputRatio * 100d;
            photometricObject.EtaBelow = photometricObject.Eta * data.DownwardFluxFraction;
            photometricObject.EtaAbove = photometricObject.Eta - photometricObject.EtaBelow;
            photometricObject.DirectRatios = data.ReadModel.DirectRatios;
            return photometricObject;
        }

        /// <summary>The lamp data of a LEO: its lamp (or its module's first channel lamp) with the equipment or module that drives it.</summary>
        private static UldLampData ToUldLampData(LampData lampData)
        {
            // With no direct lamp, the first channel that has a lamp supplies the values, id,
            // texts, spectrum and picture.
            var lamp = lampData.Lamp ?? lampData.Module?.Channels.Select(channel => channel.Lamp).FirstOrDefault(channelLamp => channelLamp != null);
            var values = lamp?.LampData ?? new LampValues();
            // Flux adds the direct lamp and every channel lamp: a lamp of 1000 plus channels of
            // 500 and 300 gives 1800; a missing lamp counts as 0.
            var flux = (lampData.Lamp?.LampData.Flux ?? 0d) + (lampData.Module?.Channels.Sum(channel => channel.Lamp?.LampData.Flux ?? 0d) ?? 0d);
            // TotalLoad falls back from equipment to module to lamp power; NoLamps is 1 when there
            // is no equipment or its count is not positive; ColorTemperature is parsed from text,
            // "3000" giving 3000 and "3000K" giving 0; a non-positive CorrectionFactor becomes 1.
            var uldLamp = new UldLampData
            {
                ArticleId = lamp?.ID ?? 0,
                TotalFlux = flux,
                LampLoad = values.Power,
                TotalLoad = lampData.Equip?.TotalLoad ?? lampData.Module?.TotalLoad ?? values.Power,
                NoLamps = lampData.Equip?.NoLamps > 0 ? lampData.Equip.NoLamps : 1,
                ColorTemperature = int.TryParse(values.ColorTemperature, NumberStyles.Integer, CultureInfo.InvariantCulture, out var kelvin) ? kelvin : 0,
                ColorIndex = values.ColorIndex,
                CorrectionFactor = values.CorrectionFactor > 0d ? values.CorrectionFactor : 1d,
                LampType = values.ILCOS ?? string.Empty,
                Manufacturer = values.Manufacturer ?? string.Empty,
                Socket = values.SocketType ?? string.Empty,
                ControlGear = lampData.Equip?.GetName(0) ?? string.Empty,
                Voltage = values.Voltage,
                BeamAngle = values.BeamAngle,
                LifeTime = values.LifeTime,
                Length = values.Length,
                Width = values.Width,
                Height = values.Height,
                EuropeanArticleNo = lamp?.EanGtin ?? string.Empty,
            };
            // Without any lamp, texts, spectrum and pictures are skipped and only the values above
            // are returned.
            if (lamp == null)
                return uldLamp;

            // Name and ArticleName both take GetName, and the texts use the lamp's own languages.
            foreach (var language in Languages(lamp))
            {
                uldLamp.Texts[language].Name = lamp.GetName(language);
                uldLamp.Texts[language].ArticleName = lamp.GetName(language);
                uldLamp.Texts[language].ArticleNo = lamp.GetNumber(language);
                uldLamp.Texts[language].Description = lamp.GetDescription(language);
                uldLamp.Texts[language].Color = lamp.GetLampColor(language);
            }

            if (lamp.SpectrumRef?.Content is string spectrum)
            {
                // Each non-empty line is split at tabs: the first column must be an integer and
                // the second an invariant number, so 380, a tab and 0.012 gives 380 and 0.012; a
                // line without a tab throws IndexOutOfRangeException.
                var lines = spectrum.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('\t')).ToArray();
                uldLamp.SpectrumData = new SpectrumData(
                    lines.Select(line => int.Parse(line[0], NumberStyles.Integer, CultureInfo.InvariantCulture)).ToArray(),
                    lines.Select(line => double.Parse(line[1], NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray());
                // Same name fallback as elsewhere: the base-language name if non-empty, else
                // InternalName, else empty.
                uldLamp.SpectrumName = lamp.SpectrumRef.GetName(0) is string name && name.Length > 0 ? name : lamp.SpectrumRef.InternalName ?? string.Empty;
            }

            // Only a non-empty picture is added.
            if (lamp.Picture?.BinaryContent is byte[] picture && picture.Length > 0)
                uldLamp.Pictures.Add(new UldPicture(picture));
            return uldLamp;
        }
    }
}
