// Stand-in for the commercial chart library (namespaces SciChart.Charting.Model.DataSeries and
// SciChart.Charting.Model.ChartData): data series that keep their X/Y values, point metadata,
// count, ranges and name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using SciChart.Data.Model;

namespace SciChart.Charting.Model.DataSeries
{
    /// <summary>Extra data attached to one point.</summary>
    public interface IPointMetadata : INotifyPropertyChanged
    {
        bool IsSelected { get; set; }
    }

    public interface IDataSeries
    {
        /// <summary>The name that curves are looked up by.</summary>
        string SeriesName { get; set; }
        IList XValues { get; }
        /// <summary>The Y values; for a double series the list is also an IEnumerable&lt;double&gt;.</summary>
        IList YValues { get; }
        int Count { get; }
        /// <summary>Smallest X; double.NaN while the series is empty.</summary>
        IComparable XMin { get; }
        IComparable XMax { get; }
        IComparable YMin { get; }
        IComparable YMax { get; }
        /// <summary>XMin..XMax, NaN values skipped.</summary>
        IRange XRange { get; }
        /// <summary>XMin..XMax; with ignoreNaN false a NaN X makes the range NaN.</summary>
        IRange GetXRange(bool ignoreNaN);
        /// <summary>Removes every point; trimCapacity also gives back the storage.</summary>
        void Clear(bool trimCapacity);
    }

    /// <summary>Points with X of type TX and Y of type TY, kept in the order appended.</summary>
    public class XyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        private readonly List<TX> xValues;
        private readonly List<TY> yValues;
        private readonly List<IPointMetadata> metadata;

        public XyDataSeries() : this(0)
        {
        }

        public XyDataSeries(int capacity)
        {
            xValues = new List<TX>(capacity);
            yValues = new List<TY>(capacity);
            metadata = new List<IPointMetadata>(capacity);
        }

        public string SeriesName { get; set; }

        /// <summary>Whether X may arrive out of ascending order; points are kept in the order given either way.</summary>
        public bool AcceptsUnsortedData { get; set; }

        public IList<TX> XValues { get { return xValues; } }
        public IList<TY> YValues { get { return yValues; } }
        IList IDataSeries.XValues { get { return xValues; } }
        IList IDataSeries.YValues { get { return yValues; } }

        public int Count { get { return xValues.Count; } }

        public IComparable XMin { get { return XRange.Min; } }
        public IComparable XMax { get { return XRange.Max; } }
        public IComparable YMin { get { return Range(yValues, true).Min; } }
        public IComparable YMax { get { return Range(yValues, true).Max; } }
        public IRange XRange { get { return Range(xValues, true); } }

        public IRange GetXRange(bool ignoreNaN)
        {
            return Range(xValues, ignoreNaN);
        }

        public void Append(TX x, TY y)
        {
            Append(x, y, null);
        }

        public void Append(TX x, TY y, IPointMetadata pointMetadata)
        {
            xValues.Add(x);
            yValues.Add(y);
            metadata.Add(pointMetadata);
        }

        /// <summary>Appends x[i], y[i] pairs; both sequences must have the same length.</summary>
        public void Append(IEnumerable<TX> x, IEnumerable<TY> y)
        {
            var xs = new List<TX>(x);
            var ys = new List<TY>(y);
            if (xs.Count != ys.Count)
                throw new ArgumentException("X and Y must have the same number of values.");
            xValues.AddRange(xs);
            yValues.AddRange(ys);
            metadata.AddRange(new IPointMetadata[xs.Count]);
        }

        public void RemoveRange(int startIndex, int count)
        {
            xValues.RemoveRange(startIndex, count);
            yValues.RemoveRange(startIndex, count);
            metadata.RemoveRange(startIndex, count);
        }

        public void Clear(bool trimCapacity)
        {
            xValues.Clear();
            yValues.Clear();
            metadata.Clear();
            if (trimCapacity)
            {
                xValues.TrimExcess();
                yValues.TrimExcess();
                metadata.TrimExcess();
            }
        }

        private static DoubleRange Range<T>(List<T> values, bool ignoreNaN)
        {
            double min = double.NaN;
            double max = double.NaN;
            foreach (T value in values)
            {
                double v = Convert.ToDouble(value);
                if (double.IsNaN(v))
                {
                    if (ignoreNaN) continue;
                    return new DoubleRange(double.NaN, double.NaN);
                }
                if (double.IsNaN(min) || v < min) min = v;
                if (double.IsNaN(max) || v > max) max = v;
            }
            return new DoubleRange(min, max);
        }
    }

    /// <summary>A series whose X and Y share one type.</summary>
    public class XyDataSeries<T> : XyDataSeries<T, T>
        where T : IComparable
    {
        public XyDataSeries()
        {
        }
    }
}

namespace SciChart.Charting.Model.ChartData
{
    /// <summary>One data point found on a series.</summary>
    public class SeriesInfo
    {
        public IComparable XValue { get; set; }
        public IComparable YValue { get; set; }
    }
}
