/*
 * Configures the shared board view for an eight-channel board that uses the Alaska chip. It has a
 * condensed layout, no noise modulation, clock control disabled and RX auto-detect switched on.
 * The clock-out function has three paths. Silab mode divides the line rate by a factor that
 * depends on band and modulation. Advanced mode repeats that table and multiplies each result by
 * the clock control's divider. Any other mode divides the line rate by that divider. InitializeGUI
 * sets the preset rates, enlarges the rate popup for its long message, and installs the line-rate
 * and noise validators.
 */
using System;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView.Popups;
using IXROREL.BERT2;
using System.Windows;
using System.Windows.Threading;
using ComboBox = System.Windows.Controls.ComboBox;
using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;

namespace SELRIRA.CyreRen.ML4079ELN
{
    class ML4079ELN_GUI : BaseBoardGUI
    {
        #region Board specific definitions
        protected override int nChannels
        {
            get { return 8; }
        }
        protected override CHIP_TYPE ChipType
        {
            get { return CHIP_TYPE.Alaska; }
        }
        protected override bool NoiseModulationAvailable
        {
            get { return false; }
        }
        protected override int HistogramValueNumber
        {
            get { return 256; }
        }
        protected override bool isClockDisabled
        {
            get { return true; }
        }

        public override bool IsRxAutoDetect
        {
            get { return true; }
        }
        #endregion
        #region Private fields
        private BoardInfo myBoardInfo;
        private BertAcquisitionManager bertAcqMgr;
        #endregion
        #region Constructor
        public ML4079ELN_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, SELRIRA.GUI_Elements.MeasurementLayout.MeasurementView measView, FWOptionsDetails fwopts)
            : base(boardInfo, bertMgr, measView, fwopts)
        {
            myBoardInfo = boardInfo;
            bertAcqMgr = bertMgr;
            UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;
            this.GetClockOutFrequency = (linerate, silab) =>
            {
                //Check if in Silab mode or in advanced we changed clock
                if (silab || parentClkCtrl.clkOutPopup.ClockOutMode==CLOCKMODE.Silab)
                {
                    //Make sure it does not mess with NRZ rates
                    if ((linerate == 1.25 || linerate == 3.125 || linerate == 5.15625 || linerate == 10.3125 || (linerate == 21.25 && configUser.ChMode.Equals(SIGMODULATION.NRZ))|| (linerate == 25.78125 && configUser.ChMode.Equals(SIGMODULATION.PAM4)) || (linerate == 26.5625 && configUser.ChMode.Equals(SIGMODULATION.NRZ)) || (linerate == 51.5625 && configUser.ChMode.Equals(SIGMODULATION.PAM4)) || (linerate == 53.125 && configUser.ChMode.Equals(SIGMODULATION.NRZ))))
                    {
                        // The listed reference rates, some only in the named modulation, return
                        // 156.25 directly. The match uses exact double equality, so each rate must
                        // equal the listed value exactly.
                        return 156.25;
                    }

                    // Bands are checked in order. Rates below 1, above 66, or in the gaps 1.5 to
                    // 2.55, 4 to 4.1, 5.9 to 7.3 and 11.8 to 12 fall to the final else. For
                    // example, 3.125 is caught by the shortcut above, but 3.2 gives 3.2/20*1000 =
                    // 160.
                    if (linerate >= 1 && linerate <= 1.5)
                    {
                        return (linerate / 8d) * 1000;
                    }
                    else if (linerate >= 2.55 && linerate <= 4)
                    {
                        return (linerate / 20d) * 1000;
                    }
                    else if (linerate >= 4.1 && linerate <= 5.9)
                    {
                        return (linerate / 33d) * 1000;
                    }
                    else if (linerate >= 7.3 && linerate <= 11.8)
                    {
                        return (linerate / 66d) * 1000;
                    }
                    else if(linerate >= 12 && linerate < 22)
                    {
                        // From 12 up to 22, NRZ uses 136 and any other modulation uses 165. For
                        // example, 21.25 in PAM4 isn't in the shortcut list and gives 21250/165 ≈
                        // 128.79.
                        if (configUser.ChMode.Equals(SIGMODULATION.NRZ))
                            return (linerate / 136d) * 1000;
                        else
                            return (linerate / 165d) * 1000;
                    }
                    else if(linerate >= 22 && linerate <= 33)
                    {
                        // From 22 to 33 inclusive, PAM4 uses 165 and anything else uses 170. For
                        // example, 26.5625 in PAM4 gives 26562.5/165 ≈ 160.98.
                        if (configUser.ChMode.Equals(SIGMODULATION.PAM4))
                            return (linerate / 165d) * 1000;
                        else
                            return (linerate / 170d) * 1000;
                    }
                    else if (linerate >33 && linerate <= 66)
                    {
                        // Above 33 and up to 66, PAM4 uses 330. NRZ at 37 or more uses 340, and
                        // NRZ at 36 or less uses 170. NRZ between 36 and 37, and any other
                        // modulation, use 340. For example, 53.125 in PAM4 gives 53125/330 ≈
                        // 160.98.
                        if (configUser.ChMode.Equals(SIGMODULATION.PAM4))
                            return (linerate / 330d) * 1000;
                        else if (configUser.ChMode.Equals(SIGMODULATION.NRZ) && linerate>=37)
                            return (linerate / 340d) * 1000;
                        else if (configUser.ChMode.Equals(SIGMODULATION.NRZ) && linerate<=36)
                            return (linerate / 170d) * 1000;
                        else
                            return (linerate / 340d) * 1000;
                    }
                    else
                    {
                        // The divider here depends on rateThreshold from the base class.
                        return (linerate / (linerate >= rateThreshold ? 340d : 170d)) * 1000;

                    }
                }
                else if (parentClkCtrl.clkOutPopup.ClockOutMode==CLOCKMODE.Advanced)
                {
                    //Make sure it does not mess with NRZ rates
                    if ((linerate == 1.25 || linerate == 3.125 || linerate == 5.15625 || linerate == 10.3125 || (linerate == 21.25 && configUser.ChMode.Equals(SIGMODULATION.NRZ)) || (linerate == 25.78125 && configUser.ChMode.Equals(SIGMODULATION.PAM4)) || (linerate == 26.5625 && configUser.ChMode.Equals(SIGMODULATION.NRZ)) || (linerate == 51.5625 && configUser.ChMode.Equals(SIGMODULATION.PAM4)) || (linerate == 53.125 && configUser.ChMode.Equals(SIGMODULATION.NRZ))))
                    {
                        // Advanced mode multiplies each Silab-style result by OutputClockDivider,
                        // so a divider of 2 turns 156.25 into 312.5.
                        return 156.25*parentClkCtrl.OutputClockDivider;
                    }
                    // The bands match the Silab branch except at 33. Here the 22 band stops below
                    // 33, so a rate of exactly 33 uses the 33 to 66 rules.
                    if (linerate >= 1 && linerate <= 1.5)
                    {
                        return (linerate/8d)*1000*parentClkCtrl.OutputClockDivider;
                    }
                    else if (linerate >= 2.55 && linerate <= 4)
                    {
                        return (linerate/20d)*1000*parentClkCtrl.OutputClockDivider;
                    }
                    else if (linerate >= 4.1 && linerate <= 5.9)
                    {
                        return (linerate/33d)*1000*parentClkCtrl.OutputClockDivider;
                    }
                    else if (linerate >= 7.3 && linerate <= 11.8)
                    {
                        return (linerate/66d)*1000*parentClkCtrl.OutputClockDivider;
                    }
                    else if (linerate >= 12 && linerate < 22)
                    {
                        if (configUser.ChMode.Equals(SIGMODULATION.NRZ))
                            return (linerate/136d)*1000*parentClkCtrl.OutputClockDivider;
                        else
                            return (linerate/165d)*1000*parentClkCtrl.OutputClockDivider;
                    }
                    else if (linerate >= 22 && linerate < 33)
                    {
                        if (configUser.ChMode.Equals(SIGMODULATION.PAM4))
                            return (linerate/165d)*1000*parentClkCtrl.OutputClockDivider;
                        else
                            return (linerate/170d)*1000*parentClkCtrl.OutputClockDivider;
                    }
                    else if (linerate >= 33 && linerate <= 66)
                    {
                        if (configUser.ChMode.Equals(SIGMODULATION.PAM4))
                            return (linerate/330d)*1000*parentClkCtrl.OutputClockDivider;
                        else if (configUser.ChMode.Equals(SIGMODULATION.NRZ) && linerate>=37)
                            return (linerate/340d)*1000*parentClkCtrl.OutputClockDivider;
                        else if (configUser.ChMode.Equals(SIGMODULATION.NRZ) && linerate<=36)
                            return (linerate / 170d) * 1000 * parentClkCtrl.OutputClockDivider;
                        else
                            return (linerate/340d)*1000*parentClkCtrl.OutputClockDivider;
                    }
                    else
                    {
                        return (linerate / (linerate >= rateThreshold ? 340d : 170d)) * 1000 * parentClkCtrl.OutputClockDivider;
                    }
                }
                else
                {
                    // Other clock modes divide the line rate in MHz by the divider instead of
                    // multiplying by it.
                    return (linerate * 1000) / (parentClkCtrl.OutputClockDivider);
                }
            };
            this.GetChannelName = (index, chan) => chan == CHANNELTYPE.TXCHANNEL ? string.Format("TX {0}", index) : string.Format("RX {0}", index);
            this.RXMin = 130;
            this.RXMax = 1000;
            this.RXRangeThresholds = new double[] { };
            InitializeGUI();


        }
        #endregion

