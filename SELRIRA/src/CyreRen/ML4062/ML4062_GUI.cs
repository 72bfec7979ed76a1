/*
 * Configures the shared board view for an eight-channel board that uses the Spica chip, with a
 * condensed channel layout, 256 histogram values and clock control left enabled. The constructor
 * fixes the clock-out frequency at 156.25 whatever the rate or Silab flag, and names channels from
 * the loopback side. InitializeGUI then picks a fixed line-rate list from the ALB flags and
 * firmware options, and sets validators for the line-rate and noise popups. It reads isALB2,
 * isALB2ratesfixed and myFWOptions at construction time.
 */
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView.Popups;
using IXROREL.BERT2;
using System.Windows;
using System.Windows.Threading;
using ComboBox = System.Windows.Controls.ComboBox;
using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;

namespace SELRIRA.CyreRen.ML4062
{
	class ML4062_GUI : BaseBoardGUI
	{
		#region Board specific definitions
		protected override int nChannels
		{
			get { return 8; }
		}
		protected override CHIP_TYPE ChipType
		{
			get { return CHIP_TYPE.Spica; }
		}
		protected override bool isClockDisabled
		{
			get { return false; }
		}
		protected override int HistogramValueNumber
		{
			get { return 256; }
		}
		#endregion


		#region Private fields
		private BoardInfo myBoardInfo;
		private BertAcquisitionManager bertAcqMgr;
		#endregion

		#region Constructor
		public ML4062_GUI(BoardInfo boardInfo, BertAcquisitionManager bertMgr, SELRIRA.GUI_Elements.MeasurementLayout.MeasurementView measView, FWOptionsDetails fwopts)
			: base(boardInfo, bertMgr, measView, fwopts)
		{
			myBoardInfo = boardInfo;
			bertAcqMgr = bertMgr;
			UsesCondensedChannels = CHANNELTYPELAYOUT.CONDENSED;
			this.GetClockOutFrequency = (linerate, silab) =>
			{
				return 156.25;
			};
			// TX channels are labelled as RX outputs and RX channels as TX inputs, so index 2 of a
			// TX channel reads "RX 2 out".
			this.GetChannelName = (index, chan) => chan == CHANNELTYPE.TXCHANNEL ? string.Format("RX {0} out", index) : string.Format("TX {0} in", index);
			this.RXMin = 350;
			this.RXMax = 550;
			// With no thresholds, the 350 to 550 receive range is treated as one span.
			this.RXRangeThresholds = new double[] { };

			InitializeGUI();
		}
		#endregion

		#region Private methods

		private void InitializeGUI()
		{
			// Branch order matters here. Fixed-rate or non-ALB2 boards get the five-rate list
			// first. Only after that do ALBtype 1 and 4 select their lists, and any other ALBtype
			// falls through to the two-rate default.
			if (isALB2ratesfixed == 1 || isALB2 == false)
			{
				configUser.rate_popup.AvailableRates = new double[]
				{
				25.78125, 26.5625, 51.5625, 53.125, 56.25

				};
				// Because the combo box can't be edited, only listed rates can be chosen. The
				// validator still accepts the wider bands 21 to 30 and 36 to 61 inclusive.
				configUser.rate_popup.cb_LineRate.IsEditable = false;
				configUser.rate_popup.Message = "Fixed values:\n25.78125, 26.5625,\n 51.5625,\n 53.125, 56.25";
				configUser.rate_popup.setRateValidator((rate) =>
				{

					return ((rate >= 21 && rate <= 30) ||
							(rate >= 36 && rate <= 61) );

				});
			}

			else if (myFWOptions.ALBtype == 1)
            {
				configUser.rate_popup.AvailableRates = new double[]
				{
						26.5625, 53.125, 56.25
				};
				configUser.rate_popup.cb_LineRate.IsEditable = false;
				configUser.rate_popup.Message = "Fixed values:\n26.5625,\n 53.125, 56.25";
				configUser.rate_popup.setRateValidator((rate) =>
				{

					return ((rate >= 21 && rate <= 30) ||
							(rate >= 36 && rate <= 61));

				});
			}

			else if (myFWOptions.ALBtype == 4)
			{
				// The ten-rate list needs a taller popup and description box to fit its longer
				// message.
				configUser.rate_popup.Height = 320;
				configUser.rate_popup.txt_LRdescription.Height = 185;
				configUser.rate_popup.AvailableRates = new double[]
				{
				25.78125, 26.5625,41.25, 51.5625, 53.125, 56.25,55.90474,56.15236,28.07618,53.24767

				};
				configUser.rate_popup.cb_LineRate.IsEditable = false;
				configUser.rate_popup.Message = "Fixed values:\n25.78125, 26.5625,\n 41.25, \n 51.5625, \n 53.125, \n 56.25, \n 55.90474,\n 56.15236, \n 28.07618,\n 53.24767";
				configUser.rate_popup.setRateValidator((rate) =>
				{

					return ((rate >= 21 && rate <= 30) ||
							(rate >= 36 && rate <= 61));

				});
			}

			else
            {
				configUser.rate_popup.AvailableRates = new double[]
				{
				 26.5625 , 53.125

				};
				configUser.rate_popup.cb_LineRate.IsEditable = false;
				configUser.rate_popup.Message = "Fixed values:\n26.5625,\n 53.125";
				configUser.rate_popup.setRateValidator((rate) =>
				{

					return ((rate >= 21 && rate <= 30) ||
							(rate >= 36 && rate <= 61));

				});
			}
			// The noise popup accepts 9 to 14.2 or 22 to 29.6 inclusive, whichever rate list was
			// chosen above.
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
