using System.Collections.Generic;
using System.Linq;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using BriroZo;
using System.Windows;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Serial Measurement Layout class 
    /// </summary>
    internal class SERMeasurementLayout : BaseMeasurementLayout, IGraphUpdater
    {
        #region Private Properties
        /// <summary>
        /// A local variable for X Axis
        /// </summary>
        private double[] xValues;
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Constructor for the class 
        /// </summary>
        /// <param name="measurementInfo">Measurement </param>
        /// <param name="measView">Meassurement View to which this measurement will be shown</param>
        public SERMeasurementLayout(MeasurementViewInfo measurementInfo,
            MeasurementView measView) : base(measurementInfo,measView)
        {
            //Create x axis values
            xValues = new double[measurementInfo.nSymbols];
            // Symbols are numbered from 1, and the scale below pads them by half a symbol. For
            // example, nSymbols 16 gives 1..16, scaled 0.5 to 16.5 with step 1. With nSymbols 0
            // the array is empty and Min() throws.
            for(int i = 0; i < measurementInfo.nSymbols; i++)
            {
                xValues[i] = i + 1;
            }

            //Add a hidden full scale x-axis that does not get drawn in the graph
            xAxis = new MeasurementControl()
            {
                MeasurementEnum = MEASUREMENTSCONTROL.SERXAXISFOR16SYMBOLS,
                MeasurementState = MEASUREMENTSTATE.AVAILABLE,
                AxisType = AXISTYPE.XAXIS
            };

            //Add the X-Axis for all serial measuremenrs
            AddMeasurementOnGraph(xAxis);

            //Set the X-scale
            graphManager.graphs[0].SetXAxisScale(xValues.Min() - 0.5, xValues.Max() + 0.5, 1);

            //Set Visibility of X-Axis should be disabled, it is only there for setting the X-Axis scale 
            graphControl.cb_allMeasurements.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Function to reset the History Navigation for the measurement 
        /// </summary>
        protected override bool AddHistoryNavigation
        {
            get
            {
                return false;   //Serdes Measurements need not have the History on the UI
            }
        }

        /// <summary>
        /// Function to add Moving Window on the UI
        /// </summary>
        protected override bool AddMovingWindowOption
        {
            get
            {
                return false; //Serdes Measurements need not have the Moving Window on the UI
            }
        }

        /// <summary>
        /// Function to indicate if the plot is statically loaded once or if it needs to be updated every
        /// measurement that is shown on the UI
        /// </summary>
        protected override bool AutoLoad
        {
            get
            {
                return true; //Serdes Measurements need not have the Plots updated every measurement
            }
        }
        #endregion

        #region Private void functions

        /// <summary>
        /// Function to add channel measurements on the UI
        /// </summary>
        /// <param name="channels">List of channels that need to be shown</param>
        /// <param name="measurements">List of measurements that need to be shown</param>
        /// <param name="append">True if need to be shown with the previous ones, obselete function</param>
        /// <returns>Measurement results of the channel frames obtained</returns>
        protected override ChannelFrame[] AddChannelsMeasurements(List<int> channels, List<MeasurementControl> measurements, bool append)
        {
            //Will always add the latest measurement
            ChannelFrame[] serMeasUI = new ChannelFrame[16];
            // Only the newest history entry is shown, so history must not be empty here.
            int indx = history.Count - 1;

            // serMeasUI has 16 slots, so channel numbers must be 0 to 15; an out-of-range index is
            // not caught. Channels not in the list stay null.
            foreach (int chnl in channels)
            {
                //Get measurements taken for all channels
                serMeasUI[chnl] = new ChannelFrame();

                //Check if the result is locked if we want to update anything on the UI
                if (history[indx][chnl].IsLocked)
                {
                    // Built separately and stored even when a caught exception cuts the loop
                    // short. That channel keeps the points gathered before the failure, and
                    // unlocked channels get an empty frame.
                    ChannelFrame tempFrame = new ChannelFrame();

                    //Exception Handling
                    //Mostly will be surrounding channels that have not been actively measured
                    //But can also be issues with conversion from the content frame
                    try
                    {
                        //Get EYE opening for the channel
                        double[] xData = new double[xValues.Length];
                        double[] yData = new double[xValues.Length];
                        for (int i = 0; i < xValues.Length; i++)
                        {
                            // Serial enums come in x/y pairs from FIRSTSERMEASENUM: symbol i uses
                            // offset 2i for x and 2i+1 for y, e.g. i = 3 gives offsets 6 and 7.
                            // The enum order must keep this interleaving.
                            MEASUREMENTSCONTROL measCnt =
                                (MEASUREMENTSCONTROL)(((int)(MEASUREMENTSCONTROL.FIRSTSERMEASENUM)) + i * 2);
                            // Captured before GetData runs, so it reflects lastFrameIndx from
                            // before this refresh.
                            int indx1 = channelsMeasurements[chnl][measCnt].lastFrameIndx + 1;
                            channelsMeasurements[chnl][measCnt].GetData(chnl, measCnt, history, append, false);
                            xData[i] = channelsMeasurements[chnl][measCnt].GetPoint(chnl, measCnt, history, indx, indx1);
                            tempFrame[measCnt] = xData[i];
                            measCnt = (MEASUREMENTSCONTROL)(((int)(MEASUREMENTSCONTROL.FIRSTSERMEASENUM + 1)) + i * 2);
                            yData[i] = channelsMeasurements[chnl][measCnt].GetPoint(chnl, measCnt, history, indx, 0);
                            tempFrame[measCnt] = yData[i];
                        }

                        //Get the measurement plots that are currently active
                        MeasurementControl xDiffEncEnable =
                            measurements.Where((MeasurementControl m) => m.MeasurementEnum
                            == MEASUREMENTSCONTROL.FIRSTSERMEASENUM).FirstOrDefault();

                        // FirstOrDefault gives null when that plot is not among the measurements.
                        // The null is passed on to AddChannelGraph.
                        MeasurementControl yDiffEncEnable =
                            measurements.Where((MeasurementControl m) => m.MeasurementEnum
                            == MEASUREMENTSCONTROL.FIRSTSERMEASENUM + 1).FirstOrDefault();

                        //Add measurements to the graph manager so that they are rendered on plots
                        AddChannelGraph(chnl, xDiffEncEnable, xValues, xData, false);
                        AddChannelGraph(chnl, yDiffEncEnable, xValues, yData, false);
                    }
                    catch (System.NullReferenceException) { }
                    catch (System.Collections.Generic.KeyNotFoundException) { }
                    catch (System.ArgumentOutOfRangeException) { }
                    catch (System.ArgumentNullException) { }

                    // Reached after any of the four caught exceptions as well, so a failing
                    // channel does not stop the others.
                    serMeasUI[chnl] = tempFrame; //Assign temp frame to channel Frame
                }
            }

            //Update the graph
            graphManager.Refresh(new AutoScaleInfo(true, double.NaN));

            return serMeasUI; //return the measurement results
        }
        #endregion
    }
}
