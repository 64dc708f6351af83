/*
 * Merges several tables into one search table whose columns take the names of the first table's
 * columns, with the default string type. Each row copied in gets its first column replaced by its
 * ArticleNodeId and an identifier. For example, id 42 added by the constructor becomes
 * "42_Master", and the same id added through the one-argument overload becomes "42_".
 */
using System.Data;

namespace NewDatabaseSupport
{
    public class SearchTableContainer
    {
        #region Public Properties

        public DataTable SearchTable { get; internal set; }

        #endregion
        #region Construction

        public SearchTableContainer(DataTable main)
        {
            SearchTable = new DataTable(main.TableName);
            foreach (DataColumn column in main.Columns)
                SearchTable.Columns.Add(column.ColumnName);
            AddSearchTable(main, "Master");
        }
        #endregion
        
        #region Public Methods

        public void AddSearchTable(DataTable table)
        {
            AddSearchTable(table, string.Empty);
        }
        public void AddSearchTable(DataTable table, string identifier)
        {
            foreach (DataRow row in table.Rows)
            {
                DataRow dr = SearchTable.NewRow();
                dr.ItemArray = row.ItemArray;
                dr[0] = string.Format("{0}_{1}", row["ArticleNodeId"], identifier);
                SearchTable.Rows.Add(dr);
            }
        }

        #endregion
    }
}
