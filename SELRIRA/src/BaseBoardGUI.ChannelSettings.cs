/*
 * Fills a TX or RX channel popup from the channel model and the firmware options when it opens,
 * and handles what the popup and the PM/FM popup send back. Most handlers mark the view BUSY,
 * await a board write, update the channel model or toolbar only after that write returns, show a
 * message on the expected exception type and go back to IDLE in finally. Apply-to-all builds one
 * settings object from the popup's channel, then reads the board's active configuration again and
 * redraws the whole view from it. TX optimization is done in two steps: a reset first, then
 * Optimize.
 */
using IXROREL.BERT2;
using SELRIRA.CyreRen;
using SELRIRA.CyreRen.ML4079ELN;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.GUI_Elements.TransceiverControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// The channel popups: what a TX or RX popup offers and shows when it opens, and the handlers
    /// of its apply-to-all, CTLE, RX auto-detect and TX optimization controls and of the PM/FM
    /// popup's settings.
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {
        #region Popup contents
        /// <summary>
        /// The TX popup offers the firmware's TX patterns and starts from the channel's pattern,
        /// amplitude (within its calibrated range), taps, noise, emulation, TX optimization and
        /// error insertion.
        /// </summary>
        private void LoadTxPopup(TXChConfigControl content, TxChannel channel)
        {
            // The popup has an optimal and an advanced tab, and the shared settings are written to
            // both so either tab opens on the same pattern, invert, chip and noise state.
            ALTEVIK_OptimalTXChSettings optimal = content.OptimalTXChSettings;
            ALTEVIK_AdvancedTXChSettings advanced = content.AdvancedTXChSettings;

            // With no firmware options or no TX pattern list, the selector gets an empty list
            // rather than throwing.
            optimal.SupportedPatterns = new ObservableCollection<PATTERN>(myFWOptions?.SupportedTXPatterns ?? new List<PATTERN>());
            advanced.SupportedPatterns = optimal.SupportedPatterns;
            optimal.TxPattern = advanced.TxPattern = channel.PatternType;
            optimal.PatternInvert = advanced.PatternInvert = channel.PatternInvert;
            // The pattern editors read the channel when they load, and the chip picks their presets.
            optimal.UserDefinedPatterns.Channel = advanced.UserDefinedPatterns.Channel = channel;
            optimal.ChipType = advanced.ChipType = ChipType;
            optimal.IsNoiseInjectionVisible = advanced.IsNoiseInjectionVisible = NoiseModulationAvailable;
            optimal.IsNoiseInjectionEnabled = advanced.IsNoiseInjectionEnabled = channel.NoiseInjectionEnabled;

            // The slider bounds come from the channel's calibrated amplitude range and are set
            // before the amplitude, so the slider already holds the range the value belongs to.
            optimal.Scaling_slider.MinVal = channel.AmplitudeRange.min;
            optimal.Scaling_slider.MaxVal = channel.AmplitudeRange.max;
            optimal.CalAmplitude = channel.ChannelAmplitude;

            advanced.AdvMainTap = channel.MainTap;
            advanced.AdvPreEmphasis = channel.PreEmphasis;
            advanced.AdvPostEmphasis = channel.PostEmphasis;
            advanced.AdvScaling = channel.Scaling;
            advanced.AdvInnerEye = channel.InnerEye;
            advanced.AdvOuterEye = channel.OuterEye;
            // Taps are taken only when the channel holds at least 21, the same count the
            // optimization reset sends. A shorter or missing array leaves the tab's own taps.
            // ToArray gives the tab its own array instead of the channel's.
            if (channel.Taps != null && channel.Taps.Length >= 21)
                advanced.AdvTaps = channel.Taps.ToArray();
            advanced.EmulationModeEnabled = channel.EmulationEnabled;
            // Only a loss other than 0 dB is ever sent, so 0 means none was applied. The choice
            // comes after it, so S-parameters shows the "0" its radio button writes.
            if (channel.AdvancedEmulationNyQuistTextValue != 0)
                advanced.advancedEmulations.NyquistTextDisplay = channel.AdvancedEmulationNyQuistTextValue.ToString();
            advanced.advancedEmulations.NyquistRdbChecked = channel.AdvancedEmulationNyQuistRdbChecked;
            advanced.advancedEmulations.SParamRdbChecked = channel.AdvancedEmulationSParamRdbChecked;
            // These flags let the tab show whether a reset has run on this channel; the reset
            // handler below sets both.
            advanced.IsOptimizationEnabled = channel.TxOptimizationEnabled;
            advanced.IsOptimizationReset = channel.IsOptimizationReset;

            // The bit-count error insertion belongs to the ML4079ELN, the pattern insertion to the
            // other boards.
            bool bitCount = this is ML4079ELN_GUI;
            // Exactly one of the two error insertion panels is visible: the bit-count panel on an
            // ML4079ELN_GUI, the pattern panel on any other view.
            advanced.VisibleErrorInsertion = !bitCount;
            advanced.VisibleErrorInsertionELN = bitCount;
            // NRZ channels take the NRZ insertion list and every other mode takes the PAM list.
            // With no options or no list the result is null and the tab keeps its own patterns.
            ERRORPATTERN[] errorPatterns = (channel.ChannelMode == SIGMODULATION.NRZ ? myFWOptions?.SupportedNRZErrorInsertions : myFWOptions?.SupportedPAMErrorInsertions)?.ToArray();
            if (errorPatterns != null)
                advanced.advancedErrorInsertion.AvailableErrorPattern = errorPatterns;
            // The tab that opens shows the error insertion as a tab change does, and the
            // user-defined editor follows a user-defined pattern.
            ShowErrorInsertion(content, channel);
            // For example, PATTERN.USER_DEFINED shows the editor group on both tabs; any other
            // pattern hides it on both.
            optimal.ShowUserDefinedGroupBox = advanced.ShowUserDefinedGroupBox = channel.PatternType == PATTERN.USER_DEFINED;
        }

        /// <summary>
        /// The RX popup offers the firmware's RX patterns and DSP modes, CTLE where the firmware
        /// has it and auto-detect where the board has it, and starts from the channel's settings.
        /// </summary>
        private void LoadRxPopup(RXChConfigControl content, RxChannel channel)
        {
            // Same empty-list fallback as the TX popup when the firmware options or the RX pattern
            // list are missing.
            content.SupportedPatterns = new ObservableCollection<PATTERN>(myFWOptions?.SupportedRXPatterns ?? new List<PATTERN>());
            content.RxPattern = channel.PatternType;
            content.PatternInvert = channel.PatternInvert;
            // IsRxAutoDetect is virtual and false in this class, so auto-detect stays hidden
            // unless a derived view returns true.
            content.ShowAutoDetect = IsRxAutoDetect;

            // The modes are turned into an array once, so the popup and every checkbox test below
            // read the same set.
            DSPMODE[] modes = (myFWOptions?.DSPmodes ?? new List<DSPMODE>()).ToArray();
            // True when any firmware DSP mode's integer value appears in the given list.
            Func<int[], bool> offers = values => modes.Any(m => values.Contains((int)m));
            content.DSPModes = modes;
            // With no modes at all, the DFE option group is hidden and every checkbox test below
            // is false too.
            content.ShowDFEOptions = modes.Length > 0;
            // Example: firmware modes with values 0 and 7 show DFE and RC (7 is in both lists) and
            // hide LDEQ, BWE and MLSE.
            content.ShowDFECheckbox = offers(new[] { 4, 7, 12, 13, 14, 15, 18, 21, 22, 23 });
            content.ShowRCCheckbox = offers(new[] { 2, 3, 6, 7, 10, 11, 14, 15, 17, 20, 21, 23 });
            content.ShowLDEQCheckbox = offers(new[] { 1, 3, 9, 11 });
            content.ShowBWECheckbox = offers(new[] { 5, 6, 12, 14, 19, 20, 22, 23 });
            content.ShowMLSECheckbox = offers(new[] { 16, 17, 18, 19, 20, 21, 22, 23 });
            content.DSPModeValue = channel.DSPModeValue;
            // A missing options record collapses the CTLE option, just as a firmware that reports
            // no CTLE does.
            content.RxCTLEOptionVisibilty = myFWOptions != null && myFWOptions.CTLEAvailability ? Visibility.Visible : Visibility.Collapsed;
            content.CTLEValue = channel.CTLEValue;

            // The Transceiver tab starts from the lane settings the board accepted.
            RX_TransceiverChannelControl transceiver = content.TransceiverRXSettings;
            transceiver.IsPolarityFlipped = channel.IsPolarityFlipped;
            transceiver.IsOutputDisabled = channel.IsOutputDisabled;
            transceiver.IsSquelchDisabled = channel.IsSquelchDisabled;
            transceiver.Amplitude = channel.Amplitude;
            transceiver.PreCursor = channel.PreCursor;
            transceiver.PostCursor = channel.PostCursor;
        }
        #endregion

        #region Apply to all channels
        /// <summary>
        /// Applies the settings of the popup's TX channel (the popup is the sender) to every TX
        /// channel, then shows what the board holds.
        /// </summary>
        private async void PopupContent_OnAllTxChannelsApplied(object sender)
        {
            // BUSY comes first: the tile click handlers return at once while BUSY, so no other
            // popup opens during the write.
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The values come from the channel model, which holds what this popup's own
                // handlers have already applied to that channel.
                TxChannel channel = ((TXChConfigControl)sender).AssociatedChannel;
                await ApplyToAllTxChannelsAsync(new ConfigurationSettingForAllTX
                {
                    txPattern = new PatternConfig { pattern = channel.PatternType, invert = channel.PatternInvert },
                    amplitude = channel.ChannelAmplitude,
                    advancedAmplitude = new AdvancedAmplitude
                    {
                        mainTap = channel.MainTap, preEmphasis = channel.PreEmphasis, postEmphasis = channel.PostEmphasis,
                        innerLevel = channel.InnerEye, outterLevel = channel.OuterEye, scalingLevel = channel.Scaling, taps = channel.Taps
                    },
                    txEnable = channel.IsChannelEnabled
                });
                // Every tile is redrawn from what the board now reports. Passing true keeps the
                // external clock source as the user set it instead of following the line rate.
                InitializeGUI(await LoadActiveConfiguration(), true);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply the settings to all TX channels!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                // IDLE is restored on success and on failure alike. Exceptions other than
                // ConfigurationException are not caught here.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Applies the settings of the popup's RX channel (the popup is the sender) to every RX
        /// channel, then shows what the board holds.
        /// </summary>
        private async void PopupContent_OnAllRxChannelApplied(object sender)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The RX popup exposes its channel as Channel, not AssociatedChannel as the TX
                // popup does.
                RxChannel channel = ((RXChConfigControl)sender).Channel;
                // Only pattern, invert, DSP mode, CTLE and enable state are copied to the other
                // channels; the transceiver lane settings are not.
                await ApplyToAllRxChannelsAsync(new ConfigurationSettingForAllRX
                {
                    rxPattern = new PatternConfig { pattern = channel.PatternType, invert = channel.PatternInvert },
                    DSPmode = channel.DSPModeValue,
                    CTLE = channel.CTLEValue,
                    rxEnable = channel.IsChannelEnabled
                }, true);
                InitializeGUI(await LoadActiveConfiguration(), true);
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply the settings to all RX channels!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }
        #endregion

        #region RX front end
        private async void RXChConfigControl_OnCTLEValueChanged(RxChannel channel, int ctle)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The board is written first, and the channel takes the new CTLE only when the
                // write returns. A failed write leaves the tile and later popups on the old value.
                await setCTLEAsync(channel.IndexChannel, ctle, true);
                channel.CTLEValue = ctle;
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to set CTLE!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        private async void RXChConfigControl_OnRxAutoDetectChanged(RxChannel channel, bool autoDetect)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // Task.Run keeps the driver call off the UI thread. Its failures arrive as
                // BertAcquisitionManagerException, so the catch differs from the configuration
                // handlers. No channel field records the choice here.
                await Task.Run(() => bertAcqMgr.RXautodetect(channel.IndexChannel, autoDetect, autoDetect));
            }
            catch (BertAcquisitionManagerException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to set RX auto-detect!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }
        #endregion

        #region TX optimization
        /// <summary>
        /// Reset clears the transmitters' optimization taps and starts collecting the receivers'
        /// FFE taps, which Optimize then sends (ConfigureRxBCS).
        /// </summary>
        private async void AdvancedTXChSettings_OnTxOptimizationResetClicked(BaseChannel channel, object sender)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The reset and the monitor switch run in one background task, so a
                // MonitorException is filtered together with TXOptimizationException. The channel
                // and popup flags are set only if the whole task finishes.
                await Task.Run(() =>
                {
                    // A 21-element array of zeros, the tap count the TX popup expects, is sent as
                    // the optimization taps.
                    bertAcqMgr.SetTXOptimization(new short[21]);
                    monitorBW.IsOptimizationEnabled = true;
                    monitorBW.EnableDiagnostics();
                });
                ((TxChannel)channel).IsOptimizationReset = true;
                ((ALTEVIK_AdvancedTXChSettings)sender).IsOptimizationReset = true;
            }
            catch (Exception ex) when (ex is TXOptimizationException || ex is MonitorException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to reset the TX optimization!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        private void AdvancedTXChSettings_OnTxOptimizationClicked(BaseChannel channel, object sender)
        {
            // This handler sets no busy state itself and calls ConfigureRxBCS with both flags
            // true.
            ConfigureRxBCS(true, true);
        }
        #endregion

        #region PM/FM popup
        /// <summary>
        /// Unlike the popup setters below, this toggle doesn't mark the view BUSY; it only switches
        /// modulation on or off.
        /// </summary>
        private async void ConfigUser_OnPmIconChanged(bool enable, PhaseModulationParams pm)
        {
            try
            {
                // The ushort follows the flag: enable true sends 1, false sends 0. The same call
                // serves the phase jitter switch.
                await SetPhaseModulationAsync(enable, (ushort)(enable ? 1 : 0), true);
            }
            catch (ConfigurationException)
            {
                MessageBoxUserControl.Show("Failed to change phase modulation!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        private async void ConfigUser_OnFmIconChanged(bool enable, FrequencyModulationParams fm)
        {
            try
            {
                // Same on/off mapping as the PM icon, for frequency modulation.
                await SetFrequencyModulationAsync(enable, (ushort)(enable ? 1 : 0), true);
            }
            catch (ConfigurationException)
            {
                MessageBoxUserControl.Show("Failed to change frequency modulation!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// Sends the phase modulation settings of the PM/FM popup and keeps them for its next
        /// opening.
        /// </summary>
        private async void PhaseModulation_OnPMSetter(PhaseModulationParams pm)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // The eight writes run in order, each awaited, and only the last passes true. A
                // failure partway stops the sequence: earlier values stay on the board while
                // configUser keeps the old parameters.
                await SetPhaseModulationAmplitudeAsync(pm.PMAmplitude);
                await SetPhaseModulationFrequencyAsync(pm.PMFrequency);
                await SetPhaseModulationRJAsync(pm.PMRJEnabled);
                await SetPhaseModulationRJAmplitudeAsync(pm.PMRJAmplitude);
                await SetPhaseModulationShiftAsync(pm.PMShifter);
                await SetPhaseModulationPRBSAmplitudeAsync(pm.PRBSAmplitude);
                await SetPhaseModulationDataSwingAsync(pm.PMSwing);
                await SetPhaseModulationDataPatternAsync(pm.PMPattern, true);
                // The parameters are stored only after all eight writes succeed, so the popup
                // reopens on values the board accepted.
                configUser.PhaseModulationParam = pm;
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply phase modulation settings!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// Sends the frequency modulation settings of the PM/FM popup and keeps them for its next
        /// opening.
        /// </summary>
        private async void FrequencyModulation_OnFMSetter(FrequencyModulationParams fm)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // Five writes in order, and only the shift passes true; a failure stops the rest,
                // as in the PM setter.
                await SetFrequencyModulationAmplitudeAsync(fm.FMAmplitude);
                await SetFrequencyModulationFrequencyAsync(fm.FMFrequency);
                await SetFrequencyModulationRJAsync(fm.FMRJEnabled);
                await SetFrequencyModulationRJAmplitudeAsync(fm.FMRJAmplitude);
                await SetFrequencyModulationShiftAsync(fm.FMShifter, true);
                // Kept for the next opening only after every write returned.
                configUser.FrequencyModulationParam = fm;
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply frequency modulation settings!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }
        #endregion
    }
}
