/*
 * Sums or averages one measurement's per-frame values over each time interval on a channel. An
 * interval closes at the first frame whose timestamp is at least Interval past the previous
 * closing frame, and that frame's value counts in the interval. INTERVAL_AVERAGED divides the sum
 * by the number of frames, and any other mode returns the sum. GetData can append by resuming from
 * lastFrameIndx. GetPoint gives the aggregate seen at one frame, including a trailing partial
 * interval.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.MeasurementController
{
    public class IntervalMeasurement : BaseMeasurement
    {
        public MEASUREMENTMODE CalculationMode { get; private set; }
        private int interval_ = 500;

        public int Interval
        {
            get { return interval_; }
            set { interval_ = value; }
        }

        public IntervalMeasurement(MEASUREMENTMODE mode = MEASUREMENTMODE.INTERVAL_ACCUMULATED)
        {
            // Any mode other than INTERVAL_AVERAGED makes the results plain sums.
            this.CalculationMode = mode;
        }

        public override Dictionary<int, double> GetData(int channel, MEASUREMENTSCONTROL meas, List<ChannelFrame[]> frames, bool Append, bool returnAll = false)
        {
            try
            {
                Dictionary<int, double> data = new Dictionary<int, double>();
                double accumulator = 0;

                // When appending, scanning resumes just after the last closing frame, so any
                // partial interval left from the previous call is built up again from its first
                // frame.
                int startingPointIndx = Append ? (lastFrameIndx + 1) : 0;
                double prevIntervalTime = (Append && lastFrameIndx >= 0) ? (double)frames[lastFrameIndx][channel][MEASUREMENTSCONTROL.TIMESTAMP] : 0;

                int frameCounter = 0;

                for (int frIdx = startingPointIndx; frIdx < frames.Count; frIdx++)
                {
                    double curTimeStamp = (double)frames[frIdx][channel][MEASUREMENTSCONTROL.TIMESTAMP];

                    double deltaInterval = curTimeStamp - prevIntervalTime;

                    // The closing frame's own value is included before the check. With Interval
                    // 500, frames at 300 and 600 holding 2 and 4 close at 600 with a sum of 6, or
                    // an average of 3.
                    accumulator += (double)frames[frIdx][channel][meas];
                    frameCounter++;

                    if (deltaInterval >= interval_)
                    {
                        data[frIdx] = CalculationMode == MEASUREMENTMODE.INTERVAL_AVERAGED ? accumulator / frameCounter : accumulator;

                        // Only closing frames advance the marker. Trailing frames whose values
                        // were summed but not emitted are read again on the next Append.
                        lastFrameIndx = frIdx;
                        prevIntervalTime = curTimeStamp;

                        accumulator = 0;
                        frameCounter = 0;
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
            double result = double.NaN;

            try
            {
                // The interval timing continues from the frame just before startingPoint, or from
                // 0 when starting at the first frame.
                double prevIntervalTime = startingPoint > 0 ? (double)frames[startingPoint - 1][channel][MEASUREMENTSCONTROL.TIMESTAMP] : 0;

                double accumulator = 0;

                int frameCounter = 0;

                // Tracks the last closing frame, starting just before startingPoint, so the
                // trailing loop below knows where the partial interval begins.
                int latestPointIndx = startingPoint - 1;

                // Aggregation for all the points except the last one (results should be equal to those
                // obtained by GetData()(non-buffered) method, since the same calculation is used)
                for (int frIdx = startingPoint; frIdx <= frameIndex; frIdx++)
                {
                    double curTimeStamp = (double)frames[frIdx][channel][MEASUREMENTSCONTROL.TIMESTAMP];

                    double deltaInterval = curTimeStamp - prevIntervalTime;

                    accumulator += (double)frames[frIdx][channel][meas];
                    frameCounter++;

                    if (deltaInterval >= interval_)
                    {
                        prevIntervalTime = curTimeStamp;

                        latestPointIndx = frIdx;
                        result = CalculationMode == MEASUREMENTMODE.INTERVAL_AVERAGED ? accumulator / frameCounter : accumulator;

                        accumulator = 0;
                        frameCounter = 0;
                    }
                }

                // Aggregation for the last point of the frame. This one could not be broken as an interval and is
                // simply being aggregated without the interval check
                accumulator = 0;
                frameCounter = 0;

                // For example, if the last interval closed at frame 2 and frameIndex is 4, frames
                // 3 and 4 are aggregated. If frameIndex closed an interval, this loop does not
                // run. If frameIndex is before startingPoint, NaN is returned.
                while (latestPointIndx < frameIndex)
                {
                    latestPointIndx++;
                    frameCounter++;
                    accumulator += (double)frames[latestPointIndx][channel][meas];
                    result = CalculationMode == MEASUREMENTMODE.INTERVAL_AVERAGED ? accumulator / frameCounter : accumulator;
                }

                return result;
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
