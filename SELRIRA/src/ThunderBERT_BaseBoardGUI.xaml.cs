using Microsoft.Win32;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.CyreRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup.Localizer;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Drawing.Image;
using RadioButton = System.Windows.Controls.RadioButton;
using UserControl = System.Windows.Controls.UserControl;

namespace SELRIRA
{
	public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
	{
		#region Tx / Rx Settings Methods
		/// <summary>
		/// Only ConfigurationException is handled in these handlers. Anything else escapes the
		/// async void method to the dispatcher.
		/// </summary>
		private async void TransceiverRXSettings_OnPolarityFlipped(RxChannel channel, bool isEnabled)
		{
			// BUSY is set before the device call and IDLE is set on every exit. The catch resets
			// to IDLE first so the GUI is already idle when the message box appears.
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				// On ALB2 polarity is written as the invert bit of a TX pattern config that keeps
				// the channel's current pattern. It is persisted to NVM, so it survives a power
				// cycle.
				if (isALB2 == true) //Special case for ALB2
				{
					PatternConfig myPatConConfig = new PatternConfig { pattern = channel.PatternType, invert = isEnabled, repetition = 0 };
					await this.setTXPatternAsync(channel.IndexChannel, myPatConConfig, persistRebootNvm: true);
				}
				else
				{
					await SetRX_PolarityFlip(channel.IndexChannel, isEnabled);
				}
				channel.IsPolarityFlipped = isEnabled;

			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to set RX polarity flip!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		private async void TransceiverRXSettings_OnOutputDisabled(RxChannel channel, bool isDisabled)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				// On ALB2 the request is routed through TXEnableAsync with the flag passed as
				// given.
				if (isALB2 == true) //Special case for ALB2
				{
					await TXEnableAsync(channel.IndexChannel, isDisabled);

				}
				else
				{
					await SetRX_OutputDisable(channel.IndexChannel, isDisabled);
				}
				channel.IsOutputDisabled = isDisabled;

			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to set RX output disable!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		private async void TransceiverTXSettings_OnEqualizationChanged(TxChannel channel, int value)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				await SetTX_InputEqualization(channel.IndexChannel, value);
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to set TX input equalization value!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		private async void TransceiverTXSettings_OnDataPathDeInit(TxChannel channel, bool isEnabled)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				await SetTX_DataPathDeInit(channel.IndexChannel, isEnabled);
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to de-initialize data path!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		private async void TransceiverTXSettings_OnForceSquelch(TxChannel channel, bool isEnable)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				if (isALB2 == true)
				{
					await TXEnableAsync(channel.IndexChannel, isEnable);
				}
				else
				{
					await SetTX_ForceSquelch(channel.IndexChannel, isEnable);
				}

			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to set TX Force Squelch!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		private async void TransceiverTXSettings_OnSquelchDisabled(TxChannel channel, bool isDisabled)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				if (isALB2 == true)
				{
					await TXEnableAsync(channel.IndexChannel, isDisabled);
				}
				else
				{
					await SetTX_SquelchDisable(channel.IndexChannel, isDisabled);
				}

			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to set TX Squelch Disable!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		private async void TransceiverTXSettings_OnPolarityFlipped(TxChannel channel, bool isDisabled)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				// Same ALB2 path as the RX polarity handler: the invert bit is stored with the
				// current pattern in NVM.
				if (isALB2 == true) //Special case for ALB2
				{
					PatternConfig myPatConConfig = new PatternConfig { pattern = channel.PatternType, invert = isDisabled, repetition = 0 };
					await this.setTXPatternAsync(channel.IndexChannel, myPatConConfig, persistRebootNvm: true);
				}
				else
				{
					await SetTX_PolarityFlip(channel.IndexChannel, isDisabled);
				}

			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to set TX Polarity Flip!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		private async void TransceiverTXSettings_OnOutputDisabled(TxChannel channel, bool isDisabled)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				await SetTX_OutputDisable(channel.IndexChannel, isDisabled);
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to set TX Output Disable!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		/// <summary>
		/// Sends one module lane setting (RX squelch, cursors, amplitude) with the view busy and
		/// keeps it on the channel (accepted) once the board took it; a refusal is reported with
		/// the failure text.
		/// </summary>
		private async void ApplyTransceiverSetting(Func<Task<bool>> setting, Action accepted, string failure)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				await setting();
				accepted();
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show(failure, "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}
		#endregion

		/// <summary>
		/// Method to return a sorted version of the input list based on the filter list
		/// </summary>
		/// <param name="input">list containing elements to be filtered</param>
		/// <param name="filter">list of elements representing the expected order of sort</param>
		/// <returns>the input list, ordered consistently with the filter list</returns>
		private IEnumerable<PATTERN> Filter(List<PATTERN> input, List<PATTERN> filter)
		{
			// Output keeps the order of input; filter only decides membership. Duplicates in input
			// are all yielded, and nothing runs until the result is enumerated.
			foreach (PATTERN item in input)
			{
				if (filter.Contains(item))
				{
					yield return item;
				}
			}
		}


		/// <summary>
		/// converts the given burst rate into a user-defined data pattern whose period,
		/// a multiple of 8 symbols, best matches the requested burst rate
		/// </summary>
		/// <param name="burstRate">baudrate determining the user-defined pattern</param>
		/// <returns>user-defined pattern repeating with the computed period</returns>
		private UserDefinedPatternDefinition ParseNoiseUserDefinedPattern(double burstRate)
		{
			// Pattern period in symbols for the requested burst rate. For example, NoiselineRate
			// 53 and burstRate 1000 give 53.0, and the loop below picks 56.
			double patternLength = configUser.NoiselineRate * 1000 / burstRate;
			int increments = 8;
			int optimalLength = 0;
			// Starts at the largest candidate length, so the first candidate within that distance
			// replaces the initial 0.
			double minDist = 64 * 256;
			// Candidates are 8, 16, ..., 64 in steps of 8, then 128, 192, ..., 16384 in steps of
			// 64. Lengths above 64 must be whole multiples of the 64-bit pattern word.
			for (int i = 8; i <= 64 * 256; i = i + (i < 64 ? 8 : 64))
			{
				double dist = Math.Abs(patternLength - i);
				// Strict comparison keeps the shorter length on a tie. For example, 60 gives 56
				// rather than 64, and 96 gives 64 rather than 128.
				if (dist < minDist)
				{
					optimalLength = i;
					minDist = dist;
				}
			}
			increments = optimalLength > 0 ? optimalLength : 64 * 256;

			UserDefinedPatternDefinition myUDP = new UserDefinedPatternDefinition();
			myUDP.Pattern1.Repetition = 1;
			myUDP.Pattern2.Pattern = (ulong)0;

			// Long periods use one 64-bit word with four leading ones, followed by all-zero words
			// repeated to fill the period.
			if (increments > 64)
			{
				myUDP.Pattern1.Pattern = (ulong)0xF000000000000000;

				// 192 gives a repetition of 2. The loop's upper bound of 64 * 256 keeps this at
				// 255 or less, the largest value Convert.ToByte accepts.
				myUDP.Pattern2.Repetition = Convert.ToByte(((increments / 64) - 1));
			}
			else
			{
				ulong pattern = (ulong)0;
				// Places 0b1111 at the top of one period of increments bits. For 16 this is
				// 0xF000.
				ulong pattern1 = (ulong)0b11110000 << (increments - 8);
				// Repeats the period across the 64-bit word. For 16 the loop runs four times,
				// giving 0xF000F000F000F000; for 8 it gives 0xF0F0F0F0F0F0F0F0.
				for (int i = 0; i < 64; i += increments)
				{
					pattern = (pattern << increments) | pattern1;
				}
				myUDP.Pattern1.Pattern = pattern;
				myUDP.Pattern2.Repetition = 0;
			}

			return myUDP;
		}


		/// <summary>
		/// Handler method when the state of the 'Auto Optimize' button has been changed.
		/// It sets the GUI state to busy briefly, to provide a visual feedback to the user.
		/// </summary>
		private async void AdvancedTXChSettings_OnLoadTaps()
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			await Task.Delay(42);
			UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
		}

		
		/// <summary>
		/// Handler method applying a user-defined pattern to a TX channel.
		/// The pattern is stored in NVM, hence being preserved after power cycling.
		/// </summary>
		/// <param name="channel">the channel being configured, which must be a TX channel</param>
		/// <param name="pattern">the user-defined pattern to be applied</param>
		private async void OnSetUserDefinedPattern(BaseChannel channel, UserDefinedPatternDefinition pattern)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			if (channel is TxChannel == false)
			{
				throw new Exception();
			}
			else
			{
				try
				{
					await SetUserDefinedPatternAsync(channel.IndexChannel, pattern, persistRebootNvm: true);

					// The stored pattern is updated only after the device write succeeds, so a
					// failed write leaves the channel's previous pattern in place.
					channel.PredefinedPattern = pattern;
				}
				catch (ConfigurationException)
				{
					UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
					SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to apply User-Defined Pattern!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
				}
				finally
				{
					UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				}
			}
		}

		private async void OnSetUserDefinedPatternDouble(BaseChannel channel, UserDefinedPatternDoubleDefinition patterndouble)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			if (channel is TxChannel == false)
			{
				throw new Exception();
			}
			else
			{
				try
				{
					await SetUserDefinedPatternDoubleAsync(channel.IndexChannel, patterndouble, persistRebootNvm: true);

					// As above, the channel keeps its old double pattern if the write fails.
					channel.PredefinedPatternDouble = patterndouble;
				}
				catch (ConfigurationException)
				{
					UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
					SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to apply User-Defined Pattern Double!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
				}
				finally
				{
					UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				}
			}
		}

