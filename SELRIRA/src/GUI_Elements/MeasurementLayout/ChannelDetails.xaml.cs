using System.Windows.Controls;

/*************************************
 * All ChannelDetails class functions and definitions have been written in this file
 * ************************************/
namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    #region ChannelDetails
    /// <summary>
    /// Interaction logic for ChannelDetails.xaml
    /// </summary>
    public partial class ChannelDetails : UserControl
    {
        /// <summary>
        /// Only builds the expander from XAML. The channelDetailsContent grid starts empty.
        /// </summary>
        public ChannelDetails()
        {
            InitializeComponent();
        }
    }
    #endregion
}
