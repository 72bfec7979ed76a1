using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.BoardModel
{
    /// <summary>
    /// The values one channel (or link) reported in one acquisition frame, keyed by measurement.
    /// </summary>
    public class ChannelFrame : Dictionary<MEASUREMENTSCONTROL, double>
    {
        /// <summary>
        /// Whether the channel was locked when the frame was taken.
        /// </summary>
        public bool IsLocked { get; set; }
    }
}
