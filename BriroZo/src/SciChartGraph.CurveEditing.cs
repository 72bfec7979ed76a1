/*
 * Adds, updates and removes plotted curves on the sciChart surface, and keeps the Y axes
 * consistent with the curves on them. AppendSeries looks up a curve by name. It either refreshes
 * that curve, by appending points or replacing its data, or builds a new renderable series whose
 * kind follows the style's annotation type, with tooltip styling chosen by LightTheme. RemoveCurve
 * deletes curves and may delete a Y axis left without curves, then shifts the numeric ids of later
 * axes and of their curves down by one. The shared idYAxis counter follows those removals, and a
 * chart whose Title is "SER" gets its own bar handling. GetMinMaxYAxis widens a caller's range to
 * cover all Y axes.
 */
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.Events;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Resources;

namespace BriroZo
{
    /// <summary>
    /// Interaction logic for SciChartGraph.xaml
    /// </summary>
    public partial class SciChartGraph : UserControl, IGraph, INotifyPropertyChanged
    {
        #region RemoveCurve

        /// <summary>
        /// Removes every curve matched by curveName. If the Y axis found for axisName then has no
        /// curves left and remove is true, it also deletes that axis and renumbers the axes after
        /// it. With remove false the axis stays, but it may still be made visible below.
        /// </summary>
        public void RemoveCurve(string axisName, string curveName, bool remove)
        {
            // A negative id skips all axis work below; the id is used both as an axis Id value and
            // as a position in YAxes.
            int yAxisId = GetYAxisId(axisName);

            // ToList snapshots the matches, so removing from RenderableSeries does not disturb the
            // enumeration.
            foreach (var curve in GetAllCurves(curveName).ToList())
            {
                sciChart.RenderableSeries.Remove(curve);
            }

            // Counted after the removals, so only curves still on the axis keep it alive.
            List<IRenderableSeries> curves = GetCurves(yAxisId);

            if (yAxisId >= 0 && curves.Count == 0)
            {
                if (sciChart.YAxes.Count >= 1)
                {
                    if (remove)
                    {
                        // The axis is removed by position, so yAxisId must equal its index in
                        // YAxes for the right axis to go.
                        sciChart.YAxes.RemoveAt(yAxisId);

                        // Example: with axes "0","1","2" and axis 1 removed, the former "2" now
                        // sits at index 1. It parses to 2, which is greater than 1, so it gets
                        // getCurveYAxisId(1) and the ids stay contiguous. Starting at yAxisId
                        // skips the axes before the gap, which need no change.
                        for (int i = yAxisId; i < sciChart.YAxes.Count; i++)
                        {
                            int yAxisIndex = 0;
                            if (int.TryParse(sciChart.YAxes[i].Id, out yAxisIndex) && yAxisIndex > yAxisId && remove)
                            {
                                sciChart.YAxes[i].Id = getCurveYAxisId(yAxisIndex - 1);
                            }
                        }

                        // The shared axis counter is lowered by one to match the removed axis.
                        idYAxis--;

                        // Series on later axes are shifted the same way, so each keeps pointing at
                        // the axis it was on before renumbering; series whose YAxisId does not
                        // parse as an integer are left alone.
                        for (int i = 0; i < sciChart.RenderableSeries.Count; i++)
                        {
                            int yAxisIdCurve = 0;
                            if (int.TryParse(sciChart.RenderableSeries[i].YAxisId, out yAxisIdCurve) && yAxisIdCurve > yAxisId && remove)
                            {
                                IRenderableSeries s = sciChart.RenderableSeries[i];
                                s.YAxisId = getCurveYAxisId(yAxisIdCurve - 1);
                            }
                        }
                    }
                }

                // Runs whether or not an axis was removed, so a lone remaining axis is always
                // forced visible.
                if (sciChart.YAxes.Count == 1)
                {
                    sciChart.YAxes[0].Visibility = Visibility.Visible;
                }
            }
        }

        #endregion

        #region RemoveCurvesEndingwith

