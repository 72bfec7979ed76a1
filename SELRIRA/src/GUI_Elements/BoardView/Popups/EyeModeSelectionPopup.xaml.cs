/*
 * Lets the user pick an NRZ or PAM4 eye mode. A mouse-up on either option raises
 * OnChannelModeChange with that modulation. Two flags, exposed to bindings through the control's
 * own DataContext, govern the options. SetAvailableEyeMode sets both flags, and each setter raises
 * PropertyChanged so bindings refresh.
 */
namespace SELRIRA.GUI_Elements.BoardView.Popups
{

    using IXROREL.BERT2;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    public partial class EyeModeSelectionPopup : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// These strings must match the property names exactly, because WPF bindings refresh by the
        /// name passed in PropertyChanged.
        /// </summary>
        private const string SHOWNRZOPTION = "ShowNRZOption";
        private const string SHOWPAM4OPTION = "ShowPAM4Option";

        private bool showNRZOption_ = true;
        public bool ShowNRZOption
        {
            get => showNRZOption_;
            set
            {
                showNRZOption_ = value;
                OnPropertyChanged(SHOWNRZOPTION);
            }
        }

        private bool showPAM4Option_ = true;
        public bool ShowPAM4Option
        {
            get => showPAM4Option_;
            set
            {
                showPAM4Option_ = value;
                OnPropertyChanged(SHOWPAM4OPTION);
            }
        }

        public EyeModeSelectionPopup()
        {
            InitializeComponent();
            // Binding to itself lets the XAML read ShowNRZOption and ShowPAM4Option directly.
            this.DataContext = this;
        }

        public delegate void ChannelModeChange(SIGMODULATION mode);
        public event ChannelModeChange OnChannelModeChange;
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private void fwi_nrz_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            SIGMODULATION mode = SIGMODULATION.NRZ;
            OnChannelModeChange(mode);
        }

        private void fwi_pam4_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            SIGMODULATION mode = SIGMODULATION.PAM4;
            OnChannelModeChange(mode);
        }
        /// <summary>
        /// Entry 0 sets PAM4 and entry 1 sets NRZ, so { true, false } shows only PAM4. The array
        /// needs at least two entries, or the indexing throws.
        /// </summary>
        public void SetAvailableEyeMode(bool[] availableEyeMode)
        {
            ShowPAM4Option = availableEyeMode[0];
            ShowNRZOption = availableEyeMode[1];
        }
    }
}
