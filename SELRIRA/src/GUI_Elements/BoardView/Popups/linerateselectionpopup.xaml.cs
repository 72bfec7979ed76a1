/*
 * Checks a line rate that the user types or picks, then announces it through OnLineRateChange.
 * UserControl_Loaded copies AvailableRates into cb_LineRate. SelectedLineRateDisplay parses typed
 * text into selectedLineRate_. The apply button or the Enter key runs ApplyLinerate, which
 * validates the rate, appends it to the offered rates if it is new, and raises the event.
 * LicenseLineRates and SupportedLineRates are public tables of inclusive range predicates, keyed
 * by license or device plus modulation and typed to fit the two validator delegates. Failures are
 * shown in message boxes rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IXROREL.BERT2;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for LineRateSelectionPopup.xaml
    /// </summary>
    public partial class LineRateSelectionPopup : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Message type binding.
        /// </summary>
        private const string MESSAGEBINDING = "Message";
        /// <summary>
        /// LineRate type binding.
        /// </summary>
        private const string RATEBINDING = "SelectedLineRate";

        /// <summary>
        /// RateValidator and SupportedRateValidator share a signature but are distinct delegate
        /// types. A lambda or method group converts to either, but an instance of one cannot be
        /// assigned to a field of the other.
        /// </summary>
        public delegate void LineRateChangeEventHandler(double linerate);
        public delegate bool RateValidator(double linerate);
        public delegate bool SupportedRateValidator(double linerate);

        /// <summary>
        /// Event handler that is invoked when the LineRateSelectionPopup changes.
        /// </summary>
        public event LineRateChangeEventHandler OnLineRateChange;

        /// <summary>
        /// Starts empty. ApplyLinerate replaces this array with a longer copy rather than growing
        /// it, so a caller holding the old array reference does not see added rates.
        /// </summary>
        public double[] AvailableRates = new double[0];

        /// <summary>
        /// Dictionary of rates per license
        /// </summary>
        public Dictionary<
            KeyValuePair<
                Licenses,
                SIGMODULATION>,
            RateValidator> LicenseLineRates = new Dictionary<KeyValuePair<Licenses, SIGMODULATION>, RateValidator>
        {
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.JTOL,
                    SIGMODULATION.PAM4),
                (double rate) =>
                {
                    // Bounds are inclusive. For example, 64.0 fails every JTOL PAM4 range because
                    // it falls between 63.0 and 65.5, while the PCIE and PCIEAndJTOL PAM4 entries
                    // accept it.
                    return (rate >= 1.0 && rate <= 1.5) ||
                            (rate >= 2.55 && rate <= 4.0) ||
                            (rate >= 4.1 && rate <= 5.9) ||
                            (rate >= 7.3 && rate <= 11.8) ||
                            (rate >= 24.0 && rate <= 33.0) ||
                            (rate >= 41.0 && rate <= 63.0) ||
                            (rate >= 65.5 && rate <= 68.0);
                }
            },
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.JTOL,
                    SIGMODULATION.NRZ),
                (double rate) =>
                {
                    // Worked example: 34.0 NRZ passes here through 33.5–36.0. It fails the None
                    // and PCIE NRZ entries below and passes PCIEAndJTOL NRZ through 26.5625–36.0.
                    return (rate >= 21.25 && rate <= 21.75) ||
                    (rate >= 26.5625 && rate <= 31.0) ||
                    (rate >= 33.5 && rate <= 36.0) ||
                    (rate >= 44.0 && rate <= 62.5) ||
                    (rate >= 65.5 && rate <= 68.0);
                }
            },
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.None,
                    SIGMODULATION.PAM4),
                (double rate) =>
                {
                    return (rate >= 1.0 && rate <= 1.5) ||
                            (rate >= 2.55 && rate <= 4.0) ||
                            (rate >= 4.1 && rate <= 5.9) ||
                            (rate >= 7.3 && rate <= 11.8) ||
                            (rate >= 24.0 && rate <= 33.0);
                }
            },
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.None,
                    SIGMODULATION.NRZ),
                (double rate) =>
                {
                    return (rate >= 21.25 && rate <= 21.75) ||
                    (rate >= 26.5625 && rate <= 33.0);
                }
            },
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.PCIEAndJTOL,
                    SIGMODULATION.PAM4),
                (double rate) =>
                {
                    return (rate >= 1.0 && rate <= 1.5) ||
                            (rate >= 2.55 && rate <= 4.0) ||
                            (rate >= 4.1 && rate <= 5.9) ||
                            (rate >= 7.3 && rate <= 11.8) ||
                            (rate >= 24.0 && rate <= 33.0) ||
                            (rate >= 41.0 && rate <= 68.0);
                }
            },
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.PCIEAndJTOL,
                    SIGMODULATION.NRZ),
                (double rate) =>
                {
                    return (rate >= 21.25 && rate <= 21.75) ||
                    (rate >= 26.5625 && rate <= 36.0) ||
                    (rate >= 44.0 && rate <= 68.0);
                }
            },
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.PCIE,
                    SIGMODULATION.PAM4),
                (double rate) =>
                {
                    return (rate >= 1.0 && rate <= 1.5) ||
                            (rate >= 2.55 && rate <= 4.0) ||
                            (rate >= 4.1 && rate <= 5.9) ||
                            (rate >= 7.3 && rate <= 11.8) ||
                            (rate >= 24.0 && rate <= 33.0) ||
                            (rate >= 63.0 && rate <= 65.0);
                }
            },
            {
                new KeyValuePair<Licenses, SIGMODULATION>(
                    Licenses.PCIE,
                    SIGMODULATION.NRZ),
                (double rate) =>
                {
                    // Only the gap from 29 to 31 sets this apart from the None NRZ band of
                    // 26.5625–33.0. So 30.0 NRZ is accepted under Licenses.None but rejected under
                    // PCIE.
                    return (rate >= 21.25 && rate <= 21.75) ||
                    (rate >= 26.5625 && rate <= 29) ||
                    (rate >= 31.0 && rate <= 33.0) ||
                    (rate >= 63.0 && rate <= 65.0);
                }
            },
        };

        public enum DeviceType
        {
            ML4079ELN,
        }

        public Dictionary<
            KeyValuePair<
                DeviceType,
                SIGMODULATION>,
            SupportedRateValidator> SupportedLineRates = new Dictionary<KeyValuePair<DeviceType, SIGMODULATION>, SupportedRateValidator>
        {
            {
                new KeyValuePair<DeviceType, SIGMODULATION>(
                    DeviceType.ML4079ELN,
                    SIGMODULATION.PAM4),
                (double rate) =>
                {
                    // These are the same ranges as the PCIEAndJTOL entries, so for this device the
                    // supported-rate check and a PCIEAndJTOL license check accept exactly the same
                    // rates.
                    return (rate >= 1.0 && rate <= 1.5) ||
                            (rate >= 2.55 && rate <= 4.0) ||
                            (rate >= 4.1 && rate <= 5.9) ||
                            (rate >= 7.3 && rate <= 11.8) ||
                            (rate >= 24.0 && rate <= 33.0) ||
                            (rate >= 41.0 && rate <= 68.0);
                }
            },
            {
                new KeyValuePair<DeviceType, SIGMODULATION>(
                    DeviceType.ML4079ELN,
                    SIGMODULATION.NRZ),
                (double rate) =>
                {
                    return (rate >= 21.25 && rate <= 21.75) ||
                    (rate >= 26.5625 && rate <= 36.0) ||
                    (rate >= 44.0 && rate <= 68.0);
                }
            }
        };

        private class Comperator : IEqualityComparer<KeyValuePair<double, double>>
        {
            public bool Equals(KeyValuePair<double, double> x, KeyValuePair<double, double> y)
            {
                return x.Key <= y.Key && x.Value >= y.Key;
            }

            public int GetHashCode(KeyValuePair<double, double> obj)
            {
                return obj.GetHashCode();
            }
        }

        public List<KeyValuePair<double, double>> PCIELicenseValuesForML4079ELN = new List<KeyValuePair<double, double>>()
        {
            new KeyValuePair<double, double>(7,9),
            new KeyValuePair<double, double>(31, 33),
            new KeyValuePair<double, double>(63, 65),
        };

        public enum Licenses
        {
            None,
            JTOL,
            PCIE,
            PCIEAndJTOL
        }

        /// <summary>
        /// 28.05 falls inside a range of every entry in both tables, so this default passes
        /// whichever of them is installed as a validator.
        /// </summary>
        private double selectedLineRate_ = 28.05;
        /// <summary>
        /// Property representing the selected LineRate.
        /// </summary>
        public double SelectedLineRate
        {
            get
            {
                return selectedLineRate_;
            }
            // This plain setter raises no PropertyChanged; only SelectedLineRateDisplay notifies
            // bindings.
            set
            {
                selectedLineRate_ = value;
            }
        }

        string selectedLineRateDisplay_;
        public string SelectedLineRateDisplay
        {
            get
            {
                return selectedLineRateDisplay_;
            }
            set
            {
                // The decimal separator is taken from the text itself rather than the current
                // culture, so "28,05" and "28.05" both parse to 28.05. A null value throws at
                // Contains. Text that cannot be parsed throws FormatException from double.Parse
                // before either field changes.
                string decimalSep = value.Contains(",") ? "," : ".";

                NumberFormatInfo nfo = new NumberFormatInfo();
                nfo.NumberDecimalSeparator = decimalSep;
                double selected = double.Parse(value, nfo);

                SelectedLineRate = selected;

                // Stored only after a successful parse, so the display string and SelectedLineRate
                // stay in step.
                selectedLineRateDisplay_ = value;

                OnPropertyChanged("SelectedLineRateDisplay");
            }
        }

        private string message_ = "";
        /// <summary>
        /// Property representing the message to be displayed.
        /// </summary>
        public string Message
        {
            get
            {
                return message_;
            }
            set
            {
                message_ = value;
                OnPropertyChanged(MESSAGEBINDING);
            }
        }

        /// <summary>
        /// Both validators accept every rate until setRateValidator or setSupportedRateValidator
        /// replaces them.
        /// </summary>
        protected RateValidator ValidateRate = (double l) => { return true; };
        protected SupportedRateValidator ValidateSupportedRate = (double l) => { return true; };

        /// <summary>
        /// These exception types only steer control to the matching catch block, which decides the
        /// message shown.
        /// </summary>
        protected class InvalidRateException : Exception { public InvalidRateException() : base() { } }
        protected class NotSupportedRateException : Exception { public NotSupportedRateException() : base() { } }
        protected class NotSupportedLicenseException : Exception { public NotSupportedLicenseException() : base() { } }

        /// <summary>
        /// Constructor that initializes the UI and DataContext.
        /// </summary>
        public LineRateSelectionPopup()
        {
            this.InitializeComponent();

            this.DataContext = this;
        }

        /// <summary>
        /// Event handler for when user closes the editable drop down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Parses with the current culture, unlike SelectedLineRateDisplay. It only warns:
                // the parsed value is not stored or applied here, and ValidateSupportedRate is not
                // consulted.
                double selectedValue = double.Parse(cb_LineRate.Text);
                // Validate that the rate is Supported.
                if (!ValidateRate(selectedValue))
                {
                    // Caught by the first handler below. Any other failure, such as text that is
                    // not a number, falls to the general handler and shows the "valid rate"
                    // message instead.
                    throw new InvalidRateException();
                }
            }
            catch (InvalidRateException ex)
            {
                MessageBoxUserControl.Show("Please enter a supported rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch (Exception ex)
            {
                MessageBoxUserControl.Show("Please enter a valid rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// Event handler for when user selects button to apply linerate change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_applyLinerate_Click(object sender, RoutedEventArgs e)
        {
            ApplyLinerate();
        }

        /// <summary>
        /// Event handler for when user presses enter in the linerate combobox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter applies the last value stored in selectedLineRate_, not a fresh parse of the
            // combo text.
            if (e.Key == System.Windows.Input.Key.Return)		// Fire on Enter key
			{
                ApplyLinerate();
            }
        }

        /// <summary>
        /// Sets the license rate validator.
        /// </summary>
        /// <param name="validator">License Rate Validator</param>
        public void setRateValidator(RateValidator validator)
        {
            ValidateRate = validator;
        }

        /// <summary>
        /// Sets the supported rate validator.
        /// </summary>
        /// <param name="supportValidator">Supported Rate Validator</param>
        public void setSupportedRateValidator(SupportedRateValidator supportValidator)
        {
            ValidateSupportedRate = supportValidator;
        }
        /// <summary>
        /// Applies linerate selection based on values provided by the user.
        /// </summary>
        private void ApplyLinerate()
        {
            try
            {
                // On this device ID the supported-rate check runs before the license check. A rate
                // rejected by both validators therefore reports "supported rate" rather than the
                // license message.
                if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x1283)
                {
                    if (!ValidateSupportedRate(selectedLineRate_))
                    {
                        throw new NotSupportedRateException();
                    }
                    if (!ValidateRate(selectedLineRate_))
                    {
                        throw new NotSupportedLicenseException();
                    }
                }
                else
                {
                    // Other devices use only the license validator, and its failure is reported as
                    // an unsupported rate rather than a missing license.
                    if (!ValidateRate(selectedLineRate_))
                    {
                        throw new NotSupportedRateException();
                    }
                }

                // Enumerable.Contains compares doubles exactly, so a value that differs only in a
                // far decimal place counts as new. For example, {28.05} with 53.125 selected
                // becomes {28.05, 53.125}, and the combo gains the same entry.
                if (!this.AvailableRates.Contains(selectedLineRate_))
                {
                    var listToTest = new List<double>();
                    for (int i = 0; i < this.AvailableRates.Length; i++)
                    {
                        listToTest.Add(this.AvailableRates[i]);
                    }
                    listToTest.Add(selectedLineRate_);
                    this.AvailableRates = listToTest.ToArray();
                    cb_LineRate.Items.Add(selectedLineRate_);
                }

                // Raised only after validation passes and the rate is recorded. Nothing is raised
                // if no handler is attached.
                OnLineRateChange?.Invoke(selectedLineRate_);
            }
            catch (NotSupportedRateException ex)
            {
                MessageBoxUserControl.Show("Please enter a supported rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch (NotSupportedLicenseException ex)
            {
                MessageBoxUserControl.Show("Please enter a License!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch (Exception ex)
            {
                // Also catches anything thrown by the validators, the board lookup or event
                // handlers, and reports all of them as an invalid rate.
                MessageBoxUserControl.Show("Please enter a valid rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// When control is loaded, updates UI with available rates that were passed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing first stops repeated loads from duplicating entries, since rates added by
            // ApplyLinerate are already in AvailableRates.
            cb_LineRate.Items.Clear();
            foreach (double rate in AvailableRates)
            {
                cb_LineRate.Items.Add(rate);
            }
            // The boxed double matches an item by value, so the entry equal to SelectedLineRate is
            // selected. If no entry equals it, nothing is selected.
            cb_LineRate.SelectedItem = SelectedLineRate;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Helper method invoked to indicate when changes have occured.
        /// </summary>
        /// <param name="propName"></param>
        private void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
