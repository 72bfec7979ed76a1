// Stand-in for the commercial chart library (namespace SciChart.Data.Model): numeric ranges.
// Written from the calls made by BriroZo; it holds the values it is given.
using System;

namespace SciChart.Data.Model
{
    /// <summary>A Min..Max range of axis or data values; bounds are boxed, callers cast them.</summary>
    public interface IRange
    {
        IComparable Min { get; set; }
        IComparable Max { get; set; }

        /// <summary>Changes both bounds in place and returns this range.</summary>
        IRange SetMinMax(double min, double max);

        DoubleRange AsDoubleRange();
    }

    public class DoubleRange : IRange
    {
        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; set; }
        public double Max { get; set; }

        IComparable IRange.Min
        {
            get { return Min; }
            set { Min = Convert.ToDouble(value); }
        }

        IComparable IRange.Max
        {
            get { return Max; }
            set { Max = Convert.ToDouble(value); }
        }

        public IRange SetMinMax(double min, double max)
        {
            Min = min;
            Max = max;
            return this;
        }

        public DoubleRange AsDoubleRange()
        {
            return this;
        }
    }
}
