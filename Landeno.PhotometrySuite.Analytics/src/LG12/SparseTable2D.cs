/*
 * Answers minimum or maximum queries over any rectangle of a fixed grid in constant time, using a
 * two-dimensional sparse table built once in the constructor from row-major data. Entry [i, j,
 * r*Cols+c] holds the min or max of the 2^i by 2^j block starting at (r, c). Column levels are
 * built first on row level 0, and row levels are then built from them, so the order of the two
 * passes matters. Query covers the rectangle with four blocks that may overlap, which is harmless
 * because min and max ignore repeated values.
 */
namespace Landeno.PhotometrySuite.Analytics.LG12;

public class SparseTable2D
{
    private readonly double[,,] table;
    private readonly int[] logValues;
    private readonly bool _isMinTable;

    public int Rows { get; }
    public int Cols { get; }

    public SparseTable2D(double[] data, int rowWidth, bool isMinTable)
    {
        if (data == null) throw new ArgumentNullException(nameof(data));
        if (rowWidth <= 0) throw new ArgumentException("RowWidth must be > 0.", nameof(rowWidth));

        if (data.Length % rowWidth != 0)
            throw new ArgumentException("The length of the data array must be a multiple of rowWidth.", nameof(data));

        _isMinTable = isMinTable;
        Cols = rowWidth;
        Rows = data.Length / rowWidth;

        int maxDimension = Math.Max(Rows, Cols);
        logValues = new int[maxDimension + 1];
        // Holds the floor of log2: logValues[5] = logValues[2] + 1 = 2, and entries 0 and 1 stay
        // 0.
        for (int i = 2; i <= maxDimension; i++)
            logValues[i] = logValues[i / 2] + 1;

        int rowLevels = logValues[Rows] + 1;
        int colLevels = logValues[Cols] + 1;

        // Storage is rowLevels times colLevels times Rows times Cols doubles, so a 100 by 100 grid
        // uses 7 by 7 by 10000 entries. Cells whose block would run past the grid edge stay 0, and
        // Query never reads them.
        table = new double[rowLevels, colLevels, Rows * Cols];

        for (int r = 0; r < Rows; r++)
        {
            for (int c = 0; c < Cols; c++)
            {
                table[0, 0, r * Cols + c] = data[r * Cols + c];
            }
        }

        for (int j = 1; j < colLevels; j++)
        {
            int length = 1 << (j - 1);
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c + (length << 1) - 1 < Cols; c++)
                {
                    var val1 = table[0, j - 1, r * Cols + c];
                    var val2 = table[0, j - 1, r * Cols + c + length];

                    table[0, j, r * Cols + c] =
                        _isMinTable ? Math.Min(val1, val2) : Math.Max(val1, val2);
                }
            }
        }

        for (int i = 1; i < rowLevels; i++)
        {
            int length = 1 << (i - 1);
            for (int j = 0; j < colLevels; j++)
            {
                for (int r = 0; r + (length << 1) - 1 < Rows; r++)
                {
                    for (int c = 0; c + (1 << j) - 1 < Cols; c++)
                    {
                        var val1 = table[i - 1, j, r * Cols + c];
                        var val2 = table[i - 1, j, (r + length) * Cols + c];

                        table[i, j, r * Cols + c] =
                            _isMinTable ? Math.Min(val1, val2) : Math.Max(val1, val2);
                    }
                }
            }
        }
    }

    public double Query(int r1, int c1, int r2, int c2)
    {
        // Empty data gives Rows 0, so every query fails this check.
        if (r1 < 0 || r2 >= Rows || c1 < 0 || c2 >= Cols || r1 > r2 || c1 > c2)
            throw new ArgumentException("Invalid query coordinates.");

        int height = r2 - r1 + 1;
        int width = c2 - c1 + 1;

        // Example: rows 1 to 5 give height 5, k 2 and block height 4, so blocks start at rows 1
        // and 2. Columns 0 to 2 give l 1 and block width 2, so blocks start at columns 0 and 1.
        int k = logValues[height];
        int l = logValues[width];

        int length1 = 1 << k;
        int length2 = 1 << l;

        int idx11 = r1 * Cols + c1;
        int idx12 = r1 * Cols + (c2 - length2 + 1);
        int idx21 = (r2 - length1 + 1) * Cols + c1;
        int idx22 = (r2 - length1 + 1) * Cols + (c2 - length2 + 1);

        var val1 = table[k, l, idx11];
        var val2 = table[k, l, idx12];
        var val3 = table[k, l, idx21];
        var val4 = table[k, l, idx22];

        if (!_isMinTable)
        {
            return Math.Max(Math.Max(val1, val2), Math.Max(val3, val4));
        }
        return Math.Min(Math.Min(val1, val2), Math.Min(val3, val4));
    }

    public double GetValue(int r, int c)
    {
        if (r < 0 || r >= Rows || c < 0 || c >= Cols)
            throw new ArgumentException("Invalid coordinates.");
        return table[0, 0, r * Cols + c];
    }
}
