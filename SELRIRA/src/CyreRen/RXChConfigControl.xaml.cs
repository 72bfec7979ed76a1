/*
 * A WPF user control that edits one receive channel's settings: the test pattern and its
 * inversion, the enable state, the DSP equalization options and CTLE, and, on some boards, VGA
 * gain along with the CDR lock, PRBS lock and LOS readings. The control is its own DataContext,
 * and its properties raise PropertyChanged so the XAML bindings follow them. Most user actions
 * become events, such as OnRxPatternChange, OnSetRxDSP and OnCTLEValueChanged, which carry the
 * RxChannel to whatever owns the control. DSP options travel as one DSPMODE number: getDSPMode
 * packs the six checkboxes into it, and setting DSPModeValue runs SetDSPModeGUI, which unpacks it
 * back into the checkboxes. The constructor needs the channel first and wires the internal toggle
 * events. UserControl_Loaded then reads the board's acquisition manager and monitor worker into
 * this channel's slots.
 */
using IXROREL.BERT2;
using selrira_kryptonite.Utilities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using SELRIRA.config;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.TransceiverControls;


namespace SELRIRA.CyreRen {
    /// <summary>
    /// Interaction logic for RXChConfigControl.xaml
    /// </summary>
    public partial class RXChConfigControl : UserControl, INotifyPropertyChanged {
        /// <summary>
        /// Pattern, DSP, CTLE, auto-detect, enable, diagnostics, tab and monitor actions leave this
        /// control only as these events, each carrying the RxChannel, and the control does not push
        /// them to hardware itself. The VGA gain handlers near the end are the exception and call
        /// the board's acquisition manager directly.
        /// </summary>
        public delegate void RxPatternChangedEventHandler(BaseChannel channel, PATTERN newPattern, bool RX_checkBox);
        public event RxPatternChangedEventHandler OnRxPatternChange;

        public delegate void RxDiagnosticsEventHandler(RxChannel channel);
        public event RxDiagnosticsEventHandler OnRxDiagnosticsPressed;

        /// <summary>
        /// The two places that raise this differ only in the last flag: the Set button passes
        /// applyConfig true, and the CTLE checkbox command passes false.
        /// </summary>
        public event SetRxDSP OnSetRxDSP;
        public delegate void SetRxDSP(DSPMODE dspMode, RxChannel channel, bool applyConfig);

        public delegate void CTLEEventHandler(RxChannel channel, int CTLE);
        public event CTLEEventHandler OnCTLEValueChanged;

        public delegate void RxAutoDetectEventHandler(RxChannel channel, bool RX_AutoDetect);
        public event RxAutoDetectEventHandler OnRxAutoDetectChanged;

        /// <summary>
        /// Raised from the IsChannelEnabled setter after the private toggle event has already
        /// redrawn the enable button.
        /// </summary>
        public event Action<bool, RxChannel> OnChannelEnableChanged;

        public delegate void OnMonitorButtonPressedEventHandler(object sender, RxChannel channel);
        public event OnMonitorButtonPressedEventHandler OnMonitorPressed;

