/*
 * Lists the series and annotation kinds a curve is drawn as, used by CurveStyle and AddAnnotation.
 */
namespace BriroZo
{
    public enum AnnotationType
    {
        LineAnnotation,
        LineAndBoxAnnotation,
        LineSeries,
        ScatterSeries,
        Histogram,
        BarSeries,
        SmoothedColorDensitySeries,
        LogAnnotation,
        Line,
        HorizontalLine,
        VerticalLine,
        BoxAnnotation,
        // Names the application uses for the kinds above.
        Axis = LineSeries,
        Band = Histogram,
        /// <summary>
        /// Scatter and Column both equal BarSeries, so they compare equal to it.
        /// </summary>
        Scatter = BarSeries,
        Column = BarSeries,
        Bubble = ScatterSeries
    }
}
