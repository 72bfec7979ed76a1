//#undef MULTI_ESCAPE_ENABLED
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.MeasurementLayout;
using IXROREL.BERT2;
using System;

namespace SELRIRA.CyreRen.ALTEVIK
{
    /// <summary>
    /// A board GUI for a four-channel CHIP_TYPE.Vega board. The constructor fills base-class hooks
    /// for the clock-out frequency and channel names, sets the RX input range, then calls
    /// InitializeGUI to configure the rate popup and link count.
    /// </summary>
    class ALTEVIK_GUI : BaseBoardGUI
    {
        /// <summary>
        /// Both fields keep the constructor arguments alongside what the base constructor received.
        /// </summary>
        private BoardInfo myBoardInfo;
        private BertAcquisitionManager bertAcqMgr;
        protected override int nChannels { get { return 4; } }
        protected override CHIP_TYPE ChipType { get { return CHIP_TYPE.Vega; } }
        protected override int rateThreshold { get { return 7; } }

        public ALTEVIK_GUI(BoardInfo bi, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts)
            : base(bi, bertMgr, measView, fwopts)
        {
            // Optional board type specific initialization
            this.myBoardInfo = bi;
            this.bertAcqMgr = bertMgr;

            //choose condensed channel layout. 
            UsesCondensedChannels = CHANNELTYPELAYOUT.NORMAL;

            //Choose a way to get the Clockout frequency based on the line rate
            GetClockOutFrequency = (double linerate, bool silab) =>
            {
                // Stays 1 when AUTO mode is on and the rate falls in no band, such as 2.0 or 6.3,
                // so the result is linerate * 1000 itself.
                int divider = 1;
                // In AUTO mode the divider comes from the line-rate band below. Otherwise the
                // clock control's own divider is used.
                if (this.parentClkCtrl.OutputClockMode == CLOCKMODE.AUTO)
                {
                    // Each band includes its low end and excludes its high end, except 4.4..6.1,
                    // which includes 6.1.
                    if (linerate >= 1.12 && linerate < 1.56)
                    {
                        divider = 8;
                    }
                    else if (linerate >= 2.24 && linerate < 3.12)
                    {
                        divider = 16;
                    }
                    else if (linerate >= 3.12 && linerate < 3.6)
                    {
                        divider = 20;
                    }
                    else if (linerate >= 3.6 && linerate < 4.4)
                    {
                        divider = 40;
                    }
                    else if (linerate >= 4.4 && linerate <= 6.1)
                    {
                        divider = 33;
                    }
                    else if (linerate >= 6.5 && linerate < 9)
                    {
                        divider = 48;
                    }
                    else if (linerate >= 9 && linerate < 12.5)
                    {
                        // For example, 10.3125 falls here: 10312.5 / 66 = 156.25.
                        divider = 66;
                    }

                    else if (linerate >= 12.5 && linerate < 14)
                    {
                        divider = 80;
                    }

                    else if (linerate >= 14 && linerate < 18)
                    {
                        divider = 96;
                    }
                    else if (linerate >= 18 && linerate < 24)
                    {
                        divider = 136;
                    }

                    else if (linerate >= 24 && linerate < 29)
                    {
                        // For example, 25.78125 falls here: 25781.25 / 165 = 156.25.
                        divider = 165;
                    }

                    else if (linerate >= 29 && linerate < 29.88)
                    {
                        divider = 180;
                    }
                }
                else
                {
                    divider = this.parentClkCtrl.OutputClockDivider;
                }
                // linerate * 1000 is a double, so the division is floating point. A divider of 0
                // gives Infinity rather than throwing.
                return linerate * 1000 / divider;
            };

            //Choose a way to get the channel name
            GetChannelName = (int index, CHANNELTYPE chan) =>
            {
                // The index is printed as given, so index 0 becomes "TX 0" or "RX 0".
                return (chan == CHANNELTYPE.TXCHANNEL) ? String.Format("TX {0}", index) : String.Format("RX {0}", index);
            };
            MaxValueError = 127;

            // Input Sensitivity and Threshold Range
            RXMin = 50.0;
            RXMax = 1000.0;
            RXRangeThresholds = new double[] { };

            // Initialize UI
            InitializeGUI();
        }

        private void InitializeGUI()
        {
            // Each offered rate passes the validator below; 7.0 falls in its third band.
            configUser.rate_popup.AvailableRates = new double[] { 10.3125, 25.78125, 26.5625, 28.03, 7.0 };
            configUser.rate_popup.Message =  "Supported values:\n[1.12..1.54] [2.24..6.1] [6.6..29]";
            // Accepts 1.12 <= r < 1.55, 2.24 <= r <= 6.1 and 6.6 <= r <= 29. For example, 2.0 and
            // 29.5 are rejected.
            configUser.rate_popup.setRateValidator((rate) =>
            ((rate >= 1.12 && rate < 1.55) || (rate >= 2.24 && rate <= 6.1) || (rate >= 6.6 && rate <= 29)));

            // The link count matches nChannels, which is 4.
            nLinks = 4;
        }

    }
}
