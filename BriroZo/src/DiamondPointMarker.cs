/*
 * Draws each point marker as a diamond, filled and then outlined, with its tips on the edge
 * midpoints of a Width-by-Height box centred on the point.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Drawing.Common;

namespace BriroZo
{
    public class DiamondPointMarker : BasePointMarker
    {
        public override void Draw(IRenderContext2D context, IEnumerable<Point> centers)
        {
            // The brush and pen are created once and then shared by every marker in this call.
            IBrush2D brush2D = context.CreateBrush(this.Fill, 1.0);
            IPen2D pen2D = context.CreatePen(this.Stroke, this.AntiAliasing, (float)this.StrokeThickness, 1.0, (double[])null, PenLineCap.Round);
            float halfWidth = (float)((double)this.Width * 0.5);
            float halfHeight = (float)((double)this.Height * 0.5);
            foreach (Point center in centers)
            {
                double y1 = center.Y - (double)halfHeight;
                double y2 = center.Y + (double)halfHeight;
                double x1 = center.X - (double)halfWidth;
                double x2 = center.X + (double)halfWidth;
                // The fifth vertex repeats the first so that DrawLines closes the outline; for
                // example, centre (10,10) with Width 4 and Height 6 gives
                // (10,7),(12,10),(10,13),(8,10),(10,7).
                Point[] points = new Point[5]
                {
          new Point(center.X, y1),
          new Point(x2, center.Y),
          new Point(center.X, y2),
          new Point(x1, center.Y),
          new Point(center.X, y1)
                };
                // The fill is drawn before the outline so that the stroke stays on top.
                context.FillPolygon(brush2D, (IEnumerable<Point>)points);
                context.DrawLines(pen2D, (IEnumerable<Point>)points);
            }
        }
    }
}
