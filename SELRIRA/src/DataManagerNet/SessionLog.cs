using SELRIRA.GUI_Elements.BoardModel;
using System.Collections.Generic;

namespace SELRIRA.DataManagerNet
{
    /// <summary>
    /// What a save writes: the kind of session, the measurements (columns) and the channels
    /// (rows). An empty list selects everything the session's frames hold.
    /// </summary>
    public class SessionLog
    {
        public NetMeasurementType MType { get; set; }

        public List<MEASUREMENTSCONTROL> SelectedMeasurement { get; } = new List<MEASUREMENTSCONTROL>();

        public List<int> SelectedChannels { get; } = new List<int>();
    }
}
