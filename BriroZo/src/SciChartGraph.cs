/*
 * Draws named shapes and series on the SciChart surface `sciChart`, shows or hides them, moves
 * them in the draw order, empties their data, raises chart events and sets up zoom and pan
 * modifiers. Named line annotations are found through the `annotation` name list, whose positions
 * must match the indices in `sciChart.Annotations`. Each AddAnnotation call sets `firstRun` to
 * false and Clear sets it back to true, so Refresh and RefreshDynamically do nothing between a
 * Clear and the next AddAnnotation. The zoom and pan methods store a modifier in `rbzm`, `ssm` or
 * `zpm` and then call UpdateModifierGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Events;
using SciChart.Charting.ChartModifiers;
using SciChart.Data.Model;
using SciChart.Charting;
using SciChart.Charting.Visuals.PaletteProviders;
using System.Collections.Concurrent;
using static BriroZo.SciChartGraph;
using System.Windows.Forms;
using Application = System.Windows.Application;

namespace BriroZo
{
    public partial class SciChartGraph : IGraph
    {
        /// <summary>
        /// Adds a drawing named `name` of the given kind, with x[i] paired with y[i]. Except for
        /// `Line`, every kind then wires the mouse, wheel and visible-range handlers and autoscales
        /// the Y axis at `_YAxisIndex`. An empty `x` or `y` throws in the kinds that take Min or
        /// Max.
        /// </summary>
        public void AddAnnotation(string name, AnnotationType annotationType, Color color, bool fillArea, double[] x, double[] y, int _YAxisIndex = 0)
        {
            // A `Line` needs at least two values in each array, and only the first two are used.
            // It returns early, so it never wires handlers or autoscales.
            if (annotationType == AnnotationType.Line)
            {
                double thickness = 3;
                // A NaN end becomes 0, so x = {NaN, 5} draws the line from X 0 to X 5.
                double x1 = double.IsNaN(x[0]) ? 0 : x[0];
                double x2 = double.IsNaN(x[1]) ? 0 : x[1];
                double y1 = double.IsNaN(y[0]) ? 0 : y[0];
                double y2 = double.IsNaN(y[1]) ? 0 : y[1];
                // The key is the name plus "Line", so a call with "Speed" is stored as
                // "SpeedLine". A repeated call with the same name moves the existing line rather
                // than adding a second one.
                if (!annotation.Contains(name + "Line"))
                {
                    var line = new LineAnnotation
                    {
                        Stroke = new SolidColorBrush(color),
                        AnnotationCanvas = AnnotationCanvas.AboveChart,
                        StrokeThickness = thickness,
                        X1 = x1,
                        X2 = x2,
                        Y1 = y1,
                        Y2 = y2,
                        IsEditable = false,
                        Name = name + "Line",
                        YAxisId = _YAxisIndex.ToString(),
                    };

                    // The name is added to the list at the same moment the annotation is added to
                    // the chart. This keeps a name's position in the list equal to its index in
                    // `sciChart.Annotations`, and the update, show and hide paths rely on that.
                    annotation.Add(line.Name);

                    sciChart.Annotations.Add(line);
                }
                else
                {
                    // The update path changes only the end points. Colour, thickness and Y axis
                    // stay as they were when the line was first created.
                    sciChart.Annotations[annotation.IndexOf(name + "Line")].X1 = x1;
                    sciChart.Annotations[annotation.IndexOf(name + "Line")].X2 = x2;
                    sciChart.Annotations[annotation.IndexOf(name + "Line")].Y1 = y1;
                    sciChart.Annotations[annotation.IndexOf(name + "Line")].Y2 = y2;
                }
                return;
            }

            // AcceptsUnsortedData lets `x` come in any order. This series is built for every
            // non-Line kind, even for those that draw nothing.
            var dataSeries = new XyDataSeries<double> { AcceptsUnsortedData = true };
            dataSeries.Append(x, y);
            dataSeries.SeriesName = name;

            // Only the filled `LineSeries` branch uses this lookup, to replace an earlier series
            // of the same name.
            var curv = GetCurve(name);

            switch (annotationType)
            {
                // HorizontalLine, VerticalLine and BoxAnnotation add nothing, but they still reach
                // the handler wiring and autoscale below.
                case AnnotationType.HorizontalLine:
                    break;
                case AnnotationType.VerticalLine:
                    break;
                case AnnotationType.BoxAnnotation:
                    break;
                case AnnotationType.LineAndBoxAnnotation:
                    {
                        // Draws a line through the points, with a hollow 9-by-9 square marker at
                        // each point.
                        var curve = new FastLineRenderableSeries
                        {
                            DataSeries = dataSeries,
                            Stroke = color,
                            PointMarker = new SquarePointMarker { Fill = Colors.Transparent, Stroke = color, StrokeThickness = 1, Width = 9, Height = 9 },
                        };
                        // A series keeps the default Y axis when the index is 0. The Line
                        // annotation, by contrast, always sets its axis id, even to "0".
                        if (_YAxisIndex != 0) curve.YAxisId = _YAxisIndex.ToString();

                        // Keeps the series out of tooltips. The other series kinds below do the
                        // same, except the colour-density case.
                        TooltipModifier.SetIncludeSeries(curve, false);
                        sciChart.RenderableSeries.Add(curve);

                        break;
                    }
                case AnnotationType.LineSeries:
                    if (fillArea)
                    {
                        // Creates a filled mountain. Each call replaces any existing series with
                        // the same name, whereas the unfilled line and the other kinds add a new
                        // series on every call.
                        var curve = new FastMountainRenderableSeries
                        {
                            Stroke = color,
                            BorderBrush = new SolidColorBrush(color),
                            BorderThickness = new Thickness(2),
                            DataSeries = dataSeries,
                            Fill = new SolidColorBrush(color),
                            ZeroLineY = (y.Max() + y.Min()) / 2,
                        };

                        TooltipModifier.SetIncludeSeries(curve, false);
                        if (curv != null) sciChart.RenderableSeries.Remove(curv);
                        sciChart.RenderableSeries.Add(curve);
                    }
                    else
                    {
                        var curve = new FastLineRenderableSeries
                        {
                            StrokeThickness = 1,
                            DataSeries = dataSeries,
                            Stroke = color,
                        };
                        if (_YAxisIndex != 0) curve.YAxisId = _YAxisIndex.ToString();

                        TooltipModifier.SetIncludeSeries(curve, false);
                        sciChart.RenderableSeries.Add(curve);
                    }
                    break;
                case AnnotationType.ScatterSeries:
                    var s = new XyScatterRenderableSeries
                    {
                        DataSeries = dataSeries,
                        PointMarker = new EllipsePointMarker { Fill = color, Stroke = color, StrokeThickness = 1, Width = 3, Height = 3 },
                    };

                    TooltipModifier.SetIncludeSeries(s, false);
                    if (_YAxisIndex != 0) s.YAxisId = _YAxisIndex.ToString();
                    sciChart.RenderableSeries.Add(s);
                    break;
                case AnnotationType.Histogram:
                    // The Histogram kind is drawn as a filled mountain with the default baseline.
                    var mountainSeries = new FastMountainRenderableSeries
                    {
                        DataSeries = dataSeries,
                        Fill = new SolidColorBrush(color),
                        Stroke = color,
                        StrokeThickness = 2,
                        Width = 3,
                        Height = 3,
                    };
                    if (_YAxisIndex != 0) mountainSeries.YAxisId = _YAxisIndex.ToString();
                    TooltipModifier.SetIncludeSeries(mountainSeries, false);
                    sciChart.RenderableSeries.Add(mountainSeries);
                    break;
                case AnnotationType.SmoothedColorDensitySeries:
                    // Copies the points into InitialX and InitialY before AdjustPointsInDrawing is
                    // called with them.
                    InitialX = new List<double>();
                    for (int j = 0; j < x.Length; j++)
                    {
                        InitialX.Add(x[j]);
                    }
                    InitialY = new List<double>();
                    for (int j = 0; j < y.Length; j++)
                    {
                        InitialY.Add(y[j]);
                    }
                    // IsFirstDrawFinished is false only during the first AdjustPointsInDrawing
                    // call below, which uses the data's own extents.
                    IsFirstDrawFinished = false;
                    var minX = x.Min();
                    var maxX = x.Max();
                    var minY = y.Min();
                    var maxY = y.Max();

                    AdjustPointsInDrawing(name, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                    IsFirstDrawFinished = true;
                    // On a later draw, the second pass uses the axes' current visible ranges. On
                    // the first draw after start or Clear, it reuses the data extents and then
                    // fixes the X view.
                    if (!firstRun)
                    {
                        minX = (double)sciChart.XAxes[0].VisibleRange.Min;
                        maxX = (double)sciChart.XAxes[0].VisibleRange.Max;
                        minY = (double)sciChart.YAxis.VisibleRange.Min;
                        maxY = (double)sciChart.YAxis.VisibleRange.Max;
                        // it is done because of error of drawing which is result from previously missing points
                        AdjustPointsInDrawing(name, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                    }
                    else
                    {
                        // it is done because of error of drawing which is result from previously missing points
                        AdjustPointsInDrawing(name, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                        firstRun = false;
                        // The X view is padded by `xAxisShift` on each side, so data from 0 to 100
                        // with a shift of 5 shows -5 to 105.
                        sciChart.XAxes[0].VisibleRange.SetMinMax(minX - xAxisShift, maxX + xAxisShift);
                        // The limit is set to this range, which keeps zoom and pan from moving the
                        // X view outside it.
                        sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
                    }
                    break;
                case AnnotationType.BarSeries:
                    // StackedGroupId is the series name, so only series that share a name stack
                    // together. Columns take 0.3 of the point spacing.
                    var columnSeries = new StackedColumnRenderableSeries
                    {
                        DataSeries = dataSeries,
                        Fill = new SolidColorBrush(color),
                        Stroke = color,
                        StrokeThickness = 2,
                        Width = 3,
                        Height = 3,
                        DataPointWidth = 0.3,
                        StackedGroupId = name,
                    };
                    if (_YAxisIndex != 0) columnSeries.YAxisId = _YAxisIndex.ToString();
                    TooltipModifier.SetIncludeSeries(columnSeries, false);
                    sciChart.RenderableSeries.Add(columnSeries);
                    break;
                default:
                    break;
            }
            // Every non-Line kind overwrites InitialX and InitialY with the latest input.
            InitialX = x.ToList();
            InitialY = y.ToList();

            // Each handler is removed before it is added, so repeated calls leave exactly one
            // subscription.
            sciChart.PreviewMouseDown -= SciChartUC_PreviewMouseDown;
            sciChart.PreviewMouseDown += SciChartUC_PreviewMouseDown;
            sciChart.MouseMove -= SciChartUC_MouseMove;
            sciChart.MouseMove += SciChartUC_MouseMove;
            sciChart.PreviewMouseWheel -= OnStopAutoScalingRequestedByGraph;
            sciChart.PreviewMouseWheel += OnStopAutoScalingRequestedByGraph;

            sciChart.XAxes[0].VisibleRangeChanged -= VisibleRangeChanged;
            sciChart.XAxes[0].VisibleRangeChanged += VisibleRangeChanged;
            // Clearing `firstRun` here lets Refresh and RefreshDynamically act.
            firstRun = false;
            ApplyAutoScale(_YAxisIndex, false, true);
        }

        /// <summary>
        /// Unhides the named line annotation and makes every curve returned by GetAllCurves
        /// visible. With `bringToFront`, a curve is re-added at the end so it draws last. With
        /// `sendToBack`, it is inserted at index 0. If both flags are set, `bringToFront` wins. A
        /// NullReferenceException stops the loop quietly, and curves already changed stay changed.
        /// </summary>
        public void ShowAnnotation(string name, bool bringToFront = false, bool sendToBack = false)
        {
            try
            {
                if (annotation.Contains(name + "Line"))
                {
                    sciChart.Annotations.ElementAt(annotation.IndexOf(name + "Line")).IsHidden = false;
                }

                // The curve list is built before the loop, so the removals and inserts below do
                // not change the sequence being walked.
                var curvsNameList = GetAllCurves(name).ToList();

                foreach (var i in curvsNameList)
                {
                    if (i != null)
                    {
                        if (bringToFront)
                        {
                            sciChart.RenderableSeries.Remove(i);
                            sciChart.RenderableSeries.Add(i);
                        }
                        else if (sendToBack)
                        {
                            sciChart.RenderableSeries.Remove(i);
                            sciChart.RenderableSeries.Insert(0, i);
                        }

                        if (!i.IsVisible)
                        {
                            i.IsVisible = true;
                        }
                    }
                }

            }
            catch (NullReferenceException)
            { }
        }

        /// <summary>
        /// Works like ShowAnnotation but acts on curves whose names start with `name`. The line
        /// annotation is still matched only by the exact name plus "Line".
        /// </summary>
        public void ShowAnnotationStarting(string name, bool bringToFront = false, bool sendToBack = false)
        {
            try
            {
                if (annotation.Contains(name + "Line"))
                {
                    sciChart.Annotations.ElementAt(annotation.IndexOf(name + "Line")).IsHidden = false;
                }

                var curvsNameList = GetAllCurvesStartingWith(name).ToList();

                foreach (var i in curvsNameList)
                {
                    if (i != null)
                    {
                        if (bringToFront)
                        {
                            sciChart.RenderableSeries.Remove(i);
                            sciChart.RenderableSeries.Add(i);
                        }
                        else if (sendToBack)
                        {
                            sciChart.RenderableSeries.Remove(i);
                            sciChart.RenderableSeries.Insert(0, i);
                        }

                        if (!i.IsVisible)
                        {
                            i.IsVisible = true;
                        }
                    }
                }

            }
            catch (NullReferenceException)
            { }
        }

        /// <summary>
        /// Hides the named line annotation and every curve returned by GetAllCurves, without
        /// changing draw order.
        /// </summary>
        public void HideAnnotation(string name)
        {
            try
            {
                // The count checks skip the indexed lookup when either collection is empty.
                if (annotation.Count != 0 && annotation.Contains(name + "Line"))
                {
                    if (sciChart.Annotations.Count != 0)
                    {
                        sciChart.Annotations.ElementAt(annotation.IndexOf(name + "Line")).IsHidden = true;
                    }
                }
                var curvsNameList = GetAllCurves(name).ToList();
                foreach (var i in curvsNameList)
                {
                    if (i != null)
                    {
                        if (i.IsVisible)
                        {
                            i.IsVisible = false;
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Hides only the curves whose names start with `name`. Line annotations are left as they
        /// are.
        /// </summary>
        public void HideAnnotationStarting(string name)
        {
            try
            {
                var curvsNameList = GetAllCurvesStartingWith(name).ToList();
                foreach (var i in curvsNameList)
                {
                    if (i != null)
                    {
                        if (i.IsVisible)
                        {
                            i.IsVisible = false;
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Builds one scatter series for each distinct colour, joining the points of every curve
        /// that has that colour. The three lists are read in parallel by index, so `colors` and
        /// `curvesValue` need at least as many entries as `curvesName`. For example, colours {Red,
        /// Blue, Red} give two series, and the Red one holds the points of curves 0 and 2. New
        /// series start hidden and selected. An existing series with the same name gets its data
        /// replaced.
        /// </summary>
        public void AddColoringAnnotation(List<string> curvesName, List<SortedDictionary<double, double>> curvesValue, List<Color> colors)
        {
            // Distinct keeps the colours in the order they are first seen.
            List<Color> uniqueColors = colors.Distinct().ToList();
            for (int j = 0; j < uniqueColors.Count(); j++)
            {
                XyDataSeries<double> dataSeries = new XyDataSeries<double> { AcceptsUnsortedData = true };
                int ind = 0;
                for (int i = 0; i < curvesName.Count; i++)
                {
                    if (colors[i] == uniqueColors[j])
                    {
                        // This needs a second X axis to exist. When that axis is hidden, keys are
                        // scaled by `x2Factor`, so a key of 10 with a factor of 2 is stored at 20.
                        if (sciChart.XAxes[1].Visibility == Visibility.Visible)
                        {
                            dataSeries.Append(curvesValue[i].Keys, curvesValue[i].Values);

                        }
                        else
                        {
                            double[] xValuesShifted = new double[curvesValue[i].Count];
                            // A SortedDictionary lists its keys in ascending order, the same order
                            // as `Values`, so the scaled keys stay paired with their values.
                            for (int ptInd = 0; ptInd < curvesValue[i].Count; ptInd++) xValuesShifted[ptInd] = curvesValue[i].ElementAt(ptInd).Key * x2Factor;
                            dataSeries.Append(xValuesShifted, curvesValue[i].Values);
                        }
                        // After the loop, `ind` holds the last curve with this colour, and that
                        // curve's name becomes the series name.
                        ind = i;
                    }

                }

                dataSeries.SeriesName = curvesName[ind];
                var curv = GetCurve(curvesName[ind]);

                if (curv == null)
                {
                    var curve = new XyScatterRenderableSeries
                    {
                        DataSeries = dataSeries,
                        Visibility = Visibility.Hidden,
                        IsSelected = true,
                        PointMarker = new EllipsePointMarker { Stroke = uniqueColors[j], Fill = uniqueColors[j], StrokeThickness = 1, Width = 3, Height = 3, Visibility = Visibility.Hidden },
                    };

                    sciChart.RenderableSeries.Add(curve);
                }
                else
                {
                    curv.DataSeries = dataSeries;
                }
            }
        }

        /// <summary>
        /// Replaces every series' data with one shared empty series, under SuspendUpdates so the
        /// chart redraws once. The series and annotations stay on the chart. The `finally` block
        /// sets `firstRun` to true even when an exception is swallowed.
        /// </summary>
        public void Clear()
        {
            try
            {
                var temp = new XyDataSeries<double, double>(0);
                using (sciChart.SuspendUpdates())
                {
                    foreach (var i in sciChart.RenderableSeries)
                    {
                        i.DataSeries = temp;
                    }
                }
                return;
            }
            catch (NullReferenceException)
            {
                return;
            }
            finally
            {
                firstRun = true;
            }
        }

        public event EventHandler StopAutoScalingRequestedByGraph;

        /// <summary>
        /// AddAnnotation subscribes this to PreviewMouseWheel, so turning the wheel over the chart
        /// raises the event with the chart's sender and arguments.
        /// </summary>
        public void OnStopAutoScalingRequestedByGraph(object sender, EventArgs e)
        {
            if (StopAutoScalingRequestedByGraph != null) StopAutoScalingRequestedByGraph(sender, e);
        }

        public event EventHandler GraphMousedown;

        public void OnGraphMousedown(object sender, EventArgs e)
        {
            if (GraphMousedown != null) GraphMousedown(sender, e);
        }

        public event EventHandler MarkersDrag;

        /// <summary>
        /// Raises MarkersDrag with a null sender and null arguments, so handlers must not read
        /// either.
        /// </summary>
        public void OnMarkersDragging()
        {
            if (MarkersDrag != null) MarkersDrag(null, null);
        }

        /// <summary>
        /// Does nothing until a draw has happened since start or the last Clear.
        /// </summary>
        public void Refresh(int CurveIndex, bool IsPositive = false)
        {
            if (!firstRun)
            {
                ApplyAutoScale(CurveIndex, IsPositive, true);
            }
        }

        /// <summary>
        /// Once series 0 holds more than `xAxisShow` points, shows the X window from its
        /// `xAxisShow`-th last point up to the current X maximum. It then fits that curve's Y range
        /// with a 5% margin. For example, 1000 points and `xAxisShow` = 200 start the window at
        /// XValues[800].
        /// </summary>
        public void RefreshDynamically(int CurveIndex, double xAxisShow) // It is used when we want to apply Y-axis autoscaling left to right
        {
            if (!firstRun)
            {
                if (sciChart.RenderableSeries[0].DataSeries.XValues.Count > xAxisShow)
                {
                    // AutoRange is set to Never so the chart does not override the window set by
                    // hand below.
                    sciChart.XAxes[0].AutoRange = SciChart.Charting.Visuals.Axes.AutoRange.Never;

                    double max_x = (double)sciChart.XAxes[0].VisibleRange.Max;
                    double min_x = (double)sciChart.RenderableSeries[0].DataSeries.XValues[sciChart.RenderableSeries[0].DataSeries.XValues.Count - (int)xAxisShow];

                    sciChart.XAxes[0].VisibleRange.Min = min_x;
                    sciChart.XAxes[0].VisibleRange.Max = max_x;

                    double min_y = (double)sciChart.RenderableSeries[CurveIndex].DataSeries.YMin;
                    double max_y = (double)sciChart.RenderableSeries[CurveIndex].DataSeries.YMax;
                    double diff_y = max_y - min_y;

                    // A Y range of 10 to 30 has a span of 20, so it becomes 9 to 31.
                    min_y -= diff_y * 0.05;
                    max_y += diff_y * 0.05;

                    // `CurveIndex` indexes both RenderableSeries and YAxes, which assumes each
                    // curve sits at the same position as its Y axis.
                    sciChart.YAxes[CurveIndex].VisibleRange = new DoubleRange(min_y, max_y);
                }
                else
                {
                    // When the data is shorter than the window, this falls back to the ordinary
                    // autoscale.
                    ApplyAutoScale(CurveIndex, false, true);

                }
            }

        }

        /// <summary>
        /// Turns on a rubber-band zoom that zooms only X while fitting Y to the data, then rebuilds
        /// the modifier group.
        /// </summary>
        public void EnableZoomX()
        {
            rbzm = new RubberBandXyZoomModifier()
            {
                IsEnabled = true,
                IsXAxisOnly = true,
                ZoomExtentsY = true,
                IsAnimated = true
            };

            UpdateModifierGroup();
        }

        /// <summary>
        /// Counts mouse-wheel events in `count`.
        /// </summary>
        private void Mwzm_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            count++;
        }

        /// <summary>
        /// Turns on a rubber-band zoom over both X and Y.
        /// </summary>
        public void EnableZoomXY()
        {
            rbzm = new RubberBandXyZoomModifier()
            {
                IsEnabled = true,
                IsXAxisOnly = false,
                ZoomExtentsY = true,
                IsAnimated = true
            };            
            UpdateModifierGroup();
        }

        private void Rbzm_DragLeave(object sender, System.Windows.DragEventArgs e)
        {
            
        }

        /// <summary>
        /// Combines a two-axis rubber-band zoom with left-click series selection. A selected series
        /// is drawn with stroke thickness 2, and selection changes go to OnSeriesSelection.
        /// </summary>
        public void EnableZoomXAndSeriesSelection()
        {
            rbzm = new RubberBandXyZoomModifier()
            {
                IsXAxisOnly = false,
                IsEnabled = true,
                ZoomExtentsY = true,
                IsAnimated = true
            };
            

            ssm = new SeriesSelectionModifier() { ExecuteOn = ExecuteOn.MouseLeftButton };
            ssm.SelectionChanged += OnSeriesSelection;
            var s = new Style(typeof(BaseRenderableSeries));
            s.Setters.Add(new Setter(BaseRenderableSeries.StrokeThicknessProperty, 2));
            ssm.SelectedSeriesStyle = s;
            


            UpdateModifierGroup();
        }

        /// <summary>
        /// Pans with the right mouse button. ClipMode.None lets the X view move beyond the data.
        /// </summary>
        public void EnablePan()
        {
            zpm = new ZoomPanModifier()
            {
                ClipModeX = ClipMode.None,
                ExecuteOn = ExecuteOn.MouseRightButton
            };
            UpdateModifierGroup();
        }

    }
}
