using System.Collections.Generic;
using System.IO;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;

namespace Landeno.PhotometrySuite.Charts;

/// <summary>
/// Class DataTableFactory.
/// </summary>
public class DataTableFactory
{
    /// <summary>
    /// Created lazily on first Excel use, then shared by CreateDataTable and SaveToFile.
    /// </summary>
    private ExcelFactory _excelFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataTableFactory"/> class.
    /// </summary>
    /// <param name="dataTableFormat">The data table format.</param>
    public DataTableFactory(DataTableFormat dataTableFormat)
    {
        DataTableFormat = dataTableFormat;
    }

    /// <summary>
    /// Gets the data table format.
    /// </summary>
    /// <value>The data table format.</value>
    public DataTableFormat DataTableFormat { get; }

    /// <summary>
    /// Creates the data table.
    /// </summary>
    /// <param name="dataTableRaw">The data table raw.</param>
    /// <returns>MemoryStream.</returns>
    public MemoryStream CreateDataTable(Dictionary<string, Dictionary<string, double>> dataTableRaw)
    {
        // For any format other than Excel, this empty stream is returned, never null.
        var dataTable = new MemoryStream();

        if (DataTableFormat == DataTableFormat.Excel)
        {
            _excelFactory ??= new ExcelFactory();
            // Replaces the empty stream with the one the Excel factory builds.
            dataTable = _excelFactory.CreateExcelFile(dataTableRaw);
        }

        return dataTable;
    }

    /// <summary>
    /// Saves to file.
    /// </summary>
    /// <param name="dataTable">The data table.</param>
    /// <param name="filepath">The filepath.</param>
    /// <param name="overrideFile">if set to <c>true</c> [override file].</param>
    /// <returns><c>false</c> if file exists and override flag is false, <c>true</c> otherwise.</returns>
    public bool SaveToFile(MemoryStream dataTable, string filepath, bool overrideFile)
    {
        // Checked before the format, so an existing file blocks every format unless overriding is
        // allowed.
        if (overrideFile == false && File.Exists(filepath))
        {
            return false;
        }

        // For any format other than Excel, nothing is written but true is still returned.
        if (DataTableFormat == DataTableFormat.Excel)
        {
            _excelFactory ??= new ExcelFactory();
            _excelFactory.SaveToFile(dataTable, filepath);
        }

        return true;
    }
}
