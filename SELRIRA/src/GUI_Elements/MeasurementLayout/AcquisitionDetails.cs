/*
 * Bundles what an acquisition run needs: group, state, channels, interval, mode, timer and whether
 * channels are combined. It is handed whole to AcquisitionRunEventHandler subscribers.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardModel;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public struct AcquisitionDetails
    {
        public MEASUREMENTGROUPID id;
        public ACQUISITIONSTATE state;
        public List<int> channels;
        public int interval;
        public ACQUISITIONMODE mode;
        public int timer;
        public bool channelCombined;
    }
    public delegate void AcquisitionRunEventHandler(AcquisitionDetails details);
}
