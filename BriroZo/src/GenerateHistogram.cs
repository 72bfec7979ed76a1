using System;
using System.Collections.Generic;
using System.Linq;

namespace BriroZo
{
    /// <summary>
    /// Counts samples on a grid and sums the grid into X and Y histograms. A grid has one row per
    /// Y step and one column per X step: row r of R covers minY + r * (maxY - minY) / R upwards, and
    /// column c of C covers minX + c * (maxX - minX) / C to the right.
    /// </summary>
    public static class GenerateHistogram
    {
        /// <summary>
        /// Sums, for every grid column whose X lies between the two vertical markers, the cells whose
        /// Y lies between the two horizontal markers. Keys are the columns' X in ascending order. All
        /// X values are in the units of the X axis named by xAxisId, which the bounds and markers
        /// were read from.
        /// </summary>
        public static Dictionary<double, double> UpdateXHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2,
                                                                  double markerY1, double markerY2, double[,] grid, int xAxisId)
        {
            int rows = grid.GetLength(0);
            int cols = grid.GetLength(1);
            var histogram = new Dictionary<double, double>();
            for (int c = 0; c < cols; c++)
            {
                double x = minX + c * (maxX - minX) / cols;
                if (!Between(x, markerX1, markerX2))
                    continue;
                double sum = 0;
                for (int r = 0; r < rows; r++)
                {
                    if (Between(minY + r * (maxY - minY) / rows, markerY1, markerY2))
                        sum += grid[r, c];
                }
                histogram[x] = sum;
            }
            return histogram;
        }

        /// <summary>
        /// Sums, for every grid row whose Y lies between the two horizontal markers, the cells whose
        /// X lies between the two vertical markers. Keys are the rows' Y in ascending order.
        /// </summary>
        public static Dictionary<double, double> UpdateYHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2,
                                                                  double markerY1, double markerY2, double[,] grid, int xAxisId)
        {
            int rows = grid.GetLength(0);
            int cols = grid.GetLength(1);
            var histogram = new Dictionary<double, double>();
            for (int r = 0; r < rows; r++)
            {
                double y = minY + r * (maxY - minY) / rows;
                if (!Between(y, markerY1, markerY2))
                    continue;
                double sum = 0;
                for (int c = 0; c < cols; c++)
                {
                    if (Between(minX + c * (maxX - minX) / cols, markerX1, markerX2))
                        sum += grid[r, c];
                }
                histogram[y] = sum;
            }
            return histogram;
        }

        /// <summary>
        /// Replaces grid with a V_PARTITIONS by H_PARTITIONS grid of sample counts over the extent of
        /// the samples (x[i], y[i]). The largest sample is kept inside the last row and column, as in
        /// the density drawing. No samples give a grid of zeros.
        /// </summary>
        public static void getHistogramGrid(ref double[,] grid, List<double> x, List<double> y)
        {
            grid = new double[SciChartGraph.V_PARTITIONS, SciChartGraph.H_PARTITIONS];
            int count = Math.Min(x.Count, y.Count);
            if (count == 0)
                return;

            double minX = x.Take(count).Min();
            double minY = y.Take(count).Min();
            double horizontalRange = x.Take(count).Max() - minX + 0.0000000001;
            double verticalRange = y.Take(count).Max() - minY + 0.0000000001;
            for (int i = 0; i < count; i++)
            {
                int col = Math.Min((int)((x[i] - minX) * SciChartGraph.H_PARTITIONS / horizontalRange), SciChartGraph.H_PARTITIONS - 1);
                int row = Math.Min((int)((y[i] - minY) * SciChartGraph.V_PARTITIONS / verticalRange), SciChartGraph.V_PARTITIONS - 1);
                grid[row, col] += 1;
            }
        }

        private static bool Between(double value, double bound1, double bound2)
        {
            return Math.Min(bound1, bound2) <= value && value <= Math.Max(bound1, bound2);
        }
    }
}
