using SciChart.Charting;
using SciChart.Charting.Model.ChartData;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Core;
using SciChart.Core.Extensions;
using SciChart.Data.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriroZo
{
    public partial class SciChartGraph : UserControl, IGraph, INotifyPropertyChanged
    {
        #region Histogram UI configuration

        public void UpdateYHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, int xAxisId = 0)
        {
            try
            {
                Dictionary<double, double> mapHistogram = GenerateHistogram.UpdateYHistogram(minX, maxX, minY, maxY,
                    markerX1, markerX2, markerY1, markerY2, grid, xAxisId);
                Draw("YHistogram", mapHistogram.Keys.ToArray(), mapHistogram.Values.ToArray(), InitialGraphType.Histogram);
                // The histogram's horizontal axis spans the values between the two horizontal
                // markers. Its vertical axis runs from 0 to the largest count.
                sciChart.XAxes[0].VisibleRange.SetMinMax(markerY1, markerY2);
                sciChart.YAxis.VisibleRange.SetMinMax(0, mapHistogram.Values.Max());
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Get Markers location for histogram configuration
        /// </summary>
        /// <param name="markerX1">first volatile marker's X</param>
        /// <param name="markerX2">second volatile marker's X</param>
        /// <param name="markerY1">first volatile marker's Y</param>
        /// <param name="markerY2">second volatile marker's Y</param>
        /// <returns></returns>
        public bool GetMarkersLocation(ref double markerX1, ref double markerX2, ref double markerY1, ref double markerY2)
        {
            try
            {
                // X1 and Y1 are unboxed to double. If any marker is missing the method returns
                // false, and the outputs set before that stay written.
                markerX1 = (double)VerticalMarker1.X1;
                markerX2 = (double)VerticalMarker2.X1;
                markerY1 = (double)HorizontalMarker1.Y1;
                markerY2 = (double)HorizontalMarker2.Y1;
                return true;
            }
            catch (NullReferenceException) { return false; }
        }

        #endregion
        #region GraphOperations

        /// <summary>
        /// Get the number of curves in the chart
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfCurves()
        {
            return sciChart.RenderableSeries.Count;
        }

        /// <summary>
        /// Get number of series that start with a string
        /// </summary>
        /// <param name="curveName">The string to check</param>
        /// <returns>the number of curves</returns>
        public int NumberOfSeriesStartingWith(string curveName)
        {
            return GetAllCurvesStartingWith(curveName).Count();
        }

        /// <summary>
        /// Removes a curve at the specific index according to the curve's list index
        /// </summary>
        /// <param name="index">the index to be removed</param>
        public void RemoveCurveAt(int index)
        {
            try { sciChart.RenderableSeries.RemoveAt(index); }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Clear all Y axis
        /// </summary>
        public void ClearYAxis()
        {
            // The decrement and the increment cancel out, so index stays at 1. Each pass removes
            // the axis at position 1 until only the first axis is left.
            for (int index = 1; index < sciChart.YAxes.Count; index--, index++)
                sciChart.YAxes.RemoveAt(index);
        }

        #endregion
        #region Series Selection

        /// <summary>
        /// Defines the OnMouseMove event for the graph and the OnSeriesSelection used by the form
        /// </summary>
        public event System.Windows.Forms.MouseEventHandler GraphMouseMove;

        public void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (GraphMouseMove != null) GraphMouseMove(sender, e);
        }

        void SciChartUC_MouseMove(object sender, MouseEventArgs e)
        {
            // The position is taken relative to the ModifierSurface, so it is in the same pixel
            // space that GetMouseCoordinates converts. It is cut to int, and the reported button
            // is always Left with no clicks.
            var Wpfmouseposit = e.GetPosition((UIElement)(sciChart.ModifierSurface));
            System.Windows.Forms.MouseEventArgs Winformmouseposit = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, (int)Wpfmouseposit.X, (int)Wpfmouseposit.Y, 0);
            OnMouseMove(sender, Winformmouseposit);
        }

        /// <summary>
        /// Converts the eX and eY values from pixels to the graph values
        /// </summary>
        /// <param name="eX">The Mouse's X value</param>
        /// <param name="eY">the Mouse's Y value</param>
        /// <param name="xCoord">The output of the converted X value</param>
        /// <param name="yCoord">The output of the converted Y value</param>
        /// <param name="xAxisId">The axis list's index</param>
        public void GetMouseCoordinates(double eX, double eY, ref double xCoord, ref double yCoord, int xAxisId = 0)
        {
            try
            {
                // Both outputs are zeroed first, so callers get 0,0 before the first run or when
                // the axis lookup fails.
                xCoord = 0;
                yCoord = 0;
                if (!firstRun)
                {
                    var xAxis = sciChart.XAxes[xAxisId].GetCurrentCoordinateCalculator();
                    var yAxis = sciChart.YAxis.GetCurrentCoordinateCalculator();
                    xCoord = xAxis.GetDataValue(eX);
                    yCoord = yAxis.GetDataValue(eY);
                }
            }
            // if the graph is not initialized exception is thrown
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }

        }

        /// <summary>
        /// Defines the SeriesSelection for the Selected event used by the form.
        /// </summary>
        public event EventHandler SeriesSelection;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnSeriesSelection(object sender, EventArgs e)
        {
            // Handlers always receive null sender and args, so they must not use them.
            if (SeriesSelection != null) SeriesSelection(null, null);
        }

        /// <summary>
        /// Determines if a curve is selected
        /// </summary>
        /// <returns>if a series is selected</returns>
        public bool IsCurveSelected()
        {
            return sciChart.SelectedRenderableSeries.Any();
        }

        /// <summary>
        /// Deletes the selected curve in the chart.
        /// </summary>
        public void DeleteSelectedCurve()
        {
            // Only the first selected curve is removed.
            try { sciChart.RenderableSeries.Remove(sciChart.SelectedRenderableSeries.FirstOrDefault()); }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Adds a SciChartZoomType and SelectSeries events to the chart for a TemplateAssembly operations.
        /// </summary>
        public void AddSeriesSelectionEvent()
        {
            EnableZoomXAndSeriesSelection();
        }

        /// <summary>
        /// Gets the selected curve name
        /// </summary>
        /// <returns></returns>
        public string GetSelectedCurveName()
        {
            // Returns null when nothing is selected.
            try { return sciChart.SelectedRenderableSeries.FirstOrDefault().DataSeries.SeriesName; }
            catch (NullReferenceException) { return null; }
            catch (ArgumentOutOfRangeException) { return null; }
        }

        #endregion
        #region View Measurement

        /// <summary>
        /// Hides and clears the chart
        /// </summary>
        public void HideAndClearAll()
        {
            // Annotations tied to each curve name and every stored annotation are hidden before
            // the chart is cleared.
            foreach (var series in sciChart.RenderableSeries)
            {
                if (series != null && series.DataSeries != null && series.DataSeries.SeriesName != null)
                    HideAnnotation(series.DataSeries.SeriesName);
            }
            foreach (string annotate in annotation)
                HideAnnotation(annotate);
            Clear();
        }

        /// <summary>
        /// Gets the surface hash code
        /// </summary>
        /// <returns>the SciChartSurface Hash code</returns>
        public double GetSurfaceHashCode()
        {
            // The int hash code is widened to double, which is exact.
            return sciChart.GetHashCode();
        }

        /// <summary>
        /// Sets the border color of the chart
        /// </summary>
        /// <param name="color">the border color</param>
        /// <param name="Borderthickness">the border thickness</param>
        public void SetBorderColorAndThickness(System.Windows.Media.Color color, double Borderthickness)
        {
            // One uniform thickness is applied to all four sides.
            Thickness bordThickness = new Thickness(Borderthickness);
            SolidColorBrush borderColor = new SolidColorBrush(color);
            sciChart.BorderThickness = bordThickness;
            sciChart.BorderBrush = borderColor;
        }

        /// <summary>
        /// Sets the color of the chart
        /// </summary>
        /// <param name="graphBackgroundColor"></param>
        /// <param name="graphElementsColor"></param>
        public void SetGraphColor(System.Drawing.Color graphBackgroundColor, System.Drawing.Color graphElementsColor)
        {
            List<IRenderableSeries> tempList = new List<IRenderableSeries>();
            // Curves drawn in the new background colour would be invisible, so they are recoloured
            // with graphElementsColor.
            foreach (var series in sciChart.RenderableSeries)
            {
                if (series.Stroke == System.Windows.Media.Color.FromRgb(graphBackgroundColor.R, graphBackgroundColor.G,
                    graphBackgroundColor.B))
                    tempList.Add(series);
            }
            // System.Drawing.Color.Name is "Black" or "White" only for the named colours. A colour
            // built from ARGB values changes no theme, even if its value is black or white.
            if (graphBackgroundColor.Name == "Black")
            {
                SetGraphTheme(GraphTheme.ExpressionDark.ToString());
                lightTheme = false;
                // On the dark theme, SlateGray curves are also recoloured.
                foreach (var series in sciChart.RenderableSeries)
                {
                    if (series.Stroke == System.Windows.Media.Colors.SlateGray)
                        tempList.Add(series);
                }
            }
            else if (graphBackgroundColor.Name == "White")
            {
                SetGraphTheme(GraphTheme.BrightSpark.ToString());
                lightTheme = true;
            }

            foreach (var series in tempList)
                series.Stroke = System.Windows.Media.Color.FromRgb(graphElementsColor.R, graphElementsColor.G,
                    graphElementsColor.B);
        }

        private void SetGraphTheme(string text)
        {
            GraphTheme graphTheme = (GraphTheme)Enum.Parse(typeof(GraphTheme), text);
            // The position of the value in Enum.GetValues (ordered by underlying value) is used as
            // the index into ThemeManager.AllThemes. GraphTheme must therefore list its members in
            // the same order as AllThemes. The main chart and the overview always get the same
            // theme.
            ThemeManager.SetTheme(sciChart, SciChart.Charting.ThemeManager.AllThemes[Array.IndexOf(Enum.GetValues(typeof(GraphTheme)), graphTheme)]);
            ThemeManager.SetTheme(sciChartOverview, SciChart.Charting.ThemeManager.AllThemes[Array.IndexOf(Enum.GetValues(typeof(GraphTheme)), graphTheme)]);
        }

        public void GetInitialGraphScale(ref double xMin, ref double xMax, ref double yMin, ref double yMax)
        {
            xMin = InitialHorizontalMin - xAxisShift;
            xMax = InitialHorizontalMax + xAxisShift;
            yMin = InitialVerticalMin - yAxisShift;
            yMax = InitialVerticalMax + yAxisShift;

        }

        /// <summary>
        /// Delete all of the points in a curve
        /// </summary>
        /// <param name="curveName">the curve name</param>
        public void ClearPoints(string curveName)
        {
            // The curve is given a new, empty series instead of having its points removed.
            XyDataSeries<double, double> pointsSeries = new XyDataSeries<double, double>(0);
            var tempCurve = GetCurve(curveName);
            if (tempCurve != null)
                tempCurve.DataSeries = pointsSeries;
            else if (annotation.Contains(curveName + "Line"))
            {
                // The index in the annotation list is used as the index in sciChart.Annotations,
                // so the two lists must stay in the same order. The line is collapsed to 0,0-0,0
                // instead of being removed.
                sciChart.Annotations[annotation.IndexOf(curveName + "Line")].X1 = 0;
                sciChart.Annotations[annotation.IndexOf(curveName + "Line")].X2 = 0;
                sciChart.Annotations[annotation.IndexOf(curveName + "Line")].Y1 = 0;
                sciChart.Annotations[annotation.IndexOf(curveName + "Line")].Y2 = 0;
            }
        }

        /// <summary>
        /// Clear series start with curve name 
        /// </summary>
        /// <param name="curveName">The curve name</param>
        public void ClearCurveStartingWith(string curveName)
        {
            // The matches are copied to a list first, so RenderableSeries is not changed while it
            // is being enumerated.
            var curves = GetAllCurvesStartingWith(curveName).ToList();
            foreach (var tempcurve in curves)
                sciChart.RenderableSeries.Remove(tempcurve);
        }

        /// <summary>
        /// Gets the graph shift with a certain aspect ratio
        /// </summary>
        /// <param name="AspectRatio">the aspect ratio</param>
        /// <param name="xShift">the X axis shift</param>
        /// <param name="yShift">the Y axis shift</param>
        public void GetGraphShift(double AspectRatio, ref double xShift, ref double yShift)
        {
            // Both shifts are reset first, so only the axis on the short side gets a non-zero
            // shift. The shifts are kept in the fields and later widen GetInitialGraphScale and
            // SetXAxesScaleLimits.
            xAxisShift = 0;
            yAxisShift = 0;
            Size size = sciChart.RenderSize;
            // The choice uses ActualWidth/ActualHeight, while the amounts come from RenderSize.
            if (sciChart.ActualWidth < sciChart.ActualHeight * AspectRatio)
            {
                var expandedWidth = size.Width / AspectRatio;
                yAxisShift = Math.Abs((size.Height - expandedWidth) / 260) / 2;
            }
            else
            {
                var expandedHeight = size.Height * AspectRatio;
                xAxisShift = Math.Abs((size.Width - expandedHeight) / 500) / 2;
            }
            xShift = xAxisShift;
            yShift = yAxisShift;
        }
        /// <summary>
        /// Get Number of Points in the series
        /// </summary>
        /// <param name="curveName">the curve name</param>
        /// <returns>Number of points in the series</returns>
        public int NumberOfSeriesPoints(string curveName)
        {
            try
            {
                return GetCurve(curveName).DataSeries.Count;
            }
            catch (NullReferenceException) { return 0; }
        }

        public void SetDensityOfPoints(int[,] SetDensityOfPoints, int smoothingWindow)
        {
        }

        public void SetDensityOfPoints(PointList DensityGraphPointsOfX, PointList DensityGraphPointsOfY)
        {
        }

        /// <summary>
        /// Refreshing a graph without zooming
        /// </summary>
        public void RefreshGraphWithoutAxisChange()
        {
        }

        public void UnzoomAll(AutoScaleInfo info)
        {
            // ApplyAutoScale returns at once while IsZooming is set, so the flag is cleared before
            // refreshing.
            IsZooming = false;
            Refresh(info);
        }

        /// <summary>
        /// Applying auto scaled on the graph
        /// </summary>
        /// <param name="_YAxisIndex">the index of the Y axis</param>
        /// <param name="IsPositive">if the curves are entirly positive</param>
        public void ApplyAutoScale(int _YAxisIndex = 0, bool IsPositive = false, bool autoRange = true)
        {
            try
            {
                //Not to allow AutoScale during Zooming...
                if (IsZooming || sciChart.RenderableSeries.Count < _YAxisIndex) return;

                AutoscaleRunning = true;

                // Only the curves bound to this Y axis count towards the limits. Curves without a
                // data series are skipped.
                List<IRenderableSeries> renderableSeries = GetCurves(_YAxisIndex);
                if (renderableSeries.Count() > 0)
                {
                    double xMin = Double.MaxValue;
                    double xMax = Double.MinValue;
                    double yMin = Double.MaxValue;
                    double yMax = Double.MinValue;

                    foreach (var series in renderableSeries)
                    {
                        if ((series as IRenderableSeries).DataSeries != null)
                        {
                            double xTemp = (double)(series as IRenderableSeries).DataSeries.XMin;
                            if (xTemp < xMin) xMin = xTemp;
                            xTemp = (double)(series as IRenderableSeries).DataSeries.XMax;
                            if (xTemp > xMax) xMax = xTemp;

                            xTemp = (double)(series as IRenderableSeries).DataSeries.YMin;
                            if (xTemp < yMin) yMin = xTemp;
                            xTemp = (double)(series as IRenderableSeries).DataSeries.YMax;
                            if (xTemp > yMax) yMax = xTemp;
                        }
                    }

                    bool isLog = sciChart.YAxes[_YAxisIndex].IsLogarithmicAxis;

                    // On a logarithmic axis the limits are turned into decades so that the 5%
                    // padding below is even in log space. For example, 1..1000 becomes 0..3, is
                    // padded to -0.15..3.15, and becomes about 0.708..1413 again after Math.Pow.
                    if (isLog)
                    {
                        // Log10(0) is negative infinity, so a zero minimum is replaced by the
                        // smallest positive Y value over all the curves. If no curve has a
                        // positive value, yMin stays equal to yMax.
                        if (yMin == 0)
                        {
                            yMin = yMax;
                            foreach (var series in renderableSeries)
                            {
                                var nonZero = new List<double>();
                                foreach (double v in series.DataSeries.YValues)
                                    if (v > 0) nonZero.Add(v);

                                if (nonZero.Count > 0)
                                {
                                    var tmp = nonZero.Min();
                                    if (tmp < yMin) yMin = tmp;
                                }
                            }
                        }

                        yMin = Math.Log10(yMin);
                        yMax = Math.Log10(yMax);
                    }

                    // In case the Chart is a ColorGraph , the Y scale should not be changed.(since the color scale is aligned with thr range of the scale)
                    if (isColorGraded)
                    {
                        yMin = InitialY.Min();
                        yMax = InitialY.Max();
                    }

                    var yDif = yMax - yMin;
                    var xDif = xMax - xMin;
                    // A desired aspect ratio is set.
                    if (!double.IsNaN(desiredAspectRatio))
                    {
                        yMin = isLog ? Math.Log10(InitialY.Min()) : InitialY.Min();
                        yMax = isLog ? Math.Log10(InitialY.Max()) : InitialY.Max();
                        double xTemp = 0, yTemp = 0;
                        //Get the x and y graph value shift
                        GetGraphShift(desiredAspectRatio, ref xTemp, ref yTemp);
                        //Shifting the x and y values to fit the chart
                        xTemp = xTemp * (xMax - xMin);
                        yTemp = yTemp * (yMax - yMin);
                        xMin = xMin - xTemp;
                        xMax = xMax + xTemp;
                        yMin = yMin - yTemp;
                        yMax = yMax + yTemp;
                        yDif = yMax - yMin;
                    }
                    else
                        sciChart.ZoomExtents();//Set the chart to a Borderless - MarginLess fit

                    // Padding adds 5% of the Y span on each side and 2% of the X span on each
                    // side. For example, X 0..100 becomes -2..102.
                    if (yMin != yMax)
                    {
                        yMin -= yDif * 0.05;
                        yMax += yDif * 0.05;
                    }
                    xMin -= xDif * 0.02;
                    xMax += xDif * 0.02;

                    sciChart.XAxes[0].VisibleRange =
                        new DoubleRange(xMin, xMax);

                    // When every Y value is equal, the 5% padding adds nothing, so the range is
                    // widened by ±1 here (±1 decade on a log axis) to keep it non-empty.
                    if (!Double.IsInfinity(yMin) && !Double.IsInfinity(yMax) && !Double.IsNaN(yMin) && !Double.IsNaN(yMax))
                    {
                        if (yMin == yMax)
                        {
                            yMin -= 1;
                            yMax += 1;
                        }

                        if (isLog)
                        {
                            yMin = Math.Pow(10, yMin);
                            yMax = Math.Pow(10, yMax);
                        }

                        // For curves known to be positive the axis starts at zero. yMax is kept at
                        // 1e-12 or more so the range never collapses to zero width.
                        if (IsPositive && !isLog)
                        {
                            yMin = 0;
                            yMax = Math.Max(yMax, 1e-12);
                        }

                        sciChart.YAxes[_YAxisIndex].VisibleRange =
                            new DoubleRange(yMin, yMax);
                    }
                }

                AutoscaleRunning = false;
            }
            catch (NullReferenceException)
            { }
        }

        /// <summary>
        /// Update the size of the chart to fit Expression
        /// </summary>
        /// <param name="constraint">the size to be fitted with</param>
        /// <param name="AspectRatio">The aspect ratio in which the chart will fit to</param>
        /// <returns>The new size scale</returns>
        private Size MeasureOverride(Size constraint, double AspectRatio)
        {
            try
            {
                constraint = SizeToRatio(constraint, AspectRatio, false);
                sciChart.Measure(constraint);
                // An unbounded constraint cannot be returned as a size, so the chart's own desired
                // size is expanded to the ratio instead.
                if (Double.IsInfinity(constraint.Width) || Double.IsInfinity(constraint.Height))
                    return SizeToRatio((sciChart as FrameworkElement).DesiredSize, AspectRatio, true);
                return constraint;
            }
            catch (NullReferenceException) { return new Size(0, 0); }
        }

        /// <summary>
        /// Updates the size of the arranged size to fit the chart in Expression
        /// </summary>
        /// <param name="arrangeSize">the size to be fitted with</param>
        /// <param name="AspectRatio">The aspect ratio in which the chart will fit to</param>
        /// <returns>The new size scale</returns>
        private Size ArrangeOverride(Size arrangeSize, double AspectRatio)
        {
            try
            {
                // The ratio-fitted chart is centred in the space it is given. Half the leftover
                // width and height become the offset, and a NaN or infinite leftover gives no
                // offset.
                Size desiredSize = SizeToRatio(arrangeSize, AspectRatio, false);
                double x = arrangeSize.Width - desiredSize.Width;
                double y = arrangeSize.Height - desiredSize.Height;

                double offsetX = 0;
                double offsetY = 0;
                if (!double.IsNaN(x) && !double.IsInfinity(x))
                    offsetX = x / 2;
                if (!double.IsNaN(y) && !double.IsInfinity(y))
                    offsetY = y / 2;

                Rect size = new Rect(new System.Windows.Point(offsetX, offsetY), desiredSize);
                sciChart.Arrange(size);
            }
            catch (NullReferenceException) { }
            return arrangeSize;
        }

        /// <summary>
        /// Converts the size to a given aspect ratio
        /// </summary>
        /// <param name="size">The size to be converted</param>
        /// <param name="AspectRatio">The aspect ratio to be converted resulting</param>
        /// <param name="expand">Wether or not to expand the size in case of a filling chart</param>
        /// <returns>The new size scale</returns>
        private Size SizeToRatio(Size size, double AspectRatio, bool expand)
        {
            // Returns a size with the given width/height ratio that fits inside (or, with expand,
            // covers) the given size. For example, 800x400 at ratio 1.5 gives a width of
            // min(400*1.5, 800)=600 and a height of min(800/1.5, 400)=400, so 600x400.
            double ratio = AspectRatio;
            double w = size.Width / ratio;
            double h = size.Height * ratio;
            if (expand)
            {
                h = Math.Max(h, size.Width);
                w = Math.Max(w, size.Height);
            }
            else
            {
                h = Math.Min(h, size.Width);
                w = Math.Min(w, size.Height);
            }
            // h holds the width and w holds the height, so the arguments are in Size(width,
            // height) order.
            return new Size(h, w);
        }

        #region SciChart Zoom events

        /// <summary>
        /// Determined the SciChart zoom type event based on color gradings.
        /// </summary>
        private void EnableZoomEvent()
        {
            // Colour-graded charts zoom in X and Y, with pan as well when periodic. Other charts
            // zoom in X only.
            if (isColorGraded)
            {
                if (isPeriodic)
                    EnablePanAndZoom();
                else
                    EnableZoomXY();
            }
            else
                EnableZoomX();
        }

        #endregion

        #region Graph Properties
        public void SetCurveColor(string name, System.Windows.Media.Color color)
        {

            var renderablseries = GetAllCurves(name);
            try
            {
                foreach (IRenderableSeries curve in renderablseries)
                    curve.Stroke = color;
            }
            catch (NullReferenceException) { }

        }
        public void ResetMarkersColor(string selectedMarker = null)
        {
            // All markers are reset to red before the chosen one turns yellow, so at most one is
            // highlighted.
            SetCurveColor("HorizontalMarker1", System.Windows.Media.Colors.Red);
            SetCurveColor("HorizontalMarker2", System.Windows.Media.Colors.Red);
            SetCurveColor("VerticalMarker1", System.Windows.Media.Colors.Red);
            SetCurveColor("VerticalMarker2", System.Windows.Media.Colors.Red);
            if (selectedMarker != null) SetCurveColor(selectedMarker, System.Windows.Media.Colors.Yellow);
        }

        public void SetYAxesScale(double yMin, double yMax, string id = "-1")
        {
            try
            {
                // "-1" selects the default YAxis. Any other value selects the first axis whose Id
                // matches.
                if (id == "-1")
                    sciChart.YAxis.VisibleRange.SetMinMax(yMin, yMax);
                else
                    (sciChart.YAxes.Where(y => y.Id == id).First() as NumericAxis).VisibleRange.SetMinMax(yMin, yMax);
            }
            catch (NullReferenceException) { }
        }

        public void SetScaleToDefault()
        {
            sciChart.ZoomExtents();
        }

        /// <summary>
        /// Gets the Y axes values range
        /// </summary>
        /// <param name="minY">the minimun Y value</param>
        /// <param name="maxY">the maximum Y value</param>
        public void GetYValueScale(ref double minY, ref double maxY)
        {
            try
            {
                // Throws ArgumentNullException when InitialY was never set, and then both refs
                // keep their incoming values.
                minY = InitialY.Min();
                maxY = InitialY.Max();
            }
            catch (ArgumentNullException) { }
        }

        #endregion

        #region File Operations

        #region Export function

        /// <summary>
        /// Exports the SciChart as a BMP or PNG file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            var savefile = new System.Windows.Forms.SaveFileDialog();
            savefile.Title = "Export Graph Capture";
            savefile.Filter = "bmp files (*.bmp)|*.bmp|png files (*.png)|*.png";
            // FilterIndex is 1-based, so PNG is preselected.
            savefile.FilterIndex = 2;
            savefile.DefaultExt = "png";
            savefile.RestoreDirectory = true;

            savefile.ShowDialog();

            // empty file name - cancel button was clicked.
            if (savefile.FileName == "") return;
            try
            {
                // The extension is compared in lower case. Any extension other than .bmp is saved
                // as PNG.
                ExportToFile(savefile.FileName,
                    Path.GetExtension(savefile.FileName).ToLower() == ".bmp"
                        ? SciChart.Core.ExportType.Bmp
                        : SciChart.Core.ExportType.Png);
                System.Windows.Forms.MessageBox.Show("Graph Capture saved successfully");
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Unable To save capture.");
            }
        }

        #endregion
        #region Export functions

        /// <summary>
        /// Changes the overview visibility
        /// </summary>
        /// <param name="isVisible">Making the overview visible or not</param>
        public void ChangeOverviewVisibility(bool isVisible)
        {
            if (isVisible)
            {
                sciChartOverview.Visibility = Visibility.Visible;
                grid.RowDefinitions[1].Height = GridLength.Auto;
            }
            else
            {
                sciChartOverview.Visibility = Visibility.Collapsed;
                // A zero-pixel row lets the main chart take the space of the hidden overview.
                grid.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Setting the X axes limits
        /// </summary>
        /// <param name="xMin">The minimum value</param>
        /// <param name="xMax">The maximum value</param>
        public void SetXAxesScaleLimits(double xMin, double xMax)
        {
            // The range is widened by the last shift from GetGraphShift and then becomes the
            // limit, so the X axis cannot be zoomed or panned past it.
            sciChart.XAxes[0].VisibleRange.SetMinMax(xMin - xAxisShift, xMax + xAxisShift);
            sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
        }

        /// <summary>
        /// Exports The chart to an image file
        /// </summary>
        /// <param name="filename">The filename with a path</param>
        /// <param name="ExportType">the image format</param>
        public void ExportToFile(string filename, SciChart.Core.ExportType ExportType)
        {
            try
            {
                sciChart.ExportToFile(filename, ExportType, false);
            }
            catch (NullReferenceException) { }
        }

        #endregion

        #endregion

        /// <summary>
        /// Adding a new Y Axis and return the axis list's index in which the Y axis is located at.
        /// </summary>
        /// <param name="name">the new Y axis name</param>
        /// <param name="color">the new Y axis color</param>
        /// <returns>the axis list's index in which the Y axis is located at</returns>
        public int AddYAxis(string name, System.Windows.Media.Color color, bool autoRange = true)
        {
            SolidColorBrush colorBrush = new SolidColorBrush();
            colorBrush.Color = color;
            // The count before adding is the index the new axis will get. That index is also the
            // source of its Id, so curves can link to it by index.
            int temp = sciChart.YAxes.Count;
            NumericAxis yAxis = new SciChart.Charting.Visuals.Axes.NumericAxis()
            {
                AxisTitle = name,
                // A unique Id is required for linking
                Id = getCurveYAxisId(temp),
                AxisAlignment = AxisAlignment.Right,
                TickTextBrush = colorBrush,
                AutoRange = autoRange ? AutoRange.Always : AutoRange.Never
            };
            sciChart.YAxes.Add(yAxis);
            return temp;//Returns the index of the Y axis in the list
        }

        /// <summary>
        /// Adding a point to the given curve
        /// </summary>
        /// <param name="CurveIndex">The curve of the point</param>
        /// <param name="x">The X value of the point</param>
        /// <param name="y">The Y value of the point</param>
        public void AddPoint(int CurveIndex, double x, double y)
        {
            try
            {
                (sciChart.RenderableSeries[CurveIndex].DataSeries as SciChart.Charting.Model.DataSeries.XyDataSeries<double, double>).Append(x, y);
            }
            catch (ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Given a series of string index, return the index of the Y axis.
        /// </summary>
        /// <param name="name">The string name</param>
        /// <returns>The index of the Y axis</returns>
        public int GetYAxisId(string name)
        {
            // Returns -1 when no axis has this title, and 0 when the axis is found but its Id is
            // not numeric. The first axis with a matching title wins.
            int axisID = -1;
            for (int index = 0; index < sciChart.YAxes.Count; index++)
            {
                if (sciChart.YAxes[index].AxisTitle == name)
                {
                    if (!int.TryParse(sciChart.YAxes[index].Id, out axisID))
                        axisID = 0;
                    break;
                }
            }
            return axisID;
        }

        /// <summary>
        /// Deletes the selected curve
        /// </summary>
        /// <param name="CurveIndex">The curve index to be deleted</param>
        public void RemoveSelectedCurve(int CurveIndex)
        {
            // This follows the rule that curve i is drawn on Y axis i and that axis Ids are the
            // index as text. The only Y axis is never removed, only its title is cleared.
            try
            {
                sciChart.RenderableSeries.RemoveAt(CurveIndex);
                sciChart.YAxes[CurveIndex].AxisTitle = "";
                if (sciChart.YAxes.Count > 1)
                    sciChart.YAxes.RemoveAt(CurveIndex);


                int axisID = 0;
                // Later axes and their curves have their Ids moved down by one so the Ids keep
                // matching the positions. The loop stops at the first Id that is not numeric.
                for (int index = CurveIndex; index < sciChart.RenderableSeries.Count; index++)
                {
                    if (!int.TryParse(sciChart.YAxes[index].Id, out axisID))
                        return;
                    if (axisID > 0)
                    {
                        sciChart.YAxes[index].Id = getCurveYAxisId(axisID - 1);
                        sciChart.RenderableSeries[index].YAxisId = getCurveYAxisId(axisID - 1);
                    }
                }
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Setting the Y Axes title
        /// </summary>
        /// <param name="index">the index of the Y axis in the Y axes Collection</param>
        /// <param name="title">the Y axis new title</param>
        public void SetYAxesTitle(int index, string title)
        {
            try
            {
                sciChart.YAxes[index].AxisTitle = title;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Setting the Y Axes Format
        /// </summary>
        /// <param name="index">the index of the Y axis in the Y axes Collection</param>
        /// <param name="format">The Y axis new format</param>
        public void SetYAxesFormat(int index, string format)
        {
            try
            {
                sciChart.YAxes[index].TextFormatting = format;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }
        #endregion

    }
}
