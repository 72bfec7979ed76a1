/*
 * Backs a clock-input popup whose XAML binds to this control's own properties: internal or
 * external clock, an optional 100 MHz mode, and a typed input frequency. Each setter stores its
 * value and raises PropertyChanged, and the clock choices also raise events so the owner can apply
 * them. For certain device IDs, Is100Mhz and IsExternalSource drive each other. Those IDs are read
 * from the MainElements singleton's base board on every set, so that board must exist first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXROREL.BERT2;
using System.ComponentModel;
using SciChart.Core.Extensions;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary> 
    /// Interaction logic for ClockInSelectionPopup.xaml
    /// </summary>
    public partial class ClockInSelectionPopup : UserControl, INotifyPropertyChanged, IPopUpContainer
    {
        /// <summary>
        /// Must equal the property name ClkInSuppFreqDisp, because this string is what
        /// PropertyChanged reports for that binding.
        /// </summary>
        private const string SUPPORTEDFREQBINDING = "ClkInSuppFreqDisp";
        public event ClockInChangeEventHandler OnClockInChanged;
        public event ClockInIs100MHzChangeEventHandler OnClockInIs100MHzChanged;
        public event SetFrequencyValueHandler OnFrequencyValueEntered;
        private string clkInSuppFreq_ = "";
        private bool is100Mhz = false;
        private bool is100MHzVisibility = false;
        /// <summary>
        /// Must stay equal to the IsExternalSource property name, or bindings to it stop
        /// refreshing.
        /// </summary>
        private const string EXTERNALBINDING = "IsExternalSource";
        private bool isExternalSource_ = false;
        private string _inputFreqValue = "";
        public string ClkInSuppFreqDisp
        {
            get { return clkInSuppFreq_; }
            set
            {
                clkInSuppFreq_ = value;
                OnPropertyChanged(SUPPORTEDFREQBINDING);
            }
        }

        public bool Is100Mhz
        {
            get { return is100Mhz; }
            set
            {
                is100Mhz = value;
                OnClockInIs100MHzChanged?.Invoke(value);
                // Turning 100 MHz on for device ID 4739 or 4639 also forces the external source,
                // which raises OnClockInChanged(EXTERNAL). Turning it off leaves the source alone,
                // so these two setters cannot call each other in a loop.
                if (value)
                {
                    if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4739 ||
                        MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4639)
                    {
                        IsExternalSource = true;
                    }
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Is100Mhz)));
            }
        }

        public bool Is100MHzVisibility
        {
            get { return is100MHzVisibility; }
            set
            {
                is100MHzVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Is100MHzVisibility)));
            }
        }

        public bool IsExternalSource
        {
            get { return isExternalSource_; }
            set
            {
                isExternalSource_ = value;
                // On device ID 4639, leaving the external source clears 100 MHz. The Is100Mhz
                // setter only touches the source when its value is true, so this ends there.
                if (!value && MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4639)
                {
                    Is100Mhz = false;
                }
                // For these device IDs the input-frequency field is visible exactly while the
                // source is external. On other boards its visibility is left unchanged.
                if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4749 ||
                    MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID ==5749 ||
                    MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4739 ||
                    MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 1749 ||
                    MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 6749)
                {
                    InputFreqVisibility = value;
                }
                OnPropertyChanged(EXTERNALBINDING);
                OnClockInChanged?.Invoke(value? CLOCKSOURCE.EXTERNAL: CLOCKSOURCE.INTERNAL);
            }
        }




        private bool _inputFreqVisibility = false;
        public bool InputFreqVisibility
        {
            get { return _inputFreqVisibility; }
            set
            {
                _inputFreqVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InputFreqVisibility)));
            }
        }

        public string InputFreqValue
        {
            get { return _inputFreqValue; }
            set
            {
                _inputFreqValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InputFreqValue)));
            }
        }
        public void UpdateClockSourceState(bool isExternalClk, bool is100MHz)
        {
            // Order matters. On device ID 4639, the call (false, true) first clears 100 MHz
            // through IsExternalSource, then Is100Mhz(true) sets the source back to external. The
            // result is external with 100 MHz on, and every setter re-raises its events along the
            // way.
            IsExternalSource = isExternalClk;
            Is100Mhz = is100MHz;
            OnPropertyChanged(EXTERNALBINDING);
        }

        public ClockInSelectionPopup()
        {
            InitializeComponent();
            // XAML bindings resolve against this control itself, which is why every setter raises
            // PropertyChanged on its own.
            this.DataContext = this;
        }

        public event PopupDisplayEventForwarder OnPopupDisplay;
        public event PopupCloseEventForwarder OnPopupClosed;
        public event PopupUpdateEventForwarder OnPopupUpdate;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Parses InputFreqValue, not Freq.Text. double.Parse uses the current culture and throws
        /// on non-numeric text, so the empty-text and validation-error checks are the only guards
        /// before it.
        /// </summary>
        private void Freq_KeyDown(object sender, KeyEventArgs e)
        {
            // can only be pressed if text has data and no error is detected in the data validation
            if (e.Key == Key.Return && !Freq.Text.IsEmpty() && Validation.GetErrors(sender as DependencyObject).Count == 0)
                OnFrequencyValueEntered?.Invoke(double.Parse(InputFreqValue));
        }
    }
}
