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
        Diamond,
        // Names the application uses, drawn as the nearest shape above.
        Circle = Ellipse,
        X = XCross,
        Star = Cross,
        Verticle = TriangleDown,
        Hexagon = ScatterPoint
    }
}
