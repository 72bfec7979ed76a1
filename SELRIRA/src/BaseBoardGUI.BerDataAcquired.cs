/*
 * Turns each batch of measurement data from the BER acquisition worker into display frames, then
 * hands the batch on to the session and the graph. Each frame gets per-link FEC rows from
 * whichever FEC source is enabled (repeater, emulator or Vega) and per-channel BER rows.
 * Jitter-tolerance or ITOL fields are then added to the channel rows. The whole batch is built
 * while holding the worker's lock, and UI controls are read through the Dispatcher. When a JTOL or
 * ITOL measurement is selected and none is running or finished, the handler also starts that
 * tolerance routine.
 */
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.GUI_Elements.MeasurementController;
using SELRIRA.GUI_Elements.MeasurementLayout;
using IXROREL.BERT2;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for BaseBoard.xaml
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {

        /// <summary>
        /// Handles one batch of measurement data, producing one FrameContent per element in input
        /// order. The counter index mirrors the foreach position so the element can also be
        /// addressed as data[index]. It is incremented only at the end of each iteration. Any
        /// exception is logged and drops the rest of the batch, so neither AddFrames nor
        /// UpdateGraph runs for it.
        /// </summary>
        private async void BerAcquisition_OnBERDataAcquired(MeasurementsData[] data)
        {
            int index = 0;

            // Holding the worker's lock keeps frame building, the session update and the graph
            // update from interleaving with other code that takes the same lock.
            lock (BERAcquisitionWorker._WorkerLock)
            {
                try
                {
                    List<FrameContent> _Frames = new List<FrameContent>();
                    foreach (MeasurementsData frame in data)
                    {
                        // The view's selection overrides the incoming tolerance flags. ITOL wins
                        // when both are selected. When neither is selected, the flags are left as
                        // received.
                        if (MeasurementView.IsITOLSelected)
                        {
                            data[index].itolData.IsEnabled = true;
                            data[index].jtolData.IsEnabled = false;
                        }
                        else if (MeasurementView.IsJTOLSelected)
                        {
                            data[index].jtolData.IsEnabled = true;
                            data[index].itolData.IsEnabled = false;
                        }
                        FrameContent _frames = new FrameContent();

                        #region Repeater

                        // Link rows exist only for links whose enabled mask is set. Entries for
                        // disabled links stay null in the nLinks-long array.
                        if (frame.realFecData.IsEnabled)
                        {
                            _frames.linkFrame = new ChannelFrame[nLinks];
                            for (int i = 0; i < nLinks; i++)
                            {
                                if (frame.realFecData.enabledChannels[i])
                                {
                                    _frames.linkFrame[i] = new ChannelFrame
                                    {
                                        IsLocked = frame.realFecData.lockedChannels[i],
                                        [MEASUREMENTSCONTROL.TESTTIME] = frame.realFecData.BitCount[i],
                                        [MEASUREMENTSCONTROL.TIME] = frame.realFecData.Time[i],
                                        [MEASUREMENTSCONTROL.CUW] = frame.realFecData.FEC_Skew[i],
                                        [MEASUREMENTSCONTROL.CERZI] = frame.realFecData.FEC_Corrected_Ones_Interval[i],
                                        [MEASUREMENTSCONTROL.CERBI] = frame.realFecData.FEC_Corrected_Zeros_Interval[i],
                                        [MEASUREMENTSCONTROL.FBER] = frame.realFecData.FEC_ErrorCount_Interval[i],
                                        [MEASUREMENTSCONTROL.CECI] = frame.realFecData.FEC_Symbol_ErrorCount_Interval[i],
                                        [MEASUREMENTSCONTROL.CBECI] = frame.realFecData.FEC_CorrectedBitCount_Interval[i],
                                        [MEASUREMENTSCONTROL.SERI] = frame.realFecData.FEC_Symbol_ErrorRate_Interval[i],
                                        [MEASUREMENTSCONTROL.CBERI] = frame.realFecData.FEC_CorrectedBitRate_Interval[i],
                                        [MEASUREMENTSCONTROL.FERI] = frame.realFecData.FEC_Frame_ErrorRate_Interval[i],
                                        [MEASUREMENTSCONTROL.CWUCI] = frame.realFecData.FEC_CW_UnCorrectedCount_Interval[i],
                                        [MEASUREMENTSCONTROL.CWCI] = frame.realFecData.FEC_CW_CorrectedCount_Interval[i],
                                        [MEASUREMENTSCONTROL.CWPCI] = frame.realFecData.FEC_CW_ProcessedCount_Interval[i],
                                        [MEASUREMENTSCONTROL.CWUERI] = frame.realFecData.FEC_CW_UncorrectedErrorRate_Interval[i],
                                        [MEASUREMENTSCONTROL.CEZT] = frame.realFecData.AccumulatedFEC_Corrected_Ones[i],
                                        [MEASUREMENTSCONTROL.CEBT] = frame.realFecData.AccumulatedFEC_Corrected_Zeros[i],
                                        [MEASUREMENTSCONTROL.FBERA] = frame.realFecData.AccumulatedFEC_ErrorCount[i],
                                        [MEASUREMENTSCONTROL.CET] = frame.realFecData.AccumulatedFEC_Symbol_ErrorCount[i],
                                        [MEASUREMENTSCONTROL.CBECA] = frame.realFecData.AccumulatedFEC_CorrectedBitCount[i],
                                        [MEASUREMENTSCONTROL.ATSER] = frame.realFecData.AveragedFEC_Symbol_ErrorRate[i],
                                        [MEASUREMENTSCONTROL.ATCBER] = frame.realFecData.AveragedFEC_CorrectedBitRate[i],
                                        [MEASUREMENTSCONTROL.ATFER] = frame.realFecData.AveragedFEC_Frame_ErrorRate[i],
                                        [MEASUREMENTSCONTROL.PERRA] = frame.realFecData.AccumulatedFEC_CW_UnCorrectedCount[i],
                                        [MEASUREMENTSCONTROL.CORRA] = frame.realFecData.AccumulatedFEC_CW_CorrectedCount[i],
                                        [MEASUREMENTSCONTROL.PROCA] = frame.realFecData.AccumulatedFEC_CW_ProcessedCount[i],
                                        [MEASUREMENTSCONTROL.CWUERA] = frame.realFecData.AccumulatedFEC_CW_UncorrectedErrorRate[i]
                                    };
                                    // Symbol error rates go into paired slots starting at 0x28:
                                    // instant at even offsets and accumulated at the next one. For
                                    // example, j=0 fills 0x28 and 0x29, and j=1 fills 0x2A and
                                    // 0x2B, so nSymbols symbols use 2×nSymbols consecutive slots.
                                    for (int j = 0; j < frame.realFecData.SER[i].nSymbols; j++)
                                    {
                                        _frames.linkFrame[i][(MEASUREMENTSCONTROL)(0x28 + j * 2)] = frame.realFecData.SER[i].InstantSER[j];
                                        _frames.linkFrame[i][(MEASUREMENTSCONTROL)(0x29 + j * 2)] = frame.realFecData.SER[i].AccumulatedSER[j];
                                    }
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.TBC] = frame.realFecData.TotalBitCount[i];
                                }
                            }
                        }
                        #endregion

                        #region Channels
                        // Channel rows are built when plain BER, JTOL or ITOL data is enabled.
                        // Later JTOL and ITOL blocks index channelFrame directly, so they rely on
                        // this block having allocated it.
                        if (frame.berData.IsEnabled || frame.jtolData.IsEnabled || frame.itolData.IsEnabled)
                        {
                            _frames.channelFrame = new ChannelFrame[nChannels];
                            for (int i = 0; i < nChannels; i++)
                            {
                                // A channel gets a row if any of the three masks enables it. Its
                                // lock state and counters always come from berData, whichever mask
                                // enabled it.
                                if (frame.berData.enabledChannels[i] || frame.jtolData.enabledChannels[i] || frame.itolData.enabledChannels[i])
                                {
                                    _frames.channelFrame[i] = new ChannelFrame
                                    {
                                        IsLocked = frame.berData.lockedChannels[i],
                                        [MEASUREMENTSCONTROL.TESTTIME] = frame.berData.BitCount[i],
                                        [MEASUREMENTSCONTROL.BPM] = frame.berData.ErrorCount_MSB[i],
                                        [MEASUREMENTSCONTROL.TBPM] = frame.berData.AccumulatedErrorCount_MSB[i],
                                        [MEASUREMENTSCONTROL.BPL] = frame.berData.ErrorCount_LSB[i],
                                        [MEASUREMENTSCONTROL.TBPL] = frame.berData.AccumulatedErrorCount_LSB[i],
                                        [MEASUREMENTSCONTROL.BPC] = frame.berData.ErrorCount[i],
                                        [MEASUREMENTSCONTROL.TBPC] = frame.berData.AccumulatedErrorCount[i],
                                        [MEASUREMENTSCONTROL.TIME] = frame.berData.Time[i],
                                        [MEASUREMENTSCONTROL.MSBBERI] = frame.berData.BER_MSB_Interval[i],
                                        [MEASUREMENTSCONTROL.BERMSBR] = frame.berData.BER_MSB_Realtime[i],
                                        [MEASUREMENTSCONTROL.LSBBERI] = frame.berData.BER_LSB_Interval[i],
                                        [MEASUREMENTSCONTROL.BERLSBR] = frame.berData.BER_LSB_Realtime[i],
                                        [MEASUREMENTSCONTROL.BERI] = frame.berData.BER_Interval[i],
                                        [MEASUREMENTSCONTROL.BER] = frame.berData.BER_Realtime[i],
                                        [MEASUREMENTSCONTROL.TBC] = frame.berData.TotalBitCount[i],
                                    };
                                }
                            }
                        }
                        #endregion

                        #region Emulator FEC

                        // Each FEC block allocates a fresh linkFrame array. If more than one FEC
                        // source is enabled in a frame, the last one processed replaces the
                        // earlier rows.
                        if (frame.emulatorFecData.IsEnabled)
                        {
                            _frames.linkFrame = new ChannelFrame[nLinks];
                            for (int i = 0; i < nLinks; i++)
                            {
                                if (frame.emulatorFecData.enabledLinks[i])
                                {
                                    // The emulator has no time field of its own, so TIME is
                                    // borrowed from berData at the last channel GetEnabledChannels
                                    // returns for this link. If that sequence is empty, Last()
                                    // throws and the catch below drops the batch.
                                    _frames.linkFrame[i] = new ChannelFrame
                                    {
                                        IsLocked = frame.emulatorFecData.lockedLinks[i],
                                        [MEASUREMENTSCONTROL.TIME] = frame.berData.Time[GetEnabledChannels(configUser.FECmode, new List<int>() { i }).Last()],
                                        [MEASUREMENTSCONTROL.EFCBE] = frame.emulatorFecData.FEC_CorrectedBitError[i],
                                        [MEASUREMENTSCONTROL.EFBC] = frame.emulatorFecData.FEC_BlockCount[i],
                                        [MEASUREMENTSCONTROL.EFSSE] = frame.emulatorFecData.FEC_SaturatedSymbolError[i],
                                        [MEASUREMENTSCONTROL.EFCBET] = frame.emulatorFecData.AccumulatedFEC_CorrectedBitError[i],
                                        [MEASUREMENTSCONTROL.EFBCT] = frame.emulatorFecData.AccumulatedFEC_BlockCount[i],
                                        [MEASUREMENTSCONTROL.EFSSET] = frame.emulatorFecData.AccumulatedFEC_SaturatedSymbolError[i],
                                    };
                                    // Same interleaved 0x28/0x29 slot layout as the repeater
                                    // block, so the views read symbol error rates the same way
                                    // whichever source filled them.
                                    for (int j = 0; j < frame.emulatorFecData.SER[i].nSymbols; j++)
                                    {
                                        _frames.linkFrame[i][(MEASUREMENTSCONTROL)(0x28 + j * 2)] = frame.emulatorFecData.SER[i].InstantSER[j];
                                        _frames.linkFrame[i][(MEASUREMENTSCONTROL)(0x29 + j * 2)] = frame.emulatorFecData.SER[i].AccumulatedSER[j];
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Vega FEC
                        if (frame.vegaFecData.IsEnabled)
                        {
                            _frames.linkFrame = new ChannelFrame[nLinks];
                            for (int i = 0; i < nLinks; i++)
                            {
                                if (frame.vegaFecData.enabledChannels[i])
                                {
                                    // Vega rows set the lock state in the initializer and fill the
                                    // remaining fields by index. They carry only the codeword
                                    // counters, not the repeater's bit and symbol totals.
                                    _frames.linkFrame[i] = new ChannelFrame
                                    {
                                        IsLocked = frame.vegaFecData.lockedChannels[i]
                                    };
                                    int firstChannel = GetEnabledChannels(configUser.FECmode, new List<int>() { i }).First();
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.TESTTIME] = frame.vegaFecData.BitCount[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.TIME] = frame.vegaFecData.Time[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.CBECI] = frame.vegaFecData.FEC_CorrectedBitCount_Interval[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.CWUCI] = frame.vegaFecData.FEC_CW_UnCorrectedCount_Interval[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.CWCI] = frame.vegaFecData.FEC_CW_CorrectedCount_Interval[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.CWPCI] = frame.vegaFecData.FEC_CW_ProcessedCount_Interval[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.CWUERI] = frame.vegaFecData.FEC_CW_UncorrectedErrorRate_Interval[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.PERRA] = frame.vegaFecData.AccumulatedFEC_CW_UnCorrectedCount[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.CORRA] = frame.vegaFecData.AccumulatedFEC_CW_CorrectedCount[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.PROCA] = frame.vegaFecData.AccumulatedFEC_CW_ProcessedCount[i];
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.CWUERA] = frame.vegaFecData.AccumulatedFEC_CW_UncorrectedErrorRate[i];
                                    for (int j = 0; j < frame.vegaFecData.SER[i].nSymbols; j++)
                                    {
                                        _frames.linkFrame[i][(MEASUREMENTSCONTROL)(0x28 + j * 2)] = frame.vegaFecData.SER[i].InstantSER[j];
                                        _frames.linkFrame[i][(MEASUREMENTSCONTROL)(0x29 + j * 2)] = frame.vegaFecData.SER[i].AccumulatedSER[j];
                                    }
                                    _frames.linkFrame[i][MEASUREMENTSCONTROL.TBC] = frame.vegaFecData.TotalBitCount[i];
                                }
                            }
                        }
                        #endregion

                        #region JTOL
                        // Requires both the frame's own flag and the flag written at the top of
                        // the loop. Rows are written only for channels listed in GEnabledChannels,
                        // and each of those needs a non-null entry in channelFrame.
                        if (frame.jtolData.IsEnabled && data[index].jtolData.IsEnabled)
                        {
                            for (int channel = 0; channel < BaseMeasurementLayout.GEnabledChannels.Count; channel++)
                            {
                                bool isManual = false;

                                // WPF controls may only be read on their own thread. Invoke blocks
                                // this thread, still holding the lock, until the UI thread returns
                                // the radio button state.
                                Dispatcher.Invoke(() => { return isManual = BaseMeasurementLayout.UC_JtolCon.rd_manual.IsChecked.Value; });

                                // One chained assignment copies the channel's berData time into
                                // the frame's TIME field, the TimeValues array and the shared
                                // table. Only the table copy is then divided by 1000, so 5000
                                // becomes 5 there but stays 5000 in the frame.
                                allJTOLTable.TimeValue = TimeValues[BaseMeasurementLayout.GEnabledChannels[channel]] = _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.TIME] = frame.berData.Time[BaseMeasurementLayout.GEnabledChannels[channel]];
                                allJTOLTable.TimeValue /= 1000;

                                // allJTOLTable is a single shared object overwritten on every
                                // pass. After the loop it holds the values of the last channel in
                                // GEnabledChannels.
                                allJTOLTable.BERValue = BerValues[BaseMeasurementLayout.GEnabledChannels[channel]] = _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.RBER] = frame.berData.BER_Realtime[BaseMeasurementLayout.GEnabledChannels[channel]];

                                // The UI and FM frequencies are looked up at the current automatic
                                // step, so every channel in this frame gets the same step's
                                // values.
                                allJTOLTable.UIFrequency = _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.UIFREQ] = UIFrequency[JitterTolerance_AutomaticStep];

                                _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.JTOLMARGIN] = frame.jtolData.JtolMargin[BaseMeasurementLayout.GEnabledChannels[channel]];
                                _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.LBER] = frame.berData.BER_LSB_Realtime[BaseMeasurementLayout.GEnabledChannels[channel]];
                                // In manual mode the table takes frequencyIns and the frame's
                                // FMFREQ field is left unset. In automatic mode both get the
                                // step's FM frequency.
                                if (isManual)
                                {
                                    allJTOLTable.FMFrequency = frequencyIns;
                                }
                                else
                                {
                                    allJTOLTable.FMFrequency = _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.FMFREQ] = FMFrequency[JitterTolerance_AutomaticStep];
                                }

                            }
                        }
                        #endregion

                        #region ITOL
                        // ITOL rows store the margin and the tolerance value, plus the channel's
                        // LSB real-time BER under ITOLL. Like JTOL, they cover only channels in
                        // GEnabledChannels.
                        if (frame.itolData.IsEnabled && data[index].itolData.IsEnabled)
                        {
                            for (int channel = 0; channel < BaseMeasurementLayout.GEnabledChannels.Count; channel++)
                            {
                                _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.ITOLMARGIN] = frame.itolData.ItolMargin[BaseMeasurementLayout.GEnabledChannels[channel]];
                                _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.ITOLL] = frame.berData.BER_LSB_Realtime[BaseMeasurementLayout.GEnabledChannels[channel]];
                                _frames.channelFrame[BaseMeasurementLayout.GEnabledChannels[channel]][MEASUREMENTSCONTROL.ITOLVAL] = frame.itolData.ItolVal[BaseMeasurementLayout.GEnabledChannels[channel]];
                            }
                        }
                        #endregion

                        // The frame is added before any tolerance routine starts, so this frame is
                        // part of the batch whatever that routine does.
                        _Frames.Add(_frames);

                        #region ITOL Testing
                        // isRunning is set before the routine starts, so later frames in the same
                        // batch don't start it again. FINISHED keeps a completed run from being
                        // restarted.
                        if (MeasurementView.IsITOLSelected&&!FINISHED&&!isRunning)
                        {
                            isRunning = true;
                            bool isManual = false;

                            Dispatcher.Invoke(() =>
                            {
                                isManual = BaseMeasurementLayout.UC_ItolCon.rd_manual.IsChecked.Value;

                            });
                            // Unlike the JTOL routine, this call runs on the acquisition thread
                            // while the worker lock is still held. The rest of the batch waits
                            // until it returns.
                            ITOLToleranceBERAutomatic(berCaptureBW.EnabledBERChannels);
                        }
                        #endregion

                        #region JTOL Testing
                        if (MeasurementView.IsJTOLSelected&&!FINISHED&&!isRunning)
                        {
                            isRunning = true;
                            bool isManual = false;

                            // The UI-thread block draws the automatic tolerance mask and then
                            // reads the manual radio button. The task below uses that value to
                            // choose between the manual and automatic routines.
                            if (!isManual)
                            {
                                Dispatcher.Invoke(() =>
                               {
                                   // Draws one segment between each pair of consecutive mask
                                   // points, so N points give N-1 lines. For example, 4 points
                                   // give Line0, Line1 and Line2.
                                   for (int i = 0; i < BaseMeasurementLayout.UC_JtolCon.JitterTolerance_AutomaticUIValue.Length - 1; i++)
                                   {
                                       measView.AddJtolLine("Line" + i.ToString(), new double[] { BaseMeasurementLayout.UC_JtolCon.Jittertolerance_AutomaticFMFrequency[i], BaseMeasurementLayout.UC_JtolCon.Jittertolerance_AutomaticFMFrequency[i + 1] }, new double[] { BaseMeasurementLayout.UC_JtolCon.JitterTolerance_AutomaticUIValue[i], BaseMeasurementLayout.UC_JtolCon.JitterTolerance_AutomaticUIValue[i + 1] });
                                   }
                                   isManual = BaseMeasurementLayout.UC_JtolCon.rd_manual.IsChecked.Value;
                               });
                            }
                            // The tolerance routine runs on a pool thread, outside the lock and
                            // without being awaited. The handler returns while it continues.
                            Task.Run(() =>
                            {
                                if (isManual)
                                {
                                    JitterToleranceBERManual(berCaptureBW.EnabledBERChannels);
                                }
                                else
                                {
                                    checkJitterToleranceBERAutomatic(berCaptureBW.EnabledBERChannels);
                                }
                            });
                        }
                        #endregion

                        index++;
                    }

                    // Lock states for the view come from rxList for every one of nChannels, not
                    // from the frames just built. This relies on rxList and channelLock having at
                    // least nChannels entries.
                    for (int i = 0; i < nChannels; i++)
                    {
                        measView.channelLock[i] = rxList[i].ChannelLock;

                    }
                    // The session keeps the batch and adds the derived values (elapsed time, bit
                    // and error counts, window BER) before the views read it.
                    _acquisitionManager?.AddFrames(_Frames);
                    // While ITOL is selected the graph is not fed this batch, but the session
                    // still received it above.
                    if (!MeasurementView.IsITOLSelected)
                    {
                        measView.UpdateGraph(_Frames);
                    }
                }
                catch (Exception ex)
                {
                    // Logging here stops an exception from escaping this event handler. The partly
                    // built batch is discarded.
                    Logger.Log(ex);
                }
            }
        }
    }
}
