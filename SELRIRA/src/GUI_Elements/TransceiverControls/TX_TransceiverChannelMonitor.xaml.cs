/*
 * Shows one transmit channel's live power and bias readings, each with a colored state ellipse,
 * plus four lamps that are either red or gray. The caller picks the channel in the constructor.
 * UpdateMonitorData then reads that index from every per-channel array in a
 * TransceiverMonitorValues object, writes the text fields, and passes the alarm and warning flags
 * through the state properties, whose setters repaint the ellipse and its label. The setters paint
 * only when given true, so the order in which UpdateMonitorData assigns them decides which state
 * is left showing. Loading the control raises OnMonitorStart so a subscriber can start supplying
 * data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for TX_TransceiverChannelMonitor.xaml
    /// </summary>
    public partial class TX_TransceiverChannelMonitor : UserControl, ITransceiverMonitor
    {
        /// <summary>
        /// Takes no arguments, so subscribers get no sender or data, only the signal that the
        /// control has loaded.
        /// </summary>
        public delegate void TransceiverMonitorStartEventHandler();

        public event TransceiverMonitorStartEventHandler OnMonitorStart;

        /// <summary>
        /// Index into every per-channel array of the monitor data. It is not range-checked here, so
        /// an index past an array's end throws when UpdateMonitorData reads it.
        /// </summary>
        private int associatedChannelIndex_;
        public int AssociatedChannelIndex
        {
            get { return associatedChannelIndex_; }
            set { associatedChannelIndex_ = value; }
        }

        /// <summary>
        /// Last flags written by the power state setters. Reads return these, and the warning
        /// setters check the matching alarm field to decide whether to paint.
        /// </summary>
        bool monitorPowerLowAlarmState_;
        bool monitorPowerHighAlarmState_;
        bool monitorPowerNormalState_;
        bool monitorPowerLowWarningState_;
        bool monitorPowerHighWarningState_;

        /// <summary>
        /// Bias versions of the power flags, used the same way by the bias setters.
        /// </summary>
        bool monitorBiasLowAlarmState_;
        bool monitorBiasHighAlarmState_;
        bool monitorBiasNormalState_;
        bool monitorBiasLowWarningState_;
        bool monitorBiasHighWarningState_;


        /// <summary>
        /// Chooses log or linear display of power in UpdateMonitorData. It defaults to log, and a
        /// change only shows on the next update.
        /// </summary>
        private bool isdBm_ = true;

        public TX_TransceiverChannelMonitor(int channelIndex)
        {
            InitializeComponent();
            // Makes XAML bindings inside this control resolve against its own properties.
            this.DataContext = this;
            AssociatedChannelIndex = channelIndex;

        }
        public bool MonitorPowerLowAlarmState
        {
            get
            {
                return monitorPowerLowAlarmState_;
            }
            set
            {

                // The flag is stored even when false, but only true repaints. False leaves
                // whatever an earlier setter painted, which is why UpdateMonitorData sets the
                // normal state last.
                monitorPowerLowAlarmState_ = value;

                if (monitorPowerLowAlarmState_)
                {
                    power_ellipse.Fill = Brushes.Red;

                    // The theme is read on every paint, so a theme switch shows up on the next
                    // update rather than at once.
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        // A new dark grey brush is built on each paint in the light theme.
                        power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    power_ellipse_lbl.Content = "LA";
                }
            }
        }


        public bool MonitorPowerHighAlarmState
        {
            get
            {
                return monitorPowerHighAlarmState_;
            }
            set
            {
                // Paints the same way as the low alarm but with label HA. Whichever alarm setter
                // runs last with true decides the label.
                monitorPowerHighAlarmState_ = value;

                if (monitorPowerHighAlarmState_)
                {
                    power_ellipse.Fill = Brushes.Red;

                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    power_ellipse_lbl.Content = "HA";
                }
            }
        }

        public bool MonitorPowerNormalState
        {
            get
            {
                return monitorPowerNormalState_;
            }
            set
            {
                monitorPowerNormalState_ = value;
                // Paints green with label N. Given false, it paints nothing and leaves the warning
                // or alarm color set just before.
                if (monitorPowerNormalState_)
                {
                    power_ellipse.Fill = Brushes.Green;
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    power_ellipse_lbl.Content = "N";
                }
            }
        }

        public bool MonitorPowerLowWarningState
        {
            get
            {
                return monitorPowerLowWarningState_;
            }
            set
            {
                monitorPowerLowWarningState_ = value;

                // this overrides the "N" normal state indicator, so that warning state is indicated 
                if (monitorPowerLowWarningState_ & !monitorPowerLowAlarmState_)
                {
                    // Reached only when the low alarm flag is clear. That makes this check depend
                    // on MonitorPowerLowAlarmState having been set earlier in the same update.
                    power_ellipse.Fill = Brushes.Orange;
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    power_ellipse_lbl.Content = "LW";
                }
            }
        }

        public bool MonitorPowerHighWarningState
        {
            get
            {
                return monitorPowerHighWarningState_;
            }
            set
            {
                monitorPowerHighWarningState_ = value;

                // this overrides the "N" normal state indicator, so that warning state is indicated 
                if (monitorPowerHighWarningState_ & !monitorPowerHighAlarmState_)
                {
                    // Reached only when the high alarm flag is clear, which UpdateMonitorData sets
                    // before this.
                    power_ellipse.Fill = Brushes.Orange;

                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    power_ellipse_lbl.Content = "HW";
                }
            }
        }

        public bool MonitorBiasLowAlarmState
        {
            get
            {
                return monitorBiasLowAlarmState_;
            }
            set
            {
                monitorBiasLowAlarmState_ = value;

                if (monitorBiasLowAlarmState_)
                {
                    // Mirrors the power setters but paints bias_ellipse and its own label.
                    bias_ellipse.Fill = Brushes.Red;

                    if (Appearance.DarkTheme)
                    {
                        bias_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        bias_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    bias_ellipse_lbl.Content = "LA";
                }
            }
        }


        public bool MonitorBiasHighAlarmState
        {
            get
            {
                return monitorBiasHighAlarmState_;
            }
            set
            {
                monitorBiasHighAlarmState_ = value;

                if (monitorBiasHighAlarmState_)
                {
                    bias_ellipse.Fill = Brushes.Red;
                    if (Appearance.DarkTheme)
                    {
                        bias_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        bias_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    bias_ellipse_lbl.Content = "HA";
                }
            }
        }

        public bool MonitorBiasNormalState
        {
            get
            {
                return monitorBiasNormalState_;
            }
            set
            {
                monitorBiasNormalState_ = value;
                if (monitorBiasNormalState_)
                {
                    bias_ellipse.Fill = Brushes.Green;

                    if (Appearance.DarkTheme)
                    {
                        bias_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        bias_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    bias_ellipse_lbl.Content = "N";
                }
            }
        }

        public bool MonitorBiasLowWarningState
        {
            get
            {
                return monitorBiasLowWarningState_;
            }
            set
            {
                monitorBiasLowWarningState_ = value;

                // this overrides the "N" normal state indicator, so that warning state is indicated 
                if (monitorBiasLowWarningState_ & !monitorBiasLowAlarmState_)
                {
                    // As with power, this is skipped when the low bias alarm is already set, and
                    // UpdateMonitorData assigns that alarm before the warnings.
                    bias_ellipse.Fill = Brushes.Orange;
                    if (Appearance.DarkTheme)
                    {
                        bias_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        bias_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    bias_ellipse_lbl.Content = "LW";
                }
            }
        }

        public bool MonitorBiasHighWarningState
        {
            get
            {
                return monitorBiasHighWarningState_;
            }
            set
            {
                monitorBiasHighWarningState_ = value;

                // this overrides the "N" normal state indicator, so that warning state is indicated 
                if (monitorBiasHighWarningState_ & !monitorBiasHighAlarmState_)
                {
                    // Reached only when the high bias alarm flag is clear.
                    bias_ellipse.Fill = Brushes.Orange;
                    if (Appearance.DarkTheme)
                    {
                        bias_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else
                    {
                        bias_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    bias_ellipse_lbl.Content = "HW";
                }
            }
        }

        public bool IsdBm
        {
            get
            {
                return isdBm_;
            }
            set
            {
                // Does not refresh txt_power. The new display mode appears on the next
                // UpdateMonitorData call.
                isdBm_ = value;
            }
        }

        // Signals the parent to start monitoring
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The null-conditional call makes having no subscriber harmless. WPF can raise Loaded
            // again when the control re-enters the visual tree, which raises this event again.
            this.OnMonitorStart?.Invoke();
        }


        public void UpdateMonitorData(object data)
        {
            // A direct cast, so any object that is not a TransceiverMonitorValues throws
            // InvalidCastException here.
            TransceiverMonitorValues monitorData = (TransceiverMonitorValues)data;

            if (!monitorData.Equals(null))
            {
                // The raw reading is divided by 10000.0. In log mode that ratio goes through
                // 10·log10 and is shown to five decimals, e.g. 5000 → 0.5 → -3.01030, and a
                // reading of 0 yields negative infinity. Linear mode shows the ratio with default
                // formatting, e.g. 5000 → 0.5.
                txt_power.Text = IsdBm ? (10 * Math.Log10((monitorData.txPower[AssociatedChannelIndex] / 10000.0))).ToString("F5") : (monitorData.txPower[AssociatedChannelIndex] / 10000.0).ToString();

                // Alarms are assigned before warnings so that the warning setters see this
                // update's alarm flags when deciding whether to paint orange.
                MonitorPowerHighAlarmState = monitorData.txPowerHA[AssociatedChannelIndex];
                MonitorPowerLowAlarmState = monitorData.txPowerLA[AssociatedChannelIndex];

                MonitorPowerLowWarningState = monitorData.txPowerLW[AssociatedChannelIndex];

                MonitorPowerHighWarningState = monitorData.txPowerHW[AssociatedChannelIndex];

                // Must come after the four flags because it reads the values just stored. It is
                // also the only step that repaints green once every flag has gone back to false.
                MonitorPowerNormalState = !(MonitorPowerHighAlarmState | MonitorPowerLowAlarmState | MonitorPowerLowWarningState | MonitorPowerHighWarningState);


                // Shown as the raw number with no scaling, unlike power.
                txt_bias.Text = monitorData.txBias[AssociatedChannelIndex].ToString();
                MonitorBiasLowAlarmState = monitorData.txBiasLA[AssociatedChannelIndex];
                MonitorBiasHighAlarmState = monitorData.txBiasHA[AssociatedChannelIndex];

                MonitorBiasLowWarningState = monitorData.txBiasLW[AssociatedChannelIndex];

                MonitorBiasHighWarningState = monitorData.txBiasHW[AssociatedChannelIndex];

                // Follows the same ordering rule as power: it must run after the four bias flags.
                MonitorBiasNormalState = !(MonitorBiasLowAlarmState | MonitorBiasHighAlarmState | MonitorBiasLowWarningState | MonitorBiasHighWarningState);

                // normal state
                var gsgreybrush = new RadialGradientBrush();
                // Gray center fading from the midpoint to a dark edge. Both lamp brushes are
                // rebuilt on every update.
                gsgreybrush.GradientStops.Add(new GradientStop(Colors.Gray, 0.5));
                gsgreybrush.GradientStops.Add(new GradientStop(Color.FromRgb(57, 55, 53), 1));

                // error state
                var gsredbrush = new RadialGradientBrush();
                // Red holds out to 0.6 before fading to the same edge color as the gray brush.
                gsredbrush.GradientStops.Add(new GradientStop(Colors.Red, 0.6));
                gsredbrush.GradientStops.Add(new GradientStop(Color.FromRgb(57, 55, 53), 1));

                // Each of the four lamps is red when its flag for this channel is true and gray
                // otherwise. Unlike the state ellipses, they are repainted on every update.
                ellipse_los.Fill = monitorData.txLos[AssociatedChannelIndex] ? gsredbrush : gsgreybrush;

                ellipse_lol.Fill = monitorData.txLol[AssociatedChannelIndex] ? gsredbrush : gsgreybrush;

                ellipse_fault.Fill = monitorData.txFault[AssociatedChannelIndex] ? gsredbrush : gsgreybrush;

                ellipse_stateChange.Fill = monitorData.stateChange[AssociatedChannelIndex] ? gsredbrush : gsgreybrush;
            }
        }

    }


}
