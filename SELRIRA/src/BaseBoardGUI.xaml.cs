/*
 * Event handlers of the board control that turn user actions (pin switches, register reads and
 * writes, noise, loopback, amplitude range, FEC link selection, transceiver monitoring and
 * configuration loading) into calls on bertAcqMgr. Most handlers follow one pattern: set
 * UpdateGUIState to BUSY, run the blocking manager call through Task.Run, write the confirmed
 * value into txList, configUser or the channel object only after the call returns, show a message
 * box on ConfigurationException, and set IDLE in finally. Open popups are refreshed by building an
 * UpDateEventHandler delegate and raising OnPopupUpdate with it. Active jitter modulation
 * (isPMenabled or isFMenabled) makes several handlers refuse to run, and on certain device IDs
 * noise settings are written to channel pairs. Loading a configuration fills gaps in older
 * settings objects, merges them with the board's active configuration, sends the result to
 * hardware and rebuilds the GUI.
 */
namespace SELRIRA
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using SELRIRA.GUI_Elements;
    using IXROREL.BERT2;
    using SELRIRA.GUI_Elements.Interfaces;
    using SELRIRA.GUI_Elements.BoardView;
    using SELRIRA.GUI_Elements.MeasurementLayout;
    using SELRIRA.GUI_Elements.TransceiverControls;
    using SELRIRA.CyreRen;
    using System.Windows.Controls;
    using BriroZo;

    /// <summary>
    /// Interaction logic for BaseBoardGUI.xaml
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {
        #region DELEGATE EVENTS

        /// <summary>
        /// Event handler when read PRESSED in advanced tab
        /// </summary>
        public async void AdvancedRW_OnReadEventTriggered(ushort address, ushort pageSelected, ushort bank, ushort[] data)
        {

            // Marks the board busy before the read. The finally below returns it to IDLE whether
            // the read succeeds or throws ConfigurationException, so the catch only has to report
            // the failure.
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The read fills the caller's data array in place. Only data[0] is shown
                // afterwards, as at least two upper-case hex digits: 10 becomes "0A" and 300
                // becomes "12C".
                await TransceiverReadAsync(address, pageSelected, bank, data);

                //Set DisplayText to the obtained Read values for further manipulation/ Display     
                transceiverCtrl.transceiver.advancedRW.DataValue = data[0].ToString("X2");

            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to read register!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Handles event when a control switch is changed.
        /// </summary>
        private async void Ctrl_OnControlChecked(string name, bool check)
        {
            // LPMODE_PACER is the fallback. A name that matches no case below, or an adapter type
            // not listed under a matched name, leaves this value, and it is what
            // SetControlPinAsync then sends.
            var hw_signal = HWSIGNAL_CNTRL.LPMODE_PACER;

            switch (name)
            {
                // Each pin accepts two or more spellings of its name, and the inner switch picks
                // the signal for the board's adapter type. For example "RESETL" on an NDMRC3
                // adapter sends RESETL_NDMRC3, while "ModSelL" on NDMRC3 keeps the LPMODE_PACER
                // default.
                case "ModSelL":
                case "MODSELL":
                    switch (myBoardInfo.adapterType)
                    { 
                        case ADAPTERTYPEVALUES.PACER:
                            hw_signal = HWSIGNAL_CNTRL.MOD_SELECT_L_PACER;
                            break;
                        case ADAPTERTYPEVALUES.PACER1400_TF1M:
                            hw_signal = HWSIGNAL_CNTRL.MOD_SELECT_L_PACER1400;
                            break;
                    }
                    break;
                case "ResetL":
                case "RESETL":
                    switch (myBoardInfo.adapterType)
                    {
                        case ADAPTERTYPEVALUES.PACER:
                            hw_signal = HWSIGNAL_CNTRL.RESETL_PACER;
                            break;
                        case ADAPTERTYPEVALUES.PACER1400_TF1M:
                            hw_signal = HWSIGNAL_CNTRL.RESETL_PACER1400;
                            break;
                        case ADAPTERTYPEVALUES.NDMRC3:
                            hw_signal = HWSIGNAL_CNTRL.RESETL_NDMRC3;
                            break;
                    }
                    break;
                case "LPMode":
                case "LPMODE":
                    switch (myBoardInfo.adapterType)
                    {
                        case ADAPTERTYPEVALUES.PACER:
                            hw_signal = HWSIGNAL_CNTRL.LPMODE_PACER;
                            break;
                        case ADAPTERTYPEVALUES.PACER1400_TF1M:
                            hw_signal = HWSIGNAL_CNTRL.LPMODE_PACER1400;
                            break;
                        case ADAPTERTYPEVALUES.NDMRC3:
                            hw_signal = HWSIGNAL_CNTRL.LPMODE_NDMRC3;
                            break;
                    }
                    break;
                // For this pin both the PACER and the NDMRC3 adapter types select MOD_PRSL_NDMRC3.
                // PACER1400_TF1M is not listed and keeps the default signal.
                case "ModPrsL":
                case "MODPRS":
                case "PRSn":
                    switch (myBoardInfo.adapterType)
                    {
                        case ADAPTERTYPEVALUES.PACER:
                            hw_signal = HWSIGNAL_CNTRL.MOD_PRSL_NDMRC3;
                            break;
                        case ADAPTERTYPEVALUES.NDMRC3:
                            hw_signal = HWSIGNAL_CNTRL.MOD_PRSL_NDMRC3;
                            break;
                    }
                    break;
                // The interrupt pin is mapped only on NDMRC3 adapters; every other adapter keeps
                // the default signal.
                case "IntL":
                case "INT":
                    if (myBoardInfo.adapterType == ADAPTERTYPEVALUES.NDMRC3)
                    {
                       hw_signal = HWSIGNAL_CNTRL.INTL_NDMRC3;
                    }
                 break;
            }

            // The switch above runs before BUSY is set and does no hardware work. Only the pin
            // write below is bracketed by BUSY and IDLE.
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                await SetControlPinAsync(hw_signal, check);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to set control!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }


        /// <summary>
        /// Runs the blocking pin write on a thread-pool thread so the UI thread stays responsive.
        /// SetControlPin's bool is returned, but the handler above ignores it and treats only a
        /// ConfigurationException as failure.
        /// </summary>
        private async Task<bool> SetControlPinAsync(HWSIGNAL_CNTRL control, bool check)
        {
            return await Task.Run(() => bertAcqMgr.SetControlPin(control, check));
        }


        /// <summary>
        /// Event handler when Write is PRESSED on Advanced tab
        /// </summary>
        private async void I_o_OnWritePressed(ushort address, ushort pageSelected, ushort bank, ushort[] dataVal)
        {
            // Uses the same BUSY/IDLE bracket as the read handlers. A ConfigurationException from
            // the write is reported, and the module's register contents are not read back here.
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                await TransceiverWriteAsync(address, pageSelected, bank, dataVal);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to write to register!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Gets the registers from the Transceiver
        /// </summary>
        /// <param name="address">Address</param>
        /// <param name="pageSelected">Page</param>
        /// <param name="bank">Bank</param>
        /// <param name="data">Registers</param>
        /// <returns>Registers</returns>
        public ushort[] GetRegisters(ushort address, ushort pageSelected, ushort bank, ushort[] data)
        {
            // The manager's parameter order is page, address, count, data, bank, which differs
            // from this method's own order. The count is data.Length cast to ushort, and the call
            // runs synchronously on the caller's thread.
            bertAcqMgr.TransceiverRead(pageSelected, address, (ushort)data.Length, data, bank);

            // Returns the same array instance the caller passed in, now filled by the read.
            return data;
        }

        /// <summary>
        /// Event handler when Read is PRESSED on Advanced tab
        /// </summary>
        private async void I_o_OnReadPressed(ushort address, ushort pageSelected, ushort bank, ushort[] data)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                // After the read fills data in place, the first value goes to the I/O tab's hex
                // field and the whole array goes to its MSA table.
                await TransceiverReadAsync(address, pageSelected, bank, data);

                //Set DisplayText to the obtained Read values for further manipulation/ Display     
                transceiverCtrl.transceiver.i_o.DataValue = data[0].ToString("X2");
                transceiverCtrl.transceiver.i_o.UpdateMSATableData(data);

            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to read register!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                // Deselecting and then reselecting the I/O tab item raises its selection change
                // again after every read, successful or not.
                transceiverCtrl.transceiver.tiI_O.IsSelected = false;
                transceiverCtrl.transceiver.tiI_O.IsSelected = true;
            }
        }

        /// <summary>
        /// Write wrapper that passes page before address and takes the count from dataVal.Length.
        /// It runs on the thread pool, and the shown callers rely on ConfigurationException rather
        /// than the returned bool.
        /// </summary>
        private async Task<bool> TransceiverWriteAsync(ushort address,ushort pageSelected,ushort bank, ushort[] dataVal)
        {
            return await Task.Run(() => bertAcqMgr.TransceiverWrite(pageSelected, address, (ushort)dataVal.Length,dataVal, bank));
        }

        /// <summary>
        /// Read counterpart of TransceiverWriteAsync. dataVal is filled in place, which is why
        /// callers read their own array after awaiting.
        /// </summary>
        private async Task<bool> TransceiverReadAsync(ushort address, ushort pageSelected, ushort bank, ushort[] dataVal)
        {
            return await Task.Run(() => bertAcqMgr.TransceiverRead(pageSelected, address, (ushort)dataVal.Length,dataVal, bank));
        }


        /// <summary>
        /// Switches external adapter mode off the UI thread. Unlike the pin and register wrappers,
        /// its bool is used: the monitor handler updates the external-mode layout only when it is
        /// true.
        /// </summary>
        private async Task<bool> SetExternalAdapterMode(bool isEnabled)
        {
            return await Task.Run(() => bertAcqMgr.SetExternalAdapterMode(isEnabled));
        }

        /// <summary>
        /// Event when monitoring is enabled - Clock is properly configured for this
        /// </summary>
        private async void TransceiverCtrl_OnTransceiverMonitorEnabled(object tabItem)
        {
            // Jitter modulation is switched off before monitoring. The jitter panel is collapsed,
            // modulation is disabled on hardware, the RJ and PJ switches are cleared and both
            // flags are reset. This block sits outside the try below, so its exceptions are not
            // handled by that catch.
            if (isPMenabled || isFMenabled)
            {
                if (Jittercontrols.IsExpanded)
                {
                    Jittercontrols.Collapse();
                }
                await EnableModulations(false);
                Rj_on.IsChecked = false;
                Pj_on.IsChecked = false;
                isPMenabled = isFMenabled = false;
            }

            // The bare catch below takes every exception from this block, not only
            // ConfigurationException, and reports it as a failure to start monitoring.
            try
            {
                // Once the block above has cleared both jitter flags, the active configuration is
                // saved into preMonitorConfiguration. This happens before the clock and modulation
                // sources are changed below.
                if (!isPMenabled && !isFMenabled)
                {
                    preMonitorConfiguration = await LoadActiveConfiguration();
                }

                // The external-mode layout is updated only when SetExternalAdapterMode reports
                // true. A false result leaves the layout unchanged, and the clock and modulation
                // steps below still run.
                if (await SetExternalAdapterMode(true))
                    UpdateExternalModeLayout(true);
                await SelectClockSourceAsync(CLOCKSOURCE.INTERNAL_VCXO, true);
                await SelectModulationSourceAsync(MODSOURCE.OFF, true);
                // Tx optical amplitude is fetched for every adapter and displayed with two
                // decimals, so -2.346 becomes "Tx Pwr: -2.35 dBm".
                configUser.GetTxOpticalAmps = await FetchOpticalAmplitude();

                //Don't display optical power and eye quality for adapters without received optical power measure
                if(myBoardInfo.deviceID != 4139 && myBoardInfo.deviceID != 4329 && myBoardInfo.deviceID != 4419 && myBoardInfo.deviceID != 4640)
                {
                    // Reached only for device IDs other than the four excluded above. For those
                    // four, GetRxOpticalAmps and RxOpticalPowerDisplay keep whatever values they
                    // already had.
                    configUser.GetRxOpticalAmps = await FetchOpticalReceivedAmplitude();
                    configUser.RxOpticalPowerDisplay = $"Rx Pwr: {configUser.GetRxOpticalAmps.ToString("F2")} dBm";
                }
                configUser.TxOpticalPowerDisplay = $"Tx Pwr: {configUser.GetTxOpticalAmps.ToString("F2")} dBm";

                //Disable Shallow loopback on monitoring
                if(configUser.ShallowLoopbackEnabled)
                {
                    // Called without await. That async void handler returns at its first await, so
                    // monitoring setup continues while the loopback change is still in progress.
                    ConfigUser_OnShallowLoopBackEnabled(false);
                }

                // Noise injection is switched off here only on device ID 4279, and only when it is
                // currently on. Like the loopback call, it is not awaited.
                if(myBoardInfo.deviceID == 4279)
                {
                    //Also disable Noise Injection on monitoring
                    if (configUser.IsNoiseInjectionEnabled)
                    {
                        ConfigUser_OnNoiseEnabled(false);
                    }
                }

                //Configure receiver when Txs are optimized
                if(txList.Exists(tx => tx.TxOptimizationEnabled))
                {
                    //don't verify locally and don't raise events
                    ConfigureRxBCS(false, true);
                }
            }
            catch
            {
                // A failure here returns before the monitor tabs are made available.
                MessageBoxUserControl.Show("Failed to Initiate Monitoring.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
            // An empty transceiver tab control is treated as missing module information. Otherwise
            // the graph manager is sized to MAX_TRANSCEIVER_LINKS sections before the monitor
            // section is refreshed.
            if (transceiverCtrl.transceiver.transceiverControl.Items.Count > 0)
            {
                GraphManager.Instance.GraphSections = Transceiver.MAX_TRANSCEIVER_LINKS;
                transceiverCtrl.UpdateTransceiverMonitorSection();
                // The MSA table is read only when the tab that started monitoring is the I/O tab
                // item itself, compared by reference.
                if (ReferenceEquals(tabItem, transceiverCtrl.transceiver.tiI_O))
                    await ReadMSATableAsync();
            }
            else
            {
                MessageBoxUserControl.Show("Transceiver information not found!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// Fills the I/O tab's memory map: lower memory, then the upper pages 00h, 01h, 02h, 03h,
        /// 10h and 11h, in the order the map lists them.
        /// </summary>
        private async Task ReadMSATableAsync()
        {
            // Every PAGE enum value is requested, in the order Enum.GetValues returns them. The
            // page count is passed as pages.Length cast to byte.
            PAGE[] pages = (PAGE[])Enum.GetValues(typeof(PAGE));
            try
            {
                // The blocking read runs on the thread pool, and its result goes straight to
                // UpdateMSATable. Unlike the other handlers, this method never changes
                // UpdateGUIState.
                transceiverCtrl.UpdateMSATable(await Task.Run(() => bertAcqMgr.GetMSAValues(pages, (byte)pages.Length)));
            }
            catch (ConfigurationException)
            {
                MessageBoxUserControl.Show("Failed to read the memory map!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// Refresh in the Identification tab: the module's identification is read again.
        /// </summary>
        private async void TransceiverCtrl_OnIdentificationRefresh()
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // ReadTransceiverInfo runs off the UI thread. The await resumes on the UI thread,
                // where UpdatePopupContent replaces the identification shown in the popup.
                transceiverCtrl.UpdatePopupContent(await Task.Run(() => bertAcqMgr.ReadTransceiverInfo()));
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to read transceiver information!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Multi-byte read in the Advanced R/W tab: the bytes from address to address + count, both
        /// ends included, each listed in its row.
        /// </summary>
        private async void AdvancedRW_OnMultipleReadEventTriggered(ushort address, ushort pageSelected, ushort bank, ushort[] data, int count)
        {
            // A negative count returns before BUSY is set. Zero still reads one value, because the
            // buffer length is count + 1: address 0x80 with count 3 reads four values, 0x80 to
            // 0x83.
            if (count < 0)
                return;
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                ushort[] bytes = new ushort[count + 1];
                // The read length comes from the buffer, so all count + 1 values are requested in
                // one transfer.
                await TransceiverReadAsync(address, pageSelected, bank, bytes);
                // Each value is pushed as a one-element array with its row index. Row 0 holds the
                // value at address, and row idx holds the value at address + idx.
                for (int idx = 0; idx < bytes.Length; idx++)
                    transceiverCtrl.transceiver.advancedRW.UpdateListValues(new[] { bytes[idx] }, idx);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to read registers!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// The diagnostic popup currently open, or null when none is. It is set when a popup opens
        /// and cleared by that popup's close callback.
        /// </summary>
        private UC_DiagnosticMonitoringPopup diagnosticPopup;

        /// <summary>
        /// Monitor button of a channel's transceiver tab: the module's per-lane monitor opens in
        /// the popup, and the monitor worker's module readings fill it while it is open.
        /// </summary>
        private async void PopupContent_OnMonitorPressed(object sender, BaseChannel channel)
        {
            // Each press creates a new popup sized for MAX_TRANSCEIVER_LINKS lanes, and it becomes
            // the current popup before it is shown.
            UC_DiagnosticMonitoringPopup popup = new UC_DiagnosticMonitoringPopup(Transceiver.MAX_TRANSCEIVER_LINKS);
            diagnosticPopup = popup;
            // The close callback clears the field only if the field still refers to this popup.
            // Closing an older popup after a newer one has opened therefore keeps the newer
            // reference.
            ShowChannelPopup(popup, null, () =>
            {
                if (ReferenceEquals(diagnosticPopup, popup))
                    diagnosticPopup = null;
            });
            try
            {
                // The popup is shown first. The monitor is enabled only if it is not running
                // already, and a MonitorException leaves the popup open and shows a message.
                if (!monitorBW.TransceiverMonitorEnabled)
                    await Task.Run(() => monitorBW.EnableTransceiverMonitor());
            }
            catch (MonitorException)
            {
                MessageBoxUserControl.Show("Failed to Initiate Monitoring.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// Event handler when amplitude range is selected - CENTER/ LEFT/ RIGHT
        /// </summary>
        private async void ConfigUser_OnRangeSelected(IAmplitudeRangeSelector sender, int rangeIndex)
        {
            // Range changes are refused while phase or frequency jitter modulation is on. The
            // handler returns before any hardware call and leaves the selector unchanged.
            if (isPMenabled || isFMenabled)
            {
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.","ThunderBERT",MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
            try
            {
                // The range index is cast straight to AFETRIM_OPT, so the selector's index order
                // must match that enum's values.
                AFETRIM_OPT selectedConfig = (AFETRIM_OPT)rangeIndex;

                // The selector commits the range only after the awaited trim returns. Any
                // exception, not just ConfigurationException, reaches the bare catch, which calls
                // CancelSelection instead.
                await SetAFETrimAsync(selectedConfig, true);
                
                //Verified.
                sender.SelectAmplitudeRange(rangeIndex);
            }
            catch
            {
                sender.CancelSelection(rangeIndex);
            }
        }

        private async void ConfigUser_OnNoiseEnabled(bool noiseEnabled)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            

            try
            {
                // After the global noise status is written, every channel copies it into
                // NoiseStatus. Disabling also clears each channel's NoiseInjectionEnabled, while
                // enabling leaves those per-channel switches as they were.
                await SetNoiseStatusAsync(noiseEnabled, true);

                //Update each TX and if Noise status disabled then also disable Noise on TX channel
                for (int ch = 0; ch < nChannels; ch++)
                {
                    if (!noiseEnabled)
                    {
                        txList[ch].NoiseInjectionEnabled = false;
                    }
                    txList[ch].NoiseStatus = noiseEnabled;
                }
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to set Line rate!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                // Runs in finally, so on device ID 4279 the active configuration is reloaded and
                // the channels refreshed whether the noise write succeeded or failed. IDLE is
                // restored afterwards.
                if (myBoardInfo.deviceID == 4279)
                {
                    RefreshNoiseChannels(await LoadActiveConfiguration());
                }
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Called both from the UI and, with false, from the monitor handler; the jitter check
        /// below applies in both cases.
        /// </summary>
        private async void ConfigUser_OnShallowLoopBackEnabled(bool enabled)
        {
            if (isPMenabled || isFMenabled)
            {
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                // The loopback flag in configUser changes only after the hardware write returns.
                // Turning loopback on clears TxOptimizationEnabled on every channel; turning it
                // off leaves those flags unchanged.
                await SetShallowLoopbackAsync(enabled, true);

                //Verified.
                configUser.ShallowLoopbackEnabled = enabled;
                if (enabled)
                {
                    for (int ch = 0; ch < nChannels; ch++)
                    {
                        txList[ch].TxOptimizationEnabled = false;
                    }
                }
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to Enabled/ or disable shallow loopback!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        private async void ConfigUser_OnNoiseLineRateChange(double linerate)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                // The noise line rate is sent as a one-element array. configUser.NoiselineRate is
                // updated only after the write returns without a ConfigurationException.
                double[] nlist = new double[1];
                nlist[0] = linerate;

                await SetNoiseLinerateAsync(nlist, true);

                //Verified
                configUser.NoiselineRate = linerate;
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to set Line rate!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Handles event when noise level is changed
        /// </summary>
        /// <param name="channel">Transmitter's options</param>
        /// <param name="value">Noise level value: expressed as percentage of the max possible</param>
        private async void OnNoiseLevelChanged(BaseChannel channel, int value, int max)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The calibrated pair path runs only when isSpica and NoiseModulationAvailable are
                // both true. Otherwise the raw slider value goes to the single channel in the else
                // branch.
                if (isSpica && NoiseModulationAvailable)
                {
                    // Calibration is loaded for each pair through its even channel: channels 0/1
                    // use 0, 2/3 use 2, 4/5 use 4 and 6/7 use 6. For any other index nothing is
                    // loaded and both values stay 0.
                    double[] rxTxNoiseVals = new double[2];
                    if (channel.IndexChannel == 0 || channel.IndexChannel == 1)
                    {
                        bertAcqMgr.LoadNoiseCalibrationValues(0, rxTxNoiseVals, true);
                    }
                    else if (channel.IndexChannel == 2 || channel.IndexChannel == 3)
                    {
                        bertAcqMgr.LoadNoiseCalibrationValues(2, rxTxNoiseVals, true);
                    }
                    else if (channel.IndexChannel == 4 || channel.IndexChannel == 5)
                    {
                        bertAcqMgr.LoadNoiseCalibrationValues(4, rxTxNoiseVals, true);
                    }
                    else if (channel.IndexChannel == 6 || channel.IndexChannel == 7)
                    {
                        bertAcqMgr.LoadNoiseCalibrationValues(6, rxTxNoiseVals, true);
                    }

                    // Calibration counts as missing only when both entries are NaN. That case is
                    // raised as a ConfigurationException, which the catch below reports.
                    if (double.IsNaN(rxTxNoiseVals[0]) && double.IsNaN(rxTxNoiseVals[1]))
                    {
                        throw new ConfigurationException();
                    }

                    int noiseVal = 0;
                    // Equal calibration values leave noiseVal at 0. Otherwise the slider value is
                    // scaled to 0..1000 between the calibrated minimum and max, using integer
                    // division after truncating the calibration value to int. For example, value
                    // 60, minimum 10 and max 110 give (60-10)*1000/(110-10) = 500.
                    if (rxTxNoiseVals[0] != rxTxNoiseVals[1])
                    {
                        noiseVal = (value - (int)rxTxNoiseVals[0]) * 1000 / ((int)max - (int)rxTxNoiseVals[0]);

                        // This first write goes to the selected channel. The pair block below then
                        // writes the same value again to both channels of that pair.
                        await SetNoiseLevelAsync(channel.IndexChannel, noiseVal, true);
                    }

                    // The pair is written in order, with a 10 ms Thread.Sleep between the writes
                    // that blocks the UI thread. Both channels' NoiseLevel then take the unscaled
                    // slider value.
                    if (channel.IndexChannel == 0 || channel.IndexChannel == 1)
                    {
                        await SetNoiseLevelAsync(0, noiseVal, true);
                        System.Threading.Thread.Sleep(10);
                        await SetNoiseLevelAsync(1, noiseVal, true);

                        txList[0].NoiseLevel = value;
                        txList[1].NoiseLevel = value;
                    }
                    if (channel.IndexChannel == 2 || channel.IndexChannel == 3)
                    {
                        await SetNoiseLevelAsync(2, noiseVal, true);
                        System.Threading.Thread.Sleep(10);
                        await SetNoiseLevelAsync(3, noiseVal, true);

                        txList[2].NoiseLevel = value;
                        txList[3].NoiseLevel = value;
                    }
                    if (channel.IndexChannel == 4 || channel.IndexChannel == 5)
                    {
                        await SetNoiseLevelAsync(4, noiseVal, true);
                        System.Threading.Thread.Sleep(10);
                        await SetNoiseLevelAsync(5, noiseVal, true);

                        txList[4].NoiseLevel = value;
                        txList[5].NoiseLevel = value;
                    }
                    if (channel.IndexChannel == 6 || channel.IndexChannel == 7)
                    {
                        await SetNoiseLevelAsync(6, noiseVal, true);
                        System.Threading.Thread.Sleep(10);
                        await SetNoiseLevelAsync(7, noiseVal, true);

                        txList[6].NoiseLevel = value;
                        txList[7].NoiseLevel = value;
                    }
                }
                else
                {
                    await SetNoiseLevelAsync(channel.IndexChannel, value, true);
                }

                //Verified!
                channel.NoiseLevel = value;

                //Update Popup (if open) control
                UpDateEventHandler de_val = (popup) =>
                {
                    // The delegate runs once per subscriber of OnPopupUpdate. It updates the
                    // advanced and optimal noise sliders only when the popup shows a
                    // TXChConfigControl, and reads channel.NoiseLevel at the moment it runs.
                    TXChConfigControl tx_ctrl = popup.contentPresenter.Content as TXChConfigControl;
                    if (tx_ctrl != null)
                    {
                        tx_ctrl.AdvancedTXChSettings.UCNoiseLevel.SliderNoiseLevel = channel.NoiseLevel;
                        tx_ctrl.OptimalTXChSettings.UCNoiseLevel.SliderNoiseLevel = channel.NoiseLevel;
                    }
                };
                // The null-conditional invoke means no popup is updated when nothing is
                // subscribed.
                OnPopupUpdate?.Invoke(de_val);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to set Noise Level !", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Handles event when Noise Pattern is changed
        /// </summary>
        /// <param name="channel">Transmitter's options</param>
        /// <param name="selectedPattern">Selected prbs pattern</param>
        private async void OnNoisePatternChanged(BaseChannel channel, PATTERN selectedPattern)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {

                // Only the pattern comes from the user. Invert is forced off and repetition to 0
                // on every call, whatever the channel had before.
                PatternConfig patternConfig = default(PatternConfig);

                patternConfig.pattern = selectedPattern;
                patternConfig.invert = false;
                patternConfig.repetition = 0;

                // channel.NoiseTxPattern changes only after the write returns, so a failed write
                // leaves the model showing the previous pattern.
                await SetNoiseTxPatternAsync(channel.IndexChannel, patternConfig, true);

                //Verified.
                channel.NoiseTxPattern = selectedPattern;

                //Update Popup (if open) control
                UpDateEventHandler de_val = (popup) =>
                {
                    TXChConfigControl tx_ctrl = popup.contentPresenter.Content as TXChConfigControl;
                    if (tx_ctrl != null)
                    {
                        tx_ctrl.AdvancedTXChSettings.UCNoiseLevel.NoiseTxPattern = channel.NoiseTxPattern;
                        tx_ctrl.OptimalTXChSettings.UCNoiseLevel.NoiseTxPattern = channel.NoiseTxPattern;
                    }
                };
                OnPopupUpdate?.Invoke(de_val);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to apply Noise TX pattern!", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }


        /// <summary>
        /// Handles event when Noise status is enabled/disabled on given TX channels
        /// </summary>
        /// <param name="channel">Selected Transmitter</param>
        /// <param name="value">The status: true - enabled, false- disabled</param>
        private async void OnChannelNoiseInjectionToggleChanged(BaseChannel channel, bool value)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // On the three listed device IDs noise is switched per pair. The selected channel
                // and its partner (0/1, 2/3, 4/5, 6/7) are written with a 10 ms blocking pause
                // between them, and both get NoiseStatus and NoiseInjectionEnabled. An index
                // outside 0..7 writes nothing on these devices.
                if (myBoardInfo.deviceID == 4279 || myBoardInfo.deviceID == 4454 || myBoardInfo.deviceID == 4639)
                {
                    if (channel.IndexChannel == 0 || channel.IndexChannel == 1)
                    {
                        await EnableNoiseAsync(0, value, true);
                        System.Threading.Thread.Sleep(10);
                        await EnableNoiseAsync(1, value, true);

                        txList[0].NoiseStatus = value;
                        txList[1].NoiseStatus = value;

                        txList[0].NoiseInjectionEnabled = value;
                        txList[1].NoiseInjectionEnabled = value;
                    }
                    if (channel.IndexChannel == 2 || channel.IndexChannel == 3)
                    {
                        await EnableNoiseAsync(2, value, true);
                        System.Threading.Thread.Sleep(10);
                        await EnableNoiseAsync(3, value, true);

                        txList[2].NoiseStatus = value;
                        txList[3].NoiseStatus = value;

                        txList[2].NoiseInjectionEnabled = value;
                        txList[3].NoiseInjectionEnabled = value;
                    }
                    if (channel.IndexChannel == 4 || channel.IndexChannel == 5)
                    {
                        await EnableNoiseAsync(4, value, true);
                        System.Threading.Thread.Sleep(10);
                        await EnableNoiseAsync(5, value, true);

                        txList[4].NoiseStatus = value;
                        txList[5].NoiseStatus = value;

                        txList[4].NoiseInjectionEnabled = value;
                        txList[5].NoiseInjectionEnabled = value;
                    }
                    if (channel.IndexChannel == 6 || channel.IndexChannel == 7)
                    {
                        await EnableNoiseAsync(6, value, true);
                        System.Threading.Thread.Sleep(10);
                        await EnableNoiseAsync(7, value, true);

                        txList[6].NoiseStatus = value;
                        txList[7].NoiseStatus = value;

                        txList[6].NoiseInjectionEnabled = value;
                        txList[7].NoiseInjectionEnabled = value;
                    }
                }
                else
                {
                    // Other devices switch only the selected channel, and the partner's txList
                    // entries are left alone.
                    await EnableNoiseAsync(channel.IndexChannel, value, true);
                }

                // Outside BER mode the noise line rate is written as 29 after every toggle, in the
                // same one-element array form that ConfigUser_OnNoiseLineRateChange uses.
                if (!IsBERMode)
                {
                    double[] nlist = new double[1];
                    nlist[0] = 29;

                    await SetNoiseLinerateAsync(nlist, true);
                }


                //Verified.
                channel.NoiseInjectionEnabled = value;
                // On device ID 4279 the channels are refreshed from the active configuration.
                // Unlike the global noise handler, this is skipped when a write throws.
                if (myBoardInfo.deviceID == 4279)
                {
                    RefreshNoiseChannels(await LoadActiveConfiguration());
                }
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to enable/or disable Noise on channel !", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Handles event when Noise burst rate is changed
        /// </summary>
        /// <param name="channel">Transmitter's options</param>
        /// <param name="value">Burst rate value: as burst cycle in ns</param>
        private async void OnNoiseBurstRateChanged(BaseChannel channel, double value)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // BurstRate, the user-defined pattern and the popup are updated only after the
                // hardware write returns. ParseNoiseUserDefinedPattern works from the requested
                // value.
                await SetNoiseBurstRateAsync(channel.IndexChannel, value, true);

                //Verified.. 
                channel.BurstRate = value;

                //This is only for GUI purpose - to be sent to GUI
                channel.NoiseUserDefinedPattern = ParseNoiseUserDefinedPattern(value);


                //Update Popup (if open) control
                UpDateEventHandler de_val = (popup) =>
                {
                    // ActualNoiseBurstRate is read when the delegate runs. channel.ActualBurstRate
                    // is set only inside this branch, so it stays unchanged here when no popup
                    // shows a TXChConfigControl.
                    TXChConfigControl tx_ctrl = popup.contentPresenter.Content as TXChConfigControl;
                    if (tx_ctrl != null)
                    {
                        tx_ctrl.AdvancedTXChSettings.UCNoiseLevel.ActualBurstRate = ActualNoiseBurstRate;
                        tx_ctrl.OptimalTXChSettings.UCNoiseLevel.ActualBurstRate = ActualNoiseBurstRate;

                        //Also update the Transmitter's TXOption
                        channel.ActualBurstRate = ActualNoiseBurstRate;

                        //Also update
                        tx_ctrl.AdvancedTXChSettings.UCNoiseLevel.BurstRateDisplay = tx_ctrl.OptimalTXChSettings.UCNoiseLevel.BurstRateDisplay = value.ToString();
                        // The chained assignments give the advanced and optimal panels the same
                        // display text and pattern. BurstRateDisplay uses value.ToString(), so
                        // 12.5 is formatted in the current culture.
                        tx_ctrl.AdvancedTXChSettings.UCNoiseLevel.NoiseUserDefinedPattern = tx_ctrl.OptimalTXChSettings.UCNoiseLevel.NoiseUserDefinedPattern = channel.NoiseUserDefinedPattern;
                    }
                };
                OnPopupUpdate?.Invoke(de_val);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                GUI_Elements.MessageBoxUserControl.Show("Failed to set noise burst rate for this channel !", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Handles event when channel is selected in the MEASURE tab.
        /// </summary>
        ///
        /// <param name="combinedChannels">Notifies whether all channels in FEC mode should be configured.</param>
        /// <param name="channels">Selected channels.</param>
        private async void MeasView_OnChannelSelection(bool combinedChannels, List<int> channels)
        {
            if (isPMenabled || isFMenabled)
            {
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            // The measurement view is disabled for the whole reconfiguration so it takes no
            // further clicks meanwhile. Both the catch and the finally re-enable it.
            measView.IsEnabled = false;
            try
            {
                // With combinedChannels the given list is used as the links directly. Otherwise
                // the links are derived from the FEC mode and the selected channels, and the links
                // are then expanded back into channels for configuration and display.
                List<int> enabledLinks = combinedChannels ? channels : GetEnabledLinks(configUser.FECmode, channels);
                List<int> linksChannels = GetEnabledChannels(configUser.FECmode, enabledLinks);

                // FEC links are configured on hardware only when an FEC mode is active. With
                // FECMODE.NONE the view is updated without any hardware call.
                if (configUser.FECmode != FECMODE.NONE)
                {
                    await ConfigureFECLinksAsync(linksChannels, false, true);
                }

                List<int> viewChannels = combinedChannels ? linksChannels : channels;
                measView.UpdateSelectedChannels(viewChannels, enabledLinks);

                //Only of ITOL tab is selected
                if (MeasurementView.IsITOLSelected)
                {
                    // The configuration is read once, before the noise writes below, and
                    // RefreshNoiseChannels uses that copy at the end of either branch.
                    ConfigurationSettings activeConf = await LoadActiveConfiguration();
                    // In the ITOL tab an empty selection turns noise off on channels 0 to 7. Each
                    // off command is sent twice, with 10 ms blocking pauses, before the channel
                    // models are cleared.
                    if (channels.Count == 0)
                    {
                        for (int ch = 0; ch < 8; ch++)
                        {
                            await EnableNoiseAsync(ch, false, true);
                            System.Threading.Thread.Sleep(10);
                            await EnableNoiseAsync(ch, false, true);
                            System.Threading.Thread.Sleep(10);

                            txList[ch].NoiseStatus = false;
                            txList[ch].NoiseStatus = false;

                            txList[ch].NoiseInjectionEnabled = false;
                            txList[ch].NoiseInjectionEnabled = false;
                        }
                        RefreshNoiseChannels(activeConf);
                    }
                    else
                    {
                        // A non-empty selection turns on the global noise switch if it is off,
                        // then enables noise on the first two selected channels. channels must
                        // therefore hold at least two entries, and any further entries are not
                        // enabled.
                        if (!configUser.IsNoiseInjectionEnabled)
                        {
                            configUser.IsNoiseInjectionEnabled = true;
                        }

                        await EnableNoiseAsync(channels[0], true, true);
                        System.Threading.Thread.Sleep(10);
                        await EnableNoiseAsync(channels[1], true, true);

                        txList[channels[0]].NoiseStatus = true;
                        txList[channels[1]].NoiseStatus = true;

                        txList[channels[0]].NoiseInjectionEnabled = true;
                        txList[channels[1]].NoiseInjectionEnabled = true;

                        //Disable
                        for (int ch = 0; ch < 8; ch++)
                        {
                            // Every channel other than the first two selected is switched off the
                            // same way as in the empty-selection case: two off commands with
                            // pauses, then its models are cleared.
                            if (ch != channels[0] && ch != channels[1])
                            {
                                await EnableNoiseAsync(ch, false, true);
                                System.Threading.Thread.Sleep(10);
                                await EnableNoiseAsync(ch, false, true);
                                System.Threading.Thread.Sleep(10);

                                txList[ch].NoiseStatus = false;
                                txList[ch].NoiseStatus = false;

                                txList[ch].NoiseInjectionEnabled = false;
                                txList[ch].NoiseInjectionEnabled = false;
                            }
                        }
                        RefreshNoiseChannels(activeConf);
                    }
                }
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                measView.IsEnabled = true;
                MessageBoxUserControl.Show("Failed to configure FEC links.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                measView.IsEnabled = true;
            }
        }


        /// <summary>
        /// Sets each channel's PatternInvert to true only when the firmware lists that channel in
        /// SupportedTXInvert and the given configuration inverts it; every other channel gets
        /// false. The loop covers channels 0 to nChannels - 1, so activeConf.txInvert needs at
        /// least that many entries.
        /// </summary>
        protected void RefreshNoiseChannels(ConfigurationSettings activeConf)
        {
            for (int ch = 0; ch < nChannels; ch++)
            {
                txList[ch].PatternInvert = myFWOptions.SupportedTXInvert.Contains(ch) && activeConf.txInvert[ch];
            }
        }


        /// <summary>
        /// Builds NoiseArr from the ITOL start, end and step fields. If any field is empty nothing
        /// happens and the previous NoiseArr stays. Double.Parse throws FormatException on text
        /// that is not a number.
        /// </summary>
        private void FillNoise(UC_ItolControls val)
        {
            if ((val.tb_NoiseStart.Text != "") && (val.tb_NoiseEnd.Text != "") && (val.tb_NoiseStep.Text != ""))
            {
                double star_val = Double.Parse(val.tb_NoiseStart.Text);
                double stop_val = Double.Parse(val.tb_NoiseEnd.Text);
                double step_val = Double.Parse(val.tb_NoiseStep.Text);

                // The step count is truncated. Start 0, end 10, step 2.5 gives 4 steps and values
                // 0, 2.5, 5, 7.5, 10, but step 3 gives 3 steps and values 0, 3, 6, 9. The end
                // value is reached only when the range divides evenly.
                int steps = (int)((stop_val - star_val) / step_val);

                NoiseArr = new List<double>(new double[steps + 1]);

                NoiseArr[0] = star_val;

                for (int i = 1; i <= steps; i++)
                {
                    // Each value is the previous one plus the step, so rounding error accumulates:
                    // start 0 with step 0.1 gives 0.30000000000000004 as the fourth value.
                    NoiseArr[i] = NoiseArr[i - 1] + step_val;
                }
            }
        }

        #endregion DELEGATE EVENTS

        /// <summary>
        /// Event when saved configuration is loaded
        /// </summary>
        private async void ConfigUser_OnConfigurationLoad(ConfigurationSettings loadedConf)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                //Close popups (if open)
                OnPopupClosed?.Invoke();
                //
                // Some users might be using older version of .json files - for loading the configuration does not
                // Need the Noise has to be initialized to sane default values and to avoid the indexing issue of Noise Array is null issue for .json
                // file that doesn't have Noise settings
                //
                if ((loadedConf.NoiseSettings.NoiseChannelEnabled == null) || (loadedConf.NoiseSettings.txPatternNoise == null) ||
                    (loadedConf.NoiseSettings.NoiseLevel == null))
                {
                    // A missing noise array resets all noise settings: status off, 16-entry
                    // pattern, enable and level arrays with default values, and shallow loopback
                    // off. The noise line rate becomes 29 for device IDs 4244 and 4124, and the
                    // loaded line rate for every other device.
                    loadedConf.NoiseSettings.NoiseStatus = false;
                    //For 56G use lineRate as noiselinerate , else it is 29
                    loadedConf.NoiseSettings.NoiseLinerate = (myBoardInfo.deviceID == 4244 || myBoardInfo.deviceID == 4124) ? 29 : loadedConf.linerate;

                    loadedConf.NoiseSettings.txPatternNoise = new PATTERN[16];
                    loadedConf.NoiseSettings.NoiseChannelEnabled = new bool[16];
                    loadedConf.NoiseSettings.NoiseLevel = new int[16];
                    loadedConf.ShallowLoopback = false;
                }

                //Some versions -> In User defined file , the FEC link bits are always 0 - this handles if the link bits are 0, and linesFEC enabled
                if (loadedConf.FECLinks == 0)
                {
                    // A zero link mask is rebuilt with one bit for each channel returned for the
                    // loaded FEC mode. Channels 0, 2, 4 and 6 give 0x55; channels 0 to 3 give
                    // 0x0F.
                    List<int> linksList = GetEnabledChannels(loadedConf.FECMode, null);
                    ushort FECMask = 0;
                    foreach (int channel in linksList)
                    {
                        // The ushort mask has room only for channels 0 to 15.
                        FECMask |= (ushort)(1 << channel);
                    }

                    loadedConf.FECLinks = FECMask;
                }

                if (loadedConf.UserDefinedPattern == null)
                {
                    // A missing user-defined pattern array becomes eight default entries, so later
                    // per-channel indexing does not meet null.
                    loadedConf.UserDefinedPattern = new UserDefinedPatternDefinition[8];
                }

                //Fetch current configuration and restore Range selection methods
                var prevConfig = await LoadActiveConfiguration();
                // A file saved before the configuration carried the clocking, pins, enables and
                // modulation settings has none of them (no txEnable): the board keeps its own.
                if (loadedConf.txEnable == null)
                {
                    // The copied fields are the eye, gray-coding, taps and FEC pattern modes,
                    // clock source, mode, divider and input frequency, AFE trim, control pins, TX
                    // and RX enables, RX invert, and every PM and FM jitter setting. Everything
                    // else, apart from the amplitude ranges below, still comes from the file.
                    loadedConf.eyeMode = prevConfig.eyeMode;
                    loadedConf.grayCoding = prevConfig.grayCoding;
                    loadedConf.tapsMode = prevConfig.tapsMode;
                    loadedConf.FECPattern = prevConfig.FECPattern;
                    loadedConf.clockSource = prevConfig.clockSource;
                    loadedConf.clockMode = prevConfig.clockMode;
                    loadedConf.divider = prevConfig.divider;
                    loadedConf.inputFrequency = prevConfig.inputFrequency;
                    loadedConf.afeTrim = prevConfig.afeTrim;
                    loadedConf.controlPins = prevConfig.controlPins;
                    loadedConf.txEnable = prevConfig.txEnable;
                    loadedConf.rxEnable = prevConfig.rxEnable;
                    loadedConf.rxInvert = prevConfig.rxInvert;
                    loadedConf.PMEnabled = prevConfig.PMEnabled;
                    loadedConf.PMSJChannels = prevConfig.PMSJChannels;
                    loadedConf.PMAmplitude = prevConfig.PMAmplitude;
                    loadedConf.PMFrequency = prevConfig.PMFrequency;
                    loadedConf.PMRJEnabled = prevConfig.PMRJEnabled;
                    loadedConf.PMRJAmplitude = prevConfig.PMRJAmplitude;
                    loadedConf.PMShift = prevConfig.PMShift;
                    loadedConf.PMPRBSAmplitude = prevConfig.PMPRBSAmplitude;
                    loadedConf.PMDataSwing = prevConfig.PMDataSwing;
                    loadedConf.PMDataPattern = prevConfig.PMDataPattern;
                    loadedConf.PMDDSFrequency = prevConfig.PMDDSFrequency;
                    loadedConf.PMAmplitudeUI = prevConfig.PMAmplitudeUI;
                    loadedConf.FMEnabled = prevConfig.FMEnabled;
                    loadedConf.FMSJChannels = prevConfig.FMSJChannels;
                    loadedConf.FMAmplitude = prevConfig.FMAmplitude;
                    loadedConf.FMFrequency = prevConfig.FMFrequency;
                    loadedConf.FMRJEnabled = prevConfig.FMRJEnabled;
                    loadedConf.FMRJAmplitude = prevConfig.FMRJAmplitude;
                    loadedConf.FMShift = prevConfig.FMShift;
                }
                // For each channel the amplitude range always comes from the board, not the file,
                // and the file's amplitude is clamped into it. With range 100 to 800, an amplitude
                // of 900 becomes 800 and 50 becomes 100.
                for (int ch = 0; ch < nChannels; ch++)
                {
                    //Copy previous range info
                    //Auto-detected
                    loadedConf.amplitudeRange[ch] = prevConfig.amplitudeRange[ch];

                    //Range has changed - adjust amplitude to be within new range
                    //Note: Active AFE range and requested range may be different due to noise modulator start-up
                    if (loadedConf.amplitude[ch] > loadedConf.amplitudeRange[ch].max)
                    {
                        loadedConf.amplitude[ch] = loadedConf.amplitudeRange[ch].max;
                    }
                    if (loadedConf.amplitude[ch] < loadedConf.amplitudeRange[ch].min)
                    {
                        loadedConf.amplitude[ch] = loadedConf.amplitudeRange[ch].min;
                    }
                }

                //Generate reference clock file on linerate change - user could alter this in configuration file
                await GenerateClockFileAsync(loadedConf.linerate);

                // The clock file for the loaded line rate is generated before the configuration is
                // sent. SetActiveConfiguration then runs on the thread pool with its second
                // argument true.
                await Task.Run(() => bertAcqMgr.SetActiveConfiguration(loadedConf, true));

                // On these six device IDs the GUI is rebuilt first. The handler then waits 1 s
                // without blocking and 2 s blocking the UI thread, starts the line-rate change,
                // and re-applies each channel's advanced amplitude setting with its last argument
                // false.
                if(myBoardInfo.deviceID == 4279 || myBoardInfo.deviceID == 4749
                    || myBoardInfo.deviceID == 5749 || myBoardInfo.deviceID == 4739
                    || myBoardInfo.deviceID == 1749 || myBoardInfo.deviceID == 6749)
                {
                    //Initialize GUI and don't enable external adapter management
                    InitializeGUI(loadedConf, unsetExternal_ClockSource_OnIntializedGUI);

                    await Task.Run(() => System.Threading.Thread.Sleep(1000));
                    // Steps added to Allow Linerate change to complete.
                    System.Threading.Thread.Sleep(2000);
                    // Not awaited, so the per-channel TX settings below are applied while the
                    // line-rate change may still be running.
                    ConfigUser_OnLineRateChangeAsync(loadedConf.linerate);

                    //For these adapters we provide the below workaround to configure TXEQ. To be noted that we had to put some sleep
                    //But the Observation in HW(2Gbytes DDR3L Based NXT) is that when we Configure TXEQ continously with less delay than 1sec the Tx Sweep
                    //which applies Tx Pre/ Post cursor values one by one across the Height/ Width ranges, and takes its own time to complete,
                    //FPGA will dead. Keeping Tx FFE to MID + a Sleep for ~1sec seems to solve the issue.
                    //At some point in time , if Tx FFE is not configured prior to Tx sweep, then Tx FFE MIDPOINT has to be introduced into the below workaround
                    //to float Top and Bottom Waterlevels up/ down... 
                    //The farther efforts of resolving this code needs to be revisited less memory allocation, HW changes or avoid use of Tx Sweep.
                    foreach (var ch in txList)
                    {
                        // TxFFE value from H/W registers Callback is restored while tx equalization setting
                        AdvancedTXChSettings_OnAdvancedSettingChanged(ch, loadedConf.advancedAmplitude[ch.ChannelIndex], this, false);
                    }

                    // BUSY is set at the end of this branch. For device ID 4279 the finally below
                    // leaves it untouched, so the state is still BUSY when this handler returns.
                    // The other five IDs get IDLE after a further 2 s blocking sleep.
                    UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
                    
                }
                else
                {
                    //Initialize GUI and don't enable external adapter management
                    InitializeGUI(loadedConf, unsetExternal_ClockSource_OnIntializedGUI);
                }
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to load configuration settings.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                //Give few seconds for GUI to finish initialization
                if (myBoardInfo.deviceID != 4279)
                {
                    // For every device except 4279 the UI thread is blocked for 2 s before IDLE is
                    // set, including after a failed load.
                    System.Threading.Thread.Sleep(2000);

                    UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                }
            }
        }
    }
}
