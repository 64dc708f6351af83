/*
 * Answers minimum or maximum queries over any rectangle of a row-major grid in constant time after
 * a precomputation. table[kx, ky, r*Cols+c] holds the min or max of the block of 2^kx rows by 2^ky
 * columns starting at (r, c), and only start positions where that block fits are filled. Query
 * covers the requested rectangle with four such blocks, whose overlap does not change a min or
 * max. Memory grows with Rows*Cols*(floor(log2 Rows)+1)*(floor(log2 Cols)+1): a 501×501 grid needs
 * 81 layers, about 20.3 million doubles, while 21×501 needs 45 layers.
 */
namespace Landeno.PhotometrySuite.Analytics.LG12;

public class SparseTable2D {
    // 3D Table: [lx, ly, index]
    private readonly double[,,] table;
    private readonly int[] logValues;

    private readonly bool _isMinTable;

    public int Rows { get; }

    public int Cols { get; }

    // Flattened array with row-size
    public SparseTable2D(double[] data, int rowWidth, bool isMinTable) {
        if (data == null)
            throw new ArgumentNullException(nameof(data));
        if (rowWidth <= 0)
            throw new ArgumentException("RowWidth must be > 0.", nameof(rowWidth));
        if (data.Length % rowWidth != 0)
            throw new ArgumentException("The length of the data array must be a multiple of rowWidth.", nameof(data));

        _isMinTable = isMinTable;
        Cols = rowWidth;
        Rows = data.Length / rowWidth;

        var maxDim = Math.Max(Rows, Cols);
        logValues = new int[maxDim + 1];

        // logValues[n] = floor(log2 n), so logValues[1] = 0 and logValues[5] = logValues[2] + 1 =
        // 2.
        for (var i = 2; i <= maxDim; i++) {
            logValues[i] = logValues[i / 2] + 1;
        }

        var xLogs = logValues[Rows] + 1;
        var yLogs = logValues[Cols] + 1;
        table = new double[xLogs, yLogs, Rows * Cols];

        // Initialize Base Case
        for (var index = 0; index < Rows; index++) {
            for (var index2 = 0; index2 < Cols; index2++) {
                table[0, 0, index * Cols + index2] = data[index * Cols + index2];
            }
        }

        // Vertical Pass
        for (var currentDim = 1; currentDim < yLogs; currentDim++) {
            // Builds layers [0, ky], where each layer doubles the column span by combining two
            // neighbouring half-width blocks in the same row.
            var length = 1 << (currentDim - 1);

            for (var currentLx = 0; currentLx < Rows; currentLx++) {
                for (var currentLy = 0; currentLy + (length << 1) - 1 < Cols; currentLy++) {
                    var next = table[0, currentDim - 1, currentLx * Cols + currentLy];
                    var length0 = table[0, currentDim - 1, currentLx * Cols + currentLy + length];

                    table[0, currentDim, currentLx * Cols + currentLy] = isMinTable ? Math.Min(next, length0) : Math.Max(next, length0);
                }
            }
        }

        // Horizontal Pass (for 0dim the length is 1)
        for (var currentDim2 = 1; currentDim2 < xLogs; currentDim2++) {
            // Builds layers [kx, ky] for kx ≥ 1 from two row blocks 2^(kx-1) rows apart, for every
            // column width already built.
            var length2 = 1 << (currentDim2 - 1);

            for (var currentLy2 = 0; currentLy2 < yLogs; currentLy2++) {
                for (var currentLx = 0; currentLx + (length2 << 1) - 1 < Rows; currentLx++) {
                    // Only column starts where a block 2^ky wide fits are computed.
                    for (var currentLy2_Width = 0; currentLy2_Width + (1 << currentLy2) - 1 < Cols; currentLy2_Width++) {
                        var length0 = table[currentDim2 - 1, currentLy2, currentLx * Cols + currentLy2_Width];

                        var next = table[currentDim2 - 1, currentLy2, (currentLx + length2) * Cols + currentLy2_Width];

                        table[currentDim2, currentLy2, currentLx * Cols + currentLy2_Width] = isMinTable ? Math.Min(length0, next) : Math.Max(length0, next);
                    }
                }
            }
        }
    }

    public double Query(int r1, int c1, int r2, int c2) {
        // Out-of-range or reversed coordinates throw an ArgumentException.
        if (r1 < 0 || r2 >= Rows || c1 < 0 || c2 >= Cols || r1 > r2 || c1 > c2)
            throw new ArgumentException("Invalid query coordinates.");

        var lenX = r2 - r1 + 1;
        var lenY = c2 - c1 + 1;
        // For rows 3 to 7 (5 rows), kx = 2, so blocks of 4 rows start at rows 3 and 4 and together
        // cover the range.
        var kx = logValues[lenX];
        var ky = logValues[lenY];
        var lenPowX = 1 << kx;
        var lenPowY = 1 << ky;
        var indexQ1 = r1 * Cols + c1;
        var indexQ2 = r1 * Cols + (c2 - lenPowY + 1);
        var indexQ3 = (r2 - lenPowX + 1) * Cols + c1;
        var indexQ4 = (r2 - lenPowX + 1) * Cols + (c2 - lenPowY + 1);
        var q1 = table[kx, ky, indexQ1];
        var q2 = table[kx, ky, indexQ2];
        var q3 = table[kx, ky, indexQ3];
        var q4 = table[kx, ky, indexQ4];

        return _isMinTable ? Math.Min(Math.Min(q1, q2), Math.Min(q3, q4)) : Math.Max(Math.Max(q1, q2), Math.Max(q3, q4));
    }

    /// <summary>
    /// Returns the original value from the base layer.
    /// </summary>
    public double GetValue(int r, int c) {
        if (r < 0 || r >= Rows || c < 0 || c >= Cols)
            throw new ArgumentException("Invalid coordinates.");

        return table[0, 0, r * Cols + c];
    }
}
