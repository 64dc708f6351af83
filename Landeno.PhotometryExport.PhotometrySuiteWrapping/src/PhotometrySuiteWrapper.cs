/*
 * Bridges the export model and the photometry suite. It parses the raw photometry bytes of a
 * PhotometryFileModel with the suite parser. It then overwrites the result's leo geometry, case,
 * equipment, G0 rotation and descriptive information with values from the same model. Three small
 * parsers translate enums and lamp type text along the way. The finished IPhotometryData can be
 * written as LDT or IES, but only after the export path passes ValidateExportPath. The
 * collaborators are fixed at construction, so settings such as AllowLuminousFluxZero persist
 * across later imports.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Landeno.PhotometryExport.Model;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser;
using System.IO.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Export;
using Landeno.PhotometrySuite.Export.Abstractions;
using Landeno.PhotometrySuite.Export.Enums;
using Landeno.PhotometrySuite.Import.Abstractions;
using Landeno.PhotometrySuite.Import.Parser;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping
{
    public class PhotometrySuiteWrapper : IPhotometrySuiteWrapper
    {
        /// <summary>
        /// Collaborators are assigned once in the constructor and shared by every call on this
        /// instance.
        /// </summary>
        private readonly ILdtExport _ldtExport;
        private readonly IIesExport _iesExport;
        private readonly IPhotometryParser _photometryParser;
        private readonly ILampTypeParser _lampTypeParser;
        private readonly ICaseShapeParser _caseShapeParser;
        private readonly ILeoShapeParser _leoShapeParser;
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// Wires the concrete implementations: the real file system, a parser in Cup LOR return
        /// mode, and an IES exporter using the Cgs reference system.
        /// </summary>
        public PhotometrySuiteWrapper() : this(
            new FileSystem(),
            new PhotometryParser(LorReturnMode.Cup),
            new LeoShapeParser(),
            new CaseShapeParser(),
            new LampTypeParser(),
            new LdtExport(),
            new IesExport(ReferenceSystem.Cgs))
        {
        }

        /// <summary>
        /// Takes every collaborator explicitly. Nothing is null-checked, so a null argument only
        /// fails when the member that uses it runs.
        /// </summary>
        internal PhotometrySuiteWrapper(IFileSystem fileSystem, IPhotometryParser photometryParser, ILeoShapeParser leoShapeParser, ICaseShapeParser caseShapeParser, ILampTypeParser lampTypeParser, ILdtExport ldtExport, IIesExport iesExport)
        {
            _photometryParser = photometryParser;
            _leoShapeParser = leoShapeParser;
            _caseShapeParser = caseShapeParser;
            _lampTypeParser = lampTypeParser;
            _ldtExport = ldtExport;
            _iesExport = iesExport;
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// Imports first, then mutates that same object in place and returns it. Each setter reads
        /// only from parsingModel, and values it writes replace whatever the file itself contained.
        /// </summary>
        public IPhotometryData ParseToSuiteModel(PhotometryFileModel parsingModel, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
        {
            var photometryData =
                ImportPhotometryFile(parsingModel, useFastInterpolation, ldcTypeThreshold);

            SetLeo(photometryData, parsingModel);
            SetCase(photometryData, parsingModel);
            SetEquipment(photometryData, parsingModel);
            RotateG0(photometryData, parsingModel);
            SetInformation(photometryData, parsingModel);

            return photometryData;
        }

        public IPhotometryData ImportPhotometryFile(PhotometryFileModel parsingModel, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
        {
            // The stream wraps the model's byte array and is disposed when the method returns. The
            // parser must therefore finish reading inside Parse. A null PhotometryData makes the
            // MemoryStream constructor throw.
            using var fileStream = new MemoryStream(parsingModel.PhotometryData);
            return _photometryParser.Parse(fileStream, useFastInterpolation, ldcTypeThreshold);
        }

        public void AllowLuminousFluxZero(bool allowLuminousFluxZero = false)
        {
            // The flag is stored on the shared parser, so it affects every later import through
            // this wrapper, not just the next one.
            _photometryParser.AllowLuminousFluxZero(allowLuminousFluxZero);
        }

        /// <summary>
        /// Only the first leo is touched, so the imported data must contain at least one leo. For
        /// Point, the imported length, width and shape are kept, but the four heights are still
        /// overwritten.
        /// </summary>
        internal void SetLeo(IPhotometryData photometryData, PhotometryFileModel parsingModel)
        {
            if (parsingModel.LeoShape != Model.Enumerations.Shape2D.Point)
            {
                photometryData.ChangeModel.Leos[0].Length = parsingModel.LeoLength;
                // A Line always gets width 0. For example, a Line with LeoWidth 20 stores 0, while
                // a Rectangle with LeoWidth 20 stores 20.
                photometryData.ChangeModel.Leos[0].Width  = parsingModel.LeoShape == Model.Enumerations.Shape2D.Line ? 0 : parsingModel.LeoWidth;
                photometryData.ChangeModel.Leos[0].LightEmittingObjectShape = _leoShapeParser.Parse(parsingModel.LeoShape);
            }

            photometryData.ChangeModel.Leos[0].HeightC0 = parsingModel.HeightC0;
            photometryData.ChangeModel.Leos[0].HeightC90 = parsingModel.HeightC90;
            photometryData.ChangeModel.Leos[0].HeightC180 = parsingModel.HeightC180;
            photometryData.ChangeModel.Leos[0].HeightC270 = parsingModel.HeightC270;
        }

        internal void SetCase(IPhotometryData photometryData, PhotometryFileModel parsingModel)
        {
            photometryData.ChangeModel.Length  = parsingModel.CaseLength;
            // A Circle case always stores width 0, whatever CaseWidth holds. Every other shape
            // copies CaseWidth.
            photometryData.ChangeModel.Width   = parsingModel.CaseShape == Model.Enumerations.Shape3D.Circle ? 0 : parsingModel.CaseWidth;
            photometryData.ChangeModel.Height  = parsingModel.CaseHeight;
            photometryData.ChangeModel.ElxShape = _caseShapeParser.Parse(parsingModel.CaseShape);
        }

        internal static void RotateG0(IPhotometryData photometryData, PhotometryFileModel parsingModel)
        {
            // The rotation amount comes straight from the model and is applied to the light
            // distribution, not to the geometry.
            photometryData.ChangeLightDistribution.RotateZAxisBy(parsingModel.G0Rotation);
        }

        internal void SetEquipment(IPhotometryData photometryData, PhotometryFileModel parsingModel)
        {
            // Clearing first means the equipment added in the loop lands at index i. This keeps
            // Equipments[i] aligned with EquipmentModels[i]. An empty EquipmentModels list leaves
            // the data with no equipment.
            photometryData.ChangeModel.Equipments.Clear();

            for (var i = 0; i < parsingModel.EquipmentModels.Count; i++)
            {
                photometryData.ChangeModel.AddEquipment();

                // Absolute photometry gets count -1. Relative photometry gets the model's number
                // of light sources.
                photometryData.ChangeModel.Equipments[i].Count = photometryData.IsAbsolutePhotometry ?
                    -1 :
                    parsingModel.EquipmentModels[i].NumberOfLightSources;

                // Relative photometry stores the flux per equipment as lamp flux times lamp count;
                // for example, 1000 lm with 3 sources gives 3000. Absolute photometry passes
                // LampFlux unchanged.
                var bulbFlux = photometryData.IsAbsolutePhotometry
                    ? parsingModel.EquipmentModels[i].LampFlux
                    : parsingModel.EquipmentModels[i].LampFlux * parsingModel.EquipmentModels[i].NumberOfLightSources;

                photometryData.ChangeModel.SetOtherTotalFlux(bulbFlux, 0, i);

                photometryData.ChangeModel.Equipments[i].CCT = parsingModel.EquipmentModels[i].ColorTemperature;
                photometryData.ChangeModel.Equipments[i].CRI = parsingModel.EquipmentModels[i].ColorRenderingIndex;
                photometryData.ChangeModel.Equipments[i].LampName = parsingModel.EquipmentModels[i].LampName;
                // The lamp type goes through its text form. Any text not in LampTypeParsings
                // yields the default ElxLampType.
                photometryData.ChangeModel.Equipments[i].ElxLampType = _lampTypeParser.Parse(parsingModel.EquipmentModels[i].LampType.ToString());
                photometryData.ChangeModel.Equipments[i].IlcosDesignation = parsingModel.EquipmentModels[i].IlcosDesignation;
                photometryData.ChangeModel.Equipments[i].ConnectedLoad = parsingModel.EquipmentModels[i].TotalSystemPower;
            }
        }

        /// <summary>
        /// Copies the manufacturer and article fields unconditionally, so null model values
        /// overwrite imported ones.
        /// </summary>
        internal static void SetInformation(IPhotometryData photometryData, PhotometryFileModel parsingModel)
        {
            photometryData.ChangeModel.Manufacturer = parsingModel.Manufacturer;
            photometryData.ChangeModel.ProductNumber = parsingModel.ArticleNumber;
            photometryData.ChangeModel.ProductName = parsingModel.ArticleName;

            if (parsingModel.FilePath != null)
            {
                // Keeps only the segment after the last platform directory separator. On Windows,
                // "C:\data\lamp.ldt" gives "lamp.ldt". A path using the other separator is kept
                // whole. A null FilePath leaves the imported filename unchanged.
                photometryData.ChangeModel.Metadata.Filename = parsingModel.FilePath.Split(Path.DirectorySeparatorChar).LastOrDefault();
            }

            if (parsingModel.OverwriteDateAndOperator)
            {
                // Embeds the executing assembly's version and today's local date, in the current
                // culture's short date format.
                photometryData.ChangeModel.Metadata.DateAndOperator = $"Modified by Lumivex (www.lumivex.example) photometry export v{Assembly.GetExecutingAssembly().GetName().Version} - {DateTime.Now.Date.ToShortDateString()}";
            }
        }

        /// <summary>
        /// Returns false and writes nothing when the path fails validation. True means only that
        /// the path was valid and the export was called.
        /// </summary>
        public bool ExportLdtFile(IPhotometryData photometryData, string exportPath)
        {
            var hasValidPath = ValidateExportPath(exportPath);

            if (hasValidPath)
            {
                _ldtExport.ExportAsFile(photometryData, exportPath, Encoding.UTF8);
            }

            return hasValidPath;
        }

        public bool ExportIesFile(IPhotometryData photometryData, string exportPath)
        {
            var hasValidPath = ValidateExportPath(exportPath);

            if (hasValidPath)
            {
                // The handler is added on every successful call, so repeated IES exports of the
                // same data register it again each time.
                photometryData.MsgHandler.MessageReceived += MsgHandlerOnMessageReceived;
                _iesExport.ExportAsFile(photometryData, exportPath, Encoding.UTF8);
            }

            return hasValidPath;
        }

        // ReSharper disable once UnusedParameter.Local
        private static MessageResult MsgHandlerOnMessageReceived(object sender, MessageEventArgs e)
        {
            // Every message raised during export is written to the console and answered Yes.
            Console.WriteLine(e);
            return MessageResult.Yes;
        }

        /// <summary>
        /// Requires a non-empty path, an existing parent folder, no invalid path characters, a
        /// non-empty root, and a root that names one of the machine's drives. A relative path such
        /// as "out.ldt" has an empty root, so it returns false.
        /// </summary>
        private bool ValidateExportPath(string exportPath)
        {
            if (string.IsNullOrEmpty(exportPath))
            {
                return false;
            }
            
            // GetDirectoryName of a bare root such as "C:\" returns null. Exists then yields
            // false, so exporting directly to a drive root is rejected.
            var hasValidFolder = _fileSystem.Directory.Exists(_fileSystem.Path.GetDirectoryName(exportPath));
            // Scans the path for each character the file system reports as invalid. Any one hit
            // fails the check.
            var hasValidFileName = !_fileSystem.Path.GetInvalidPathChars().Any(exportPath.Contains);
            var pathRoot = _fileSystem.Path.GetPathRoot(exportPath);
            if (string.IsNullOrEmpty(pathRoot))
            {
                return false;
            }

            var drive = _fileSystem.DriveInfo.New(pathRoot);
            // The drive list comes from the static System.IO DriveInfo, so this step checks the
            // real machine even when a different IFileSystem is injected.
            var hasValidDrive = DriveInfo.GetDrives().Any(x => x.Name == drive.Name);

            return hasValidDrive && hasValidFileName && hasValidFolder;
        }
    }
}
