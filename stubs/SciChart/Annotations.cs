// Stand-in for the commercial chart library (namespace SciChart.Charting.Visuals.Annotations):
// annotations that keep their coordinates, axis ids and state. They are not drawn and cannot be
// dragged, so DragEnded is never raised by the stand-in.
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace SciChart.Charting.Visuals.Annotations
{
    public enum AnnotationCanvas
    {
        AboveChart
    }

    public enum LabelPlacement
    {
        Left
    }

    public interface IAnnotation
    {
        IComparable X1 { get; set; }
        IComparable X2 { get; set; }
        IComparable Y1 { get; set; }
        IComparable Y2 { get; set; }
        bool IsHidden { get; set; }
    }

    public class AnnotationCollection : ObservableCollection<IAnnotation>
    {
    }

    public abstract class AnnotationBase : Control, IAnnotation
    {
        private IComparable x1, x2, y1, y2;

        // Coordinates on the numeric axes are kept as double, so an int 0 reads back as 0.0.
        public IComparable X1 { get { return x1; } set { x1 = AsDouble(value); } }
        public IComparable X2 { get { return x2; } set { x2 = AsDouble(value); } }
        public IComparable Y1 { get { return y1; } set { y1 = AsDouble(value); } }
        public IComparable Y2 { get { return y2; } set { y2 = AsDouble(value); } }
        public bool IsHidden { get; set; }
        public bool IsEditable { get; set; }
        public bool IsSelected { get; set; }
        public string XAxisId { get; set; } = Axes.AxisBase.DefaultAxisId;
        public string YAxisId { get; set; } = Axes.AxisBase.DefaultAxisId;
        public AnnotationCanvas AnnotationCanvas { get; set; }

        public event EventHandler DragEnded;

        private static IComparable AsDouble(IComparable value)
        {
            return value == null || value is string || value is DateTime ? value : Convert.ToDouble(value);
        }
    }

    public class LineAnnotation : AnnotationBase
    {
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class HorizontalLineAnnotation : LineAnnotation
    {
        public bool ShowLabel { get; set; }
        public LabelPlacement LabelPlacement { get; set; }
    }

    public class VerticalLineAnnotation : LineAnnotation
    {
        public bool ShowLabel { get; set; }
        public LabelPlacement LabelPlacement { get; set; }
    }
}
