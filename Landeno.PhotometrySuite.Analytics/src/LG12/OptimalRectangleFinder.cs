namespace Landeno.PhotometrySuite.Analytics.LG12;

/// <summary>
/// Rectangle in grid cells. All fields are zero when no candidate passed.
/// </summary>
public readonly struct OptimalRectangle(int area, int startRow, int startCol, int height, int width) {
    public int Area { get; } = area;
    public int StartRow { get; } = startRow;
    public int StartCol { get; } = startCol;
    public int Height { get; } = height;
    public int Width { get; } = width;
}

public static class OptimalRectangleFinder {
    /// <summary>
    /// data only supplies the row count (data.Length / resolution); cell values are read through
    /// minTable, whose base level holds the raw grid. A fixedHeight of 0 means any height.
    /// </summary>
    internal static OptimalRectangle FindOptimalRectangleByMaskInternal(double[] data, int resolution, double threshold, double allowedRatio, SparseTable2D minTable, SparseTable2D maxTable, int fixedHeight = 0) {
        var rows = data.Length / resolution;
        var mask = new bool[rows, resolution];

        // First: Create mask table
        for (var r = 0; r < rows; r++) {
            for (var c = 0; c < resolution; c++) {
                mask[r, c] = minTable.GetValue(r, c) >= threshold;
            }
        }

        // Second: Find largest histogram rectangle
        var heights = new int[resolution];
        var areaMax = 0;
        var startRowBest = 0;
        var startColBest = 0;
        var bestHeight = 0;
        var bestWidth = 0;

        for (var r = 0; r < rows; r++) {
            for (var c = 0; c < resolution; c++) {
                // heights[c] counts the consecutive cells meeting the threshold in column c up to
                // row r, which turns each row into a histogram.
                heights[c] = mask[r, c] ? heights[c] + 1 : 0;
            }

            // Rows before fixedHeight - 1 cannot close a rectangle of that height. Each maximal
            // run of columns whose histogram reaches fixedHeight is one candidate spanning rows r
            // - fixedHeight + 1 to r; taller columns are cut to that height.
            if (fixedHeight > 0) {
                // Special case: search only for rectangles with a fixed height
                // Early early continue if only rows up to this point were traversed
                if (r < fixedHeight - 1)
                    continue;

                // Scan all consecutive columns for fixedHeight
                var c = 0;
                while (c < resolution) {
                    // Search for start of a valid sequence
                    if (heights[c] < fixedHeight) {
                        c++;
                        continue;
                    }

                    var startCol = c;

                    // Count length of valid sequence
                    while (c < resolution && heights[c] >= fixedHeight)
                        c++;

                    var width = c - startCol;
                    // An equal area keeps the earlier candidate, so ties go to the topmost, then
                    // leftmost rectangle.
                    var area = fixedHeight * width;
                    // Area is not bigger than already one we found -> don't even check values and ratio
                    if (area <= areaMax)
                        continue;

                    var root = r - fixedHeight + 1;
                    var colEnd = startCol + width - 1;

                    // Check values in candidate
                    var candidateMinValue = minTable.Query(root, startCol, r, colEnd);
                    // Rejecting 0 keeps the ratio below from dividing by zero, which the mask
                    // alone would allow when threshold is 0 or less.
                    if (candidateMinValue == 0 || candidateMinValue < threshold)
                        continue;

                    // Check diversity threshold in corners 
                    var ratio = maxTable.Query(root, startCol, r, colEnd) / candidateMinValue;
                    // A candidate that fails the ratio is dropped, not shrunk.
                    if (ratio > allowedRatio)
                        continue;

                    areaMax = area;
                    startRowBest = root;
                    startColBest = startCol;
                    bestHeight = fixedHeight;
                    bestWidth = width;
                }
            }
            else {
                // Otherwise standard algorithm
                var stack = new Stack<int>();
                // Monotonic stack of column indices. Popping a bar taller than the current one
                // yields the widest rectangle of that bar's height ending at column i - 1.
                for (var i = 0; i <= resolution; i++) {
                    // We use another artificial last entry to automatically empty the stack at the end
                    var currentHeight = i == resolution ? 0 : heights[i];

                    while (stack.Count > 0 && heights[stack.Peek()] > currentHeight) {
                        var height = heights[stack.Pop()];
                        // The left edge is one past the next lower bar still on the stack, or
                        // column 0.
                        var leftStart = stack.Count == 0 ? 0 : stack.Peek() + 1;
                        var width = i - leftStart;

                        var area = height * width;
                        // Area is not bigger than already one we found -> don't even check values and ratio
                        if (area <= areaMax)
                            continue;

                        var root = r - height + 1;
                        var colEnd = leftStart + width - 1;

                        // Check values in candidate
                        var candidateMinValue = minTable.Query(root, leftStart, r, colEnd);
                        // As above, the 0 check guards the division in the ratio.
                        if (candidateMinValue == 0 || candidateMinValue < threshold)
                            continue;

                        // Check diversity threshold in corners 
                        var ratio = maxTable.Query(root, leftStart, r, colEnd) / candidateMinValue;
                        if (ratio > allowedRatio)
                            continue;

                        areaMax = area;
                        startRowBest = root;
                        startColBest = leftStart;
                        bestHeight = height;
                        bestWidth = width;
                    }

                    stack.Push(i);
                }
            }
        }

        return new OptimalRectangle(areaMax, startRowBest, startColBest, bestHeight, bestWidth);
    }


