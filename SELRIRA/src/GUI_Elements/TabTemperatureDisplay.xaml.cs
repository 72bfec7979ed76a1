/*
 * Displays a temperature as formatted text with a coloured status dot. Every property setter
 * raises a private OnTemperatureUpdate event. Its only handler, attached in the constructor,
 * rebuilds the text and picks the dot colour from the low and high thresholds.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for TabTemperatureDisplay.xaml
    /// </summary>
    public partial class TabTemperatureDisplay : UserControl
    {
        #region Event Functions
        /// <summary>
        /// Private and subscribed only by this control, so it serves as a single redraw trigger for
        /// all five setters.
        /// </summary>
        event Action OnTemperatureUpdate;
        #endregion

        #region Functions

        #region Properties
        private double temperature_;
        public double Temperature
        {
            get { return temperature_; }
            set
            {
                temperature_ = value;
                OnTemperatureUpdate?.Invoke();
            }
        }
        private string unit_;
        public string Unit
        {
            get { return unit_; }
            set
            {
                unit_ = value;
                OnTemperatureUpdate?.Invoke();
            }
        }
        private string format_;
        public string TemperatureFormat
        {
            get { return format_; }
            set
            {
                format_ = value;
                OnTemperatureUpdate?.Invoke();
            }
        }
        private double low_;
        public double LowThreshold
        {
            get { return low_; }
            set
            {
                low_ = value;
                OnTemperatureUpdate?.Invoke();
            }
        }
        private double high_;
        public double HighThreshold
        {
            get { return high_; }
            set
            {
                high_ = value;
                OnTemperatureUpdate?.Invoke();
            }
        }
        #endregion

        #region Constructor
        public TabTemperatureDisplay()
        {
            InitializeComponent();
            // The handler is attached before Unit is set, and the other defaults go straight into
            // fields. Assigning Unit last therefore causes exactly one initial redraw, with all
            // defaults in place.
            OnTemperatureUpdate += TabTemperatureDisplay_OnTemperatureUpdate;
            temperature_ = 0.00;
            format_ = "0.##";
            low_ = 35;
            high_ = 55;
            Unit = "°C";
        }
        #endregion

        private void TabTemperatureDisplay_OnTemperatureUpdate()
        {
            // With format "0.##" and unit "°C", 42.567 becomes "42.57 °C" and 40 becomes "40 °C";
            // ToString uses the current culture's decimal separator.
            String formatedString = string.Format("{0} {1}", temperature_.ToString(format_), unit_);
            lbl_value.Content = formatedString;

            Color idColor;

            // The thresholds are exclusive upper bounds. With low 35 and high 55, 20 is green, 35
            // and 54.9 are orange, and 55 or more is red.
            if (temperature_ < low_)
            {
                idColor = Colors.Green;
            }
            else if (temperature_ < high_)
            {
                idColor = Colors.Orange;
            }
            else
            {
                idColor = Colors.Red;
            }

            ellipse_temp.Fill = new SolidColorBrush(idColor);
        }

        #endregion
    }
}
