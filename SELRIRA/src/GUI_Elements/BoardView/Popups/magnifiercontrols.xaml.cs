/*
 * Magnifier settings popup with a checkbox to turn the magnifier on or off, and a radius and zoom
 * factor that can each be typed and confirmed with Return or changed with up and down buttons. An
 * accepted value is stored, written into its text box and reported through OnRadiusValueChanged or
 * OnFactorValueChanged. A rejected typed value is replaced by the last accepted one. The checkbox
 * click reports its state through OnMagnifierChecked, while Enabled only raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for MagnifierControls.xaml
    /// </summary>
    public partial class MagnifierControls : UserControl, INotifyPropertyChanged
    {
        bool enabled_;
        double factor_ = 0.5;
        int radius_ = 50;
        /// <summary>
        /// Inclusive radius bounds, checked both for typed entry and by the step buttons.
        /// </summary>
        const int radiusMaxValue = 100;
        const int radiusMinValue = 0;
        /// <summary>
        /// Typed factors must lie strictly between these, while the step buttons can reach them
        /// exactly.
        /// </summary>
        const double factorMaxValue = 1.0;
        const double factorMinValue = 0.0;

        public MagnifierControls()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        public delegate void MagnifierEventHandler(bool enable);
        public event MagnifierEventHandler OnMagnifierChecked;

        public delegate void MagnifierFactorEventHandler(double factor);
        public event MagnifierFactorEventHandler OnFactorValueChanged;

        public delegate void MagnifierRadiusEventHandler(int radius);
        public event MagnifierRadiusEventHandler OnRadiusValueChanged;

        #region Bindable Properties

        /// <summary>
        /// The setter writes straight into txt_factor instead of raising PropertyChanged and fires
        /// no event; callers raise OnFactorValueChanged themselves.
        /// </summary>
        public double Factor
        {
            get
            {
                return factor_;
            }
            set
            {
                factor_ = value;
                txt_factor.Text = factor_.ToString();
            }
        }

        /// <summary>
        /// Like Factor, this updates txt_radius directly, with no change notification and no event.
        /// </summary>
        public int Radius
        {
            set
            {
                radius_ = value;
                txt_radius.Text = radius_.ToString();
            }
            get
            {
                return radius_;
            }
        }

        public bool Enabled
        {
            set
            {
                enabled_ = value;
                OnPropertyChanged("Enabled");
            }
            get
            {
                return enabled_;
            }
        }

        #endregion

        #region Radius & Factor Box Keybindings

        private void txt_radius_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int index;
            // Any typed chunk that is not an integer is swallowed, so only digits get into the
            // box.
            e.Handled = !int.TryParse(e.Text, out index);
        }

        private void txt_radius_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                int temp;
                // Accepts 0 through 100 inclusive; for example, "120" fails, the box goes back to
                // the current Radius, and no event fires.
                if (int.TryParse(txt_radius.Text, out temp) && temp <= radiusMaxValue && temp >= radiusMinValue)
                {
                    Radius = temp;
                    if (OnRadiusValueChanged != null) OnRadiusValueChanged(Radius);
                }
                else
                {
                    txt_radius.Text = Radius.ToString();
                }
            }
        }

        private void btn_radiusNumUp_Click(object sender, RoutedEventArgs e)
        {
            // Steps up by 1 to at most 100; at 100 a click does nothing.
            if (Radius < radiusMaxValue)
            {
                Radius += 1;
                if (OnRadiusValueChanged != null) OnRadiusValueChanged(Radius);
            }
        }

        private void btn_radiusNumDown_Click(object sender, RoutedEventArgs e)
        {
            // Steps down by 1 and stops at 0.
            if (Radius > 0)
            {
                if (Radius >= radiusMinValue)
                {
                    Radius -= 1;
                    if (OnRadiusValueChanged != null) OnRadiusValueChanged(Radius);
                }
            }
        }


        private void txt_factor_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double value;
            // A chunk passes if it parses as a number or is the current culture's decimal
            // separator, so in a culture that uses "." the keys "0", "." and "5" can be typed one
            // after another.
            e.Handled = !double.TryParse(e.Text, out value) && e.Text != System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        }

        private void txt_factor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                // Bounds here are strict: 0.3 is accepted, but 0 or 1.0 is rejected and the box
                // goes back to the current Factor.
                if (double.TryParse(txt_factor.Text, out temp) && temp < factorMaxValue && temp > factorMinValue)
                {
                    Factor = temp;
                    if (OnFactorValueChanged != null) OnFactorValueChanged(Factor);
                }
                else
                {
                    txt_factor.Text = Factor.ToString();
                }
            }
        }

        private void btn_factorNumUp_Click(object sender, RoutedEventArgs e)
        {
            if (Factor < factorMaxValue)
            {
                // Rounding to one decimal stops floating drift: 0.7 + 0.1 gives 0.7999999999999999
                // as a double and rounds to 0.8. From 0.9 a click reaches 1.0, and the check above
                // then stops further steps.
                Factor = Math.Round(Factor + 0.1, 1);
                if (OnFactorValueChanged != null) OnFactorValueChanged(Factor);
            }
        }

        private void btn_factorNumDown_Click(object sender, RoutedEventArgs e)
        {
            if (Factor > factorMinValue)
            {
                // From 0.1 a click reaches 0.0, and the check above then stops further steps.
                Factor = Math.Round(Factor - 0.1, 1);
                if (OnFactorValueChanged != null) OnFactorValueChanged(Factor);
            }
        }

        #endregion

        #region Magnifier Checkbox Event Function

        /// <summary>
        /// Disable/Enable Magnifier when toggle the checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_magnifier_Click(object sender, RoutedEventArgs e)
        {
            // Reports the checkbox's state after the click; Enabled is not changed here.
            if (OnMagnifierChecked != null) OnMagnifierChecked(cb_magnifier.IsChecked.Value);
        }
        #endregion

        private void txt_radius_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text longer than five characters empties the box; Return on an empty box then fails
            // to parse and restores Radius.
            if (txt_radius.Text.Length > 5)
                txt_radius.Text = "";
        }
    }
}