    /// <summary>
    /// Finds the largest rectangle that meets specific lighting criteria (illuminance threshold and uniformity ratio)
    /// within a 2D grid of lighting data represented as a flattened 1D array.
    /// </summary>
    /// <param name="data">The flattened 1D array containing the illuminance data grid in row-major order.</param>
    /// <param name="resolution">The number of columns in the original 2D grid.</param>
    /// <param name="threshold">The minimum required illuminance value for a cell to be considered valid.</param>
    /// <param name="allowedRatio">The maximum allowed ratio between the maximum and minimum illuminance values within the rectangle.</param>
    /// <param name="minTable">Pre-calculated 2D Sparse Table constructed from the flattened grid, containing the minimum values for any sub-grid.</param>
    /// <param name="maxTable">Pre-calculated 2D Sparse Table constructed from the flattened grid, containing the maximum values for any sub-grid.</param>
    /// <returns>
    /// A <see cref="OptimalRectangle"/> object containing the coordinates (start row, start column),
    /// height, width, and area of the best rectangle found.
    /// </returns>
    /// <remarks>
    /// This method works directly with the flattened grid structure by implicitly converting 1D indices to 2D coordinates:
    /// - Row index = index / resolution
    /// - Column index = index % resolution
    /// </remarks>
    public static OptimalRectangle FindOptimalRectangleByMask(double[] data, int resolution, double threshold, double allowedRatio, SparseTable2D minTable, SparseTable2D maxTable) {
        return FindOptimalRectangleByMaskInternal(data, resolution, threshold, allowedRatio, minTable, maxTable);
    }

    // Entry for convenience
    /// <inheritdoc cref="FindOptimalRectangleByMask"/>
    public static OptimalRectangle FindOptimalRectangle(double[] data, int resolution, double threshold, double allowedRatio, SparseTable2D minTable, SparseTable2D maxTable) {
        return FindOptimalRectangleByMask(data, resolution, threshold, allowedRatio, minTable, maxTable);
    }

    /// <inheritdoc cref="FindOptimalRectangleByMask"/>
    /// <param name="height">The given fixed height.</param>
    public static OptimalRectangle FindOptimalRectangleWithGivenHeight(double[] data, int resolution, double threshold, double allowedRatio, SparseTable2D minTable, SparseTable2D maxTable, int height) {
        return FindOptimalRectangleByMaskInternal(data, resolution, threshold, allowedRatio, minTable, maxTable, height);
    }
}