		/// <summary>
		/// Applies advanced TX amplitude settings after checking the ±450 limit that applies
		/// without the per-channel high-voltage option. With returnIDLE false the caller keeps the
		/// GUI BUSY on success and on early return; a ConfigurationException still sets IDLE in the
		/// catch.
		/// </summary>
		protected async void AdvancedTXChSettings_OnAdvancedSettingChanged(BaseChannel channel, AdvancedAmplitude advAmp, Object sender, bool returnIDLE = true)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			TxChannel tXchannel = channel as TxChannel;
			bool isAllowed = false;
			try
			{
				// Dynamically map the volt to the tap mode...
				//Put values in the appropriate channel object order
				if (configUser.TapMode == TAPSMODE.VOLT)
				{
					// The channel's tap array and its pre/main/post values are kept in step from
					// whichever set the active mode edits. This happens before the limit check, so
					// it is already done when the method returns early.
					tXchannel.Taps[0] = advAmp.preEmphasis; // Magnitude of the volt -> Tap1 
					tXchannel.Taps[1] = advAmp.mainTap; // Magnitude of the main tap -> Tap2 
					tXchannel.Taps[2] = advAmp.postEmphasis; // Magnitude of the post volt -> Tap3 
				}
				else if (configUser.TapMode == TAPSMODE.TAP)
				{
					tXchannel.PreEmphasis = advAmp.taps[0];
					tXchannel.MainTap = advAmp.taps[1];
					tXchannel.PostEmphasis = advAmp.taps[2];

				}


				if (configUser.TapMode == TAPSMODE.VOLT)
				{
					// Check limits of underlying parameters...
					if ((advAmp.mainTap > 450 || advAmp.mainTap < -450) && NoiseModulationAvailable == true)
					{
						isAllowed = true;
						if (isAllowed && !isCheckedTxChannel[channel.IndexChannel])
						{
							SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Enable the high voltage feature to access higher Tx amplitudes", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
							isAllowed = false;
							// Without high voltage on this channel, both linked sliders are
							// clamped to ±450 by sign, and nothing is written to the device.
							popupContent.AdvancedTXChSettings.vs_MainTap.Value = advAmp.mainTap > 450 ? 450 : -450;
							popupContent.AdvancedTXChSettings.vs_Tap2.Value = advAmp.taps[1] > 450 ? 450 : -450;
							// The return still runs the finally block. isAllowed was reset to
							// false, so only the high-voltage prompt is shown, not the 1V caution.
							return;
						}
					}
					if ((advAmp.preEmphasis > 450 || advAmp.preEmphasis < -450) && NoiseModulationAvailable == true)
					{
						isAllowed = true;
						if (isAllowed && !isCheckedTxChannel[channel.IndexChannel])
						{
							SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Enable the high voltage feature to access higher Tx amplitudes", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
							isAllowed = false;
							popupContent.AdvancedTXChSettings.vs_PreEmph.Value = advAmp.preEmphasis > 450 ? 450 : -450;
							popupContent.AdvancedTXChSettings.vs_Tap1.Value = advAmp.taps[0] > 450 ? 450 : -450;
							return;
						}
					}
					if ((advAmp.postEmphasis > 450 || advAmp.postEmphasis < -450) && NoiseModulationAvailable == true)
					{
						isAllowed = true;
						if (isAllowed && !isCheckedTxChannel[channel.IndexChannel])
						{
							SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Enable the high voltage feature to access higher Tx amplitudes", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
							isAllowed = false;
							popupContent.AdvancedTXChSettings.vs_PostEmph.Value = advAmp.postEmphasis > 450 ? 450 : -450;
							popupContent.AdvancedTXChSettings.vs_Tap3.Value = advAmp.taps[2] > 450 ? 450 : -450;
							return;
						}
					}
				} else if (configUser.TapMode == TAPSMODE.TAP)
				{
					if ((advAmp.taps[1] > 450 || advAmp.taps[1] < -450) && NoiseModulationAvailable == true)
					{
						isAllowed = true;
						if (isAllowed && !isCheckedTxChannel[channel.IndexChannel])
						{
							SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Enable the high voltage feature to access higher Tx amplitudes", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
							isAllowed = false;
							popupContent.AdvancedTXChSettings.vs_MainTap.Value = advAmp.mainTap > 450 ? 450 : -450;
							popupContent.AdvancedTXChSettings.vs_Tap2.Value = advAmp.taps[1] > 450 ? 450 : -450;
							return;
						}
					}
					if ((advAmp.taps[0] > 450 || advAmp.taps[0] < -450) && NoiseModulationAvailable == true)
					{
						isAllowed = true;
						if (isAllowed && !isCheckedTxChannel[channel.IndexChannel])
						{
							SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Enable the high voltage feature to access higher Tx amplitudes", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
							isAllowed = false;
							popupContent.AdvancedTXChSettings.vs_PreEmph.Value = advAmp.preEmphasis > 450 ? 450 : -450;
							popupContent.AdvancedTXChSettings.vs_Tap1.Value = advAmp.taps[0] > 450 ? 450 : -450;
							return;
						}
					}
					if ((advAmp.taps[2] > 450 || advAmp.taps[2] < -450) && NoiseModulationAvailable == true)
					{
						isAllowed = true;
						if (isAllowed && !isCheckedTxChannel[channel.IndexChannel])
						{
							SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Enable the high voltage feature to access higher Tx amplitudes", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
							isAllowed = false;
							popupContent.AdvancedTXChSettings.vs_PostEmph.Value = advAmp.postEmphasis > 450 ? 450 : -450;
							popupContent.AdvancedTXChSettings.vs_Tap3.Value = advAmp.taps[2] > 450 ? 450 : -450;
							return;
						}
					}
				}

				// Reached only when every value is within ±450 or high voltage is enabled for the
				// channel. In the latter case isAllowed remains true.
				await setAdvancedAmplitudeAsync(channel.IndexChannel, advAmp);
				
				if (configUser.TapMode == TAPSMODE.VOLT)
				{

					// In VOLT mode the approximate amplitude from the advanced settings is pushed
					// to open TX popups as their calibrated target.
					tXchannel.ChannelAmplitude = ApproximateAmplitude;

					UpDateEventHandler handler = delegate (FloatingPopup popup)
					{
						TXChConfigControl control = popup.contentPresenter.Content as TXChConfigControl;

						if (control != null)
						{
							// update target amplitude with approximate amplitude from advanced settings
							control.OptimalTXChSettings.CalAmplitude = tXchannel.ChannelAmplitude;
						}
					};
					OnPopupUpdate?.Invoke(handler);
				}


				if (configUser.TapMode != TAPSMODE.TAP)
				{
					tXchannel.MainTap = advAmp.mainTap;
					tXchannel.PreEmphasis = advAmp.preEmphasis;
					tXchannel.PostEmphasis = advAmp.postEmphasis;
					tXchannel.InnerEye = advAmp.innerLevel;
					tXchannel.OuterEye = advAmp.outterLevel;
					tXchannel.Scaling = advAmp.scalingLevel;
				}

				// ToArray gives the channel its own copy of the taps, so later edits to
				// advAmp.taps do not change it.
				if (advAmp.taps != null)
				{
					//show band view
					tXchannel.Taps = advAmp.taps.ToArray();
				}
				
				tXchannel.RefreshAmplitudeDisplay(); // Display ifor the settings in tap view
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to apply settings!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				if (returnIDLE == true)
				{
					UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				}
				// The caution is shown whenever an over-limit value was allowed through, even if
				// applying it then failed.
				if (isAllowed == true)
				{
					SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Amplitude is currently higher than the recommended limit of 1V. Increasing the amplitude further could potentially damage the Receiver Side. Please exercise caution.", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
				}
			}
		}

		/// <summary>
		/// Handler method for the optimal amplitude controls allowing the user to set
		/// an amplitude based on calibrated information. This method is called with the
		/// new calibrated amplitude value when it changes.
		/// This method is in the base class and specific properties need to be implemented
		/// fro each transceiver type.
		/// </summary>
		/// <param name="channel">channel being configured</param>
		/// <param name="calibratedAmplitude">channel amplitude to be applied</param>
		protected async void OptimalTXChSettings_OnAmpTextChange(BaseChannel channel, int calibratedAmplitude)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				TxChannel chan = channel as TxChannel;
				// An uncalibrated channel is reported through the same "Failed to apply
				// amplitude!" message as a device failure.
				if (chan.CalibrationIsValid == false)
				{
					throw new ConfigurationException();
				}

				//need high voltage enabled to apply amplitudes upper than 1000mV
				if (NoiseModulationAvailable == true && calibratedAmplitude > 1000)
				{
					if (!isCheckedTxChannel[channel.IndexChannel])
					{
						SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Enable the high voltage feature to access higher Tx amplitudes", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
						popupContent.OptimalTXChSettings.Scaling_slider.Value = 1000;
						// Resetting the local value to 1000 stops the finally block from also
						// showing the over-1V caution after the prompt.
						calibratedAmplitude = 1000;
						return;
					}
				}
				// ChannelAmplitude and the display change only after the device accepts the value.
				await setAmplitudeAsync(channel.IndexChannel, calibratedAmplitude);

				chan.ChannelAmplitude = calibratedAmplitude;
				chan.RefreshAmplitudeDisplay();
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to apply amplitude!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;

				// Shown after any amplitude above 1000 mV that passed the high-voltage check,
				// including when setAmplitudeAsync failed.
				if (NoiseModulationAvailable == true && calibratedAmplitude > 1000)
				{
					SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Amplitude is currently higher than the recommended limit of 1V. Increasing the amplitude further could potentially damage the Receiver Side. Please exercise caution.", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
				}
			}
		}

		/// <summary>
		/// Handler method for the TX Pattern and Invert controls.
		/// This method is in the base class and specific properties need to be implemented
		/// for each transceiver type.
		/// </summary>
		/// <param name="channel">channel being configured</param>
		/// <param name="newPattern">the pattern mode to be configured</param>
		/// <param name="txInvert">whether or not to flip the polarity of the differential
		/// output lines</param>
		protected async void ConfigTXChSettings_OnTxPatternChange(BaseChannel channel, PATTERN newPattern, bool txInvert)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				PatternConfig patCon = new PatternConfig { pattern = newPattern, invert = txInvert, repetition = 0 };
				await setTXPatternAsync(channel.IndexChannel, patCon);

				channel.PatternType = newPattern;
				channel.PatternInvert = txInvert;

				UpDateEventHandler handler = delegate (FloatingPopup popup)
				{
					TXChConfigControl control = popup.contentPresenter.Content as TXChConfigControl;

					if (control != null)
					{
						control.AdvancedTXChSettings.TxPattern = channel.PatternType; // Display the configured pattern in  the pattern selection box on revisit
						control.AdvancedTXChSettings.PatternInvert = channel.PatternInvert;
						control.OptimalTXChSettings.TxPattern = channel.PatternType;
						control.OptimalTXChSettings.PatternInvert = channel.PatternInvert;
					}
				};
				OnPopupUpdate?.Invoke(handler);
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to apply TX pattern!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		/// <summary>
		/// Handler method for the RX Pattern and Invert controls.
		/// This method is in the base class and specific properties need to be implemented
		/// for each transceiver type.
		/// </summary>
		/// <param name="channel">channel being configured</param>
		/// <param name="newPattern">the pattern mode to be configured</param>
		/// <param name="rxInvert">whether or not to flip the polarity of the differential
		/// output lines</param>
		protected async void RXChConfigControl_OnRxPatternChange(BaseChannel channel, PATTERN newPattern, bool rxInvert)
		{
			UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
			try
			{
				PatternConfig patCon = new PatternConfig { pattern = newPattern, invert = rxInvert, repetition = 0 };
				await setRXPatternAsync(channel.IndexChannel, patCon);
				channel.PatternType = newPattern;
				channel.PatternInvert = rxInvert;

				// Blocks the calling thread for 100 ms after the pattern is set, before the status
				// flags are read.
				Thread.Sleep(100);

				int cdrFlag = 0;
				int vga_g = 0;
				bertAcqMgr.GetCDRLock(channel.IndexChannel, ref cdrFlag);

				if (isALB2 == true && myFWOptions.ALBtype != 0x04)//VGAgain currently not available for OFC and PPLG
				{
					bertAcqMgr.GetVGAgain(channel.IndexChannel, ref vga_g, false);
					monitorBW._VGAgain_arr[channel.IndexChannel] = vga_g;
					monitorBW.VGAgain = monitorBW._VGAgain_arr[channel.IndexChannel];
				}

				// Each per-channel array entry is written first, then the scalar property mirrors
				// the channel being configured.
				monitorBW._CDR_Lock_arr[channel.IndexChannel] = (cdrFlag == 1); // channels
				monitorBW.CDR_Lock = monitorBW._CDR_Lock_arr[channel.IndexChannel];

				// A PRBSLOCK flag of 1 is shown as locked; any other value is shown as unlocked.
				monitorBW._PRBS_Lock_arr[channel.IndexChannel] = monitorBW.multiVal[MONITORFLAGS.PRBSLOCK][channel.IndexChannel] == 1;
				monitorBW.PRBS_Lock = monitorBW._PRBS_Lock_arr[channel.IndexChannel];

				// A LOS flag of 1 stores false in _losarr; any other value stores true.
				monitorBW._losarr[channel.IndexChannel] = monitorBW.multiVal[MONITORFLAGS.LOS][channel.IndexChannel] == 1 ? false : true;
				monitorBW.Los = monitorBW._losarr[channel.IndexChannel];
			}
			catch (ConfigurationException)
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to apply RX pattern!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
			finally
			{
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
			}
		}

		/// <summary>
		/// Handler method to enable / disable a channel using the RX Enable control.
		/// This method is in the base class and specific properties need to be implemented
		/// for each transceiver type.
		/// </summary>
		/// <param name="isEnabled">true if the channel is to be enabled, false otherwise</param>
		/// <param name="channel">channel being configured</param>
		protected async void PopupContent_RXChannelEnabledChanged(bool isEnabled, RxChannel channel)
		{
			try
			{
				// These enable handlers do not set BUSY and catch only
				// BertAcquisitionManagerException. IsChannelEnabled changes only after the device
				// call succeeds.
				await RXEnableAsync(channel.IndexChannel, isEnabled);
				channel.IsChannelEnabled = isEnabled;
			}
			catch (BertAcquisitionManagerException)
			{
				// In case of failure, update gui to remove busy and close all popups instead of letting user input
				OnPopupClosed?.Invoke();
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to enable/disable channel!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
		}

		/// <summary>
		/// Handler method to enable / disable a channel using the TX Enable control.
		/// This method is in the base class and specific properties need to be implemented
		/// for each transceiver type.
		/// </summary>
		/// <param name="isEnabled">true if the channel is to be enabled, false otherwise</param>
		/// <param name="channel">channel being configured</param>
		protected async void PopupContent_TXChannelEnabledChanged(bool isEnabled, TxChannel channel)
		{
			try
			{
				await TXEnableAsync(channel.IndexChannel, isEnabled);
				channel.IsChannelEnabled = isEnabled;
			}
			catch (BertAcquisitionManagerException)
			{
				// In case of failure, update gui to remove busy and close all popups instead of letting user input
				OnPopupClosed?.Invoke();
				UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
				SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Failed to enable/disable channel!", "ThunderBERT", SELRIRA.GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE);
			}
		}


	}
}
