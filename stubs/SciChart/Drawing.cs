// Stand-in for the commercial chart library (namespace SciChart.Drawing.Common): the 2D render
// context a point marker draws through. The stand-in has no renderer, so nothing implements it.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SciChart.Drawing.Common
{
    public interface IBrush2D
    {
    }

    public interface IPen2D
    {
    }

    public interface IRenderContext2D
    {
        IBrush2D CreateBrush(Color color, double opacity = 1.0);
        IPen2D CreatePen(Color color, bool antiAliasing, float strokeThickness, double opacity = 1.0, double[] strokeDashArray = null, PenLineCap strokeEndLineCap = PenLineCap.Round);
        void FillPolygon(IBrush2D brush, IEnumerable<Point> points);
        void DrawLines(IPen2D pen, IEnumerable<Point> points);
    }
}
