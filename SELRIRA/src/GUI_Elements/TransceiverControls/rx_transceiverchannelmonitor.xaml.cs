/*
 * Displays one receive channel from a transceiver monitor snapshot. UpdateMonitorData reads the
 * entries at AssociatedChannelIndex, writes the power text and sets the power, LOS and LOL
 * indicators. Each of the five state setters stores its flag and repaints power_ellipse only when
 * the flag is true, so the colour shown comes from the last setter that received true. This makes
 * the call order in UpdateMonitorData decide what is displayed. OnMonitorStart is raised when the
 * control loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for RX_TransceiverChannelMonitor.xaml
    /// </summary>
    public partial class RX_TransceiverChannelMonitor : UserControl, ITransceiverMonitor
    {
        /// <summary>
        /// Index used for every per-channel array read in UpdateMonitorData; it must lie within
        /// those arrays' bounds or the update throws.
        /// </summary>
        int associatedChannelIndex_;
        bool monitorPowerLowAlarmState_;
        bool monitorPowerHighAlarmState_;

        bool monitorPowerNormalState_;

        bool monitorPowerLowWarningState_;
        bool monitorPowerHighWarningState_;

        public delegate void TransceiverMonitorStartEventHandler();
        public event TransceiverMonitorStartEventHandler OnMonitorStart;

        public int AssociatedChannelIndex
        {
            get { return associatedChannelIndex_; }
            set { associatedChannelIndex_ = value; }
        }
        /// <summary>
        /// Chooses the power text format in UpdateMonitorData and starts as dBm.
        /// </summary>
        bool isdBm_ = true;

        public RX_TransceiverChannelMonitor(int channelIndex)
        {
            InitializeComponent();

            // Makes the XAML bindings in this control resolve against this control's own
            // properties.
            DataContext = this;

            AssociatedChannelIndex = channelIndex;
        }

        public bool MonitorPowerLowAlarmState
        {
            get { return monitorPowerLowAlarmState_; }
            set
            {
                monitorPowerLowAlarmState_ = value;

                if (monitorPowerLowAlarmState_)
                {
                    power_ellipse.Fill = Brushes.Red;
                    // The label colour follows the theme, white on dark and dark grey otherwise,
                    // and every state setter makes the same choice.
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    power_ellipse_lbl.Content = "LA";
                }
            }
        }
        public bool MonitorPowerHighAlarmState
        {
            get { return monitorPowerHighAlarmState_; }
            set
            {

                monitorPowerHighAlarmState_ = value;

                if (monitorPowerHighAlarmState_)
                {
                    power_ellipse.Fill = Brushes.Red;
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    power_ellipse_lbl.Content = "HA";
                }

            }
        }

        public bool MonitorPowerNormalState
        {
            get { return monitorPowerNormalState_; }
            set
            {

                monitorPowerNormalState_ = value;

                if (monitorPowerNormalState_)
                {
                    power_ellipse.Fill = Brushes.Green;
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }

                    else power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));

                    power_ellipse_lbl.Content = "N";
                }

            }
        }
        public bool MonitorPowerLowWarningState
        {
            get { return monitorPowerLowWarningState_; }
            set
            {

                monitorPowerLowWarningState_ = value;

                // A low warning paints orange only while the stored low alarm is false, so a red
                // LA stays visible. Because this reads the field, the alarm has to be updated
                // before the warning.
                if (monitorPowerLowWarningState_ & !monitorPowerLowAlarmState_)
                {
                    power_ellipse.Fill = Brushes.Orange;
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }

                    else power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));

                    power_ellipse_lbl.Content = "LW";
                }
            }
        }
        public bool MonitorPowerHighWarningState
        {
            get { return monitorPowerHighWarningState_; }
            set
            {
                monitorPowerHighWarningState_ = value;

                // The same guard applies on the high side, and HW is skipped while the high alarm
                // field is set.
                if (monitorPowerHighWarningState_ & !monitorPowerHighAlarmState_)
                {
                    power_ellipse.Fill = Brushes.Orange;
                    if (Appearance.DarkTheme)
                    {
                        power_ellipse_lbl.Foreground = Brushes.White;
                    }
                    else power_ellipse_lbl.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    power_ellipse_lbl.Content = "HW";
                }

            }
        }

        public bool IsdBm
        {
            get { return isdBm_; }
            set
            {
                isdBm_ = value;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Notifies any subscriber once the control is loaded; if no handler is attached,
            // nothing is raised.
            if (OnMonitorStart != null) OnMonitorStart();
        }

        public void UpdateMonitorData(object data)
        {

            TransceiverMonitorValues res = (TransceiverMonitorValues)data;
            if (!res.Equals(null))
            {

                // Raw readings are divided by 10000. In dBm mode the result then goes through
                // 10·log10, so raw 5000 gives 0.5 and "-3.01030", and raw 10000 gives "0.00000".
                // In linear mode raw 5000 prints as "0.5".
                txt_power.Text = IsdBm ? (10.0 * Math.Log10(res.rxPower[AssociatedChannelIndex] / 10000.0d)).ToString("F5") : (res.rxPower[AssociatedChannelIndex] / 10000.0d).ToString();

                //Power
                MonitorPowerHighAlarmState = res.rxPowerHA[AssociatedChannelIndex];
                // Alarms are assigned before warnings because the warning setters test the alarm
                // fields. Of the two alarms the low one is set last, so LA is shown if both are
                // true.
                MonitorPowerLowAlarmState = res.rxPowerLA[AssociatedChannelIndex];

                //Flags
                MonitorPowerLowWarningState = res.rxPowerLW[AssociatedChannelIndex];
                MonitorPowerHighWarningState = res.rxPowerHW[AssociatedChannelIndex];

                // Normal is true only when all four flags are false, which paints green with N.
                // Otherwise this setter paints nothing and the earlier colours remain.
                MonitorPowerNormalState = !(MonitorPowerHighAlarmState | MonitorPowerLowAlarmState | MonitorPowerLowWarningState | MonitorPowerHighWarningState);

                // New brushes are built on every update: a grey centre for a clear condition and a
                // red centre for an asserted one, both fading to the same dark edge.
                RadialGradientBrush los_lol_normal = new RadialGradientBrush();
                los_lol_normal.GradientStops.Add(new GradientStop(Colors.Gray, .5));
                los_lol_normal.GradientStops.Add(new GradientStop(Color.FromRgb(57, 55, 53), 1));


                RadialGradientBrush los_lol_alarmed = new RadialGradientBrush();
                los_lol_alarmed.GradientStops.Add(new GradientStop(Colors.Red, .6));
                los_lol_alarmed.GradientStops.Add(new GradientStop(Color.FromRgb(57, 55, 53), 1));

                // Each lamp takes the red-centred brush when its per-channel flag is true.
                ellipse_los.Fill = res.rxLos[AssociatedChannelIndex] ? los_lol_alarmed : los_lol_normal;
                ellipse_lol.Fill = res.rxLol[AssociatedChannelIndex] ? los_lol_alarmed : los_lol_normal;

            }

        }


    }
}
