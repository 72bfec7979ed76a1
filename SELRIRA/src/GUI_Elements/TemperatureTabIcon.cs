/*
 * Turns TabItemIcon into a temperature tab header. Setting the temperature, unit, format or either
 * threshold raises a private event, and its handler rewrites LabelText, switches ImageSource to
 * one of four images and recolours the label. It adds a band below the thresholds: zero or below
 * shows white with the first image, ahead of the low, mid and high bands.
 */
using System.Windows.Media;

namespace SELRIRA.GUI_Elements
{
    class TemperatureTabIcon : TabItemIcon
    {
        #region Event Functions
        event System.Action OnTemperatureUpdate;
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

        /// <summary>
        /// Created once per instance and reused on every update, one brush for each band above
        /// zero.
        /// </summary>
        private Brush HiColor = new SolidColorBrush(Color.FromRgb(250, 15, 12));
        private Brush MidColor = new SolidColorBrush(Color.FromRgb(249, 165, 14));
        private Brush LowColor = new SolidColorBrush(Color.FromRgb(16, 134, 50));

        #region Properties

        #endregion Properties

        #region Constructor
        /// <summary>
        /// The base constructor has already run InitializeComponent, so lbl_text exists. The
        /// defaults go into fields without raising events, and Unit is assigned last. That produces
        /// one initial update, which shows 0 in white with tab_temp_0.
        /// </summary>
        public TemperatureTabIcon()
        {
            ImageSource = "/Images/tab_temp_0.png";
            LabelEnabled = true;
            OnTemperatureUpdate += TemperatureTabIcon_OnTemperatureUpdate;
            temperature_ = 0.00;
            format_ = "0.##";
            low_ = 35;
            high_ = 55;
            Unit = "°C";


        }
        #endregion

        private void TemperatureTabIcon_OnTemperatureUpdate()
        {
            LabelText = string.Format("{0} {1}", temperature_.ToString(format_), unit_);

            Brush idColor;

            // With low 35 and high 55: -3 or 0 gives white and image 0; 20 gives the low brush and
            // image 1; 40 gives the mid brush and image 2; 55 or 70 gives the high brush and image
            // 3.
            if (temperature_<=0)
            {
                idColor = Brushes.White;
                ImageSource = "/Images/tab_temp_0.png";
            }
            else if (temperature_ < low_)
            {
                idColor = LowColor;
                ImageSource = "/Images/tab_temp_1.png";
            }
            else if (temperature_ < high_)
            {
                idColor = MidColor;
                ImageSource = "/Images/tab_temp_2.png";
            }
            else
            {
                idColor = HiColor;
                ImageSource = "/Images/tab_temp_3.png";
            }

            // Sets the foreground directly on the base control's text element rather than through
            // a dependency property.
            lbl_text.Foreground = idColor;
        }
        #endregion
    }
}
