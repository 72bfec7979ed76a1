using IXROREL.BERT2;
using SELRIRA.CyreRen;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.AdapterLayout;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.GUI_Elements.MeasurementController;
using SELRIRA.GUI_Elements.MeasurementLayout;
using SELRIRA.GUI_Elements.TransceiverControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// The core of the board view: what the constructor builds, the state the handler files share,
    /// the board-specific members the per-board views override and the events the tab view listens
    /// to.
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost, INotifyPropertyChanged
    {
        #region Board, driver and views
        public BoardInfo myBoardInfo;
        public BertAcquisitionManager bertAcqMgr;
        public FWOptionsDetails myFWOptions;
        public MeasurementView measView;
        protected IConfiguratorPipeline myPipeline;

        public List<TxChannel> txList = new List<TxChannel>();
        public List<RxChannel> rxList = new List<RxChannel>();
        /// <summary>
        /// The TX channel popup while one is open, null otherwise.
        /// </summary>
        public TXChConfigControl popupContent;
        protected RXChConfigControl rxPopupContent;
        protected AdapterMeasurements adapterMeasurements;

        public MonitorBackgroundWorker monitorBW;
        internal BackgroundBERCapture berCaptureBW;
        internal BERAcquisitionWorker berAcquisition;

        /// <summary>
        /// Holds the board view state; every change reaches GUIStateFunction on the UI thread.
        /// </summary>
        public GUIStateHolder UpdateGUIState;
        #endregion

        #region Shared state of the handler files
        public AllJTOLTable allJTOLTable = new AllJTOLTable();
        public AllITOLTable allITOLTable1 = new AllITOLTable();
        public AllITOLTable allITOLTable2 = new AllITOLTable();

        /// <summary>
        /// True while no BER run is in progress (the static backing field starts true).
        /// </summary>
        public static bool FINISHED
        {
            get { return _finished; }
            set { _finished = value; }
        }

        public bool isPMenabled;
        public bool isFMenabled;
        protected bool isRunning;
        public bool isBERRunning;

        protected readonly object connStateLock = new object();
        protected readonly object simLock = new object();
        private bool isConnected_;
        protected List<MeasurementsData> simData = new List<MeasurementsData>();

        protected string ipString;
        protected int JitterTolerance_AutomaticStep;
        protected int LicenseTries;
        protected int EnabledLinksCount;
        protected bool Is100MHz;
        protected bool SetClockSource;
        protected bool unsetExternal_ClockSource_OnIntializedGUI;
        protected ConfigurationSettings preMonitorConfiguration;
        protected List<double> NoiseArr = new List<double>();

        /// <summary>
        /// Actual burst period the board applied on the last SetNoiseBurstRateAsync.
        /// </summary>
        protected double ActualNoiseBurstRate;
        /// <summary>
        /// Approximate amplitude the board reported for the last setAdvancedAmplitudeAsync.
        /// </summary>
        protected int ApproximateAmplitude;
        /// <summary>
        /// Error rate the board actually applied on the last SetErrorRateAsync.
        /// </summary>
        protected double ActualErrorRate;

        public bool VGAgainSet;
        public int[] gainSet = new int[BertAcquisitionManager.MAXCHANNELS];

        /// <summary>
        /// Indices of the RX channels that are switched on, in channel order.
        /// </summary>
        public int[] enabledRXChans
        {
            get { return rxList.Where(rx => rx.IsChannelEnabled).Select(rx => rx.IndexChannel).ToArray(); }
        }

        /// <summary>
        /// The last values the monitor worker delivered.
        /// </summary>
        protected MonitorValues lastMonitorValues;
        #endregion

        #region Adapter (ALB) and licence state
        /// <summary>
        /// True when the firmware reports an ALB adapter generation.
        /// </summary>
        public bool isALB2
        {
            get { return myFWOptions != null && myFWOptions.ALBtype != 0; }
        }
        /// <summary>
        /// The DDM tab's AUX rows give way to the insertion counter row, which follows isALB2.
        /// </summary>
        public bool IsInsertionCounterNotVisible
        {
            get { return !isALB2; }
        }
        public ulong isALB2ratesfixed
        {
            get { return myFWOptions != null ? myFWOptions.ALBratesfixed : 0; }
        }
        public ulong isALB2VgaGainSetAvailability
        {
            get { return myFWOptions != null ? myFWOptions.ALBVgaSetAvailability : 0; }
        }
        /// <summary>
        /// The adapter panel's supplies are shown when the firmware reports a voltage or current
        /// monitor on the adapter.
        /// </summary>
        public bool IsAdapterMeasurementsVisible
        {
            get
            {
                return myFWOptions != null &&
                       ((myFWOptions.AdapterVoltageMonitorAvailability?.Count ?? 0) > 0 ||
                        (myFWOptions.AdapterCurrentMonitorAvailability?.Count ?? 0) > 0);
            }
        }

        private bool isCMISEnabled_;
        /// <summary>
        /// CMIS management of the module. Setting it sends the mode to the board off the UI thread
        /// and raises PropertyChanged; if the board refuses, the previous value comes back.
        /// </summary>
        public bool IsCMISEnabled
        {
            get { return isCMISEnabled_; }
            set
            {
                if (isCMISEnabled_ == value)
                    return;
                bool previous = isCMISEnabled_;
                isCMISEnabled_ = value;
                NotifyPropertyChanged(nameof(IsCMISEnabled));
                ApplyCMISModeAsync(value, previous);
            }
        }

        private async void ApplyCMISModeAsync(bool enable, bool previous)
        {
            try
            {
                await Task.Run(() => setCMISMode(enable ? 1 : 0, true));
            }
            catch (ConfigurationException)
            {
                isCMISEnabled_ = previous;
                NotifyPropertyChanged(nameof(IsCMISEnabled));
                MessageBoxUserControl.Show("Failed to change CMIS mode!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// The module select line is shown only for adapters that have one (QSFP family).
        /// </summary>
        public bool IsModeSellVisible
        {
            get
            {
                return myBoardInfo.adapterType == ADAPTERTYPEVALUES.ATV_QSFP ||
                       myBoardInfo.adapterType == ADAPTERTYPEVALUES.ATV_QSFPDD ||
                       myBoardInfo.adapterType == ADAPTERTYPEVALUES.ADAPTERTYPE_QSFP ||
                       myBoardInfo.adapterType == ADAPTERTYPEVALUES.ADAPTERTYPE_QDD;
            }
        }

        /// <summary>
        /// The DDM button is offered when the board runs with a transceiver adapter.
        /// </summary>
        public bool IsDDMButtonVisible
        {
            get { return myBoardInfo.isAdapterMode && myFWOptions != null && myFWOptions.TransceiverMaximumSequentialRead > 0; }
        }

        private bool isLicenseApplied_;
        /// <summary>
        /// FEC licence state, as the board reported it when the last key was applied.
        /// </summary>
        public bool IsLicenseApplied
        {
            get { return isLicenseApplied_; }
            protected set { isLicenseApplied_ = value; NotifyPropertyChanged(nameof(IsLicenseApplied)); }
        }

        private bool isJTOLLicenseApplied_;
        /// <summary>
        /// JTOL/ITOL licence state, as the board reported it when the last key was applied.
        /// </summary>
        public bool IsJTOLLicenseApplied
        {
            get { return isJTOLLicenseApplied_; }
            protected set { isJTOLLicenseApplied_ = value; NotifyPropertyChanged(nameof(IsJTOLLicenseApplied)); }
        }

        /// <summary>
        /// PCIE licence state (shared by all board views).
        /// </summary>
        public static bool IsPCIELicenseApplied { get; protected set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Board-specific members (overridden by the per-board views)
        protected virtual int nChannels
        {
            get { return myFWOptions != null && myFWOptions.BERChannels != null && myFWOptions.BERChannels.Count > 0 ? myFWOptions.BERChannels.Count : 4; }
        }
        protected virtual CHIP_TYPE ChipType
        {
            get { return CHIP_TYPE.Undefined; }
        }
        /// <summary>
        /// Line rate (Gb/s) from which the high-rate dividers and FEC lists apply.
        /// </summary>
        protected virtual int rateThreshold
        {
            get { return 20; }
        }
        protected virtual bool NoiseModulationAvailable
        {
            get { return false; }
        }
        protected virtual int HistogramValueNumber
        {
            get { return 128; }
        }
        protected virtual bool isClockDisabled
        {
            get { return false; }
        }
        protected virtual bool FECLicenseNeeded
        {
            get { return true; }
        }
        public virtual bool IsRxAutoDetect
        {
            get { return false; }
        }

        private int nLinks_ = 1;
        /// <summary>
        /// Number of FEC links; the configuration toolbar follows it.
        /// </summary>
        protected int nLinks
        {
            get { return nLinks_; }
            set
            {
                nLinks_ = value;
                if (configUser != null)
                    configUser.nLinks = value;
            }
        }

        private CHANNELTYPELAYOUT usesCondensedChannels_ = CHANNELTYPELAYOUT.NORMAL;
        /// <summary>
        /// Tile layout of the channels; setting it re-lays every tile.
        /// </summary>
        protected CHANNELTYPELAYOUT UsesCondensedChannels
        {
            get { return usesCondensedChannels_; }
            set
            {
                usesCondensedChannels_ = value;
                foreach (BaseChannel ch in txList.Cast<BaseChannel>().Concat(rxList))
                    ch.CondensedChannel = value;
            }
        }

        private FrequencyGetter getClockOutFrequency_;
        /// <summary>
        /// Clock-out frequency (MHz) for a line rate; setting it refreshes the clock-out tile.
        /// </summary>
        protected FrequencyGetter GetClockOutFrequency
        {
            get { return getClockOutFrequency_; }
            set
            {
                getClockOutFrequency_ = value;
                UpdateClockOutFrequency();
            }
        }

        private ChannelNameGetter getChannelName_;
        /// <summary>
        /// Name of a channel tile; setting it renames every tile.
        /// </summary>
        protected ChannelNameGetter GetChannelName
        {
            get { return getChannelName_; }
            set
            {
                getChannelName_ = value;
                NameChannels();
            }
        }

        /// <summary>
        /// Lower end of the RX amplitude selector in the toolbar.
        /// </summary>
        protected double RXMin
        {
            get { return configUser.RXAmpControl.minValue; }
            set { configUser.RXAmpControl.minValue = value; }
        }
        /// <summary>
        /// Upper end of the RX amplitude selector in the toolbar.
        /// </summary>
        protected double RXMax
        {
            get { return configUser.RXAmpControl.maxValue; }
            set { configUser.RXAmpControl.maxValue = value; }
        }
        /// <summary>
        /// Split points of the RX amplitude ranges (one range more than thresholds).
        /// </summary>
        protected double[] RXRangeThresholds
        {
            get { return configUser.RXAmpControl.supportedthresholdValues.ToArray(); }
            set { configUser.RXAmpControl.supportedthresholdValues = value.ToList(); }
        }
        protected int MaxValueError = 127;

        /// <summary>
        /// Clock-out modes the firmware offers, each with the dividers it takes (null: none).
        /// Monitor clocks divide the line rate by one of the firmware's rate dividers, the CDR
        /// clock by one of its CDR dividers; the reference and external clocks take no divider.
        /// </summary>
        protected Dictionary<CLOCKMODE, int[]> ClockModesDict
        {
            get
            {
                var dict = new Dictionary<CLOCKMODE, int[]>();
                IEnumerable<CLOCKMODE> modes = myFWOptions?.ClockModes ?? new List<CLOCKMODE> { CLOCKMODE.Internal };
                int[] rateDividers = (myFWOptions?.HighRateDividers ?? new List<int>())
                    .Concat(myFWOptions?.LowRateDividers ?? new List<int>())
                    .Distinct().OrderBy(d => d).ToArray();
                foreach (CLOCKMODE mode in modes.Where(m => ClockOutSettingsPopup.ModesMapping.ContainsKey(m)))
                {
                    switch (mode)
                    {
                        case CLOCKMODE.Monitor:
                        case CLOCKMODE.Monitor5_8:
                        case CLOCKMODE.MonClock:
                            dict[mode] = rateDividers.Length > 0 ? rateDividers : null;
                            break;
                        case CLOCKMODE.CDR:
                        case CLOCKMODE.CDR_5_8:
                            dict[mode] = myFWOptions?.CDRDividers?.ToArray();
                            break;
                        default:
                            dict[mode] = null;
                            break;
                    }
                }
                return dict;
            }
        }
        #endregion

        #region Events
        public event GUIStateUpdateHandle OnGUIStateUpdate;
        public event Action<double> OnTemperatureMonitorUpdate;
        public event PopupUpdateEventForwarder OnPopupUpdate;
        public event DisconnectEventHandler OnDisconnectEvent;
        #endregion

        #region Constructor
        public BaseBoardGUI(BoardInfo bi, BertAcquisitionManager bertMgr, MeasurementView measView, FWOptionsDetails fwopts)
        {
            // The channel tiles and channel popups read the board through MainElements while they
            // are built, so the board is published before anything else.
            this.myBoardInfo = bi;
            this.bertAcqMgr = bertMgr;
            this.measView = measView;
            this.myFWOptions = fwopts;
            this.ipString = BoardInfo.getIPString(bi.ipAddress);
            this.myPipeline = new BertPipeline(bertMgr);
            MainElements.GetInstance().BaseBoard = this;
            isSpica = ChipType == CHIP_TYPE.Spica;

            InitializeComponent();
            BaseBoardGUI.config = configUser;
            configUser.nLinks = nLinks_;

            UpdateGUIState = new GUIStateHolder(this);
            UpdateGUIState.OnStateChange += GUIStateFunction;

            BuildAdapterView();
            WireControls();

            // Workers: the monitor runs for the life of the view (created with the channels in
            // LoadBoardAsync), the BER workers during a run.
            berCaptureBW = new BackgroundBERCapture(bertMgr);
            berCaptureBW.OnAcquisitionUpdate += BerCaptureBw_OnAcquisitionUpdate;
            berCaptureBW.OnBERCaptureError += BerCaptureBW_OnBERCaptureError;
            berCaptureBW.RunWorkerCompleted += BerCaptureBw_RunWorkerCompleted;

            berAcquisition = new BERAcquisitionWorker(bertMgr);
            berAcquisition.OnBERDataAcquired += BerAcquisition_OnBERDataAcquired;
            berAcquisition.OnBERAcquisitionError += BerAcquisition_OnBERAcquisitionError;

            IsConnected = true;
            UpdateGUIState.CurrentState = BOARDGUISTATE.INITIALIZING;

            // Runs on after the per-board constructor has set its fields, clock, names and rates:
            // the first await returns here, and the rest continues on the UI thread.
            LoadBoardAsync();
        }

        /// <summary>
        /// Builds the channel tiles and the monitor, reads the active configuration, fills the
        /// view and the measurement tabs, starts the monitor and reports the view as loaded.
        /// </summary>
        private async void LoadBoardAsync()
        {
            // Per-board views work nChannels out from their own fields, which they set only after
            // this constructor has returned.
            await Task.Yield();
            BuildChannels();
            monitorBW = new MonitorBackgroundWorker(bertAcqMgr, nChannels, myBoardInfo.adapterType);
            monitorBW.OnMonitorUpdate += MonitorBW_OnMonitorUpdate;
            monitorBW.OnMonitorError += MonitorBW_OnMonitorError;

            try
            {
                ConfigurationSettings activeConfig = await LoadActiveConfiguration();
                if (myFWOptions != null && myFWOptions.GrayCoding)
                    configUser.IsGrayCodingEnabled = await Task.Run(() => bertAcqMgr.GetGrayCoding());
                InitializeGUI(activeConfig, unsetExternal_ClockSource_OnIntializedGUI);

                // The tiles show which transmitters and receivers the board has switched on.
                int count = nChannels;
                bool[][] enabled = await Task.Run(() => Enumerable.Range(0, count)
                    .Select(ch => new[] { bertAcqMgr.GetTxStatus(ch), bertAcqMgr.GetRxStatus(ch) }).ToArray());
                for (int ch = 0; ch < count; ch++)
                {
                    txList[ch].IsChannelEnabled = enabled[ch][0];
                    rxList[ch].IsChannelEnabled = enabled[ch][1];
                }

                if (myBoardInfo.isAdapterMode && adapterMeasurements != null)
                    monitorBW.EnableAdapterMonitor();
                // The module's control pins are read back while its type has a Control tab.
                if (transceiverCtrl.transceiver.control.Content is ITransceiverControl)
                    monitorBW.EnableTransceiverControl();
                monitorBW.RunWorkerAsync();

                OnGUILoaded?.Invoke(myBoardInfo, bertAcqMgr);
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
            catch (ConfigurationException ex)
            {
                Logger.Log(ex, ipString);
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to read the board configuration.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                // A view without its configuration can't drive the board: it lets the board go and
                // the window goes back to the connection screen.
                await DisconnectAsync();
                RaiseDisconnect();
            }
            catch (MonitorException ex)
            {
                Logger.Log(ex, ipString);
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                IsConnected = false;
                OnConnectionLost?.Invoke("Monitor failed");
            }
        }
        #endregion

        #region Building the view
        /// <summary>
        /// One TX and one RX tile per channel, each opening its channel popup on click.
        /// </summary>
        private void BuildChannels()
        {
            for (int idx = 0; idx < nChannels; idx++)
            {
                TxChannel tx = new TxChannel(idx);
                RxChannel rx = new RxChannel(idx);
                tx.CondensedChannel = rx.CondensedChannel = usesCondensedChannels_;
                // A board working through a module adapter offers the module's lane settings.
                tx.IsTransSupported = rx.IsTransSupported = myBoardInfo.isAdapterMode;
                // The tile's noise icon is offered on boards with a noise modulator.
                tx.IsEN = NoiseModulationAvailable;
                tx.OnChannelClick += TxChannel_OnChannelClick;
                rx.OnChannelClick += RxChannel_OnChannelClick;
                rx.OnLockBack += Channel_OnLockBack;
                txList.Add(tx);
                rxList.Add(rx);
                txPanel.Children.Add(tx);
                rxPanel.Children.Add(rx);
            }
            NameChannels();
        }

        private void NameChannels()
        {
            for (int idx = 0; idx < txList.Count; idx++)
            {
                txList[idx].ChannelName = getChannelName_ != null ? getChannelName_(idx + 1, CHANNELTYPE.TXCHANNEL) : string.Format("TX {0}", idx + 1);
                rxList[idx].ChannelName = getChannelName_ != null ? getChannelName_(idx + 1, CHANNELTYPE.RXCHANNEL) : string.Format("RX {0}", idx + 1);
            }
        }

        /// <summary>
        /// Boards with an adapter show the transceiver tile and the adapter supply readings.
        /// </summary>
        private void BuildAdapterView()
        {
            if (!myBoardInfo.isAdapterMode)
                return;
            transceiverCtrl.Visibility = Visibility.Visible;
            // The adapter's module type picks the transceiver's Control tab.
            transceiverCtrl.TransType = getAdapterType().Trim();
            WireTransceiverControlTab();
            adapterMeasurements = new AdapterMeasurements();
            adapterHost.Content = adapterMeasurements;
        }

        /// <summary>
        /// Starts the capture loop and the BER polling once MeasView_OnAcquisitionRun has set the
        /// channels and the interval of a new run; StopBERAsync cancels both.
        /// </summary>
        private void MeasView_StartBERWorkers(AcquisitionDetails details)
        {
            if (!IsConnected || details.state != ACQUISITIONSTATE.Running)
                return;
            if (!berCaptureBW.IsBusy)
                berCaptureBW.RunWorkerAsync();
            if (!berAcquisition.IsBusy)
                berAcquisition.RunWorkerAsync();
        }

        /// <summary>
        /// Subscribes the handlers of the toolbar, clock, measurement view, transceiver tile and
        /// jitter controls.
        /// </summary>
        private void WireControls()
        {
            configUser.OnConfigurationReset += ConfigUser_OnConfigurationReset;
            configUser.OnConfigurationSave += ConfigUser_OnConfigurationSave;
            configUser.OnConfigurationLoad += ConfigUser_OnConfigurationLoad;
            configUser.OnTapsModeApplied += ConfigUser_OnTapsModeApplied;
            configUser.OnFECChanged += ConfigUser_OnFECChanged;
            configUser.OnRangeSelected += ConfigUser_OnRangeSelected;
            configUser.OnNoiseEnabled += ConfigUser_OnNoiseEnabled;
            configUser.OnShallowLoopBackEnabled += ConfigUser_OnShallowLoopBackEnabled;
            configUser.OnNoiseLineRateChange += ConfigUser_OnNoiseLineRateChange;
            configUser.OnGrayCodingChange += ConfigUser_OnGrayCodingChange;
            configUser.OnLineRateChange += ConfigUser_OnLineRateChangeAsync;
            configUser.OnChannelModeChange += ConfigUser_OnChannelModeChange;
            configUser.OnExternalModeChange += ConfigUser_OnExternalModeChange;
            configUser.OnDDMPressed += ConfigUser_OnDDMPressed;
            configUser.OnLicenseKeyPressed += OpenLicenseKeyWindow;
            configUser.OnPopupDisplay += UC_OnPopupDisplay;
            configUser.OnPopupClosed += UC_OnPopupClosed;
            configUser.OnPopupUpdate += BaseBoardGUI_OnPopupUpdate;
            configUser.OnPmIconChanged += ConfigUser_OnPmIconChanged;
            configUser.OnFmIconChanged += ConfigUser_OnFmIconChanged;
            configUser.PmFmConfig_popup.PhaseModulation.OnPMSetter += PhaseModulation_OnPMSetter;
            // The PM data patterns are the board's TX patterns.
            configUser.PmFmConfig_popup.PhaseModulation.SupportedPMPatterns = new List<PATTERN>(myFWOptions?.SupportedTXPatterns ?? new List<PATTERN>());
            configUser.PmFmConfig_popup.FrequencyModulation.OnFMSetter += FrequencyModulation_OnFMSetter;

            parentClkCtrl.OnFrequencyValueChanged += ParentClkCtrl_OnFrequencyValueEntered;
            parentClkCtrl.OnClockInIs100MHzChanged += ParentClkCtrl_OnClockInIs100MHzChanged;
            parentClkCtrl.OnClockInChanged += ParentClkCtrl_OnClockInChanged;
            parentClkCtrl.OnClockOutChange += ParentClkCtrl_OnClockOutChange;
            parentClkCtrl.OnPopupDisplay += UC_OnPopupDisplay;
            parentClkCtrl.OnPopupClosed += UC_OnPopupClosed;
            parentClkCtrl.OnPopupUpdate += BaseBoardGUI_OnPopupUpdate;

            measView.OnAcquisitionRun += MeasView_OnAcquisitionRun;
            measView.OnAcquisitionRun += MeasView_StartBERWorkers;
            measView.OnChannelSelection += MeasView_OnChannelSelection;
            measView.MeasurementView_OnValueChangedEvent += MeasView_OnJTOLValueChanged;
            measView.MeasurementView_onAutomatic_xlaui4_rd_caui4Changed += MeasView_OnJTOLMaskChanged;
            measView.MeasurementView_OnITOLValueChangedEvent += FillNoise;

            transceiverCtrl.OnTransceiverMonitorEnabled += TransceiverCtrl_OnTransceiverMonitorEnabled;
            transceiverCtrl.OnTransceiverPressed += tabs => ShowChannelPopup((UserControl)tabs, transceiverCtrl, null);
            transceiverCtrl.OnIdentificationRefresh += TransceiverCtrl_OnIdentificationRefresh;
            transceiverCtrl.transceiver.advancedRW.OnWriteEventTriggered += I_o_OnWritePressed;
            transceiverCtrl.transceiver.advancedRW.OnMultipleReadEventTriggered += AdvancedRW_OnMultipleReadEventTriggered;
            transceiverCtrl.transceiver.advancedRW.OnReadEventTriggered += AdvancedRW_OnReadEventTriggered;
            transceiverCtrl.transceiver.i_o.OnReadPressed += I_o_OnReadPressed;
            transceiverCtrl.transceiver.i_o.OnWritePressed += I_o_OnWritePressed;

            Pj_on.Click += Pj_on_Click;
            Rj_on.Click += Rj_on_Click;
        }
        #endregion

        #region Configuration into the view
        /// <summary>
        /// Shows a board configuration in the toolbar, the clock tiles, the channel tiles and the
        /// measurement view.
        /// </summary>
        /// <param name="config">Configuration read from (or just written to) the board.</param>
        /// <param name="unsetExternalClockSource">True to leave the external clock source as the
        /// user set it instead of following the configuration's line rate.</param>
        public void InitializeGUI(ConfigurationSettings config, bool unsetExternalClockSource)
        {
            configUser.LineRate = config.linerate;
            configUser.FECmode = config.FECMode;
            configUser.ChMode = config.eyeMode;
            configUser.TapMode = config.tapsMode;
            configUser.IsGrayCodingEnabled = config.grayCoding;
            if (myFWOptions != null)
            {
                configUser.IsGrayCodingAvailable = myFWOptions.GrayCoding;
                configUser.ShallowLoopbackAvailability = myFWOptions.shallowLoopbackAvailability;
                if (myFWOptions.EyeMode != null)
                    configUser.SetEyeMode = myFWOptions.EyeMode;
                // The clock-out popup offers the modes and CDR channel sources the firmware lists.
                parentClkCtrl.ClkOutModesMappings = ClockModesDict;
                parentClkCtrl.ClkOutSourceMapping = myFWOptions.CDRChannelSource;
                parentClkCtrl.OutputClockChannelSourceAvailability = myFWOptions.CDRChannelSource.Count > 0;
                try
                {
                    configUser.AvailableFECModes = GetSupportedFECModes();
                }
                catch (KeyNotFoundException ex)
                {
                    // The firmware lists a FEC mode this program has no description of.
                    Logger.Log(ex, ipString);
                    configUser.AvailableFECModes = new FECMODE[0];
                }
            }
            configUser.SupportsDDM = IsDDMButtonVisible;
            // FEC stays locked on boards that need a licence until a key has unlocked it.
            configUser.FEC_popup.Enabled = !FECLicenseNeeded || IsLicenseApplied;
            configUser.ShallowLoopbackEnabled = config.ShallowLoopback;
            configUser.NoiseStatus = config.NoiseSettings.NoiseStatus;
            configUser.IsNoiseInjectionEnabled = config.NoiseSettings.NoiseStatus;
            configUser.NoiselineRate = config.NoiseSettings.NoiseLinerate;
            // The jitter the board runs: the guards read the flags, the PM/FM popup opens on the
            // parameters and the icon (refreshed by NoiseModulationStatus) follows them.
            isPMenabled = config.PMEnabled;
            isFMenabled = config.FMEnabled;
            configUser.PhaseModulationParam = new PhaseModulationParams
            {
                PMEnabled = config.PMEnabled, PMRJEnabled = config.PMRJEnabled, PMAmplitude = config.PMAmplitude,
                PMFrequency = config.PMFrequency, PMRJAmplitude = config.PMRJAmplitude, PMShifter = config.PMShift,
                PRBSAmplitude = config.PMPRBSAmplitude, PMSwing = config.PMDataSwing, PMPattern = config.PMDataPattern
            };
            configUser.FrequencyModulationParam = new FrequencyModulationParams
            {
                FMEnabled = config.FMEnabled, FMRJEnabled = config.FMRJEnabled, FMAmplitude = config.FMAmplitude,
                FMFrequency = config.FMFrequency, FMRJAmplitude = config.FMRJAmplitude, FMShifter = config.FMShift
            };
            configUser.NoiseModulationStatus = NoiseModulationAvailable;
            // The toolbar's RX amplitude range: its buttons are built on Loaded from
            // SelectedRangeIndex, and once built they are repainted.
            configUser.RXAmpControl.SelectedRangeIndex = config.afeTrim;
            if (configUser.RXAmpControl.IsLoaded)
                configUser.RXAmpControl.SelectAmplitudeRange(config.afeTrim);

            for (int idx = 0; idx < nChannels; idx++)
            {
                TxChannel tx = txList[idx];
                RxChannel rx = rxList[idx];

                tx.ChannelMode = rx.ChannelMode = configUser.ChMode;
                tx.FECMode = rx.FECMode = config.FECMode;
                tx.TapsMode = config.tapsMode;
                // 7-tap mode means ADVANCED calibration, as ConfigUser_OnTapsModeApplied sets it.
                tx.CalMode = config.tapsMode == TAPSMODE.USE_7TAPS ? TxChannel.TXCALMODE.ADVANCED : tx.CalMode;
                tx.IsChannelEnabled = ValueAt(config.txEnable, idx, tx.IsChannelEnabled);
                rx.IsChannelEnabled = ValueAt(config.rxEnable, idx, rx.IsChannelEnabled);
                tx.PatternType = ValueAt(config.txPattern, idx, tx.PatternType);
                tx.PatternInvert = ValueAt(config.txInvert, idx, tx.PatternInvert);
                rx.PatternType = ValueAt(config.rxPattern, idx, rx.PatternType);
                rx.PatternInvert = ValueAt(config.rxInvert, idx, rx.PatternInvert);
                tx.ChannelAmplitude = ValueAt(config.amplitude, idx, tx.ChannelAmplitude);
                if (config.amplitudeRange != null && idx < config.amplitudeRange.Length)
                {
                    // A range the board holds calibration for has a calibration mode; unused
                    // channels are saved with none.
                    tx.AmplitudeRange = config.amplitudeRange[idx];
                    tx.CalibrationIsValid = tx.AmplitudeRange.calMode != CALIBRATION_MODES.NONE;
                }
                if (config.advancedAmplitude != null && idx < config.advancedAmplitude.Length)
                {
                    AdvancedAmplitude adv = config.advancedAmplitude[idx];
                    tx.MainTap = adv.mainTap;
                    tx.PreEmphasis = adv.preEmphasis;
                    tx.PostEmphasis = adv.postEmphasis;
                    tx.Scaling = adv.scalingLevel;
                    tx.InnerEye = adv.innerLevel;
                    tx.OuterEye = adv.outterLevel;
                    if (adv.taps != null)
                        tx.Taps = adv.taps.ToArray();
                }
                tx.AdvancedErrorGap = ValueAt(config.gap, idx, tx.AdvancedErrorGap);
                tx.AdvancedErrorDuration = ValueAt(config.duration, idx, tx.AdvancedErrorDuration);
                tx.AdvancedErrorPattern = ValueAt(config.errorModes, idx, tx.AdvancedErrorPattern);
                tx.ErroIns_IsEnabled = ValueAt(config.errorState, idx, tx.ErroIns_IsEnabled);
                rx.DSPModeValue = ValueAt(config.DSPmode, idx, rx.DSPModeValue);
                rx.CTLEValue = ValueAt(config.CTLE, idx, rx.CTLEValue);
                if (config.UserDefinedPattern != null && idx < config.UserDefinedPattern.Length)
                    tx.PredefinedPattern = config.UserDefinedPattern[idx];
                tx.NoiseInjectionEnabled = ValueAt(config.NoiseSettings.NoiseChannelEnabled, idx, false);
                tx.NoiseStatus = config.NoiseSettings.NoiseStatus;
            }
            RefreshNoiseChannels(config);

            // Clock-in source: shown without ParentClkCtrl_OnClockInChanged sending it back; the
            // input clock is on with the internal source, as that handler leaves it.
            parentClkCtrl.OnClockInChanged -= ParentClkCtrl_OnClockInChanged;
            parentClkCtrl.clkInPopup.IsExternalSource = config.clockSource == CLOCKSOURCE.EXTERNAL;
            parentClkCtrl.OnClockInChanged += ParentClkCtrl_OnClockInChanged;
            parentClkCtrl.InputClockEnabled = config.clockSource == CLOCKSOURCE.INTERNAL;

            // Reference clock: the dividers follow the line rate unless the external source is
            // kept as the user set it.
            if (!unsetExternalClockSource && myFWOptions != null)
            {
                var dividers = config.linerate < rateThreshold ? myFWOptions.SupportedRefClkLowRateDividers : myFWOptions.SupportedRefClkHighRateDividers;
                if (dividers != null && dividers.Count > 0)
                    parentClkCtrl.UpdateClockInDividers(config.linerate, dividers.ToArray(), false);
            }
            parentClkCtrl.clkCtrl_In.IsEnabled = myFWOptions != null && myFWOptions.ExternalClockAvailability;
            parentClkCtrl.clkCtrl_Out.IsEnabled = !isClockDisabled;
            // Clock out: the tile's name, its frequency and the popup's choice.
            parentClkCtrl.OutputClockMode = config.clockMode;
            parentClkCtrl.OutputClockDivider = config.divider;
            UpdateClockOutFrequency();

            // Measurement tabs for this modulation and FEC mode.
            measView.MaxChannels = nChannels;
            measView.MaxLinks = nLinks;
            measView.AddMeasurementsGraph(GetsupportedMeasurementsView(configUser.ChMode, config.FECMode));
        }

        private static T ValueAt<T>(T[] values, int idx, T fallback)
        {
            return values != null && idx < values.Length ? values[idx] : fallback;
        }

        private void UpdateClockOutFrequency()
        {
            if (getClockOutFrequency_ == null || configUser == null || parentClkCtrl == null)
                return;
            // With no divider chosen yet the formula has no finite value, and the tile keeps its
            // previous one.
            double frequency = getClockOutFrequency_(configUser.LineRate);
            if (!double.IsNaN(frequency) && !double.IsInfinity(frequency))
                parentClkCtrl.OutputClockFrequency = frequency;
        }
        #endregion

        #region Monitor
        /// <summary>
        /// Spreads the monitor readings: temperature to the tab header, lock state to the RX tiles,
        /// supplies to the adapter view, module readings to the transceiver tile and the module's
        /// DDM state to the toolbar's DDM button.
        /// </summary>
        private void MonitorBW_OnMonitorUpdate(MonitorValues values)
        {
            lastMonitorValues = values;
            OnTemperatureMonitorUpdate?.Invoke(values.temperature1);
            configUser.DDMState = values.transMntrValues.ddmState;

            if (values.RXLock != null)
            {
                for (int idx = 0; idx < rxList.Count && idx < values.RXLock.Length; idx++)
                    rxList[idx].ChannelLock = values.RXLock[idx] != 0;
            }

            if (values.AdapterEnabled && adapterMeasurements != null)
                adapterMeasurements.UpdateMeasurements(values.adaptValues);

            if (values.transceiverInfoEnabled)
            {
                transceiverCtrl.UpdateTransceiverInfo(values.transInfo);
                WireTransceiverControlTab();
            }
            if (values.transceiverMonitorEnabled)
                transceiverCtrl.UpdateMonitorData(values.transMntrValues);
            if (values.transceiverMonitorEnabled && diagnosticPopup != null && diagnosticPopup.IsLoaded)
                diagnosticPopup.UpdateMonitorData(values.transMntrValues);
            if (values.transceiverControlEnabled)
                transceiverCtrl.UpdateControlData(values.transCtrlValues);
        }

        private ControlsTab wiredControlsTab;
        /// <summary>
        /// The transceiver's Control tab is rebuilt whenever the module type is known; its switches
        /// are wired to Ctrl_OnControlChecked each time a new one appears.
        /// </summary>
        private void WireTransceiverControlTab()
        {
            ControlsTab ctrl = transceiverCtrl.transceiver.control.Content as ControlsTab;
            if (ctrl == null || ReferenceEquals(ctrl, wiredControlsTab))
                return;
            ctrl.OnControlChecked += Ctrl_OnControlChecked;
            wiredControlsTab = ctrl;
        }
        #endregion

        #region Channel tiles and channel popups
        private void Channel_OnLockBack(ChannelLockModel lockEvent)
        {
            Dispatcher.BeginInvoke(new Action(() => ChannelLockPopUp.Add(lockEvent)));
        }

        /// <summary>
        /// Opens the TX settings of the clicked channel and wires its tabs to the board, once
        /// the view has loaded the configuration and the monitor has read.
        /// </summary>
        private void TxChannel_OnChannelClick(int index, object chObject)
        {
            if (UpdateGUIState.CurrentState == BOARDGUISTATE.BUSY || index < 0 || index >= txList.Count
                || monitorBW.multiVal == null)
                return;
            TxChannel channel = txList[index];
            TXChConfigControl content = new TXChConfigControl(channel);
            content.IsChannelEnabled = channel.IsChannelEnabled;
            LoadTxPopup(content, channel);

            content.OnTabChange += PopupContent_OnTabChange;
            content.OnAllTxChannelsApplied += PopupContent_OnAllTxChannelsApplied;
            content.OnPopupUpdate += BaseBoardGUI_OnPopupUpdate;
            content.OnChannelEnableChanged += PopupContent_TXChannelEnabledChanged;
            content.OnMonitorPressed += PopupContent_OnMonitorPressed;

            ALTEVIK_OptimalTXChSettings optimal = content.OptimalTXChSettings;
            optimal.OnErrorInjection += OptimalTXChSettings_OnErrorInjection;
            optimal.OnErrorStoped += OnErrorInjectionStopped;
            optimal.OnAmplitudeChanged += OptimalTXChSettings_OnAmpTextChange;
            optimal.OnTxPatternChange += ConfigTXChSettings_OnTxPatternChange;
            optimal.OnChannelNoiseInjectionToggleChanged += OnChannelNoiseInjectionToggleChanged;
            optimal.OnSetUserDefinedPattern += OnSetUserDefinedPattern;
            optimal.OnSetUserDefinedPatternDouble += OnSetUserDefinedPatternDouble;
            WireNoiseLevel(optimal.UCNoiseLevel, channel);

            ALTEVIK_AdvancedTXChSettings advanced = content.AdvancedTXChSettings;
            advanced.OnAdvancedAmplitudeChanged += AdvancedTXChSettings_OnAdvancedSettingChanged;
            advanced.OnAdvSetTXEmulationFromNyQuist += AdvancedTXChSettings_OnAdvSetTXEmulationFromNyQuist;
            advanced.OnAdvTXEmulationFromSPARAM += AdvancedTXChSettings_OnAdvTXEmulationFromSPARAM;
            advanced.OnErrorInjected += AdvancedTXChSettings_OnErrorInjected;
            advanced.OnErrorInsertionStop += OnErrorInjectionStopped;
            advanced.OnAdvTxPatternChange += ConfigTXChSettings_OnTxPatternChange;
            advanced.OnChannelNoiseInjectionToggleChanged += OnChannelNoiseInjectionToggleChanged;
            advanced.OnSetUserDefinedPattern += OnSetUserDefinedPattern;
            advanced.OnSetUserDefinedPatternDouble += OnSetUserDefinedPatternDouble;
            advanced.OnLoadTaps += AdvancedTXChSettings_OnLoadTaps;
            advanced.OnTxOptimizationClicked += AdvancedTXChSettings_OnTxOptimizationClicked;
            advanced.OnTxOptimizationResetClicked += AdvancedTXChSettings_OnTxOptimizationResetClicked;
            WireNoiseLevel(advanced.UCNoiseLevel, channel);

            TX_TransceiverChannelControl trans = content.TransceiverTXSettings;
            trans.OnEqualizationChanged += TransceiverTXSettings_OnEqualizationChanged;
            trans.OnDataPathDeInit += TransceiverTXSettings_OnDataPathDeInit;
            trans.OnForceSquelch += TransceiverTXSettings_OnForceSquelch;
            trans.OnSquelchDisabled += TransceiverTXSettings_OnSquelchDisabled;
            trans.OnPolarityFlipped += TransceiverTXSettings_OnPolarityFlipped;
            trans.OnOutputDisabled += TransceiverTXSettings_OnOutputDisabled;

            popupContent = content;
            ShowChannelPopup(content, chObject, () =>
            {
                if (ReferenceEquals(popupContent, content))
                    popupContent = null;
            });
        }

        /// <summary>
        /// The noise control of a TX popup reports for its channel, offers the board's TX
        /// patterns as noise patterns and starts from the channel's noise level, pattern and
        /// burst rate.
        /// </summary>
        private void WireNoiseLevel(CyreRen.ALTEVIK.NoiseLevel noiseLevel, TxChannel channel)
        {
            noiseLevel.Channel = channel;
            noiseLevel.SignalMode = channel.ChannelMode;
            noiseLevel.SliderNoiseLevel = channel.NoiseLevel;
            noiseLevel.NoiseTxPattern = channel.NoiseTxPattern;
            noiseLevel.ShowBurstNoise = channel.NoiseTxPattern == PATTERN.USER_DEFINED;
            // The burst pattern is kept once the board took a burst rate.
            if (!channel.NoiseUserDefinedPattern.Equals(default(UserDefinedPatternDefinition)))
            {
                noiseLevel.BurstRateDisplay = channel.BurstRate.ToString();
                noiseLevel.NoiseUserDefinedPattern = channel.NoiseUserDefinedPattern;
            }
            // The burst rates ParseNoiseUserDefinedPattern can make: periods of 16384 down to 8
            // symbols at the noise line rate.
            noiseLevel.MinValideBRRange = configUser.NoiselineRate * 1000 / 16384;
            noiseLevel.MaxValideBRRange = configUser.NoiselineRate * 1000 / 8;
            if (myFWOptions?.SupportedTXPatterns != null)
                noiseLevel.NoiseSupportedPatterns = myFWOptions.SupportedTXPatterns;
            noiseLevel.OnNoiseLevelChanged += OnNoiseLevelChanged;
            noiseLevel.OnNoisePatternChanged += OnNoisePatternChanged;
            noiseLevel.OnNoiseBurstRateChanged += OnNoiseBurstRateChanged;
        }

        /// <summary>
        /// Opens the RX settings of the clicked channel and wires them to the board, once the
        /// view has loaded and the monitor has read: the popup reads the monitor's last blocks.
        /// </summary>
        private void RxChannel_OnChannelClick(int index, object chObject)
        {
            if (UpdateGUIState.CurrentState == BOARDGUISTATE.BUSY || index < 0 || index >= rxList.Count
                || monitorBW.multiVal == null)
                return;
            RxChannel channel = rxList[index];
            RXChConfigControl content = new RXChConfigControl(channel);
            content.IsChannelEnabled = channel.IsChannelEnabled;
            LoadRxPopup(content, channel);

            content.OnRxPatternChange += RXChConfigControl_OnRxPatternChange;
            content.OnCTLEValueChanged += RXChConfigControl_OnCTLEValueChanged;
            content.OnRxAutoDetectChanged += RXChConfigControl_OnRxAutoDetectChanged;
            content.OnAllRxChannelApplied += PopupContent_OnAllRxChannelApplied;
            content.OnSetRxDSP += PopupContent_OnSetRxDSP;
            content.OnRxDiagnosticsPressed += RxChannel_OnRxDiagnosticsPressed;
            content.OnChannelEnableChanged += PopupContent_RXChannelEnabledChanged;
            content.TransceiverRXSettings.OnPolarityFlipped += TransceiverRXSettings_OnPolarityFlipped;
            content.TransceiverRXSettings.OnOutputDisabled += TransceiverRXSettings_OnOutputDisabled;
            content.TransceiverRXSettings.OnSquelchDisabled += (ch, disabled) => ApplyTransceiverSetting(() => SetRX_SquelchDisable(ch.IndexChannel, disabled), () => ch.IsSquelchDisabled = disabled, "Failed to set RX Squelch Disable!");
            content.TransceiverRXSettings.OnPreCursorChanged += (ch, value) => ApplyTransceiverSetting(() => SetRX_PreCursor(ch.IndexChannel, value), () => ch.PreCursor = value, "Failed to set RX pre-cursor!");
            content.TransceiverRXSettings.OnPostCursorChanged += (ch, value) => ApplyTransceiverSetting(() => SetRX_PostCursor(ch.IndexChannel, value), () => ch.PostCursor = value, "Failed to set RX post-cursor!");
            content.TransceiverRXSettings.OnAmplitudeChanged += (ch, value) => ApplyTransceiverSetting(() => SetRX_Amplitude(ch.IndexChannel, (RX_AMPLITUDE)value), () => ch.Amplitude = value, "Failed to set RX amplitude!");
            content.OnMonitorPressed += PopupContent_OnMonitorPressed;

            rxPopupContent = content;
            ShowChannelPopup(content, chObject, () =>
            {
                if (ReferenceEquals(rxPopupContent, content))
                    rxPopupContent = null;
            });
        }

        /// <summary>
        /// Asks the window to show a channel popup next to the clicked tile.
        /// </summary>
        private void ShowChannelPopup(UserControl content, object chObject, Action onClose)
        {
            PopupProperties properties = new PopupProperties
            {
                height = double.NaN,
                width = double.NaN,
                OnClose = onClose
            };
            UIElement tile = chObject as UIElement;
            if (tile != null)
            {
                Point at = tile.TranslatePoint(new Point(0, 0), this);
                properties.margin = new Thickness(at.X + tile.RenderSize.Width, at.Y, 0, 0);
            }
            OnPopupDisplay?.Invoke(content, properties);
        }
        #endregion

        #region Clock out, external adapter mode, jitter switches
        /// <summary>
        /// Applies a clock-out mode, divider and source chosen in the clock-out popup.
        /// </summary>
        private async void ParentClkCtrl_OnClockOutChange(CLOCKMODE mode, int divider, int source, int channel)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                await Task.Run(() =>
                {
                    // The CDR clock takes its receiver and its own divider; the other modes divide
                    // the line rate (divider 1 for the modes that take none), and the monitor
                    // clocks also name the channel they follow.
                    if (mode == CLOCKMODE.CDR || mode == CLOCKMODE.CDR_5_8)
                    {
                        SetCDRsource(source);
                        SetCDRDivider(divider);
                    }
                    else
                    {
                        if (mode == CLOCKMODE.Monitor || mode == CLOCKMODE.Monitor5_8 || mode == CLOCKMODE.MonClock)
                            setMonitorChannel(channel);
                        setDivider(divider);
                    }
                    setClockMode(mode, true);
                });
                parentClkCtrl.OutputClockMode = mode;
                parentClkCtrl.OutputClockDivider = divider;
                // The popup selects its CDR source by position among the sources it lists.
                parentClkCtrl.OutputClockChannelSource = parentClkCtrl.ClkOutSourceMapping.IndexOf(source);
                UpdateClockOutFrequency();
            }
            catch (ConfigurationException)
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply clock out mode!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        private async void ConfigUser_OnExternalModeChange(bool isExternal)
        {
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;
            try
            {
                bool applied = await SetExternalAdapterMode(isExternal);
                UpdateExternalModeLayout(applied ? isExternal : !isExternal);
                if (!applied)
                    MessageBoxUserControl.Show("Failed to change the adapter mode!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        /// DDM button: the module's tabs open on the DDM tab, and selecting that tab starts the
        /// module monitor (TransceiverCtrl_OnTransceiverMonitorEnabled).
        /// </summary>
        private void ConfigUser_OnDDMPressed()
        {
            transceiverCtrl.transceiver.transceiverControl.SelectedItem = transceiverCtrl.transceiver.ddmTabItem;
            ShowChannelPopup(transceiverCtrl.transceiver, transceiverCtrl, null);
        }

        /// <summary>
        /// Shows the adapter mode the board now runs in on the Additional Options popup: its
        /// button offers the other mode, and the warning stands while external mode is on.
        /// </summary>
        private void UpdateExternalModeLayout(bool isExternal)
        {
            AdditionalOptionsPopup popup = configUser.additionalOPT_popup;
            popup.IsExternalModeEnabled = isExternal;
            popup.UpdateExternalModeLayout(!myBoardInfo.isAdapterMode ? ADAPTER_EXTERNALMODE.NO_ADAPTER
                : isExternal ? ADAPTER_EXTERNALMODE.READY_DISABLE : ADAPTER_EXTERNALMODE.READY_ENABLE);
        }

        private async void Pj_on_Click(object sender, RoutedEventArgs e)
        {
            bool enable = Pj_on.IsChecked == true;
            try
            {
                await SetPhaseModulationAsync(enable, (ushort)(enable ? 1 : 0), true);
            }
            catch (ConfigurationException)
            {
                Pj_on.IsChecked = !enable;
                MessageBoxUserControl.Show("Failed to change phase jitter!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        private async void Rj_on_Click(object sender, RoutedEventArgs e)
        {
            bool enable = Rj_on.IsChecked == true;
            try
            {
                await SetPhaseModulationRJAsync(enable, true);
            }
            catch (ConfigurationException)
            {
                Rj_on.IsChecked = !enable;
                MessageBoxUserControl.Show("Failed to change random jitter!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }
        #endregion

        #region Called from the window and the tab view
        /// <summary>
        /// Opens the licence-key window; the key it returns goes to License_OnLicenseKeyUpdate.
        /// </summary>
        public void OpenLicenseKeyWindow()
        {
            LicenseKeyWindow window = new LicenseKeyWindow();
            window.Owner = Window.GetWindow(this);
            window.OnLicenseKeyUpdate += License_OnLicenseKeyUpdate;
            window.ShowDialog();
        }

        /// <summary>
        /// Reads back what an applied key unlocked: License_OnLicenseKeyUpdate enables the FEC
        /// popup and the JTOL tab only for the features the board's answer grants, and only
        /// when the board applied the key.
        /// </summary>
        private void RefreshLicenseState()
        {
            IsLicenseApplied = configUser.FEC_popup.Enabled && FECLicenseNeeded;
            IsJTOLLicenseApplied = measView.graph_control.Items.OfType<TabItem>()
                .Any(tab => "JTOL".Equals(tab.Header) && tab.IsEnabled);
        }

        /// <summary>
        /// Re-applies the theme to the views that draw in code.
        /// </summary>
        public void RefreshGui(bool light)
        {
            Appearance.DarkTheme = !light;
            foreach (IAppearance themed in this.FindChildren<FrameworkElement>().OfType<IAppearance>())
                themed.ChangeTheme(!light);
            foreach (FrameworkElement element in this.FindChildren<FrameworkElement>())
                element.InvalidateVisual();
        }

        /// <summary>
        /// Closes the board view: the tab view forwards this as its window-closed event.
        /// </summary>
        protected void RaiseDisconnect()
        {
            OnDisconnectEvent?.Invoke();
        }
        #endregion

        /// <summary>
        /// The board view state; every change is reported on the UI thread.
        /// </summary>
        public class GUIStateHolder
        {
            private readonly UserControl owner_;
            private BOARDGUISTATE currentState_ = BOARDGUISTATE.UNLOADED;

            public event GUIStateUpdateHandle OnStateChange;

            public GUIStateHolder(UserControl owner)
            {
                owner_ = owner;
            }

            public BOARDGUISTATE CurrentState
            {
                get { return currentState_; }
                set
                {
                    BOARDGUISTATE old = currentState_;
                    currentState_ = value;
                    if (owner_.Dispatcher.CheckAccess())
                        OnStateChange?.Invoke(old, value);
                    else
                        owner_.Dispatcher.BeginInvoke(new Action(() => OnStateChange?.Invoke(old, value)));
                }
            }
        }
    }

    /// <summary>
    /// The jitter group of the board view.
    /// </summary>
    public class JitterControlsExpander : Expander
    {
        public void Collapse()
        {
            IsExpanded = false;
        }
    }
}
