/*
 * Sets up a board GUI on top of BaseBoardGUI for a four-channel Spica board with condensed channel
 * layout and clock disabled. The constructor fills base delegates for clock-out frequency and
 * channel names, sets RX limits, then calls InitializeGUI to set the rate popups, their validators
 * and the clock-mode mappings.
 */
using ML;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardView.Controls;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.Windows;

namespace SELRIRA.CyreRen.TM4039FN
{
    internal class TM4039FN_GUI : BaseBoardGUI
    {
        //****************************************************************************
        /// Private variables.
        //*****************************************************************************
        private BoardInfo myBoardInfo;
        private BertAcquisitionManager bertAcqMgr;

        //*****************************************************************************
        /// GUI specific interfacing override properties.
        //*****************************************************************************
        protected override int nChannels => 4;
        protected override CHIP_TYPE ChipType => CHIP_TYPE.Spica;
        protected override int HistogramValueNumber => 256;
        protected override bool isClockDisabled => true;

        /// <summary>
        /// Constructor for TM4039FN User GUI.
        /// </summary>
        public TM4039FN_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts) :
              base(boardInfo, bertMgr, measView, fwopts)
        {
            // Initialize local variables.
            myBoardInfo = boardInfo;
            bertAcqMgr = bertMgr;
            UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;
            // In silab or forwarded mode, the listed preset rates give 1562.5, and any other rate
            // takes the first matching range. For example, 20.0 gives 20000/132*10 ≈ 1515.15 and
            // 50.0 gives 50000/330*10 ≈ 1515.15. Because the ranges overlap, a later range only
            // gets what earlier ones leave, so the 170 branch gets only 29 < rate ≤ 30. Rates
            // matching no range use rateThreshold to pick 340 or 170.
            GetClockOutFrequency = delegate (double linerate, bool silab)
            {
                if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.FORWARDED)
                {
                    if (linerate == 25.78125 ||
                        linerate == 26.5625 ||
                        linerate == 41.25 ||
                        linerate == 51.5625 ||
                        linerate == 53.125 ||
                        linerate == 56.25 ||
                        linerate == 20.625 ||
                        linerate == 21.5625 ||
                        linerate == 21.65625) return 1562.5;
                    else if (18.5 <= linerate && linerate < 21.0) return linerate * 1000.0 / 132.0 * 10;
                    else if (21.0 <= linerate && linerate < 22.0) return linerate * 1000.0 / 138.0 * 10;
                    else if (22.0 <= linerate && linerate <= 29.0) return linerate * 1000.0 / 165.0 * 10;
                    else if (21.0 <= linerate && linerate <= 30.0) return linerate * 1000.0 / 170.0 * 10;
                    else if (36.0 < linerate && linerate <= 46.0) return linerate * 1000.0 / 264.0 * 10;
                    else if (43.0 <= linerate && linerate <= 58.0) return linerate * 1000.0 / 330.0 * 10;
                    else if (43.0 <= linerate && linerate < 61.0) return linerate * 1000.0 / 340.0 * 10;
                    else if (47.0 <= linerate && linerate <= 61.0) return linerate * 1000.0 / 360.0 * 10;
                    else return linerate * 1000.0 / (linerate >= rateThreshold ? 340.0 : 170.0) * 10;
                }
                else
                {
                    // Otherwise the rate in MHz is divided by the current divider, so 25.78125
                    // with divider 16 gives about 1611.33.
                    return linerate * 1000.0 / parentClkCtrl.OutputClockDivider;
                }
            };
            GetChannelName = delegate (int index, CHANNELTYPE chan)
            {
                // The index is used as given, so index 0 on TX gives "TX 0".
                return chan == CHANNELTYPE.TX ? "TX " + index : "RX " + index;
            };

            RXMin = 130; RXMax = 1000;
            // RX range thresholds are set to an empty array.
            RXRangeThresholds = new double[] { };

            // Runs after the base constructor, since it uses configUser and parentClkCtrl from the
            // base class.
            InitializeGUI();
        }

        private void InitializeGUI()
        {
            // These presets all pass the rate validator below and all get the fixed 1562.5
            // forwarded clock.
            configUser.rate_popup.AvailableRates = new double[] { 25.78125, 26.5625, 41.25, 51.5625, 53.125, 56.25};
            configUser.rate_popup.Message = "Supported values:\n[18.5..30] and ]36..61]";
            configUser.rate_popup.setRateValidator((double rate) =>
            {
                // Accepts [18.5, 30] and (36, 61], matching the message, so 36 itself is rejected.
                return (rate >= 18.5 && rate <= 30) || (rate > 36 && rate <= 61);
            });
            configUser.NoiseConfig_popup.Message = "Supported values:\n[9-14.2] and [22-29.6]";
            configUser.NoiseConfig_popup.SetRateValidator((double rate) =>
            {
                // Noise rates accept both ends of [9, 14.2] and [22, 29.6].
                return (rate >= 9.0 && rate <= 14.2) || (rate >= 22.0 && rate <= 29.6);
            });
            parentClkCtrl.ClkOutModesMappings = ClockModesDict;
            // Sets nLinks to 2 once the popups and mappings are set up.
            nLinks = 2;
        }
    }
}
