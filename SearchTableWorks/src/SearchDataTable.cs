/*
 * Keeps a DataTable of search rows for one language and mirrors each added row's cell values in a
 * hash set, so membership, removal and duplicate rejection go by values rather than by row
 * identity. Rows come in through Add and AddRange, which feed the hash set before Rows, and Clear
 * and Remove work on both. Queries build DataTable.Select filters from a part, a category and an
 * optional typed value through CreateSearchSortString. The matches are then copied into new
 * tables, reduced to distinct ArticleNodeId values, turned into SearchTableEntry objects or
 * pivoted into one row per article. Sort reorders the rows in place by the text of one column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using SearchTableWorksEnums;

namespace SearchTableWorks
{
    public class SearchDataTable : DataTable, IEquatable<SearchDataTable>
    {
        #region Fields

        /// <summary>
        /// Set once by the constructor; Equals compares it, and GetSearchTableEntries stamps it on
        /// every SearchTableEntry it builds.
        /// </summary>
        readonly int m_LanguageId;
        /// <summary>
        /// Maps each added item array to itself. It is keyed by the cell values, so a row's
        /// ItemArray finds the array it was added with.
        /// </summary>
        readonly Hashtable m_Hashes;

        #endregion

        #region Properties


        public int LanguageId
        {
            get
            {
                return m_LanguageId;
            }
        }

        #endregion

        #region CTors

        public SearchDataTable(int languageId) : base()
        {
            m_LanguageId = languageId;
            // The structural comparer hashes and compares an array element by element, so a fresh
            // ItemArray such as {3, "Lamp"} finds a stored {3, "Lamp"} although the two are
            // different array objects.
            m_Hashes = new Hashtable(StructuralComparisons.StructuralEqualityComparer);
        }

        /// <summary>
        /// Takes the columns of the given table and copies its rows one by one. A row that fails
        /// to add is dropped silently, because the return value of Add is ignored here.
        /// </summary>
        public SearchDataTable(int languageId, DataTable table)
            : this(languageId)
        {
            // Only name and type are copied, so constraints, keys and default values of the source
            // columns are not carried over.
            foreach (DataColumn column in table.Columns) Columns.Add(column.ColumnName, column.DataType);
            foreach (DataRow row in table.Rows)
            {
                Add(row);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The row can belong to any table; only its cell values are stored, as a new row of this
        /// table.
        /// </summary>
        public bool Add(DataRow row)
        {
            return Add(row.ItemArray);
        }


        /// <summary>
        /// Adds the cells to the hash set first and only then to Rows. If Rows.Add throws (wrong
        /// column count or type), the array stays in m_Hashes even though no row was added. Returns
        /// false for null input, for cells that the table holds already and for any failure.
        /// </summary>
        public bool Add(object[] cells)
        {
            try
            {
                if (cells != null)
                {
                    // A structurally equal key makes Hashtable.Add throw, and the catch turns that
                    // into false before Rows.Add runs, so a duplicate never reaches Rows.
                    m_Hashes.Add(cells, cells);
                    Rows.Add(cells);
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        public bool AddRange(IEnumerable<DataRow> rows)
        {
            // n counts the rows seen and m those added; adding goes on past a failure, so every
            // row is tried.
            int n = 0,
                m = 0;

            foreach (DataRow row in rows)
            {
                n++;

                if (Add(row.ItemArray))
                {
                    m++;
                }
            }

            // True only when every row was added; an empty sequence gives 0 == 0 and so returns
            // true.
            if (m == n)
            {
                return true;
            }

            return false;
        }

        public bool AddRange(IEnumerable<object[]> itemArrays)
        {
            int n = 0,
                m = 0;

            // Null arrays are counted but Add rejects them, so one null element makes the result
            // false.
            foreach (object[] itemArray in itemArrays)
            {
                n++;

                if (Add(itemArray))
                {
                    m++;
                }
            }

            if (m == n)
            {
                return true;
            }

            return false;
        }

        public bool AddRange(DataTable table)
        {
            int n = 0,
                m = 0;

            // Works like the row overload but walks the given table's Rows collection directly.
            foreach (DataRow row in table.Rows)
            {
                n++;

                if (Add(row.ItemArray))
                {
                    m++;
                }
            }

            if (m == n)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hides rather than overrides DataTable.Clear, so only a call made through a
        /// SearchDataTable reference also empties m_Hashes; base.Clear runs first.
        /// </summary>
        new public void Clear()
        {
            base.Clear();

            m_Hashes.Clear();
        }

        /// <summary>
        /// ItemArray builds a new array on every access; the lookup compares its cell values with
        /// the stored arrays.
        /// </summary>
        public bool Remove(DataRow row)
        {
            if (m_Hashes.ContainsKey(row.ItemArray))
            {
                // The hash entry goes first, then the row; matching is by values, so any stored
                // array with the same cells is the one removed.
                m_Hashes.Remove(row.ItemArray);

                Rows.Remove(row);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares by cell values, so a row of another table with the same cells is contained too.
        /// </summary>
        public bool Contains(DataRow row)
        {
            return m_Hashes.ContainsKey(row.ItemArray);
        }

        #endregion

        #region IEquatable<SearchDataTable> Members

        public bool Equals(SearchDataTable other)
        {
            // Only the rows of this table are looked up in other, by cell values; a row present
            // only in other does not make the result false.
            if (m_LanguageId != other.m_LanguageId)
            {
                return false;
            }

            // An empty table with the same language id equals any other table of that language.
            foreach (DataRow row in Rows)
            {
                if (!other.Contains(row))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Copies the matching rows into a new DataTable with this table's columns. A null value
        /// matches every row of the part and category.
        /// </summary>
        public QueryResult Select(ProductParts part, SearchCategories cat, object value, out DataTable table)
        {
            // The result table gets only the column names and types, so it shares no rows or
            // constraints with this one.
            table = new DataTable();
            foreach (DataColumn column in Columns) table.Columns.Add(column.ColumnName, column.DataType);

            string searchString,
                   sortString;

            // For part Lamp, category Flux and value 5 the filter is ProductPart = 'Lamp' AND
            // Category = 'Flux' AND IdValue = 5, with sort IdValue ASC.
            CreateSearchSortString(part, cat, value, out searchString, out sortString);

            // Nothing here catches: a filter that DataTable.Select cannot parse throws to the
            // caller, so whenever this method returns, it returns QE_OK.
            foreach (DataRow row in Select(searchString, sortString))
            {
                // ItemArray hands over a copy of the cell values, so the copied rows are
                // independent of this table's rows.
                table.Rows.Add(row.ItemArray);
            }

            return QueryResult.QE_OK;
        }

        /// <summary>
        /// Passes a null value, so every row of the part and category is copied.
        /// </summary>
        public QueryResult Select(ProductParts part, SearchCategories cat, out DataTable table)
        {
            QueryResult result = Select(part, cat, null, out table);

            return result;
        }

        #region Sortierung

        /// <summary>
        /// Sorts by each cell's ToString text with culture-aware string.Compare, so numbers order
        /// as text and "10" comes before "9". An unknown column name leaves the rows as they are.
        /// </summary>
        public void Sort(string column)
        {
            if (Columns.Contains(column))
            {
                // An empty table gives right = -1, and InnerSort does nothing when left is not
                // below right.
                InnerSort(0, Rows.Count - 1, column);
            }
        }

        #region Q-Sort

        private void InnerSort(int left, int right, string column)
        {
            if (left < right)
            {
                // The row at sortindex holds its final place, so the two halves are sorted without
                // it.
                int sortindex = Divide(left, right, column);

                InnerSort(left, sortindex - 1, column);
                InnerSort(sortindex + 1, right, column);
            }
        }

        /// <summary>
        /// Partitions Rows[left..right] around the text of the last row: i climbs past cells not
        /// above the pivot, j falls past cells not below it, and pairs in the wrong place are
        /// swapped. For "c", "a", "b" the pivot is "b"; rows 0 and 1 swap to give "a", "c", "b",
        /// and the scans cross at i = 1. Since "c" is above "b", rows 1 and 2 swap, giving "a",
        /// "b", "c", and 1 is returned.
        /// </summary>
        private int Divide(int left, int right, string column)
        {
            int i = left;
            int j = right - 1;
            int k = right;
            string pivot = Rows[k][column].ToString();

            while (i < j)
            {

                while (i < right && string.Compare(Rows[i][column].ToString(), pivot) <= 0)
                    i++;

                while (j > left && string.Compare(Rows[j][column].ToString(), pivot) >= 0)
                    j--;

                if (i < j)
                {
                    Swap(i, j);
                }
            }

            // Moves the pivot into slot i only when the cell there sorts after it.
            if (string.Compare(Rows[i][column].ToString(), pivot) > 0)
            {
                Swap(i, k);
            }

            return i;
        }

        #endregion

        private void Swap(int i, int j)
        {
            // NewRow gives a detached row with this table's schema that only serves as a holder;
            // it is never added to Rows.
            DataRow pivot = NewRow();

            // Cell values move between rows while the DataRow objects stay in place; the table
            // still holds the same set of value arrays, so m_Hashes stays in step.
            pivot.ItemArray = Rows[i].ItemArray;
            Rows[i].ItemArray = Rows[j].ItemArray;
            Rows[j].ItemArray = pivot.ItemArray;
        }

        #endregion

        #region Help


        /// <summary>
        /// Builds a DataTable.Select filter from part, category and one typed value, and sorts on
        /// the matching column. The enum names are written as text, so they must match the stored
        /// ProductPart and Category strings. A null value filters on part and category alone. Only
        /// double, string and int are handled: any other value type adds nothing after the trailing
        /// "AND ", which leaves an invalid filter and an empty sort.
        /// </summary>
        private static void CreateSearchSortString(ProductParts part, SearchCategories cat, object value, out string searchString,
            out string sortString)
        {
            string direction = "";
            StringBuilder sb = new StringBuilder();

            sb.Append("ProductPart = '");
                sb.Append(part);
            sb.Append("' ");

            sb.Append("AND ");
            sb.Append("Category = '");
                sb.Append(cat);
            sb.Append("' ");

            // With a null value no condition follows, so the filter ends after the category test
            // and the sort stays empty, which leaves Select's default row order.
            if (value != null) sb.Append("AND ");

            // The switch goes by the runtime type's full name; a null value makes the switch key
            // null, which matches no case.
            switch (value?.GetType().ToString())
            {
                case "System.Double":
                    sb.Append("NumericValue = ");
                    // The filter expression takes an invariant decimal point.
                    sb.Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                    direction = "NumericValue ASC";
                    break;

                case "System.String":
                    sb.Append("Value = '");
                    // Single quotes are doubled for the filter literal, so it's becomes 'it''s'.
                    sb.Append(value.ToString().Replace("'", "''"));
                    sb.Append("'");
                    direction = "Value ASC";
                    break;

                case "System.Int32":
                    sb.Append("IdValue = ");
                    sb.Append(value.ToString());
                    direction = "IdValue ASC";
                    break;
            }

            searchString = sb.ToString();
            sortString = direction;
        }

        #endregion

        /// <summary>
        /// A null value skips the part and category filter altogether and lists the ids of all rows
        /// through the other overload.
        /// </summary>
        public QueryResult GetArticleNodeIdList(ProductParts part, SearchCategories cat, object value, out List<int> articleIds)
        {
            if (value == null)
            {
                return GetArticleNodeIdList(out articleIds);
            }

            articleIds = new List<int>();

            try
            {
                string searchString,
                       sortString;

                CreateSearchSortString(part, cat, value, out searchString, out sortString);

                // Rows come in ascending order of the typed value column, and each id is kept at
                // its first occurrence, so the list is ordered by the smallest matching value per
                // article.
                foreach (DataRow row in Select(searchString, sortString))
                {
                    // The cast needs an int cell that is not DBNull; otherwise it throws, the
                    // catch leads to QE_NOK, and articleIds keeps the ids gathered so far.
                    int articleNodeId = (int)row["ArticleNodeId"];

                    if (!articleIds.Contains(articleNodeId))
                    {
                        articleIds.Add(articleNodeId);
                    }
                }

                return QueryResult.QE_OK;
            }
            catch
            {
            }

            return QueryResult.QE_NOK;
        }

        public QueryResult GetArticleNodeIdList(out List<int> articleIds)
        {
            // Ids appear in Rows order, each once; List.Contains keeps them distinct.
            articleIds = new List<int>();

            try
            {
                foreach (DataRow row in Rows)
                {
                    int articleNodeId = (int)row["ArticleNodeId"];

                    if (!articleIds.Contains(articleNodeId))
                    {
                        articleIds.Add(articleNodeId);
                    }
                }

                return QueryResult.QE_OK;
            }
            catch
            {
            }


            return QueryResult.QE_NOK;
        }

        public QueryResult GetSearchTableEntries(IList<int> articleIds, out List<SearchTableEntry> entries)
        {
            // QE_INVALID is replaced on every path that reaches the final return: by QE_OK after
            // the loop or by QE_NOK from the catch.
            QueryResult result = QueryResult.QE_INVALID;

            entries = null;

            try
            {
                // For ids 3 and 7 the loop builds ArticleNodeId IN ( 3, 7 ); the closing
                // parenthesis is written together with the last id.
                StringBuilder sb = new StringBuilder("ArticleNodeId IN ( ");

                for (int i = 0, n = articleIds.Count; i < n; i++)
                {
                    sb.Append(articleIds[i]);

                    if (i < n - 1)
                    {
                        sb.Append(", ");
                    }
                    else
                    {
                        sb.Append(" )");
                    }
                }

                DataRow[] foundRows = Select(sb.ToString());
                entries = new List<SearchTableEntry>(foundRows.Length);

                foreach (DataRow foundRow in foundRows)
                {
                    int articleNodeId = (int)foundRow["ArticleNodeId"];
                    ProductParts part;
                    SearchCategories cat;

                    // An unknown ProductPart or Category text ends the method with QE_NOK at once,
                    // and entries keeps what was built before that row.
                    if (GetPartCategoryFromRow(foundRow, out part, out cat))
                    {
                        object value;

                        // The Id column serves both as the parent id and as the last fallback
                        // value below.
                        int parentId = (int)foundRow["Id"];

                        // A DBNull Value cell converts to an empty string, so it falls through to
                        // NumericValue.
                        if (!string.IsNullOrEmpty(foundRow["Value"].ToString()))
                        {
                            value = foundRow["Value"].ToString();
                        }
                        else
                        {
                            // NumericValue is tested for both null and DBNull, since DataRow cells
                            // hold DBNull for missing values.
                            if (foundRow["NumericValue"] != null && !(foundRow["NumericValue"] is DBNull))
                            {
                                // The unboxing cast needs a double column; any other type throws,
                                // and the catch turns that into QE_NOK.
                                value = (double)foundRow["NumericValue"];
                            }
                            else
                            {
                                value = (int)foundRow["Id"];
                            }
                        }

                        // The object overload of SearchTableEntry routes the string, double or int
                        // into its own typed slot.
                        entries.Add(new SearchTableEntry(articleNodeId, m_LanguageId, part, cat, value, parentId));
                    }
                    else
                    {
                        return QueryResult.QE_NOK;
                    }
                }

                result = QueryResult.QE_OK;
            }
            catch
            {
                result = QueryResult.QE_NOK;
            }

            return result;
        }

        public QueryResult GetSearchTableEntries(IList<int> articleIds, out DataTable table)
        {
            QueryResult result = QueryResult.QE_INVALID;

            table = null;

            try
            {
                StringBuilder sb = new StringBuilder("ArticleNodeId IN ( ");

                for (int i = 0, n = articleIds.Count; i < n; i++)
                {
                    sb.Append(articleIds[i]);

                    if (i < n - 1)
                    {
                        sb.Append(", ");
                    }
                    else
                    {
                        sb.Append(" )");
                    }
                }

                DataRow[] foundRows = Select(sb.ToString());
                table = Clone();

                foreach (DataRow foundRow in foundRows)
                {
                    table.Rows.Add(foundRow.ItemArray);
                }

                result = QueryResult.QE_OK;
            }
            catch
            {
                result = QueryResult.QE_NOK;
            }

            return result;
        }

        /// <summary>
        /// Reads ProductPart and Category case-insensitively through ToLower, so "LuminaireCase"
        /// becomes ProductParts.LuminaireCase. An unknown text sets None and returns false, while
        /// the literal "none" also sets None but counts as found. A missing column throws inside
        /// the try and gives false.
        /// </summary>
        private static bool GetPartCategoryFromRow(DataRow row, out ProductParts part, out SearchCategories cat)
        {
            bool found = true;

            part = ProductParts.None;
            cat = SearchCategories.None;

            try
            {
                switch (row["ProductPart"].ToString().ToLower())
                {
                    case "article":
                        {
                            part = ProductParts.Article;
                        }
                        break;

                    case "luminairecase":
                        {
                            part = ProductParts.LuminaireCase;
                        }
                        break;

                    case "leo":
                        {
                            part = ProductParts.Leo;
                        }
                        break;

                    case "equipment":
                        {
                            part = ProductParts.Equipment;
                        }
                        break;

                    case "lamp":
                        {
                            part = ProductParts.Lamp;
                        }
                        break;

                    case "group1":
                        {
                            part = ProductParts.Group1;
                        }
                        break;

                    case "group2":
                        {
                            part = ProductParts.Group2;
                        }
                        break;

                    case "group3":
                        {
                            part = ProductParts.Group3;
                        }
                        break;

                    case "group4":
                        {
                            part = ProductParts.Group4;
                        }
                        break;

                    case "group5":
                        {
                            part = ProductParts.Group5;
                        }
                        break;

                    case "group6":
                        {
                            part = ProductParts.Group6;
                        }
                        break;

                    case "group7":
                        {
                            part = ProductParts.Group7;
                        }
                        break;

                    case "group8":
                        {
                            part = ProductParts.Group8;
                        }
                        break;

                    case "group9":
                        {
                            part = ProductParts.Group9;
                        }
                        break;

                    case "group10":
                        {
                            part = ProductParts.Group10;
                        }
                        break;

                    case "none":
                        {
                            part = ProductParts.None;
                        }
                        break;

                    default:
                        {
                            part = ProductParts.None;
                            found = false;
                        }
                        break;
                }

                // The category is read even after an unknown part, so both outs are always set;
                // found is false if either text is unknown.
                switch (row["Category"].ToString().ToLower())
                {
                    case "id":
                        {
                            cat = SearchCategories.Id;
                        }
                        break;

                    case "name":
                        {
                            cat = SearchCategories.Name;
                        }
                        break;

                    case "number":
                        {
                            cat = SearchCategories.Number;
                        }
                        break;

                    case "picture":
                        {
                            cat = SearchCategories.Picture;
                        }
                        break;

                    case "descriptiontext":
                        {
                            cat = SearchCategories.DescriptionText;
                        }
                        break;

                    case "tendertext":
                        {
                            cat = SearchCategories.TenderText;
                        }
                        break;

                    case "flux":
                        {
                            cat = SearchCategories.Flux;
                        }
                        break;

                    case "power":
                        {
                            cat = SearchCategories.Power;
                        }
                        break;

                    case "nrlamps":
                        {
                            cat = SearchCategories.NrLamps;
                        }
                        break;

                    case "dcmountingplace":
                        {
                            cat = SearchCategories.DCMountingPlace;
                        }
                        break;

                    case "dcmountingtype":
                        {
                            cat = SearchCategories.DCMountingType;
                        }
                        break;

                    case "dcadjustability":
                        {
                            cat = SearchCategories.DCAdjustability;
                        }
                        break;

                    case "dcdesign":
                        {
                            cat = SearchCategories.DCDesign;
                        }
                        break;

                    case "dcprotection":
                        {
                            cat = SearchCategories.DCProtection;
                        }
                        break;

                    case "dcmaxdimension":
                        {
                            cat = SearchCategories.DCMaxDimension;
                        }
                        break;

                    case "dclamptype":
                        {
                            cat = SearchCategories.DCLampType;
                        }
                        break;

                    case "dccontrolable":
                        {
                            cat = SearchCategories.DCControllable;
                        }
                        break;

                    case "ilcos":
                        {
                            cat = SearchCategories.ILCOS;
                        }
                        break;

                    case "socket":
                        {
                            cat = SearchCategories.Socket;
                        }
                        break;

                    case "color":
                        {
                            cat = SearchCategories.Color;
                        }
                        break;

                    case "colorindex":
                        {
                            cat = SearchCategories.ColorIndex;
                        }
                        break;

                    case "none":
                        {
                            cat = SearchCategories.None;
                        }
                        break;

                    default:
                        {
                            cat = SearchCategories.None;
                            found = false;
                        }
                        break;
                }
            }
            catch
            {
                found = false;
            }

            return found;
        }

        /// <summary>
        /// Pivots the rows into one row per article, with each ProductPart_Category pair becoming a
        /// text column. A Lamp/Flux row with NumericValue 1200 sets column Lamp_Flux to "1200" in
        /// that article's row.
        /// </summary>
        public QueryResult GetArticleInfoTable(List<int> articleIds, out DataTable table)
        {
            QueryResult result = QueryResult.QE_INVALID;

            table = null;

            List<int> idsToLookup;

            // With null ids every distinct id of the table is used; a non-null list is used as
            // given, duplicates included.
            if (articleIds != null)
            {
                idsToLookup = articleIds;
                result = QueryResult.QE_OK;
            }
            else
            {
                result = GetArticleNodeIdList(out idsToLookup);
            }

            if (result == QueryResult.QE_OK)
            {
                foreach (int articleNodeId in idsToLookup)
                {
                    DataRow[] foundRows = Select("ArticleNodeId = " + articleNodeId.ToString());

                    // The table is created at the first id, so an empty id list returns QE_OK with
                    // table still null.
                    if (table == null)
                    {
                        table = new DataTable();
                        // Columns are added without a type, so they hold strings, and a column
                        // created for a later article leaves DBNull in the rows added before it.
                        table.Columns.Add("ArticleNodeId");
                    }

                    DataRow row = table.NewRow();

                    foreach (DataRow foundRow in foundRows)
                    {
                        // ArticleNodeId is set only inside this loop, so an id with no matching
                        // rows yields a row whose ArticleNodeId is DBNull.
                        row["ArticleNodeId"] = foundRow["ArticleNodeId"];

                        StringBuilder sb = new StringBuilder(foundRow["ProductPart"].ToString());

                        sb.Append("_");

                        sb.Append(foundRow["Category"].ToString());

                        if (!table.Columns.Contains(sb.ToString()))
                        {
                            table.Columns.Add(sb.ToString());
                        }

                        if (foundRow["Value"] != null && foundRow["Value"].ToString() != "")
                        {
                            // When several rows share a part and category, the last one found
                            // wins.
                            row[sb.ToString()] = foundRow["Value"];
                        }
                        else
                        {
                            // A DBNull NumericValue falls back to the Id, as in GetSearchTableEntries.
                            if (foundRow["NumericValue"] != null && !(foundRow["NumericValue"] is DBNull))
                            {
                                row[sb.ToString()] = foundRow["NumericValue"];
                            }
                            else
                            {
                                row[sb.ToString()] = foundRow["Id"];
                            }
                        }
                    }

                    table.Rows.Add(row);
                }

                result = QueryResult.QE_OK;
            }

            return result;
        }
    }
}
