/*
 * Configures the shared board view for a sixteen-channel board that uses the Lynx chip, with a
 * condensed layout, no noise modulation and clock control disabled. In Silab mode, the clock-out
 * function returns 156.25 for a set of listed rates and otherwise divides the line rate by a
 * factor that depends on its band. Outside Silab mode it divides by the clock control's divider.
 * InitializeGUI then sets the preset rates and accepts either a listed rate or one inside two
 * inclusive bands.
 */
using System;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView.Popups;
using IXROREL.BERT2;
using System.Windows;
using System.Windows.Threading;
using ComboBox = System.Windows.Controls.ComboBox;
using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;

namespace SELRIRA.CyreRen.ML4070EL
{
	class ML4070EL_GUI : BaseBoardGUI
	{
		#region Board specific definitions
		protected override int nChannels
		{
			get { return 16; }
		}
		protected override CHIP_TYPE ChipType
		{
			get { return CHIP_TYPE.Lynx; }
		}
		protected override bool NoiseModulationAvailable
		{
			get { return false; }
		}
		protected override int HistogramValueNumber
		{
			get { return 256; }
		}
		protected override bool isClockDisabled
		{
			get { return true; }
		}
		#endregion


		#region Private fields
		private BoardInfo myBoardInfo;
		private BertAcquisitionManager bertAcqMgr;
		#endregion

		#region Constructor
		public ML4070EL_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, SELRIRA.GUI_Elements.MeasurementLayout.MeasurementView measView, FWOptionsDetails fwopts)
			: base(boardInfo, bertMgr, measView, fwopts)
		{
			myBoardInfo = boardInfo;
			bertAcqMgr = bertMgr;
			UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;
			this.GetClockOutFrequency = (linerate, silab) =>
			{
				//Check if in Silab mode
				if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.Silab)
				{
					//Make sure it does not mess with NRZ rates

					if ((linerate == 25 || linerate == 25.78125 || linerate == 26.5625 || linerate == 28.125 || linerate == 50 || linerate == 51.5625 || linerate == 53.125 || (linerate == 56.25 && configUser.ChMode.Equals(SIGMODULATION.NRZ))))
					{
						// The listed rates are matched by exact double equality, and 56.25 matches
						// only in NRZ. A 56.25 rate in another modulation goes to the 360 band
						// instead, which gives 56250/360 = 156.25.
						return 156.25;
					}

					// Most bands are half-open, but 28 to 36 is inclusive. For example, 20.625
					// gives 20.625/160*1000 = 128.90625.
					if (linerate >= 8 && linerate < 25.7)
					{
						return (linerate / 160d) * 1000;
					}
					else if (linerate >= 25.7 && linerate < 26.5)
					{
						return (linerate / 165d) * 1000;
					}
					else if (linerate >= 26.5 && linerate < 28)
					{
						return (linerate / 170d) * 1000;
					}
					else if(linerate >= 28 && linerate <=36)
					{
						return (linerate / 180d) * 1000;
					}
					else if (linerate >= 36.2 && linerate<51.5)
					{
						return (linerate / 320d) * 1000;
					}
					else if (linerate >= 51.5 && linerate<53.1)
					{
						return (linerate / 330d) * 1000;
					}
					else if (linerate >= 53.1 && linerate < 56.2)
					{
						return (linerate / 340d) * 1000;
					}
					else if (linerate >= 56.2 && linerate < 70)
					{
						return (linerate / 360d) * 1000;
					}
					else
					{
					    // This branch is reached for rates below 8, above 36 but below 36.2, or 70
					    // and above. The divider here depends on rateThreshold from the base
					    // class.
					    return (linerate / (linerate >= rateThreshold ? 340d : 170d)) * 1000;

					}
				}
				else
				{
					// Outside Silab mode, the line rate in MHz is divided by the divider set on
					// the clock control.
					return (linerate * 1000) / (parentClkCtrl.OutputClockDivider);
				}
			};
			this.GetChannelName = (index, chan) => chan == CHANNELTYPE.TXCHANNEL ? string.Format("TX {0}", index) : string.Format("RX {0}", index);
			this.RXMin = 130;
			this.RXMax = 1000;  
			this.RXRangeThresholds = new double[]{};

			InitializeGUI();
		}
		#endregion

		#region Private methods

		private void InitializeGUI()
		{
			configUser.FEC_popup.isChannelsVisible = true;
			configUser.rate_popup.AvailableRates = new double[]
			{
				20.625, 21.5625, 21.65625, 25.78125, 26.5625, 41.25, 51.5625, 53.125, 56.25
			};
			configUser.rate_popup.Message = "Supported values:\n20.625, 21.5625, 21.65625, 41.25,\n[22.4..30] and [51.5..60]\n";
			// Accepts the listed rates, and 22.4 to 30 or 51.5 to 60 inclusive.
			configUser.rate_popup.setRateValidator((rate) =>
			{
				// Array.IndexOf compares exactly, so 20.625, 21.5625, 21.65625 and 41.25 pass only
				// as listed. For example, 41.3 is outside both bands and is rejected.
				return (Array.IndexOf(configUser.rate_popup.AvailableRates, rate) >= 0 ||
						(rate >= 22.4 && rate <= 30) ||
						(rate >= 51.5 && rate <= 60));
			});
			// Noise rates are accepted in 9 to 14.2 or 22 to 29.6 inclusive.
			configUser.NoiseConfig_popup.Message = "Supported values:\n[9-14.2] and [22-29.6]";
			configUser.NoiseConfig_popup.SetRateValidator((rate) =>
			{
				return ((rate >= 9 && rate <= 14.2) ||
						(rate >= 22 && rate <= 29.6));
			});
			parentClkCtrl.ClkOutModesMappings = ClockModesDict;
			this.nLinks = 2;
		}


		#endregion

	}
}
