/*
 * Turns a batch of acquired frames into the values, labels and log entries of the measurements
 * table. For each frame it picks link or channel data, then, depending on the current view, stores
 * FEC counters in View, fills the SER symbol rows and their summary rows with per-channel numbers
 * and Pass/Fail marks, or fills the generic rows with formatted text. The grid's child order tells
 * which row is which, so the index arithmetic here depends on how the table was built. SER values
 * pile up in two dictionaries that are handed to static fields after the frame loop. The generic
 * rows' values go to BERDictionary, which is saved and emptied once per frame.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using System.Windows.Media;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        #region Methods

        /// <summary>
        /// Frames are handled one at a time and each is finished before the next starts. Later
        /// frames therefore overwrite the same labels, so only the last frame stays on screen,
        /// while every frame appends its values to the dictionaries. The view kind in
        /// measurementsView_ picks the branch for every frame of the batch. Enabled channels are
        /// walked in list order, and each channel number from 0 to 15 is routed through a switch to
        /// the matching per-channel property of a row control.
        /// </summary>
        public override void UpdateMeasurementsDisplay(List<FrameContent> frameContent, MeasurementPoints[] measurementPoints, int ct, bool append, bool remove, bool enable)
        {
            // With an empty list the loop body never runs, and the method only reassigns the two
            // static dictionaries.
            for (int n = 0; n < frameContent.Count; n++)
            {
                // CombineChannels picks the per-link frames instead of the per-channel frames.
                // Both are indexed below by channel number taken from EnabledChannels, so the
                // chosen array must have an entry for every enabled channel number.
                ChannelFrame[] temp_ = CombineChannels ? frameContent[n].linkFrame : frameContent[n].channelFrame;

                // The table layout is assumed: child 1 of graphControlGrid must be a ScrollViewer
                // whose Content is a Grid. The as-casts give null otherwise, and the member
                // accesses that follow would then throw. The grid is fetched again for every
                // frame, but it is the same grid each time.
                Grid allMCGrid = ((graphControlGrid.Children[1] as ScrollViewer).Content as Grid);

                // In the FEC view this block only stores counters in View, for use by the SER
                // summary rows. Because the SER test below then fails and FEC is neither JTOL nor
                // ITOL, the same frame also goes through the generic-row branch at the end.
                if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
                {
                    // Two index schemes are mixed in this loop. TimeSER is indexed by channel
                    // number. The three counter arrays are indexed by position i in the enabled
                    // list, so the same channel can land in a different slot if the enabled list
                    // changes.
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        // The elapsed time is read without a ContainsKey test, unlike the counters
                        // below, so every enabled channel's frame is expected to carry it.
                        View.TimeSER[EnabledChannels[i]] = temp_[EnabledChannels[i]][MEASUREMENTSCONTROL.ELAPSEDTIME];

                        // The emulator group reports its counters under the corrected, uncorrected
                        // and total-codeword keys. Other groups use the bit, error and codeword
                        // count keys instead, mapped onto the same three View arrays.
                        if (measurementsView_.groupKey == MEASUREMENTGROUPID.EMULATOR_FEC)
                        {
                            // Each counter is written only when its key is present. A missing key
                            // leaves the value from an earlier frame or call in place, not zero.
                            if (temp_[EnabledChannels[i]].ContainsKey(MEASUREMENTSCONTROL.NBCORRECTEDFEC))
                                View.nbOfCorrected[i] = temp_[EnabledChannels[i]][MEASUREMENTSCONTROL.NBCORRECTEDFEC];
                            if (temp_[EnabledChannels[i]].ContainsKey(MEASUREMENTSCONTROL.NBUNCORRECTEDFEC))
                                View.nbOfUncorrected[i] = temp_[EnabledChannels[i]][MEASUREMENTSCONTROL.NBUNCORRECTEDFEC];
                            if (temp_[EnabledChannels[i]].ContainsKey(MEASUREMENTSCONTROL.TOTALNBRCW))
                                View.nbTotalCW[i] = temp_[EnabledChannels[i]][MEASUREMENTSCONTROL.TOTALNBRCW];
                        }
                        else
                        {
                            // Outside the emulator group the bit count goes into nbOfCorrected and
                            // the error count into nbOfUncorrected. The SER summary rows later
                            // subtract and divide these as corrected and uncorrected counts,
                            // whatever their source.
                            if (temp_[EnabledChannels[i]].ContainsKey(MEASUREMENTSCONTROL.BIT_COUNT))
                                View.nbOfCorrected[i] = temp_[EnabledChannels[i]][MEASUREMENTSCONTROL.BIT_COUNT];
                            if (temp_[EnabledChannels[i]].ContainsKey(MEASUREMENTSCONTROL.ERROR_COUNT))
                                View.nbOfUncorrected[i] = temp_[EnabledChannels[i]][MEASUREMENTSCONTROL.ERROR_COUNT];
                            if (temp_[EnabledChannels[i]].ContainsKey(MEASUREMENTSCONTROL.CW_COUNT))
                                View.nbTotalCW[i] = temp_[EnabledChannels[i]][MEASUREMENTSCONTROL.CW_COUNT];
                        }


                    }

                }

                // The SER view reads View.TimeSER and the three counter arrays but does not write
                // them in this call, since the FEC block above only runs for the FEC view. It
                // shows whatever those arrays already hold. Grid children here follow a fixed
                // order: 1 is the time row, 2 the symbol-count row, 3 to N+2 the per-symbol rows,
                // then N+3 to N+6 the error, accuracy, ratio and Pass/Fail rows, where N is half
                // of AvailableMeasurements.Count.
                if (measurementsView_.measurement == MEASUREMENTSVIEW.SER)
                {

                    // Child 1 is the time row. Its per-channel instant value gets the stored
                    // elapsed time for each enabled channel.
                    SERMeasurementControls SERChan = allMCGrid.Children[1] as SERMeasurementControls;

                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        // Channel numbers 0 to 15 map to ValueChan1Inst through ValueChan16Inst. A
                        // number outside that range matches no case and leaves the row unchanged,
                        // but its time is still logged on the line after the switch.
                        switch (EnabledChannels[i])
                        {
                            case 0: SERChan.ValueChan1Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 1: SERChan.ValueChan2Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 2: SERChan.ValueChan3Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 3: SERChan.ValueChan4Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 4: SERChan.ValueChan5Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 5: SERChan.ValueChan6Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 6: SERChan.ValueChan7Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 7: SERChan.ValueChan8Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 8: SERChan.ValueChan9Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 9: SERChan.ValueChan10Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 10: SERChan.ValueChan11Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 11: SERChan.ValueChan12Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 12: SERChan.ValueChan13Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 13: SERChan.ValueChan14Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 14: SERChan.ValueChan15Inst = View.TimeSER[EnabledChannels[i]]; break;
                            case 15: SERChan.ValueChan16Inst = View.TimeSER[EnabledChannels[i]]; break;
                        }

                        // One time entry is appended per enabled channel per frame, in
                        // enabled-list order. A batch of 3 frames with 2 channels adds 6 entries
                        // under the time row's SymbolText. The key must already exist in
                        // SERValDictionary, or the indexer lookup fails.
                        SERValDictionary[SERChan.SymbolText].Add(View.TimeSER[EnabledChannels[i]]);
                    }
                    // The loop runs Children.Count minus 7 times: the first three children and the
                    // four summary rows at the end are not symbol rows. A grid of 11 children
                    // gives 4 symbol rows, at children 3 to 6, matching 8 entries in
                    // AvailableMeasurements.
                    for (int i = 0; i < allMCGrid.Children.Count - 7; i++)
                    {
                        // Symbol row i sits at child i + 3, after the unnamed child 0, the time
                        // row at 1 and the symbol-count row at 2.
                        SERMeasurementControls SERControl = allMCGrid.Children[i + 3] as SERMeasurementControls;
                        // For each symbol row, each enabled channel gets its own column of values.
                        // j is the enabled-list position, used both to pick the channel number and
                        // to index nbTotalCW.
                        for (int j = 0; j < EnabledChannels.Count; j++)
                        {

                            // Each case below has the same three assignments and three log
                            // appends. Only the channel-numbered properties differ.
                            switch (EnabledChannels[j])
                            {
                                case 0:
                                    {
                                        // AvailableMeasurements is read in pairs: entry 2i holds
                                        // symbol i's instantaneous count and entry 2i+1 its
                                        // accumulated count. Row 1 therefore reads entries 2 and
                                        // 3. These keys are read without a ContainsKey test.
                                        SERControl.ValueChan1Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan1Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        // The cumulative percentage is the accumulated count over
                                        // the total codewords stored for enabled position j, times
                                        // 100. An accumulated count of 50 against 1000 codewords
                                        // gives 5.
                                        SERControl.ValueChan1CumuPerc = SERControl.ValueChan1Acc / View.nbTotalCW[j] * 100;
                                        // Three values are appended per channel, always in the
                                        // order instant, accumulated, percentage. Readers of
                                        // SERSymbolsDictionary can split each row's list into
                                        // triples per channel per frame.
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan1Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan1Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan1CumuPerc);
                                        break;
                                    }
                                case 1:
                                    {
                                        SERControl.ValueChan2Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan2Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan2CumuPerc = SERControl.ValueChan2Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan2Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan2Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan2CumuPerc);
                                        break;
                                    }
                                case 2:
                                    {
                                        SERControl.ValueChan3Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan3Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan3CumuPerc = SERControl.ValueChan3Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan3Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan3Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan3CumuPerc);
                                        break;
                                    }
                                case 3:
                                    {
                                        SERControl.ValueChan4Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan4Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan4CumuPerc = SERControl.ValueChan4Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan4Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan4Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan4CumuPerc);
                                        break;
                                    }
                                case 4:
                                    {
                                        SERControl.ValueChan5Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan5Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan5CumuPerc = SERControl.ValueChan5Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan5Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan5Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan5CumuPerc);
                                        break;
                                    }
                                case 5:
                                    {
                                        SERControl.ValueChan6Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan6Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan6CumuPerc = SERControl.ValueChan6Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan6Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan6Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan6CumuPerc);
                                        break;
                                    }
                                case 6:
                                    {
                                        SERControl.ValueChan7Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan7Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan7CumuPerc = SERControl.ValueChan7Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan7Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan7Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan7CumuPerc);
                                        break;
                                    }
                                case 7:
                                    {
                                        SERControl.ValueChan8Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan8Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan8CumuPerc = SERControl.ValueChan8Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan8Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan8Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan8CumuPerc);
                                        break;
                                    }
                                case 8:
                                    {
                                        SERControl.ValueChan9Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan9Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan9CumuPerc = SERControl.ValueChan9Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan9Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan9Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan9CumuPerc);
                                        break;
                                    }
                                case 9:
                                    {
                                        SERControl.ValueChan10Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan10Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan10CumuPerc = SERControl.ValueChan10Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan10Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan10Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan10CumuPerc);
                                        break;
                                    }
                                case 10:
                                    {
                                        SERControl.ValueChan11Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan11Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan11CumuPerc = SERControl.ValueChan11Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan11Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan11Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan11CumuPerc);
                                        break;
                                    }
                                case 11:
                                    {
                                        SERControl.ValueChan12Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan12Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan12CumuPerc = SERControl.ValueChan12Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan12Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan12Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan12CumuPerc);
                                        break;
                                    }
                                case 12:
                                    {
                                        SERControl.ValueChan13Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan13Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan13CumuPerc = SERControl.ValueChan13Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan13Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan13Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan13CumuPerc);
                                        break;
                                    }
                                case 13:
                                    {
                                        SERControl.ValueChan14Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan14Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan14CumuPerc = SERControl.ValueChan14Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan14Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan14Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan14CumuPerc);
                                        break;
                                    }
                                case 14:
                                    {
                                        SERControl.ValueChan15Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan15Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan15CumuPerc = SERControl.ValueChan15Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan15Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan15Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan15CumuPerc);
                                        break;
                                    }
                                case 15:
                                    {
                                        SERControl.ValueChan16Inst = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i]];
                                        SERControl.ValueChan16Acc = temp_[EnabledChannels[j]][AvailableMeasurements[2 * i + 1]];
                                        SERControl.ValueChan16CumuPerc = SERControl.ValueChan16Acc / View.nbTotalCW[j] * 100;
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan16Inst);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan16Acc);
                                        SERSymbolsDictionary[SERControl.SymbolText].Add(SERControl.ValueChan16CumuPerc);
                                        break;
                                    }

                            }
                        }
                    }

                    // The four summary rows follow the N symbol rows, where N is
                    // AvailableMeasurements.Count / 2. With 8 measurements, N is 4, so the errors
                    // row is child 7, accuracy child 8, ratio child 9 and Pass/Fail child 10. The
                    // variable names and the child order differ: the errors row comes before the
                    // accuracy row.
                    SERMeasurementControls SERChanAcc = allMCGrid.Children[AvailableMeasurements.Count / 2 + 4] as SERMeasurementControls;
                    SERMeasurementControls SERChanNbErrors = allMCGrid.Children[AvailableMeasurements.Count / 2 + 3] as SERMeasurementControls;
                    SERMeasurementControls SERChanTemp = allMCGrid.Children[AvailableMeasurements.Count / 2 + 5] as SERMeasurementControls;
                    SERMeasurementControls SERChanPassFail = allMCGrid.Children[AvailableMeasurements.Count / 2 + 6] as SERMeasurementControls;
                    // The count is halved by integer division before the conversion to double. For
                    // 8 measurements it is 4, and an odd count such as 9 also gives 4.
                    double SERNbSymbols = AvailableMeasurements.Count / 2;
                    // Child 2 is the row that receives the codewords left after corrected and
                    // uncorrected are taken out, computed further down.
                    SERMeasurementControls SERChanNbSymbols = allMCGrid.Children[2] as SERMeasurementControls;
                    // One slot per enabled-list position, starting at zero. Despite its name, each
                    // slot ends up holding the 1-based position of the last symbol row with a
                    // non-zero accumulated value, not how many such rows there are.
                    double[] Count_NonZeroErrors = new double[EnabledChannels.Count];

                    // This pass reads back the accumulated values that the symbol-row loop just
                    // stored in the controls, so it must run after that loop. It uses
                    // AvailableMeasurements.Count / 2 for the number of rows instead of the child
                    // count used earlier; both give N for a well-formed grid.
                    for (int j = 0; j < EnabledChannels.Count; j++)
                    {
                        for (int i = 0; i < AvailableMeasurements.Count / 2; i++)
                        {
                            SERMeasurementControls SERControl = allMCGrid.Children[i + 3] as SERMeasurementControls;
                            double error = 0;
                            // The accumulated value for the channel's column is picked by channel
                            // number. Channels outside 0 to 15 keep error at 0 and never move
                            // their slot.
                            switch (EnabledChannels[j])
                            {
                                case 0:
                                    {
                                        error = SERControl.ValueChan1Acc;
                                        break;
                                    }
                                case 1:
                                    {
                                        error = SERControl.ValueChan2Acc;
                                        break;
                                    }
                                case 2:
                                    {
                                        error = SERControl.ValueChan3Acc;
                                        break;
                                    }
                                case 3:
                                    {
                                        error = SERControl.ValueChan4Acc;
                                        break;
                                    }
                                case 4:
                                    {
                                        error = SERControl.ValueChan5Acc;
                                        break;
                                    }
                                case 5:
                                    {
                                        error = SERControl.ValueChan6Acc;
                                        break;
                                    }
                                case 6:
                                    {
                                        error = SERControl.ValueChan7Acc;
                                        break;
                                    }
                                case 7:
                                    {
                                        error = SERControl.ValueChan8Acc;
                                        break;
                                    }
                                case 8:
                                    {
                                        error = SERControl.ValueChan9Acc;
                                        break;
                                    }
                                case 9:
                                    {
                                        error = SERControl.ValueChan10Acc;
                                        break;
                                    }
                                case 10:
                                    {
                                        error = SERControl.ValueChan11Acc;
                                        break;
                                    }
                                case 11:
                                    {
                                        error = SERControl.ValueChan12Acc;
                                        break;
                                    }
                                case 12:
                                    {
                                        error = SERControl.ValueChan13Acc;
                                        break;
                                    }
                                case 13:
                                    {
                                        error = SERControl.ValueChan14Acc;
                                        break;
                                    }
                                case 14:
                                    {
                                        error = SERControl.ValueChan15Acc;
                                        break;
                                    }
                                case 15:
                                    {
                                        error = SERControl.ValueChan16Acc;
                                        break;
                                    }
                            }
                            // Each non-zero row overwrites the slot with its own 1-based position,
                            // so the last non-zero row wins. With symbol rows 0 and 2 non-zero out
                            // of 4, the slot ends at 3, not 2.
                            if (error != 0)
                            {
                                Count_NonZeroErrors[j] = i + 1;
                            }
                        }
                    }

                    // The lock flags come back indexed by channel number and are computed once for
                    // all channels in this frame. An unlocked channel gets an accuracy of 0, which
                    // also forces Fail.
                    bool[] isChannelLocked = LockChannelsPerLink(View.MaxChannels, View.MaxLinks);

                    // Every case below follows one pattern for its channel's column: accuracy,
                    // leftover codewords, uncorrected count, ratio, Pass/Fail, then five log
                    // appends. Counters and the non-zero slot are read by enabled position i,
                    // while lock flags and properties are chosen by channel number.
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        switch (EnabledChannels[i])
                        {
                            case 0:
                                // Accuracy is the share of symbol rows after the last non-zero
                                // one, as a percentage. With N = 4 and a slot of 3, it is (4 - 3)
                                // / 4 * 100 = 25. A slot of 0 gives 100, and a slot equal to N
                                // gives 0. With N = 0 the division is 0 / 0, which gives NaN in
                                // double arithmetic.
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan1Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan1Inst = 0;

                                // The row shows total minus corrected minus uncorrected when the
                                // test holds, otherwise 0. With 1000 total, 30 corrected and 5
                                // uncorrected, the test 1000 > 25 holds and the row shows 965.
                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan1Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan1Inst = 0;

                                // The errors row shows the uncorrected count stored for this
                                // enabled position, unchanged.
                                SERChanNbErrors.ValueChan1Inst = View.nbOfUncorrected[i];
                                // The ratio row is uncorrected over total codewords. For 5
                                // uncorrected out of 1000 it shows 0.005.
                                SERChanTemp.ValueChan1Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                // Pass needs three things: an accuracy above zero, an accuracy
                                // that is not NaN, and a locked channel. An accuracy of exactly 0,
                                // such as when the last symbol row is non-zero, shows Fail even on
                                // a locked channel.
                                if (SERChanAcc.ValueChan1Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan1Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    // A new TextBlock replaces the cell's content on every frame,
                                    // so the cell shows the newest verdict only.
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan1Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan1Inst.Content = text;
                                }
                                // Five values are logged per channel per frame, each under its
                                // row's SymbolText: accuracy, leftover codewords, uncorrected
                                // count, ratio, then the verdict. Every one of these keys must
                                // already exist in SERValDictionary.
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan1Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan1Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan1Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan1Inst);
                                // The verdict is read back from the cell just written and logged
                                // as 1 for Pass and 0 for Fail. The log therefore matches what is
                                // displayed.
                                TextBlock txt1 = SERChanPassFail.valueChan1Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt1.Text == "Pass" ? 1 : 0);

                                break;
                            // Same steps as channel 0, writing the ValueChan2 properties and the
                            // valueChan2Inst cell.
                            case 1:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan2Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan2Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan2Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan2Inst = 0;

                                SERChanNbErrors.ValueChan2Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan2Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan2Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan2Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan2Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan2Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan2Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan2Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan2Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan2Inst);
                                TextBlock txt2 = SERChanPassFail.valueChan2Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt2.Text == "Pass" ? 1 : 0);

                                break;
                            case 2:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan3Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan3Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan3Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan3Inst = 0;

                                SERChanNbErrors.ValueChan3Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan3Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan3Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan3Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan3Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan3Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan3Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan3Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan3Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan3Inst);
                                TextBlock txt3 = SERChanPassFail.valueChan3Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt3.Text == "Pass" ? 1 : 0);
                                break;
                            // Same steps as channel 0, writing the fourth channel's properties and
                            // cell. The remaining cases continue the pattern up to channel 15.
                            case 3:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan4Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan4Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan4Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan4Inst = 0;

                                SERChanNbErrors.ValueChan4Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan4Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan4Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan4Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan4Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan4Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan4Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan4Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan4Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan4Inst);
                                TextBlock txt4 = SERChanPassFail.valueChan4Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt4.Text == "Pass" ? 1 : 0);
                                break;
                            case 4:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan5Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan5Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan5Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan5Inst = 0;

                                SERChanNbErrors.ValueChan5Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan5Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan5Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan5Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan5Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan5Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan5Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan5Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan5Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan5Inst);
                                TextBlock txt5 = SERChanPassFail.valueChan5Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt5.Text == "Pass" ? 1 : 0);
                                break;
                            case 5:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan6Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan6Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan6Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan6Inst = 0;

                                SERChanNbErrors.ValueChan6Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan6Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan6Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan6Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan6Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan6Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan6Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan6Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan6Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan6Inst);
                                TextBlock txt6 = SERChanPassFail.valueChan6Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt6.Text == "Pass" ? 1 : 0);
                                break;
                            case 6:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan7Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan7Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan7Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan7Inst = 0;

                                SERChanNbErrors.ValueChan7Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan7Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan7Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan7Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan7Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan7Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan7Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan7Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan7Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan7Inst);
                                TextBlock txt7 = SERChanPassFail.valueChan7Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt7.Text == "Pass" ? 1 : 0);

                                break;
                            case 7:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan8Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan8Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan8Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan8Inst = 0;
                                SERChanNbErrors.ValueChan8Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan8Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan8Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan8Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan8Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan8Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan8Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan8Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan8Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan8Inst);
                                TextBlock txt8 = SERChanPassFail.valueChan8Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt8.Text == "Pass" ? 1 : 0);

                                break;
                            case 8:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan9Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan9Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan9Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan9Inst = 0;
                                SERChanNbErrors.ValueChan9Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan9Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan9Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan9Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan9Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan9Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan9Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan9Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan9Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan9Inst);
                                TextBlock txt9 = SERChanPassFail.valueChan9Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt9.Text == "Pass" ? 1 : 0);

                                break;
                            case 9:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan10Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan10Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan10Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan10Inst = 0;
                                SERChanNbErrors.ValueChan10Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan10Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan10Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan10Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan10Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan10Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan10Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan10Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan10Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan10Inst);
                                TextBlock txt10 = SERChanPassFail.valueChan10Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt10.Text == "Pass" ? 1 : 0);

                                break;
                            case 10:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan11Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan11Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan11Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan11Inst = 0;
                                SERChanNbErrors.ValueChan11Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan11Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan11Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan11Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan11Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan11Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan11Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan11Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan11Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan11Inst);
                                TextBlock txt11 = SERChanPassFail.valueChan11Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt11.Text == "Pass" ? 1 : 0);

                                break;
                            case 11:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan12Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan12Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan12Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan12Inst = 0;
                                SERChanNbErrors.ValueChan12Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan12Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan12Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan12Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan12Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan12Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan12Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan12Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan12Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan12Inst);
                                TextBlock txt12 = SERChanPassFail.valueChan12Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt12.Text == "Pass" ? 1 : 0);

                                break;
                            case 12:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan13Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan13Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan13Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan13Inst = 0;
                                SERChanNbErrors.ValueChan13Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan13Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan13Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan13Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan13Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan13Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan13Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan13Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan13Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan13Inst);
                                TextBlock txt13 = SERChanPassFail.valueChan13Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt13.Text == "Pass" ? 1 : 0);

                                break;
                            case 13:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan14Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan14Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan14Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan14Inst = 0;
                                SERChanNbErrors.ValueChan14Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan14Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan14Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan14Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan14Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan14Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan14Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan14Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan14Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan14Inst);
                                TextBlock txt14 = SERChanPassFail.valueChan14Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt14.Text == "Pass" ? 1 : 0);

                                break;
                            case 14:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan15Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan15Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan15Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan15Inst = 0;
                                SERChanNbErrors.ValueChan15Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan15Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan15Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan15Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan15Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan15Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan15Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan15Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan15Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan15Inst);
                                TextBlock txt15 = SERChanPassFail.valueChan15Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt15.Text == "Pass" ? 1 : 0);

                                break;
                            case 15:
                                if (isChannelLocked[EnabledChannels[i]]) SERChanAcc.ValueChan16Inst = (SERNbSymbols - Count_NonZeroErrors[i]) / SERNbSymbols * 100;
                                else SERChanAcc.ValueChan16Inst = 0;

                                if (View.nbTotalCW[i] > View.nbOfCorrected[i] - View.nbOfUncorrected[i]) SERChanNbSymbols.ValueChan16Inst = View.nbTotalCW[i] - View.nbOfCorrected[i] - View.nbOfUncorrected[i];
                                else SERChanNbSymbols.ValueChan16Inst = 0;
                                SERChanNbErrors.ValueChan16Inst = View.nbOfUncorrected[i];
                                SERChanTemp.ValueChan16Inst = View.nbOfUncorrected[i] / View.nbTotalCW[i];

                                if (SERChanAcc.ValueChan16Inst > 0 && !double.IsNaN(SERChanAcc.ValueChan16Inst) && isChannelLocked[EnabledChannels[i]])
                                {
                                    TextBlock text = new TextBlock { Text = "Pass", Foreground = Brushes.Green, FontSize = 14 };
                                    SERChanPassFail.valueChan16Inst.Content = text;
                                }
                                else
                                {
                                    TextBlock text = new TextBlock { Text = "Fail", Foreground = Brushes.Red, FontSize = 14 };
                                    SERChanPassFail.valueChan16Inst.Content = text;
                                }
                                SERValDictionary[SERChanAcc.SymbolText].Add(SERChanAcc.ValueChan16Inst);
                                SERValDictionary[SERChanNbSymbols.SymbolText].Add(SERChanNbSymbols.ValueChan16Inst);
                                SERValDictionary[SERChanNbErrors.SymbolText].Add(SERChanNbErrors.ValueChan16Inst);
                                SERValDictionary[SERChanTemp.SymbolText].Add(SERChanTemp.ValueChan16Inst);
                                TextBlock txt16 = SERChanPassFail.valueChan16Inst.Content as TextBlock;
                                SERValDictionary[SERChanPassFail.SymbolText].Add(txt16.Text == "Pass" ? 1 : 0);

                                break;
                        }

                    }
                }
                else if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
                {
                    // JTOL leaves the whole method right away. Later frames in the batch are not
                    // processed, and the two static dictionaries are not reassigned on this call.
                    return;
                }
                else if (measurementsView_.measurement != MEASUREMENTSVIEW.ITOL)
                {
                    // This branch fills the generic rows for every view except SER, JTOL and ITOL.
                    // For ITOL nothing is shown, and no log is saved. Each child from index 1
                    // onward is taken as one row, so the grid is expected to hold nothing but such
                    // rows after child 0.
                    for (int i = 0; i < allMCGrid.Children.Count - 1; i++)
                    {
                        // Each row's Tag holds an int index into AvailableMeasurements that
                        // selects the measurement key for that row. A row without an int Tag would
                        // fail the unboxing cast.
                        AllMeasurementsControls AMControl = allMCGrid.Children[i + 1] as AllMeasurementsControls;
                        // Outside the FEC view every channel counts as locked. This default array
                        // has eight entries and is rebuilt for every row.
                        bool[] isChannelLocked = { true, true, true, true, true, true, true, true };
                        if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
                        {
                            // In the FEC view the real lock flags replace the default. They are
                            // recomputed for each row, not once per frame.
                            isChannelLocked = LockChannelsPerLink(View.MaxChannels, View.MaxLinks);
                        }
                        // Each enabled channel's cell in the row is filled from that channel's
                        // frame data.
                        for (int j = 0; j < EnabledChannels.Count; j++)
                        {
                            // A channel whose frame lacks this row's key is skipped entirely. Its
                            // cell keeps the previous text, and nothing is logged for it in this
                            // frame.
                            if (temp_[EnabledChannels[j]].ContainsKey(AvailableMeasurements[(int)AMControl.Tag]))
                            {
                                // Divided by the measurement's division factor, as on the graph and
                                // in the details panel, so the time row is in seconds. ValueChanN
                                // keeps it for the right-click copy.
                                double value = temp_[EnabledChannels[j]][AvailableMeasurements[(int)AMControl.Tag]] / MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[(int)AMControl.Tag]].GetDivisionFactor();
                                string v = temp_[EnabledChannels[j]][AvailableMeasurements[(int)AMControl.Tag]].ToString();
                                // The title is compared with ordinal, case-sensitive string
                                // equality, so a row titled differently never gets the Pass/Fail
                                // text. Outside the FEC view a row with this title falls through
                                // to scientific formatting.
                                if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC && AMControl.TitleLabel.Equals("Post FEC BER"))
                                {
                                    // Pass requires the raw value to be exactly 1 and the lock
                                    // flag to be set. Here the flag is taken by channel number.
                                    v = temp_[EnabledChannels[j]][AvailableMeasurements[(int)AMControl.Tag]] == 1 && isChannelLocked[EnabledChannels[j]] ? "Pass" : "Fail";
                                }
                                else if (measurementsView_.measurement == MEASUREMENTSVIEW.FEC && AMControl.TitleLabel.Equals("Margin"))
                                {
                                    // Unlocked channels show 0% whatever the raw margin. A locked
                                    // channel with raw 12.5 shows "12.5%". The undivided raw value
                                    // is shown either way.
                                    if (isChannelLocked[EnabledChannels[j]])
                                        v = temp_[EnabledChannels[j]][AvailableMeasurements[(int)AMControl.Tag]].ToString() + '%';
                                    else v = "0" + '%';
                                }
                                else if (!AMControl.TitleLabel.Equals("Time (s)"))
                                {
                                    // Rows other than time show the raw, undivided value in
                                    // scientific notation with one decimal. With the standard "e1"
                                    // format, 0.000123 shows as "1.2e-004".
                                    v = temp_[EnabledChannels[j]][AvailableMeasurements[(int)AMControl.Tag]].ToString("e1");
                                }
                                else
                                {
                                    // The time row uses one decimal, so 12.34 s shows as 12.3, with
                                    // the current culture's decimal separator.
                                    v = value.ToString("0.0");
                                }

                                // Channel numbers 0 to 15 select one of the sixteen label and
                                // value pairs. The label gets the text, and the ValueChanN field
                                // gets the divided number. A channel outside that range updates no
                                // cell but is still logged below.
                                switch (EnabledChannels[j])
                                {
                                    case 0: AMControl.labelChan1.Content = v; AMControl.ValueChan1 = value; break;
                                    case 1: AMControl.labelChan2.Content = v; AMControl.ValueChan2 = value; break;
                                    case 2: AMControl.labelChan3.Content = v; AMControl.ValueChan3 = value; break;
                                    case 3: AMControl.labelChan4.Content = v; AMControl.ValueChan4 = value; break;
                                    case 4: AMControl.labelChan5.Content = v; AMControl.ValueChan5 = value; break;
                                    case 5: AMControl.labelChan6.Content = v; AMControl.ValueChan6 = value; break;
                                    case 6: AMControl.labelChan7.Content = v; AMControl.ValueChan7 = value; break;
                                    case 7: AMControl.labelChan8.Content = v; AMControl.ValueChan8 = value; break;
                                    case 8: AMControl.labelChan9.Content = v; AMControl.ValueChan9 = value; break;
                                    case 9: AMControl.labelChan10.Content = v; AMControl.ValueChan10 = value; break;
                                    case 10: AMControl.labelChan11.Content = v; AMControl.ValueChan11 = value; break;
                                    case 11: AMControl.labelChan12.Content = v; AMControl.ValueChan12 = value; break;
                                    case 12: AMControl.labelChan13.Content = v; AMControl.ValueChan13 = value; break;
                                    case 13: AMControl.labelChan14.Content = v; AMControl.ValueChan14 = value; break;
                                    case 14: AMControl.labelChan15.Content = v; AMControl.ValueChan15 = value; break;
                                    case 15: AMControl.labelChan16.Content = v; AMControl.ValueChan16 = value; break;
                                }
                                // The log gets the value shown, divided by its factor (the time
                                // in seconds), not the formatted text. The Pass/Fail and margin
                                // rows therefore log numbers.
                                BERDictionary[AMControl.TitleLabel].Add(value);
                            }

                        }

                    }
                    // The log is saved after all rows of this frame are filled, so one save
                    // happens per frame. For a batch of three frames, SaveLog runs three times,
                    // each with only that frame's values.
                    BaseBoardGUI._acquisitionManager.SaveLog(BERDictionary);
                    foreach (KeyValuePair<String, List<double>> kvp in BERDictionary)
                    {
                        kvp.Value.Clear();
                    }
                }
            }
            // The static fields receive these two dictionaries once all frames are done. The SER
            // lists are not emptied here, so they keep growing across calls.
            StaticSERSymbolsDictionary = SERSymbolsDictionary;
            StaticSERValDictionary = SERValDictionary;
        }
        #endregion
    }
}
