/*
 * Checks the histogram and statistics helpers on small inputs whose answers can be worked by hand.
 * getHistogramGrid bins x and y samples into a V_PARTITIONS by H_PARTITIONS grid. UpdateXHistogram
 * and UpdateYHistogram sum cells of a fixed grid between markers. Weighted_Std divides by a total
 * passed in separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriroZo;
using Xunit;

namespace Tests
{
    public class GraphManagerTests
    {
        [Fact]
        public void HistogramGridCountsSamplesOverTheirExtent()
        {
            double[,] grid = null;
            // Samples span 0..10 in x and 0..5 in y, so (0,0) lands in the first cell, both (10,5)
            // samples in the last, and (5.01,2.51) just past the midpoint.
            GenerateHistogram.getHistogramGrid(ref grid, new List<double> { 0, 10, 10, 5.01 }, new List<double> { 0, 5, 5, 2.51 });

            Assert.Equal(SciChartGraph.V_PARTITIONS, grid.GetLength(0));
            Assert.Equal(SciChartGraph.H_PARTITIONS, grid.GetLength(1));
            Assert.Equal(1, grid[0, 0]);
            // The largest sample still falls in the last row and column.
            Assert.Equal(2, grid[SciChartGraph.V_PARTITIONS - 1, SciChartGraph.H_PARTITIONS - 1]);
            Assert.Equal(1, grid[SciChartGraph.V_PARTITIONS / 2, SciChartGraph.H_PARTITIONS / 2]);
            // A sum of 4 means each sample is counted exactly once.
            Assert.Equal(4, grid.Cast<double>().Sum());
        }

        [Fact]
        public void HistogramGridOfNoSamplesIsEmpty()
        {
            // The 7 must be gone afterwards, so the grid passed in is not kept when there are no
            // samples.
            double[,] grid = new double[1, 1] { { 7 } };
            GenerateHistogram.getHistogramGrid(ref grid, new List<double>(), new List<double>());

            Assert.Equal(0, grid.Cast<double>().Sum());
        }

        // Rows are y = 0, 1 and columns x = 0, 1, 2, 3 over 0..2 by 0..4.
        private static readonly double[,] Grid = { { 1, 2, 3, 4 }, { 10, 20, 30, 40 } };

        [Fact]
        public void XHistogramSumsTheCellsInsideTheMarkers()
        {
            // Markers given in either order.
            var histogram = GenerateHistogram.UpdateXHistogram(0, 4, 0, 2, 2, 1, 1, 5, Grid, 0);

            // Keys are column positions; 20 and 30 are the cells of row 1 in columns 1 and 2.
            Assert.Equal(new[] { 1.0, 2.0 }, histogram.Keys);
            Assert.Equal(new[] { 20.0, 30.0 }, histogram.Values);
        }

        [Fact]
        public void YHistogramSumsEachRowInsideTheMarkers()
        {
            var histogram = GenerateHistogram.UpdateYHistogram(0, 4, 0, 2, 0, 1, 0, 1, Grid, 0);

            Assert.Equal(new[] { 0.0, 1.0 }, histogram.Keys);
            // Row 0 gives 1 + 2 = 3 and row 1 gives 10 + 20 = 30, from columns 0 and 1.
            Assert.Equal(new[] { 3.0, 30.0 }, histogram.Values);
        }

        [Fact]
        public void WeightedStandardDeviationDividesByTheTotal()
        {
            // Mean 2 and squared deviations 1 and 1, over a total of 2, give variance 1.
            Assert.Equal(1, MathFunctions.Weighted_Std(new List<double> { 1, 3 }, new List<double> { 1, 1 }, 2), 12);
            // Weight outside the values (total 4 for weights 1 and 1) pulls the mean of 2 and 4 down to 1.5.
            Assert.Equal(Math.Sqrt(1.625), MathFunctions.Weighted_Std(new List<double> { 2, 4 }, new List<double> { 1, 1 }, 4), 12);
        }

        [Fact]
        public void WeightedStandardDeviationRejectsMissingWeightsAndNoTotal()
        {
            Assert.Throws<ArgumentException>(() => MathFunctions.Weighted_Std(new List<double> { 1, 3 }, new List<double> { 1 }, 2));
            // An empty input with a total of 0 gives NaN rather than an exception.
            Assert.True(double.IsNaN(MathFunctions.Weighted_Std(new List<double>(), new List<double>(), 0)));
        }
    }
}
