/*
 * Sets up the measurement GUI for a four-channel board. It overrides fixed base values: channel
 * count, chip type, a histogram size of 256 and a disabled clock. The base constructor runs first,
 * so the inherited configUser and parentClkCtrl are ready for use. The constructor then installs
 * the clock-out and channel-name functions and sets the RX range. It calls InitializeGUI last,
 * which sets the rates, validators, tap labels, the noise popup, the clock-mode mappings and two
 * links.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows.Controls;

namespace SELRIRA.CyreRen.TM4039FN
{
    class TM4039F_GUI: BaseBoardGUI
    {
        private BoardInfo myBoardInfo;
        private BertAcquisitionManager bertAcqMgr;
        protected override int nChannels
        {
            get
            {
                return 4;
            }
        }

		protected override CHIP_TYPE ChipType
		{
			get
			{
				return CHIP_TYPE.Leo;
			}
		}

		protected override int HistogramValueNumber
		{
			get
			{
				return 256;
			}
		}

		protected override bool isClockDisabled
		{
			get
			{
				return true;
			}
		}
		public TM4039F_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts) : base(boardInfo, bertMgr, measView, fwopts)
        {

            myBoardInfo = boardInfo;
            bertAcqMgr = bertMgr;
			UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;


			// When silab is true or the clock-out popup is in line-rate-fraction mode, the result
			// is the rate times 1000 over a band divisor. Otherwise it is divided by the clock
			// control's output divider, e.g. 53.125 with divider 8 gives 6640.625.
			GetClockOutFrequency = (double linerate, bool silab) =>
			{
				if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.MODE_LINERATE_FRACTION)
				{
					// These are exact double matches only. For 26.5625, 53.125 and 106.25 the band
					// formulas below also give 156.25. The match changes the result only for
					// 25.78125, which would otherwise give 25781.25 / 170 ≈ 151.65.
					if ((linerate == 25.78125) || (linerate == 26.5625) || (linerate == 53.125) || (linerate == 106.25))
					{
						return (156.25);
					}
					else if (24 <= linerate && linerate <= 30)
					{
						return (linerate * 1000) / 170;
					}
					else if (46.5 <= linerate && linerate <= 60.5)
					{
						return (linerate * 1000) / 340;
					}
					else if (100 <= linerate && linerate <= 120)
					{
						return (linerate * 1000) / 680;
					}
					else
					{
						// A rate outside every band gets the threshold-based fraction.
						return (linerate * 1000) / ((linerate >= rateThreshold) ? 340 : 170);
					}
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

			RXMin = 130;
			RXMax = 1000;
			RXRangeThresholds = new double[0];

			InitializeGUI();
		}

		private void InitializeGUI()
		{
			configUser.rate_popup.AvailableRates = new double[] { 25.78125, 26.5625, 53.125, 106.25 };
			configUser.rate_popup.Height = 220;
			configUser.rate_popup.txt_LRdescription.Height = 100;
			configUser.rate_popup.Message = "Supported values:\n[25.5625..27] and [30] and \n [46.5..60.5] \n and [100..120]";

			configUser.rate_popup.setRateValidator((double rate) =>
			{
				// Outside the three ranges only exactly 30 passes, so a rate such as 28 is
				// rejected even though the clock function has a band up to 30.
				return (rate >= 25.5625 && rate <= 27) || 
				(rate == 30) ||
				(rate >= 46.5 && rate <= 60.5)  ||
				(rate >= 100 && rate <= 120);
			});

			// The taps popup's two modes are 11 and 21 taps here.
			configUser.TapMode_popup.Rad1Taps = "11 Taps";
			configUser.TapMode_popup.Rad2Taps = "21 Taps";

			configUser.NoiseConfig_popup.Message = "Supported values:\n[9-14.2] and [22-29.6]";

			configUser.NoiseConfig_popup.SetRateValidator((double rate) =>
			{
				return (rate >= 9 && rate <= 14.2) || (rate >= 22 && rate <= 29.6);
			});

			parentClkCtrl.ClkOutModesMappings = ClockModesDict;

			nLinks = 2;
        }
    }
}
