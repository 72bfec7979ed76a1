/*
 * Backs a two-choice tap-mode popup whose booleans Is1Taps and Is2Taps map onto a pair of TAPSMODE
 * values chosen by board type. That pair is USE_1TAP and USE_2TAPS on a TM4039F_GUI board, and
 * USE_3TAPS and USE_7TAPS otherwise. The choice stays local until the apply button raises
 * OnTapModeChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IXROREL.BERT2;
using System.ComponentModel;
using SELRIRA.CyreRen.TM4039FN;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    public partial class TapsModePopup : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Evaluated when the control is constructed, so MainElements must already hold a base
        /// board. The default is the first mode of that board's pair.
        /// </summary>
        private TAPSMODE _selectedMode = (MainElements.GetInstance().BaseBoard is TM4039F_GUI)? TAPSMODE.USE_1TAP : TAPSMODE.USE_3TAPS;
        public TAPSMODE SelectedMode
        {
            get { return _selectedMode; }
            set
            {
                // Only Is1Taps and Is2Taps are announced, as the two boolean views of this value.
                // A mode outside the board's pair makes both read false.
                _selectedMode = value;
                OnPropertyChanged(nameof(Is1Taps));
                OnPropertyChanged(nameof(Is2Taps));
            }
        }

        public event TapsModeChangedEventHandler OnTapModeChanged;


        /// <summary>
        /// These labels default to the 3 and 7 tap text; TM4039F_GUI sets its 11 and 21 tap text.
        /// </summary>
        private string _rad1Taps = "3 Taps";
        public string Rad1Taps
        {
            get { return _rad1Taps; }
            set
            {
                _rad1Taps = value;
                OnPropertyChanged(nameof(Rad1Taps));
            }
        }
        private string _rad2Taps = "7 Taps";
        public string Rad2Taps
        {
            get { return _rad2Taps; }
            set
            {
                _rad2Taps = value;
                OnPropertyChanged(nameof(Rad2Taps));
            }
        }

        public bool Is1Taps 
        { 
            get
            {
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                    return SelectedMode.Equals(TAPSMODE.USE_1TAP);
                return SelectedMode.Equals(TAPSMODE.USE_3TAPS);
            }
            set
            {
                // Setting false picks the other mode of the pair. For example, Is1Taps = false on
                // a non-TM4039F board selects USE_7TAPS, after which Is2Taps reads true.
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                    SelectedMode = value ? TAPSMODE.USE_1TAP : TAPSMODE.USE_2TAPS;
                else
                    SelectedMode = value ? TAPSMODE.USE_3TAPS : TAPSMODE.USE_7TAPS; 
            }
        }
        public bool Is2Taps
        {
            get
            {
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                    return SelectedMode.Equals(TAPSMODE.USE_2TAPS);
                return SelectedMode.Equals(TAPSMODE.USE_7TAPS);
            }
            set
            {
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                    SelectedMode = value ? TAPSMODE.USE_2TAPS : TAPSMODE.USE_1TAP;
                else
                    SelectedMode = value ? TAPSMODE.USE_7TAPS : TAPSMODE.USE_3TAPS;
            }
        }
        private bool _rad1risibility = true;
        public bool Rad1Visibility
        {
            get { return _rad1risibility; }
            set
            {
                _rad1risibility = value;
                OnPropertyChanged(nameof(Rad1Visibility));
            }
        }
        public TapsModePopup()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        private void btn_apply_Click(object sender, RoutedEventArgs e)
        {
            // Changing the selection raises nothing outward; the owner learns the mode only here.
            OnTapModeChanged?.Invoke(SelectedMode);
        }
    }
}
