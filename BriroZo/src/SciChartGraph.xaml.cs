/*
 * A WPF user control that wraps a SciChart surface. It shows one data set as a line, scatter,
 * mountain (histogram) or colour-graded density chart, and reports x-range zooms to a caller. Draw
 * keeps the raw samples in InitialX/InitialY, gives a sorted copy to the chart, and swaps the
 * series at index 0 to the requested kind. On the first call it fixes the x range and its limit.
 * For density charts, AdjustPointsInDrawing first bins every sample into a normalised V_PARTITIONS
 * by H_PARTITIONS grid, then resamples that grid into the visible window. VisibleRangeChanged
 * repeats the resampling for periodic density charts as the view pans. Every instance joins the
 * static AllGraphs list and shares lockGraph and count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.ChartData;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.Events;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core.Framework;
using SciChart.Data.Model;
using SciChart.Drawing.Common;
using System.Windows;
using SciChart.Charting.Model;
using System.ComponentModel;


namespace BriroZo
{
    /// <summary>
    /// Interaction logic for SciChartGraph.xaml
    /// </summary>
    public partial class SciChartGraph : UserControl , IGraph, INotifyPropertyChanged
    {
        /// <summary>
        /// Index into ThemeManager.AllThemes; the LightTheme setter picks 1 for light and 4 for
        /// dark and applies it to both surfaces.
        /// </summary>
        private int themeIdx = 1;
        public bool ShouldGrow { get; set; }
        /// <summary>
        /// Sets ShouldGrow, and gives GrowByProp 0.05 at both ends when Title is "JTOL" or "SER";
        /// any other title keeps its current GrowByProp.
        /// </summary>
        public void LoadGrowBy()
        {
            ShouldGrow = true;
            if (Title == "JTOL")
            {
                GrowByProp = new DoubleRange(0.05, 0.05);
            }
            else if (Title == "SER")
            {
                GrowByProp = new DoubleRange(0.05, 0.05);
            }
            // Raised for every title, so bindings re-read GrowByProp even when it was not changed
            // above.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GrowByProp"));
        }

        /// <summary>
        /// Samples from the last Draw call, in caller order. Draw sorts only its own arrays.
        /// volatile covers reads and writes of the list reference, not the list's contents.
        /// </summary>
        public volatile List<double> InitialX;
        
        public volatile List<double> InitialY;
        
        /// <summary>
        /// Per-bin sample counts scaled to 0..1 by the largest count, indexed [vertical,
        /// horizontal]. Rebuilt only when AdjustPointsInDrawing runs with IsFirstDrawFinished
        /// false.
        /// </summary>
        public double[,] InitialGrid;      
        public double[,] InitialHistogramGrid;
        /// <summary>
        /// The visible-window resample of InitialHistogramGrid. Each AdjustPointsInDrawing call
        /// allocates it anew, and getHistogramGrid hands it out.
        /// </summary>
        public double[,] CurrentHistogramGrid;

        /// <summary>
        /// Grid columns. It equals the literal 500.0 that the resampling loops divide and multiply
        /// by, so the two have to change together.
        /// </summary>
        public const int H_PARTITIONS = 500;
        public const int V_PARTITIONS = 260;
        public const int GAUSSIAN_STD_SIZE = 3;
        /// <summary>
        /// Sample extents used to map a view coordinate back to an InitialGrid cell. Each range
        /// carries a 1e-10 epsilon so that constant data, such as every x equal to 3, still gives a
        /// nonzero divisor.
        /// </summary>
        public double InitialHorizontalMax;
        public double InitialVerticalMax;
        public double InitialHorizontalMin;
        public double InitialVerticalMin;
        public double InitialHorizontalRange;
        public double InitialVerticalRange;

        /// <summary>
        /// Padding taken off the minimum and added to the maximum when Draw first sets the x range.
        /// getHistogramGrid reads a nonzero value as a shift having taken place.
        /// </summary>
        public double xAxisShift = 0.0;
        public double yAxisShift = 0.0;


        public HorizontalLineAnnotation HorizontalMarker1;
        public HorizontalLineAnnotation HorizontalMarker2;
        public VerticalLineAnnotation VerticalMarker1;
        public VerticalLineAnnotation VerticalMarker2;

        
        private bool AutoscaleRunning = true;
        private bool IsZooming;
        private IUpdateSuspender s;

        
        /// <summary>
        /// The constructor adds each instance here.
        /// </summary>
        public static List<SciChartGraph> AllGraphs = new List<SciChartGraph>();

        //Inter-graph synchronization properties
        public string Title;
        private double x2Factor = 1;
        /// <summary>
        /// Static, so VisibleRangeChanged runs for only one graph at a time; it guards count and
        /// oldRange.
        /// </summary>
        public static object lockGraph = new object();
        private bool isColorGraded = false;
        private bool isPeriodic = false;
        private double desiredAspectRatio;

        /// <summary>
        /// Called with (new width &gt;= previous width, new min, new max) when the visible x width
        /// changes.
        /// </summary>
        public Action<bool, double, double> VisibleRangeUpdated = null;
        /// <summary>
        /// Static and shared by every graph. While it is zero, a range change only records its
        /// width.
        /// </summary>
        private static int count = 0;
        /// <summary>
        /// Visible x width from the last range change seen, compared against the next one to tell a
        /// zoom from a pan.
        /// </summary>
        private double oldRange;


        /// <summary>
        /// Makes the control its own DataContext, so XAML bindings resolve against these
        /// properties. It then registers the instance and hooks x-axis range changes and
        /// mouse-wheel previews.
        /// </summary>
        public SciChartGraph()
        {
            this.InitializeComponent();
            DataContext = this;
            AllGraphs.Add(this);
            sciChart.XAxes[0].VisibleRangeChanged -= VisibleRangeChanged;
            sciChart.XAxes[0].VisibleRangeChanged += VisibleRangeChanged;
            sciChart.PreviewMouseWheel += Mwzm_MouseWheel;
        }

        /// <summary>
        /// Runs once per process, before any instance, so the runtime licence key is set before a
        /// SciChartSurface is used.
        /// </summary>
        static SciChartGraph()
        {
            SciChartSurface.SetRuntimeLicenseKey("YOUR_SCICHART_LICENSE_KEY");
        }



        #region IGraph Members ---------------------------------------------------

        /// <summary>
        /// The setter also copies the text into Title. VisibleRangeChanged and LoadGrowBy compare
        /// Title, so setting sciChart.ChartTitle directly would not reach them.
        /// </summary>
        public string GraphTitle
        {
            get
            { return sciChart.ChartTitle; }
            set
            {
                sciChart.ChartTitle = value;
                Title = value;
            }
        }
        public string XUnit
        {
            get
            { return sciChart.XAxes[0].AxisTitle; }
            set
            {
                sciChart.XAxes[0].AxisTitle = value;
            }
        }
        public string YUnit
        {
            get
            { return sciChart.YAxis.AxisTitle; }
            set
            {
                sciChart.YAxis.AxisTitle = value;
            }
        }
        /// <summary>
        /// Null collapses the secondary x-axis. AdjustPointsInDrawing syncs that axis's range only
        /// while it is visible.
        /// </summary>
        public string X2Unit
        {
            get
            { return sciChart.XAxes[1].AxisTitle; }
            set
            {
                if (value == null)
                {
                    sciChart.XAxes[1].Visibility = Visibility.Collapsed;
                }
                else
                {
                    sciChart.XAxes[1].Visibility = Visibility.Visible;
                    sciChart.XAxes[1].AxisTitle = value;
                }
            }
        }
        /// <summary>
        /// The secondary axis shows the primary range times this factor. For example, primary 0..10
        /// with factor 2 gives 0..20. NaN is stored but leaves the axis range as it is.
        /// </summary>
        public double X2Factor
        {
            get
            { return x2Factor; }
            set
            {
                x2Factor = value;
                if (!double.IsNaN(x2Factor))
                {
                    sciChart.XAxes[1].VisibleRange.SetMinMax(((double)sciChart.XAxes[0].VisibleRange.Min) * x2Factor, ((double)sciChart.XAxes[0].VisibleRange.Max) * x2Factor);
                }
            }
        }
        /// <summary>
        /// Each set appends a new series, a heatmap for true and a line for false, at the end of
        /// RenderableSeries. Draw only ever replaces the series at index 0.
        /// </summary>
        public bool IsColorGraded
        {
            get
            { return isColorGraded; }
            set
            {
                isColorGraded = value;
                if (isColorGraded)
                {
                    FastUniformHeatmapRenderableSeries HeatmapSeries = new FastUniformHeatmapRenderableSeries();
                    sciChart.RenderableSeries.Add(HeatmapSeries);
                }
                else
                {
                    FastLineRenderableSeries newLineSeries;
                    newLineSeries = new SciChart.Charting.Visuals.RenderableSeries.FastLineRenderableSeries();
                    sciChart.RenderableSeries.Add(newLineSeries);
                }
            }
        }
        /// <summary>
        /// True hides the overview chart and sets grid row 1 to zero height. It also makes Draw
        /// leave the first x range unset and makes AdjustPointsInDrawing tile the data by its x
        /// span.
        /// </summary>
        public bool IsPeriodic
        {
            get
            { return isPeriodic; }
            set
            {
                isPeriodic = value;
                if (isPeriodic)
                {
                    sciChartOverview.Visibility = Visibility.Collapsed;
                    grid.RowDefinitions[1].Height = new GridLength(0);
                }
                else
                {
                    sciChartOverview.Visibility = Visibility.Visible;                    
                }
            }
        }
        public double DesiredAspectRatio
        {
            get
            { return desiredAspectRatio; }
            set
            { desiredAspectRatio = value; }
        }
        /// <summary>
        /// Write-only. False clears the visible chart title but keeps Title, so title-based
        /// behaviour is unchanged; true does nothing.
        /// </summary>
        public bool DisplayTitle
        {
            set
            {
                if (!value)
                {
                    sciChart.ChartTitle = "";
                }
            }
        }

        #endregion

        //Synchronies graph X Axis zooms, pans and modifications.
        private void VisibleRangeChanged(object sender, VisibleRangeChangedEventArgs e)
        {
            // Graphs titled "SER" ignore range changes entirely: they report no zoom, send no
            // autoscale stop and rebuild no density grid.
            if (Title == "SER")
                return;
            lock (lockGraph)
            {
                // With count at zero the method returns from inside the lock, so the autoscale
                // stop and density rebuild below are skipped too.
                if (count == 0)
                {
                    oldRange = (double)e.NewVisibleRange.Max - (double)e.NewVisibleRange.Min;
                    return;
                }

                // Only a change of width is reported; a pure pan is not. Example: 0..10 to 2..12
                // keeps width 10 and reports nothing, while 0..10 to 0..20 calls back with (true,
                // 0, 20).
                if ((oldRange != (double)e.NewVisibleRange.Max - (double)e.NewVisibleRange.Min) && Title != "SER")
                {
                    count = 0;
                    if (VisibleRangeUpdated != null)
                        VisibleRangeUpdated((double)e.NewVisibleRange.Max - (double)e.NewVisibleRange.Min >= oldRange,(double)e.NewVisibleRange.Min,(double)e.NewVisibleRange.Max);
                    oldRange = (double)e.NewVisibleRange.Max - (double)e.NewVisibleRange.Min;
                }
            }
            // After the first draw, while autoscaling is not running, each range change goes to
            // OnStopAutoScalingRequestedByGraph.
            if (!AutoscaleRunning && !firstRun)
                OnStopAutoScalingRequestedByGraph(sender, e);

            // Periodic colour-graded charts rebuild their density grid on every range change, so
            // the pattern appears to repeat as the view pans. Other charts have no such grid.
            if (!firstRun && IsPeriodic && isColorGraded)
            {
                // X bounds follow the view, but y bounds span all samples, so the rebuilt grid
                // always covers the full vertical extent.
                double minX = (double)sciChart.XAxes[0].VisibleRange.Min;
                double maxX = (double)sciChart.XAxes[0].VisibleRange.Max;
                double minY = InitialY.Min();
                double maxY = InitialY.Max();

                // The curve name is read back from the series at index 0, where Draw stored it.
                if (sciChart.RenderableSeries[0].DataSeries != null && isPeriodic)
                {
                    string curveName = sciChart.RenderableSeries[0].DataSeries.SeriesName;
                    AdjustPointsInDrawing(curveName, InitialX, InitialY, minX, maxX, minY, maxY);                
                }

            }
        }

        // Sets up light or dark theme for this graph and dependent overview
        public bool LightTheme
        {
            get
            { return lightTheme; }

            set
            {
                lightTheme = value;
                // Both the main chart and the overview get the same theme, so they stay visually
                // matched.
                if (lightTheme)
                {
                    themeIdx = 1;
                }
                else
                {
                    themeIdx = 4;
                }

                ThemeManager.SetTheme(sciChart, ThemeManager.AllThemes[themeIdx]);
                ThemeManager.SetTheme(sciChartOverview, ThemeManager.AllThemes[themeIdx]);
            }
        }

        private bool lightTheme;

        /// <summary>
        /// True until the first Draw reaches its range setup. It gates the extra event hookups, the
        /// initial x range and its limit, and the range-change work in VisibleRangeChanged.
        /// </summary>
        private bool firstRun = true;
        /// <summary>
        /// False tells AdjustPointsInDrawing to rebuild InitialGrid from the raw samples instead of
        /// resampling it. Callers clear it around such a call and set it back to true afterwards.
        /// </summary>
        private bool IsFirstDrawFinished = true;

        private List<string> annotation = new List<string>();
        private MouseWheelZoomModifier mwzm = new MouseWheelZoomModifier() { IsEnabled = true };
        private VerticalSliceModifier sm = new VerticalSliceModifier() { IsEnabled = false };
        private ZoomExtentsModifier zem = new ZoomExtentsModifier() { IsEnabled = false };
        private RubberBandXyZoomModifier rbzm = new RubberBandXyZoomModifier() { IsEnabled = true };
        private SeriesSelectionModifier ssm = new SeriesSelectionModifier() { IsEnabled = false };
        private ZoomPanModifier zpm = new ZoomPanModifier() { IsEnabled = false };
        private DataPointSelectionModifier dpsm = new DataPointSelectionModifier() { IsEnabled = false };

        /// <summary>
        /// An empty x or y returns before any state changes.
        /// </summary>
        public void Draw(string curveName, double[] x, double[] y, InitialGraphType initialGraphType, Color? c = null)
        {
            if (x.Length == 0 || y.Length == 0)
                return;
            // Copied before sorting, so InitialX/InitialY keep the caller's order while the chart
            // gets x-sorted data.
            InitialX = x.ToList();
            InitialY = y.ToList();
            SortData.Sort(ref x, ref y);
            XyDataSeries<double, double> series = new XyDataSeries<double, double>(x.Length);

            series.Append(x, y);
            // Mouse handlers are added only on the first draw, so later draws do not stack extra
            // subscriptions.
            if(firstRun)
            {
                sciChart.XAxes[0].VisibleRangeChanged += VisibleRangeChanged;
                sciChart.PreviewMouseDown += SciChartUC_PreviewMouseDown;
                sciChart.MouseMove += SciChartUC_MouseMove;
                sciChart.PreviewMouseWheel += OnStopAutoScalingRequestedByGraph;
            }
            // The default stroke contrasts with the theme. A histogram keeps a null colour, which
            // is never read because it skips the c.Value block below.
            if (c == null && initialGraphType != InitialGraphType.Histogram)
            {
                c = lightTheme ? Colors.Black : Colors.White;
            }

            switch (initialGraphType)
            {
                case InitialGraphType.Histogram:
                    // The series at index 0 is replaced only when its type differs, so repeated
                    // draws of the same kind reuse the existing series object.
                    if (sciChart.RenderableSeries[0].GetType() != typeof(FastMountainRenderableSeries))
                    {
                        sciChart.RenderableSeries.RemoveAt(0);
                        sciChart.RenderableSeries.Insert(0, new FastMountainRenderableSeries());
                    }
                    // A histogram skips the block below, so its data is set here on every draw.
                    sciChart.RenderableSeries[0].DataSeries = series;
                    break;
                case InitialGraphType.ScatterSeries:
                    if (sciChart.RenderableSeries[0].GetType() != typeof(XyScatterRenderableSeries))
                    {
                        sciChart.RenderableSeries.RemoveAt(0);
                        XyScatterRenderableSeries scatterSeries = new XyScatterRenderableSeries();
                        // Each scatter point is drawn as a 2x2 ellipse.
                        scatterSeries.PointMarker = new EllipsePointMarker() { Width = 2, Height = 2, Visibility = Visibility.Visible };
                        sciChart.RenderableSeries.Insert(0, scatterSeries);
                    }
                    break;
                case InitialGraphType.LineSeries:
                    if (sciChart.RenderableSeries[0].GetType() != typeof(FastLineRenderableSeries))
                    {
                        sciChart.RenderableSeries.RemoveAt(0);
                        FastLineRenderableSeries lineSeries = new FastLineRenderableSeries();
                        sciChart.RenderableSeries.Insert(0, lineSeries);
                    }
                    break;
                // First builds InitialGrid over the full sample extent, then resamples it. Later
                // draws resample into the current visible window, which keeps the user's zoom. The
                // first draw resamples the full extent, fixes the x range and its limit, and
                // clears firstRun, so the first-run block below is skipped.
                case InitialGraphType.SmoothedColorDensitySeries:
                    var xMin = x.Min();
                    var xMax = x.Max();
                    var yMin = y.Min();
                    var yMax = y.Max();
                    IsFirstDrawFinished = false;
                    AdjustPointsInDrawing(curveName, InitialX, InitialY, xMin, xMax, yMin, yMax);
                    IsFirstDrawFinished = true;
                    if (!firstRun)
                    {
                        xMin = (double)sciChart.XAxes[0].VisibleRange.Min;
                        xMax = (double)sciChart.XAxes[0].VisibleRange.Max;
                        yMin = (double)sciChart.YAxis.VisibleRange.Min;
                        yMax = (double)sciChart.YAxis.VisibleRange.Max;
                        AdjustPointsInDrawing(curveName, InitialX, InitialY, xMin, xMax, yMin, yMax);
                    }
                    else
                    {
                        AdjustPointsInDrawing(curveName, InitialX, InitialY, xMin, xMax, yMin, yMax);
                        firstRun = false;
                        sciChart.XAxes[0].VisibleRange.SetMinMax(xMin - xAxisShift, xMax + xAxisShift);
                        sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
                        ApplyAutoScale(0, false, true);
                    }

                    break;
            }

            if (initialGraphType != InitialGraphType.Histogram)
            {
                // SuspendUpdates batches the series changes into one redraw when the block is
                // disposed.
                using (sciChart.SuspendUpdates())
                {
                    sciChart.RenderableSeries[0].DataSeries = series;
                    sciChart.RenderableSeries[0].Stroke = c.Value;
                    sciChart.RenderableSeries[0].IsVisible = true;

                    if (firstRun)
                    {
                        // Periodic charts get no range or limit here, so the view is not tied to a
                        // single period.
                        if (!IsPeriodic)
                        {
                            sciChart.XAxes[0].VisibleRange.SetMinMax(x.Min() - xAxisShift, x.Max() + xAxisShift);
                            // The limit equals the data range plus padding, so zooming out and
                            // panning stop at the data's x extent.
                            sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
                        }
                        if (initialGraphType != InitialGraphType.Histogram)
                            ApplyAutoScale(0, false, true);
                        firstRun = false;
                    }
                }
            }

           

            // Histograms keep the bounds from their last non-histogram draw or density build.
            if (initialGraphType != InitialGraphType.Histogram)
            {
                InitialHorizontalMin = InitialX.Min();
                InitialHorizontalMax = InitialX.Max();
                InitialHorizontalRange = InitialX.Max() - InitialX.Min() + 0.0000000001;
                InitialVerticalMin = InitialY.Min();
                InitialVerticalMax = InitialY.Max();
                InitialVerticalRange = InitialY.Max() - InitialY.Min() + 0.0000000001;
            }

            // Set last, on whatever series now sits at index 0, so later rebuilds can read the
            // name back.
            sciChart.RenderableSeries[0].DataSeries.SeriesName = curveName;
        }


        double SmallerDouble = 1E-17;

        /// <summary>
        /// Runs in two modes. With IsFirstDrawFinished false, it counts samples into a fresh
        /// normalised grid over the given window. Otherwise it resamples the stored grids into the
        /// given window. The result is passed on to DrawColorGradedGraph.
        /// </summary>
        private void AdjustPointsInDrawing(string curveName, List<double> InitialX, List<double> InitialY, double minX, double maxX, double minY, double maxY,double xShift = 0.0,double yShift = 0.0)
        {
            if (InitialX.Count == 0 || InitialY.Count == 0)
                return;
            double max = 0;

            // For non-periodic data a period of 1, together with xPositive 0 and ySteps 1, places
            // each sample once at its own x.
            double horizontalPeriod = isPeriodic ? InitialX.Max() - InitialX.Min() : 1.0;
            // The tiny epsilon keeps a zero-width range from dividing by zero.
            double horizontalRange = maxX - minX + 0.0000000001;
            double verticalRange = maxY - minY + 0.0000000001;

            // Rounds the visible range, taken relative to the smallest sample x, outward to whole
            // periods, so the binning loop can place one copy of every sample in each period the
            // view touches. Example: period 10, data from 0, view 12..37 gives 10..40 and three copies.
            double xPositive = isPeriodic ? Math.Floor((minX - InitialX.Min()) / horizontalPeriod) * horizontalPeriod : 0.0;
            double xNegative = isPeriodic ? Math.Ceiling((maxX - InitialX.Min()) / horizontalPeriod) * horizontalPeriod : 0.0;

            // Number of period copies covering the view; in the example above, (40 - 10) / 10
            // gives 3.
            int ySteps = isPeriodic ? (Convert.ToInt32(Math.Ceiling((xNegative - xPositive) / horizontalPeriod))) : 1;

            // Added to ySteps to form an extra whole multiple of H_PARTITIONS, so the modulo below
            // starts from a non-negative column.
            int factor = 1;

            // Starts at zero, so cells that fall outside the sample extent render as empty.
            double[,] grid = new double[V_PARTITIONS, H_PARTITIONS];
            CurrentHistogramGrid = new double[V_PARTITIONS, H_PARTITIONS];
            if(IsFirstDrawFinished)
            {                
                if(isPeriodic)
                {
                    for(int gridvertical = 0; gridvertical < V_PARTITIONS; gridvertical++)
                    {
                        // The y value at this row's lower edge. Rows outside the sample extent are
                        // left at zero.
                        double yrange = gridvertical * verticalRange / V_PARTITIONS + minY;
                       
                        if (InitialVerticalMin <= yrange && yrange <= InitialVerticalMax)
                        {
                            for (int gridhorizontal = 0; gridhorizontal < H_PARTITIONS; gridhorizontal++)
                            {
                                // Maps the column's x, relative to where the data starts, onto the
                                // 500 stored columns that span one period. Example: data 0..10 and
                                // a column at x 12.5 give 625, which the modulo wraps to 125. An
                                // exact period end rounds to 500 and wraps to 0.
                                int xrange = (int)(Math.Round(((gridhorizontal * horizontalRange / (500.0) + minX - InitialHorizontalMin) * 500.0 / InitialHorizontalRange)));
                                //if we exceed the index value of the array as a result of the horizontal shift
                                xrange += (ySteps + factor) * H_PARTITIONS;
                                xrange %= H_PARTITIONS;
                                // The epsilon in InitialVerticalRange keeps a row at
                                // InitialVerticalMax on index 259 rather than 260.
                                int tempcount = (int)(Math.Floor((yrange - InitialVerticalMin) * V_PARTITIONS / InitialVerticalRange));
                                grid[gridvertical, gridhorizontal] = InitialGrid[tempcount, xrange];
                                CurrentHistogramGrid[gridvertical, gridhorizontal] = InitialHistogramGrid[tempcount, xrange];
                            }
                        }
                    }
                }
                else
                {
                    for (int gridvertical = 0; gridvertical < V_PARTITIONS; gridvertical++)
                    {
                        double yrange = gridvertical * verticalRange / V_PARTITIONS + minY;
                        if (InitialVerticalMin <= yrange && yrange <= InitialVerticalMax)
                        {
                            for (int gridhorizontal = 0; gridhorizontal < H_PARTITIONS; gridhorizontal++)
                            {
                                double xrange = gridhorizontal * horizontalRange / (500.0) + minX;
                                // Columns outside the data's x extent stay zero, so nothing is
                                // tiled in the non-periodic case.
                                if (InitialHorizontalMin <= xrange && xrange <= InitialHorizontalMax)
                                {
                                    // As with the rows, the epsilon keeps x at
                                    // InitialHorizontalMax on column 499.
                                    int j = (int)(Math.Floor((xrange - InitialHorizontalMin) * 500.0 / InitialHorizontalRange));
                                    int k = (int)(Math.Floor((yrange - InitialVerticalMin) * V_PARTITIONS / InitialVerticalRange));
                                    grid[gridvertical, gridhorizontal] = InitialGrid[k, j];
                                    CurrentHistogramGrid[gridvertical, gridhorizontal] = InitialHistogramGrid[k, j];
                                }
                            }
                        }
                    }
                }
                DrawColorGradedGraph(curveName, minX, maxX, minY, maxY, grid);
                // Keeps the secondary axis in step with the primary, as the X2Factor setter does.
                if (sciChart.XAxes[1].Visibility == Visibility.Visible)
                {
                    sciChart.XAxes[1].VisibleRange.SetMinMax(((double)sciChart.XAxes[0].VisibleRange.Min) * x2Factor, ((double)sciChart.XAxes[0].VisibleRange.Max) * x2Factor);
                }

            }
            else
            {
                // Each sample inside the vertical window adds one count for every period copy
                // whose x falls strictly between minX and maxX. Samples exactly at minX or maxX
                // are not counted.
                for (int i = 0; i < InitialX.Count; i++)
                {
                    // Samples outside the vertical window are dropped. A sample exactly at maxY
                    // still gives index V_PARTITIONS-1.
                    if (InitialY[i] <= maxY && InitialY[i] >= minY)
                    {
                        int y = Math.Min((int)((InitialY[i] - minY) * V_PARTITIONS / verticalRange), V_PARTITIONS - 1);
                        for (int k = 0; k < ySteps; k++)
                        {
                            double xNow = xPositive + horizontalPeriod * k + InitialX[i];
                            if (minX < xNow && xNow < maxX)
                            {
                                // Example: window 0..10 and xNow 5 give column 250. Since xNow is
                                // below maxX, the column stays at 499 or less.
                                int x = (int)((xNow - minX) * H_PARTITIONS / (horizontalRange));
                                grid[y, x] += 1;
                            }
                        }
                    }
                }
                // InitialGrid becomes this same array, and the histogram grid becomes its own copy
                // of the counts.
                InitialGrid = grid;
                InitialHistogramGrid = (double[,])grid.Clone();

                // Finds the largest count across both grids, so both are scaled by the same
                // factor. InitialHistogramGrid holds the same counts as InitialGrid, in its own
                // array.
                for (int r = 0; r < V_PARTITIONS; r++)
                {
                    for (int c = 0; c < H_PARTITIONS; c++)
                    {
                        if (InitialGrid[r, c] > max)
                            max = InitialGrid[r, c];
                        if (InitialHistogramGrid[r, c] > max)
                        {
                            max = InitialHistogramGrid[r, c];

                        }
                    }
                }

                // Scales every cell to 0..1. If no sample was counted, max stays 0 and every cell
                // becomes NaN (0/0).
                for (int r = 0; r < V_PARTITIONS; ++r)
                {
                    for (int c = 0; c < H_PARTITIONS; ++c)
                    {
                        InitialGrid[r, c] = InitialGrid[r, c] / max;
                        InitialHistogramGrid[r, c] = InitialHistogramGrid[r, c] / max;
                        // This pass covers the samples' full extent, so its view is that grid.
                        CurrentHistogramGrid[r, c] = InitialHistogramGrid[r, c];
                        grid[r, c] = InitialGrid[r, c];
                    }
                }
                // Refreshed so later resampling maps the view against the extent of the samples
                // just binned.
                InitialHorizontalMin = InitialX.Min();
                InitialHorizontalMax = InitialX.Max();
                InitialHorizontalRange = InitialX.Max() - InitialX.Min() + 0.0000000001;
                InitialVerticalMin = InitialY.Min();
                InitialVerticalMax = InitialY.Max();
                InitialVerticalRange = InitialY.Max() - InitialY.Min() + 0.0000000001;

            }
        }
        /// <summary>
        /// For colour-graded charts it returns CurrentHistogramGrid. With no shift, the grid is
        /// built first from the full extent when none exists; after a shift, the caller's array is
        /// left as it is when no grid exists. Other charts pass the raw samples to
        /// GenerateHistogram.getHistogramGrid. The returned array is not copied, but later
        /// resampling allocates a new CurrentHistogramGrid rather than writing into it.
        /// </summary>
        public void getHistogramGrid(ref double[,] grid)
        {
            if (isColorGraded)
            {
                if (xAxisShift == 0.0)//no shift action took place
                {               
                    if(InitialHistogramGrid == null)
                    {
                        // Building the full-extent grid here also builds InitialHistogramGrid and
                        // the CurrentHistogramGrid returned below.
                        IsFirstDrawFinished = false;
                        string curveName = sciChart.RenderableSeries[0].DataSeries.SeriesName;
                        AdjustPointsInDrawing(curveName, InitialX, InitialY, InitialX.Min(), InitialX.Max(), InitialY.Min(), InitialY.Max());                        
                        IsFirstDrawFinished = true;
                    }                    
                    grid = CurrentHistogramGrid;
                }
                else//shift action took place
                {
                    if (CurrentHistogramGrid != null)
                        grid = CurrentHistogramGrid;                 
                }
            }
            else
                GenerateHistogram.getHistogramGrid(ref grid, InitialX, InitialY);
            
        }
        private void DrawColorGradedGraph(string curveName, double minX, double maxX, double minY, double maxY, double[,] grid)
        {
        }

        #region Autoscaling on Zoom Functionality

        private Func<double[], double[], string[]> getMarkerMessages = null;
        int ct = 0;
        bool NotStarted = true;
        int idYAxis = 1;

        #endregion Autoscaling on Zoom Functionality
    }

}
