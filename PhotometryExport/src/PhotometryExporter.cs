/*
 * Exports luminaire photometry files for database articles into a target directory, either as LDT
 * or IES or in the source's own format. ExportPhotometries loads the articles and walks each data
 * item and each light-emitting surface (LEO) in turn. For each LEO it gathers sizes and lamp lists
 * through FillValues, then calls WritePhotometricFile once for every photometry source it picks.
 * WritePhotometricFile corrects and converts the source content, and WritePhotometryToLDT or
 * WritePhotometryToIES rewrite the header, dimension and lamp lines before the photometry library
 * rotates the data and writes it under a free name from GetTargetPath. Static fields carry the
 * rotation, the file count and the current 3D model between these calls, so the export loop must
 * set the model before each write. Errors are collected in a dictionary keyed by file name or step
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Landeno.Ralneren.LuminaireData.LuminaireDataTools;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Export.Public;
using OblaNixWrapper;
using PhotometricFunctions;
using PhotometricFunctions.Import;
using Structure;
using StructureEnums;

using Landeno.PhotometrySuite.Import;

using Dial.PhotometryTools.LDT;

using File = Structure.File;
using ImportModule = Landeno.PhotometrySuite.Import.Module;
using ExportModule = Landeno.PhotometrySuite.Export.Module;

namespace PhotometryExport
{

    /// <summary>
    /// SelectedArticle is set for each article during an export and is read by WritePhotometryToIES
    /// to build one file name per lamp, so it must hold the current article whenever an IES file is
    /// written with generateNewName set.
    /// </summary>
    public sealed class PhotometryExporter
    {
         #region Constants
        /// <summary>
        /// These strings serve only as keys of the values dictionary that FillValues builds for one
        /// LEO and WritePhotometricFile reads. Sizes stored under them are in metres, and the LDT
        /// writers multiply them by 1000 and round them to whole numbers.
        /// </summary>
        private const string TextLEO_WIDTH = "leoWidth";
        private const string TextLEO_LENGTH = "leoLength";

        private const string TextCASE_WIDTH = "caseWidth";
        private const string TextCASE_LENGTH = "caseLength";
        private const string TextCASE_HEIGHT = "caseHeight";

        /// <summary>
        /// The four C-plane keys hold the luminous area heights taken from the surface's CHeights;
        /// GetCHeightForIes reduces them to the single height that IES output has room for.
        /// </summary>
        private const string TextC0 = "c0";
        private const string TextC90 = "c90";
        private const string TextC180 = "c180";
        private const string TextC270 = "c270";

        /// <summary>
        /// Both roundness flags are stored as 1 or 0 because the dictionary holds doubles. The LDT
        /// writers count any value within 0.00001 of 1 as round, while the IES paths compare with
        /// 1.0 exactly.
        /// </summary>
        private const string CONST_IsRound = "isRound";
        private const string CONST_LeoIsRound = "leoIsRound";

        /// <summary>
        /// CASE_SHAPE is not among the keys that FillValues presets; FillDiValues adds it through
        /// the indexer, which inserts a missing key instead of throwing.
        /// </summary>
        private const string CASE_SHAPE = "caseShape";
        #endregion

        #region Members
        /// <summary>
        /// FixedLdtLines gives zero-based indexes into an LDT file once it is split into lines.
        /// Lamp sets follow NumberLamps as blocks of six lines starting at index 26, which is why
        /// the LDT writers use 26 directly when they remove and insert lamp lines.
        /// </summary>
        public enum FixedLdtLines
        {
            ManufName = 0,
            Type = 1,
            Symmetrie = 2,
            NumberCPlanes = 3,
            DistanceCPlanes = 4,
            NumberLumens = 5,
            DistanceLumens = 6,
            ProtocolNo = 7,
            ArtName = 8,
            ArtNo = 9,
            FileName = 10,
            DateOriginator = 11,
            CaseLength = 12,
            CaseWidth = 13,
            CaseHeight = 14,
            LeoLength = 15,
            LeoWidth = 16,
            C0 = 17,
            C90 = 18,
            C180 = 19,
            C270 = 20,
            PercentLowerFlux = 21,
            Effectivity = 22,
            FactorOpticalToUseLumens = 23,
            Tilt = 24,
            NumberLamps = 25

        }

        /// <summary>
        /// MultipleUseLinePos indexes the 13 numbers of the IES line after TILT once they are split
        /// into one array; WritePhotometryToIES writes count, lumens, units, sizes and wattage at
        /// these positions.
        /// </summary>
        public enum MultipleUseLinePos
        {
            NrLamps = 0,
            LumenPerLamp = 1,
            Multiplier = 2,
            NrVertAngles = 3,
            NrHorzAngles = 4,
            PhotType = 5,
            UnitsType = 6,
            Width = 7,
            Length = 8,
            Height = 9,
            BallastFactor = 10,
            Reserved = 11,
            Wattage = 12
        }

        /// <summary>
        /// FixedIESLinesAfterTILT numbers the same fields from 1, as offsets from the TILT line.
        /// The branch of WritePhotometryToIES that handles one value per line uses these offsets as
        /// literal numbers, such as i2 + 7 for the units type.
        /// </summary>
        public enum FixedIESLinesAfterTILT
        {
            NrLamps = 1,
            LumenPerLamp = 2,
            Multiplier = 3,
            NrVertAngles = 4,
            NrHorzAngles = 5,
            PhotType = 6,
            UnitsType = 7,
            Width = 8,
            Length = 9,
            Height = 10,
            BallastFactor = 11,
            Reserved = 12,
            Wattage = 13,
            BeginVertAngles = 14,
        }
        #endregion

        #region ModellInformation

        /// <summary>
        /// Unknown marks that no model was taken from the current article or data item;
        /// GetModelDimensions then falls back to whatever model is stored in the static field.
        /// </summary>
        public enum ModelType
        {
            Unknown = -1,
            M4D = 0,
            TALSALIO = 1
        }

        /// <summary>
        /// Content holds the raw model bytes, which GetModelDimensions passes to the M4D or
        /// TALSALIO reader chosen by Type.
        /// </summary>
        public struct modelInformation
        {
            public ModelType Type;
            public byte[] Content;            
        }
        #endregion


        #region Properties
        /// <summary>
        /// These static fields are shared by all instances; exports running in parallel would
        /// overwrite each other's rotation, file count and model.
        /// </summary>
        private static double _multiplierFactor;
        /// <summary>
        /// _fileCount is reset to 0 at the start of each export, raised by every LDT and IES write
        /// attempt and returned by ExportPhotometries. TM14 and LTLI byte copies don't raise it.
        /// </summary>
        private static int _fileCount;
        /// <summary>
        /// A name is added for each successful WritePhotometricFile call. The list isn't cleared
        /// between exports, so it grows across calls on the same instance.
        /// </summary>
        public List<string> ExportedPhotometries { get; set; } = new List<string>();

        /// <summary>
        /// A null value lets each write use the per-surface rotation. A set, nonzero value replaces
        /// that rotation in both WritePhotometryToLDT and WritePhotometryToIES.
        /// </summary>
        private static double? _ldcRotation;
        // member shares exported information with subroutines
        private static modelInformation _modelInformation;

        public string DbPath { get; }
        public Article SelectedArticle { get; private set; }
        /// <summary>
        /// FileNamePattern is set from the export settings, and a new FileNameGenerator is built
        /// from it for every file name, so a change in the middle of an export affects all names
        /// that follow.
        /// </summary>
        public string FileNamePattern { get; set; }

        /// <summary>
        /// A copy is returned, so callers can't change the internal error list.
        /// </summary>
        public Dictionary<string, Exception> Errors
        {
            get
            {
                return new Dictionary<string, Exception>(_errors);
            }
        }

        /// <summary>
        /// The parameterless constructor leaves this null. OpenCon and CloseCon check for that, but
        /// the database methods below call it directly and so need an instance created with a path.
        /// </summary>
        private readonly DBA _databaseAccess;
        /// <summary>
        /// This is taken from the settings on each export. When set, WritePhotometryToLDT writes
        /// the model's LEO length and width into the case size lines instead of the model's case
        /// sizes.
        /// </summary>
        private bool _useLeoShapeAsCaseShape;


        /// <summary>
        /// Keys are file names or fixed step texts, so a step that fails repeatedly is recorded
        /// once per key. The dictionary is cleared at the start of each export.
        /// </summary>
        private readonly Dictionary<string, Exception> _errors = new Dictionary<string, Exception>();
        /// <summary>
        /// Only AddError sets this. Entries that the export and correction steps add to _errors
        /// directly leave it unchanged.
        /// </summary>
        public Exception LastException { get; private set; }

        #endregion

        #region Initialization
        /// <summary>
        /// Without a database path, only the export overload that takes Article objects can run,
        /// because the connection helpers skip a null accessor.
        /// </summary>
        public PhotometryExporter()
        {
            _ldcRotation = null;
        }

        /// <summary>
        /// Building the accessor doesn't open a connection; OpenCon or the database methods open it
        /// when they need it.
        /// </summary>
        public PhotometryExporter(string dbPath)
        {
            DbPath = dbPath;
            _ldcRotation = null;

            _databaseAccess = new DBA(dbPath);
            
        }

        /// <summary>
        /// The rotation given here is passed to RotateZAxisBy for every file written afterwards,
        /// unless it is zero, in which case each surface's own rotation is used.
        /// </summary>
        public PhotometryExporter(string dbPath, double? ldcRotation)
        {
            DbPath = dbPath;

            _databaseAccess = new DBA(dbPath);
            _ldcRotation = ldcRotation;
        }

        /// <summary>
        /// Opening is skipped when the connection is already open, so repeated calls open it only
        /// once.
        /// </summary>
        public void OpenCon()
        {
            if (_databaseAccess != null && _databaseAccess.State != ConnectionState.Open)
            {
                 _databaseAccess.OpenDBConnection();
            }
        }

        /// <summary>
        /// Only an open connection is closed, so calling this when the connection is already closed
        /// does nothing.
        /// </summary>
        public void CloseCon()
        {
            if (_databaseAccess != null && _databaseAccess.State == ConnectionState.Open)
            {
                _databaseAccess.CloseDBConnection();
            }
        }
        #endregion

        #region Database
        /// <summary>
        /// The connection state is recorded first so that the finally block can restore it: a
        /// connection opened here is closed again, while one that was already open stays open.
        /// </summary>
        public bool CheckDbVersion()
        {
            bool isOpen = (_databaseAccess.State == ConnectionState.Open);

            if (!isOpen)
            {
                _databaseAccess.OpenDBConnection();
            }

            try
            {
                // For example, a stored version of 2.1 against a minimum of 2.0.5 passes, because
                // Version compares the parts from left to right.
                Version currentDbVersion = new Version(_databaseAccess.GetDatabaseStatus("DBStructure", false));
                Version minRequiredDbVersion = new Version(DBA.MinRequiredDBStructure);

                // The database must be at least the minimum structure version. A version string
                // that can't be parsed counts as too old.
                return (currentDbVersion.CompareTo(minRequiredDbVersion) >= 0);
            }
            catch
            {
                return false;
            }
            finally
            {
                // The connection is closed again only if this method opened it.
                if (!isOpen && _databaseAccess.State != ConnectionState.Closed)
                {
                    _databaseAccess.CloseDBConnection();
                }
            }
        }

        /// <summary>
        /// Loads the article through the file cache and stores it in SelectedArticle. Any exception
        /// is swallowed and leaves SelectedArticle null, and the connection is closed only if this
        /// method opened it.
        /// </summary>
        public bool GetSelectedArticle(int artId, int langId)
        {
            bool isOpen = (_databaseAccess.State == ConnectionState.Open);

            if (!isOpen)
            {
                _databaseAccess.OpenDBConnection();
            }

            try
            {
                SelectedArticle = _databaseAccess.GetLuminaireUsingFileCache(artId, langId);
            }
            catch
            {
                SelectedArticle = null;
            }
            finally
            {
                if (!isOpen)
                {
                    _databaseAccess.CloseDBConnection();
                }                            
            }

            // An article without an internal identifier counts as not found.
            return (SelectedArticle != null && !string.IsNullOrEmpty(SelectedArticle.InternalIdentifier));
        }

        /// <summary>
        /// The connection is opened only when needed and closed afterwards only if this method
        /// opened it. An exception from GetFile passes on to the caller.
        /// </summary>
        public File GetFile(int fileId)
        {
            bool isOpen = (_databaseAccess.State == ConnectionState.Open);

            if (!isOpen)
            {
                _databaseAccess.OpenDBConnection();
            }

            File retVal = _databaseAccess.GetFile(fileId, true);

            if (!isOpen)
            {
                _databaseAccess.CloseDBConnection();
            }

            return retVal;
        }

        /// <summary>
        /// The checks run in a fixed order: IES header, TM14 header, LTLI text in the first line,
        /// the LDT symmetry line, and finally the IES keyword tags anywhere in the content. A null
        /// file or content that matches none of these gives NONE.
        /// </summary>
        public static PhotometryType TestPhotometry(File f)
        {
            if (f == null)
                return PhotometryType.NONE;

            // The bytes are read as UTF-8 and carriage returns are removed, so splitting on LF
            // gives one entry per line for both CRLF and LF files.
            string content = Encoding.UTF8.GetString(f.BinaryContent);
            string[] lines = content.Replace("\r", string.Empty).Split(new[] {"\n"}, StringSplitOptions.None);
            if (lines.Length > 0)
            {
                if (lines[0].StartsWith("IESNA", StringComparison.InvariantCultureIgnoreCase))
                {
                    return PhotometryType.IES;
                }
                else if (lines[0].StartsWith("CIBSE", StringComparison.InvariantCultureIgnoreCase))
                {
                    return PhotometryType.TM14;
                }
                else if (lines[0].Contains(PhotometryType.LTLI.ToString()))
                {
                    return PhotometryType.LTLI;
                }
                    
                // The third line of an LDT is the symmetry indicator, 0 to 4; an integer in that
                // range identifies the file as LDT.
                if (lines.Length > 2 && int.TryParse(lines[2], out int t) && t >= 0 && t <= 4)
                {
                    return PhotometryType.LDT;
                }else if (content.Contains("[MANUFAC]") && content.Contains("[LUMINAIRE]") && content.Contains("[LUMCAT]"))
                {
                    return PhotometryType.IES;
                }

            }

            return PhotometryType.NONE;
        }

        public File GetProductLdcFile(int ldcId, int langId)
        {
            File ldcFile = GetFile(ldcId);

            return ldcFile;
        }

        /// <summary>
        /// If SelectedArticle is missing or belongs to another ID, it is reloaded, which replaces
        /// the current selection as a side effect.
        /// </summary>
        public string GetProductDescription(int artId, int langId)
        {
            if (SelectedArticle == null || SelectedArticle.ID != artId)
            {
                GetSelectedArticle(artId, langId);
            }

            if (SelectedArticle == null)
            {
                return string.Empty;
            }

            string retVal = SelectedArticle.GetDescription(langId);
            if (string.IsNullOrEmpty(retVal))
            {
                // Language 0 is the fallback when there is no text in the requested language.
                retVal = SelectedArticle.GetDescription(0);
            }

            return retVal;
        }

        /// <summary>
        /// Reads a language-dependent text by its own ID, falling back to language 0 as
        /// GetProductDescription does.
        /// </summary>
        public string GetProductDescriptionById(int descId, int langId)
        {
            bool isOpen = (_databaseAccess.State == ConnectionState.Open);

            if (!isOpen)
            {
                _databaseAccess.OpenDBConnection();
            }

            LanguageDependentInformation descInformation = _databaseAccess.GetLanguageDependentInformation(descId);

            if (descInformation == null)
            {
                return string.Empty;
            }

            string retVal = descInformation.GetContent(langId);
            if (string.IsNullOrEmpty(retVal))
            {
                retVal = descInformation.GetContent(0);
            }

            if (!isOpen)
            {
                _databaseAccess.CloseDBConnection();
            }

            return retVal;
        }
        #endregion

        #region Export
        /// <summary>
        /// Loads every article through the file cache over one open connection, then hands the list
        /// to the Article overload, which clears the errors again and does the writing.
        /// </summary>
        public int ExportPhotometries(List<int> articleIds, string targetDir, string manufName, PhotometryExportSettings settings)
        {
            _errors.Clear();
            List<Article> articles = new List<Article>();
            if (articleIds == null)
            {
                AddError("No Article selected", new ArgumentNullException());
                return 0;
            }

            // The connection is opened once for all article loads and closed before the writing
            // starts.
            OpenCon();
            foreach (int id in articleIds)
            {
                try
                {
                    Article article = _databaseAccess.GetLuminaireUsingFileCache(id);
                    articles.Add(article);
                }
                catch (Exception exception)
                {
                    // The first article that can't be loaded aborts the whole export; the
                    // connection stays open.
                    _errors.Add("Could not get Luminaire from FileCache.", exception);
                    return 0;
                }
                           
            }
            CloseCon();
            return ExportPhotometries(articles, targetDir, manufName, settings);
        }

        /// <summary>
        /// Walks articles, data items and LEOs in nested loops. For each LEO it fills sizes and
        /// lamp lists, builds a file name and writes one or more files, depending on which
        /// photometry source applies. A failure inside one LEO is recorded and the loop moves on.
        /// The return value is the number of write attempts counted in _fileCount.
        /// </summary>
        public int ExportPhotometries(List<Article> articles, string targetDir, string manufName, PhotometryExportSettings settings)
        {
            // These instance fields are set before the null check, so they change even when the
            // call returns early.
            FileNamePattern = settings.FileNamePattern;
            _useLeoShapeAsCaseShape = settings.UseLeoShapeAsModelShape;

            _errors.Clear();
            
            if (articles == null)
            {
                AddError("No Article selected", new ArgumentNullException());
                return 0;
            }

            try
            {
                // CreateDirectory also creates any missing parent directories.
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
            }
            catch (Exception exception)
            {
                _errors.Add("Not able to create target directory.", exception);
                return 0;
            }

            // Rotation applies only to IES output.
            if (settings.FileType != PhotometryType.IES)
            {
                // This changes the caller's settings object, which keeps RotateIes false after the
                // call.
                settings.RotateIes = false;
            }

            _fileCount = 0;
            foreach (Article v in articles)
            {
                // SelectedArticle must be the current article before any write, because the IES
                // writer builds per-lamp names from it.
                SelectedArticle = v;
                // Only the two wall mounting types count. Any other type, or a missing mounting
                // node, is handled as ceiling mounting by FillDiValues.
                bool wallmount = (v.MountingNode != null && (v.MountingNode.RalnerenMountingType == (int)RalnerenMountingType.WallOrTableFlat ||
                                  v.MountingNode.RalnerenMountingType == (int)RalnerenMountingType.WallRecessed));
                bool hasM4D = false;
                // The model fields are cleared for each article, so an earlier article's model
                // doesn't carry over through this loop.
                _modelInformation.Type = ModelType.Unknown;
                _modelInformation.Content = null;

                // An article-level M4D model applies to all data items; otherwise each item may
                // bring its own TALSALIO model.
                if (v.M4D != null)
                {
                    hasM4D = true;
                    _modelInformation.Type = ModelType.M4D;
                    _modelInformation.Content = v.M4D.BinaryContent;
                }
                _multiplierFactor = 0;
                List<DataItem> dataItems;
                try
                {
                    // A failure here ends the whole export with 0, even when files for earlier
                    // articles were already written.
                    dataItems = ULDEngine.GetDataItems(v);
                }
                catch (Exception exception)
                {
                    _errors.Add("Not able to get DataItems", exception);
                    return 0;
                }

                foreach (DataItem di in dataItems)
                {
                    bool hasTALSALIO = false;
                    if (!hasM4D)
                    {
                        _modelInformation.Type = ModelType.Unknown;
                        _modelInformation.Content = null;

                        // A data item without an article-level M4D model resets the model and
                        // takes its own TALSALIO model, if it has one.
                        hasTALSALIO = (di.Geo?.TALSALIO != null );
                        if (hasTALSALIO)
                        { 
                            _modelInformation.Type = ModelType.TALSALIO;
                            _modelInformation.Content = di.Geo.TALSALIO.BinaryContent;
                        }
                    }

                    // hasModel decides in the writers whether case and LEO sizes come from the 3D
                    // model or from the values dictionary.
                    bool hasModel = hasTALSALIO || hasM4D;

                    if (di?.LEOList != null)
                    {
                        // leoIndex counts the LEOs of this data item from 0; the model lookup uses
                        // it to pick the LEO at the same position in the model's list.
                        int leoIndex = -1;
                        foreach (LEO leo in di.LEOList)
                        {
                            leoIndex++;                            
                            int rotation;
                            try
                            {
                                // The surface rotation is rounded to whole degrees; any failure
                                // gives 0.
                                rotation = Convert.ToInt32(Math.Round(leo.LightEmittingSurface.LDCRotation));
                            }
                            catch (Exception)
                            {
                                rotation = 0;
                            }

                            // When the surface asks for the model size, the writers take LEO sizes
                            // from the model even if the surface gives nonzero sizes.
                            bool useModelLeoSize =
                                (leo.LightEmittingSurface.OverrideModelGeometryEnum == OverrideModelGeometryEnum.UseModelSize);    
                               
                            // FillValues returns a new values dictionary and three new lamp lists
                            // for this LEO, so nothing from the previous LEO is reused.
                            FillValues(di, leo, wallmount, out Dictionary<string, double> values, out List<LampData> lamps,
                                out List<LampData> lampsWithLdc, out List<LampData> equipmentsWithLdc, settings.RotateIes);
                            // The name built from the article is the default; when lamps exist,
                            // the name built from the first lamp replaces it.
                            string fileName = CreateFromFileNamePattern(v);

                            if (lamps.Any())
                            {
                                fileName = CreateFromFileNamePattern(v, lamps.First());
                            }
                            
                            fileName = GetValidFileName(fileName);
                            
                            // fileNameWithoutExt may be replaced further down by the channel and
                            // equipment branches. Later writes for this LEO, and the error key in
                            // the catch, use whatever value it holds at that point.
                            string fileNameWithoutExt = fileName;
                            try
                            {
                                int noLamps = 1;
                                // Three cases follow: a module with channels, plain lamps, or no
                                // lamp at all. In every case, the extra files for lamps and
                                // equipments with their own photometry are written after these.
                                if (leo.LampData?.Module?.Channels != null)//module 
                                {
                                    // noLamps defaults to 1 and is taken from the first lamp's
                                    // equipment when there is one.
                                    if (lamps != null && lamps.Count > 0 && lamps[0]?.Equip != null)
                                    {
                                        noLamps = lamps[0].Equip.NoLamps;
                                    }
                                    foreach (LampData lamp in lamps)
                                    {
                                        // The multiplier is the module flux in kilolumens times
                                        // the number of lamps. For example, channels of 1500 and
                                        // 500 lm with 2 lamps give 4.
                                        _multiplierFactor = lamp.Module.Channels.Sum(channel => channel.Lamp.LampData.Flux) / 1000.0 * noLamps;
                                        bool wroteSpecificPhotometryFile = false;
                                        // A lamp-specific source is used only when both the
                                        // surface and the lamp's equipment allow lamps to override
                                        // the photometry.
                                        if (leo.LightEmittingSurface.LampCanOverridePhotometry &&
                                            lamp.Equip.LampCanOverridePhotometry)//check before writing
                                        {
                                            // The sources are tried in order: the equipment's
                                            // photometry file, then the LDC of the module's first
                                            // geometry, then one file per channel when every
                                            // channel's equipment has a file. If none applies, the
                                            // surface LDC is written below.
                                            if (lamp.Equip.PhotometryFile != null)
                                            {
                                                List<LampData> list = new List<LampData> {lamp};
                                                WritePhotometricFile(lamp.Equip.PhotometryFile, targetDir, settings.FileType,
                                                    fileNameWithoutExt, values, manufName, v.GetName(),
                                                    v.GetNumber(), list, hasModel, v.GetDescription(), settings.RotateIes,
                                                    wallmount, useModelLeoSize, noLamps, rotation, leoIndex,
                                                    settings.WriteModifiedByDial);
                                                wroteSpecificPhotometryFile = true;
                                            }
                                            else if (leo.LampData?.Module?.Geometries?.Cast<PhotometricGeometry>()?.FirstOrDefault()
                                                       ?.LDC != null)
                                            {
                                                List<LampData> list = new List<LampData> {lamp};
                                                WritePhotometricFile(
                                                    leo.LampData?.Module?.Geometries?.Cast<PhotometricGeometry>()?.FirstOrDefault()
                                                        ?.LDC, targetDir, settings.FileType, fileNameWithoutExt, values,
                                                    manufName, v.GetName(), v.GetNumber(), list, hasModel,
                                                    v.GetDescription(), settings.RotateIes, wallmount, useModelLeoSize,
                                                    noLamps, rotation, leoIndex, settings.WriteModifiedByDial);
                                                wroteSpecificPhotometryFile = true;
                                            }
                                            else if (leo.LampData.Module.Channels.TrueForAll(x => x.Equipment.PhotometryFile != null))
                                            {
                                                foreach (Channel channel in leo.LampData.Module.Channels)
                                                {
                                                    LampData ld = new LampData();
                                                    // A channel holds its equipment and its lamp as the
                                                    // first two geometries in either order, so the type
                                                    // of the first one decides which is which.
                                                    if (channel.Geometries[0] is Equipment)
                                                    {
                                                        ld.Equip = (Equipment)channel.Geometries[0];
                                                        ld.Lamp = (LampGeometry)channel.Geometries[1];
                                                    }
                                                    else
                                                    {
                                                        ld.Equip = (Equipment)channel.Geometries[1];
                                                        ld.Lamp = (LampGeometry)channel.Geometries[0];
                                                    }
                                                    List<LampData> list = new List<LampData> {ld};
                                                    _multiplierFactor = (channel.Lamp.LampData.Flux / 1000.0) * noLamps;
                                                    double power = channel.Equipment.TotalLoad;
                                                    // The equipment load is set to this channel's power
                                                    // for the write and restored afterwards.
                                                    channel.Equipment.TotalLoad = channel.Lamp.LampData.Power;

                                                    // Each channel gets its own name from the pattern,
                                                    // and the last argument of the write, false, tells
                                                    // the writer not to replace that name.
                                                    fileNameWithoutExt = new FileNameGenerator(FileNamePattern).CreateFromFileNamePattern(v, leo.LampData, channel);

                                                    WritePhotometricFile(channel.Equipment.PhotometryFile, targetDir, settings.FileType,
                                                        fileNameWithoutExt, values, manufName, v.GetName(),
                                                        v.GetNumber(), list, hasModel, v.GetDescription(), settings.RotateIes,
                                                        wallmount, useModelLeoSize, noLamps, rotation, leoIndex,
                                                        settings.WriteModifiedByDial, false);
                                                    wroteSpecificPhotometryFile = true;
                                                    channel.Equipment.TotalLoad = power;
                                                }

                                            }

                                        }

                                        // The surface's own LDC is the fallback for this lamp
                                        // whenever no lamp-specific source was written.
                                        if (!wroteSpecificPhotometryFile)
                                        {
                                            List<LampData> list = new List<LampData> {lamp};
                                            WritePhotometricFile(leo.LightEmittingSurface.LDC, targetDir, settings.FileType,
                                                fileNameWithoutExt, values, manufName, v.GetName(),
                                                v.GetNumber(), list, hasModel, v.GetDescription(), settings.RotateIes,
                                                wallmount, useModelLeoSize, noLamps, rotation, leoIndex, settings.WriteModifiedByDial);
                                        }

                                        _multiplierFactor = 0;
                                    }
                                }
                                else if (lamps.Count != 0)
                                {
                                    if (lamps != null && lamps.Count > 0 && lamps[0]?.Equip != null)
                                    {
                                        noLamps = lamps[0].Equip.NoLamps;
                                    }

                                    _multiplierFactor = (lamps[0].Lamp.LampData.Flux / 1000.0) * noLamps;

                                    WritePhotometricFile(leo.LightEmittingSurface.LDC, targetDir, settings.FileType, fileNameWithoutExt, values, manufName, v.GetName(), v.GetNumber(), lamps, hasModel, v.GetDescription(), settings.RotateIes, wallmount, useModelLeoSize, noLamps, rotation, leoIndex, settings.WriteModifiedByDial);

                                    _multiplierFactor = 0;
                                }
                                else if (equipmentsWithLdc.Count == 0 && lampsWithLdc.Count == 0)
                                {
                                    if (lampsWithLdc != null && lampsWithLdc.Count > 0 && lampsWithLdc[0]?.Lamp?.LampData != null)
                                    {
                                        lamps.Add(lampsWithLdc[0]);
                                    }
                                    else if (lampsWithLdc != null && lampsWithLdc.Count > 0 && lampsWithLdc[0]?.Module != null)
                                    {
                                        lamps.Add(lampsWithLdc[0]);
                                    }

                                    if (lamps != null && lamps.Count > 0 && lamps[0]?.Equip != null)
                                    {
                                        noLamps = lamps[0].Equip.NoLamps;
                                    }

                                    if (lamps != null && lamps.Count > 0 && lamps[0].Lamp?.LampData != null && lamps[0].Lamp.LampData.Flux > 0)
                                    {
                                        _multiplierFactor = (lamps[0].Lamp.LampData.Flux / 1000.0) * noLamps;
                                    }
                                    else
                                    {
                                        _multiplierFactor = 0; //no photometry availiable
                                    }

                                    // The optional entries are copied first and the main LampData
                                    // is appended last; null entries are then dropped.
                                    List<LampData> list = new List<LampData>(leo.LampDataOptionals) {leo.LampData};
                                    list = list.Where(x => x != null).ToList();

                                    WritePhotometricFile(leo.LightEmittingSurface.LDC, targetDir, settings.FileType, fileNameWithoutExt, values, manufName, v.GetName(), v.GetNumber(), list, hasModel, v.GetDescription(), settings.RotateIes, wallmount, useModelLeoSize, noLamps, rotation, leoIndex, settings.WriteModifiedByDial);

                                    _multiplierFactor = 0;                                    
                                }

                                // Lamps and equipments that bring their own photometry each
                                // produce an extra file, besides the one written above.
                                if (leo.LightEmittingSurface.LampCanOverridePhotometry)//may called multiple times
                                {
                                    if (lampsWithLdc.Count > 0)
                                    {
                                        foreach (LampData lampData in lampsWithLdc)
                                        {
                                            // Extra lamp files are written only when the surface
                                            // LDC has a file name.
                                            if (leo.LightEmittingSurface.LDC.FileName != null)
                                            {
                                                if (lampData?.Lamp?.LampData != null && lampData.Lamp.LampData.Flux > 0)
                                                {
                                                    _multiplierFactor = (lampData.Lamp.LampData.Flux / 1000.0)  * noLamps;
                                                }
                                                else
                                                {
                                                    _multiplierFactor = 0; // no lampdata
                                                }

                                                // The lamp's own file uses the same base name as the
                                                // main file, so GetTargetPath adds a " (n)" counter
                                                // when that name is already taken.
                                                WritePhotometricFile(lampData.Lamp.PhotometryFile, targetDir, settings.FileType,
                                                    fileNameWithoutExt, values, manufName, v.GetName(), v.GetNumber(),
                                                    new List<LampData>  {lampData}, hasModel, v.GetDescription(), settings.RotateIes, wallmount,
                                                    useModelLeoSize, noLamps, rotation, leoIndex, settings.WriteModifiedByDial);
                                                _multiplierFactor = 0;
                                            }
                                        }

                                    }

                                    if (equipmentsWithLdc.Count > 0)
                                    {
                                        // Entries are grouped by equipment ID, so each write
                                        // receives every lamp of that equipment.
                                        Dictionary<int, List<LampData>> lampsOfEquipments = GetLampsOfEquipments(equipmentsWithLdc);

                                        foreach (LampData lampData in equipmentsWithLdc)
                                        {
                                            int equipNoLamps = 1;
                                            if (lampData?.Equip != null)
                                            {
                                                equipNoLamps = lampData.Equip.NoLamps;
                                            }

                                            // Each equipment ID is written once per entry, with
                                            // all its lamps grouped together.
                                            if (lampsOfEquipments.ContainsKey(lampData.Equip.ID))
                                            {
                                                fileNameWithoutExt = CreateFromFileNamePattern(v, lampData);

                                                _multiplierFactor = (lampData.Lamp.LampData.Flux / 1000.0) * noLamps;
                                                // For this write, the equipment's lamp count, not
                                                // the LEO's, is passed as noLamps.
                                                WritePhotometricFile(lampData.Equip.PhotometryFile, targetDir, settings.FileType, fileNameWithoutExt, values, manufName, v.GetName(), v.GetNumber(), lampsOfEquipments[lampData.Equip.ID], hasModel, v.GetDescription(), settings.RotateIes, wallmount, useModelLeoSize, equipNoLamps, rotation, leoIndex, settings.WriteModifiedByDial);
                                                _multiplierFactor = 0;
                                            }
                                        }

                                    }

                                }

                            }
                            catch (System.Exception exception)
                            {
                                // Any exception for this LEO is recorded under the current file
                                // name, and the export continues with the next LEO.
                                AddError(fileNameWithoutExt, exception);

                            }

                        }
                    }

                }
            }

            // The selection is cleared and the connection closed after all articles are done; the
            // early returns above skip this step.
            SelectedArticle = null;
            CloseCon();
            return _fileCount;
        }



        private string CreateFromFileNamePattern(Article article)
        {
            FileNameGenerator generator = new FileNameGenerator(FileNamePattern);
            return generator.CreateFromFileNamePattern(article);
        }

        private string CreateFromFileNamePattern(Article article, LampData lampData)
        {
            FileNameGenerator generator = new FileNameGenerator(FileNamePattern);
            return generator.CreateFromFileNamePattern(article, lampData);
        }

        /// <summary>
        /// Only backslashes are removed: the first call drops doubled pairs and the second drops
        /// single ones, so a\b becomes ab. All other characters pass through unchanged.
        /// </summary>
        private string GetValidFileName(string fileNameWithoutExt)
        {
            fileNameWithoutExt = fileNameWithoutExt.Replace(@"\\", "");
            fileNameWithoutExt = fileNameWithoutExt.Replace(@"\", "");
            return fileNameWithoutExt;
        }

        /// <summary>
        /// A null exception is accepted and stored as the entry's value, which is how
        /// WritePhotometricFile records a failed write.
        /// </summary>
        private void AddError(string fileName, Exception exception)
        {
            LastException = exception;
            // Only the first error per file name is kept, while LastException always holds the
            // newest one.
            if (!_errors.ContainsKey(fileName))
            {
                _errors.Add(fileName, exception);
            }
        }

        /// <summary>
        /// Groups entries by Equip.ID in the order they are first seen and drops repeated
        /// references to the same entry. For example, entries a and b with ID 5 and entry c with ID
        /// 7 give {5: [a, b], 7: [c]}.
        /// </summary>
        public static Dictionary<int, List<LampData>> GetLampsOfEquipments(List<LampData> equipmentsWithLdc)
        {
            Dictionary<int, List<LampData>> lampsOfEquipments = new Dictionary<int, List<LampData>>();

            if (equipmentsWithLdc != null)
            {
                foreach (LampData lampData in equipmentsWithLdc)
                {
                    if (lampsOfEquipments.ContainsKey(lampData.Equip.ID))
                    {
                        if (lampsOfEquipments[lampData.Equip.ID] != null)
                        {
                            if (!lampsOfEquipments[lampData.Equip.ID].Contains(lampData))
                            {
                                lampsOfEquipments[lampData.Equip.ID].Add(lampData);
                            }
                        }
                        else
                        {
                            lampsOfEquipments[lampData.Equip.ID] = new List<LampData> {lampData};
                        }
                    }
                    else
                    {
                        lampsOfEquipments.Add(lampData.Equip.ID, new List<LampData> {lampData});
                    }
                }
            }

            return lampsOfEquipments;
        }

        #endregion    
        /// <summary>
        /// Returns an empty string when the file is missing or has no file version resource.
        /// </summary>
        public static string GetFileVersion(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return string.Empty;
            }
            return FileVersionInfo.GetVersionInfo(path).FileVersion ?? string.Empty;
        }

        /// <summary>
        /// Turns LEO sizes into IES width and length, where negative values describe a round shape.
        /// Callers pass the width first, then the length, then the height.
        /// </summary>
        private void DoIesDimensions(ref double width, ref double length, ref double height, bool isRound, bool rotateIes)
        {
            // A round shape uses negative dimensions: width and length both become the negative
            // diameter. For example, a round case of length 0.2 gives -0.2 and -0.2.
            if (isRound && width.IsZero() && height.IsZero())
            {
                length = Math.Abs(length); // make sure it is positiv
                width = -length;//negate
                length = -length;//diameter
            }
            else if ((!isRound && width.IsZero()) || (!isRound && length.IsZero()) & rotateIes)
            {
                if (!length.IsZero())
                {
                    length = Math.Abs(length); // make sure it is positiv
                    width = -length;// negate
                    length = -length;//max(leo_a, leo_b)
                }
                else if (!width.IsZero())
                {
                    width = Math.Abs(width); // make sure it is positiv
                    length = -width;//negate
                    width = -width; //max(leo_a, leo_b)
                }
            }
            else if (isRound && width > 0 && length.IsZero())
            {
                length = -width;
                width = -width;
            }
            else if (isRound && width.IsZero() && length > 0)
            {
                width = -length;
                length = -length;
            }
            else if (isRound && width > 0 && length > 0)
            {
                width = -width;
                length = -length;
            }
            else if (!isRound && width.IsZero() && length > 0)
            {
                width = length;
            }
            else if (isRound && width > 0 && length.IsZero())
            {
                length = width;
            }

        }

        /// <summary>
        /// Matches the TILT= line of an IES file, ignoring case.
        /// </summary>
        private bool TiltLineFinder(string line)
        {
            return (line.StartsWith("TILT", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// FillDiValues must run before FillLeoValues, because it returns the case length axis that
        /// FillLeoValues uses to choose the LEO length.
        /// </summary>
        public void FillValues(DataItem di, LEO leo, bool wallMount, out Dictionary<string, double> values, out 
            List<LampData> lamps, out List<LampData> lampsWithLdc, out List<LampData> equipmentsWithLdc, bool rotateIes)
        {
            // Every key starts at 0, so later reads never miss a key; CASE_SHAPE is added by
            // FillDiValues.
            values = new Dictionary<string, double>
            {
                {TextLEO_LENGTH, 0},
                {TextLEO_WIDTH, 0},
                {TextCASE_LENGTH, 0},
                {TextCASE_WIDTH, 0},
                {TextCASE_HEIGHT, 0},
                {TextC0, 0},
                {TextC90, 0},
                {TextC180, 0},
                {TextC270, 0},
                { CONST_IsRound , 0 },
                { CONST_LeoIsRound , 0 }
            };
            lamps = new List<LampData>();
            lampsWithLdc = new List<LampData>();
            equipmentsWithLdc = new List<LampData>();

            string length = FillDiValues(di, wallMount, ref values);
            FillLeoValues(leo, length, ref values, rotateIes);
            FillLampLists(leo, ref lamps, ref lampsWithLdc);
            FillLdcEquipmentList(leo, ref equipmentsWithLdc);
        }

        /// <summary>
        /// Sorts the LEO's main and optional lamp data into lists. An entry with a lamp goes to
        /// lampsWithLdc when the lamp has its own file, the equipment has none and both flags allow
        /// overriding; otherwise it goes to lamps only when the equipment doesn't allow overriding.
        /// An entry with a module but no lamp goes to lamps. Any other entry lands in neither list.
        /// </summary>
        private void FillLampLists(LEO leo, ref List<LampData> lamps, ref List<LampData> lampsWithLdc)
        {
            if (leo != null)
            {
                if (leo.LampData?.Equip != null)
                {
                    if (leo.LampData?.Lamp != null)
                    {
                        if (leo.LightEmittingSurface.LampCanOverridePhotometry &&
                            leo.LampData.Lamp.PhotometryFile != null && 
                            leo.LampData.Equip.PhotometryFile == null &&
                            leo.LampData.Equip.LampCanOverridePhotometry)
                        {
                            lampsWithLdc.Add(leo.LampData);
                        }

                        else if (!leo.LampData.Equip.LampCanOverridePhotometry)
                        {
                            lamps.Add(leo.LampData);
                        }
                    }

                    else if (leo.LampData.Module != null)
                        FillLampListsWithModules(leo.LampData, ref lamps);
                }

                if (leo.LampDataOptionals != null)
                {
                    foreach (LampData lampData in leo.LampDataOptionals)
                    {
                        if (lampData?.Equip != null)
                        {
                            
                            if (lampData?.Lamp != null)
                            {
                                if (leo.LightEmittingSurface.LampCanOverridePhotometry &&
                                    lampData.Lamp.PhotometryFile != null &&
                                    lampData.Equip.PhotometryFile == null &&
                                    lampData.Equip.LampCanOverridePhotometry)
                                {
                                    lampsWithLdc.Add(lampData);
                                }
                                else if (!lampData.Equip.LampCanOverridePhotometry)
                                {
                                    lamps.Add(lampData);
                                }
                            }
                            else if (lampData.Module != null)
                                FillLampListsWithModules(lampData, ref lamps);
                        }
                    }
                }
            }

            // Lamps are ordered by the equipment sort number, then by ID; missing values count as
            // 0.
            lamps = lamps.OrderBy(lamp => lamp?.Equip?.SortNo ?? 0).ThenBy(lamp => lamp?.Equip?.ID ?? 0).ToList();
        }

        /// <summary>
        /// Adds the entry when it has a module; both callers already check this before calling.
        /// </summary>
        private void FillLampListsWithModules(LampData lampData, ref List<LampData> lamps)
        {
            if (lampData.Module != null)
            {
                lamps.Add(lampData);
            }
        }

        /// <summary>
        /// Collects entries whose equipment has its own photometry file and allows overriding, on a
        /// surface that allows overriding too. The main entry also needs a lamp, while optional
        /// entries are checked on their equipment alone.
        /// </summary>
        private void FillLdcEquipmentList(LEO leo, ref List<LampData> equipmentsWithLdc)
        {
            if (leo.LampData?.Lamp != null)
            {
                if (leo.LampData.Equip?.PhotometryFile != null &&
                    leo.LampData.Equip.LampCanOverridePhotometry &&
                    leo.LightEmittingSurface.LampCanOverridePhotometry)
                {
                    equipmentsWithLdc.Add(leo.LampData);
                }
            }

            if (leo.LampDataOptionals != null)
            {
                foreach (LampData lampData in leo.LampDataOptionals)
                {
                    if (lampData?.Equip.PhotometryFile != null &&
                        lampData.Equip.LampCanOverridePhotometry &&
                        leo.LightEmittingSurface.LampCanOverridePhotometry)
                    {
                        equipmentsWithLdc.Add(lampData);
                    }
                }
            }
        }

        /// <summary>
        /// Fills LEO length, width, roundness and C-plane heights from the surface. The length
        /// argument names the axis (X, Y or Z) used as LEO length for cuboids, and the zero
        /// fallbacks below fill any side that is still missing.
        /// </summary>
        private void FillLeoValues(LEO leo, string length, ref Dictionary<string, double> values, bool rotateIes)
        {
            values[CONST_LeoIsRound] = 0;

            // Roundness is read from GeoData.Shape2D, while the cuboid test below reads the
            // surface's own Shape2D.
            if (leo.LightEmittingSurface.GeoData.Shape2D == (int) Shape2D.Disk)
            values[CONST_LeoIsRound] = 1;

            if (leo.LightEmittingSurface.Shape2D == (int)Shape2D.Cuboid)
            { 
                if (length != null)
                {
                    // For example, axis Y with SizeX 0, SizeY 0.6 and SizeZ 0.1 gives length 0.6
                    // and width 0.1, because a zero cross side falls back to Z.
                    switch (length)
                    {
                        case "Y":
                            values[TextLEO_LENGTH] = leo.LightEmittingSurface.SizeY;
                            values[TextLEO_WIDTH] = leo.LightEmittingSurface.SizeX.IsZero()
                                                    ? leo.LightEmittingSurface.SizeZ
                                                    : leo.LightEmittingSurface.SizeX;
                            break;
                        case "X":
                            values[TextLEO_LENGTH] = leo.LightEmittingSurface.SizeX;
                            values[TextLEO_WIDTH] = leo.LightEmittingSurface.SizeY.IsZero()
                                                    ? leo.LightEmittingSurface.SizeZ
                                                    : leo.LightEmittingSurface.SizeY;
                            break;
                        case "Z":
                            values[TextLEO_LENGTH] = leo.LightEmittingSurface.SizeZ;
                            values[TextLEO_WIDTH] = leo.LightEmittingSurface.SizeX.IsZero()
                                                    ? leo.LightEmittingSurface.SizeY
                                                    : leo.LightEmittingSurface.SizeX;
                            break;
                    }
                }
            }
            else
            {
                // For other shapes the width is set to zero and the length is still the preset 0,
                // so both sides come from the fallbacks below.
                values[TextLEO_WIDTH] = 0;
            }  

            // in case that ldc values are in a different order
            // choose sizeZ if leo_length is 0 and sizeZ won't be equal to leo_width after that
            // in other words, if sizeZ won't be 0, but the same value as leo_width, leave the calculation above
            // this works cause sizeZ can be zero and leo_length can be sizeZ also
            if (values[TextLEO_LENGTH].IsZero())
            {
                // When the length is still zero, a nonzero size is tried in the order Z, X, Y. Z
                // is taken when it differs from the width, or when it equals another side.
                if (!leo.LightEmittingSurface.SizeZ.IsZero() && values[TextLEO_WIDTH] != leo.LightEmittingSurface.SizeZ ||
                    !leo.LightEmittingSurface.SizeZ.IsZero() && (leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeY || 
                    leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeX))
                {
                    values[TextLEO_LENGTH] = leo.LightEmittingSurface.SizeZ;
                }
                else if (!leo.LightEmittingSurface.SizeX.IsZero() && values[TextLEO_WIDTH] != leo.LightEmittingSurface.SizeX ||
                         !leo.LightEmittingSurface.SizeX.IsZero() && (leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeY ||
                         leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeZ))
                {
                    values[TextLEO_LENGTH] = leo.LightEmittingSurface.SizeX;
                }
                else
                {
                    values[TextLEO_LENGTH] = leo.LightEmittingSurface.SizeY;
                }
            }

            // For a disk with SizeX 0.2, SizeY 0.2 and SizeZ 0, the length step above skips Z and
            // takes X, because the width of 0 differs from it. Here Z is still zero; X equals the
            // length but also equals Y, so the width becomes 0.2 as well.
            if (values[TextLEO_WIDTH].IsZero())
            {
                if (!leo.LightEmittingSurface.SizeZ.IsZero() && values[TextLEO_LENGTH] != leo.LightEmittingSurface.SizeZ ||
                    !leo.LightEmittingSurface.SizeZ.IsZero() && (leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeY || 
                    leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeX))
                {
                    values[TextLEO_WIDTH] = leo.LightEmittingSurface.SizeZ; 
                }
                else if (!leo.LightEmittingSurface.SizeX.IsZero() && values[TextLEO_LENGTH] != leo.LightEmittingSurface.SizeX ||
                         !leo.LightEmittingSurface.SizeX.IsZero() && (leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeY ||
                         leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeZ))
                {
                     values[TextLEO_WIDTH] = leo.LightEmittingSurface.SizeX;
                }
                else
                {
                    values[TextLEO_WIDTH] = leo.LightEmittingSurface.SizeY;
                }
            }

            // For IES rotation, length and width are swapped. WritePhotometryToIES swaps them
            // again.
            if (rotateIes)
            {
                double temp = values[TextLEO_LENGTH];
                values[TextLEO_LENGTH] = values[TextLEO_WIDTH];
                values[TextLEO_WIDTH] = temp;
            }

            // Without CHeights, the four heights stay 0, and the IES height from GetCHeightForIes
            // is then 0 too.
            if (leo.LightEmittingSurface.CHeights != null)
            {
                values[TextC0] = leo.LightEmittingSurface.CHeights.HeightC0;
                values[TextC90] = leo.LightEmittingSurface.CHeights.HeightC90;
                values[TextC180] = leo.LightEmittingSurface.CHeights.HeightC180;
                values[TextC270] = leo.LightEmittingSurface.CHeights.HeightC270;
            }
        }

        /// <summary>
        /// Writes case length, width, height, roundness and shape from the data item's geometry,
        /// and returns the axis used as length.
        /// </summary>
        private string FillDiValues(DataItem di, bool wallMount, ref Dictionary<string, double> values)
        {
            // The case shape is stored as a number so it can travel in the same dictionary as the
            // sizes.
            values[CASE_SHAPE] = (double)di.Geo.Shape3D;
            double sizeY = di.Geo.SizeY;
            double sizeX = di.Geo.SizeX;
            double sizeZ = di.Geo.SizeZ;

            // A wall-mounted case lies on its side: the X size becomes the height and Z the width.
            // The shape codes that count as round differ between wall and ceiling mounting.
            if (wallMount)
            {
                values[TextCASE_LENGTH] = sizeY;
                values[TextCASE_HEIGHT] = sizeX;
                // A round shape gets a case width of 0, so the LDT case width line reads 0; other
                // shapes get the size across the length.
                switch (di.Geo.Shape3D)
                {
                    case 8:
                    case 32:
                    case 128:
                        values[CONST_IsRound] = 1;
                        values[TextCASE_WIDTH] = 0;
                        break;
                    default:
                        values[CONST_IsRound] = 0;
                        values[TextCASE_WIDTH] = sizeZ;
                        break;
                }
            }
            else
            {
                values[TextCASE_LENGTH] = sizeY;
                values[TextCASE_HEIGHT] = sizeZ;
                switch (di.Geo.Shape3D)
                {
                    case 2:
                    case 8:
                    case 16:
                        values[CONST_IsRound] = 1;
                        values[TextCASE_WIDTH] = 0;
                        break;
                    default:
                        values[CONST_IsRound] = 0;
                        values[TextCASE_WIDTH] = sizeX;
                        break;
                }
            }

            // The length axis is always Y; FillLeoValues relies on this.
            return "Y";
        }

        /// <summary>
        /// For example, heights of 0.01, 0.03, 0 and 0 give 0.03, and four negative heights give 0.
        /// </summary>
        private double GetCHeightForIes(double heightC0, double heightC90, double heightC180, double heightC270)
        {
            // The highest of the four C-plane heights, and never negative, is the single height
            // for IES.
            return Math.Max(00, Math.Max(heightC0, Math.Max(heightC90, Math.Max(heightC180, heightC270))));
        }

        /// <summary>
        /// Writes one photometry source in the requested output type. NONE keeps the source format:
        /// LDT and IES sources are still rewritten with the new data, while TM14 and LTLI are
        /// copied byte for byte. A false result from the writer is recorded as an error under the
        /// target path, and a true one adds the name to ExportedPhotometries.
        /// </summary>
        private void WritePhotometricFile(File ldc, string targetDir, PhotometryType outputType, string fileNameWithoutExt,
            IDictionary<string, double> values, string manufName, string artName, string artNo, List<LampData> lamps, bool hasModel, string description, bool rotateIes, bool wallmount, bool useModelLeoSize, int noLamps, int rotation, int leoIndex, bool writeModifiedByDial = true, bool generateNewName = true)
        {   
            // Files whose absolute intensities don't match the lamp flux within 0.5% are corrected
            // in place before anything else reads the content.
            CorrectWrongConversionFromRelativeToAbsolute(ldc);
            bool converted = false;
            // The type is detected after the correction, because that step may rewrite the content
            // in the other format.
            PhotometryType originalType = TestPhotometry(ldc);
            // This path is used only for the byte copies and the error key; the LDT and IES
            // writers build their own path through GetTargetPath.
            string targetPath = Path.Combine(targetDir.TrimEnd('\\'), fileNameWithoutExt);
            string outputExtension = string.Empty;
            double cHeight = GetCHeightForIes(values[TextC0], values[TextC90], values[TextC180], values[TextC270]);
            switch (outputType)
            {
                case PhotometryType.LDT:
                {
                    outputExtension = ".ldt";
                    bool originalHasNegativeFlux = false;
                    if (originalType == PhotometryType.IES)
                    {
                        PhotometricIESFunctions ifunc = new PhotometricIESFunctions();
                        List<string> lines = Encoding.UTF8.GetString(ldc.BinaryContent).Split(new string[] {"\r\n", "\n"}, StringSplitOptions.None).ToList();
                        // A negative lamp lumen in the IES source marks absolute photometry. This
                        // must be read before conversion replaces the content.
                        originalHasNegativeFlux = ifunc.GetLampLumen(lines) < 0;
                    }

                    // Any source that isn't LDT, including one that wasn't recognised, goes
                    // through the parser and is rewritten as LDT.
                    if (originalType != outputType)
                    {
                        ConvertToLdt(ref ldc);
                    }

                    converted = WritePhotometryToLDT(ldc, values[TextLEO_LENGTH], values[TextLEO_WIDTH],
                        values[TextCASE_LENGTH],
                        values[TextCASE_WIDTH], values[TextCASE_HEIGHT], values[TextC0], values[TextC90],
                        values[TextC180], values[TextC270], manufName, artName, artNo, fileNameWithoutExt, targetDir,
                        lamps, hasModel,
                        values[CONST_IsRound], wallmount, rotateIes, useModelLeoSize,
                        values[CONST_LeoIsRound], values[CASE_SHAPE], rotation, originalHasNegativeFlux, leoIndex, _useLeoShapeAsCaseShape, writeModifiedByDial);
                    
                }
                    break;
                case PhotometryType.IES:
                {
                    outputExtension = ".ies";
                    bool originalHasNegativeFlux = false;
                    if (originalType != PhotometryType.IES)
                    {
                        // ConvertToIes returns true whenever it completes, so the flag is set for
                        // every converted source and stays false for IES input.
                        originalHasNegativeFlux = ConvertToIes(ref ldc);
                    }

                    converted = WritePhotometryToIES(ldc, values[TextLEO_LENGTH], values[TextLEO_WIDTH], cHeight,
                        values[CONST_LeoIsRound] == 1.0, manufName, artName, artNo, fileNameWithoutExt, targetDir, lamps,
                        hasModel, rotateIes, wallmount, useModelLeoSize, noLamps, originalHasNegativeFlux, rotation, leoIndex, writeModifiedByDial, generateNewName);

                    break;
                }
                case PhotometryType.NONE:
                    switch (originalType)
                    {
                        case PhotometryType.LDT:
                            outputExtension = ".ldt";
                            // When the source is kept as LDT, false is passed as the absolute
                            // flag; the writer can still mark the source as absolute from the file
                            // itself or from the first lamp.
                            converted = WritePhotometryToLDT(ldc, values[TextLEO_LENGTH], values[TextLEO_WIDTH],
                                values[TextCASE_LENGTH],
                                values[TextCASE_WIDTH], values[TextCASE_HEIGHT], values[TextC0], values[TextC90],
                                values[TextC180], values[TextC270], manufName, artName, artNo, fileNameWithoutExt, targetDir,
                                lamps, hasModel,
                                values[CONST_IsRound], wallmount, rotateIes, useModelLeoSize,
                                values[CONST_LeoIsRound], values[TextCASE_WIDTH], rotation, false, leoIndex, _useLeoShapeAsCaseShape, writeModifiedByDial);
                            break;
                        case PhotometryType.IES:
                            outputExtension = ".ies";
                            // For a kept IES source, a zero case width or length also clears the
                            // matching LEO side. This path uses the case roundness flag, while the
                            // IES output branch uses the LEO roundness flag.
                            if (values[TextCASE_WIDTH].IsZero())
                            {
                                values[TextLEO_WIDTH] = 0;
                            }

                            if (values[TextCASE_LENGTH].IsZero())
                            {
                                values[TextLEO_LENGTH] = 0;
                            }

                            converted = WritePhotometryToIES(ldc, values[TextLEO_LENGTH], values[TextLEO_WIDTH], cHeight,
                                values[CONST_IsRound] == 1.0, manufName, artName, artNo, fileNameWithoutExt, targetDir, lamps,
                                hasModel, rotateIes, wallmount, useModelLeoSize, noLamps, false, rotation, leoIndex, writeModifiedByDial);

                            break;
                        case PhotometryType.TM14:
                            outputExtension = ".cib";
                            // TM14 and LTLI sources are copied unchanged under the pattern name,
                            // without the name-clash handling of GetTargetPath and without a count
                            // in _fileCount.
                            Helper.Bytes2File(ldc.BinaryContent, targetPath + ".cib");
                            converted = System.IO.File.Exists(targetPath + ".cib");
                            break;
                        case PhotometryType.LTLI:
                            outputExtension = ".ltl";
                            Helper.Bytes2File(ldc.BinaryContent, targetPath + ".ltl");
                            converted = System.IO.File.Exists(targetPath + ".ltl");
                            break;

                    }//switch

                    break;
            }//switch

            if (!converted)
            {
                // A failed write is recorded under the target path with a null exception.
                AddError(targetPath + outputExtension, null);
            }
            else
            {
                // The recorded name is the one passed in; for IES files named per lamp, it differs
                // from the names actually written.
                ExportedPhotometries.Add(fileNameWithoutExt);
            }
        }

        /// <summary>
        /// Parses the content and, when the flux check fails, rewrites it in place. Any failure is
        /// recorded and the original content is kept, so the export goes on.
        /// </summary>
        private void CorrectWrongConversionFromRelativeToAbsolute(File ldc)
        {
            try
            {
                MemoryStream stream = new MemoryStream(ldc.BinaryContent);
                IPhotometryData photometryData = ImportModule.CreatePhotometryParser(LorReturnMode.Always)
                    .Parse(stream, true);
                // A difference of more than 0.005 (0.5%) between the integrated intensity and the
                // lamp flux triggers the rewrite. The content is written back as LDT or IES
                // depending on whether the file name contains "ldt".
                if (photometryData.ChangeLightDistribution.DoesIdOmegaDifferFromLampFlux(0.005))
                {
                    photometryData.ChangeLightDistribution.CorrectITableInCaseOfAbsPhotometry(0.005);
                    IIesExport iesExport = ExportModule.CreateIesExport(ReferenceSystem.RotationAboutYAxis);
                    ILdtExport ldtExport = ExportModule.CreateLdtExport();
                    // ASCIIEncoding replaces characters outside ASCII with question marks in the
                    // rewritten content.
                    ldc.BinaryContent = ldc.FileName.ToLower().Contains("ldt") ? ldtExport.ExportAsByteArray(photometryData, new ASCIIEncoding()) : iesExport.ExportAsByteArray(photometryData, new ASCIIEncoding());
                }
            }
            catch (Exception exception)
            {
                // Only the first failure is kept under this key, so repeated failures don't throw
                // on the duplicate key.
                if (!_errors.ContainsKey("Correction of wrong converted photometry files from relative to absolute"))
                {
                    _errors.Add("Correction of wrong converted photometry files from relative to absolute", exception);
                }
            }
        }

        /// <summary>
        /// Parses any supported format and replaces the content with IES text in UTF-8. Parser
        /// exceptions pass on to the per-LEO catch in ExportPhotometries.
        /// </summary>
        private bool ConvertToIes(ref File ldc)
        {
            using (MemoryStream stream = new MemoryStream(ldc.BinaryContent))
            {
                // Call library for parsing the file to PhotometryData
                IPhotometryData photometryData = ImportModule.CreatePhotometryParser(LorReturnMode.Always).Parse(stream);
                IIesExport iesExport = ExportModule.CreateIesExport(ReferenceSystem.RotationAboutYAxis);
                ldc.BinaryContent = iesExport.ExportAsByteArray(photometryData, Encoding.UTF8);
            }

            return true;
        }

        /// <summary>
        /// Works like ConvertToIes but uses the LDT exporter, so the content becomes LDT text in
        /// UTF-8.
        /// </summary>
        private bool ConvertToLdt(ref File ldc)
        {

            using (MemoryStream stream = new MemoryStream(ldc.BinaryContent))
            {
                // Call library for parsing the file to PhotometryData
                IPhotometryData photometryData = ImportModule.CreatePhotometryParser(LorReturnMode.Always).Parse(stream);
                ILdtExport ldtExport = ExportModule.CreateLdtExport();
                ldc.BinaryContent = ldtExport.ExportAsByteArray(photometryData, Encoding.UTF8);
            }

            return true;
        }

        #region LDT

        /// <summary>
        /// Builds edited LDT bytes in memory, without writing a file, rotating the data or
        /// recomputing efficiency, and returns null for non-LDT input. Unlike WritePhotometryToLDT,
        /// it inserts each lamp at the front of the block, which reverses their order, and it never
        /// writes -1 as the lamp count for absolute sources.
        /// </summary>
        public static byte[] GetPhotometryFromLDT(File f, double leoLength, double leoWidth, double caseLength,
            double caseWidth, double caseHeight, double c0, double c90, double c180, double c270, string manufName,
            string artName, string artNo, string targetFileName, string targetDir, List<LampData> lamps, bool hasModel,
            double isRoundD, bool wallmount, bool rotateIes, bool useModelLeoSize, int leoIndex)
        {
            // The flag is passed as a double; within 1e-5 of 1 counts as round.
            bool caseIsRound = Math.Abs(isRoundD - 1) < 0.00001;

            if (TestPhotometry(f) != PhotometryType.LDT)
            {
                return null;
            }

            // Line endings are normalised to LF before splitting. A trailing line break leaves an
            // empty last entry, which is written back as one more CRLF.
            List<string> lines = new List<string>(Encoding.ASCII.GetString(f.BinaryContent).Replace("\r\n", "\n")
                .Replace("\r", "\n").Split('\n'));

            if (!targetFileName.EndsWith(".ldt", StringComparison.CurrentCultureIgnoreCase))
            {
                targetFileName += ".ldt";
            }

            lines[(int) FixedLdtLines.ManufName] = manufName ?? string.Empty;
            lines[(int) FixedLdtLines.ArtName] = artName;
            lines[(int) FixedLdtLines.ArtNo] = artNo;
            lines[(int) FixedLdtLines.FileName] = targetFileName;

            // Without a model, all sizes come from the arguments, converted to millimetres and
            // rounded to whole numbers.
            if (!hasModel)
            {
                lines[(int) FixedLdtLines.CaseLength] = (caseLength * 1000).ToString("0");
                lines[(int) FixedLdtLines.CaseWidth] = (caseWidth * 1000).ToString("0");
                // A round case without a height takes its length as the height, in millimetres.
                lines[(int) FixedLdtLines.CaseHeight] = (caseIsRound && caseHeight.IsZero()
                                                         ? caseLength * 1000
                                                         : caseHeight * 1000).ToString("0");
                lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                lines[(int) FixedLdtLines.LeoWidth] = (leoWidth * 1000).ToString("0");
            }
            else
            {
                // Explicit LEO sizes take priority over the model unless the model size is
                // requested or a size is zero.
                if (!useModelLeoSize && !leoLength.IsZero() && !leoWidth.IsZero())
                {
                    lines[(int) FixedLdtLines.CaseLength] = (caseLength * 1000).ToString("0");
                    lines[(int) FixedLdtLines.CaseWidth] = (caseWidth * 1000).ToString("0");
                    lines[(int) FixedLdtLines.CaseHeight] = (caseIsRound && caseHeight.IsZero()
                                                             ? caseLength * 1000
                                                             : caseHeight * 1000).ToString("0");
                    lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                    lines[(int) FixedLdtLines.LeoWidth] = (leoWidth * 1000).ToString("0");
                }
                else
                {
                    // If the model lookup fails, the case and LEO lines keep the source file's
                    // values.
                    double l1 = 0, l2 = 0, l3 = 0, l4 = 0, l5 = 0;
                    if (GetCaseAndLeoFromModel(ref l1, ref l2, ref l3, ref l4, ref l5, wallmount, rotateIes, leoIndex))
                    {
                        lines[(int) FixedLdtLines.CaseLength] = (l1 * 1000).ToString("0");
                        lines[(int) FixedLdtLines.CaseWidth] = (l2 * 1000).ToString("0");
                        lines[(int) FixedLdtLines.CaseHeight] = (l3 * 1000).ToString("0");
                        // When the model has no LEO size, the given LEO sizes are kept.
                        if (l5.IsZero() || l4.IsZero())
                        {
                            lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                            lines[(int) FixedLdtLines.LeoWidth] = (leoWidth * 1000).ToString("0");
                        }
                        else
                        {
                            lines[(int) FixedLdtLines.LeoLength] = (l4 * 1000).ToString("0");
                            lines[(int) FixedLdtLines.LeoWidth] = (l5 * 1000).ToString("0");
                        }
                    }
                }
            }

            // shape at C0 = 17, C90 = 18, C180 = 19, and C270 = 20
            lines[(int) FixedLdtLines.C0] = (c0 * 1000).ToString("0");
            lines[(int) FixedLdtLines.C90] = (c90 * 1000).ToString("0");
            lines[(int) FixedLdtLines.C180] = (c180 * 1000).ToString("0");
            lines[(int) FixedLdtLines.C270] = (c270 * 1000).ToString("0");

            if (lamps != null)
            {
                int nrLampSets = Convert.ToInt32(lines[(int) FixedLdtLines.NumberLamps].Trim());

                // get lämps that are alerady in there which is also displayed in ralneren where n lamps keeps uncheckt
                List<string> leovalues = lines.GetRange(26, nrLampSets * 6);

                // The old lamp lines are cut out so that new ones can be inserted at 26. If no
                // lamp qualifies, the original block is put back unchanged.
                lines.RemoveRange(26, nrLampSets * 6);

                int lampCount = 0;
                foreach (LampData l in lamps)
                {
                    if (l.Lamp != null && l.Equip != null)
                    {
                        lampCount++;

                        // Each lamp inserts its six lines at 26, so the lamp added last comes
                        // first in the output.
                        lines.Insert(26, l.Equip.NoLamps.ToString("0"));
                        lines.Insert(27, l.Lamp.GetName());
                        // The flux line is correction factor × number of lamps × lamp flux; for
                        // example, 0.9 × 2 × 1000 gives 1800.
                        lines.Insert(28, (l.Lamp.LampData.CorrectionFactor * l.Equip.NoLamps * l.Lamp.LampData.Flux).ToString("0"));
                        lines.Insert(29, l.Lamp.GetLampColor());
                        lines.Insert(30, l.Lamp.LampData.ColorIndex.ToString("0"));
                        lines.Insert(31, l.Equip.TotalLoad.ToString("0"));
                    }
                }

                if (lampCount != 0)
                {
                    lines[(int) FixedLdtLines.NumberLamps] =
                        lampCount.ToString("0");
                    // Only the new lamp sets are written, and NumberLamps holds their count.
                }
                else
                {
                    lines[(int) FixedLdtLines.NumberLamps] = nrLampSets.ToString("0");
                    lines.InsertRange(26, leovalues);
                }
            }

            string ldtString = string.Empty;
            foreach (string line in lines) //convert back to ascii string
            {
                // Every line, the last one included, gets a CRLF.
                ldtString += line + "\r\n";
            }

            return StringToByteArray(ldtString);
        }

        private static byte[] StringToByteArray(string str)
        {
            // ASCIIEncoding turns characters outside ASCII into question marks.
            return new ASCIIEncoding().GetBytes(str);
        }

        /// <summary>
        /// Rewrites an LDT source with the article data, case and LEO sizes, lamp sets and C-plane
        /// spacing, and recomputes its efficiency. It then parses the result, corrects absolute
        /// intensities, rotates it and exports it through the photometry library to a free path.
        /// The return value says whether the file exists afterwards; non-LDT input returns false
        /// without writing.
        /// </summary>
        public static bool WritePhotometryToLDT(File f, double leoLength, double leoWidth, double caseLength,
            double caseWidth, double caseHeight, double c0, double c90, double c180, double c270, string manufName,
            string artName, string artNo, string targetFileName, string targetDir, List<LampData> lamps, bool hasModel,
            double isRoundD, bool wallmount, bool rotateIES, bool useModelLeoSize, double leoIsRoundD, double shape,
            int rotation, bool sourceIsAbsolute, int leoIndex, bool useLeoShapeAsCaseShape, bool writeModifiedByDial = true)
        {
            bool caseIsRound = Math.Abs(isRoundD - 1) < 0.00001;
            bool leoIsRound = Math.Abs(leoIsRoundD - 1) < 0.00001;

            // if file type is not LDT, return
            if (TestPhotometry(f) != PhotometryType.LDT)
            {
                return false;
            }
            
            // The source counts as absolute if the file says so, the first lamp is marked
            // absolute, or the caller converted from absolute IES.
            bool sourceIsAbsoluteFromLdcFile = new AbsolutePhotometryTools().IsLDCFileAbsolute(f.BinaryContent);
            if (lamps != null && lamps.Any() && lamps[0]?.Lamp?.LampData != null)
            {
                // The | operator evaluates both sides; the caller's flag is considered only when
                // the first lamp has lamp data.
                sourceIsAbsoluteFromLdcFile |= lamps[0].Lamp.LampData.IsAbsolutePhotometry | sourceIsAbsolute;
            }

            List<string> lines = new List<string>(Encoding.ASCII.GetString(f.BinaryContent)
                .Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'));

            if (!targetFileName.EndsWith(".ldt", StringComparison.CurrentCultureIgnoreCase))
            {
                targetFileName += ".ldt";
            }

            Parse.ToDouble(lines[(int) FixedLdtLines.NumberCPlanes], out double ldtNrCPlanes);

            // The plane count is rounded to an integer and sets the size of the array of C-plane
            // angles read further down; the array stays all zeros when lamps is null.
            int nrCPlanes = Convert.ToInt32(ldtNrCPlanes);
            double[] cPlaneValues = new double[nrCPlanes];

            lines[(int) FixedLdtLines.ManufName] = manufName ?? string.Empty;
            // Line breaks in the article name would shift every following LDT line.
            artName = artName.Replace("\n", "");//artNames sometimes break tha ldt files
            lines[(int) FixedLdtLines.ArtName] = artName;
            lines[(int) FixedLdtLines.ArtNo] = artNo;
            
            // The note appends this assembly's file version and the current date to the existing
            // date/originator line.
            if (writeModifiedByDial)
            {
                // The note is added after the date/originator line, with an invariant short date.
                lines[(int)FixedLdtLines.DateOriginator] = lines[(int)FixedLdtLines.DateOriginator] + " - This file has been modified by Photonlab (www.photonlab.example) photometry export module version " +
                GetFileVersion(Assembly.GetExecutingAssembly().Location) + " on " + DateTime.Now.ToString("d", CultureInfo.InvariantCulture);
            }

            // A round LEO gets a width of 0, and its diameter goes into the length line.
            if (!hasModel)
            {
                lines[(int) FixedLdtLines.CaseLength] = (caseLength * 1000).ToString("0");
                lines[(int) FixedLdtLines.CaseWidth] = (caseWidth * 1000).ToString("0");
                lines[(int) FixedLdtLines.CaseHeight] = (caseIsRound && caseHeight.IsZero()
                                                         ? caseLength * 1000
                                                         : caseHeight * 1000).ToString("0");
                if (leoIsRound)
                {
                    lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                    lines[(int) FixedLdtLines.LeoWidth] = "0";
                }
                else
                {
                    lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                    lines[(int) FixedLdtLines.LeoWidth] = (leoWidth * 1000).ToString("0");
                }
            }
            else
            {
                // Here the given LEO sizes take priority and the model supplies only the case
                // lines; if the lookup fails, the case lines keep the source values.
                if (!useModelLeoSize && !leoLength.IsZero() && !leoWidth.IsZero())
                {
                    double l1 = 0, l2 = 0, l3 = 0, l4 = 0, l5 = 0;
                    if (GetCaseAndLeoFromModel(ref l1, ref l2, ref l3, ref l4, ref l5, wallmount, rotateIES, leoIndex))
                    {
                        if (leoIsRound) 
                        {
                            if (useLeoShapeAsCaseShape)
                            {
                                // When the LEO shape is used as the case shape, the model's LEO
                                // sizes set the round case diameter, while the height still comes
                                // from the model's case.
                                SetLdtCaseDimensionToCone(l4, l5, l3, lines);
                            }
                            else
                            {
                                SetLdtCaseDimensionToCone(l1, l2, l3, lines);
                            }
                        }
                        else
                        {
                            if (useLeoShapeAsCaseShape)
                            {
                                lines[(int) FixedLdtLines.CaseLength] = (l4 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseWidth] = (l5 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseHeight] = (l3 * 1000).ToString("0");
                            }
                            else
                            {
                                lines[(int) FixedLdtLines.CaseLength] = (l1 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseWidth] = (l2 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseHeight] = (l3 * 1000).ToString("0");
                            }
                        }
                    }

                    if (leoIsRound) 
                    {
                        lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                        lines[(int) FixedLdtLines.LeoWidth] = "0"; // ldt has no width therefore zero 
                    }
                    else
                    {
                        lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                        lines[(int) FixedLdtLines.LeoWidth] = (leoWidth * 1000).ToString("0");
                    }

                }
                else
                {
                    // Here both case and LEO sizes come from the model; model LEO sides of zero
                    // fall back to the given sizes.
                    double l1 = 0, l2 = 0, l3 = 0, l4 = 0, l5 = 0;
                    if (GetCaseAndLeoFromModel(ref l1, ref l2, ref l3, ref l4, ref l5, wallmount, rotateIES, leoIndex))
                    {

                        if (leoIsRound)
                        {
                            if (useLeoShapeAsCaseShape)
                            {
                                SetLdtCaseDimensionToCone(l4, l5, l3, lines);
                            }
                            else
                            {
                                SetLdtCaseDimensionToCone(l1, l2, l3, lines);
                            }
                        }
                        else
                        {
                            if (useLeoShapeAsCaseShape)
                            {
                                lines[(int) FixedLdtLines.CaseLength] = (l4 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseWidth] = (l5 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseHeight] = (l3 * 1000).ToString("0");
                            }
                            else
                            {
                                lines[(int) FixedLdtLines.CaseLength] = (l1 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseWidth] = (l2 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.CaseHeight] = (l3 * 1000).ToString("0");

                            }
                        }

                        if (l5.IsZero() || l4.IsZero())
                        {
                            if (leoIsRound)
                            {
                                lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                                lines[(int) FixedLdtLines.LeoWidth] = "0"; // ldt has no width therefore zero 
                            }
                            else
                            {
                                lines[(int) FixedLdtLines.LeoLength] = (leoLength * 1000).ToString("0");
                                lines[(int) FixedLdtLines.LeoWidth] = (leoWidth * 1000).ToString("0");
                            }

                        }
                        else
                        {
                            if (leoIsRound)
                            {
                                lines[(int) FixedLdtLines.LeoLength] = (l4 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.LeoWidth] = "0"; // ldt has no width therefore zero 
                            }
                            else
                            {
                                lines[(int) FixedLdtLines.LeoLength] = (l4 * 1000).ToString("0");
                                lines[(int) FixedLdtLines.LeoWidth] = (l5 * 1000).ToString("0");
                            }
                        }
                    }
                }
            }

            // shape at C0 = 17, C90 = 18, C180 = 19, and C270 = 20
            lines[(int) FixedLdtLines.C0] = (c0 * 1000).ToString("0");
            lines[(int) FixedLdtLines.C90] = (c90 * 1000).ToString("0");
            lines[(int) FixedLdtLines.C180] = (c180 * 1000).ToString("0");
            lines[(int) FixedLdtLines.C270] = (c270 * 1000).ToString("0");

            if (lamps != null)
            {
                // The count is read invariantly with a comma taken as a decimal point and then
                // truncated, so "1,0" and "1.0" both give 1.
                int nrLampSets = Convert.ToInt32(Math.Truncate(Convert.ToDouble(lines[(int)FixedLdtLines.NumberLamps].Replace(",", ".").Trim(), CultureInfo.InvariantCulture)));

                // get lämps that are alerady in there which is also displayed in ralneren where n lamps keeps uncheckt
                List<string> leovalues = lines.GetRange(26, nrLampSets * 6);

                lines.RemoveRange(26, nrLampSets * 6);

                // The C-plane angles are read here, after the lamp block has been removed and
                // before new lamps are inserted. The old block's length no longer shifts the
                // index, and the new block doesn't shift it yet. The angles start ten lines after
                // NumberLamps (eight direct ratios, plus the line just after NumberLamps that
                // becomes the angle block once lamps are gone, indexed as 26 + 10 + i).
                for (int i = 0; i < nrCPlanes; i++)
                {
                    Parse.ToDouble(lines[i + (int) FixedLdtLines.NumberLamps + 1 + 10], out cPlaneValues[i]);

                }

                int newLampNumberInLdt = 0;
                foreach (LampData ld in lamps)
                {

                    //new lamp source //no modul in overwritten emission area
                    if (ld.Lamp != null && ld.Equip != null)
                    {
                        // An absolute source is marked with -1 as the number of lamps, so readers
                        // treat the intensities as absolute candela.
                        lines.Insert(26 + (newLampNumberInLdt * 6), sourceIsAbsoluteFromLdcFile ? "-1" : ld.Equip.NoLamps.ToString("0")); // "-1"  if precedent file is a
                                                                                                                                   // absolute file
                        lines.Insert(27 + (newLampNumberInLdt * 6), ld.Lamp.GetName());
                        lines.Insert(28 + (newLampNumberInLdt * 6), (ld.Lamp.LampData.CorrectionFactor * ld.Equip.NoLamps * ld.Lamp.LampData.Flux).ToString("0"));
                        lines.Insert(29 + (newLampNumberInLdt * 6), ld.Lamp.GetLampColor());
                        lines.Insert(30 + (newLampNumberInLdt * 6), ld.Lamp.LampData.ColorIndex.ToString("0"));
                        // Wattage is written with up to three decimals in the invariant culture,
                        // so 35.5 stays 35.5 on any system.
                        lines.Insert(31 + (newLampNumberInLdt * 6),
                            ld.Equip.TotalLoad.ToString("#0.###", CultureInfo.InvariantCulture));
                        newLampNumberInLdt++;
                    }
                    else if (ld.Module != null && ld.Equip != null) // modul
                    {
                        // A module's flux is the sum over its channels of flux times lamps per
                        // channel. For example, 2 channels × 1000 lm × 2 lamps gives 4000.
                        double mod_flux_total = ld.Module.Channels.Sum(channel => channel.Lamp.LampData.Flux * channel.Equipment.NoLamps);
                        double power = ld.Module.TotalLoad;

                        // When the module has no total load, the sum of the channel powers is used
                        // instead.
                        if (ld.Module.TotalLoad.IsZero())
                        {
                            power = ld.Module.Channels.Sum(channel => channel.Lamp.LampData.Power);
                        }

                        lines.Insert(26 + (newLampNumberInLdt * 6), sourceIsAbsoluteFromLdcFile ? "-1" : ld.Equip.NoLamps.ToString("0")); // "-1"  if precedent file is a
                                                                                                                                   // absolute file
                        lines.Insert(27 + (newLampNumberInLdt * 6), ld.Module.GetName());
                        lines.Insert(28 + (newLampNumberInLdt * 6), mod_flux_total.ToString("0"));
                        lines.Insert(29 + (newLampNumberInLdt * 6), string.Empty);
                        lines.Insert(30 + (newLampNumberInLdt * 6), string.Empty);
                        lines.Insert(31 + (newLampNumberInLdt * 6), power.ToString("#0.###", CultureInfo.InvariantCulture));
                        newLampNumberInLdt++;
                    }
                }

                if (newLampNumberInLdt != 0)
                {
                    lines[(int) FixedLdtLines.NumberLamps] = newLampNumberInLdt.ToString("0");
                }
                else //if nr of lamps is zero, leave existing lamps as they are
                {
                    // With no qualifying lamp, the original count and lamp lines are restored as
                    // they were.
                    lines[(int)FixedLdtLines.NumberLamps] = nrLampSets.ToString("0");
                    lines.InsertRange(26, leovalues);
                }

            }

            // This is zero only if cPlaneValues is empty. When there are more than two planes, the
            // spacing is taken from planes 1 and 2, so a first plane with an uneven gap doesn't
            // count. For example, angles 0, 15, 30 give 15.
            double deltaC = CalculateDeltaC(cPlaneValues);
            // ldtDeltaC is the spacing stated in the file; a file that states 0 keeps that value.
            Parse.ToDouble(lines[(int) FixedLdtLines.DistanceCPlanes], out double ldtDeltaC);
            // The spacing is rewritten only when the file states a nonzero value that differs from
            // the measured one. A result of -1 means it couldn't be derived.
            if (ldtDeltaC != deltaC && deltaC != -1 && ldtDeltaC != 0)
            {
                // For example, a file stating 15 with angles 0, 30 and 60 gets 30 written here.
                lines[(int) FixedLdtLines.DistanceCPlanes] = deltaC.ToString("#0.###", CultureInfo.InvariantCulture);
            }

            // create final target path/file
            string targetPath = GetTargetPath(targetDir, targetFileName, manufName, lamps[0], artNo);
            // The FileName line holds the final name, including any " (n)" suffix added for a name
            // clash.
            lines[(int) FixedLdtLines.FileName] = Path.GetFileName(targetPath);

            // Non-ASCII characters are stripped before the round trip through the LDT reader,
            // which reads ASCII bytes.
            lines = lines.Select(StripNonAsciiCharacters).ToList();

            // The lines are joined with a single CR for this read; the file that is actually
            // written uses CRLF.
            var ldtFile = LDTFile.Read(lines.SelectMany(line => Encoding.ASCII.GetBytes(line + "\r")).ToArray());
            // Efficiency (eta) is recomputed from the edited file and rounded to two decimals, so
            // it matches the new lamp data.
            lines[(int)FixedLdtLines.Effectivity] = Math.Round(((IEulumdat)ldtFile).Eta, 2).ToString(CultureInfo.InvariantCulture);
       
         

            // The edited lines go back through the parser, so the library can apply the absolute
            // correction and the rotation and then write the file itself in UTF-8.
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", lines.Select(StripNonAsciiCharacters)))))
            {
                // A rotation set on the exporter takes priority over the per-surface rotation, but
                // a zero value falls back to the per-surface one.
                double rotate = _ldcRotation ?? rotation;
                if (rotate.IsZero())
                {
                    rotate = rotation;
                }

                IPhotometryData photometryData = ImportModule.CreatePhotometryParser(LorReturnMode.Always).Parse(stream);
                photometryData.ChangeLightDistribution.CorrectITableInCaseOfAbsPhotometry(0.005);
                photometryData.ChangeLightDistribution.RotateZAxisBy(rotate);
                ExportModule.CreateLdtExport().ExportAsFile(photometryData, targetPath, Encoding.UTF8);
            }

            // The counter goes up even if the file wasn't created; the return value reports
            // whether it exists.
            _fileCount++;
            return System.IO.File.Exists(targetPath);
        }

        private static void SetLdtCaseDimensionToCone(double caseLength, double caseWidth, double caseHeight, List<string> lines)
        {
            // A round case is written as diameter = the smaller of length and width, with width 0,
            // following the LDT rule that width 0 means round.
            lines[(int) FixedLdtLines.CaseLength] = (Math.Min(caseLength, caseWidth) * 1000).ToString("0");
            lines[(int)FixedLdtLines.CaseWidth] = "0";
            lines[(int) FixedLdtLines.CaseHeight] = (caseHeight * 1000).ToString("0");
        }

        /// <summary>
        /// Builds the path, applies manufacturer-specific naming where it applies, and calls itself
        /// with a higher counter until the path doesn't exist.
        /// </summary>
        private static string GetTargetPath(string targetDir, string targetFileName, string manufName, LampData lamp, string artNo)
        {
            string targetPath = GetFilePath(targetDir, targetFileName);

            // Some manufacturers, matched case-insensitively by name, get their own naming scheme
            // for the target path.
            if (manufName.ToLower().Equals("evrivio"))
            {
                var tools = new ManufDependentTools();
                targetPath = tools.GenerateEvrivioFileNameInPath(targetPath, lamp, artNo);
            }
            else if (manufName.ToLower().Equals("dormetra") || manufName.ToLower().Equals("sbp") || manufName.ToLower().Equals("sbp_urpbanlighting") ||
                     manufName.ToLower().Equals("prisma") || manufName.ToLower().Equals("prisma_architectural"))
            {
                var tools = new ManufDependentTools();
                targetPath = tools.GenerateDormetraFileNameInPath(targetPath, artNo, manufName);
            }

            // When a name clashes, a " (n)" counter is appended or increased and the check runs
            // again until a free name is found. For example, "a.ldt" becomes "a (1).ldt", then "a
            // (2).ldt".
            if (System.IO.File.Exists(targetPath))
            {
                string ext = Path.GetExtension(targetPath);
                string name = Path.GetFileNameWithoutExtension(targetPath);

                int startIncrement = 0;
                var myRe = new System.Text.RegularExpressions.Regex(@"\s\((?'incr'\d+)\).?(ldt|ies)?$");
                var matches = myRe.Match(name);
                // The pattern needs a space, a bracketed number, at most one more character and an
                // optional ldt or ies at the end of the name.
                if (matches.Groups["incr"].Success)
                {
                    startIncrement = Convert.ToInt32(matches.Groups["incr"].Value);
                    // The old counter is removed before the next one is appended, so suffixes
                    // don't stack up.
                    name = name.Replace($" ({startIncrement})", string.Empty);
                }

                // The new counter is one higher than the old one, or 1 when the name had none.
                targetFileName = $"{name} ({++startIncrement}){ext}";
                // The recursive call runs the manufacturer-specific naming again on the new name
                // before it checks that name.
                return GetTargetPath(targetDir, targetFileName, manufName, lamp, artNo);
            }

            return targetPath;

        }

        /// <summary>
        /// Handles case when targetDir contains rooted dir like "c:".
        /// </summary>
        private static string GetFilePath(string targetDir, string targetFileName)
        {
            string result;
            // A path that is more than a root loses its trailing backslashes. A root such as C:\
            // is kept as it is, because combining a bare C: with a name gives a drive-relative
            // path.
            if (Path.GetPathRoot(targetDir) != targetDir)
            {
                result = Path.Combine(targetDir.TrimEnd('\\'), targetFileName);
            }
            else
            {
                result = Path.Combine(targetDir, targetFileName);
            }
            

            // Paths longer than 248 characters are shortened. The start of the name is kept up to
            // 224 minus the directory length, then "...", then the last 14 characters, so the
            // extension survives. If targetDir is longer than 224, Substring throws.
            if (result.Length > 248)
            {
                targetFileName = targetFileName.Substring(0, 224 - targetDir.Length) + "..." + targetFileName.Substring(targetFileName.Length - 14, 14);
                if (Path.GetPathRoot(targetDir) != targetDir)
                {
                    result = Path.Combine(targetDir.TrimEnd('\\'), targetFileName);
                }
                else
                {
                    result = Path.Combine(targetDir, targetFileName);
                }
            }

            return result;
        }
        #endregion
      
        #region IES
        /// <summary>
        /// Writes one IES file per lamp, naming each from SelectedArticle and the lamp unless
        /// generateNewName is false. The result is true if any write succeeded; an empty lamp list
        /// writes nothing and returns false.
        /// </summary>
        private bool WritePhotometryToIES(File ldc, double leo_length, double leo_width, double cHeight, bool isRound,
            string manufName, string artName, string artNo, string targetFileName, string targetDir, List<LampData> lamps, bool hasModel,
            bool rotateIES, bool wallmount, bool useModelLeoSize, int noLamps, bool convertedAndValuesAdapted, int rotation, int leoIndex, bool writeModifiedByDial, bool generateNewName = true)
        {
            bool result = false;
            foreach (LampData lamp in lamps)
            {
                if (generateNewName)
                {
                    targetFileName = CreateFromFileNamePattern(SelectedArticle, lamp);
                }

                // The |= operator evaluates every write, so one failure doesn't stop the remaining
                // lamps.
                result |= WritePhotometryToIES(ldc, leo_length, leo_width, cHeight, isRound, manufName, artName,
                artNo, targetFileName, targetDir, lamp, hasModel, rotateIES, wallmount, useModelLeoSize, noLamps, convertedAndValuesAdapted, rotation, leoIndex, writeModifiedByDial);
            }

            return result;
        }

        /// <summary>
        /// Rewrites an IES source for one lamp. It rebuilds the keyword header, replaces the lamp
        /// keywords, rescales the intensities and rewrites the 13-value line with count, lumens,
        /// sizes and wattage. It then parses, corrects, rotates and exports the result through the
        /// library and writes the lines to a free path.
        /// </summary>
        private bool WritePhotometryToIES(File ldc, double leo_length, double leo_width, double cHeight, bool isRound,
            string manufName, string artName, string artNo, string targetFileName, string targetDir, LampData lamp, bool hasModel,
            bool rotateIES, bool wallmount, bool useModelLeoSize, int noLamps, bool convertedAndValuesAdapted, int rotation, int leoIndex, bool writeModifiedByDial = true)
        {
            if (TestPhotometry(ldc) != PhotometryType.IES)
            {
                return false;
            }

            // this is wrong. Ralneren does switch the values of case and leo for ies files
            double swap = leo_length;
            leo_length = leo_width;
            leo_width = swap;

            PhotometricIESFunctions func = new PhotometricIESFunctions();

            string modifiedByDial = string.Empty;
            if (writeModifiedByDial)
            {
                modifiedByDial = "[OTHER] This file has been modified by Photonlab (www.photonlab.example) photometry export module version " +
                GetFileVersion(Assembly.GetExecutingAssembly().Location) + " on " + DateTime.Now.ToString("d", CultureInfo.InvariantCulture);
            }
           
            // ASCII decoding turns bytes outside ASCII into question marks.
            List<string> lines = new List<string>(Encoding.ASCII.GetString(ldc.BinaryContent).Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'));

            // Blank lines are dropped and tabs become spaces, so the index of TILT and the keyword
            // checks work on clean lines.
            lines = TrimLdcLines(lines);

            int indexTilt = lines.FindIndex(TiltLineFinder);
            // The new header is the LM-63-2002 line, the optional note, and the manufacturer,
            // catalogue and luminaire keywords built from the arguments.
            List<string> addToHead = new List<string> {"IESNA:LM-63-2002"};
            if (writeModifiedByDial)
            {
                addToHead.Add(modifiedByDial);
            }
            addToHead.Add("[MANUFAC] " + manufName);
            addToHead.Add("[LUMCAT] " + artNo);
            addToHead.Add("[LUMINAIRE] " + artName);

            List<string> lampInfo = new List<string>();

            int i = 0;
            int indexHead = 0;
            bool issueDateFound = false;
            // The header lines before TILT are filtered in place. Removed lines don't advance i,
            // so after the loop i points at the TILT line. indexHead counts the lines processed,
            // and the old first line takes up one step.
            while (indexHead < indexTilt)
            {
                if (indexHead == 0)
                {
                    // remove first "IESNA:LM-63-n"
                    lines.RemoveAt(i);
                    indexHead++;
                    continue;
                }

                if (lines[i].StartsWith("[MANUFAC]", StringComparison.CurrentCultureIgnoreCase)
                    || lines[i].StartsWith("[LUMCAT]", StringComparison.CurrentCultureIgnoreCase)
                    || lines[i].StartsWith("[LUMINAIRE]", StringComparison.CurrentCultureIgnoreCase))
                {
                    // already set
                    lines.RemoveAt(i);
                }
                else if (lines[i].StartsWith("[LAMP]", StringComparison.CurrentCultureIgnoreCase)
                         || lines[i].StartsWith("[LAMPCAT]", StringComparison.CurrentCultureIgnoreCase))
                {
                    // remove all old lamps and add our own after making them correct
                    lampInfo.Add(lines[i]);
                    lines.RemoveAt(i);
                }
                else if (lines[i].StartsWith("[ISSUEDATE]", StringComparison.CurrentCultureIgnoreCase))
                {
                    issueDateFound = true;
                    i++;
                    indexHead++;
                }
                else if (lines[i].StartsWith("[DATE]", StringComparison.CurrentCultureIgnoreCase))
                {
                    // some exports use the [DATE] keyword instead of the [ISSUEDATE] keyword
                    lines[i] = lines[i].ToUpper();
                    lines[i] = lines[i].Replace("[DATE]", "[ISSUEDATE]");
                    issueDateFound = true;
                }
                else
                {
                    i++;
                    indexHead++;
                }
            }

            // When there is no date keyword, today's date is added as day, abbreviated month and
            // four-digit year.
            if (!issueDateFound)
            {
                addToHead.Add("[ISSUEDATE] " + DateTime.Today.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture));
            }

            // The new header, starting with the fixed LM-63-2002 line, replaces the original first
            // line.
            lines.InsertRange(0, addToHead); // insert as first line (we need an upper case "IESNA:LM-63-2002")

            // Both patterns are case-sensitive and need digits directly before W or lm, so 35W
            // matches but 35 W doesn't.
            Regex lampName = new Regex(@"\d+W");
            Regex luminousFlux = new Regex(@"\d+lm");

            double lumenPerLamp = 0;
            double powerTotal = 0;
            int noLampsInFile = 0;

            List<string> addToLampSection = new List<string>();
            if (lamp?.Lamp != null && lamp.Equip != null)
            {
                // Lumens are scaled by the number of lamps and the correction factor. For example,
                // 2 × 0.9 × 1000 lm gives 1800.
                lumenPerLamp = lamp.Equip.NoLamps * lamp.Lamp.LampData.CorrectionFactor * lamp.Lamp.LampData.Flux;
            }

            // For a module, lumens are the sum of channel flux × lamps per channel. Power is the
            // module's total load or, when that is 0 or below, the sum of channel power × lamps
            // per channel.
            if (lamp?.Module != null)
            {
                if (lamp?.Equip != null)
                {
                    lumenPerLamp = lamp.Module.Channels.Sum(channel => channel.Lamp.LampData.Flux * channel.Equipment.NoLamps);
                    if (lamp.Module.TotalLoad > 0)
                    {
                        powerTotal = lamp.Module.TotalLoad;
                    }
                    else
                    {
                        powerTotal =  lamp.Module.Channels.Sum(channel => channel.Lamp.LampData.Power * channel.Equipment.NoLamps);
                    }
                }
            }

            if (lamp.Lamp != null && lamp.Equip != null)
            {
                string lamptype = lamp.Lamp.GetName();
                addToLampSection.Add("[LAMPCAT] " + lamptype);

                // Power and flux are added to the lamp name only when the name doesn't already
                // contain a "nW" or "nlm" token.
                if (!lampName.IsMatch(lamptype))
                {
                    // For example, a lamp named T5 with power 28 and flux 2600 becomes T5 28W
                    // 2600lm.
                    lamptype = string.Format(CultureInfo.InvariantCulture, "{0} {1}W", lamptype, lamp.Lamp.LampData.Power.ToString("#0.##", CultureInfo.InvariantCulture));
                }

                if (!luminousFlux.IsMatch(lamptype))
                {
                    lamptype = string.Format(CultureInfo.InvariantCulture, "{0} {1}lm", lamptype, lamp.Lamp.LampData.Flux.ToString("#0.##", CultureInfo.InvariantCulture));
                }

                addToLampSection.Add("[LAMP] " + lamptype);
                // Power comes from the equipment's total load, and the file's lamp count comes
                // from the same equipment.
                powerTotal = lamp.Equip.TotalLoad;
                noLampsInFile = lamp.Equip.NoLamps;
            }
            else if (lamp.Module != null && lamp.Equip != null)
            {
                string lamptype = lamp.Module.GetName();
                addToLampSection.Add("[LAMPCAT] " + lamptype);

                if (!lampName.IsMatch(lamptype))
                {
                    lamptype = string.Format(CultureInfo.InvariantCulture, "{0} {1}W", lamptype, powerTotal.ToString("#0.##", CultureInfo.InvariantCulture));
                }

                if (!luminousFlux.IsMatch(lamptype))
                {
                    lamptype = string.Format(CultureInfo.InvariantCulture, "{0} {1}lm", lamptype, lumenPerLamp.ToString("#0.##", CultureInfo.InvariantCulture));
                }

                addToLampSection.Add("[LAMP] " + lamptype);
                noLampsInFile = lamp.Equip.NoLamps;
            }

            // The lamp lines go in just before the TILT line. The own lamp data replaces the old
            // [LAMP] lines; the old ones are used only when none were built.
            lines.InsertRange(i - 1, addToLampSection.Count > 0 ? addToLampSection : lampInfo);

            double lumen_nominal = 0;
            if (noLampsInFile != 0)
            {
                // Nominal lumens per lamp are the total divided by the number of lamps. With no
                // lamp count, the value stays 0.
                lumen_nominal = lumenPerLamp / noLampsInFile;
            }

            // The table flux is read from the source content, not from the lines edited above.
            Eulumdat2Impl lum = new Eulumdat2Impl();
            LuminaireFileReader.LoadLuminaireStream(ldc.BinaryContent, lum);
            double iTableIdOmega = lum.TotalFlux; // the flux calculated from the ITable (= total solid angle)

            // All returns true for an empty channel list, so such a module counts as having lumen
            // information and adds 0 flux.
            bool loadFromModul = (lamp?.Module?.Channels?.All(channel => channel.Lamp.LampData != null) ?? false);
            bool loadFromEquipment = lamp?.Lamp?.LampData != null;
            bool lampLumenInfoAvailable = loadFromModul || loadFromEquipment;

            // At this point it contains the true lumen from PWS that is given via ies export in group [_Lamp_]
            double lampTotalFlux = iTableIdOmega; 
            bool lampIsAbsoluteSource = false; // set as default - when no TruLumen information is given 

            // if is first occurance when Lamp is given directly from EquipmentType
            if (loadFromEquipment)
            {
                lampTotalFlux = lamp.Lamp.LampData.Flux;
                lampIsAbsoluteSource = lamp.Lamp.LampData.IsAbsolutePhotometry;
            }

            // if is second occurance when Lamp is given from Channels of Modul
            else if (loadFromModul)
            {
                lampTotalFlux = lamp.Module.Channels.Sum(channel => channel.Lamp.LampData.Flux);
                lampIsAbsoluteSource = lamp.Module.Channels.Any(channel => channel.Lamp.LampData.IsAbsolutePhotometry);
            }

            // Without absolute data, the lumens-per-lamp slot gets the nominal lumens per lamp;
            // for example, 1800 lm over 2 lamps gives 900.
            string multiplier = lumen_nominal.ToString("#0.###", CultureInfo.InvariantCulture); // fallback
            // For absolute sources, the intensities are rescaled to the true lamp flux and the
            // multiplier becomes -1. For example, a lamp flux of 1000 with a table flux of 800
            // gives a factor of 1.25.
            if (lampLumenInfoAvailable && lampIsAbsoluteSource)
            {
                // lamptype already containing "absolute candela" information

                // check if correct lumen-information is integrated in lamp-type-name
                // if lamp-type-name is not containing correct lumen-information - take from Equipment - LampData.Flux  
                // in this case I would never take the iTableIdOmega - because it could deviate from the TruLumen-Information that is given
      
                // if I get absolute candela information I can replace multilier of file with -1
                // because candela values of file have allready been absolutized
                // therefore recalculate relative to idOmega of ldc
                double correctionFactor = lampTotalFlux / iTableIdOmega;
                lines = CalculateNewValues(lumen_nominal, lines, noLamps, correctionFactor, out string multiplierFormat);
                multiplier = "-1";
            }
            else
            {
                // Relative sources are scaled only by the lamp lumen factor inside
                // CalculateNewValues.
                lines = CalculateNewValues(lumen_nominal, lines, noLamps, 1, out string multiplierFormat);
            }

            // leo_width goes in as the width and leo_length as the length, so the negative round
            // sizes end up in the matching variables.
            DoIesDimensions(ref leo_width, ref leo_length, ref cHeight, isRound, rotateIES);

            // TILT is searched again because lines were removed and added above. With
            // TILT=INCLUDE, the four tilt data lines come before the multiple-use line.
            indexTilt = lines.FindIndex(TiltLineFinder);
            int valuesFirstLine;
            // The comparison ignores case but needs the whole line to be TILT=INCLUDE.
            if (string.Compare("TILT=INCLUDE", lines[indexTilt], true) == 0)
            {
                valuesFirstLine = indexTilt + 5;
            }
            else
            {
                valuesFirstLine = indexTilt + 1;
            }

            for (int i1 = 0; i1 < lines.Count; i1++)
            {
                lines[i1] = lines[i1].Replace("\t", " ");
            }

            // The number of values on this line decides the layout: more than one means several
            // values per line, and a single one means one value per line, which the else branch
            // handles.
            string[] values = lines[valuesFirstLine].Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);

            // When the line holds fewer than 13 numbers, the helper is given a chance to gather
            // the values split over several lines.
            if (values == null || values.Length < 13)
            {
                func.GetMultipleUseLine(lines, ref values);
            }

            if (values.Length > 1)
            {
                // The 13 values may be split over two lines; they are merged only when the two
                // lines together hold exactly 13.
                if (values.Length < 13)//a multiple use line as TILT output so that we have to check for the next line
                {
                    // For example, 10 numbers on the first line and 3 on the next are merged into
                    // one 13-value array, and the second line is removed.
                    string[] secondTiltLine = lines[valuesFirstLine + 1].Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length + secondTiltLine.Length == 13)
                    {
                        string[] outValues = new string[13];//nr of values in the section which follows the keyword TILT= which should be 13
                        int index = 0;
                        foreach (string value in values)
                        {
                            outValues[index] = value;
                            index++;
                        }

                        foreach (string value in secondTiltLine)
                        {
                            outValues[index] = value;
                            index++;
                        }

                        values = outValues;
                        lines.RemoveAt(valuesFirstLine + 1); // because line belongs to first line
                    }
                }

                // Count, lumens and wattage are replaced only when an own lamp section was built;
                // otherwise the source values stay.
                if (addToLampSection.Count > 0)//Lampeninformationen im Vorspann gesetzt?
                {
                    values[(int) MultipleUseLinePos.NrLamps] =
                        noLampsInFile.ToString("0", CultureInfo.InvariantCulture);
                    values[(int) MultipleUseLinePos.LumenPerLamp] = multiplier;
                    values[(int) MultipleUseLinePos.Wattage] =
                        powerTotal.ToString("#0.###", CultureInfo.InvariantCulture);
                }



                // Units type 2 means metres. The dimensions are written in metres, negative for a
                // round shape (see DoIesDimensions).
                if (!hasModel)
                {
                    values[(int) MultipleUseLinePos.UnitsType] = "2";
                    values[(int) MultipleUseLinePos.Width] = leo_width.ToString("#0.###", CultureInfo.InvariantCulture);
                    values[(int) MultipleUseLinePos.Length] = leo_length.ToString("#0.###", CultureInfo.InvariantCulture);
                    values[(int) MultipleUseLinePos.Height] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                }
                else
                {
                    if (!useModelLeoSize && !leo_width.IsZero() && !leo_length.IsZero())
                    {
                        values[(int) MultipleUseLinePos.UnitsType] = "2";
                        values[(int) MultipleUseLinePos.Width] = leo_width.ToString("#0.###", CultureInfo.InvariantCulture);
                        values[(int) MultipleUseLinePos.Length] = leo_length.ToString("#0.###", CultureInfo.InvariantCulture);
                        values[(int) MultipleUseLinePos.Height] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        double l = 0, l1 = 0, l2 = 0, l3 = 0, l4 = 0;
                        // In this branch the model's LEO length goes into Width and its width into
                        // Length; model sides of zero fall back to the given LEO sizes.
                        if (GetCaseAndLeoFromModel(ref l, ref l1, ref l2, ref l3, ref l4,
                            wallmount, rotateIES, leoIndex))
                        {
                            DoIesDimensions(ref l4, ref l3, ref l2, isRound, rotateIES);
                            var swap_l3 = l3;
                            var swap_l4 = l4;
                            values[(int) MultipleUseLinePos.UnitsType] = "2";
                            if (l4.IsZero() || l3.IsZero())
                            {
                                values[(int) MultipleUseLinePos.Width] = leo_width.ToString("#0.###", CultureInfo.InvariantCulture);
                                values[(int) MultipleUseLinePos.Length] = leo_length.ToString("#0.###", CultureInfo.InvariantCulture);
                                values[(int) MultipleUseLinePos.Height] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                values[(int) MultipleUseLinePos.Width] = swap_l3.ToString("#0.###", CultureInfo.InvariantCulture);
                                values[(int) MultipleUseLinePos.Length] = swap_l4.ToString("#0.###", CultureInfo.InvariantCulture);
                                values[(int) MultipleUseLinePos.Height] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                            }
                        }
                        
                    }
                }

                // The helper removes the old line, and the rebuilt values are then written back at
                // valuesFirstLine, with a second line inserted after it.
                func.RemoveMultipleUseLine(ref lines);

                // The values are written back as two lines: the first ten values, then the ballast
                // factor, reserved value and wattage.
                string[] fixedValues = new string[10];
                string[] unknownValues = new string[3];
                int counter = 0;

                // Values after the 13th are dropped; with fewer than 13, the missing ones become
                // empty entries in the joined lines.
                for (int j = 0; j < values.Length; j++)
                {
                    if (j < 10)
                    {
                        fixedValues[j] = values[j];
                    }
                    else if (j < 13)
                    {
                        unknownValues[counter++] = values[j];
                    }
                }

                lines[valuesFirstLine] = string.Join(" ", fixedValues);
                lines.Insert(valuesFirstLine + 1, string.Join(" ", unknownValues));
            }
            else //single lines
            {
                // Single values one per line: i2 + n is the nth value after TILT.
                int i2 = valuesFirstLine - 1;
                if (addToLampSection.Count > 0)//Lampeninformationen im Vorspann gesetzt?
                {
                    lines[i2 + 1] = noLampsInFile.ToString("0", CultureInfo.InvariantCulture);
                    lines[i2 + 2] = multiplier;
                    lines[i2 + 13] =
                        powerTotal.ToString("#0.###", CultureInfo.InvariantCulture);
                }

                if (!hasModel)
                {
                    lines[i2 + 7] = "2";
                    lines[i2 + 8] = leo_width.ToString("#0.###", CultureInfo.InvariantCulture);
                    lines[i2 + 9] = leo_length.ToString("#0.###", CultureInfo.InvariantCulture);
                    lines[i2 + 10] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                }
                else
                {
                    if (!useModelLeoSize && !leo_width.IsZero() && !leo_length.IsZero())
                    {
                        lines[i2 + 7] = "2";
                        lines[i2 + 8] = leo_width.ToString("#0.###", CultureInfo.InvariantCulture);
                        lines[i2 + 9] = leo_length.ToString("#0.###", CultureInfo.InvariantCulture);
                        lines[i2 + 10] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Here the model's LEO width goes into the width line and its length into
                        // the length line; zero model sides fall back to the given sizes.
                        double l = 0, l1 = 0, l2 = 0, l3 = 0, l4 = 0;
                        if (GetCaseAndLeoFromModel(ref l, ref l1, ref l2, ref l3, ref l4, wallmount, rotateIES,
                            leoIndex))
                        {
                            DoIesDimensions(ref l4, ref l3, ref l2, isRound, rotateIES);
                            var swap_l3 = l3;
                            var swap_l4 = l4;
                            lines[i2 + 7] = "2";
                            if (l4.IsZero() || l3.IsZero())
                            {
                                lines[i2 + 8] = leo_width.ToString("#0.###", CultureInfo.InvariantCulture);
                                lines[i2 + 9] = leo_length.ToString("#0.###", CultureInfo.InvariantCulture);
                                lines[i2 + 10] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                lines[i2 + 8] = swap_l4.ToString("#0.###", CultureInfo.InvariantCulture);
                                lines[i2 + 9] = swap_l3.ToString("#0.###", CultureInfo.InvariantCulture);
                                lines[i2 + 10] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                            }
                        }                        
                    }
                }
            }

            if (!targetFileName.EndsWith(".ies", StringComparison.CurrentCultureIgnoreCase))
            {
                targetFileName += ".ies";
            }

            string targetPath = GetTargetPath(targetDir, targetFileName, manufName, lamp, artNo);

            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", lines.Select(StripNonAsciiCharacters)))))
            {
                // Here too, a zero rotation set on the exporter falls back to the per-surface
                // rotation.
                double rotate = _ldcRotation ?? rotation;
                if (rotate.IsZero())
                {
                    rotate = rotation;
                }
                IPhotometryData photometryData = ImportModule.CreatePhotometryParser(LorReturnMode.Always).Parse(stream);
                photometryData.ChangeLightDistribution.CorrectITableInCaseOfAbsPhotometry(0.005);
                photometryData.ChangeLightDistribution.RotateZAxisBy(rotate);
                // The ExportAsText output is split on Environment.NewLine, and WriteAllLines
                // writes it back with the same line ending.
                List<string> newLines = ExportModule.CreateIesExport(ReferenceSystem.RotationAboutYAxis).ExportAsText(photometryData, Encoding.UTF8).Split(new[] {Environment.NewLine}, StringSplitOptions.None).ToList();
                if (writeModifiedByDial)
                {
                    // The export rewrites the header, so the modification note is put back as the
                    // second line.
                    newLines.Insert(1, modifiedByDial);
                }

            System.IO.File.WriteAllLines(targetPath, newLines);
            }

            // As in the LDT writer, the counter rises even if writing failed; the return value
            // reports whether the file exists.
            _fileCount++;
            return System.IO.File.Exists(targetPath);
        }
        
        /// <summary>
        /// Rescales every intensity by the lamp lumen factor and absoluteFluxFactor, and rebuilds
        /// the value lines as one line per C-plane in three-decimal format. A missing value table,
        /// or any value that can't be parsed, returns the input lines unchanged.
        /// </summary>
        private List<string> CalculateNewValues(double lumenPerLamp, List<string> ldcLines, int noLamps, double absoluteFluxFactor, out string exportFormat)
        {
            bool photSolidWrong = false;
            List<string> newLdcLines = new List<string>(ldcLines);
            PhotometricIESFunctions ifunc = new PhotometricIESFunctions();
            // lampType holds the lamp lumens read from the file, and lampSets holds the file's
            // lamp count.
            double lampType = ifunc.GetLampLumen(ldcLines);
            int lampSets = ifunc.GetNumberOfLamps(ldcLines);
            double factor = 1;
            if (lampType > 0 && lumenPerLamp > 0)
            {
                 // Intensities are scaled from the file's lumens per lamp to the new lamp data.
                 // For example, a file with 1000 lm and 1 set, a target of 2000 lm and 1 lamp
                 // gives a factor of 2. If the file lumens or the target lumens are 0 or below,
                 // the factor stays 1.
                 factor = (1 / lampType) / lampSets * lumenPerLamp * noLamps;
            }
           
            Dictionary<int, List<string>> listIValues;
            ifunc.CreateDictonairyOfValues(ldcLines, out listIValues);
            string iValuesFormat = "#0.000";

            if (listIValues == null)
            {
                // may be empty because of photometry without i-table
                exportFormat = iValuesFormat;
                return ldcLines;
            }

            int indexLdcValues = ifunc.GetValuesStartIndex(ldcLines);
            // All intensity lines are removed and rebuilt from the scaled values, one line per
            // C-plane.
            newLdcLines.RemoveRange(indexLdcValues, ldcLines.Count - indexLdcValues);

            for (int i = 0; i < listIValues.Count; i++)
            {
                List<string> cPlaneValues = listIValues[i];

                for (int j = 0; j < cPlaneValues.Count; j++)
                {
                    string cPlaneValue = cPlaneValues[j];

                    if (cPlaneValue.Contains(",") && cPlaneValue.Contains("."))
                    {
                        // this removes Dot-Comma separator i.e. 1.0452,84
                        cPlaneValue = cPlaneValue.Replace(",", string.Empty);
                    }

                    // The minus signs are dropped, so negative intensities become positive, except
                    // in exponents.
                    if (cPlaneValue.Contains("-") && !cPlaneValue.Contains("e-") && !cPlaneValue.Contains("E-"))
                    {
                        // careful that you don't remove minus signs from scientific values (e-59)
                        cPlaneValue = cPlaneValue.Replace("-", string.Empty);
                    }

                    double ivalue;

                    // in case of false photometry containing false letters (i.e. * or nonffffff)
                    if (!Parse.ToDouble(cPlaneValue, out ivalue))
                    {
                        photSolidWrong = true;
                        // One value that can't be parsed stops scaling, and the unchanged lines
                        // are returned.
                        break;
                    }

                    // For example, 100 cd with a factor of 2 and an absolute factor of 1.25 gives
                    // 250.000.
                    double result = ivalue * factor * absoluteFluxFactor; 
                    listIValues[i][j] = result.ToString(iValuesFormat, CultureInfo.InvariantCulture);
                }

                if (photSolidWrong)
                {
                    break;
                }
            }

            for (int i1 = 0; i1 < listIValues.Count; i1++)
            {
                List<string> cPlaneValues = listIValues[i1];
                // Each plane's values are formatted again and joined with single spaces on one
                // line.
                string cLinevalues = cPlaneValues.Select(x => Convert.ToDouble(x, CultureInfo.InvariantCulture)).Select(x => x.ToString(iValuesFormat, CultureInfo.InvariantCulture)).Aggregate((str, next) => str + " " + next);

                newLdcLines.Add(cLinevalues);
            }

            exportFormat = iValuesFormat;
            if (photSolidWrong)
            {
                return ldcLines;
            }
            return newLdcLines;
        }

        /// <summary>
        /// Tabs become spaces, each line is trimmed, and blank lines are dropped.
        /// </summary>
        private List<string> TrimLdcLines(List<string> ldcLines)
        {
            return ldcLines.Select(x => x.Replace("\t", " ")).Select(ldcLine => ldcLine.Trim()).Where(ldcLine => !string.IsNullOrWhiteSpace(ldcLine)).ToList();
        }

        #endregion

        #region getModelDimenstions
        /// <summary>
        /// Loads the chosen model and returns its case size and the size of the LEO at leoIndex,
        /// both adjusted for axis rotations. Without any model, it throws.
        /// </summary>
        private static void GetModelDimensions(ref double caseX, ref double caseY, ref double caseZ, ref double leoX,
            ref double leoY, ref double leoZ, modelInformation modelInformation, int leoIndex)
        {
            // A known model updates the shared static model; an Unknown one reuses whatever the
            // last article set.
            if (modelInformation.Type != ModelType.Unknown)
            {
                _modelInformation = modelInformation;
            }

            switch (_modelInformation.Type)
            {
                case ModelType.M4D:
                {
                    // Only the first data item that has LEOs is used; the loop stops after it.
                    M4dDescr m4d = new M4dDescr();
                    // all leos are there but size and rotation not calculated
                    m4d.LoadFile(_modelInformation.Content);
                    if (m4d.DataItems != null)
                    {
                        foreach (DataItemDescr di in m4d.DataItems)
                        {
                            if (di.Leos != null && di.Leos.Count != 0)
                            {
                                // leoIndex must be a valid index into this item's LEOs, or the
                                // call throws and the caller treats the model dimensions as not
                                // available.
                                LeoDescr le = di.Leos[leoIndex];
                                // get case shape
                                var temp = GetDataItemDimensions(di);
                                caseX = temp.Item1;
                                caseY = temp.Item2;
                                caseZ = temp.Item3;

                                // get leo shape
                                var temp1 = GetLeoDimensions(le);

                                leoX = temp1.Item1;
                                leoY = temp1.Item2;
                                leoZ = temp1.Item3;
                                // The swap test uses the first LEO's rotation, not the rotation of
                                // the LEO at leoIndex. For example, an item turned by 270 whose
                                // first LEO is at 0 swaps LEO X and Y.
                                var leRotation = Convert.ToInt32(di.Leos[0].Rotation.Z);
                                // When the item is turned by 90° and the first LEO isn't, LEO X
                                // and Y are exchanged.
                                if (Convert.ToInt32(di.Rotation.Z) % 180 == 90 && leRotation % 180 == 0)
                                {
                                    double temp2 = leoX;// it seems leo_a and leo_b are already switched
                                    leoX = leoY;
                                    leoY = temp2;
                                }

                                break;
                            }
                        }
                    }

                    break;
                }//case M4D
                case ModelType.TALSALIO:
                {
                    TalsalioDescr talsalio = new TalsalioDescr();
                    // TALSALIO case sizes are used as stored, without rotation, while the LEO
                    // still goes through GetLeoDimensions.
                    talsalio.LoadTalsalio(_modelInformation.Content);
                    caseX = talsalio.Size.X;
                    caseY = talsalio.Size.Y;
                    caseZ = talsalio.Size.Z;
                    if (talsalio.Leos != null && talsalio.Leos.Count > 0)
                    {
                        var leoDimensions = GetLeoDimensions(talsalio.Leos[leoIndex]);
                        leoX = leoDimensions.Item1;
                        leoY = leoDimensions.Item2;
                        leoZ = leoDimensions.Item3;
                    }

                    break;
                }//case TALSALIO

                default:
                    // With no model loaded, this throws; GetCaseAndLeoFromModel catches it and
                    // returns false.
                    throw new ArgumentException("Unknown model type");
            }//switch
        }

        /// <summary>
        /// For example, a size of 0.6, 0.2, 0.1 turned 90 about Z gives 0.2, 0.6, 0.1. Turns about
        /// X and about Y both swap Y and Z, so 90 about both cancels out. The C# remainder keeps
        /// the sign, so -90 % 180 is -90 and doesn't swap.
        /// </summary>
        private static Tuple<double, double, double> GetDataItemDimensions(DataItemDescr dataItem)
        {
            double x = dataItem.Size.X;
            double y = dataItem.Size.Y;
            double z = dataItem.Size.Z;
            // Only turns of exactly 90° modulo 180 swap axes; other angles leave the sizes as they
            // are.
            if (dataItem.Rotation.Z % 180 == 90)
            {
                double temp = x;
                x = y;
                y = temp;
            }

            if (dataItem.Rotation.X % 180 == 90)
            {
                double temp = y;
                y = z;
                z = temp;
            }
            if (dataItem.Rotation.Y % 180 == 90)
            {
                double temp = y;
                y = z;
                z = temp;
            }
            return new Tuple<double, double, double>(x,y,z);
        }

        /// <summary>
        /// Here turns about Z and about Y both swap X and Y, while a turn about X swaps Y and Z, so
        /// 90 about both Z and Y cancels out. For example, a size of 0.4, 0.1, 0 turned 90 about Z
        /// gives 0.1, 0.4, 0.
        /// </summary>
        private static Tuple<double, double, double> GetLeoDimensions(LeoDescr leo)
        {
            double x = leo.Size.X;
            double y = leo.Size.Y;
            double z = leo.Size.Z;
            if (leo.Rotation.Z % 180 == 90)
            {
                double temp = x;
                x = y;
                y = temp;
            }
            if (leo.Rotation.X % 180 == 90)
            {
                double temp = z;
                z = y;
                y = temp;
            }
            if (leo.Rotation.Y % 180 == 90)
            {
                double temp = x;
                x = y;
                y = temp;
            }
            return new Tuple<double, double, double>(x, y, z);
        }

        /// <summary>
        /// Passes an Unknown model, so the model stored in the static field is used.
        /// </summary>
        private static void GetModelDimensions(ref double caseX, ref double caseY, ref double caseZ, ref double leoX,
            ref double leoY, ref double leoZ, int leoIndex)
        {
            modelInformation modelInformation = new modelInformation {Type = ModelType.Unknown};
            GetModelDimensions(ref caseX, ref caseY, ref caseZ, ref leoX, ref leoY, ref leoZ, modelInformation, leoIndex);
        }

        /// <summary>
        /// Case length is always Y, width X and height Z; the returned Y names the LEO length axis
        /// for FillModelLeoValues.
        /// </summary>
        private static string FillModelCaseValues(double x, double y, double z, ref double caseLength, ref double caseHeight, ref double caseWidth)
        {
            caseLength = y;
            caseWidth = x;
            caseHeight = z;
            return "Y";
        }

        /// <summary>
        /// Works like FillLeoValues but on model sizes, and the cross side falls back when it is 0
        /// or below. For example, axis Y with x 0, y 0.5 and z 0.02 gives length 0.5 and width
        /// 0.02.
        /// </summary>
        private static void FillModelLeoValues(string length, bool rotateIes, ref double leoLength, ref double leoWidth, double x, double y,
            double z)
        {
            if (length == "Y")
            {
                leoLength = y;
                leoWidth = x > 0 ? x : z;
            }
            else if (length == "X")
            {
                leoLength = x;
                leoWidth = y > 0 ? y : z;
            }
            else if (length == "Z")
            {
                leoLength = z;
                leoWidth = x > 0 ? x : y;
            }

            if (leoLength.IsZero())
            {
                // As in FillLeoValues, the fallback for a missing side is Z, then X, then Y.
                if ((z > 0 && leoWidth != z ||
                    z > 0 && (z == y || z == x)))
                {
                    leoLength = z;
                }
                else if (x > 0 && leoWidth != x ||
                         x > 0 && (x == y || x == z))
                {
                    leoLength = x;
                }
                else
                {
                    leoLength = y;
                }
            }

            if (leoWidth.IsZero())
            {
                if (z > 0 && leoLength != z ||
                    z > 0 && (z == y || z == x))
                {
                    leoWidth = z;
                }
                else if (x > 0 && leoLength != x ||
                         x > 0 && (x == y || x == z))
                {
                    leoWidth = x;
                }
                else
                {
                    leoWidth = y;
                }
            }

            // The swap for rotated IES output matches the one in FillLeoValues.
            if (rotateIes)
            {
                double temp = leoLength;
                leoLength = leoWidth;
                leoWidth = temp;
            }
        }

        /// <summary>
        /// Fills case and LEO sizes from the model passed in, or from the static model when that
        /// model is Unknown. Any exception returns false, including a missing model or an
        /// out-of-range leoIndex. An exception from the model lookup leaves the ref arguments
        /// unchanged.
        /// </summary>
        public static bool GetCaseAndLeoFromModel(ref double caseLength, ref double caseWidth, ref double caseHeigth,
            ref double leoLength, ref double leoWidth, bool wallmount, bool rotateIes, modelInformation modelInformation, int leoIndex)
        {
            try
            {
                double x1 = 0, y1 = 0, z1 = 0;
                double x2 = 0, y2 = 0, z2 = 0;
            
                if (modelInformation.Type == ModelType.Unknown)
                {
                    GetModelDimensions(ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, leoIndex);
                }
                else
                {
                    GetModelDimensions(ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, modelInformation, leoIndex);
                }
            
                string length = FillModelCaseValues(x1, y1, z1, ref caseLength, ref caseHeigth, ref caseWidth);

                // LEO sizes are rounded to millimetres, so the equality checks in
                // FillModelLeoValues compare like values.
                x2 = Math.Round(x2, 3, MidpointRounding.AwayFromZero);
                y2 = Math.Round(y2, 3, MidpointRounding.AwayFromZero);
                z2 = Math.Round(z2, 3, MidpointRounding.AwayFromZero);
                FillModelLeoValues(length, rotateIes, ref leoLength, ref leoWidth, x2, y2, z2);           
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the model in the static field by passing an Unknown model argument.
        /// </summary>
        public static bool GetCaseAndLeoFromModel(ref double caseLength, ref double caseWidth, ref double caseHeigth,
            ref double leoLength, ref double leoWidth, bool wallmount, bool rotateIes, int leoIndex)
        {
            modelInformation modelInformation = new modelInformation {Type = ModelType.Unknown};
            return GetCaseAndLeoFromModel(ref caseLength, ref caseWidth, ref caseHeigth, ref leoLength,
                ref leoWidth, wallmount, rotateIes, modelInformation, leoIndex);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// With three or more angles, the spacing is the third angle minus the second; with one
        /// angle, it is that angle itself. With no angles or exactly two, it stays -1, which the
        /// caller skips.
        /// </summary>
        private static double CalculateDeltaC(double[] cPlaneValues)
        {
            double deltaC = -1;
            try
            {
                if (cPlaneValues.Length > 2)
                {
                    deltaC = cPlaneValues[2] - cPlaneValues[1];
                }
                else if (cPlaneValues.Length == 1)
                {
                    deltaC = cPlaneValues[0];
                }
            }
            catch
            {
            }

            return deltaC;
        }
        /// <summary>
        /// Characters above U+007F are removed rather than replaced, so a name with an umlaut loses
        /// that letter entirely.
        /// </summary>
        private static string StripNonAsciiCharacters(string source)
        {
            return Regex.Replace(source, @"[^\u0000-\u007F]", string.Empty);
        }
        #endregion

    }
}
