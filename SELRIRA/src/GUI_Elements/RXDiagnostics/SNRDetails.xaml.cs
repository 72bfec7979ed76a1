/*
 * Builds a panel with one grid row per channel, each a ChannelDetailsContent labelled "Channel n:"
 * with that channel's SNR value and an empty unit.
 */
using System.Windows;
using System.Windows.Controls;

using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.MeasurementLayout;

namespace SELRIRA.GUI_Elements.RXDiagnostics
{
    /// <summary>
    /// Interaction logic for SNRDetails.xaml
    /// </summary>
    public partial class SNRDetails : UserControl
    {
        public SNRDetails(int nChannels, double[] snrData)
        {
            InitializeComponent();
            // snrData must hold at least nChannels entries; labels are 1-based, and row ch holds
            // channel ch.
            for (int ch = 0; ch < nChannels; ch++)
            {
                grid_Data.RowDefinitions.Add(new RowDefinition());
                ChannelDetailsContent chDetail = new ChannelDetailsContent(MEASUREMENTSCONTROL.RECTSNR);
                chDetail.lbl_measurement.Text = string.Format("Channel {0}: ", ch + 1);
                chDetail.txt_measurement.Text = snrData[ch].ToString();
                chDetail.lbl_unit.Content = string.Empty;
                Grid.SetRow(chDetail, ch);
                grid_Data.Children.Add(chDetail);
            }
        }
    }
}