        #region Notify Property Change

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed between the
        /// check and the call cannot leave a null to invoke.
        /// </summary>
        protected void OnPropertyChanged(string propName)
        {
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
                eventHandler(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

        /// <summary>
        /// The setter raises no PropertyChanged, so bindings that read through the control do not
        /// refresh when the channel object is replaced. Channel and associatedChannel_ are used
        /// interchangeably in the members below.
        /// </summary>
        public RxChannel Channel
        {
            get { return associatedChannel_; }
            set { associatedChannel_ = value; }
        }
        private RxChannel associatedChannel_;

        public delegate void TabItemChangeEventHandler(object sender, RxChannel channel);
        public event TabItemChangeEventHandler OnTabChange;

        private string[] allPatternNames = Enum.GetNames(typeof(PATTERN));
        /// <summary>
        /// The combo box's SelectedItem binds two-way to this property through
        /// PatternContentConverter, so a user's choice lands here first. OnRxPatternChange is
        /// raised separately, when the drop-down closes or the inversion toggles.
        /// </summary>
        public PATTERN RxPattern
        {
            get { return rxPattern_; }
            set
            {
                rxPattern_ = value;
                OnPropertyChanged("RxPattern");
            }
        }
        private PATTERN rxPattern_;

        /// <summary>
        /// There is no backing field: the value lives in the invert toggle button. Reading it
        /// reports what the button currently shows, and writing it changes the button.
        /// </summary>
        public bool PatternInvert
        {
            get { return RXInvertToggleButton.ToggleButtonIsChecked; }
            set { RXInvertToggleButton.ToggleButtonIsChecked = value; }
        }

        public bool ShowRxInvert
        {
            get { return showRxInvert_; }
            set
            {
                showRxInvert_ = value;
                OnPropertyChanged("ShowRxInvert");
            }
        }
        private bool showRxInvert_ = true;

        private bool _showAutoDetect;

        public bool ShowAutoDetect
        {
            get { return _showAutoDetect; }
            set
            {
                _showAutoDetect = value; 
                OnPropertyChanged("ShowAutoDetect");
            }
        }




        public bool ShowRxDiagnosticsButton
        {
            get { return showRxDiagnosticsButton_; }
            set
            {
                showRxDiagnosticsButton_ = value;
                OnPropertyChanged("ShowRxDiagnosticsButton");
            }
        }
        private bool showRxDiagnosticsButton_ = true;

        private const string ISCHANNELENABLED = "IsChannelEnabled";
        /// <summary>
        /// Private counterpart of OnChannelEnableChanged. The constructor wires it to
        /// OnToggleButtonChanged_handler, so every change of IsChannelEnabled also redraws the
        /// enable button and enables or disables RXSettings.
        /// </summary>
        private event Action<bool> OnToggleButtonChanged;

        /// <summary>
        ///  Channel Enable Toggle Button Code
        /// </summary>
        public bool IsChannelEnabled
        {
            get { return isChannelEnabled_; }
            set
            {
                // The setter runs in this order: PropertyChanged, then the internal redraw, then
                // the public event. There is no equality check, so assigning the same value again
                // raises all three.
                isChannelEnabled_ = value;
                OnPropertyChanged(ISCHANNELENABLED);
                if (OnToggleButtonChanged != null)
                    OnToggleButtonChanged(value);
                if (OnChannelEnableChanged != null)
                    OnChannelEnableChanged(value, Channel);
            }
        }
        private bool isChannelEnabled_;
        /// <summary>
        /// Computed from the channel on every read and never announced, so a binding keeps the
        /// value it read first.
        /// </summary>
        public bool IsTransEnabled
        {
            get
            {
                return associatedChannel_.IsTransSupported;
            }

        }
        /// <summary>
        /// The constructor wires this to RXChConfigControl_OnDSPModeSet, so every assignment to
        /// DSPModeValue redraws the DSP checkboxes through SetDSPModeGUI.
        /// </summary>
        private event Action<DSPMODE> OnDSPModeSet;
        public DSPMODE DSPModeValue
        {
            get { return rxDSPModeValue_; }
            set
            {
                // A mode that is not in dspModes_ is still stored and announced, but SetDSPModeGUI
                // then leaves the checkboxes untouched.
                rxDSPModeValue_ = value;
                OnPropertyChanged("DSPModeValue");
                if (OnDSPModeSet != null)
                    OnDSPModeSet(value);
            }
        }
        private DSPMODE rxDSPModeValue_;

        private const string RXCTLEOPTIONVISIBILTY = "RxCTLEOptionVisibilty";
        private const string RXCHECKBOXCTLEOPTIONVISIBILTY = "RxCheckBoxCTLEOptionVisibility";
        private const string ISMPICANAVAILABLE = "IsMPICANAvailable";

        public Visibility RxCTLEOptionVisibilty
        {
            get { return RxCTLEOptionVisibilty_; }
            set
            {
                RxCTLEOptionVisibilty_ = value;
                OnPropertyChanged(RXCTLEOPTIONVISIBILTY);
            }
        }
        private Visibility RxCTLEOptionVisibilty_ = System.Windows.Visibility.Collapsed;

        public Visibility RxCheckBoxCTLEOptionVisibility
        {
            get { return _rxCheckBoxCTLEOptionVisibility; }
            set
            {
                _rxCheckBoxCTLEOptionVisibility = value;
                OnPropertyChanged(RXCHECKBOXCTLEOPTIONVISIBILTY);
            }
        }

        private Visibility _rxCheckBoxCTLEOptionVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// CTLE Check Box Command
        /// </summary>
        private ICommand _CTLECheckBox;
        /// <summary>
        /// Created on the first read and reused after that. SetCTLEHandler casts the command
        /// parameter to bool, so the binding must pass the checkbox state as a bool.
        /// </summary>
        public ICommand CTLECheckBox
        {
            get
            {
                if (_CTLECheckBox == null)
                    _CTLECheckBox = new RelayCommand(param => this.SetCTLEHandler(param));
                return _CTLECheckBox;
            }
        }

        /// <summary>
        /// When checked, the current DSP checkboxes are packed with getDSPMode and sent through
        /// OnSetRxDSP with applyConfig false, the shared DFEIconFlag is cleared, and CTLE 1 is
        /// reported. When unchecked, only CTLE 0 is reported and the DSP mode is left as it was.
        /// </summary>
        private void SetCTLEHandler(object obj)
        {

            if (((bool)obj) == true)
            {
                this.DSPModeValue = getDSPMode(chk_DFE.IsChecked == true, chk_RC.IsChecked == true, chk_LDEQ.IsChecked == true, chk_MPICAN.IsChecked == true, chk_BWE.IsChecked == true, chk_MLSE.IsChecked == true);
                OnSetRxDSP?.Invoke(this.DSPModeValue, this.Channel, false);
                DFEIconFlag = false;
                if (OnCTLEValueChanged != null)
                    OnCTLEValueChanged(Channel, 1);
            }
            else
            {
                if (OnCTLEValueChanged != null)
                    OnCTLEValueChanged(Channel, 0);
            }
        }

        /// <summary>
        /// The Show*Checkbox properties only announce whether each DSP option is offered. The
        /// checked state of each option is read straight from the chk_* controls.
        /// </summary>
        public bool ShowDFECheckbox
        {
            get { return showDFECheckbox_; }
            set
            {
                showDFECheckbox_ = value;
                OnPropertyChanged(SHOWDFECHECKBOX);
            }
        }
        private const string SHOWDFECHECKBOX = "ShowDFECheckbox";

        public bool ShowBWECheckbox
        {
            get { return showBWECheckbox_; }
            set
            {
                showBWECheckbox_ = value;
                OnPropertyChanged(SHOWBWECHECKBOX);
            }
        }
        private const string SHOWLDEQCHECKBOX = "ShowLDEQCheckbox";
        private const string SHOWRCCHECKBOX = "ShowRCCheckbox";
        private const string SHOWBWECHECKBOX = "ShowBWECheckbox";
        private const string SHOWMLSECHECKBOX = "ShowMLSECheckbox";

        public bool ShowLDEQCheckbox
        {
            get { return showLDEQCheckbox_; }
            set
            {
                showLDEQCheckbox_ = value;
                OnPropertyChanged(SHOWLDEQCHECKBOX);
            }
        }

        public bool ShowRCCheckbox
        {
            get { return showRCCheckbox_; }
            set
            {
                showRCCheckbox_ = value;
                OnPropertyChanged(SHOWRCCHECKBOX);
            }
        }

        public bool ShowMLSECheckbox
        {
            get { return showMLSECheckbox_; }
            set
            {
                showMLSECheckbox_ = value;
                OnPropertyChanged(SHOWMLSECHECKBOX);
            }
        }
        private bool showDFECheckbox_;
        private bool showBWECheckbox_;
        private bool showLDEQCheckbox_;
        private bool showRCCheckbox_;
        private bool showMLSECheckbox_;

        private const string CTLEVALUE = "CTLEValue";

        /// <summary>
        /// The setter also writes the slider directly, so code that assigns CTLEValue moves the
        /// slider without needing a binding.
        /// </summary>
        public int CTLEValue
        {
            get { return ctleValue_; }
            set
            {
                ctleValue_ = value;
                OnPropertyChanged(CTLEVALUE);
                ctleSlider.Value = ctleValue_;
            }
        }

        /// <summary>
        /// Holds the last gain parsed by bt_SetVGAgain_Click. It raises no PropertyChanged.
        /// </summary>
        public int VGAgain
        {
            get { return vgagain_; }
            set
            {
                vgagain_ = value;
            }
        }
        private int ctleValue_;
        private int vgagain_;

        /// <summary>
        /// The board's monitor worker, fetched in the constructor. UserControl_Loaded writes this
        /// channel's slot in the worker's arrays and then copies that slot into the worker's
        /// single-value properties.
        /// </summary>
        public MonitorBackgroundWorker mo { get; set; }

        public RXChConfigControl(RxChannel channel)
        {
            InitializeComponent();
            // Must be set before DataContext, whose Transceiver tab binding reads IsTransEnabled,
            // and before the NRZ check below; both read associatedChannel_.
            Channel = channel;
            DataContext = this;
            // Only the label text depends on the device ID. The toggle still feeds PatternInvert
            // and OnRxPatternChange the same way.
            this.RXInvertToggleButton.Label = MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == (int)DeviceIds.ML4555B ? "TX Invert" : "RX Invert";
            this.mo = MainElements.GetInstance().BaseBoard.monitorBW;
            this.mo.SelectedChannel = channel.IndexChannel;

            this.TXChannelSettings.SelectedIndex = 0;

            this.TransceiverRXSettings.Channel = channel;

            PatternContentConverter converter = new PatternContentConverter();
            DSPModeConverter dspModeConverter = new DSPModeConverter();

            // Evaluated once, so both combo box bindings keep this NRZ flag as their converter
            // parameter even if the channel's modulation changes later.
            bool isNRZ = associatedChannel_.ChannelMode == SIGMODULATION.NRZ;

            // SupportedPatterns returns a fresh copy on each read, so the item list changes only
            // when its setter raises PropertyChanged.
            RXComboBox.SetBinding(ItemsControl.ItemsSourceProperty,
                new Binding("SupportedPatterns")
                {
                    Source = this.DataContext,
                    Converter = converter,
                    ConverterParameter = isNRZ,
                    Mode = BindingMode.TwoWay


                }
            );
            // Two-way, so the converter also runs back to turn the selected item into the PATTERN
            // stored in RxPattern. It uses the same NRZ parameter as the item list, so items and
            // selection convert alike.
            RXComboBox.SetBinding(Selector.SelectedItemProperty,


                new Binding("RxPattern")
                {
                    Source = this.DataContext,
                    Converter = converter,
                    ConverterParameter = isNRZ,
                    Mode = BindingMode.TwoWay
                }
            );

            // Routes the internal events to private handlers. The enable toggle redraws the
            // button, the invert toggle and the drop-down close both raise OnRxPatternChange, and
            // DSPModeValue redraws the checkboxes.
            OnToggleButtonChanged += new Action<bool>(OnToggleButtonChanged_handler);
            RXInvertToggleButton.OnToggleButtonChanged += new System.Action<bool>(RXInvertToggleButton_OnToggleButtonIsChecked);
            RXEqToggleButton.OnToggleButtonChanged += new System.Action<bool>(RXEqToggleButton_OnToggleButtonChanged);
            this.OnDSPModeSet += new Action<DSPMODE>(RXChConfigControl_OnDSPModeSet);
            TransceiverRXSettings.OnMonitorButtonPressed += TransceiverRXSettings_OnMonitorButtonPressed;
            RxAutoDetect.OnToggleButtonChanged += RxAutoDetect_OnToggleButtonIsChecked;

        }

        /// <summary>
        /// Does nothing in BER mode. Otherwise ALB2 boards first get the VGA section laid out and
        /// read. Every non-BER board then reads CDR lock from the acquisition manager and takes
        /// PRBS lock and LOS from the worker's multiVal table. Each value goes into the worker's
        /// per-channel array first and then into its single-value property.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Both are initialised because they are passed by ref, which requires a definitely
            // assigned variable.
            int curState = 0;
            int VGAgainValue = 0;

            if (MainElements.GetInstance().BaseBoard.isALB2 == true && MainElements.GetInstance().BaseBoard.IsBERMode == false)
            {
                // Here gain can only be monitored. The set controls are collapsed, and the readout
                // is shown only when the firmware reports VGA availability 1.
                if (MainElements.GetInstance().BaseBoard.isALB2VgaGainSetAvailability == 0) // VGA gain set unavailable -> VGA Gain monitor available
                {
                    if (MainElements.GetInstance().BaseBoard.myFWOptions.VGAavailibility == 1) // if VGA available
                    {
                        txt_VGAGAIN.Visibility = Visibility.Visible;
                        txt_vga.Visibility = Visibility.Visible;
                    }
                    ch_VGASetMode.Visibility = Visibility.Collapsed;
                    bt_SetVGAgain.Visibility = Visibility.Collapsed;

                    // ALBtype 4 skips the gain read entirely, which leaves the worker's stored
                    // gain for this channel unchanged.
                    if (MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype != 4)
                    {
                        MainElements.GetInstance().BaseBoard.bertAcqMgr.GetVGAgain(Channel.IndexChannel, ref VGAgainValue);
                        mo._VGAgain_arr[Channel.IndexChannel] = VGAgainValue;
                        mo.VGAgain = mo._VGAgain_arr[Channel.IndexChannel];
                    }
                }
                else // VGA gain set available
                {
                    txt_VGAGAIN.Visibility = Visibility.Visible;
                    txt_vga.Visibility = Visibility.Visible;
                    // The manual/automatic mode checkbox is offered only on channel 0. Other
                    // channels show the gain fields without the mode switch.
                    if (Channel.IndexChannel == 0)
                    {
                        ch_VGASetMode.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ch_VGASetMode.Visibility = Visibility.Collapsed;
                    }


                    // The manual layout is restored when either the board-wide VGAgainSet flag,
                    // written by ch_VGASetMode_Click, or the user's FixedEQ setting is on. The
                    // text box then shows this channel's stored gainSet entry instead of a live
                    // reading.
                    if (MainElements.GetInstance().BaseBoard.VGAgainSet == true || MainElements.GetInstance().BaseBoard.configUser.FixedEQ == true)
                    {
                        bt_SetVGAgain.Visibility = Visibility.Visible;
                        txt_VGAGAINSET.Visibility = Visibility.Visible;
                        txt_VGAGAIN.Visibility = Visibility.Collapsed;
                        ch_VGASetMode.IsChecked = true;

                        txt_VGAGAINSET.Text = MainElements.GetInstance().BaseBoard.gainSet[this.Channel.IndexChannel].ToString();
                    }
                    else
                    {
                        bt_SetVGAgain.Visibility = Visibility.Collapsed;
                        txt_VGAGAINSET.Visibility = Visibility.Collapsed;
                        // In the automatic layout the live reading is shown and refreshed, again
                        // except for ALBtype 4.
                        if (MainElements.GetInstance().BaseBoard.myFWOptions.ALBtype != 4)
                        {
                            txt_VGAGAIN.Visibility = Visibility.Visible;
                            MainElements.GetInstance().BaseBoard.bertAcqMgr.GetVGAgain(Channel.IndexChannel, ref VGAgainValue);
                            mo._VGAgain_arr[Channel.IndexChannel] = VGAgainValue;
                            mo.VGAgain = mo._VGAgain_arr[Channel.IndexChannel];
                        }

                    }
                }

                // CDR Lock Monitor
                MainElements.GetInstance().BaseBoard.bertAcqMgr.GetCDRLock(Channel.IndexChannel, ref curState);

                Thread.Sleep(100);

                // Stored as true only when the board returned exactly 1. Any other state,
                // including the initial 0, stores false.
                mo._CDR_Lock_arr[Channel.IndexChannel] = curState == 1;
                mo.CDR_Lock = mo._CDR_Lock_arr[Channel.IndexChannel];

                // PRBS Lock Monitor

                mo._PRBS_Lock_arr[Channel.IndexChannel] = mo.multiVal[MONITORFLAGS.PRBSLOCK][Channel.IndexChannel] == 1;
                // PRBS lock is not read from hardware here. It comes from the worker's existing
                // multiVal table and is true only when the entry is 1.
                mo.PRBS_Lock = mo._PRBS_Lock_arr[Channel.IndexChannel];


                // Los Monitor


                mo._losarr[Channel.IndexChannel] = !(mo.multiVal[MONITORFLAGS.LOS][Channel.IndexChannel] == 1);
                // _losarr holds the negation of the multiVal test: a LOS entry of 1 stores false,
                // and any other value stores true. Los then takes that negated flag.
                mo.Los = mo._losarr[Channel.IndexChannel];


            }
            else if (MainElements.GetInstance().BaseBoard.IsBERMode == false)
            {
                // CDR Lock Monitor
                MainElements.GetInstance().BaseBoard.bertAcqMgr.GetCDRLock(Channel.IndexChannel, ref curState);

                Thread.Sleep(100);

                // Non-ALB2 boards skip all VGA handling but run the same steps as above: CDR lock
                // is true only for state 1, PRBS lock comes from multiVal, and LOS is stored
                // negated.
                mo._CDR_Lock_arr[Channel.IndexChannel] = curState == 1;
                mo.CDR_Lock = mo._CDR_Lock_arr[Channel.IndexChannel];

                // PRBS Lock Monitor

                mo._PRBS_Lock_arr[Channel.IndexChannel] = mo.multiVal[MONITORFLAGS.PRBSLOCK][Channel.IndexChannel] == 1;
                mo.PRBS_Lock = mo._PRBS_Lock_arr[Channel.IndexChannel];


                // Los Monitor


                mo._losarr[Channel.IndexChannel] = !(mo.multiVal[MONITORFLAGS.LOS][Channel.IndexChannel] == 1);
                mo.Los = mo._losarr[Channel.IndexChannel];
            }
        }
        /// <summary>
        /// Forwards the auto-detect toggle with this control's channel. The control keeps no copy
        /// of that state.
        /// </summary>
        private void RxAutoDetect_OnToggleButtonIsChecked(bool obj)
        {
            if (OnRxAutoDetectChanged != null)
                OnRxAutoDetectChanged(this.Channel, obj);
        }

        /// <summary>
        /// Re-raises the transceiver panel's monitor button event with the original sender and adds
        /// this control's channel.
        /// </summary>
        private void TransceiverRXSettings_OnMonitorButtonPressed(object sender)
        {
            if (OnMonitorPressed != null)
                OnMonitorPressed(sender, associatedChannel_);
        }


        private void RXChConfigControl_OnDSPModeSet(DSPMODE obj)
        {
            SetDSPModeGUI(obj);
        }

        /// <summary>
        /// Keeps the toggle button and the channel's RXEqualizationEnabled in step. The first
        /// assignment writes the same value back to the button that raised the event.
        /// </summary>
        private void RXEqToggleButton_OnToggleButtonChanged(bool value)
        {
            this.RXEqualizationEnabled = value;
            this.Channel.RXEqualizationEnabled = value;
        }

        /// <summary>
        /// Picks the image path and label by state. It also enables or disables RXSettings together
        /// with the channel, so a disabled channel's settings cannot be edited.
        /// </summary>
        private void OnToggleButtonChanged_handler(bool state)
        {
            string img = state ? @"\Images\ToggleIconOn.png" : @"\Images\ToggleIconOff.png";
            EnableRX.ImageSource = img;
            RXSettings.IsEnabled = state;
            EnableRX.OnOffLabel.Content = state ? "ON" : "OFF";
        }

        /// <summary>
        /// Sends the pattern in RxPattern together with the invert button's state. Both triggers
        /// call this, so a handler receives the full pair even when only one of them changed.
        /// </summary>
        private void OnPatternChanged()
        {
            if (OnRxPatternChange != null)
                OnRxPatternChange(Channel, RxPattern, PatternInvert);
        }

        private void RXInvertToggleButton_OnToggleButtonIsChecked(bool value)
        {
            OnPatternChanged();
        }

        private void RXComboBox_DropDownClosed(object sender, EventArgs e)
        {
            OnPatternChanged();
        }

        public bool RXEqualizationEnabled
        {
            get { return RXEqToggleButton.ToggleButtonIsChecked; }
            set { RXEqToggleButton.ToggleButtonIsChecked = value; }
        }

        /// <summary>
        /// Backing list. SupportedPatterns copies it on every get and set, so neither the caller's
        /// collection nor the one returned to the caller is this field.
        /// </summary>
        protected ObservableCollection<PATTERN> supportedPatterns_ = new ObservableCollection<PATTERN>();
        public ObservableCollection<PATTERN> SupportedPatterns
        {
            get { return new ObservableCollection<PATTERN>(supportedPatterns_); }
            set
            {
                supportedPatterns_ = new ObservableCollection<PATTERN>(value);
                OnPropertyChanged("SupportedPatterns");
            }

        }

        private bool eqCtlEnabled_ = true;
        public bool EqualizerControlEnabled
        {
            get { return eqCtlEnabled_; }
            set
            {
                eqCtlEnabled_ = value;
                OnPropertyChanged("EqualizerControlEnabled");
            }
        }

        /// <summary>
        /// Holds the DSP modes the channel allows. SetDSPModeGUI ignores any mode not in it, and
        /// the DFE handlers look up specific numbers in it to decide which options stay offered.
        /// </summary>
        protected ObservableCollection<DSPMODE> dspModes_ = new ObservableCollection<DSPMODE>();

        /// <summary>
        /// Array of available DSPModes
        /// DO NOT USE THIS FOR SELECTING INDIVIDUAL TOGGLE OPTIONS. USE THE PER-OPTION PROPERTIES
        /// THESE ARE FOR AVAILABILITY
        /// </summary>
        public DSPMODE[] DSPModes
        {
            get { return dspModes_.ToArray(); }
            set
            {
                // Announces SupportsMPI rather than DSPModes, because the SupportsMPI getter is
                // derived from this list.
                dspModes_ = new ObservableCollection<DSPMODE>(value);
                OnPropertyChanged("SupportsMPI");
            }
        }

        private bool supported_ = true;
        /// <summary>
        /// True only when the mode list contains MPICAN and the flag written by this setter is
        /// true. The DFE handlers write the flag, so MPICAN can be withdrawn even while the list
        /// has it.
        /// </summary>
        public bool SupportsMPI
        {
            get
            {
                return this.DSPModes.Contains(DSPMODE.MPICAN) && this.supported_;
            }

            set
            {
                supported_ = value;
                OnPropertyChanged("SupportsMPI");
            }
        }

        private bool showDFEOptions_;

        public bool ShowDFEOptions
        {
            get { return showDFEOptions_; }
            set { showDFEOptions_ = value; OnPropertyChanged("ShowDFEOptions"); }
        }

        /// <summary>
        /// ShowRXEqu and ShowALBmonitors raise no PropertyChanged. Their bound visibility reflects
        /// only the value set before the binding reads it.
        /// </summary>
        private bool showRXEqu_;
        public bool ShowRXEqu
        {
            get { return showRXEqu_; }
            set { showRXEqu_ = value; }
        }

        private bool showALBmonitors_ = true;
        public bool ShowALBmonitors
        {
            get { return showALBmonitors_; }
            set { showALBmonitors_ = value; }
        }

        /// <summary>
        /// True when there is no channel, when FEC is disabled, or when FECMode lies from mlFEC up
        /// to but not including beL in enum order. It is computed on each read and never announced.
        /// </summary>
        public bool ShowRxPattern
        {
            get
            {
                return this.Channel == null || this.Channel.FECDisabled || ((this.Channel.FECMode >= FECMODE.mlFEC && this.associatedChannel_.FECMode < FECMODE.beL))
                    ;
            }
        }

        /// <summary>
        /// Raised only if a handler is attached, and it carries just the channel.
        /// </summary>
        private void btn_rxDiagnostics_Click(object sender, RoutedEventArgs e)
        {
            if (OnRxDiagnosticsPressed != null)
                OnRxDiagnosticsPressed(Channel);
        }

        /// <summary>
        /// Passes through to the channel's name without raising PropertyChanged, so bindings do not
        /// see a rename made this way.
        /// </summary>
        public string ChannelName
        {
            get { return associatedChannel_.ChannelName; }
            set { associatedChannel_.ChannelName = value; }
        }

        /// <summary>
        /// Packs six options into one DSPMODE number using the weights DFE 4, RC 2, LDEQ 1, MPICAN
        /// 8, BWE 5 and MLSE 16, then corrects the sum so the combinations differ. Without MLSE:
        /// DFE+RC is 4+2+1 = 7, DFE+MPICAN is 4+8+1 = 13, BWE+RC is 5+2-1 = 6, DFE+BWE is 4+5+3 =
        /// 12, and DFE+BWE+RC is 11-1+1+3 = 14. With MLSE: MLSE+RC is 18-1 = 17, MLSE+DFE 20-2 =
        /// 18, MLSE+BWE 21-2 = 19, MLSE+BWE+RC 23-3 = 20, MLSE+DFE+RC 22-1 = 21, MLSE+DFE+BWE 25-3
        /// = 22, and all four 27-4 = 23.
        /// </summary>
        public static DSPMODE getDSPMode(bool isDFE, bool isRCEnabled, bool isLDEQEnabled, bool isMPICANEnabled, bool isBWE, bool isMLSE)
        {

            int dspModeValue = (isDFE ? 4 : 0) + (isRCEnabled ? 2 : 0) + (isLDEQEnabled ? 1 : 0) + (isMPICANEnabled ? 8 : 0) + (isBWE ? 5 : 0) + (isMLSE ? 16 : 0);

            if (!isMLSE)
            {
                if (isBWE == true && isRCEnabled == true)
                {
                    dspModeValue--;
                }
                if (isDFE == true && (isRCEnabled == true || isMPICANEnabled == true))
                {
                    dspModeValue++;
                }

                if (isDFE == true && isBWE == true)
                {
                    dspModeValue += 3;
                }
            }

            else
            {
                // Only the first matching branch applies, and they are checked from the widest
                // combination down. So DFE+BWE+RC takes the -4 and not a later -3 or -1.
                if (isDFE == true && isBWE == true && isRCEnabled == true)
                {
                    dspModeValue -= 4;
                }
                else if (isDFE == true && isBWE == true)
                {
                    dspModeValue -= 3;
                }

                else if (isDFE == true && isRCEnabled == true)
                {
                    dspModeValue--;
                }

                else if (isBWE == true && isRCEnabled == true)
                {
                    dspModeValue -= 3;
                }
                else if (isBWE == true)
                {
                    dspModeValue -= 2;
                }
                else if (isDFE == true)
                {
                    dspModeValue -= 2;
                }
                else if (isRCEnabled == true)
                {
                    dspModeValue--;
                }
            }


            return (DSPMODE)dspModeValue;
        }
        /// <summary>
        /// Packs the checkboxes and assigns DSPModeValue, which redraws the checkboxes from the
        /// number. It then raises OnSetRxDSP with applyConfig true and sets the shared DFEIconFlag.
        /// </summary>
        private void Set_button_Click(object sender, RoutedEventArgs e)
        {

            this.DSPModeValue = getDSPMode(chk_DFE.IsChecked == true, chk_RC.IsChecked == true, chk_LDEQ.IsChecked == true, chk_MPICAN.IsChecked == true, chk_BWE.IsChecked == true, chk_MLSE.IsChecked == true);
            OnSetRxDSP?.Invoke(this.DSPModeValue, this.Channel, true);
            DFEIconFlag = true;

            // For this one device ID the CTLE state is sent again along with the mode and mirrored
            // in the channel's CTLEBrush: green for CTLEValue 1, white for anything else.
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == (int)DeviceIds.ML4739B)
            {
                if (CTLEValue == 1)
                {
                    OnCTLEValueChanged?.Invoke(Channel, 1);
                    Channel.CTLEBrush = Brushes.Green;
                }
                else
                {
                    OnCTLEValueChanged?.Invoke(Channel, 0);
                    Channel.CTLEBrush = Brushes.White;
                }
            }
            else if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == (int)DeviceIds.ML4749B || MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 5749)
            {
                // Green exactly for the values 16 to 23, the range getDSPMode returns for MLSE
                // with any mix of DFE, BWE and RC. Adding MPICAN pushes it out of range:
                // MLSE+MPICAN gives 24 and stays white.
                this.Channel.MLSEBrush = (DSPModeValue == (DSPMODE)22 || DSPModeValue == (DSPMODE)23 || DSPModeValue == (DSPMODE)18 || DSPModeValue == (DSPMODE)21 || DSPModeValue == (DSPMODE)20 || DSPModeValue == (DSPMODE)19 || DSPModeValue == (DSPMODE)16 || DSPModeValue == (DSPMODE)17) ? Brushes.Green : Brushes.White;

            }
        }
        /// <summary>
        /// Unpacks a mode number into the six checkboxes, the reverse of getDSPMode for the
        /// combinations it builds. For example, 7 checks DFE and RC, 6 checks RC and BWE, 9 checks
        /// LDEQ and MPICAN, and 22 checks DFE, BWE and MLSE. A mode not in dspModes_ leaves every
        /// checkbox as it was.
        /// </summary>
        public void SetDSPModeGUI(DSPMODE dspModeValue)
        {
            if (dspModes_.Contains(dspModeValue))
            {
                int dspModeValueIntType = (int)dspModeValue;
                // DFE is set first because the LDEQ line reads it. DFE is clear for every value
                // under 12 except 4 and 7, and for 16, 17, 19 and 20. So a value such as 3 checks
                // LDEQ and RC with DFE clear.
                chk_DFE.IsChecked = Convert.ToBoolean((dspModeValueIntType < 12 && dspModeValueIntType != 4 && dspModeValueIntType != 7) || dspModeValueIntType == 16 || dspModeValueIntType == 17 || dspModeValueIntType == 19 || dspModeValueIntType == 20 ? 0 : 1); ;
                chk_LDEQ.IsChecked = chk_DFE.IsChecked == false && (dspModeValueIntType == 1 || dspModeValueIntType == 3 || dspModeValueIntType == 9 || dspModeValueIntType == 11);
                chk_RC.IsChecked = (dspModeValueIntType == 2 || dspModeValueIntType == 3 || dspModeValueIntType == 6 || dspModeValueIntType == 7 || dspModeValueIntType == 10 || dspModeValueIntType == 11 || dspModeValueIntType == 14 || dspModeValueIntType == 15 || dspModeValueIntType == 17 || dspModeValueIntType == 20 || dspModeValueIntType == 21 || dspModeValueIntType == 23);
                // MPICAN reads as set for the values 8 to 11, 13 and 15. That holds only while
                // SupportsMPI is true, and the DFE handlers may have just changed it.
                chk_MPICAN.IsChecked = this.SupportsMPI && ((dspModeValueIntType >= 8 && dspModeValueIntType <= 11) || dspModeValueIntType == 13 || dspModeValueIntType == 15);
                chk_BWE.IsChecked = (dspModeValueIntType == 5 || dspModeValueIntType == 6 || dspModeValueIntType == 12 || dspModeValueIntType == 14 || dspModeValueIntType == 19 || dspModeValueIntType == 20 || dspModeValueIntType == 22 || dspModeValueIntType == 23);
                chk_MLSE.IsChecked = (dspModeValueIntType == 16 || dspModeValueIntType == 17 || dspModeValueIntType == 18 || dspModeValueIntType == 19 || dspModeValueIntType == 20 || dspModeValueIntType == 21 || dspModeValueIntType == 22 || dspModeValueIntType == 23);
            }
        }

