/*
 * Opens a catalogue database folder, reads its article structure and exposes the articles, regions
 * and groups. It also offers helpers for product images, photometry charts and database metadata.
 * Loading starts with BuildDataPaths, which fixes the database file path and the search-table zip
 * path. InitDba then prepares a DBA handle, and an ArticleStructureGenerator reads the zip; its
 * StructureCreated event copies the generator's collections into the public fields.
 * LoadProductData is the startup path and raises ArticlesRead, while LoadArticlesFromNewDatabase
 * is the runtime path and raises DatabaseChanged. The image and chart methods need Dba, which one
 * of those loads must set first.
 */
using Landeno.Infrastructure.Logging;
using Landeno.PlugInComponents;
using Landeno.PlugInComponents.Model;
using Landeno.PlugInComponents.RegistryManager;
using Landeno.PhotometrySuite.Charts;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Import;
using Landeno.PhotometrySuite.Gfx.Factory;
using Structure;
using Article = Landeno.PlugInComponents.Model.Article;
using Group = Landeno.PlugInComponents.Model.Group;
using Region = Landeno.PlugInComponents.Model.Region;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.Models;
using StandardOfflinePlugin.Translations;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace StandardOfflinePlugin.DataAccess
{
  using Resources = StandardOfflinePlugin.Translations.Resources;

  /// <summary>
  /// Connection to the catalogue database and loading of the article structure.
  /// </summary>
  public class DatabaseAccess
  {
    private const string _databaseFileName = "Catalogue.dxb";
    /// <summary>
    /// Format pattern for the search-table zip; {0} is filled with a language LCID, or with 0 as
    /// the fallback.
    /// </summary>
    private const string _searchZipFile = "SearchTable({0}).zip";

    public List<DatabaseInfo> Databases;
    /// <summary>
    /// Replaced by the generator's own collection whenever a structure is created, so callers
    /// should re-read this field after ArticlesRead or DatabaseChanged rather than keep the old
    /// reference.
    /// </summary>
    public ConcurrentDictionary<int, Article> Articles;
    public ConcurrentDictionary<int, Region> Regions;
    /// <summary>
    /// Unlike Articles and Regions, the constructor does not create this, so it stays null until
    /// the first structure has been read.
    /// </summary>
    public ConcurrentDictionary<string, Group> Groups;
    public Dictionary<string, List<string>> SearchValues;
    public string DbFileFolder { get; set; }
    private string _dbFilePath { get; set; }
    private string _stFilePath { get; set; }
    public List<RegistryDatabaseInfo> RegistryDatabaseInfos;
    public RegistryCatalogueInfo CatalogueInfo;
    public NewDatabaseSupport.NewDbSupporter NewDbAccess { get; set; }
    public DBA Dba { get; set; }
    private ArticleStructureGenerator _articleStructureGenerator;
    /// <summary>
    /// Raw status string read by InitDba from the last database that was opened.
    /// </summary>
    public string DatabaseTimeStamp;
    public DatabaseInfo CurrentDatabase { get; set; }
    private readonly ILogger _logger;

    public DatabaseAccess()
    {
      _logger = ControllerLocator.LoggingController.Factory.CreateForType<DatabaseAccess>();
      Databases = new List<DatabaseInfo>();
      Articles = new ConcurrentDictionary<int, Article>();
      Regions = new ConcurrentDictionary<int, Region>();
      SearchValues = new Dictionary<string, List<string>>();
    }
    
    /// <summary>
    /// Returns a DBA with its caches configured and its connection closed again; the connection is
    /// opened only to read the timestamp. On any failure it logs and returns null, so Dba can be
    /// null after a load.
    /// </summary>
    private DBA InitDba(string dbFilePath)
    {
      try
      {
        var dba = new DBA(dbFilePath);
        dba.UseCatalogueCache = true;
        dba.ArticleCacheLimit = 100;
        dba.ArticleCacheStrategy = DBA.CacheStrategy.RemoveOldest;
        dba.ItemCacheLimit = 1000;
        dba.ItemCacheStrategy = DBA.CacheStrategy.RemoveOldest;
        dba.OpenDBConnection();
        DatabaseTimeStamp = dba.GetDatabaseStatus("DBTimestamp");
        dba.CloseDBConnection();
        return dba;
      }
      catch (Exception ex)
      {
        _logger.Error(ex, string.Format(Resources.ErrorMessages.FailedToInitDba, ex.Message));
      }
      return null;
    }

    /// <summary>
    /// Runtime reload: unlike LoadProductData, it does not check that the database file exists, and
    /// it subscribes GetProductsOnRuntime so that DatabaseChanged fires instead of ArticlesRead.
    /// </summary>
    public void LoadArticlesFromNewDatabase(string folderPath)
    {
      BuildDataPaths(folderPath);
      Dba = InitDba(_dbFilePath);
      _articleStructureGenerator = new ArticleStructureGenerator(_stFilePath);
      _articleStructureGenerator.StructureCreated += GetProductsOnRuntime;
      _articleStructureGenerator.ReadArticles(false);
    }

    /// <summary>
    /// Reading products from database
    /// </summary>
    private void GetProductsOnStartup()
    {
      Articles = _articleStructureGenerator.Articles;
      Regions = _articleStructureGenerator.Regions;
      Groups = _articleStructureGenerator.Groups;
      InvokeArticlesRead();
    }

    /// <summary>
    /// Reading products from database
    /// </summary>
    private void GetProductsOnRuntime()
    {
      Articles = _articleStructureGenerator.Articles;
      Regions = _articleStructureGenerator.Regions;
      Groups = _articleStructureGenerator.Groups;
      InvokeDatabaseChanged();
    }

    /// <summary>
    /// Checks in the database table "Node" wether the given file exists
    /// </summary>
    /// <param name="fileId">Id of the file</param>
    /// <returns>returns true if given file exists</returns>
    public bool DoesFileExistInDb(int fileId)
    {
      // fileId is an int, so the interpolated text can only be a number.
      var dataTable = Dba.ExecuteDBQuery($"SELECT Id FROM Node WHERE Id = {fileId}");
      // A null table or a null row collection counts as "not found".
      if (dataTable == null || dataTable.Rows == null) return false;
      return dataTable.Rows.Count > 0;
    }


    /// <summary>
    /// Gets the image of that specific product in the specific language
    /// </summary>
    public ImageSource GetProductImage(int fileId)
    {
      try
      {
        if (!DoesFileExistInDb(fileId))
        {
          _logger.Error(string.Format(Resources.ErrorMessages.FileDoesNotExist, fileId));
          return null;
        }
        // Existence is checked first so a missing id is logged with its number instead of
        // surfacing as an exception from GetFile.
        Structure.File file = Dba.GetFile(fileId);
        var converter = new ImageSourceConverter();
        return (ImageSource)converter.ConvertFrom(file.BinaryContent);
      }
      catch (Exception ex)
      {
        _logger.Error(ex);
      }
      return null;
    }

    /// <summary>
    /// Gets the polar LDC picture
    /// </summary>
    public ImageSource GetProductLdc(int fileId)
    {
      try
      {
        if (!DoesFileExistInDb(fileId))
        {
          _logger.Error(string.Format(Resources.ErrorMessages.FileDoesNotExist, fileId));
          return null;
        }
        // The file content is parsed as photometry, drawn as a polar LDC chart with the legends,
        // angles, intensities, efficacy, efficiency and frame turned off, rendered to PNG bytes
        // and converted into a WPF ImageSource.
        IPolarLdcChart chart;

        using (var reader = new MemoryStream(Dba.GetFile(fileId).BinaryContent))
        {
          var parser = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser();
          var settings = Landeno.PhotometrySuite.Charts.Module.ChartSettings.CreateForPolarLdc();
          settings.ShowPlanesLegend = false;
          settings.ShowEfficacy = false;
          settings.ShowEfficiency = false;
          settings.ShowAngles = false;
          settings.ShowIntensities = false;
          settings.ShowLegend = false;
          settings.DrawFrame = false;
          chart = Landeno.PhotometrySuite.Charts.Module.Charts.CreatePolarLdcChart(parser.Parse(reader), settings);
        }

        var chartImageData = new GfxFactory(GfxFormat.Png).SaveToByteArray(chart.Create(GfxFormat.Png));
        var converter = new ImageSourceConverter();
        return (ImageSource)converter.ConvertFrom(chartImageData);
      }
      catch (OverflowException ex)
      {
        _logger.Error(ex, string.Format(Resources.ErrorMessages.FileIstNotAValidPhotometry, fileId));
      }
      catch (Exception ex)
      {
        _logger.Error(ex);
      }
      return null;
    }

    /// <summary>
    /// Selects the last selected region.
    /// If the last selected node is not found the the selected region is empty.
    /// </summary>
    private Region GetSelectedRegion()
    {
      // A stored value of 0 means no region has been remembered.
      var lastSelectedNode = Properties.Settings.Default.LastRegion;
      Region selectedRegion = null;
      // A region is picked only when more than one exists; for example, with a single loaded
      // region the result is null and a warning is logged, even if its NodeId matches the setting.
      if (lastSelectedNode != 0
        && Regions.Count > 1
        && Regions.Any(r => r.Value.NodeId == lastSelectedNode))
      {
        selectedRegion = Regions.First(r => r.Value.NodeId == lastSelectedNode).Value;
      }
      else
      {
        _logger.Warn(Resources.ErrorMessages.NoRegionsFound);
      }
      return selectedRegion;
    }

    /// <summary>
    /// Called on startup to initalize the database and the articlestructure
    /// </summary>
    public void LoadProductData(string dbFolder)
    {
      // BuildDataPaths runs first, so a missing search-table zip throws before the database file
      // is checked.
      BuildDataPaths(dbFolder);
      if (!System.IO.File.Exists(_dbFilePath))
      {
        throw new FileNotFoundException(Resources.ErrorMessages.CouldNotFindDatabase);
      }
      // Failures here are only logged by InitDba; loading goes on and Dba may be null.
      Dba = InitDba(_dbFilePath);
      try
      {
        _articleStructureGenerator = new ArticleStructureGenerator(_stFilePath);
        _articleStructureGenerator.StructureCreated += GetProductsOnStartup;
        _articleStructureGenerator.ReadArticles(false);
      }
      catch (Exception ex)
      {
        // Errors from reading the structure are logged and not rethrown, so ArticlesRead may never
        // fire.
        _logger.Error(ex, string.Format(Resources.ErrorMessages.FailedReadingArticles, ex.Message));
      }
    }

    private void BuildDataPaths(string databaseFolder)
    {
      DbFileFolder = databaseFolder;
      _dbFilePath = Path.Combine(DbFileFolder, _databaseFileName);
      // The language-specific zip is tried first. For example, with Lcid 1031 the path is
      // "<folder>\SearchTable(1031).zip", and if that file is missing it falls back to
      // "SearchTable(0).zip".
      _stFilePath = Path.Combine(DbFileFolder,
        string.Format(_searchZipFile, ControllerLocator.LanguageController.Lcid));
      if (!System.IO.File.Exists(_stFilePath))
      {
        _stFilePath = Path.Combine(DbFileFolder, string.Format(_searchZipFile, 0));
        if (!System.IO.File.Exists(_stFilePath))
        {
          throw new FileNotFoundException(Resources.ErrorMessages.CouldNotFindSearchTable);
        }
      }
    }

    /// <summary>
    /// Only used to signalise that all articles have been read and are available to create the cache
    /// </summary>
    public event Action ArticlesRead;

    private void InvokeArticlesRead()
    {
      ArticlesRead?.Invoke();
    }

    /// <summary>
    /// Signalise that the database has been changed on runtime and the articles cache needs to be recreated
    /// </summary>
    public event Action DatabaseChanged;

    private void InvokeDatabaseChanged()
    {
      DatabaseChanged?.Invoke();
    }

    /// <summary>
    /// Loads information from database object from database file
    /// </summary>
    public DatabaseInfo GetDatabaseInfo(RegistryDatabaseInfo database)
    {
      // A database whose label is already cached is returned without opening its file; otherwise
      // GetInfoFromDatabase reads it and stores the result in CatalogueCache.
      if (CatalogueCache.IsDatabaseInCache(database.Label))
      {
        return CatalogueCache.GetDatabaseInfo(database.Label);
      }

      DBA dba = new DBA(Path.Combine(database.DatabasePath, _databaseFileName));
      dba.OpenDBConnection();
      var databaseInfo = GetInfoFromDatabase(database, dba);
      dba.CloseDBConnection();
      return databaseInfo;
    }

    public DatabaseInfo GetInfoFromDatabase(RegistryDatabaseInfo database, DBA dba)
    {
      dba.OpenDBConnection();
      if (database == null)
      {
        var errorMsg = Resources.ErrorMessages.GivenDatabaseNull;
        _logger.Error(errorMsg);
        throw new ArgumentException(errorMsg);
      }

      var databaseInfo = new DatabaseInfo();

      var label = new DatabaseLabel();

      // If the file has no label, a substitute label is built from the registry label for language
      // 0, so the check below always finds an entry for that language.
      if (!TryGetDatabaseLabel(dba, out label))
      {
        _logger.Warn(Resources.ErrorMessages.DbLabelMissing);
        label = new DatabaseLabel();
        label.LangDepInfos.Add(new LanguageDependentInformation { LangID = 0, Content = database.Label });
        label.SetDisplayName(0, database.Label);
      }

      var lafInfo = label.LangDepInfos.FirstOrDefault(l => l.LangID == 0);
      if (lafInfo == null)
      {
        throw new ArgumentException(string.Format(Resources.ErrorMessages.CouldNotGetDatabaseProperty, "label", "Label not existing in database"));
      }
      databaseInfo.Label = lafInfo.Content;
      // Any occurrence of the database file name is stripped from the registry path, so FolderPath
      // points at the folder.
      databaseInfo.FolderPath = database.DatabasePath.Replace(_databaseFileName, "");
      databaseInfo.UpdateIndexUrl = database.DatabaseUpdateIndex;
      // The status value is read as a tick count in UTC; a non-numeric value makes Convert.ToInt64
      // throw.
      databaseInfo.TimeStamp = new DateTime(Convert.ToInt64(dba.GetDatabaseStatus("DBTimeStamp")), DateTimeKind.Utc);

      // Each configured language gets a display name in this order: the label's name for that
      // language, else the label text, else the last segment of the folder path. For example,
      // "D:\Catalogues\Main" yields "Main".
      foreach (var lcid in ControllerLocator.ConfigurationController.Configuration.Languages)
      {
        var displayName = label.GetDisplayName(lcid);
        if (!string.IsNullOrWhiteSpace(displayName))
        {
          databaseInfo.DisplayNames.Add(lcid, displayName);
        }
        else if (!string.IsNullOrWhiteSpace(databaseInfo.Label))
        {
          databaseInfo.DisplayNames.Add(lcid, databaseInfo.Label);
        }
        else
        {
          databaseInfo.DisplayNames.Add(lcid, databaseInfo.FolderPath.Split('\\').Last());
        }
      }
      dba.CloseDBConnection();
      // Caching here means later GetDatabaseInfo calls with the same label skip the file.
      CatalogueCache.SaveDbInfoInCache(databaseInfo);
      return databaseInfo;
    }

    private bool TryGetDatabaseLabel(DBA dba, out DatabaseLabel label)
    {
      label = dba.GetDatabaseLabel();
      return label != null;
    }

    /// <summary>
    /// Calls the registry for dial installation data and converts the gotten dictionary into
    /// usefull data - creates cache - by `GetDatabaseInfo`
    /// </summary>
    /// <returns>List of databases</returns>
    public List<DatabaseInfo> GetDatabasesFromRegistry()
    {
      var registry = new RegistryManager(ControllerLocator.ConfigurationController.Configuration.SetupGuid);
      RegistryCatalogueInfo multipleDatabases = new RegistryCatalogueInfo();
      List<DatabaseInfo> loadedItems = new List<DatabaseInfo>();
      try
      {
        // Argument errors from the registry are logged and passed on to the caller.
        multipleDatabases = registry.GetCatalogueInfo();
      }
      catch (ArgumentException ex)
      {
        _logger.Error(ex);
        throw ex;
      }

      // In multi-database mode every registry entry is loaded. Otherwise only the first one is
      // loaded; with an empty list, FirstOrDefault gives null and that null is passed on as it is.
      if (ControllerLocator.ConfigurationController.Configuration.EnableMultipleDatabases)
      {
        RegistryDatabaseInfos = multipleDatabases.Databases;
        foreach (var database in multipleDatabases.Databases)
        {
          loadedItems.Add(GetDatabaseInfo(database));
        }
      }
      else
      {
        RegistryDatabaseInfos = new List<RegistryDatabaseInfo> { multipleDatabases.Databases.FirstOrDefault() };
        loadedItems = new List<DatabaseInfo> { GetDatabaseInfo(multipleDatabases.Databases.FirstOrDefault()) };
      }
      return loadedItems;
    }

    /// <summary>
    /// Reads the catalogue information from the registry again on each call and also keeps it in
    /// CatalogueInfo.
    /// </summary>
    public RegistryCatalogueInfo GetCatalogueInfoFromRegistry()
    {
      RegistryManager registry = new RegistryManager(ControllerLocator.ConfigurationController.Configuration.SetupGuid);
      CatalogueInfo = registry.GetCatalogueInfo();
      return CatalogueInfo;
    }
  }
}
