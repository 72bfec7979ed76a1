// Stand-in for the commercial chart library (namespace SciChart.Charting.Visuals): the chart
// surface and its overview. The surface keeps its axes, series, annotations and modifiers, fits
// axes to data, suspends updates and exports what WPF renders of it. Chart drawing is not rebuilt.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core;
using SciChart.Core.Framework;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals
{
    public class SciChartSurface : Control
    {
        private int suspendCount;

        public SciChartSurface()
        {
            XAxes.CollectionChanged += (s, e) => Adopt(e, true);
            YAxes.CollectionChanged += (s, e) => Adopt(e, false);
        }

        /// <summary>
        /// The stand-in takes no licence key: a key given here is refused and nothing is unlocked.
        /// </summary>
        public static void SetRuntimeLicenseKey(string key)
        {
            Trace.TraceWarning("Chart library stand-in: runtime licence keys are not accepted; the key was refused.");
        }

        public string ChartTitle { get; set; }
        public AxisCollection XAxes { get; } = new AxisCollection();
        public AxisCollection YAxes { get; } = new AxisCollection();

        /// <summary>The Y axis with the default id, else the first Y axis.</summary>
        public IAxis YAxis
        {
            get { return YAxes.FirstOrDefault(a => a.Id == AxisBase.DefaultAxisId) ?? YAxes.FirstOrDefault(); }
        }

        public ObservableCollection<IRenderableSeries> RenderableSeries { get; } = new ObservableCollection<IRenderableSeries>();

        public IEnumerable<IRenderableSeries> SelectedRenderableSeries
        {
            get { return RenderableSeries.Where(s => s is BaseRenderableSeries b && b.IsSelected); }
        }

        public AnnotationCollection Annotations { get; } = new AnnotationCollection();
        public IChartModifier ChartModifier { get; set; }

        /// <summary>The area behind the series; the stand-in has no separate one, so it is the surface.</summary>
        public object GridLinesPanel { get { return this; } }

        /// <summary>The area that takes the mouse; the stand-in has no separate one, so it is the surface.</summary>
        public object ModifierSurface { get { return this; } }

        public double? MaxFrameRate { get; set; }

        /// <summary>Holds back redraws until every token returned has been disposed.</summary>
        public IUpdateSuspender SuspendUpdates()
        {
            suspendCount++;
            return new UpdateSuspender(this);
        }

        /// <summary>Fits the first X axis to all series' X values and each Y axis to the Y values of its series.</summary>
        public void ZoomExtents()
        {
            var withData = RenderableSeries.Where(s => s.DataSeries != null && s.DataSeries.Count > 0).ToList();
            if (XAxes.Count > 0)
                Fit(XAxes[0], withData.Select(s => s.DataSeries.XMin), withData.Select(s => s.DataSeries.XMax));
            foreach (IAxis axis in YAxes)
            {
                var own = withData.Where(s => s.YAxisId == axis.Id).ToList();
                Fit(axis, own.Select(s => s.DataSeries.YMin), own.Select(s => s.DataSeries.YMax));
            }
        }

        /// <summary>Writes what WPF renders of the surface to a PNG or BMP file, on white unless transparentBackground.</summary>
        public void ExportToFile(string fileName, ExportType exportType, bool transparentBackground)
        {
            int width = (int)Math.Ceiling(ActualWidth);
            int height = (int)Math.Ceiling(ActualHeight);
            if (width <= 0 || height <= 0)
                throw new InvalidOperationException("The chart has not been laid out, so it has no size to export.");

            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                if (!transparentBackground)
                    dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                dc.DrawRectangle(new VisualBrush(this), null, new Rect(0, 0, width, height));
            }
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            BitmapEncoder encoder = exportType == ExportType.Bmp ? (BitmapEncoder)new BmpBitmapEncoder() : new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }

        private static void Fit(IAxis axis, IEnumerable<IComparable> mins, IEnumerable<IComparable> maxs)
        {
            double min = mins.Select(Convert.ToDouble).Where(v => !double.IsNaN(v)).DefaultIfEmpty(double.NaN).Min();
            double max = maxs.Select(Convert.ToDouble).Where(v => !double.IsNaN(v)).DefaultIfEmpty(double.NaN).Max();
            if (!double.IsNaN(min) && !double.IsNaN(max))
                axis.VisibleRange = new DoubleRange(min, max);
        }

        private void Adopt(NotifyCollectionChangedEventArgs e, bool horizontal)
        {
            if (e.NewItems == null)
                return;
            foreach (AxisBase axis in e.NewItems.OfType<AxisBase>())
            {
                axis.ParentSurface = this;
                axis.IsHorizontal = horizontal;
            }
        }

        private sealed class UpdateSuspender : IUpdateSuspender
        {
            private SciChartSurface surface;

            public UpdateSuspender(SciChartSurface surface)
            {
                this.surface = surface;
            }

            public void Dispose()
            {
                if (surface == null)
                    return;
                if (--surface.suspendCount == 0)
                    surface.InvalidateVisual();
                surface = null;
            }
        }
    }

    /// <summary>The small overview chart under a surface.</summary>
    public class SciChartOverview : Control
    {
    }
}
