/*
 * Hosts one measurement graph view: a panel of selectable measurements, a chart with one x axis
 * and shared y axes, a timeline slider, one check box per channel and a channel details panel.
 * Incoming frames are appended to a lock-guarded history list, turned into per-channel x/y series
 * by BaseMeasurement objects indexed by channel id and measurement, and drawn through the graph
 * manager, while the newest values feed the details panel. Measurements move between AVAILABLE,
 * UNAVAILABLE and DISABLED as they are put on or taken off an axis, and the allowed combinations
 * are the intersection of their combination groups. JTOL and ITOL views overlay their own
 * controls, and JTOL runs a dispatcher timer that pulses a shared lock on each tick. Several
 * static fields, such as selection lists, axis usage counts and point counters, are shared by
 * every instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Linq;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.MeasurementController;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.Converters;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Media.Effects;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.Interfaces;
using SciChart.Charting.Model.DataSeries;
using System.ComponentModel;
using SciChart.Charting.Visuals.Annotations;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for BaseMeasurementLayout.xaml
    /// </summary> 
    public partial class BaseMeasurementLayout : UserControl, IGraphUpdater
    {
        /// <summary>
        /// Prefix of per-channel curve and check box names when channels are not combined;
        /// GetChannelName turns channel index 2 into "CH3".
        /// </summary>
        const string CHANNELPREFIX = "CH";
        /// <summary>
        /// Size of every per-channel frame array built here, so channel ids used as indexes must
        /// stay below 16.
        /// </summary>
        public const int MAXCHANNELS = 16;
        private int yInd;

        /// <summary>
        /// Plain x/y pair; the Points array below is sized by MAXCHANNELS and every slot starts out
        /// null.
        /// </summary>
        public class JtolJoints
        {
            double x;
            double y;
            public double X
            {
                get { return x; }
                set { x = value; }
            }
            public double Y
            {
                get { return y; }
                set { y = value; }
            }
            public JtolJoints(double x, double y)
            {
                this.x = x;
                this.y = y;
            }
        }
        /// <summary>
        /// Default refresh period in milliseconds until the Interval setter replaces it.
        /// </summary>
        int interval_ = 500; //refresh time of the measurement in ms
    /// <summary>
    /// Setting the interval also pushes the new value into each IntervalMeasurement already created
    /// for the channels, through UpdateMeasurementsInterval.
    /// </summary>
    public int Interval
        {
            get
            {
                return interval_;
            }
            set
            {
                interval_ = value;
                UpdateMeasurementsInterval(value);
            }
        }



        public static bool OFFISCheck = false;
        public static bool isBER = false;
        /// <summary>
        /// Counts the points AddPoints has plotted in JTOL automatic mode; it is static, so all
        /// layouts share one count, and groups of four consecutive points form one step of the
        /// sweep.
        /// </summary>
        public static int Current_Point = 0;
        /// <summary>
        /// Static suffix that makes each single-point series added by AddPoints get a unique curve
        /// name.
        /// </summary>
        public static int NextPointID = 0;
        /// <summary>
        /// One entry per group of four automatic JTOL points, holding the point that the connecting
        /// line is drawn through; it has ten slots.
        /// </summary>
        public static Point[] AllPt = new Point[10];
        private JtolJoints[] Points { get; set; }
        /// <summary>
        /// Every layout adds its JTOL and ITOL control instances here in its constructor.
        /// </summary>
        public static List<UC_JtolControls> All_jtol = new List<UC_JtolControls>();
        public static List<UC_ItolControls> All_itol = new List<UC_ItolControls>();
        public static List<int> GEnabledChannels = new List<int>();

        /// <summary>
        /// Values parsed from the JTOL/ITOL text boxes by the change handlers below; they are
        /// virtual so derived views can react when they are set.
        /// </summary>
        protected virtual double frequencyJtol { get; set; }
        protected virtual double uiFinishJtol { get; set; }
        protected virtual double uiStartJtol { get; set; }
        protected virtual double uiStepsJtol { get; set; }
        protected virtual double berTimeJtol { get; set; }
        protected virtual double targetBerJtol { get; set; }
        protected virtual bool modeJtol { get; set; }
        protected virtual bool automaticModeJtol { get; set; }

        protected virtual double targetBerItol { get; set; }
        public UC_JtolControls jtol = new UC_JtolControls();
        public UC_ItolControls itol = new UC_ItolControls();

        /// <summary>
        /// Callbacks raised for owners of this layout when the JTOL/ITOL controls change; each is
        /// invoked with the null-conditional operator, so leaving one unset is allowed.
        /// </summary>
        public Action<bool> ManualSelected;
        public Action<List<double>, List<double>> BaseonAutomatic_xlaui4_rd_caui4Changed;
        /// <summary>
        /// Static copies of the most recently changed JTOL/ITOL controls; AddPoints and Timer_Tick
        /// read the JTOL one, so it must have been set by a change handler before they run.
        /// </summary>
        public static UC_JtolControls UC_JtolCon;
        public Action<UC_JtolControls> BaseMeasurementLayout_OnValueChnaged;
        public static UC_ItolControls UC_ItolCon;
        public Action<UC_ItolControls> BaseMeasurementLayout_OnItolValueChnaged;

        /// <summary>
        /// Makes the FEC link-to-channel mapping in AddChannelGraph be built only on its first call
        /// with FEC enabled.
        /// </summary>
        private bool isFirstTime = true;
        /// <summary>
        /// Maps a link index to the rx channel whose lock state decides whether that link's points
        /// are drawn in FEC mode.
        /// </summary>
        private Dictionary<int, int> LinkMapping = new Dictionary<int, int>();
        /// <summary>
        /// Cleared while the user drags the history marker so incoming data does not overwrite the
        /// details shown for the marker position; RemoveMarker sets it back.
        /// </summary>
        public bool AutoUpdateDetails = true;

        /// <summary>
        /// Draws a fixed-colour line annotation from the given coordinate arrays on the first
        /// graph, ignoring the measurement argument.
        /// </summary>
        public void AddLine(string line, BoardModel.MEASUREMENTSCONTROL measurement, double[] x_points, double[] y_points)
        {
            // Dispatcher.Invoke runs the drawing on the UI thread and blocks the calling thread
            // until it finishes, so acquisition threads can call this.
            Dispatcher.Invoke(new Action(() =>
            {
                graphManager.graphs[0].AddAnnotation(line, BriroZo.AnnotationType.Line, System.Windows.Media.Color.FromRgb(173, 216, 230), false, x_points, y_points);
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Plots one JTOL result point, green when it passed and red when it failed, styled from
        /// the measurement's curve settings and placed on the measurement's y axis.
        /// </summary>
        public void AddPoints(int ch, MEASUREMENTSCONTROL measurement, double x_points, double y_points, bool isPassed)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // The y axis is looked up by the name the measurement maps to, so that axis must
                // already exist on the graph for the style to point at it.
                string yAxisName = MeasurementDetails.MeasurementsControlMapping[measurement].GetAxisName();
                var yaxisId = graphManager.graphs[0].GetYAxisId(yAxisName);

                BriroZo.CurveStyle style = new BriroZo.CurveStyle()
                {
                    annotationType = MeasurementDetails.MeasurementsControlMapping[measurement].curveInfo.annotationType,
                    pointMarker = MeasurementDetails.MeasurementsControlMapping[measurement].curveInfo.pointMarker,
                    Opacity = MeasurementDetails.MeasurementsControlMapping[measurement].curveInfo.opacity,
                    dashArray = MeasurementDetails.MeasurementsControlMapping[measurement].curveInfo.dashArray,
                    color = (isPassed ? System.Windows.Media.Color.FromRgb(61, 236, 55) : Colors.Red),
                    Fill = MeasurementDetails.MeasurementsControlMapping[measurement].curveInfo.fill,
                    
                    YAxisIndex = yaxisId,
                };
                // In automatic mode each sweep step is reported as four consecutive points; the
                // group index is (Current_Point - 1) / 4, so calls 1 to 4 fill AllPt[0], calls 5
                // to 8 fill AllPt[1], and so on.
                if (UC_JtolCon.rd_automatic.IsChecked == true)
                {
                    // Incremented before use, so the first call makes Current_Point 1 and selects
                    // group 0.
                    Current_Point++;
                    if ((Current_Point - 1) % 4 == 0)
                    {
                        // The first point of a group seeds the group with its x and the preset
                        // automatic UI value for that group, so a group with no pass still has a
                        // point to connect.
                        AllPt[(Current_Point - 1) / 4] = new Point(x_points, UC_JtolCon.JitterTolerance_AutomaticUIValue[(Current_Point - 1) / 4]);
                    }
                    if (isPassed == true)
                    {
                        // A passing point replaces the group's point with the measured
                        // coordinates; a later pass in the same group overwrites an earlier one.
                        AllPt[(Current_Point - 1) / 4] = new Point(x_points, y_points);

                    }
                    // At the end of every group after the first, joins the previous group's point
                    // to the current one; at Current_Point 8 this uses AllPt[(8 - 4) / 4 - 1] =
                    // AllPt[0] and AllPt[8 / 4 - 1] = AllPt[1].
                    if (Current_Point > 4 && Current_Point % 4 == 0)
                    {
                        double[] x1 = { AllPt[(Current_Point - 4) / 4 - 1].X, AllPt[(Current_Point) / 4 - 1].X };
                        double[] y1 = { AllPt[(Current_Point - 4) / 4 - 1].Y, AllPt[(Current_Point) / 4 - 1].Y };
                        graphManager.graphs[0].AddAnnotation("Line_" + ch.ToString() + "_" + Current_Point.ToString(), BriroZo.AnnotationType.Line, (MeasurementDetails.MeasurementsControlMapping[measurement].curveInfo.color != null ? MeasurementDetails.MeasurementsControlMapping[measurement].curveInfo.color.Value : !Appearance.DarkTheme ? MeasurementDetails.colorsLight[ch] : MeasurementDetails.colors[ch]), false, x1, y1);
                    }

                }


                // Hover metadata shows FM frequency, UI value (marked as steps in manual mode),
                // BER, the pass/fail verdict, and a percentage from the JTOL table only for
                // automatic passing points ("-" in manual mode, NaN text on failure).
                BriroZo.MyMetadata metadata = new BriroZo.MyMetadata(MainElements.GetInstance().BaseBoard.allJTOLTable.FMFrequency.ToString() + " KHz", MainElements.GetInstance().BaseBoard.allJTOLTable.UIFrequency.ToString() + (UC_JtolCon.IsManual ? " (steps)" : " UI"), MainElements.GetInstance().BaseBoard.allJTOLTable.BERValue.ToString(), (isPassed ? "Pass" : "Fail"), (UC_JtolCon.IsManual ? "-" : (isPassed ? AllMeasurementsTable.CalPerc(MainElements.GetInstance().BaseBoard.allJTOLTable.allMeasurment[2], MainElements.GetInstance().BaseBoard.allJTOLTable.allMeasurment[1]).ToString() : (double.NaN).ToString())));
                // Each point becomes its own one-element series named by measurement, channel and
                // NextPointID, so points never append to each other.
                graphManager.graphs[0].AddSeries(GetCurveName(measurement, ch) + NextPointID.ToString(), new double[] { x_points }, new double[] { y_points }, true,
                                    style, metadata, 1, 2);
                // Advanced after every point so the next series name differs.
                NextPointID++;
                graphManager.RefreshGraphWithoutAxisChange();
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Returns the timeline to its initial state: no points, maximized, anchored at the newest
        /// data, no drag in progress, and a window as wide as the current WindowSize; the
        /// acquisition manager is told to reset its slider data too.
        /// </summary>
        public void ResetTimeLine()
        {
            timeline.NumberOfPoints = 0;
            timeline.WindowStart = 0;
            timeline.KeepMaximized = true;
            timeline._isAnchored = true;
            timeline._isSizingLeft = false;
            timeline._isSizingRight = false;
            timeline._isMoving = false;
            timeline._visiblePoints = 0;
            timeline.FirstTimeMaximized = false;
            timeline.CurrentWindowWidth = WindowSize;
            BaseBoardGUI._acquisitionManager.SetSliderData(0, 0,true,true);
        }

        /// <summary>
        /// Plots a batch of frames and then refreshes the details panel; a NullReferenceException
        /// anywhere in the batch ends the update without an error.
        /// </summary>
        public virtual void UpdateMeasurementsDisplay(List<FrameContent> frameContent, MeasurementPoints[] measurementPoints, int ct, bool append, bool remove, bool enable)
        {
            try
            {
                // Plotting happens before the details check, so curves are updated even when no
                // details panel has been created yet.
                AddChannelsMeasurementsData(frameContent, measurementPoints, ct, append, remove, enable);
                // The details panel exists only after UpdateAcquisitionControls has seen a Running
                // state.
                if (baseChannelDetails == null)
                {
                    return;
                }



                if (frameContent.Count > 0)
                {
                    for (int i = 0; i < frameContent.Count; i++)
                    {
                        if (AutoUpdateDetails)
                        {
                            // FEC and SER views show per-link values, all other views per-channel
                            // values; every frame in the batch is pushed in turn, so the panel
                            // ends up showing the last one.
                            if ((measurementsView_.measurement == MEASUREMENTSVIEW.FEC || measurementsView_.measurement == MEASUREMENTSVIEW.SER))
                                baseChannelDetails.UpdateChannelDetails(frameContent[i].linkFrame);
                            else
                                baseChannelDetails.UpdateChannelDetails(frameContent[i].channelFrame);
                        }
                    }
                }
            }
            catch (System.NullReferenceException ) { }
        }

        /// <summary>
        /// Empty hook for JTOL table results; derived views override it.
        /// </summary>
        public virtual void UpdateMeasurementJtol( int Ch, BaseBoardGUI.AllJTOLTable elements)
        {
              
        } 


        /// <summary>
        /// Empty hook for ITOL table results; derived views override it.
        /// </summary>
        public virtual void UpdateMeasurementItol(BaseBoardGUI.AllITOLTable elements1, BaseBoardGUI.AllITOLTable elements2)
        {

        }
        /// <summary>
        /// Grows the timeline's point count by the number of frames and then plots the points;
        /// while the timeline is kept maximized, it also detects the frame where the bit count
        /// first outgrows the current window width.
        /// </summary>
        protected virtual void AddChannelsMeasurementsData(List<FrameContent> frameContent, MeasurementPoints[] measurementPoints, int ct, bool append, bool remove, bool enable)
        {
            // The filter below reads BIT_COUNT from channel frames in BER views and link frames
            // otherwise, and checks with >= while the scan below uses a strict >.
            if (timeline.KeepMaximized && frameContent.Count > 0)
            {
                // BER views read the per-channel frames and all other views read the per-link
                // frames. Null frames and frames without a bit count (emulator FEC links) are
                // skipped before BIT_COUNT is read.
                if (frameContent.SelectMany(s => measurementsView_.measurement == MEASUREMENTSVIEW.BER?s.channelFrame:s.linkFrame)
                                .Where(c => c != null && c.ContainsKey(MEASUREMENTSCONTROL.BIT_COUNT))
                                .Select(s => s[MEASUREMENTSCONTROL.BIT_COUNT])
                                .Where(s => s>= timeline.CurrentWindowWidth)
                                .Count() > 0)
                {
                    // count ends as the 1-based position of the first frame whose bit count is
                    // above the window width, or as the frame total when none is strictly above.
                    int count = 0;
                    foreach(var item in frameContent)
                    {
                        count++;
                        // BER views test the channel frames and other views the link frames,
                        // matching the filter above.
                        if (measurementsView_.measurement == MEASUREMENTSVIEW.BER)
                        {
                            if(item.channelFrame.Where(s => s != null && s.ContainsKey(MEASUREMENTSCONTROL.BIT_COUNT) && s[MEASUREMENTSCONTROL.BIT_COUNT] > timeline.CurrentWindowWidth).Count() ==0)
                            {
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else if(item.linkFrame.Where(s => s != null && s.ContainsKey(MEASUREMENTSCONTROL.BIT_COUNT) && s[MEASUREMENTSCONTROL.BIT_COUNT] > timeline.CurrentWindowWidth).Count() !=0)
                        {
                            break;
                        }
                    }
                    // The two additions sum to frameContent.Count, the same growth as the other
                    // branches; with 5 frames and the third one exceeding, count is 3 and the
                    // count grows by 4 and then by 1. KeepMaximized is cleared between them so the
                    // timeline stops growing with the data.
                    timeline.NumberOfPoints += count + 1;
                    timeline.KeepMaximized = false;
                    timeline.NumberOfPoints += (frameContent.Count - count - 1);
                }
                else
                {
                    // Both non-overflow paths grow the point count by exactly one per frame.
                    timeline.NumberOfPoints += frameContent.Count;
                }
            }
            else
            {
                timeline.NumberOfPoints += frameContent.Count;
            }

            // The plotting passes the channel/link id ct through to AddChannelGraph.
            AddChannelGraph(ct, measurementPoints, append, remove, enable);
        }
        /// <summary>
        /// Draws a batch of MeasurementPoints, each carrying a channel or link id, one measurement
        /// and its x/y arrays, then widens each touched y axis to fit the batch's values.
        /// </summary>
        protected void AddChannelGraph(int ch, MeasurementPoints[] measurementPoints, bool Append, bool remove, bool enable)
        {
            // The enable flag only dims and locks the timeline; points are still drawn when it is
            // false.
            if (enable)
            {
                timeline.InnerTimeLine.IsEnabled = true;
                timeline.InnerTimeLine.Opacity = 1;
            }
            else
            {
                timeline.InnerTimeLine.IsEnabled = false;
                timeline.InnerTimeLine.Opacity = 0.7;
            }
            // Start at the opposite extremes so the first item with positive x values replaces
            // them.
            double xMin = Double.MaxValue, xMax = Double.MinValue;
            Dictionary<int, List<double>> enabledChannels = new Dictionary<int, List<double>>();

            foreach (MeasurementPoints item in measurementPoints)
            {
                if (item != null && item.ChannelId <= MainElements.GetInstance().BaseBoard.rxList.Count -1 && MainElements.GetInstance().BaseBoard.rxList[item.ChannelId].ChannelLock)
                {
                    if (enabledChannels.ContainsKey(item.ChannelId))
                    {
                        enabledChannels[item.ChannelId].AddRange(item.X);
                    }
                    else
                    {
                        enabledChannels.Add(item.ChannelId, new List<double>(item.X));
                    }
                }
            }
            Dictionary<int, double> yAxismin = new Dictionary<int, double>();
            Dictionary<int,double> yAxismax = new Dictionary<int, double>();
            // With FEC on, ChannelId is read as a link index, and the link has to be traced back
            // to a physical rx channel to test its lock.
            if (isFirstTime&& MainElements.GetInstance().BaseBoard.configUser.FECmode !=FECMODE.NONE)
            {
                // Each link owns 8 / MaxLinks consecutive channels; with MaxLinks 2, channels 0 to
                // 3 map to link 0 and 4 to 7 to link 1, and the highest locked channel of a group
                // is the one kept.
                for (int i = 0; i < MainElements.GetInstance().BaseBoard.rxList.Count; i++)
                {
                    if (MainElements.GetInstance().BaseBoard.rxList[i].ChannelLock)
                        LinkMapping[i / (8 / MainElements.GetInstance().BaseBoard.measView.MaxLinks)] = i;
                }
                isFirstTime = false;
            }
            // Null entries in the array are skipped.
            for (int i = 0; i < measurementPoints.Length; i++)
            {

                if (measurementPoints[i] == null)
                    continue;
                // xMin and xMax come from the current item's positive x values only, so they are
                // replaced per item rather than merged across items; with X {0, 2, 5, 9} they
                // become 2 and 9.
                if (measurementPoints[i].X.Where(s => s > 0).Count() != 0)
                {
                    xMin = measurementPoints[i].X.Where(s => s > 0).Min();
                    xMax = measurementPoints[i].X.Where(s => s > 0).Max();
                }
                // Points are drawn only when both arrays are non-empty and NaN-free and the
                // channel's check box is on; enabledChannelDisplay is built in
                // UpdateAcquisitionControls, so nothing is drawn before the first Running state.
                if (!measurementPoints[i].X.Contains(Double.NaN) && !measurementPoints[i].Y.Contains(Double.NaN) && measurementPoints[i].X.Length != 0 && measurementPoints[i].Y.Length != 0 && enabledChannelDisplay != null && enabledChannelDisplay[measurementPoints[i].ChannelId])
                {
                    // In FEC mode the link must be mapped and its traced channel locked; otherwise
                    // ChannelId indexes rxList directly and that channel must be locked.
                    if (MainElements.GetInstance().BaseBoard.configUser.FECmode != FECMODE.NONE)
                    {
                        if(!LinkMapping.ContainsKey(measurementPoints[i].ChannelId)) 
                            continue;
                        if (!MainElements.GetInstance().BaseBoard.rxList[LinkMapping[measurementPoints[i].ChannelId]].ChannelLock)
                            continue;
                    }
                    else if (!MainElements.GetInstance().BaseBoard.rxList[measurementPoints[i].ChannelId].ChannelLock)
                        continue;
                    // Measurements absent from the mapping have no axis or style and are skipped.
                    if (enabledChannelDisplay[measurementPoints[i].ChannelId] && BoardModel.MeasurementDetails.MeasurementsControlMapping.ContainsKey(measurementPoints[i].measurement))
                    {
                        string yAxisName = MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].GetAxisName();
                        int yAxis = graphManager.graphs[0].GetYAxisId(yAxisName);
                        if (yAxis >= 0)
                        {
                            // Only measurements the user has put on a y axis are drawn, even when
                            // the frame carries others.
                            if (AddedMeas.Find(m => m.MeasurementEnum == measurementPoints[i].measurement) != null)
                            {
                                // Per-axis minimum and maximum are gathered across every drawn
                                // point set so the range set after the loop fits all of them.
                                if(yAxismin.ContainsKey(yAxis))
                                {
                                    yAxismin[yAxis] = Math.Min(yAxismin[yAxis], measurementPoints[i].Y.Min());
                                }
                                else
                                { 
                                    yAxismin.Add(yAxis, measurementPoints[i].Y.Min());
                                }

                                if (yAxismax.ContainsKey(yAxis))
                                {
                                    yAxismax[yAxis] = Math.Max(yAxismax[yAxis], measurementPoints[i].Y.Max());
                                }
                                else
                                {
                                    yAxismax.Add(yAxis, measurementPoints[i].Y.Max());
                                }
                                // An explicit curve colour in the measurement settings wins;
                                // otherwise the colour comes from the per-channel palette that
                                // matches the light or dark theme.
                                BriroZo.CurveStyle style = new BriroZo.CurveStyle()
                                {
                                    annotationType = MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].curveInfo.annotationType,
                                    pointMarker = MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].curveInfo.pointMarker,
                                    Opacity = MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].curveInfo.opacity,
                                    dashArray = MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].curveInfo.dashArray,
                                    color = (MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].curveInfo.color != null ? MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].curveInfo.color.Value : !Appearance.DarkTheme ? MeasurementDetails.colorsLight[measurementPoints[i].ChannelId] : MeasurementDetails.colors[measurementPoints[i].ChannelId]),
                                    Fill = MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].curveInfo.fill,
                                    YAxisIndex = yAxis,
                                };
                                // A full redraw resets the timeline window to the span of positive
                                // x values, so for X {0, 2, 5, 9} the width becomes 7.
                                if (!Append)
                                {
                                    timeline.CurrentWindowWidth = (long)(xMax - xMin);
                                    Console.WriteLine(timeline.CurrentWindowWidth);
                                }
                                // Measurement enum values from 40 to 101 always replace their
                                // series (append false) instead of appending to it.
                                bool win = ((int)measurementPoints[i].measurement >= 40 && (int)measurementPoints[i].measurement <= 101);

                                // Both calls pass the window width and the x bounds so the graph
                                // can trim or scale the series.
                                if (!win)
                                    graphManager.graphs[0].AppendSeries(GetCurveName(measurementPoints[i].measurement, measurementPoints[i].ChannelId), measurementPoints[i].X, measurementPoints[i].Y, Append,
                                            style, remove, MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].Opacity, MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].StrokeThickness, timeline.CurrentWindowWidth, xMin, xMax);
                                else
                                    graphManager.graphs[0].AppendSeries(GetCurveName(measurementPoints[i].measurement, measurementPoints[i].ChannelId), measurementPoints[i].X, measurementPoints[i].Y, false,
                                            style, remove, MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].Opacity, MeasurementDetails.MeasurementsControlMapping[measurementPoints[i].measurement].StrokeThickness, timeline.CurrentWindowWidth, xMin, xMax);
                            }
                        }
                    }
                }
            }
            // The graph titled "SER" keeps its own y ranges and skips the padding below.
            if ((graphManager.graphs[0] as BriroZo.SciChartGraph).Title == "SER")
                return;
            // Each axis gets 5% of its span added above and below, since offset / ActualHeight
            // reduces to 0.05; values from 2 to 12 give a range of 1.5 to 12.5.
            foreach (var item in yAxismin)
            {
                double dif = yAxismax[item.Key] - item.Value;
                var offset = ((graphManager.graphs[0] as BriroZo.SciChartGraph).sciChart.ActualHeight) * 0.05;
                (graphManager.graphs[0] as BriroZo.SciChartGraph).SetVisibleRange(item.Key, item.Value - dif * offset / ((graphManager.graphs[0] as BriroZo.SciChartGraph).sciChart.ActualHeight), yAxismax[item.Key] + dif * offset / ((graphManager.graphs[0] as BriroZo.SciChartGraph).sciChart.ActualHeight));
            }
        }

        /// <summary>
        /// The measurement on the x axis; assigning it refreshes the warning message and, when
        /// non-null, loads its moving-window limits into the zoom popup.
        /// </summary>
        protected MeasurementControl xAxis
        {
            get
            {
                return xAxis_;
            }
            set
            {
                xAxis_ = value;
                UpdateWarningMsgVisibility();
                // WindowSize is reset to the new axis' minimum window size, so a window chosen for
                // the previous x axis is discarded.
                if (xAxis_ != null)
                {
                    WindowSizeMin = MeasurementDetails.MeasurementsControlMapping[xAxis_.MeasurementEnum].MovingWindowSettings.minimumSize;
                    WindowSizeUnit = MeasurementDetails.MeasurementsControlMapping[xAxis_.MeasurementEnum].MovingWindowSettings.GetTypeName();
                    WindowSize = MeasurementDetails.MeasurementsControlMapping[xAxis_.MeasurementEnum].MovingWindowSettings.minimumSize;
                    UnitFactor = MeasurementDetails.MeasurementsControlMapping[xAxis_.MeasurementEnum].MovingWindowSettings.factor;
                }
            }
        }
        /// <summary>
        /// True unless the zoom popup is set to a moving window.
        /// </summary>
        protected bool ShowAllGraph
        {
            get
            {
                return !berZoomOptionsDisplay.IsMovingWinow;
            }
        } 
        protected string WindowSizeUnit
        {
            set
            {
                berZoomOptionsDisplay.WindowSizeUnit = value;
            }
        }
        protected int WindowSizeMin
        {
            set
            {
                berZoomOptionsDisplay.WindowSizeMin = value;
            }
        }
        protected int UnitFactor
        {
            set
            {
                berZoomOptionsDisplay.UnitFactor = value;
            }
        }

        /// <summary>
        /// The warning shows while the graph lacks an x axis or has no y measurement to plot.
        /// </summary>
        private void UpdateWarningMsgVisibility()
        {
            graphControl.ShowWarningMessage = (xAxis_ == null || AddedMeas.Count == 0);
        }
        /// <summary>
        /// Replacing the list takes every measurement off the graph first, then installs the new
        /// list, optionally puts all of them on the graph, and resets history and measurement
        /// objects.
        /// </summary>
        public List<MEASUREMENTSCONTROL> AvailableMeasurements
        {
            get
            {
                return graphControl.AvailableMeasurements;
            }
            set
            {
                // RemoveMeasurement returns at once for JTOL and ITOL views, so in those views
                // nothing is taken off here.
                if (xAxis != null)
                {
                    RemoveMeasurement(xAxis);
                }
                if (AddedMeas.Count > 0)
                {
                    // Iterates over a ToList copy because RemoveMeasurement removes items from
                    // AddedMeas.
                    foreach (MeasurementControl item in AddedMeas.ToList())
                    {
                        RemoveMeasurement(item);
                    }
                }
                graphControl.AvailableMeasurements = value;
                // With AutoLoad, the first value.Count panel controls are added, so the panel must
                // have built at least one control per entry of the new list.
                if (AutoLoad)
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        AddMeasurementOnGraph(MeasurementsControls[i]);
                    }
                }

                // Reset recreates the per-channel measurement objects for the new list and clears
                // the graph and history.
                Reset();
            }
        }
        protected List<MeasurementControl> MeasurementsControls
        {
            get
            {
                return graphControl.MeasurementsControls;
            }
        }
        /// <summary>
        /// The lock covers reading and replacing the list reference; callers such as
        /// UpdateMeasurementsDisplay add to the returned list without holding it.
        /// </summary>
        public List<ChannelFrame[]> history
        {
            get
            {
                lock (syncLock)
                {
                    return history_;
                }
            }
            set
            {
                lock (syncLock)
                {
                    // The setter stores a ToList copy, so later changes to the caller's list do
                    // not reach the history.
                    history_ = value.ToList();
                }
            }
        }
        private List<ChannelFrame[]> history_ = new List<ChannelFrame[]>();
        private readonly object syncLock = new object();
        /// <summary>
        /// Measurement selection panel for this view; the static field below and AllGraphControl
        /// track panels across every layout.
        /// </summary>
        public BaseGraphControlPanel graphControl;
        public static BaseGraphControlPanel StaticGraphControl;
        /// <summary>
        /// Created on each Running state by UpdateAcquisitionControls and dropped by Reset; code
        /// that reads it checks for null or relies on a caught NullReferenceException.
        /// </summary>
        private BaseChannelDetailsControl baseChannelDetails;
        /// <summary>
        /// One zoom popup per layout, reused each time the zoom button is clicked.
        /// </summary>
        private BERZoomOptionsPopup berZoomOptionsDisplay;
        private MeasurementControl xAxis_;
        /// <summary>
        /// Bound from XAML through DataContext; the constructor sets it to false for SER and JTOL
        /// views and raises PropertyChanged.
        /// </summary>
        private bool isSER = true;
        public bool IsSER
        {
            get
            {
                return isSER;
            }
            set
            {
                isSER = value;
                OnPropertyChanged("IsSER");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Measurements currently plotted on y axes, in the order they were added;
        /// GetAvailableGroups reads the first one as its starting set.
        /// </summary>
        protected List<MeasurementControl> AddedMeas = new List<MeasurementControl>();

        /// <summary>
        /// Moving-window width in the x measurement's base unit before factor scaling; see
        /// getXGraphWindowScale.
        /// </summary>
        protected int WindowSize = 1;

        public ACQUISITIONSTATE GetAcquisitionState()
        {
            return graphControl.State;
        }
        public void SetAcquisitionState(ACQUISITIONSTATE acquisitionState)
        {
            graphControl.State = acquisitionState;
        }

        public bool CombineChannels
        {
            get
            {
                return combineChannels_;
            }
        }
        /// <summary>
        /// Returns a copy of the panel's enabled channel list, so changing it here has no effect on
        /// the panel.
        /// </summary>
        public List<int> EnabledChannels
        {
            get
            {
                return graphControl.EnabledChannels.ToList();
            }
        }
        /// <summary>
        /// Every panel created by any layout is added here; Timer_Tick sets all of them to Idle and
        /// AdjustMeasurementsControlState searches them by group key.
        /// </summary>
        protected static List<BaseGraphControlPanel> AllGraphControl = new List<BaseGraphControlPanel>();

        public event AcquisitionRunEventHandler OnAcquisitionRun;

        public bool EnableHistoryNavigation { get; set; }
        /// <summary>
        /// Passed to the details panel when it is built; derived views can turn history navigation
        /// off.
        /// </summary>
        protected virtual bool AddHistoryNavigation { get { return true; } }
        /// <summary>
        /// The zoom popup offers a moving window only when an x axis is chosen and its settings
        /// allow it.
        /// </summary>
        protected virtual bool AddMovingWindowOption
        {
            get
            {
                return xAxis != null && MeasurementDetails.MeasurementsControlMapping[xAxis.MeasurementEnum].MovingWindowSettings.Enabled;
            }
        }
        /// <summary>
        /// When true, every measurement is put on the graph on load and combination checks are
        /// skipped.
        /// </summary>
        protected virtual bool AutoLoad { get { return false; } }

        public event ChannelSelectionEventHandler OnChannelSelection;

        /// <summary>
        /// Both getter and setter copy the view into the static measInfo, so measInfo holds the
        /// view of whichever layout touched it last; YaxisMapping keys use its group key.
        /// </summary>
        public MeasurementViewInfo measurementsView_
        {
            get
            {
                measInfo = _measurementsView_;
                return _measurementsView_;
            }

            set
            {
                _measurementsView_ = value;
                measInfo = _measurementsView_;
            }
        }
        /// <summary>
        /// Static and shared by all layouts; see measurementsView_.
        /// </summary>
        public static MeasurementViewInfo measInfo;
        private MeasurementViewInfo _measurementsView_;
        private bool change;

        private bool combineChannels_;

        private List<int> channels;

        /// <summary>
        /// One dictionary per channel, indexed by channel id, holding a BaseMeasurement for each
        /// available measurement; InitializeMeasurementsCategory fills it on every Reset.
        /// </summary>
        protected Dictionary<BoardModel.MEASUREMENTSCONTROL, BaseMeasurement>[] channelsMeasurements;
        protected MeasurementView View;

        private bool InsidePopup;
        private AxisSelectionPopup axisSelectionPopup = new AxisSelectionPopup();
        /// <summary>
        /// Static per-axis-name usage count shared by all layouts, stored as users minus one: the
        /// first measurement on an axis stores 0, a second raises it to 1.
        /// </summary>
        public static Dictionary<KeyValuePair<BoardModel.MEASUREMENTGROUPID,string>, int> YaxisMapping = new Dictionary<KeyValuePair<BoardModel.MEASUREMENTGROUPID, string>, int>();
        /// <summary>
        /// Builds the graph and the control panel, adapts them to JTOL or ITOL, wires events and
        /// finally installs the measurement list, which resets everything.
        /// </summary>
        public BaseMeasurementLayout(MeasurementViewInfo measurementInfo, MeasurementView measView = null) : base()
        {
            InitializeComponent();
            DataContext = this;

            // SER and JTOL views set IsSER to false; it stays true for the rest.
            if (measurementInfo.measurement == MEASUREMENTSVIEW.SER || measurementInfo.measurement == MEASUREMENTSVIEW.JTOL)
            {
                IsSER = false;
            }
            // Registered before any JTOL/ITOL adjustment so the static lists hold this instance's
            // controls.
            All_jtol.Add(jtol);
            All_itol.Add(itol);
            // All MAXCHANNELS slots start as null.
            Points = new JtolJoints[MAXCHANNELS];
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = null;
            }
            // channels must be set before AvailableMeasurements is assigned below, because Reset
            // sizes the per-channel measurement array from it.
            this.channels = measurementInfo.channels;
            combineChannels_ = measurementInfo.channelsCombined;
            // The graph title comes from the view's mapping and the x title starts as time;
            // VisibleRangeUpdated is then hooked to UpdateRange so zooming the chart moves the
            // timeline window.
            if (Appearance.DarkTheme)
            {
                graphManager.AddGraph(MeasurementDetails.MeasurementsMapping[measurementInfo.measurement], "Time (s)", "");
            }
            else
            {
                graphManager.AddGraph(MeasurementDetails.MeasurementsMapping[measurementInfo.measurement], "Time (s)", "", null, 1, light: true);
            }
            (graphManager.graphs[0] as BriroZo.SciChartGraph).VisibleRangeUpdated += UpdateRange;
            // The overview strip is hidden, the graph cleared, frame rate set to 10, and pan/zoom
            // and marker dragging enabled.
            graphManager.graphs[0].ChangeOverviewVisibility(false);

            View = measView;
            // Set before the JTOL/ITOL adjustment and before AvailableMeasurements, both of which
            // branch on the view.
            measurementsView_ = measurementInfo;
            graphManager.graphs[0].ClearGraph();
            graphManager.UpdateGraphFrameRate(10);
            graphManager.EnablePanAndZoom();
            graphManager.OnMarkerDrag += GraphManager_OnMarkerDrag;

     


            berZoomOptionsDisplay = new BERZoomOptionsPopup();
            // The panel has to exist before AdjustControltoJtol/Itol, which add controls to its
            // grid and read its measurement list.
            graphControl = new BaseGraphControlPanel(measurementInfo, channels, AutoLoad);
            StaticGraphControl = graphControl;
            AllGraphControl.Add(graphControl);
            // JTOL and ITOL views put their own controls over the panel and take the first two
            // measurements as fixed axes.
            if(measurementInfo.groupKey == BoardModel.MEASUREMENTGROUPID.JTOL)
            {
                AdjustControltoJtol(); 
            }
            if (measurementInfo.groupKey == BoardModel.MEASUREMENTGROUPID.ITOL)
            {
                AdjustControltoItol();
            } 
            // JTOL plots against frequency, so the time-based timeline is hidden.
            if (measurementInfo.groupKey == BoardModel.MEASUREMENTGROUPID.JTOL)
            {
                timeline.Visibility = Visibility.Collapsed;
            }
            // The panel reports drags, removals, selections, run requests, channel changes and
            // select-all; each is routed to the matching handler below.
            graphControl.OnMeasurementDrag += GraphControl_OnMeasurementDrag;
            graphControl.OnMeasurementRemoval += GraphControl_OnMeasurementRemoval;
            graphControl.OnMeasurementSelection += GraphControl_OnMeasurementSelection;
            graphControl.OnAcquisitionRun += GraphControl_OnAcquisitionRun;
            graphControl.OnChannelSelection += GraphControl_OnChannelSelection;
            graphControl.OnAllMeasurementsSelected += GraphControl_OnAllMeasurementsSelected;
            Grid.SetColumn(graphControl, 0);
            graphControlGrid.Children.Add(graphControl);

            // Runs the full setter: removes plotted measurements, installs the list and calls
            // Reset.
            AvailableMeasurements = measurementInfo.controls; //this will reset the whole control

            // Starts with an empty history even though Reset inside the setter already set one.
            history = new List<ChannelFrame[]>();
        }

        /// <summary>
        /// Turns a chart zoom into a timeline window; ignored while the timeline is disabled.
        /// </summary>
        private void UpdateRange(bool zoomedOut, double min, double max)
        {
            if (!timeline.InnerTimeLine.IsEnabled)
            {
                return;
            }
            long startframe = 0, endframe = 0;
            // The acquisition manager converts the chart's x range into start and end frame
            // numbers.
            BaseBoardGUI._acquisitionManager.GetSliderFrameNb(zoomedOut, min, max, ref startframe, ref endframe);
            // Only a forward span of at least two frames is applied; an empty or reversed span
            // leaves the timeline as it was.
            if (startframe <= endframe && endframe - startframe != 0)
            {
                // A user zoom-in unanchors the timeline so it stops following the newest data;
                // zooming out keeps the current anchoring.
                if (!zoomedOut)
                {
                    timeline._isAnchored = false;
                }
                // Frame bounds are inclusive, so frames 10 to 19 give a width of 10.
                timeline.WindowWidth = (endframe - startframe) + 1;
                timeline.WindowStart = startframe;
                timeline.RaiseEvent();
            }
        }

        /// <summary>
        /// Overlays the ITOL controls on the measurement panel once and takes the first two panel
        /// measurements as plotted measurements.
        /// </summary>
        private void AdjustControltoItol()
        {
            // The Contains check stops a second call from adding the control again and doubling
            // its event subscriptions.
            if (!graphControl.MainGrid.Children.Contains(itol))
            {
                graphControl.ShowWarningMessage = false;
                graphControl.grid_measureAxes.Visibility = Visibility.Collapsed;
                graphControl.scroll_Measurement.Visibility = Visibility.Collapsed;

                Grid.SetRow(itol, 0);
                Grid.SetRowSpan(itol, 3);
                graphControl.MainGrid.Children.Add(itol);
                string yAxisName;
                MEASUREMENTSAXIS axisKey;

                // The first panel measurement becomes the x axis; the setter loads its
                // moving-window settings.
                xAxis = MeasurementsControls[0];

                graphControl.ShowWarningMessage = false;
                graphManager.graphs[0].SetXAxisTitle("Frequency", "g6");

                yAxisName = MeasurementDetails.MeasurementsControlMapping[MEASUREMENTSCONTROL.SER].GetAxisName();
                axisKey = MeasurementDetails.MeasurementsControlMapping[MEASUREMENTSCONTROL.SER].AxisKey;

                MEASUREMENTSAXIS axisKeyLast = axisKey;
                BriroZo.AxisInfo y2Axis = new BriroZo.AxisInfo()
                {
                    name = yAxisName,
                    color = (Appearance.DarkTheme ? System.Windows.Media.Colors.White : System.Windows.Media.Colors.Black),
                    alignment = BriroZo.Alignment.Right,
                    type = MeasurementDetails.MeasurementAxisMapping[axisKeyLast].Type,
                    format = MeasurementDetails.MeasurementAxisMapping[axisKeyLast].format
                };

               // The panel must hold at least two measurements; both are marked as plotted without
               // going through AddMeasurementOnGraph.
               AddedMeas.Add(MeasurementsControls[0]);
               AddedMeas.Add(MeasurementsControls[1]);
               // Only the ITOL events are wired here; ITOL has no BER time, frequency or UI range
               // handlers.
               itol.OnAutomaticModeChanged += OnAutomaticMode;
               itol.ManualSelected += OnManualChanged;
               itol.OnModeChanged += OnModeChanged;
               itol.onAutomatic_xlaui4_rd_caui4Changed += On_MeasurementView_onAutomatic_xlaui4_rd_caui4Changed;
               itol.OnTargetBERChanged += OnTargetBERChanged;
               itol.OnValueChanged += ValueChanged;

            }
        }
        /// <summary>
        /// Overlays the JTOL controls once, sets a 0 to 10000 frequency x axis in steps of 500 and
        /// a JTOL y axis, wires the JTOL events and creates the timer used while acquiring.
        /// </summary>
        private void AdjustControltoJtol()
        {
            if (!graphControl.MainGrid.Children.Contains(jtol))
            {
                graphControl.ShowWarningMessage = false;
                graphControl.grid_measureAxes.Visibility = Visibility.Collapsed;
                graphControl.scroll_Measurement.Visibility = Visibility.Collapsed;
                Grid.SetRow(jtol, 0);
                Grid.SetRowSpan(jtol, 3);
                graphControl.MainGrid.Children.Add(jtol);

                string yAxisName = MeasurementDetails.MeasurementsControlMapping[MEASUREMENTSCONTROL.FM_Frequency].GetAxisName();
                MEASUREMENTSAXIS axisKey = MeasurementDetails.MeasurementsControlMapping[BoardModel.MEASUREMENTSCONTROL.FM_Frequency].AxisKey;

                xAxis = MeasurementsControls[0];

                graphControl.ShowWarningMessage = false;

                // The x scale is fixed rather than taken from data.
                graphManager.graphs[0].SetXAxisTitle("Frequency", "g6");
                graphManager.graphs[0].SetXAxisScale(0, 10000, 500);
                yAxisName = MeasurementDetails.MeasurementsControlMapping[MEASUREMENTSCONTROL.JTOL].GetAxisName();
                axisKey = MeasurementDetails.MeasurementsControlMapping[MEASUREMENTSCONTROL.JTOL].AxisKey;
                // TryGetValue leaves jtolAxis null when the axis key is missing, and the AxisInfo
                // then falls back to a Real axis with format "g6".
                MeasurementDetails.MeasurementAxisMapping.TryGetValue(axisKey, out MeasurementDetails.YAxisInfo jtolAxis);
                BriroZo.AxisInfo yAxis = new BriroZo.AxisInfo()
                {
                    name = yAxisName,
                    color = (Appearance.DarkTheme ? System.Windows.Media.Colors.White : System.Windows.Media.Colors.Black),
                    alignment = BriroZo.Alignment.Right,
                    type = jtolAxis?.Type ?? BriroZo.AxisNumericType.Real,
                    format = jtolAxis?.format ?? "g6"
                };

                // The y axis is added with the second argument true; AddMeasurementOnGraph passes
                // the axis' AutoRange setting in that position.
                graphManager.graphs[0].YUnit = yAxisName;
                graphManager.graphs[0].AddYAxis(yAxis, true);


                // The first two panel measurements are marked as plotted directly;
                // RemoveMeasurement never removes them in this view.
                AddedMeas.Add(MeasurementsControls[0]);
                AddedMeas.Add(MeasurementsControls[1]);
                jtol.OnAutomaticModeChanged += OnAutomaticMode;
                jtol.ManualSelected += OnManualChanged;
                jtol.OnBERTimeChanged += OnBERTimeChanged;
                jtol.OnFrequencyChanged += OnFrequencyChanged;
                jtol.OnModeChanged += OnModeChanged;
                jtol.onAutomatic_xlaui4_rd_caui4Changed += On_MeasurementView_onAutomatic_xlaui4_rd_caui4Changed;
                jtol.OnTargetBERChanged += OnTargetBERChanged;
                jtol.OnUiFinishChanged += OnUiFinishChanged;
                jtol.OnUiStartChanged += OnUiStartChanged;
                jtol.OnUiStepsChanged += OnUiStepsChanged;
                // The ITOL instance's value changes are forwarded through the same handler as in
                // ITOL views.
                itol.OnValueChanged += ValueChanged;
                // Created without an interval; the first tick sees zero seconds and reads the BER
                // time from the JTOL control. Started and stopped by
                // GraphControl_OnAcquisitionRun.
                timer = new DispatcherTimer();
                timer.Tick += Timer_Tick;
            }
        }
        protected DispatcherTimer timer;
        /// <summary>
        /// Runs on the UI thread while a JTOL acquisition is active: it fixes the interval on first
        /// use, stops everything once the board reports FINISHED, and on every tick wakes a thread
        /// waiting on BaseBoardGUI._object.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // A zero interval means no BER time has been applied yet; tb_time must hold integer
            // text, and "-30" becomes a 30 second interval.
            if (timer.Interval.TotalSeconds == 0)
            {
                 berTimeJtol = Convert.ToDouble(Math.Abs(Convert.ToInt32(UC_JtolCon.tb_time.Text)));

                timer.Interval = TimeSpan.FromSeconds(berTimeJtol);
            }
            // On finish the acquisition is toggled off through the panel, the timer stopped, and
            // every panel of every layout set to Idle.
            if (BaseBoardGUI.FINISHED)
            {
                graphControl.StartStopAcquisition();
                timer.Stop();
                foreach (BaseGraphControlPanel item in AllGraphControl)
                {
                    item.State = ACQUISITIONSTATE.Idle;
                }

            }
            // Monitor.Pulse needs the lock held and releases one thread blocked in Monitor.Wait on
            // the same object, so each tick lets the waiting side take one step.
            lock (BaseBoardGUI._object)
            {
                Monitor.Pulse(BaseBoardGUI._object);
            }
        }
        /// <summary>
        /// Keeps the changed ITOL control as this layout's instance and forwards it to the owner.
        /// </summary>
        private void ValueChanged(UC_ItolControls uc_itol)
        {
            itol = uc_itol;
            BaseMeasurementLayout_OnItolValueChnaged?.Invoke(uc_itol);
        }
        private void OnManualChanged(bool b)
        {
             ManualSelected?.Invoke(b);
        }
        private void On_MeasurementView_onAutomatic_xlaui4_rd_caui4Changed(List<double> FmFreq, List<double> UIValues)
        {
             BaseonAutomatic_xlaui4_rd_caui4Changed?.Invoke(FmFreq, UIValues);
        }
         
        /// <summary>
        /// Applies the BER time to the running timer at once; the text must parse as an integer and
        /// its sign is dropped, so "-10" gives 10 seconds.
        /// </summary>
        protected virtual void OnBERTimeChanged(UC_JtolControls val)
        {
            // Convert.ToInt32 throws on text that is not an integer, and this handler does not
            // catch it.
            berTimeJtol = Convert.ToDouble(Math.Abs(Convert.ToInt32(val.tb_time.Text ))); 
            timer.Interval = TimeSpan.FromSeconds(berTimeJtol);
            // Stored statically so AddPoints and Timer_Tick read the newest control state.
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        protected virtual void OnFrequencyChanged(UC_JtolControls val)
        {
            frequencyJtol = Convert.ToDouble(val.tb_frequency.Text);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }

        /// <summary>
        /// An empty target box keeps the previous target value but still stores and forwards the
        /// control.
        /// </summary>
        protected virtual void OnTargetBERChanged(UC_JtolControls val)
        {
            if (val.tb_target.Text != "")
            { 
                targetBerJtol = Convert.ToDouble(val.tb_target.Text);
            }
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        /// <summary>
        /// ITOL counterpart of the overload above; it updates the static ITOL control and the ITOL
        /// callback.
        /// </summary>
        protected virtual void OnTargetBERChanged(UC_ItolControls val)
        {
            if (val.tb_target.Text != "")
            { 
                targetBerItol = Convert.ToDouble(val.tb_target.Text);
            }
            UC_ItolCon = val;
            BaseMeasurementLayout_OnItolValueChnaged?.Invoke(val);
        }

        /// <summary>
        /// Each JTOL range handler parses its text box as a double, stores the control statically
        /// and forwards it; unparsable text throws.
        /// </summary>
        protected virtual void OnUiFinishChanged(UC_JtolControls val)
        {
            uiFinishJtol = Convert.ToDouble(val.tb_finish.Text);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }
        protected virtual void OnUiStartChanged(UC_JtolControls val)
        {
            uiStartJtol = Convert.ToDouble( val.tb_start.Text);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }

        protected virtual void OnUiStepsChanged(UC_JtolControls val) 
        {
            uiStepsJtol = Convert.ToDouble(val.tb_steps.Text);
            UC_JtolCon = val;
            BaseMeasurementLayout_OnValueChnaged?.Invoke(val);
        }

        /// <summary>
        /// Only stores the flags; derived views read them through the virtual properties.
        /// </summary>
        protected virtual void OnModeChanged(bool enable)
        {
            modeJtol = enable;
        }

        protected virtual void OnAutomaticMode(bool enable)
        {
            automaticModeJtol = enable;
        }



        /// <summary>
        /// Puts every measurement button of the panel on the graph when checked, or takes all off
        /// when unchecked, keeping the matching static selection list in step.
        /// </summary>
        protected virtual void GraphControl_OnAllMeasurementsSelected(bool isChecked)
        {
            for (int i = 0; i < graphControl.graphBtnControl.Children.Count; i++)
            {
                MeasurementControl item = graphControl.graphBtnControl.Children[i] as MeasurementControl;
                if (item != null)
                {
                    if (isChecked)
                    {
                        // SER views track their selection in a separate static list so their
                        // choices do not mix with the other views.
                        if (measurementsView_.measurement != MEASUREMENTSVIEW.SER)
                        {
                            // A measurement is added to the list only if no entry with the same
                            // enum is present, so repeated select-all clicks leave one entry per
                            // measurement.
                            if (!MeasurementControl.AllSelectedMeasurement.Select(mea => mea.MeasurementEnum).Contains(item.MeasurementEnum))
                            {
                                MeasurementControl.AllSelectedMeasurement.Add(item);
                            }
                            AddMeasurement(item);
                        }
                        else
                        {
                            if (!MeasurementControl.AllSerSelectedMeasurement.Select(mea => mea.MeasurementEnum).Contains(item.MeasurementEnum))
                            {
                                MeasurementControl.AllSerSelectedMeasurement.Add(item);
                            }
                            AddMeasurement(item);
                        }
                    }
                    else
                    {
                        // Unchecking clears the whole static list on each button, then removes
                        // that button's measurement from the graph.
                        if (measurementsView_.measurement != MEASUREMENTSVIEW.SER)
                        {
                            MeasurementControl.AllSelectedMeasurement.Clear();
                            RemoveMeasurement(item);
                        }
                        else
                        {
                            MeasurementControl.AllSerSelectedMeasurement.Clear();
                            RemoveMeasurement(item);
                        }

                    }
                }
            }
            // The select-all state is remembered statically for BER and FEC views so
            // AdjustMeasurementsControlState can restore the check box.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.BER)
            {
                MeasurementView.isAllBERMeasurementsSelected = isChecked;
            }
            if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
            {
                MeasurementView.isAllFECMeasurementsSelected = isChecked;
            }
        }

        /// <summary>
        /// Forwards the panel's channel choice; OnChannelSelection has no null check, so an owner
        /// must subscribe before the panel raises it.
        /// </summary>
        private void GraphControl_OnChannelSelection(bool combinedChannel, List<int> channels)
        {
            OnChannelSelection(combinedChannel, channels);
        }

        /// <summary>
        /// Shows the values at the frame nearest the dragged marker in the details panel and stops
        /// live updates from overwriting them.
        /// </summary>
        private void GraphManager_OnMarkerDrag(double xVal)
        {
            try
            {
                // Stays false until RemoveMarker runs, which the catch below and disabling history
                // navigation both do.
                AutoUpdateDetails = false;
                ChannelFrame[] chFrame = new ChannelFrame[MAXCHANNELS];
                Dictionary<int, double> X;
                // Graph x values are divided by this factor when plotted, so multiplying brings
                // the marker back to raw units.
                double divFactorX = MeasurementDetails.MeasurementsControlMapping[xAxis.MeasurementEnum].GetDivisionFactor();

                // Example: a marker at 2.5 with a division factor of 1000 searches for raw value
                // 2500.
                double X_Value = xVal * divFactorX;
                double nearestX = GetNearestMeasurementX(X_Value);
                int searchIndex = -1;

                // The frame index is taken from the first enabled channel whose x data holds the
                // nearest value; if none does, searchIndex stays -1.
                foreach (int ch in EnabledChannels)
                {
                    X = channelsMeasurements[ch][xAxis.MeasurementEnum].GetData(ch, xAxis.MeasurementEnum, history, false, true);
                    if (X.ContainsValue(nearestX))
                    {
                        searchIndex = X.Where(v => v.Value == nearestX).Select(v => v.Key).FirstOrDefault();
                        break;
                    }
                }

                // Every enabled channel gets a frame of all available measurements at that frame
                // index, scaled like the plotted values.
                for (int chIndx = 0; chIndx < EnabledChannels.Count; chIndx++)
                {
                    int ch = EnabledChannels[chIndx];
                    chFrame[ch] = new ChannelFrame();
                    for (int i = 0; i < AvailableMeasurements.Count; i++)
                    {
                        double divFactor = MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetDivisionFactor();
                        chFrame[ch][AvailableMeasurements[i]] = channelsMeasurements[ch][AvailableMeasurements[i]].GetPoint(ch, AvailableMeasurements[i], history, searchIndex) / divFactor;
                    }
                }
                baseChannelDetails.UpdateChannelDetails(chFrame);
            }
            catch (NullReferenceException)
            {
                // A missing x axis, details panel or measurement object ends in this catch: the
                // marker is removed and live updates resume.
                graphManager.RemoveMarker();
                AutoUpdateDetails = true;
            }
        }

        /// <summary>
        /// Finds the x value from all enabled channels closest to hitPoint; when there is no data
        /// or no x axis the hit point itself is returned.
        /// </summary>
        private double GetNearestMeasurementX(double hitPoint)
        {
            double nearestX_ = hitPoint;
            try
            {
                List<double> Xs = new List<double>();
                foreach (int ch in EnabledChannels)
                {
                    Dictionary<int, double> X = channelsMeasurements[ch][xAxis.MeasurementEnum].GetData(ch, xAxis.MeasurementEnum, history, false, true);
                    Xs.AddRange(X.Values);
                }
                // Values of all channels are merged and sorted, so duplicates across channels are
                // harmless.
                Xs.Sort();
                // checkPlus is the first value above hitPoint; if none is above, it falls back to
                // the last value.
                int checkPlus = Xs.FindIndex(v => v > hitPoint);
                if (checkPlus == -1)
                {
                    checkPlus = Xs.Count - 1;
                }
                // Example: Xs {1, 2, 4} and hitPoint 3 give checkPlus 2 and checkMinus 1; the
                // differences are 1 and 1, and the tie picks the lower value 2.
                int checkMinus = (checkPlus > 1) ? checkPlus - 1 : 0;

                double diffMinus = hitPoint - Xs[checkMinus];
                double diffPlus = Xs[checkPlus] - hitPoint;
                // Beyond the last value diffPlus goes negative, so hitPoint 5 on {1, 2, 4} returns
                // 4; an empty list throws ArgumentOutOfRangeException, which is caught and returns
                // hitPoint.
                nearestX_ = (diffMinus <= diffPlus) ? Xs[checkMinus] : Xs[checkPlus];
            }
            catch (NullReferenceException) { }
            catch (System.ArgumentOutOfRangeException) { }
            return nearestX_;
        }

        /// <summary>
        /// Creates a fresh BaseMeasurement for every channel and available measurement through
        /// MeasurementManager, dropping any running state of the previous ones.
        /// </summary>
        private void InitializeMeasurementsCategory()
        {
            // The array is indexed by channel id, so ids in channels must be below channels.Count.
            channelsMeasurements = new Dictionary<BoardModel.MEASUREMENTSCONTROL, BaseMeasurement>[channels.Count];
            for (int i = 0; i < channels.Count; i++)
            {
                int ch = channels[i];
                channelsMeasurements[ch] = new Dictionary<BoardModel.MEASUREMENTSCONTROL, BaseMeasurement>();
                for (int j = 0; j < AvailableMeasurements.Count; j++)
                {
                    channelsMeasurements[ch][AvailableMeasurements[j]] = MeasurementManager.CreateMeasurement(AvailableMeasurements[j]);
                }
            }
        }

        /// <summary>
        /// Stamps the current interval on the run request, starts or stops the JTOL timer, then
        /// passes the request to the owner.
        /// </summary>
        private void GraphControl_OnAcquisitionRun(AcquisitionDetails details)
        {
            details.interval = Interval;

            // Only JTOL views have a timer; in others it is null and this branch is skipped.
            if(measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
            {
                if (details.state == ACQUISITIONSTATE.Running)
                {
                    timer.Start();
                }
                else
                    timer.Stop();
            }
           OnAcquisitionRun?.Invoke(details);

        }

        /// <summary>
        /// Drops the details panel and channel check boxes, empties history, rebuilds measurement
        /// objects and clears the graph; UpdateAcquisitionControls calls it when a run starts.
        /// </summary>
        public void Reset()
        {
            if (baseChannelDetails != null)
            {
                baseChannelDetails = null;
            }

            //clear the enabled channels 
            if (enabledChannelGrid.Children.Count > 0)
            {
                // Only the check boxes are removed here; AddEnabledChannels adds them back for the
                // new run.
                enabledChannelGrid.Children.Clear();
            }

            // History must be empty before measurement objects are rebuilt, since those objects
            // read history by frame index.
            history = new List<ChannelFrame[]>();
            InitializeMeasurementsCategory();
            ClearGraph();
        }

        /// <summary>
        /// Appends a batch of frames to history, plots the new points of all plotted measurements
        /// and shows the newest values in the details panel.
        /// </summary>
        public void UpdateMeasurementsDisplay(List<FrameContent> channelsValues)
        {
            try
            {
                // An empty batch changes nothing.
                if (channelsValues.Count == 0)
                {
                    return;
                }
                foreach (FrameContent frameChannel in channelsValues)
                {
                    // Combined views store link frames and other views channel frames, so history
                    // indexes are frame numbers in one of the two forms.
                    history.Add(CombineChannels ? frameChannel.linkFrame : frameChannel.channelFrame);
                }
                // append true lets each measurement object return only points it has not produced
                // before.
                ChannelFrame[] lastPoint = AddChannelsMeasurements(EnabledChannels, MeasurementsControls, true);
                
                if (AutoUpdateDetails)
                {
                    baseChannelDetails.UpdateChannelDetails(lastPoint);
                }
            }
            catch (System.NullReferenceException ) {}
        }

        /// <summary>
        /// Builds x/y arrays for each listed channel and measurement from history, draws them, and
        /// returns the newest values per channel for the details panel.
        /// </summary>
        protected virtual ChannelFrame[] AddChannelsMeasurements(List<int> channels, List<MeasurementControl> measurements, bool append)
        {
            // Graph updates are held back until every curve is added and are released after the
            // refresh at the end.
            graphManager.SuspendGraphUpdate(true);
            ChannelFrame[] chFrame = new ChannelFrame[MAXCHANNELS];

            for (int chIndx = 0; chIndx < channels.Count; chIndx++)
            {
                ChannelFrame frame = new ChannelFrame();
                int ch = channels[chIndx];
                Dictionary<int, double> X = new Dictionary<int, double>();
                double divFactorX = 1;
                // The newest history frame is the one shown in the details panel.
                int searchIndex = history.Count - 1;
                //get X
                if (xAxis != null)
                {
                    // Without an x axis X stays empty, so no points are drawn, but the newest y
                    // values are still collected.
                    int lastFramesXAxis = channelsMeasurements[ch][xAxis.MeasurementEnum].lastFrameIndx + 1;
                    X = channelsMeasurements[ch][xAxis.MeasurementEnum].GetData(ch, xAxis.MeasurementEnum, history, append, true);
                    divFactorX = MeasurementDetails.MeasurementsControlMapping[xAxis.MeasurementEnum].GetDivisionFactor();
                    frame[xAxis.MeasurementEnum] = channelsMeasurements[ch][xAxis.MeasurementEnum].GetPoint(ch, xAxis.MeasurementEnum, history, searchIndex, lastFramesXAxis) / divFactorX;
                }

                // lastFrameIndx + 1 is read before GetData, which may advance it, so GetPoint sees
                // the position from before this batch.
                for (int i = 0; i < measurements.Count; i++)
                {
                    int lastFramesYAxis = channelsMeasurements[ch][measurements[i].MeasurementEnum].lastFrameIndx + 1;
                    var Y = channelsMeasurements[ch][measurements[i].MeasurementEnum].GetData(ch, measurements[i].MeasurementEnum, history, append);
                    double divFactorY = MeasurementDetails.MeasurementsControlMapping[measurements[i].MeasurementEnum].GetDivisionFactor();
                    List<double> xValue = new List<double>();
                    List<double> yValue = new List<double>();
                    // Points are paired by frame index and only frames present in the x data are
                    // kept; with X {0: 10, 1: 20, 2: 30}, Y {1: 5, 2: 6, 3: 7}, x factor 10 and y
                    // factor 1, the curve gets x {2, 3} and y {5, 6}.
                    foreach (var item in Y)
                    {
                        if (X.ContainsKey(item.Key))
                        {
                            xValue.Add(X[item.Key] / divFactorX);
                            yValue.Add(item.Value / divFactorY);
                        }
                    }
                    AddChannelGraph(ch, measurements[i], xValue.ToArray(), yValue.ToArray(), append);
                    // The newest y value is scaled by the same factor as the plotted values.
                    frame[measurements[i].MeasurementEnum] = channelsMeasurements[ch][measurements[i].MeasurementEnum].GetPoint(ch, measurements[i].MeasurementEnum, history, searchIndex, lastFramesYAxis) / divFactorY;
                }

                // Slots of channels not in the list stay null in the returned array.
                chFrame[ch] = frame;
            }

            // Refresh with an x window from getXGraphWindowScale, which is NaN when the whole
            // graph is shown.
            BriroZo.AutoScaleInfo scaleInfo = new BriroZo.AutoScaleInfo(true, this.getXGraphWindowScale());
            graphManager.Refresh(scaleInfo);
            graphManager.SuspendGraphUpdate(false);
            return chFrame;
        }

        /// <summary>
        /// Adds one check box per enabled channel starting at grid column 1, coloured like that
        /// channel's curves.
        /// </summary>
        private void AddEnabledChannels()
        {
            for (int i = 0; i < EnabledChannels.Count; i++)
            {
                enabledChannelGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                CheckBox cb_ch = new CheckBox();
                cb_ch.Content = GetChannelName(EnabledChannels[i]);
                cb_ch.FontWeight = FontWeights.Bold;
                cb_ch.Foreground = new SolidColorBrush( Appearance.DarkTheme ? MeasurementDetails.colors[EnabledChannels[i]]: MeasurementDetails.colorsLight[EnabledChannels[i]]);
                cb_ch.Margin = new Thickness(20, 0, 0, 0);
                // enabledChannelDisplay must already be built, which UpdateAcquisitionControls
                // does before calling this.
                cb_ch.IsChecked = enabledChannelDisplay[EnabledChannels[i]];
                cb_ch.Style = FindResource("CheckBoxStyle") as Style;
                cb_ch.Click += Channel_Click;
                // The tag carries the channel id that Channel_Click reads back.
                cb_ch.Tag = EnabledChannels[i];
                cb_ch.VerticalContentAlignment = VerticalAlignment.Center;
                Grid.SetColumn(cb_ch, i + 1);
                enabledChannelGrid.Children.Add(cb_ch);
            }
        }

        /// <summary>
        /// Per-channel display switches indexed by channel id, MAXCHANNELS long, rebuilt each time
        /// a run starts.
        /// </summary>
        private bool[] enabledChannelDisplay;

        /// <summary>
        /// Shows or hides one channel's curves when its check box is clicked.
        /// </summary>
        private void Channel_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chCheckBox = sender as CheckBox;
            int channel = (int)chCheckBox.Tag;

            enabledChannelDisplay[channel] = chCheckBox.IsChecked.Value;
            // Turning a channel on redraws its plotted measurements from the whole history, since
            // append is false.
            if (enabledChannelDisplay[channel])
            {
                AddChannelsMeasurements(new List<int>() { channel }, AddedMeas, false);
            }
            else
            {
                // Curve names end with the channel name (see GetCurveName), so all of that
                // channel's curves are hidden while their data stays in the graph.
                graphManager.graphs[0].ShowCurvesEndingwith(GetChannelName(channel), false);
                BriroZo.AutoScaleInfo scaleInfo = new BriroZo.AutoScaleInfo(true, this.getXGraphWindowScale());
                graphManager.Refresh(scaleInfo);
            }
        }
        private void GraphControl_OnMeasurementRemoval(MeasurementControl measurement)
        {
            RemoveMeasurement(measurement);
        }

        /// <summary>
        /// Takes a measurement off its axis, releases the axis when nothing else uses it, returns
        /// the measurement to AVAILABLE and re-evaluates which combinations remain allowed.
        /// </summary>
        protected virtual void RemoveMeasurement(MeasurementControl measurement)
        {
            // JTOL and ITOL axes are fixed, so removal is ignored there.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL || measurementsView_.measurement == MEASUREMENTSVIEW.ITOL)
            {
                return;
            }
            switch (measurement.AxisType)
            {
                // Without an x axis nothing can be plotted, so the whole graph is cleared.
                case AXISTYPE.XAXIS:
                    xAxis = null;
                    graphManager.graphs[0].SetXAxisTitle("", "g3");
                    ClearGraph();
                    break;
                // A y measurement leaves AddedMeas first so the axis-use check below does not
                // count it.
                case AXISTYPE.YAXIS:
                    AddedMeas.Remove(measurement);
                    UpdateWarningMsgVisibility();
                    string yAxisName = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].GetAxisName();
                    bool removeAutoRange = false;

                    // Only the first entry with the same axis name is looked at: a count of 0
                    // means this was the last user and the entry is removed, otherwise the count
                    // drops by one.
                    foreach (KeyValuePair<KeyValuePair<BoardModel.MEASUREMENTGROUPID, string>, int> item in YaxisMapping)
                    {
                        if (yAxisName == item.Key.Value)
                        {
                            // Example: two measurements on one axis store 1; the first removal
                            // leaves 0 and the second removes the entry and sets removeAutoRange.
                            if (item.Value == 0)
                            {
                                YaxisMapping.Remove(new KeyValuePair<BoardModel.MEASUREMENTGROUPID, string>(measInfo.groupKey, yAxisName));
                                removeAutoRange = true;
                                break;
                            }
                            else
                            {
                                YaxisMapping[item.Key]--;
                            }
                            break;
                        }
                    }

                    // The axis itself is removed only when no channel is enabled and no remaining
                    // plotted measurement maps to the same axis name.
                    if (EnabledChannels.Count == 0 && AddedMeas.Where(v => MeasurementDetails.MeasurementsControlMapping[v.MeasurementEnum].GetAxisName() == yAxisName).Count() <= 0)
                    {
                        graphManager.graphs[0].RemoveYAxis(yAxisName, removeAutoRange);
                    }
                    // Each enabled channel's curve for the measurement is removed by its generated
                    // name.
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        graphManager.graphs[0].RemoveCurve(yAxisName, GetCurveName(measurement.MeasurementEnum, EnabledChannels[i]), removeAutoRange);
                    }

                    if (graphManager.graphs[0].GetYAxisId(yAxisName) < 0)
                        yInd--;

                    BriroZo.AutoScaleInfo scaleInfo = new BriroZo.AutoScaleInfo(true, this.getXGraphWindowScale());
                    graphManager.Refresh(scaleInfo);
                    break;
            }
            // Even for the x axis the measurement returns to AVAILABLE and select-all is cleared.
            measurement.MeasurementState = MEASUREMENTSTATE.AVAILABLE;
            graphControl.cb_allMeasurements.IsChecked = false;
            BaseGraphControlPanel.AllMeasurementSelected = false;
            if (measurementsView_.measurement == MEASUREMENTSVIEW.BER)
            {
                View.BERMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.AVAILABLE;
                MeasurementView.isAllBERMeasurementsSelected = graphControl.cb_allMeasurements.IsChecked.Value;
            }
            if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
            {
                View.FECMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.AVAILABLE;
                MeasurementView.isAllFECMeasurementsSelected = graphControl.cb_allMeasurements.IsChecked.Value;
            }

            // AddMeasurement may have stored the axis the user picked; the default axis type from
            // the mapping is restored so the next add offers the same choice again.
            measurement.AxisType = BoardModel.MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].AxisType;
            UpdateMeasCombinations();
        }

        /// <summary>
        /// Starts a drag carrying the measurement control; graphManager_Drop accepts it on the
        /// graph.
        /// </summary>
        private void GraphControl_OnMeasurementDrag(MeasurementControl measurement)
        {
            DragDrop.DoDragDrop(this, measurement, DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// Cursor feedback during a drag: cross for copy, four-way arrows for move, and "no"
        /// otherwise.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);
            if (e.Effects.HasFlag(DragDropEffects.Copy))
            {
                Mouse.SetCursor(Cursors.Cross);
            }
            else if (e.Effects.HasFlag(DragDropEffects.Move))
            {
                Mouse.SetCursor(Cursors.SizeAll);
            }
            else
            {
                Mouse.SetCursor(Cursors.No);
            }
            // Handled stops WPF from replacing the cursor with its default drag cursors.
            e.Handled = true;
        }

        /// <summary>
        /// Accepts a dropped measurement control and adds it as if it were picked in the panel.
        /// </summary>
        private void graphManager_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);
            Type MeasureControlType = typeof(MeasurementControl);
            // Drops without a MeasurementControl payload are marked handled and otherwise ignored.
            if (e.Data.GetDataPresent(MeasureControlType))
            {
                MeasurementControl measureControl = (e.Data as DataObject).GetData(MeasureControlType) as MeasurementControl;
                AddMeasurement(measureControl);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Selecting a measurement in the panel goes through the same validation as a drop.
        /// </summary>
        private void GraphControl_OnMeasurementSelection(MeasurementControl measurement)
        {
            AddMeasurement(measurement);
        }

        /// <summary>
        /// Places an AVAILABLE measurement on its decided axis, draws it from existing history,
        /// marks it UNAVAILABLE and refreshes the select-all check box for BER and FEC views.
        /// </summary>
        protected void AddMeasurementOnGraph(MeasurementControl measurement)
        {
            // Measurements that are UNAVAILABLE or DISABLED are left as they are, so adding one
            // twice has no effect.
            if (measurement.MeasurementState == MEASUREMENTSTATE.AVAILABLE)
            {
                if (!BoardModel.MeasurementDetails.MeasurementsControlMapping.ContainsKey(measurement.MeasurementEnum))
                {
                    return;
                }
                MeasurementDetails.MeasurementDetailInfo measurementDetail = BoardModel.MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum];
                string yAxisName = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].GetAxisName();
                List<MeasurementControl> measListAllStates = new List<MeasurementControl>();
                MEASUREMENTSAXIS axisKey = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].AxisKey;
                switch (measurement.AxisType)
                {
                    // Replacing the x axis frees the previous one, clears the graph and redraws
                    // every plotted y measurement against the new x.
                    case AXISTYPE.XAXIS:
                        if (xAxis != null)
                        {
                            xAxis.MeasurementState = MEASUREMENTSTATE.AVAILABLE;
                        }
                        xAxis = measurement;
                        graphManager.graphs[0].SetXAxisTitle(yAxisName, MeasurementDetails.MeasurementAxisMapping[axisKey].format);
                        // Clearing first keeps curves drawn against the old x axis from staying on
                        // the graph.
                        ClearGraph();
                        measListAllStates = AddedMeas;
                        break;
                    // Uses the same counting as RemoveMeasurement: a new axis name starts at 0 and
                    // each further user adds one.
                    case AXISTYPE.YAXIS:
                        int yAxisID = graphManager.graphs[0].GetYAxisId(yAxisName);

                        bool increment = false;
                        // Matching is by axis name only, so a name already counted under another
                        // group key is incremented rather than added again.
                        foreach (var item in YaxisMapping)
                        {
                            if (yAxisName == item.Key.Value)
                            {
                                YaxisMapping[item.Key] = item.Value + 1;
                                increment = true;
                                break;
                            }
                        }
                        if (!increment)
                        {
                            YaxisMapping.Add(new KeyValuePair<BoardModel.MEASUREMENTGROUPID, string>(measInfo.groupKey, yAxisName), 0);
                        }

                        // A y axis is created only when the graph has none with this name; its
                        // auto-range flag comes from the axis mapping.
                        if (yAxisID < 0)
                        {
                            BriroZo.AxisInfo yAxis = new BriroZo.AxisInfo()
                            {
                                name = yAxisName,
                                color = (Appearance.DarkTheme ? System.Windows.Media.Colors.White : System.Windows.Media.Colors.Black),
                                alignment = BriroZo.Alignment.Right,
                                type = MeasurementDetails.MeasurementAxisMapping[axisKey].Type,
                                format = MeasurementDetails.MeasurementAxisMapping[axisKey].format
                            };
                            graphManager.graphs[0].AddYAxis(yAxis, MeasurementDetails.MeasurementAxisMapping[measurementDetail.AxisKey].AutoRange);
                        }
                        // Added before drawing so AddChannelGraph's AddedMeas check lets its
                        // points through.
                        AddedMeas.Add(measurement);
                        UpdateWarningMsgVisibility();
                        // Only the new measurement needs drawing for a y axis, while an x axis
                        // change redraws all of them.
                        measListAllStates = new List<MeasurementControl>() { measurement };
                        break;
                }
                // With no history there is nothing to draw yet; later batches plot it through
                // UpdateMeasurementsDisplay.
                if (history.Count > 0)
                {
                    AddChannelsMeasurements(EnabledChannels, measListAllStates, false);
                }
                // UpdateMeasCombinations runs afterwards, so controls that no longer fit the
                // remaining groups become DISABLED.
                measurement.MeasurementState = MEASUREMENTSTATE.UNAVAILABLE;
                UpdateMeasCombinations();

                // The per-view state dictionary is updated so the choice survives
                // AdjustMeasurementsControlState later.
                if (measurementsView_.measurement == MEASUREMENTSVIEW.BER)
                {
                    View.BERMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.UNAVAILABLE;

                    // Any() without a predicate is true whenever the dictionary holds any of the
                    // three keys, whatever their states; the test below uses it to pass over
                    // BIT_COUNT.
                    bool otherState = View.BERMeasurementControlState.Select(x => x).Where(x => x.Key == BoardModel.MEASUREMENTSCONTROL.BIT_ERROR_RATE || x.Key == BoardModel.MEASUREMENTSCONTROL.BIT_COUNT || x.Key == BoardModel.MEASUREMENTSCONTROL.TIME).Select(y => y.Value != BoardModel.MEASUREMENTSTATE.UNAVAILABLE).Any();

                    // TIME and BIT_ERROR_RATE are left out of the count: the box ends checked only
                    // when every other considered entry is UNAVAILABLE, and the first considered
                    // AVAILABLE or DISABLED entry unchecks it and stops the scan.
                    foreach (var item in View.BERMeasurementControlState)
                    {
                        if (item.Key != BoardModel.MEASUREMENTSCONTROL.TIME && item.Key != BoardModel.MEASUREMENTSCONTROL.BIT_ERROR_RATE)
                        {
                            if (item.Value != BoardModel.MEASUREMENTSTATE.UNAVAILABLE)
                            {
                                if (otherState && (item.Key == BoardModel.MEASUREMENTSCONTROL.BIT_ERROR_RATE || item.Key == BoardModel.MEASUREMENTSCONTROL.TIME || item.Key == BoardModel.MEASUREMENTSCONTROL.BIT_COUNT))
                                    continue;
                                graphControl.cb_allMeasurements.IsChecked = false;
                                break;
                            }
                            else
                            {
                                graphControl.cb_allMeasurements.IsChecked = true;
                            }
                        }
                    }
                    MeasurementView.isAllBERMeasurementsSelected = graphControl.cb_allMeasurements.IsChecked.Value;
                }
                // FEC views use the same rule with only TIME left out.
                if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
                {
                    View.FECMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.UNAVAILABLE;
                    foreach (var item in View.FECMeasurementControlState)
                    {
                        if (item.Key != BoardModel.MEASUREMENTSCONTROL.TIME)
                        {
                            if (item.Value != BoardModel.MEASUREMENTSTATE.UNAVAILABLE)
                            {
                                graphControl.cb_allMeasurements.IsChecked = false;
                                break;
                            }
                            else
                            {
                                graphControl.cb_allMeasurements.IsChecked = true;
                            }
                        }
                    }

                    MeasurementView.isAllFECMeasurementsSelected = graphControl.cb_allMeasurements.IsChecked.Value;
                }
            }
        }

        /// <summary>
        /// Draws one channel's points for a plotted measurement, replacing or extending the curve
        /// depending on Append.
        /// </summary>
        protected void AddChannelGraph(int ch, MeasurementControl measurement, double[] xValues, double[] yValues, bool Append)
        {
            // Empty arrays, any NaN, a hidden channel, a measurement not on a y axis, or one
            // missing from the mapping all skip drawing.
            if (!xValues.Contains(Double.NaN) && !yValues.Contains(Double.NaN) && xValues.Length != 0 && yValues.Length != 0 && enabledChannelDisplay[ch] && AddedMeas.Contains(measurement) && BoardModel.MeasurementDetails.MeasurementsControlMapping.ContainsKey(measurement.MeasurementEnum))
            {
                string yAxisName = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].GetAxisName();
                int yAxis = graphManager.graphs[0].GetYAxisId(yAxisName);
                if (yAxis >= 0)
                {
                    BriroZo.CurveStyle style = new BriroZo.CurveStyle()
                    {
                        annotationType = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].curveInfo.annotationType,
                        pointMarker = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].curveInfo.pointMarker,
                        Opacity = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].curveInfo.opacity,
                        dashArray = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].curveInfo.dashArray,
                        color = (MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].curveInfo.color != null ? MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].curveInfo.color.Value : !Appearance.DarkTheme ? MeasurementDetails.colorsLight[ch] : MeasurementDetails.colors[ch]),
                        Fill = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].curveInfo.fill,
                        YAxisIndex = yAxis,
                    };

                    // Passes null metadata and a stroke thickness of 2; the curve name ties this
                    // series to RemoveCurve and ShowCurvesEndingwith.
                    graphManager.graphs[0].AddSeries(GetCurveName(measurement.MeasurementEnum, ch), xValues, yValues, Append,
                                style, null, MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].Opacity, 2);
                    graphManager.RefreshGraphWithoutAxisChange();
                }
            }
        }
        /// <summary>
        /// Curve names are "&lt;measurement name&gt;_&lt;channel name&gt;", such as "Name_CH3" for
        /// channel index 2.
        /// </summary>
        private string GetCurveName(MEASUREMENTSCONTROL meas, int chIndx)
        {
            return MeasurementDetails.MeasurementsControlMapping[meas].GetName() + "_" + GetChannelName(chIndx);
        }
        /// <summary>
        /// Channel indexes are 0-based but names 1-based; combined views say "Link" instead of the
        /// CH prefix.
        /// </summary>
        private string GetChannelName(int chIndx)
        {
            return (CombineChannels) ? "Link" + (chIndx + 1).ToString() : CHANNELPREFIX + (chIndx + 1).ToString();
        }

        /// <summary>
        /// On a Running state it rebuilds everything for the new run: history, channels, display
        /// switches, check boxes, mode and time labels, and a new details panel; every state is
        /// then passed to the panel.
        /// </summary>
        public void UpdateAcquisitionControls(AcquisitionDetails details)
        {
            // Other states only update the panel's state, leaving the graph and history for
            // inspection.
            if (details.state == ACQUISITIONSTATE.Running)
            {
                Reset();
                UpdateSelectedChannels(details.channels);
                // Every enabled channel starts visible; ids outside 0 to MAXCHANNELS - 1 would not
                // fit this array.
                enabledChannelDisplay = new bool[MAXCHANNELS];
                for (int i = 0; i < EnabledChannels.Count; i++)
                {
                    enabledChannelDisplay[EnabledChannels[i]] = true;
                }
                // Must follow the display switches, which it reads for each box's initial check
                // state.
                AddEnabledChannels();
                graphControl.Mode = MeasurementDetails.AcquisitionModeMapping[details.mode];
                graphControl.DisplayedTime = details.timer;
                BaseChannelDetailsControl.ChannelDetailsSettings channelDetailsSettings = new BaseChannelDetailsControl.ChannelDetailsSettings()
                {
                    availableMeasurements = this.AvailableMeasurements,
                    channels = EnabledChannels,
                    combineChannels = this.CombineChannels,
                    addHistoryNavigation = this.AddHistoryNavigation
                };
                // A fresh panel per run, showing the available measurements of the enabled
                // channels.
                baseChannelDetails = new BaseChannelDetailsControl(channelDetailsSettings);
                baseChannelDetails.Width = 400;
                baseChannelDetails.EnableHistoryNavigation = this.EnableHistoryNavigation;
                baseChannelDetails.OnHistoryNavigationEnabled += BaseChannelDetails_OnHistoryNavigationEnabled;
                expander.Content = baseChannelDetails;
            }
            // Sets the panel state last, after the Running setup above.
            SetAcquisitionState(details.state);
        }

        public void UpdateSelectedChannels(List<int> channels)
        {
            graphControl.UpdateEnabledChannels(channels);
        }

        public virtual void UpdateTableSelectedChannels(List<int> channels) { }
       
        /// <summary>
        /// Ties the details panel's history switch to the graph's marker and rollover tools.
        /// </summary>
        private void BaseChannelDetails_OnHistoryNavigationEnabled(bool isEnabled)
        {
            // Switching off removes the marker, which also resumes live updates of the details
            // panel.
            if (!isEnabled)
            {
                RemoveMarker();
            }
            graphManager.EnableMarker(isEnabled);
            graphManager.EnableRolloverModifier(isEnabled);
            EnableHistoryNavigation = isEnabled;
        }

        /// <summary>
        /// Pushes the refresh interval into every IntervalMeasurement; until Reset has built the
        /// measurement array, the NullReferenceException is caught and nothing changes.
        /// </summary>
        private void UpdateMeasurementsInterval(int interval)
        {
            try
            {
                for (int i = 0; i < channelsMeasurements.Length; i++)
                {
                    foreach (KeyValuePair<BoardModel.MEASUREMENTSCONTROL, BaseMeasurement> item in channelsMeasurements[i])
                    {
                        // The exact type is compared, so subclasses of IntervalMeasurement are not
                        // updated.
                        if (item.Value.GetType() == typeof(IntervalMeasurement))
                        {
                            (item.Value as IntervalMeasurement).Interval = interval;
                        }
                    }
                }
            }
            catch (System.NullReferenceException) { }
        }

        /// <summary>
        /// Refreshes the static select-all flag, then validates where the measurement may go: a
        /// measurement fitting both axes opens the axis chooser, any other is placed at once on the
        /// axis the check returns.
        /// </summary>
        protected virtual void AddMeasurement(MeasurementControl measurement)
        {
            // The flag is true when the static selection count equals the expected count for the
            // current modulation and view.
            if (BaseBoardGUI.config.ChMode == SIGMODULATION.NRZ)
            {
                if (MeasurementDetails.MeasurementCount[SIGMODULATION.NRZ][measurementsView_.measurement] == MeasurementControl.AllSelectedMeasurement.Count)
                {
                    BaseGraphControlPanel.AllMeasurementSelected = true;
                }
                else
                { 
                    BaseGraphControlPanel.AllMeasurementSelected = false;
                }

            }
            else if (BaseBoardGUI.config.ChMode == SIGMODULATION.PAM4)
            {
                // Boards with this device id compare against a fixed count of 7 in PAM4 mode
                // instead of the mapping.
                if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4739)
                {

                    if (MeasurementControl.AllSelectedMeasurement.Count == 7) 
                    {
                        BaseGraphControlPanel.AllMeasurementSelected = true;
                    }
                    else
                    {
                        BaseGraphControlPanel.AllMeasurementSelected = false;
                    }
                }
                else if (MeasurementDetails.MeasurementCount[SIGMODULATION.PAM4][measurementsView_.measurement] == MeasurementControl.AllSelectedMeasurement.Count)
                {
                    BaseGraphControlPanel.AllMeasurementSelected = true;
                }
                else
                {
                    BaseGraphControlPanel.AllMeasurementSelected = false; 
                }
            }

            // Any popup already open is closed before a new one may open.
            HidePopup();
            try
            {
                // The check uses the groups left by the current x axis and plotted measurements.
                var result = ValidateMeasCombination(measurement, GetAvailableGroups());
                // Both axes possible means the user chooses; AxisSelectionPopup_OnAxisSelection
                // finishes the add.
                if (result.axis == AXISTYPE.BOTHAXES)
                {
                    axisSelectionPopup = new AxisSelectionPopup();  
                    axisSelectionPopup.OnAxisSelection += AxisSelectionPopup_OnAxisSelection;
                    axisSelectionPopup.Measurement = measurement;
                    PopupProperties properties = new PopupProperties()
                    {
                        height = Double.NaN,
                        width = Double.NaN,
                        margin = new Thickness(graphControlGrid.ColumnDefinitions[0].ActualWidth, 20, 0, 0)
                    };
                    displayPopup(axisSelectionPopup, properties);
                }
                else
                {
                    // The returned axis is stored on the control, so a measurement that fits
                    // neither axis is still marked YAXIS and AddMeasurementOnGraph places it
                    // there.
                    measurement.AxisType = result.axis;
                    AddMeasurementOnGraph(measurement);
                }
            }
            catch (System.ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Shows the shared floating popup with the given content at the given margin; NaN height
        /// and width let WPF size it to its content.
        /// </summary>
        private void displayPopup(object content, PopupProperties properties)
        {
            this.floatingPopup.contentPresenter.Content = content;
            this.floatingPopup.Height = properties.height;
            this.floatingPopup.Width = properties.width;
            this.floatingPopup.Margin = properties.margin;
            this.floatingPopup.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Completes an add after the user picked an axis in the chooser.
        /// </summary>
        private void AxisSelectionPopup_OnAxisSelection(MeasurementControl measurement)
        {
            AddMeasurementOnGraph(measurement);
            HidePopup();
        }

        private void HidePopup()
        {
            floatingPopup.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A click outside the popup closes it; the enter/leave handlers below track whether the
        /// mouse is inside.
        /// </summary>
        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!InsidePopup)
            {
                HidePopup();
            }
        }

        /// <summary>
        /// Clears all curves and the marker, and re-arms the marker tool according to the
        /// navigation setting once a details panel exists.
        /// </summary>
        private void ClearGraph()
        {
            RemoveMarker();
            // Without a details panel the marker stays off.
            if (baseChannelDetails != null)
                graphManager.EnableMarker(EnableHistoryNavigation);
            graphManager.graphs[0].ClearGraph();
        }

        /// <summary>
        /// Result of ValidateMeasCombination: whether the measurement fits the groups and on which
        /// axis.
        /// </summary>
        private struct CombinationsResult
        {
            public bool valid;
            public BoardModel.AXISTYPE axis;
        }

        /// <summary>
        /// Removing the marker always resumes live updates of the details panel.
        /// </summary>
        private void RemoveMarker()
        {
            graphManager.RemoveMarker();
            AutoUpdateDetails = true;
        }

        private void floatingPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            InsidePopup = false;
        }

        private void floatingPopup_MouseEnter(object sender, MouseEventArgs e)
        {
            InsidePopup = true;
        }

        /// <summary>
        /// Re-checks every panel control against the groups still allowed: invalid ones become
        /// DISABLED, valid DISABLED ones become AVAILABLE, and UNAVAILABLE ones keep their state.
        /// </summary>
        protected void UpdateMeasCombinations()
        {
            if (!AutoLoad)
            {
                BoardModel.COMBINATIONSGRP[] groups = GetAvailableGroups();
                Converters.MeasurementStatusToStyleConverter converter = new Converters.MeasurementStatusToStyleConverter();
                foreach (MeasurementControl item in MeasurementsControls)
                {
                    item.MeasurementState = ValidateMeasCombination(item, groups).valid ? item.MeasurementState == MEASUREMENTSTATE.DISABLED ? MEASUREMENTSTATE.AVAILABLE : item.MeasurementState : MEASUREMENTSTATE.DISABLED;
                }
            }
        }

        /// <summary>
        /// Returns the combination groups still open: the x axis' XGroups intersected with the
        /// YGroups of every plotted measurement, or all groups when nothing is plotted.
        /// </summary>
        private BoardModel.COMBINATIONSGRP[] GetAvailableGroups()
        {
            BoardModel.COMBINATIONSGRP[] allGroups = new BoardModel.COMBINATIONSGRP[0];
            if (xAxis != null)
            {
                allGroups = MeasurementDetails.MeasurementsControlMapping[xAxis.MeasurementEnum].XGroups;
            }
            // Example: x groups {A, B} with y groups {B, C} and {B} leave {B}; an empty result
            // makes every control invalid in UpdateMeasCombinations.
            if (AddedMeas.Count > 0)
            {
                BoardModel.COMBINATIONSGRP[] YGrp = MeasurementDetails.MeasurementsControlMapping[AddedMeas[0].MeasurementEnum].YGroups;
                for (int i = 1; i < AddedMeas.Count; i++)
                {
                    YGrp = YGrp.Intersect<BoardModel.COMBINATIONSGRP>(MeasurementDetails.MeasurementsControlMapping[AddedMeas[i].MeasurementEnum].YGroups).ToArray();
                }
                allGroups = (xAxis == null) ? YGrp : YGrp.Intersect(allGroups).ToArray();
            }
            // With no x axis and no y measurements, every enum value counts as open.
            if (xAxis == null && AddedMeas.Count == 0)
            {
                allGroups = ((BoardModel.COMBINATIONSGRP[])Enum.GetValues(typeof(BoardModel.COMBINATIONSGRP))).Cast<BoardModel.COMBINATIONSGRP>().ToArray();
            }

            return allGroups;
        }

        /// <summary>
        /// Tests a measurement against the open groups; for one that may sit on either axis, the
        /// axis comes out as BOTHAXES, XAXIS or YAXIS.
        /// </summary>
        private CombinationsResult ValidateMeasCombination(MeasurementControl measurement, BoardModel.COMBINATIONSGRP[] groups)
        {
            CombinationsResult result = new CombinationsResult()
            {
                valid = false,
                axis = measurement.AxisType,
            };
            switch (measurement.AxisType)
            {
                case AXISTYPE.XAXIS:
                    result.valid = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].XGroups.Intersect(groups).Any();
                    result.axis = AXISTYPE.XAXIS;
                    break;
                case AXISTYPE.YAXIS:
                    result.valid = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].YGroups.Intersect(groups).Any();
                    result.axis = AXISTYPE.YAXIS;
                    break;
                // With both axes allowed the user is asked; with only one, that axis is used; with
                // neither, valid is false and the axis defaults to YAXIS.
                case AXISTYPE.BOTHAXES:
                default:
                    bool validXAxis = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].XGroups.Intersect(groups).Any();
                    bool validYAxis = MeasurementDetails.MeasurementsControlMapping[measurement.MeasurementEnum].YGroups.Intersect(groups).Any();
                    result.valid = validXAxis || validYAxis;
                    result.axis = (validXAxis && validYAxis) ? AXISTYPE.BOTHAXES : (validXAxis ? AXISTYPE.XAXIS : AXISTYPE.YAXIS);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Opens the zoom popup with the current window size and offers the moving window only when
        /// the x axis allows it.
        /// </summary>
        private void btn_ZoomOptions_Click(object sender, RoutedEventArgs e)
        {
            berZoomOptionsDisplay.OnAutoScaleClik += BerZoomOptionsDisplay_OnAutoScaleClik;
            berZoomOptionsDisplay.WindowSize = WindowSize;
            berZoomOptionsDisplay.AddMovingWindowOption = AddMovingWindowOption;
            berZoomOptionsDisplay.OnWindowSizeChange += BerZoomOptionsDisplay_OnGraphModeSelection;
            PopupProperties properties = new PopupProperties()
            {
                height = double.NaN,
                width = double.NaN,
                margin = new Thickness(graphControlGrid.ColumnDefinitions[0].ActualWidth, 24, 0, 0)
            };
            displayPopup(berZoomOptionsDisplay, properties);
        }

        /// <summary>
        /// Zooms the graph back out, using the moving window width when one is active; the two
        /// caught exceptions end the action silently.
        /// </summary>
        private void BerZoomOptionsDisplay_OnAutoScaleClik()
        {
            try
            {
                BriroZo.AutoScaleInfo scaleInfo = new BriroZo.AutoScaleInfo(true, this.getXGraphWindowScale());
                graphManager.graphs[0].UnzoomAll(scaleInfo);
            }
            catch (System.NullReferenceException) { }
            catch (System.ArgumentOutOfRangeException) { }
        }

        /// <summary>
        /// Applies a window size chosen in the zoom popup to the timeline and the acquisition
        /// manager.
        /// </summary>
        private void BerZoomOptionsDisplay_OnGraphModeSelection(int windowSize)
        {
            timeline.CurrentWindowWidth = windowSize;
            // Size 0 tells the acquisition manager to show every point.
            BaseBoardGUI._acquisitionManager.SetWindowSize(ShowAllGraph ? 0 : windowSize);

            // WindowSize is kept only for a moving window, so switching back to it restores the
            // previous width.
            if (!ShowAllGraph)
            {
                WindowSize = windowSize;
            }
            // While running, the next data batch rescales the graph, so an immediate refresh is
            // done only when stopped.
            if (graphControl.State != ACQUISITIONSTATE.Running)
            {
                BriroZo.AutoScaleInfo scaleInfo = new BriroZo.AutoScaleInfo(true, this.getXGraphWindowScale());
                graphManager.graphs[0].Refresh(scaleInfo);
            }
        }

        /// <summary>
        /// Returns the moving window width in x axis units, or NaN when there is no x axis, the
        /// whole graph is shown, or the axis has no moving window.
        /// </summary>
        protected double getXGraphWindowScale()
        {
            if (xAxis == null || ShowAllGraph || !MeasurementDetails.MeasurementsControlMapping[xAxis.MeasurementEnum].MovingWindowSettings.Enabled)
            {
                return Double.NaN;
            }
            int factor  = MeasurementDetails.MeasurementsControlMapping[xAxis.MeasurementEnum].MovingWindowSettings.factor;
            // A positive factor scales by a power of ten: WindowSize 5 with factor 3 gives 5000;
            // zero or negative factors leave it unscaled.
            return WindowSize * (factor > 0 ? Math.Pow(10, factor) : 1);
        }

        /// <summary>
        /// Empty hook; derived views fill their tables from run details.
        /// </summary>
        public virtual void UpdateTablesMeasurementData(AcquisitionDetails details)
        {

        }

        /// <summary>
        /// Brings the panel's controls in line with the static selection list and a given state
        /// map, then restores the select-all box from the remembered flags; SER views are skipped.
        /// </summary>
        public void AdjustMeasurementsControlState(Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE> measurementStates)
        {
            if (measurementsView_.measurement != MEASUREMENTSVIEW.SER)
            {
                BaseGraphControlPanel graphcontrolpanel = null;
                // Takes the first panel of any layout whose group id text equals this view's group
                // key.
                for (int i = 0; i < AllGraphControl.Count; i++)
                {
                    if (AllGraphControl[i].GroupId.ToString() == measurementsView_.groupKey.ToString())
                    {
                        graphcontrolpanel = AllGraphControl[i];
                        break;
                    }
                }
                for (int i = 0; i < graphControl.MeasurementsControls.Count; i++)
                {
                    MeasurementControl meas = graphControl.MeasurementsControls[i];
                    // A control found in the static selection list is styled as plotted with that
                    // entry's axis and added to the graph.
                    var item1 = MeasurementControl.AllSelectedMeasurement.Where(m => m.MeasurementEnum == meas.MeasurementEnum).FirstOrDefault();
                    if (item1 != null)
                    {
                        MeasurementStatusToStyleConverter converter1 = new MeasurementStatusToStyleConverter();
                        graphControl.MeasurementsControls[i].MeasurementControlTextBlock.Style = (Style)converter1.Convert(new object[] { MEASUREMENTSTATE.UNAVAILABLE, item1.AxisType }, null, null, null);

                        AddMeasurement(meas);
                    }
                    else
                    {
                        MeasurementStatusToStyleConverter converter = new MeasurementStatusToStyleConverter();
                        graphControl.MeasurementsControls[i].MeasurementControlTextBlock.Style = (Style)converter.Convert(new object[] { MEASUREMENTSTATE.AVAILABLE, graphControl.MeasurementsControls[i].AxisType }, null, null, null);
                    }
                    // When the state map disagrees, an AVAILABLE control is added and an
                    // UNAVAILABLE one removed.
                    if (measurementStates.ContainsKey(meas.MeasurementEnum) && meas.MeasurementState != measurementStates[meas.MeasurementEnum])
                    {
                        if (meas.MeasurementState == MEASUREMENTSTATE.AVAILABLE)
                        {
                            AddMeasurement(meas);
                        }
                        else if (meas.MeasurementState == MEASUREMENTSTATE.UNAVAILABLE)
                        {
                            RemoveMeasurement(meas);
                        }
                    }
                    else
                    {
                        // An AVAILABLE control that matches the map means not everything is
                        // selected, so select-all is unchecked on the found panel.
                        if (meas.MeasurementState == MEASUREMENTSTATE.AVAILABLE)
                        {
                            graphcontrolpanel.cb_allMeasurements.IsChecked = false;
                        }
                    }
                }

                // The remembered flags then override the check box for BER, FEC and JTOL views.
                if (measurementsView_.measurement == BoardModel.MEASUREMENTSVIEW.BER)
                {
                    graphcontrolpanel.cb_allMeasurements.IsChecked = MeasurementView.isAllBERMeasurementsSelected;
                }
                if (measurementsView_.measurement == BoardModel.MEASUREMENTSVIEW.FEC)
                {
                    graphcontrolpanel.cb_allMeasurements.IsChecked = MeasurementView.isAllFECMeasurementsSelected; 
                }
                if (measurementsView_.measurement == BoardModel.MEASUREMENTSVIEW.JTOL)
                {
                    graphcontrolpanel.cb_allMeasurements.IsChecked = MeasurementView.isAllJTOLMeasurementsSelected;
                }
            }
        }

        /// <summary>
        /// Passes the user's slider window to the acquisition manager, with its start converted
        /// when the timeline is anchored and holds more points than its maximum width.
        /// </summary>
        private void timeline_SliderChanged(object sender, SliderChangedEventArgs e)
        {
            if (timeline._isAnchored)
            {
                // While the points still fit the maximum width, the start passes through
                // unchanged.
                if (timeline.NumberOfPoints < timeline.MaxWindowWidth)
                {
                    BaseBoardGUI._acquisitionManager.SetSliderData(e.WindowStart, e.WindowWidth, true,e.Maximizing);
                }
                else
                {
                    // Example: MaxWindowWidth 1000, 1500 points and a start of 1400 give 1000 -
                    // (1500 - 1400) = 900.
                    BaseBoardGUI._acquisitionManager.SetSliderData(timeline.MaxWindowWidth - (timeline.NumberOfPoints - e.WindowStart), e.WindowWidth, true,e.Maximizing);
                }
            }
            else
            {
                // An unanchored window is sent as is, with the anchored flag false and maximizing
                // true.
                BaseBoardGUI._acquisitionManager.SetSliderData(e.WindowStart, e.WindowWidth, false, true);
            }
            change = true;
        }
    }
}
