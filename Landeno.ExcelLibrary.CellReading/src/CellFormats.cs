/*
 * Names spreadsheet number-format ids; General, Number and Decimal take 0, 1 and 2, the rest
 * explicit ids.
 */
using System;

namespace Landeno.ExcelLibrary.CellReading
{
    public enum CellFormats
    {
        General,
        Number,
        Decimal,
        Currency = 164,
        Accounting = 44,
        DateShort = 14,
        DateLong = 165,
        Time = 166,
        Percentage = 10,
        Fraction = 12,
        Scientific = 11,
        Text = 49
    }
}
