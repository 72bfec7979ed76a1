/*
 * Bundles how one curve is drawn, as passed to AddSeries and AppendSeries.
 */
using System.Windows.Media;

namespace BriroZo
{
    public struct CurveStyle
    {
        public AnnotationType annotationType;
        public Color color;
        public int YAxisIndex;
        public PointShape pointMarker;
        public double[] dashArray;
        /// <summary>
        /// A byte, so its range is 0 to 255.
        /// </summary>
        public byte Opacity;
        public bool Fill;
        public bool IsSorted;
    }
}
