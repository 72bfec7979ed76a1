/*
 * Configures the GUI for an eight-channel board in the condensed layout. It overrides the rate
 * threshold to 23 and turns off the FEC license requirement. The constructor installs the
 * clock-out and channel-name functions, sets an RX range of 100–1200 with one threshold at 500 and
 * an error limit of 127. InitializeGUI then sets the rates, the validator, the clock-mode mappings
 * and eight links.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows.Controls;

namespace SELRIRA.CyreRen
{
	class ML4079D_GUI : BaseBoardGUI
	{
		private BoardInfo myBoardInfo;
		private BertAcquisitionManager bertAcqMgr;
		protected override int nChannels
		{
			get
			{
				return 8;
			}
		}

		protected override int rateThreshold
		{
			get
			{
				return 23;
			}
		}

		protected override CHIP_TYPE ChipType
		{
			get
			{
				return CHIP_TYPE.Polaris;
			}
		}

		protected override bool FECLicenseNeeded
		{
			get
			{
				return false;
			}
		}

		public ML4079D_GUI(BoardInfo bi, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts) : base(bi, bertMgr, measView, fwopts)
		{
			myBoardInfo = bi;
			bertAcqMgr = bertMgr;

			UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;


			GetClockOutFrequency = (double linerate, bool silab) =>
			{
				if (silab || (parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.MODE_LINERATE_FRACTION))
				{
					// With the threshold at 23, 25.78125 gives 25781.25 / 165 = 156.25, and
					// 10.3125 gives 10312.5 / 66 = 156.25.
					return (linerate * 1000) / ((linerate >= rateThreshold) ? 165 : 66);
				}
				else
				{
					return (linerate * 1000) / (parentClkCtrl.OutputClockDivider);
				}
			};

			GetChannelName = (int index, CHANNELTYPE chan) =>
			{
				return (chan == CHANNELTYPE.TXCHANNEL) ? string.Format("TX {0}", index) : string.Format("RX {0}", index);
			};

			RXMin = 100;
			RXMax = 1200;
			RXRangeThresholds = new double[] { 500 };

			MaxValueError = 127;

			InitializeGUI();
		}

		private void InitializeGUI()
		{
			configUser.rate_popup.AvailableRates = new double[] { 10.3125, 25.78125, 26.5625, 28.05 };
			configUser.rate_popup.Height = 320;
			configUser.rate_popup.txt_LRdescription.Height = 185;
			configUser.rate_popup.Message = "Supported values for NRZ:\n[9..14.273] and ]23..29[\n\nSupported values for PAM:\n]23..29[";

			configUser.rate_popup.setRateValidator((double rate) =>
			{
				// The 23–29 band is open at both ends, matching the ]23..29[ text, so 23 and 29
				// themselves are rejected.
				return ((rate > 23 && rate < 29) || ((rate >= 9 && rate <= 14.273)));
			});

			parentClkCtrl.ClkOutModesMappings = ClockModesDict;

			nLinks = 8;
		}
		protected override double GetErrorInsertionMaxRatio()
		{
			double maxPrecision = 0;

			// Modes other than NRZ and PAM4 leave the result at 0.
			switch (configUser.ChMode)
			{
				case SIGMODULATION.NRZ: maxPrecision = 8192; break;
				case SIGMODULATION.PAM4: maxPrecision = 4096; break;
			}
			return maxPrecision;
		}

	}
}
