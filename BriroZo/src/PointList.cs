using System.Collections.Generic;
using System.Windows;

namespace BriroZo
{
    /// <summary>
    /// Points of a density graph along one axis, as passed to SetDensityOfPoints.
    /// </summary>
    public class PointList : List<Point>
    {
    }
}
