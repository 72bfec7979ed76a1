/*
 * A WPF panel that lists measurement controls, shows one checkbox per channel or link, and offers
 * a continuous/timer mode selector with a start/stop button. The constructor builds the
 * measurement controls from the view info and fills the mode list. It then creates the channel
 * checkboxes, and every change to EnabledChannels re-evaluates whether acquisition can start.
 * Channel clicks, the all-channels box and the first load each rebuild EnabledChannels sorted and
 * raise OnChannelSelection. The start button validates ITOL/JTOL inputs, toggles State and raises
 * OnAcquisitionRun with an AcquisitionDetails snapshot. In timer mode a one-second DispatcherTimer
 * counts DisplayedTime down and stops the run at the end.
 */
using SELRIRA.GUI_Elements.BoardModel;
using SciChart.Charting.Model.DataSeries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for BaseGraphControlPanel.xaml
    /// </summary>
    public partial class BaseGraphControlPanel : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Shared across all panels; it holds the same collection instance as the most recently
        /// assigned EnabledChannels of any panel.
        /// </summary>
        public static ObservableCollection<int> StaticEnabledChannels = new ObservableCollection<int>();
        /// <summary>
        /// Shared flag mirroring the last click on the all-measurements checkbox of any panel.
        /// </summary>
        public static bool AllMeasurementSelected = false;
        public MEASUREMENTGROUPID GroupId
        {
            get { return groupId_; }
            set
            {
                groupId_ = value;
            }
        }

        #region DisplayedTime
        /// <summary>
        /// Countdown length in seconds for timer mode; timer_Tick decrements it while a run is in
        /// progress.
        /// </summary>
        private int displayedTime_ = 20; // SECONDS
        public int DisplayedTime
        {
            get => displayedTime_;
            set
            {
                // Both notifications are raised because ValidTime is derived from this value.
                displayedTime_ = value;
                OnPropertyChanged("DisplayedTime");
                OnPropertyChanged("ValidTime");
                // When the timer changes while not running update the acquisition state.
                if (state_ != ACQUISITIONSTATE.Running)
                    EnableDisableAcquisition();
            }
        }

        /// <summary>
        /// Timer mode can only start with a positive time; EnableDisableAcquisition disables the
        /// panel when this is false.
        /// </summary>
        public bool ValidTime { get { return displayedTime_ > 0; } }
        #endregion
        /// <summary>
        /// Raised when a measurement area is dragged.
        /// </summary>
        public event MeasurementDragEventHandler OnMeasurementDrag;
        /// <summary>
        /// Raised when a measurement may be removed from the area.
        /// </summary>
        public event MeasurementRemovalEventHandler OnMeasurementRemoval;
        /// <summary>
        /// Raised when a measurement is selected.
        /// </summary>
        public event MeasurementSelectionEventHandler OnMeasurementSelection;
        /// <summary>
        /// Raised when a measurement acquisition is called to start or stop.
        /// </summary>
        public event AcquisitionRunEventHandler OnAcquisitionRun;
        /// <summary>
        /// Raised when a channel is selected.
        /// </summary>
        public event ChannelSelectionEventHandler OnChannelSelection;
        /// <summary>
        /// Raised when all measurements are selected or deselected.
        /// </summary>
        public event AllMeasurementsSelectionEventHandler OnAllMeasurementsSelected;
       
        #region PanelControlVariables

        #region EnabledChannels
        /// <summary>
        /// Specifies which channels to display from the measurement
        /// </summary>
        public ObservableCollection<int> EnabledChannels
        {
            get => enabledChannels_;
            set
            {
                // Reference assignment, so StaticEnabledChannels and this panel share one
                // collection. Add, Remove or Clear on it do not run this setter, so callers assign
                // a new sorted collection to re-evaluate the acquisition state.
                enabledChannels_ = value;
                
                StaticEnabledChannels = value;
                // Disable the aqcuisition when no channel is enabled.
                EnableDisableAcquisition();
            }
        }
        #endregion
        #region AvailableMeasurements
        /// <summary>
        /// Specifies the all the available measurements displayed in this control
        /// </summary>
        public List<MEASUREMENTSCONTROL> AvailableMeasurements
        {
            get => availableMeasurements_;
            set
            {
                // Rebuilding is tied to this setter, so the grid of measurement controls always
                // follows the last assigned list.
                availableMeasurements_ = value;
                // Update the Measurement Controls to match the allowed measurements.
                MeasurementsControls = PopulateControls(availableMeasurements_);
            }
        }
        #endregion
        #region MeasurementsControls
        /// <summary>
        /// EXPOSE the controls
        /// </summary>
        public List<MeasurementControl> MeasurementsControls { get; set; }
        #endregion

        #region AutoLoad
        /// <summary>
        /// When true the measurement loads into the TestPlane.
        /// </summary>
        public bool AutoLoad { get; set; }
        #endregion

        // private fields
        private List<MEASUREMENTSCONTROL> availableMeasurements_ = new List<MEASUREMENTSCONTROL>();

        /// <summary>
        /// Backing field for ShowWarningMessage; setting it through the property raises the change
        /// notification for bindings.
        /// </summary>
        private bool showWarningMessage_ = true;
        #region ShowWarningMessage

        public bool ShowWarningMessage
        {
            get => showWarningMessage_;
            set
            {
                showWarningMessage_ = value;
                OnPropertyChanged("ShowWarningMessage");
            }
        }
        #endregion
        public bool ShowSelectionMsgInfo
        {
            // The selection hint is shown only when measurements are not auto-loaded.
            get { return AutoLoad == false; }
        }

        /// <summary>
        /// Channel numbers from the view info; one checkbox is created per entry, in this order.
        /// </summary>
        private List<int> Channels { get; set; }
        /// <summary>
        /// When true the checkboxes are labelled as links and start checked; the flag is also
        /// passed along with every channel selection and acquisition request.
        /// </summary>
        private bool combineChannels { get; set; }
        private bool _allchannels_vis=true;
        public bool AllChannelsVis { get => _allchannels_vis; set { _allchannels_vis = value; OnPropertyChanged("AllChannelsVis"); } }
        #endregion

        #region StateVariables

        public ACQUISITIONSTATE State
        {
            get => state_;
            set
            {
                state_ = value;
                // Idle and Disabled share the same text and image; they differ only in the
                // IsEnabled flags set below.
                icon.LabelText = AquisitionSatetMapping[value].TextContent;
                icon.ImageSource = AquisitionSatetMapping[value].ImagePath;
                icon.IsEnabled = value != ACQUISITIONSTATE.Disabled;
                btn_start.IsEnabled = value != ACQUISITIONSTATE.Disabled;

                // Running locks the mode controls and, in timer mode, starts the countdown; any
                // other state stops it.
                UpdateAcquisitionModeControls();
                EnableAllChannels();
            }
        }
        /// <summary>
        /// Controls the acquisition mode.
        /// </summary>
        public string Mode
        {
            // Returns the display string for mode_, not the enum.
            get => MeasurementDetails.AcquisitionModeMapping[mode_];
            set
            {
                // Reverse lookup from display string to enum; an unknown string leaves mode_
                // unchanged, but the visibility updates and state re-evaluation below still run.
                if (MeasurementDetails.AcquisitionModeMapping.ContainsValue(value))
                {
                    mode_ = MeasurementDetails.AcquisitionModeMapping.Where(x => x.Value == value).FirstOrDefault().Key;
                    OnPropertyChanged("Mode");
                }
                // The time box and its unit only make sense for a timed run, so they collapse in
                // continuous mode.
                border_berCtrlText.Visibility = mode_ == ACQUISITIONMODE.TIMER ? Visibility.Visible : Visibility.Collapsed;
                ber_unit.Visibility = mode_ == ACQUISITIONMODE.TIMER ? Visibility.Visible : Visibility.Collapsed;
                // The ch_off element is shown only on the BER layout and only in timer mode; every
                // other layout keeps it collapsed.
                if (BaseMeasurementLayout.isBER)
                    ch_off.Visibility = mode_ == ACQUISITIONMODE.TIMER ? Visibility.Visible : Visibility.Collapsed;
                else
                    ch_off.Visibility = Visibility.Collapsed;

                EnableDisableAcquisition();
            }
        }
        /// <summary>
        /// Controls the acquisition mode.
        /// </summary>
        public ACQUISITIONMODE AcquisitionMode { get => mode_; }
        #endregion

        #region fields
        #region Panel
        /// <summary>
        /// Replaced by a new instance in the constructor, which also sets its interval and Tick
        /// handler.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer(); 
        #endregion
        #region StateFields

        private MEASUREMENTGROUPID groupId_;
        private ObservableCollection<int> enabledChannels_;
        private ACQUISITIONSTATE state_;
        private ACQUISITIONMODE mode_; 
        #endregion

        /// <summary>
        /// The images are chosen from Appearance.DarkTheme once per panel, when this initializer
        /// runs at construction.
        /// </summary>
        private Dictionary<ACQUISITIONSTATE, ACQUISITIONSTATEINFO> AquisitionSatetMapping = new Dictionary<ACQUISITIONSTATE, ACQUISITIONSTATEINFO>()
        {
            { ACQUISITIONSTATE.Idle, new ACQUISITIONSTATEINFO{ TextContent = "Start", ImagePath =  Appearance.DarkTheme ? "/Images/play.png" : "/Images/Play_Gray.png"  } },
            { ACQUISITIONSTATE.Running, new ACQUISITIONSTATEINFO{ TextContent = "Stop", ImagePath = Appearance.DarkTheme ? "/Images/stop.png": "/Images/Stop_Gray.png"} },
            { ACQUISITIONSTATE.Disabled, new ACQUISITIONSTATEINFO{ TextContent = "Start", ImagePath = Appearance.DarkTheme ? "/Images/play.png" : "/Images/Play_Gray.png" } },
        };

        public struct ACQUISITIONSTATEINFO
        {
            public string TextContent;
            public string ImagePath;
        }
        #endregion
        /// <summary>
        /// Counts UserControl_Loaded calls; for the channel-resetting groups it stops at 1, because
        /// later loads return before the increment.
        /// </summary>
        public int LoadedCount=0;
        public BaseGraphControlPanel(MeasurementViewInfo currentView, List<int> channels, bool autoLoad)
        {
            // Must run first, since the setters called below touch named XAML elements such as
            // icon and btn_start.
            InitializeComponent();
            combineChannels = currentView.channelsCombined;
            Channels = currentView.channels;
            AutoLoad = autoLoad;
            // Assigning an empty collection runs EnableDisableAcquisition, which sets State to
            // Disabled until channels are added.
            EnabledChannels = new ObservableCollection<int>();
            AvailableMeasurements = currentView.controls;
            AddPanelControl();
            // AddAllChannels runs after this and reassigns EnabledChannels, so the state becomes
            // Idle when there is at least one channel and timer mode is not blocking it.
            State = ACQUISITIONSTATE.Disabled;
            AddAllChannels();
            GroupId = currentView.groupKey;
            this.DataContext = this;
            // Set up the timer
            timer = new DispatcherTimer();
            // timer_Tick subtracts Interval.Seconds (1) from DisplayedTime, so the countdown runs
            // in whole seconds.
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += timer_Tick;
        }

        // POPULATE THE AVAILABLE MEASUREMENT CONTROLS
        public List<MeasurementControl> PopulateControls(List<MEASUREMENTSCONTROL> AvailableMeasurements)
        {
            // For device 0x1283 this list can be shorter than AvailableMeasurements, because
            // several measurement types are filtered out.
            List<MeasurementControl> Controls = GetMeasurementsControls(AvailableMeasurements);

            // With AutoLoad the controls are returned without being placed in the panel grid.
            if (AutoLoad)
                return Controls;

            // Remove the old controls
            this.graphBtnControl.Children.Clear();
            // Insert the new controls
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID != 0x1283)
            {
                // For other devices no measurement is filtered out, so Controls[i] matches
                // AvailableMeasurements[i] index by index.
                for (int i = 0; i < AvailableMeasurements.Count;i++)
                {
                    // Hidden measurements still get a control in the returned list but no grid
                    // row.
                    if(MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].IsMeasurementVisible==true)
                    {
                        graphBtnControl.RowDefinitions.Insert(i, new RowDefinition { Height = GridLength.Auto });
                        Grid.SetRow(Controls[i], i);
                        graphBtnControl.Children.Add(Controls[i]);          
                    }
                }
            }
            else
            {
                // For device 0x1283 the indices no longer line up with AvailableMeasurements, so
                // each lookup goes through the control's own MeasurementEnum.
                for (int i = 0; i < Controls.Count; i++)
                {
                    if (MeasurementDetails.MeasurementsControlMapping[Controls[i].MeasurementEnum].IsMeasurementVisible == true)
                    {
                        graphBtnControl.RowDefinitions.Insert(i, new RowDefinition { Height = GridLength.Auto });
                        Grid.SetRow(Controls[i], i);
                        graphBtnControl.Children.Add(Controls[i]);
                    }
                        
                }
            }
                
            return Controls;
        }

        //GENERATE MEASUREMENT CONTROLS STACK PANEL
        private List<MeasurementControl> GetMeasurementsControls(List<MEASUREMENTSCONTROL> AvailableMeasurements)
        {
            // Every created control forwards its drag, removal and selection events through this
            // panel's handlers.
            List<MeasurementControl> Controls = new List<MeasurementControl>();

            for (int i = 0; i < AvailableMeasurements.Count; i++)
            {
                // On device 0x1283 the measurement types listed below get no control; only the
                // default branch creates one.
                if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x1283)
                {
                    switch (AvailableMeasurements[i])
                    {
                        case MEASUREMENTSCONTROL.FEC:
                        case MEASUREMENTSCONTROL.JTOL:
                        case MEASUREMENTSCONTROL.ITOL:
                        case MEASUREMENTSCONTROL.BER:
                        case MEASUREMENTSCONTROL.NONFRAMECNT:
                        case MEASUREMENTSCONTROL.FRAMECNT:
                        case MEASUREMENTSCONTROL.INC:
                        case MEASUREMENTSCONTROL.SLIP:
                        case MEASUREMENTSCONTROL.DIFFTIME:
                        case MEASUREMENTSCONTROL.FECBIT:
                        case MEASUREMENTSCONTROL.FECBYTE:
                        case MEASUREMENTSCONTROL.UFEC:
                        case MEASUREMENTSCONTROL.CFEC:
                        case MEASUREMENTSCONTROL.FRAMEERRORColor:
                        case MEASUREMENTSCONTROL.SKEW:
                        case MEASUREMENTSCONTROL.FAE:
                        case MEASUREMENTSCONTROL.FERCOLOR:
                        case MEASUREMENTSCONTROL.DENOMINATOR:
                        case MEASUREMENTSCONTROL.NUMERATOR:
                        case MEASUREMENTSCONTROL.FECUTASINCPAGE:
                        case MEASUREMENTSCONTROL.FECBYTEASINCPAGE:
                        case MEASUREMENTSCONTROL.FECBITASINCPAGE:
                        case MEASUREMENTSCONTROL.CFECASINCPAGE:
                        case MEASUREMENTSCONTROL.UFECASINCPAGE:
                            break;
                        default:
                            MeasurementControl control = new MeasurementControl()
                            {
                                Margin = new Thickness(4, 4, 20, 4),

                            };
                            control.MeasurementEnum = AvailableMeasurements[i];
                            control.MeasurementState = MEASUREMENTSTATE.AVAILABLE;
                            control.AxisType = MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].AxisType;
                            control.OnMeasurementDrag += MeasurementControl_OnMeasurementDrag;
                            control.OnMeasurementRemoval += MeasurementControl_OnMeasurementRemove;
                            control.OnMeasurementSelection += Control_OnMeasurementSelection;
                            Controls.Add(control);
                            break;
                    }
                }
                else
                {
                    // Same setup as the default branch above, but applied to every measurement.
                    MeasurementControl control = new MeasurementControl()
                    {
                        Margin = new Thickness(4, 4, 20, 4),

                    };
                    control.MeasurementEnum = AvailableMeasurements[i];
                    control.MeasurementState = MEASUREMENTSTATE.AVAILABLE;
                    control.AxisType = MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].AxisType;
                    control.OnMeasurementDrag += MeasurementControl_OnMeasurementDrag;
                    control.OnMeasurementRemoval += MeasurementControl_OnMeasurementRemove;
                    control.OnMeasurementSelection += Control_OnMeasurementSelection;
                    Controls.Add(control);
                }
            }
            return Controls;
        }
        private void AddPanelControl()
        {
            // The order of entries sets the combo index, so index 0, selected below, is the
            // continuous mode.
            cBox_berControl.Items.Add(MeasurementDetails.AcquisitionModeMapping[ACQUISITIONMODE.CONTINUOUS]);
            cBox_berControl.Items.Add(MeasurementDetails.AcquisitionModeMapping[ACQUISITIONMODE.TIMER]);
            cBox_berControl.SelectedIndex = 0;
        }
        /// <summary>
        /// Builds one checkbox per channel and marks every channel as enabled, even when the
        /// checkboxes start unchecked because combineChannels is false.
        /// </summary>
        private void AddAllChannels()
        {
            try
            {
                // Clearing first lets repeated calls rebuild the checkboxes from scratch.
                this.gridEnabledChannels.Children.Clear();
                allChannelsCheckBox.Content = combineChannels ? "All Links" : "All Channels";
                // An ArgumentOutOfRangeException inside the loop is caught below; channels added
                // before it stay in EnabledChannels, and the sorted reassignment is skipped.
                for (int i = 0; i < Channels.Count; i++)
                {
                    CheckBox checkBox = new CheckBox();
                    // Labels are one-based: channel 0 shows as CH1, or as Link1 when channels are
                    // combined.
                    checkBox.Content = new TextBlock { Text = combineChannels ? $"Link{Channels[i] + 1}" : $"CH{Channels[i] + 1}", Style = (FindResource("InvertedColorTextOnly")) as Style };
                    checkBox.Margin = new Thickness(2, 0, 0, 0);
                    checkBox.Click += CheckBox_Click;
                    checkBox.FontWeight = FontWeights.Bold;
                    checkBox.Style = FindResource("CheckBoxStyle") as Style;
                    // Tag holds the channel number, which CheckBox_Click and UpdateEnabledChannels
                    // read back.
                    checkBox.Tag = Channels[i];
                    checkBox.VerticalContentAlignment = VerticalAlignment.Center;
                    checkBox.IsChecked = combineChannels;
                    // Add works on the collection directly, so the state is only re-evaluated by
                    // the reassignment after the loop.
                    EnabledChannels.Add(Channels[i]);
                    // The grid column equals the channel number, so channel 3 sits in column 3
                    // whatever its position in Channels.
                    Grid.SetColumn(checkBox, Channels[i]);
                    gridEnabledChannels.Children.Add(checkBox);
                }
                // Reassigning runs the EnabledChannels setter, which updates the shared static
                // list and re-evaluates the acquisition state.
                EnabledChannels = new ObservableCollection<int>(EnabledChannels.OrderBy(v => v));
            }
            catch (ArgumentOutOfRangeException)
            {

            }
        }

        /// <summary>
        /// Applies a click on one channel checkbox, then rebuilds EnabledChannels sorted so the
        /// setter runs, and reports the result through OnChannelSelection.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            int channel = (int)checkBox.Tag;
            // JTOL allows one channel at a time: checking a box replaces the whole selection, and
            // unchecking it empties the selection.
            if (MeasurementView.IsJTOLSelected)
            {
                if (checkBox.IsChecked == true)
                {
                    EnabledChannels.Clear();
                    EnabledChannels.Add(channel);
                }
                else
                {
                    EnabledChannels.Clear();
                }
                // The all box is checked only when every channel is selected; with a single JTOL
                // channel that holds only when Channels has one entry.
                allChannelsCheckBox.IsChecked = EnabledChannels.Count == Channels.Count;
                EnabledChannels = new ObservableCollection<int>(EnabledChannels.OrderBy(v => v));
                OnChannelSelection?.Invoke(combineChannels, EnabledChannels.ToList());
            }
            else if (MeasurementView.IsITOLSelected)
            {
                // ITOL works on channel pairs: checking either member selects both, for example
                // channel 5 gives {4, 5}. A channel above 7 leaves the selection empty.
                if (checkBox.IsChecked == true)
                {
                    EnabledChannels.Clear();
                    if (channel == 0 || channel == 1)
                    {
                        EnabledChannels.Add(0);
                        EnabledChannels.Add(1);
                    }
                    else if (channel == 2 || channel == 3)
                    {
                        EnabledChannels.Add(2);
                        EnabledChannels.Add(3);
                    }
                    else if (channel == 4 || channel == 5)
                    {
                        EnabledChannels.Add(4);
                        EnabledChannels.Add(5);
                    }
                    else if (channel == 6 || channel == 7)
                    {
                        EnabledChannels.Add(6);
                        EnabledChannels.Add(7);
                    }
                }
                else
                {
                    EnabledChannels.Clear();
                }
                allChannelsCheckBox.IsChecked = EnabledChannels.Count == Channels.Count;
                EnabledChannels = new ObservableCollection<int>(EnabledChannels.OrderBy(v => v));
                OnChannelSelection?.Invoke(combineChannels, EnabledChannels.ToList());
            }
            else
            {
                // Default mode toggles just the clicked channel and keeps the others.
                if (checkBox.IsChecked == true)
                    EnabledChannels.Add(channel);
                else
                    EnabledChannels.Remove(channel);

                allChannelsCheckBox.IsChecked = EnabledChannels.Count == Channels.Count;
                EnabledChannels = new ObservableCollection<int>(EnabledChannels.OrderBy(v => v));
                OnChannelSelection?.Invoke(combineChannels, EnabledChannels.ToList());
            }
        }


        private void All_CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // For JTOL and ITOL the all box is unchecked first; when the sender is that same box,
            // the deselect branch below runs.
            if(GroupId==MEASUREMENTGROUPID.JTOL || GroupId==MEASUREMENTGROUPID.ITOL)
            {
                DisableAllChannelsCheckbox();
            }
            if ((sender as CheckBox).IsChecked == true)
            {
                // gridEnabledChannels.Children[i] corresponds to Channels[i] because
                // AddAllChannels adds one checkbox per channel in the same order.
                for (int i = 0; i < Channels.Count; i++)
                {
                    // Channels already enabled are skipped, which keeps duplicates out of
                    // EnabledChannels.
                    if (!EnabledChannels.Contains(Channels[i]))
                    {
                        EnabledChannels.Add(Channels[i]);
                        (gridEnabledChannels.Children[i] as CheckBox).IsChecked = true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Channels.Count; i++)
                {
                    // Remove returns false for a channel that is not present, so clearing an
                    // already partial selection is harmless.
                    EnabledChannels.Remove(Channels[i]);
                    (gridEnabledChannels.Children[i] as CheckBox).IsChecked = false;
                }
            }
            // The sorted reassignment runs the setter, so the acquisition state follows the new
            // selection before listeners are told.
            EnabledChannels = new ObservableCollection<int>(EnabledChannels.OrderBy(v => v));
            OnChannelSelection?.Invoke(combineChannels, EnabledChannels.ToList());
        }

        /// <summary>
        /// Relays selection, removal and drag events of the child controls to this panel's
        /// subscribers without changing them.
        /// </summary>
        private void Control_OnMeasurementSelection(MeasurementControl measurement)
        {
            OnMeasurementSelection?.Invoke(measurement);
        }

        private void MeasurementControl_OnMeasurementRemove(MeasurementControl measurement)
        {
            OnMeasurementRemoval?.Invoke(measurement);
        }

        private void MeasurementControl_OnMeasurementDrag(MeasurementControl measurement)
        {
            OnMeasurementDrag?.Invoke(measurement);
        }

        #region InterfaceImplementation

        #region InterfaceImplementation
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the property changed event
        /// </summary>
        /// <param name="propName"></param>
        protected void OnPropertyChanged(string propName)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
        }
        #endregion

        #endregion

        private void btn_start_Click(object sender, RoutedEventArgs e)
        {
            // For ITOL and JTOL the matching configuration control on BaseMeasurementLayout must
            // exist and hold the required fields; any failure shows a message and returns before
            // the state changes.
            if (MeasurementView.IsITOLSelected)
            {
                if (BaseMeasurementLayout.UC_ItolCon == null)
                {
                    MessageBoxUserControl.Show("Please fill all data", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                    return;
                }
                else
                {
                    if (BaseMeasurementLayout.UC_ItolCon.rd_automatic.IsChecked.Value == true)
                    {
                        // Automatic ITOL needs the target BER and the BER timer; the manual branch
                        // needs the target BER and all three noise fields.
                        if (BaseMeasurementLayout.UC_ItolCon.txt_targetBER.Text == "" || BaseMeasurementLayout.UC_ItolCon.tb_BERTimer.Text == "")
                        {
                            MessageBoxUserControl.Show("Please fill all data", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                            return;
                        }
                    }
                    else
                    {
                        if (BaseMeasurementLayout.UC_ItolCon.txt_targetBER.Text == "" || BaseMeasurementLayout.UC_ItolCon.tb_NoiseEnd.Text == "" || BaseMeasurementLayout.UC_ItolCon.tb_NoiseStart.Text == "" || BaseMeasurementLayout.UC_ItolCon.tb_NoiseStep.Text == "")
                        {
                            MessageBoxUserControl.Show("Please fill all data", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                            return;
                        }
                        // The range check with the multiple-of-25 check admits only 25, 50, 75 or
                        // 100; for example, 30 fails the % 25 test.
                        if (Convert.ToDouble(BaseMeasurementLayout.UC_ItolCon.tb_NoiseEnd.Text) < 1 || Convert.ToDouble(BaseMeasurementLayout.UC_ItolCon.tb_NoiseEnd.Text) > 100 || Convert.ToDouble(BaseMeasurementLayout.UC_ItolCon.tb_NoiseEnd.Text) % 25 != 0)
                        {
                            MessageBoxUserControl.Show("value of \"Noise End\" can be : 25 , 50 , 75 , 100", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                            return;
                        }
                    }
                }
            }
            else if (MeasurementView.IsJTOLSelected)
            {
                if (BaseMeasurementLayout.UC_JtolCon == null)
                {
                    MessageBoxUserControl.Show("Please fill all data", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                    return;
                }
                else
                {
                    // Automatic JTOL needs the target BER and time; manual JTOL also needs
                    // frequency, start, finish and steps.
                    if (BaseMeasurementLayout.UC_JtolCon.rd_automatic.IsChecked.Value == true)
                    {
                        if (BaseMeasurementLayout.UC_JtolCon.txt_targetBER.Text == "" || BaseMeasurementLayout.UC_JtolCon.tb_time.Text == "")
                        {
                            MessageBoxUserControl.Show("Please fill all data", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                            return;
                        }
                    }
                    else if (BaseMeasurementLayout.UC_JtolCon.txt_targetBER.Text == "" || BaseMeasurementLayout.UC_JtolCon.tb_time.Text == "" || BaseMeasurementLayout.UC_JtolCon.tb_frequency.Text == "" || BaseMeasurementLayout.UC_JtolCon.tb_start.Text == "" || BaseMeasurementLayout.UC_JtolCon.tb_finish.Text == "" || BaseMeasurementLayout.UC_JtolCon.tb_steps.Text == "")
                    {
                        MessageBoxUserControl.Show("Please fill all data", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                        return;
                    }
                }
            }
            // Prevent event from passing up to the cell.
            e.Handled = true;
            // State is toggled before the event is raised, so StartStopAcquisition reports Running
            // for a start request and Idle for a stop.
            State = (State == ACQUISITIONSTATE.Running ? ACQUISITIONSTATE.Idle : ACQUISITIONSTATE.Running);
            StartStopAcquisition();
        }
        /// <summary>
        /// Despite its name, this enables the channel checkboxes only when not running, so the
        /// selection is locked during a run.
        /// </summary>
        private void EnableAllChannels()
        {
            bool value = !(state_ == ACQUISITIONSTATE.Running);
            allChannelsCheckBox.IsEnabled = value;
            for (int i = 0; i < gridEnabledChannels.Children.Count; i++)
            {
                (gridEnabledChannels.Children[i] as CheckBox).IsEnabled = value;
            }

        }
        /// <summary>
        /// Sets the opposite of EnableAllChannels: the checkboxes are enabled only while the state
        /// is Running.
        /// </summary>
        private void DisableAllChannels()
        {
            bool value = !(state_ == ACQUISITIONSTATE.Running);
            allChannelsCheckBox.IsEnabled = !value;
            for (int i = 0; i < gridEnabledChannels.Children.Count; i++)
            {
                (gridEnabledChannels.Children[i] as CheckBox).IsEnabled = !value;
            }
        }
        public void DisableAllChannelsCheckbox()
        {
            allChannelsCheckBox.IsChecked = false;
        }
        /// <summary>
        /// A null list leaves everything unchanged. Otherwise the list becomes the enabled set,
        /// each checkbox is checked by matching its Tag, and the all box reflects whether every
        /// channel is present.
        /// </summary>
        public void UpdateEnabledChannels(List<int> channels = null)
        {
            if (channels != null)
            {
                EnabledChannels = new ObservableCollection<int>(channels);
                for (int i = 0; i < gridEnabledChannels.Children.Count; i++)
                {
                    var checkbox = gridEnabledChannels.Children[i] as CheckBox;
                    checkbox.IsChecked = channels.Contains((int)checkbox.Tag);
                }
                allChannelsCheckBox.IsChecked = EnabledChannels.Count == Channels.Count;
            }
        }
        private void UpdateAcquisitionModeControls()
        {
            // Disable the controls when we are running.
            gridBerControl.IsEnabled = !(state_ == ACQUISITIONSTATE.Running);
            if (mode_ == ACQUISITIONMODE.TIMER)
            {
                if (state_ == ACQUISITIONSTATE.Running)
                    timer.Start();
                else
                    timer.Stop();
            }
        }
        private void timer_Tick(object sender, EventArgs e)
        {
            // Counts down one second per tick: from 20, after 19 ticks the value is 1, and the
            // 20th tick stops the run, leaving DisplayedTime at 1.
            if (displayedTime_ > timer.Interval.Seconds)
            {
                // Set through the property so bindings update; while Running its setter skips the
                // state re-evaluation that would otherwise end the run.
                DisplayedTime -= timer.Interval.Seconds;
            }
            else
            {
                // Setting Idle stops the timer through UpdateAcquisitionModeControls, and
                // StartStopAcquisition tells listeners that the run ended.
                State = ACQUISITIONSTATE.Idle;
                StartStopAcquisition();
            }
        }
        public void StartStopAcquisition()
        {
            // Captures the current group, state, channels, mode and remaining time, so listeners
            // get a copy of the channel list rather than the live collection.
            AcquisitionDetails returnResult = new AcquisitionDetails
            {
                id = this.groupId_,
                state = this.state_,
                channels = EnabledChannels.ToList(),
                mode = mode_,
                timer = (int)displayedTime_,
                channelCombined = combineChannels
            };
            OnAcquisitionRun?.Invoke(returnResult);
        }

        private void tb_berCtrlText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int val = 0;
            // Rejects any typed text that does not parse as an int; "7" passes, while "a" or "-"
            // are blocked.
            e.Handled = !int.TryParse(e.Text, out val);
        }

        private void EnableDisableAcquisition()
        {
            // Disabled when no channel is selected, or in timer mode with a time of zero or less;
            // for example, TIMER with DisplayedTime 0 gives Disabled. Otherwise the panel goes to
            // Idle, which also turns a Running state into Idle.
            State = (mode_ == ACQUISITIONMODE.TIMER && !ValidTime) || enabledChannels_.Count == 0 ? ACQUISITIONSTATE.Disabled : ACQUISITIONSTATE.Idle;
        }

        /// <summary>
        /// EVENT - Show all the measurements boards.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void cb_allMeasurements_Click(object sender, RoutedEventArgs e)
        {
            // The shared static flag lets other code read the choice without a reference to this
            // panel.
            AllMeasurementSelected = cb_allMeasurements.IsChecked.Value;
            OnAllMeasurementsSelected?.Invoke(cb_allMeasurements.IsChecked.Value);
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Group value 0, EMULATOR_FEC and FEC skip the channel reset and only increment
            // LoadedCount.
            if ((sender as BaseGraphControlPanel).GroupId != 0 && (sender as BaseGraphControlPanel).GroupId != MEASUREMENTGROUPID.EMULATOR_FEC && (sender as BaseGraphControlPanel).GroupId != MEASUREMENTGROUPID.FEC)
            {
                if(GroupId==MEASUREMENTGROUPID.JTOL || GroupId==MEASUREMENTGROUPID.ITOL)
                {
                    // The all-channels box is hidden for JTOL and ITOL, which allow only single
                    // channels or pairs.
                    AllChannelsVis = false;
                }
                else
                {
                    AllChannelsVis = true;
                }
                // Only the first load resets the selection; later loads return before LoadedCount
                // is incremented.
                if (LoadedCount < 1)
                {
                    // Clear bypasses the setter, so the empty list passed to UpdateEnabledChannels
                    // is what reassigns EnabledChannels, unchecks every box and leaves the state
                    // Disabled.
                    this.EnabledChannels.Clear();
                    UpdateEnabledChannels(EnabledChannels.ToList());
                    OnChannelSelection?.Invoke(combineChannels, EnabledChannels.ToList());
                }
                else
                {
                    return;
                }
            }
            LoadedCount++;
        }
    }
}
