/*
 * Runs a board control's channel popup editors and decides which measurement views and controls
 * the board shows. On a TX tab change, channel state is reloaded from the board's active and
 * transceiver configurations into the TxChannel and then pushed to the popup through the
 * OnPopupUpdate event. An RX DSP change is sent to the board before the channel records it. The
 * FEC mode list and a per-view map of channels and controls are built from the user configuration,
 * firmware options, device ID and chip type. Both popup handlers mark the GUI BUSY while they work
 * and set it back to IDLE in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SELRIRA.GUI_Elements;
using IXROREL.BERT2;
using System.Threading;
using System.Xml.Serialization;
using System.Linq.Expressions;
using SELRIRA.CyreRen;
using SELRIRA.GUI_Elements.BoardModel;
using System.Windows.Documents;
using SELRIRA.GUI_Elements.Interfaces;

namespace SELRIRA
{
    /// <summary>
    /// Generic user control of a M1 board
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {
        #region Popup Edit Controls

        //Pop-Up Editing Panels - custom controls

        
        protected async void PopupContent_OnTabChange(object sender, TxChannel chan)
        {
          
            try
            {
                // BUSY is set before any board call, and the finally block always sets IDLE,
                // including when a ConfigurationException is swallowed below.
                UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
                // The channel's index selects its entry in every per-channel array read from the
                // active and transceiver configurations below.
                int idx = chan.IndexChannel;

                // The amplitude is written to the board only in optimal mode with a valid
                // calibration; in every other case the hardware amplitude is left as it is.
                if (chan.CalMode == TxChannel.TXCALMODE.OPTIMAL
                  && chan.CalibrationIsValid)
                {
                    // Clamps the channel amplitude into its allowed range before sending it. For
                    // example, with min 100 and max 800, an amplitude of 900 becomes 800 and 50
                    // becomes 100.
                    int tEnd = Math.Max(chan.AmplitudeRange.min, Math.Min(chan.ChannelAmplitude, chan.AmplitudeRange.max));
                    // The value sent here comes from the channel before the reload below, which
                    // later replaces ChannelAmplitude with the stored configuration value.
                    await setAmplitudeAsync(idx, tEnd, true);
                }

                // Transceiver settings are copied only for channels in transceiver mode, and never
                // when isALB2 is set.
                if (chan.isTransceiverMode && !isALB2)
                {
                    // Each transceiver array is indexed by idx, so it needs at least idx + 1
                    // entries.
                    var transceiverSettings = await LoadActiveTransceiverConfig();

                    chan.OutputDisable = transceiverSettings.TXOuputDisable[idx];
                    chan.ForceSquelch = transceiverSettings.TXForceSquelch[idx];
                    chan.DataPathDeInit = transceiverSettings.DataPathDeInit[idx];
                    chan.SquelchDisable = transceiverSettings.TXSquelchDisable[idx];
                    chan.InputEqualization = transceiverSettings.TXEqualization[idx];
                    chan.PolarityFlip = transceiverSettings.TXPolarityFlip[idx];
                }

                //Copy channel data from active configuration
                var activeConf = await LoadActiveConfiguration();
                // Waits 200 ms after loading the configuration and before copying it, which delays
                // the popup refresh by that much on every tab change.
                await Task.Delay(200);
                // Overwrites the channel's pattern, invert, amplitude shaping and error-insertion
                // fields with the board's active configuration, so any unsaved edits on the
                // channel for these fields are replaced.
                chan.PatternType = activeConf.txPattern[idx];
                chan.PatternInvert = activeConf.txInvert[idx];
                chan.Scaling = activeConf.advancedAmplitude[idx].scalingLevel;
                chan.PreEmphasis = activeConf.advancedAmplitude[idx].preEmphasis;
                chan.MainTap = activeConf.advancedAmplitude[idx].mainTap;
                chan.PostEmphasis = activeConf.advancedAmplitude[idx].postEmphasis;
                // ToArray gives the channel its own copy of the taps, so later edits to chan.Taps
                // do not change the loaded configuration object.
                chan.Taps = activeConf.advancedAmplitude[idx].taps.ToArray();
                chan.InnerEye = activeConf.advancedAmplitude[idx].innerLevel;
                chan.OuterEye = activeConf.advancedAmplitude[idx].outterLevel;
                chan.AdvancedErrorGap = activeConf.gap[idx];
                chan.AdvancedErrorDuration = activeConf.duration[idx];
                chan.AdvancedErrorPattern = activeConf.errorModes[idx];
                chan.ErroIns_IsEnabled = activeConf.errorState[idx];
                // This is the stored amplitude. The clamped value sent at the top of the method
                // came from the channel's earlier amplitude.
                chan.ChannelAmplitude = activeConf.amplitude[idx];

                //Update popup display from channel data
                UpDateEventHandler popupUpdateEvent = delegate (FloatingPopup popup)
                {
                    // The delegate runs once for each popup the subscriber hands it. The as cast
                    // yields null for popups holding other content, and those are left alone.
                    TXChConfigControl popupContent = popup.contentPresenter.Content as TXChConfigControl;
                    if (popupContent != null)
                    {
                        //Common to Optimal & Advanced
                        popupContent.AdvancedTXChSettings.TxPattern = chan.PatternType;
                        // Pattern and invert go to both the optimal and advanced tabs, so
                        // whichever tab is shown matches the channel.
                        popupContent.AdvancedTXChSettings.PatternInvert = chan.PatternInvert;
                        popupContent.OptimalTXChSettings.TxPattern = chan.PatternType;
                        popupContent.OptimalTXChSettings.PatternInvert = chan.PatternInvert;

                        popupContent.AdvancedTXChSettings.AdvScaling = chan.Scaling;
                        popupContent.AdvancedTXChSettings.AdvPreEmphasis = chan.PreEmphasis;
                        popupContent.AdvancedTXChSettings.AdvMainTap = chan.MainTap;
                        popupContent.AdvancedTXChSettings.AdvPostEmphasis = chan.PostEmphasis;
                        popupContent.AdvancedTXChSettings.AdvInnerEye = chan.InnerEye;
                        popupContent.AdvancedTXChSettings.AdvOuterEye = chan.OuterEye;
                        // Copies the taps again so the popup's array is separate from the
                        // channel's.
                        popupContent.AdvancedTXChSettings.AdvTaps = chan.Taps.ToArray();
                        popupContent.TransceiverTXSettings.IsOutputDisabled = chan.OutputDisable;
                        popupContent.TransceiverTXSettings.IsDataPathDeinit = chan.DataPathDeInit;
                        popupContent.TransceiverTXSettings.Equalization = chan.InputEqualization;
                        popupContent.TransceiverTXSettings.IsPolarityFlipped = chan.PolarityFlip;
                        popupContent.TransceiverTXSettings.IsSquelchDisabled = chan.SquelchDisable;
                        popupContent.TransceiverTXSettings.IsForceSquelch = chan.ForceSquelch;
                        // ShowErrorInsertion can change chan.ErroIns_IsEnabled, so the channel's
                        // error-insertion flag may differ from the configuration value copied
                        // above.
                        ShowErrorInsertion(popupContent, chan);

                        // NaN is WPF's Auto size, which lets the popup resize to fit the newly
                        // shown content.
                        popupContent.Width = double.NaN;
                        popupContent.Height = double.NaN;
                    }
                };

                // If no one is subscribed to OnPopupUpdate, the channel data is still refreshed
                // but no popup is updated.
                OnPopupUpdate?.Invoke(popupUpdateEvent);
            }
            catch(ConfigurationException)
            {
                //Do nothing
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
       }

        /// <summary>
        /// Shows the channel's error insertion on the popup's tab for the channel's calibration
        /// mode, as a tab change and an opening popup do.
        /// </summary>
        private void ShowErrorInsertion(TXChConfigControl popupContent, TxChannel chan)
        {
            // Calibration modes other than OPTIMAL and ADVANCED fall through the switch, so
            // nothing on the popup or channel changes.
            switch (chan.CalMode)
            {
                case SELRIRA.TxChannel.TXCALMODE.OPTIMAL:
                    // In optimal mode, error insertion stays enabled only in continuous mode. For
                    // example, enabled true with continuous false becomes false, and that result
                    // is written back to the channel.
                    chan.ErroIns_IsEnabled = chan.ErroIns_IsEnabled && chan.IsContinuousMode;
                    // The user-defined pattern group box is shown only when the pattern type is
                    // AUTO.
                    popupContent.OptimalTXChSettings.ShowUserDefinedGroupBox = chan.PatternType == IXROREL.BERT2.PATTERN.AUTO;
                    popupContent.OptimalTXChSettings.optimalErrorInsertion.ErrorInsertionChecked = chan.ErroIns_IsEnabled;
                    popupContent.OptimalTXChSettings.UserDefinedPatterns.UserDefinedPattern = chan.PredefinedPattern;
                    popupContent.OptimalTXChSettings.UserDefinedPatterns.UserDefinedSelectedPresetIndex = chan.UserDefinedSelectedPreset;
                    // The rate is computed only when error insertion is enabled, so a disabled
                    // channel keeps whatever rate text the popup already showed.
                    if (chan.ErroIns_IsEnabled)
                    {
                        var errorRate = CalculateErrorInsertionRate(chan);
                        // The rate is rounded to three decimals for both the text and the numeric
                        // range. For example, 0.12345 shows as "0.123".
                        popupContent.OptimalTXChSettings.optimalErrorInsertion.ErrorRateDisplay = Math.Round(errorRate, 3).ToString();
                        popupContent.OptimalTXChSettings.optimalErrorInsertion.ActualRange = Math.Round(errorRate, 3);
                    }
                    break;

                case SELRIRA.TxChannel.TXCALMODE.ADVANCED:
                    // The same gap and duration values feed both the standard and the ELN
                    // error-insertion controls.
                    popupContent.AdvancedTXChSettings.advancedErrorInsertion.NumericGap = chan.AdvancedErrorGap;
                    popupContent.AdvancedTXChSettings.advancedErrorInsertionELN.SelectedBit = chan.AdvancedErrorGap;
                    popupContent.AdvancedTXChSettings.advancedErrorInsertion.DurationValue = chan.AdvancedErrorDuration;
                    popupContent.AdvancedTXChSettings.advancedErrorInsertionELN.CountValue = chan.AdvancedErrorDuration;
                    popupContent.AdvancedTXChSettings.advancedErrorInsertion.ErrorPatternMode = chan.AdvancedErrorPattern;
                    popupContent.AdvancedTXChSettings.advancedErrorInsertion.IsContinuous = chan.IsContinuousMode;
                    popupContent.AdvancedTXChSettings.advancedErrorInsertion.IsOnDemand = chan.IsOnDemandMode;
                    // In advanced mode, on-demand mode forces error insertion on. Otherwise the
                    // channel's flag is kept as it is.
                    chan.ErroIns_IsEnabled = chan.ErroIns_IsEnabled || chan.IsOnDemandMode;
                    popupContent.AdvancedTXChSettings.ShowUserDefinedGroupBox = chan.PatternType == IXROREL.BERT2.PATTERN.AUTO;
                    // Both advanced error-insertion controls get the same checked state, taken
                    // after the on-demand adjustment above.
                    popupContent.AdvancedTXChSettings.advancedErrorInsertion.ErrorInsertionChecked = chan.ErroIns_IsEnabled;
                    popupContent.AdvancedTXChSettings.advancedErrorInsertionELN.ErrorInsertionChecked = chan.ErroIns_IsEnabled;
                    popupContent.AdvancedTXChSettings.UserDefinedPatterns.UserDefinedPattern = chan.PredefinedPattern;
                    popupContent.AdvancedTXChSettings.UserDefinedPatterns.UserDefinedSelectedPresetIndex = chan.UserDefinedSelectedPreset;
                    break;
            }
        }

        /// <summary>
        /// Sends a new DSP mode for an RX channel to the board and records it on the channel only
        /// once the board call succeeds.
        /// </summary>
        async void PopupContent_OnSetRxDSP(DSPMODE dspMode, RxChannel channel, bool applyConfig)
        {
        
            // The non-short-circuit OR evaluates both flags. If either jitter modulation is on,
            // the user is told and nothing is sent to the board.
            if (isPMenabled | isFMenabled)
            {
                
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.",
                                "ThunderBERT",
                                MessageBoxUserControl.MESSAGEBUTTONS.ONE,
                                null);

                // Returns before BUSY is set, so the GUI state is untouched when jitter blocks the
                // change.
                return;
            }
            
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                // An exception here skips the next line, so the channel keeps its previous
                // DSPModeValue whenever the board rejects the mode.
                await SetDSPModeAsync(channel.IndexChannel, dspMode, applyConfig);

                channel.DSPModeValue = dspMode;
            }
            catch (IXROREL.BERT2.ConfigurationException)  //this is a user error, not a programatic error
            {
                // IDLE is set before the message box is shown, and the finally block sets it
                // again. Exceptions of other types are not caught here and escape the async void
                // method after the finally block runs.
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                
                MessageBoxUserControl.Show("Failed to set equalization info!",
                                "ThunderBERT",
                                MessageBoxUserControl.MESSAGEBUTTONS.ONE,
                                null);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }
        #endregion Popup Edit Controls

        #region Measurements charts and Control groups arrangement
        /// <summary>
        /// The incoming supported FEC modes for the board as an array operator
        /// </summary>
        /// <returns>FEC modes array</returns>
        IXROREL.BERT2.FECMODE[] GetSupportedFECModes()
        {
            // Starts from an empty array, so any modulation other than PAM4 or NRZ yields no
            // supported FEC modes.
            FECMODE[] suppFECModes = new FECMODE[0];
            // Line rates strictly below rateThreshold use the low-rate tables. A rate equal to the
            // threshold uses the high-rate tables.
            bool isLowRate = (configUser.LineRate < rateThreshold);
            switch (configUser.ChMode)
            {
                case SIGMODULATION.PAM4:
                    // ToArray copies the firmware option list, so the filtering below does not
                    // change myFWOptions.
                    suppFECModes = isLowRate ? myFWOptions.SupportedLowPAMFECModes.ToArray() : myFWOptions.SupportedHighPAMFECModes.ToArray();
                    break;
                case SIGMODULATION.NRZ:
                    suppFECModes = isLowRate ? myFWOptions.SupportedLowNRZFECModes.ToArray() : myFWOptions.SupportedHighNRZFECModes.ToArray();
                    break;
            }

            // Keeps only the modes whose FEC mapping has a channel mapping for the configured
            // modulation. For example, a mode listed by the firmware for PAM4 but mapped only for
            // NRZ is dropped.
            suppFECModes = suppFECModes.Where(m => MeasurementDetails.FECModeMapping[m].channelsMapping.ContainsKey(configUser.ChMode)).ToArray();
            return suppFECModes;
        }

        /// <summary>
        /// Measurements control array with the corresponding layout
        /// </summary>
        /// <param name="eyeMode">Current Eye mode</param>
        /// <param name="fecMode">Current FEC mode</param>
        /// <returns>measurements control element array with layout configuration</returns>
        Dictionary<MEASUREMENTSVIEW, MeasurementViewInfo> GetsupportedMeasurementsView(SIGMODULATION eyeMode, FECMODE fecMode)
        {
            // Each view key is assigned at most once on any path, so the result holds one entry
            // per view the board supports.
            Dictionary<MEASUREMENTSVIEW, MeasurementViewInfo> mapp = new Dictionary<MEASUREMENTSVIEW, MeasurementViewInfo>();
            // Stays 0 for link types that are neither KP-like nor KR-like, which leaves any SER
            // view with no symbol controls.
            int nSymbols = 0;
            // The symbol count comes from the link type of the configured FEC mode in configUser,
            // not from the fecMode argument.
            var linkType = MeasurementDetails.FECModeMapping[configUser.FECmode].link;
            if (linkType == FEC_LINK.KP || linkType == FEC_LINK.KP1 ||
                linkType == FEC_LINK.KP2 || linkType == FEC_LINK.KP4 || linkType == FEC_LINK.FC)
            {
                // KP, KP1, KP2, KP4 and FC links give 15 symbol rows. KR, KR1, KR4 and KS links
                // give 7.
                nSymbols = 15;
            }
            else if (linkType == FEC_LINK.KR || linkType == FEC_LINK.KR1 || linkType == FEC_LINK.KR4 || linkType == FEC_LINK.KS)
            {
                nSymbols = 7;
            }

            // Firmware with no FEC type flags shows either a BER view or a FEC plus SER pair,
            // depending on fecMode. Other firmware takes the emulator path, where a BER view is
            // always built.
            if (myFWOptions.FECType == FECtypeFLAGS.NONE)
            {
                if (fecMode == FECMODE.NONE)
                {
                    mapp[MEASUREMENTSVIEW.BER] = new MeasurementViewInfo
                    {
                        groupKey = MEASUREMENTGROUPID.BER,
                        measurement = MEASUREMENTSVIEW.BER,
                        channelsCombined = false,
                        channels = Enumerable.Range(0, nChannels).ToList(),
                        layoutType = LAYOUT_TYPE.BASE,
                        controls = new List<MEASUREMENTSCONTROL>
                                                {
                                                    MEASUREMENTSCONTROL.BitCounts,
                                                    MEASUREMENTSCONTROL.Errors,
                                                    MEASUREMENTSCONTROL.AFE,
                                                    MEASUREMENTSCONTROL.Impairment,
                                                    MEASUREMENTSCONTROL.TxChannelAmp,
                                                    MEASUREMENTSCONTROL.RxChannelAmp
                                                }
                    };

                    // C7 devices add only the Jitter control, whatever the modulation.
                    if (myBoardInfo.deviceID == (uint)DEVICE_ID.C7)
                    {
                        mapp[MEASUREMENTSVIEW.BER].controls.Add(MEASUREMENTSCONTROL.Jitter);
                    }
             
                    // Non-C7 devices in PAM4 add jitter and the eye-shape controls. A non-C7 NRZ
                    // board gets only the six base controls.
                    if (eyeMode == SIGMODULATION.PAM4 && myBoardInfo.deviceID != (uint)DEVICE_ID.C7)
                    {
                        mapp[MEASUREMENTSVIEW.BER].controls.AddRange(new List<MEASUREMENTSCONTROL>
                                                                                {
                                                                                    MEASUREMENTSCONTROL.Jitter,
                                                                                    MEASUREMENTSCONTROL.Plane,
                                                                                    MEASUREMENTSCONTROL.RaplXPercent,
                                                                                    MEASUREMENTSCONTROL.Center,
                                                                                    MEASUREMENTSCONTROL.Height,
                                                                                    MEASUREMENTSCONTROL.Width,
                                                                                    MEASUREMENTSCONTROL.FluctuationX,
                                                                                    MEASUREMENTSCONTROL.FluctuationY,
                                                                                    MEASUREMENTSCONTROL.FluctuationXY
                                                                                });
                    }
                }
                else
                {
                    mapp[MEASUREMENTSVIEW.FEC] = new MeasurementViewInfo
                    {
                        groupKey = MEASUREMENTGROUPID.FEC,
                        measurement = MEASUREMENTSVIEW.FEC,
                        channelsCombined = true,
                        channels = MeasurementDetails.FECModeMapping[fecMode].GetChannels(nChannels, nLinks, eyeMode).Keys.ToList(),
                        layoutType = LAYOUT_TYPE.BASE,
                        controls = new List<MEASUREMENTSCONTROL>
                                                    {
                                                        MEASUREMENTSCONTROL.BitCounts
                                                    }
                    };

                    // C7 devices get a short FEC control list. Others choose between two lists by
                    // where fecMode falls relative to KP_EMU.
                    if (myBoardInfo.deviceID == (uint)DEVICE_ID.C7)
                    {
                        mapp[MEASUREMENTSVIEW.FEC].controls.AddRange(new List<MEASUREMENTSCONTROL>
                                                        {
                                                            MEASUREMENTSCONTROL.BERFER,
                                                            MEASUREMENTSCONTROL.FERFER,
                                                            MEASUREMENTSCONTROL.LER,
                                                            MEASUREMENTSCONTROL.FEC41,
                                                            MEASUREMENTSCONTROL.FEC161,
                                                            MEASUREMENTSCONTROL.FEC55
                                                        });
                    }
                    else if ((int)fecMode >= (int)FECMODE.KP_EMU)
                    {
                        mapp[MEASUREMENTSVIEW.FEC].controls.AddRange(new List<MEASUREMENTSCONTROL>
                                                        {
                                                            MEASUREMENTSCONTROL.BERFER,
                                                            MEASUREMENTSCONTROL.FERFER,
                                                            MEASUREMENTSCONTROL.LER,
                                                            MEASUREMENTSCONTROL.ER1,
                                                            MEASUREMENTSCONTROL.FEC41,
                                                            MEASUREMENTSCONTROL.FEC161,
                                                            MEASUREMENTSCONTROL.FEC55,
                                                            MEASUREMENTSCONTROL.FEC155
                                                        });
                    }
                    else
                    {
                        // Modes numbered below KP_EMU get the full control list, which also covers
                        // the raw BER/FER, lock, energy and status controls.
                        mapp[MEASUREMENTSVIEW.FEC].controls.AddRange(new List<MEASUREMENTSCONTROL>
                                                        {
                                                            MEASUREMENTSCONTROL.BER,
                                                            MEASUREMENTSCONTROL.FER,
                                                            MEASUREMENTSCONTROL.lerEmu,
                                                            MEASUREMENTSCONTROL.BERFER,
                                                            MEASUREMENTSCONTROL.FERFER,
                                                            MEASUREMENTSCONTROL.LER,
                                                            MEASUREMENTSCONTROL.ER1,
                                                            MEASUREMENTSCONTROL.stptr,
                                                            MEASUREMENTSCONTROL.Lock,
                                                            MEASUREMENTSCONTROL.Energy,
                                                            MEASUREMENTSCONTROL.FERemu,
                                                            MEASUREMENTSCONTROL.ER2,
                                                            MEASUREMENTSCONTROL.ER3,
                                                            MEASUREMENTSCONTROL.FEC41,
                                                            MEASUREMENTSCONTROL.FEC161,
                                                            MEASUREMENTSCONTROL.FEC55,
                                                            MEASUREMENTSCONTROL.FEC155,
                                                            MEASUREMENTSCONTROL.UEC,
                                                            MEASUREMENTSCONTROL.MAXP,
                                                            MEASUREMENTSCONTROL.S2,
                                                            MEASUREMENTSCONTROL.S3,
                                                            MEASUREMENTSCONTROL.S1
                                                        });
                    }

                    // The SER view shares the FEC group and its channel list but uses the SER
                    // layout, sized by the symbol count found at the top.
                    mapp[MEASUREMENTSVIEW.SER] = new MeasurementViewInfo
                    {
                        groupKey = MEASUREMENTGROUPID.FEC,
                        measurement = MEASUREMENTSVIEW.SER,
                        channelsCombined = true,
                        channels = MeasurementDetails.FECModeMapping[fecMode].GetChannels(nChannels, nLinks, eyeMode).Keys.ToList(),
                        layoutType = LAYOUT_TYPE.SER,
                        nSymbols = nSymbols,
                        controls = new List<MEASUREMENTSCONTROL>()
                    };
                    // Adds two controls per symbol, stepping each base value by 2. With nSymbols
                    // 15 this adds 30 controls, and symbol i = 3 gives SER1 + 6 and SER1x + 6. It
                    // relies on each symbol's controls being two enum values apart.
                    for (int i = 0; i < mapp[MEASUREMENTSVIEW.SER].nSymbols; i++)
                    {
                        // Adding an int to an enum value gives another value of that enum type, so
                        // the list holds computed members rather than named ones.
                        mapp[MEASUREMENTSVIEW.SER].controls.Add(MEASUREMENTSCONTROL.SER1 + (i * 2));
                        mapp[MEASUREMENTSVIEW.SER].controls.Add(MEASUREMENTSCONTROL.SER1x + (i * 2));
                    }
                }
            }
            else
            {
                // On the emulator path the BER view belongs to the EMULATOR_FEC group and always
                // shows all channels.
                mapp[MEASUREMENTSVIEW.BER] = new MeasurementViewInfo
                {
                    groupKey = MEASUREMENTGROUPID.EMULATOR_FEC,
                    measurement = MEASUREMENTSVIEW.BER,
                    channelsCombined = false,
                    channels = Enumerable.Range(0, nChannels).ToList(),
                    layoutType = LAYOUT_TYPE.BASE,
                    controls = new List<MEASUREMENTSCONTROL>
                                            {
                                                MEASUREMENTSCONTROL.BitCounts,
                                                MEASUREMENTSCONTROL.Errors,
                                                MEASUREMENTSCONTROL.AFE,
                                                MEASUREMENTSCONTROL.Impairment,
                                                MEASUREMENTSCONTROL.TxChannelAmp,
                                                MEASUREMENTSCONTROL.RxChannelAmp
                                            }
                };
                // Unlike the no-flag path, the eye controls are added for every device in PAM4, C7
                // included.
                if (eyeMode == SIGMODULATION.PAM4)
                {
                    mapp[MEASUREMENTSVIEW.BER].controls.AddRange(new List<MEASUREMENTSCONTROL>
                                                                            {
                                                                                MEASUREMENTSCONTROL.Jitter,
                                                                                MEASUREMENTSCONTROL.Plane,
                                                                                MEASUREMENTSCONTROL.RaplXPercent,
                                                                                MEASUREMENTSCONTROL.Center,
                                                                                MEASUREMENTSCONTROL.Height,
                                                                                MEASUREMENTSCONTROL.Width,
                                                                                MEASUREMENTSCONTROL.FluctuationX,
                                                                                MEASUREMENTSCONTROL.FluctuationY,
                                                                                MEASUREMENTSCONTROL.FluctuationXY
                                                                            });
                }
                // With no FEC on the emulator path, only the BER view is built.
                if (fecMode != FECMODE.NONE)
                {
                    // The emulator FEC view uses its own control set for combined channels, with
                    // no device-ID or KP_EMU branching.
                    mapp[MEASUREMENTSVIEW.FEC] = new MeasurementViewInfo
                    {
                        groupKey = MEASUREMENTGROUPID.EMULATOR_FEC,
                        measurement = MEASUREMENTSVIEW.FEC,
                        channelsCombined = true,
                        channels = MeasurementDetails.FECModeMapping[fecMode].GetChannels(nChannels, nLinks, eyeMode).Keys.ToList(),
                        layoutType = LAYOUT_TYPE.BASE,
                        controls = new List<MEASUREMENTSCONTROL>
                                                {
                                                    MEASUREMENTSCONTROL.BitCounts,
                                                    MEASUREMENTSCONTROL.BERRux,
                                                    MEASUREMENTSCONTROL.FERRux,
                                                    MEASUREMENTSCONTROL.RUX,
                                                    MEASUREMENTSCONTROL.ErrRux1,
                                                    MEASUREMENTSCONTROL.ErrRux2,
                                                    MEASUREMENTSCONTROL.ErrRux3
                                                }
                    };
                    // Built the same way as the non-emulator SER view, with two controls per
                    // symbol and the same enum stepping.
                    mapp[MEASUREMENTSVIEW.SER] = new MeasurementViewInfo
                    {
                        groupKey = MEASUREMENTGROUPID.EMULATOR_FEC,
                        measurement = MEASUREMENTSVIEW.SER,
                        channelsCombined = true,
                        channels = MeasurementDetails.FECModeMapping[fecMode].GetChannels(nChannels, nLinks, eyeMode).Keys.ToList(),
                        layoutType = LAYOUT_TYPE.SER,
                        nSymbols = nSymbols,
                        controls = new List<MEASUREMENTSCONTROL>()
                    };
                    for (int i = 0; i < mapp[MEASUREMENTSVIEW.SER].nSymbols; i++)
                    {
                        mapp[MEASUREMENTSVIEW.SER].controls.Add(MEASUREMENTSCONTROL.SER1 + (i * 2));
                        mapp[MEASUREMENTSVIEW.SER].controls.Add(MEASUREMENTSCONTROL.SER1x + (i * 2));
                    }
                }
            }
            // Spica chips add JTOL and ITOL views over all channels on top of whatever the FEC
            // branches built.
            if (ChipType == CHIP_TYPE.Spica)
            {
                mapp[MEASUREMENTSVIEW.JTOL] = new MeasurementViewInfo
                {
                    groupKey = MEASUREMENTGROUPID.JTOL,
                    measurement = MEASUREMENTSVIEW.JTOL,
                    channelsCombined = false,
                    channels = Enumerable.Range(0, nChannels).ToList(),
                    layoutType = LAYOUT_TYPE.BASE,
                    controls = new List<MEASUREMENTSCONTROL>
                                            {
                                                MEASUREMENTSCONTROL.BitCounts,
                                                MEASUREMENTSCONTROL.JTOLPlane,
                                                MEASUREMENTSCONTROL.JTOLRaplXPercent,
                                                MEASUREMENTSCONTROL.JTOLHeight,
                                                MEASUREMENTSCONTROL.JTOLWidth,
                                                MEASUREMENTSCONTROL.JitterTraceTypeControl
                                            }
                };
                mapp[MEASUREMENTSVIEW.ITOL] = new MeasurementViewInfo
                {
                    groupKey = MEASUREMENTGROUPID.ITOL,
                    measurement = MEASUREMENTSVIEW.ITOL,
                    channelsCombined = false,
                    channels = Enumerable.Range(0, nChannels).ToList(),
                    layoutType = LAYOUT_TYPE.BASE,
                    controls = new List<MEASUREMENTSCONTROL>
                                            {
                                                MEASUREMENTSCONTROL.BitCounts,
                                                MEASUREMENTSCONTROL.BEROnx,
                                                MEASUREMENTSCONTROL.ErrOnx,
                                                MEASUREMENTSCONTROL.CurrOnx,
                                                MEASUREMENTSCONTROL.ModeOnx
                                            }
                };
            }
            // The caller gets views keyed by MEASUREMENTSVIEW. Views a board does not support are
            // absent rather than present and empty.
            return mapp;
        }
        #endregion

        /// <summary>
        /// Sets the AFE trim option through the configuration pipeline
        /// </summary>
        public IConfiguratorPipeline SetAFETrim(AFETRIM_OPT value, bool applyConfig = false)
        {
            // Hands the call to myPipeline and returns whatever pipeline object it returns, so
            // calls can be chained.
            return myPipeline.SetAFETrim(value, applyConfig);
        }

        /// <summary>
        /// Sets the AFE trim option on a background task
        /// </summary>
        public Task<IConfiguratorPipeline> SetAFETrimAsync(AFETRIM_OPT value, bool applyConfig = false)
        {
            // Runs the synchronous setter on a thread-pool thread. Any exception it throws
            // surfaces when the returned task is awaited.
            return Task.Run(() => SetAFETrim(value, applyConfig));
        }
    }
}
