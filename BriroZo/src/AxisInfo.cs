/*
 * Describes one Y axis, as passed to AddYAxis and SetYAxisType.
 */
using System.Windows.Media;

namespace BriroZo
{
    public struct AxisInfo
    {
        public string name;
        public Color color;
        public Alignment alignment;
        public AxisNumericType type;
        public string format;
    }
}
