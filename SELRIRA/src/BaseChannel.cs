namespace SELRIRA
{
    #region Using Directives

    using SELRIRA.GUI_Elements;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using IXROREL.BERT2;
    using static SELRIRA.CyreRen.ML4079ELN.ML4079ELN_GUI;
    using static SELRIRA.CyreRen.RXChConfigControl;

    #endregion

    /// <summary>
    /// Interaction logic for BaseChannel.xaml
    /// </summary>
    public partial class BaseChannel : UserControl, INotifyPropertyChanged
    {

        #region Properties

        /// <summary>
        /// Type of the channel (TXCHANNEL, RXCHANNEL)
        /// </summary>
        protected CHANNELTYPE chtype;

        /// <summary>
        /// Index of the channel
        /// </summary>
        public int ChannelIndex;

        #region Channel Lock

        /// <summary>
        /// Lock property
        /// </summary>
        private bool chLock_ = true;

        /// <summary>
        /// Stopwatch for channel lock 
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();
        #endregion

        #region HelperProperties

        /// <summary>
        /// These strings are passed to PropertyChanged, so each must match its property name
        /// exactly for bindings to update.
        /// </summary>
        private const string CHANNELLOCK = "ChannelLock";
        private const string CHPATTERNTYPE = "PatternType";
        private const string CHANNELMODE = "ChannelMode";
        private const string CHPATTERNINV = "PatternInvert";
        private const string CHANENABLE = "IsChannelEnabled";
        private const string PREDEFINEDPATTERN = "PredefinedPattern";
        private const string PREDEFINEDPATTERNDOUBLE = "PredefinedPatternDouble";
        private const string DSPMODEVALUE = "DSPModeValue";
        private const string ISGRAYCODING = "IsGrayCoding";
        private const string ISTRANSSUPPORTED = "IsTransSupported";
        private const string MAINTAP = "MainTap";
        private int ScalingValue;
        #endregion

        #region Channel Level Bindings

        /// <summary>
        /// Callback that reports the channel lock and unlock periods as a ChannelLockModel.
        /// </summary>
        public Action<ChannelLockModel> OnLockBack;

        /// <summary>
        /// Property to keep track of the lock status of the channel (true if the channel is locked, false otherwise). 
        /// When the lock status is updated, it triggers the notification event PropertyChanged to update the UI element accordingly.
        /// </summary>
        public bool ChannelLock
        {
            get => chLock_;
            // Every write raises the notification, but lock timing runs only while the BER test is
            // running. An unlock starts the stopwatch, and the next lock reports how long the
            // channel stayed unlocked, then resets it. Repeating a value adds no report: a second
            // unlock finds the stopwatch already running, and a second lock finds zero elapsed
            // ticks.
            set
            {
                chLock_ = value;
                // Lock transitions are only timed while the BER test is running.
                if (MainElements.GetInstance().BaseBoard.isBERRunning)
                {
                    if (chLock_)
                    {
                        // aqcuire the lock time when the lock is hit and time is pulled if its not at the starting point.

                        if (stopwatch.ElapsedTicks != 0)
                        {
                            // Reports the closed unlock period. For example, an unlock followed by
                            // a relock 2.5 s later gives Duration 00:00:02.5. ChannelID is
                            // one-based, so channel index 0 reports as 1.
                            OnLockBack?.Invoke(new ChannelLockModel { ChannelID = ChannelIndex + 1, Date = new DateTime(DateTime.Now.Ticks - stopwatch.ElapsedTicks), Duration = stopwatch.Elapsed });
                            stopwatch.Reset(); // Reset the stopwatch
                        }
                    }
                    else
                    {
                        // Aqcuire the unlock time when the lock is opened when its not already started.

                        if (!stopwatch.IsRunning)
                        {
                            // Marks the start of an unlock period. Duration is whatever the
                            // stopwatch holds, which is zero after a reset or when it never ran.
                            // Restart then times the new period from zero.
                            OnLockBack?.Invoke(new ChannelLockModel { ChannelID = ChannelIndex + 1, Date = new DateTime(DateTime.Now.Ticks), Duration = stopwatch.Elapsed });
                            stopwatch.Restart();
                        }
                    }
                }
                OnPropertyChanged(CHANNELLOCK);
            }
        }

        public void StopStopWatch()
        {
            // store the lock time when the bert test is stopped whist the lock was open by default.

            if (!ChannelLock)
            {
                // An unlock period still open when the test stops is reported with its elapsed
                // time; no Date is set here.
                OnLockBack?.Invoke(new ChannelLockModel { ChannelID = ChannelIndex + 1, Duration = stopwatch.Elapsed });
            }
            // Always reset, even when locked, so the next test starts from zero.
            stopwatch.Reset();
        }

        /// <summary>
        /// Bits pattern used, stored in each channel to be loaded to the panel's configuration after
        /// making the necessary computations.
        /// </summary>
        public PATTERN PatternType
        {
            get => patternType;
            set
            {
                patternType = value;

                OnPropertyChanged(CHPATTERNTYPE);
            }
        }
        private PATTERN patternType;

        private Brush _CTLEBrush;
        public Brush CTLEBrush
        {
            get { return _CTLEBrush; }
            set
            {
                _CTLEBrush = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CTLEBrush"));
            }
        }

        private bool _CTLEAppearance;
        public bool CTLEAppearance
        {
            get { return _CTLEAppearance; }
            set
            {
                _CTLEAppearance = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CTLEAppearance"));
            }
        }

        private Brush _MLSEBrush;
        public Brush MLSEBrush
        {
            get { return _MLSEBrush; }
            set
            {
                _MLSEBrush = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MLSEBrush"));
            }
        }

        private bool _MLSEAppearance;
        public bool MLSEAppearance
        {
            get { return _MLSEAppearance; }
            set
            {
                _MLSEAppearance = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MLSEAppearance"));
            }
        }


        /// <summary>
        /// DSP Mode (On/Off lineq, feq, dfe.) stored in each channel for 4739.
        /// </summary>
        public DSPMODE DSPModeValue
        {
            get => dspModeValue_;
            // Any DSP mode write marks equalisation on and raises the feature event, because the
            // equalisation icon is chosen by the DSP mode value.
            set

            {

                dspModeValue_ = value;
                OnPropertyChanged(DSPMODEVALUE);

                if (features.ContainsKey(CHANNELFEATURE.EQUALISATION))
                {
                    features[CHANNELFEATURE.EQUALISATION] = true;
                    OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.EQUALISATION);
                }
            }
        }
        private DSPMODE dspModeValue_;

        /// <summary>
        /// Channel Mode ( NRZ / PAM4) stored in each channel.
        /// </summary>
        public SIGMODULATION ChannelMode
        {
            get => chMode_;
            set
            {
                chMode_ = value;

                // The isNrz converter parameter is fixed when the binding is created, so the
                // binding is rebuilt on every mode change, before the notification.
                this.UpdatePatternBinding();

                OnPropertyChanged(CHANNELMODE);
            }
        }
        private SIGMODULATION chMode_;

        /// <summary>
        /// Whether the channel is in transceiver mode.
        /// </summary>
        public bool isTransceiverMode
        {
            get => isTransceiverMode_;
            set
            {
                this.isTransceiverMode_ = value;
            }
        }

        private bool isTransceiverMode_;

        private const string CTLEVALUE = "CTLEValue";
        /// <summary>
        /// CTLE value selected.
        /// </summary>
        public int CTLEValue
        {
            get => ctleValue_;
            set
            {
                ctleValue_ = value;

                OnPropertyChanged(CTLEVALUE);
            }
        }
        private int ctleValue_;

        public int VGAgain;

        /// <summary>
        /// Event for when the channel features are changed
        /// </summary>
        protected event Action<CHANNELFEATURE> OnChannelFeatureChanged;

        /// <summary>
        /// Whether to show the inverted pattern at the Rx panel.
        /// </summary>
        public bool PatternInvert
        {
            // A feature missing from the dictionary reads as false and ignores writes. The same
            // holds for the feature flags below.
            get => features.ContainsKey(CHANNELFEATURE.PATTERNINVERT) && features[CHANNELFEATURE.PATTERNINVERT];
            // Unlike the other feature flags, this one always rebuilds the whole icon row, even
            // when the feature is absent.
            set
            {
                if (features.ContainsKey(CHANNELFEATURE.PATTERNINVERT))
                {
                    features[CHANNELFEATURE.PATTERNINVERT] = value;
                    OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.PATTERNINVERT);
                }
                populateFeatures();
            }
        }

        /// <summary>
        /// Flag to show PatternInvert at Rx panel
        /// </summary>
        private bool showRxInvert_;
        /// <summary>
        /// Raises no notification. A change takes effect only when the pattern invert icon is
        /// rebuilt or refreshed.
        /// </summary>
        public bool ShowRxInvert
        {
            get => showRxInvert_;
            set
            {
                showRxInvert_ = value;
            }
        }

        /// <summary>
        /// Whether to enable defined number of continuous errors for TX panel only if the option is given.
        /// </summary>
        public bool ErroIns_IsEnabled
        {
            get => features.ContainsKey(CHANNELFEATURE.ERRORINSERTION) && features[CHANNELFEATURE.ERRORINSERTION];
            set
            {
                if (features.ContainsKey(CHANNELFEATURE.ERRORINSERTION))
                {
                    features[CHANNELFEATURE.ERRORINSERTION] = value;
                    OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.ERRORINSERTION);
                }
            }
        }

        /// <summary>
        /// Check for RX Equalization availability
        /// </summary>
        public bool RXEqualizationEnabled
        {
            get => true;
            set
            {
                if (features.ContainsKey(CHANNELFEATURE.EQUALISATION))
                {
                    features[CHANNELFEATURE.EQUALISATION] = value;
                    OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.EQUALISATION);
                }
            }
        }

        /// <summary>
        /// Is the Emulation Flag Enabled
        /// </summary>
        public bool EmulationEnabled
        {
            get => features.ContainsKey(CHANNELFEATURE.EMULATION) && features[CHANNELFEATURE.EMULATION];
            set
            {
                if (features.ContainsKey(CHANNELFEATURE.EMULATION))
                {
                    features[CHANNELFEATURE.EMULATION] = value;
                    OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.EMULATION);
                }
            }
        }

        /// <summary>
        /// Is the Optimalization Flag Enabled
        /// </summary>
        public bool TxOptimizationEnabled
        {
            get => features.ContainsKey(CHANNELFEATURE.OPTIMIZATION) && features[CHANNELFEATURE.OPTIMIZATION];
            set
            {
                if (features.ContainsKey(CHANNELFEATURE.OPTIMIZATION))
                {
                    features[CHANNELFEATURE.OPTIMIZATION] = value;
                    OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.OPTIMIZATION);
                }
            }
        }

        /// <summary>
        /// Whether to allow the noise injection to operate or .
        /// </summary>
        public bool NoiseInjectionEnabled
        {
            get => features.ContainsKey(CHANNELFEATURE.NOISEINJECTION) && features[CHANNELFEATURE.NOISEINJECTION];
            set
            {
                if (features.ContainsKey(CHANNELFEATURE.NOISEINJECTION))
                {
                    features[CHANNELFEATURE.NOISEINJECTION] = value;
                    OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.NOISEINJECTION);
                }
            }
        }

        /// <summary>
        /// Is Gray coding enabled
        /// </summary>
        public bool IsGrayCoding
        {
            get => isGrayCoding_;
            set
            {
                isGrayCoding_ = value;
                OnPropertyChanged(ISGRAYCODING);
            }
        }
        private bool isGrayCoding_;

        /// <summary>
        ///  Whether the channel's Transceiver tab (the module's lane settings) is enabled
        /// </summary>
        public bool IsTransSupported
        {
            get => isTransSupported_;
            set
            {
                isTransSupported_ = value;
                OnPropertyChanged(ISTRANSSUPPORTED);
            }
        }
        private bool isTransSupported_;

        /// <summary>
        /// Turn off the noise injection flag when having Noise disabled in settings.
        /// </summary>
        /// 
        public void ResetNoiseIcon()
        {
            if (features.ContainsKey(CHANNELFEATURE.NOISEINJECTION))
            {
                // Forces the noise flag off whatever its current value; an absent feature is
                // ignored.
                features[CHANNELFEATURE.NOISEINJECTION] = false;
                OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.NOISEINJECTION);
            }
        }

        /// <summary>
        /// Noise Tx Generator Pattern
        /// </summary>
        public PATTERN NoiseTxPattern { get => noisetxPattern_; set { noisetxPattern_ = value; OnPropertyChanged("NoiseTxPattern"); } }
        private PATTERN noisetxPattern_ = PATTERN.PRBS7;


        /// <summary>
        /// Noise Injection Level
        /// </summary>
        public int NoiseLevel { get => noiseLevel_; set { noiseLevel_ = value; OnPropertyChanged("SliderNoiseLevel"); } }
        private int noiseLevel_;


        /// <summary>
        /// Noise Burst Rate
        /// </summary>
        public double BurstRate { get => burstRate_; set { burstRate_ = value; } }
        private double burstRate_;

        /// <summary>
        /// Actual Burst Rate Calculation
        /// </summary>
        public double ActualBurstRate { get => actualBurstRate_; set { actualBurstRate_ = value; } }
        private double actualBurstRate_;

        /// <summary>
        /// Userdefined Pattern for the Noise
        /// </summary>
        public UserDefinedPatternDefinition NoiseUserDefinedPattern
        {
            get
            {
                return noiseUserDefinedPattern_;
            }
            set
            {
                noiseUserDefinedPattern_ = value;
            }
        }
        private UserDefinedPatternDefinition noiseUserDefinedPattern_;

        /// <summary>
        /// Check if Noise Injection flag is enabled
        /// </summary>
        public bool IsEN { get => isEN_; set { isEN_ = value; OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.NOISEINJECTION); } }
        /// <summary>
        /// IsEN and NoiseStatus leave the dictionary untouched but still raise the noise feature
        /// event, since the noise icon shows only when both are true.
        /// </summary>
        private bool isEN_;

        /// <summary>
        /// Check if Noise Injection and Burst rate are valid
        /// </summary>
        public bool NoiseStatus { get => noiseStatus_; set { noiseStatus_ = value; OnChannelFeatureChanged?.Invoke(CHANNELFEATURE.NOISEINJECTION); } }
        private bool noiseStatus_;

        /// <summary>
        /// PredefinedPattern contains the pattern which is defined in options panel for the right pane.
        /// </summary>
        public UserDefinedPatternDefinition PredefinedPattern
        {
            get => predefinedPattern_;
            set
            {
                predefinedPattern_ = value;
                OnPropertyChanged(PREDEFINEDPATTERN);
            }
        }
        private UserDefinedPatternDefinition predefinedPattern_;


        /// <summary>
        /// PredefinedPatternDouble contains the pattern which is defined in options panel for the left pane.
        /// </summary>
        public UserDefinedPatternDoubleDefinition PredefinedPatternDouble
        {
            get => predefinedPatternDouble_;
            set
            {
                predefinedPatternDouble_ = value;
                OnPropertyChanged(PREDEFINEDPATTERNDOUBLE);
            }
        }
        private UserDefinedPatternDoubleDefinition predefinedPatternDouble_;

        /// <summary>
        /// Available user defined pattern presets set for the particular channel
        /// defaultly stored as  <0, none>
        /// </summary> Integer <0-None, 1- PN23 (PN24 in the case of 16G), 2-...>
        public Dictionary<SIGMODULATION, int> UserDefinedSelectedPreset
        {
            get
            {
                // The first read creates the map with only the current ChannelMode, set to 0. Any
                // other mode must be added before it is indexed.
                if (userDefinedSelectedPreset_ == null)
                {
                    userDefinedSelectedPreset_ = new Dictionary<SIGMODULATION, int>();
                    userDefinedSelectedPreset_.Add(ChannelMode, 0);
                }
                return userDefinedSelectedPreset_;
            }
            set
            {
                userDefinedSelectedPreset_ = value;
            }
        }
        private Dictionary<SIGMODULATION, int> userDefinedSelectedPreset_;

        /// <summary>
        /// channel is enabled in the panel.
        /// </summary>
        public bool IsChannelEnabled
        {
            get => isChannelEnabled_;
            set
            {
                // Raises no PropertyChanged; the handler only sets Opacity to 1 or 0.3.
                isChannelEnabled_ = value;
                OnChannelEnableChanged?.Invoke(value);
            }
        }
        private bool isChannelEnabled_ = false;
        private event Action<bool> OnChannelEnableChanged;


        /// <summary>
        /// Channel Name String
        /// </summary>
        public string ChannelName
        {
            get => chName_;
            set => chName_ = value;
        }
        private string chName_ = "";

        /// <summary>
        /// Index of the channel
        /// </summary>
        public int IndexChannel
        {
            get => ChannelIndex;
        }

        /// <summary>
        /// main tap
        /// </summary>
        public string MainTap
        {
            get => mainTap_;
            set
            {
                mainTap_ = value;

                OnPropertyChanged(MAINTAP);
            }
        }
        private string mainTap_ = "";

        /// <summary>
        /// Scaling value
        /// </summary>
        public int Scaling
        {
            get => ScalingValue;
            set
            {
                ScalingValue = value;
                OnPropertyChanged("Scaling");
            }
        }

        /// <summary>
        /// updates the channels binding for the channel pattern. It is needed since neither data context or channel mode are easily bindable
        /// </summary>
        protected void UpdatePatternBinding()
        {
            var res = new PatternContentConverter();
            var isNrz = this.ChannelMode == SIGMODULATION.NRZ;

            // Source is the DataContext at the time of this call. The constructor sets DataContext
            // to this before the first call.
            this.lbl_pattern.SetBinding(TextBlock.TextProperty, new Binding(CHPATTERNTYPE) { Source = this.DataContext, Converter = res, ConverterParameter = isNrz, Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// is it on emulation the Sparam or the nyquist Model.
        /// </summary>
        public bool AdvancedEmulationNyQuistRdbChecked
        {
            get => advancedEmulationNyQuistRdbChecked_;
            set
            {
                advancedEmulationNyQuistRdbChecked_ = value;
            }
        }
        private bool advancedEmulationNyQuistRdbChecked_ = true;
         
        private System.Windows.Visibility advancedEmulationModeVisibility_ = Visibility.Collapsed;
        /// <summary>
        /// Visibility of the emulation mode selection
        /// </summary>
        public Visibility AdvancedEmulationModeVisibility
        {
            get => advancedEmulationModeVisibility_;
            set
            {
                advancedEmulationModeVisibility_ = value;
            }
        }

        /// <summary>
        /// Is the Emulation Advanced Mode selected
        /// </summary>
        public bool AdvancedEmulationSParamRdbChecked { get => advancedEmulationSParamRdbChecked_; set { advancedEmulationSParamRdbChecked_ = value; } }
        private bool advancedEmulationSParamRdbChecked_ = false;


        /// <summary>
        /// The value of the Slope (used for both modes)
        /// </summary>
        public double AdvancedEmulationNyQuistTextValue
        {
            get => advancedEmulationNyQuistTextValue_;
            set
            {
                advancedEmulationNyQuistTextValue_ = value;
            }
        }
        private double advancedEmulationNyQuistTextValue_;


        /// <summary>
        /// Stores the currently configured Error Correction type
        /// </summary>
        protected FECMODE fecMode = FECMODE.NONE;
        public FECMODE FECMode
        {
            get => fecMode;
            set
            {
                this.fecMode = value;
                // Any FEC mode other than NONE hides the pattern invert icon. The row is then
                // rebuilt, and ShowTxPattern, derived from fecMode, is renotified. FECDisabled is
                // not notified.
                if (value != FECMODE.NONE)
                {
                    ShowRxInvert = false;
                }
                populateFeatures();

                OnPropertyChanged("ShowTxPattern");
            }
        }
        public bool FECDisabled { get => fecMode == FECMODE.NONE; }
        /// <summary>
        /// True for NONE and for modes from MAX_STD inclusive up to MAX_USER exclusive.
        /// </summary>
        public bool ShowTxPattern { get => fecMode == FECMODE.NONE || (fecMode >= FECMODE.MAX_STD && fecMode < FECMODE.MAX_USER); }


        /// <summary>
        /// Stores the optimal error rate for SerDes adapation
        /// </summary>
        public double OptimalErrorRate { get => optimalErrorRate_; set { optimalErrorRate_ = value; } }
        private double optimalErrorRate_;

        /// <summary>
        /// Stores the currently configured Error Insertion Gap value
        /// </summary>
        public byte AdvancedErrorGap { get => advancedErrorGap_; set { advancedErrorGap_ = value; } }
        private byte advancedErrorGap_ = 0;

        /// <summary>
        /// Stores the currently configured Error Insertion Burst Duration value
        /// </summary>
        public byte AdvancedErrorDuration { get => advancedErrorDuration_; set { advancedErrorDuration_ = value; } }
        private byte advancedErrorDuration_ = 0;

        /// <summary>
        /// Stores the currently configured Error Insertion Burst Pattern
        /// </summary>
        public ERRORPATTERN AdvancedErrorPattern { get => advancedErrorPattern_; set { advancedErrorPattern_ = value; } }
        private ERRORPATTERN advancedErrorPattern_;

        /// <summary>
        /// Stores the currently configured Error Insertion Mask
        /// </summary>
        public byte ErrorInsertionMask { get => errorInsertionMask_; set { errorInsertionMask_ = value; } }
        /// <summary>
        /// Continuous mode means AdvancedErrorDuration equals ErrorInsertionMask; any other pair
        /// means on-demand. With the defaults 0 and 0xff the channel starts on demand, and a
        /// duration of 0xff with the default mask gives continuous.
        /// </summary>
        private byte errorInsertionMask_ = 0xff;

        /// <summary>
        /// Is the Error Insertion in Continuous Mode
        /// </summary>
        public bool IsContinuousMode => this.advancedErrorDuration_.Equals(this.errorInsertionMask_);
        private bool isContinuousMode_;

        /// <summary>
        /// Is the Error Insertion in On Demand Mode
        /// </summary>
        public bool IsOnDemandMode => !this.advancedErrorDuration_.Equals(this.errorInsertionMask_);
        private bool isOnDemandMode_ = true;

        /// <summary>
        /// State of the channel with regards to the Level of information needed to be displayed.
        /// </summary>
        protected event Action<CHANNELTYPELAYOUT> OnCondensedPropertyChanged;
        private CHANNELTYPELAYOUT condensedChannel_;
        public CHANNELTYPELAYOUT CondensedChannel
        {
            get => condensedChannel_;
            set
            {
                condensedChannel_ = value;
                // The layout handler does not rebuild the feature icons, so the icon sizes for the
                // new layout apply only at the next populateFeatures.
                OnCondensedPropertyChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// Changed event for the Link Index Value
        /// </summary>
        protected event Action<int> OnLinkIndexChanged;
        private int linkIndex_ = -1;
        public int LinkIndex
        {
            get => linkIndex_;
            set
            {
                linkIndex_ = value;
                OnLinkIndexChanged?.Invoke(value);
            }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for BaseChannel
        /// </summary>
        /// <param name="type">Type of the Channel</param>
        /// <param name="ChIndex">Index of the Channel</param>
        public BaseChannel(CHANNELTYPE type, int ChIndex)
        {
            InitializeComponent();

            // Board-specific display. A 4739 board shows CTLE on RX channels, and 4749 and 5749 RX
            // channels have MLSE turned off. Other boards keep both flags at their defaults.
            switch (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID)
            {
                case 4739:

                    if (type == CHANNELTYPE.RXCHANNEL)
                    {
                        CTLEAppearance = true;
                    }
                    break;

                case 4749:
                case 5749:

                    if (type == CHANNELTYPE.RXCHANNEL)
                    {
                        MLSEAppearance = false;
                    }
                    break;
            }

            // Must come before UpdatePatternBinding, whose binding takes DataContext as its
            // source.
            this.DataContext = this;

            chtype = type;
            ChannelIndex = ChIndex;

            OnChannelEnableChanged += BaseChannel_OnChannelEnableChanged;

            this.UpdatePatternBinding();

            this.OnChannelFeatureChanged += BaseChannel_OnChannelFeatureChanged;

            this.OnCondensedPropertyChanged += this.BaseChannelLayoutUpdate;

            this.OnLinkIndexChanged += BaseChannel_OnLinkIndexChanged;

            // Set after the handlers are subscribed, so the NORMAL layout is applied at
            // construction. IsChannelEnabled and LinkIndex get no initial call, so Opacity and the
            // link visuals keep their defaults until first set.
            this.CondensedChannel = CHANNELTYPELAYOUT.NORMAL;
        }

        #endregion

        private void BaseChannel_OnLinkIndexChanged(int index)
        {
            // -1 means no link and hides both the icon and the number. Other negative values
            // change nothing.
            if (index == -1)
            {
                this.imageLink.Visibility = Visibility.Collapsed;
                this.linkIndex.Visibility = Visibility.Collapsed;
            }

            if (index >= 0)
            {
                this.imageLink.Visibility = Visibility.Visible;
                this.linkIndex.Visibility = Visibility.Visible;

                // The index picks both the icon file and the color entry directly, so it must be
                // valid for both. For example, index 2 shows "3" with link_icon_2.png in the dark
                // theme.
                var themeLocSource = Appearance.DarkTheme ? "\\Images\\link_icon_" + index + ".png" : "\\Images\\link_iconLight_" + index + ".png";

                this.linkIndex.Text = (index + 1).ToString();
                this.linkIndex.Foreground = new SolidColorBrush(Appearance.DarkTheme ? GUI_Elements.BoardModel.MeasurementDetails.colors[index] : GUI_Elements.BoardModel.MeasurementDetails.colorsLight[index]);

                this.imageLink.Source = new BitmapImage(new Uri(themeLocSource, UriKind.Relative));
            }
        }

        private void BaseChannelLayoutUpdate(CHANNELTYPELAYOUT isCondensed)
        {
            switch (isCondensed)
            {
                case CHANNELTYPELAYOUT.NORMAL:
                    // Normal Sizing
                    this.Height = 170;
                    this.MainGrid.Margin = new Thickness(5, 20, 5, 10);

                    this.lbl_channelName.FontSize = 15;
                    this.linkIndex.FontSize = 15;
                    this.imageLink.Height = 10;
                    this.imageLink.Width = 10;
                    this.imagelock.Height = 20;
                    this.imagelock.Width = 20;

                    this.grid_signal.Height = 40;
                    this.imageGraph.Width = 50;

                    break;

                case CHANNELTYPELAYOUT.CONDENSED:
                    // Reduce Sizing
                    this.Height = 80;
                    this.MainGrid.Margin = new Thickness(2);

                    this.lbl_channelName.FontSize = 10;
                    this.linkIndex.FontSize = 10;
                    this.imageLink.Height = 10;
                    this.imageLink.Width = 10;
                    this.imagelock.Height = 12;
                    this.imagelock.Width = 12;

                    this.grid_signal.Height = 22;
                    this.imageGraph.Width = 50;

                    break;

                case CHANNELTYPELAYOUT.CONDENSEDTO16:

                    //show narrow channels

                    // Reduce Sizing
                    this.Height = 80;
                    this.Width = 45;

                    this.grid_signal.Visibility = Visibility.Collapsed;
                    this.grid_features.Visibility = Visibility.Collapsed;

                    this.MainGrid.Margin = new Thickness(2);

                    this.lbl_channelName.Visibility = Visibility.Collapsed;
                    
                    this.lbl_channelName_16.Visibility = Visibility.Visible;
                    this.lbl_channelName_16.FontSize = 10;
                    this.linkIndex.FontSize = 10;
                    this.lbl_pattern.FontSize = 10;

                    this.imageLink.Height = 10;
                    this.imageLink.Width = 10;
                    this.imagelock.Height = 12;
                    this.imagelock.Width = 12;

                    // Run this case at most once per control. It removes all three columns of
                    // grid_channelAndLock and adds three rows, so a second pass would find no
                    // column to remove. The NORMAL and CONDENSED cases do not restore the columns,
                    // the moved label or the Width of 45.
                    for (int i = 0; i < 3; i++)
                    {
                        this.grid_channelAndLock.ColumnDefinitions.RemoveAt(0);
                        this.grid_channelAndLock.RowDefinitions.Add(new RowDefinition());
                    }

                    // A WPF element can have only one parent, so lbl_pattern must leave MainGrid
                    // before it is added to grid_channelAndLock.
                    this.MainGrid.Children.Remove(lbl_pattern);
                    // With no columns left, grid_channelAndLock has one implicit column, so its
                    // children stack by row alone. The name goes in row 0, link and pattern in row
                    // 1, the lock in row 2. The grid itself moves to MainGrid row 3.
                    Grid.SetRow(lbl_channelName_16, 0);
                    Grid.SetRow(grid_link, 1);
                    Grid.SetRow(lbl_pattern, 1);
                    Grid.SetRow(imagelock, 2);
                    Grid.SetRow(grid_channelAndLock, 3);

                    this.grid_channelAndLock.Children.Add(lbl_pattern);

                    lbl_pattern.TextWrapping = TextWrapping.Wrap;
                    lbl_pattern.Margin = new Thickness(0);
                    lbl_channelName_16.Margin = new Thickness(0);
                    imagelock.Margin = new Thickness(0);
                    lbl_channelName_16.HorizontalAlignment = HorizontalAlignment.Center;
                    break;
            }

            // Both TX borders are hidden whichever layout is applied.
            border_TxP.Visibility = Visibility.Collapsed;
            border_TxN.Visibility = Visibility.Collapsed;
        }

        private void BaseChannel_OnChannelFeatureChanged(CHANNELFEATURE feat)
        {
            if (!features.ContainsKey(feat))
            {
                return;
            }

            // A feature's icon sits at the same position as its key in features.Keys, because
            // populateFeatures adds one icon per key in that enumeration. The index matches only
            // while the dictionary is unchanged since the last populateFeatures.
            CHANNELFEATURE[] keys = new CHANNELFEATURE[features.Keys.Count];
            features.Keys.CopyTo(keys, 0);
            int index = Array.IndexOf(keys, feat);

            // Skips the update before icons exist, e.g. before Loaded has run populateFeatures.
            // Icons are refreshed in place only on the two named boards or while DFEIconFlag is
            // set. Otherwise the change appears at the next populateFeatures.
            if (index < grid_features.Children.Count)
            {
                // update 4079/4039F color
                if (MainElements.GetInstance().BaseBoard is SELRIRA.CyreRen.ML4079ELN.ML4079ELN_GUI ||
                    MainElements.GetInstance().BaseBoard is SELRIRA.CyreRen.TM4039FN.TM4039F_GUI)
                {
                    if (grid_features.Children[index] is Image turnOnIcon)
                    {
                        var iconSource = getFeatureIconSource(feat);
                        turnOnIcon.Source = new BitmapImage(new Uri(iconSource, UriKind.Relative));
                    }
                }

                else if (CyreRen.RXChConfigControl.DFEIconFlag)
                {
                    if (grid_features.Children[index] is Image turnOnIcon)
                    {
                        var iconSource = getFeatureIconSource(feat);
                        turnOnIcon.Source = new BitmapImage(new Uri(iconSource, UriKind.Relative));
                    }
                }                   
            }
        }

        #region ChannelLControlEvents

        private void BaseChannel_OnChannelEnableChanged(bool value)
        {
            this.Opacity = value ? 1 : 0.3;
        }

        private void uc_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Passes the zero-based ChannelIndex, unlike the one-based ChannelID in lock reports.
            OnChannelClick?.Invoke(ChannelIndex, sender);
        }

        private void uc_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The highlight shows only when FEC is off or the channel is enabled.
            if (FECDisabled || IsChannelEnabled)
            {
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush();

                if (Appearance.DarkTheme)
                {
                    linearGradientBrush.GradientStops.Add(new GradientStop(Colors.Black, 0.0));
                    linearGradientBrush.GradientStops.Add(new GradientStop(Colors.Gray, 1));
                    channelBorder.Background = linearGradientBrush;
                }
                else
                {
                    linearGradientBrush.GradientStops.Add(new GradientStop(Colors.White, 0.0));
                    linearGradientBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
                    channelBorder.Background = linearGradientBrush;
                }

            }
            else
            {
                channelBorder.Background = Brushes.Transparent;
            }
        }

        private void uc_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Both themes clear the highlight the same way.
            if (Appearance.DarkTheme)
            {
                channelBorder.Background = Brushes.Transparent;
            }
            else
            {
                channelBorder.Background = Brushes.Transparent;
            }
        }
        #endregion

        #region FeaturesIcons
        /// <summary>
        /// Gets supporting ChannelFeature icon 
        /// </summary>
        /// <param name="feat">ChannelFeature feat</param>
        /// <returns>URI string to image</returns>
        protected string getFeatureIconSource(CHANNELFEATURE feat)
        {
            string iconSource = "";
            // The indexer throws KeyNotFoundException for a feature that is not in the dictionary,
            // so callers must pass an existing key.
            bool feature = features[feat];
            // Returns an empty string when no icon applies. That happens for pattern invert while
            // ShowRxInvert is false, and for noise injection unless IsEN and NoiseStatus are both
            // true.
            switch (feat)
            {
                case CHANNELFEATURE.PATTERNINVERT:

                    if (ShowRxInvert)
                        if (Appearance.DarkTheme)
                            iconSource = feature ? "\\Images\\icon_invert_2.png" : "\\Images\\icon_invert_0.png";
                        else
                            iconSource = feature ? "\\Images\\icon_invert_4.png" : "\\Images\\icon_invert_3.png";
                    break;

                case CHANNELFEATURE.ERRORINSERTION:
                    if (Appearance.DarkTheme)
                        iconSource = feature ? "\\Images\\icon_errorins_2.png" : "\\Images\\icon_errorins_0.png";
                    else
                        iconSource = feature ? "\\Images\\icon_errorins_4.png" : "\\Images\\icon_errorins_3.png";

                    break;

                // The equalisation icon follows the DSP mode number rather than the on/off flag.
                // For example, mode value 2 gives icon_eq_2.png in the dark theme.
                case CHANNELFEATURE.EQUALISATION:
                    if (Appearance.DarkTheme)
                        iconSource = string.Format("\\Images\\icon_eq_{0}.png", (int)DSPModeValue);
                    else
                        iconSource = string.Format("\\Images\\icon_eqGray_{0}.png", (int)DSPModeValue);
                    break;

                case CHANNELFEATURE.EMULATION:

                    if (Appearance.DarkTheme)
                        iconSource = feature ? "\\Images\\icon_emu_2.png" : "\\Images\\icon_emu_0.png";

                    iconSource = feature ? "\\Images\\icon_emu_2.png" : "\\Images\\icon_emu_3.png";

                    break;

                case CHANNELFEATURE.NOISEINJECTION:
                    if (Appearance.DarkTheme)
                        iconSource = IsEN && NoiseStatus ? (feature ? "\\Images\\icon_noiseinj_2.png" : "\\Images\\icon_noiseinj_0.png") : "";
                    else
                        iconSource = IsEN && NoiseStatus ? (feature ? "\\Images\\icon_noiseinj_2.png" : "\\Images\\icon_noiseinj_3.png") : "";
                    break;

                case CHANNELFEATURE.OPTIMIZATION:
                    if (Appearance.DarkTheme)
                        iconSource = feature ? "/Images/icon_opt_1.png" : "/Images/icon_opt_2.png";
                    else
                        iconSource = feature ? "/Images/icon_opt_1.png" : "/Images/icon_opt_3.png";
                    break;
            }

            return iconSource;
        }

        /// <summary>
        /// Feature property to keep track of the features that can be displayed on the channel.
        /// It contains information of type of feature that can be displayed and a bool whether its turned on or off.
        /// </summary>
        protected Dictionary<CHANNELFEATURE, bool> features = new Dictionary<CHANNELFEATURE, bool>();

        /// <summary>
        /// Whether to enable and disable and create columns for the features of a channel
        /// </summary>
        protected void populateFeatures()
        {
            // Children and columns are both cleared first, so repeated calls rebuild the row
            // instead of appending to it.
            grid_features.Children.Clear();
            grid_features.ColumnDefinitions.Clear();

            if (features == null)
                return;

            foreach (CHANNELFEATURE feat in features.Keys)
            {
                // One Auto column per feature, in key order; each icon goes into the newest
                // column.
                ColumnDefinition col = new ColumnDefinition() { Width = GridLength.Auto };
                grid_features.ColumnDefinitions.Add(col);

                // The condensed layout uses 14 px icons without margin; all other layouts use 16
                // px with a 1 px margin. The equalisation icon is larger: 38 x 52 when condensed,
                // 50 x 60 otherwise.
                Image featureIcon = new Image()
                {
                    Width = (CondensedChannel == CHANNELTYPELAYOUT.CONDENSED) ? 14 : 16,
                    Height = (CondensedChannel == CHANNELTYPELAYOUT.CONDENSED) ? 14 : 16,
                    Margin = (CondensedChannel != CHANNELTYPELAYOUT.CONDENSED) ? new Thickness(1) : default,
                    VerticalAlignment = VerticalAlignment.Center
                };


                if (feat.Equals(CHANNELFEATURE.EQUALISATION))
                {
                    featureIcon.Width = (CondensedChannel == CHANNELTYPELAYOUT.CONDENSED) ? 38 : 50;
                    featureIcon.Height = (CondensedChannel == CHANNELTYPELAYOUT.CONDENSED) ? 52 : 60;
                    featureIcon.Margin = (CondensedChannel == CHANNELTYPELAYOUT.CONDENSED) ? new Thickness(0) : new Thickness(1);
                }
                if (feat.Equals(CHANNELFEATURE.PATTERNINVERT))
                {
                    featureIcon.Margin = (CondensedChannel == CHANNELTYPELAYOUT.CONDENSED) ? new Thickness(0, 0, 8, 0) : new Thickness(0, 0, 8, 0);
                }

                string iconSource = getFeatureIconSource(feat);
                featureIcon.Source = new BitmapImage(new Uri(iconSource, UriKind.Relative));

                Grid.SetColumn(featureIcon, grid_features.ColumnDefinitions.Count - 1);
                grid_features.Children.Add(featureIcon);
            }
        }
        #endregion

        #region ChannelEvents
        /// <summary>
        /// Event for when the channel is clicked
        /// </summary>
        /// <param name="index">the index of the channel</param>
        /// <param name="chObject">the channel object</param>
        public delegate void ChannelClickEventHandler(int index, object chObject);

        /// <summary>
        /// trigger event to flag to the board that the channel was clicked to open options
        /// </summary>
        public event ChannelClickEventHandler OnChannelClick;
        #endregion

        #region RaisePropertyHandler
        /// <summary>
        /// Event to track and throw notification when a property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ProperyChanged event handler
        /// </summary>
        /// <param name="propName">property name</param>
        protected void OnPropertyChanged(string propName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        /// <summary>
        /// load config on open/re-open the right panel
        /// </summary>
        private async Task LoadConfig(int ch)
        {
            if (this.chtype == CHANNELTYPE.RXCHANNEL)
            {
                // Only RX channels on a 4739 board load the DSP mode. DFEIconFlag is static and
                // shared by all channels, so the channel that loads last decides it. It is true
                // when this channel's DSP mode equals 4.
                if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4739)
                {
                    // Retrieve DSP mode from channel when open or re-open the right panel
                    DFEIconFlag = (await MainElements.GetInstance().BaseBoard.LoadActiveConfiguration()).DSPmode[ch] == (DSPMODE)4;
                }
            }
        }

        private async void uc_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Icons are built before the configuration load completes. A DFEIconFlag set by that
            // load therefore affects only later in-place icon updates.
            this.populateFeatures();
            await LoadConfig(ChannelIndex);
        }
    }
}
