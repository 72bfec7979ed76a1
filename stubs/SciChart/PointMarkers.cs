// Stand-in for the commercial chart library (namespaces SciChart.Charting.Visuals.PointMarkers and
// SciChart.Charting.Visuals.PaletteProviders): point marker settings and palette provider contracts.
// The stand-in renders no markers.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Drawing.Common;

namespace SciChart.Charting.Visuals.PointMarkers
{
    public interface IPointMarker
    {
    }

    public abstract class BasePointMarker : FrameworkElement, IPointMarker
    {
        public Color Fill { get; set; }
        public Color Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public bool AntiAliasing { get; set; } = true;

        /// <summary>Draws the marker at each centre; the built-in shapes are not drawn by the stand-in.</summary>
        public virtual void Draw(IRenderContext2D context, IEnumerable<Point> centers)
        {
        }
    }

    public class EllipsePointMarker : BasePointMarker
    {
    }

    public class SquarePointMarker : BasePointMarker
    {
    }

    public class CrossPointMarker : BasePointMarker
    {
    }

    public class TrianglePointMarker : BasePointMarker
    {
    }

    public class InvertedTrianglePointMarker : BasePointMarker
    {
    }

    public class XPointMarker : BasePointMarker
    {
    }
}

namespace SciChart.Charting.Visuals.PaletteProviders
{
    public interface IPaletteProvider
    {
        void OnBeginSeriesDraw(IRenderableSeries rSeries);
    }

    /// <summary>Gives a fill brush per point, or null for the series' own fill.</summary>
    public interface IFillPaletteProvider : IPaletteProvider
    {
        Brush OverrideFillBrush(IRenderableSeries rSeries, int index, IPointMetadata metadata);
    }
}
