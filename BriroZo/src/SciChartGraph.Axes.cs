/*
 * Manages the chart's axes. AddYAxis builds numeric or base-10 logarithmic Y axes and returns each
 * axis's position in YAxes, and SetVisibleRange, GetVisibleCurves and GetCurves take that position
 * as their axis index. Refresh is a manual autoscale that does nothing while IsZooming: it first
 * fits the X axis to the visible series, or to a trailing window, and then fits each Y axis to the
 * visible points at or right of the new X minimum, with AutoscaleRunning set while it works. Other
 * members find series by name, collect X extents, switch auto-ranging on or off and suspend
 * redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Visuals.Axes;
using BriroZo;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Events;
using SciChart.Core.Framework;
using SciChart.Charting.Visuals.PaletteProviders;
using SciChart.Core.Extensions;

namespace BriroZo
{
    public partial class SciChartGraph
    {
        /// <summary>
        /// The returned index is the axis count before the add, so the first axis gets 0. The
        /// string Id comes from the idYAxis counter, which only ever increases. Any info.type other
        /// than the two handled cases adds no axis, but an index is still returned.
        /// </summary>
        public int AddYAxis(AxisInfo info, bool autoRange = true)
        {
            var brush = new SolidColorBrush(info.color);
            var index = sciChart.YAxes.Count;

            switch (info.type)
            {
                case AxisNumericType.Numeric:
                    var newNumericAxis = new NumericAxis
                    {
                        AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                        TickTextBrush = brush,
                        Id = (idYAxis++).ToString(),
                        AxisTitle = info.name,
                        TextFormatting = info.format,
                        AutoRange = autoRange ? AutoRange.Always : AutoRange.Never
                    };
                    sciChart.YAxes.Add(newNumericAxis);
                    break;

                case AxisNumericType.Logarithmic:
                    var logAxis = new SciChart.Charting.Visuals.Axes.LogarithmicAxis.LogarithmicNumericAxis
                    {
                        AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                        TickTextBrush = brush,
                        Id = (idYAxis++).ToString(),
                        AxisTitle = info.name,
                        TextFormatting = info.format,
                        LogarithmicBase = 10.0,
                        AutoRange = autoRange ? AutoRange.Always : AutoRange.Never,
                        ScientificNotation = SciChart.Charting.ScientificNotation.E
                    };
                    sciChart.YAxes.Add(logAxis);
                    break;
            }

            // On SER charts the new axis gets a handler that pins its lower bound to 0.
            if (Title == "SER")
            {
                sciChart.YAxes.Last().VisibleRangeChanged += SciChartGraph_VisibleRangeChanged1;
            }

            // JTOL charts hide the axis at position 1. Every other chart hides the axis at
            // position 0 once a second axis exists, so only the later axes show tick labels.
            if (this.Title == "JTOL")
            {
                sciChart.YAxes[1].Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                if (sciChart.YAxes.Count > 1)
                    sciChart.YAxes[0].Visibility = System.Windows.Visibility.Collapsed;
            }

            if (this.ShouldGrow)
            {
                // Pads the visible range by 5% of its span above and below.
                sciChart.YAxes.Last().GrowBy = new SciChart.Data.Model.DoubleRange(0.05, 0.05);
            }

            // Return the index of the axis (this is used to refer to it later)
            return index;
        }

        /// <summary>
        /// Keeps the new maximum and forces the minimum to 0.
        /// </summary>
        private void SciChartGraph_VisibleRangeChanged1(object sender, VisibleRangeChangedEventArgs e)
        {
            (sender as AxisBase).VisibleRange =
                new SciChart.Data.Model.DoubleRange(0, e.NewVisibleRange.AsDoubleRange().Max);
        }

        public void SetAutoRange(bool autoRange)
        {
            foreach (var yaxis in sciChart.YAxes)
            {
                // Always makes the axis follow its data, and Never freezes the current range.
                yaxis.AutoRange = autoRange ? AutoRange.Always : AutoRange.Never;
            }
        }

        public void SetYAxesGrowBy()
        {
            foreach (var yaxis in sciChart.YAxes)
            {
                yaxis.GrowBy = new SciChart.Data.Model.DoubleRange(0.05, 0.05);
            }
        }

        public void SetVisibleRange(int axisId, double minY, double maxY)
        {
            // An index outside YAxes is ignored without error.
            if (axisId < 0 || sciChart.YAxes.Count <= axisId)
            {
                return;
            }

            sciChart.YAxes[axisId].VisibleRange = new SciChart.Data.Model.DoubleRange(minY, maxY);
        }

        public SciChart.Data.Model.DoubleRange GrowByProp { get; set; }

        public void SetXAxisTitle(string title, string format)
        {
            // Does nothing when the chart has no X axis.
            try
            {
                sciChart.XAxes[0].AxisTitle = title;
                sciChart.XAxes[0].TextFormatting = format;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public void Refresh(AutoScaleInfo info)
        {
            try
            {
                if (IsZooming)
                {
                    return;
                }

                // The X range is set before the Y axes because RefreshYAxes reads the X minimum to
                // decide which points count.
                AutoscaleRunning = true;
                RefreshX(info.windowWidth);

                for (int i = 0; i < sciChart.YAxes.Count; i++)
                {
                    RefreshYAxes(i, info);
                }

                AutoscaleRunning = false;
            }
            catch (NullReferenceException) { }
        }

        private void RefreshYAxes(int _YAxisIndex, AutoScaleInfo info)
        {
            try
            {
                // Only visible series bound to this axis count, and only their points whose X is
                // at or above the current X minimum.
                IEnumerable<IRenderableSeries> yAxisSeries = GetVisibleCurves(_YAxisIndex);

                bool _isLogAxis = sciChart.YAxes[_YAxisIndex].IsLogarithmicAxis;

                double i_Y_min;
                double i_Y_max;
                double delta_Y;
                double minX = (double)sciChart.XAxes[0].VisibleRange.Min;

                // Log10(0) is not allowed and tinny negative values would generate a ridiculously small lower boundary
                if (_isLogAxis)
                {
                    // These start inverted so that the first qualifying point sets both bounds.
                    // The extremes are then searched in the log branch or the linear branch below.
                    i_Y_min = Double.MaxValue;
                    i_Y_max = Double.MinValue;

                    foreach (var xy_renderableSeries in yAxisSeries)
                    {
                        var xyData = xy_renderableSeries.DataSeries as XyDataSeries<double, double>;
                        if (xy_renderableSeries.IsVisible)
                        {
                            for (int _index = xyData.Count - 1; _index >= 0; _index--)
                            {
                                if (xyData.XValues[_index] >= minX)
                                {
                                    double d = xyData.YValues[_index];

                                    // Only positive values can become the minimum, because Log10
                                    // needs them; the maximum takes every value.
                                    if (d < i_Y_min && d > 0)
                                        i_Y_min = d;

                                    if (d > i_Y_max)
                                        i_Y_max = d;
                                }
                            }
                        }
                    }

                    // Less than 1 decade - adjust limits
                    if (i_Y_max / i_Y_min < 10)
                    {
                        i_Y_min = i_Y_min / Math.Pow(10, 0.5);
                        i_Y_max = i_Y_max * Math.Pow(10, 0.5);
                    }

                    // The padding that follows is applied in log space, so it is even on the
                    // logarithmic scale.
                    i_Y_min = Math.Log10(i_Y_min);
                    i_Y_max = Math.Log10(i_Y_max);
                }
                else
                {
                    i_Y_min = Double.MaxValue;
                    i_Y_max = Double.MinValue;

                    foreach (var xy_renderableSeries in yAxisSeries)
                    {
                        var xyData = xy_renderableSeries.DataSeries as XyDataSeries<double, double>;
                        if (xy_renderableSeries.IsVisible)
                        {
                            for (int _index = xyData.Count - 1; _index >= 0; _index--)
                            {
                                if (xyData.XValues[_index] >= minX)
                                {
                                    double d = xyData.YValues[_index];

                                    if (d < i_Y_min)
                                        i_Y_min = d;

                                    if (d > i_Y_max)
                                        i_Y_max = d;
                                }
                            }
                        }
                    }
                }

                // This adds 5% of the span at each end. Linear example: 10..20 has a delta of 10
                // and becomes 9.5..20.5. Log example continued: log bounds -0.199..1.199 become
                // -0.269..1.269, which is about 0.538..18.6 after conversion back.
                delta_Y = i_Y_max - i_Y_min;

                if (i_Y_min != i_Y_max)
                {
                    i_Y_min -= delta_Y * 0.05;
                    i_Y_max += delta_Y * 0.05;
                }

                // Infinity or NaN means no point qualified (Log10 of MaxValue stays finite only for
                // linear sums) or the span overflowed; the axis keeps its range.
                if (Double.IsInfinity(i_Y_min) || Double.IsInfinity(i_Y_max) ||
                    Double.IsNaN(i_Y_min) || Double.IsNaN(i_Y_max))
                    return;

                // A flat data set still gets a usable range; for example, all values at 5 on a
                // linear axis give 4..6.
                if (i_Y_min == i_Y_max)
                {
                    i_Y_min -= 1;
                    i_Y_max += 1;
                }

                // Switching back out of log scale
                if (_isLogAxis)
                {
                    i_Y_min = Math.Pow(10, i_Y_min);
                    i_Y_max = Math.Pow(10, i_Y_max);
                }

                /* Required so that 0 is the minimum on a linear scale. In this case the bottom margin does not apply to the min */
                if (info.isPositive && !_isLogAxis)
                {
                    // The minimum becomes exactly 0. The maximum is kept strictly positive, so the
                    // range never collapses to 0..0.
                    i_Y_min = 0;
                    i_Y_max = Math.Max(i_Y_max, 1e-12);
                }

                sciChart.YAxes[_YAxisIndex].VisibleRange =
                    new SciChart.Data.Model.DoubleRange(i_Y_min, i_Y_max);
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        private void RefreshX(double windowWidth)
        {
            try
            {
                // Takes the union of the X extents of all visible series.
                IEnumerable<IRenderableSeries> _XYCurves_Enumerator = GetVisibleCurves();

                double minX = Double.MaxValue;
                double maxX = Double.MinValue;

                foreach (var xyCurve in _XYCurves_Enumerator)
                {
                    if (xyCurve.IsVisible)
                    {
                        double _minX = (double)xyCurve.DataSeries.XMin;
                        if (_minX < minX)
                        {
                            minX = _minX;
                        }

                        double _maxX = (double)xyCurve.DataSeries.XMax;
                        if (_maxX > maxX)
                        {
                            maxX = _maxX;
                        }
                    }
                }

                // A finite windowWidth shows only the last windowWidth units, ending at the data
                // maximum or at windowWidth, whichever is larger. For example, data 0..37 with a
                // width of 10 gives 27..37.
                if (!Double.IsNaN(windowWidth))
                {
                    if (windowWidth == 0)
                    {
                        // A zero width collapses the range to the single point 0.
                        minX = maxX = 0;
                    }

                    maxX = Math.Max(maxX, windowWidth);
                    minX = maxX - windowWidth;
                }

                // A zero span is widened to 0.1 so the axis always has a usable range.
                if (minX == maxX)
                {
                    maxX = minX + 0.1;
                }

                // Adds 2% of the span at each end; for example, 27..37 becomes 26.8..37.2.
                double span = maxX - minX;
                minX = minX - span * 0.02;
                maxX = maxX + span * 0.02;

                sciChart.XAxes[0].VisibleRange = new SciChart.Data.Model.DoubleRange(minX, maxX);
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public void SetXAxisScale(double min, double max, double majorStep)
        {
            try
            {
                // Writes the bounds into the existing VisibleRange object instead of assigning a
                // new range.
                sciChart.XAxes[0].VisibleRange.SetMinMax(min, max);
                // Turns off label culling so every tick label is drawn.
                sciChart.XAxes[0].IsLabelCullingEnabled = false;

                // A step of -1 or NaN hands tick spacing back to SciChart.
                if (majorStep == -1 || Double.IsNaN(majorStep))
                {
                    sciChart.XAxes[0].AutoTicks = true;
                }
                else
                {
                    sciChart.XAxes[0].AutoTicks = false;

                    sciChart.XAxes[0].MajorDelta = majorStep;
                    // Minor delta equals major delta, so no minor ticks fall between major ones.
                    sciChart.XAxes[0].MinorDelta = majorStep;
                }
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public IRenderableSeries GetCurve(string name)
        {
            // Returns the first series whose name matches exactly, or null when none does.
            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs.DataSeries != null && rs.DataSeries.SeriesName != null && rs.DataSeries.SeriesName.Equals(name))
                {
                    return rs;
                }
            }

            return null;
        }

        /// <summary>
        /// Narrows minX and maxX to the X range that all named series share, meaning the largest
        /// minimum and the smallest maximum. Each array then adds only its values above 0. An
        /// array's maximum always narrows the upper bound, but its minimum counts only when the
        /// chart has no series. If nothing contributes, the results are Double.MinValue and
        /// Double.MaxValue.
        /// </summary>
        public void GetMaxMinArray(ref double minX, ref double maxX, List<double>[] xs)
        {
            double _minX = Double.MinValue;
            double _maxX = Double.MaxValue;

            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs.DataSeries != null && rs.DataSeries.SeriesName != null)
                {
                    _minX = Math.Max(_minX, (double)rs.DataSeries.GetXRange(true).Min);
                    _maxX = Math.Min(_maxX, (double)rs.DataSeries.GetXRange(true).Max);
                }
            }

            foreach (var x_array in xs)
            {
                var tmp_x_array = x_array.Where(xx => xx > 0).ToArray();

                if (tmp_x_array.Count() != 0)
                {
                    if (sciChart.RenderableSeries.Count == 0)
                    {
                        _minX = Math.Max(_minX, tmp_x_array.Min());
                    }
                    _maxX = Math.Min(_maxX, tmp_x_array.Max());
                }
            }

            minX = _minX;
            maxX = _maxX;
        }

        /// <summary>
        /// Widens minX and maxX to the union of the non-negative values in all arrays and ignores
        /// the chart's series. With no such values, minX is Double.MaxValue and maxX is
        /// Double.MinValue.
        /// </summary>
        public void GetMinMaxWithoutSeries(ref double minX, ref double maxX, List<double>[] xs)
        {
            double _minX = Double.MaxValue;
            double _maxX = Double.MinValue;

            foreach (var x_array in xs)
            {
                var tmp_x_array = x_array.Where(xx => xx >= 0).ToArray();

                if (tmp_x_array.Count() != 0)
                {
                    _minX = Math.Min(_minX, tmp_x_array.Min());
                    _maxX = Math.Max(_maxX, tmp_x_array.Max());
                }
            }

            minX = _minX;
            maxX = _maxX;

        }
        /// <summary>
        /// Works like GetMaxMinArray without arrays: it gives the X range shared by every named
        /// series.
        /// </summary>
        public void GetMaxMinCurve(ref double minX, ref double maxX)
        {
            double _minX = Double.MinValue;
            double _maxX = Double.MaxValue;

            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs.DataSeries != null && rs.DataSeries.SeriesName != null)
                {
                    _minX = Math.Max(_minX, (double)rs.DataSeries.GetXRange(true).Min);
                    _maxX = Math.Min(_maxX, (double)rs.DataSeries.GetXRange(true).Max);
                }
            }

            minX = _minX;
            maxX = _maxX;
        }

        /// <summary>
        /// Gives the union of the X ranges of all named series, with inverted extremes when none
        /// exists.
        /// </summary>
        public void GetMinMaxCurve(ref double minX, ref double maxX)
        {
            double _minX = Double.MaxValue;
            double _maxX = Double.MinValue;

            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs.DataSeries != null && rs.DataSeries.SeriesName != null)
                {
                    _minX = Math.Min(_minX, (double)rs.DataSeries.GetXRange(true).Min);
                    _maxX = Math.Max(_maxX, (double)rs.DataSeries.GetXRange(true).Max);
                }
            }

            minX = _minX;
            maxX = _maxX;
        }

        /// <summary>
        /// Yields lazily, so the series are read when the result is enumerated and not when the
        /// method is called.
        /// </summary>
        public IEnumerable<IRenderableSeries> GetAllCurves(string name)
        {
            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs.DataSeries != null && rs.DataSeries.SeriesName != null && rs.DataSeries.SeriesName.Equals(name))
                {
                    yield return rs;
                }
            }
        }

        public IEnumerable<IRenderableSeries> GetAllCurvesStartingWith(string name)
        {
            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs.DataSeries != null && rs.DataSeries.SeriesName != null && rs.DataSeries.SeriesName.StartsWith(name))
                {
                    yield return rs;
                }
            }
        }

        public IEnumerable<IRenderableSeries> GetAllCurvesEndingWith(string name)
        {
            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs.DataSeries != null && rs.DataSeries.SeriesName != null && rs.DataSeries.SeriesName.EndsWith(name))
                {
                    yield return rs;
                }
            }
        }

        public IEnumerable<VerticalLineAnnotation> GetSelectedAnnotations()
        {
            foreach (var annotation in sm.VerticalLines)
            {
                if (annotation.IsSelected)
                {
                    yield return annotation;
                }
            }
        }

        /// <summary>
        /// Skips null entries as well as hidden ones.
        /// </summary>
        public IEnumerable<IRenderableSeries> GetVisibleCurves()
        {
            foreach (var item in sciChart.RenderableSeries)
            {
                if (item != null && item.IsVisible)
                {
                    yield return item;
                }
            }
        }

        public IEnumerable<IRenderableSeries> GetVisibleCurves(int yAxisIndex)
        {
            foreach (var rs in sciChart.RenderableSeries)
            {
                // getCurveYAxisId maps the axis position to the Y axis Id that a series carries.
                if (rs != null && rs.IsVisible && rs.YAxisId.Equals(getCurveYAxisId(yAxisIndex)))
                {
                    yield return rs;
                }
            }
        }

        private void NumericAxis_VisibleRangeChanged(object sender, VisibleRangeChangedEventArgs e)
        {

        }

        /// <summary>
        /// Any mouse release on the chart stops auto-ranging on all Y axes, so the range shown at
        /// that moment stays until SetAutoRange or ResetAutoScale turns auto-ranging back on.
        /// </summary>
        private void sciChart_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            foreach (var axis in sciChart.YAxes)
            {
                axis.AutoRange = AutoRange.Never;
            }
        }

        public void ResetAutoScale(bool autoRange = true)
        {
            foreach (var axis in sciChart.YAxes)
            {
                axis.AutoRange = autoRange ? AutoRange.Always : AutoRange.Never;
            }
        }

        /// <summary>
        /// Unlike GetVisibleCurves, this includes hidden series and returns a filled list straight
        /// away.
        /// </summary>
        public List<IRenderableSeries> GetCurves(int yAxisIndex)
        {
            List<IRenderableSeries> lrs = new List<IRenderableSeries>();

            var yAxisId = getCurveYAxisId(yAxisIndex);

            foreach (var rs in sciChart.RenderableSeries)
            {
                if (rs != null && rs.YAxisId.Equals(yAxisId))
                {
                    lrs.Add(rs);
                }
            }

            return lrs;
        }

        /// <summary>
        /// Call with true and then with false. The token from SuspendUpdates is kept in s, and
        /// disposing it resumes drawing.
        /// </summary>
        public void SuspendGraphUpdate(bool suspend)
        {
            if (suspend)
            {
                this.s = sciChart.SuspendUpdates();
            }
            else
            {
                if (this.s != null)
                    this.s.Dispose();
            }
        }

        public void UpdateGraphFrameRate(double maxRate)
        {
            try
            {
                sciChart.MaxFrameRate = maxRate;
            }
            catch (NullReferenceException) { }
        }

        /// <summary>
        /// Collapses only the first axis whose title matches; later axes with the same title stay
        /// visible.
        /// </summary>
        public void HideYAxis(string name)
        {
            for (int i = 0; i < sciChart.YAxes.Count; i++)
            {
                if (sciChart.YAxes[i].AxisTitle == name)
                {
                    sciChart.YAxes[i].Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
            }
        }

        public enum GraphTheme
        {
            BlackSteel = 0,
            BrightSpark = 1,
            Chrome = 2,
            Electric = 3,
            ExpressionDark = 4,
            ExpressionLight = 5,
            Oscilloscope = 6,
            SciChartv4Dark = 7,
        }
    }
}
