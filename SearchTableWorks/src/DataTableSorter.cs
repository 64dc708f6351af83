using System.Data;

namespace SearchTableWorks
{
    public static class DataTableSorter
    {
        /// <summary>
        /// Replaces the table by a copy whose rows are ordered by the given column; an empty or
        /// unknown column leaves the table as it is.
        /// </summary>
        public static void Sort(ref DataTable table, string column, bool descending)
        {
            if (table == null || string.IsNullOrEmpty(column) || !table.Columns.Contains(column))
                return;

            var view = new DataView(table) { Sort = $"[{column}] {(descending ? "DESC" : "ASC")}" };
            table = view.ToTable();
        }
    }
}
