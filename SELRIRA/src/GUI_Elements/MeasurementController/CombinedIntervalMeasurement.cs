/*
 * Computes a ratio for each time interval on one channel: the change in the numerator counter
 * divided by the change in the denominator counter, using the measurement's FractionParts. An
 * interval closes at the first frame whose timestamp is at least Interval past the previous
 * closing frame. The value is 1 if any frame in the interval was unlocked or the denominator did
 * not change. GetData can append by resuming from lastFrameIndx. GetPoint works out the value seen
 * at one frame, counting from startingPoint. A bad frame index or a missing key gives an empty
 * result or NaN.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.MeasurementController
{
    public class CombinedIntervalMeasurement : BaseMeasurement
    {
        /// <summary>
        /// Uses the same units as the TIMESTAMP field and defaults to 500.
        /// </summary>
        private int interval_ = 500;

        public int Interval
        {
            get { return interval_; }
            set { interval_ = value; }
        }

        public override Dictionary<int, double> GetData(int channel, MEASUREMENTSCONTROL meas, List<ChannelFrame[]> frames, bool Append, bool returnAll = false)
        {
            try
            {
                Dictionary<int, double> data = new Dictionary<int, double>();
                MEASUREMENTSCONTROL Numerator = MeasurementDetails.MeasurementsControlMapping[meas].CalculationElements.Numerator;
                MEASUREMENTSCONTROL Denominator = MeasurementDetails.MeasurementsControlMapping[meas].CalculationElements.Denominator;

                // When appending, scanning resumes just after the last closing frame. Otherwise
                // every frame is scanned.
                int startingPointIndx = Append ? (lastFrameIndx + 1) : 0;

                // With no earlier interval, the start time is 0, so the first frame with a
                // timestamp of at least Interval closes the first interval.
                double prevIntervalTime = (Append && lastFrameIndx >= 0) ? (double)frames[lastFrameIndx][channel][MEASUREMENTSCONTROL.TIMESTAMP] : 0;
                // The baseline counters come from the frame that closed the last interval, or else
                // from the first frame scanned. If no frame is new, the first index to scan is out
                // of range, and the catch below returns an empty dictionary.
                int baselineIndx = (Append && lastFrameIndx >= 0) ? lastFrameIndx : startingPointIndx;
                double prevNumerator = (double)frames[baselineIndx][channel][Numerator];
                double prevDenominator = (double)frames[baselineIndx][channel][Denominator];
                bool cumulateAvailabilityCheck = frames[startingPointIndx][channel].IsLocked;

                for (int frIdx = startingPointIndx; frIdx < frames.Count; frIdx++)
                {
                    double curTimeStamp = (double)frames[frIdx][channel][MEASUREMENTSCONTROL.TIMESTAMP];

                    double deltaInterval = curTimeStamp - prevIntervalTime;

                    cumulateAvailabilityCheck &= frames[frIdx][channel].IsLocked;

                    // With Interval 500 and a start time of 0, frames stamped 200, 400 and 600
                    // close the interval at the 600 frame.
                    if (deltaInterval >= interval_)
                    {
                        double curNumerator = (double)frames[frIdx][channel][Numerator];
                        double curDenominator = (double)frames[frIdx][channel][Denominator];

                        double newValue = curNumerator - prevNumerator;
                        double denValue = curDenominator - prevDenominator;

                        // For example, a numerator going from 10 to 16 and a denominator going
                        // from 1000 to 4000 give 6 / 3000 = 0.002.
                        data[frIdx] = cumulateAvailabilityCheck && (denValue != 0) ? (newValue / denValue) : 1;

                        // Only closing frames move this marker, so frames after the last close are
                        // scanned again on the next Append call.
                        lastFrameIndx = frIdx;

                        prevNumerator = curNumerator;
                        prevDenominator = curDenominator;
                        prevIntervalTime = curTimeStamp;

                        // Each new interval starts its lock check afresh, with no carry-over from
                        // the one just closed.
                        cumulateAvailabilityCheck = true;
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
                MEASUREMENTSCONTROL Numerator = MeasurementDetails.MeasurementsControlMapping[meas].CalculationElements.Numerator;
                MEASUREMENTSCONTROL Denominator = MeasurementDetails.MeasurementsControlMapping[meas].CalculationElements.Denominator;

                // The baseline is the frame just before startingPoint. When startingPoint is 0 the
                // counters and the time start at zero.
                int startingPointIndx = startingPoint - 1;

                double prevIntervalTime = 0;
                double prevNumerator = 0;
                double prevDenominator = 0;
                bool cumulateAvailabilityCheck = true;

                if (startingPointIndx >= 0)
                {
                    prevIntervalTime = (double)frames[startingPointIndx][channel][MEASUREMENTSCONTROL.TIMESTAMP];
                    prevNumerator = (double)frames[startingPointIndx][channel][Numerator];
                    prevDenominator = (double)frames[startingPointIndx][channel][Denominator];
                }

                // Replays the same interval logic as GetData. result keeps the value of the last
                // interval that closed at or before frameIndex.
                for (int frIdx = startingPoint; frIdx <= frameIndex; frIdx++)
                {
                    double curTimeStamp = (double)frames[frIdx][channel][MEASUREMENTSCONTROL.TIMESTAMP];

                    double deltaInterval = curTimeStamp - prevIntervalTime;

                    cumulateAvailabilityCheck &= frames[frIdx][channel].IsLocked;

                    if (deltaInterval >= interval_)
                    {
                        double curNumerator = (double)frames[frIdx][channel][Numerator];
                        double curDenominator = (double)frames[frIdx][channel][Denominator];

                        double newValue = curNumerator - prevNumerator;
                        double denValue = curDenominator - prevDenominator;

                        result = !cumulateAvailabilityCheck || denValue == 0 ? 1 : newValue / denValue;

                        startingPointIndx = frIdx;                        
                        prevNumerator = curNumerator;
                        prevDenominator = curDenominator;
                        prevIntervalTime = curTimeStamp;

                        cumulateAvailabilityCheck = true;
                    }
                }

                // No interval closed and no earlier frame exists, so the partial interval is
                // measured against zero counters.
                if (startingPointIndx < 0)
                {
                    prevNumerator = 0;
                    prevDenominator = 0;
                }

                // If frameIndex did not close an interval, this computes the partial value from
                // the last closing frame up to frameIndex. The baseline is not moved, so the final
                // pass gives frameIndex's counters minus the baseline. If frameIndex is before
                // startingPoint, neither loop runs and NaN is returned.
                while (startingPointIndx < frameIndex)
                {
                    startingPointIndx++;
                    cumulateAvailabilityCheck &= frames[startingPointIndx][channel].IsLocked;

                    double curNumerator = (double)frames[startingPointIndx][channel][Numerator];
                    double curDenominator = (double)frames[startingPointIndx][channel][Denominator];

                    double newValue = curNumerator - prevNumerator;
                    double denValue = curDenominator - prevDenominator;

                    result = !cumulateAvailabilityCheck || denValue == 0 ? 1 : newValue / denValue;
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
