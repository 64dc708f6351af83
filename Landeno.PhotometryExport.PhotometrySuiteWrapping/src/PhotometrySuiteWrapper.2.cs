/*
 * Adapts a PhotometryFileModel to the photometry suite. Raw file bytes are parsed into
 * IPhotometryData. The model's LEO and case geometry, lamp equipment, G0 rotation and product
 * details are then written onto that data through its ChangeModel and ChangeLightDistribution
 * views. The result can be exported as LDT or IES. The parser, shape and lamp-type translators,
 * exporters and file system are injected once and shared by all calls, and the Set* steps
 * overwrite whatever the imported file contained.
 */
using System.Text;
using Landeno.PhotometryExport.Model;
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Export.Public;
using Landeno.PhotometrySuite.Import.Public;
using System.IO.Abstractions;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping;

public class PhotometrySuiteWrapper : IPhotometrySuiteWrapper
{
    private readonly ILdtExport _ldtExport;
    private readonly IIesExport _iesExport;
    private readonly IPhotometryParser _photometryParser;
    private readonly ILampTypeParser _lampTypeParser;
    private readonly ICaseShapeParser _caseShapeParser;
    private readonly ILeoShapeParser _leoShapeParser;
    private readonly IFileSystem _fileSystem;

    /// <summary>
    /// Wires the real file system, a parser created with LorReturnMode.NullWhenUnknown, the default
    /// shape and lamp parsers, and the suite's LDT and IES exporters.
    /// </summary>
    public PhotometrySuiteWrapper() : this( new FileSystem(),
        Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.NullWhenUnknown),
        new LeoShapeParser(), new CaseShapeParser(), new LampTypeParser(),
        Landeno.PhotometrySuite.Export.Module.CreateLdtExport(), Landeno.PhotometrySuite.Export.Module.CreateIesExport())
    {
       
    }

    internal PhotometrySuiteWrapper( IFileSystem fileSystem,
        IPhotometryParser photometryParser, 
        ILeoShapeParser leoShapeParser, 
        ICaseShapeParser caseShapeParser, 
        ILampTypeParser lampTypeParser, 
        ILdtExport ldtExport, 
        IIesExport iesExport )
    {
        _photometryParser = photometryParser;
        _leoShapeParser = leoShapeParser;
        _caseShapeParser = caseShapeParser;
        _lampTypeParser = lampTypeParser;
        _ldtExport = ldtExport;
        _iesExport = iesExport;
        _fileSystem = fileSystem;
    }

    public IPhotometryData? ParseToSuiteModel(PhotometryFileModel parsingModel, bool useFastInterpolation=false, double ldcTypeThreshold=0.05)
    {
        // A null import stops here, so none of the steps below touches a missing object.
        var photometryData = ImportPhotometryFile(parsingModel, useFastInterpolation, ldcTypeThreshold);
        if (photometryData == null)
        {
            return null;
        }

        SetLeo(photometryData, parsingModel);
        SetCase(photometryData, parsingModel);
        SetEquipment(photometryData, parsingModel);
        RotateG0(photometryData, parsingModel);
        SetInformation(photometryData, parsingModel);
        return photometryData;
    }

    public IPhotometryData? ImportPhotometryFile(PhotometryFileModel parsingModel, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
    {
        // The stream is disposed when this method returns, so the parser must finish reading
        // during the Parse call.
        using var stream = new MemoryStream(parsingModel.PhotometryData);
        return _photometryParser.Parse(stream, useFastInterpolation, ldcTypeThreshold);
    }

    public void AllowLuminousFluxZero( bool allowLuminousFluxZero = false )
    {
        // Forwards the setting to the single parser that every later import through this instance
        // uses.
        _photometryParser.AllowLuminousFluxZero( allowLuminousFluxZero );
    }

    internal void SetLeo(IPhotometryData photometryData, PhotometryFileModel parsingModel)
    {
        // A point source keeps the imported length, width and shape; only the mounting heights
        // below are always written. A LineX source gets width 0. All writes go to Leos[0], so the
        // imported data must hold at least one LEO.
        if (parsingModel.LeoShape != Shape2D.Point)
        {
            photometryData.ChangeModel.Leos[0].Length = parsingModel.LeoLength;
            photometryData.ChangeModel.Leos[0].Width = parsingModel.LeoShape == Shape2D.LineX ? 0 : parsingModel.LeoWidth;
            photometryData.ChangeModel.Leos[0].LightEmittingObjectShape = _leoShapeParser.Parse(parsingModel.LeoShape);
        }

        photometryData.ChangeModel.Leos[0].HeightC0 = parsingModel.HeightC0;
        photometryData.ChangeModel.Leos[0].HeightC90 = parsingModel.HeightC90;
        photometryData.ChangeModel.Leos[0].HeightC180 = parsingModel.HeightC180;
        photometryData.ChangeModel.Leos[0].HeightC270 = parsingModel.HeightC270;
    }

    internal void SetCase(IPhotometryData photometryData, PhotometryFileModel parsingModel)
    {
        photometryData.ChangeModel.Length = parsingModel.CaseLength;
        // A cylinder case always gets width 0, whatever CaseWidth holds.
        photometryData.ChangeModel.Width = parsingModel.CaseShape == Shape3D.Cylinder ? 0 : parsingModel.CaseWidth;
        photometryData.ChangeModel.Height = parsingModel.CaseHeight;
        photometryData.ChangeModel.ElxShape = _caseShapeParser.Parse(parsingModel.CaseShape);
    }

    internal static void RotateG0(IPhotometryData photometryData, PhotometryFileModel parsingModel)
    {
        photometryData.ChangeLightDistribution.RotateZAxisBy(parsingModel.G0Rotation);
    }

    internal void SetEquipment(IPhotometryData photometryData, PhotometryFileModel parsingModel)
    {
        // Imported equipment is discarded first, so the list ends with one entry per
        // EquipmentModel. Entry i then lines up with model i.
        photometryData.ChangeModel.Equipments.Clear();
        for (int i = 0; i < parsingModel.EquipmentModels.Count; i++)
        {
            photometryData.ChangeModel.AddEquipment();
            // For absolute photometry the count is -1 and LampFlux is used as is. Otherwise
            // LampFlux counts per lamp and is multiplied by the lamp count; for example, 3 sources
            // at 1200 give 3600.
            photometryData.ChangeModel.Equipments[i].Count = photometryData.IsAbsolutePhotometry ? -1 : parsingModel.EquipmentModels[i].NumberOfLightSources;
            var flux = photometryData.IsAbsolutePhotometry ? parsingModel.EquipmentModels[i].LampFlux : parsingModel.EquipmentModels[i].LampFlux * parsingModel.EquipmentModels[i].NumberOfLightSources;
            photometryData.ChangeModel.SetOtherTotalFlux(flux, 0, position:i);
            photometryData.ChangeModel.Equipments[i].CCT = parsingModel.EquipmentModels[i].ColorTemperature;
            photometryData.ChangeModel.Equipments[i].CRI = parsingModel.EquipmentModels[i].ColorRenderingIndex;
            photometryData.ChangeModel.Equipments[i].LampName = parsingModel.EquipmentModels[i].LampName;
            // The ToString text of LampType must equal a LampTypeParsings entry exactly to get a
            // category other than Unknown.
            photometryData.ChangeModel.Equipments[i].ElxLampType = _lampTypeParser.Parse(parsingModel.EquipmentModels[i].LampType.ToString());
            photometryData.ChangeModel.Equipments[i].IlcosDesignation = parsingModel.EquipmentModels[i].IlcosDesignation;
            photometryData.ChangeModel.Equipments[i].ConnectedLoad = parsingModel.EquipmentModels[i].TotalSystemPower;
        }
    }

    internal static void SetInformation(IPhotometryData photometryData, PhotometryFileModel parsingModel)
    {
        photometryData.ChangeModel.Manufacturer = parsingModel.Manufacturer;
        photometryData.ChangeModel.ProductNumber = parsingModel.ArticleNumber;
        photometryData.ChangeModel.ProductName = parsingModel.ArticleName;

        if (parsingModel.FilePath != null)
        {
            // Keeps only the text after the last platform separator; for example, "data/lum/a.ldt"
            // gives "a.ldt" on Unix. A path written with the other separator style is kept whole.
            photometryData.ChangeModel.Metadata.Filename = parsingModel.FilePath.Split(Path.DirectorySeparatorChar).LastOrDefault();
        }

        if (parsingModel.OverwriteDateAndOperator)
        {
            // Replaces the date-and-operator field with an export note, this assembly's version
            // and today's local date in the current culture's short format.
            photometryData.ChangeModel.Metadata.DateAndOperator = "Modified by Lumetrix (www.lumetrix.example) photometry export v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() + " - " + DateTime.Now.Date.ToShortDateString();
        }
    }

    public bool ExportLdtFile( IPhotometryData photometryData, string exportPath )
    {
        // Returns whether the path passed validation, not whether the export succeeded. An invalid
        // path skips writing entirely.
        var exportPathValid = ValidateExportPath(exportPath);
        if ( exportPathValid)
        {
            _ldtExport.ExportAsFile( photometryData, exportPath, Encoding.UTF8 );
        }

        return exportPathValid;
    }

    public bool ExportIesFile( IPhotometryData photometryData, string exportPath )
    {
        var exportPathValid = ValidateExportPath( exportPath );
        if ( exportPathValid )
        {
            // The handler is attached before export, so messages raised while writing the IES file
            // reach the console.
            photometryData.MsgHandler.MessageReceived += MsgHandlerOnMessageReceived;
            _iesExport.ExportAsFile( photometryData, exportPath, Encoding.UTF8 );
        }

        return exportPathValid;
    }

    /// <summary>
    /// Prints each suite message and tells the suite to continue, ignoring later errors and
    /// warnings.
    /// </summary>
    private static MessageResult MsgHandlerOnMessageReceived( object sender, MessageEventArgs e )
    {
        Console.WriteLine(e);
        return MessageResult.OK_IgnoreFurtherErrorsAndWarnings;
    }

    private bool ValidateExportPath(string exportPath)
    {
        // The path is valid only if it is non-empty and has a root, holds no invalid path
        // characters, and its parent directory and root drive exist. A relative path such as
        // "out.ldt" has an empty root and fails.
        if (string.IsNullOrEmpty(exportPath))
        {
            return false;
        }
        var directoryExists = _fileSystem.Directory.Exists(_fileSystem.Path.GetDirectoryName(exportPath));
        var isPathAllAllowedChars = exportPath.All(c => !_fileSystem.Path.GetInvalidPathChars().Contains(c));
        var root = _fileSystem.Path.GetPathRoot(exportPath);
        if (string.IsNullOrEmpty(root))
        {
            return false;
        }
        var drive = _fileSystem.DriveInfo.New(root);
        // The root is matched by name against the machine's actual drives; for example, a root of
        // C:\ needs a drive named C:\.
        var driveExists =  DriveInfo.GetDrives().Any(x => x.Name == drive.Name);

        return driveExists && isPathAllAllowedChars && directoryExists;
    }
}
