/*
 * WPF code-behind for a panel that edits one transmit channel: its pattern, inversion, amplitude,
 * user-defined patterns, error insertion, noise injection and a high-voltage flag. The control is
 * its own DataContext, so its properties raise PropertyChanged for the XAML bindings. Actions on
 * child controls are turned into public events that carry the associated Channel, and some
 * handlers also write straight to that channel. The owner must set Channel before the user
 * interacts or the control loads, because most handlers dereference it without a null check.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
namespace SELRIRA.CyreRen
{
    /// <summary>
    /// Logica di interazione per ALTEVIK-OptimalTXChSettings.xaml
    /// </summary>
    public partial class ALTEVIK_OptimalTXChSettings : UserControl, INotifyPropertyChanged
    {
        public bool HighVoltageChecked { get; set; }

        /// <summary>
        /// Each public event passes the current Channel, so subscribers can tell which channel the
        /// change is for.
        /// </summary>
        public delegate void ChannelNoiseInjectionToggleChangedEventHandler(BaseChannel channel, bool value);
        public event ChannelNoiseInjectionToggleChangedEventHandler OnChannelNoiseInjectionToggleChanged;
        public delegate void TxPatternChangedEventHandler(BaseChannel channel, IXROREL.BERT2.PATTERN newPattern, bool txInvert);
        public event TxPatternChangedEventHandler OnTxPatternChange;
        public delegate void AmplitudeChangedEvent(BaseChannel channel, int amplitude);
        public event AmplitudeChangedEvent OnAmplitudeChanged;
        public delegate void SetUserDefinedPatternEventHandler(BaseChannel baseChannel, IXROREL.BERT2.UserDefinedPatternDefinition pattern);
        public event SetUserDefinedPatternEventHandler OnSetUserDefinedPattern;
        public delegate void SetUserDefinedPatternDoubleEventHandler(BaseChannel baseChannel, IXROREL.BERT2.UserDefinedPatternDoubleDefinition patterndouble);
        public event SetUserDefinedPatternDoubleEventHandler OnSetUserDefinedPatternDouble;
        public delegate void ErrorInjectionEventHandler(BaseChannel channel, double rate);
        public event ErrorInjectionEventHandler OnErrorInjection;
        public delegate void ErrorInjectionStopEventHandler(BaseChannel channel);
        public event ErrorInjectionStopEventHandler OnErrorStoped;
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        private const string CALAMPLITUDE = "CalAmplitude";
        /// <summary>
        /// Backed by the slider rather than a field, so reading it always gives what the slider
        /// shows, and no PropertyChanged is raised here.
        /// </summary>
        public int CalAmplitude {
            get
            {
                return this.Scaling_slider.Value;
            }
            set
            {
                // Clamps into the slider's range before assigning; for example, with a range of 0
                // to 100, setting 150 stores 100 and setting -5 stores 0.
                int val = (int) Math.Max(Scaling_slider.MinVal, Math.Min(value, Scaling_slider.MaxVal));
                this.Scaling_slider.Value = val;
            }
        }
        private IXROREL.BERT2.PATTERN txPattern_;
        public IXROREL.BERT2.PATTERN TxPattern
        {
            get
            {
                return txPattern_;
            }
            set
            {
                txPattern_ = value;
                OnPropertyChanged("TxPattern");
            }
        }
        private const string CHPATTERNINV = "PatternInvert";
        private bool patternInvert_;
        public bool PatternInvert
        {
            get
            {
                return patternInvert_;
            }
            set
            {
                patternInvert_ = value;
                OnPropertyChanged(CHPATTERNINV);
            }
        }
        private bool ErroIns_IsEnabled_ = false;
        public bool ErroIns_IsEnabled
        {
            get
            {
                return ErroIns_IsEnabled_;
            }
            set
            {
                ErroIns_IsEnabled_ = value;
                OnPropertyChanged("ErroIns_IsEnabled");
            }
        }
        private bool enableErrorInsertion_ = true;
        public bool EnableErrorInsertion
        {
            get
            {
                return enableErrorInsertion_;
            }
            set
            {
                enableErrorInsertion_ = value;
                OnPropertyChanged("EnableErrorInsertion");
            }
        }
        private bool VisibleErrorInsertion_ = true;
        public bool VisibleErrorInsertion
        {
            get
            {
                return VisibleErrorInsertion_;
            }
            set
            {
                VisibleErrorInsertion_ = value;
                OnPropertyChanged("VisibleErrorInsertion");
            }
        }
        private bool IsNoiseInjectionVisible_;
        public bool IsNoiseInjectionVisible
        {
            get
            {
                return IsNoiseInjectionVisible_;
            }
            set
            {
                IsNoiseInjectionVisible_ = value;
                OnPropertyChanged("IsNoiseInjectionVisible");
            }
        }
        private IXROREL.BERT2.UserDefinedPatternDefinition predefinedPattern_;
        public IXROREL.BERT2.UserDefinedPatternDefinition PredefinedPattern
        {
            get
            {
                return predefinedPattern_;
            }
            set
            {
                predefinedPattern_ = value;
                // Hands the definition to the editor control and then copies each part's
                // repetition and bits into the editor fields, so the editor shows the new values.
                // A null value throws on the dereferences below.
                UserDefinedPatterns.UserDefinedPattern = value;

                UserDefinedPatterns.Pattern1.Repetition = predefinedPattern_.Pattern1.Repetition;
                UserDefinedPatterns.Pattern1.BitsSequence = predefinedPattern_.Pattern1.Pattern;
                // The bits are shown as uppercase hex without padding; for example, 165 becomes
                // "A5".
                UserDefinedPatterns.Pattern1.BitsSequenceText = predefinedPattern_.Pattern1.Pattern.ToString("X");
                UserDefinedPatterns.Pattern2.Repetition = predefinedPattern_.Pattern2.Repetition;
                UserDefinedPatterns.Pattern2.BitsSequence = predefinedPattern_.Pattern2.Pattern;
                UserDefinedPatterns.Pattern2.BitsSequenceText = predefinedPattern_.Pattern2.Pattern.ToString("X");

                OnPropertyChanged("PredefinedPattern");
            }
        }
        private IXROREL.BERT2.UserDefinedPatternDoubleDefinition predefinedPatternDouble_;
        public IXROREL.BERT2.UserDefinedPatternDoubleDefinition PredefinedPatternDouble
        {
            get
            {
                return predefinedPatternDouble_;
            }
            set
            {
                predefinedPatternDouble_ = value;
                UserDefinedPatterns.UserDefinedPatternDouble = value;

                UserDefinedPatterns.Pattern1.Repetition = predefinedPatternDouble_.Pattern1.Repetition;
                UserDefinedPatterns.Pattern1.BitsSequenceDouble = predefinedPatternDouble_.Pattern1.Pattern;
                // The two words of each pattern are joined as hex, the second padded to 16 digits,
                // so each Pattern array needs at least two elements.
                UserDefinedPatterns.Pattern1.BitsSequenceText = predefinedPatternDouble_.Pattern1.Pattern[0].ToString("X")+ predefinedPatternDouble_.Pattern1.Pattern[1].ToString("X16");
                UserDefinedPatterns.Pattern2.Repetition = predefinedPatternDouble_.Pattern2.Repetition;
                UserDefinedPatterns.Pattern2.BitsSequenceDouble = predefinedPatternDouble_.Pattern2.Pattern;
                // For example, words 1 and 255 give "1" + "00000000000000FF", so the first word
                // carries no padding.
                UserDefinedPatterns.Pattern2.BitsSequenceText = predefinedPatternDouble_.Pattern2.Pattern[0].ToString("X") + predefinedPatternDouble_.Pattern2.Pattern[1].ToString("X16");

                OnPropertyChanged("PredefinedPatternDouble");
            }
        }
        private CHIP_TYPE chipType_;
        public CHIP_TYPE ChipType
        {
            get
            {
                return chipType_;
            }
            set
            {
                chipType_ = value;
                // Kept in step with the editor control, which receives the same chip type.
                UserDefinedPatterns.ChipType = value;
            }
        }

        private bool isNoiseInjectionEnabled_;
        public bool IsNoiseInjectionEnabled
        {
            get
            {
                return isNoiseInjectionEnabled_;
            }
            set
            {
                isNoiseInjectionEnabled_ = value;
                // Pushes the state to both child controls that show it, so the noise level panel
                // and the toggle agree with this property.
                UCNoiseLevel.IsNoiseInjectionEnabled = IsNoiseInjectionEnabled;
                NoiseTB.ToggleButtonIsChecked = value;
                OnPropertyChanged("IsNoiseInjectionEnabled");
            }
        }
        private bool showUserDefinedGroupBox_;
        public bool ShowUserDefinedGroupBox
        {
            get
            {
                return showUserDefinedGroupBox_;
            }
            set
            {
                showUserDefinedGroupBox_ = value;
                OnPropertyChanged("ShowUserDefinedGroupBox");
            }
        }
        private string[] allPatternNames_TXComboBox = Enum.GetNames(typeof(IXROREL.BERT2.PATTERN));
        protected ObservableCollection<IXROREL.BERT2.PATTERN> supportedPatterns_ = new ObservableCollection<IXROREL.BERT2.PATTERN>();
        public ObservableCollection<IXROREL.BERT2.PATTERN> SupportedPatterns
        {
            get
            {
                return supportedPatterns_;
            }
            set
            {
                supportedPatterns_ = value;
                OnPropertyChanged("SupportedPatterns");
            }
        }
        /// <summary>
        /// Raised from the Channel setter with the channel cast to TxChannel, so it receives null
        /// when the channel is not a TxChannel.
        /// </summary>
        protected event Action<TxChannel> OnChannelAssociated;
        private BaseChannel associatedChannel_;
        public BaseChannel Channel {
            get
            {
                return associatedChannel_;
            }
            set
            {
                // The value must be non-null, since ChannelMode is read on the next lines.
                associatedChannel_ = value;

                PatternContentConverter pc = new PatternContentConverter();
                // Computed once per assignment, so a later change to the channel's mode does not
                // rebind the combo box until Channel is set again.
                bool isSequencingMode = associatedChannel_.ChannelMode == IXROREL.BERT2.SIGMODULATION.NRZ;
                // The binding source is DataContext, which the constructor sets to this control,
                // so these bindings resolve against SupportedPatterns and TxPattern here and pass
                // the mode flag to the converter.
                this.TXComboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path: "SupportedPatterns") { Source = this.DataContext, Converter = pc, ConverterParameter = isSequencingMode, Mode = BindingMode.TwoWay });
                this.TXComboBox.SetBinding(Selector.SelectedItemProperty, new Binding(path: "TxPattern") { Source = this.DataContext, Converter = pc, ConverterParameter = isSequencingMode, Mode = BindingMode.TwoWay });

                // These two properties are computed from the channel and have no setters, so a
                // change has to be announced by hand whenever the channel is replaced.
                OnPropertyChanged("CalibrationIsValid");
                OnPropertyChanged("CalibrationIsInvalid");
                OnChannelAssociated?.Invoke(value as TxChannel);
            }
        }
        public bool ShowTxPattern
        {
            get
            {
                // True when no channel is set, when FEC is disabled, or when the FEC mode's
                // integer value lies in the half-open range from ORION_ENCODER up to twice
                // ORION_ENCODER.
                return associatedChannel_ == null || associatedChannel_.FECDisabled || ((int)associatedChannel_.FECMode >= (int)IXROREL.BERT2.FEC_ELEMENT.ORION_ENCODER && (int)associatedChannel_.FECMode < ((int)IXROREL.BERT2.FEC_ELEMENT.ORION_ENCODER * 2));
            }
        }
        public bool CalibrationIsValid
        {
            get
            {
                // Only a TxChannel carries calibration state; any other channel type, or none,
                // counts as not calibrated.
                TxChannel txCh = associatedChannel_ as TxChannel;
                return txCh != null && txCh.CalibrationIsValid;
            }
        }
        public bool CalibrationIsInvalid
        {
            get
            {
                return !CalibrationIsValid;
            }
        }

        public ALTEVIK_OptimalTXChSettings()
        {
            InitializeComponent();
            // Must precede any Channel assignment, because the bindings created there read
            // DataContext as their source.
            this.DataContext = this;

            this.OnChannelAssociated += ALTEVIK_OptimalTXChSettings_OnChannelAssociated;
            // Marks the routed SelectionChanged event as handled so it goes no further up the
            // tree; the pattern change is reported from DropDownClosed instead.
            this.TXComboBox.SelectionChanged += (s, a) => { a.Handled = true; };
            optimalErrorInsertion.OnErrorInsertion += OptimalErrorInsertion_OnErrorInsertion;
            optimalErrorInsertion.OnErrorStoped += OptimalErrorInsertion_OnErrorStoped;

            this.UserDefinedPatterns.OnSetUserDefinedPattern += UserDefinedPatterns_OnSetUserDefinedPattern;
            this.UserDefinedPatterns.OnSetUserDefinedPatternDouble += UserDefinedPatternsDouble_OnSetUserDefinedPattern;
            this.Scaling_slider.OnTextKeyDownEvent += new SELRIRA.GUI_Elements.BoardView.HorizontalSliderUserControl.TextKeyDownEvent(Amplitude_Value_KeyDown);
            this.Scaling_slider.OnSliderPreviewMouseUp += new SELRIRA.GUI_Elements.BoardView.HorizontalSliderUserControl.SliderPreviewMouseUpEvent(Scaling_slider_PreviewMouseUp);
        }
        private void UserDefinedPatterns_OnSetUserDefinedPattern(IXROREL.BERT2.UserDefinedPatternDefinition pattern)
        {
            // Stores the definition on the channel, refreshes the editor through the
            // PredefinedPattern setter, and only then notifies subscribers.
            Channel.PredefinedPattern = pattern;
            this.PredefinedPattern = pattern;
            this.UserDefinedPatterns.UserDefinedPattern = pattern;
            OnSetUserDefinedPattern?.Invoke(Channel, pattern);
        }
        private void UserDefinedPatternsDouble_OnSetUserDefinedPattern(IXROREL.BERT2.UserDefinedPatternDoubleDefinition patterndouble)
        {
            Channel.PredefinedPatternDouble = patterndouble;
            this.PredefinedPatternDouble = patterndouble;
            this.UserDefinedPatterns.UserDefinedPatternDouble = patterndouble;
            OnSetUserDefinedPatternDouble?.Invoke(Channel, patterndouble);
        }
        private void ALTEVIK_OptimalTXChSettings_OnChannelAssociated(TxChannel ch)
        {
            // Null when the associated channel is not a TxChannel; the slider's enabled state is
            // then left as it was.
            if (ch == null) return;
            // The amplitude slider can be used only while the channel's calibration is valid.
            this.Scaling_slider.IsEnabled = ch.CalibrationIsValid;
        }
        private void OptimalErrorInsertion_OnErrorStoped()
        {
            OnErrorStoped?.Invoke(Channel);
        }

        private void OptimalErrorInsertion_OnErrorInsertion(double rate)
        {
            OnErrorInjection?.Invoke(Channel, rate);
        }

        private void TXComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // The user-defined group box is shown only for the USER_DEFINED pattern. Subscribers
            // are told of the pattern on every close of the drop-down, even when it did not
            // change.
            this.ShowUserDefinedGroupBox = (TxPattern == IXROREL.BERT2.PATTERN.USER_DEFINED);
            OnTxPatternChange?.Invoke(Channel, this.TxPattern, this.PatternInvert);
        }
        private void Invert_checkBox_Click(object sender, RoutedEventArgs e)
        {
            // Sends the same pattern with the new inversion state, so subscribers always get both
            // values together.
            OnTxPatternChange?.Invoke(Channel, this.TxPattern, this.PatternInvert);
        }

        private void Scaling_slider_PreviewMouseUp(object sender, RoutedEventArgs e, int Value)
        {
            // The slider's Value argument is ignored; the amplitude is read back through
            // CalAmplitude.
            OnAmplitudeChanged?.Invoke(Channel, CalAmplitude);
        }

        private void Amplitude_Value_KeyDown(object sender, System.Windows.Input.KeyEventArgs e, int Value)
        {
            // Only Return commits a typed amplitude; other keys raise no event.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                OnAmplitudeChanged?.Invoke(Channel, CalAmplitude);
            }
        }
        private void NoiseTB_OnToggleButtonChanged(bool value)
        {
            // Updates the local state and the channel before raising the event, so subscribers
            // read the new value from the channel.
            IsNoiseInjectionEnabled = value;
            Channel.NoiseInjectionEnabled = value;
            OnChannelNoiseInjectionToggleChanged?.Invoke(Channel, value);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the high-voltage check from a static array indexed by the channel's index.
            // Channel must be set before the control loads.
            chk_HighV.IsChecked = BaseBoardGUI.isCheckedTxChannel[Channel.IndexChannel];
        }

        private void chk_HighV_Checked(object sender, RoutedEventArgs e)
        {
            // The check state is written back to the shared static array, so it remains after this
            // control is recreated for the same channel index.
            BaseBoardGUI.isCheckedTxChannel[Channel.IndexChannel] = true;
        }

        private void chk_HighV_Unchecked(object sender, RoutedEventArgs e)
        {
            BaseBoardGUI.isCheckedTxChannel[Channel.IndexChannel] = false;
        }
    }
}
