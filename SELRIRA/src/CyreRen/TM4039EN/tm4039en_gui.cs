/*
 * Sets up the GUI for a four-channel board on the shared base board class. Fixed property
 * overrides report the channel count, chip type, noise modulation, histogram size and a disabled
 * clock. The constructor keeps the board info and acquisition manager, installs a clock-out
 * frequency function and a channel-name formatter, and sets the RX limits. It then calls
 * InitializeGUI, which configures the line-rate and noise-rate popups, the clock-mode mappings and
 * the link count.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows.Controls;

namespace SELRIRA.CyreRen.TM4039EN
{
    /// <summary>
    /// Board settings for TM4039EN (Spica chip, 4 channels, with noise modulation available).
    /// </summary>
    class TM4039EN_GUI: BaseBoardGUI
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
				return CHIP_TYPE.Spica;
			}
		}

		protected override bool NoiseModulationAvailable
		{
			get
			{
				return true;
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

		public TM4039EN_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts) : base(boardInfo, bertMgr, measView, fwopts)
        {

            myBoardInfo = boardInfo;
            bertAcqMgr = bertMgr;
			UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;


			// Turns a line rate into a clock-out frequency. With silab set, or in
			// line-rate-fraction mode, the rate times 1000 is divided by a band divider.
			// Rate-fraction-division mode divides that result again by OutputClockDivider. Any
			// other mode divides the rate times 1000 by OutputClockDivider alone. Example: 20.5
			// gives 20500 / 132 ≈ 155.30.
			GetClockOutFrequency = (double linerate, bool silab) =>
			{
				if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.MODE_LINERATE_FRACTION)
				{
					// Exact double comparison. Only rates entered with exactly these values get
					// the fixed 156.25, and every other rate falls through to the bands.
					if ((linerate == 25.78125) ||
						(linerate == 26.5625) ||
						(linerate == 41.25) ||
						(linerate == 51.5625) ||
						(linerate == 53.125) ||
						(linerate == 56.25) ||
						(linerate == 20.625) ||
						(linerate == 21.5625) ||
						(linerate == 21.65625)) // 156.25M
					{
						return (156.25);
					}
					else if ((18.5 <= linerate) && (linerate < 21))
					{
						return (linerate * 1000) / 132;
					}
					else if ((21 <= linerate) && (linerate < 22))
					{
						return (linerate * 1000) / 138;
					}
					else if ((22 <= linerate) && (linerate <= 29))
					{
						return (linerate * 1000) / 165;
					}
					else if ((21 <= linerate) && (linerate <= 30))
					{
						// Reached only for rates above 29 and up to 30, because the earlier bands
						// already cover 18.5 through 29.
						return (linerate * 1000) / 170;
					}
					else if ((36 < linerate) && (linerate <= 46))
					{
						// Example: 45 gives 45000 / 264 ≈ 170.45.
						return (linerate * 1000) / 264;
					}
					else if ((43 <= linerate) && (linerate <= 58))
					{
						return (linerate * 1000) / 330;
					}
					else if ((43 <= linerate) && (linerate < 61))
					{
						// Reached only for 58 < rate < 61, since the band before it covers up to
						// 58.
						return (linerate * 1000) / 340;
					}
					else if ((47 <= linerate) && (linerate <= 61))
					{
						// Reached only when the rate is exactly 61.
						return (linerate * 1000) / 360;
					}
					else
					{
						// Reached by rates below 18.5, rates in (30, 36] and rates above 61. The
						// divider then depends on the base class's rateThreshold.
						return ((linerate * 1000) / ((linerate >= rateThreshold) ? 340 : 170));
					}
				}
				else if (parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.RATE_FRACTION_DIVISION)
				{
					// Uses the same exact-match list and bands as the branch above, then divides
					// each result by OutputClockDivider. Example: 53.125 with a divider of 2 gives
					// 78.125.
					if ((linerate == 25.78125) ||
						(linerate == 26.5625) ||
						(linerate == 41.25) ||
						(linerate == 51.5625) ||
						(linerate == 53.125) ||
						(linerate == 56.25) ||
						(linerate == 20.625) ||
						(linerate == 21.5625) ||
						(linerate == 21.65625)) // 156.25M
					{
						return (156.25) / parentClkCtrl.OutputClockDivider;
					}
					else if ((18.5 <= linerate) && (linerate < 21))
					{
						return (linerate * 1000 / 132) / parentClkCtrl.OutputClockDivider;
					}
					else if ((21 <= linerate) && (linerate < 22))
					{
						return (linerate * 1000 / 138) / parentClkCtrl.OutputClockDivider;
					}
					else if ((22 <= linerate) && (linerate <= 29))
					{
						return (linerate * 1000 / 165) / parentClkCtrl.OutputClockDivider;
					}
					else if ((21 <= linerate) && (linerate <= 30))
					{
						return (linerate * 1000 / 170) / parentClkCtrl.OutputClockDivider;
					}
					else if ((36 < linerate) && (linerate <= 46))
					{
						return (linerate * 1000 / 264) / parentClkCtrl.OutputClockDivider;
					}
					else if ((43 <= linerate) && (linerate <= 58))
					{
						return (linerate * 1000 / 330) / parentClkCtrl.OutputClockDivider;
					}
					else if ((43 <= linerate) && (linerate < 61))
					{
						return (linerate * 1000 / 340) / parentClkCtrl.OutputClockDivider;
					}
					else if ((47 <= linerate) && (linerate <= 61))
					{
						return (linerate * 1000 / 360) / parentClkCtrl.OutputClockDivider;
					}
					else
					{
						return ((linerate * 1000) / ((linerate >= rateThreshold) ? 340 : 170)) / parentClkCtrl.OutputClockDivider;
					}
				}
				else
				{
					// Example: 10 with a divider of 64 gives 10000 / 64 = 156.25.
					return (linerate * 1000) / (parentClkCtrl.OutputClockDivider);
				}
			};

			GetChannelName = (int index, CHANNELTYPE chan) =>
			{
				// Any channel type other than TXCHANNEL is labelled RX.
				return (chan == CHANNELTYPE.TXCHANNEL) ? string.Format("TX {0}", index) : string.Format("RX {0}", index);
			};

			RXMin = 130;
			RXMax = 1000;
			// An empty array means no intermediate thresholds inside the 130..1000 RX range.
			RXRangeThresholds = new double[0];

			InitializeGUI();
		}

		private void InitializeGUI()
		{
			// Each preset is in the exact-match list of the clock function, so it yields 156.25 in
			// fraction mode.
			configUser.rate_popup.AvailableRates = new double[] { 25.78125, 26.5625, 41.25, 51.5625, 53.125, 56.25 };
			// The leading ']' means 36 itself is excluded, which matches 'rate > 36' in the
			// validator.
			configUser.rate_popup.Message = "Supported values:\n[18.5..30] and ]36..61]";

			configUser.rate_popup.setRateValidator((double rate) =>
			{
				// Every preset in AvailableRates lies inside these bands. A rate in (30, 36] is
				// rejected.
				return (rate >= 18.5 && rate <= 30) || (rate > 36 && rate <= 61);
			});

			configUser.NoiseConfig_popup.Message = "Supported values:\n[9-14.2] and [22-29.6]";

			// Both ends of each noise band pass, so 14.2 and 29.6 are accepted while 15 is
			// rejected.
			configUser.NoiseConfig_popup.SetRateValidator((double rate) =>
			{
				return (rate >= 9 && rate <= 14.2) || (rate >= 22 && rate <= 29.6);
			});

			// The clock-out popup takes its mode mappings from the base class's dictionary.
			parentClkCtrl.ClkOutModesMappings = ClockModesDict;

			// Two links on this board.
			nLinks = 2;
        }
    }
}
