namespace SELRIRA.GUI_Elements.BoardModel
{
    /// <summary>
    /// Graph points of one measurement on one channel (or link): X[i] pairs with Y[i].
    /// </summary>
    public class MeasurementPoints
    {
        public int ChannelId { get; set; }

        public MEASUREMENTSCONTROL measurement { get; set; }

        public double[] X { get; set; }

        public double[] Y { get; set; }
    }
}
