namespace BriroZo
{
    /// <summary>
    /// How Refresh fits the axes: isPositive starts linear Y axes at 0, and a windowWidth other
    /// than NaN shows a sliding X window of that width ending at the newest point.
    /// </summary>
    public struct AutoScaleInfo
    {
        public bool isPositive;
        public double windowWidth;

        public AutoScaleInfo(bool isPositive, double windowWidth)
        {
            this.isPositive = isPositive;
            this.windowWidth = windowWidth;
        }
    }
}
