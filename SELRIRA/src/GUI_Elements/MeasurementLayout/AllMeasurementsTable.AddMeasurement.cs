/*
 * Resets and reshapes a measurement table: a Grid held in the ScrollViewer at child 1 of
 * graphControlGrid, whose children are SER symbol controls in the SER view and per-measurement
 * AllMeasurementsControls rows in the other views. UpdateTablesMeasurementData clears the stored
 * BER, FEC and SER series and zeroes the displayed values when an acquisition reports Running.
 * UpdateTableSelectedChannels shows or collapses the sixteen channel cells to match a zero-based
 * channel list. AddMeasurement shows one measurement's row or columns, marks it UNAVAILABLE and
 * recomputes the all-measurements checkbox and selection flags. All three methods use the same
 * grid lookup, so that layout must exist before any of them is called.
 */
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardModel;
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, Interfaces.IGraphUpdater
    {
        /// <summary>
        /// Clears the stored series and the displayed numbers so that a new acquisition starts from
        /// zero. Any state other than Running leaves both the dictionaries and the table untouched.
        /// </summary>
        public override void UpdateTablesMeasurementData(AcquisitionDetails details)
        {
            if(details.state == ACQUISITIONSTATE.Running)
            {
                // Each key keeps its entry but gets a new empty list. The keys are copied with
                // ToList first, so the loop never enumerates the dictionary it is writing to. The
                // same pattern repeats for the FEC and both SER dictionaries.
                BERDictionary.Keys.ToList().ForEach(x =>
                {
                    BERDictionary[x] = new List<double>();
                });
                FECDictionary.Keys.ToList().ForEach(x =>
                {
                    FECDictionary[x] = new List<double>();
                });
                SERSymbolsDictionary.Keys.ToList().ForEach(x =>
                {
                    SERSymbolsDictionary[x] = new List<double>();
                });
                SERValDictionary.Keys.ToList().ForEach(x =>
                {
                    SERValDictionary[x] = new List<double>();
                });
                // Publishes the just-reset SER dictionaries through the static members, so code
                // that reads those members sees the cleared data.
                StaticSERSymbolsDictionary = SERSymbolsDictionary;
                StaticSERValDictionary = SERValDictionary;

                // Throws if child 1 of graphControlGrid is not a ScrollViewer. The next member
                // access fails if its Content is not a Grid.
                Grid allMeasurementGrid = (graphControlGrid.Children[1] as ScrollViewer).Content as Grid;

                // The SER view returns at the end of this block, so only one of the two reset
                // loops ever runs for a call.
                if(measurementsView_.measurement == MEASUREMENTSVIEW.SER)
                {
                    // Visits children 1 through Count-2, skipping the first and last children of
                    // the grid. For example, with Count = 5, i runs 0..2 and resets children 1, 2
                    // and 3. Every visited child must be a SERMeasurementControls, or the property
                    // writes below throw.
                    for (int i = 0; i < allMeasurementGrid.Children.Count - 2; i++)
                    {
                        // Zeroes the instant, accumulated and cumulative-percent values for each
                        // of the 16 channels of this symbol control.
                        SERMeasurementControls BERB1Ch = allMeasurementGrid.Children[i + 1] as SERMeasurementControls;
                        BERB1Ch.ValueChan1Inst = 0.0;
                        BERB1Ch.ValueChan1Acc = 0.0;
                        BERB1Ch.ValueChan1CumuPerc = 0.0;

                        BERB1Ch.ValueChan2Inst = 0.0;
                        BERB1Ch.ValueChan2Acc = 0.0;
                        BERB1Ch.ValueChan2CumuPerc = 0.0;

                        BERB1Ch.ValueChan3Inst = 0.0;
                        BERB1Ch.ValueChan3Acc = 0.0;
                        BERB1Ch.ValueChan3CumuPerc = 0.0;

                        BERB1Ch.ValueChan4Inst = 0.0;
                        BERB1Ch.ValueChan4Acc = 0.0;
                        BERB1Ch.ValueChan4CumuPerc = 0.0;

                        BERB1Ch.ValueChan5Inst = 0.0;
                        BERB1Ch.ValueChan5Acc = 0.0;
                        BERB1Ch.ValueChan5CumuPerc = 0.0;

                        BERB1Ch.ValueChan6Inst = 0.0;
                        BERB1Ch.ValueChan6Acc = 0.0;
                        BERB1Ch.ValueChan6CumuPerc = 0.0;

                        BERB1Ch.ValueChan7Inst = 0.0;
                        BERB1Ch.ValueChan7Acc = 0.0;
                        BERB1Ch.ValueChan7CumuPerc = 0.0;

                        BERB1Ch.ValueChan8Inst = 0.0;
                        BERB1Ch.ValueChan8Acc = 0.0;
                        BERB1Ch.ValueChan8CumuPerc = 0.0;

                        BERB1Ch.ValueChan9Inst = 0.0;
                        BERB1Ch.ValueChan9Acc = 0.0;
                        BERB1Ch.ValueChan9CumuPerc = 0.0;

                        BERB1Ch.ValueChan10Inst = 0.0;
                        BERB1Ch.ValueChan10Acc = 0.0;
                        BERB1Ch.ValueChan10CumuPerc = 0.0;

                        BERB1Ch.ValueChan11Inst = 0.0;
                        BERB1Ch.ValueChan11Acc = 0.0;
                        BERB1Ch.ValueChan11CumuPerc = 0.0;

                        BERB1Ch.ValueChan12Inst = 0.0;
                        BERB1Ch.ValueChan12Acc = 0.0;
                        BERB1Ch.ValueChan12CumuPerc = 0.0;

                        BERB1Ch.ValueChan13Inst = 0.0;
                        BERB1Ch.ValueChan13Acc = 0.0;
                        BERB1Ch.ValueChan13CumuPerc = 0.0;

                        BERB1Ch.ValueChan14Inst = 0.0;
                        BERB1Ch.ValueChan14Acc = 0.0;
                        BERB1Ch.ValueChan14CumuPerc = 0.0;

                        BERB1Ch.ValueChan15Inst = 0.0;
                        BERB1Ch.ValueChan15Acc = 0.0;
                        BERB1Ch.ValueChan15CumuPerc = 0.0;

                        BERB1Ch.ValueChan16Inst = 0.0;
                        BERB1Ch.ValueChan16Acc = 0.0;
                        BERB1Ch.ValueChan16CumuPerc = 0.0;
                    }
                    // A separate control, found at index AvailableMeasurements.Count / 2 + 2, gets
                    // only its instant values cleared. For example, six available measurements
                    // give index 3 + 2 = 5. Its accumulated and cumulative-percent values are left
                    // as they were.
                    SERMeasurementControls BERSym = allMeasurementGrid.Children[(AvailableMeasurements.Count / 2) + 2] as SERMeasurementControls;
                    BERSym.ValueChan1Inst = 0.0;
                    BERSym.ValueChan2Inst = 0.0;
                    BERSym.ValueChan3Inst = 0.0;
                    BERSym.ValueChan4Inst = 0.0;
                    BERSym.ValueChan5Inst = 0.0;
                    BERSym.ValueChan6Inst = 0.0;
                    BERSym.ValueChan7Inst = 0.0;
                    BERSym.ValueChan8Inst = 0.0;
                    BERSym.ValueChan9Inst = 0.0;
                    BERSym.ValueChan10Inst = 0.0;
                    BERSym.ValueChan11Inst = 0.0;
                    BERSym.ValueChan12Inst = 0.0;
                    BERSym.ValueChan13Inst = 0.0;
                    BERSym.ValueChan14Inst = 0.0;
                    BERSym.ValueChan15Inst = 0.0;
                    BERSym.ValueChan16Inst = 0.0;
                    // Returning here keeps the AllMeasurementsControls loop below from casting SER
                    // controls.
                    return;
                }
                // Visits children 1 through Count-1, skipping only child 0. For example, with
                // Count = 4, children 1, 2 and 3 are zeroed. Each of them must be an
                // AllMeasurementsControls.
                for (int i = 0; i < allMeasurementGrid.Children.Count - 1; i++)
                {
                    // Zeroes the single value shown per channel on this row, one setter for each
                    // of the 16 channels.
                    AllMeasurementsControls measurementsControls = allMeasurementGrid.Children[i + 1] as AllMeasurementsControls;
                    measurementsControls.ValueChan1 = 0.0;
                    measurementsControls.ValueChan2 = 0.0;
                    measurementsControls.ValueChan3 = 0.0;
                    measurementsControls.ValueChan4 = 0.0;
                    measurementsControls.ValueChan5 = 0.0;
                    measurementsControls.ValueChan6 = 0.0;
                    measurementsControls.ValueChan7 = 0.0;
                    measurementsControls.ValueChan8 = 0.0;
                    measurementsControls.ValueChan9 = 0.0;
                    measurementsControls.ValueChan10 = 0.0;
                    measurementsControls.ValueChan11 = 0.0;
                    measurementsControls.ValueChan12 = 0.0;
                    measurementsControls.ValueChan13 = 0.0;
                    measurementsControls.ValueChan14 = 0.0;
                    measurementsControls.ValueChan15 = 0.0;
                    measurementsControls.ValueChan16 = 0.0;

                }
            }
        }

        /// <summary>
        /// channels holds zero-based channel indices: 0 maps to Chan1 and 15 to Chan16. Any channel
        /// not in the list is collapsed, so an empty list hides all sixteen. Duplicates change
        /// nothing, and values outside 0..15 are never matched.
        /// </summary>
        public override void UpdateTableSelectedChannels(List<int> channels)
        {
            // Same grid lookup as the reset method. Unlike the reset loops, both loops below visit
            // every child, including child 0, so each child must be of the current view's control
            // type.
            Grid allMeasurementGrid = (graphControlGrid.Children[1] as ScrollViewer).Content as Grid;
            if (measurementsView_.measurement == MEASUREMENTSVIEW.SER)
            {
                for (int i = 0; i < allMeasurementGrid.Children.Count; i++)
                {
                    SERMeasurementControls BERB1Ch = allMeasurementGrid.Children[i] as SERMeasurementControls;
                    // j walks the 16 channel slots. The switch picks the named border for that
                    // slot, so the default case is never reached for j in 0..15.
                    for (int j = 0; j < 16; j++)
                    {
                        switch(j)
                        {
                            case 0:
                                // For example, with channels = {0, 3}, cases 0 and 3 set their
                                // borders Visible and the other fourteen become Collapsed.
                                // Collapsed, unlike Hidden, also frees the layout space of the
                                // cell.
                                BERB1Ch.borderSymbolValueChan1.Visibility = channels.Contains(j)? System.Windows.Visibility.Visible :System.Windows.Visibility.Collapsed;
                                break;
                            case 1:
                                BERB1Ch.borderSymbolValueChan2.Visibility = channels.Contains(j)? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 2:
                                BERB1Ch.borderSymbolValueChan3.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 3:
                                BERB1Ch.borderSymbolValueChan4.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 4:
                                BERB1Ch.borderSymbolValueChan5.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 5:
                                BERB1Ch.borderSymbolValueChan6.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 6:
                                BERB1Ch.borderSymbolValueChan7.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 7:
                                BERB1Ch.borderSymbolValueChan8.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 8:
                                BERB1Ch.borderSymbolValueChan9.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 9:
                                BERB1Ch.borderSymbolValueChan10.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 10:
                                BERB1Ch.borderSymbolValueChan11.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 11:
                                BERB1Ch.borderSymbolValueChan12.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 12:
                                BERB1Ch.borderSymbolValueChan13.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 13:
                                BERB1Ch.borderSymbolValueChan14.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 14:
                                BERB1Ch.borderSymbolValueChan15.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            case 15:
                                BERB1Ch.borderSymbolValueChan16.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                                break;
                            default:
                                break;
                        }
                    }
                }
                return;
            }
            // Non-SER views toggle the channel labels of each AllMeasurementsControls row, using
            // the same zero-based mapping as the SER branch.
            for (int i = 0; i < allMeasurementGrid.Children.Count; i++)
            {
                AllMeasurementsControls measurementsControls = allMeasurementGrid.Children[i] as AllMeasurementsControls;
                for (int j = 0; j < 16; j++)
                {
                    switch (j)
                    {
                        case 0:
                            // Same rule as the SER branch: the label is Visible only when its
                            // zero-based index is in channels, and Collapsed otherwise.
                            measurementsControls.labelChan1.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 1:
                            measurementsControls.labelChan2.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 2:
                            measurementsControls.labelChan3.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 3:
                            measurementsControls.labelChan4.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 4:
                            measurementsControls.labelChan5.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 5:
                            measurementsControls.labelChan6.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 6:
                            measurementsControls.labelChan7.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 7:
                            measurementsControls.labelChan8.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 8:
                            measurementsControls.labelChan9.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 9:
                            measurementsControls.labelChan10.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 10:
                            measurementsControls.labelChan11.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 11:
                            measurementsControls.labelChan12.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 12:
                            measurementsControls.labelChan13.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 13:
                            measurementsControls.labelChan14.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 14:
                            measurementsControls.labelChan15.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        case 15:
                            measurementsControls.labelChan16.Visibility = channels.Contains(j) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one measurement to the table in four steps. It first updates the global
        /// all-selected flag, then returns early for JTOL, then shows the measurement in the grid,
        /// and finally records it as UNAVAILABLE and recomputes the all-measurements checkbox for
        /// the BER or FEC view.
        /// </summary>
        protected override void AddMeasurement(MeasurementControl measurement)
        {
            // Only PAM4 and NRZ update BaseGraphControlPanel.AllMeasurementSelected. Any other
            // modulation leaves the flag at its previous value.
            if(BaseBoardGUI.config.ChMode == SIGMODULATION.PAM4)
            {
                // The flag is true when the number of selected measurements equals the count
                // listed for PAM4 in the current view. Both sides must match exactly; for example,
                // 5 selected against a count of 6 gives false.
                if(MeasurementDetails.MeasurementCount[SIGMODULATION.PAM4][measurementsView_.measurement] == MeasurementControl.AllSelectedMeasurement.Count)
                {
                    BaseGraphControlPanel.AllMeasurementSelected = true;
                }
                else
                {
                    BaseGraphControlPanel.AllMeasurementSelected = false;
                }
            }

            else if(BaseBoardGUI.config.ChMode == SIGMODULATION.NRZ)
            {
                // This device ID compares the selection against a fixed count of 7 instead of the
                // MeasurementCount table.
                if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4739)
                {
                    // True only when exactly seven measurements are selected. Any other count,
                    // higher or lower, clears the flag.
                    if (MeasurementControl.AllSelectedMeasurement.Count == 7)
                    {
                        BaseGraphControlPanel.AllMeasurementSelected = true;
                    }
                    else
                    {
                        BaseGraphControlPanel.AllMeasurementSelected = false;
                    }
                }
                else
                {
                    // Other NRZ devices use the NRZ count for the current view, in the same way as
                    // the PAM4 branch.
                    if (MeasurementDetails.MeasurementCount[SIGMODULATION.NRZ][measurementsView_.measurement] == MeasurementControl.AllSelectedMeasurement.Count)
                    {
                        BaseGraphControlPanel.AllMeasurementSelected = true;
                    }
                    else
                    {
                        BaseGraphControlPanel.AllMeasurementSelected = false;
                    }
                }
            }

                // JTOL stops here, after the all-selected flag has been updated. Its grid is not
                // touched and the measurement's state is not changed.
                if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
            {
                return;
            }
            // Same grid lookup as the other methods. Every child visited in either branch below
            // must be of the current view's control type.
            Grid allMeasurementGrid = (graphControlGrid.Children[1] as ScrollViewer).Content as Grid;
            if(measurementsView_.measurement == MEASUREMENTSVIEW.SER)
            {
                // Placeholder reference for the control whose three title visibilities decide the
                // checkbox below. If no child has SymbolText "Symbol 1", the check reads this new,
                // unattached control instead.
                SERMeasurementControls sERMeasurementControls = new SERMeasurementControls();
                for (int i = 0; i < allMeasurementGrid.Children.Count; i++)
                {
                    SERMeasurementControls BERB5Ch = allMeasurementGrid.Children[i] as SERMeasurementControls;
                    // Remembers the "Symbol 1" control. If more than one child has that text, the
                    // last one in grid order wins.
                    if(BERB5Ch.SymbolText == "Symbol 1")
                    {
                        sERMeasurementControls = BERB5Ch;
                    }
                    // Only symbol controls whose dictionary has this measurement's key are
                    // changed. The others keep their current visibility and flags.
                    if (BERB5Ch.MeasurementControlDict.Keys.Contains(measurement.MeasurementEnum))
                    {
                        // Each of the three handled measurements makes its title and all 16
                        // channel cells visible. Any other enum in the dictionary shows nothing
                        // but is still flagged true below.
                        switch(measurement.MeasurementEnum)
                        {
                            case MEASUREMENTSCONTROL.BERB534Inst:
                                BERB5Ch.titleInstantTxt.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan1Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan2Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan3Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan4Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan5Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan6Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan7Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan8Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan9Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan10Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan11Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan12Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan13Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan14Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan15Inst.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan16Inst.Visibility = System.Windows.Visibility.Visible;
                                break;
                            // The accumulated column is shown here, but the check after the switch
                            // can collapse it again on the same pass.
                            case MEASUREMENTSCONTROL.SER534Accu:
                                BERB5Ch.titleAccumulatedTxt.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan1Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan2Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan3Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan4Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan5Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan6Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan7Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan8Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan9Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan10Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan11Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan12Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan13Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan14Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan15Accu.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan16Accu.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case MEASUREMENTSCONTROL.SER534CP:
                                BERB5Ch.titleCumulativePercent.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan1CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan2CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan3CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan4CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan5CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan6CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan7CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan8CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan9CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan10CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan11CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan12CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan13CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan14CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan15CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                BERB5Ch.valueChan16CumuPerc.Visibility = System.Windows.Visibility.Visible;
                                break;
                        }
                        // Records the measurement as shown on this control. The accumulated check
                        // below reads these flags.
                        BERB5Ch.MeasurementControlDict[measurement.MeasurementEnum] = true;
                        // Collapses the accumulated title and cells whenever the SER534Accu flag
                        // is still false. For example, adding BERB534Inst to a control whose Accu
                        // flag is false leaves only the instant column visible. The indexer needs
                        // a SER534Accu entry in every dictionary that reaches this line.
                        if(!BERB5Ch.MeasurementControlDict[MEASUREMENTSCONTROL.SER534Accu])
                        {
                            BERB5Ch.titleAccumulatedTxt.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan1Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan2Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan3Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan4Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan5Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan6Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan7Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan8Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan9Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan10Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan11Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan12Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan13Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan14Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan15Accu.Visibility = System.Windows.Visibility.Collapsed;
                            BERB5Ch.valueChan16Accu.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                }
                // The all-measurements checkbox is ticked only when the accumulated,
                // cumulative-percent and instant titles of the reference control are all Visible.
                // Any one of them being hidden unticks it.
                if (sERMeasurementControls.titleAccumulatedTxt.Visibility != System.Windows.Visibility.Visible ||
                    sERMeasurementControls.titleCumulativePercent.Visibility != System.Windows.Visibility.Visible ||
                    sERMeasurementControls.titleInstantTxt.Visibility != System.Windows.Visibility.Visible)
                {
                    (graphControl.cb_allMeasurements as CheckBox).IsChecked = false;
                }
                else
                {
                    (graphControl.cb_allMeasurements as CheckBox).IsChecked = true;
                }                
            }
            else
            {
                // Makes visible the first row whose MeasurementsControl matches the added
                // measurement. The break means a later row with the same enum stays as it was. If
                // no row matches, nothing is shown.
                for (int i = 0; i < allMeasurementGrid.Children.Count; i++)
                {
                    AllMeasurementsControls allMeasurementsControl = allMeasurementGrid.Children[i] as AllMeasurementsControls;
                    if (allMeasurementsControl.MeasurementsControl == measurement.MeasurementEnum)
                    {
                        allMeasurementsControl.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                }
            }

            // From here on the measurement counts as added. The loops below treat UNAVAILABLE
            // entries as already in the table, and any other state as not yet added.
            measurement.MeasurementState = MEASUREMENTSTATE.UNAVAILABLE;
            // Keeps the BER view's state dictionary in step with the measurement object before the
            // checkbox is recomputed from that dictionary.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.BER)
            {
                View.BERMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.UNAVAILABLE;
                // True when any of the three FEC-related keys is present in the dictionary,
                // whatever its state. Select maps each entry to "is an FEC key", and Where with
                // Any checks whether any entry mapped to true.
                bool fecExist = View.BERMeasurementControlState.ToList().Select(x => x.Key == MEASUREMENTSCONTROL.BERFECBER || x.Key == MEASUREMENTSCONTROL.FECDecodedBER
                || x.Key == MEASUREMENTSCONTROL.POSTFECBERDetected).Where(y => y).Any();
                    // Ticks the checkbox on each UNAVAILABLE entry and unticks it at the first
                    // other entry, then stops. An empty dictionary leaves the checkbox unchanged.
                    foreach (var val in View.BERMeasurementControlState)
                {
                    if (val.Value != MEASUREMENTSTATE.UNAVAILABLE)
                    {
                        // When FEC keys exist, their states are ignored, so they never untick the
                        // checkbox. For example, {BERFECBER: not UNAVAILABLE, X: UNAVAILABLE}
                        // skips BERFECBER, then X ticks the checkbox.
                        if (fecExist && (val.Key == MEASUREMENTSCONTROL.BERFECBER || val.Key == MEASUREMENTSCONTROL.FECDecodedBER
                        || val.Key == MEASUREMENTSCONTROL.POSTFECBERDetected))
                        {
                            continue;
                        }
                        // One measurement that is not yet added is enough to untick the checkbox.
                        // Breaking out keeps a later UNAVAILABLE entry from ticking it again.
                        graphControl.cb_allMeasurements.IsChecked = false;
                        break;
                    }
                    else
                    {
                        graphControl.cb_allMeasurements.IsChecked = true;
                    }
                }
                // Copies the checkbox result into the static BER selection flag. The cast to bool
                // requires IsChecked to be non-null at this point.
                MeasurementView.isAllBERMeasurementsSelected = (bool)(graphControl.cb_allMeasurements as CheckBox).IsChecked;
            }
            // The FEC view repeats the BER logic, except that BERFECBER is always excluded from
            // the check.
            if(measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
            {
                View.FECMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.UNAVAILABLE;

                foreach (var val in View.FECMeasurementControlState)
                {
                    // Entries keyed BERFECBER are skipped whatever their state, so they neither
                    // tick nor untick the checkbox.
                    if (val.Key != MEASUREMENTSCONTROL.BERFECBER)
                    {
                        // For example, {BERFECBER: not UNAVAILABLE, A: UNAVAILABLE, B: not
                        // UNAVAILABLE}: A ticks the checkbox, then B unticks it and ends the loop.
                        // The final result is unticked.
                        if (val.Value != MEASUREMENTSTATE.UNAVAILABLE)
                        {
                            graphControl.cb_allMeasurements.IsChecked = false;
                            break;
                        }
                        else
                        {
                            graphControl.cb_allMeasurements.IsChecked = true;
                        }
                    }
                }
                // Stores the outcome in the static FEC selection flag. As in the BER case, the
                // cast needs IsChecked to be non-null.
                MeasurementView.isAllFECMeasurementsSelected = (bool)(graphControl.cb_allMeasurements as CheckBox).IsChecked;
            }
            if(measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
            {
                View.JTOLMeasurementControlState[measurement.MeasurementEnum] = MEASUREMENTSTATE.UNAVAILABLE;

                foreach (var val in View.JTOLMeasurementControlState)
                {
                    if (val.Value != MEASUREMENTSTATE.UNAVAILABLE)
                    {
                        graphControl.cb_allMeasurements.IsChecked = false;
                        break;
                    }
                    else
                    {
                        graphControl.cb_allMeasurements.IsChecked = true;
                    }
                }
                MeasurementView.isAllJTOLMeasurementsSelected = (bool)(graphControl.cb_allMeasurements as CheckBox).IsChecked;
            }
        }
    }
}