        /// <summary>
        /// Static, so every instance of this control shares one flag. Set_button_Click sets it and
        /// the CTLE checkbox command clears it.
        /// </summary>
        public static bool DFEIconFlag = false;
        /// <summary>
        /// Turning DFE on clears LDEQ and MPICAN, and also RC except on the four listed device IDs.
        /// It then decides from the allowed mode numbers which options stay offered. RC stays only
        /// if 7, 15 or 21 is allowed (DFE+RC, DFE+RC+MPICAN and MLSE+DFE+RC in getDSPMode). MPICAN
        /// stays only if 13 or 15 is allowed (DFE+MPICAN and DFE+RC+MPICAN).
        /// </summary>
        private void chk_DFE_Checked(object sender, RoutedEventArgs e)
        {

            if (ShowLDEQCheckbox)
            {
                chk_LDEQ.Visibility = System.Windows.Visibility.Collapsed;
            }
            chk_LDEQ.IsChecked = false;
            chk_MPICAN.IsChecked = false;
            if ((MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != (int)DeviceIds.ML4749B) && (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 5749) && (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 1749) && (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 6749))
            {
                chk_RC.IsChecked = false;
            }


            if (this.DSPModes.Contains((DSPMODE)7) || this.DSPModes.Contains((DSPMODE)15) || this.DSPModes.Contains((DSPMODE)21))
                this.ShowRCCheckbox = true;
            else
                this.ShowRCCheckbox = false;

            if (this.DSPModes.Contains((DSPMODE)13) || this.DSPModes.Contains((DSPMODE)15))
                this.SupportsMPI = true;
            else
                this.SupportsMPI = false;
        }


