/*
 * Configures the shared board view for a four-channel board that uses the Polaris chip. The
 * constructor sets the channel layout, channel names, receive range and error limit, and installs
 * a clock-out frequency function. It then calls InitializeGUI to restrict the line-rate popup and
 * to hook up the clock-mode mappings. GetErrorInsertionMaxRatio gives the error-insertion ceiling
 * for the current modulation. The lambdas read parentClkCtrl and configUser each time they run, so
 * they use the live clock mode and divider.
 */
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView.Popups;
using IXROREL.BERT2;
using System.Windows;
using System.Windows.Threading;
using ComboBox = System.Windows.Controls.ComboBox;
using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;

namespace SELRIRA.CyreRen.ML4039D
{
	class ML4039D_GUI : BaseBoardGUI
	{
		#region Board specific definitions
		protected override int nChannels
		{
			get { return 4; }
		}
		protected override int rateThreshold
		{
			// Line rates at or above 23 use the divider 165 in the Silab clock-out formula, and
			// lower rates use 66.
			get { return 23; }
		}
		protected override CHIP_TYPE ChipType
		{
			get { return CHIP_TYPE.Polaris; }
		}
		protected override bool FECLicenseNeeded { get => false; }
		#endregion
		#region Private fields
		private BoardInfo myBoardInfo;
		private BertAcquisitionManager bertAcqMgr;
		#endregion

		#region Constructor
		public ML4039D_GUI(BoardInfo bi, BertAcquisitionManager bertMgr, SELRIRA.GUI_Elements.MeasurementLayout.MeasurementView measView, FWOptionsDetails fwopts)
			: base(bi, bertMgr, measView, fwopts)
		{
			myBoardInfo = bi;
			bertAcqMgr = bertMgr;

			UsesCondensedChannels = CHANNELTYPELAYOUT.NORMAL;
			GetClockOutFrequency = (linerate, silab) =>
			  {
			      // In Silab mode the line rate in MHz is divided by a fixed factor: 25.78125
			      // gives 25781.25/165 = 156.25, and 10.3125 gives 10312.5/66 = 156.25. Any other
			      // mode uses the divider set on the clock control.
			      if (silab || parentClkCtrl.clkOutPopup.ClockOutMode == CLOCKMODE.Silab)
			      {
			          return (linerate * 1000) / (linerate >= rateThreshold ? 165d : 66d);

			      }
			      else
			      {
			          return (linerate * 1000) / (parentClkCtrl.OutputClockDivider);
			      }
			  };
			GetChannelName = (index, chan) => chan == CHANNELTYPE.TXCHANNEL ? string.Format("TX {0}", index) : string.Format("RX {0}", index);
			RXMin = 100;
			RXMax = 1200;
			RXRangeThresholds = new[] { 500d };

			MaxValueError = 127;
			InitializeGUI();
		}
		#endregion

		#region Private methods

		private void InitializeGUI()
		{
			configUser.rate_popup.AvailableRates = new double[]
			{
				10.3125, 25.78125, 26.5625, 28.05
			};
			// The validator accepts the two inclusive bands shown in the message, and all four
			// preset rates fall inside them.
			configUser.rate_popup.Message = "Supported values:\n[9..14.2] and [23.1..29.6]";
			configUser.rate_popup.setRateValidator((rate) =>
			{
				return ((rate >= 23.1 && rate <= 29.6) ||
						(rate >= 9 && rate <= 14.2));
			});
			parentClkCtrl.ClkOutModesMappings = ClockModesDict;
			this.nLinks = 4;
		}


		#endregion

		#region Overrides and AccessorMethods

		protected override double GetErrorInsertionMaxRatio()
		{
			double maxratio = 0;

			// Any modulation other than NRZ or PAM4 leaves the ratio at 0.
			switch (configUser.ChMode)
			{
				case IXROREL.BERT2.SIGMODULATION.NRZ:
					maxratio = 8192;
					break;
				case IXROREL.BERT2.SIGMODULATION.PAM4:
					maxratio = 4096;
					break;
			}

			return maxratio;
		}

		#endregion
	}
}
