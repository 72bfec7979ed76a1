using System;
using System.Collections.Generic;
using System.Windows.Media;


namespace BriroZo
{
    /// <summary>
    /// Raised with the X value of a range marker while it is being dragged.
    /// </summary>
    public delegate void MarkerDragEventHandler(Double xValue);
    /// <summary>
    /// Common contract for chart controls, so callers can switch chart implementations without
    /// changing code.
    /// </summary>
    public interface IGraph
    {
        void Draw(string curveName, double[] x, double[] y, InitialGraphType initialGraphType, Color? c = null);
        void AddAnnotation(string name, AnnotationType annotationType, Color color, bool fillArea, double[] x, double[] y, int _YAxisIndex = 0);
        void AddColoringAnnotation(List<string> curvesName, List<SortedDictionary<double, double>> curvesValue, List<Color> colors);
        void ShowAnnotation(string name, bool bringToFront = false, bool sendToBack = false);
        void ShowAnnotationStarting(string name, bool bringToFront = false, bool sendToBack = false);

        void HideAnnotation(string name);

        void HideAnnotationStarting(string name);

        /// <summary>
        /// The bounds are passed by ref and filled for the X axis chosen by xAxisId.
        /// </summary>
        void GetGraphMinMaxScale(ref double minX, ref double maxX, ref double minY, ref double maxY, int xAxisId = 0);

        void Clear(string name);
        void Refresh(int CurveIndex, bool IsPositive = false);
        void RefreshDynamically(int CurveIndex, double xAxisShow);
        /// <summary>
        /// The min and max defaults are inverted on purpose, so any real value replaces them when
        /// the caller passes no bounds.
        /// </summary>
        void AppendSeries(string name, double[] x, double[] y, bool Append, CurveStyle style, bool remove, double opacity = 1, int strockThinckness = 2, long CurrentWindowSize = 1, double min = double.MaxValue, double max = double.MinValue);
        
        /// <summary>
        /// < Returns the 2D identity of the graph.</summary>
        string GraphTitle { get; set; }
        string XUnit { get; set; }
        string YUnit { get; set; }
        string X2Unit { get; set; }

        double X2Factor { get; set; }

        /// <summary>
        /// < A flag that is true for periodic gaph.</summary>
        bool IsPeriodic { get; set; }

        /// <summary>
        /// < A flag that is true if the graph displys a fingerprint.</summary>
        bool IsColorGraded { get; set; }

        bool LightTheme { get; set; }

