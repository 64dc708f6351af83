/*
 * Turns a nested dictionary of row-keyed values into an in-memory table and writes it to disk.
 * Both steps go through an ExcelFactory when the chosen format is Xlsx. That ExcelFactory is
 * created lazily by whichever method runs first and is then reused, so the two methods can be
 * called in any order.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Landeno.PhotometrySuite.Charts.DataTable.Factory
{
    public class DataTableFactory
    {
        public DataTableFactory(DataTableFormat dataTableFormat)
        {
            DataTableFormat = dataTableFormat;
        }

        public DataTableFormat DataTableFormat { get; }

        private ExcelFactory _excelFactory;

        /// <summary>
        /// When the format is not Xlsx, this returns a new empty stream rather than null.
        /// </summary>
        public MemoryStream CreateDataTable(Dictionary<string, Dictionary<string,double>> dataTableRaw)
        {
            MemoryStream dataTable = new MemoryStream();
            if (this.DataTableFormat == DataTableFormat.Xlsx)
            {
                if (this._excelFactory == null)
                {
                    this._excelFactory = new ExcelFactory();
                }
                dataTable = this._excelFactory.CreateExcelFile(dataTableRaw);
            }
            return dataTable;
        }

        /// <summary>
        /// Returns false without writing only when overrideFile is false and the path already
        /// exists; otherwise it returns true.
        /// </summary>
        public bool SaveToFile(MemoryStream dataTable, string filepath, bool overrideFile)
        {
            if (overrideFile == false)
            {
                if (File.Exists(filepath))
                {
                    return false;
                }
            }

            if (this.DataTableFormat == DataTableFormat.Xlsx)
            {
                if (this._excelFactory == null)
                {
                    this._excelFactory = new ExcelFactory();
                }
                this._excelFactory.SaveToFile(dataTable, filepath);
            }
            return true;
        }
    }
}
