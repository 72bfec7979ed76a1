namespace BriroZo
{
    /// <summary>
    /// Chooses how an annotation or series is drawn.
    /// </summary>
    public enum AnnotationType
    {
        LineAnnotation,
        LineAndBoxAnnotation,
        LineSeries,
        ScatterSeries,
        Histogram,
        BarSeries,
        SmoothedColorDensitySeries,
        LogAnnotation
    }
}
