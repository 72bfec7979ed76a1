/*
 * Runs the board's BER acquisition and the jitter (JTOL) and interference (ITOL) tolerance sweeps,
 * and handles the line rate, clock source, gray coding and signal mode settings.
 * MeasView_OnAcquisitionRun starts or stops an acquisition and subscribes
 * _acquisitionManager_OnAcquisitionDataReceived to incoming frames. That handler copies each
 * frame's BER into the JTOL or ITOL table and, on the first frame of an unfinished run, starts a
 * sweep. The sweep waits on the _object monitor before each point, and MeasView_OnAcquisitionRun
 * pulses _object when it finishes, so starting or stopping the run releases the sweep. The shared
 * flags IsCancelled, FINISHED and isRunning control whether a sweep may start, continue or stop.
 * Each configuration handler sets the GUI state to BUSY, awaits one board call and sets the state
 * back to IDLE in its finally block.
 */
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Threading;
using BriroZo;
using System.Linq;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.MeasurementController;
using SELRIRA.GUI_Elements.MeasurementLayout;
using SELRIRA.DataManagerNet;
using System.ComponentModel;
using System.Threading.Tasks;
using SELRIRA.GUI_Elements.Interfaces;

namespace SELRIRA
{
    /// <summary>
    /// Contains all the generic GUI code that is common to ThunderBERT.
    /// </summary>
    public partial class BaseBoardGUI : UserControl,
        IConfiguratorPipeline, 
        IPopUpContainer,
        IMeasurementDisplay,
        IConnectionLost
    {
        /// <summary>
        /// Responsible for controlling the JTOL measurement without incuring in data losses.
        /// </summary>
        /// <param name="Channels"></param>
        public async void checkJitterToleranceBERAutomatic(List<int> Channels)
        {
            (MeasurementSubTab.tableLayoutJtol as AllMeasurementsTable).JtolDictionary.Clear();
            // Receives the calibration values from LoadSJCalibrationValues. The code reads only
            // indices 4 to 59 of this 120-element buffer.
            double[] TempArray = new double[120];
            // Keeps a copy of the four amplitudes built for the current frequency; only this
            // method writes it.
            double[] SJamp = new double[4];
            // Holds ten pairs of calibration values, one pair per modulation frequency, at even
            // and odd indices.
            double[] MinMaxLow = new double[20];
            // Selects one of the four amplitude steps inside each frequency step; it is reset to 0
            // for every frequency.
            int j = 0;
            for (int i = 0; i < Channels.Count; i++)
            {
                // The calibration is read with first argument 0 on every pass of the channel loop,
                // whichever channel is being swept.
                bertAcqMgr.LoadSJCalibrationValues(0, TempArray, false, true);
                // The first pair comes straight from indices 4 and 5 of the buffer.
                MinMaxLow[0] = TempArray[4];
                MinMaxLow[1] = TempArray[5];
                // c falls by one as p rises by two, so p - 1 + c always equals p / 2. Pair k
                // therefore comes from indices 6k+4 and 6k+5, one pair per six-value record. For p
                // = 4: c = -1, the indices are 4 + 6*2 = 16 and 17. For p = 18 they are 58 and 59.
                int c = 0;
                for (int p = 2; p < MinMaxLow.Length; p += 2)
                {
                    MinMaxLow[p] = TempArray[4 + 6 * (p - 1 + c)];
                    MinMaxLow[p + 1] = TempArray[5 + 6 * (p - 1 + c)];
                    c--;
                }

                // Frequency and phase modulation are switched on before any point is set. The
                // thread then blocks for 1.5 s, presumably so the modulation can settle before the
                // first measurement.
                await SetFrequencyModulationAsync(true, 1);
                await SetPhaseModulationAsync(true, 1);
                Thread.Sleep(1500);

                // Both tables are indexed [frequency step, amplitude step]. Row l uses
                // MinMaxLow[2l+1], so FMFrequency.Count must not exceed 10, or that index leaves
                // the 20-element array.
                double[,] SJCalForEachStep = new double[FMFrequency.Count, 4];
                double[,] UIInPS = new double[FMFrequency.Count, 4];

                // k advances together with l, so it always equals l.
                for (int l = 0, k = 0; l < FMFrequency.Count; l++)
                {
                    // The odd value of each pair is split into four equal steps. For
                    // MinMaxLow[2l+1] = 40 the steps are 10, 20, 30 and 40.
                    SJCalForEachStep[k, 0] = (double)((MinMaxLow[l * 2 + 1]) / 4.0);
                    // Each amplitude is divided by 1000 / LineRate to express it in UI. With
                    // LineRate = 10 the divisor is 100, so amplitude 25 becomes 0.25 UI.
                    UIInPS[k, 0] = SJCalForEachStep[k, 0] / (((1.0 / configUser.LineRate) * 1000.0));
                    SJamp[0] = SJCalForEachStep[k, 0];

                    for (int m = 1; m < 4; m++)
                    {
                        // Each step adds one more quarter to the previous one, so the fourth step
                        // equals the full calibration value.
                        SJCalForEachStep[k, m] = SJCalForEachStep[k, m - 1] + (double)((MinMaxLow[l * 2 + 1]) / 4.0);
                        SJamp[m] = SJCalForEachStep[k, m];
                        UIInPS[k, m] = SJCalForEachStep[k, m] / (((1.0 / configUser.LineRate) * 1000.0));
                    }
                    k++;
                }

                // JitterTolerance_AutomaticStep is a shared field that other code can read while
                // the sweep runs. It is reset to 0 whenever the sweep ends or is cancelled.
                for (JitterTolerance_AutomaticStep = 0; JitterTolerance_AutomaticStep < FMFrequency.Count && !IsCancelled; JitterTolerance_AutomaticStep++)
                {
                    j = 0;
                    // The table's FMFrequency is stamped into every incoming JTOL frame by the
                    // data handler. Setting it here tags the frames of this frequency step.
                    allJTOLTable.FMFrequency = FMFrequency[JitterTolerance_AutomaticStep];
                    do
                    {
                        // Each of the four amplitude points waits on _object for a pulse. Without
                        // a pulse the sweep does not advance, and cancellation is seen only after
                        // a wake-up.
                        lock (_object)
                        {
                            if (!IsCancelled) { Monitor.Wait(_object); }
                            if (!IsCancelled)
                            {
                                // The table's UIFrequency is set before the amplitude is
                                // programmed, so frames that arrive after this point carry the new
                                // amplitude.
                                allJTOLTable.UIFrequency = UIInPS[JitterTolerance_AutomaticStep, j];
                                bertAcqMgr.SetPMAmplitudeUI((ushort)Channels[i], FMFrequency[JitterTolerance_AutomaticStep], UIInPS[JitterTolerance_AutomaticStep, j], true);
                                // measView is a UI element, so the point is added on the
                                // dispatcher thread. Invoke is synchronous, so the lambda reads
                                // the current values of i, j and the step.
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    measView.AddJtolPoints(Channels[i], FMFrequency[JitterTolerance_AutomaticStep], UIInPS[JitterTolerance_AutomaticStep, j], allJTOLTable.BERValue);
                                    measView.UpdateMeasurement(Channels[i], allJTOLTable);
                                }));
                            }
                            else
                            {
                                // The pulse wakes any other waiter on _object before the sweep
                                // stops. The break leaves only the do-while loop; the for loop
                                // then ends through its IsCancelled check.
                                Monitor.Pulse(_object);
                                BaseMeasurementLayout.Current_Point = 0;
                                JitterTolerance_AutomaticStep = 0;
                                FINISHED = true;
                                isRunning = false;
                                IsCancelled = true;
                                break;
                            }

                        }
                    } while (++j < 4);
                }
            }
            // The BER stop is awaited by blocking this thread before the shared flags are reset.
            StopBERAsync().Wait();
            JitterTolerance_AutomaticStep = 0;
            BaseMeasurementLayout.Current_Point = 0;
            // Setting FINISHED and IsCancelled stops the data handler from starting another sweep
            // on later frames.
            IsCancelled = true;
            FINISHED = true;
            isRunning = false;

            // Modulation is switched off only after the BER has stopped, and the acquisition is
            // stopped last.
            await SetFrequencyModulationAsync(false, 0);
            await SetPhaseModulationAsync(false, 0);

            _acquisitionManager.StopAcquisition();
        }

        /// <summary>
        /// Responsible for controlling the JTOL measurement maintaining the data integrity.
        /// </summary>
        /// <param name="Channels"></param>
        public async void JitterToleranceBERManual(List<int> Channels)
        {
            (MeasurementSubTab.tableLayoutJtol as AllMeasurementsTable).JtolDictionary.Clear();

            // Frequency and phase modulation are switched on once for all channels, followed by a
            // blocking 1.5 s pause before the first point.
            await SetFrequencyModulationAsync(true, 1);
            await SetPhaseModulationAsync(true, 1);
            Thread.Sleep(1500);

            for (int i = 0; i < Channels.Count; i++)
            {
                // Steps through every UIFrequency entry at the single modulation frequency
                // frequencyIns. The loop ends early once IsCancelled is set.
                for (JitterTolerance_AutomaticStep = 0; JitterTolerance_AutomaticStep < UIFrequency.Count && !IsCancelled; JitterTolerance_AutomaticStep++)
                {
                    lock (_object)
                    {
                        // Like the automatic sweep, each point waits for a pulse on _object before
                        // it is applied.
                        if (!IsCancelled) { Monitor.Wait(_object); }
                        if (!IsCancelled)
                        {
                            Dispatcher.Invoke(new Action(() =>
                            {
                                // The list value is scaled so that the last UIFrequency entry maps
                                // to timeEndIns. For example, with the list [100, 200, 400] and
                                // timeEndIns = 4, step 1 gives 4 * 200/400 = 2.
                                allJTOLTable.UIFrequency = (timeEndIns) * ((UIFrequency[JitterTolerance_AutomaticStep]) / (UIFrequency[UIFrequency.Count - 1]));
                                allJTOLTable.FMFrequency = frequencyIns;
                                // The board is programmed inside the same dispatcher call, so the
                                // table and the hardware receive the same scaled amplitude.
                                bertAcqMgr.SetPMAmplitudeUI((ushort)Channels[i], frequencyIns, (timeEndIns) * ((UIFrequency[JitterTolerance_AutomaticStep]) / (UIFrequency[UIFrequency.Count - 1])), true);
                            }));

                            Dispatcher.Invoke(new Action(() =>
                            {
                                measView.AddJtolPoints(Channels[i], frequencyIns, UIFrequency[JitterTolerance_AutomaticStep], allJTOLTable.BERValue);
                                measView.UpdateMeasurement(Channels[i], allJTOLTable);
                            }));

                            // After each point the sweep pulses _object itself, which lets another
                            // thread waiting on the monitor continue.
                            Monitor.Pulse(_object);
                        }
                        else
                        {
                            // The cancel branch does not break. The for condition ends the loop
                            // because IsCancelled is already set, and the step is reset to 0.
                            Monitor.Pulse(_object);
                            JitterTolerance_AutomaticStep = 0;
                            FINISHED = true;
                            isRunning = false;
                        }
                    }
                }
            }

            // Tear-down order: the BER stop is awaited by blocking, the flags are reset,
            // modulation is switched off, and finally the acquisition is stopped.
            StopBERAsync().Wait();
            JitterTolerance_AutomaticStep = 0;
            FINISHED = true;
            IsCancelled = true;
            isRunning = false;

            await SetFrequencyModulationAsync(false, 0);
            await SetPhaseModulationAsync(false, 0);

            _acquisitionManager.StopAcquisition();
        }

        /// <summary>
        /// Defines the channels parameters for the ITOL measurement.
        /// </summary>
        /// <param name="Channels"></param>
        public async void ITOLToleranceBERAutomatic(List<int> Channels)
        {
            // The BackgroundWorker has an empty DoWork, so its completion handler selects the PM
            // output channel almost at once. The awaited task ends as soon as the worker is
            // started, so the channel selection may still be running while the lists below are
            // built.
            await Task.Run(() =>
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (bwSender, bwEvent) => { };
                bw.RunWorkerCompleted += (bwSender, bwEvent) =>
                {
                    // A single channel is routed on its own; any other count, including zero,
                    // routes PM to all channels.
                    if (Channels.Count == 1)
                    {
                        SetPMOutChannelAsync((PMCHSEL)Channels[0], true).Wait();
                    }
                    else
                    {
                        SetPMOutChannelAsync(PMCHSEL.ALL, true).Wait();
                    }
                };

                bw.RunWorkerAsync();
            });

            Dispatcher.Invoke(new Action(() =>
            {
                // Example with GetPMBitRate() = 10000: rate becomes 10 and timeEndIns becomes 4.
                // The scaled rate becomes 4500 and startingStep becomes 112.5.
                double rate = (double)(bertAcqMgr.GetPMBitRate()) / ((double)(1000));
                timeEndIns = rate * 0.4;
                rate = rate * 0.45 * 1000.0;
                double startingStep = rate / 40;
                // FMFrequency is replaced with 50 evenly spaced values, startingStep * 1 through
                // startingStep * 50. In the example above these are 112.5, 225, and so on up to
                // 5625. The JTOL sweep also reads this list.
                FMFrequency = new List<double>();
                FMFrequency.Add(startingStep);
                for (int j = 1; j < 50; j++)
                {
                    FMFrequency.Add(FMFrequency[j - 1] + startingStep);

                }
                // UIFrequency falls linearly from 150 + 30*255 = 7800 at j = 0 to 150 + 30*10 =
                // 450 at j = 49, in steps of 150.
                UIFrequency = new List<double>();
                for (int j = 0; j < 50; j++)
                    UIFrequency.Add(150 + 30 * (255 - j * 5));
            }));
        }

        /// <summary>
        /// Stops the BER by stopping the acquisition and the backworkers which are responsible for performing the 
        /// consecuent tasks.
        /// </summary>
        private async Task StopBERAsync()
        {
            // The GUI is marked BUSY from the dispatcher, so this method may be called from any
            // thread.
            Dispatcher.Invoke(new Action(() => { UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY; }));
            try
            {
                // The acquisition worker is asked to cancel, and the board's StopBER call runs on
                // a pool thread so the caller's thread is not blocked.
                berAcquisition.CancelAsync();
                await Task.Run(() => { bertAcqMgr.StopBER(); });
            }
            finally
            {
                // The finally block cancels the capture worker and restores IDLE even if StopBER
                // throws. That exception still reaches the caller afterwards.
                berCaptureBW.CancelAsync();
                Dispatcher.Invoke(new Action(() =>
                {
                    // WaitAndStopBER is async void, so Invoke returns at its first await. IDLE is
                    // therefore set before the workers have finished.
                    WaitAndStopBER();
                    UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                }));
            }
        }

        /// <summary>
        /// Set to true by MeasView_OnAcquisitionRun while an acquisition is running, and cleared by
        /// WaitAndStopBER.
        /// </summary>
        public bool IsBERMode { get; protected set; }

        /// <summary>
        /// Cancel both backworkers and stop the board's acquisition.
        /// </summary>
        protected async void WaitAndStopBER()
        {
            // Polls every 100 ms for at most 5000 ms, about 50 checks, until both workers are
            // idle. The acquisition control is stopped even if the time limit is reached.
            int delay = 100;
            int duration = 0;
            IsBERMode = false;

            while (duration < 5000 && (berCaptureBW.IsBusy || berAcquisition.IsBusy))
            {
                await Task.Delay(delay);
                duration += delay;
            }

            measView.StopAcquisitionControl();
        }

        private async void BerCaptureBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // When connected, the full stop that also commands the board is used. When
                // disconnected, only the local workers are cancelled and the GUI is reset.
                if (IsConnected)
                {
                    await StopBERAsync();
                }
                else
                {
                    UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
                    berAcquisition.CancelAsync();
                    WaitAndStopBER();
                    UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                }
            }
            catch (BERException)
            {
                // Only a BERException from the stop is reported, as a lost connection. Other
                // exceptions leave this async void method unhandled.
                OnConnectionLost?.Invoke("Failed");
            }
        }

        private void BerCaptureBw_OnAcquisitionUpdate(List<MeasurementsData> channelsValues)
        {
            // simData is appended to under simLock, so any reader of simData must take the same
            // lock.
            lock (simLock)
            {
                simData.AddRange(channelsValues);
            }
        }

        /// <summary>
        /// Responsible for initializing the data to measure the BER.
        /// </summary>
        /// <param name="details"></param>
        private async void MeasView_OnAcquisitionRun(AcquisitionDetails details)
        {
            // Running means BER mode. While it is active the configuration panel is disabled, and
            // the clock input stays enabled only if the firmware supports an external clock.
            IsBERMode = ((details.state == ACQUISITIONSTATE.Running) ? true : false);
            configUser.IsEnabled = !IsBERMode;
            parentClkCtrl.clkCtrl_In.IsEnabled = myFWOptions.ExternalClockAvailability && !IsBERMode;

            if (IsConnected && IsBERMode)
            {
                // The timeline is reset only for a plain BER run; a JTOL or ITOL run keeps it.
                if (!MeasurementView.IsJTOLSelected && !MeasurementView.IsITOLSelected)
                {
                    measView.ResetTimeLine();
                }

                // Removing the handler before adding it again at the end ensures that a repeated
                // start leaves exactly one subscription.
                _acquisitionManager.OnAcquisitionDataReceived -= _acquisitionManager_OnAcquisitionDataReceived;

                // Clearing IsCancelled allows the sweep loops to run. FINISHED is cleared further
                // down, once the acquisition has started.
                IsCancelled = false;
                berAcquisition.Interval = details.interval;
                // In combined mode the selected links are expanded to their channels for the FEC
                // mode. Otherwise the selected entries are used as channels directly.
                berCaptureBW.EnabledBERChannels = details.channelCombined ? GetEnabledChannels(configUser.FECmode, details.channels) : details.channels;

                // Builds a bit mask with one bit per enabled channel. Channels [0, 2] give 1 | 4 =
                // 5. Channel numbers of 16 or more fall outside the ushort.
                ushort enabledBERChannels = 0;
                foreach (int ch in berCaptureBW.EnabledBERChannels)
                {
                    enabledBERChannels = (ushort)(enabledBERChannels | (1 << ch));
                }

                // The reverse mapping: links are the selection itself in combined mode, or are
                // derived from the enabled channels otherwise.
                List<int> enabledlinks = details.channelCombined ? details.channels : GetEnabledLinks(configUser.FECmode, berCaptureBW.EnabledBERChannels);
                measView.UpdateGroupAcquisitionState(details, berCaptureBW.EnabledBERChannels, enabledlinks);

                foreach (SciChartGraph graphs in SciChartGraph.AllGraphs)
                {
                    graphs.SetAutoRange(true);
                }

                ChannelLockPopUp.Clear();

                // For ITOL the noise source is switched on first. The 4 s wait runs on a pool
                // thread, so the UI is not blocked.
                if (MeasurementView.IsITOLSelected)
                {
                    await SetNoiseStatusAsync(true, true);
                    await Task.Run(() => Thread.Sleep(4000));
                }

                // The acquisition is started before the handler is attached again, so the first
                // frames it delivers may come before the subscription.
                _acquisitionManager.StartAcquisition(enabledBERChannels, EnabledLinksCount, true);
                _acquisitionManager.OnAcquisitionDataReceived += _acquisitionManager_OnAcquisitionDataReceived;

                isBERRunning = true;
                BERIsRunning = true;
                // With FINISHED false, the data handler may start a JTOL or ITOL sweep on the next
                // frame.
                FINISHED = false;
            }
            else if (IsConnected && !IsCancelled)
            {
                // This is the stop path while connected and not yet cancelled: stopwatches are
                // halted and the flags that end the sweep loops are set.
                foreach (RxChannel rx in rxList)
                {
                    rx.StopStopWatch();
                }

                FINISHED = true;
                IsCancelled = true;

                // Only a plain BER run is stopped here. A JTOL sweep stops the BER and the
                // acquisition itself when it leaves its loop. The acquisition stop is started on a
                // pool thread and is not awaited.
                if (!MeasurementView.IsJTOLSelected && !MeasurementView.IsITOLSelected)
                {
                    BaseMeasurementLayout.Current_Point = 0;
                    await StopBERAsync();
                    Task.Run(() =>
                    {
                        _acquisitionManager.StopAcquisition();
                    });
                }

                foreach (SciChartGraph graphs in SciChartGraph.AllGraphs)
                {
                    graphs.SetAutoRange(false);
                }

                isBERRunning = false;
                BERIsRunning = false;
            }
            else if (!IsCancelled)
            {
                // This is the stop path while disconnected: the workers are cancelled locally and
                // the acquisition is stopped without a board BER stop.
                foreach (RxChannel rx in rxList)
                {
                    rx.StopStopWatch();
                }

                FINISHED = true;
                UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
                berCaptureBW.CancelAsync();
                berAcquisition.CancelAsync();
                WaitAndStopBER();
                _acquisitionManager.StopAcquisition();
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                isBERRunning = false;
                BERIsRunning = false;

                foreach (SciChartGraph graphs in SciChartGraph.AllGraphs)
                {
                    graphs.SetAutoRange(false);
                }
            }
            else
            {
                // The run was already cancelled, so only the local state is marked as stopped.
                foreach (RxChannel rx in rxList)
                {
                    rx.StopStopWatch();
                }
                FINISHED = true;
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                isBERRunning = false;
                BERIsRunning = false;
            }

            // The pulse releases a sweep blocked in Monitor.Wait. After a start this lets the
            // first point proceed; after a stop it lets the sweep see IsCancelled and exit.
            Task.Run(() =>
            {
                lock (_object) { Monitor.Pulse(_object); }
            });
        }

        /// <summary>
        /// Prevents from perfoming data acquisition while using this function.
        /// </summary>
        /// <param name="data"></param>
        private void _acquisitionManager_OnAcquisitionDataReceived(List<FrameContent> data, MeasurementPoints[] measurementpoints, int ct, bool append, bool remove, bool enable)
        {
            // The whole handler runs under the worker lock, and the pulse at the end wakes a
            // thread waiting on that lock.
            lock (BERAcquisitionWorker._WorkerLock)
            {
                // Copies the lock status of each RX channel into the view before the frames are
                // processed.
                for (int m = 0; m < nChannels; m++)
                    measView.channelLock[m] = rxList[m].ChannelLock;

                foreach (FrameContent w in data)
                {
                    for (int i = 0; i < berCaptureBW.EnabledBERChannels.Count; i++)
                    {

                        if (MeasurementView.IsJTOLSelected && data.Count != 0)
                        {
                            // The current sweep point is stamped into each enabled channel's
                            // frame, so the stored data records which amplitude and frequency
                            // produced it.
                            allJTOLTable.TimeValue = w.channelFrame[berCaptureBW.EnabledBERChannels[i]][MEASUREMENTSCONTROL.E_Seconds];
                            // A frame whose window has counted no bits yet carries no window BER
                            // (Wbytes); the BER then stays as it was.
                            if (w.channelFrame[berCaptureBW.EnabledBERChannels[i]].TryGetValue(MEASUREMENTSCONTROL.Wbytes, out double ber)) allJTOLTable.BERValue = ber;

                            w.channelFrame[berCaptureBW.EnabledBERChannels[i]][MEASUREMENTSCONTROL._UIFrequency] = allJTOLTable.UIFrequency;
                            w.channelFrame[berCaptureBW.EnabledBERChannels[i]][MEASUREMENTSCONTROL._FMFrequency] = allJTOLTable.FMFrequency;
                        }
                        else if (MeasurementView.IsITOLSelected && data.Count != 0)
                        {
                           // The ITOL branch reads enabled channels i and i + 1 into the two
                           // tables, then breaks. Only the first two enabled channels are used, so
                           // at least two must be enabled.
                           allITOLTable1.TimeValue = w.channelFrame[berCaptureBW.EnabledBERChannels[i]][MEASUREMENTSCONTROL.E_Seconds];
                           if (w.channelFrame[berCaptureBW.EnabledBERChannels[i]].TryGetValue(MEASUREMENTSCONTROL.Wbytes, out double ber1)) allITOLTable1.BERValue = ber1;

                           allITOLTable2.TimeValue = w.channelFrame[berCaptureBW.EnabledBERChannels[i+1]][MEASUREMENTSCONTROL.E_Seconds];
                           if (w.channelFrame[berCaptureBW.EnabledBERChannels[i + 1]].TryGetValue(MEASUREMENTSCONTROL.Wbytes, out double ber2)) allITOLTable2.BERValue = ber2;

                           break;
                        }
                        
                    }
                }

                // isRunning is set before the launch, so later frames do not start a second sweep.
                // isManual is constant false, so the table amplitude is always set from the PM bit
                // rate.
                if (MeasurementView.IsITOLSelected && !FINISHED && !isRunning)
                {
                    isRunning = true;
                    bool isManual = false;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (!isManual)
                        {
                            allITOLTable1.UIFrequency = bertAcqMgr.GetPMBitRate();
                            allITOLTable2.UIFrequency = bertAcqMgr.GetPMBitRate();
                        }
                    }));

                    // ITOLToleranceBERAutomatic is async void and returns at its first await, so
                    // the handler does not wait for it.
                    ITOLToleranceBERAutomatic(berCaptureBW.EnabledBERChannels);
                }
                else if (MeasurementView.IsJTOLSelected && !FINISHED && !isRunning)
                {
                    // A JTOL sweep starts only when the first enabled channel is locked. Until
                    // then the handler returns, and a later frame tries again.
                    if (!rxList[berCaptureBW.EnabledBERChannels.First()].ChannelLock)
                        return;
                    isRunning = true;
                    bool isManual = false;
                    if (!isManual)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            allJTOLTable.UIFrequency = bertAcqMgr.GetPMBitRate();
                        }));

                    }
                    // The JTOL sweep runs on a pool thread because it blocks in Monitor.Wait and
                    // Thread.Sleep.
                    Task.Run(() => { checkJitterToleranceBERAutomatic(berCaptureBW.EnabledBERChannels); });
                }
                else if (!MeasurementView.IsITOLSelected)
                {
                    measView.UpdateGraph(data, measurementpoints, ct, append, remove, enable);
                }

                Monitor.Pulse(BERAcquisitionWorker._WorkerLock);
            }
        }

        #region Eyes evt handlers
        /// <summary>
        /// Starts or stops the gray coding.
        /// </summary>
        /// <param name="enable"></param>
        private async void ConfigUser_OnGrayCodingChange(bool enable)
        {
            // Gray coding cannot be changed while phase or frequency modulation is on. The state
            // is left untouched in that case.
            if (isPMenabled || isFMenabled)
            {
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.", "ThunderBERT");
                return;
            }
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                await setGrayCodingAsync(enable, true);
                configUser.IsGrayCodingEnabled = enable;

                // For these device IDs the RX pattern of each channel is written again with
                // repetition 0 after gray coding changes.
                if (myBoardInfo.deviceID == 4279 ||
                    myBoardInfo.deviceID == 4454 ||
                    myBoardInfo.deviceID == 4639 ||
                    myBoardInfo.deviceID == 4239 ||
                    myBoardInfo.deviceID == 4739 ||
                    myBoardInfo.deviceID == 4839)
                {
                    for (int i = 0; i < nChannels; i++)
                    {
                        PatternConfig pc = default(PatternConfig);
                        pc.pattern = rxList[i].PatternType;
                        pc.invert = rxList[i].PatternInvert;
                        pc.repetition = 0;
                        setRXPattern(i, pc);
                    }
                }
            }
            catch (ConfigurationException)
            {
                // Only a ConfigurationException is reported to the user. Other exceptions
                // propagate out of this async void method.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply gray coding!", "ThunderBERT");
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        #region popup solution

        /// <summary>
        /// Forwards a popup update from an inner control to this control's subscribers. Nothing
        /// happens if there are none.
        /// </summary>
        private void BaseBoardGUI_OnPopupUpdate(UpDateEventHandler handler)
        {
            OnPopupUpdate?.Invoke(handler);
        }

        private void UC_OnPopupClosed()
        {
            OnPopupClosed?.Invoke();
        }

        /// <summary>
        /// These events pass popups raised by inner controls on to whatever hosts this control.
        /// </summary>
        public event PopupCloseEventForwarder OnPopupClosed;
        public event PopupDisplayEventForwarder OnPopupDisplay;
        private void UC_OnPopupDisplay(object content, PopupProperties properties)
        {
            OnPopupDisplay?.Invoke(content, properties);
        }
        #endregion

        /// <summary>
        /// Responsible for controlling the switching between the data rates 
        /// without losing informaton about the bit rate.
        /// </summary>
        /// <param name="linerate"></param>
        private async void ConfigUser_OnLineRateChangeAsync(double linerate)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                MessageBoxUserControl.MESSAGEBUTTONS mb = MessageBoxUserControl.MESSAGEBUTTONS.ONE;
                string message = null;
                bool success = true;
                // Applies to the listed boards when the switch goes to or from 1.5 and the other
                // rate is at least 1.25. Example: current rate 10, new rate 1.5, channel combo
                // index 0. This gives channel 1, so the channel message is shown and the rate is
                // not applied.
                if (((configUser.LineRate == 1.5 && linerate >= 1.25) || (linerate == 1.5 && configUser.LineRate >= 1.25))
                    && ((myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT5 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT54 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT56 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT53 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT57 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT58) || 
                       (myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT5_Gen2 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT54_Gen2 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT56_Gen2|| myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT53_Gen2 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT57_Gen2 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT58_Gen2)))
                {
                    // If leftChild is not a ToleranceMaskDock, the cast gives null, and the
                    // resulting exception is caught by the general catch below.
                    if ((((measView.rightLayout.leftChild as ToleranceMaskDock).chCmbo.SelectedIndex + 1) == 1) || (((measView.rightLayout.leftChild as ToleranceMaskDock).chCmbo.SelectedIndex + 1) == 3))
                    {
                        message = "Please turn on CH1 and CH3.";
                        mb = MessageBoxUserControl.MESSAGEBUTTONS.ONE;
                        success = false;
                    }
                    else if ((((measView.rightLayout.leftChild as ToleranceMaskDock).chCmbo.SelectedIndex + 1) == 2) || (((measView.rightLayout.leftChild as ToleranceMaskDock).chCmbo.SelectedIndex + 1) == 4))
                    {
                        message = "Please turn on CH2 and CH4.";
                        mb = MessageBoxUserControl.MESSAGEBUTTONS.ONE;
                        success = false;
                    }
                    else
                    {
                        success = true;
                    }
                }
                else
                {
                    success = true;
                }

                if (success == true)
                {
                    // The rate is committed to the board first. Only after that call succeeds are
                    // the configuration and the view updated.
                    await setLineRateAsync(linerate, true);
                    configUser.LineRate = linerate; 
                    measView.UpdateBitRate(linerate);
                    double[] InputFrequency = new double[4];
                    // For the first board group the reference frequency comes from a fixed rate
                    // table. The setInputFrequencyAsync calls are not awaited, so their failures
                    // are not caught here.
                    if (myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT5 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT54 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT56 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT53 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT57 || myBoardInfo.deviceID == (int)ProductSKU.ThunderBERT58)
                    {
                        // Example: a line rate of 10.3125 falls in 9.0 to 12.5, so 66.0 is
                        // applied. Rates between the ranges, such as 2.0, 6.3 or 29.88 and above,
                        // leave the entry at 0 and make no board call.
                        if (linerate >= 1.12 && linerate <= 1.56)
                        {
                            setInputFrequencyAsync(8.0, configUser.LineRate, true);
                            InputFrequency[0] = 8.0;
                        }
                        else if (linerate >= 2.24 && linerate < 3.12)
                        {
                            setInputFrequencyAsync(16.0, configUser.LineRate, true);
                            InputFrequency[0] = 16.0;
                        }
                        else if (linerate >= 3.12 && linerate < 3.6)
                        {
                            setInputFrequencyAsync(20.0, configUser.LineRate, true);
                            InputFrequency[0] = 20.0;
                        }
                        else if (linerate >= 3.6 && linerate < 4.4)
                        {
                            setInputFrequencyAsync(40.0, configUser.LineRate, true);
                            InputFrequency[0] = 40.0;
                        }
                        else if (linerate >= 4.4 && linerate <= 6.1)
                        {
                            setInputFrequencyAsync(33.0, configUser.LineRate, true);
                            InputFrequency[0] = 33.0;
                        }
                        else if (linerate >= 6.5 && linerate < 9.0)
                        {
                            setInputFrequencyAsync(48.0, configUser.LineRate, true);
                            InputFrequency[0] = 48.0;
                        }
                        else if (linerate >= 9.0 && linerate < 12.5)
                        {
                            setInputFrequencyAsync(66.0, configUser.LineRate, true);
                            InputFrequency[0] = 66.0;
                        }
                        else if (linerate >= 12.5 && linerate < 14.0)
                        {
                            setInputFrequencyAsync(80.0, configUser.LineRate, true);
                            InputFrequency[0] = 80.0;
                        }
                        else if (linerate >= 14.0 && linerate < 18.0)
                        {
                            setInputFrequencyAsync(96.0, configUser.LineRate, true);
                            InputFrequency[0] = 96.0;
                        }
                        else if (linerate >= 18.0 && linerate < 24.0)
                        {
                            setInputFrequencyAsync(136.0, configUser.LineRate, true);
                            InputFrequency[0] = 136.0;
                        }
                        else if (linerate >= 24.0 && linerate < 29.0)
                        {
                            setInputFrequencyAsync(165.0, configUser.LineRate, true);
                            InputFrequency[0] = 165.0;
                        }
                        else if (linerate >= 29.0 && linerate < 29.88)
                        {
                            setInputFrequencyAsync(180.0, configUser.LineRate, true);
                            InputFrequency[0] = 180.0;
                        }
                    }
                    else
                    {
                        // Other boards take their divider list from the firmware options: the
                        // low-rate list below rateThreshold, the high-rate list otherwise.
                        InputFrequency = (linerate < rateThreshold) ? myFWOptions.SupportedRefClkLowRateDividers.ToArray() : myFWOptions.SupportedRefClkHighRateDividers.ToArray();
                    }
                    // The clock-in dividers are refreshed for the new rate, and the clock-out
                    // frequency is recomputed afterwards.
                    parentClkCtrl.UpdateClockInDividers(configUser.LineRate, InputFrequency, true);
                    UpdateClockOutFrequency();
                }
                else
                {
                    MessageBoxUserControl.Show(message, "Information", mb);
                }
            }
            catch
            {
                // Any failure, including the line rate call itself, is reported with the same
                // message, and the configuration keeps its previous rate.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply line rate!", "JBERT");
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        private void ConfigUser_OnChannelLineRateChange(double linerate)
        {
        }

        /// <summary>
        /// Responsable for setting the input frequency and displaying it on the user GUI.
        /// </summary>
        /// <param name="Fin"></param>
        private async void ParentClkCtrl_OnFrequencyValueEntered(double Fin)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The value is sent together with the current line rate. On failure the user is
                // told, and the state returns to IDLE.
                await setInputFrequencyAsync(Fin,configUser.LineRate, true);
            }
            catch
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to set input frequency!", "ThunderBERT");
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        private void ParentClkCtrl_OnClockInIs100MHzChanged(bool is100Mhz)
        {
            // Stored here and read only when the clock source next changes.
            Is100MHz = is100Mhz;
        }

        /// <summary>
        /// Manages the switch between the external clock source and the internal one.
        /// </summary>
        /// <param name="source"></param>
        private async void ParentClkCtrl_OnClockInChanged(CLOCKSOURCE source)
        {
            // The clock source cannot be changed while phase or frequency modulation is on. The
            // state is left untouched in that case.
            if (isPMenabled || isFMenabled)
            {
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.", "ThunderBERT");
                return;
            }
            try
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
                // For these two IDs the stored 100 MHz choice is passed to the board.
                if (myBoardInfo.deviceID == 4739 ||
                    myBoardInfo.deviceID == 4639)
                {
                    await setClockSourceAsync(source, Is100MHz);
                }
                else if ((SetClockSource && myBoardInfo.deviceID == 4839) ||
                    (SetClockSource && myBoardInfo.deviceID == 4739))
                {
                    SetClockSource = false;
                }
                else
                {
                    await setClockSourceAsync(source, false);
                }

                double[] InputFrequency = new double[4]; 
                // For these IDs a single reference frequency comes from the same rate table as the
                // line-rate handler. Rates between the ranges leave an array of four zeros.
                if (myBoardInfo.deviceID == 4644 || myBoardInfo.deviceID == 4044)
                {
                    if (configUser.LineRate >= 1.12 && configUser.LineRate <= 1.56)
                        InputFrequency=new double[] { 8.0 };
                    else if (configUser.LineRate >= 2.24 && configUser.LineRate < 3.12)
                        InputFrequency = new double[] { 16.0 };
                    else if (configUser.LineRate >= 3.12 && configUser.LineRate < 3.6)
                        InputFrequency = new double[] { 20.0 };
                    else if (configUser.LineRate >= 3.6 && configUser.LineRate < 4.4)
                        InputFrequency = new double[] { 40.0 };
                    else if (configUser.LineRate >= 4.4 && configUser.LineRate <= 6.1)
                        InputFrequency = new double[] { 33.0 };
                    else if (configUser.LineRate >= 6.5 && configUser.LineRate < 9.0)
                        InputFrequency = new double[] { 48.0 };
                    else if (configUser.LineRate >= 9.0 && configUser.LineRate < 12.5)
                        InputFrequency = new double[] { 66.0 };
                    else if (configUser.LineRate >= 12.5 && configUser.LineRate < 14.0)
                        InputFrequency = new double[] { 80.0 };
                    else if (configUser.LineRate >= 14.0 && configUser.LineRate < 18.0)
                        InputFrequency = new double[] { 96.0 };
                    else if (configUser.LineRate >= 18.0 && configUser.LineRate < 24.0)
                        InputFrequency = new double[] { 136.0 };
                    else if (configUser.LineRate >= 24.0 && configUser.LineRate < 29.0)
                        InputFrequency = new double[] { 165.0 };
                    else if (configUser.LineRate >= 29.0 && configUser.LineRate < 29.88)
                        InputFrequency = new double[] { 180.0 };
                }
                else
                {
                    InputFrequency = configUser.LineRate < rateThreshold ? myFWOptions.SupportedRefClkLowRateDividers.ToArray() : myFWOptions.SupportedRefClkHighRateDividers.ToArray();
                }
                parentClkCtrl.UpdateClockInDividers(configUser.LineRate, InputFrequency, true);
                // The input frequency can be entered only while the internal source is active.
                parentClkCtrl.InputClockEnabled = (source == CLOCKSOURCE.INTERNAL);
            }
            catch
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply clock source!", "ThunderBERT");
                // On failure the external-source check box is toggled back, so it again matches
                // the board.
                parentClkCtrl.clkInPopup.cb_ExternalSource.IsChecked = !(parentClkCtrl.clkInPopup.cb_ExternalSource.IsChecked);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Manages the signal mode.
        /// </summary>
        /// <param name="mode"></param>
        private async void ConfigUser_OnChannelModeChange(SIGMODULATION mode)
        {
            if (isPMenabled || isFMenabled)
            {
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.", "ThunderBERT");
                return;
            }

            // A change that arrives while the GUI is BUSY is ignored, which stops overlapping mode
            // switches.
            if (UpdateGUIState.CurrentState == BOARDGUISTATE.BUSY)
                return;
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                await setEyeModeAsync(mode, true);
                configUser.ChMode = mode;

                if (myFWOptions.ALBtype == 3 && popupContent!=null)
                {
                    // For ALB type 3 the supported TX patterns are read again after the mode
                    // change. One shared collection is given to both the optimal and the advanced
                    // settings.
                    var test = new ObservableCollection<PATTERN>(bertAcqMgr.ReadFWoption(true).SupportedTXPatterns);
                    popupContent.OptimalTXChSettings.SupportedPatterns = test;
                    popupContent.AdvancedTXChSettings.SupportedPatterns = test;
                }

                if (myBoardInfo.deviceID == 4279 ||
                    myBoardInfo.deviceID == 4454 ||
                    myBoardInfo.deviceID == 4639 ||
                    myBoardInfo.deviceID == 4239 ||
                    myBoardInfo.deviceID == 4739 ||
                    myBoardInfo.deviceID == 4839)
                {
                    for (int i = 0; i < nChannels; i++)
                    {
                        PatternConfig pc = default(PatternConfig);
                        pc.pattern = rxList[i].PatternType;
                        pc.invert = rxList[i].PatternInvert;
                        pc.repetition = 0;
                        setRXPattern(i, pc);
                    }
                }

                // After the board accepts the mode, every TX and RX channel is given the same
                // mode.
                for (int i = 0; i < nChannels; i++)
                {
                    txList[i].ChannelMode = mode;
                    rxList[i].ChannelMode = mode;
                }

                // The active configuration is reloaded and the GUI is rebuilt from it. For the
                // listed IDs the external clock source flag is set first; it is never cleared
                // here.
                ConfigurationSettings t = await LoadActiveConfiguration();
                if (myBoardInfo.deviceID == 4839 ||
                    myBoardInfo.deviceID == 4749 ||
                    myBoardInfo.deviceID == 5749 ||
                    myBoardInfo.deviceID == 4739 ||
                    myBoardInfo.deviceID == 1749 ||
                    myBoardInfo.deviceID == 6749)
                {
                    unsetExternal_ClockSource_OnIntializedGUI = true;
                }
                InitializeGUI(t, unsetExternal_ClockSource_OnIntializedGUI);

                // Any error insertion still running is stopped. A failure on one channel is
                // reported and the loop moves on to the remaining channels.
                for (int i = 0; i < nChannels; i++)
                {
                    if (txList[i].ErroIns_IsEnabled)
                    {
                        try
                        {
                            await StopErrorInsertionAsync(txList[i].IndexChannel, true);
                            txList[i].ErroIns_IsEnabled = false;
                        }
                        catch (ErrorInsertionException)
                        {
                            UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                            MessageBoxUserControl.Show("Failed to stop BER!", "ThunderBERT");
                            continue;
                        }
                    }
                }
            }
            catch (ConfigurationException)
            {
                // Only a ConfigurationException is reported; other exceptions leave this async
                // void method.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply signal mode!", "ThunderBERT");
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }
        #endregion

        /// <summary>
        /// Responsible for disconnecting the device and closing the session.
        /// </summary>
        public async Task<bool> DisconnectAsync()
        {
            bool result = false;
            try
            {
                // IsConnected is cleared first, so handlers that check it, such as
                // BerCaptureBw_RunWorkerCompleted and MeasView_OnAcquisitionRun, take their
                // offline paths during the shutdown.
                IsConnected = false;
                await StopBERAsync();
                // The result of Disconnect is returned. If StopBERAsync or Disconnect throws, the
                // exception propagates after the finally block has run.
                result=await Task.Run(() => bertAcqMgr.Disconnect());
            }
            finally
            {
                // All three workers are cancelled and the acquisition manager is dropped, even
                // when the disconnect fails.
                monitorBW.CancelAsync();
                berAcquisition.CancelAsync();
                berCaptureBW.CancelAsync();
                _acquisitionManager = null;
            }
            return result;
        }

        public event GUILoadEventForwarder OnGUILoaded;
    }
}
