/*
 * Handles the board's licence key, the busy/idle display state, error insertion on TX channels, TX
 * emulation taps and the RX diagnostics popup. Most event handlers set the GUI state to BUSY,
 * await a hardware call run off the UI thread, copy the board's active configuration back onto the
 * channel, push values into any open TX popup through OnPopupUpdate, and return to IDLE in a
 * finally block. Every change of UpdateGUIState.CurrentState is expected to reach
 * GUIStateFunction, which drives the wait cursor and the pulsing line. Link and channel lists come
 * from the FEC mode mapping, while histogram reads go through a capture mask.
 */
using SELRIRA.CyreRen;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for BaseBoardGUI.UserControl1.xaml
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {
        /// <summary>
        /// The Licensing Event handler
        /// </summary>
        /// <param name="sender"></param>
        private void License_OnLicenseKeyUpdate(string sender)
        {
            // BUSY is set first so the wait cursor and pulsing line show while the key is sent;
            // the finally block returns to IDLE on every path, including the early return below.
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            // After three failed attempts, whether rejected or thrown, no key is tried again and
            // the board is reported as lost, with "License" as the reason.
            if (LicenseTries == 3)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                OnConnectionLost?.Invoke("License");
                return;
            }
            try
            {
                // The board answers the submitted key with an encrypted blob, which is decrypted
                // with material derived from this board's MAC. The MAC string is passed back with
                // the decrypted bytes so that ApplyLicense can bind the licence to it.
                byte[] encryptedData = bertAcqMgr.UpdateLicenseKey(sender);
                string mac = "";
                byte[] d = DecryptTempFunction(encryptedData, ref mac);
                bool l = bertAcqMgr.ApplyLicense(d, mac);
                string ltext;
                if (l)
                    ltext = "License Key Applied.";
                else
                    ltext = "License Key Not Applied.";
                // IDLE is set before the modal message box so the wait cursor is cleared while the
                // user reads it.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show(ltext, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                // A rejected key counts as one of the three allowed tries, just like an exception
                // below.
                if (l == false)
                {
                    LicenseTries++;
                    return;
                }
                // The first decrypted byte enables the FEC popup, and the third byte switches both
                // the JTOL and ITOL measurement tabs on or off. For example, d = {1, x, 0} enables
                // FEC but disables both tabs.
                configUser.FEC_popup.Enabled = d[0] > 0;
                for (int i = 0; i < measView.graph_control.Items.Count; i++)
                {
                    TabItem ftabitem = measView.graph_control.Items[i] as TabItem;
                    if (ftabitem.Header.Equals("JTOL"))
                    {
                        if (d[2] > 0)
                            ftabitem.IsEnabled = true;
                        else
                            ftabitem.IsEnabled = false;
                    }
                    if (ftabitem.Header.Equals("ITOL"))
                    {
                        if (d[2] > 0)
                            ftabitem.IsEnabled = true;
                        else
                            ftabitem.IsEnabled = false;
                    }
                }
                RefreshLicenseState();
                return;
            }
            catch
            {
                // Any failure counts as a try, including a bad hex MAC, a blob whose length is not
                // a whole number of 16-byte blocks, or a short decrypted array.
                LicenseTries++;
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Wrong License Key.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
            finally { UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE; }
        }
        /// <summary>
        /// Returns the AES-CBC decryption of hexlifiedData, using the first 16 bytes of the SHA-512
        /// hash of the board's MAC bytes as the IV. It also hands back the MAC as a hex string with
        /// its separators removed.
        /// </summary>
        private byte[] DecryptTempFunction(byte[] hexlifiedData, ref string macAddress)
        {
            byte[] Encrypted;
            byte[] Key = new byte[16];
            int offset = 0;
            int noBits = 128;
            string macT;
            // MAC STRING Hexlified
            macT = myBoardInfo.GetMAC().Replace(":", "").Replace("-", "");
            macAddress = macT;
            int numChars = macT.Length;
            byte[] MAC = new byte[numChars / 2];
            for (int i = 0; i < numChars; i += 2)
            {
                MAC[i / 2] = Convert.ToByte(macT.Substring(i, 2), 16);
            }
            SHA512Managed hashA = new SHA512Managed();
            // SHA-512 yields 64 bytes, so the BitArray holds 512 bits.
            BitArray hash = new BitArray(hashA.ComputeHash(MAC));
            // Clamps offset into 0..511 and noBits into 1..(512 - offset). With offset 0 and
            // noBits 128, the values stay 0 and 128.
            offset = (offset >= hash.Count) ? hash.Count - 1 : offset < 0 ? 0 : offset;
            noBits = (noBits < 1) ? 1 : (noBits > (hash.Count - offset)) ? (hash.Count - offset) : noBits;
            BitArray pt = new BitArray(hash);
            bool[] tempar = new bool[hash.Count];
            // With offset 0 this loop body never runs, so pt still holds the whole hash.
            for (int i = 0; i < offset; i++)
            {
                for (int j = 0; j < pt.Count; j++)
                    tempar[i] = pt[i + 1];
                tempar[tempar.Length - 1] = false;
                pt = new BitArray(tempar);
            }
            // Truncating to 128 bits keeps the first 16 hash bytes, because BitArray stores byte
            // bits in order starting at each byte's low bit.
            pt.Length = noBits;
            // Rounds the bit count up to whole bytes, so 128 bits gives 16 bytes and 130 bits
            // would give 17. The 16 bytes match the AES block size needed for the IV.
            byte[] catar = new byte[(pt.Count + ((pt.Count % 8 == 0) ? 0 : (8 - pt.Count % 8))) / 8];
            pt.CopyTo(catar, 0);
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.KeySize = Key.Length * 8;
                aesAlg.BlockSize = Key.Length * 8;
                aesAlg.FeedbackSize = Key.Length * 8;
                // With no padding, the input must be an exact multiple of 16 bytes. Otherwise
                // FlushFinalBlock throws, and the licence handler catches this as a wrong key.
                aesAlg.Padding = PaddingMode.None;
                aesAlg.Key = Key;
                aesAlg.IV = catar;
                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                // Create the streams used for decryption. 
                using (MemoryStream msDecrypt = new MemoryStream())
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                    {
                        csDecrypt.Write(hexlifiedData, 0, hexlifiedData.Length);
                        // FlushFinalBlock pushes the last block into msDecrypt before the array is
                        // taken. Without it, the final 16 bytes could be missing.
                        csDecrypt.FlushFinalBlock();
                        csDecrypt.Close();
                    }
                    Encrypted = msDecrypt.ToArray();
                }
            }
            return Encrypted;
        }
        /// <summary>
        /// Loads the Configuration Settings in the GUI view.
        /// </summary>
        /// <returns>Task (via Await) which returns the configuration settings for the boardGUI</returns>
        public async Task<ConfigurationSettings> LoadActiveConfiguration()
        {
            // Runs the blocking board query on a thread-pool thread so the UI thread stays
            // responsive during the await.
            return await Task.Run(() =>
            {
                return bertAcqMgr.GetActiveConfiguration();
            });
        }
        public async Task<TransceiverConfigurationSettings> LoadActiveTransceiverConfig()
        {
            return await Task.Run(() =>
            {
                return bertAcqMgr.GetActiveTransceiverConfig();
            });
        }
        /// <summary>
        /// Event Handler for the Updating of the GUIState variable
        /// </summary>
        /// <param name="old_val"></param>
        /// <param name="new_val"></param>
        public void GUIStateFunction(BOARDGUISTATE old_val, BOARDGUISTATE new_val)
        {
            // INITIALIZING shows the initialization label, and BUSY hides it. Both switch to the
            // loading look, while IDLE hides the label and restores the normal cursor and line.
            switch (new_val)
            {
                case BOARDGUISTATE.INITIALIZING:
                    {
                        lbl_Initialization.Visibility = Visibility.Visible;
                        LoadingState(false);
                        break;
                    }
                case BOARDGUISTATE.IDLE:
                    {
                        lbl_Initialization.Visibility = Visibility.Collapsed;
                        LoadingState(true);
                        break;
                    }
                case BOARDGUISTATE.BUSY:
                    {
                        lbl_Initialization.Visibility = Visibility.Collapsed;
                        LoadingState(false);
                        break;
                    }
                default:
                    break;
            }
            // Listeners are told about the change after the local visuals have been updated, and
            // this happens for every state, including ones the switch ignores.
            OnGUIStateUpdate?.Invoke(old_val, new_val);
        }
        private void LoadingState(bool isActive)
        {
            // Setting the override cursor to null restores the normal per-element cursors, while
            // Cursors.Wait forces the wait cursor over the whole application.
            Mouse.OverrideCursor = isActive ? null : Cursors.Wait;
            DoubleAnimation aline = new DoubleAnimation();
            if (!isActive)
            {
                aline.BeginTime = TimeSpan.FromSeconds(0.1);
                aline.Duration = new Duration(TimeSpan.FromSeconds(1));
                aline.From = 0;
                aline.To = 1;
                aline.RepeatBehavior = RepeatBehavior.Forever;
                aline.AutoReverse = true;
                // Fades LineColor between 0 and 1 every second, in both directions, starting after
                // 0.1 s, until another animation replaces it.
                LineColor.BeginAnimation(Canvas.OpacityProperty, aline);
            }
            else
            {
                aline.BeginTime = TimeSpan.FromSeconds(0.1);
                // BeginAnimation replaces the endless pulse on the same property. A 1-to-1
                // animation is used to stop the pulse and leave the line fully opaque.
                aline.From = 1;
                aline.To = 1;
                LineColor.BeginAnimation(Canvas.OpacityProperty, aline);
            }
        }

        public void PopulateMeasurementsView(SIGMODULATION modulation, FECMODE mode, int nChannels)
        {
        }

        /// <summary>
        /// Updates the Error insertion marker on the TX configuration viewtabs
        /// </summary>
        /// <param name="channel"></param>
        public async void UpdateErrorInsertionStatus(BaseChannel channel)
        {
            TxChannel txchan = channel as TxChannel;
            if (txchan == null)
            {
                return;
            }

            // The hardware stop is requested only for an on-demand TX channel whose insertion flag
            // is already off and which is not in OPTIMAL calibration. Any other channel type or
            // state is left as it is.
            if (txchan.IsOnDemandMode && txchan.ErroIns_IsEnabled == false && txchan.CalMode != TxChannel.TXCALMODE.OPTIMAL)
            {
                await StopErrorInsertionAsync(channel.IndexChannel, true);
                channel.ErroIns_IsEnabled = false;
            }
        }
        /// <summary>
        /// Calculates the error insertion rate for the channel
        /// </summary>
        /// <param name="chan"></param>
        /// <returns></returns>
        protected virtual double CalculateErrorInsertionRate(TxChannel chan)
        {
            // gap is the number of errored bits per pattern unit, and it divides the spacing
            // below. Patterns not listed for the current modulation keep 1.
            int gap = 1;

            switch (configUser.ChMode)
            {
                case SIGMODULATION.NRZ:
                    switch (chan.AdvancedErrorPattern)
                    {
                        case ERRORPATTERN.ONEEVERYBIT:
                            gap = 1;
                            break;
                        case ERRORPATTERN.ONEEVERYOTHERBIT:
                            gap = 1;
                            break;
                        case ERRORPATTERN.TWOCONSECUTIVEBITS:
                            gap = 2;
                            break;
                        case ERRORPATTERN.WORD00_1N:
                            gap = 64;
                            break;
                        case ERRORPATTERN.WORD11_A1:
                            gap = 64;
                            break;
                        case ERRORPATTERN.WORD11_1N:
                            gap = 128;
                            break;
                    }

                    break;
                case SIGMODULATION.PAM4:
                    if (chan.AdvancedErrorPattern == ERRORPATTERN.ONEEVERYBIT)
                    {
                        gap = 2;
                    }

                    if (chan.AdvancedErrorPattern == ERRORPATTERN.WORD00_1N)
                    {
                        gap = 128;
                    }

                    break;
            }

            // Computes the bits between errors and converts them to an error rate per microsecond.
            // Example: (MaxValueError + 1) / 2 = 100, AdvancedErrorGap = 9, gap = 1 gives 1000
            // bits; at a LineRate of 25 (Gb/s) this is 0.04 µs, so the rate returned is 25.
            var bits = (MaxValueError + 1) / 2 * (chan.AdvancedErrorGap + 1) / gap;
            var time = (bits / (configUser.LineRate * 1e9)) * 1e6;
            return 1 / time;
        }
        /// <summary>
        /// Gets the channels from the selected FECmode
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="links"></param>
        /// <returns></returns>
        private List<int> GetEnabledChannels(FECMODE mode, List<int> links = null)
        {
            List<int> channelsEnabled = new List<int>();
            // An unmapped FEC mode returns an empty list.
            if (MeasurementDetails.FECModeMapping.ContainsKey(mode))
            {
                FECModeInfo fecMode = MeasurementDetails.FECModeMapping[mode];

                // channelList maps each link index to the channel indices it uses, for the current
                // channel count, link count and modulation.
                Dictionary<int, List<int>> channelList = fecMode.GetChannels(nChannels, nLinks, configUser.ChMode);
                if (links != null)
                {
                    // Link indices missing from the map are skipped, and a link listed twice adds
                    // its channels twice.
                    for (int i = 0; i < links.Count; i++)
                    {
                        if (channelList.ContainsKey(links[i]))
                        {
                            channelsEnabled.AddRange(channelList[links[i]]);
                        }
                    }
                }
                else
                {
                    // With no link filter, channels from every link are joined in the map's order.
                    foreach (var l in channelList.Values)
                    {
                        channelsEnabled.AddRange(l);
                    }
                }

            }
            return channelsEnabled;
        }
        /// <summary>
        /// Gets the enabled links from the selected FECMode
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="selectedChannels"></param>
        /// <returns></returns>
        private List<int> GetEnabledLinks(FECMODE mode, List<int> selectedChannels)
        {
            List<int> linksEnabled = new List<int>();
            if (MeasurementDetails.FECModeMapping.ContainsKey(mode))
            {
                FECModeInfo fecMode = MeasurementDetails.FECModeMapping[mode];

                var allCHnannels = fecMode.GetChannels(nChannels, nLinks, configUser.ChMode);
                foreach (var channel in allCHnannels)
                {
                    // A link counts as enabled only when every one of its channels is in
                    // selectedChannels. A link with no channels always counts, because Except
                    // leaves nothing.
                    if (!channel.Value.Except(selectedChannels).Any())
                    {
                        linksEnabled.Add(channel.Key);
                    }
                }
            }

            // The count is stored as a side effect and is set to 0 when the mode is unmapped.
            EnabledLinksCount = linksEnabled.Count;
            return linksEnabled;
        }
        /// <summary>
        /// Asynchronously requests histogram values for one channel for each channel registered
        /// with the board.
        /// </summary>
        /// <param name="enabledChannels">Channels that are currently active so that we can
        /// use the HW support for grabbing all histograms simultaneously.</param>
        /// <returns>Histogram data</returns>
        protected async Task<HistogramData[]> GetHistogramDataAsync(ushort enabledChannels)
        {
            // Starts one hardware capture for all requested channels. The returned mask says which
            // channels actually captured data.
            ushort actual = await Task.Run(() =>
            {
                return bertAcqMgr.CaptureHistogramData(enabledChannels);
            });
            // Waits 300 ms after the capture before reading any channel.
            await Task.Delay(300);
            // The result always holds 16 slots. A slot that is beyond nChannels or not set in the
            // returned mask keeps a zeroed 256-entry values buffer.
            HistogramData[] data = new HistogramData[16];
            for (int i = 0; i < data.Length; i++)
            {
                data[i].values = new uint[256];
                // Example: with actual = 6 (binary 0110) and nChannels = 4, only channels 1 and 2
                // are read back.
                if (i < nChannels && (actual & (1 << i)) != 0)
                {
                    // Each read is awaited before the loop moves on, so the lambda sees the
                    // current i and the reads run one at a time.
                    data[i] = await Task.Run(() =>
                    {
                        return bertAcqMgr.ReadHistogramData(i);
                    });
                }
            }

            return data;
        }

        /// <summary>
        /// Opens the RX diagnostics with the tabs the firmware offers: FFE taps and SNR follow the
        /// monitor worker's diagnostics while the popup is open; Update reads the histograms.
        /// </summary>
        private void RxChannel_OnRxDiagnosticsPressed(RxChannel channel)
        {
            List<DIAGNOSTICSMEASUREMENTS> supported = new List<DIAGNOSTICSMEASUREMENTS>();
            // A diagnostics tab is offered only when the firmware reports at least one channel, or
            // at least one true SNR flag, for it.
            if (myFWOptions.FFETapsAvailableChannels != null && myFWOptions.FFETapsAvailableChannels.Count > 0)
                supported.Add(DIAGNOSTICSMEASUREMENTS.FFETAPS);
            if (myFWOptions.SNRAvailability != null && myFWOptions.SNRAvailability.Any(available => available))
                supported.Add(DIAGNOSTICSMEASUREMENTS.SNR);
            if (myFWOptions.HistogramAvailableChannels != null && myFWOptions.HistogramAvailableChannels.Count > 0)
                supported.Add(DIAGNOSTICSMEASUREMENTS.HISTOGRAM);

            RxDiagnosticsPopup popup = new RxDiagnosticsPopup
            {
                SupportMeasurements = supported.ToArray(),
                channelNumber = nChannels,
                rxChannel = channel,
                xValueNumber = HistogramValueNumber,
                AvailableHistogramChannels = myFWOptions.HistogramAvailableChannels ?? new List<int>(),
                AvailableFFEChannels = myFWOptions.FFETapsAvailableChannels ?? new List<int>()
            };
            // Diagnostic frames are forwarded only while the monitor worker marks them as
            // diagnostics-enabled.
            MonitorBackgroundWorker.MonitorBackgroundWorkerEventHandler forward = values =>
            {
                if (values.DiagnosticsEnabled)
                    popup.UpdateData(values.diagsValues);
            };
            popup.OnDiagnosticsStart += () =>
            {
                try
                {
                    // Diagnostics are enabled before subscribing. If enabling throws, forward is
                    // never attached and the user gets an error message instead.
                    monitorBW.EnableDiagnostics();
                    monitorBW.OnMonitorUpdate += forward;
                }
                catch (MonitorException ex)
                {
                    Logger.Log(ex, ipString);
                    MessageBoxUserControl.Show("Failed to start the diagnostics!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            };
            popup.OnHistogramUpdate += async sender =>
            {
                ushort mask = 0;
                // Builds a bit mask of histogram channels, so channels 0 and 2 give 1 + 4 = 5.
                // Only channel indices 0 to 15 fit into the ushort.
                foreach (int ch in popup.AvailableHistogramChannels)
                    mask |= (ushort)(1 << ch);
                try
                {
                    sender.UpdateData(await GetHistogramDataAsync(mask));
                }
                catch (BertAcquisitionManagerException ex)
                {
                    Logger.Log(ex, ipString);
                    MessageBoxUserControl.Show("Failed to read the histogram!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            };
            ShowChannelPopup(popup, null, () =>
            {
                // The callback passed to ShowChannelPopup detaches forward and stops diagnostics
                // only if they are running. Detaching a handler that was never attached has no
                // effect.
                monitorBW.OnMonitorUpdate -= forward;
                try
                {
                    if (monitorBW.DiagnosticsEnabled)
                        monitorBW.StopDiagnostics();
                }
                catch (MonitorException ex)
                {
                    Logger.Log(ex, ipString);
                }
            });
        }
        /// <summary>
        /// Gets the maximum bit rate of the error insertion depending
        /// on the modulation.
        /// </summary>
        /// <returns>Maximum error rate value</returns>
        protected virtual double GetErrorInsertionMaxRatio()
        {
            double maxRate = 0;
            switch (configUser.ChMode)
            {
                case SIGMODULATION.NRZ:
                    // NRZ allows 32768 and PAM4 allows 16384, while any other modulation returns
                    // 0.
                    maxRate = 1 << 15;
                    break;
                case SIGMODULATION.PAM4:
                    maxRate = 1 << 14;
                    break;
            }
            return maxRate;
        }

        protected async void OptimalTXChSettings_OnErrorInjection(BaseChannel channel, double rate)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                int idx = channel.IndexChannel;
                // The rate is written first, then the board's active configuration is read back,
                // so the channel's state, gap, duration and pattern reflect what the hardware
                // accepted.
                await SetErrorRateAsync(idx, rate, true);
                ConfigurationSettings confSettings = await LoadActiveConfiguration();
                // All four arrays are indexed by the channel's index, so each must have an entry
                // for it.
                channel.ErroIns_IsEnabled = confSettings.errorState[idx];
                channel.AdvancedErrorGap = confSettings.gap[idx];
                channel.AdvancedErrorDuration = confSettings.duration[idx];
                channel.AdvancedErrorPattern = confSettings.errorModes[idx];
                // OptimalErrorRate keeps the requested rate, while the popup below shows
                // ActualErrorRate rounded to three decimals, so 12.34567 is shown as 12.346.
                channel.OptimalErrorRate = rate;

                OnPopupUpdate?.Invoke(popup =>
                {
                    TXChConfigControl control = popup.contentPresenter.Content as TXChConfigControl;
                    if (control != null)
                    {
                        control.OptimalTXChSettings.optimalErrorInsertion.ActualRange = Math.Round(ActualErrorRate, 3);
                    }
                });
            }
            catch (ErrorInsertionException)
            {
                OnPopupUpdate?.Invoke(popup =>
                {
                    // On failure, the optimal panel's error-insertion checkbox is cleared so it
                    // does not claim that insertion is running.
                    TXChConfigControl control = popup.contentPresenter.Content as TXChConfigControl;
                    if (control != null)
                    {
                        control.OptimalTXChSettings.optimalErrorInsertion.ErrorInsertionChecked = false;
                    }
                });
                // IDLE is set before the modal message so the wait cursor is cleared; the finally
                // block sets it again.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to insert error!",
                    "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally { UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE; }
        }

        protected async void AdvancedTXChSettings_OnErrorInjected(BaseChannel channel, ErrorStruct error)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                int idx = channel.IndexChannel;
                // Writes the advanced error pattern, then re-reads the active configuration so the
                // channel fields follow the board rather than the requested values.
                await SetErrorPatternAsync(idx, error, true);
                ConfigurationSettings confSettings = await LoadActiveConfiguration();
                channel.ErroIns_IsEnabled = confSettings.errorState[idx];
                channel.AdvancedErrorGap = confSettings.gap[idx];
                channel.AdvancedErrorDuration = confSettings.duration[idx];
                channel.AdvancedErrorPattern = confSettings.errorModes[idx];
            }
            catch (ErrorInsertionException)
            {
                // On failure, the channel's insertion flag is cleared.
                channel.ErroIns_IsEnabled = false;
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to insert error!",
                    "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally { UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE; }
        }

        protected async void OnErrorInjectionStopped(BaseChannel channel)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                await StopErrorInsertionAsync(channel.IndexChannel, true);
                // The flag is cleared only after the hardware stop succeeds, so a failed stop
                // leaves the channel shown as inserting.
                channel.ErroIns_IsEnabled = false;
            }
            catch (ErrorInsertionException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to stop error insertion!",
                    "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally { UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE; }
        }

        protected async void AdvancedTXChSettings_OnAdvTXEmulationFromSPARAM(BaseChannel channel, string filePath, PATTERN txpattern, bool invert)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            var chan = channel as TxChannel;
            if (chan == null)
            {
                throw new System.Exception();
            }
            try
            {
                // Taps are computed from the S-parameter file for this channel's index and
                // assigned before the pattern fields. The popup below then reads the main tap,
                // emphasis, eye and scaling values from the channel.
                chan.Taps = await GetTXEmulationTaps(filePath, channel.IndexChannel);
                channel.PatternType = txpattern;
                channel.PatternInvert = invert;

                OnPopupUpdate?.Invoke(popup =>
                {
                    TXChConfigControl control = popup.contentPresenter.Content as TXChConfigControl;
                    if (control != null)
                    {
                        control.AdvancedTXChSettings.TxPattern = channel.PatternType;
                        control.AdvancedTXChSettings.PatternInvert = channel.PatternInvert;
                        control.AdvancedTXChSettings.AdvMainTap = chan.MainTap;
                        control.AdvancedTXChSettings.AdvPreEmphasis = chan.PreEmphasis;
                        control.AdvancedTXChSettings.AdvPostEmphasis = chan.PostEmphasis;
                        control.AdvancedTXChSettings.AdvInnerEye = chan.InnerEye;
                        control.AdvancedTXChSettings.AdvOuterEye = chan.OuterEye;
                        control.AdvancedTXChSettings.AdvScaling = chan.Scaling;

                        // Both the advanced and the optimal panels get the new pattern and
                        // inversion so the two tabs stay consistent.
                        control.OptimalTXChSettings.TxPattern = channel.PatternType;
                        control.OptimalTXChSettings.PatternInvert = channel.PatternInvert;

                        control.AdvancedTXChSettings.AdvTaps = chan.Taps.ToArray();
                    }
                });

                // Refreshes the channel's amplitude display after the popup update, once the new
                // taps are on the channel.
                chan.RefreshAmplitudeDisplay();
            }
            catch (Exception ex) when (ex is ConfigurationException || ex is TXEmulationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply settings!",
                    "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally { UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE; }
        }

        protected async void AdvancedTXChSettings_OnAdvSetTXEmulationFromNyQuist(BaseChannel channel, double emulationdBValue, PATTERN txpattern, bool invert)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                TxChannel chan = channel as TxChannel;
                // Same flow as the S-parameter handler, except the taps are derived from a dB
                // value for this channel instead of from a file.
                chan.Taps = await GetTXEmulationTaps(emulationdBValue, channel.IndexChannel);
                channel.PatternType = txpattern;
                channel.PatternInvert = invert;

                OnPopupUpdate?.Invoke(popup =>
                {
                    TXChConfigControl control = popup.contentPresenter.Content as TXChConfigControl;
                    if (control != null)
                    {
                        control.AdvancedTXChSettings.TxPattern = channel.PatternType;
                        control.AdvancedTXChSettings.PatternInvert = channel.PatternInvert;
                        control.AdvancedTXChSettings.AdvMainTap = chan.MainTap;
                        control.AdvancedTXChSettings.AdvPreEmphasis = chan.PreEmphasis;
                        control.AdvancedTXChSettings.AdvPostEmphasis = chan.PostEmphasis;
                        control.AdvancedTXChSettings.AdvInnerEye = chan.InnerEye;
                        control.AdvancedTXChSettings.AdvOuterEye = chan.OuterEye;
                        control.AdvancedTXChSettings.AdvScaling = chan.Scaling;

                        control.OptimalTXChSettings.TxPattern = channel.PatternType;
                        control.OptimalTXChSettings.PatternInvert = channel.PatternInvert;

                        control.AdvancedTXChSettings.AdvTaps = chan.Taps.ToArray();
                    }
                });
                // Refreshes the channel's amplitude display after the popup update, once the new
                // taps are on the channel.
                chan.RefreshAmplitudeDisplay();
            }
            catch (Exception ex) when (ex is ConfigurationException || ex is TXEmulationException)
            {
                // Only configuration and emulation errors are reported here. IDLE is set before
                // the message, and the finally block sets it again.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply settings!",
                    "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally { UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE; }
        }
    }
}