        #region Private methods

        private void InitializeGUI()
        {
            configUser.FEC_popup.isChannelsVisible = true;
            configUser.rate_popup.AvailableRates = new double[]
            {
                1.25, 3.125, 5.15625, 10.3125, 21.25, 25.78125, 26.5625, 51.5625, 53.125
            };
            // The popup and its description box are enlarged to fit the multi-line message that
            // lists the bands.
            configUser.rate_popup.Height = 320;
            configUser.rate_popup.txt_LRdescription.Height = 185;
            configUser.rate_popup.Message = "Supported values for NRZ:\n[1..1.5] [2.55..4] \n [4.1..5.9] [7.3..11.8] \n [24..33] [41..68]\n\nSupported values for PAM:\n[21.25..21.75] [26.5625..36] \n [44..68] ";
            configUser.rate_popup.setRateValidator((rate) =>
            {
                // Accepts any rate from 1 to 66 inclusive, which is wider than the bands in the
                // message. For example, 2.0 is accepted.
                return ((rate >= 1 && rate <= 66));
            });
            // Noise rates are accepted in 9 to 14.2 or 22 to 29.6 inclusive.
            configUser.NoiseConfig_popup.Message = "Supported values:\n[9-14.2] and [22-29.6]";
            configUser.NoiseConfig_popup.SetRateValidator((rate) =>
            {
                return ((rate >= 9 && rate <= 14.2) ||
                        (rate >= 22 && rate <= 29.6));
            });
            parentClkCtrl.ClkOutModesMappings = ClockModesDict;
            this.nLinks = 2;
        }


        #endregion
    }
}
