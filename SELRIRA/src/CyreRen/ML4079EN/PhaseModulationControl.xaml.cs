/*
 * Edits phase-modulation settings in a WPF control. Pattern and swing come from combo boxes, and
 * amplitude, frequency, RJ amplitude, shift and PRBS amplitude each come from a text box; four of
 * these also drive a slider. Each numeric text box filters typed and pasted input, checks its full
 * text on TextChanged into an is…Valid_ flag and a red or gradient border, and commits valid text
 * through a string Display property that parses it into the numeric field the Set button sends.
 * Amplitude and frequency edits also call GetCalibratedValues, which reloads calibration tables
 * and, for a calibrated frequency, replaces the amplitude slider range and converts the slider
 * value through a cubic into pmAmplitude_. The Set button raises OnPMSetter only when all five
 * flags are true, and the SJ and BUJ check box handlers reset fields and may send directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using IXROREL.BERT2;


namespace SELRIRA.CyreRen.ML4079EN
{
    /// <summary>
    /// Interaction logic for PhaseModulationControl.xaml
    /// </summary>
    public partial class PhaseModulationControl : UserControl, INotifyPropertyChanged
    {
        public delegate void PhaseModulationSetterEventHandler(PhaseModulationParams PMParams);
        /// <summary>
        /// Raised only from setBtn_Click, and only when all five validity flags are true, with the
        /// values gathered at that moment.
        /// </summary>
        public event PhaseModulationSetterEventHandler OnPMSetter;

        /// <summary>
        /// Raised by the PmPattern, SupportedPMPatterns, PmSwing, SupportedPMSwing, IsPMEnabled and
        /// IsPMRJEnabled setters; the string Display properties further down change their fields
        /// without raising it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #region Properties
        /// <summary>
        /// Raised from phaseModRJEnable_Click after IsPMRJEnabled is updated, with the PM enable
        /// state as the first argument and the RJ enable state as the second.
        /// </summary>
        public event Action<Boolean, Boolean> onPMRJChecked;

        ushort pmPattern_;
        public ushort PmPattern
        {
            get { return pmPattern_; }
            set
            {
                pmPattern_ = value;
                OnPropertyChanged("PmPattern");
                // Converts the stored value back to a PATTERN and selects its position in
                // SupportedPMPatterns; IndexOf gives -1 for a pattern not in the list, which
                // leaves the combo box with no selection. Assign SupportedPMPatterns before
                // PmPattern, since the lookup uses whatever list is current.
                patternCombobox.SelectedIndex = SupportedPMPatterns.IndexOf((PATTERN)value);
            }
        }

        protected List<PATTERN> supportedPMPatterns_ = new List<PATTERN>();
        /// <summary>
        /// Supported Phase Modulation pattern list
        /// </summary>
        public List<PATTERN> SupportedPMPatterns
        {
            get { return supportedPMPatterns_; }
            set
            {
                supportedPMPatterns_ = value;
                OnPropertyChanged("SupportedPMPatterns");
                // The combo box holds its own copy of the items rather than binding to the list,
                // so adding to the returned list changes nothing on screen until this setter runs
                // again; clearing the items also drops the current selection.
                patternCombobox.Items.Clear();
                foreach (PATTERN item in value)
                {
                    patternCombobox.Items.Add(item);
                }
            }
        }

        int pmSwing_;
        public int PmSwing
        {
            get
            {
                return pmSwing_;
            }
            set
            {
                pmSwing_ = value;
                OnPropertyChanged("PmSwing");
                // Same lookup as PmPattern: a swing not in SupportedPMSwing gives index -1 and
                // clears the selection, while pmSwing_ still keeps the value and setBtn_Click
                // still sends it.
                swingCombobox.SelectedIndex = SupportedPMSwing.IndexOf(value);
            }
        }

        protected List<int> supportedPMSwing_ = new List<int>();
        /// <summary>
        /// Supported Phase Modulation swing list
        /// </summary>
        public List<int> SupportedPMSwing
        {
            get { return supportedPMSwing_; }
            set
            {
                supportedPMSwing_ = value;
                OnPropertyChanged("SupportedPMSwing");
                // Refills the combo box from the new list; setBtn_Click assigns the same list back
                // through here after adding a value, so that the new entry appears.
                swingCombobox.Items.Clear();
                foreach (int item in value)
                {
                    swingCombobox.Items.Add(item);
                }
            }
        }

        bool isPMEnabled_;
        public bool IsPMEnabled
        {
            get { return isPMEnabled_; }
            set
            {
                isPMEnabled_ = value;
                OnPropertyChanged("IsPMEnabled");
                // Only the amplitude and frequency grids follow this flag; the RJ amplitude grid
                // is shown or hidden by IsPMRJEnabled alone.
                pmamplitudeSliderGrid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                pmfrequencySliderGrid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        bool isPMRJEnabled_;
        public bool IsPMRJEnabled
        {
            get { return isPMRJEnabled_; }
            set
            {
                isPMRJEnabled_ = value;
                OnPropertyChanged("IsPMRJEnabled");
                // Writing IsChecked from code does not raise the check box's Click event, so
                // phaseModRJEnable_Click does not run again from here.
                phaseModRJEnable.IsChecked = value;
                pmamplitudeRJSliderGrid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion

        public PhaseModulationControl()
        {
            InitializeComponent();

            // Slider setup
            pmamplitudeSlider_name.Minimum = 0;
            // All four sliders start at 0..4095 in steps of 1. GetCalibratedValues later replaces
            // the amplitude slider's range when the frequency matches a calibrated one, and its
            // no-match branch restores this same range; the RJ, shift and PRBS ranges are never
            // changed again.
            pmamplitudeSlider_name.Maximum = 4095;
            pmamplitudeSlider_name.TickFrequency = 1;

            pmamplitudeRJSlider_name.Minimum = 0;
            pmamplitudeRJSlider_name.Maximum = 4095;
            pmamplitudeRJSlider_name.TickFrequency = 1;

            pmShiftSlider_name.Minimum = 0;
            pmShiftSlider_name.Maximum = 4095;
            pmShiftSlider_name.TickFrequency = 1;

            prbsAmplitudeSlider_name.Minimum = 0;
            prbsAmplitudeSlider_name.Maximum = 4095;
            prbsAmplitudeSlider_name.TickFrequency = 1;
        }

        private void swingCombobox_DropDownClosed(object sender, EventArgs e)
        {
            // Reads Text rather than SelectedItem, so a value typed into the editable box is taken
            // as well as a picked one; swingCombobox_KeyUp does the same when Enter is pressed.
            ComboBox tempSender = sender as ComboBox;
            // Text that is not an integer leaves PmSwing unchanged.
            int swing;
            if (int.TryParse(tempSender.Text, out swing))
                PmSwing = swing;
        }

        private void patternCombobox_DropDownClosed(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the drop-down closes without a pick, and then the previous
            // pattern is kept. Otherwise it is the picked pattern's position in SupportedPMPatterns.
            PmPattern = patternCombobox.SelectedIndex == -1 ? PmPattern : (ushort)SupportedPMPatterns[patternCombobox.SelectedIndex];

            // Puts the combo box back on the item that matches PmPattern, whichever branch was
            // taken above.
            patternCombobox.SelectedIndex = SupportedPMPatterns.IndexOf((PATTERN)PmPattern);
        }
        
        private void phaseModRJEnable_Click(object sender, RoutedEventArgs e)
        {
            CheckBox tempSender = sender as CheckBox;
            // IsPMRJEnabled also shows or hides the RJ amplitude grid, and listeners are told only
            // after that.
            IsPMRJEnabled = tempSender.IsChecked.Value;

            if (onPMRJChecked != null)
                onPMRJChecked(IsPMEnabled, IsPMRJEnabled);
        }

        private void setBtn_Click(object sender, RoutedEventArgs e)
        {
            // Values are gathered before validation from the committed numeric fields, not from
            // the text boxes, so each one is the last value a Display setter accepted. PMSwing is
            // cast from int to ushort, which in an unchecked context keeps the low 16 bits: 70000
            // becomes 4464 and -1 becomes 65535.
            PhaseModulationParams pmParam = new PhaseModulationParams()
            {
                PMEnabled = this.IsPMEnabled,
                PMRJEnabled = this.IsPMRJEnabled,
                PMAmplitude = pmAmplitude_,
                PMFrequency = pmFrequency_,
                PMRJAmplitude = pmRjAmplitude_,
                PMShifter = pmShifter_,
                PRBSAmplitude = prbsAmplitude_,
                PMPattern = this.PmPattern,
                PMSwing = (ushort)pmSwing_
            };

            // isFrequencyValid_ starts true, while the other four flags start false and turn true
            // only in their own TextChanged handlers, so Error_label is shown until each of those
            // boxes has raised TextChanged with valid text.
            if(isAmplitudeValid_ && isFrequencyValid_ && isRJAmplitudeValid_ && isShiftValid_ && isPrbsAmplitudeValid_)
            {
                Error_label.Visibility = Visibility.Collapsed;
                if (OnPMSetter != null)
                    OnPMSetter(pmParam);

                // Add the swing value as one of the supported swing values of the combobox
                if (!this.SupportedPMSwing.Contains(this.PmSwing))
                {
                    // Adds to the list the property returns and then assigns it back, because only
                    // the setter refills the combo box; this happens only after a send, so
                    // rejected settings never add a swing.
                    var supportedPMSwing = this.SupportedPMSwing;
                    supportedPMSwing.Add(this.PmSwing);
                    this.SupportedPMSwing = supportedPMSwing;
                }
            }
            else
                Error_label.Visibility = Visibility.Visible;
        }

        private void swingCombobox_KeyUp(object sender, KeyEventArgs e)
        {
            ComboBox senderComboBox = sender as ComboBox;

            // Only Enter commits; other keys leave PmSwing unchanged while the user is still
            // typing.
            if(e.Key == Key.Enter)
            {
                int swing;
                if (int.TryParse(senderComboBox.Text, out swing))
                    this.PmSwing = swing;
            }
        }

        private void chk_SJ_Checked(object sender, RoutedEventArgs e)
        {
            // Zeroes the stored amplitude and frequency directly, then resets the slider and both
            // text boxes. Setting the texts to "0" runs their TextChanged handlers when the text
            // changes, and with frequency 0 GetCalibratedValues narrows the amplitude slider to
            // 0..0.
            pmAmplitude_ = 0;
            pmFrequency_ = 0;
            pmamplitudeSlider_name.Value = 0;
            pmamplitudeSlider_value.Text = "0"; 
            pmfrequencyText.Text = "0"; 
            // The acquisition manager is told about the SJ state before the parameters are sent,
            // with 1 as the second argument where chk_SJ_Unchecked passes 0. setBtn_Click reads
            // neither sender nor e, so calling it with nulls sends the current values.
            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetPhaseModulation(true, 1, false);

            setBtn_Click(null, null);
        }

        private void chk_SJ_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlike the checked handler, the amplitude is reset to the slider's current Minimum,
            // which may come from calibration, and nothing is sent through OnPMSetter; only the
            // acquisition manager is told.
            pmAmplitude_ = (ushort)pmamplitudeSlider_name.Minimum;
            pmFrequency_ = 0;
            pmamplitudeSlider_name.Value = pmamplitudeSlider_name.Minimum;
            pmamplitudeSlider_value.Text = pmamplitudeSlider_name.Minimum.ToString();
            pmfrequencyText.Text = "0";

            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetPhaseModulation(true, 0, false);
        }

        private void chk_BUJ_Unchecked(object sender, RoutedEventArgs e)
        {
            // When the text was not already "0", setting it runs
            // prbsAmplitudeSlider_value_TextChanged, which commits 0 to prbsAmplitude_ through
            // PRBSPatternAmplitudeDisplay because 0 lies in the fixed 0..4095 range, so the send
            // that follows carries the reset value.
            prbsAmplitudeSlider_name.Value = 0;
            prbsAmplitudeSlider_value.Text = "0";
            setBtn_Click(null, null);
        }

        /// <summary>
        /// Calibration tables for one channel, passed to the acquisition manager on every
        /// GetCalibratedValues call and then read. MinMaxArray holds two groups of 60 values, the
        /// first for line rates up to 30 and the second for higher rates. Each group has six values
        /// for each of the ten CalibratedFrequencies: four cubic coefficients followed by the
        /// slider minimum and maximum.
        /// </summary>
        double[] MinMaxArray = new double[120];
        ushort[] CalibratedFrequencies = new ushort[10];

        #region PM Amplitude
        /// <summary>
        /// Amplitude sent by the Set button. GetCalibratedValues overwrites it with the cubic
        /// result when the frequency is calibrated, so it can differ from the number shown in the
        /// text box.
        /// </summary>
        ushort pmAmplitude_;
        string pmAmplitudeDisplay_;
        public string PMAmplitudeDisplay
        {
            get { return this.pmAmplitudeDisplay_; }
            set
            {
                // Takes the decimal separator from the text itself, ',' if present and '.'
                // otherwise, so both forms parse the same whatever the culture. For example,
                // "12,7" parses as 12.7 and is stored as 12, because the cast truncates.
                var seperator = value.Contains(",") ? "," : ".";
                var nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = seperator;
                double dvalue = double.Parse(value, nfi);
                pmAmplitude_ = (ushort)dvalue;
                this.pmAmplitudeDisplay_ = value;
                // The text box and slider are both updated from the same string; writing the text
                // box runs its TextChanged handler again whenever the trimmed text differs from
                // what it holds.
                pmamplitudeSlider_value.Text = TrimToTwoDigit(value);
                pmamplitudeSlider_name.Value = dvalue;
            }
        }

        private void pmamplitudeSlider_value_KeyDown(object sender, KeyEventArgs e)
        {
            // Commits only text that passed the last TextChanged check, then calibrates it as
            // TextChanged does.
            if (isAmplitudeValid_)
            {
                this.PMAmplitudeDisplay = pmamplitudeSlider_value.Text;
            }
            // GetCalibratedValues runs on every key that reaches this handler, whether or not the
            // text was committed.
            GetCalibratedValues();

        }

        private void pmamplitudeSlider_value_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            double ignore = 0;
            // Filters each piece of typed text: text that parses as a number, or a lone '.' or
            // ',', passes, and anything else, such as '-' or a letter, is marked handled and never
            // reaches the box. The full-text check happens later in TextChanged.
            if (double.TryParse(e.Text, out ignore) ||
                e.Text.Equals(".") ||
                e.Text.Equals(","))
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }

        private void pmamplitudeSlider_value_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Register to DataObject.Pasting attached event.

            // Content verification.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string pastedText = (string)e.DataObject.GetData(typeof(string));

                double value;
                // Pasting is checked as a whole: a lone '-' or any text double.TryParse accepts in
                // the current culture is let through, and any other text or non-string data
                // cancels the paste; TextChanged then decides whether the result is valid.
                if (pastedText.Equals("-") || double.TryParse(pastedText, out value))
                {
                    // Allow paste operation.
                    return;
                }
            }

            // Do not allow paste operation.
            e.CancelCommand();
        }

        /// <summary>
        /// Set only by pmamplitudeSlider_value_TextChanged; read by the key handler and by
        /// setBtn_Click.
        /// </summary>
        bool isAmplitudeValid_;
        private void pmamplitudeSlider_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (pmamplitudeSlider_value.Text.Contains(".") || pmamplitudeSlider_value.Text.Contains(","))
            {
                // Uses the last '.' when any '.' is present, else the last ','. Removing the
                // character two places after it keeps at most one digit after the separator per
                // keystroke: with "12.3", typing 4 gives "12.34", which becomes "12.3" again.
                var indexOfDotOrComma = pmamplitudeSlider_value.Text.Contains(".") ? pmamplitudeSlider_value.Text.LastIndexOf(".") : pmamplitudeSlider_value.Text.LastIndexOf(",");
                if (pmamplitudeSlider_value.Text.Length > indexOfDotOrComma + 2)
                {
                    pmamplitudeSlider_value.Text = pmamplitudeSlider_value.Text.Remove(indexOfDotOrComma + 2, 1);
                }
            }
            if (pmamplitudeSlider_value.Text.Equals("-") || pmamplitudeSlider_value.Text.Equals(string.Empty))
            {
                isAmplitudeValid_ = false;
            }
            else
            {
                double value;
                // The allowed range is the slider's current Minimum..Maximum, which
                // GetCalibratedValues changes with the frequency: at frequency 0 only 0 passes,
                // and with no calibrated match 0..4095 does. TryParse uses the current culture
                // here, while the Display setter uses the separator it finds.
                isAmplitudeValid_ = double.TryParse(pmamplitudeSlider_value.Text, out value) && value >= pmamplitudeSlider_name.Minimum && value <= pmamplitudeSlider_name.Maximum;
            }
            Brush pmamplitudeSliderValueBrush = new LinearGradientBrush()
            {
                EndPoint = new Point() { X = 0.5, Y = 1 },
                StartPoint = new Point() { X = 0.5, Y = 0 },
                GradientStops =
                {
                    new GradientStop(Color.FromRgb(57,55,53), 0),
                    new GradientStop(Colors.Gray, 1)
                }
            };
            // Red marks invalid text; otherwise a new top-to-bottom gradient brush is built on
            // every change.
            if(!isAmplitudeValid_ )
            {
                pmamplitudeSliderValueBrush = Brushes.Red;
            }
            pmamplitudeSlider_value.BorderBrush = pmamplitudeSliderValueBrush;
            if (isAmplitudeValid_)
            {
                // Only valid text is committed, so pmAmplitude_ keeps its last accepted value
                // while the box shows invalid text.
                this.PMAmplitudeDisplay = pmamplitudeSlider_value.Text;
            }
            // Recomputes the amplitude range and calibrated amplitude after every edit, valid or
            // not, using the frequency already committed.
            GetCalibratedValues();
        }

        private void pmamplitudeSlider_name_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Commits the slider's position when the mouse is released. Value.ToString() follows
            // the current culture, and the Display setter accepts either separator; writing the
            // text box from there runs the TextChanged path, which recalibrates.
            this.PMAmplitudeDisplay = pmamplitudeSlider_name.Value.ToString();
        }
        #endregion

        #region PM Frequency

        /// <summary>
        /// Frequency is stored as a whole number: the Display setter truncates, so "1000.7" is kept
        /// as 1000. GetCalibratedValues casts it to int and compares it with the
        /// CalibratedFrequencies entries for exact equality.
        /// </summary>
        ulong pmFrequency_;
        string pmFrequencyDisplay_;
        public string PMFrequencyDisplay
        {
            get { return this.pmFrequencyDisplay_; }
            set
            {
                var seperator = value.Contains(",") ? "," : ".";
                var nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = seperator;
                double dvalue = double.Parse(value, nfi);
                // Unlike the amplitude setter, the text is written back untrimmed, and there is no
                // slider to move.
                pmFrequency_ = (ulong)dvalue;
                this.pmFrequencyDisplay_ = value;
                pmfrequencyText.Text = value;
            }
        }
        
        private void pmfrequencyComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Commits on any key press if the last TextChanged check passed; unlike the amplitude
            // key handler, it does not recalibrate.
            if (isFrequencyValid_)
            {
                this.PMFrequencyDisplay = pmfrequencyText.Text;
            }
        }

        private void pmfrequencyComboBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double ignore = 0;
            // Unlike the amplitude boxes, a typed '-' is let through, and the separators get no
            // exception of their own; anything that is neither '-' nor parseable is blocked.
            if (!e.Text.Equals("-") && !double.TryParse(e.Text, out ignore))
            {
                e.Handled = true;
                return;
            }

            e.Handled = false;
        }

        private void pmfrequencyComboBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Register to DataObject.Pasting attached event.

            // Content verification.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string pastedText = (string)e.DataObject.GetData(typeof(string));

                double value;
                // Same rule as the amplitude paste handler: a lone '-' or parseable text passes,
                // and anything else cancels.
                if (pastedText.Equals("-") || double.TryParse(pastedText, out value))
                {
                    // Allow paste operation.
                    return;
                }
            }

            // Do not allow paste operation.
            e.CancelCommand();
        }

        /// <summary>
        /// Starts true, so an untouched frequency box does not block the Set button; the other four
        /// validity flags start false.
        /// </summary>
        bool isFrequencyValid_ = true;
        private void pmfrequencyComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (pmfrequencyText.Text.Equals("-") || pmfrequencyText.Text.Equals(string.Empty))
            {
                isFrequencyValid_ = false;
            }
            else
            {
                double value;
                // Valid text parses in the current culture and is below 500 * 10^6, that is
                // 500,000,000; a lone '-' and empty text are rejected above.
                isFrequencyValid_ = double.TryParse(pmfrequencyText.Text, out value) && value < 500*Math.Pow(10,6);
            }
            Brush pmamplitudeSliderValueBrush = new LinearGradientBrush()
            {
                EndPoint = new Point() { X = 0.5, Y = 1 },
                StartPoint = new Point() { X = 0.5, Y = 0 },
                GradientStops =
                {
                    new GradientStop(Color.FromRgb(57,55,53), 0),
                    new GradientStop(Colors.Gray, 1)
                }
            };
            if (!isFrequencyValid_)
            {
                pmamplitudeSliderValueBrush = Brushes.Red;
            }
            pmfrequencyText.BorderBrush = pmamplitudeSliderValueBrush;
            if (isFrequencyValid_)
            {
                this.PMFrequencyDisplay = pmfrequencyText.Text;
            }
            // Runs after the frequency is committed, so typing a frequency that matches a
            // calibrated entry at once switches the amplitude slider to that entry's range and the
            // unit to ps.
            GetCalibratedValues();
        }

        #endregion

        #region PM RJ Amplitude

        /// <summary>
        /// RJ amplitude sent by the Set button. No calibration touches it, so its valid range stays
        /// at the 0..4095 set in the constructor.
        /// </summary>
        ushort pmRjAmplitude_;
        string pmRjAmplitudeDisplay_;
        public string PMRJAmplitudeDisplay
        {
            get { return this.pmRjAmplitudeDisplay_; }
            set
            {
                var seperator = value.Contains(",") ? "," : ".";
                var nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = seperator;
                double dvalue = double.Parse(value, nfi);
                // The cast through int truncates toward zero, as the direct cast does elsewhere:
                // "12.9" stores 12.
                pmRjAmplitude_ = (ushort)(int)dvalue;
                this.pmRjAmplitudeDisplay_ = value;
                pmamplitudeRJSlider_value.Text = TrimToTwoDigit(value);
                pmamplitudeRJSlider_name.Value = dvalue;
            }
        }

        private void pmamplitudeRJSlider_name_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Commits the RJ slider position on mouse release; nothing on the RJ path calls
            // GetCalibratedValues.
            PMRJAmplitudeDisplay = pmamplitudeRJSlider_name.Value.ToString();
        }

        private void pmamplitudeRJSlider_value_KeyDown(object sender, KeyEventArgs e)
        {
            // Commits on any key if the last RJ TextChanged check passed.
            if (isRJAmplitudeValid_)
            {
                this.PMRJAmplitudeDisplay = pmamplitudeRJSlider_value.Text;
            }
        }

        private void pmamplitudeRJSlider_value_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double ignore = 0;
            // Same filter as the amplitude box: numbers and lone separators pass, and everything
            // else is blocked.
            if (double.TryParse(e.Text, out ignore) ||
                e.Text.Equals(".") ||
                e.Text.Equals(","))
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }

        private void pmamplitudeRJSlider_value_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Register to DataObject.Pasting attached event.

            // Content verification.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string pastedText = (string)e.DataObject.GetData(typeof(string));

                double value;
                // Same rule as the amplitude paste handler.
                if (pastedText.Equals("-") || double.TryParse(pastedText, out value))
                {
                    // Allow paste operation.
                    return;
                }
            }

            // Do not allow paste operation.
            e.CancelCommand();
        }

        /// <summary>
        /// Set only by the RJ TextChanged handler; checked by setBtn_Click before anything is sent.
        /// </summary>
        bool isRJAmplitudeValid_;
        private void pmamplitudeRJSlider_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the amplitude handler, the text is not cut to one decimal here, but
            // PMRJAmplitudeDisplay writes the trimmed form back into the box when the text is
            // valid.
            if (pmamplitudeRJSlider_value.Text.Equals("-") || pmamplitudeRJSlider_value.Text.Equals(string.Empty))
            {
                isRJAmplitudeValid_ = false;
            }
            else
            {
                double value;
                // The range is the RJ slider's, fixed at 0..4095 by the constructor.
                isRJAmplitudeValid_ = double.TryParse(pmamplitudeRJSlider_value.Text, out value) && value >= pmamplitudeRJSlider_name.Minimum && value <= pmamplitudeRJSlider_name.Maximum;
            }
            Brush pmamplitudeRJSliderValueBrush = new LinearGradientBrush()
            {
                EndPoint = new Point() { X = 0.5, Y = 1 },
                StartPoint = new Point() { X = 0.5, Y = 0 },
                GradientStops =
                {
                    new GradientStop(Color.FromRgb(57,55,53), 0),
                    new GradientStop(Colors.Gray, 1)
                }
            };
            if (!isRJAmplitudeValid_)
            {
                pmamplitudeRJSliderValueBrush = Brushes.Red;
            }
            pmamplitudeRJSlider_value.BorderBrush = pmamplitudeRJSliderValueBrush;
            if (isRJAmplitudeValid_)
            {
                // Valid text is committed, and the setter stores the truncated whole number in
                // pmRjAmplitude_.
                this.PMRJAmplitudeDisplay = pmamplitudeRJSlider_value.Text;
            }
        }
        #endregion

        #region PM Shifter

        /// <summary>
        /// Shift value sent by the Set button; like the RJ amplitude, it keeps the constructor's
        /// 0..4095 range and is never calibrated.
        /// </summary>
        ushort pmShifter_;
        string pmShifterDisplay_;
        public string PMShifterDisplay
        {
            get { return this.pmShifterDisplay_; }
            set
            {
                var seperator = value.Contains(",") ? "," : ".";
                var nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = seperator;
                double dvalue = double.Parse(value, nfi);
                // The cast drops the fraction, so "100.5" stores 100.
                pmShifter_ = (ushort)dvalue;
                this.pmShifterDisplay_ = value;
                pmShiftSlider_value.Text = TrimToTwoDigit(value);
                pmShiftSlider_name.Value = dvalue;
            }
        }

        private void pmShiftSlider_name_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Commits the shift slider position when the mouse is released.
            PMShifterDisplay = pmShiftSlider_name.Value.ToString();
        }

        private void pmShiftSlider_value_KeyDown(object sender, KeyEventArgs e)
        {
            // Commits on any key if the last shift TextChanged check passed.
            if (isShiftValid_)
            {
                this.PMShifterDisplay = pmShiftSlider_value.Text;
            }
        }

        private void pmShiftSlider_value_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double ignore = 0;
            // Same typed-input filter as the amplitude box.
            if (double.TryParse(e.Text, out ignore) ||
                e.Text.Equals(".") ||
                e.Text.Equals(","))
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Set only by the shift TextChanged handler; starts false, so Set is refused until valid
        /// shift text has been entered.
        /// </summary>
        bool isShiftValid_;
        private void pmShiftSlider_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (pmShiftSlider_value.Text.Equals("-") || pmShiftSlider_value.Text.Equals(string.Empty))
            {
                isShiftValid_ = false;
            }
            else
            {
                double value;
                // Checked against the shift slider's fixed 0..4095 range.
                isShiftValid_ = double.TryParse(pmShiftSlider_value.Text, out value) && value >= pmShiftSlider_name.Minimum && value <= pmShiftSlider_name.Maximum;
            }
            Brush pmamplitudeShiftSliderValueBrush = new LinearGradientBrush()
            {
                EndPoint = new Point() { X = 0.5, Y = 1 },
                StartPoint = new Point() { X = 0.5, Y = 0 },
                GradientStops =
                {
                    new GradientStop(Color.FromRgb(57,55,53), 0),
                    new GradientStop(Colors.Gray, 1)
                }
            };
            if (!isShiftValid_)
            {
                pmamplitudeShiftSliderValueBrush = Brushes.Red;
            }
            pmShiftSlider_value.BorderBrush = pmamplitudeShiftSliderValueBrush;
            if (isShiftValid_)
            {
                // Only valid text is committed, so pmShifter_ keeps its last accepted value
                // otherwise.
                this.PMShifterDisplay = pmShiftSlider_value.Text;
            }
        }

        private void pmShiftSlider_value_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Register to DataObject.Pasting attached event.

            // Content verification.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string pastedText = (string)e.DataObject.GetData(typeof(string));

                double value;
                // Same rule as the amplitude paste handler.
                if (pastedText.Equals("-") || double.TryParse(pastedText, out value))
                {
                    // Allow paste operation.
                    return;
                }
            }

            // Do not allow paste operation.
            e.CancelCommand();
        }
        #endregion

        #region PRBSPattern

        /// <summary>
        /// PRBS amplitude sent by the Set button; chk_BUJ_Unchecked resets it to 0 through the text
        /// box.
        /// </summary>
        ushort prbsAmplitude_;
        string prbsPatternAmplitudeDisplay_;
        public string PRBSPatternAmplitudeDisplay
        {
            get { return this.prbsPatternAmplitudeDisplay_; }
            set
            {
                var seperator = value.Contains(",") ? "," : ".";
                var nfi = new NumberFormatInfo();
                nfi.NumberDecimalSeparator = seperator;
                double dvalue = double.Parse(value, nfi);
                // Truncates toward zero through int, so "7.8" stores 7.
                prbsAmplitude_ = (ushort)(int)dvalue;
                this.prbsPatternAmplitudeDisplay_ = value;
                prbsAmplitudeSlider_value.Text = TrimToTwoDigit(value);
                prbsAmplitudeSlider_name.Value = dvalue;
            }
        }

        private void prbsAmplitudeSlider_name_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Commits the PRBS slider position when the mouse is released.
            PRBSPatternAmplitudeDisplay = prbsAmplitudeSlider_name.Value.ToString();
        }

        private void prbsAmplitudeSlider_value_KeyDown(object sender, KeyEventArgs e)
        {
            // Commits on any key if the last PRBS TextChanged check passed.
            if (isPrbsAmplitudeValid_)
            {
                this.PRBSPatternAmplitudeDisplay = prbsAmplitudeSlider_value.Text;
            }
        }

        private void prbsAmplitudeSlider_value_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double ignore = 0;
            // Same typed-input filter as the amplitude box.
            if (double.TryParse(e.Text, out ignore) ||
                e.Text.Equals(".") ||
                e.Text.Equals(","))
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }

        private void prbsAmplitudeSlider_value_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Register to DataObject.Pasting attached event.

            // Content verification.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string pastedText = (string)e.DataObject.GetData(typeof(string));

                double value;
                // Same rule as the amplitude paste handler.
                if (pastedText.Equals("-") || double.TryParse(pastedText, out value))
                {
                    // Allow paste operation.
                    return;
                }
            }

            // Do not allow paste operation.
            e.CancelCommand();
        }

        /// <summary>
        /// Set only by the PRBS TextChanged handler; checked by setBtn_Click.
        /// </summary>
        bool isPrbsAmplitudeValid_;
        private void prbsAmplitudeSlider_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (prbsAmplitudeSlider_value.Text.Equals("-") || prbsAmplitudeSlider_value.Text.Equals(string.Empty))
            {
                isPrbsAmplitudeValid_ = false;
            }
            else
            {
                double value;
                // Uses the 0..4095 range from the constructor, as the RJ and shift boxes do.
                isPrbsAmplitudeValid_ = double.TryParse(prbsAmplitudeSlider_value.Text, out value) && value >= prbsAmplitudeSlider_name.Minimum && value <= prbsAmplitudeSlider_name.Maximum;
            }
            Brush prbsAmplitudeSliderValueBrush = new LinearGradientBrush()
            {
                EndPoint = new Point() { X = 0.5, Y = 1 },
                StartPoint = new Point() { X = 0.5, Y = 0 },
                GradientStops =
                {
                    new GradientStop(Color.FromRgb(57,55,53), 0),
                    new GradientStop(Colors.Gray, 1)
                }
            };
            if (!isPrbsAmplitudeValid_)
            {
                prbsAmplitudeSliderValueBrush = Brushes.Red;
            }
            prbsAmplitudeSlider_value.BorderBrush = prbsAmplitudeSliderValueBrush;
            if (isPrbsAmplitudeValid_)
            {
                // Valid text is committed, and the setter writes the trimmed form back into this
                // box.
                this.PRBSPatternAmplitudeDisplay = prbsAmplitudeSlider_value.Text;
            }
        }

        #endregion
        /// <summary>
        /// Removes one character, the one two places after the last '.' (or the last ',' when there
        /// is no '.'), when the string reaches that far: "12.345" becomes "12.35", "12.34" becomes
        /// "12.3", and "12.3" or "12" come back unchanged.
        /// </summary>
        private string TrimToTwoDigit(string value)
        {
            string result = value;
            if (value.Contains(".") || value.Contains(","))
            {
                var indexOfDotOrComma = value.Contains(".") ? value.LastIndexOf(".") : value.LastIndexOf(",");
                if (value.Length > indexOfDotOrComma + 2)
                {
                    result = value.Remove(indexOfDotOrComma + 2, 1);
                }
            }
            return result;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            bool isSpica = BaseBoardGUI.isSpica;
        }
        /// <summary>
        /// Evaluates the cubic on the slider value X with coefficients a to d and stores the result
        /// in pmAmplitude_ instead of returning it. An X of 0 gives 0 without evaluating, so d does
        /// not apply there. The ushort cast drops the fraction: a=0, b=0, c=2, d=1 and X=3 give 7.
        /// </summary>
        private void GetYvalue(Double a, Double b, Double c, Double d, Double X)
        {
            if (X == 0)
            {
                this.pmAmplitude_ = 0;
                return;
            }
            this.pmAmplitude_ = (ushort)(a * Math.Pow(X, 3) + b * Math.Pow(X, 2) + c * X + d);
            return;
        }

        /// <summary>
        /// //Y= aX3 + bX2 + cX + d
        /// </summary>
        void GetCalibratedValues()
        {
            // frq is the committed frequency truncated to int. The line rate picks the group, with
            // rates up to 30 using entries 0..59 and higher rates using 60..119. Within a group,
            // the entry for CalibratedFrequencies[i] starts at 6*i: a match on index 2 at line
            // rate 40 uses coefficients 72..75, minimum 76 and maximum 77.
            ushort LocalChannel = 0;// only one channel is supported, so this is hard coded
            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadSJCalibrationValues(LocalChannel, MinMaxArray, true, true);
            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadFrequenciesofCalibration(LocalChannel, CalibratedFrequencies, true);
            int frq = (int)pmFrequency_;
            if (BaseBoardGUI.config.LineRate <= 30)
            {
                // Frequency 0 pins the slider to 0..0 and its value to 0, leaving pmAmplitude_ and
                // the unit label as they were; the amplitude text box then accepts only "0". This
                // test comes first, so a CalibratedFrequencies entry of 0 is never matched.
                if (frq == 0)
                {
                    pmamplitudeSlider_name.Minimum = 0;
                    pmamplitudeSlider_name.Maximum = 0;
                    pmamplitudeSlider_name.Value = 0;
                }
                else if (frq == CalibratedFrequencies[0])
                {
                    // The cubic is evaluated on the slider value before this entry's Minimum and
                    // Maximum are applied; the slider then coerces its Value into the new range,
                    // while pmAmplitude_ keeps the earlier result until the next call.
                    GetYvalue(MinMaxArray[0], MinMaxArray[1], MinMaxArray[2], MinMaxArray[3], pmamplitudeSlider_name.Value);
                    // The stored minimum and maximum are truncated to whole numbers before they
                    // become the slider range.
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[4];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[5];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[1])
                {
                    // Entry for CalibratedFrequencies[1]: coefficients 6..9, with the range at 10
                    // and 11; each later branch moves on by six entries.
                    GetYvalue(MinMaxArray[6], MinMaxArray[7], MinMaxArray[8], MinMaxArray[9], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[10];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[11];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[2])
                {
                    GetYvalue(MinMaxArray[12], MinMaxArray[13], MinMaxArray[14], MinMaxArray[15], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[16];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[17];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[3])
                {
                    GetYvalue(MinMaxArray[18], MinMaxArray[19], MinMaxArray[20], MinMaxArray[21], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[22];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[23];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[4])
                {
                    GetYvalue(MinMaxArray[24], MinMaxArray[25], MinMaxArray[26], MinMaxArray[27], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[28];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[29];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[5])
                {
                    GetYvalue(MinMaxArray[30], MinMaxArray[31], MinMaxArray[32], MinMaxArray[33], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[34];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[35];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[6])
                {
                    GetYvalue(MinMaxArray[36], MinMaxArray[37], MinMaxArray[38], MinMaxArray[39], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[40];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[41];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[7])
                {
                    GetYvalue(MinMaxArray[42], MinMaxArray[43], MinMaxArray[44], MinMaxArray[45], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[46];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[47];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[8])
                {
                    GetYvalue(MinMaxArray[48], MinMaxArray[49], MinMaxArray[50], MinMaxArray[51], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[52];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[53];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[9])
                {
                    GetYvalue(MinMaxArray[54], MinMaxArray[55], MinMaxArray[56], MinMaxArray[57], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[58];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[59];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else
                {
                    //if no match found
                    pmamplitudeSlider_name.Minimum = 0;
                    // With no calibrated match, the plain 0..4095 range returns and the slider
                    // value itself is sent as the amplitude, shown in steps.
                    pmamplitudeSlider_name.Maximum = 4095;
                    pmAmplitude_ = (ushort)pmamplitudeSlider_name.Value;
                    pmamplitudeLabel_unit.Content = "Steps";
                }
            }
            else
            {
                // Same ladder for line rates above 30, with every index offset by 60 into
                // MinMaxArray.
                if (frq == 0)
                {
                    pmamplitudeSlider_name.Minimum = 0;
                    pmamplitudeSlider_name.Maximum = 0;
                    pmamplitudeSlider_name.Value = 0;
                }
                else if (frq == CalibratedFrequencies[0])
                {
                    // Entry for CalibratedFrequencies[0] in the second group: coefficients 60..63,
                    // with the range at 64 and 65.
                    GetYvalue(MinMaxArray[60], MinMaxArray[61], MinMaxArray[62], MinMaxArray[63], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[64];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[65];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[1])
                {
                    GetYvalue(MinMaxArray[66], MinMaxArray[67], MinMaxArray[68], MinMaxArray[69], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[70];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[71];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[2])
                {
                    GetYvalue(MinMaxArray[72], MinMaxArray[73], MinMaxArray[74], MinMaxArray[75], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[76];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[77];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[3])
                {
                    GetYvalue(MinMaxArray[78], MinMaxArray[79], MinMaxArray[80], MinMaxArray[81], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[82];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[83];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[4])
                {
                    GetYvalue(MinMaxArray[84], MinMaxArray[85], MinMaxArray[86], MinMaxArray[87], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[88];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[89];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[5])
                {
                    GetYvalue(MinMaxArray[90], MinMaxArray[91], MinMaxArray[92], MinMaxArray[93], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[94];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[95];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[6])
                {
                    GetYvalue(MinMaxArray[96], MinMaxArray[97], MinMaxArray[98], MinMaxArray[99], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[100];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[101];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[7])
                {
                    GetYvalue(MinMaxArray[102], MinMaxArray[103], MinMaxArray[104], MinMaxArray[105], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[106];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[107];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[8])
                {
                    GetYvalue(MinMaxArray[108], MinMaxArray[109], MinMaxArray[110], MinMaxArray[111], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[112];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[113];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else if (frq == CalibratedFrequencies[9])
                {
                    // Last entry of the second group, for CalibratedFrequencies[9]: coefficients
                    // 114..117, with the range at 118 and 119, the end of the 120-value table.
                    GetYvalue(MinMaxArray[114], MinMaxArray[115], MinMaxArray[116], MinMaxArray[117], pmamplitudeSlider_name.Value);
                    pmamplitudeSlider_name.Minimum = (Int32)MinMaxArray[118];
                    pmamplitudeSlider_name.Maximum = (Int32)MinMaxArray[119];
                    pmamplitudeLabel_unit.Content = "ps";
                }
                else
                {
                    //if no match found
                    pmamplitudeSlider_name.Minimum = 0;
                    // Same fallback as for the lower line rates: range 0..4095 and the raw slider
                    // value, shown in steps.
                    pmamplitudeSlider_name.Maximum = 4095;
                    pmAmplitude_ = (ushort)pmamplitudeSlider_name.Value;
                    pmamplitudeLabel_unit.Content = "Steps";
                }
            }
            // Ticks are set one unit apart after whichever range was applied above.
            pmamplitudeSlider_name.TickFrequency = 1;
        }
    }
}
