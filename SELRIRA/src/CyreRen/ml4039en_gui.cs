/*
 * Configures the GUI for a four-channel board in the normal layout, with the same clock function,
 * RX range 350–550, rates and validator as ML4039E. It also sets the noise popup's message and
 * validator and the clock control's mode mappings. The order is the base constructor, then field
 * and delegate assignments, then InitializeGUI, which sets one link.
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows.Controls;

namespace SELRIRA.CyreRen
{
    class ML4039EN_GUI: BaseBoardGUI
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

		public ML4039EN_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts) : base(boardInfo, bertMgr, measView, fwopts)
        {

            myBoardInfo = boardInfo;
            bertAcqMgr = bertMgr;
			UsesCondensedChannels = CHANNELTYPELAYOUT.NORMAL;

			GetClockOutFrequency = (double linerate, bool silab) =>
			{
				if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.MODE_LINERATE_FRACTION)
				{
					// Below the inherited rateThreshold the divisor is 170, and at or above it
					// 340. For example, 49 gives about 288.2 or 144.1.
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
			configUser.rate_popup.AvailableRates = new double[] {25.78125, 28.05, 49, 56 };
			configUser.rate_popup.Message = "Supported values:\n[23..29] and [46..58]";

			configUser.rate_popup.setRateValidator((double rate) =>
			{
				return (rate >= 23 && rate <= 29) || (rate >= 46 && rate <= 58);
			});

			configUser.NoiseConfig_popup.Message = "Supported values:\n[9-14.2] and [22-29.6]";

			// Accepts two closed bands, so 14.2 and 22 pass but 15 and 21.9 do not.
			configUser.NoiseConfig_popup.SetRateValidator((double rate) =>
			{
				return (rate >= 9 && rate <= 14.2) || (rate >= 22 && rate <= 29.6);
			});

			parentClkCtrl.ClkOutModesMappings = ClockModesDict;

			nLinks = 1;
        }
    }
}