        /// <summary>
        /// Removes every curve returned for the name suffix; unlike RemoveCurve it leaves the Y
        /// axes untouched, even if one ends up empty.
        /// </summary>
        public void RemoveCurvesEndingwith(string name)
        {
            foreach (var curve in GetAllCurvesEndingWith(name).ToList())
            {
                sciChart.RenderableSeries.Remove(curve);
            }
        }
        #endregion

        #region AppendSeries

        /// <summary>
        /// Plots data under a curve name. If the named curve exists, Append true merges x/y into
        /// its data and Append false replaces the data; otherwise a new series is built from
        /// style.annotationType. min and max bound the X axis in the append path, and their
        /// defaults (MaxValue, MinValue) form an empty range. y must be at least as long as x,
        /// since y[i] is read for each x index.
        /// </summary>
        public void AppendSeries(string name, double[] x, double[] y, bool Append, CurveStyle style, bool remove, double opacity = 1, int strockThinckness = 2, long CurrentWindowSize = 1,
            double min = double.MaxValue, double max = double.MinValue)
        {
            IRenderableSeries renderableSeries = GetCurve(name);
            // The style's color gets style.Opacity as its alpha. New curves use this color, while
            // an existing curve's stroke below is reset to full alpha.
            style.color = Color.FromArgb(style.Opacity, style.color.R, style.color.G, style.color.B);


            if (renderableSeries != null)
            {
                renderableSeries.IsVisible = true;
                // The existing curve is moved to the axis given by getCurveYAxisId, so a call with
                // a different YAxisIndex moves it to that axis.
                renderableSeries.YAxisId = getCurveYAxisId(style.YAxisIndex);
                renderableSeries.Stroke = Color.FromArgb(255, style.color.R, style.color.G, style.color.B);
                XyDataSeries<double> xyDataSeries = renderableSeries.DataSeries as XyDataSeries<double>;

                if (Append)
                {

                    try
                    {
                        // Trims points from the left so the data starts near min. The loop counts
                        // each i whose following x is below min, which, for ascending X, drops
                        // every point before the last one left of min. Example: X 1,2,3,4 with min
                        // 3.5: X[1]=2 and X[2]=3 are below min, so toRemove is 2 and 3,4 remain,
                        // keeping 3 as the point just left of min.
                        if (remove)
                        {
                            int toRemove = 0;
                            for (int i = 0; i < xyDataSeries.XValues.Count - 1; i++)
                            {
                                if (xyDataSeries.XValues[i + 1] < min) toRemove++;

                            }
                            xyDataSeries.RemoveRange(0, toRemove);
                        }

                        // A point whose x value is already present is skipped, so repeated calls
                        // with overlapping windows add no duplicates; the test is an exact match
                        // on x.
                        for (int i = 0; i < x.Length; i++)
                        {
                            if (!xyDataSeries.XValues.Contains(x[i]))
                                xyDataSeries.Append(x[i], y[i]);
                        }

                        // A column or scatter curve whose y values are all zero is made fully
                        // transparent; other series kinds keep the requested opacity even when
                        // all-zero.
                        if ((renderableSeries.DataSeries.YValues as IEnumerable<double>).Count(yvalue => yvalue != default(double)) == 0
                            && (renderableSeries is StackedColumnRenderableSeries || renderableSeries is XyScatterRenderableSeries))
                        {
                            renderableSeries.Opacity = 0;
                        }
                        else
                        {
                            renderableSeries.Opacity = opacity;
                        }

                        // In trimming mode the X axis shows min..max; otherwise it runs from 0 to
                        // max.
                        if (remove)
                            SetXAxisScale(min, max, -1);
                        else
                            SetXAxisScale(0, max, -1);
                    }
                    catch (Exception e)
                    { }
                }
                else
                {
                    double[] xaxis = x;
                    double[] yaxis = y;

                    // For a column curve on the chart titled "SER", the data collapses to one bar
                    // at the first x with the largest y. Example: x {5,6,7} with y {2,9,4} becomes
                    // the single point (5, 9). x must not be empty, since First() is called on it.
                    if (renderableSeries is StackedColumnRenderableSeries && Title == "SER")
                    {
                        xaxis = new double[] { x.First() };
                        yaxis = new double[] { double.MinValue };
                        for (int i = 0; i < x.Length; i++)
                        {
                            yaxis[0] = Math.Max(yaxis[0], y[i]);
                        }
                    }

                    // A new data series replaces the old one rather than editing it;
                    // AcceptsUnsortedData is on only when the style marks the data as unsorted.
                    XyDataSeries<double> newDataSeries = new XyDataSeries<double>() { AcceptsUnsortedData = !style.IsSorted };
                    newDataSeries.Append(xaxis, yaxis);
                    newDataSeries.SeriesName = name;
                    renderableSeries.DataSeries.Clear(false);
                    renderableSeries.DataSeries = newDataSeries;

                    if ((renderableSeries.DataSeries.YValues as IEnumerable<double>).Count(yvalue => yvalue != default(double)) == 0
                        && (renderableSeries is StackedColumnRenderableSeries || renderableSeries is XyScatterRenderableSeries))
                    {
                        renderableSeries.Opacity = 0;
                    }
                    else
                    {
                        renderableSeries.Opacity = opacity;
                    }

                    // Outside "SER", the X axis is fitted to the new data's X range, and the Y
                    // axes' grow-by is applied again.
                    if (Title != "SER")
                    {
                        SetXAxisScale((double)renderableSeries.DataSeries.XRange.Min, (double)renderableSeries.DataSeries.XRange.Max, -1);
                        SetYAxesGrowBy();
                    }
                }
            }
            else
            {
                XyDataSeries<double> xyDataSeries = new XyDataSeries<double>() { AcceptsUnsortedData = !style.IsSorted };
                xyDataSeries.Append(x, y);
                xyDataSeries.SeriesName = name;

                // Each case builds one series kind and includes it in the tooltip. Its tooltip
                // template and container style come from the control's Resources, using the light
                // or dark keys according to LightTheme.
                switch (style.annotationType)
                {
                    // A line with square point markers, drawn at the series' default stroke
                    // thickness.
                    case AnnotationType.LineAndBoxAnnotation:

                        FastLineRenderableSeries line = new FastLineRenderableSeries();
                        TooltipModifier.SetIncludeSeries(line, true);
                        if (LightTheme)
                        {
                            TooltipModifier.SetTooltipTemplate(line, Resources["CursorTooltipTemplateLightNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(line, Resources["TooltipStyleLightNormal"] as Style);
                        }
                        else
                        {
                            TooltipModifier.SetTooltipTemplate(line, Resources["CursorTooltipTemplateDarkNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(line, Resources["TooltipStyleDarkNormal"] as Style);
                        }
                        line.DataSeries = xyDataSeries;
                        line.Stroke = style.color;
                        line.Opacity = opacity;
                        line.PointMarker = GetPointMarker(PointShape.Square, style.color, style.Fill);


                        if (style.YAxisIndex != 0)
                        {
                            line.YAxisId = style.YAxisIndex.ToString();
                        }

                        sciChart.RenderableSeries.Add(line);
                        break;
                    case AnnotationType.Line:
                    case AnnotationType.LineSeries:
                        // Drawn one pixel thick regardless of strockThinckness; the marker shape
                        // comes from the style.
                        FastLineRenderableSeries lineRenderableSeries = new FastLineRenderableSeries() { Opacity = opacity, StrokeThickness = 1 };
                        lineRenderableSeries.DataSeries = xyDataSeries;
                        lineRenderableSeries.Stroke = style.color;
                        TooltipModifier.SetIncludeSeries(lineRenderableSeries, true);
                        if (LightTheme)
                        {
                            TooltipModifier.SetTooltipTemplate(lineRenderableSeries, Resources["CursorTooltipTemplateLightNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(lineRenderableSeries, Resources["TooltipStyleLightNormal"] as Style);
                        }
                        else
                        {
                            TooltipModifier.SetTooltipTemplate(lineRenderableSeries, Resources["CursorTooltipTemplateDarkNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(lineRenderableSeries, Resources["TooltipStyleDarkNormal"] as Style);
                        }

                        lineRenderableSeries.PointMarker = GetPointMarker(style.pointMarker, style.color, style.Fill);
                        // A dash pattern is applied only when its first entry is positive;
                        // otherwise the line stays solid.
                        if (style.dashArray != null && style.dashArray.Length > 0 && style.dashArray[0] > 0)
                        {
                            lineRenderableSeries.StrokeDashArray = style.dashArray;
                        }

                        // Index 0 leaves the series on its default YAxisId; other indices are
                        // written as their plain number.
                        if (style.YAxisIndex != 0)
                        {
                            lineRenderableSeries.YAxisId = style.YAxisIndex.ToString();
                        }

                        sciChart.RenderableSeries.Add(lineRenderableSeries);

                        break;
                    case AnnotationType.ScatterSeries:

                        // No stroke is set on the scatter series, so its color shows only through
                        // the point marker.
                        XyScatterRenderableSeries scatterRenderableSeries = new XyScatterRenderableSeries();
                        TooltipModifier.SetIncludeSeries(scatterRenderableSeries, true);
                        if (LightTheme)
                        {
                            TooltipModifier.SetTooltipTemplate(scatterRenderableSeries, Resources["CursorTooltipTemplateLightNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(scatterRenderableSeries, Resources["TooltipStyleLightNormal"] as Style);
                        }
                        else
                        {
                            TooltipModifier.SetTooltipTemplate(scatterRenderableSeries, Resources["CursorTooltipTemplateDarkNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(scatterRenderableSeries, Resources["TooltipStyleDarkNormal"] as Style);
                        }


                        scatterRenderableSeries.DataSeries = xyDataSeries;
                        scatterRenderableSeries.Opacity = opacity;
                        scatterRenderableSeries.PointMarker = GetPointMarker(style.pointMarker, style.color, style.Fill);

                        if (style.YAxisIndex != 0)
                        {
                            scatterRenderableSeries.YAxisId = style.YAxisIndex.ToString();
                        }

                        sciChart.RenderableSeries.Add(scatterRenderableSeries);
                        break;
                    case AnnotationType.Histogram:
                        // Drawn as a mountain filled with the style's color and outlined with
                        // strockThinckness.
                        FastMountainRenderableSeries mountainRenderableSeries = new FastMountainRenderableSeries()
                        {
                            Fill = new SolidColorBrush(style.color),
                            Stroke = style.color,
                            StrokeThickness = strockThinckness,
                            Width = 3,
                            Height = 3
                        };
                        TooltipModifier.SetIncludeSeries(mountainRenderableSeries, true);
                        if (LightTheme)
                        {
                            TooltipModifier.SetTooltipTemplate(mountainRenderableSeries, Resources["CursorTooltipTemplateLightNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(mountainRenderableSeries, Resources["TooltipStyleLightNormal"] as Style);
                        }
                        else
                        {
                            TooltipModifier.SetTooltipTemplate(mountainRenderableSeries, Resources["CursorTooltipTemplateDarkNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(mountainRenderableSeries, Resources["TooltipStyleDarkNormal"] as Style);
                        }
                        mountainRenderableSeries.Opacity = opacity;
                        mountainRenderableSeries.DataSeries = xyDataSeries;
                        if (style.YAxisIndex != 0)
                        {
                            mountainRenderableSeries.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(mountainRenderableSeries);
                        break;
                    case AnnotationType.BarSeries:
                        // Bars for the "SER" chart use a data-point width of 50, thickness 3 and
                        // no label. StackedGroupId set to the curve name gives each bar curve its
                        // own stack group.
                        var horizontalVertical = new StackedColumnRenderableSeries()
                        {
                            Fill = style.Fill ? new SolidColorBrush(style.color) : Brushes.Transparent,
                            Stroke = style.color,
                            StackedGroupId = name,
                            ShowLabel = false,
                            DataPointWidth = 50,
                            StrokeThickness = 3,
                            Spacing = 0,
                            SpacingMode = SpacingMode.Absolute
                        };

                        // Other charts replace it with narrow columns (DataPointWidth 0.3)
                        // outlined with strockThinckness.
                        if (Title != "SER")
                        {
                            horizontalVertical = new StackedColumnRenderableSeries()
                            {
                                Fill = style.Fill ? new SolidColorBrush(style.color) : Brushes.Transparent,
                                Stroke = style.color,
                                StrokeThickness = strockThinckness,
                                StackedGroupId = name,
                                DataPointWidth = .3,
                                Spacing = 0,
                                SpacingMode = SpacingMode.Absolute
                            };
                        }

                        double[] xaxis = x;
                        double[] yaxis = y;

                        if (renderableSeries is StackedColumnRenderableSeries && Title == "SER")
                        {
                            xaxis = new double[] { x.First() };
                            yaxis = new double[] { double.MinValue };
                            for (int i = 0; i < x.Length; i++)
                            {
                                yaxis[0] = Math.Max(yaxis[0], y[i]);
                            }
                            xyDataSeries.Clear(false);
                            xyDataSeries.Append(xaxis[0], yaxis[0]);
                        }

                        TooltipModifier.SetIncludeSeries(horizontalVertical, true);
                        if (LightTheme)
                        {
                            TooltipModifier.SetTooltipTemplate(horizontalVertical, Resources["CursorTooltipTemplateLightNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(horizontalVertical, Resources["TooltipStyleLightNormal"] as Style);
                        }
                        else
                        {
                            TooltipModifier.SetTooltipTemplate(horizontalVertical, Resources["CursorTooltipTemplateDarkNormal"] as DataTemplate);
                            TooltipModifier.SetTooltipContainerStyle(horizontalVertical, Resources["TooltipStyleDarkNormal"] as Style);
                        }
                        horizontalVertical.Opacity = opacity;
                        horizontalVertical.DataSeries = xyDataSeries;
                        // Outside "SER", an all-zero bar curve is hidden and made transparent; on
                        // "SER" the bar curve is always shown at the requested opacity.
                        if (Title != "SER")
                        {
                            if ((horizontalVertical.DataSeries.YValues as IEnumerable<double>).Count(yvalue => yvalue != default(double)) == 0)
                            {
                                horizontalVertical.Opacity = 0;
                                horizontalVertical.IsVisible = false;
                            }
                            else
                            {
                                horizontalVertical.Opacity = opacity;
                                horizontalVertical.IsVisible = true;
                            }
                        }
                        else
                        {
                            horizontalVertical.Opacity = opacity;
                            horizontalVertical.IsVisible = true;
                        }

                        if (style.YAxisIndex != 0)
                        {
                            horizontalVertical.YAxisId = style.YAxisIndex.ToString();
                        }

                        sciChart.RenderableSeries.Add(horizontalVertical);
                        break;
                }

                // Hooks the first X axis's range changes to SciChartGraph_VisibleRangeChanged and
                // clears firstRun once a curve has been created.
                sciChart.XAxes[0].VisibleRangeChanged += SciChartGraph_VisibleRangeChanged;
                firstRun = false;
            }
        }
        #endregion

        #region GetMinMaxYAxis
        /// <summary>
        /// Widens the caller's min and max to cover the visible range of every Y axis. Passing min
        /// = double.MaxValue and max = double.MinValue yields just the union of the axes. With no Y
        /// axes, both values come back unchanged.
        /// </summary>
        public void GetMinMaxYAxis(ref double min, ref double max)
        {
            for (int i = 0; i < sciChart.YAxes.Count; i++)
            {
                min = Math.Min(min, (double)sciChart.YAxes[i].VisibleRange.Min);
                max = Math.Max(max, (double)sciChart.YAxes[i].VisibleRange.Max);
            }
        }
        #endregion
    }
}
