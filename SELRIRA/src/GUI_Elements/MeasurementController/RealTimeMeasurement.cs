/*
 * Returns each frame's raw value for a measurement, with no aggregation. GetData keeps only frames
 * whose channel is locked, unless returnAll is set. GetPoint reads one frame whatever its lock
 * state and ignores startingPoint.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.MeasurementController
{
    public class RealTimeMeasurement : BaseMeasurement
    {
        public override Dictionary<int, double> GetData(int channel, MEASUREMENTSCONTROL meas, List<ChannelFrame[]> frames, bool Append, bool returnAll = false)
        {
            try
            {
                Dictionary<int, double> data = new Dictionary<int, double>();

                // When appending, scanning resumes after the last frame that was included.
                int startingPointIndx = Append ? (lastFrameIndx + 1) : 0;

                for (int frIdx = startingPointIndx; frIdx < frames.Count; frIdx++)
                {
                    if (returnAll || frames[frIdx][channel].IsLocked)
                    {
                        data[frIdx] = (double)frames[frIdx][channel][meas];

                        // Skipped unlocked frames do not move the marker, so in Append mode any
                        // that trail the last included frame are checked again on the next call.
                        lastFrameIndx = frIdx;
                    }
                }

                return data;
            }
            catch (ArgumentOutOfRangeException)
            {
                return new Dictionary<int, double>();
            }
            catch (KeyNotFoundException)
            {
                return new Dictionary<int, double>();
            }
        }

        public override double GetPoint(int channel, MEASUREMENTSCONTROL meas, List<ChannelFrame[]> frames, int frameIndex, int startingPoint = 0)
        {
            try
            {
                // A frame index outside the list gives NaN.
                return (double)frames[frameIndex][channel][meas];
            }
            catch (ArgumentOutOfRangeException)
            {
                return double.NaN;
            }
            catch (KeyNotFoundException)
            {
                return double.NaN;
            }
        }
    }
}
