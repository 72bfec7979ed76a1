/*
 * Configures the GUI for a board whose channel count depends on the adapter type in the inherited
 * board info, and uses the condensed layout only when that count is 8. The constructor stores the
 * board info before reading nChannels for the layout. It then installs a clock-out function built
 * on a table of rate bands and divisors, and sets the error and RX limits. InitializeGUI sets the
 * rate list, the validator and eight links.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;
using SELRIRA.GUI_Elements.TransceiverControls;
using System.Windows.Controls;
using SELRIRA.GUI_Elements;


namespace SELRIRA.CyreRen
{
    class ML4054B_GUI : BaseBoardGUI
    {
        private BertAcquisitionManager bertAcqMgr;
        protected override int nChannels
        {
            get
            {
                // Unlisted adapter types fall back to 8 channels, the same count as the small and
                // stressed-receiver adapters.
                switch (myBoardInfo.adapterType)
                {
                    case ADAPTERTYPEVALUES.ML4053E_SmallAdapter: return 8;
                    case ADAPTERTYPEVALUES.ML4054B_SmallAdapter: return 8;
                    case ADAPTERTYPEVALUES.ML4054B_LargeAdapter: return 4;
                    case ADAPTERTYPEVALUES.ML4054B_SurfaceMount: return 1;
                    case ADAPTERTYPEVALUES.ML4054B_SurfaceMountQuadRedundancy: return 2;
                    case ADAPTERTYPEVALUES.ML4054B_StressedReceiverAdapter: return 8;
                    default: return 8;
                }
            }
        }

		protected override CHIP_TYPE ChipType
		{
			get
			{
				return CHIP_TYPE.Vega;
			}
		}

		protected override int rateThreshold
		{
			get
			{
				return 23;
			}
		}

		public ML4054B_GUI(BoardInfo bi, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts)
			: base(bi, bertMgr, measView, fwopts)
		{
			myBoardInfo = bi;
			bertAcqMgr = bertMgr;

			// nChannels reads myBoardInfo, so this line must follow the assignment above. Only
			// 8-channel adapters get the condensed layout.
			UsesCondensedChannels = (nChannels == 8) ? CHANNELTYPELAYOUT.CONDENSED : CHANNELTYPELAYOUT.NORMAL;

			GetClockOutFrequency = (double linerate, bool silab) =>
			{
				// In fraction mode, a rate outside every band keeps div at 1, so e.g. 6.3 returns
				// 6300. This function ignores silab and takes the mode from OutputClockMode rather
				// than from the popup.
				int div = 1;
				if (parentClkCtrl.OutputClockMode == CLOCKMODE.MODE_LINERATE_FRACTION)
				{

					if (linerate >= 1.12 && linerate <= 1.56)
					{
						div = 8;
					}
					else if (linerate >= 2.24 && linerate < 3.12)
					{
						div = 16;
					}
					else if (linerate >= 3.12 && linerate < 3.74)
					{
						div = 20;
					}
					else if (linerate >= 3.74 && linerate < 4.4)
					{
						div = 40;
					}
					else if (linerate >= 4.4 && linerate <= 6.1)
					{
						div = 33;
					}
					else if (linerate >= 6.5 && linerate < 9)
					{
						div = 48;
					}
					else if (linerate >= 9 && linerate < 12.5)
					{
						// For example, 10.3125 falls in this band and gives 10312.5 / 66 = 156.25.
						div = 66;
					}
					else if (linerate >= 12.5 && linerate < 14)
					{
						div = 80;
					}
					else if (linerate >= 14 && linerate < 18)
					{
						div = 96;
					}
					else if (linerate >= 18 && linerate < 24)
					{
						div = 136;
					}
					else if (linerate >= 24 && linerate < 29)
					{
						div = 165;
					}
					else if (linerate >= 29 && linerate < 29.88)
					{
						div = 180;
					}
				}
				else
				{
					div = parentClkCtrl.OutputClockDivider;
				}
				return (linerate * 1000) / div;
			};

			GetChannelName = (int index, CHANNELTYPE chan) =>
			{
				return (chan == CHANNELTYPE.TXCHANNEL) ? string.Format("TX {0}", index) : string.Format("RX {0}", index);
			};

			MaxValueError = 127;

			RXMin = 80;
			RXMax = 1000;
			RXRangeThresholds = new double[0];

			InitializeGUI();
		}


		private void InitializeGUI()
		{
			configUser.rate_popup.AvailableRates = new double[] { 1.2, 7, 10.3125, 25.78125, 26.5625, 28.03 };
			configUser.rate_popup.Message = "Supported values:\n[1.12..1.54] [2.24..6.1] [6.6..29]";

			// The 1.54 upper bound is below the clock table's 1.56. Rates between 6.1 and 6.6 are
			// rejected, although the clock table has a band from 6.5.
			configUser.rate_popup.setRateValidator((double rate) =>
			{
				return (rate >= 1.12 && rate <= 1.54) ||
						(rate >= 2.24 && rate <= 6.1) ||
						(rate >= 6.6 && rate <= 29);
			});

			nLinks = 8;
		}
	}
}
