/*
 * A WPF control that sets up error insertion: the pattern, the gap, the duration, and continuous
 * or on-demand mode. Turning the toggle button on or off raises OnErrorInserted or
 * OnErrorInsertionStop. The Insert button checks both text boxes through ParseByte and then raises
 * OnErrorInserted with a filled ErrorStruct. The control is its own DataContext. The pattern combo
 * box gets its bindings in code, rebuilt with the NRZ flag as converter parameter each time IsNRZ
 * is set. Gap and duration are bytes bounded by MaxValue, with the duration limit one lower in
 * on-demand mode.
 */
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.Converters;
using IXROREL.BERT2;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace SELRIRA.CyreRen.ALTEVIK
{
    /// <summary>
    /// Interaction logic for AdvancedErrorInsertion.xaml
    /// </summary>
    public partial class AdvancedErrorInsertion : UserControl, INotifyPropertyChanged
    {
        public delegate void ErrorInsertionEventHandler(bool value, ErrorStruct err);
        public event ErrorInsertionEventHandler OnErrorInserted;
        public delegate void ErrorInsertionStopEventHandler();
        public event ErrorInsertionStopEventHandler OnErrorInsertionStop;

        /// <summary>
        /// The lower bound shown in the range messages.
        /// </summary>
        private const int MINVALUE = 0;

        #region Property Handling
        private const string ERRORINSERTION = "ErrorInsertionChecked";
        private const string NUMERICGAP = "NumericGap";
        private const string DURATIONVALUE = "DurationValue";
        private const string CONTINUOUSMODE = "IsContinuous";
        private const string ONDEMANDMODE = "IsOnDemand";

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// ErrorInsertionChecked reads and writes the toggle button's state directly, not this
        /// field.
        /// </summary>
        bool errorInsertionChecked_ = false;
        public bool ErrorInsertionChecked
        {
            get { return ErrorInsertionToggleButton.ToggleButtonIsChecked; }
            set
            {
                ErrorInsertionToggleButton.ToggleButtonIsChecked = value;
                OnPropertyChanged(ERRORINSERTION);
            }
        }

        bool isContinuous_ = false;
        public bool IsContinuous
        {
            get { return isContinuous_; }
            set
            {
                isContinuous_ = value;
                OnPropertyChanged(CONTINUOUSMODE);
            }
        }

        /// <summary>
        /// On-demand mode is the starting mode, and continuous mode starts off.
        /// </summary>
        bool isOnDemand_ = true;
        public bool IsOnDemand
        {
            get { return isOnDemand_; }
            set
            {
                isOnDemand_ = value;
                OnPropertyChanged(ONDEMANDMODE);
            }
        }

        byte numericGap_ = 0;
        public byte NumericGap
        {
            get { return numericGap_; }
            set
            {
                numericGap_ = value;
                OnPropertyChanged(NUMERICGAP);
            }
        }

        byte durationValue_ = 0;
        public byte DurationValue
        {
            get { return durationValue_; }
            set
            {
                durationValue_ = value;
                OnPropertyChanged(DURATIONVALUE);
            }
        }

        ERRORPATTERN errorPatternMode_;
        public ERRORPATTERN ErrorPatternMode
        {
            get { return errorPatternMode_; }
            set
            {
                errorPatternMode_ = value;
                OnPropertyChanged("ErrorPatternMode");
            }
        }

        ERRORPATTERN[] availableErrorPattern_ = new ERRORPATTERN[] { };

        /// <summary>
        /// The setter notifies "SupportedErrorPatterns", because the combo box binds to that
        /// wrapper, not to this array.
        /// </summary>
        public ERRORPATTERN[] AvailableErrorPattern
        {
            get { return availableErrorPattern_; }
            set
            {
                availableErrorPattern_ = value;
                OnPropertyChanged("SupportedErrorPatterns");
            }
        }

        public ObservableCollection<ERRORPATTERN> SupportedErrorPatterns
        {
            // Each read copies the current array into a new collection, so a notification hands
            // the binding a fresh list.
            get { return new ObservableCollection<ERRORPATTERN> (availableErrorPattern_); }
        }

        bool isNRZ_ = true;
        public bool IsNRZ
        {
            get { return isNRZ_; }
            set { 
                    isNRZ_ = value;
                    // Rebuilds the combo box bindings so the converter receives the new mode as
                    // its parameter.
                    UpdateBindings(value);
                }
        }

        /// <summary>
        /// Both bindings share one converter and parameter. SelectedItem is TwoWay, so a user
        /// choice passes back through the converter into ErrorPatternMode.
        /// </summary>
        protected void UpdateBindings(bool nrz_mode)
        {
            var converter = new ErrorPatternsNamesConverter();
            combo_pattern.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("SupportedErrorPatterns")
            {
                Converter = converter,
                ConverterParameter = nrz_mode,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            
            combo_pattern.SetBinding(Selector.SelectedItemProperty, new Binding("ErrorPatternMode")
            {
                Converter = converter,
                ConverterParameter = nrz_mode,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }
        
        // Max value configuration
        int maxValue_ = 255;
        /// <summary>
        /// Callers cast this to byte, so it must stay within 0..255; a value of 256 would wrap to
        /// 0.
        /// </summary>
        public int MaxValue {
            get { return maxValue_; }
            set
            {
                maxValue_ = value;
            }
        }
        #endregion

        #region " Constructors "
        public AdvancedErrorInsertion()
        {
            InitializeComponent();
            DataContext = this;

            // Every change of the toggle goes through the handler below, which raises start or
            // stop.
            ErrorInsertionToggleButton.OnToggleButtonChanged += new Action<Boolean>(ErrorInsertionToggleButton_OnToggleButtonChanged);
        }
        #endregion

        #region "Event Handling"
        // Error Insertion - Toggle Button
        private void ErrorInsertionToggleButton_OnToggleButtonChanged(Boolean obj)
        {
            // Writing the property pushes the state back to the toggle and notifies bindings
            // before the event fires.
            ErrorInsertionChecked = obj;
            ErrorStruct ee = new ErrorStruct();
            ee.pattern = ErrorPatternMode;
            ee.gap = NumericGap;
            // Continuous mode sends MaxValue (255 by default) as the duration, and on-demand mode
            // sends the typed value.
            ee.duration = IsContinuous ? (byte)MaxValue : DurationValue;

            if (ErrorInsertionChecked)
                OnErrorInserted?.Invoke(IsContinuous, ee);
            else
                OnErrorInsertionStop?.Invoke();
        }

        /// <summary>
        /// Does nothing unless insertion is toggled on.
        /// </summary>
        private void btn_insert_Click(object sender, RoutedEventArgs e)
        {
            if (ErrorInsertionChecked == true)
            {
                // The on-demand duration limit is one below MaxValue, for example 254 when
                // MaxValue is 255.
                var maxvalue = rb_onDemandMode.IsChecked == true ? MaxValue - 1 : MaxValue;

                try
                {
                    // A rejected value shows a message and returns before any event, leaving
                    // DurationValue unchanged.
                    DurationValue = ParseByte(txt_durationValue.Text, (byte)maxvalue);
                }
                catch (OverflowException)
                {
                    MessageBoxUserControl.Show(String.Format("Please enter a valid duration between {0} and {1}!", MINVALUE, maxvalue), "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                    return;
                }

                // The gap limit is always the full MaxValue, whatever the mode.
                maxvalue = MaxValue;

                try
                {
                    NumericGap = ParseByte(txt_numericGap.Text, (byte)maxvalue);
                }
                catch (OverflowException)
                {
                    MessageBoxUserControl.Show(String.Format("Please enter a valid gap between {0} and {1}!", MINVALUE, maxvalue), "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                    return;
                }

                ErrorStruct ee = new ErrorStruct();
                ee.pattern = ErrorPatternMode;
                ee.gap = NumericGap;
                ee.duration = IsContinuous? (byte)MaxValue : DurationValue;
                // Always passes true as the first argument, while the toggle handler passes
                // IsContinuous.
                OnErrorInserted?.Invoke(true, ee);
            }
        }

        private void btn_update_Click(object sender, RoutedEventArgs e)
        {
            if (ErrorInsertionChecked == true)
            {

            }
        }

        /// <summary>
        /// Each typed chunk must parse as an integer, so '-', '.' and letters are dropped. Pasted
        /// text does not pass through here.
        /// </summary>
        private void txt_numericGap_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int tempVal = 0;
            e.Handled = !int.TryParse(e.Text, out tempVal);
        }

        /// <summary>
        /// Runs after every key, so emptying the box with Backspace makes ParseByte throw and shows
        /// the message.
        /// </summary>
        private void txt_numericGap_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

            var maxvalue = MaxValue;
            try
            {
                NumericGap = ParseByte(txt_numericGap.Text, (byte)maxvalue);
            }
            catch (OverflowException)
            {
                MessageBoxUserControl.Show(String.Format("Please enter a valid gap between {0} and {1}!", MINVALUE, maxvalue), "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
        }

        private void btn_numUp_Click(object sender, RoutedEventArgs e)
        {
            // This is a bitwise mask, not a clamp. With MaxValue 255, a gap of 255 plus 1 gives
            // 256 & 255, which is 0, so it wraps to the bottom. It wraps evenly only when MaxValue
            // is one less than a power of two.
            NumericGap = (byte)((NumericGap + 1) & (byte)MaxValue);
        }

        private void btn_numDown_Click(object sender, RoutedEventArgs e)
        {
            // With MaxValue 255, 0 minus 1 gives -1 & 255, which is 255, so it wraps to the top.
            NumericGap = (byte)((NumericGap -1) & (byte)MaxValue);
        }

        private void txt_durationValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int tempVal = 0;
            e.Handled = !int.TryParse(e.Text, out tempVal);
        }

        private void txt_durationValue_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Uses the on-demand limit of MaxValue minus 1 in either mode, unlike the Insert
            // button, which allows MaxValue in continuous mode.
            var maxvalue = MaxValue-1;

            try
            {
                DurationValue = ParseByte(txt_durationValue.Text, (byte)maxvalue);
            }
            catch (OverflowException)
            {
                MessageBoxUserControl.Show(String.Format("Please enter a valid duration between {0} and {1}!", MINVALUE, maxvalue), "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
        }

        /// <summary>
        /// An empty string or a value over the limit throws OverflowException, the same type
        /// Convert.ToByte throws above 255. Callers then need only one catch. Non-digit text is
        /// reported as OverflowException as well.
        /// </summary>
        private byte ParseByte(String value, byte limit = 255)
        {
            // If null/empty throw exception
            if (value.Equals(String.Empty))
                throw new OverflowException();

            byte parsed;
            try
            {
                // Convert.ToByte throws OverflowException for negative text such as "-1" and for
                // values over 255, and FormatException for non-numeric text, which is turned into
                // OverflowException just below.
                parsed = Convert.ToByte(value);
            }
            catch (FormatException)
            {
                throw new OverflowException();
            }

            // If out of range throw exception
            if (parsed > limit)
                throw new OverflowException();

            // At this point 0 <= parsed <= limit; for example, "200" with limit 100 has already
            // thrown.
            return parsed;
        }
        #endregion

        /// <summary>
        /// Forces insertion on and raises the event with false and an ErrorStruct whose fields are
        /// not set here.
        /// </summary>
        private void rb_onDemandMode_Click(object sender, RoutedEventArgs e)
        {
            ErrorInsertionChecked = true;
            OnErrorInserted?.Invoke(false, new ErrorStruct());
        }

        private void rb_continuousMode_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
