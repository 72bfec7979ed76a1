/*
 * Sets up an eight-channel board GUI with a condensed channel layout. The constructor stores the
 * board info and the BERT manager, then installs callbacks for clock-out frequency and channel
 * names. It sets the RX limits and finally calls InitializeGUI, which limits the rate popup to two
 * rate bands.
 */
using SELRIRA.GUI_Elements.MeasurementLayout;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardView.Popups;

namespace SELRIRA.CyreRen.ML4079E
{
    internal class ML4079E_GUI : BaseBoardGUI
    {
        private BoardInfo myBoardInfo;
        private IXROREL.BERT2.BertAcquisitionManager bertAcqMgr;

        protected override int nChannels
        {
            get { return 8; }
        }

        protected override CHIP_TYPE ChipType
        {
            get { return CHIP_TYPE.Porrima; }
        }

        public ML4079E_GUI(BoardInfo bi, IXROREL.BERT2.BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts) :
            base(bi, bertMgr, measView, fwopts)
        {
            this.myBoardInfo = bi;
            this.bertAcqMgr = bertMgr;

            UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;
            // If silab is true or the mode is gated refclk, the line rate times 1000 is divided by
            // 170 below rateThreshold and by 340 at or above it. For example, with 340, a rate of
            // 56 gives 56000/340 ≈ 164.7. Otherwise the output clock divider is used.
            GetClockOutFrequency = new FrequencyGetter((linerate, silab) =>
            {

                // Check if passed in SiLab overridden or if the Clk out mode is GATED-REFCLK
                if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.GATED_REFCLK)
                    return linerate * 1000 / ((linerate < rateThreshold) ? 170 : 340);

                return linerate * 1000 / parentClkCtrl.OutputClockDivider;
            });

            GetChannelName = new ChannelNameGetter((index, chan) =>
            {
                // The index is used as given, so TX with index 3 gives "TX 3".
                return (chan == CHANNELTYPE.TXCHANNEL) ? $"TX {index}" : $"RX {index}";
            });

            parentClkCtrl.ClkOutModesMappings = ClockModesDict;
            RXMin = 350;
            RXMax = 550;
            RXRangeThresholds = new double[0];
            InitializeGUI();

        }

        private void InitializeGUI()
        {
            configUser.rate_popup.AvailableRates = new double[] { 25.78125, 28.05, 49, 56 };
            configUser.rate_popup.Message = "Supported values:\n[23..29] and [46..58]";
            // Both bands include their ends, so 46 is accepted and 30 is rejected. All four
            // AvailableRates fall inside the bands.
            configUser.rate_popup.setRateValidator((rate) =>
            {
                return (rate >= 23 && rate <= 29) || (rate >= 46 && rate <= 58);
            });

            parentClkCtrl.ClkOutModesMappings = ClockModesDict;

            nLinks = 2;
        }


    }
}