        /// <summary>
        /// Histogram bounds and marker positions arrive together, and the standard deviation and
        /// range are returned by ref.
        /// </summary>
        void UpdateXHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markery2, double[,] grid, ref double stdDeviation, ref double histRange, int xAxisId = 0);
        void UpdateYHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markery2, double[,] grid, int xAxisId = 0);

        void getHistogramGrid(ref double[,] grid);

        /// <summary>
        /// The marker positions are written to the ref arguments, and the bool result tells whether
        /// they could be read.
        /// </summary>
        bool GetMarkersLocation(ref double markerX1, ref double markerX2, ref double markerY1, ref double markerY2);

        /// <summary>
        /// < A flag to enable zooming in x direction only for scatter plots.</summary>
        void EnableZoomX();

        /// <summary>
        /// Enables surface mode zooming, where the zoom can be changed arbitrarly in both designated directions.
        /// < Surface mode allows the user to zoom in both X and Y directions independently.
        /// </summary>
        void EnableZoomXY();

        ///Enables Panning only, no zooming i.e Locked Zoom. If this function is
        ///not called, both pan and zoom are enabled by default.
        void EnablePan();

        void EnablePanAndZoom();

        void EnableMarker(bool enable);
         /// <summary>
        /// < add initial range markers to the plot
        /// </summary>

        void AddMarkers(int xAxisId = 0, double minGraphX = double.NaN, double maxGraphX = double.NaN, double minGraphY = double.NaN, double maxGraphY = double.NaN);
       
        ///< remove Initial Markers from the plot
        void RemoveMarkers();

        void DeleteMarker();

        /// <summary>
        /// The function receives X and Y arrays and returns the message strings to show at the
        /// markers.
        /// </summary>
        void InitializeGetMarkerMessagesFunc(Func<double[], double[], string[]> getMarkerMessages);
        

        event EventHandler StopAutoScalingRequestedByGraph;
        /// <summary>
        /// Public raiser for StopAutoScalingRequestedByGraph, so implementations share one entry
        /// point.
        /// </summary>
        void OnStopAutoScalingRequestedByGraph(object sender, EventArgs e);

        event EventHandler GraphMousedown;
        void OnGraphMousedown(object sender, EventArgs e);

        event EventHandler MarkersDrag;
        void OnMarkersDragging();
        void SetAxes(double x1Max, string x1Unit, double x2Max, string x2Unit, string yUnit);

        int GetNumberOfCurves();
        void RemoveCurveAt(int index);

        int NumberOfSeriesStartingWith(string curveName);
        /// <summary>
        /// Handles mouse move event for displaying mouse coordinates.
        /// </summary>
        event System.Windows.Forms.MouseEventHandler GraphMouseMove;
        void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e);
        void GetMouseCoordinates(double eX, double eY, ref double xCoord, ref double yCoord, int xAxisId = 0);


        /// <summary>
        /// Handles curve selection event to get selected curve details.
        /// </summary>
        event EventHandler SeriesSelection;
        void OnSeriesSelection(object sender, EventArgs e);
        bool IsCurveSelected();
        void DeleteSelectedCurve();
        void AddSeriesSelectionEvent();
        /// <summary>
        /// The string default "-1" is the id used when no specific Y axis is named.
        /// </summary>
        void SetYAxesScale(double yMin, double yMax, string id = "-1");
        string GetSelectedCurveName();
        void HideAndClearAll();
        double GetSurfaceHashCode();
        void SetBorderColorAndThickness(Color color, double Borderthickness); //gray line surrounding graph
        void SetGraphColor(System.Drawing.Color graphBackgroundColor, System.Drawing.Color graphElementsColor);
        void GetInitialGraphScale(ref double xMin, ref double xMax, ref double yMin, ref double yMax);
        void ClearPoints(string curveName);
        void ClearCurveStartingWith(string curveName);
        void GetGraphShift(double AspectRation, ref double xShift, ref double yShift);

        int NumberOfSeriesPoints(string curveName);
        /// <summary>
        /// Two overloads: a raw density grid with a smoothing window, or ready point lists for each
        /// axis.
        /// </summary>
        void SetDensityOfPoints(int[,] SetDensityOfPoints, int smoothingWindow);
        void SetDensityOfPoints(PointList DensityGraphPointsOfX, PointList DensityGraphPointsOfY);
        void RefreshGraphWithoutAxisChange();
        /// <summary>
        /// The index picks the Y axis, and IsPositive is passed along with the autoscale request.
        /// </summary>
        void ApplyAutoScale(int _YAxisIndex = 0, bool IsPositive = false, bool autoRange = true);
        void SetCurveColor(string name, Color color);
        void ResetMarkersColor(string selectedMarker = null);
        void SetAxesSteps();
        void SetScaleToDefault();
        void GetYValueScale(ref double minY, ref double maxY);
        void ChangeOverviewVisibility(bool isVisible);
        void SetXAxesScaleLimits(double xMin, double xMax);
        void ExportToFile(string filename, SciChart.Core.ExportType ExportType);

        /// <summary>
        /// Returns an int, which callers can use as the index of the new axis in other calls.
        /// </summary>
        int AddYAxis(string name, System.Windows.Media.Color colors, bool autoRange = true);
        void ClearYAxis();
        void AddPoint(int CurveIndex, double x, double y);
        int GetYAxisId(string name);
        void RemoveSelectedCurve(int CurveIndex);
        void SetYAxesTitle(int index, string title);
        void SetYAxesFormat(int index, string fromat);

        /// < Remove Curve by Name
        void RemoveCurve(string axisName, string curveName, bool RemoveAxis);
        void RemoveCurvesEndingwith(string name);


        /// <summary>
        /// Unlike AppendSeries, this overload can take point metadata but has no min or max bounds.
        /// </summary>
        void AddSeries(string name, double[] x, double[] y, bool Append, CurveStyle style, SciChart.Charting.Model.DataSeries.IPointMetadata pointMetadata = null, double opacity = 1, int strockThinckness = 2);

        /// < Show/Hide Curve by Name
        void ShowCurvesEndingwith(string name, bool status);

        /// < Clear the whole Graph
        void ClearGraph();

        /// <summary>
        /// Resets every zoom level according to the AutoScaleInfo given.
        /// </summary>
        void UnzoomAll(AutoScaleInfo info);

        void RemoveYAxis(string axisName, bool RemoveAxis);

        void SetYAxisType(int axisID, AxisInfo type, bool autoRange = true);


        int AddYAxis(AxisInfo info, bool autoRange = true);

        void SetXAxisTitle(string title, string format = "g3");

        void Refresh(AutoScaleInfo info);

        event MarkerDragEventHandler OnMarkerDrag;
        void EnableGraphPointSelection();

        void EnableRolloverModifier(bool enable);
        void RemoveMarker();

        void SetXAxisScale(double min, double max, double majorStep);

        /// <summary>
        /// Lets callers group many updates so the graph does not redraw after each one.
        /// </summary>
        void SuspendGraphUpdate(bool suspend);

        void UpdateGraphFrameRate(double maxRate);
    }
}
