using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for ToleranceMaskDock.xaml. chCmbo picks the channel; its SelectedIndex
    /// is the zero-based channel index.
    /// </summary>
    public partial class ToleranceMaskDock : UserControl
    {
        public ToleranceMaskDock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists "CH 1" to "CH n" for the n RX channels of the board on screen, keeping the
        /// selection when the count is unchanged.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BaseBoardGUI board = MainElements.GetInstance().BaseBoard;
            if (board == null || chCmbo.Items.Count == board.rxList.Count)
                return;

            chCmbo.Items.Clear();
            for (int i = 0; i < board.rxList.Count; i++)
                chCmbo.Items.Add("CH " + (i + 1));
            if (chCmbo.Items.Count > 0)
                chCmbo.SelectedIndex = 0;
        }
    }
}