        /// <summary>
        /// Turning DFE off lifts the DFE restrictions, except on one device ID where nothing is
        /// restored. LDEQ reappears only when ShowLDEQCheckbox is on. SupportsMPI = true sets only
        /// the flag, so MPICAN still needs MPICAN in the mode list.
        /// </summary>
        private void chk_DFE_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ShowLDEQCheckbox && MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != (int)DeviceIds.ML4739B)
            {
                chk_LDEQ.Visibility = System.Windows.Visibility.Visible;
            }
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != (int)DeviceIds.ML4739B)
            {
                this.ShowRCCheckbox = true;
                this.SupportsMPI = true;
            }
        }
        private void RXChannelSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tab = sender as TabControl;

            // SelectionChanged raised by the combo box inside the tabs also bubbles up to here.
            // The check therefore reads the tab control's index rather than the event source. The
            // Transceiver tab sets isTransceiverMode and the RX tab, also selected on opening,
            // clears it, as the TX popup does.
            if (tab?.SelectedIndex == 1)
            {
                associatedChannel_.isTransceiverMode = true;

                // OnTabChange fires only for the Transceiver tab and only after isTransceiverMode
                // is set, so handlers already see the channel in transceiver mode.
                OnTabChange?.Invoke(sender, associatedChannel_);
            }
            else if (tab?.SelectedIndex == 0)
                associatedChannel_.isTransceiverMode = false;

        }
        /// <summary>
        /// Reports the slider value with this control's channel when the mouse is released. Unlike
        /// the CTLE checkbox command, it does not touch the DSP mode.
        /// </summary>
        private void CTLE_slider_PreviewMouseUp(object sender, MouseButtonEventArgs e, int Value)
        {
            if (OnCTLEValueChanged != null)
                OnCTLEValueChanged(Channel, Value);
        }

        /// <summary>
        /// Raised with the control itself as the argument, so a handler can read any of its
        /// settings rather than only the channel.
        /// </summary>
        public event Action<object> OnAllRxChannelApplied;



        private void Btn_ApplyAllChannels_Click(object sender, RoutedEventArgs e)
        {
            if (OnAllRxChannelApplied != null)
                OnAllRxChannelApplied(this);
        }

        /// <summary>
        /// Gives the same report as the slider's mouse release, but only when Return is pressed.
        /// Other keys are ignored.
        /// </summary>
        private void ctleSlider_OnTextKeyDownEvent(object sender, KeyEventArgs e, int Value)
        {
            if (e.Key == Key.Return)
            {
                if (OnCTLEValueChanged != null)
                    OnCTLEValueChanged(Channel, Value);
            }
        }

        //// for VGA gain

        private void bt_SetVGAgain_Click(object sender, RoutedEventArgs e)
        {
            int gainValue;
            // Non-numeric input, including empty text, resets the box to 0 and shows the range
            // message without calling the board.
            if (!int.TryParse(txt_VGAGAINSET.Text, out gainValue))
            {
                txt_VGAGAINSET.Text = "0";
                SELRIRA.GUI_Elements.MessageBoxUserControl.Show("VGA gain must be between 0 and 31", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }

            this.VGAgain = gainValue;
            
            MainElements.GetInstance().BaseBoard.gainSet[this.Channel.IndexChannel] = gainValue;

            // Accepts 0 to 31 inclusive: 31 is sent, while 32 or -1 resets the box to 0 and shows
            // the same message. The second argument is 1 when the manual-mode checkbox is checked.
            // The last argument is 1 here but 0 in ch_VGASetMode_Click.
            if (MainElements.GetInstance().BaseBoard.gainSet[this.Channel.IndexChannel] >= 0 && MainElements.GetInstance().BaseBoard.gainSet[this.Channel.IndexChannel] <= 31)
            {
                MainElements.GetInstance().BaseBoard.bertAcqMgr.SetVGAgain(this.Channel.IndexChannel, this.ch_VGASetMode.IsChecked == true ? 1 : 0, MainElements.GetInstance().BaseBoard.gainSet[this.Channel.IndexChannel], 1);

            }
            else
            {
                txt_VGAGAINSET.Text = "0";
                SELRIRA.GUI_Elements.MessageBoxUserControl.Show("VGA gain must be between 0 and 31", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }


            // Reached only after SetVGAgain has been called, because a failed check returns before
            // this line.
            SELRIRA.GUI_Elements.MessageBoxUserControl.Show("VGA gain set", "ThunderBERT", GUI_Elements.MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
        }
        // Check manual
        private void ch_VGASetMode_Click(object sender, RoutedEventArgs e)
        {
            // Both branches send SetVGAgain with gain 0 and last argument 0, so only the mode flag
            // changes. They then swap the set controls and the live reading, and store VGAgainSet,
            // which UserControl_Loaded reads to pick the layout on the next load.
            Mouse.OverrideCursor = Cursors.Wait;

            if (this.ch_VGASetMode.IsChecked == true)
            {
                MainElements.GetInstance().BaseBoard.bertAcqMgr.SetVGAgain(this.Channel.IndexChannel, this.ch_VGASetMode.IsChecked == true ? 1 : 0, 0, 0);
                bt_SetVGAgain.Visibility = Visibility.Visible;
                txt_VGAGAINSET.Visibility = Visibility.Visible;
                txt_VGAGAIN.Visibility = Visibility.Collapsed;
                MainElements.GetInstance().BaseBoard.VGAgainSet = true;

            }

            else
            {
                MainElements.GetInstance().BaseBoard.bertAcqMgr.SetVGAgain(this.Channel.IndexChannel, this.ch_VGASetMode.IsChecked == true ? 1 : 0, 0, 0);
                bt_SetVGAgain.Visibility = Visibility.Collapsed;
                txt_VGAGAINSET.Visibility = Visibility.Collapsed;
                txt_VGAGAIN.Visibility = Visibility.Visible;
                MainElements.GetInstance().BaseBoard.VGAgainSet = false;

            }

             Mouse.OverrideCursor = null;
        }
    }
}
