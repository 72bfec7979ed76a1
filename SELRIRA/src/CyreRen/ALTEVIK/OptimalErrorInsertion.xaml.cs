/*
 * Edits error insertion settings: an on/off toggle and a rate in errors per second, limited to the
 * range from MinValideRange to 1000. The rate text box is parsed through ErrorRateDisplay into
 * ErrorRateValue, which is rounded to three decimals. Turning the toggle on with a valid rate
 * raises OnErrorInsertion with that rate. Turning it off raises OnErrorStoped. The update button
 * sends the rate again only while insertion is on. Both paths check the range and show a message
 * when the rate falls outside it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SELRIRA.GUI_Elements;

namespace SELRIRA.CyreRen.ALTEVIK
{
    public partial class OptimalErrorInsertion : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Property names passed to OnPropertyChanged.
        /// </summary>
        private const string ERRORINSERTION = "ErrorInsertionChecked";
        private const string ERRORRATEVALUE = "ErrorRateValue";

        //PV4 start

        private bool errorInsertionChecked_;

        private double errorRateValue_;

        private string errorRateDisplay_;

        /// <summary>
        /// Event delegate (if using a non-generic delegate)
        /// </summary>
        /// <param name="rate"></param>
        public delegate void ErrorInsertionEventHandler(double rate);

        /// <summary>
        /// Set your callbacks to this event
        /// </summary>
        public event ErrorInsertionEventHandler OnErrorInsertion;

        /// <summary>
        /// Event delegate (if using a non-generic delegate)
        /// </summary>
        public delegate void ErrorInsertionStopEventHandler();

        /// <summary>
        /// Set your callbacks to this event
        /// </summary>
        public event ErrorInsertionStopEventHandler OnErrorStoped;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// There is no backing field: the state is held by the toggle button, so reading and
        /// writing it go through the control.
        /// </summary>
        public bool ErrorInsertionChecked
        {
            set { ErrorInsertionToggleButton.ToggleButtonIsChecked = value; OnPropertyChanged(ERRORINSERTION); }
            get { return ErrorInsertionToggleButton.ToggleButtonIsChecked; }
        }

        public double ErrorRateValue
        {
            set
            {
                errorRateValue_ = value;
            }
            get { return errorRateValue_; }
        }

        public string ErrorRateDisplay
        {
            set
            {
                // Reads the text box unless it is empty. A comma selects the comma as the decimal
                // separator, and text that is not a number makes Double.Parse throw a
                // FormatException.
                string errorRate = (txt_errorRate.Text != "") ? txt_errorRate.Text : value.ToString();
                string separator = errorRate.Contains(",") ? "," : ".";
                System.Globalization.NumberFormatInfo nfInfo = new System.Globalization.NumberFormatInfo();
                nfInfo.NumberDecimalSeparator = separator;
                double rate = Double.Parse(errorRate, nfInfo);
                // Example: "0,12345" parses to 0.12345 and is stored as 0.123.
                ErrorRateValue = Math.Round(rate, 3);
                errorRateDisplay_ = value;
                OnPropertyChanged("ErrorRateDisplay");
            }
            get { return errorRateDisplay_; }
        }

        private double minValideRange_;

        private string valideRange_;

        public double MinValideRange
        {
            set
            {
                minValideRange_ = value;
                // The upper bound is fixed at 1000 in both the label and the checks. Only the
                // lower bound is configurable.
                ValideRange = string.Format("Valid rate range : [{0} .. 1000]", Math.Round(minValideRange_, 3));
            }
            get { return minValideRange_; }
        }

        public string ValideRange
        {
            get { return valideRange_; }
            set
            {
                valideRange_ = value;
                OnPropertyChanged("ValideRange");
            }
        }

        private double actualRange_;

        private string actualRateRange_;

        /// <summary>
        /// Setting the number also refreshes the bound text shown by ActualRateRange.
        /// </summary>
        public double ActualRange
        {
            set
            {
                actualRange_ = value;
                ActualRateRange = string.Format("Actual rate: {0} million err/s based on instrument capabilities", actualRange_);
            }
            get { return actualRange_; }
        }

        public string ActualRateRange
        {
            get { return actualRateRange_; }
            set
            {
                actualRateRange_ = value;
                OnPropertyChanged("ActualRateRange");
            }
        }

        //PV4 end

        public OptimalErrorInsertion()
        {
            InitializeComponent();
            DataContext = this;
            // Every toggle change is routed through this handler, which checks the range and
            // raises the events.
            ErrorInsertionToggleButton.OnToggleButtonChanged += ErrorInsertionToggleButton_OnToggleButtonChanged;
        }

        private void ErrorInsertionToggleButton_OnToggleButtonChanged(bool obj)
        {
            // The checked state is stored first, so an out-of-range rate can switch it back off.
            ErrorInsertionChecked = obj;
            // The range is inclusive. Turning insertion off skips the check and always raises
            // OnErrorStoped, even when the rate is out of range.
            if (ErrorRateValue < MinValideRange || ErrorRateValue > 1000)
            {
                if (ErrorInsertionChecked)
                {
                    // The toggle is reset, a message is shown, and no event is raised.
                    ErrorInsertionChecked = false;
                    MessageBoxUserControl.Show("Please insert a valid rate!",
                                                                "ThunderBERT",
                                                                MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                    return;
                }
            }
            if (ErrorInsertionChecked)
            {
                // Invoke callbacks, if any
                OnErrorInsertion?.Invoke(ErrorRateValue);
            }
            else
                OnErrorStoped?.Invoke();
        }

        private void txt_errorRate_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string text = e.Text.Replace(",", ".");
            var regex = new Regex("^[0-9]*(?:\\.[0-9]*)?$");//The regex that matches decimal numbers.
            if (regex.IsMatch(text))
            {
                // The comma is already mapped to a dot, so a second separator is blocked whenever
                // the box contains a dot.
                if ((text == ".") && ((TextBox)sender).Text.Contains(text))
                {
                    e.Handled = true;
                }
                else e.Handled = false;
            }
            else e.Handled = true;
        }

        private void btn_update_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same inclusive range as the toggle handler.
            if (ErrorRateValue < MinValideRange || ErrorRateValue > 1000)
            {
                MessageBoxUserControl.Show("Please insert a valid rate!",
                                                            "ThunderBERT",
                                                            MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
            // While insertion is off, the new rate is only stored, and it is sent when the toggle
            // is next turned on.
            if (ErrorInsertionChecked)
            {
                // Invoke callbacks, if any
                OnErrorInsertion?.Invoke(ErrorRateValue);
            }
        }
    }
}
