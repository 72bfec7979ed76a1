/*
 * Shows five monitored readings (temperature, supply and three auxiliary values) as text, each
 * with a coloured ellipse and a short label giving its alarm or warning status. The text
 * properties pass straight through to the named text elements and keep no copy of their own. Each
 * reading also has five flag properties. A setter always stores its flag, but it repaints the
 * ellipse and label only when the flag is true, so the display shows whichever true setter ran
 * last. Warning setters are skipped while the alarm flag on the same side is true, so a caller
 * must set that alarm flag back to false before the warning can show.
 */
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for MonitorControl.xaml
    /// </summary>
    public partial class MonitorControl : UserControl
    {
        public MonitorControl()
        {
            // InitializeComponent creates the named elements (temp_txt, temp_ellipse, temp_label
            // and the rest for each reading), and every property below reads or writes them
            // directly.
            InitializeComponent();
        }

        /// <summary>
        /// No field backs this property, so the getter returns whatever temp_txt currently shows,
        /// including text that the XAML gave it.
        /// </summary>
        public string MonitorTemp
        {
            get { return temp_txt.Text; }
            set { temp_txt.Text = value; }
        }

        /// <summary>
        /// The value is shown exactly as given. No formatting, unit or range check is applied here.
        /// </summary>
        public string MonitorSupply
        {
            get { return supply_txt.Text; }
            set { supply_txt.Text = value; }
        }

        /// <summary>
        /// This is a pass-through to aux1_txt. Setting this text never touches aux1_ellipse or
        /// aux1_label; the status colour changes only through the Aux1 flag setters.
        /// </summary>
        public string MonitorAUX1
        {
            get { return aux1_txt.Text; }
            set { aux1_txt.Text = value; }
        }

        /// <summary>
        /// This is a pass-through to aux2_txt and is independent of the Aux2 flags below.
        /// </summary>
        public string MonitorAUX2
        {
            get { return aux2_txt.Text; }
            set { aux2_txt.Text = value; }
        }

        /// <summary>
        /// This is a pass-through to aux3_txt and is independent of the Aux3 flags below.
        /// </summary>
        public string MonitorAUX3
        {
            get { return aux3_txt.Text; }
            set { aux3_txt.Text = value; }
        }

        #region Temperature Alarm states

        /// <summary>
        /// Every backing flag starts false, so until some setter is called with true, the ellipse
        /// and label keep whatever look the XAML gives them.
        /// </summary>
        private bool monitorTempLowAlarmState_ = false;
        /// <summary>
        /// Setting true paints temp_ellipse red and writes "LA" into the label. Setting false only
        /// clears the flag, and the red "LA" stays until another temperature setter is called with
        /// true. For example, LowAlarm=true and then LowAlarm=false leave red "LA" on screen while
        /// this getter returns false.
        /// </summary>
        public bool MonitorTempLowAlarmState
        {
            get { return monitorTempLowAlarmState_; }
            set
            {
                monitorTempLowAlarmState_ = value;
                if (monitorTempLowAlarmState_ == true)
                {
                    temp_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    // The label colour is taken from the theme in force at this call. If
                    // Appearance.DarkTheme changes later, this label keeps its old colour until
                    // the next repaint.
                    if (Appearance.DarkTheme == true)
                    {
                        temp_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        // The light theme uses a dark grey brush (60, 60, 60) that is built anew
                        // on every repaint rather than shared.
                        temp_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    temp_label.Content = "LA";
                }
            }
        }

        private bool monitorTempHighAlarmState_ = false;
        /// <summary>
        /// This setter does not check the other flags. A high alarm overwrites any warning or
        /// normal display, and any later true setter for this reading overwrites it in turn,
        /// including Normal.
        /// </summary>
        public bool MonitorTempHighAlarmState
        {
            get { return monitorTempHighAlarmState_; }
            set
            {
                monitorTempHighAlarmState_ = value;
                // The high warning setter reads this flag. It must be set back to false before a
                // later high warning can be shown.
                if (monitorTempHighAlarmState_ == true)
                {
                    temp_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        temp_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        temp_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    temp_label.Content = "HA";
                }
            }
        }

        private bool monitorTempNormalState_ = false;
        /// <summary>
        /// Normal does not clear the alarm or warning flags. For example, HighAlarm=true then
        /// Normal=true shows green "N", but a later HighWarning=true is still ignored because the
        /// high alarm flag is still true.
        /// </summary>
        public bool MonitorTempNormalState
        {
            get { return monitorTempNormalState_; }
            set
            {
                monitorTempNormalState_ = value;
                if (monitorTempNormalState_ == true)
                {
                    temp_ellipse.Fill = System.Windows.Media.Brushes.Green;
                    if (Appearance.DarkTheme == true)
                    {
                        temp_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        temp_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    temp_label.Content = "N";
                }
            }
        }

        private bool monitorTempLowWarningState_ = false;
        /// <summary>
        /// Orange "LW" appears only while the low alarm flag is false; the high alarm flag is not
        /// consulted. For example, HighAlarm=true followed by LowWarning=true replaces the red "HA"
        /// with an orange "LW".
        /// </summary>
        public bool MonitorTempLowWarningState
        {
            get { return monitorTempLowWarningState_; }
            set
            {
                monitorTempLowWarningState_ = value;
                // This test reads the stored low alarm flag, so both call orders end on the alarm
                // while both flags are true. Warning then alarm paints orange "LW" and then red
                // "LA". Alarm then warning skips the repaint and red "LA" stays.
                if ((monitorTempLowWarningState_ == true)&&(monitorTempLowAlarmState_ == false))
                {
                    temp_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        temp_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        temp_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    temp_label.Content = "LW";
                }
            }
        }

        private bool monitorTempHighWarningState_ = false;
        /// <summary>
        /// This mirrors the low warning: orange "HW" appears unless the high alarm flag is already
        /// true. A true low alarm does not block it, so LowAlarm=true followed by HighWarning=true
        /// shows orange "HW".
        /// </summary>
        public bool MonitorTempHighWarningState
        {
            get { return monitorTempHighWarningState_; }
            set
            {
                monitorTempHighWarningState_ = value;
                if ((monitorTempHighWarningState_ == true)&&(monitorTempHighAlarmState_ == false))
                {
                    temp_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        temp_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        temp_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    temp_label.Content = "HW";
                }
            }
        }

        #endregion

        #region Supply Alarm States

        private bool monitorSupplyLowAlarmState_ = false;
        /// <summary>
        /// The supply reading follows the same rules as temperature but paints only supply_ellipse
        /// and supply_label, so the two readings' indicators never affect each other.
        /// </summary>
        public bool MonitorSupplyLowAlarmState
        {
            get { return monitorSupplyLowAlarmState_; }
            set
            {
                monitorSupplyLowAlarmState_ = value;
                // Only a true value repaints. A false value leaves the supply indicator as it was
                // while the getter reports false.
                if (monitorSupplyLowAlarmState_ == true)
                {
                    supply_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        supply_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        supply_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    supply_label.Content = "LA";
                }
            }
        }

        private bool monitorSupplyHighAlarmState_ = false;
        /// <summary>
        /// Both alarm setters use the same red, so only the label text, "LA" or "HA", tells a low
        /// supply alarm from a high one.
        /// </summary>
        public bool MonitorSupplyHighAlarmState
        {
            get { return monitorSupplyHighAlarmState_; }
            set
            {
                monitorSupplyHighAlarmState_ = value;
                if (monitorSupplyHighAlarmState_ == true)
                {
                    supply_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        supply_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        supply_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    supply_label.Content = "HA";
                }
            }
        }

        private bool monitorSupplyNormalState_ = false;
        /// <summary>
        /// Green "N" is drawn whenever this is set true, even if a supply alarm flag is still set,
        /// and the getters of those flags keep returning true.
        /// </summary>
        public bool MonitorSupplyNormalState
        {
            get { return monitorSupplyNormalState_; }
            set
            {
                monitorSupplyNormalState_ = value;
                if (monitorSupplyNormalState_ == true)
                {
                    supply_ellipse.Fill = System.Windows.Media.Brushes.Green;
                    if (Appearance.DarkTheme == true)
                    {
                        supply_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        supply_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    supply_label.Content = "N";
                }
            }
        }

        private bool monitorSupplyLowWarningState_ = false;
        /// <summary>
        /// Only monitorSupplyLowAlarmState_ blocks this setter. For example, LowAlarm=true, then
        /// LowAlarm=false, then LowWarning=true shows orange "LW", because the alarm flag was
        /// cleared in between.
        /// </summary>
        public bool MonitorSupplyLowWarningState
        {
            get { return monitorSupplyLowWarningState_; }
            set
            {
                monitorSupplyLowWarningState_ = value;
                if ((monitorSupplyLowWarningState_ == true)&&(monitorSupplyLowAlarmState_ == false))
                {
                    supply_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        supply_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        supply_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    supply_label.Content = "LW";
                }
            }
        }

        private bool monitorSupplyHighWarningState_ = false;
        /// <summary>
        /// The flag is written before it is tested, so the getter returns the new value even when
        /// the display was left unchanged because the high alarm is active.
        /// </summary>
        public bool MonitorSupplyHighWarningState
        {
            get { return monitorSupplyHighWarningState_; }
            set
            {
                monitorSupplyHighWarningState_ = value;
                if ((monitorSupplyHighWarningState_ == true)&&(monitorSupplyHighAlarmState_ == false))
                {
                    supply_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        supply_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        supply_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    supply_label.Content = "HW";
                }
            }
        }

        #endregion

        #region Transceiver Aux1 alarm states

        private bool monitorAUX1LowAlarmState_ = false;
        /// <summary>
        /// The first auxiliary reading uses the same five-flag scheme. These flags affect only
        /// aux1_ellipse and aux1_label and have no link to the text in aux1_txt.
        /// </summary>
        public bool MonitorAUX1LowAlarmState
        {
            get { return monitorAUX1LowAlarmState_; }
            set
            {
                monitorAUX1LowAlarmState_ = value;
                if (monitorAUX1LowAlarmState_ == true)
                {
                    aux1_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    // White text is used with the dark theme and grey (60, 60, 60) otherwise. The
                    // theme is read again on every repaint.
                    if (Appearance.DarkTheme == true)
                    {
                        aux1_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux1_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux1_label.Content = "LA";
                }
            }
        }

        private bool monitorAUX1HighAlarmState_ = false;
        /// <summary>
        /// This paints red "HA". Setting it true twice in a row just repaints the same state.
        /// </summary>
        public bool MonitorAUX1HighAlarmState
        {
            get { return monitorAUX1HighAlarmState_; }
            set
            {
                monitorAUX1HighAlarmState_ = value;
                if (monitorAUX1HighAlarmState_ == true)
                {
                    aux1_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        aux1_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux1_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux1_label.Content = "HA";
                }
            }
        }

        private bool monitorAUX1NormalState_ = false;
        /// <summary>
        /// A repaint to green "N" also resets the label colour from the current theme.
        /// </summary>
        public bool MonitorAUX1NormalState
        {
            get { return monitorAUX1NormalState_; }
            set
            {
                monitorAUX1NormalState_ = value;
                if (monitorAUX1NormalState_ == true)
                {
                    aux1_ellipse.Fill = System.Windows.Media.Brushes.Green;
                    if (Appearance.DarkTheme == true)
                    {
                        aux1_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux1_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux1_label.Content = "N";
                }
            }
        }

        private bool monitorAUX1LowWarningState_ = false;
        /// <summary>
        /// The low warning for the first auxiliary reading is suppressed while its low alarm flag
        /// is true, whatever the high flags hold.
        /// </summary>
        public bool MonitorAUX1LowWarningState
        {
            get { return monitorAUX1LowWarningState_; }
            set
            {
                monitorAUX1LowWarningState_ = value;
                if ((monitorAUX1LowWarningState_ == true)&&(monitorAUX1LowAlarmState_ == false))
                {
                    aux1_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        aux1_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux1_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux1_label.Content = "LW";
                }
            }
        }

        private bool monitorAUX1HighWarningState_ = false;
        /// <summary>
        /// This high warning counterpart checks only monitorAUX1HighAlarmState_.
        /// </summary>
        public bool MonitorAUX1HighWarningState
        {
            get { return monitorAUX1HighWarningState_; }
            set
            {
                monitorAUX1HighWarningState_ = value;
                if ((monitorAUX1HighWarningState_ == true)&&(monitorAUX1HighAlarmState_ == false))
                {
                    aux1_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        aux1_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux1_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux1_label.Content = "HW";
                }
            }
        }

        #endregion

        #region Transceiver Aux2 alarm states

        private bool monitorAUX2LowAlarmState_ = false;
        /// <summary>
        /// The second auxiliary reading uses the same scheme and draws on aux2_ellipse and
        /// aux2_label.
        /// </summary>
        public bool MonitorAUX2LowAlarmState
        {
            get { return monitorAUX2LowAlarmState_; }
            set
            {
                monitorAUX2LowAlarmState_ = value;
                if (monitorAUX2LowAlarmState_ == true)
                {
                    aux2_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        aux2_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux2_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux2_label.Content = "LA";
                }
            }
        }

        private bool monitorAUX2HighAlarmState_ = false;
        /// <summary>
        /// For example, HighWarning=true shows orange "HW", HighAlarm=true then turns it red "HA",
        /// and a second HighWarning=true leaves it red.
        /// </summary>
        public bool MonitorAUX2HighAlarmState
        {
            get { return monitorAUX2HighAlarmState_; }
            set
            {
                monitorAUX2HighAlarmState_ = value;
                if (monitorAUX2HighAlarmState_ == true)
                {
                    aux2_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        aux2_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux2_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux2_label.Content = "HA";
                }
            }
        }

        private bool monitorAUX2NormalState_ = false;
        /// <summary>
        /// Normal=false changes nothing visible. To leave green, a caller must set another Aux2
        /// flag true.
        /// </summary>
        public bool MonitorAUX2NormalState
        {
            get { return monitorAUX2NormalState_; }
            set
            {
                monitorAUX2NormalState_ = value;
                if (monitorAUX2NormalState_ == true)
                {
                    aux2_ellipse.Fill = System.Windows.Media.Brushes.Green;
                    if (Appearance.DarkTheme == true)
                    {
                        aux2_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux2_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux2_label.Content = "N";
                }
            }
        }

        private bool monitorAUX2LowWarningState_ = false;
        /// <summary>
        /// The orange "LW" for the second auxiliary reading is skipped while
        /// monitorAUX2LowAlarmState_ is true.
        /// </summary>
        public bool MonitorAUX2LowWarningState
        {
            get { return monitorAUX2LowWarningState_; }
            set
            {
                monitorAUX2LowWarningState_ = value;
                if ((monitorAUX2LowWarningState_ == true)&&(monitorAUX2LowAlarmState_ == false))
                {
                    aux2_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        aux2_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux2_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux2_label.Content = "LW";
                }
            }
        }

        private bool monitorAUX2HighWarningState_ = false;
        /// <summary>
        /// The orange "HW" for the second auxiliary reading is skipped while
        /// monitorAUX2HighAlarmState_ is true.
        /// </summary>
        public bool MonitorAUX2HighWarningState
        {
            get { return monitorAUX2HighWarningState_; }
            set
            {
                monitorAUX2HighWarningState_ = value;
                if ((monitorAUX2HighWarningState_ == true)&&(monitorAUX2HighAlarmState_ == false))
                {
                    aux2_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        aux2_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux2_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux2_label.Content = "HW";
                }
            }
        }

        #endregion

        #region Transceiver Aux3 alarm states

        private bool monitorAUX3LowAlarmState_ = false;
        /// <summary>
        /// The third auxiliary reading uses the same scheme and draws on aux3_ellipse and
        /// aux3_label.
        /// </summary>
        public bool MonitorAUX3LowAlarmState
        {
            get { return monitorAUX3LowAlarmState_; }
            set
            {
                monitorAUX3LowAlarmState_ = value;
                if (monitorAUX3LowAlarmState_ == true)
                {
                    aux3_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        aux3_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux3_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux3_label.Content = "LA";
                }
            }
        }

        private bool monitorAUX3HighAlarmState_ = false;
        /// <summary>
        /// This red "HA" replaces any Aux3 display. Clearing it later needs both HighAlarm=false
        /// and a true setter to change the picture.
        /// </summary>
        public bool MonitorAUX3HighAlarmState
        {
            get { return monitorAUX3HighAlarmState_; }
            set
            {
                monitorAUX3HighAlarmState_ = value;
                if (monitorAUX3HighAlarmState_ == true)
                {
                    aux3_ellipse.Fill = System.Windows.Media.Brushes.Red;
                    if (Appearance.DarkTheme == true)
                    {
                        aux3_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux3_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux3_label.Content = "HA";
                }
            }
        }

        private bool monitorAUX3NormalState_ = false;
        /// <summary>
        /// This sets green "N" without touching any Aux3 alarm or warning flag.
        /// </summary>
        public bool MonitorAUX3NormalState
        {
            get { return monitorAUX3NormalState_; }
            set
            {
                monitorAUX3NormalState_ = value;
                if (monitorAUX3NormalState_ == true)
                {
                    aux3_ellipse.Fill = System.Windows.Media.Brushes.Green;
                    if (Appearance.DarkTheme == true)
                    {
                        aux3_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux3_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux3_label.Content = "N";
                }
            }
        }

        private bool monitorAUX3LowWarningState_ = false;
        public bool MonitorAUX3LowWarningState
        {
            get { return monitorAUX3LowWarningState_; }
            set
            {
                monitorAUX3LowWarningState_ = value;
                // The two operands are written in the other order from the other readings, which
                // gives the same result because both are plain field reads.
                if ((monitorAUX3LowAlarmState_ == false) && (monitorAUX3LowWarningState_ == true))
                {
                    aux3_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        aux3_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux3_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux3_label.Content = "LW";
                }
            }
        }

        private bool monitorAUX3HighWarningState_ = false;
        public bool MonitorAUX3HighWarningState
        {
            get { return monitorAUX3HighWarningState_; }
            set
            {
                monitorAUX3HighWarningState_ = value;
                // This is the last of the 25 status flags. It shows orange "HW" unless
                // monitorAUX3HighAlarmState_ is true.
                if ((monitorAUX3HighAlarmState_ == false) && (monitorAUX3HighWarningState_ == true))
                {
                    aux3_ellipse.Fill = System.Windows.Media.Brushes.Orange;
                    if (Appearance.DarkTheme == true)
                    {
                        aux3_label.Foreground = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        aux3_label.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(60, 60, 60));
                    }
                    aux3_label.Content = "HW";
                }
            }
        }

        #endregion

    }
}
