/*
 * Defines how every measurement is read from frames: a full or appended series per channel, or one
 * point at a given frame index.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardModel;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.MeasurementController
{
    public abstract class BaseMeasurement
    {
        /// <summary>
        /// Index of the last frame that produced a value; Append calls resume after it. -1 means no
        /// value has been produced yet.
        /// </summary>
        public int lastFrameIndx = -1;
        public abstract Dictionary<int, double> GetData(int channel, MEASUREMENTSCONTROL meas, List<ChannelFrame[]> frames, bool Append, bool returnAll = false);
        public abstract double GetPoint(int channel, MEASUREMENTSCONTROL meas, List<ChannelFrame[]> frames, int frameIndex, int startingPoint = 0);
    }
}
