using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Landeno.PhotometrySuite.Analytics.LG12
{
    /// <summary>
    /// Provides algorithms for finding the largest rectangle in a 2D grid of illuminance values
    /// that meets the specified quality constraints.
    /// </summary>
    public static class OptimalRectangleFinder
    {
        /// <summary>
        /// data is row-major with resolution columns per row, and integer division drops a trailing
        /// partial row. fixedHeight 0 finds the largest rectangle of any height. A positive value
        /// accepts only rectangles exactly that many rows high.
        /// </summary>
        internal static OptimalRectangle FindOptimalRectangleByMaskInternal(double[] data, int resolution, double threshold, double allowedRatio,
            SparseTable2D minTable, SparseTable2D maxTable, int fixedHeight = 0)
        {
            var rows = data.Length / resolution;
            var mask = new bool[rows, resolution];

            // Step 1: Build boolean mask
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < resolution; c++)
                {
                    // A cell enters the mask when its own value meets threshold. The ratio limit
                    // is tested later, once per candidate rectangle.
                    mask[r, c] = minTable.GetValue(r, c) >= threshold;
                }
            }

            var heights = new int[resolution];
            int maxArea = 0;
            int outStartRow = 0, outStartCol = 0, outHeight = 0, outWidth = 0;

            // Step 2: Sweep rows with Histogram (Monotonic Stack)
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < resolution; c++)
                {
                    // heights[c] counts the consecutive masked cells in column c ending at row r,
                    // giving a histogram whose bars are candidate rectangle heights.
                    heights[c] = mask[r, c] ? heights[c] + 1 : 0;
                }

                if (fixedHeight > 0)
                {
                    //Height is fixed (used when we have kerb present, because then the height parameter makes no sense)
                    if (r >= fixedHeight - 1)
                    {
                        int c = 0;
                        while (c < resolution)
                        {
                            if (heights[c] >= fixedHeight)
                            {
                                int startC = c;
                                while (c < resolution && heights[c] >= fixedHeight) c++;

                                int matchedWidth = c - startC;
                                int area = fixedHeight * matchedWidth;

                                // Only candidates larger than the current best are queried, so the
                                // best area never shrinks and a tie keeps the earlier rectangle.
                                if (area > maxArea)
                                {
                                    int startRow = r - fixedHeight + 1;
                                    int endRow = r;
                                    int endCol = startC + matchedWidth - 1; //Inclusive

                                    // Step 3: Check against double table using query
                                    double rectMin = minTable.Query(startRow, startC, endRow, endCol);

                                    //Check if min is zero or below required threshold
                                    if (rectMin != 0 && rectMin >= threshold)
                                    {
                                        var rectMax = maxTable.Query(startRow, startC, endRow, endCol);

                                        // rectMin is non-zero here, so the ratio never divides by
                                        // zero. The ratio limit is inclusive.
                                        if ( (rectMax / rectMin) <= allowedRatio)
                                        {
                                            maxArea = area;
                                            outStartRow = startRow;
                                            outStartCol = startC;
                                            outHeight = fixedHeight;
                                            outWidth = matchedWidth;
                                        }                                                
                                    }
                                }
                            }
                            else
                            {
                                c++;
                            }
                        }
                    }
                }
                else
                {
                    // Largest rectangle in a histogram: the stack holds columns with
                    // non-decreasing heights, and popping a bar gives the widest span that bar can
                    // cover.
                    var stack = new Stack<int>();

                    // Step 2: Sweep rows with Histogram (Monotonic Stack)                    
                    for (int c = 0; c <= resolution; c++)
                    {
                        // The extra column c == resolution with height 0 flushes every bar still
                        // on the stack.
                        int currentH = (c == resolution) ? 0 : heights[c];

                        while (stack.Count > 0 && heights[stack.Peek()] > currentH)
                        {
                            int height = heights[stack.Pop()];
                            // The left bound is one past the next lower bar on the stack, or
                            // column 0 when the stack is empty. The width runs up to c, exclusive.
                            int left = stack.Count == 0 ? 0 : stack.Peek() + 1;
                            int width = c - left;
                            int area = height * width;

                            if (area > maxArea)
                            {
                                // A bar of height h ending at row r starts at row r - h + 1.
                                int startRow = r - height + 1;
                                int endRow = r;
                                int endCol = left + width - 1; //Inclusive

                                // Step 3: Check against double table using query
                                double rectMin = minTable.Query(startRow, left, endRow, endCol);

                                // Excluding a zero minimum keeps the ratio below from dividing by
                                // zero when threshold is 0 or less.
                                if (rectMin != 0 && rectMin >= threshold)
                                {
                                    //Max value check
                                    var rectMax = maxTable.Query(startRow, left, endRow, endCol);

                                    if ((rectMax / rectMin) <= allowedRatio) 
                                    {
                                        maxArea = area;
                                        outStartRow = startRow;
                                        outStartCol = left;
                                        outHeight = height;
                                        outWidth = width;
                                    }                                                                           
                                }
                            }
                        }
                        stack.Push(c);
                    }
                }
            }

            // With no qualifying rectangle this is all zeros, which later yields a distance of 0.
            return new OptimalRectangle(maxArea, outStartRow, outStartCol, outHeight, outWidth);
        }

        /// <summary>
        /// Finds the optimal rectangle based on a mask of illuminance data, threshold, and allowed ratio.
        /// </summary>
        /// <param name="data">The illuminance data array.</param>
        /// <param name="resolution">The resolution of the illuminance data.</param>
        /// <param name="threshold">The minimum illuminance threshold.</param>
        /// <param name="allowedRatio">The allowed maximum-to-minimum illuminance ratio.</param>
        /// <param name="minTable">The sparse table of minimum illuminance values.</param>
        /// <param name="maxTable">The sparse table of maximum illuminance values.</param>
        /// <returns>The optimal rectangle that satisfies the given constraints.</returns>
        public static OptimalRectangle FindOptimalRectangleByMask(double[] data, int resolution, double threshold, double allowedRatio,
            SparseTable2D minTable, SparseTable2D maxTable)
        {
            return FindOptimalRectangleByMaskInternal(data, resolution, threshold, allowedRatio, minTable, maxTable);
        }

        /// <summary>
        /// Wrapper for FindOptimalRectangleByMask method.
        /// </summary>
        public static OptimalRectangle FindOptimalRectangle(double[] data, int resolution, double threshold, double allowedRatio, SparseTable2D minTable, SparseTable2D maxTable)
        {
            return FindOptimalRectangleByMask(data, resolution, threshold, allowedRatio, minTable, maxTable);
        }

        /// <summary>
        /// Finds the optimal rectangle with the requirement to match the given height.
        /// </summary>
        /// <param name="data">The illuminance data array.</param>
        /// <param name="resolution">The resolution of the illuminance data.</param>
        /// <param name="threshold">The minimum illuminance threshold.</param>
        /// <param name="allowedRatio">The allowed maximum-to-minimum illuminance ratio.</param>
        /// <param name="minTable">The sparse table of minimum illuminance values.</param>
        /// <param name="maxTable">The sparse table of maximum illuminance values.</param>
        /// <param name="height">The fixed height that the chosen rectangle must have.</param>
        /// <returns>The optimal rectangle with the given height that satisfies the constraints.</returns>
        public static OptimalRectangle FindOptimalRectangleWithGivenHeight(double[] data, int resolution, double threshold, double allowedRatio,
            SparseTable2D minTable, SparseTable2D maxTable, int height)
        {
            return FindOptimalRectangleByMaskInternal(data, resolution, threshold, allowedRatio, minTable, maxTable, height);
        }
    }
}
