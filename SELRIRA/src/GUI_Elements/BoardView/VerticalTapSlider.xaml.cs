/*
 * Implements a vertical integer entry with a title, an optional tick scale and a percentage
 * readout. MinVal, MaxVal and Step define the accepted values. Changing either bound clamps Value
 * into range and refreshes the tick labels through two internal events wired in the constructor.
 * Text input is limited to integers or a minus sign. Each text change revalidates Value, marks the
 * box red when invalid, updates IsValid and raises OnValueChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView;using System.Windows.Input;using SELRIRA.CyreRen.TM4039FN;
using System.Windows.Media;
namespace SELRIRA.GUI_Elements.BoardView
{
    public partial class VerticalTapSlider : UserControl, INotifyPropertyChanged
    {
        int minVal_;
        int maxVal_;
        /// <summary>
        /// A plain field, so bindings learn of changes only through the PropertyChanged raised by
        /// the Value setter.
        /// </summary>
        int value_;
        int step_;

        String title_;
        double normalizedValue_;
        bool isNormalized_;
        /// <summary>
        /// Starts true and is overwritten by each tap_value_TextChanged run; exposed read-only as
        /// IsValid.
        /// </summary>
        bool isValid_;
        bool showTicks_;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }
        /// <summary>
        /// Raised by both range setters; the constructor attaches VerticalTapSlider_OnRangeChanged
        /// to clamp Value.
        /// </summary>
        protected virtual event Action OnRangeChanged;
        public int MinVal
        {
            get { return minVal_; }
            set
            {
                this.minVal_ = value;
                OnPropertyChanged("MinVal");
                // Clamping runs after the new bound is stored and announced, then the tick labels
                // are recomputed with the current ShowTicks flag.
                if (OnRangeChanged != null)
                {
                    OnRangeChanged();
                }
                if (OnShowTicksUpdate != null)
                {
                    OnShowTicksUpdate(this.ShowTicks);
                }
            }
        }
        public int MaxVal
        {
            get { return maxVal_; }
            set
            {
                this.maxVal_ = value;
                OnPropertyChanged("MaxVal");
                if (OnRangeChanged != null)
                {
                    OnRangeChanged();
                }
                if (OnShowTicksUpdate != null)
                {
                    OnShowTicksUpdate(this.ShowTicks);
                }
            }
        }

        public event Action<object, int> OnValueChanged;
        public int Value
        {
            get { return value_; }
            set
            {
                this.value_ = value;
                OnPropertyChanged("Value");
            }
        }

        public int Step
        {
            get { return step_; }
            set
            {
                // Rejects 0, which the validation divides by, and any step wider than MaxVal -
                // MinVal, e.g. 0..100 with step 101 throws.
                if ((value == 0) || (value > maxVal_ - minVal_))
                {
                    throw new InvalidRangeException();
                }
                else
                {
                    this.step_ = value;
                }
                OnPropertyChanged("Step");
            }
        }

        public string Title
        {
            get { return title_; }
            set
            {
                this.title_ = value;
                OnPropertyChanged("Title");
            }
        }

        public double NormalizedValue
        {
            get { return normalizedValue_; }
            set
            {
                this.normalizedValue_ = value;
                // Announces NormalizedText, the string derived from this value, e.g. 12.5 gives
                // "12.5%".
                OnPropertyChanged("NormalizedText");
            }
        }

        public string NormalizedText
        {
            get
            {
                return String.Format("{0}{1}", NormalizedValue, "%");
            }
        }

        public bool IsNormalized
        {
            get { return isNormalized_; }
            set
            {
                this.isNormalized_ = value;
                OnPropertyChanged("IsNormalized");
            }
        }

        public bool IsValid
        {
            get { return isValid_; }
        }

        /// <summary>
        /// Private event; ShowTicks and both range setters raise it so the tick grids and the
        /// middle label follow the latest settings.
        /// </summary>
        private event Action<bool> OnShowTicksUpdate;
        public bool ShowTicks
        {
            get { return showTicks_; }
            set 
            {
                this.showTicks_ = value;
                if (OnShowTicksUpdate != null)
                {
                    OnShowTicksUpdate(value);
                }
            }
        }

        public VerticalTapSlider()
        {
            // Defaults go straight into the fields before the events are wired, so no notification
            // or clamping runs for them.
            this.minVal_ = 0;
            this.maxVal_ = 10;
            this.value_ = 0;
            this.step_ = 1;
            this.isValid_ = true;
            this.DataContext = this;
            this.InitializeComponent();
            this.OnRangeChanged += VerticalTapSlider_OnRangeChanged;
            this.OnShowTicksUpdate += VerticalTapSlider_OnShowTicksUpdate;
        }

        void VerticalTapSlider_OnShowTicksUpdate(bool enabled)
        {
            if (enabled)
            {
                // The middle tick label uses integer division, e.g. 0..100 shows 50 and 0..5 shows
                // 2.
                this.lbl_MidVal.Text = String.Format("{0}", (MaxVal + MinVal) / 2);
            }
            this.grid_ticks.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
            this.grid_ticks_lbl.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Pulls Value back into MinVal..MaxVal through the Value setter, e.g. 0..10 with Value 15
        /// becomes 10; if MinVal exceeds MaxVal, Value always ends at MaxVal.
        /// </summary>
        void VerticalTapSlider_OnRangeChanged()
        {
            if (value_ < minVal_)
            {
                this.Value = minVal_;
            }

            if (value_ > maxVal_)
            {
                this.Value = maxVal_;
            }
        }

        /// <summary>
        /// A nested type distinct from HorizontalSliderUserControl.InvalidRangeException, so a
        /// catch has to name this one.
        /// </summary>
        public class InvalidRangeException : Exception
        {
            public InvalidRangeException()
            { }
        };
        private void tap_value_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            int ret = 0;

            // Blocks typed text that is neither "-" nor a whole Int32, e.g. "3" passes and "x" is
            // blocked.
            e.Handled = (!e.Text.Equals("-")) && (!Int32.TryParse(e.Text, out ret));
        }

        private void tap_value_Pasting(object sender, System.Windows.DataObjectPastingEventArgs e)
        {
            // Lets a paste through only for "-" or an Int32 string; other text and non-text data
            // cancel it.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));

                int ret = 0;
                if (text.Equals("-") || Int32.TryParse(text, out ret))
                {
                    return;
                }
            }

            e.CancelCommand();
        }

        private void tap_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            // On a TM4039F board the control titled "Scaling" over "%" is forced to 0..100 with
            // step 1 on every text change; MinVal and MaxVal are set first so the Step check sees
            // the new range.
            if (MainElements.GetInstance().BaseBoard is CyreRen.TM4039FN.TM4039F_GUI)
            {
                if (tap_name.Text.Equals("Scaling\r\n%"))
                {
                    this.MinVal = 0;
                    this.MaxVal = 100;
                    this.Step = 1;
                }
            }

            //validation
            if (tap_value.Text.Equals("-") || tap_value.Text.Equals(String.Empty))
            {
                isValid_ = false;
            }
            else
            {
                // Empty text or a lone minus was marked invalid above; otherwise Value itself is
                // checked, e.g. 0..100 with step 1 accepts 75 and rejects 101.
                isValid_ = (Value >= MinVal) && (Value <= MaxVal) && ((Value % Step) == 0);
            }
            Brush border_brush = Brushes.Transparent;
            Thickness border_thick = new Thickness(1);
            if (!isValid_)
            {
                border_brush = Brushes.Red;
                border_thick = new Thickness(2);
            }
            this.tap_value.BorderBrush = border_brush;
            this.tap_value.BorderThickness = border_thick;

            // Raised after every text change, whatever IsValid is.
            if (OnValueChanged != null)
            {
                OnValueChanged(this, this.Value);
            }
        }
    }
}
