/*
 * Recolours selected points of a stacked column series. A selected point gets the series' own fill
 * colour with the alpha set to opacity_, which is 255 (opaque) unless the constructor is given a
 * value. Every other point gets null, which leaves its normal fill.
 */
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PaletteProviders;
using SciChart.Charting.Visuals.RenderableSeries;

namespace BriroZo
{
    public class SelectedPointPaletteProvider : IFillPaletteProvider
    {
        private byte opacity_ = 255;

        public SelectedPointPaletteProvider()
        {   
        }

        public SelectedPointPaletteProvider(byte opacity)
        {
            this.opacity_ = opacity;
        }

        public void OnBeginSeriesDraw(IRenderableSeries rSeries)
        {
            
        }

        public Brush OverrideFillBrush(IRenderableSeries rSeries, int index, IPointMetadata metadata)
        {
            var symbol = rSeries as StackedColumnRenderableSeries;

            Color brushColor = ((symbol.Fill as SolidColorBrush).Color);

            if (metadata != null && metadata.IsSelected)
            {
                // For example, a red fill with opacity 128 gives a half-transparent red for the
                // selected column.
                return new SolidColorBrush(Color.FromArgb(opacity_, brushColor.R, brushColor.G, brushColor.B));
            }
            else
            {
                return null;
            }
        }
    }
}
