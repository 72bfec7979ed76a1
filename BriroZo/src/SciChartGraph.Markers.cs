/*
 * Adds interactive behaviour to the SciChart graph control: it builds zoom, pan and
 * point-selection modifiers and installs them together as one ModifierGroup, places four draggable
 * limit lines, and lets a left click drop one vertical marker that snaps to the nearest X value of
 * any plotted series. The annotation name list records whether the limit lines exist, so
 * AddMarkers and RemoveMarkers know whether to create, move or remove them. Drag ends on the limit
 * lines go to OnMarkersDragging, while click and slice-drag results are reported through the
 * OnMarkerDrag event. Marker messages come from a function injected through
 * InitializeGetMarkerMessagesFunc, which has to be set before GetMarkerMessages is called. The
 * file also sets axis ranges, titles and tick steps, and draws an X histogram with its spread
 * statistics.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Model.ChartData;
using SciChart.Charting;
using SciChart.Data.Model;

namespace BriroZo
{
    /// <summary> User interface graph management. </summary>
    /// <seealso cref="T:System.Windows.Controls.UserControl"/>
    /// <seealso cref="T:System.ComponentModel.INotifyPropertyChanged"/>
    /// <seealso cref="T:Windows.Markup.IComponentConnector"/>
    public partial class SciChartGraph : UserControl,IGraph, INotifyPropertyChanged
    {
        #region Initialization
        /// <summary>
        ///  Enables the pan and zoom
        /// </summary>
        public void EnablePanAndZoom()
        {
            // ClipMode.None on X lets panning move past the data extents, and the right button is
            // used so that left clicks stay free for point selection and markers.
            zpm = new ZoomPanModifier()    // Pan with the right mouse button
            {
                ClipModeX = ClipMode.None,
                ExecuteOn = ExecuteOn.MouseRightButton
            };
            // The tunnelling Preview event runs OnStopAutoScalingRequestedByGraph on each right
            // press that can start a pan. A new handler is attached on each call, so calling this
            // method twice attaches it twice.
            sciChart.PreviewMouseRightButtonDown += new MouseButtonEventHandler(OnStopAutoScalingRequestedByGraph);

            // IsXAxisOnly is false, so the dragged rectangle zooms both axes, with animation.
            rbzm = new RubberBandXyZoomModifier()    // Drag selection of a zoom area (both X and Y)
            {
                IsXAxisOnly = false,
                IsEnabled = true,
                ZoomExtentsY = true,
                IsAnimated = true
            };
            // The new modifiers only take effect once the group is rebuilt and reassigned to the
            // chart.
            UpdateModifierGroup();
        }

        /// <summary>
        /// Enables the graph point selection.
        /// </summary>
        public void EnableGraphPointSelection()
        {
            // Selection runs on the left button, the same button that EnableMarker uses for
            // placing markers.
            dpsm = new DataPointSelectionModifier 
            { 
                IsEnabled = true,
                ExecuteOn = ExecuteOn.MouseLeftButton
            };
            UpdateModifierGroup();
        }

        /// <summary>
        /// Reapplies the chart modifier group.
        /// </summary>
        /// <param name="enable">    True to enable, false to disable. </param>
        public void EnableRolloverModifier(bool enable)
        {
            // Only rebuilds the modifier group from the current modifier fields; the enable
            // argument is not read here.
            UpdateModifierGroup();
        }

        #endregion Initialization

        #region Markers

        /// <summary>
        /// Raised with the snapped X value after a click places a marker and once per line after a
        /// slice drag.
        /// </summary>
        public event MarkerDragEventHandler OnMarkerDrag;

        /// <summary>
        /// Builds a fresh ModifierGroup from the current fields on every call and replaces the
        /// chart's previous one.
        /// </summary>
        private void UpdateModifierGroup()
        {
            // For a graph titled "SER", every listed modifier after the first stays in the group
            // but is switched off before the group is assigned.
            if (Title == "SER")
            {
                rbzm.IsEnabled = false;
                zpm.IsEnabled = false;
                mwzm.IsEnabled = false;
                sm.IsEnabled = false;
                zem.IsEnabled = false;
                dpsm.IsEnabled = false;
                ssm.IsEnabled = false;

            }
            sciChart.ChartModifier = new ModifierGroup(tm, rbzm, zpm, mwzm, sm, zem, dpsm, ssm); // New modifier assigned
        }

        /// <summary>
        /// Passes the mouse press straight on to OnGraphMousedown.
        /// </summary>
        private void SciChartUC_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGraphMousedown(sender, e);
        }

        public void EnableMarker(bool enable)
        {
            if (enable)
            {
                // Removing a handler that is not attached does nothing, so removing it first
                // leaves exactly one subscription however often marker mode is enabled.
                sciChart.MouseLeftButtonUp -= mouseClick; // Do not permit more than one allocated
                sciChart.MouseLeftButtonUp += mouseClick;
            }
            else
            {
                sciChart.MouseLeftButtonUp -= mouseClick;
            }
        }

        /// <summary>
        /// Places or moves two horizontal and two vertical limit lines. If any of the four bounds
        /// is NaN, all four are recomputed as the visible ranges inset by 5% on each side. For
        /// example, a visible X range of 0 to 100 gives vertical lines at 5 and 95.
        /// </summary>
        public void AddMarkers(int xAxisID = 0,
                                    double minGraphX = double.NaN, double maxGraphX = double.NaN,
                                    double minGraphY = double.NaN, double maxGraphY = double.NaN)
        {
            if (double.IsNaN(minGraphX) || double.IsNaN(minGraphY) || double.IsNaN(maxGraphX) || double.IsNaN(maxGraphY))
            {
                double xAxisMin     = (double)sciChart.XAxes[0].VisibleRange.Min;
                double xAxisMax     = (double)sciChart.XAxes[0].VisibleRange.Max;
                double yAxisMin     = (double)sciChart.YAxis.VisibleRange.Min;
                double yAxisMax     = (double)sciChart.YAxis.VisibleRange.Max;
                double xAxisRange   = xAxisMax - xAxisMin;
                double yAxisRange   = yAxisMax - yAxisMin;

                minGraphY = yAxisMin + yAxisRange * 0.05;
                maxGraphY = yAxisMax - yAxisRange * 0.05;

                minGraphX = xAxisMin + xAxisRange * 0.05;
                maxGraphX = xAxisMax - xAxisRange * 0.05;
            }
            // The name list works as the existence flag: the first call creates the four
            // annotations, and later calls only move the existing ones.
            if (annotation.Contains("HorizontalMarker1") == false)
            {
                HorizontalMarker1   = new HorizontalLineAnnotation();
                HorizontalMarker2   = new HorizontalLineAnnotation();
                VerticalMarker1     = new VerticalLineAnnotation();
                VerticalMarker2     = new VerticalLineAnnotation();

                // Stretch makes the horizontal line span the full plot width. IsEditable allows
                // the user to drag it, and the label shows its Y value on the left.
                HorizontalMarker1.HorizontalAlignment   = HorizontalAlignment.Stretch;
                HorizontalMarker1.ShowLabel             = true;
                HorizontalMarker1.Stroke                = Brushes.Red;
                HorizontalMarker1.StrokeThickness       = 2;
                HorizontalMarker1.LabelPlacement        = LabelPlacement.Left;
                HorizontalMarker1.IsEditable            = true;
                HorizontalMarker1.FontWeight            = FontWeights.Bold;
                HorizontalMarker1.Y1                    = minGraphY;
                HorizontalMarker1.Name                  = "HorizontalMarker1";
                
                HorizontalMarker2.HorizontalAlignment   = HorizontalAlignment.Stretch;
                HorizontalMarker2.ShowLabel             = true;
                HorizontalMarker2.Stroke                = Brushes.Red;
                HorizontalMarker2.StrokeThickness       = 2;
                HorizontalMarker2.LabelPlacement        = LabelPlacement.Left;
                HorizontalMarker2.IsEditable            = true;
                HorizontalMarker2.FontWeight            = FontWeights.Bold;
                HorizontalMarker2.Y1                    = maxGraphY;
                HorizontalMarker2.Name                  = "HorizontalMarker2";

                VerticalMarker1.VerticalAlignment   = VerticalAlignment.Stretch;
                VerticalMarker1.ShowLabel           = true;
                VerticalMarker1.Stroke              = Brushes.Blue;
                VerticalMarker1.StrokeThickness     = 2;
                VerticalMarker1.LabelPlacement      = LabelPlacement.Left;
                VerticalMarker1.IsEditable          = true;
                VerticalMarker1.FontWeight          = FontWeights.Bold;
                VerticalMarker1.X1                  = minGraphX;
                VerticalMarker1.Name                = "VerticalMarker1";
                
                VerticalMarker2.VerticalAlignment   = VerticalAlignment.Stretch;
                VerticalMarker2.ShowLabel           = true;
                VerticalMarker2.Stroke              = Brushes.Blue;
                VerticalMarker2.StrokeThickness     = 2;
                VerticalMarker2.LabelPlacement      = LabelPlacement.Left;
                VerticalMarker2.IsEditable          = true;
                VerticalMarker2.FontWeight          = FontWeights.Bold;
                VerticalMarker2.X1                  = maxGraphX;
                VerticalMarker2.Name                = "VerticalMarker2";

                // The vertical lines are bound to the requested X axis, so their X1 values are
                // read in that axis's units.
                VerticalMarker1.XAxisId = sciChart.XAxes[xAxisID].Id;
                VerticalMarker2.XAxisId = sciChart.XAxes[xAxisID].Id;
                
                // Names are added in the same order as the annotations below.
                annotation.Add(HorizontalMarker1.Name);
                // RemoveMarkers relies on these names being present to decide whether to remove
                // the four lines.
                annotation.Add(HorizontalMarker2.Name);
                annotation.Add(VerticalMarker1.Name);
                annotation.Add(VerticalMarker2.Name);
                
                // Adding the lines to the chart's annotation collection is what makes them visible
                // and draggable.
                sciChart.Annotations.Add(HorizontalMarker1);
                sciChart.Annotations.Add(HorizontalMarker2);
                sciChart.Annotations.Add(VerticalMarker1);
                sciChart.Annotations.Add(VerticalMarker2);

                // DragEnded fires once when a drag finishes, so notification happens at the end of
                // each move rather than continuously during the drag.
                HorizontalMarker1.DragEnded += hla_DragEnded;
                HorizontalMarker2.DragEnded += hla_DragEnded;
                VerticalMarker1.DragEnded += vla_DragEnded;
                VerticalMarker2.DragEnded += vla_DragEnded;
            }
            else
            {
                // Adjust the location of existing markers.
                HorizontalMarker1.Y1    = minGraphY;
                // The bounds are applied to the existing instances, so drag handlers stay attached
                // and nothing is duplicated.
                HorizontalMarker2.Y1    = maxGraphY;
                VerticalMarker1.X1      = minGraphX;
                VerticalMarker2.X1      = maxGraphX;
            }
        }

        /// <summary>
        /// The vertical and horizontal limit lines both report the end of a drag through
        /// OnMarkersDragging.
        /// </summary>
        private void vla_DragEnded(object sender, EventArgs e)
        {
            OnMarkersDragging();
        }

        private void hla_DragEnded(object sender, EventArgs e)
        {
            OnMarkersDragging();
        }

        /// <summary>
        /// Removes all four limit lines only when HorizontalMarker1's name is listed. Clearing the
        /// names lets the next AddMarkers build new instances.
        /// </summary>
        public void RemoveMarkers()
        {
            if (annotation.Contains("HorizontalMarker1"))
            {
                // Each marker is removed from sciChart.Annotations by instance, and its name from
                // the name list.
                sciChart.Annotations.Remove(VerticalMarker2);
                annotation.Remove("VerticalMarker2");
                sciChart.Annotations.Remove(VerticalMarker1);
                annotation.Remove("VerticalMarker1");
                sciChart.Annotations.Remove(HorizontalMarker2);
                annotation.Remove("HorizontalMarker2");
                sciChart.Annotations.Remove(HorizontalMarker1);
                annotation.Remove("HorizontalMarker1");
            }
        }

        /// <summary>
        /// Places a vertical line annotation (marker) at the nearest data point upon clicking on the chart.
        /// </summary>
        private void mouseClick(object s, MouseButtonEventArgs arg)
        {
            // Any exception during placement is swallowed, so a failed click leaves the marker
            // list empty.
            try
            {
                // Clears earlier click markers, so only one marker exists after each click.
                RemoveMarker();
                // The position is taken relative to the grid-lines panel, the plotting area, so
                // that XAxes[0] can turn the pixel into a data value.
                double mouseX   = arg.GetPosition((UIElement)sciChart.GridLinesPanel).X;
                double x        = (double)sciChart.XAxes[0].GetDataValue(mouseX);
                // Snaps the clicked value onto an actual X value of a plotted series.
                double newX     = GetNearestCurveX(x);

                VerticalLineAnnotation line1 = new VerticalLineAnnotation
                {
                    X1      = newX,
                    Style   = (Style)Resources["markerStyle"]
                };

                // The marker goes into sm.VerticalLines, which is the same list that
                // Slice_DragEnded, RemoveMarker and DisplayMarkerMessages read.
                sm.VerticalLines.Add(line1);
                // Re-snaps the line after it is dragged.
                line1.DragEnded += Slice_DragEnded;

                OnMarkerDrag?.Invoke(newX);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// This function adjusts the marker position if you drag/move the vertical line annotation (marker) to different data series.
        /// </summary>
        private void Slice_DragEnded(object sender, EventArgs e)
        {
            // Every line is snapped again, not only the one that was dragged, and the event is
            // raised once per line.
            for (int i = 0; i < sm.VerticalLines.Count; i++)
            {
                double newX = GetNearestCurveX((double)sm.VerticalLines[i].X1);
                sm.VerticalLines[i].X1 = newX;

                OnMarkerDrag?.Invoke(newX);
            }
        }

        //This function finds the nearest data point series (or curve) along x-axis.
        private double GetNearestCurveX(double hitPoint)
        {
            // Falls back to hitPoint itself when no snapping is possible.
            double newLocation = hitPoint;

            try
            {

                // Merges the X values of all series that hold double X and Y values. A series of
                // any other type leads to a NullReferenceException here, which is caught, and
                // hitPoint is returned unchanged.
                List<double> xvalues = new List<double>();

                foreach (IRenderableSeries s in sciChart.RenderableSeries)
                {
                    XyDataSeries<double, double> d = s.DataSeries as XyDataSeries<double, double>;
                    xvalues.AddRange(d.XValues);

                }
                // After sorting, FindIndex gets the first value above the hit. With values 1, 2, 4
                // and a hit of 2.6, currentPoint is 2 (value 4) and pastPoint is 1 (value 2). The
                // back delta is 0.6 and the front delta is 1.4, so the result is 2. On a tie the
                // lower value is chosen.
                xvalues.Sort();
                int currentPoint = xvalues.FindIndex(v => v > hitPoint);
                // With no value above the hit, the last value is used. With values 1, 2, 4 and a
                // hit of 5, the front delta is -1, so the result is 4. With an empty list,
                // xvalues[0] throws ArgumentOutOfRangeException, which is caught.
                if (currentPoint == -1)
                    currentPoint = xvalues.Count - 1;
                // When the hit lies below every value, both indexes are 0, so the first value is
                // returned.
                int pastPoint = currentPoint > 1 ? currentPoint - 1 : 0;
                double backdelta = (double)(hitPoint - xvalues[pastPoint]);
                double frontDelta = (double)(xvalues[currentPoint] - hitPoint);
                newLocation = backdelta <= frontDelta ? xvalues[pastPoint] : xvalues[currentPoint];
            }
            catch (System.NullReferenceException ex)
            {
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
            }
            return newLocation;
        }

        /// <summary>
        /// This function gets the delegate function from each module that calculates the spectroscopic factor.
        /// Since we don't know what modules in the future use this class and what kind of function it they use
        /// for calculation, we are going to pass the function into this module.
        /// </summary>
        public void InitializeGetMarkerMessagesFunc(Func<double[],double[],string[]> getMarkerMessages)
        {
            // Stores the caller's calculation. GetMarkerMessages invokes it directly, so calling
            // it before this method throws NullReferenceException.
            this.getMarkerMessages = getMarkerMessages;
        }

        public string[] GetMarkerMessages(double[] x, double[] y)
        {
            return getMarkerMessages(x, y);
        }

        /// <summary>
        /// This function will display all x and y values on the annotation list,
        /// and then call the function pointer which is given earlier to calculate the area.
        /// Currently, this function uses and pass all annotations (markers) which are 
        /// added by the user.
        /// </summary>
        private void DisplayMarkerMessages()
        {
            try
            {
                // The x and y arrays run in parallel, with one entry for each marker in
                // sm.VerticalLines, in list order.
                double[] x = new double[sm.VerticalLines.Count];
                double[] y = new double[sm.VerticalLines.Count];

                for (int i = 0; i < sm.VerticalLines.Count; i++)
                {
                    SeriesInfo info = GetPointFromVerticalLineAnnotation(sm.VerticalLines[i]);
                    x[i] = (double)info.XValue;
                    y[i] = (double)info.YValue;
                }

                // The injected function turns the marker points into display lines, and the list
                // box is rebuilt from them. If a NullReferenceException is thrown before Clear,
                // the old items stay.
                string[] messages = GetMarkerMessages(x, y);
                hitTestListbox.Items.Clear();

                for (int i = 0; i < messages.Length; i++)
                {
                    ListBoxItem item = new ListBoxItem
                    {
                        Content = messages[i]
                    };
                    hitTestListbox.Items.Add(item);
                }
            }
            catch (System.NullReferenceException ex)
            {
            }
        }

        private SeriesInfo GetPointFromVerticalLineAnnotation(VerticalLineAnnotation vLine)
        {
            try
            {
                double x = (double)vLine.X1;
                // Converts the data value into a pixel coordinate on the primary X axis.
                x = sciChart.XAxes[0].GetCurrentCoordinateCalculator().GetCoordinate(x); // convert data value to coordinate
                return null;
            }
            catch (System.NullReferenceException ex)
            {
                return null;
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                return null;
            }
        }

        public void RemoveMarker()
        {
            // Removes from the end backwards, so each RemoveAt leaves the indexes still to be
            // visited unchanged.
            for (int i = sm.VerticalLines.Count - 1; i >= 0; i--)
            {
                sm.VerticalLines.RemoveAt(i);
            }
        }

        /// <summary>
        /// This function deletes the selected vertical line annotation (marker).
        /// </summary>
        public void DeleteMarker()
        {
            // Copies the selection into a list before any removal, so the count check and the loop
            // work on a fixed set.
            List<VerticalLineAnnotation> selectedLines = GetSelectedAnnotations().ToList();
            if (selectedLines.Count == 0)
            {
                // With no selection but markers present, the user is asked whether to remove them
                // all, and nothing changes unless they answer Yes.
                if (sm.VerticalLines.Count > 0)
                {
                    MessageBoxResult result = MessageBox.Show("No Marker Selected, Remove All?", "Remove All Markers?", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Goes from the highest index downwards, removing each marker's instance
                        // from the chart's annotations.
                        for (int i = sm.VerticalLines.Count - 1; i >= 0; i--)
                        {
                            sciChart.Annotations.Remove(sm.VerticalLines[i]);
                        }
                    }
                }
            }
            else
            {
                foreach (VerticalLineAnnotation line in selectedLines)
                {
                    sciChart.Annotations.Remove(line);
                }
            }
            // Runs in every branch, so the message list is rebuilt even when nothing was removed.
            DisplayMarkerMessages();
        }

        #endregion Markers
        /// <summary>
        /// Sets the axis maxima and titles. The primary maximum is offset by xAxisShift, but the
        /// secondary maximum is not.
        /// </summary>
        public void SetAxes(double x1Max, string x1Unit, double x2Max, string x2Unit, string yUnit)
        {
            try
            {
                sciChart.XAxes[0].VisibleRange.Max = x1Max + xAxisShift;
                sciChart.XAxes[0].AxisTitle = x1Unit;

                // Secondary x-axis is only visible if it has been specified so
                if (sciChart.XAxes[1].Visibility == Visibility.Visible)
                {
                    sciChart.XAxes[1].VisibleRange.Max = x2Max;
                    sciChart.XAxes[1].AxisTitle = x2Unit;
                }
                // If XAxes[1] does not exist, the exception is caught before this line, so the Y
                // title stays unchanged.
                sciChart.YAxis.AxisTitle = yUnit;
            }
            catch (System.NullReferenceException ex)
            {
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
            }
        }

        public void Clear(string name)
        {
            // A single empty series instance is shared by every curve that matches the name.
            XyDataSeries<double, double> dataSeries = new XyDataSeries<double, double>();
            IEnumerable<IRenderableSeries> data = GetAllCurves(name);
            foreach (IRenderableSeries series in data)
            {
                series.DataSeries = dataSeries;
            }

            // firstRun is reset only when exactly one curve matched. If none or several matched,
            // the flag is left as it was.
            if (data.Count() == 1)
            {
                firstRun = true;
            }
        }

        /// <summary>
        /// Reports the visible ranges through the ref parameters. If a NullReferenceException is
        /// thrown, the values assigned before it remain, and the rest keep what the caller passed
        /// in.
        /// </summary>
        public void GetGraphMinMaxScale(ref double minX, ref double maxX, ref double minY, ref double maxY, int xAxisId = 0)
        {
            try
            {
                minX = (double)sciChart.XAxes[xAxisId].VisibleRange.Min;
                maxX = (double)sciChart.XAxes[xAxisId].VisibleRange.Max;
                minY = (double)sciChart.YAxis.VisibleRange.Min;
                maxY = (double)sciChart.YAxis.VisibleRange.Max;
            }
            catch (System.NullReferenceException ex)
            {
            }
        }

        public void UpdateXHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2,
                                            double[,] grid, ref double stdDeviation, ref double histRange, int xAxisId = 0)
        {
            Dictionary<double, double> distribution = GenerateHistogram.UpdateXHistogram(minX, maxX, minY, maxY, markerX1, markerX2, markerY1, markerY2,
                                                                            grid, xAxisId = 0);

            // Sums every grid cell as the total weight. A 2x2 grid of 1, 2, 3 and 4 gives 10.
            double total = 0;
            for(int row=0; row<grid.GetLength(0); row++)
            {
                for(int col=0; col<grid.GetLength(1); col++)
                {
                    total += grid[row, col];
                }
            }
            stdDeviation = MathFunctions.Weighted_Std(distribution.Keys.ToList(), distribution.Values.ToList(), total);


            // Finds the first and last keys with a non-zero count, in the order the dictionary
            // enumerates them. For example, keys 0 to 3 with counts 0, 5, 3, 0 give min 1, max 2
            // and a range of 1. If every count is zero, the range is NaN.
            double min = double.NaN;
            double max = double.NaN;
            foreach(var pair in distribution)
            {
                if (pair.Value != 0)
                {
                    if (double.IsNaN(min))
                        min = pair.Key;
                    max = pair.Key;
                }
            }
            histRange = max - min;


            Draw("XHistogram", distribution.Keys.ToArray(), distribution.Values.ToArray(), InitialGraphType.Histogram);
            // The X view is limited to the marker span. The Y view goes from 0 to the largest
            // count plus 5% of the count spread; counts from 0 to 5 give a top of 5.25.
            sciChart.XAxes[0].VisibleRange.SetMinMax(markerX1, markerX2);
            sciChart.YAxis.VisibleRange.SetMinMax(0, distribution.Values.Max() + (distribution.Values.Max() - distribution.Values.Min()) * 0.05);
        }

        /// <summary>
        /// Sets tick spacing from the visible ranges: one fifth for the primary X axis, one tenth
        /// for the secondary one and one eighth for Y. For example, a primary X range of 0 to 100
        /// gives a step of 20.
        /// </summary>
        public void SetAxesSteps()
        {
            try
            {
                // Horizontal axis steps
                // If axis is invisble, don't bother, will define major delta later when become visible
                if (sciChart.XAxes[0].Visibility == Visibility.Visible)
                {
                    sciChart.XAxes[0].MajorDelta 
                        = ((double)sciChart.XAxes[0].VisibleRange.Max - (double)sciChart.XAxes[0].VisibleRange.Min) / 5;                       
                }

                // If the second axis is missing, the exception skips the Y step as well.
                if (sciChart.XAxes[1].Visibility == Visibility.Visible)
                {    
                    sciChart.XAxes[1].MajorDelta
                        = ((double)sciChart.XAxes[1].VisibleRange.Max - (double)sciChart.XAxes[1].VisibleRange.Min) / 10;
                }

                // Vertical axis steps
                sciChart.YAxis.MajorDelta 
                    = ((double)sciChart.YAxis.VisibleRange.Max - (double)sciChart.YAxis.VisibleRange.Min) / 8;
            }
            catch (System.NullReferenceException ex)
            {
            }
            catch(System.ArgumentOutOfRangeException ex)
            {

            }

        }
    }
}
