// Stand-in for the commercial chart library (namespaces SciChart.Charting.Visuals.Axes,
// SciChart.Charting.Visuals.Axes.LogarithmicAxis and SciChart.Charting.Visuals.Events): axes that
// keep their id, title, visible range and settings, and convert between pixels and data values.
// Ticks and labels are not drawn.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting;
using SciChart.Charting.Visuals.Events;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    public enum AutoRange
    {
        Always,
        Never
    }

    public enum AxisAlignment
    {
        Left,
        Right
    }

    /// <summary>Converts between a data value and a pixel offset along an axis.</summary>
    public interface ICoordinateCalculator<T> where T : IComparable
    {
        double GetCoordinate(double dataValue);
        T GetDataValue(double pixelCoordinate);
    }

    public interface IAxis
    {
        /// <summary>Series and annotations name their axis by this id.</summary>
        string Id { get; set; }
        string AxisTitle { get; set; }
        /// <summary>Setting it raises VisibleRangeChanged when Min or Max differ from before.</summary>
        IRange VisibleRange { get; set; }
        IRange VisibleRangeLimit { get; set; }
        event EventHandler<VisibleRangeChangedEventArgs> VisibleRangeChanged;
        Visibility Visibility { get; set; }
        AutoRange AutoRange { get; set; }
        bool AutoTicks { get; set; }
        double MajorDelta { get; set; }
        double MinorDelta { get; set; }
        bool IsLabelCullingEnabled { get; set; }
        string TextFormatting { get; set; }
        IRange GrowBy { get; set; }
        bool IsLogarithmicAxis { get; }
        IComparable GetDataValue(double pixelCoordinate);
        ICoordinateCalculator<double> GetCurrentCoordinateCalculator();
    }

    public class AxisCollection : ObservableCollection<IAxis>
    {
    }

    public abstract class AxisBase : Control, IAxis
    {
        /// <summary>Id of the default axis, which series and annotations use unless told otherwise.</summary>
        internal const string DefaultAxisId = "DefaultAxisId";

        private IRange visibleRange = new DoubleRange(0, 10);

        public string Id { get; set; } = DefaultAxisId;
        public string AxisTitle { get; set; }
        public IRange VisibleRangeLimit { get; set; }
        public AutoRange AutoRange { get; set; }
        public bool AutoTicks { get; set; } = true;
        public double MajorDelta { get; set; }
        public double MinorDelta { get; set; }
        public bool IsLabelCullingEnabled { get; set; } = true;
        public string TextFormatting { get; set; }
        public IRange GrowBy { get; set; }
        public Brush TickTextBrush { get; set; }
        public AxisAlignment AxisAlignment { get; set; }

        /// <summary>True for an axis of a surface's XAxes, which runs left to right; Y axes run bottom to top.</summary>
        internal bool IsHorizontal { get; set; }

        /// <summary>The surface whose size the pixel conversions use.</summary>
        internal FrameworkElement ParentSurface { get; set; }

        public event EventHandler<VisibleRangeChangedEventArgs> VisibleRangeChanged;

        public IRange VisibleRange
        {
            get { return visibleRange; }
            set
            {
                IRange old = visibleRange;
                visibleRange = value;
                if (!SameBounds(old, value))
                    VisibleRangeChanged?.Invoke(this, new VisibleRangeChangedEventArgs(value));
            }
        }

        public virtual bool IsLogarithmicAxis { get { return false; } }

        public IComparable GetDataValue(double pixelCoordinate)
        {
            return GetCurrentCoordinateCalculator().GetDataValue(pixelCoordinate);
        }

        /// <summary>A calculator for the current visible range and surface size; null while the axis is on no surface.</summary>
        public ICoordinateCalculator<double> GetCurrentCoordinateCalculator()
        {
            if (ParentSurface == null || visibleRange == null)
                return null;
            double size = IsHorizontal ? ParentSurface.ActualWidth : ParentSurface.ActualHeight;
            return new LinearCoordinateCalculator(Convert.ToDouble(visibleRange.Min), Convert.ToDouble(visibleRange.Max), size, !IsHorizontal, IsLogarithmicAxis);
        }

        private static bool SameBounds(IRange a, IRange b)
        {
            if (a == null || b == null)
                return a == b;
            return Equals(a.Min, b.Min) && Equals(a.Max, b.Max);
        }

        private sealed class LinearCoordinateCalculator : ICoordinateCalculator<double>
        {
            private readonly double min;
            private readonly double max;
            private readonly double size;
            private readonly bool flip;
            private readonly bool log;

            public LinearCoordinateCalculator(double min, double max, double size, bool flip, bool log)
            {
                this.log = log;
                this.min = log ? Math.Log10(min) : min;
                this.max = log ? Math.Log10(max) : max;
                this.size = size;
                this.flip = flip;
            }

            public double GetCoordinate(double dataValue)
            {
                double v = log ? Math.Log10(dataValue) : dataValue;
                double pixel = (v - min) / (max - min) * size;
                return flip ? size - pixel : pixel;
            }

            public double GetDataValue(double pixelCoordinate)
            {
                double pixel = flip ? size - pixelCoordinate : pixelCoordinate;
                double v = min + pixel / size * (max - min);
                return log ? Math.Pow(10, v) : v;
            }
        }
    }

    public class NumericAxis : AxisBase
    {
        public ScientificNotation ScientificNotation { get; set; }
    }
}

namespace SciChart.Charting.Visuals.Axes.LogarithmicAxis
{
    public class LogarithmicNumericAxis : NumericAxis
    {
        public double LogarithmicBase { get; set; } = 10;

        public override bool IsLogarithmicAxis { get { return true; } }
    }
}

namespace SciChart.Charting.Visuals.Events
{
    public class VisibleRangeChangedEventArgs : EventArgs
    {
        public VisibleRangeChangedEventArgs(IRange newVisibleRange)
        {
            NewVisibleRange = newVisibleRange;
        }

        public IRange NewVisibleRange { get; private set; }
    }
}
