namespace BriroZo
{
    /// <summary>
    /// Marker shape drawn at each data point.
    /// </summary>
    public enum PointShape
    {
        Point,
        Ellipse,
        ScatterPoint,
        Square,
        Triangle,
        TriangleDown,
        Cross,
        XCross,
        Diamond
    }
}
