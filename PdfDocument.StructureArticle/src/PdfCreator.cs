/*
 * Builds a PdfArticle from a structure Article for one language and passes it, with the
 * manufacturer info and Font, to PdfDocument, which writes the PDF file. CreatePdfArticle fills
 * the fields in a fixed order. Localized texts fall back to language 0. Dimensions come from
 * attribute values queried through DBA by replication id. The light distribution chart is rendered
 * by PictureRepository from a photometry file chosen from the article's first non-emergency LEO.
 * Equipment rows are built per LampData and capped at ten. Any exception while filling is logged,
 * and the partly filled article is still saved.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Landeno.Data.OleDatabases;
using Landeno.Infrastructure.Logging;
using PdfDocument.Model;
using Structure;

namespace PdfDocument.StructureArticle
{
    /// <summary>
    /// Uses DBA for both named lookups and raw parameterized queries, and owns the PdfDocument and
    /// PictureRepository it creates. Font is null until set and is passed unchanged to PdfDocument
    /// on each call.
    /// </summary>
    public class PdfCreator
    {
        private readonly PdfDocument _pdfDocument;
        private readonly PdfManufacturerInfo _pdfManufacturerInfo;
        private readonly PictureRepository _pictureRepository;
        private readonly DBA _dba;
        private readonly ILogger _logger;
        public string Font { get; set; }

        public PdfCreator(DBA dba, PdfManufacturerInfo pdfManufacturerInfo, ILogger logger)
        {
            _dba = dba;
            _pdfManufacturerInfo = pdfManufacturerInfo;
            _logger = logger;
            _pdfDocument = new PdfDocument(logger);
            _pictureRepository = new PictureRepository(logger);
        }

        /// <summary>
        /// Shows both article groups.
        /// </summary>
        public void CreatePdf(Article article, int langId, string pdfFilePath)
        {
            CreatePdf(article, langId, pdfFilePath, true, true);
        }

        /// <summary>
        /// The PDF is written even when building the PdfArticle failed part way, because
        /// CreatePdfArticle catches and logs its own errors.
        /// </summary>
        public void CreatePdf(Article article, int langId, string pdfFilePath, bool showGroup1, bool showGroup2)
        {
            var pdfArticle = CreatePdfArticle(article, langId, showGroup1, showGroup2);
            _pdfDocument.CreatePdfAndSaveToFile(pdfArticle, _pdfManufacturerInfo, pdfFilePath, Font, langId);
        }

        private PdfArticle CreatePdfArticle(Article article, int langId, bool showGroup1, bool showGroup2)
        {
            var pdfArticle = new PdfArticle();

            // An exception in any step skips every later assignment and leaves those fields at
            // their PdfArticle defaults. Such steps include an article with no LEO, no LDC, or no
            // group with the wanted NodeSubType.
            try
            {
                // Each text is read for langId first; GetDravorioName reads language 0 only when
                // that result is blank.
                pdfArticle.Name = GetDravorioName(() => article.GetName(langId), () => article.GetName(0));
                pdfArticle.Number = GetDravorioName(() => article.GetNumber(langId), () => article.GetNumber(0));
                pdfArticle.Description = GetDravorioName(() => article.GetDescription(langId), () => article.GetDescription(0));
                pdfArticle.MountigType = GetMountingType(article, langId);
                pdfArticle.IP = GetIp(article, langId);
                pdfArticle.IK = article.IkRating;
                pdfArticle.Dimensions = GetDimensions(article);
                pdfArticle.ArticlePicture = _pictureRepository.GetImageAsBase64String(article.Picture);

                // GetLdc and GetEquipmentFlux each resolve the LEO again through GetLeo, so both
                // use the same LEO. The flux scales the chart.
                var ldc = GetLdc(article);
                var flux = GetEquipmentFlux(article);
                // Null when the photometry file could not be rendered.
                pdfArticle.Ldc = _pictureRepository.GetLdcAsBase64String(ldc, flux);

                if (showGroup1)
                {
                    //there doesn't seem to be a way to distinguish the groups.
                    //You can ask for the name, but the shown name for the article group in the web user interface can be changed by the customer
                    var group1 = article.Groups.First(g => g.NodeSubType == 8);
                    pdfArticle.Group1 = GetDravorioName(() => group1.GetName(langId), () => group1.GetName(0));
                }
                if (showGroup2)
                {
                    // First throws when no group has subtype 9. The catch below then ends the
                    // build, so Equipment stays unset.
                    var group2 = article.Groups.First(g => g.NodeSubType == 9);
                    pdfArticle.Group2 = GetDravorioName(() => group2.GetName(langId), () => group2.GetName(0));
                }
                pdfArticle.Equipment = GetEquipment(article, langId);
            }
            catch (Exception e)
            {
                // Only the exception message is logged, without the stack trace.
                _logger.Error($"Can't create PdfArticle for article {article.ID}. {e.Message}");
            }
            

            return pdfArticle;
        }

        /// <summary>
        /// The fixed MountingNode wins. Otherwise the first optional mounting is used. With
        /// neither, the result is an empty string.
        /// </summary>
        private string GetMountingType(Article article, int langId)
        {
            if (article.MountingNode != null)
            {
                return _dba.GetMountingTypeName(article.MountingNode.MountingType, article.MountingNode.DialDefined, langId, false);
            }

            if (article.MountingOptionalsNode != null && article.MountingOptionalsNode.Mountings.Any())
            {
                var mounting = article.MountingOptionalsNode.Mountings.First();
                return _dba.GetMountingTypeName(mounting.MountingType, mounting.DialDefined, langId, false);
            }
            return string.Empty;
        }

        private string GetIp(Article article, int langId)
        {
            // The name is read in langId only, with no fallback to language 0. For example, a name
            // "65" becomes "IP65". A missing category or an empty name gives an empty string.
            var ip = article.DesignCategories.FirstOrDefault(dc => dc.NodeSubType == 25)?.GetName(langId);
            return !string.IsNullOrEmpty(ip) ? $"IP{ip}" : string.Empty;
        }

        /// <summary>
        /// Each value is in metres. GetNumericLumSearchInfo returns 0 when the attribute or its
        /// value is missing.
        /// </summary>
        private string GetDimensions(Article article)
        {
            var length = GetNumericLumSearchInfo(article.ID, "4ff360bf30b2442ea7046b50ac672eb3"); //Preview Length
            var width = GetNumericLumSearchInfo(article.ID, "f541a542d25944b695e494d970e1c7d9"); //Preview Width
            var height = GetNumericLumSearchInfo(article.ID, "3e76e2c678d54090ad506d147a37df5e"); //Preview Height
            var diameter = GetNumericLumSearchInfo(article.ID, "9e40b171b6f840afa4bb35c3de401aa3"); //Preview Diameter
            // A cylinder needs only height and diameter. For example, height 0.1 and diameter 0.2
            // give a positive product, so length and width are not needed.
            var isCylinder = (height * diameter) > 0;
            // A box needs a positive product of length, width and height. If neither shape
            // qualifies, the text comes from the data item dimensions instead.
            if (length * width * height > 0 || isCylinder)
            {
                return FormatDimensions(length, width, height, diameter, isCylinder);
            }
            return GetPreformatedDimensions(article);
        }

        /// <summary>
        /// Throws from GetLdcId when no photometry source exists. The file is then loaded through
        /// DBA by that id.
        /// </summary>
        private File GetLdc(Article article)
        {
            var leo = GetLeo(article);
            var ldcId = GetLdcId(leo);
            return _dba.GetFile(ldcId, true, false);
        }

        private LEO GetLeo(Article article)
        {
            // Flattens the LEOs of every data item of the article.
            var leos = ULDEngine.GetDataItems(article).SelectMany(d => d.LEOList);
            // Prefers the first LEO whose surface is not emergency. If all are emergency, it takes
            // the first LEO. First throws when the article has no LEO at all.
            var leo = leos.Any(l => l.LightEmittingSurface.Emergency == false) ? leos.First(l => l.LightEmittingSurface.Emergency == false) : leos.First();
            return leo;
        }

        /// <summary>
        /// Returns the first photometry file id found, trying the sources in a fixed order.
        /// Override sources are tried only when the surface allows lamps to override photometry.
        /// The surface's own LDC is the final fallback.
        /// </summary>
        private int GetLdcId(LEO leo)
        {
            if (leo.LightEmittingSurface.LampCanOverridePhotometry)
            {
                // Equipment from LampData wins over the first optional. This call also sorts
                // LampDataOptionals in place, before the loop below reads it.
                var equipment = GetEquipment(leo);
                if (equipment != null && equipment.LampCanOverridePhotometry && equipment.PhotometryFile != null)
                {
                    return equipment.PhotometryFile.ID;
                }
                if (leo.LampData != null && leo.LampData.Equip.LampCanOverridePhotometry && leo.LampData.Lamp != null && leo.LampData.Lamp.PhotometryFile != null)
                {
                    return leo.LampData.Lamp.PhotometryFile.ID;
                }
                if (leo.LampData != null && leo.LampData.Module != null && leo.LampData.Equip.LampCanOverridePhotometry && leo.LightEmittingSurface.LampCanOverridePhotometry)
                {
                    var ldcId = GetLdcIdFromModule(leo.LampData.Module);
                    // GetLdcIdFromModule returns 0 for "none", so only a positive id ends the
                    // search here.
                    if (ldcId > 0)
                    {
                        return ldcId;
                    }
                }
                // Scans the optionals in the order left by the sort in GetEquipment.
                foreach (var lampDataOptional in leo.LampDataOptionals)
                {
                    if (lampDataOptional.Equip.LampCanOverridePhotometry && lampDataOptional.Lamp != null && lampDataOptional.Lamp.PhotometryFile != null)
                    {
                        return lampDataOptional.Lamp.PhotometryFile.ID;
                    }
                }
            }

            if (leo.LightEmittingSurface != null && leo.LightEmittingSurface.LDC != null)
            {
                return leo.LightEmittingSurface.LDC.ID;
            }
            // CreatePdfArticle catches this exception. Ldc, the groups and Equipment then remain
            // unset.
            throw new Exception("No LDC found.");
        }

        /// <summary>
        /// LampData's Equip overrides any optional. Without LampData, the first optional after
        /// sorting is used. With neither, the result is null.
        /// </summary>
        private Equipment GetEquipment(LEO leo)
        {
            Equipment equipment = null;
            if (leo.LampDataOptionals != null)
            {
                // Sorts the LEO's own list in place with the element's default comparison, so
                // later readers of LampDataOptionals see the sorted order.
                leo.LampDataOptionals.Sort();
                if (leo.LampDataOptionals.Count > 0)
                {
                    equipment = leo.LampDataOptionals[0].Equip;
                }
            }
            if (leo.LampData != null)
            {
                equipment = leo.LampData.Equip;
            }
            return equipment;
        }

        /// <summary>
        /// Returns the id of the first file with NodeSubType 3, or 0 when the module is null or
        /// nothing matches. The first pass searches by module subtype. The second pass searches
        /// channel equipment and lamp geometries.
        /// </summary>
        private static int GetLdcIdFromModule(Module module)
        {
            if (module == null)
            {
                return 0;
            }

            //Module with generic geometry
            if (module.NodeSubType == 32)
            {
                foreach (var geometry in module.Geometries)
                {
                    if (geometry is PhotometricGeometry photometricGeometry)
                    {
                        foreach (var file in photometricGeometry.Files)
                        {
                            if (file.NodeSubType == 3)
                            {
                                return file.ID;
                            }
                        }
                    }
                }
            }
            //Module with one or multiple channels with own geometries
            else if (module.NodeSubType == 33)
            {
                foreach (var channel in module.Channels)
                {
                    foreach (var geometry in channel.Geometries)
                    {
                        foreach (var file in geometry.Files)
                        {
                            if (file.NodeSubType == 3)
                            {
                                return file.ID;
                            }
                        }
                    }
                }
            }

            // Reached for any subtype whose first pass found nothing. From here only Equipment and
            // LampGeometry geometries with non-null Files are searched.
            if (module.Channels == null)
            {
                return 0;
            }

            //Module with one or multiple channels with an equipment or lamp geometry with photometry
            foreach (var channel in module.Channels)
            {
                foreach (var geometry in channel.Geometries)
                {
                    if (geometry is Equipment && geometry.Files != null)
                    {
                        foreach (var file in geometry.Files)
                        {
                            if (file.NodeSubType == 3)
                            {
                                return file.ID;
                            }
                        }
                    }
                    else if (geometry is LampGeometry && geometry.Files != null)
                    {
                        foreach (var file in geometry.Files)
                        {
                            if (file.NodeSubType == 3)
                            {
                                return file.ID;
                            }
                        }
                    }
                }
            }
            return 0;
        }

        private int GetEquipmentFlux(Article article)
        {
            var leo = GetLeo(article);
            var equipment = GetEquipment(leo);
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even, before
            // multiplying by NoLamps. For example, 1250.6 lm with NoLamps 2 gives 1251 * 2 = 2502.
            return Convert.ToInt32(GetLampFluxFromLeo(leo)) * equipment.NoLamps;
        }

        /// <summary>
        /// Lamp flux wins over module flux. A module sums one lamp's flux per channel. Without
        /// LampData, the first optional's lamp is used. With no optionals, the result is 0.
        /// </summary>
        private double GetLampFluxFromLeo(LEO leo)
        {
            if (leo.LampData != null)
            {
                if (leo.LampData.Lamp != null)
                {
                    return leo.LampData.Lamp.LampData.Flux;
                }
                if (leo.LampData.Module != null)
                {
                    return leo.LampData.Module.Channels.Sum(c => c.Lamp.LampData.Flux);
                }
            }
            if (leo.LampDataOptionals.Any())
            {
                return leo.LampDataOptionals.First().Lamp.LampData.Flux;
            }
            return 0;
        }

        /// <summary>
        /// Inputs are in metres and the values are not rounded. For example, length 0.5, width 0.25
        /// and height 0.125 give "500x250x125" followed by the millimetre unit text.
        /// </summary>
        private string FormatDimensions(double length, double width, double height, double diameter, bool isCylinder)
        {
            //transforms m to mm and formats it
            if (isCylinder)
            {
                // The diameter takes the place of both length and width.
                return $"{diameter * 1000}x{diameter * 1000}x{height * 1000} {Landeno.PlugInComponents.Translations.Translations.MillimeterUnit}";
            }
            return $"{length * 1000}x{width * 1000}x{height * 1000} {Landeno.PlugInComponents.Translations.Translations.MillimeterUnit}";
        }

        /// <summary>
        /// Returns text only when the article has exactly one data item, because the size is read
        /// from the first data item alone. Otherwise it returns an empty string.
        /// </summary>
        private string GetPreformatedDimensions(Article article)
        {
            string dimention = GetFirstDataItemWithLeoSizeInMilliMeter(article);
            var hasDimention = !string.IsNullOrWhiteSpace(dimention);
            if (ULDEngine.GetDataItems(article).Count == 1 && hasDimention)
            {
                return dimention + " " + Landeno.PlugInComponents.Translations.Translations.MillimeterUnit;
            }
            return string.Empty;
        }

        private string GetFirstDataItemWithLeoSizeInMilliMeter(Article article)
        {
            // Multiplies the first data item's LEO dimensions by 1000 to get millimetres.
            var dataitemsizeInMeter = article.GetFirstDataItemWithLeoDimensionsInMeter() * 1000;

            // Transform dimensions into mm and round the numbers
            dataitemsizeInMeter.X = Math.Round(dataitemsizeInMeter.X, 0);
            // Math.Round rounds halves to even. For example, 0.5 mm rounds to 0 and is then raised
            // to 1 below.
            dataitemsizeInMeter.Y = Math.Round(dataitemsizeInMeter.Y, 0);
            dataitemsizeInMeter.Z = Math.Round(dataitemsizeInMeter.Z, 0);

            // If the dimension is zero, we set it to one
            // A mm is the min value possible
            if (dataitemsizeInMeter.X <= 0)
                dataitemsizeInMeter.X = 1;

            if (dataitemsizeInMeter.Y <= 0)
                dataitemsizeInMeter.Y = 1;

            if (dataitemsizeInMeter.Z <= 0)
                dataitemsizeInMeter.Z = 1;

            // The output order is Y, X, Z. For example, (0.3004, 0.6, 0) m becomes "600x300x1".
            var dimensionInMeter = $"{dataitemsizeInMeter.Y}x{dataitemsizeInMeter.X}x{dataitemsizeInMeter.Z}";
            return dimensionInMeter;
        }

        /// <summary>
        /// Runs two queries. The first maps the replication id to an attribute id. The second reads
        /// SingleValue for that attribute and the article node. An attribute id of 0 skips the
        /// second query, and any missing row gives 0.
        /// </summary>
        private double GetNumericLumSearchInfo(int articleNodeId, string replicationId)
        {
            var attributeId = GetAttributeIdFromReplicationId(replicationId);
            if (attributeId != 0)
            {
                var query = "SELECT SingleValue FROM LS_AttributeValues WHERE ArticleNodeID = [ArticleNodeID:] AND AttributeID = [AttributeID:]";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                parameters.Add(new OleDatabaseCommandParameter("[ArticleNodeID:]", OleDbType.Integer, articleNodeId));
                parameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeId));
                var dataTable = _dba.ExecuteDBQuery(query, parameters, false);
                if (dataTable.Rows.Count > 0)
                {
                    // Only the first row counts. A text value is parsed with invariant culture, so
                    // "0.25" reads as 0.25 whatever the machine's decimal separator.
                    return Convert.ToDouble(dataTable.Rows[0][0], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return 0;
        }

        private int GetAttributeIdFromReplicationId(string replicationId)
        {
            var query = "SELECT AttributeID FROM LS_Attribute WHERE ReplicationID = [ReplicationID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            parameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.VarChar, replicationId));
            var dataTable = _dba.ExecuteDBQuery(query, parameters, false);
            if (dataTable.Rows.Count > 0)
            {
                // Returns the first row when several attributes share the replication id.
                return Convert.ToInt32(dataTable.Rows[0][0]);
            }
            return 0;
        }

        /// <summary>
        /// Adds one row per LampData that has a lamp or a module. An entry with neither adds
        /// nothing.
        /// </summary>
        private List<PdfEquipment> GetEquipment(Article article, int langId)
        {
            var pdfEquipments = new List<PdfEquipment>();

            var lampDatas = article.GetLampData();
            // equipmentCount counts every LampData, including skipped ones and those past ten. It
            // drives both the compact layout above five and the overflow marker.
            var equipmentCount = lampDatas.Count;
            foreach (var lampData in lampDatas)
            {
                // Checked before each add, so the loop stops once ten rows exist.
                if (pdfEquipments.Count == 10)
                {
                    //10 should be enough for any article.
                    break;
                }
                if (lampData.Lamp != null)
                {
                    pdfEquipments.Add(GetEquipmentForLamp(lampData, langId, equipmentCount, article));
                }
                else if (lampData.Module != null)
                {
                    pdfEquipments.Add(GetEquipmentForModule(lampData, langId, equipmentCount, article));
                }
            }
            // For example, 12 LampData give ten rows plus one empty PdfEquipment, 11 entries in
            // all.
            if (equipmentCount > 10)
            {
                pdfEquipments.Add(new PdfEquipment()); //empty - indicates more equipment on the article page
            }

            return pdfEquipments;
        }

        private PdfEquipment GetEquipmentForLamp(LampData lampData, int langId, int equipmentCount, Article article)
        {
            var lamp = lampData.Lamp;
            var name = GetDravorioName(() => lamp.GetName(langId), () => lamp.GetName(0));

            var pdfEquipment = new PdfEquipment();
            var equipment = lampData.Equip;
            // The suffix is added when a LEO using this equipment has an emergency surface.
            var emergencyInfo = IsEmergency(equipment, article) ? $" ({Landeno.PlugInComponents.Translations.Translations.EmergencyLightingOnly})" : "";
            pdfEquipment.Name = $"{equipment.NoLamps}x {name}{emergencyInfo}";

            // TotalLoad is printed as it is, while flux is the per-lamp flux times NoLamps. For
            // example, flux 1000.4 and NoLamps 2 print as 2000lm.
            var power = Math.Round(equipment.TotalLoad, 2);
            var flux = Math.Round(lamp.LampData.Flux);
            // More than five rows use one line separated by "|". Five or fewer put each value on
            // its own CRLF line.
            if (equipmentCount > 5)
            {
                if (!string.IsNullOrEmpty(lamp.LampData.ColorTemperature))
                {
                    // Lower-casing and then removing every "k" makes "3000K" and "3000k" both
                    // print as 3000K.
                    pdfEquipment.TechnicalInfo = $"{power}W | {equipment.NoLamps * flux}lm | {lamp.LampData.ColorTemperature.ToLower().Replace("k", "")}K";
                }
                else
                {
                    pdfEquipment.TechnicalInfo = $"{power}W | {equipment.NoLamps * flux}lm";
                }
            }
            else 
            {
                if (!string.IsNullOrEmpty(lamp.LampData.ColorTemperature))
                {
                    pdfEquipment.TechnicalInfo = $"{power}W \r\n{equipment.NoLamps * flux}lm \r\n{lamp.LampData.ColorTemperature.ToLower().Replace("k", "")}K";
                }
                else
                {
                    pdfEquipment.TechnicalInfo = $"{power}W \r\n{equipment.NoLamps * flux}lm";
                }
            }

            return pdfEquipment;
        }


        /// <summary>
        /// Unlike the lamp row, power and flux are per module, and both are multiplied by NoLamps.
        /// For example, 10 W and 800 lm with NoLamps 3 give 30W and 2400lm.
        /// </summary>
        private PdfEquipment GetEquipmentForModule(LampData lampData, int langId, int equipmentCount, Article article)
        {
            var module = lampData.Module;
            var name = GetDravorioName(() => module.GetName(langId), () => module.GetName(0));

            var pdfEquipment = new PdfEquipment();
            var equipment = lampData.Equip;
            var emergencyInfo = IsEmergency(equipment, article) ? $" ({Landeno.PlugInComponents.Translations.Translations.EmergencyLightingOnly})" : "";

            pdfEquipment.Name = $"{equipment.NoLamps}x {name}{emergencyInfo}";

            var power = Math.Round(GetModulePower(module), 2);
            // Sums each channel's NoLamps times its lamp flux, then rounds to whole lumens.
            var flux = Math.Round(module.Channels.Sum(c => c.Equipment.NoLamps * c.Lamp.LampData.Flux));

            if (equipmentCount > 5)
            {
                pdfEquipment.TechnicalInfo = $"{equipment.NoLamps * power}W | {equipment.NoLamps * flux}lm";
            }
            else 
            {
                pdfEquipment.TechnicalInfo = $"{equipment.NoLamps * power}W \r\n{equipment.NoLamps * flux}lm";
            }
           
            return pdfEquipment;
        }

        /// <summary>
        /// Returns the emergency flag of the first LEO whose LampData or any optional uses
        /// equipment with the same ID. Returns false when no LEO uses it.
        /// </summary>
        private bool IsEmergency(Equipment equipment, Article article)
        {
            var leos = ULDEngine.GetDataItems(article).SelectMany(d => d.LEOList);
            foreach (var leo in leos)
            {
                // A LEO's own LampData is checked before its optionals.
                if (leo.LampData != null && leo.LampData.Equip.ID == equipment.ID)
                {
                    return leo.LightEmittingSurface.Emergency;
                }
                if (leo.LampDataOptionals.Any())
                {
                    foreach (var lampDataOptional in leo.LampDataOptionals)
                    {
                        if (lampDataOptional.Equip.ID == equipment.ID)
                        {
                            return leo.LightEmittingSurface.Emergency;
                        }
                    }
                }
            }
            return false;
        }

        private double GetModulePower(Module module)
        {
            // A positive module TotalLoad wins. Otherwise the channels are summed, for example 2×5
            // W plus 1×8 W gives 18 W.
            return module.TotalLoad > 0 ? module.TotalLoad : module.Channels.Sum(c => c.Equipment.NoLamps * c.Lamp.LampData.Power);
        }

        private string GetDravorioName(Func<string> value, Func<string> fallback)
        {
            //When no name is set for the language, the default name is used.
            var lamp = value.Invoke();
            return string.IsNullOrWhiteSpace(lamp) ? fallback.Invoke() : lamp;
        }
    }
}
