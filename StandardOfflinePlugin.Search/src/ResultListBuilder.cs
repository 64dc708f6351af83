/*
 * Turns a list of search-result articles into a DataTable whose columns are picked by category
 * keys such as "article_name" or "lamp_flux". BuildDataTable resets the shared collections and
 * adds a fixed ID column. For each known key it then adds one column with a translated header, and
 * stores a getter in the dictionary for its source (article, first lamp or first equipment) and in
 * _validCategories. FillRows walks the articles and evaluates the getter at each position j into
 * column j, relying on both lists growing in step. An optional sort string, as built by
 * BuildSortageString, is kept in a field and applied to the table's DefaultView after the rows are
 * filled.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Landeno.Infrastructure.Logging;
using Landeno.PlugInComponents.Model;
using StandardOfflinePlugin.Translations.Extensions;
using StandardOfflinePlugin.Translations.Repository;

#endregion Using Directives

namespace StandardOfflinePlugin.Search
{
    /// <summary>
    /// All build state lives in instance fields that each build overwrites, including the one
    /// DataTable that every build returns, so an instance serves one build at a time.
    /// </summary>
    public class ResultListBuilder
    {
        #region Declaration

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The result table
        /// </summary>
        private DataTable _dataTable = new DataTable();

        /// <summary>
        /// The luminaire properties
        /// </summary>
        private Dictionary<string, Func<Article, string>> _articleProperties;

        /// <summary>
        /// The luminaire properties numeric
        /// </summary>
        private Dictionary<string, Func<Article, double>> _articlePropertiesNumeric;

        /// <summary>
        /// The lamp properties
        /// </summary>
        private Dictionary<string, Func<Lamp, string>> _lampProperties;

        /// <summary>
        /// The lamp properties numeric
        /// </summary>
        private Dictionary<string, Func<Lamp, double>> _lampPropertiesNumeric;

        /// <summary>
        /// The equipment properties
        /// </summary>
        private Dictionary<string, Func<Equipment, string>> _equipmentProperties;

        /// <summary>
        /// The equipment properties numeric
        /// </summary>
        private Dictionary<string, Func<Equipment, double>> _equipmentPropertiesNumeric;

        /// <summary>
        /// The valid categories
        /// </summary>
        private List<string> _validCategories;

        /// <summary>
        /// The sortage
        /// </summary>
        private string _sortage;

        #endregion Declaration

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ResultListBuilder"/>.
        /// </summary>
        /// <param name="loggerFactory">The logger factory.</param>
        public ResultListBuilder(ILoggerFactory loggerFactory)
        {
            // The logger is used only to report category keys that match no case in
            // BuildDataTable.
            _logger = loggerFactory.CreateForType<ResultListBuilder>();
        }

        #endregion Constructor

        #region Generating result list

        /// <summary>
        /// Initialize result table
        /// </summary>
        private void InitializeResultTable()
        {
            // The existing table object is emptied rather than replaced, so a table returned by an
            // earlier build loses its rows and columns here.
            _dataTable.Clear();
            _dataTable.Rows.Clear();
            _dataTable.Columns.Clear();

            // Fresh collections rather than cleared ones, so getters and categories from a
            // previous build cannot carry into this one; these fields are null until this method
            // has run once.
            _articleProperties = new Dictionary<string, Func<Article, string>>();
            _articlePropertiesNumeric = new Dictionary<string, Func<Article, double>>();
            _lampProperties = new Dictionary<string, Func<Lamp, string>>();
            _lampPropertiesNumeric = new Dictionary<string, Func<Lamp, double>>();
            _equipmentProperties = new Dictionary<string, Func<Equipment, string>>();
            _equipmentPropertiesNumeric = new Dictionary<string, Func<Equipment, double>>();
            _validCategories = new List<string>();
        }

        /// <summary>
        /// Builds the sortage.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>String with sortage</returns>
        public string BuildSortageString(string propertyName, string direction = "asc")
        {
            // A null or empty property name falls back to the article name key before translation,
            // e.g. BuildSortageString(null, "") returns the translation of "article_name" followed
            // by " ASC".
            if (string.IsNullOrEmpty(propertyName))
            {
                propertyName = "article_name";
            }

            // An explicit null or empty direction becomes "ASC"; omitting the argument keeps the
            // default "asc" instead.
            if (string.IsNullOrEmpty(direction))
            {
                direction = "ASC";
            }

            // The translated text has to equal a column name in the built table, because
            // DataView.Sort takes column names; a name with no matching column makes the sort
            // assignment in BuildDataTable throw.
            return ResourceRepository.GetTranslations().GetTranslation(propertyName) + " " + direction;
        }

        /// <summary>
        /// Builds the data table.
        /// </summary>
        /// <param name="articles">The articles to add</param>
        /// <param name="categories">The categories (List of data Schema refs to add to the result table)</param>
        /// <param name="sortage">The sortage string</param>
        /// <returns>
        /// DataTable with all results, data schemes and infos
        /// </returns>
        public DataTable BuildDataTable(List<Article> articles, List<string> categories, string sortage)
        {
            // The sort string is stored in a field rather than passed along, so later two-argument
            // calls on this instance reuse it until another value is stored; null or empty means
            // no sort.
            _sortage = sortage;
            return BuildDataTable(articles, categories);
        }

        /// <summary>
        ///     Build the Resultlist as DataTable object
        /// </summary>
        /// <param name="articles">The articles to add</param>
        /// <param name="categories">The categories (List of data Schema refs to add to the result table)</param>
        /// <returns>
        /// DataTable with all results, data schemes and infos
        /// </returns>
        public DataTable BuildDataTable(List<Article> articles, List<string> categories)
        {
            // The reset must come first, because the ID registration and every Add call below
            // assume empty dictionaries and a table with no columns.
            this.InitializeResultTable();

            // ID
            _dataTable.Columns.Add(this.BuildColumn<string>("ID"));
            // The ID column and its "article_id" entry take index 0 in both the columns and
            // _validCategories, keeping the two aligned for FillRows; they are added whatever the
            // categories list holds.
            _articleProperties.Add("article_id", a => a.NodeId.ToString());
            _validCategories.Add("article_id");

            // categories must not be null, since foreach throws on it; its order sets the column
            // order after ID.
            foreach (string category in categories)
            {
                // Matching ignores case, but the original string is what gets stored as the
                // dictionary key and in _validCategories, so FillRows looks it up with the same
                // casing.
                switch (category.ToLower())
                {
                    #region Article

                    // Each getter is only stored here and is evaluated per article during
                    // FillRows; the getter's return type decides whether the string or the double
                    // overload of AddLuminaireData is used.
                    case "article_name":
                        this.AddLuminaireData(category, ResourceRepository.Article_Name, a => a.Name);
                        break;

                    case "article_number":
                        this.AddLuminaireData(category, ResourceRepository.Article_Number, a => a.Number);
                        break;

                    case "article_eannumber":
                        this.AddLuminaireData(category, ResourceRepository.Article_EanNumber, a => a.EanNumber);
                        break;

                    case "article_mountingtype":
                        // Only the first mounting type is shown; with none, FirstOrDefault yields
                        // null and ?. passes null on as the value.
                        this.AddLuminaireData(category, ResourceRepository.Article_MountingType,
                            l => l.MountingTypes.FirstOrDefault()?.MountingType);
                        break;

                    case "article_dclightdistribution":
                        // Values are joined with ", ", so "A", "B", "C" becomes "A, B, C"; the
                        // Any() guard is needed because Aggregate without a seed throws on an
                        // empty sequence, and an empty list gives an empty string.
                        this.AddLuminaireData(category, ResourceRepository.Article_DCLightDistribution,
                            l => l.DCLightDistribution.Any()
                                ? l.DCLightDistribution.Select(dc => dc.Value).Aggregate((val, nxt) => val + ", " + nxt)
                                : string.Empty);
                        break;

                    case "article_dcmountingtype":
                        // Same guarded join as the case above, applied to a different value list;
                        // the next five cases repeat it.
                        this.AddLuminaireData(category, ResourceRepository.Article_DcMountingType,
                            l => l.DCMountingType.Any()
                                ? l.DCMountingType.Select(dc => dc.Value).Aggregate((val, nxt) => val + ", " + nxt)
                                : string.Empty);
                        break;

                    case "article_dcadjustability":
                        this.AddLuminaireData(category, ResourceRepository.Article_DcAdjustability,
                            l => l.DCAdjustability.Any()
                                ? l.DCAdjustability.Select(dc => dc.Value).Aggregate((val, nxt) => val + ", " + nxt)
                                : string.Empty);
                        break;

                    case "article_dcshape":
                        this.AddLuminaireData(category, ResourceRepository.Article_DcShape,
                            l => l.DCShape.Any()
                                ? l.DCShape.Select(dc => dc.Value).Aggregate((val, nxt) => val + ", " + nxt)
                                : string.Empty);
                        break;

                    case "article_dcprotection":
                        this.AddLuminaireData(category, ResourceRepository.Article_DcProtection,
                            l => l.DCProtection.Any()
                                ? l.DCProtection.Select(dc => dc.Value).Aggregate((val, nxt) => val + ", " + nxt)
                                : string.Empty);
                        break;

                    case "article_dccontrolable":
                        this.AddLuminaireData(category, ResourceRepository.Article_DcControllable,
                            l => l.DCControlable.Any()
                                ? l.DCControlable.Select(dc => dc.Value).Aggregate((val, nxt) => val + ", " + nxt)
                                : string.Empty);
                        break;

                    case "article_dcmountingplace":
                        this.AddLuminaireData(category, ResourceRepository.Article_DcMountingPlace,
                            l => l.DCMountingPlace.Any()
                                ? l.DCMountingPlace.Select(dc => dc.Value).Aggregate((val, nxt) => val + ", " + nxt)
                                : string.Empty);
                        break;

                    case "article_lightsourcename":
                        this.AddLuminaireData(category, ResourceRepository.Article_LightSourceName,
                            a => a.LightSourceName);
                        break;

                    case "article_producttypename":
                        // Only the first product type name is shown.
                        this.AddLuminaireData(category, ResourceRepository.Article_ProductTypeName,
                            a => a.ProductTypeName.FirstOrDefault());
                        break;

                    case "article_nrlamps":
                        this.AddLuminaireData(category, ResourceRepository.Article_NrLamps, a => a.NrLamps);
                        break;

                    case "article_nrleos":
                        this.AddLuminaireData(category, ResourceRepository.Article_NrLeos, a => a.NrLeos);
                        break;

                    case "article_ikrating":
                        this.AddLuminaireData(category, ResourceRepository.Article_IkRating, a => a.IkRating);
                        break;

                    case "article_applianceclass":
                        this.AddLuminaireData(category, ResourceRepository.Article_ApplianceClass, a => a.ApplianceClass);
                        break;

                    case "article_nominalvoltage":
                        this.AddLuminaireData(category, ResourceRepository.Article_NominalVoltage, a => a.NominalVoltage);
                        break;

                    case "article_additionaltext1":
                        // ?. yields null when AdditionalInfos is null, so the indexer is not
                        // reached in that case.
                        this.AddLuminaireData(category, ResourceRepository.Article_AdditionalText1, a => a.AdditionalInfos?["AdditionalText1"]);
                        break;

                    case "article_flux":
                        this.AddLuminaireData(category, ResourceRepository.Article_Flux, a => a.Flux);
                        break;

                    case "article_totalflux":
                        this.AddLuminaireData(category, ResourceRepository.Article_TotalFlux, a => a.TotalFlux);
                        break;

                    case "article_power":
                        this.AddLuminaireData(category, ResourceRepository.Article_Power, a => a.Power);
                        break;

                    case "article_totalpower":
                        // The article holds no total power of its own, so this column shows Power too.
                        this.AddLuminaireData(category, ResourceRepository.Article_TotalPower, a => a.Power);
                        break;

                    case "article_descriptiontext":
                        this.AddLuminaireData(category, ResourceRepository.Article_DescriptionText, a => a.DescriptionText);
                        break;

                    case "group1_name":
                        // Shows the name of the first element of the "Group1" group; FillRows
                        // routes this key to the article dictionaries because its prefix starts
                        // with "group".
                        this.AddLuminaireData(category, ResourceRepository.Group1_Name, a => a.Groups["Group1"].Elements.First().Value.Name);
                        break;

                    case "group2_name":
                        this.AddLuminaireData(category, ResourceRepository.Group2_Name, a => a.Groups["Group2"].Elements.First().Value.Name);
                        break;

                    #endregion Article

                    #region Lamp

                    // Lamp getters are applied only to the article's first lamp; an article with
                    // no lamps leaves these cells empty.
                    case "lamp_name":
                        this.AddLampData(category, ResourceRepository.Lamp_Name, l => l.Name);
                        break;

                    case "lamp_colortemperature":
                        this.AddLampData(category, ResourceRepository.Lamp_ColorTemperature, l => l.ColorTemperature);
                        break;

                    case "lamp_power":
                        this.AddLampData(category, ResourceRepository.Lamp_Power, l => l.Power);
                        break;

                    case "lamp_dclamptype":
                        this.AddLampData(category, ResourceRepository.Lamp_DcLampType, l => l.DCLampType);
                        break;

                    case "lamp_flux":
                        this.AddLampData(category, ResourceRepository.Lamp_Flux, l => l.Flux);
                        break;

                    case "lamp_ilcos":
                        this.AddLampData(category, ResourceRepository.Lamp_Ilcos, l => l.ILCOS);
                        break;

                    case "lamp_manufacturer":
                        this.AddLampData(category, ResourceRepository.Lamp_Manufacturer, l => l.Manufacturer);
                        break;

                    case "lamp_efficacy":
                        this.AddLampData(category, ResourceRepository.Lamp_Efficacy, l => l.Efficacy);
                        break;

                    case "lamp_socket":
                        this.AddLampData(category, ResourceRepository.Lamp_Socket, l => l.Socket);
                        break;

                    case "lamp_color":
                        this.AddLampData(category, ResourceRepository.Lamp_Color, l => l.Color);
                        break;

                    case "lamp_colorindex":
                        this.AddLampData(category, ResourceRepository.Lamp_ColorIndex, l => l.ColorIndex);
                        break;

                    case "lamp_halfspreaddivergence":
                        this.AddLampData(category, ResourceRepository.Lamp_HalfSpreadDivergence, l => l.HalfSpreadDivergence);
                        break;

                    case "lamp_utilityfrequency":
                        this.AddLampData(category, ResourceRepository.Lamp_UtilityFrequency, l => l.UtilityFrequency);
                        break;

                    case "lamp_integratedballast":
                        this.AddLampData(category, ResourceRepository.Lamp_IntegratedBallast, l => l.IntegratedBallast);
                        break;

                    case "lamp_requiredballast":
                        this.AddLampData(category, ResourceRepository.Lamp_RequiredBallast, l => l.RequiredBallast);
                        break;

                    case "lamp_lifetime":
                        this.AddLampData(category, ResourceRepository.Lamp_LifeTime, l => l.LifeTime);
                        break;

                    case "lamp_voltage":
                        this.AddLampData(category, ResourceRepository.Lamp_Voltage, l => l.Voltage);
                        break;

                    #endregion Lamp

                    #region Equipment

                    // Equipment getters likewise read only the article's first equipment entry.
                    case "equipment_power":
                        this.AddEquipmentData(category, ResourceRepository.Equipment_Power, e => e.Power);
                        break;

                    case "equipment_nrlamps":
                        this.AddEquipmentData(category, ResourceRepository.Equipment_NrLamps, e => e.NrLamps);
                        break;

                    case "equipment_nrlampsandname":
                        this.AddEquipmentData(category, ResourceRepository.Equipment_NrLampsAndName, e => e.NrLampsAndName);
                        break;

                    case "equipment_nrlampsandpower":
                        // Only Item1 is shown; ?. turns a null NrLampsAndPower into a null value.
                        this.AddEquipmentData(category, ResourceRepository.Equipment_NrLampsAndPower, e => e.NrLampsAndPower?.Item1);
                        break;

                    case "equipment_nrlampsandnameandpower":
                        this.AddEquipmentData(category, ResourceRepository.Equipment_NrLampsAndNameAndPower, e => e.NrLampsAndNameAndPower?.Item1);
                        break;

                    #endregion Equipment

                    // An unknown key is logged and skipped without adding a column or category, so
                    // indices stay aligned and the build continues with the next key.
                    default:
                        _logger.Error(string.Format(StandardOfflinePlugin.Translations.Resources.ErrorMessages.ResultListCatagoryNotFound, category));
                        break;
                }
            }

            // Any sort left from a previous build is removed before filling, so the view is
            // unsorted while rows are added and stays unsorted when _sortage is empty.
            _dataTable.DefaultView.Sort = null;

            this.FillRows(articles);

            // The sort affects only DefaultView; the rows of the table itself stay in article
            // order.
            if (!string.IsNullOrEmpty(_sortage))
            {
                _dataTable.DefaultView.Sort = _sortage;
            }

            return _dataTable;


        }


        #endregion Generating result list

        #region Add Data

        /// <summary>
        /// Method is responsible to add all luminaire data to the result list.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="headerText">The header text.</param>
        /// <param name="callback">The callback.</param>
        private void AddLuminaireData(string category, string headerText, Func<Article, string> callback)
        {
            // Column names are the translated header texts, and DataTable rejects a duplicate name
            // with DuplicateNameException. A category listed twice, or two categories sharing a
            // header, throws here before the dictionary add runs.
            _dataTable.Columns.Add(this.BuildColumn<string>(headerText));
            // The column, this getter and the category entry form the unit FillRows relies on; the
            // column is added first, so a duplicate-name failure there stores no getter.
            _articleProperties.Add(category, callback);
            _validCategories.Add(category);
        }

        /// <summary>
        /// Method is responsible to add all luminaire data to the result list.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="headerText">The header text.</param>
        /// <param name="callback">The callback.</param>
        private void AddLuminaireData(string category, string headerText, Func<Article, double> callback)
        {
            // Unlike the string overload, the header is trimmed and the column holds double
            // values, so a numeric getter's results sort by number in DefaultView.
            _dataTable.Columns.Add(this.BuildColumn<double>(headerText.Trim()));
            _articlePropertiesNumeric.Add(category, callback);
            _validCategories.Add(category);
        }

        /// <summary>
        /// Method is responsible to add all lamp data to the result list.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="headerText">The header text.</param>
        /// <param name="callback">The callback.</param>
        private void AddLampData(string category, string headerText, Func<Lamp, string> callback)
        {
            // Same column, getter and category triple as the article overloads, with the getter
            // stored for lamps.
            _dataTable.Columns.Add(this.BuildColumn<string>(headerText));
            _lampProperties.Add(category, callback);
            _validCategories.Add(category);
        }

        /// <summary>
        /// Method is responsible to add all lamp data to the result list.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="headerText">The header text.</param>
        /// <param name="callback">The callback.</param>
        private void AddLampData(string category, string headerText, Func<Lamp, double> callback)
        {
            _dataTable.Columns.Add(this.BuildColumn<string>(headerText));
            _lampPropertiesNumeric.Add(category, callback);
            _validCategories.Add(category);
        }

        /// <summary>
        /// Method is responsible to add all equipment data to the result list.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="headerText">The header text.</param>
        /// <param name="callback">The callback.</param>
        private void AddEquipmentData(string category, string headerText, Func<Equipment, string> callback)
        {
            // Same triple again, with the getter stored for equipment.
            _dataTable.Columns.Add(this.BuildColumn<string>(headerText));
            _equipmentProperties.Add(category, callback);
            _validCategories.Add(category);
        }

        /// <summary>
        /// Method is responsible to add all equipment data to the result list.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="headerText">The header text.</param>
        /// <param name="callback">The callback.</param>
        private void AddEquipmentData(string category, string headerText, Func<Equipment, double> callback)
        {
            _dataTable.Columns.Add(this.BuildColumn<string>(headerText));
            _equipmentPropertiesNumeric.Add(category, callback);
            _validCategories.Add(category);
        }

        #endregion Add Data

        #region Methods

        /// <summary>
        /// Methods fills in all data to the result table.
        /// </summary>
        /// <param name="articles">The articles.</param>
        private void FillRows(List<Article> articles)
        {
            // One row per article, in list order; an empty list gives a table with columns but no
            // rows.
            for (int i = 0; i < articles.Count; i++)
            {
                DataRow row = _dataTable.NewRow();

                // j indexes both _validCategories and _dataTable.Columns, which is valid only
                // because each registration added exactly one column and one category in the same
                // order.
                for (int j = 0; j < _validCategories.Count; j++)
                {
                    // The text before the first underscore picks the source: "group1_name" gives
                    // "group1" and "lamp_flux" gives "lamp", while a key without an underscore
                    // yields the whole key.
                    string prefix = _validCategories[j].Split('_').First().ToLower();

                    // Group keys share the article dictionaries because their getters take an
                    // Article.
                    if (prefix == "article" || prefix.StartsWith("group"))
                    {
                        // The string dictionary is tried first, then the numeric one; a category
                        // found in neither leaves the cell unset.
                        if (_articleProperties.TryGetValue(_validCategories[j],
                                out Func<Article, string> callbackString))
                        {
                            row[_dataTable.Columns[j].ColumnName] = callbackString(articles[i]);
                        }
                        else if (_articlePropertiesNumeric.TryGetValue(_validCategories[j],
                                     out Func<Article, double> callbackDoubble))
                        {
                            row[_dataTable.Columns[j].ColumnName] = callbackDoubble(articles[i]);
                        }
                    }
                    else if (prefix == "lamp")
                    {
                        if (_lampProperties.TryGetValue(_validCategories[j], out Func<Lamp, string> callBackString))
                        {
                            // Without lamps the getter is not called and the cell keeps its
                            // default DBNull; First() runs only after Any(), so it never meets an
                            // empty collection.
                            if (articles[i].Lamps.Any())
                            {
                                row[_dataTable.Columns[j].ColumnName] =
                                    callBackString(articles[i].Lamps.First());
                            }
                        }
                        else if (_lampPropertiesNumeric.TryGetValue(_validCategories[j],
                                     out Func<Lamp, double> callBackDoubble))
                        {
                            if (articles[i].Lamps.Any())
                            {
                                row[_dataTable.Columns[j].ColumnName] =
                                    callBackDoubble(articles[i].Lamps.First());
                            }
                        }
                    }
                    else if (prefix == "equipment")
                    {
                        if (_equipmentProperties.TryGetValue(_validCategories[j],
                                out Func<Equipment, string> callBackString))
                        {
                            // As with lamps, an article with no equipment leaves the cell DBNull.
                            if (articles[i].Equipments.Any())
                            {
                                row[_dataTable.Columns[j].ColumnName] =
                                    callBackString(articles[i].Equipments.First());
                            }
                        }
                        else if (_equipmentPropertiesNumeric.TryGetValue(_validCategories[j],
                                out Func<Equipment, double> callBackDoubble))
                        {
                            if (articles[i].Equipments.Any())
                            {
                                row[_dataTable.Columns[j].ColumnName] =
                                    callBackDoubble(articles[i].Equipments.First());
                            }
                        }
                    }
                }

                // A row is added only once all its cells are set; a getter that throws ends the
                // build, leaving the rows added so far in the table.
                _dataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Builds the column.
        /// </summary>
        /// <typeparam name="T">The type of data object.</typeparam>
        /// <param name="name">The name of the column.</param>
        public DataColumn BuildColumn<T>(string name)
        {
            // Only name and type are set; other DataColumn properties keep their defaults, such as
            // AllowDBNull being true, which lets cells FillRows never sets hold DBNull.
            return new DataColumn
            {
                ColumnName = name,
                DataType = typeof(T),
            };
        }

        #endregion Methods
    }
}
