/*
 * Backs a WPF user control that edits the advanced settings of one transmit channel: equalizer
 * taps, scaling and eye levels, test pattern, emulation, error and noise injection, Tx
 * optimization and user-defined patterns. Slider handlers copy accepted values into private fields
 * or the shared AdvTaps array and record per-slider validity in ValidState and TapsValidState.
 * ValidateAllSliders turns that validity into the error label and the enabled state of the Set and
 * Save buttons. The live slider set (main/pre/post, 7 vs_ taps, 11 f_ taps or 21 fs_ taps) follows
 * the board type from MainElements and the TxChannel's TapsMode. The control hands user actions
 * out as events carrying the Channel, which must be assigned before most handlers run; many
 * handlers also write state back onto that channel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardView;
using Microsoft.Win32;
using System.IO;
using SELRIRA.GUI_Elements;
using SELRIRA.CyreRen.TM4039FN;
using SELRIRA.CyreRen.ML4079ELN;
using System.ComponentModel;
using SELRIRA.CyreRen.ML4079EN;

namespace SELRIRA.CyreRen
{
    /// <summary>
    /// Interaction logic for ALTEVIK_AdvancedTXChSettings.xaml
    /// </summary>
    public partial class ALTEVIK_AdvancedTXChSettings : UserControl, INotifyPropertyChanged
    {
        #region CAALLBACK DELEGATES 
        /// <summary>
        /// Each delegate here takes the channel as its first argument, and every invocation in this
        /// class passes the current Channel property, so listeners can tell which channel the
        /// request came from.
        /// </summary>
        public delegate void AdvSetTXEmulationFromNyQuistEventHandler(BaseChannel channel, double emulationdBValue, IXROREL.BERT2.PATTERN TxPattern, bool PatternInvert);
        public delegate void AdvSetTXEmulationFromSPARAMEventHandler(BaseChannel channel, string filePath, IXROREL.BERT2.PATTERN TxPattern, bool PatternInvert);

        public delegate void AdvTxPatternChangedEventHandler(BaseChannel channel, PATTERN TxPattern, bool PatternInvert);
        /// <summary>
        /// returnIDLE defaults to true; every invocation in this class omits it, so listeners
        /// always receive true from this control.
        /// </summary>
        public delegate void AdvancedAmplitudeChangedHandler(BaseChannel channel, IXROREL.BERT2.AdvancedAmplitude advAmplitude, object sender, bool returnIDLE = true);
        /// <summary> Error Insertion Feature</summary>
        public delegate void ErrorInjectionEventHandler(BaseChannel channel, IXROREL.BERT2.ErrorStruct error);
        public delegate void ErrorInjectionStopEventHandler(BaseChannel channel);
        public delegate void ChannelNoiseInjectionToggleChangedEventHandler(BaseChannel channel, bool value);
        public delegate void SetUserDefinedPatternEventHandler(BaseChannel baseChannel, IXROREL.BERT2.UserDefinedPatternDefinition pattern);
        public delegate void SetUserDefinedPatternDoubleEventHandler(BaseChannel baseChannel, IXROREL.BERT2.UserDefinedPatternDoubleDefinition patterndouble);
        public delegate void SetRateDeviation(BaseChannel baseChannel, int value);
        public delegate void TxOptimizationEventHandler(BaseChannel baseChannel, object sender);
        public delegate void TxOptimizationResetEventHandler(BaseChannel baseChannel, object sender);

        #endregion
     
        #region EVENTS 
        public event AdvancedAmplitudeChangedHandler OnAdvancedAmplitudeChanged;
        public event AdvSetTXEmulationFromNyQuistEventHandler OnAdvSetTXEmulationFromNyQuist;
        public event AdvSetTXEmulationFromSPARAMEventHandler OnAdvTXEmulationFromSPARAM;
        public event ErrorInjectionEventHandler OnErrorInjected;
        public event ErrorInjectionStopEventHandler OnErrorInsertionStop;
        public event AdvTxPatternChangedEventHandler OnAdvTxPatternChange;
        public event ChannelNoiseInjectionToggleChangedEventHandler OnChannelNoiseInjectionToggleChanged;
        public event SetUserDefinedPatternEventHandler OnSetUserDefinedPattern;
        public event SetUserDefinedPatternDoubleEventHandler OnSetUserDefinedPatternDouble;
        public event SetRateDeviation OnSetRateDeviation;
        public event TxOptimizationEventHandler OnTxOptimizationClicked;
        public event TxOptimizationResetEventHandler OnTxOptimizationResetClicked;
        /// <summary>
        /// Private signal raised only by ValidateAllSliders with true when any tracked slider is
        /// invalid; the constructor subscribes the handler that shows the error label and disables
        /// the Set and Save buttons.
        /// </summary>
        private event Action<bool> OnInvalidInput;
        /// <summary>
        /// INotifyPropertyChanged Event, used for propagating changes in the main properties of this class
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Used with the INotifyPropertyChanged Event
        /// </summary>
        /// <param name="propName"></param>
        protected void OnPropertyChanged(string propName)
        {
            // The name passed in must match the public property name exactly, otherwise WPF
            // bindings to that property are not refreshed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// These constants are used both as PropertyChanged names and as binding paths in the
        /// Channel setter, so they must stay equal to the property names TxPattern, PatternInvert
        /// and EmulationModeEnabled.
        /// </summary>
        const string TXPATTERN = "TxPattern";
        const string CHPATTERNINV = "PatternInvert";
        const string EMULATIONMODEENABLED = "EmulationModeEnabled";   
        public BaseBoardGUI BaseBoardGUIIns
        {
            get
            {
                // Resolved from the singleton on every read, so the value always reflects the
                // board currently held by MainElements.
                return MainElements.GetInstance().BaseBoard;
            }
        }

        int mainTap_;
        public int AdvMainTap
        {
            get { return mainTap_; }
            set
            {
                // The chained assignment stores the value in the field and then pushes the same
                // value into the slider; unlike the scaling and eye setters, it does not write
                // anything onto the channel.
                vs_MainTap.Value = mainTap_ = value;
            }
        }


        public bool VisibleTxOptimization
        {
            // The backing field is declared further down with a default of true, so the group
            // starts out visible.
            get => VisibleTxOptimization_;
            set
            {
                VisibleTxOptimization_ = value;
                this.OnPropertyChanged(nameof(VisibleTxOptimization));
            }
        }

        bool VisibleErrorInsertion_;
        /// <summary> Allow to see error insertion group be accessed</summary>
        public bool VisibleErrorInsertion
        {
            get => VisibleErrorInsertion_;
            set
            {
                VisibleErrorInsertion_ = value;
                this.OnPropertyChanged(nameof(VisibleErrorInsertion));
            }
        }

        bool VisibleErrorInsertionEln_;
        public bool VisibleErrorInsertionELN
        {
            get => VisibleErrorInsertionEln_;
            set
            {
                VisibleErrorInsertionEln_ = value;
                this.OnPropertyChanged(nameof(VisibleErrorInsertionELN));
            }
        }
        int preEmphasis_;
        public int AdvPreEmphasis
        {
            get { return preEmphasis_; }
            set
            {
                // Same pattern as AdvMainTap: field and slider updated together, channel left
                // untouched.
                vs_PreEmph.Value = preEmphasis_ = value;
            }
        }

        int postEmphasis_;
        public int AdvPostEmphasis
        {
            get { return postEmphasis_; }
            set
            {
                vs_PostEmph.Value = postEmphasis_ = value;
            }
        }
        int innerEye_;
        public int AdvInnerEye
        {
            get { return innerEye_; }
            set
            {
                // The channel is cast to TxChannel before the write; the value then goes to the
                // field, the vs_ slider, and the fs_ slider when that element exists.
                if (Channel != null)
                    (Channel as TxChannel).InnerEye = value;
                vs_InnerEye.Value = innerEye_ = value;
                if (fs_InnerEye != null)
                    fs_InnerEye.Value = value;
            }
        }

        int outerEye_;
        public int AdvOuterEye
        {
            get { return outerEye_; }
            set
            {
                // Outer eye follows the same order as inner eye: channel first, then field and vs_
                // slider, then the fs_ slider.
                if (Channel != null)
                    (Channel as TxChannel).OuterEye = value;
                vs_OuterEye.Value = outerEye_ = value;
                // Dont jump this set.
                if (fs_OuterEye != null)
                    fs_OuterEye.Value = value;
            }
        }
        int scaling_;
        public int AdvScaling
        {
            get { return scaling_; }
            set
            {
                // Scaling is the third value that also writes through to the channel on every set,
                // including sets made while loading a file.
                if (Channel != null)
                    (Channel as TxChannel).Scaling = value;
                vs_Scaling.Value = scaling_ = value;
                // Dont jump this set.
                if (fs_Scaling != null)
                    fs_Scaling.Value = value;
            }
        }

        /// <summary>
        /// Backing store for SupportedPatterns; the setter replaces it with a fresh copy instead of
        /// mutating it.
        /// </summary>
        protected ObservableCollection<IXROREL.BERT2.PATTERN> supportedPatterns_ = new ObservableCollection<IXROREL.BERT2.PATTERN>();

        /// <summary>
        /// Sized for the largest layout (21 taps); the 7-tap and 11-tap layouts use only a prefix,
        /// and Set_button_Click zeroes the unused tail before raising the event.
        /// </summary>
        int[] _advTaps = new int[21];

        bool VisibleTxOptimization_ = true;

        public int[] AdvTaps
        {
            get => _advTaps;
            set
            {
                // The reference itself is stored, not a copy, so later slider edits mutate the
                // caller's array; the array must be at least as long as the layout being filled
                // (11, 21 or 7 entries), or indexing throws.
                _advTaps = value;
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                {
                    // Reading Is11TapsEnabled has side effects: in 11-tap mode it makes the vs_
                    // scaling and eye sliders visible.
                    if (Is11TapsEnabled)
                    {
                        f_Tap1.Value = _advTaps[0];
                        f_Tap2.Value = _advTaps[1];
                        f_Tap3.Value = _advTaps[2];
                        f_Tap4.Value = _advTaps[3];
                        f_Tap5.Value = _advTaps[4];
                        f_Tap6.Value = _advTaps[5];
                        f_Tap7.Value = _advTaps[6];
                        f_Tap8.Value = _advTaps[7];
                        f_Tap9.Value = _advTaps[8];
                        f_Tap10.Value = _advTaps[9];
                        f_Tap11.Value = _advTaps[10];
                    }
                    else if (Is21TapsEnabled)
                    {
                        // Reached on a TM4039F_GUI board only when the channel's TapsMode is
                        // ML4039_21TAPS, because Is11TapsEnabled is true for every other mode
                        // there.
                        fs_Tap1.Value = _advTaps[0];
                        fs_Tap2.Value = _advTaps[1];
                        fs_Tap3.Value = _advTaps[2];
                        fs_Tap4.Value = _advTaps[3];
                        fs_Tap5.Value = _advTaps[4];
                        fs_Tap6.Value = _advTaps[5];
                        fs_Tap7.Value = _advTaps[6];
                        fs_Tap8.Value = _advTaps[7];
                        fs_Tap9.Value = _advTaps[8];
                        fs_Tap10.Value = _advTaps[9];
                        fs_Tap11.Value = _advTaps[10];
                        fs_Tap12.Value = _advTaps[11];
                        fs_Tap13.Value = _advTaps[12];
                        fs_Tap14.Value = _advTaps[13];
                        fs_Tap15.Value = _advTaps[14];
                        fs_Tap16.Value = _advTaps[15];
                        fs_Tap17.Value = _advTaps[16];
                        fs_Tap18.Value = _advTaps[17];
                        fs_Tap19.Value = _advTaps[18];
                        fs_Tap20.Value = _advTaps[19];
                        fs_Tap21.Value = _advTaps[20];
                    }
                }
                else 
                {
                    // Any other board always gets its first seven values pushed into the vs_
                    // sliders, whichever of the 3-tap or 7-tap modes is active.
                    vs_Tap1.Value = _advTaps[0];
                    vs_Tap2.Value = _advTaps[1];
                    vs_Tap3.Value = _advTaps[2];
                    vs_Tap4.Value = _advTaps[3];
                    vs_Tap5.Value = _advTaps[4];
                    vs_Tap6.Value = _advTaps[5];
                    vs_Tap7.Value = _advTaps[6];
                }
            }
        }

        IXROREL.BERT2.PATTERN txPattern_;
        public PATTERN TxPattern
        {
            get
            {
                // TXComboBox binds its SelectedItem two-way to this property through the Channel
                // setter, so the combo box writes here when the user picks a pattern.
                return txPattern_;
            }
            set
            {
                // TXComboBox_DropDownClosed sends the new pattern to listeners; this setter only
                // notifies bindings.
                txPattern_ = value;
                OnPropertyChanged(TXPATTERN);
            }
        }

        bool patternInvert_;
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


        /// <summary>
        /// False when no channel is assigned, so the eye sliders are collapsed until a PAM4 channel
        /// arrives.
        /// </summary>
        bool IsPAM4 => (Channel != null && Channel.ChannelMode == SIGMODULATION.PAM4);
        public bool Is7TapsModeSelected
        {
            get
            {
                // A channel that is not a TxChannel yields null from the cast and reads as not in
                // 7-tap mode.
                var ch = Channel as TxChannel;
                return (ch != null && ch.TapsMode == TAPSMODE.USE_7TAPS);
            }
        }

        public bool Is11TapsModeSelected
        {
            get
            {
                var ch = Channel as TxChannel;
                return (ch != null && ch.TapsMode == TAPSMODE.ML4039_11TAPS);
            }
        }

        public bool Is21TapsModeSelected
        {
            get
            {
                var ch = Channel as TxChannel;
                return (ch != null && ch.TapsMode == TAPSMODE.ML4039_21TAPS);
            }
        }

        public bool ShowSwitchingMessage
        {
            get
            {   var ch = Channel as TxChannel;
                // True only when the 3-tap layout is active and the assigned TxChannel reports
                // valid calibration; a null or non-TxChannel channel gives false.
                return Is3TapsEnabled && ch != null && ch.CalibrationIsValid;
            }
        }

        public bool Is7TapsEnabled
        {
            // Always false on a TM4039F_GUI board; elsewhere it mirrors the channel's USE_7TAPS
            // mode.
            get => MainElements.GetInstance().BaseBoard is TM4039F_GUI ? false : (Is7TapsModeSelected);
        }

        public bool Is3TapsEnabled
        {
            // The complement of Is7TapsEnabled on non-TM4039F boards: with no channel assigned,
            // Is7TapsModeSelected is false, so the 3-tap layout is the default there.
            get => MainElements.GetInstance().BaseBoard is TM4039F_GUI ? false : (!Is7TapsModeSelected);
        }

        public bool Is11TapsEnabled
        {
            get
            {
                // Example: on a TM4039F_GUI board with ML4039_11TAPS the scaling and eye sliders
                // are made visible and true is returned; with USE_7TAPS true is returned without
                // touching visibility; with ML4039_21TAPS the result is false.
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI) 
                {
                    if (Is11TapsModeSelected) 
                    {
                        vs_Scaling.Visibility = Visibility.Visible;
                        vs_InnerEye.Visibility = Visibility.Visible;
                        vs_OuterEye.Visibility = Visibility.Visible;
                    }                    
                    return !Is21TapsModeSelected;
                }
                return false;
            }
        }

        public bool Is21TapsEnabled
        {
            get
            {
                // In 21-tap mode the vs_ scaling and eye sliders are collapsed; that state stays
                // until Is11TapsEnabled is read in 11-tap mode or the Channel setter reassigns eye
                // visibility.
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI) 
                {
                    if (Is21TapsModeSelected) 
                    { 
                        vs_Scaling.Visibility = Visibility.Collapsed;
                        vs_InnerEye.Visibility = Visibility.Collapsed;
                        vs_OuterEye.Visibility = Visibility.Collapsed;
                    }                    
                    return Is21TapsModeSelected;
                }
                return false;
            }
        }

        private bool IsNoiseInjectionVisible_;
        public bool IsNoiseInjectionVisible
        {
            get => IsNoiseInjectionVisible_;
            set
            {
                IsNoiseInjectionVisible_ = value;
                this.OnPropertyChanged(nameof(IsNoiseInjectionVisible));
            }
        }
        /// <summary> Error insertion</summary>
        private bool enableErrorInsertion_ = true;
        public bool EnableErrorInsertion
        {
            get => enableErrorInsertion_;
            set
            {
                enableErrorInsertion_ = value;
                this.OnPropertyChanged(nameof(EnableErrorInsertion));
            }
        }
        private bool enableInnerEyeSlider_ = true;
        public bool EnableInnerEyeSlider
        {
            get => enableInnerEyeSlider_;
            set
            {
                enableInnerEyeSlider_ = value;
                // Both the vs_ and the fs_ eye sliders are enabled or disabled together, so either
                // layout honours the flag.
                vs_InnerEye.IsEnabled = value;
                fs_InnerEye.IsEnabled = value;
                this.OnPropertyChanged(nameof(EnableInnerEyeSlider));
            }
        }

        private bool showUserDefinedGroupBox_;
        public bool ShowUserDefinedGroupBox
        {
            get => showUserDefinedGroupBox_;
            set
            {
                showUserDefinedGroupBox_ = value;
                this.OnPropertyChanged(nameof(ShowUserDefinedGroupBox));
            }
        }

        private bool enableOuterEyeSlider_ = true;
        public bool EnableOuterEyeSlider
        {
            get => enableOuterEyeSlider_;
            set
            {
                enableOuterEyeSlider_ = value;
                vs_OuterEye.IsEnabled = value;
                fs_OuterEye.IsEnabled = value;
                this.OnPropertyChanged(nameof(EnableOuterEyeSlider));
            }
        }

        private bool isNoiseInjectionEnabled_;
        public bool IsNoiseInjectionEnabled
        {
            get => isNoiseInjectionEnabled_;
            set
            {
                isNoiseInjectionEnabled_ = value;
                // The flag is forwarded to the noise level control and mirrored on the toggle
                // button, keeping both in step when the value is set from outside.
                UCNoiseLevel.IsNoiseInjectionEnabled = IsNoiseInjectionEnabled;
                NoiseTB.ToggleButtonIsChecked = value;
                this.OnPropertyChanged(nameof(IsNoiseInjectionEnabled));
            }
        }


        BaseChannel associatedChannel_;
        public BaseChannel Channel
        {
            get => associatedChannel_;
            set
            {
                // The field is assigned first because IsPAM4, read for the converter parameter and
                // for visibility below, looks at the new channel.
                associatedChannel_ = value;
                var converter = new PatternContentConverter();
                // Both bindings use DataContext as their source, which the constructor sets to
                // this control; the PAM4 flag is captured as the converter parameter at this
                // moment and is not refreshed if the channel's mode changes later.
                TXComboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("SupportedPatterns") { Source = this.DataContext, Converter = converter, ConverterParameter = IsPAM4, Mode = BindingMode.TwoWay });
                TXComboBox.SetBinding(Selector.SelectedItemProperty, new Binding(TXPATTERN) { Source = this.DataContext, Converter = converter, ConverterParameter = IsPAM4, Mode = BindingMode.TwoWay });
                // Eye level sliders only make sense for PAM4, so both slider sets are collapsed
                // for any other modulation or for a null channel.
                var visibility = IsPAM4 ? Visibility.Visible : Visibility.Collapsed;
                vs_InnerEye.Visibility = vs_OuterEye.Visibility = visibility;
                fs_InnerEye.Visibility = fs_OuterEye.Visibility = visibility;
            }
        }

        public bool ShowTxPattern
        {
            get
            {
                // Example: FECMode 25 shows the pattern, 40 hides it unless FEC is disabled, and
                // with no channel assigned it is always shown.
                return Channel == null || Channel.FECDisabled || ((int)Channel.FECMode >= 20 && (int)Channel.FECMode < 40);
            }
        }

        bool ErroIns_IsEnabled_;
        public bool ErroIns_IsEnabled
        {
            get => ErroIns_IsEnabled_;
            set
            {
                ErroIns_IsEnabled_ = value;
                this.OnPropertyChanged(nameof(ErroIns_IsEnabled));
            }
        }

        bool EmulationModeEnabled_;
        public bool EmulationModeEnabled
        {
            // The getter reads the toggle button directly, so the toggle is the single source of
            // truth for this flag.
            get => EmulationTB.ToggleButtonIsChecked;
            set
            {
                EmulationTB.ToggleButtonIsChecked = value;
                // While emulation is on, the Tx optimization group is disabled;
                // IsOptimizationEnabled does the reverse, so the two features exclude each other
                // in the UI.
                grpTxOptimization.IsEnabled = !EmulationTB.ToggleButtonIsChecked;
                OnPropertyChanged(EMULATIONMODEENABLED);
            }
        }

        bool _isOptimizationEnabled;
        public bool IsOptimizationEnabled
        {
            // Like EmulationModeEnabled, the getter reads the header toggle; the private field is
            // kept for IsOptimizationReset, which reads it.
            get => TxOptimizationHeader.ToggleButtonIsChecked;
            set
            {
                _isOptimizationEnabled = value;
                TxOptimizationHeader.ToggleButtonIsChecked = value;
                // While optimization is on, the emulation toggle is disabled, mirroring the rule
                // in EmulationModeEnabled.
                EmulationTB.IsEnabled = !_isOptimizationEnabled;
                var stringuri = _isOptimizationEnabled ? "/Images/icon_opt_1.png" : "/Images/icon_opt_2.png";
                // The icon is a relative pack path resolved against the application's resources,
                // swapped between two images to show the on/off state.
                TxOptimizationHeader.toggleButtonIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(stringuri, UriKind.Relative));
               this.OnPropertyChanged(nameof(IsOptimizationEnabled));
            }
        }

        IXROREL.BERT2.UserDefinedPatternDefinition predefinedPattern_;
        public  IXROREL.BERT2.UserDefinedPatternDefinition PredefinedPattern
        {
            set
            {
                // Besides storing the definition, the setter copies each sub-pattern's repetition
                // count and bit sequence into the two sub-editors so the editor shows the new
                // pattern.
                predefinedPattern_ = value;
                this.UserDefinedPatterns.UserDefinedPattern = predefinedPattern_;
                this.UserDefinedPatterns.Pattern1.Repetition = predefinedPattern_.Pattern1.Repetition;
                this.UserDefinedPatterns.Pattern1.BitsSequence = predefinedPattern_.Pattern1.Pattern;
                this.UserDefinedPatterns.Pattern2.Repetition = predefinedPattern_.Pattern2.Repetition;
                this.UserDefinedPatterns.Pattern2.BitsSequence = predefinedPattern_.Pattern2.Pattern;
                this.OnPropertyChanged(nameof(PredefinedPattern));
            }
            get => predefinedPattern_;
        }

        IXROREL.BERT2.UserDefinedPatternDoubleDefinition predefinedPatternDouble_;
        public IXROREL.BERT2.UserDefinedPatternDoubleDefinition PredefinedPatternDouble
        {
            set
            {
                // Same copy sequence as PredefinedPattern, but into the double-valued bit
                // sequences.
                predefinedPatternDouble_ = value;
                this.UserDefinedPatterns.UserDefinedPatternDouble = predefinedPatternDouble_;
                this.UserDefinedPatterns.Pattern1.Repetition = predefinedPatternDouble_.Pattern1.Repetition;
                this.UserDefinedPatterns.Pattern1.BitsSequenceDouble = predefinedPatternDouble_.Pattern1.Pattern;
                this.UserDefinedPatterns.Pattern2.Repetition = predefinedPatternDouble_.Pattern2.Repetition;
                this.UserDefinedPatterns.Pattern2.BitsSequenceDouble = predefinedPatternDouble_.Pattern2.Pattern;
                this.OnPropertyChanged(nameof(PredefinedPatternDouble));
            }
            get => predefinedPatternDouble_;
        }
        private CHIP_TYPE chipType_;
        public CHIP_TYPE ChipType
        {
            get =>  chipType_;
            set {
                chipType_ = value;
                // The chip type is forwarded to the user-defined pattern editor on every set.
                UserDefinedPatterns.ChipType = value;
            }
        }
        #endregion
        public ObservableCollection<PATTERN> SupportedPatterns
        {
            get
            {
                // Every read returns a new collection, so callers that add or remove items change
                // only their copy, not the stored list.
                return new ObservableCollection<PATTERN>(supportedPatterns_);
            }

            set
            {
                // The incoming sequence is copied; passing null makes the ObservableCollection
                // constructor throw ArgumentNullException.
                supportedPatterns_ = new ObservableCollection<PATTERN>(value);
                this.OnPropertyChanged(nameof(SupportedPatterns));
            }
        }
        /// <summary>
        /// Track errors in component, analog_string or formatted text
        /// Allowing to prevalidate values before sending them to the board
        /// </summary>
        private bool[] ValidState = new bool[] { true, true, true, true, true, true };
        /// <summary>
        /// One flag per tap index, shared by the vs_, f_ and fs_ slider sets: vs_Tap1, f_Tap1 and
        /// fs_Tap1 all write index 0.
        /// </summary>
        private bool[] TapsValidState = new bool[] { true, true, true, true, true, true, true, true, true, true, true, true, true,
                                                     true, true, true, true, true, true, true, true };
        public ALTEVIK_AdvancedTXChSettings()
        {
            // Must run first because every named element touched below is created by it.
            InitializeComponent();

            // The Channel setter binds TXComboBox with DataContext as source, so this assignment
            // has to happen before a channel is set.
            this.DataContext = this;
            // The board's device ID is read once here; the label does not change if the board
            // changes later.
            TXPattern.Content = MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4555?"RX out Pattern":"TX Pattern";
            // Marking the routed event handled stops it from bubbling to parent controls; the
            // pattern change is sent on DropDownClosed instead.
            TXComboBox.SelectionChanged += (s, a) => { a.Handled = true; };
            /// <summary>
            /// Validation for Sliders Callbacks
            /// </summary>
            OnInvalidInput += ALTEVIK_AdvancedTXChSettings_OnInvalidInput;
            // The standard and ELN error insertion controls share the same handlers;
            // AdvancedErrorInsertion_OnErrorInserted decides per board which control's checkbox
            // state to copy.
            this.advancedErrorInsertion.OnErrorInserted += AdvancedErrorInsertion_OnErrorInserted;
            this.advancedErrorInsertionELN.OnErrorInserted += AdvancedErrorInsertion_OnErrorInserted;

            this.advancedErrorInsertion.OnErrorInsertionStop += AdvancedErrorInsertion_OnErroStop;
            this.advancedErrorInsertionELN.OnErrorInsertionStop += AdvancedErrorInsertion_OnErroStop;
            this.EmulationTB.OnToggleButtonChanged += EmulationTB_OnToggleButtonChanged;
            this.advancedEmulations.OnTXEmulationFromNyQuist += AdvancedEmulations_OnTXEmulationFromNyQuist;
            this.advancedEmulations.OnTXEmulationFromSPARAM += AdvancedEmulations_OnTXEmulationFromSPARAM;
            this.UserDefinedPatterns.OnSetUserDefinedPattern += UserDefinedPatterns_OnSetUserDefinedPattern;
            this.UserDefinedPatterns.OnSetUserDefinedPatternDouble += UserDefinedPatternsDouble_OnSetUserDefinedPattern;
            // The noise toggle icon is resized in code, unlike the other toggles.
            this.NoiseTB.toggleButtonIcon.Width = 20;
            this.NoiseTB.toggleButtonIcon.Height = 15;
            this.TxOptimizationHeader.OnToggleButtonChanged += TxOptimizationBtn_OnToggleButtonChanged;
            this.TxOptimizationHeader.toggleButtonLabelText.FontSize = 19;

            // wider eye ranges in the controls only for Mezz
            if (MainElements.GetInstance().BaseBoard is TM4039F_GUI) { 
                // On TM4039F_GUI boards both eye slider sets are widened to -200..200; other
                // boards keep the limits set in the markup.
                vs_InnerEye.MinVal = -200;
                vs_OuterEye.MinVal = -200;
                vs_InnerEye.MaxVal = 200;
                vs_OuterEye.MaxVal = 200;
                // vetical slider for Mezz
                fs_InnerEye.MinVal = -200;
                fs_OuterEye.MinVal = -200;
                fs_InnerEye.MaxVal = 200;
                fs_OuterEye.MaxVal = 200;
            }

            // Only ALB2 boards are affected: ALBtype 3 limits scaling to 0..100, ALBtype 2
            // disables the scaling slider, and any other type leaves it as is.
            if (MainElements.GetInstance().BaseBoard.isALB2)             
                if (MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 3)
                {
                    vs_Scaling.MinVal = 0;
                    vs_Scaling.MaxVal = 100;
                }
                else if (MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype == 2) 
                {
                    vs_Scaling.IsEnabled = false;
                }
        }

        private void UCNoiseDevation_OnSetRateDeviation(int value)
        {
             // Forwards the deviation value with the current channel; nothing is stored locally.
             OnSetRateDeviation?.Invoke(Channel, value);
        }

        private void UserDefinedPatterns_OnSetUserDefinedPattern(IXROREL.BERT2.UserDefinedPatternDefinition pattern)
        {
            // The channel is updated first, then this control's editor through the
            // PredefinedPattern setter, and only then are listeners told, so a listener reading
            // the channel sees the new pattern.
            Channel.PredefinedPattern = pattern;
            this.PredefinedPattern = pattern;
            this.UserDefinedPatterns.UserDefinedPattern= pattern;
            OnSetUserDefinedPattern?.Invoke(Channel, pattern);
        }

        /// <param name="doublepattern"></param>
        private void UserDefinedPatternsDouble_OnSetUserDefinedPattern(IXROREL.BERT2.UserDefinedPatternDoubleDefinition doublepattern)
        {
            // Same order as the single pattern case, using the double pattern definition.
            Channel.PredefinedPatternDouble = doublepattern;
            this.PredefinedPatternDouble = doublepattern;
            this.UserDefinedPatterns.UserDefinedPatternDouble = doublepattern;
            OnSetUserDefinedPatternDouble?.Invoke(Channel, doublepattern);
        }

        private void AdvancedEmulations_OnTXEmulationFromNyQuist(double emulationdBValue)
        {
            // Listeners get the event before the channel's emulation fields change, so during the
            // callback the channel still holds the previous Nyquist value and radio state.
            OnAdvSetTXEmulationFromNyQuist?.Invoke(Channel, emulationdBValue, TxPattern, PatternInvert);
            Channel.AdvancedEmulationNyQuistTextValue = emulationdBValue;
            // The two radio flags are set as a pair so at most one emulation source is marked
            // selected on the channel.
            Channel.AdvancedEmulationNyQuistRdbChecked = true;
            Channel.AdvancedEmulationSParamRdbChecked = false;
        }

        private void AdvancedEmulations_OnTXEmulationFromSPARAM(string filePath)
        {
            // For S-parameter emulation only the radio flags are recorded on the channel; the file
            // path travels only in the event.
            OnAdvTXEmulationFromSPARAM?.Invoke(Channel, filePath, TxPattern, PatternInvert);
            Channel.AdvancedEmulationSParamRdbChecked = true;
            Channel.AdvancedEmulationNyQuistRdbChecked = false;
        }

        private void EmulationTB_OnToggleButtonChanged(bool value)
        {
            // Going through the property also disables Tx optimization while emulation is on.
            EmulationModeEnabled = value;
            Channel.EmulationEnabled = value;
        }

        private void AdvancedErrorInsertion_OnErroStop()
        {
            OnErrorInsertionStop?.Invoke(Channel);
        }

        private void AdvancedErrorInsertion_OnErrorInserted(bool value, ErrorStruct err)
        {
            // An error is injected only when the control reports true, but the channel's enabled
            // flag below is refreshed on every call.
            if (value)
            {
                 OnErrorInjected?.Invoke(Channel, err);
            }

            // ML4079ELN_GUI boards use the ELN insertion control, every other board the standard
            // one, so the channel's flag mirrors whichever control is shown.
            if (MainElements.GetInstance().BaseBoard is ML4079ELN_GUI)
            {
                Channel.ErroIns_IsEnabled = advancedErrorInsertionELN.ErrorInsertionChecked;
            }
            else
            {
                Channel.ErroIns_IsEnabled = advancedErrorInsertion.ErrorInsertionChecked;

            }
        }

        public void Set_button_Click(object sender, RoutedEventArgs e)
        {

            // Only the six ValidState flags are checked here; invalid tap sliders are blocked
            // through the button's IsEnabled, which ValidateAllSliders controls.
            if (ValidState.All(s => s))
            {
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                {
                    if (Is11TapsEnabled)
                    {
                        // The current slider values are re-read into AdvTaps so the request
                        // reflects what is shown, even if a slider event was skipped as invalid.
                        AdvTaps[0] = f_Tap1.Value;
                        AdvTaps[1] = f_Tap2.Value;
                        AdvTaps[2] = f_Tap3.Value;
                        AdvTaps[3] = f_Tap4.Value;
                        AdvTaps[4] = f_Tap5.Value;
                        AdvTaps[5] = f_Tap6.Value;
                        AdvTaps[6] = f_Tap7.Value;
                        AdvTaps[7] = f_Tap8.Value;
                        AdvTaps[8] = f_Tap9.Value;
                        AdvTaps[9] = f_Tap10.Value;
                        AdvTaps[10] = f_Tap11.Value;

                        // Indices 11..20 are zeroed so a previous 21-tap setting cannot leak into
                        // an 11-tap request.
                        for (int i = 11; i < 21; i++)
                            AdvTaps[i] = 0;
                        // The amplitude object receives the same array instance as AdvTaps, not a
                        // copy; main, pre and post values are left at their defaults in this
                        // layout.
                        var advAmplitude = new IXROREL.BERT2.AdvancedAmplitude
                        {
                            taps = AdvTaps,
                            scalingLevel = AdvScaling,

                            innerLevel = AdvInnerEye,
                            outterLevel = AdvOuterEye
                        };

                        OnAdvancedAmplitudeChanged?.Invoke(Channel, (advAmplitude), this);
                    }
                    else
                    {
                        // In 21-tap mode every slot is filled from the fs_ sliders, so nothing
                        // needs zeroing.
                        AdvTaps[0] = fs_Tap1.Value;
                        AdvTaps[1] = fs_Tap2.Value;
                        AdvTaps[2] = fs_Tap3.Value;
                        AdvTaps[3] = fs_Tap4.Value;
                        AdvTaps[4] = fs_Tap5.Value;
                        AdvTaps[5] = fs_Tap6.Value;
                        AdvTaps[6] = fs_Tap7.Value;
                        AdvTaps[7] = fs_Tap8.Value;
                        AdvTaps[8] = fs_Tap9.Value;
                        AdvTaps[9] = fs_Tap10.Value;
                        AdvTaps[10] = fs_Tap11.Value;
                        AdvTaps[11] = fs_Tap12.Value;
                        AdvTaps[12] = fs_Tap13.Value;
                        AdvTaps[13] = fs_Tap14.Value;
                        AdvTaps[14] = fs_Tap15.Value;
                        AdvTaps[15] = fs_Tap16.Value;
                        AdvTaps[16] = fs_Tap17.Value;
                        AdvTaps[17] = fs_Tap18.Value;
                        AdvTaps[18] = fs_Tap19.Value;
                        AdvTaps[19] = fs_Tap20.Value;
                        AdvTaps[20] = fs_Tap21.Value;                       

                        var advAmplitude = new IXROREL.BERT2.AdvancedAmplitude
                        {
                            taps = AdvTaps,
                            scalingLevel = AdvScaling,
                            innerLevel = AdvInnerEye,
                            outterLevel = AdvOuterEye
                        };
                        OnAdvancedAmplitudeChanged?.Invoke(Channel, (advAmplitude), this);
                    }
                }
                else
                {
                    // Non-TM4039F boards always take the seven vs_ tap sliders, whichever of the
                    // 3-tap or 7-tap modes is active.
                    AdvTaps[0] = vs_Tap1.Value;
                    AdvTaps[1] = vs_Tap2.Value;
                    AdvTaps[2] = vs_Tap3.Value;
                    AdvTaps[3] = vs_Tap4.Value;
                    AdvTaps[4] = vs_Tap5.Value;
                    AdvTaps[5] = vs_Tap6.Value;
                    AdvTaps[6] = vs_Tap7.Value;

                    // Indices 7..20 are cleared so only the first seven taps carry values on these
                    // boards.
                    for (int i = 7; i < 21; i++)
                        AdvTaps[i] = 0;
                    // Only this layout fills main tap, pre-emphasis and post-emphasis, together
                    // with the seven taps and the scaling and eye values.
                    var advAmplitude = new IXROREL.BERT2.AdvancedAmplitude
                    {
                        mainTap = AdvMainTap,
                        preEmphasis = AdvPreEmphasis,
                        postEmphasis = AdvPostEmphasis,
                        scalingLevel = AdvScaling,
                        taps = AdvTaps,
                        innerLevel = AdvInnerEye,
                        outterLevel = AdvOuterEye
                    };
                    OnAdvancedAmplitudeChanged?.Invoke(Channel, (advAmplitude), this);
                }
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Saving is refused silently while any of the six main values is invalid.
            if (!ValidState.All(s => s))
                return;
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Title = "Save Configurations Settings";
            sfd.RestoreDirectory = true;
            sfd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            sfd.AddExtension = true;
            // IndexChannel is zero-based, so channel index 0 gives the default name "TX Channel
            // 1".
            sfd.FileName = $"TX Channel {Channel.IndexChannel + 1}";
            sfd.Filter = "3tapsConfigurations(*.3taps)|*.3taps";
            // The filter follows the channel's mode, so a 7-tap channel only offers .7taps files
            // and any other channel .3taps files.
            if (Is7TapsModeSelected)
                sfd.Filter = "7tapsConfigurations(*.7taps)|*.7taps";

            // ShowDialog returns a nullable bool; comparing with true treats both cancel and null
            // as no selection.
            if (sfd.ShowDialog() != true)
                return;
            try
            {
                using (var sw = new StreamWriter(sfd.FileName))
                {
                    
                    // A .3taps file holds six lines in this order: main, pre, post, scaling,
                    // inner, outer; the last value has no line break after it.
                    if (!Is7TapsModeSelected)
                    {
                        sw.WriteLine(AdvMainTap);
                        sw.WriteLine(AdvPreEmphasis);
                        sw.WriteLine(AdvPostEmphasis);
                        sw.WriteLine(AdvScaling);
                        sw.WriteLine(AdvInnerEye);
                        sw.Write(AdvOuterEye);
                    }
                    else
                    {
                        // A .7taps file holds ten values: the seven taps, then scaling, inner eye
                        // and outer eye; LoadButton_Click expects exactly this count.
                        foreach (var item in AdvTaps.Take(7))
                        {
                            sw.WriteLine(item);
                        }
                        sw.WriteLine(AdvScaling);
                        sw.WriteLine(AdvInnerEye);
                        sw.Write(AdvOuterEye);
                    }   
                    // The confirmation appears while the writer is still open; the text is flushed
                    // to disk when the using block disposes it.
                    MessageBoxUserControl.Show("Taps saved to " + sfd.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            }
            catch
            {
                // Any failure, from opening the file to writing, ends here with a generic message.
                MessageBoxUserControl.Show("Failed to save taps.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }
        
        /// <summary>
        /// Raised after a file has been parsed and all values applied, so listeners can push the
        /// loaded settings onward.
        /// </summary>
        public event LoadTapsgEventHandler OnLoadTaps;
        public delegate void LoadTapsgEventHandler();
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = "Open Configurations Settings File";
            ofd.RestoreDirectory = true;
            ofd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            ofd.AddExtension = true;
            // The filter is picked with the same rule as in SaveButton_Click, so a file saved in
            // one mode is offered only in that mode.
            ofd.Filter = "3tapsConfigurations(*.3taps)|*.3taps";
            if (Is7TapsModeSelected)
                ofd.Filter = "7tapsConfigurations(*.7taps)|*.7taps";

            if (ofd.ShowDialog() != true)
                return;

            try
            {
                using (var sr = new StreamReader(ofd.FileName))
                {
                    List<int> numbers = new List<int>();
                    while (!sr.EndOfStream)
                    {
                        // Spaces, line breaks and commas are trimmed, so " 12,\r" parses as 12; an
                        // empty or non-numeric line makes int.Parse throw, which lands in the
                        // catch.
                        string input = sr.ReadLine().Trim(' ', '\n', '\r', ',');
                        numbers.Add(int.Parse(input));
                    }
                    if (!Is7TapsModeSelected)
                    {
                        // The count is checked before any value is applied, so a file with the
                        // wrong length leaves the current settings untouched.
                        if (numbers.Count != 6)
                            throw new Exception();
                        // Each value goes through its property setter, which moves the matching
                        // slider; scaling and the eye levels are also written onto the channel.
                        AdvMainTap = numbers[0];
                        AdvPreEmphasis = numbers[1];
                        AdvPostEmphasis = numbers[2];
                        AdvScaling = numbers[3];
                        AdvInnerEye = numbers[4];
                        AdvOuterEye = numbers[5];
                    }
                    else
                    {
                        if (numbers.Count != 10)
                            throw new Exception();
                        // Example: values 1..7 followed by 14 zeros give a 21-slot array; the
                        // AdvTaps setter then pushes the first seven into the vs_ sliders.
                        AdvTaps = numbers.Take(7).Concat(new int[14]).ToArray();
                        AdvScaling = numbers[7];
                        AdvInnerEye = numbers[8];
                        AdvOuterEye = numbers[9];
                    }
                    // Reached only after every value has been applied without error.
                    OnLoadTaps.Invoke();
                }
            }
            catch
            {
                // Parse, count and IO failures all share this message; values applied before the
                // failure stay in place.
                MessageBoxUserControl.Show("Failed to load the file!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <param name="sender"></param>
        private bool ValidateTapSlider(object sender)
        {
            // A sender that is not a VerticalTapSlider counts as invalid, so every slider wired to
            // these handlers must be of that type to be accepted.
            var s = sender as VerticalTapSlider;
            return s != null && s.IsValid;
        }

        /// <param name="isInvalid"></param>
        private void ALTEVIK_AdvancedTXChSettings_OnInvalidInput(bool isInvalid)
        {
            // Invalid input shows the error label and disables both Set and Save; valid input
            // reverses all three.
            Error_label.Visibility = (isInvalid) ? Visibility.Visible : Visibility.Collapsed;
            Set_button.IsEnabled = !isInvalid;
            SaveButton.IsEnabled = !isInvalid;
        }

        private bool ValidateAllSliders()
        {
            // Returns true when at least one of the six values or any tap value is invalid.
            bool invalidValues = ValidState.Any(el => !el) || TapsValidState.Any(el => !el);
            // The flags are rechecked as a whole on every call, so one slider turning valid does
            // not re-enable the buttons while another is still invalid.
            OnInvalidInput?.Invoke(invalidValues);
            return invalidValues;
        }

        private void vs_Scaling_OnValueChanged(object sender, int val) {
            /// <summary>
            /// here I need to check if the value passed is the same, because it will be generated multiple times the
            /// same event, and it will send the last value selected by the user, I just want the value required 
            /// </summary>
            
                ValidState[0] = ValidateTapSlider(sender);
                // ValidState indices: 0 scaling, 1 main tap, 2 pre-emphasis, 3 post-emphasis, 4
                // inner eye, 5 outer eye. An invalid value keeps the last accepted one in the
                // property.
                if (ValidState[0])
                {
                    // The inequality guard skips the setter when the value is unchanged, so a
                    // slider event echoed by the setter's own Value write does not run the setter
                    // again.
                    if (val != AdvScaling)
                        AdvScaling = val;
                }
            
            ValidateAllSliders();
        }

        private void vs_MainTap_OnValueChanged(object sender, int val)
        {
            ValidState[1] = ValidateTapSlider(sender);
            if (ValidState[1])
            {
                if (val != AdvMainTap)
                    AdvMainTap = val;
            }
            ValidateAllSliders();
        }

        private void vs_PreEmph_OnValueChanged(object sender, int val)
        {
            ValidState[2] = ValidateTapSlider(sender);
            if (ValidState[2])
            {
                if (val != AdvPreEmphasis)
                    AdvPreEmphasis = val;
            }
            ValidateAllSliders();
        }

        private void vs_PostEmph_OnValueChanged(object sender, int val)
        {
            ValidState[3] = ValidateTapSlider(sender);
            if (ValidState[3])
            {
                if (val != AdvPostEmphasis)
                    AdvPostEmphasis = val;
            }
            ValidateAllSliders();
        }

        private void vs_InnerEye_OnValueChanged(object sender, int val)
        {
            // On an NRZ channel the eye sliders are collapsed, so the eye value always counts as
            // valid; with no channel assigned, the slider's own validity decides.
            ValidState[4] = (Channel != null && Channel.ChannelMode == SIGMODULATION.NRZ) || ValidateTapSlider(sender);
            if (ValidState[4])
            {
                if (val != AdvInnerEye)
                    AdvInnerEye = val;
            }
            ValidateAllSliders();
        }

        private void vs_OuterEye_OnValueChanged(object sender, int val)
        {
            // Same rule as the inner eye: NRZ always passes, otherwise the slider's validity
            // decides.
            ValidState[5] = (Channel != null && Channel.ChannelMode == SIGMODULATION.NRZ) || ValidateTapSlider(sender);
            if (ValidState[5])
            {
                if (val != AdvOuterEye)
                    AdvOuterEye = val;
            }
            ValidateAllSliders();
        }

        private void TXComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // The user-defined editor is shown only for USER_DEFINED, and listeners receive the
            // pattern and inversion flag that the combo box binding has just written.
            ShowUserDefinedGroupBox = TxPattern == PATTERN.USER_DEFINED;
            OnAdvTxPatternChange?.Invoke(Channel, TxPattern, PatternInvert);
        }

        private void vs_Tap1_OnValueChanged(object sender, int val)
        {
            // Tap handlers write the array element directly instead of going through the AdvTaps
            // setter, so no slider values are pushed back.
            TapsValidState[0] = ValidateTapSlider(sender);
            if (TapsValidState[0])
            {
                if (val != AdvTaps[0])
                    AdvTaps[0] = val;
            }
            ValidateAllSliders();
        }

        private void vs_Tap2_OnValueChanged(object sender, int val)
        {
            TapsValidState[1] = ValidateTapSlider(sender);
            if (TapsValidState[1])
            {
                if (val != AdvTaps[1])
                    AdvTaps[1] = val;
            }
            ValidateAllSliders();
        }

        private void vs_Tap3_OnValueChanged(object sender, int val)
        {
            TapsValidState[2] = ValidateTapSlider(sender);
            if (TapsValidState[2])
            {
                if (val != AdvTaps[2])
                    AdvTaps[2] = val;
            }
            ValidateAllSliders();
        }
        private void vs_Tap4_OnValueChanged(object sender, int val)
        {
            TapsValidState[3] = ValidateTapSlider(sender);
            if (TapsValidState[3])
            {
                if (val != AdvTaps[3])
                    AdvTaps[3] = val;
            }
            ValidateAllSliders();
        }
        private void vs_Tap5_OnValueChanged(object sender, int val)
        {
            TapsValidState[4] = ValidateTapSlider(sender);
            if (TapsValidState[4])
            {
                if (val != AdvTaps[4])
                    AdvTaps[4] = val;
            }
            ValidateAllSliders();
        }
        private void vs_Tap6_OnValueChanged(object sender, int val)
        {
            TapsValidState[5] = ValidateTapSlider(sender);
            if (TapsValidState[5])
            {
                if (val != AdvTaps[5])
                    AdvTaps[5] = val;
            }
            ValidateAllSliders();
        }
        private void vs_Tap7_OnValueChanged(object sender, int val)
        {
            TapsValidState[6] = ValidateTapSlider(sender);
            if (TapsValidState[6])
            {
                if (val != AdvTaps[6])
                    AdvTaps[6] = val;
            }
            ValidateAllSliders();
        }
        /// ML4039 - 11 taps
        private void f_Tap1_OnValueChanged(object sender, int val)
        {
            // The 11-tap f_ sliders reuse indices 0..10 of AdvTaps and TapsValidState, the same
            // slots as the vs_ and fs_ sliders.
            TapsValidState[0] = ValidateTapSlider(sender);
            if (TapsValidState[0])
            {
                if (val != AdvTaps[0])
                    AdvTaps[0] = val;
            }
            ValidateAllSliders();
        }

        private void f_Tap2_OnValueChanged(object sender, int val)
        {
            TapsValidState[1] = ValidateTapSlider(sender);
            if (TapsValidState[1])
            {
                if (val != AdvTaps[1])
                    AdvTaps[1] = val;
            }
            ValidateAllSliders();
        }

        private void f_Tap3_OnValueChanged(object sender, int val)
        {
            TapsValidState[2] = ValidateTapSlider(sender);
            if (TapsValidState[2])
            {
                if (val != AdvTaps[2])
                    AdvTaps[2] = val;
            }
            ValidateAllSliders();
        }
        private void f_Tap4_OnValueChanged(object sender, int val)
        {
            TapsValidState[3] = ValidateTapSlider(sender);
            if (TapsValidState[3])
            {
                if (val != AdvTaps[3])
                    AdvTaps[3] = val;
            }
            ValidateAllSliders();
        }
        private void f_Tap5_OnValueChanged(object sender, int val)
        {
            TapsValidState[4] = ValidateTapSlider(sender);
            if (TapsValidState[4])
            {
                if (val != AdvTaps[4])
                    AdvTaps[4] = val;
            }
            ValidateAllSliders();
        }
        private void f_Tap6_OnValueChanged(object sender, int val)
        {
            TapsValidState[5] = ValidateTapSlider(sender);
            if (TapsValidState[5])
            {
                if (val != AdvTaps[5])
                    AdvTaps[5] = val;
            }
            ValidateAllSliders();
        }
        private void f_Tap7_OnValueChanged(object sender, int val)
        {
            TapsValidState[6] = ValidateTapSlider(sender);
            if (TapsValidState[6])
            {
                if (val != AdvTaps[6])
                    AdvTaps[6] = val;
            }
            ValidateAllSliders();
        }

        private void f_Tap8_OnValueChanged(object sender, int val)
        { 
            TapsValidState[7] = ValidateTapSlider(sender);
            if (TapsValidState[7])
            {
                if (val != AdvTaps[7])
                    AdvTaps[7] = val;
            }
            ValidateAllSliders();
        }

        private void f_Tap9_OnValueChanged(object sender, int val) {
            TapsValidState[8] = ValidateTapSlider(sender);
            if (TapsValidState[8])
            {
                if (val != AdvTaps[8])
                    AdvTaps[8] = val;
            }
            ValidateAllSliders();
        }

        private void f_Tap10_OnValueChanged(object sender, int val) {
            TapsValidState[9] = ValidateTapSlider(sender);
            if (TapsValidState[9])
            {
                if (val != AdvTaps[9])
                    AdvTaps[9] = val;
            }
            ValidateAllSliders();
        }
        private void f_Tap11_OnValueChanged(object sender, int val) {
            TapsValidState[10] = ValidateTapSlider(sender);
            if (TapsValidState[10])
            {
                if (val != AdvTaps[10])
                    AdvTaps[10] = val;
            }
            ValidateAllSliders();
        }
        /// ML4039 - 21 taps
        private void fs_Tap1_OnValueChanged(object sender, int val) {
            // The 21-tap fs_ sliders cover all indices 0..20; only this layout writes indices
            // 11..20.
            TapsValidState[0] = ValidateTapSlider(sender);
            if (TapsValidState[0])
            {
                if (val != AdvTaps[0])
                    AdvTaps[0] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap2_OnValueChanged(object sender, int val) {
            TapsValidState[1] = ValidateTapSlider(sender);
            if (TapsValidState[1])
            {
                if (val != AdvTaps[1])
                    AdvTaps[1] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap3_OnValueChanged(object sender, int val) {
            TapsValidState[2] = ValidateTapSlider(sender);
            if (TapsValidState[2])
            {
                if (val != AdvTaps[2])
                    AdvTaps[2] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap4_OnValueChanged(object sender, int val) {
            TapsValidState[3] = ValidateTapSlider(sender);
            if (TapsValidState[3])
            {
                if (val != AdvTaps[3])
                    AdvTaps[3] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap5_OnValueChanged(object sender, int val) {
            TapsValidState[4] = ValidateTapSlider(sender);
            if (TapsValidState[4])
            {
                if (val != AdvTaps[4])
                    AdvTaps[4] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap6_OnValueChanged(object sender, int val) {
            TapsValidState[5] = ValidateTapSlider(sender);
            if (TapsValidState[5])
            {
                if (val != AdvTaps[5])
                    AdvTaps[5] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap7_OnValueChanged(object sender, int val) {
            TapsValidState[6] = ValidateTapSlider(sender);
            if (TapsValidState[6])
            {
                if (val != AdvTaps[6])
                    AdvTaps[6] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap8_OnValueChanged(object sender, int val) {
            TapsValidState[7] = ValidateTapSlider(sender);
            if (TapsValidState[7])
            {
                if (val != AdvTaps[7])
                    AdvTaps[7] = val;
            }
            ValidateAllSliders();
        }

        private void fs_Tap9_OnValueChanged(object sender, int val) {
            TapsValidState[8] = ValidateTapSlider(sender);
            if (TapsValidState[8])
            {
                if (val != AdvTaps[8])
                    AdvTaps[8] = val;
            }
            ValidateAllSliders();
        }

        private void fs_Tap10_OnValueChanged(object sender, int val) {
            TapsValidState[9] = ValidateTapSlider(sender);
            if (TapsValidState[9])
            {
                if (val != AdvTaps[9])
                    AdvTaps[9] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap11_OnValueChanged(object sender, int val) {
            TapsValidState[10] = ValidateTapSlider(sender);
            if (TapsValidState[10])
            {
                if (val != AdvTaps[10])
                    AdvTaps[10] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap12_OnValueChanged(object sender, int val) {
            TapsValidState[11] = ValidateTapSlider(sender);
            if (TapsValidState[11])
            {
                if (val != AdvTaps[11])
                    AdvTaps[11] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap13_OnValueChanged(object sender, int val) {
            TapsValidState[12] = ValidateTapSlider(sender);
            if (TapsValidState[12])
            {
                if (val != AdvTaps[12])
                    AdvTaps[12] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap14_OnValueChanged(object sender, int val) {
            TapsValidState[13] = ValidateTapSlider(sender);
            if (TapsValidState[13])
            {
                if (val != AdvTaps[13])
                    AdvTaps[13] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap15_OnValueChanged(object sender, int val) {
            TapsValidState[14] = ValidateTapSlider(sender);
            if (TapsValidState[14])
            {
                if (val != AdvTaps[14])
                    AdvTaps[14] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap16_OnValueChanged(object sender, int val) {
            TapsValidState[15] = ValidateTapSlider(sender);
            if (TapsValidState[15])
            {
                if (val != AdvTaps[15])
                    AdvTaps[15] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap17_OnValueChanged(object sender, int val) {
            TapsValidState[16] = ValidateTapSlider(sender);
            if (TapsValidState[16])
            {
                if (val != AdvTaps[16])
                    AdvTaps[16] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap18_OnValueChanged(object sender, int val) {
            TapsValidState[17] = ValidateTapSlider(sender);
            if (TapsValidState[17])
            {
                if (val != AdvTaps[17])
                    AdvTaps[17] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap19_OnValueChanged(object sender, int val) {
            TapsValidState[18] = ValidateTapSlider(sender);
            if (TapsValidState[18])
            {
                if (val != AdvTaps[18])
                    AdvTaps[18] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap20_OnValueChanged(object sender, int val) {
            TapsValidState[19] = ValidateTapSlider(sender);
            if (TapsValidState[19])
            {
                if (val != AdvTaps[19])
                    AdvTaps[19] = val;
            }
            ValidateAllSliders();
        }
        private void fs_Tap21_OnValueChanged(object sender, int val) {
            TapsValidState[20] = ValidateTapSlider(sender);
            if (TapsValidState[20])
            {
                if (val != AdvTaps[20])
                    AdvTaps[20] = val;
            }
            ValidateAllSliders();
        }
        #region NOISE INJECTION

        public string WarningText
        {
            get { return _warningText; }
            set
            {
                _warningText = value;
                OnPropertyChanged(nameof(WarningText));
                // Empty text collapses the warning grid and any other text shows it.
                gridTxOptimizationWarningText.Visibility = _warningText == "" ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void NoiseTB_OnToggleButtonChanged(bool value)
        {
            // The property keeps the noise level control and toggle in step; the channel is then
            // updated before listeners are told, so they read the new state from it.
            IsNoiseInjectionEnabled = value;
            Channel.NoiseInjectionEnabled = value;
            OnChannelNoiseInjectionToggleChanged?.Invoke(Channel, value);
        }


        #endregion

        string _warningText;

        public bool IsOptimizationReset
        {
            get { return _isOptimizationReset; }
            set
            {
                _isOptimizationReset = value;
                // Visibility uses the private flag last written by the IsOptimizationEnabled
                // setter and is not recomputed when that flag changes, so set
                // IsOptimizationEnabled before this property.
                TxOptimizationBtn.Visibility = _isOptimizationReset && _isOptimizationEnabled  ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        bool _isOptimizationReset;

        private void TxOptimizationBtn_OnToggleButtonChanged(bool obj)
        {
            // Setting the property first also locks out the emulation toggle and swaps the icon,
            // then the channel records the new state.
            IsOptimizationEnabled = obj;
            Channel.TxOptimizationEnabled = obj;
        }

        private void TxOptimizationResetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only the event is raised; resetting is left to listeners, which also receive this
            // control as sender.
            OnTxOptimizationResetClicked?.Invoke(Channel, this);
        }

        private void TxOptimizationBtn_Click(object sender, RoutedEventArgs e)
        {
            OnTxOptimizationClicked?.Invoke(Channel, this);
        }
        bool changed = false;
        private int ct = 0;
        private void btn_normalized_Click(object sender, RoutedEventArgs e)
        {
            // Layouts are tried in the same order as in NormalizedValueRefresh: 7 taps, 11 taps,
            // 21 taps, then the 3-value layout, so the sliders marked here match the values
            // computed there.
            if (Is7TapsEnabled) 
            {
                vs_Tap1.IsNormalized = true;
                vs_Tap2.IsNormalized = true;
                vs_Tap3.IsNormalized = true;
                vs_Tap4.IsNormalized = true;
                vs_Tap5.IsNormalized = true;
                vs_Tap6.IsNormalized = true;
                vs_Tap7.IsNormalized = true;
            }
            else if (Is11TapsEnabled) 
            {
                f_Tap1.IsNormalized = true;
                f_Tap2.IsNormalized = true;
                f_Tap3.IsNormalized = true;
                f_Tap4.IsNormalized = true;
                f_Tap5.IsNormalized = true;
                f_Tap6.IsNormalized = true;
                f_Tap7.IsNormalized = true;
                f_Tap8.IsNormalized = true;
                f_Tap9.IsNormalized = true;
                f_Tap10.IsNormalized = true;
                f_Tap11.IsNormalized = true;
            }
            else if (Is21TapsEnabled) 
            {
                fs_Tap1.IsNormalized = true;
                fs_Tap2.IsNormalized = true;
                fs_Tap3.IsNormalized = true;
                fs_Tap4.IsNormalized = true;
                fs_Tap5.IsNormalized = true;
                fs_Tap6.IsNormalized = true;
                fs_Tap7.IsNormalized = true;
                fs_Tap8.IsNormalized = true;
                fs_Tap9.IsNormalized = true;
                fs_Tap10.IsNormalized = true;
                fs_Tap11.IsNormalized = true;
                fs_Tap12.IsNormalized = true;
                fs_Tap13.IsNormalized = true;
                fs_Tap14.IsNormalized = true;
                fs_Tap15.IsNormalized = true;
                fs_Tap16.IsNormalized = true;
                fs_Tap17.IsNormalized = true;
                fs_Tap18.IsNormalized = true;
                fs_Tap19.IsNormalized = true;
                fs_Tap20.IsNormalized = true;
                fs_Tap21.IsNormalized = true;
            }
            else 
            {
                // In the 3-value layout only main, post and pre sliders switch to normalized
                // display.
                vs_MainTap.IsNormalized = true;
                vs_PostEmph.IsNormalized = true;
                vs_PreEmph.IsNormalized = true;
            }

            // The normalized values are computed only after the sliders are switched, so their
            // displays show the new figures.
            NormalizedValueRefresh();
        }

        private void NormalizedValueRefresh() 
        {
            if (Is7TapsEnabled) 
            {
                // Each tap becomes its share of the sum of absolute values. Example: taps 100,
                // -50, 50 and four zeros give a sum of 200, so shares 0.5, 0.25 and 0.25.
                double totalSum = Math.Abs(AdvTaps[0]) + Math.Abs(AdvTaps[1]) + Math.Abs(AdvTaps[2]) + Math.Abs(AdvTaps[3]) + Math.Abs(AdvTaps[4]) + Math.Abs(AdvTaps[5]) + Math.Abs(AdvTaps[6]);
                var normalized_ML4039_7Taps = new double[7];
                // When every tap is zero the division is 0/0, which is NaN, so each share falls
                // back to 0.
                normalized_ML4039_7Taps[0] = Double.IsNaN(Math.Abs(AdvTaps[0]) / totalSum) ? 0 : Math.Abs(AdvTaps[0]) / totalSum;
                normalized_ML4039_7Taps[1] = Double.IsNaN(Math.Abs(AdvTaps[1]) / totalSum) ? 0 : Math.Abs(AdvTaps[1]) / totalSum;
                normalized_ML4039_7Taps[2] = Double.IsNaN(Math.Abs(AdvTaps[2]) / totalSum) ? 0 : Math.Abs(AdvTaps[2]) / totalSum;
                normalized_ML4039_7Taps[3] = Double.IsNaN(Math.Abs(AdvTaps[3]) / totalSum) ? 0 : Math.Abs(AdvTaps[3]) / totalSum;
                normalized_ML4039_7Taps[4] = Double.IsNaN(Math.Abs(AdvTaps[4]) / totalSum) ? 0 : Math.Abs(AdvTaps[4]) / totalSum;
                normalized_ML4039_7Taps[5] = Double.IsNaN(Math.Abs(AdvTaps[5]) / totalSum) ? 0 : Math.Abs(AdvTaps[5]) / totalSum;
                normalized_ML4039_7Taps[6] = Double.IsNaN(Math.Abs(AdvTaps[6]) / totalSum) ? 0 : Math.Abs(AdvTaps[6]) / totalSum;

                // Slider displays get the share as a percentage rounded to two decimals, e.g. 0.25
                // becomes 25.
                vs_Tap1.NormalizedValue = Math.Round(normalized_ML4039_7Taps[0] * 100, 2);
                vs_Tap2.NormalizedValue = Math.Round(normalized_ML4039_7Taps[1] * 100, 2);
                vs_Tap3.NormalizedValue = Math.Round(normalized_ML4039_7Taps[2] * 100, 2);
                vs_Tap4.NormalizedValue = Math.Round(normalized_ML4039_7Taps[3] * 100, 2);
                vs_Tap5.NormalizedValue = Math.Round(normalized_ML4039_7Taps[4] * 100, 2);
                vs_Tap6.NormalizedValue = Math.Round(normalized_ML4039_7Taps[5] * 100, 2);
                vs_Tap7.NormalizedValue = Math.Round(normalized_ML4039_7Taps[6] * 100, 2);

                // The stored taps become the share in thousandths, e.g. 0.25 becomes 250, so any
                // negative sign is lost. The elements are written directly, so the tap sliders'
                // values are not pushed by the AdvTaps setter.
                AdvTaps[0] = (int)Math.Round(normalized_ML4039_7Taps[0] * 1000);
                AdvTaps[1] = (int)Math.Round(normalized_ML4039_7Taps[1] * 1000);
                AdvTaps[2] = (int)Math.Round(normalized_ML4039_7Taps[2] * 1000);
                AdvTaps[3] = (int)Math.Round(normalized_ML4039_7Taps[3] * 1000);
                AdvTaps[4] = (int)Math.Round(normalized_ML4039_7Taps[4] * 1000);
                AdvTaps[5] = (int)Math.Round(normalized_ML4039_7Taps[5] * 1000);
                AdvTaps[6] = (int)Math.Round(normalized_ML4039_7Taps[6] * 1000);
            }
            else if (Is11TapsEnabled) 
            {
                // Same computation over the first eleven taps; indices 11..20 are not part of the
                // sum and are left as they are.
                double totalSum = Math.Abs(AdvTaps[0]) + Math.Abs(AdvTaps[1]) + Math.Abs(AdvTaps[2]) + Math.Abs(AdvTaps[3]) + Math.Abs(AdvTaps[4]) + Math.Abs(AdvTaps[5]) + Math.Abs(AdvTaps[6])
                                           + Math.Abs(AdvTaps[7]) + Math.Abs(AdvTaps[8]) + Math.Abs(AdvTaps[9]) + Math.Abs(AdvTaps[10]);
                var normalized_ML4039_11Taps = new double[11];
                normalized_ML4039_11Taps[0] = Double.IsNaN(Math.Abs(AdvTaps[0]) / totalSum) ? 0 : Math.Abs(AdvTaps[0]) / totalSum;
                normalized_ML4039_11Taps[1] = Double.IsNaN(Math.Abs(AdvTaps[1]) / totalSum) ? 0 : Math.Abs(AdvTaps[1]) / totalSum;
                normalized_ML4039_11Taps[2] = Double.IsNaN(Math.Abs(AdvTaps[2]) / totalSum) ? 0 : Math.Abs(AdvTaps[2]) / totalSum;
                normalized_ML4039_11Taps[3] = Double.IsNaN(Math.Abs(AdvTaps[3]) / totalSum) ? 0 : Math.Abs(AdvTaps[3]) / totalSum;
                normalized_ML4039_11Taps[4] = Double.IsNaN(Math.Abs(AdvTaps[4]) / totalSum) ? 0 : Math.Abs(AdvTaps[4]) / totalSum;
                normalized_ML4039_11Taps[5] = Double.IsNaN(Math.Abs(AdvTaps[5]) / totalSum) ? 0 : Math.Abs(AdvTaps[5]) / totalSum;
                normalized_ML4039_11Taps[6] = Double.IsNaN(Math.Abs(AdvTaps[6]) / totalSum) ? 0 : Math.Abs(AdvTaps[6]) / totalSum;
                normalized_ML4039_11Taps[7] = Double.IsNaN(Math.Abs(AdvTaps[7]) / totalSum) ? 0 : Math.Abs(AdvTaps[7]) / totalSum;
                normalized_ML4039_11Taps[8] = Double.IsNaN(Math.Abs(AdvTaps[8]) / totalSum) ? 0 : Math.Abs(AdvTaps[8]) / totalSum;
                normalized_ML4039_11Taps[9] = Double.IsNaN(Math.Abs(AdvTaps[9]) / totalSum) ? 0 : Math.Abs(AdvTaps[9]) / totalSum;
                normalized_ML4039_11Taps[10] = Double.IsNaN(Math.Abs(AdvTaps[10]) / totalSum) ? 0 : Math.Abs(AdvTaps[10]) / totalSum;

                f_Tap1.NormalizedValue = Math.Round(normalized_ML4039_11Taps[0] * 100, 2);
                f_Tap2.NormalizedValue = Math.Round(normalized_ML4039_11Taps[1] * 100, 2);
                f_Tap3.NormalizedValue = Math.Round(normalized_ML4039_11Taps[2] * 100, 2);
                f_Tap4.NormalizedValue = Math.Round(normalized_ML4039_11Taps[3] * 100, 2);
                f_Tap5.NormalizedValue = Math.Round(normalized_ML4039_11Taps[4] * 100, 2);
                f_Tap6.NormalizedValue = Math.Round(normalized_ML4039_11Taps[5] * 100, 2);
                f_Tap7.NormalizedValue = Math.Round(normalized_ML4039_11Taps[6] * 100, 2);
                f_Tap8.NormalizedValue = Math.Round(normalized_ML4039_11Taps[7] * 100, 2);
                f_Tap9.NormalizedValue = Math.Round(normalized_ML4039_11Taps[8] * 100, 2);
                f_Tap10.NormalizedValue = Math.Round(normalized_ML4039_11Taps[9] * 100, 2);
                f_Tap11.NormalizedValue = Math.Round(normalized_ML4039_11Taps[10] * 100, 2);


                AdvTaps[0] = (int)Math.Round(normalized_ML4039_11Taps[0] * 1000);
                AdvTaps[1] = (int)Math.Round(normalized_ML4039_11Taps[1] * 1000);
                AdvTaps[2] = (int)Math.Round(normalized_ML4039_11Taps[2] * 1000);
                AdvTaps[3] = (int)Math.Round(normalized_ML4039_11Taps[3] * 1000);
                AdvTaps[4] = (int)Math.Round(normalized_ML4039_11Taps[4] * 1000);
                AdvTaps[5] = (int)Math.Round(normalized_ML4039_11Taps[5] * 1000);
                AdvTaps[6] = (int)Math.Round(normalized_ML4039_11Taps[6] * 1000);
                AdvTaps[7] = (int)Math.Round(normalized_ML4039_11Taps[7] * 1000);
                AdvTaps[8] = (int)Math.Round(normalized_ML4039_11Taps[8] * 1000);
                AdvTaps[9] = (int)Math.Round(normalized_ML4039_11Taps[9] * 1000);
                AdvTaps[10] = (int)Math.Round(normalized_ML4039_11Taps[10] * 1000);
            }
            else if (Is21TapsEnabled) 
            {
                // All 21 taps form the sum, so each share is relative to the full 21-tap vector.
                double totalSum = Math.Abs(AdvTaps[0]) + Math.Abs(AdvTaps[1]) + Math.Abs(AdvTaps[2]) + Math.Abs(AdvTaps[3]) + Math.Abs(AdvTaps[4]) + Math.Abs(AdvTaps[5]) + Math.Abs(AdvTaps[6])
                             + Math.Abs(AdvTaps[7]) + Math.Abs(AdvTaps[8]) + Math.Abs(AdvTaps[9]) + Math.Abs(AdvTaps[10]) + Math.Abs(AdvTaps[11]) + Math.Abs(AdvTaps[12]) + Math.Abs(AdvTaps[13])
                             + Math.Abs(AdvTaps[14]) + Math.Abs(AdvTaps[15]) + Math.Abs(AdvTaps[16]) + Math.Abs(AdvTaps[17]) + Math.Abs(AdvTaps[18]) + Math.Abs(AdvTaps[19]) + Math.Abs(AdvTaps[20]);
                var normalized_ML4039_21Taps = new double[21];
                normalized_ML4039_21Taps[0] = Double.IsNaN(Math.Abs(AdvTaps[0]) / totalSum) ? 0 : Math.Abs(AdvTaps[0]) / totalSum;
                normalized_ML4039_21Taps[1] = Double.IsNaN(Math.Abs(AdvTaps[1]) / totalSum) ? 0 : Math.Abs(AdvTaps[1]) / totalSum;
                normalized_ML4039_21Taps[2] = Double.IsNaN(Math.Abs(AdvTaps[2]) / totalSum) ? 0 : Math.Abs(AdvTaps[2]) / totalSum;
                normalized_ML4039_21Taps[3] = Double.IsNaN(Math.Abs(AdvTaps[3]) / totalSum) ? 0 : Math.Abs(AdvTaps[3]) / totalSum;
                normalized_ML4039_21Taps[4] = Double.IsNaN(Math.Abs(AdvTaps[4]) / totalSum) ? 0 : Math.Abs(AdvTaps[4]) / totalSum;
                normalized_ML4039_21Taps[5] = Double.IsNaN(Math.Abs(AdvTaps[5]) / totalSum) ? 0 : Math.Abs(AdvTaps[5]) / totalSum;
                normalized_ML4039_21Taps[6] = Double.IsNaN(Math.Abs(AdvTaps[6]) / totalSum) ? 0 : Math.Abs(AdvTaps[6]) / totalSum;
                normalized_ML4039_21Taps[7] = Double.IsNaN(Math.Abs(AdvTaps[7]) / totalSum) ? 0 : Math.Abs(AdvTaps[7]) / totalSum;
                normalized_ML4039_21Taps[8] = Double.IsNaN(Math.Abs(AdvTaps[8]) / totalSum) ? 0 : Math.Abs(AdvTaps[8]) / totalSum;
                normalized_ML4039_21Taps[9] = Double.IsNaN(Math.Abs(AdvTaps[9]) / totalSum) ? 0 : Math.Abs(AdvTaps[9]) / totalSum;
                normalized_ML4039_21Taps[10] = Double.IsNaN(Math.Abs(AdvTaps[10]) / totalSum) ? 0 : Math.Abs(AdvTaps[10]) / totalSum;
                normalized_ML4039_21Taps[11] = Double.IsNaN(Math.Abs(AdvTaps[11]) / totalSum) ? 0 : Math.Abs(AdvTaps[11]) / totalSum;
                normalized_ML4039_21Taps[12] = Double.IsNaN(Math.Abs(AdvTaps[12]) / totalSum) ? 0 : Math.Abs(AdvTaps[12]) / totalSum;
                normalized_ML4039_21Taps[13] = Double.IsNaN(Math.Abs(AdvTaps[13]) / totalSum) ? 0 : Math.Abs(AdvTaps[13]) / totalSum;
                normalized_ML4039_21Taps[14] = Double.IsNaN(Math.Abs(AdvTaps[14]) / totalSum) ? 0 : Math.Abs(AdvTaps[14]) / totalSum;
                normalized_ML4039_21Taps[15] = Double.IsNaN(Math.Abs(AdvTaps[15]) / totalSum) ? 0 : Math.Abs(AdvTaps[15]) / totalSum;
                normalized_ML4039_21Taps[16] = Double.IsNaN(Math.Abs(AdvTaps[16]) / totalSum) ? 0 : Math.Abs(AdvTaps[16]) / totalSum;
                normalized_ML4039_21Taps[17] = Double.IsNaN(Math.Abs(AdvTaps[17]) / totalSum) ? 0 : Math.Abs(AdvTaps[17]) / totalSum;
                normalized_ML4039_21Taps[18] = Double.IsNaN(Math.Abs(AdvTaps[18]) / totalSum) ? 0 : Math.Abs(AdvTaps[18]) / totalSum;
                normalized_ML4039_21Taps[19] = Double.IsNaN(Math.Abs(AdvTaps[19]) / totalSum) ? 0 : Math.Abs(AdvTaps[19]) / totalSum;
                normalized_ML4039_21Taps[20] = Double.IsNaN(Math.Abs(AdvTaps[20]) / totalSum) ? 0 : Math.Abs(AdvTaps[20]) / totalSum;

                fs_Tap1.NormalizedValue = Math.Round(normalized_ML4039_21Taps[0] * 100, 2);
                fs_Tap2.NormalizedValue = Math.Round(normalized_ML4039_21Taps[1] * 100, 2);
                fs_Tap3.NormalizedValue = Math.Round(normalized_ML4039_21Taps[2] * 100, 2);
                fs_Tap4.NormalizedValue = Math.Round(normalized_ML4039_21Taps[3] * 100, 2);
                fs_Tap5.NormalizedValue = Math.Round(normalized_ML4039_21Taps[4] * 100, 2);
                fs_Tap6.NormalizedValue = Math.Round(normalized_ML4039_21Taps[5] * 100, 2);
                fs_Tap7.NormalizedValue = Math.Round(normalized_ML4039_21Taps[6] * 100, 2);
                fs_Tap8.NormalizedValue = Math.Round(normalized_ML4039_21Taps[7] * 100, 2);
                fs_Tap9.NormalizedValue = Math.Round(normalized_ML4039_21Taps[8] * 100, 2);
                fs_Tap10.NormalizedValue = Math.Round(normalized_ML4039_21Taps[9] * 100, 2);
                fs_Tap11.NormalizedValue = Math.Round(normalized_ML4039_21Taps[10] * 100, 2);
                fs_Tap12.NormalizedValue = Math.Round(normalized_ML4039_21Taps[11] * 100, 2);
                fs_Tap13.NormalizedValue = Math.Round(normalized_ML4039_21Taps[12] * 100, 2);
                fs_Tap14.NormalizedValue = Math.Round(normalized_ML4039_21Taps[13] * 100, 2);
                fs_Tap15.NormalizedValue = Math.Round(normalized_ML4039_21Taps[14] * 100, 2);
                fs_Tap16.NormalizedValue = Math.Round(normalized_ML4039_21Taps[15] * 100, 2);
                fs_Tap17.NormalizedValue = Math.Round(normalized_ML4039_21Taps[16] * 100, 2);
                fs_Tap18.NormalizedValue = Math.Round(normalized_ML4039_21Taps[17] * 100, 2);
                fs_Tap19.NormalizedValue = Math.Round(normalized_ML4039_21Taps[18] * 100, 2);
                fs_Tap20.NormalizedValue = Math.Round(normalized_ML4039_21Taps[19] * 100, 2);
                fs_Tap21.NormalizedValue = Math.Round(normalized_ML4039_21Taps[20] * 100, 2);

                AdvTaps[0] = (int)Math.Round(normalized_ML4039_21Taps[0] * 1000);
                AdvTaps[1] = (int)Math.Round(normalized_ML4039_21Taps[1] * 1000);
                AdvTaps[2] = (int)Math.Round(normalized_ML4039_21Taps[2] * 1000);
                AdvTaps[3] = (int)Math.Round(normalized_ML4039_21Taps[3] * 1000);
                AdvTaps[4] = (int)Math.Round(normalized_ML4039_21Taps[4] * 1000);
                AdvTaps[5] = (int)Math.Round(normalized_ML4039_21Taps[5] * 1000);
                AdvTaps[6] = (int)Math.Round(normalized_ML4039_21Taps[6] * 1000);
                AdvTaps[7] = (int)Math.Round(normalized_ML4039_21Taps[7] * 1000);
                AdvTaps[8] = (int)Math.Round(normalized_ML4039_21Taps[8] * 1000);
                AdvTaps[9] = (int)Math.Round(normalized_ML4039_21Taps[9] * 1000);
                AdvTaps[10] = (int)Math.Round(normalized_ML4039_21Taps[10] * 1000);
                AdvTaps[11] = (int)Math.Round(normalized_ML4039_21Taps[11] * 1000);
                AdvTaps[12] = (int)Math.Round(normalized_ML4039_21Taps[12] * 1000);
                AdvTaps[13] = (int)Math.Round(normalized_ML4039_21Taps[13] * 1000);
                AdvTaps[14] = (int)Math.Round(normalized_ML4039_21Taps[14] * 1000);
                AdvTaps[15] = (int)Math.Round(normalized_ML4039_21Taps[15] * 1000);
                AdvTaps[16] = (int)Math.Round(normalized_ML4039_21Taps[16] * 1000);
                AdvTaps[17] = (int)Math.Round(normalized_ML4039_21Taps[17] * 1000);
                AdvTaps[18] = (int)Math.Round(normalized_ML4039_21Taps[18] * 1000);
                AdvTaps[19] = (int)Math.Round(normalized_ML4039_21Taps[19] * 1000);
                AdvTaps[20] = (int)Math.Round(normalized_ML4039_21Taps[20] * 1000);
            }
            else 
            {
                // Example: main 60, pre -20, post -20 give a sum of 100, so 60%, 20% and 20% are
                // shown, and the setters store 600, 200 and 200 and move the sliders to those
                // values.
                double totalSum = Math.Abs(AdvMainTap) + Math.Abs(AdvPostEmphasis) + Math.Abs(AdvPreEmphasis);
                var normalized_ML4039_3Taps = new double[3];
                normalized_ML4039_3Taps[0] = Double.IsNaN(Math.Abs(AdvMainTap) / totalSum) ? 0 : Math.Abs(AdvMainTap) / totalSum;
                normalized_ML4039_3Taps[1] = Double.IsNaN(Math.Abs(AdvPreEmphasis) / totalSum) ? 0 : Math.Abs(AdvPreEmphasis) / totalSum;
                normalized_ML4039_3Taps[2] = Double.IsNaN(Math.Abs(AdvPostEmphasis) / totalSum) ? 0 : Math.Abs(AdvPostEmphasis) / totalSum;

                vs_MainTap.NormalizedValue = Math.Round(normalized_ML4039_3Taps[0] * 100, 2);
                vs_PreEmph.NormalizedValue = Math.Round(normalized_ML4039_3Taps[1] * 100, 2);
                vs_PostEmph.NormalizedValue = Math.Round(normalized_ML4039_3Taps[2] * 100, 2);

                AdvMainTap = (int)Math.Round(normalized_ML4039_3Taps[0] * 1000);
                AdvPreEmphasis = (int)Math.Round(normalized_ML4039_3Taps[1] * 1000);
                AdvPostEmphasis = (int)Math.Round(normalized_ML4039_3Taps[2] * 1000);
            }
        }

        private void ChannelSettingsToggleButton_OnToggleButtonChanged(bool obj)
        {

        }

        private void chk_HighV_Checked(object sender, RoutedEventArgs e)
        {
            // The checkbox state lives in a static array on BaseBoardGUI indexed by channel, so it
            // survives this control being recreated; Channel must be set before the box is
            // toggled.
            BaseBoardGUI.isCheckedTxChannel[Channel.IndexChannel] = true;
        }

        private void chk_HighV_Unchecked(object sender, RoutedEventArgs e)
        {
            BaseBoardGUI.isCheckedTxChannel[Channel.IndexChannel] = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // On load the checkbox is restored from that static array, so the Channel has to be
            // assigned before the control is loaded.
            chk_HighV.IsChecked = BaseBoardGUI.isCheckedTxChannel[Channel.IndexChannel];
        }
    }
}
