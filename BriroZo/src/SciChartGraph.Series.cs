/*
 * Adds, restyles, hides and clears SciChart series and Y axes for this graph control. AddSeries
 * looks up an existing series by name and either replaces its data or appends to it as a rolling
 * window; otherwise it builds a new renderable series whose kind is chosen by the style's
 * annotation type, with themed tooltips. Only that creation path reaches the X-axis range
 * subscription and clears firstRun, which the range handler reads to set IsZooming. Y axes carry
 * string ids: "DefaultAxisId" for index zero or below, the number otherwise. RemoveYAxis renumbers
 * those ids and decrements idYAxis, the counter that SetYAxisType increments when it builds a
 * replacement axis.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using SciChart.Charting.Visuals.RenderableSeries;
using System.Collections.Generic;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals;
using System.Linq;
using SciChart.Charting;
using SciChart.Charting.Visuals.Axes.LogarithmicAxis;
using SciChart.Data.Model;
using SciChart.Charting.Visuals.Events;

namespace BriroZo
{
    /// <summary>
    /// Interaction logic for SciChartGraph.xaml
    /// </summary>
    public partial class SciChartGraph : UserControl, IGraph, INotifyPropertyChanged
    {
        public void AddSeries(string name, double[] x, double[] y, bool Append, CurveStyle style, IPointMetadata PointData = null,
            double opacity = 1, int strockThinckness = 0)
        {
            // Mismatched X and Y lengths make the call return with nothing added or changed.
            if (x.Length != y.Length)
                return;

            
            var oldseries = GetCurve(name);
            // Folds style.Opacity into the alpha channel, so every stroke, fill and marker made
            // from style.color carries that transparency.
            style.color = Color.FromArgb(style.Opacity, style.color.R, style.color.G, style.color.B);
            XyDataSeries<double> dataxy;
            if (oldseries != null)
            {
                oldseries.IsVisible = true;
                // In the update path, index zero or below maps to "DefaultAxisId". The creation
                // path instead leaves YAxisId untouched when the index is zero.
                oldseries.YAxisId = getCurveYAxisId(style.YAxisIndex);
                oldseries.Stroke = style.color;
                dataxy = oldseries.DataSeries as XyDataSeries<double>;
                if (Append)
                {
                    // Keeps a rolling window by dropping as many of the oldest points as new ones
                    // arrive. Example: with 100 stored points and 10 new values, points 0 to 9 are
                    // removed and 10 appended, leaving 100. With 5 stored points and 10 new values
                    // nothing is removed, so the series grows to 15.
                    if (dataxy.YValues.Count >= y.Length)
                        dataxy.RemoveRange(0, y.Length);

                    // With point metadata supplied, only the first pair (x[0], y[0]) is appended,
                    // tagged with that metadata, and the remaining array elements are ignored. The
                    // same rule holds in the replace and create paths.
                    if (PointData == null)
                        dataxy.Append(x, y);
                    else
                    {
                        dataxy.Append(x[0], y[0], PointData);
                    }

                    // A stacked column series whose Y values are all zero, or which is empty, is
                    // hidden by setting opacity to 0. It stays in the chart's series collection.
                    // Any other series gets the requested opacity.
                    if ((oldseries.DataSeries.YValues as IEnumerable<double>).Where(yvalue => yvalue != 0).Count() == 0 && oldseries is StackedColumnRenderableSeries)
                        oldseries.Opacity = 0;
                    else
                        oldseries.Opacity = opacity;

                    // Returning here skips the X-axis range subscription and leaves firstRun
                    // unchanged, so updating a series never counts as a first run.
                    return;
                }
                else
                {

                    // Replace mode builds a fresh data series instead of clearing the old one.
                    // Unsorted data is accepted when the style says the X values are not sorted.
                    dataxy = new XyDataSeries<double>() { AcceptsUnsortedData = !style.IsSorted };
                    if (PointData == null)
                        dataxy.Append(x, y);
                    else
                    {
                        dataxy.Append(x[0], y[0], PointData);
                    }

                    oldseries.DataSeries = dataxy;
                    dataxy.SeriesName = name;

                    if ((oldseries.DataSeries.YValues as IEnumerable<double>).Where(yvalue => yvalue != 0).Count() == 0 && oldseries is StackedColumnRenderableSeries)
                        oldseries.Opacity = 0;
                    else
                        oldseries.Opacity = opacity;

                    return;
                }
            }
            else
            {

                // No series with this name exists, so a new data series is built and then wrapped
                // in a renderable series chosen by the annotation type.
                var data = new XyDataSeries<double>() { AcceptsUnsortedData = !style.IsSorted };
                if (PointData == null)
                    data.Append(x, y);
                else
                {
                    data.Append(x[0], y[0], PointData);
                }
                data.SeriesName = name;

                // An annotation type with no case here adds nothing, but execution still reaches
                // the range subscription and clears firstRun.
                switch (style.annotationType)
                {
                    case AnnotationType.LineAndBoxAnnotation:

                        // This type always uses a square point marker, whatever style.pointMarker
                        // says, and keeps the default stroke thickness.
                        var curve = new FastLineRenderableSeries();
                         
                        // The tooltip template and container style come from this control's
                        // resources according to LightTheme. The "as" casts yield null when a
                        // resource is missing or of another type.
                        SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(curve, true);
                        
                        
                        if (LightTheme)
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(curve, Resources["CursorTooltipTemplateLight"] as DataTemplate);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(curve, Resources["TooltipStyleLight"] as Style);
                        }
                        else
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(curve, Resources["CursorTooltipTemplateDark"] as DataTemplate);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(curve, Resources["TooltipStyleDark"] as Style);
                        }
                        
                        curve.DataSeries = data;
                        curve.Stroke = style.color;
                        curve.Opacity = opacity;
                        curve.PointMarker = GetPointMarker(PointShape.Square, style.color, style.Fill);
                        // A non-zero index binds the series to the axis whose id is that number in
                        // string form. Index 0 keeps the series on its default axis.
                        if (style.YAxisIndex != 0)
                        {
                            curve.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(curve);
                        break;

                    case AnnotationType.Line:
                    case AnnotationType.LineSeries:

                        // Line and LineSeries share this branch and always draw with a stroke
                        // thickness of 1.
                        var curveLine = new FastLineRenderableSeries() { StrokeThickness = 1, DataSeries = data, Stroke = style.color };
                        curveLine.Opacity = opacity;
                        // A graph titled "SNR Diagnostics" gets no tooltips for its lines. The
                        // series is excluded and its template and container style are cleared
                        // explicitly.
                        if (GraphTitle != "SNR Diagnostics")
                        {

                            SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(curveLine, true);
                            if (LightTheme)
                            {
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(curveLine, Resources["CursorTooltipTemplateLight"] as DataTemplate);
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(curveLine, Resources["TooltipStyleLight"] as Style);
                            }
                            else
                            {
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(curveLine, Resources["CursorTooltipTemplateDark"] as DataTemplate);
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(curveLine, Resources["TooltipStyleDark"] as Style);
                            }
                        }
                        else
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(curveLine, false);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(curveLine, null);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(curveLine, null);
                        }
                        curveLine.PointMarker = GetPointMarker(style.pointMarker, style.color, style.Fill);
                        if (style.dashArray != null)
                        {
                            // A dash pattern is applied only when it is non-empty and its first
                            // entry is positive. For example, {4, 2} draws dashes, while {} or {0,
                            // 2} leaves the line solid.
                            if (style.dashArray.Length != 0 && style.dashArray[0] > 0)
                                curveLine.StrokeDashArray = style.dashArray;
                        }
                        if (style.YAxisIndex != 0)
                        {
                            curveLine.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(curveLine);
                        break;

                    case AnnotationType.ScatterSeries:

                        // Scatter series are created already selected, and the stroke thickness is
                        // left at its default.
                        var curvesscatter = new XyScatterRenderableSeries() { DataSeries = data, IsSelected = true, Stroke = style.color };
                        SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(curvesscatter, true);
                        if (LightTheme)
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(curvesscatter, Resources["CursorTooltipTemplateLight"] as DataTemplate);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(curvesscatter, Resources["TooltipStyleLight"] as Style);
                        }
                        else
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(curvesscatter, Resources["CursorTooltipTemplateDark"] as DataTemplate);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(curvesscatter, Resources["TooltipStyleDark"] as Style);
                        }
                        curvesscatter.Opacity = opacity;
                        curvesscatter.PointMarker = GetPointMarker(style.pointMarker, style.color, style.Fill);
                        if (style.YAxisIndex != 0)
                        {
                            curvesscatter.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(curvesscatter);
                        break;

                    case AnnotationType.Histogram:
                        // Histograms are drawn as a filled mountain area whose fill is always
                        // solid, regardless of style.Fill. The outline thickness comes from the
                        // strockThinckness parameter, which defaults to 0.
                        var reSeriesh = new FastMountainRenderableSeries()
                        {
                            Fill = new SolidColorBrush(style.color),
                            Stroke = style.color,
                            StrokeThickness = strockThinckness,
                            Width = 3,
                            Height = 3
                        };
                        // A graph titled "Histogram Diagnostics" has tooltips turned off for this
                        // series, in the same way as the SNR case.
                        if (GraphTitle != "Histogram Diagnostics")
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(reSeriesh, true);
                            if (LightTheme)
                            {
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(reSeriesh, Resources["CursorTooltipTemplateLight"] as DataTemplate);
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(reSeriesh, Resources["TooltipStyleLight"] as Style);
                            }
                            else
                            {
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(reSeriesh, Resources["CursorTooltipTemplateDark"] as DataTemplate);
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(reSeriesh, Resources["TooltipStyleDark"] as Style);
                            }
                        }
                        else
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(reSeriesh, false);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(reSeriesh, null);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(reSeriesh, null);
                        }
                        reSeriesh.DataSeries = data;
                        reSeriesh.Opacity = opacity;
                        if (style.YAxisIndex != 0)
                        {
                            reSeriesh.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(reSeriesh);
                        break;

                    case AnnotationType.BarSeries:

                        // The stacked group id is the series name, so bars from series with
                        // different names are not stacked together. Bars are 0.3 of a data-point
                        // width with zero absolute spacing, and the fill is transparent unless
                        // style.Fill is set.
                        var reSeriesColumns = new StackedColumnRenderableSeries()
                        {
                            Fill = style.Fill ? new SolidColorBrush(style.color) : Brushes.Transparent,
                            Stroke = style.color,
                            StrokeThickness = strockThinckness,
                            StackedGroupId = name,
                            DataPointWidth = 0.3d,
                            Spacing = 0,
                            SpacingMode = SpacingMode.Absolute
                        };


                        // A graph titled "FFE Taps" has tooltips turned off for its bars.
                        if (GraphTitle != "FFE Taps")
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(reSeriesColumns, true);
                            if (LightTheme)
                            {

                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(reSeriesColumns, Resources["CursorTooltipTemplateLight"] as DataTemplate);
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(reSeriesColumns, Resources["TooltipStyleLight"] as Style);
                            }
                            else
                            {
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(reSeriesColumns, Resources["CursorTooltipTemplateDark"] as DataTemplate);
                                SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(reSeriesColumns, Resources["TooltipStyleDark"] as Style);
                            }
                        }
                        else
                        {
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetIncludeSeries(reSeriesColumns, false);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipTemplate(reSeriesColumns, null);
                            SciChart.Charting.ChartModifiers.TooltipModifier.SetTooltipContainerStyle(reSeriesColumns, null);
                        }
                        reSeriesColumns.Opacity = opacity;
                        reSeriesColumns.DataSeries = data;
                        // This overrides the opacity just set. Bars whose Y values are all zero
                        // are hidden with opacity 0, matching the rule used when an existing
                        // stacked series is updated.
                        if ((reSeriesColumns.DataSeries.YValues as IEnumerable<double>).Where(yvalue => yvalue != 0).Count() == 0)
                        reSeriesColumns.Opacity = 0;
                        else
                        reSeriesColumns.Opacity = opacity;


                        if (style.YAxisIndex != 0)
                        {
                            reSeriesColumns.YAxisId = style.YAxisIndex.ToString();
                        }

                        sciChart.RenderableSeries.Add(reSeriesColumns);
                        break;
                }
            }
            // Each newly created series subscribes this handler to the first X axis once more.
            sciChart.XAxes[0].VisibleRangeChanged += SciChartGraph_VisibleRangeChanged;
            // Once a series has been created, later X-range changes can count as zooming in the
            // handler below.
            firstRun = false;
        }

        private void SciChartGraph_VisibleRangeChanged(object sender, VisibleRangeChangedEventArgs e)
        {
            // A visible-range change counts as zooming only after the first series exists and
            // while no autoscale is running. For example, firstRun false and AutoscaleRunning
            // false set IsZooming to true.
            IsZooming = !firstRun && !AutoscaleRunning;
        }

        /// <summary>
        /// Shows or hides every curve returned by GetAllCurvesEndingWith for the given suffix. Only
        /// visibility changes; the data is kept.
        /// </summary>
        public void ShowCurvesEndingwith(string name, bool status)
        {
            var curvesMatched = GetAllCurvesEndingWith(name);
            foreach (var curve in curvesMatched)
            {
                curve.IsVisible = status;
            }
        }

        /// <summary>
        /// Removes every series but leaves the axes in place. A NullReferenceException during the
        /// clear is swallowed, so the call then does nothing.
        /// </summary>
        public void ClearGraph()
        {
            try
            {
                sciChart.RenderableSeries.Clear();
            }
            catch (NullReferenceException)
            {

            }
        }

        /// <summary>
        /// Builds a 6-pixel marker of the requested shape, outlined in the given color and filled
        /// only when isFilled is true. ScatterPoint is always filled. Point, and any value without
        /// its own case, gives a filled 3-pixel ellipse.
        /// </summary>
        private IPointMarker GetPointMarker(PointShape pointMarker, Color color, bool isFilled = false)
        {
            var scatterLog = 6d;
            var fillColor = isFilled ? color : Colors.Transparent;
            switch (pointMarker)
            {
                case PointShape.Cross:
                    return new CrossPointMarker() { Fill = fillColor, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.Triangle:
                    return new TrianglePointMarker() { Fill = fillColor, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.TriangleDown:
                    return new InvertedTrianglePointMarker() { Fill = fillColor, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.XCross:
                    return new XPointMarker() { Fill = fillColor, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.Square:
                    return new SquarePointMarker() { Fill = fillColor, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.Ellipse:
                    return new EllipsePointMarker() { Fill = fillColor, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.ScatterPoint:
                    return new EllipsePointMarker() { Fill = color, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.Diamond:
                    return new DiamondPointMarker() { Fill = fillColor, Stroke = color, StrokeThickness = 1, Width = scatterLog, Height = scatterLog };
                case PointShape.Point:
                default:
                    return new EllipsePointMarker() { Fill = color, Stroke = color, StrokeThickness = 1, Width = 3, Height = 3 };
            }
        }
        /// <summary>
        /// Converts an axis index to the string id that series and axes share. Zero or a negative
        /// index becomes "DefaultAxisId", and any other value becomes its decimal text.
        /// </summary>
        private string getCurveYAxisId(int id)
        {
            if (id <= 0)
            {
                return "DefaultAxisId";
            }
            return id.ToString();
        }
        /// <summary>
        /// First removes every series that GetCurves reports for the named axis. The axis itself is
        /// removed only when id is non-negative and curvesInAxis.Count is zero at the check below.
        /// </summary>
        public void RemoveYAxis(string axisName, bool remove)
        {
            var id = GetYAxisId(axisName);

            var curvesInAxis = GetCurves(id);
            for (int i = 0; i < curvesInAxis.Count; i++)
            {
                sciChart.RenderableSeries.Remove(curvesInAxis[i]);
            }
            if (id >= 0 && curvesInAxis.Count == 0)
            {

                if (sciChart.YAxes.Count >= 1)
                {
                    if (remove)
                    {
                        // Here id is used as a position in YAxes, while the loop below compares it
                        // with the numeric axis ids. Axes after it whose numeric id is larger move
                        // down by one. Example: with id 1 and later axes "2" and "3", those become
                        // "1" and "2". Ids that do not parse, such as "DefaultAxisId", stay
                        // unchanged.
                        sciChart.YAxes.RemoveAt(id);
                        for (int i = id; i < sciChart.YAxes.Count; i++)
                        {
                            int Axisid = 0;
                            if (int.TryParse(sciChart.YAxes[i].Id, out Axisid) && Axisid > id && remove == true)
                            {
                                // When id is 0, an axis with id "1" becomes "DefaultAxisId",
                                // because getCurveYAxisId maps 0 to that name.
                                sciChart.YAxes[i].Id = getCurveYAxisId(Axisid - 1);
                            }
                        }
                        // The counter steps back so the next axis built by SetYAxisType reuses the
                        // freed number.
                        idYAxis--;
                        // Series are renumbered with the same rule as the axes, so each series
                        // keeps pointing at the axis it was bound to before the shift.
                        for (int i = 0; i < sciChart.RenderableSeries.Count; i++)
                        {
                            int Axisid = 0;
                            if (int.TryParse(sciChart.RenderableSeries[i].YAxisId, out Axisid) && Axisid > id && remove == true)
                            {
                                sciChart.RenderableSeries[i].YAxisId = getCurveYAxisId(Axisid - 1);
                            }
                        }
                    }

                }
                // When only one axis remains, it is forced visible.
                if (sciChart.YAxes.Count == 1)
                {
                    sciChart.YAxes[0].Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Replaces the axis at position axisID with a new linear or base-10 logarithmic axis. The
        /// new axis takes its id from idYAxis, which is then incremented, rather than keeping the
        /// old axis's id. Any other AxisNumericType value replaces nothing.
        /// </summary>
        public void SetYAxisType(int axisID, AxisInfo info, bool autoRange = true)
        {
            try
            {
                var brush = new SolidColorBrush(info.color);
                switch (info.type)
                {
                    case AxisNumericType.Linear:
                        IAxis newAxis = new NumericAxis()
                        {
                            AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                            TickTextBrush = brush,
                            Id = (idYAxis++).ToString(),
                            AxisTitle = info.name,
                            TextFormatting = info.format,
                            AutoRange = autoRange ? AutoRange.Always : AutoRange.Never
                        };
                        // An axisID outside YAxes throws here and is swallowed, but idYAxis was
                        // already incremented in the initializer, so that number is spent.
                        sciChart.YAxes[axisID] = newAxis;
                        break;
                    case AxisNumericType.Logarithmic:
                        NumericAxis logAxis = new LogarithmicNumericAxis()
                        {
                            AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                            TickTextBrush = brush,
                            Id = (idYAxis++).ToString(),
                            AxisTitle = info.name,
                            TextFormatting = info.format,
                            AutoRange = autoRange ? AutoRange.Always : AutoRange.Never

                        };
                        ((LogarithmicNumericAxis)logAxis).LogarithmicBase = 10;
                        // Log-axis labels use normalized scientific notation.
                        logAxis.ScientificNotation = ScientificNotation.Normalized;
                        sciChart.YAxes[axisID] = logAxis;
                        break;
                }
            }
            catch (NullReferenceException)
            {

            }
            catch (ArgumentOutOfRangeException)
            {

            }
            // The chart is zoomed to its data extents even when the replacement failed and the
            // exception was swallowed.
            sciChart.ZoomExtents();
            // The 5% padding at each end goes on the last axis in the collection, which is not
            // necessarily the one at axisID.
            if (ShouldGrow)
                sciChart.YAxes.Last<IAxis>().GrowBy = new DoubleRange(0.05, 0.05);
        }
    }
}
