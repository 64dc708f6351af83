/*
 * Narrows a search table article by article. Each filter method finds the rows of one product part
 * and category that pass its test and records each matching ArticleNodeId with its DbType. It then
 * rebuilds the table, keeping every row of those articles across all parts and categories. The
 * rebuilt table replaces _searchTable, so a later filter works on what earlier ones left. Part and
 * category cells are compared as strings with the enum names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    public class SearchTableFilter
    {
        /// <summary>
        /// Starts as the caller's table; after a filter it is a new table, and the caller's table
        /// is no longer touched.
        /// </summary>
        System.Data.DataTable _searchTable;

        public SearchTableFilter(SearchTableContainer container)
        {
            // Throws when the container holds no table; the exception names the container
            // argument.
            if (container.SearchTable == null)
                throw new ArgumentNullException("container");
            _searchTable = container.SearchTable;
        }

        public SearchTableFilter(System.Data.DataTable searchTable)
        {
            if (searchTable == null)
                throw new ArgumentNullException("searchTable");
            _searchTable = searchTable;
        }

        #region Show/Hide by various things

        private void PrFilterById(ProductParts part, SearchCategories category, int id)
        {
            string prod = part.ToString();
            string cat = category.ToString();
            // Maps ArticleNodeId to the DbType of the first matching row; later rows of the same
            // node do not change it.
            Hashtable hashTable = new Hashtable();
            foreach (System.Data.DataRow row in _searchTable.Rows)
            {
                //We have to check the db, since dataTables allow storing of dbnull values
                if (row["Id"] is DBNull == false
                    && prod.Equals(row["ProductPart"]) && cat.Equals(row["Category"]))
                {
                    var value = Convert.ToInt32(row["Id"]);
                    if (id == value)
                    {
                        var node = Convert.ToInt32(row["ArticleNodeId"]);
                        if (!hashTable.Contains(node))
                            hashTable.Add(node, row["DbType"]);
                    }
                }
            }

            RemoveUnusedProducts(hashTable);
        }

        private void PrFilterByIds(ProductParts part, SearchCategories category, List<int> ids)
        {
            string prod = part.ToString();
            string cat = category.ToString();
            Hashtable hashTable = new Hashtable();
            foreach (System.Data.DataRow row in _searchTable.Rows)
            {
                if (prod.Equals(row["ProductPart"]) && cat.Equals(row["Category"]))
                {
                    var node = Convert.ToInt32(row["ArticleNodeId"]);
                    // ids is searched in order for every row of this part and category.
                    if (ids.Contains(node) && !hashTable.Contains(node))
                        hashTable.Add(node, row["DbType"]);
                }
            }

            RemoveUnusedProducts(hashTable);
        }

        private void PrFilterByValue(ProductParts part, SearchCategories category, string value)
        {
            string prod = part.ToString();
            string cat = category.ToString();
            Hashtable hashTable = new Hashtable();
            foreach (System.Data.DataRow row in _searchTable.Rows)
            {
                if (row["Value"] is DBNull == false
                    && prod.Equals(row["ProductPart"]) && cat.Equals(row["Category"]) && value.Equals(row["Value"]))
                {
                    // Keys here are the raw cell values, which RemoveUnusedProducts compares
                    // with ArticleNodeId by their text form.
                    object key = row["ArticleNodeId"];
                    if (!hashTable.ContainsKey(key))
                        hashTable.Add(key, row["DbType"]);
                }
            }
            RemoveUnusedProducts(hashTable);
        }

        private void PrFilterByNumeric(ProductParts part, SearchCategories category, double numeric)
        {
            string prod = part.ToString();
            string cat = category.ToString();
            Hashtable hashTable = new Hashtable();
            foreach (System.Data.DataRow row in _searchTable.Rows)
            {
                //We have to check the db, since dataTables allow storing of dbnull values
                if (row["NumericValue"] is DBNull == false
                    && prod.Equals(row["ProductPart"]) && cat.Equals(row["Category"]))
                {
                    var value = Convert.ToDouble(row["NumericValue"]);
                    // Exact double equality: 2.5 matches a stored 2.5, but a value that differs
                    // only after rounding does not.
                    if (numeric == value)
                    {
                        var node = Convert.ToInt32(row["ArticleNodeId"]);
                        if (!hashTable.Contains(node))
                            hashTable.Add(node, row["DbType"]);
                    }
                }
            }

            RemoveUnusedProducts(hashTable);
        }

        private void PrFilterByParent(ProductParts part, SearchCategories category, int id)
        {
            string prod = part.ToString();
            string cat = category.ToString();
            Hashtable hashTable = new Hashtable();
            foreach (System.Data.DataRow row in _searchTable.Rows)
            {
                if (row["ParentId"] is DBNull == false
                    && prod.Equals(row["ProductPart"]) && cat.Equals(row["Category"]))
                {
                    // Convert fails on a DBNull ParentId, so the check above must come first.
                    var value = Convert.ToInt32(row["ParentId"]);
                    if (id == value)
                    {
                        var node = Convert.ToInt32(row["ArticleNodeId"]);
                        if (!hashTable.Contains(node))
                            hashTable.Add(node, row["DbType"]);
                    }
                }
            }

            RemoveUnusedProducts(hashTable);
        }

        /// <summary>
        /// Keeps every row whose ArticleNodeId and DbType equal an entry; node ids are compared by
        /// their text form, so int keys also match cells that are stored as strings.
        /// </summary>
        private void RemoveUnusedProducts(Hashtable used)
        {
            // Clone copies the columns but no rows.
            System.Data.DataTable replace = _searchTable.Clone();
            foreach (System.Data.DataRow row in _searchTable.Rows)
            {
                // Every row is checked against every entry, so the cost grows with the number of
                // rows times the number of matched articles. Example: the entry {5: "A"} keeps the
                // rows of node 5 with DbType "A" and drops the rows of node 5 with DbType "B".
                foreach (DictionaryEntry de in used)
                {
                    if (de.Value.Equals(row["DbType"]) && de.Key.ToString().Equals(row["ArticleNodeId"].ToString()))
                    {
                        System.Data.DataRow dr = replace.NewRow();
                        dr.ItemArray = row.ItemArray;
                        replace.Rows.Add(dr);
                    }
                }
            }
            // Replaces the table, so the filtered state lasts for later calls.
            _searchTable = replace;
        }

        #endregion
    }
}
