/*
 * Builds the measurement calculator that matches the calculation mode recorded for a measurement
 * in MeasurementsControlMapping.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System;

namespace SELRIRA.GUI_Elements.MeasurementController
{
    public class MeasurementManager
    {
        public static BaseMeasurement CreateMeasurement(MEASUREMENTSCONTROL measurement)
        {
            MEASUREMENTMODE mode = MeasurementDetails.MeasurementsControlMapping[measurement].CalculationMode;

            switch (mode)
            {
                // Both real-time modes get the same calculator, with no mode passed to it.
                case MEASUREMENTMODE.REALTIME:
                case MEASUREMENTMODE.REALTIME_AVERAGED:
                    {
                        return new RealTimeMeasurement();
                    }
                case MEASUREMENTMODE.INTERVAL_ACCUMULATED:
                case MEASUREMENTMODE.INTERVAL_AVERAGED:
                    {
                        // The mode is passed on so the calculator knows whether to average or sum.
                        return new IntervalMeasurement(mode);
                    }
                case MEASUREMENTMODE.INTERVAL_COMBINED:
                    {
                        return new CombinedIntervalMeasurement();
                    }
                default:
                    // A mode with no matching calculator fails here, when the measurement is
                    // created, rather than later when it is read.
                    throw new NotImplementedException();
            }            
        }
    }
}
