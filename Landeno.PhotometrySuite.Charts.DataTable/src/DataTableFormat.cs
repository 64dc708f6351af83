/*
 * Lists the output formats that DataTableFactory checks; Xlsx selects the Excel path.
 */
using System;

namespace Landeno.PhotometrySuite.Charts.DataTable.Factory
{
    [Flags]
    public enum DataTableFormat
    {
        Xlsx = 0,
    }
}
