// Stand-in for the commercial chart library (namespace SciChart.Charting.Visuals.RenderableSeries):
// series that hold their data series, axis id, colours and state. They are not drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PointMarkers;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public enum SpacingMode
    {
        Absolute
    }

    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }
        bool IsVisible { get; set; }
        Color Stroke { get; set; }
        /// <summary>Id of the Y axis the series is drawn against.</summary>
        string YAxisId { get; set; }
        double Opacity { get; set; }
    }

    public abstract class BaseRenderableSeries : Control, IRenderableSeries
    {
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(int), typeof(BaseRenderableSeries), new PropertyMetadata(1));

        public IDataSeries DataSeries { get; set; }

        /// <summary>Whether the series is shown; unlike UIElement.IsVisible it can be set.</summary>
        public new bool IsVisible { get; set; } = true;

        public Color Stroke { get; set; }
        public string YAxisId { get; set; } = Axes.AxisBase.DefaultAxisId;
        public bool IsSelected { get; set; }
        public IPointMarker PointMarker { get; set; }
        public double[] StrokeDashArray { get; set; }

        public int StrokeThickness
        {
            get { return (int)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
    }

    public class FastLineRenderableSeries : BaseRenderableSeries
    {
    }

    public class XyScatterRenderableSeries : BaseRenderableSeries
    {
    }

    public class FastUniformHeatmapRenderableSeries : BaseRenderableSeries
    {
    }

    public class FastMountainRenderableSeries : BaseRenderableSeries
    {
        public Brush Fill { get; set; }
        public double ZeroLineY { get; set; }
    }

    public class StackedColumnRenderableSeries : BaseRenderableSeries
    {
        public Brush Fill { get; set; }
        public double DataPointWidth { get; set; }
        public string StackedGroupId { get; set; }
        public bool ShowLabel { get; set; }
        public double Spacing { get; set; }
        public SpacingMode SpacingMode { get; set; }
    }
}
