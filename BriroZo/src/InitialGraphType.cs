/*
 * Chooses the kind of curve the Draw method first creates.
 */
namespace BriroZo
{
    public enum InitialGraphType
    {
        SmoothedColorDensitySeries,
        LineSeries,
        ScatterSeries,
        Histogram
    }
}
