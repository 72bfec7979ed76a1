/*
 * Implements a labelled integer entry with a slider, whose Value is a dependency property checked
 * against MinVal, MaxVal and Step. Each change of Value is written into the slider_value box. Each
 * text change revalidates, marks the box red when invalid and raises OnValueChanged. Typing and
 * pasting are limited to integers or a lone minus. Key presses are forwarded only while the last
 * check passed, and a mouse release on the slider forwards the current Value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using SELRIRA.CyreRen.TM4039FN;

namespace SELRIRA.GUI_Elements.BoardView
{
    public partial class HorizontalSliderUserControl : UserControl, INotifyPropertyChanged
    {
        String unit_ = "mV";
        String labelName_ = String.Empty;
        int minVal_;
        int maxVal_;
        int step_;
        /// <summary>
        /// Result of the latest slider_value_TextChanged run; false until the first run, and it
        /// gates value_KeyDown.
        /// </summary>
        bool isValid_;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }

        public String LabelName
        {
            get { return labelName_; }
            set
            {
                this.labelName_ = value;
                OnPropertyChanged("LabelName");
            }
        }

        public String Unit
        {
            get { return unit_; }
            set
            {
                this.unit_ = value;
                OnPropertyChanged("Unit");
            }
        }

        public int MinVal
        {
            get { return minVal_; }
            set
            {
                this.minVal_ = value;
                OnPropertyChanged("MinVal");
            }
        }
        public int MaxVal
        {
            get { return maxVal_; }
            set
            {
                this.maxVal_ = value;
                OnPropertyChanged("MaxVal");
            }
        }

        public class InvalidRangeException : Exception
        {
            public InvalidRangeException()
            {}
        };

        /// <summary>
        /// Static callback required by the dependency property metadata; routes the change to the
        /// owning instance and ignores any other object type.
        /// </summary>
        private static void OnDependencyChangeWrapper(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as HorizontalSliderUserControl)?.OnDependencyChanged(e);
        }

        private void OnDependencyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Name == "Value")
            {
                // Mirrors each new Value into the slider_value box as its ToString text.
                this.slider_value.Text = e.NewValue.ToString();
            }
        }

        /// <summary>
        /// Registered with default 0 so Value can be a binding target; OnDependencyChangeWrapper
        /// runs on every change.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value"         // property name
            , typeof(int)    // property type
            , typeof(HorizontalSliderUserControl) // property owner
            , new PropertyMetadata(0, new PropertyChangedCallback(OnDependencyChangeWrapper)) // default property value
            );

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Step
        {
            get { return step_; }
            set 
            {
                // Rejects 0, which the modulo check in slider_value_TextChanged divides by, and
                // any step wider than MaxVal - MinVal, e.g. with 0..10 a step of 11 throws; the
                // check uses the current range, so set MinVal and MaxVal first.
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

        public event Action<object, int> OnValueChanged;

        public HorizontalSliderUserControl()
        {
            InitializeComponent();
            // The control is its own binding source, so bindings without an explicit source
            // resolve against these properties.
            this.DataContext = this;
            this.minVal_ = 0;
            this.maxVal_ = 10;
            this.step_ = 1;
        }

        public delegate void TextKeyDownEvent(Object sender, KeyEventArgs e, int Value);
        public event TextKeyDownEvent OnTextKeyDownEvent;
        /// <summary>
        /// Forwards key presses with the current Value only while the entry passed its last
        /// validation.
        /// </summary>
        private void value_KeyDown(object sender, KeyEventArgs e)
        {
            if (isValid_)
            {
                if (OnTextKeyDownEvent != null)
                {
                    OnTextKeyDownEvent(sender, e, Value);
                }
            }
        }

        public delegate void SliderPreviewMouseUpEvent(Object sender, MouseButtonEventArgs e, int Value);
        public event SliderPreviewMouseUpEvent OnSliderPreviewMouseUp;
        /// <summary>
        /// Passes the current Value on every mouse release over the slider, with no validity check.
        /// </summary>
        private void slider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (OnSliderPreviewMouseUp != null)
            {
                OnSliderPreviewMouseUp(sender, e, Value);
            }
        }

        private void slider_value_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int ret = 0;
            
            // Blocks each typed chunk that is neither a lone "-" nor a whole Int32, e.g. "7"
            // passes while "a" or "." is blocked; the full text can still be invalid, which
            // slider_value_TextChanged reports.
            e.Handled = (!e.Text.Equals("-")) && (!Int32.TryParse(e.Text, out ret));
        }

        private void slider_value_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Accepts a paste only if the clipboard string is "-" or parses as an Int32; non-text
            // data and anything else, e.g. "12.5", cancel it.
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

        private void slider_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            // On a TM4039F board the amplitude control is forced to 0..760 with step 1 on every
            // text change. A slider without a label name has an empty one.
            if (MainElements.GetInstance().BaseBoard is CyreRen.TM4039FN.TM4039F_GUI)
            {
                if (LabelName.Equals("Amplitude"))
                {
                    this.MinVal = 0;
                    this.MaxVal = 760;
                    this.Step = 1;
                }
            }

            //validation
            if (slider_value.Text.Equals("-") || slider_value.Text.Equals(String.Empty))
            {
                isValid_ = false;
            }
            else
            {
                // Text that is empty or a lone minus was marked invalid above; otherwise the Value
                // property, not the text, is checked, e.g. 0..760 with step 1 accepts 500, and
                // with step 5 rejects 502.
                isValid_ = (Value >= MinVal) && (Value <= MaxVal) && ((Value % Step) == 0);
            }
            Brush border_brush = Brushes.Transparent;
            Thickness border_thick = new Thickness(1);
            if (!isValid_)
            {
                border_brush = Brushes.Red;
                border_thick = new Thickness(2);
            }
            this.slider_value.BorderBrush = border_brush;
            this.slider_value.BorderThickness = border_thick;

            // Raised after every text change, so listeners receive invalid values too.
            if (OnValueChanged != null)
            {
                OnValueChanged(this, this.Value);
            }
        }
    }
}
