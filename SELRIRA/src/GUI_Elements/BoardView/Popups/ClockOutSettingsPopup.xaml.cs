namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    using IXROREL.BERT2;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;

    public partial class ClockOutSettingsPopup : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Backing field for ClkModeIsMonClk, whose value drives the WarningMsg grid through
        /// BoolToVis.
        /// </summary>
        private bool _clkModeIsMonClk = false;
        /// <summary>
        /// Refers to the output mode of the bert
        /// </summary>
        public static readonly Dictionary<CLOCKMODE, AliasedNameKey> ModesMapping = new Dictionary<CLOCKMODE, AliasedNameKey>
        {
            {CLOCKMODE.Internal, new AliasedNameKey("RefClk")},
            { CLOCKMODE.Monitor, new AliasedNameKey("Monitor", "Mon Ch1-4") },
            { CLOCKMODE.Monitor5_8, new AliasedNameKey("Mon Ch5-8" ) },
            { CLOCKMODE.External, new AliasedNameKey("EXTERNAL") },
            { CLOCKMODE.CDR, new AliasedNameKey("CDR") },
            { CLOCKMODE.CDR_5_8, new AliasedNameKey("CDR ch5-8") },
            { CLOCKMODE.MonClock, new AliasedNameKey("CleanClk") }
        };

        /// <summary>
        /// Maps a divider combo position to the CDR divider it shows, doubling from 32: position 3
        /// shows 256 and position 7 shows 4096.
        /// </summary>
        private readonly Dictionary<int, int> CDRDividersMapping = new Dictionary<int, int>()
        {
            {0, 32},
            {1, 64},
            {2, 128},
            {3, 256},
            {4, 512},
            {5, 1024},
            {6, 2048},
            {7, 4096}
        };

        /// <summary>
        /// Maps a channel index to its receive channel name, index 0 being RX1. The values in
        /// ClkOutChannelSource are looked up here, so they must lie in 0 to 7.
        /// </summary>
        private readonly Dictionary<int, string> CDRDividersChannelSourceMapping = new Dictionary<int, string>()
        {
            {0, "RX1" },
            {1, "RX2" },
            {2, "RX3" },
            {3, "RX4" },
            {4, "RX5" },
            {5, "RX6" },
            {6, "RX7" },
            {7, "RX8" }
        };

        /// <summary>
        /// Mappings from dividing to outputting mode
        /// </summary>
        private Dictionary<CLOCKMODE, int[]> clkOutModesMappings_ = new Dictionary<CLOCKMODE, int[]>();
        /// <summary>
        /// Channel indexes offered as CDR sources, in the order the channel combo lists them.
        /// </summary>
        private List<int> clkOutChannelSource_ = new List<int>();
        /// <summary>
        /// Whether we're allowed to configure mon channels
        /// </summary>
        protected bool multiMon_ = false;

        /// <summary>
        /// Which mapping is applicable (based on max support channels
        /// </summary>
        protected static int mappingIndex_ = 0;

        public bool ClkModeIsMonClk
        {
            get => _clkModeIsMonClk;
            // The value is stored only when the board reports device ID 4639. On any other board
            // the set is ignored and no PropertyChanged is raised.
            set 
            {
                //Set to true only if spica
                if(MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 4639)
                {
                    _clkModeIsMonClk = value;
                    OnPropertyChanged("ClkModeIsMonClk");
                }
            }
        }
        /// <summary>
        /// Gets/sets whether we are supports multiple monitor channels
        /// </summary>
        public bool SupportsMultiMonitors
        {
            get => multiMon_;
            set
            {
                multiMon_ = value;
                // mappingIndex_ is static, so this changes the index seen by every popup instance,
                // not only this one.
                mappingIndex_ = multiMon_ ? 1 : 0;
            }
        }

        /// <summary>
        /// Gets/sets the dictionary of which clock dividers and modes are supported by the BERT
        /// </summary>
        public Dictionary<CLOCKMODE, int[]> ClkOutModesMappings
        {
            // Returns a shallow copy, so adding or removing modes on it doesn't affect the popup,
            // but the divider arrays are shared. Every read allocates a new dictionary.
            get => new Dictionary<CLOCKMODE,int[]>(clkOutModesMappings_);
            set
            {
                // Copied on set, so later changes to the caller's dictionary aren't seen, and a
                // null value throws ArgumentNullException. A null array for a mode means that mode
                // takes no divider.
                clkOutModesMappings_ = new Dictionary<CLOCKMODE, int[]>(value);
            }
        }
        /// <summary>
        /// Out clock sources (for CDR ch5-8)
        /// </summary>
        public List<int> ClkOutChannelSource
        {
            get => new List<int>(clkOutChannelSource_);
            set
            {
                // Copied on set, so a null list throws ArgumentNullException.
                clkOutChannelSource_ = new List<int>(value);
            }
        }
        /// <summary>
        /// Gets/sets the current clock mode
        /// </summary>
        public CLOCKMODE ClockOutMode { get => currentMode_; set => currentMode_ = value; }
        /// <summary>
        /// Gets/sets the current clock mode divider
        /// </summary>
        public int ClockOutDivider { get => currentDiv_; set => currentDiv_ = value; }
        /// <summary>
        /// Gets/sets the current clock mode source
        /// </summary>
        public int ClockOutChannelSource { get => channelSource_; set => channelSource_ = value; } 
        /// <summary>
        /// True shows the channel source picker for CDR and hides the recalibration warning. False
        /// shows the warning and sends channel source 0.
        /// </summary>
        public bool ChannelSourceAvailability { get => channelSourceAvailability_; set => channelSourceAvailability_ = value; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Event fired when the outputmode is set
        /// </summary>
        public event SetClockOutModeHandler OnClockOutChange;

        /// <summary>
        /// Current clock mode
        /// </summary>
        private CLOCKMODE currentMode_ = CLOCKMODE.Internal;
        /// <summary>
        /// Current clock mode divider
        /// </summary>
        private int currentDiv_ = 1;
		
		/// <summary>
		/// Used as a position in ClkOutChannelSource when selecting in the channel combo, not as a
		/// channel number.
		/// </summary>
		private int channelSource_;

        /// <summary>
        /// Indicate channel source of Mon Clock is available for update but still warn user about need to recalibrate
        /// </summary>
        private bool channelSourceAvailability_ = false;

        /// <summary>
        /// Creates a new clock output popup instance
        /// </summary>
        public ClockOutSettingsPopup()
        {
            InitializeComponent();
            // Points the XAML at this control's own properties, which the ClkModeIsMonClk binding
            // needs.
            DataContext = this;
        }

        /// <summary>
        /// Called when we want to set the clockout mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_apply_clockOut_Click(object sender, RoutedEventArgs e)
        {
            //Set the out mode based on the description mapping
            ComboBox selectedCB = this.cb_ClkOutMode;

            if (selectedCB != null && selectedCB.SelectedItem != null)
            {
    
                string selectedDesc = (string)selectedCB.SelectedItem;

                //Now lets find out which one it refers to in our mappings
                int userDescriptionIndex = -1;
                // The first entry whose primary name matches wins, so names must stay unique
                // across ModesMapping.
                for (int i = 0; i < ModesMapping.Count; ++i)
                {
                    AliasedNameKey desc = ModesMapping.ElementAt(i).Value;
                    if (desc.Equals(selectedDesc))
                    {
                        userDescriptionIndex = i;
                        break;
                    }
                }

                //Didn't find a mode with that name
                if (userDescriptionIndex == -1)
                {
                    return;
                }

                // ElementAt walks the same enumeration as the loop, so the index maps back to the
                // matched entry's key.
                CLOCKMODE selectedMode = ModesMapping.ElementAt(userDescriptionIndex).Key;

                // Any exception here abandons the apply silently and raises no event. Examples are
                // a mode missing from ClkOutModesMappings or a divider item that isn't an int.
                try
                {
                    //Now depending on what configured mode this is, find the value needed for the device
                    int divider = 1;
                    // Stays 0, the index of RX1, unless the mode is CDR and
                    // ChannelSourceAvailability is true.
                    int userSelectedDividerChannelSource = 0;
                    //We might need to divide?
                    int index = 0;
                    int[] lastConfigModeValues = ClkOutModesMappings[selectedMode];
                    int[] clockOutChannelSources = ClkOutChannelSource.ToArray();
                    // A null array means the mode takes no divider, so 1 is sent.
                    if (lastConfigModeValues != null)
                    {
                        //Depends on what we want dividing, we need a valid dividing setting
                        if (cb_ClkOutDividers.SelectedIndex == -1)
                        {
                            return;
                        }
                        int userSelectedDivider = 0;

                        //if CDR then set the decimal dividers
                        if (selectedMode == CLOCKMODE.CDR)
                        {
                            // The CDR combo shows converted dividers, so the selection is checked
                            // against the decimal values rather than the stored 0 to 7 positions.
                            lastConfigModeValues = new int[] { 32, 64, 128, 256, 512, 1024, 2048, 4096 };
                            userSelectedDivider = (int)cb_ClkOutDividers.SelectedItem;

                            //Get channel source from User selection
                            if (ChannelSourceAvailability)
                            {
                                // When no name matches, for example when nothing is selected,
                                // FirstOrDefault yields key 0, so RX1 is tried.
                                userSelectedDividerChannelSource = CDRDividersChannelSourceMapping.FirstOrDefault(v => v.Value == (string)cb_clkOutChannelSource.SelectedItem).Key;
                                
                                //If channelsource doesnt exist inside the list of available channel source dont proceed and return
                                if(Array.IndexOf(clockOutChannelSources, userSelectedDividerChannelSource) == -1)
                                {
                                    return;
                                }
                            }

                            // The index only confirms that the value is listed. The device gets
                            // the value itself, e.g. 256 rather than 3.
                            index = Array.IndexOf(lastConfigModeValues, userSelectedDivider);
                            //invalid 
                            if (index == -1)
                            {
                                return;
                            }
                        }
                        else
                        {
                            userSelectedDivider = (int)cb_ClkOutDividers.SelectedItem;
                            //Now convert our local value to actual
                            index = Array.IndexOf(lastConfigModeValues, userSelectedDivider);
                            //Didn't find it?
                            if (index == -1)
                            {
                                return;
                            }
                        }

                        //Now convert that index to the value we'll send to the device
                        divider = userSelectedDivider;
                        
                    }

                    // Zero-based, so Ch1 gives 0. Stays 0 when no button is checked or the board
                    // is not Spica.
                    int monitorChannelToConfigure = 0;

                    if (BaseBoardGUI.isSpica)
                    {
                        // The buttons share one radio group, so at most one of these checks is
                        // true.
                        if (chk_1.IsChecked == true)
                        {
                            monitorChannelToConfigure = 0;
                        }

                        if (chk_2.IsChecked == true)
                        {
                            monitorChannelToConfigure = 1;
                        }

                        if (chk_3.IsChecked == true)
                        {
                            monitorChannelToConfigure = 2;
                        }
                        if (chk_4.IsChecked == true)
                        {
                            monitorChannelToConfigure = 3;
                        }
                        if (chk_5.IsChecked == true)
                        {
                            monitorChannelToConfigure = 4;
                        }
                        if (chk_6.IsChecked == true)
                        {
                            monitorChannelToConfigure = 5;
                        }
                        if (chk_7.IsChecked == true)
                        {
                            monitorChannelToConfigure = 6;
                        }
                        if (chk_8.IsChecked == true)
                        {
                            monitorChannelToConfigure = 7;
                        }

                    }

                    // Reached only when the mode, divider and channel source have all passed their
                    // checks. With no subscriber, nothing happens.
                    OnClockOutChange?.Invoke(selectedMode, divider, userSelectedDividerChannelSource, monitorChannelToConfigure);
                }
                catch (Exception)
                {
                    //Don't do anything if fails
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree. Repopulating each
            // time is harmless because PopulateClkOutModes clears the combo first.
            PopulateClkOutModes();
        }

        /// <summary>
        /// Populates the clock out mode from where we are
        /// </summary>
        public void PopulateClkOutModes()
        {
            //First clear it of all previous options
            cb_ClkOutMode.Items.Clear();
            
            // Only modes present in ClkOutModesMappings are offered, in its enumeration order.
            foreach (CLOCKMODE outMode in ClkOutModesMappings.Keys)
            {
                int index = cb_ClkOutMode.Items.Add(ModesMapping[outMode].GetValue(SupportsMultiMonitors));
                //If thats our current mode, set us to that
                if (outMode == ClockOutMode)
                {
                    // Setting this raises cb_ClkOutMode_SelectionChanged at once. That handler
                    // fills the divider and channel combos, which the CDR block below then selects
                    // in.
                    cb_ClkOutMode.SelectedIndex = index;
                }
            }

            if (ClockOutMode == CLOCKMODE.CDR)
            {
                // Reverse lookup from divider to combo position, e.g. 1024 gives 5. An unlisted
                // divider gives position 0, i.e. 32. This assumes the CDR array lists 0 to 7 in
                // order.
                cb_ClkOutDividers.SelectedIndex = CDRDividersMapping.FirstOrDefault(v => v.Value == ClockOutDivider).Key;
                // A position in the channel combo, which follows the order of ClkOutChannelSource.
                cb_clkOutChannelSource.SelectedIndex = ClockOutChannelSource;
            }
        }

        /// <summary>
        /// Called when we want to change what clock out mode we are at
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_ClkOutMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the items in PopulateClkOutModes also raises this event with no selection,
            // hence the null checks.
            ComboBox selectedCB = sender as ComboBox;

            //New Spica UI
            if (selectedCB.SelectedItem != null && BaseBoardGUI.isSpica)
            {
 
                // Compares against the display strings, so these must match the ModesMapping
                // names. When Monitor is shown under its primary name, all buttons are hidden.
                if (selectedCB.SelectedItem.Equals("Mon Ch1-4"))
                {
                    chk_1.Visibility = System.Windows.Visibility.Visible;
                    chk_2.Visibility = System.Windows.Visibility.Visible;
                    chk_3.Visibility = System.Windows.Visibility.Visible;
                    chk_4.Visibility = System.Windows.Visibility.Visible;
                    chk_5.Visibility = System.Windows.Visibility.Collapsed;
                    chk_6.Visibility = System.Windows.Visibility.Collapsed;
                    chk_7.Visibility = System.Windows.Visibility.Collapsed;
                    chk_8.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (selectedCB.SelectedItem.Equals("Mon Ch5-8"))
                {
                    chk_1.Visibility = System.Windows.Visibility.Collapsed;
                    chk_2.Visibility = System.Windows.Visibility.Collapsed;
                    chk_3.Visibility = System.Windows.Visibility.Collapsed;
                    chk_4.Visibility = System.Windows.Visibility.Collapsed;
                    chk_5.Visibility = System.Windows.Visibility.Visible;
                    chk_6.Visibility = System.Windows.Visibility.Visible;
                    chk_7.Visibility = System.Windows.Visibility.Visible;
                    chk_8.Visibility = System.Windows.Visibility.Visible;
                }
                else 
                {
                    chk_1.Visibility = System.Windows.Visibility.Collapsed;
                    chk_2.Visibility = System.Windows.Visibility.Collapsed;
                    chk_3.Visibility = System.Windows.Visibility.Collapsed;
                    chk_4.Visibility = System.Windows.Visibility.Collapsed;
                    chk_5.Visibility = System.Windows.Visibility.Collapsed;
                    chk_6.Visibility = System.Windows.Visibility.Collapsed;
                    chk_7.Visibility = System.Windows.Visibility.Collapsed;
                    chk_8.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            //Set the out mode based on the description mapping
            if (selectedCB != null && selectedCB.SelectedItem != null)
            {
                string selectedDesc = (string)selectedCB.SelectedItem;

                //Now lets find out which one it refers to in our mappings
                int userDescriptionIndex = -1;
                // Both the primary name and the second alias resolve to the mode, whichever form
                // the combo shows.
                for (int i = 0; i < ModesMapping.Count; ++i)
                {
                    AliasedNameKey desc = ModesMapping.ElementAt(i).Value;
                    if (desc.Equals(selectedDesc))
                    {
                        userDescriptionIndex = i;
                        break;
                    }
                    if (desc.SecondAliasKey != null && desc.SecondAliasKey.Equals(selectedDesc))
                    {
                        userDescriptionIndex = i;
                        break;
                    }
                }

                //Didn't find a mode with that name
                if (userDescriptionIndex == -1)
                {
                    return;
                }

                CLOCKMODE selectedMode = ModesMapping.ElementAt(userDescriptionIndex).Key;

                // An exception here, such as a CDR entry outside 0 to 7, is ignored and leaves the
                // controls partly updated.
                try
                {
                    //Get the valid dividers for this mode
                    int[] validValues = ClkOutModesMappings[selectedMode];
                    // A null array hides the divider controls, and applying that mode then sends
                    // divider 1.
                    Visibility dividersVisibility = validValues != null ? Visibility.Visible : Visibility.Collapsed;
                    Visibility warningImageVis = selectedMode == CLOCKMODE.CDR ? Visibility.Visible : Visibility.Collapsed;
    
                    //And show or hide the dividers
                    cb_ClkOutDividers.Visibility = dividersVisibility;
                    tb_ClkOutDivider.Visibility = dividersVisibility;
                    // The warning and the channel picker never show together. The warning appears
                    // for CDR only when the channel source can't be chosen.
                    warningImage.Visibility = !ChannelSourceAvailability ? warningImageVis: Visibility.Collapsed;
                    txt_warning.Visibility = !ChannelSourceAvailability ? warningImageVis : Visibility.Collapsed;

                    tb_clkOutChannelSource.Visibility = ChannelSourceAvailability && selectedMode == CLOCKMODE.CDR ? Visibility.Visible : Visibility.Collapsed;
                    cb_clkOutChannelSource.Visibility = ChannelSourceAvailability && selectedMode == CLOCKMODE.CDR ? Visibility.Visible : Visibility.Collapsed;

                    // Clearing resets SelectedIndex to -1, which the fallback below relies on.
                    cb_ClkOutDividers.Items.Clear();
                    cb_clkOutChannelSource.Items.Clear();

                    //Change the label if we are a CleanClk/SPICA
                    if (BaseBoardGUI.isSpica && selectedMode == CLOCKMODE.MonClock)
                    {
                        // Only the label changes; the chosen multiplier is still passed as the
                        // divider argument.
                        tb_ClkOutDivider.Text = "Multiplier";
                    }
                    else
                    {
                        tb_ClkOutDivider.Text = "Divider";
                    }

                    //Will be null if not available
                    if (selectedMode == CLOCKMODE.CDR)
                    {
                        // For CDR the stored values are CDRDividersMapping keys and are shown
                        // converted, e.g. 2 is shown as 128.
                        foreach (int value in validValues)
                        {
                            //Seperate for CDR since we display in the converted format
                            int index = cb_ClkOutDividers.Items.Add(CDRDividersMapping[value]);

                            //And if thats our selected divider, select it
                            if (value == ClockOutDivider)
                            {
                                cb_ClkOutDividers.SelectedIndex = index;
                            }
                        }

                        // Here ClockOutChannelSource is compared with the list position, not the
                        // channel index.
                        for (int i = 0; i < ClkOutChannelSource.Count; ++i)
                        {
                            //Seperate for CDR since we display in the converted format
                            int index = cb_clkOutChannelSource.Items.Add(CDRDividersChannelSourceMapping[ClkOutChannelSource[i]]);

                            //And if thats our selected divider, select it
                            if (ClockOutChannelSource == i)
                            {
                                cb_clkOutChannelSource.SelectedIndex = index;
                            }
                        }
                    }
                    else if (selectedMode != CLOCKMODE.Internal)
                    {
                        // Internal never lists dividers, whatever its array holds.
                        foreach (int value in validValues)
                        {
                            int index = cb_ClkOutDividers.Items.Add(value);
                            
                            //And if thats our selected divider, select it
                            if (value == ClockOutDivider)
                            {
                                cb_ClkOutDividers.SelectedIndex = index;
                            }
                        }
                    }

                    //And select the first if we have one
                    if (cb_ClkOutDividers.SelectedIndex == -1)
                    {
                        // Falls back to the first divider when the current one isn't listed.
                        cb_ClkOutDividers.SelectedIndex = 0;
                    }


                }
                catch (Exception)
                {
                    //Don't do anything if fails
                }

            }
        }
    
    }
}
