/*
 * A board GUI for a Spica-chip board whose channel count comes from the fitted adapter type; eight
 * channels switch to the condensed layout. The constructor passes its arguments to the base class,
 * then installs lambdas for the clock-out frequency and channel names, sets the RX range, and
 * calls InitializeGUI. The clock lambda returns 156.25 for each of the six preset rates and
 * otherwise divides the rate by 340 or 170. InitializeGUI configures the line-rate and noise
 * popups, maps the clock-out modes and sets two links.
 */
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.MeasurementLayout;
using IXROREL.BERT2;
using System;

// This is the board specific GUI
// NO NOT CHANGE THE INTERFACES
// you may add other functions / members as needed

namespace SELRIRA.CyreRen.ML4054E
{
    class ML4054E_GUI : BaseBoardGUI
    {
#region " ----------- Private Objects ------------ "
        private BertAcquisitionManager bertAcqMgr;          // Bert Control
#endregion

#region " ----------- Public Properties ---------- "
        /// <summary>
        /// An unrecognised adapter falls to default and counts as 8 channels, like QSFPDD, OSFP and
        /// COBO.
        /// </summary>
        protected override int nChannels
        {
            get
            {
                // channel count depends on the fitted adapter
                switch (myBoardInfo.adapterType)
                {
                    case ADAPTERTYPEVALUES.QSFPDD:
                        return 8;
                    case ADAPTERTYPEVALUES.OSFP:
                        return 8;
                    case ADAPTERTYPEVALUES.QSFP:
                        return 4;
                    case ADAPTERTYPEVALUES.SFP:
                        return 1;
                    case ADAPTERTYPEVALUES.DSFP:
                        return 2;
                    case ADAPTERTYPEVALUES.COBO:
                        return 8;
                    default:
                        return 8;
                }
            }
        }
        protected override CHIP_TYPE ChipType { get { return CHIP_TYPE.Spica; } }
        protected override bool NoiseModulationAvailable { get { return true; } }
        protected override int HistogramValueNumber { get { return 256; } }
#endregion

        public ML4054E_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts)
            : base(boardInfo, bertMgr, measView, fwopts)
        {
            // Optional board type specific initialisation
            this.myBoardInfo = boardInfo;
            // myBoardInfo is set just above, before nChannels is read for the layout choice,
            // because nChannels switches on it.
            this.bertAcqMgr = bertMgr;

            //choose condensed channel layout depending upon the number of channels
            UsesCondensedChannels = (nChannels == 8) ? CHANNELTYPELAYOUT.CONDENSED : CHANNELTYPELAYOUT.NORMAL;

            //Choose a way to get the Clockout frequency based on the line rate
            GetClockOutFrequency = (double linerate, bool silab) =>
            {
                // The AUTO or silab branch and the code after it compute the same value, so the
                // result depends only on the line rate.
                if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.AUTO)
                {
                    // For rates outside the preset list, the divisor is 340 at or above
                    // rateThreshold and 170 below it. For example, 28.05 at or above the threshold
                    // gives 28050 / 340 = 82.5.
                    if (linerate != 25.78125 && linerate != 26.5625 && linerate != 41.25 && linerate != 51.5625 && linerate != 53.125 && linerate != 56.25)
                    {
                        return linerate * 1000 / (linerate >= rateThreshold ? 340.0 : 170.0);
                    }
                    return 156.25;
                }
                if (linerate != 25.78125 && linerate != 26.5625 && linerate != 41.25 && linerate != 51.5625 && linerate != 53.125 && linerate != 56.25)
                {
                    return linerate * 1000 / (linerate >= rateThreshold ? 340.0 : 170.0);
                }
                return 156.25;
            };

            //Choose a way to get the channel name
            GetChannelName = (int index, CHANNELTYPE chan) =>
            {
                return (chan == CHANNELTYPE.TXCHANNEL) ? String.Format("TX {0}", index) : String.Format("RX {0}", index);
            };
            // The RX range is 350..550, with no thresholds inside it.
            RXMin = 350.0;
            RXMax = 550.0;
            RXRangeThresholds = new double[] { };
            InitializeGUI();
        }

        private void InitializeGUI()
        {
            // These offered rates are exactly the ones the clock lambda maps straight to 156.25.
            configUser.rate_popup.AvailableRates = new double[] { 25.78125, 26.5625, 41.25, 51.5625, 53.125, 56.25 };
            configUser.rate_popup.Message = "Supported values:\n[21..30] and [36..61]";
            // Both bands include their ends: 30 and 36 are accepted, and 31 is rejected.
            configUser.rate_popup.setRateValidator((rate) => ((rate >= 21 && rate <= 30) || (rate >= 36 && rate <= 61)));

            configUser.NoiseConfig_popup.Message = "Supported values:\n[9-14.2] and [22-29.6]";
            // && binds tighter than ||, so this reads as two inclusive bands, 9..14.2 and
            // 22..29.6.
            configUser.NoiseConfig_popup.SetRateValidator((double rate) => (rate >= 9.0 && rate <= 14.2 || rate >= 22.0 && rate <= 29.6));

            // Gives the clock control the base-class ClockModesDict as its clock-out mode mapping.
            parentClkCtrl.ClkOutModesMappings = ClockModesDict;
            nLinks = 2;
        }
    }
}
