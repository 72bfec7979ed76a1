/*
 * Re-raises the nested identification control's refresh clicks and the tab selection changes as
 * this control's own events, so owners subscribe here.
 */
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for TransceiverTabControl.xaml
    /// </summary>
    public partial class TransceiverTabControl : UserControl
    {
        public event TabSelectionChangedEventHandler OnTabChanged;
        public delegate void TabSelectionChangedEventHandler(object sender);
        public delegate void RefreshIdentificationEventHandler();
        public event RefreshIdentificationEventHandler OnIdentificationRefresh;

        public TransceiverTabControl()
        {
             InitializeComponent();
            // Must follow InitializeComponent, which creates the XAML-named identification
            // element.
            identification.OnRefreshClicked += Identification_OnRefreshClicked;
        }

        private void Identification_OnRefreshClicked()
        {
            OnIdentificationRefresh?.Invoke();
        }

        private void transceiverControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes on only the sender and drops the selection details.
            OnTabChanged?.Invoke(sender);
        }

    }
}
