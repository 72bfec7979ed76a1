/*
 * Serves as a configuration toolbar for a test channel: it holds the line rate, channel mode, FEC,
 * tap mode, gray coding, noise, shallow loopback, PM/FM and DDM states, and keeps their icons and
 * bound texts current. It is its own DataContext, so XAML binds straight to these properties, and
 * setters raise PropertyChanged and often a private event that swaps an icon. Button clicks do not
 * show popups themselves; they raise OnPopupDisplay with the popup and its size and margin for the
 * hosting container to place. Choices made in popups are mostly forwarded outward through public
 * events, and the owner is left to set the matching property back. Once loaded, the control also
 * follows the shared board object from the MainElements singleton and disables several controls
 * while its CMIS mode is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.BoardView;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.ComponentModel;
using SELRIRA.CyreRen.ML4079EN;
using SELRIRA.CyreRen;
using SELRIRA.CyreRen.TM4039FN;
using System.Windows.Data;

namespace SELRIRA
{
	
	public partial class UC_Configuration : UserControl, INotifyPropertyChanged, IPopUpContainer
    {
		public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when someone is subscribed; the name passed must match the
        /// XAML binding path exactly, which is why several names are kept in the constants below.
        /// </summary>
        private void OnPropertyChanged(String propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Raised with the rate picked in the line rate popup; LineRate is not changed here, so the
        /// label only updates once the owner assigns LineRate.
        /// </summary>
        public delegate void LineRateChangeEventHandler(double linerate);
        public event LineRateChangeEventHandler OnLineRateChange;

        /// <summary>
        /// Raised before NoiselineRate is stored, so a handler reading NoiselineRate still sees the
        /// previous rate.
        /// </summary>
        public delegate void NoiseLineRateChangeEventHandler(double linerate);
        public event NoiseLineRateChangeEventHandler OnNoiseLineRateChange;

        /// <summary>
        /// Raised only after the license checks in Popup_OnChannelModeChange pass.
        /// </summary>
        public delegate void ChannelModeChange(SIGMODULATION mode);
        public event ChannelModeChange OnChannelModeChange;

        /// <summary>
        /// Save, load and reset requests come from the additional options popup and are passed on
        /// unchanged.
        /// </summary>
        public delegate void saveConfigEventHandler();
        public event saveConfigEventHandler OnConfigurationSave;

        public delegate void loadConfigEventHandler(ConfigurationSettings loadedConf);
        public event loadConfigEventHandler OnConfigurationLoad;

        public delegate void ResetConfigEventHandler();
        public event ResetConfigEventHandler OnConfigurationReset;

        public delegate void setExternalAdapterModeEventHandler(bool isExternal);
        public event setExternalAdapterModeEventHandler OnExternalModeChange;
        public delegate void OnDDMPressedEventHandler();
        public event OnDDMPressedEventHandler OnDDMPressed;
        /// <summary>
        /// Both stay null until UserControl_Loaded fills them from the MainElements singleton;
        /// BaseBoard_PropertyChanged relies on mainElements being set by then.
        /// </summary>
        private MainElements mainElements;
		private BaseBoardGUI baseBoard;
        /// <summary>
        /// Property names handed to OnPropertyChanged; the public ones let outside code compare
        /// against PropertyChangedEventArgs.PropertyName.
        /// </summary>
        private const string CHANMODE = "ChMode";
        private const string LINERATE = "LineRate";
        public const string GRAYCODING = "IsGrayCodingEnabled";
        public const string FEC = "FECmode";
        public const string TAPMODEPROP = "TapsMode";
        public const string DDMPROP = nameof(SupportsDDM);

		private SIGMODULATION chMode_;
        private Boolean isEN_;
        /// <summary>
        /// Starts true, so gray coding is shown as available until someone turns it off.
        /// </summary>
        private Boolean isGrayCodingAvailable_ = true;

        private bool noiseModulationStatus_;

        private PhaseModulationParams phaseModulationParam_;
        private FrequencyModulationParams frequencyModulationParam_;

        public bool FixedEQ;

        public SIGMODULATION ChMode
        {
			get { return chMode_; }

			// Every assignment, even of the same mode, notifies the binding and then empties
			// MeasurementControl.AllSelectedMeasurement, dropping any measurements the user had
			// selected.
			set
			{
				chMode_ = value;
                OnPropertyChanged(CHANMODE);
                MeasurementControl.AllSelectedMeasurement.Clear();
			}
		}

	    public bool IsGrayCodingAvailable
	    {
		    get { return isGrayCodingAvailable_; }
		    set
		    {
		        isGrayCodingAvailable_ = value;
                OnPropertyChanged("IsGrayCodingAvailable");
		    }
	    }

        /// <summary>
        /// Besides the binding, this flag widens the left margin of the gray mapping, FEC and
        /// additional options popups by 86.
        /// </summary>
        public Boolean isEN
        {
           get { return isEN_; }

           set
           {
                isEN_ = value;
                OnPropertyChanged("isEN");
           }
        }

        public bool NoiseModulationStatus
        {
            get { return noiseModulationStatus_; }

            // No PropertyChanged is raised; instead the PM/FM button is shown or collapsed
            // directly and the PM/FM icon is recomputed from the current parameters. The FEC
            // popup's condition grid also follows this flag.
            set
            {
                noiseModulationStatus_ = value;
                PMFMButton.Visibility = noiseModulationStatus_ ? Visibility.Visible : Visibility.Collapsed;
                PmFmStatusChanged?.Invoke();
            }
        }

        /// <summary>
        /// The setter only stores the reference without notification; the PM handlers below build a
        /// new instance and assign it instead of changing fields in place.
        /// </summary>
        public PhaseModulationParams PhaseModulationParam
        {
            get { return phaseModulationParam_; }

            set
            {
                phaseModulationParam_ = value;
            }
        }

        public FrequencyModulationParams FrequencyModulationParam
        {
           get { return frequencyModulationParam_; }

           set
           {
                frequencyModulationParam_ = value;
           }
        }

        private bool noiseStatus_;
        /// <summary>
        /// Pushes the value into the noise popup's check state and raises no notification of its
        /// own.
        /// </summary>
        public bool NoiseStatus
        {
            get { return noiseStatus_; }
            set
            {
                noiseStatus_ = value;
                NoiseConfig_popup.IsNoiseChecked = value;
            }
        }

        private bool shallowLoopbackEnabled_;
        private bool shallowLoopbackAvailability_;

        public bool ShallowLoopbackEnabled
        {
            get { return shallowLoopbackEnabled_; }
            // Notifies the binding, then raises EnablingShallowLoopback, which the constructor
            // joins to the icon swap.
            set
            {
                shallowLoopbackEnabled_ = value;
                OnPropertyChanged("ShallowLoopbackEnabled");
                EnablingShallowLoopback?.Invoke(ShallowLoopbackEnabled);
            }
        }

        public bool ShallowLoopbackAvailability
        {
            get { return shallowLoopbackAvailability_; }
            // Only notifies; nothing else in this control reacts to availability.
            set
            {
                shallowLoopbackAvailability_ = value;
                OnPropertyChanged("ShallowLoopbackAvailability");
            }
        }

        /// <summary>
        /// Optical powers read when transceiver monitoring starts, in dBm, and their texts shown
        /// in the toolbar.
        /// </summary>
        public double GetTxOpticalAmps { get; set; }
        public double GetRxOpticalAmps { get; set; }

        /// <summary>
        /// Both start empty, so the toolbar shows no power text until a value is assigned.
        /// </summary>
        private string txOpticalPowerDisplay_ = "";
        private string rxOpticalPowerDisplay_ = "";

        public string TxOpticalPowerDisplay
        {
            get { return txOpticalPowerDisplay_; }
            set
            {
                txOpticalPowerDisplay_ = value;
                OnPropertyChanged("TxOpticalPowerDisplay");
            }
        }

        public string RxOpticalPowerDisplay
        {
            get { return rxOpticalPowerDisplay_; }
            set
            {
                rxOpticalPowerDisplay_ = value;
                OnPropertyChanged("RxOpticalPowerDisplay");
            }
        }


		private double Linerate_;
		/// <summary>
		/// lbl_lineRate_PreviewMouseUp copies this value as text into the line rate popup before
		/// showing it.
		/// </summary>
		public double LineRate
		{
			get { return Linerate_; }
			set
            {
				Linerate_ = value;
				OnPropertyChanged(LINERATE);
			}
        }

        private double noiselineRate_;

        /// <summary>
        /// The notification carries the name "SelectedLineRate", and the value is also copied into
        /// the noise popup's SelectedLineRate.
        /// </summary>
        public double NoiselineRate
        {
            get { return noiselineRate_; }
            set
            {
                noiselineRate_ = value;
                OnPropertyChanged("SelectedLineRate");
                NoiseConfig_popup.SelectedLineRate = value;
            }
        }

        /// <summary>
        /// Private events like this one split state from icon handling: the setter raises the event
        /// and the handler joined in the constructor picks the image.
        /// </summary>
        private delegate void GrayCodingImage(bool GrayCoding);
        private event GrayCodingImage EnablingGrayCoding;

        private bool IsGrayCodingEnabled_;
        public bool IsGrayCodingEnabled
        {
            get { return IsGrayCodingEnabled_; }
            // Notifies, then raises EnablingGrayCoding so the gray coding icon follows the new
            // value for the current theme.
            set
            {
                IsGrayCodingEnabled_ = value;
                OnPropertyChanged(GRAYCODING);
                EnablingGrayCoding?.Invoke(IsGrayCodingEnabled_);
            }
        }

        private delegate void NoiseInjectionImage(bool NoiseInjection);
        private event NoiseInjectionImage EnablingNoiseInjection;

        private bool IsNoiseInjectionEnabled_;
        public bool IsNoiseInjectionEnabled
        {
            get { return IsNoiseInjectionEnabled_; }
            // Raising NoiseStatusChanged swaps the noise injection icon; the hover handlers also
            // read this flag and leave the button background alone while it is true.
            set
            {
                IsNoiseInjectionEnabled_ = value;
                OnPropertyChanged("IsNoiseInjectionEnabled");
                NoiseStatusChanged?.Invoke(value);
            }
        }

        public event FECEventHandler OnFECChanged;

        /// <summary>
        /// Besides outside listeners, the constructor joins TapMode_popup_OnTapModeUpdate here, so
        /// every TapMode assignment also refreshes the taps icon.
        /// </summary>
        public event TapModeUpdateEventHandler OnTapModeUpdate;

        private TAPSMODE tapMode_;
        public TAPSMODE TapMode
        {
            get { return tapMode_; }
            // Notifies first, then raises OnTapModeUpdate with the stored value, which updates the
            // icon and any outside listeners.
            set
            {
                tapMode_ = value;
                OnPropertyChanged(TAPMODEPROP);
                OnTapModeUpdate?.Invoke(tapMode_);
            }
        }

        private bool[] setEyeMode_;
        public bool[] SetEyeMode
        {
            get { return setEyeMode_; }
            // The array is handed to the eye mode popup, which marks which modes may be chosen.
            set
            {
                setEyeMode_ = value;
                eyemode_popup.SetAvailableEyeMode(setEyeMode_);
            }
        }

        private DDM_STATE ddmState_;
        public DDM_STATE DDMState
        {
            get { return ddmState_; }
            // Every assignment rebuilds the DDM icon from the state's name.
            set
            {
                ddmState_ = value;
                UpdateDDMIcon(ddmState_);
            }
        }

        private bool supportsDDM_;

        /// <summary>
        /// Raised when a tap mode is applied in the popup; TapMode itself is not set here.
        /// </summary>
        public event TapsModeChangedEventHandler OnTapsModeApplied;

        private delegate void ShallowLoopbackImage(bool shallowLoopback);
        private event ShallowLoopbackImage EnablingShallowLoopback;

        private delegate void NoiseStatusImage(bool shallowLoopback);
        private event NoiseStatusImage NoiseStatusChanged;

        private delegate void PmFmStatusImage();
        private event PmFmStatusImage PmFmStatusChanged;

        /// <summary>
        /// Copied into the FEC popup each time the FEC button is clicked.
        /// </summary>
        public int nLinks = 1;

        /// <summary>
        /// These popups are created once with the control and reused on every click, so their
        /// handlers are joined only once in the constructor.
        /// </summary>
        public LineRateSelectionPopup rate_popup = new LineRateSelectionPopup();
        public EyeModeSelectionPopup eyemode_popup = new EyeModeSelectionPopup();
        public GrayMappingSelectionPopup grayMapping_popup = new GrayMappingSelectionPopup();
        public AdditionalOptionsPopup additionalOPT_popup = new AdditionalOptionsPopup();
        public FECSelectionPopup FEC_popup = new FECSelectionPopup();
        public TapsModePopup TapMode_popup = new TapsModePopup();
        public NoiseConfigPopup NoiseConfig_popup = new NoiseConfigPopup();
        public PMFMPopup PmFmConfig_popup = new PMFMPopup();

        public UC_Configuration()
        {
            InitializeComponent();
            // Making the control its own DataContext is what lets the XAML bindings reach these
            // properties.
            DataContext = this;
            rate_popup.OnLineRateChange += Popup_OnLineRateChange;
            FEC_popup.OnFECChange += Popup_OnFECChanged;
            FEC_popup.OnLicenseKeyClicked += FEC_popup_OnLicenseKeyClicked;
            eyemode_popup.OnChannelModeChange += Popup_OnChannelModeChange;
            EnablingGrayCoding += UC_Configuration_EnablingGrayCoding;
            // The handler was joined on the line above, so this first assignment already sets the
            // gray coding off icon for the current theme.
            IsGrayCodingEnabled = false;
            // The RX amplitude selector is given a 0 to 1000 range and an empty threshold list;
            // its range choice is passed on through OnRangeSelected.
            RXAmpControl.minValue = 0;
            RXAmpControl.maxValue = 1000;
            RXAmpControl.supportedthresholdValues = new List<double>();
            RXAmpControl.OnRangeSelected += RXAmpControl_OnRangeSelected;
            TapMode_popup.OnTapModeChanged += TapMode_popup_OnTapModeChanged;
            OnTapModeUpdate += TapMode_popup_OnTapModeUpdate;
            NoiseConfig_popup.OnNoiseLineRateChange += NoiseConfig_popup_OnNoiseLineRateChange;
            NoiseConfig_popup.OnNoiseInjectionEnabled += NoiseConfig_popup_OnNoiseInjectionEnabled;
            EnablingShallowLoopback += UC_Configuration_OnShallowLoopBackEnabled;
            NoiseStatusChanged += UC_Configuration_NoiseStatusChanged;
            PmFmStatusChanged += UC_Configuration_PmFmStatusChanged;
            additionalOPT_popup.OnConfigurationSave += AdditionalOPT_popup_OnConfigurationSave;
            additionalOPT_popup.OnConfigurationLoad += AdditionalOPT_popup_OnConfigurationLoad;
            additionalOPT_popup.OnConfigurationReset += AdditionalOPT_popup_OnConfigurationReset;
            additionalOPT_popup.OnExternalModeChange += AdditionalOPT_popup_OnExternalModeChange;
        }


        /// <summary>
        /// The icon shows as on when any one of PMEnabled, FMEnabled, PMRJEnabled or FMRJEnabled is
        /// set, and off only when all four are clear. It reads both parameter objects, so it sees
        /// whatever was assigned to them last.
        /// </summary>
        public void UC_Configuration_PmFmStatusChanged()
        {
			bool isConfigOn = PhaseModulationParam.PMEnabled || FrequencyModulationParam.FMEnabled || PhaseModulationParam.PMRJEnabled || FrequencyModulationParam.FMRJEnabled;
			string dataSource = string.Empty;
			if (Appearance.DarkTheme)
			{
				dataSource = isConfigOn ? "/Images/icon_pmfm_1.png" : "/Images/icon_pmfm_0.png";
			}
			else
			{
				dataSource = isConfigOn ? "/Images/icon_pmfm_1.png" : "/Images/icon_pmfm_0.png";
			}
			pmfmIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataSource, UriKind.Relative));
        }

        private void AdditionalOPT_popup_OnExternalModeChange(bool isExternal)
        {
            OnExternalModeChange?.Invoke(isExternal);
        }

        public event LicenseKeyAddEventHandler OnLicenseKeyPressed;
        private void FEC_popup_OnLicenseKeyClicked()
        {
            OnLicenseKeyPressed?.Invoke();
        }


        public event RXAmpSelectorControl.RangeSelectionHandler OnRangeSelected;
        private void RXAmpControl_OnRangeSelected(IAmplitudeRangeSelector sender, int rangeIndex)
        {
            OnRangeSelected?.Invoke(sender, rangeIndex);
        }

        /// <summary>
        /// The custom icon control takes a path string; the _2 image marks noise on and the _0
        /// image off.
        /// </summary>
        private void UC_Configuration_NoiseStatusChanged(bool noiseEnabled)
        {
            string uriSource = noiseEnabled ? "\\Images\\icon_noiseinj_2.png" : "\\Images\\icon_noiseinj_0.png";
            NoiseInjectionIcon.ImageSource = uriSource;
        }

        private void UC_Configuration_OnShallowLoopBackEnabled(bool enabled)
        {
            string uriSource = enabled ? "\\Images\\shallow_loopback_2.png" : "\\Images\\shallow_loopback_0.png";
            ShallowLoopbackIcon.ImageSource = uriSource;
        }

        /// <summary>
        /// Stores the state, which swaps the icon, writes it back to the popup's check through
        /// NoiseStatus, and only then tells outside listeners.
        /// </summary>
        private void NoiseConfig_popup_OnNoiseInjectionEnabled(bool noiseEnabled)
        {
            IsNoiseInjectionEnabled = noiseEnabled;
            NoiseStatus = noiseEnabled;
            OnNoiseEnabled?.Invoke(noiseEnabled);
        }

        /// <summary>
        /// Listeners hear the new rate first; the value is then stored and also copied into the
        /// noise popup.
        /// </summary>
        private void NoiseConfig_popup_OnNoiseLineRateChange(double linerate)
        {
            OnNoiseLineRateChange?.Invoke(linerate);
            NoiselineRate = linerate;
        }

        /// <summary>
        /// The file name is the mapping entry's link name between a theme prefix and ".png",
        /// icon_fec_ for dark and icon_fecGray_ for light. FECmode's setter calls this for every
        /// value, including (FECMODE)(-1), so the mapping lookup runs for that value too.
        /// </summary>
        private void UpdateFECIcon(FECMODE mode)
		{
			string dataSource;
			if (Appearance.DarkTheme)
			{
				dataSource = "\\Images\\icon_fec_" + MeasurementDetails.FECModeMapping[mode].GetLinkName( ) + ".png";
			}
			else
			{
				dataSource = "\\Images\\icon_fecGray_" + MeasurementDetails.FECModeMapping[mode].GetLinkName() + ".png";
			}
            FECIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataSource, UriKind.Relative));
        }
        /// <summary>
        /// Both themes share the on image; only the off image differs between dark and light.
        /// </summary>
        private void UC_Configuration_EnablingGrayCoding(bool GrayCoding)
        {
			string dataSource;
			if(Appearance.DarkTheme)
			{
				dataSource = GrayCoding ? "\\Images\\icon_gray_2.png" : "\\Images\\icon_gray_0.png";
			}
			else
			{
				dataSource = GrayCoding ? "\\Images\\icon_gray_2.png" : "\\Images\\icon_gray_0-1.png";
			}
			GrayCodingIcon.ImageSource = dataSource;
		}

		/// <summary>
		/// The first nine characters of the enum name are dropped and the rest forms the file name:
		/// a state named DDMSTATE_ON would become icon_ddm_ON.png. String.Remove throws if the name
		/// has fewer than nine characters.
		/// </summary>
		private void UpdateDDMIcon(DDM_STATE state)
        {
            string dataSource = "\\Images\\icon_ddm_" 
                + state.ToString().Remove(0, 9) + ".png";
            DDMIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataSource, UriKind.Relative));
        }

		#region IPopUpContainer Members

		/// <summary>
		/// This control never shows popups itself; the container subscribed here gets the popup
		/// element plus a PopupProperties with its height, width and margin, and is asked to close
		/// it through OnPopupClosed.
		/// </summary>
		public event PopupDisplayEventForwarder OnPopupDisplay;
        public event PopupCloseEventForwarder OnPopupClosed;
        public event PopupUpdateEventForwarder OnPopupUpdate;

		#endregion

		private void eyeModeImg_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            PopupProperties popup = new PopupProperties();

            popup.height = eyemode_popup.Height;
            popup.width = eyemode_popup.Width;
            popup.margin = new Thickness(130, 50, 0, -190);
            OnPopupDisplay?.Invoke(eyemode_popup, popup);
        }

        /// <summary>
        /// Applies two license rules to device ID 0x1283 when NRZ is chosen: above rate 29 it needs
        /// the JTOL or PCIE license, and at exactly 32 the JTOL license alone is not enough.
        /// Example: rate 30 with only JTOL passes, rate 32 with only JTOL is refused, and any rate
        /// with PCIE passes. On refusal a message box is shown, and no change or close event is
        /// raised, so the popup stays open.
        /// </summary>
        private void Popup_OnChannelModeChange(SIGMODULATION mode)
        {
            try
            {
                if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x1283 && mode == SIGMODULATION.NRZ && MainElements.GetInstance().BaseBoard.configUser.LineRate > 29 && 
                    !(MainElements.GetInstance().BaseBoard.IsJTOLLicenseApplied || BaseBoardGUI.IsPCIELicenseApplied))
                {
                    throw new NotSupportedLicenseException();
                }
                else if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x1283 && 
                    mode == SIGMODULATION.NRZ && 
                    MainElements.GetInstance().BaseBoard.configUser.LineRate == 32 && 
                    MainElements.GetInstance().BaseBoard.IsJTOLLicenseApplied && 
                    !BaseBoardGUI.IsPCIELicenseApplied)
                {
                    throw new NotSupportedLicenseException();
                }
                else
                {
                    OnChannelModeChange?.Invoke(mode);
                    OnPopupClosed?.Invoke();
                }
            }
            catch (NotSupportedLicenseException)
            {
                SELRIRA.GUI_Elements.MessageBoxUserControl.Show("Please enter a License!", "ThunderBERT");
            }
        }

        /// <summary>
        /// Serves only as the signal thrown and caught inside Popup_OnChannelModeChange.
        /// </summary>
        protected class NotSupportedLicenseException : Exception { }

        
        private void lbl_lineRate_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            rate_popup.SelectedLineRateDisplay = LineRate.ToString();
            PopupProperties popup = new PopupProperties();

            popup.height = rate_popup.Height;
            popup.width = rate_popup.Width;
            popup.margin = new Thickness(50, 50, 0, -135);
            OnPopupDisplay?.Invoke(rate_popup, popup);
        }

        /// <summary>
        /// Forwards only; LineRate changes when the owner assigns it.
        /// </summary>
        private void Popup_OnLineRateChange(double linerate)
        {
            OnLineRateChange?.Invoke(linerate);
        }

        /// <summary>
        /// A new popup is built on each click, seeded with the current gray coding state, and its
        /// change goes out through OnGrayCodingChange without setting IsGrayCodingEnabled here. The
        /// left margin is 220, or 306 when isEN is set.
        /// </summary>
        private void GrayMappingButton_Click(object sender, RoutedEventArgs e)
        {
            double margin = 220;
            if (isEN)
                margin += 86;
            
            var popup = new PopupProperties();
		    var popup_ui = new GrayMappingSelectionPopup()

            {
                isGrayMappingChecked = IsGrayCodingEnabled
            };
		    popup_ui.OnGrayMappingChanged += GrayMapping_popup_OnGrayMappingChanged;
            popup.height = 58;
            popup.width = 160;
            popup.margin = new Thickness(margin, 50, 0, -190);
            OnPopupDisplay?.Invoke(popup_ui, popup);
        }

        private void GrayMapping_popup_OnGrayMappingChanged(bool obj)
        {
            OnGrayCodingChange?.Invoke(obj);
        }

        /// <summary>
        /// (FECMODE)(-1) is the value this control treats as FEC off or invalid, and the field
        /// starts there.
        /// </summary>
        private FECMODE FECmode_ = (FECMODE) (-1);
		public FECMODE[] AvailableFECModes
		{
			// Returns a new array each time, so changing the result does not change the stored
			// list.
			get { return availableFecModes.ToArray(); }
			set
			{
				//remove invalid modes from our list of supported ones
				availableFecModes = value.Where(mode => mode != (FECMODE) (-1)).ToList();
				
				// If a mode is active but FEC is no longer supported or the new list lacks it, the
				// popup's selection is cleared and listeners get (-1, NONE). Example: active mode
				// A and new list [B], or an empty list, both trigger the reset. FECmode itself is
				// left as it was.
				if(FECmode != (FECMODE) (-1) && (!SupportsFEC || !availableFecModes.Contains(FECmode)))
				{
					//Current TX or RX FEC mode is unavailable, hence to avoid Firmware code issues disable FEC
					FEC_popup.selectedFECMode = (FECMODE) (-1);
					OnFECChanged?.Invoke((FECMODE)(-1), FECPATTERN.NONE);
				}

				// SupportsFEC is computed from the list, so its change has to be announced by hand
				// here.
				OnPropertyChanged(nameof(SupportsFEC));
			}
		}

		public Boolean SupportsFEC
		{
			// True when the list holds any mode other than (FECMODE)(-1); since the setter already
			// filters that value out, this means the list is not empty.
			get { return availableFecModes.Where(mode => mode != (FECMODE) (-1)).Count() > 0; }
		}

	    public Boolean SupportsDDM
	    {
			get { return supportsDDM_; }
		    set
		    {
				supportsDDM_ = value;
			    OnPropertyChanged(DDMPROP);
		    }
	    }

		/// <summary>
		/// A plain property with no notification; its value is copied into the FEC popup on each
		/// click.
		/// </summary>
		public FECPATTERN FECpattern { get; set; }

		public FECMODE FECmode
		{
			get { return FECmode_; }
			// Notifies, then rebuilds the FEC icon for the new mode.
			set
			{
				FECmode_ = value;
                OnPropertyChanged(FEC);
                UpdateFECIcon(FECmode_);
            }
		}
        public delegate void GrayCodingChange(bool enable);
        public event GrayCodingChange OnGrayCodingChange;
        private void FECButton_Click(object sender, RoutedEventArgs e)
        {
            FEC_popup.nLinks = nLinks;
	        // With an empty list the popup keeps whatever list it was last given.
	        if ( AvailableFECModes.Length != 0 )
	        {
		        //if we have a try to open the popup when the device is not connected
				//or FW not supporting we ignore it
				FEC_popup.AvailableFecModes = AvailableFECModes.ToList();
	        }
            FEC_popup.selectedFECMode = FECmode;
			FEC_popup.SelectedFECPattern = FECpattern;
            FEC_popup.conditionGrid.Visibility = NoiseModulationStatus ? Visibility.Visible : Visibility.Collapsed;
			// The left margin starts at 250 and grows by 40 for NRZ and by 86 when isEN is set;
			// NRZ with isEN gives 376.
			double xMargin = 250;
            if (ChMode.Equals(SIGMODULATION.NRZ))
                xMargin += 40;
            if (isEN)
                xMargin += 86;
            PopupProperties popup = new PopupProperties();


            // NaN lets the popup's height size itself to its content.
            popup.height = Double.NaN;
            popup.width = FEC_popup.Width;
            popup.margin = new Thickness(xMargin, 50, 0, 0);
            OnPopupDisplay?.Invoke(FEC_popup, popup);
        }

        private void Popup_OnFECChanged(FECMODE mode, FECPATTERN pattern)
        {
            OnFECChanged?.Invoke(mode, pattern);
        }

        /// <summary>
        /// Starts empty, so SupportsFEC is false until AvailableFECModes is assigned.
        /// </summary>
        protected List<FECMODE> availableFecModes = new List<FECMODE>() ;

        private void TapModeButton_Click(object sender, RoutedEventArgs e)
        {
            TapMode_popup.SelectedMode = TapMode;
            PopupProperties popup = new PopupProperties()
            {
                height = TapMode_popup.Height,
                width = TapMode_popup.Width,
                margin = new Thickness(200, 50, 0, -245)
            };
            OnPopupDisplay?.Invoke(TapMode_popup, popup);
        }

        /// <summary>
        /// Forwards only; TapMode changes when the owner assigns it.
        /// </summary>
        private void TapMode_popup_OnTapModeChanged(TAPSMODE tapMode)
        {
            OnTapsModeApplied?.Invoke(tapMode);
        }

        /// <summary>
        /// Runs on each TapMode assignment through OnTapModeUpdate; a null BaseBoard fails the type
        /// test and falls back to the 3/7 tap icons.
        /// </summary>
        private void TapMode_popup_OnTapModeUpdate(TAPSMODE value)
        {
            String dataSource = "";
            if (Appearance.DarkTheme)
            {
                // TM4039F boards show 11 or 21 taps and other boards 3 or 7. Any value other than
                // USE_1TAP, or USE_3TAPS on other boards, shows the larger icon.
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                    dataSource = value == TAPSMODE.USE_1TAP ? "/Images/11TapsIcon.png" : "/Images/21TapsIcon.png";
                else
                    dataSource = value == TAPSMODE.USE_3TAPS ? "/Images/3TapsIcon.png" : "/Images/7TapsIcon.png";
            }
            else
            {
                if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
                    dataSource = value == TAPSMODE.USE_1TAP ? "/Images/11Taps_Gray.png" : "/Images/21Taps_Gray.png";
                else
                    dataSource = value == TAPSMODE.USE_3TAPS ? "/Images/3Taps_Gray.png" : "/Images/7Taps_Gray.png";

            }


            TapsModeIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataSource, UriKind.Relative));
        }

        private void AdditionalOptButton_Click(object sender, RoutedEventArgs e)
        {
            // The left margin starts at 390 and grows by 40 for NRZ, 55 when FEC is supported and
            // 86 when isEN is set; all three together give 571.
            double xMargin = 390.0;
            SIGMODULATION mod = ChMode;
            if (mod.Equals(SIGMODULATION.NRZ))
                xMargin += 40;
            if (SupportsFEC)
                xMargin += 55;
            if (isEN)
                xMargin += 86;
            PopupProperties popup = new PopupProperties()
            {
                height = additionalOPT_popup.Height,
                width = additionalOPT_popup.Width,
                margin = new Thickness(xMargin, 50, 0, 0)
            };
            OnPopupDisplay?.Invoke(additionalOPT_popup, popup);
        }


        private void AdditionalOPT_popup_OnConfigurationSave()
        {
            OnConfigurationSave?.Invoke();
        }

        private void AdditionalOPT_popup_OnConfigurationLoad(ConfigurationSettings loadedConf)
        {
            OnConfigurationLoad?.Invoke(loadedConf);
        }

        private void AdditionalOPT_popup_OnConfigurationReset()
        {
            OnConfigurationReset?.Invoke();
        }

        private void NoiseInjectionButton_Click(object sender, RoutedEventArgs e)
        {
            // Syncs the reused popup's check with the current state before it is shown.
            NoiseConfig_popup.IsNoiseChecked = IsNoiseInjectionEnabled;
            PopupProperties popup = new PopupProperties()
            {
                height = 58,
                width = 160,
                margin = new Thickness(240, 50, 0, -245)
            };
            OnPopupDisplay?.Invoke(NoiseConfig_popup, popup);
        }

        private void ShallowLoopbackButton_Click(object sender, RoutedEventArgs e)
        {
            var popup = new PopupProperties();
		    // Built fresh on each click and seeded with the current state; the choice goes out
		    // through OnShallowLoopBackEnabled, while ShallowLoopbackEnabled is left for the owner
		    // to set.
		    var popup_ui = new ShallowLoopbackSelectionPopup()
            {
                IsShallowLoopbackEnabled = ShallowLoopbackEnabled
            };
		    popup_ui.OnShallowLoopbackChanged += popup_OnShallowLoopbackChanged;
            popup.height = 58;
            popup.width = 160;
            popup.margin = new Thickness(270, 50, 0, -190);
            OnPopupDisplay?.Invoke(popup_ui, popup);
        }

        private void popup_OnShallowLoopbackChanged(bool obj)
        {
            OnShallowLoopBackEnabled?.Invoke(obj);
        }

        public delegate void NoiseEnabled(bool noiceEnabled);
        public event NoiseEnabled OnNoiseEnabled;

        public delegate void ShallowLoopBackEnabled(bool enabled);
        public event ShallowLoopBackEnabled OnShallowLoopBackEnabled;

        private void DDMButton_Click(object sender, RoutedEventArgs e)
        {
            OnDDMPressed?.Invoke();
        }

        private void PMFMButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup is kept between clicks, so its handlers are joined once.
            PmFmConfig_popup.OnPMChanged -= PmFmConfig_popup_OnPMChanged;
            PmFmConfig_popup.OnPMChanged += PmFmConfig_popup_OnPMChanged;
            PmFmConfig_popup.PhaseModulation.onPMRJChecked -= PhaseModulation_onPMRJChecked;
            PmFmConfig_popup.PhaseModulation.onPMRJChecked += PhaseModulation_onPMRJChecked;

            PmFmConfig_popup.OnFMChanged -= PmFmConfig_popup_OnFMChanged;
            PmFmConfig_popup.OnFMChanged += PmFmConfig_popup_OnFMChanged;
            PmFmConfig_popup.FrequencyModulation.onFMRJChecked -= FrequencyModulation_onFMRJChecked;
            PmFmConfig_popup.FrequencyModulation.onFMRJChecked += FrequencyModulation_onFMRJChecked;
            // The popup is then filled from the stored parameters. The PM check follows PMEnabled
            // alone, while the FM check follows FMEnabled or FMRJEnabled.
            PmFmConfig_popup.PhaseModulation.IsPMEnabled = PhaseModulationParam.PMEnabled;
            PmFmConfig_popup.IsPhaseModulationChecked  = PhaseModulationParam.PMEnabled;
            PmFmConfig_popup.PhaseModulation.IsPMRJEnabled = PhaseModulationParam.PMRJEnabled;

            // The amplitude texts come from the popup's own sliders, not from the stored
            // parameters like the other fields.
            PmFmConfig_popup.PhaseModulation.PMAmplitudeDisplay = PmFmConfig_popup.PhaseModulation.pmamplitudeSlider_name.Value.ToString();
            PmFmConfig_popup.PhaseModulation.PMFrequencyDisplay = PhaseModulationParam.PMFrequency.ToString();
            PmFmConfig_popup.PhaseModulation.PMRJAmplitudeDisplay = PhaseModulationParam.PMRJAmplitude.ToString();
            PmFmConfig_popup.PhaseModulation.PMShifterDisplay = PhaseModulationParam.PMShifter.ToString();
            PmFmConfig_popup.PhaseModulation.PRBSPatternAmplitudeDisplay = PhaseModulationParam.PRBSAmplitude.ToString();
            PmFmConfig_popup.PhaseModulation.PmPattern = PhaseModulationParam.PMPattern;
            PmFmConfig_popup.PhaseModulation.PmSwing = PhaseModulationParam.PMSwing;

            PmFmConfig_popup.FrequencyModulation.IsFMEnabled = FrequencyModulationParam.FMEnabled;
            PmFmConfig_popup.IsFrequencyModulationChecked = FrequencyModulationParam.FMEnabled || FrequencyModulationParam.FMRJEnabled;
            PmFmConfig_popup.FrequencyModulation.IsFMRJEnabled = FrequencyModulationParam.FMRJEnabled;

            PmFmConfig_popup.FrequencyModulation.FMAmplitudeDisplay = PmFmConfig_popup.FrequencyModulation.fmamplitudeSlider_name.Value.ToString();
            PmFmConfig_popup.FrequencyModulation.FMFrequencyDisplay = FrequencyModulationParam.FMFrequency.ToString();
            PmFmConfig_popup.FrequencyModulation.FMRJAmplitudeDisplay = FrequencyModulationParam.FMRJAmplitude.ToString();
            PmFmConfig_popup.FrequencyModulation.FMShifter = FrequencyModulationParam.FMShifter;
            PopupProperties popup = new PopupProperties()
            {
                height = Double.NaN,
                width = 282,
                margin = new Thickness(250, 50, 0, -245)
            };
            OnPopupDisplay?.Invoke(PmFmConfig_popup, popup);
        }

        /// <summary>
        /// Builds a new parameter object with the two flags from the popup and every other field
        /// copied, then replaces the stored one; no icon refresh or outside event follows.
        /// </summary>
        private void FrequencyModulation_onFMRJChecked(bool arg1, bool arg2)
        {
			var temp = new FrequencyModulationParams
			{
				FMEnabled = arg1,
				FMRJEnabled = arg2,
				FMAmplitude = FrequencyModulationParam.FMAmplitude,
                FMFrequency = FrequencyModulationParam.FMFrequency,
                FMRJAmplitude = FrequencyModulationParam.FMRJAmplitude,
                FMShifter = FrequencyModulationParam.FMShifter
			};
			FrequencyModulationParam = temp;
        }

        /// <summary>
        /// Same pattern as the FM case: the PM and PMRJ flags come from the popup and every other
        /// field is copied over.
        /// </summary>
        private void PhaseModulation_onPMRJChecked(bool arg1, bool arg2)
        {
			var temp = new IXROREL.BERT2.PhaseModulationParams
			{
				PMEnabled = arg1,
				PMRJEnabled = arg2,
				PMAmplitude = PhaseModulationParam.PMAmplitude,
                PMFrequency = PhaseModulationParam.PMFrequency,
                PMPattern = PhaseModulationParam.PMPattern,
                PMRJAmplitude = PhaseModulationParam.PMRJAmplitude,
                PMShifter = PhaseModulationParam.PMShifter,
                PMSwing = PhaseModulationParam.PMSwing,
                PRBSAmplitude = PhaseModulationParam.PRBSAmplitude
			};
			PhaseModulationParam = temp;
        }

        public event Action<bool, IXROREL.BERT2.FrequencyModulationParams> OnFmIconChanged;
        /// <summary>
        /// Updates the popup's flag, replaces the stored FM parameters with a copy carrying the new
        /// FMEnabled, and only then refreshes the icon so it reads the new value. Listeners get
        /// both the flag and the new object.
        /// </summary>
        private void PmFmConfig_popup_OnFMChanged(bool obj)
        {
            PmFmConfig_popup.FrequencyModulation.IsFMEnabled = obj;
			  var temp = new IXROREL.BERT2.FrequencyModulationParams
			  {
				  FMEnabled = obj,
				  FMRJEnabled = FrequencyModulationParam.FMRJEnabled,
				  FMAmplitude = FrequencyModulationParam.FMAmplitude,
				  FMFrequency = FrequencyModulationParam.FMFrequency,
				  FMRJAmplitude = FrequencyModulationParam.FMRJAmplitude,
				  FMShifter = FrequencyModulationParam.FMShifter
			  };
			  FrequencyModulationParam = temp;
            PmFmStatusChanged?.Invoke();
            OnFmIconChanged?.Invoke(obj, temp);
		  
        }

        public event Action<bool, IXROREL.BERT2.PhaseModulationParams> OnPmIconChanged;
        /// <summary>
        /// Mirrors the FM handler: the popup flag is set, a copy with the new PMEnabled replaces
        /// the stored parameters, the icon is refreshed, then listeners are told.
        /// </summary>
        private void PmFmConfig_popup_OnPMChanged(bool obj)
        {
            PmFmConfig_popup.PhaseModulation.IsPMEnabled = obj;
			  var temp = new IXROREL.BERT2.PhaseModulationParams
			  {
				  PMEnabled = obj,
				  PMRJEnabled = PhaseModulationParam.PMRJEnabled,
				  PMAmplitude = PhaseModulationParam.PMAmplitude,
				  PMFrequency = PhaseModulationParam.PMFrequency,
				  PMPattern = PhaseModulationParam.PMPattern,
				  PMRJAmplitude = PhaseModulationParam.PMRJAmplitude,
				  PMShifter = PhaseModulationParam.PMShifter,
				  PMSwing = PhaseModulationParam.PMSwing,
				  PRBSAmplitude = PhaseModulationParam.PRBSAmplitude
			  };
			  PhaseModulationParam = temp;
            PmFmStatusChanged?.Invoke();
            OnPmIconChanged?.Invoke(obj, temp);
		  }

		/// <summary>
		/// Hover styling shared by the toolbar buttons: dark theme gets one solid color, light
		/// theme a white to light gray gradient, and leaving restores a transparent background.
		/// </summary>
		private void AdditionalOptButton_MouseEnter(object sender, MouseEventArgs e)
		{
			var myGradientStop = new LinearGradientBrush();
			if (Appearance.DarkTheme)
			{
				AdditionalOptButton.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				myGradientStop.GradientStops.Add(new GradientStop(Colors.White, 0));
				myGradientStop.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
				AdditionalOptButton.Background = myGradientStop;
			}
		}
		private void AdditionalOptButton_MouseLeave(object sender, MouseEventArgs e)
		{
			AdditionalOptButton.Background = Brushes.Transparent;
		}

		/// <summary>
		/// Unlike the buttons, the grid uses plain light gray rather than a gradient in the light
		/// theme.
		/// </summary>
		private void UCGrid_MouseEnter(object sender, MouseEventArgs e)
		{
			if (Appearance.DarkTheme)
			{
				UCGrid.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				UCGrid.Background = Brushes.LightGray;
			}
		} 

		private void UCGrid_MouseLeave(object sender, MouseEventArgs e)
		{
			UCGrid.Background = Brushes.Transparent;
		}

		private void lbl_linerate_MouseEnter(object sender, MouseEventArgs e)
		{
			var myGradientStop = new LinearGradientBrush();
			if (Appearance.DarkTheme)
			{
				lbl_linerate.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				myGradientStop.GradientStops.Add(new GradientStop(Colors.White, 0));
				myGradientStop.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
				lbl_linerate.Background = myGradientStop;
			}
		}
		private void lbl_linerate_MouseLeave(object sender, MouseEventArgs e)
		{
			lbl_linerate.Background = Brushes.Transparent;
		}

		private void TapModeButton_MouseEnter(object sender, MouseEventArgs e)
		{
			var myGradientStop = new LinearGradientBrush();
			if (Appearance.DarkTheme)
			{
				TapModeButton.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				myGradientStop.GradientStops.Add(new GradientStop(Colors.White, 0));
				myGradientStop.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
				TapModeButton.Background = myGradientStop;
			}
		}
		private void TapModeButton_MouseLeave(object sender, MouseEventArgs e)
		{
			TapModeButton.Background = Brushes.Transparent;
		}

		private void NoiseInjectionButton_MouseEnter(object sender, MouseEventArgs e)
		{
			// Leaves the background untouched while noise injection is on, both on enter and on
			// leave.
			if (IsNoiseInjectionEnabled) return;
			var myGradientStop = new LinearGradientBrush();
			if (Appearance.DarkTheme)
			{
				NoiseInjectionButton.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				myGradientStop.GradientStops.Add(new GradientStop(Colors.White, 0));
				myGradientStop.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
				NoiseInjectionButton.Background = myGradientStop;
			}
		}
		private void NoiseInjectionButton_MouseLeave(object sender, MouseEventArgs e)
		{
			if (IsNoiseInjectionEnabled) return;
			NoiseInjectionButton.Background = Brushes.Transparent;
		}

		private void DDMButton_MouseEnter(object sender, MouseEventArgs e)
		{
			var myGradientStop = new LinearGradientBrush();
			if (Appearance.DarkTheme)
			{
				DDMButton.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				myGradientStop.GradientStops.Add(new GradientStop(Colors.White, 0));
				myGradientStop.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
				DDMButton.Background = myGradientStop;
			}
		}
		private void DDMButton_MouseLeave(object sender, MouseEventArgs e)
		{
			DDMButton.Background = Brushes.Transparent;
		}

		private void FECButton_MouseEnter(object sender, MouseEventArgs e)
		{
			var myGradientStop = new LinearGradientBrush();
			if (Appearance.DarkTheme)
			{
				FECButton.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				myGradientStop.GradientStops.Add(new GradientStop(Colors.White, 0));
				myGradientStop.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
				FECButton.Background = myGradientStop;
			}
		}
		private void FECButton_MouseLeave(object sender, MouseEventArgs e)
		{
			FECButton.Background = Brushes.Transparent;
		}

		private void PMFMButton_MouseEnter(object sender, MouseEventArgs e)
		{
			var myGradientStop = new LinearGradientBrush();
			if (Appearance.DarkTheme)
			{
				PMFMButton.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
			}
			else
			{
				myGradientStop.GradientStops.Add(new GradientStop(Colors.White, 0));
				myGradientStop.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
				PMFMButton.Background = myGradientStop;
			}
		}
		private void PMFMButton_MouseLeave(object sender, MouseEventArgs e)
		{
			PMFMButton.Background = Brushes.Transparent;
		}

		/// <summary>
		/// Caches the singleton and board, listens for board property changes, and binds the
		/// CMIS/TB grid to isALB2 and the DDM button to IsDDMButtonVisible through the b2v
		/// converter. The toggle is bound two ways to IsCMISEnabled.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			mainElements = MainElements.GetInstance();

			baseBoard = mainElements.BaseBoard;
			
			baseBoard.PropertyChanged += BaseBoard_PropertyChanged;

			grdCMISTB.SetBinding(UIElement.VisibilityProperty, new Binding("isALB2")
			{
				Source = mainElements.BaseBoard,
				Converter = mainElements.b2v
			});

			DDMButton.SetBinding(UIElement.VisibilityProperty, new Binding("IsDDMButtonVisible")
			{
				Source = mainElements.BaseBoard,
				Converter = mainElements.b2v
			});

			tglbtnCMISTB.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsCMISEnabled")
			{
				Source = mainElements.BaseBoard,
				Mode = BindingMode.TwoWay
			});

			// On ALB2 boards the toggle starts unchecked, which the two-way binding carries to the
			// board's IsCMISEnabled.
			if (mainElements.BaseBoard.isALB2)
			{ 
				tglbtnCMISTB.IsChecked = false;
			}
		}

		private void BaseBoard_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only the IsCMISEnabled change is handled; every other property name is ignored.
			if (e.PropertyName == "IsCMISEnabled")
			{
				if (mainElements.BaseBoard.IsCMISEnabled)
				{
					lbCMISTB.Content = "CMIS";
					tglbtnUCCMISTB.ImageSource = "/Images/ToggleIconOn.png" ;

				}
				else
				{
					lbCMISTB.Content = "TB";
					tglbtnUCCMISTB.ImageSource = "/Images/ToggleIconOff.png";
				}

				bool isCMISEnabled = mainElements.BaseBoard.IsCMISEnabled;

				// The chained assignment gives all five controls the same value, so they are
				// disabled whenever CMIS is on and enabled again when it is off.
				lbl_linerate.IsEnabled
				= UCGrid.IsEnabled
				= TapModeButton.IsEnabled
				= ShallowLoopbackButton.IsEnabled
				= GrayMappingButton.IsEnabled
				= !isCMISEnabled;
			} 
        }
    }
}
