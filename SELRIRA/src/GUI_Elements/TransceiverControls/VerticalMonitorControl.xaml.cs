/*
 * Displays five monitored readings (temperature, supply and three AUX channels) and an insertion
 * counter, each reading paired with a colored ellipse and short label showing its state. The
 * string properties read and write named XAML elements directly. Each bool property stores a flag,
 * and only a true assignment repaints that channel's ellipse and label, so the last true
 * assignment decides what is shown. Warning setters also check the alarm flag on the same side. On
 * load, row visibility is bound to properties of mainElements.BaseBoard through its b2v converter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for VerticalMonitorControl.xaml
    /// </summary>
    public partial class VerticalMonitorControl : UserControl
    {
        /// <summary>
        /// InitializeComponent must run first because it creates the named elements, such as
        /// grdAUX1 and temp_ellipse, that every property and the Loaded handler use; mainElements
        /// is fetched here so it is set before Loaded can fire.
        /// </summary>
        public VerticalMonitorControl()
        {
            InitializeComponent();

            mainElements = MainElements.GetInstance();
        }

        /// <summary>
        /// WPF can raise Loaded more than once if the control is removed from the visual tree and
        /// added again; SetBinding replaces any earlier binding on the same property, so a repeat
        /// run only rebinds.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The path is a plain string, so renaming the property on BaseBoard breaks this
            // binding without a compile error; WPF only reports a binding failure, and the row
            // keeps Visibility's default Visible value.
            this.grdAUX1.SetBinding(
                  UserControl.VisibilityProperty,
                  new Binding
                  {
                      Source = mainElements.BaseBoard,
                      Path = new PropertyPath("IsInsertionCounterNotVisible"),
                      Converter = mainElements.b2v
                  }
               );

            // Uses the same source, path and converter as the AUX1 row, so the three AUX rows
            // appear or hide together.
            this.grdAUX2.SetBinding(
                UserControl.VisibilityProperty,
                new Binding
                {
                    Source = mainElements.BaseBoard,
                    Path = new PropertyPath("IsInsertionCounterNotVisible"),
                    Converter = mainElements.b2v
                }
             );

            // No Mode is given, so Visibility gets its default one-way binding; later changes
            // reach the row only if BaseBoard raises property-change notifications under this
            // name.
            this.grdAUX3.SetBinding(
                UserControl.VisibilityProperty,
                new Binding
                {
                    Source = mainElements.BaseBoard,
                    Path = new PropertyPath("IsInsertionCounterNotVisible"),
                    Converter = mainElements.b2v
                }
             );

            // The insertion counter row follows isALB2, whose opposite the AUX rows follow, so
            // the two never show together.
            this.grdInsertionCounter.SetBinding(
                UserControl.VisibilityProperty,
                new Binding
                {
                    Source = mainElements.BaseBoard,
                    Path = new PropertyPath("isALB2"),
                    Converter = mainElements.b2v
                }
             );
        }

        #region [ Public Variables ]
        /// <summary>
        /// Reads and writes temp_txt.Text directly, so the getter returns whatever is currently
        /// displayed, including any text set in XAML; like any WPF element access, it must be
        /// called on the control's UI thread.
        /// </summary>
        public string MonitorTemp
        {
            get { return this.temp_txt.Text; }
            set { this.temp_txt.Text = value; }
        }

        /// <summary>
        /// Works the same way as MonitorTemp, for supply_txt; no formatting or validation is
        /// applied, so callers pass the finished display string.
        /// </summary>
        public string MonitorSupply
        {
            get { return this.supply_txt.Text; }
            set { this.supply_txt.Text = value; }
        }

        /// <summary>
        /// The AUX text setters write their text whatever visibility the Loaded bindings give the
        /// rows, so a value set while a row is hidden is already in place when the row shows.
        /// </summary>
        public string MonitorAUX1
        {
            get { return this.aux1_txt.Text; }
            set { this.aux1_txt.Text = value; }
        }

        public string MonitorAUX2
        {
            get { return this.aux2_txt.Text; }
            set { this.aux2_txt.Text = value; }
        }

        public string MonitorAUX3
        {
            get { return this.aux3_txt.Text; }
            set { this.aux3_txt.Text = value; }
        }

        /// <summary>
        /// This row's visibility follows isALB2 rather than IsInsertionCounterNotVisible, so text
        /// written here is seen only when b2v turns that flag into a visible state.
        /// </summary>
        public string MonitorInsertionCounter
        {
            get { return this.insertionCounter_txt.Text; }
            set { this.insertionCounter_txt.Text = value; }
        }

        /// <summary>
        /// Setting true paints red "LA" with no other check; setting false only stores the flag and
        /// leaves the indicator as it was, so clearing an alarm on screen needs a later true
        /// assignment to another state, such as MonitorTempNormalState.
        /// </summary>
        public bool MonitorTempLowAlarmState
        {
            get { return monitorTempLowAlarmState_; }
            set
            {
                monitorTempLowAlarmState_ = value;
                if (monitorTempLowAlarmState_)
                {
                    this.temp_ellipse.Fill = Brushes.Red;
                    this.temp_label.Foreground = Brushes.White;
                    this.temp_label.Content = "LA";
                }
            }
        }

        /// <summary>
        /// Shares temp_ellipse and temp_label with the low alarm, so with both alarms true the
        /// label shows whichever was set last: setting low and then high shows "HA".
        /// </summary>
        public bool MonitorTempHighAlarmState
        {
            get { return monitorTempHighAlarmState_; }
            set
            {
                monitorTempHighAlarmState_ = value;
                if (monitorTempHighAlarmState_)
                {
                    this.temp_ellipse.Fill = Brushes.Red;
                    this.temp_label.Foreground = Brushes.White;
                    this.temp_label.Content = "HA";
                }
            }
        }

        /// <summary>
        /// Checks no alarm or warning flags, so a true here replaces a displayed alarm with green
        /// "N" even while the alarm flags are still true.
        /// </summary>
        public bool MonitorTempNormalState
        {
            get { return monitorTempNormalState_; }
            set
            {
                monitorTempNormalState_ = value;
                if (monitorTempNormalState_)
                {
                    this.temp_ellipse.Fill = Brushes.Green;
                    this.temp_label.Foreground = Brushes.White;
                    this.temp_label.Content = "N";
                }
            }
        }

        //hw if the temp_LowAlarmState is off
        public bool MonitorTempLowWarningState
        {
            get { return monitorTempLowWarningState_; }
            set
            {
                monitorTempLowWarningState_ = value;
                // Example: LowAlarm true shows red "LA", and LowWarning true then fails this test,
                // so red stays. If LowAlarm is later set false, nothing repaints; only setting
                // LowWarning true again shows orange "LW". Both operands are bool, so & is a
                // logical and that evaluates both sides, and the result is the same as &&.
                if (monitorTempLowWarningState_ & !monitorTempLowAlarmState_)
                {
                    this.temp_ellipse.Fill = Brushes.Orange;
                    this.temp_label.Foreground = Brushes.White;
                    this.temp_label.Content = "LW";
                }
            }
        }

        public bool MonitorTempHighWarningState
        {
            get { return monitorTempHighWarningState_; }
            set
            {
                monitorTempHighWarningState_ = value;
                // Only the high alarm flag is checked. With the low alarm true and "LA" displayed,
                // setting this true still repaints the shared indicator as orange "HW".
                if (monitorTempHighWarningState_ & !monitorTempHighAlarmState_)
                {
                    this.temp_ellipse.Fill = Brushes.Orange;
                    this.temp_label.Foreground = Brushes.White;
                    this.temp_label.Content = "HW";
                }
            }
        }

        public bool MonitorSupplyLowAlarmState
        {
            get { return monitorSupplyLowAlarmState_; }
            set
            {
                monitorSupplyLowAlarmState_ = value;
                // The supply channel follows the temperature rules on supply_ellipse and
                // supply_label: alarms paint red, warnings paint orange unless the same-side alarm
                // flag is set, normal paints green, and false never repaints.
                if (monitorSupplyLowAlarmState_)
                {
                    this.supply_ellipse.Fill = Brushes.Red;
                    this.supply_label.Foreground = Brushes.White;
                    this.supply_label.Content = "LA";
                }
            }
        }

        public bool MonitorSupplyHighAlarmState
        {
            get { return monitorSupplyHighAlarmState_; }
            set
            {
                monitorSupplyHighAlarmState_ = value;
                if (monitorSupplyHighAlarmState_)
                {
                    this.supply_ellipse.Fill = Brushes.Red;
                    this.supply_label.Foreground = Brushes.White;
                    this.supply_label.Content = "HA";
                }
            }
        }

        public bool MonitorSupplyNormalState
        {
            get { return monitorSupplyNormalState_; }
            set
            {
                monitorSupplyNormalState_ = value;
                // Every branch of every setter sets Foreground to White, so only the ellipse fill
                // and the label text tell the states apart.
                if (monitorSupplyNormalState_)
                {
                    this.supply_ellipse.Fill = Brushes.Green;
                    this.supply_label.Foreground = Brushes.White;
                    this.supply_label.Content = "N";
                }
            }
        }

        public bool MonitorSupplyLowWarningState
        {
            get { return monitorSupplyLowWarningState_; }
            set
            {
                monitorSupplyLowWarningState_ = value;
                // Example: MonitorSupplyLowAlarmState = true followed by
                // MonitorSupplyLowWarningState = true leaves red "LA" on screen, but the warning
                // flag is stored, so its getter returns true while "LW" is not displayed.
                if (monitorSupplyLowWarningState_ & !monitorSupplyLowAlarmState_)
                {
                    this.supply_ellipse.Fill = Brushes.Orange;
                    this.supply_label.Foreground = Brushes.White;
                    this.supply_label.Content = "LW";
                }
            }
        }

        public bool MonitorSupplyHighWarningState
        {
            get { return monitorSupplyHighWarningState_; }
            set
            {
                monitorSupplyHighWarningState_ = value;
                if (monitorSupplyHighWarningState_ & !monitorSupplyHighAlarmState_)
                {
                    this.supply_ellipse.Fill = Brushes.Orange;
                    this.supply_label.Foreground = Brushes.White;
                    this.supply_label.Content = "HW";
                }
            }
        }

        public bool MonitorAUX1LowAlarmState
        {
            get { return monitorAUX1LowAlarmState_; }
            set
            {
                monitorAUX1LowAlarmState_ = value;
                // Each AUX channel has its own ellipse, label and five flags, and no setter reads
                // another channel's fields, so AUX1 states never affect AUX2 or AUX3.
                if (monitorAUX1LowAlarmState_)
                {
                    this.aux1_ellipse.Fill = Brushes.Red;
                    this.aux1_label.Foreground = Brushes.White;
                    this.aux1_label.Content = "LA";
                }
            }
        }

        public bool MonitorAUX1HighAlarmState
        {
            get { return monitorAUX1HighAlarmState_; }
            set
            {
                monitorAUX1HighAlarmState_ = value;
                if (monitorAUX1HighAlarmState_)
                {
                    this.aux1_ellipse.Fill = Brushes.Red;
                    this.aux1_label.Foreground = Brushes.White;
                    this.aux1_label.Content = "HA";
                }
            }
        }

        public bool MonitorAUX1NormalState
        {
            get { return monitorAUX1NormalState_; }
            set
            {
                monitorAUX1NormalState_ = value;
                if (monitorAUX1NormalState_)
                {
                    this.aux1_ellipse.Fill = Brushes.Green;
                    this.aux1_label.Foreground = Brushes.White;
                    this.aux1_label.Content = "N";
                }
            }
        }

        public bool MonitorAUX1LowWarningState
        {
            get { return monitorAUX1LowWarningState_; }
            set
            {
                monitorAUX1LowWarningState_ = value;
                if (monitorAUX1LowWarningState_ & !monitorAUX1LowAlarmState_)
                {
                    this.aux1_ellipse.Fill = Brushes.Orange;
                    this.aux1_label.Foreground = Brushes.White;
                    this.aux1_label.Content = "LW";
                }
            }
        }

        public bool MonitorAUX1HighWarningState
        {
            get { return monitorAUX1HighWarningState_; }
            set
            {
                monitorAUX1HighWarningState_ = value;
                if (monitorAUX1HighWarningState_ & !monitorAUX1HighAlarmState_)
                {
                    this.aux1_ellipse.Fill = Brushes.Orange;
                    this.aux1_label.Foreground = Brushes.White;
                    this.aux1_label.Content = "HW";
                }
            }
        }

        public bool MonitorAUX2LowAlarmState
        {
            get { return monitorAUX2LowAlarmState_; }
            set
            {
                monitorAUX2LowAlarmState_ = value;
                if (monitorAUX2LowAlarmState_)
                {
                    this.aux2_ellipse.Fill = Brushes.Red;
                    this.aux2_label.Foreground = Brushes.White;
                    this.aux2_label.Content = "LA";
                }
            }
        }

        public bool MonitorAUX2HighAlarmState
        {
            get { return monitorAUX2HighAlarmState_; }
            set
            {
                monitorAUX2HighAlarmState_ = value;
                if (monitorAUX2HighAlarmState_)
                {
                    this.aux2_ellipse.Fill = Brushes.Red;
                    this.aux2_label.Foreground = Brushes.White;
                    this.aux2_label.Content = "HA";
                }
            }
        }

        public bool MonitorAUX2NormalState
        {
            get { return monitorAUX2NormalState_; }
            set
            {
                // The setter does not compare the old and new values, so assigning true again
                // repaints green even if the flag was already true; this is how a caller restores
                // "N" after an alarm.
                monitorAUX2NormalState_ = value;
                if (monitorAUX2NormalState_)
                {
                    this.aux2_ellipse.Fill = Brushes.Green;
                    this.aux2_label.Foreground = Brushes.White;
                    this.aux2_label.Content = "N";
                }
            }
        }

        public bool MonitorAUX2LowWarningState
        {
            get { return monitorAUX2LowWarningState_; }
            set
            {
                monitorAUX2LowWarningState_ = value;
                if (monitorAUX2LowWarningState_ & !monitorAUX2LowAlarmState_)
                {
                    this.aux2_ellipse.Fill = Brushes.Orange;
                    this.aux2_label.Foreground = Brushes.White;
                    this.aux2_label.Content = "LW";
                }
            }
        }

        public bool MonitorAUX2HighWarningState
        {
            get { return monitorAUX2HighWarningState_; }
            set
            {
                monitorAUX2HighWarningState_ = value;
                if (monitorAUX2HighWarningState_ & !monitorAUX2HighAlarmState_)
                {
                    this.aux2_ellipse.Fill = Brushes.Orange;
                    this.aux2_label.Foreground = Brushes.White;
                    this.aux2_label.Content = "HW";
                }
            }
        }

        public bool MonitorAUX3LowAlarmState
        {
            get { return monitorAUX3LowAlarmState_; }
            set
            {
                monitorAUX3LowAlarmState_ = value;
                if (monitorAUX3LowAlarmState_)
                {
                    this.aux3_ellipse.Fill = Brushes.Red;
                    this.aux3_label.Foreground = Brushes.White;
                    this.aux3_label.Content = "LA";
                }
            }
        }

        public bool MonitorAUX3HighAlarmState
        {
            get { return monitorAUX3HighAlarmState_; }
            set
            {
                monitorAUX3HighAlarmState_ = value;
                if (monitorAUX3HighAlarmState_)
                {
                    this.aux3_ellipse.Fill = Brushes.Red;
                    this.aux3_label.Foreground = Brushes.White;
                    this.aux3_label.Content = "HA";
                }
            }
        }

        public bool MonitorAUX3NormalState
        {
            get { return monitorAUX3NormalState_; }
            set
            {
                monitorAUX3NormalState_ = value;
                // Same green repaint as the other normal setters, here on aux3_ellipse and
                // aux3_label, with no check of the AUX3 alarm or warning flags.
                if (monitorAUX3NormalState_)
                {
                    this.aux3_ellipse.Fill = Brushes.Green;
                    this.aux3_label.Foreground = Brushes.White;
                    this.aux3_label.Content = "N";
                }
            }
        }

        public bool MonitorAUX3LowWarningState
        {
            get { return monitorAUX3LowWarningState_; }
            set
            {
                monitorAUX3LowWarningState_ = value;
                if (monitorAUX3LowWarningState_ & !monitorAUX3LowAlarmState_)
                {
                    this.aux3_ellipse.Fill = Brushes.Orange;
                    this.aux3_label.Foreground = Brushes.White;
                    this.aux3_label.Content = "LW";
                }
            }
        }

        public bool MonitorAUX3HighWarningState
        {
            get { return monitorAUX3HighWarningState_; }
            set
            {
                monitorAUX3HighWarningState_ = value;
                // As in every warning setter, only the same-side alarm flag can block the repaint;
                // the normal flag and the opposite-side flags are ignored.
                if (monitorAUX3HighWarningState_ & !monitorAUX3HighAlarmState_)
                {
                    this.aux3_ellipse.Fill = Brushes.Orange;
                    this.aux3_label.Foreground = Brushes.White;
                    this.aux3_label.Content = "HW";
                }
            }
        }
        #endregion

        #region [ Private Variables ]
        /// <summary>
        /// Assigned once in the constructor and read only in UserControl_Loaded, as the binding
        /// source holder and the converter holder.
        /// </summary>
        private MainElements mainElements;

        /// <summary>
        /// All five flags of each channel start false; until a setter is given true, each indicator
        /// keeps whatever fill and label content the XAML sets.
        /// </summary>
        private bool monitorTempLowAlarmState_ = false;
        private bool monitorTempHighAlarmState_ = false;
        private bool monitorTempNormalState_ = false;
        private bool monitorTempLowWarningState_ = false;
        private bool monitorTempHighWarningState_ = false;

        /// <summary>
        /// Every setter call, true or false, writes one of these flags; they are read back by the
        /// getters and, for the alarm flags, by the warning setters.
        /// </summary>
        private bool monitorSupplyLowAlarmState_ = false;
        private bool monitorSupplyHighAlarmState_ = false;
        private bool monitorSupplyNormalState_ = false;
        private bool monitorSupplyLowWarningState_ = false;
        private bool monitorSupplyHighWarningState_ = false;

        /// <summary>
        /// In each channel only the low and high alarm flags are read outside their own property,
        /// each by the warning setter on the same side; the normal and warning flags are read only
        /// by their own getters and setters.
        /// </summary>
        private bool monitorAUX1LowAlarmState_ = false;
        private bool monitorAUX1HighAlarmState_ = false;
        private bool monitorAUX1NormalState_ = false;
        private bool monitorAUX1LowWarningState_ = false;
        private bool monitorAUX1HighWarningState_ = false;

        private bool monitorAUX2LowAlarmState_ = false;
        private bool monitorAUX2HighAlarmState_ = false;
        private bool monitorAUX2NormalState_ = false;
        private bool monitorAUX2LowWarningState_ = false;
        private bool monitorAUX2HighWarningState_ = false;

        private bool monitorAUX3LowAlarmState_ = false;
        private bool monitorAUX3HighAlarmState_ = false;
        private bool monitorAUX3NormalState_ = false;
        private bool monitorAUX3LowWarningState_ = false;
        private bool monitorAUX3HighWarningState_ = false;
        #endregion
    }
}
