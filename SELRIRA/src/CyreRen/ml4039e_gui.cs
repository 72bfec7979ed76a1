/*
 * Configures the GUI for a four-channel board with the normal channel layout. The constructor
 * stores the board info and acquisition manager, installs the clock-out and channel-name
 * functions, and sets the RX range to 350–550 with no range thresholds. InitializeGUI then sets
 * the rate list, its message, a validator and one link.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows.Controls;

namespace SELRIRA.CyreRen
{
    class ML4039E_GUI: BaseBoardGUI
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
				return CHIP_TYPE.Porrima;
			}
		}

		public ML4039E_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts) : base(boardInfo, bertMgr, measView, fwopts)
        {
			myBoardInfo = boardInfo;
			bertAcqMgr = bertMgr;
			UsesCondensedChannels = CHANNELTYPELAYOUT.NORMAL;

			GetClockOutFrequency = (double linerate, bool silab) =>
			{
				if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.MODE_LINERATE_FRACTION)
				{
					// Uses the inherited rateThreshold, which this class does not override: rates
					// at or above it divide by 340 and the rest by 170. For example, 28.05 gives
					// 165 below the threshold and 82.5 at or above it.
					return (linerate * 1000) / ((linerate >= rateThreshold) ? 340 : 170);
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

			RXMin = 350;
			RXMax = 550;
			RXRangeThresholds = new double[0];

			InitializeGUI();
		}

		private void InitializeGUI()
		{
			configUser.rate_popup.AvailableRates = new double[] { 25.78125, 28.05, 49, 56 };
			configUser.rate_popup.Message = "Supported values:\n[23..29] and [46..58]";

			configUser.rate_popup.setRateValidator((double rate) =>
			{
				return (rate >= 23 && rate <= 29) || (rate >= 46 && rate <= 58);
			});

			nLinks = 1;
		}
	}
}
