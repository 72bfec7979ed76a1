/*
 * Specialises the shared board GUI for an eight-channel board by overriding its fixed settings
 * and, in the constructor, supplying the delegates and limits the base class reads. The base
 * constructor runs first, so the body can use the base members it set up: it installs a
 * clock-output frequency calculator and a channel-name formatter, sets the RX range, and then
 * calls InitializeGUI. InitializeGUI sets up the user configuration popups, including rate and
 * noise-rate validators, the clock-mode mapping and the link count.
 */
using System;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.MeasurementLayout;

namespace SELRIRA.CyreRen.ML4079EN {


    /// <summary>
    /// ML4079EN Graphical Interface.
    /// </summary>
    internal class ML4079EN_GUI : BaseBoardGUI {


        #region FIELDS

        /// <summary>
        /// Kept copies of the constructor arguments, which are also passed to the base constructor.
        /// </summary>
        private BoardInfo myBoardInfo;
        private BertAcquisitionManager bertAcqMgr;

        #endregion


        #region PROPERTIES

        protected override int nChannels => 8;

        protected override CHIP_TYPE ChipType => CHIP_TYPE.Spica;

        protected override bool NoiseModulationAvailable => true;

        protected override int HistogramValueNumber => 256 / 1;

        protected override bool isClockDisabled => true;

        #endregion


        #region CONSTRUCTORS

        public ML4079EN_GUI(
            BoardInfo boardInfo,
            BertAcquisitionManager bertMgr,
            MeasurementView measView,
            FWOptionsDetails fwopts
            )
            : base(boardInfo, bertMgr, measView, fwopts) {
            this.myBoardInfo = boardInfo;
            this.bertAcqMgr = bertMgr;

            UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;           

            // Branches run in order and the first match wins, so later ranges only catch what
            // earlier ones miss. For example, 28 gives 28000/165 ≈ 169.70 and 40 gives 40000/264 ≈
            // 151.52, while 56 gives 56000/360 ≈ 155.56 because the equality test comes before the
            // 43..58 range.
            GetClockOutFrequency = (linerate, silab) => {
                // for SiLabs and EXT MODE only (not for Ultra-Low Latency mode)
                if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.External) {
                    // Each listed rate returns 156.25 without using the formula, and these include
                    // every value offered in AvailableRates. Because of the earlier branches, the
                    // /170 case is reached only for 29 < rate <= 30, /340 only for 58 < rate < 61,
                    // and /360 only for 61.
                    if (linerate == 25.78125 || linerate == 26.5625 || linerate == 41.25 || linerate == 51.5625 ||
                        linerate == 53.125 || linerate == 56.25 || linerate == 20.625 || linerate == 21.5625 || 
                        linerate == 21.65625)
                        return 156.25;
                    else if (18.5 <= linerate && linerate < 21)
                        return linerate * 1000 / 132;
                    else if (21 <= linerate && linerate < 22)
                        return linerate * 1000 / 138;
                    else if (22 <= linerate && linerate <= 29)
                        return linerate * 1000 / 165;
                    else if (21 <= linerate && linerate <= 30)
                        return linerate * 1000 / 170;
                    else if (36 < linerate && linerate <= 46)
                        return linerate * 1000 / 264;
                    else if (linerate == 56) // under test
                        return linerate * 1000 / 360;
                    else if (43 <= linerate && linerate <= 58) // under test
                        return linerate * 1000 / 330;
                    else if (43 <= linerate && linerate < 61) // under test
                        return linerate * 1000 / 340;
                    else if (47 <= linerate && linerate <= 61)
                        return linerate * 1000 / 360;
                    else
                        return linerate * 1000 / (linerate >= rateThreshold ? 340 : 170);
                }
                else if (parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.PLL) {
                    // Same selection as the branch above, with each result multiplied by
                    // OutputClockDivider; for example, 28 with a divider of 2 gives ≈ 339.39.
                    if (linerate == 25.78125 || linerate == 26.5625 || linerate == 41.25 || linerate == 51.5625 ||
                        linerate == 53.125 || linerate == 56.25 || linerate == 20.625 || linerate == 21.5625 ||
                        linerate == 21.65625)
                        return 156.25 * parentClkCtrl.OutputClockDivider;
                    else if (18.5 <= linerate && linerate < 21)
                        return linerate * 1000 / 132 * parentClkCtrl.OutputClockDivider;
                    else if (21 <= linerate && linerate < 22)
                        return linerate * 1000 / 138 * parentClkCtrl.OutputClockDivider;
                    else if (22 <= linerate && linerate <= 29)
                        return linerate * 1000 / 165 * parentClkCtrl.OutputClockDivider;
                    else if (21 <= linerate && linerate <= 30)
                        return linerate * 1000 / 170 * parentClkCtrl.OutputClockDivider;
                    else if (36 < linerate && linerate <= 46)
                        return linerate * 1000 / 264 * parentClkCtrl.OutputClockDivider;
                    else if (linerate == 56) // under test
                        return linerate * 1000 / 360 * parentClkCtrl.OutputClockDivider;
                    else if (43 <= linerate && linerate <= 58) // under test
                        return linerate * 1000 / 330 * parentClkCtrl.OutputClockDivider;
                    else if (43 <= linerate && linerate < 61) // under test
                        return linerate * 1000 / 340 * parentClkCtrl.OutputClockDivider;
                    else if (47 <= linerate && linerate <= 61)
                        return linerate * 1000 / 360 * parentClkCtrl.OutputClockDivider;
                    else
                        return linerate * 1000 / (linerate >= rateThreshold ? 340 : 170) * parentClkCtrl.OutputClockDivider;
                }

                // Other modes (e.g. Ultra-Low latency)
                return linerate * 1000 / this.parentClkCtrl.OutputClockDivider;
            };

            // Any channel type other than TXCHANNEL is labelled RX, so index 3 gives "TX 3" or "RX
            // 3".
            GetChannelName =
                (index, chan) =>
                    (chan == CHANNELTYPE.TXCHANNEL) ?
                        String.Format("TX {0}", index) :
                        String.Format("RX {0}", index);

            RXMin = 130;
            RXMax = 1000;
            // An empty array means no range thresholds are set between RXMin and RXMax.
            RXRangeThresholds = new double[] { };

            // Called last so the popup configuration is applied after the delegates and limits
            // above are set.
            InitializeGUI();
        }

        #endregion


        #region IMPLEMENTATION

        private void InitializeGUI() {
            // Userconfig
            this.configUser.FEC_popup.isChannelsVisible = true;

            this.configUser.rate_popup.AvailableRates = new double[] { 25.78125, 26.5625, 41.25, 51.5625, 53.125, 56.25 };
            this.configUser.rate_popup.Message = "Supported values:\n" + "[18.5..30] and ]36..61]";
            // Accepts the closed range 18.5 to 30 and the range above 36 up to 61. So 30 and 61
            // pass, while 33 and exactly 36 are rejected, matching the message text.
            this.configUser.rate_popup.setRateValidator(
                rate => (rate >= 18.5 && rate <= 30) || (rate > 36 && rate <= 61));

            this.configUser.NoiseConfig_popup.Message = "Supported values:\n" + "[9-14.2] and [22-29.6]";
            // Noise rates must fall in 9 to 14.2 or 22 to 29.6 inclusive; 15 or 20 fail.
            this.configUser.NoiseConfig_popup.SetRateValidator(
                rate => ((rate >= 9 && rate <= 14.2) || (rate >= 22 && rate <= 29.6)));

            this.parentClkCtrl.ClkOutModesMappings = ClockModesDict;

            this.nLinks = 2;
        }

        #endregion
    }
}
