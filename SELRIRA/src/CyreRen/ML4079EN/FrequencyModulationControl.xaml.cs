/*
 * Code-behind for a WPF user control that edits frequency-modulation settings and hands them to
 * subscribers as a FrequencyModulationParams when Set is clicked. The settings are an amplitude, a
 * frequency, an RJ amplitude and a shift value. Each numeric box follows the same path: input
 * filters limit keystrokes and pastes, and TextChanged validates the text and colours the border.
 * When the text is valid, TextChanged pushes it through a *Display property setter, which parses
 * it into a backing number and syncs the slider. Amplitude and frequency changes also call
 * GetCalibratedValues, which reloads calibration tables from the shared MainElements board. When
 * the frequency matches a calibrated one, it turns the slider position into the amplitude through
 * a cubic polynomial. The validity flags shared by these handlers gate setBtn_Click, and the SJ
 * check box handlers reset the fields and switch modulation through bertAcqMgr.
 */
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SELRIRA.CyreRen.ML4079EN
{
    /// <summary>
    /// Interaction logic for FrequencyModulationControl.xaml
    /// </summary>
    public partial class FrequencyModulationControl : UserControl
    {
        /// <summary>
        /// Signature of OnFMSetter; the handler receives the snapshot of all fields built in
        /// setBtn_Click.
        /// </summary>
        public delegate void FrequencyModulationSetterEventHandler(FrequencyModulationParams fmParams);
        /// <summary>
        /// Raised only from setBtn_Click, and only when the amplitude, frequency and RJ amplitude
        /// texts all last validated; chk_SJ_Checked also reaches it through setBtn_Click.
        /// </summary>
        public event FrequencyModulationSetterEventHandler OnFMSetter;
        /// <summary>
        /// Raised on each click of the RJ check box with (IsFMEnabled, IsFMRJEnabled), after
        /// IsFMRJEnabled has taken the box's new state.
        /// </summary>
        public event Action<bool, bool> onFMRJChecked;
        private bool isFMEnabled_;
        private bool isFMRJEnabled_;
        private int fmShifter_;
        /// <summary>
        /// Refilled by GetCalibratedValues on every call and read as 20 blocks of six: four cubic
        /// coefficients followed by a slider minimum and maximum. Blocks 0–9 (indices 0–59) serve
        /// line rates up to 30, blocks 10–19 (indices 60–119) serve higher rates, and block i
        /// within each half pairs with CalibratedFrequencies[i].
        /// </summary>
        private double[]  MinMaxArray = new double[120];
        /// <summary>
        /// The ten frequencies the calibration blocks belong to; the current frequency must equal
        /// one of them exactly for its block to be used.
        /// </summary>
        private ushort[] CalibratedFrequencies = new ushort[10];

        public FrequencyModulationControl()
        {
            InitializeComponent();
            // Both amplitude sliders start with a 0–4095 raw-step range in whole-number ticks;
            // GetCalibratedValues later replaces the main slider's range, while the RJ slider
            // keeps this one.
            fmamplitudeSlider_name.Minimum = 0;
            fmamplitudeSlider_name.Maximum = 4095;
            fmamplitudeSlider_name.TickFrequency = 1;
            fmamplitudeRJSlider_name.Minimum = 0;
            fmamplitudeRJSlider_name.Maximum = 4095;
            fmamplitudeRJSlider_name.TickFrequency = 1;
        }
        
        public bool IsFMEnabled
        {
            get { return isFMEnabled_; }
            set
            {
                isFMEnabled_ = value;
                // Only the two grids are toggled; stored values and validity flags stay as they
                // are, so hidden fields still feed setBtn_Click.
                fmamplitudeSliderGrid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                fmfrequencySliderGrid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public bool IsFMRJEnabled
        {
            get { return isFMRJEnabled_; }
            // Writing IsChecked keeps the check box in step when the value is set from code; the
            // click handler also routes the box's own state through here.
            set { isFMRJEnabled_ = value; FrequencyModRJEnable.IsChecked = value;
                fmamplitudeRJSliderGrid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Shift values offered in shiftCombobox; setBtn_Click appends values that were typed but
        /// not listed.
        /// </summary>
        protected List<int> supportedFMShift_ = new List<int>();
        public List<int> SupportedFMShift
        {
            get { return supportedFMShift_; }
            set
            {
                // Replacing the list rebuilds the combo box items in list order. Assigning the
                // same list instance also rebuilds them, which is how setBtn_Click refreshes the
                // box after adding a value. A null list throws in the foreach.
                supportedFMShift_ = value;
                shiftCombobox.Items.Clear();
                foreach (int shiftValue in SupportedFMShift)
                {
                    shiftCombobox.Items.Add(shiftValue);
                }
            }
        }
        public int FMShifter
        {
            get { return fmShifter_; }
            // Only this setter writes the combo box text; the handlers below parse typed text back
            // in through it.
            set { fmShifter_ = value; shiftCombobox.Text = value.ToString(); }
        }

        private void shiftCombobox_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = (sender as ComboBox);
            int shift;
            // Text that is not a whole number, such as "2.5" or empty text, leaves FMShifter at
            // its previous value.
            if (int.TryParse(comboBox.Text, out shift))
                FMShifter = shift;
        }

        private void FrequencyModRJEnable_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (sender as CheckBox);
            // IsChecked is a nullable bool, so .Value throws if the box ever reports an
            // indeterminate (null) state.
            IsFMRJEnabled = checkBox.IsChecked.Value;
            onFMRJChecked?.Invoke(IsFMEnabled, IsFMRJEnabled);
        }

        private void setBtn_Click(object sender, RoutedEventArgs e)
        {
            // The snapshot is taken before validation, so it carries the backing fields as they
            // stand, not the raw text in the boxes.
            var fmParams = new FrequencyModulationParams
            {
                FMEnabled = this.IsFMEnabled,
                FMRJEnabled = IsFMRJEnabled,
                FMAmplitude = fmAmplitude_,
                FMFrequency = fmFrequency_,
                FMRJAmplitude = fmRjAmplitude_,
                FMShifter = (ushort)FMShifter
            };
            // All three flags are required even when FM or RJ is disabled. isAmplitudeValid_ and
            // isRJAmplitudeValid_ start false, so Set fails until each amplitude box's TextChanged
            // handler has accepted its text.
            if (isAmplitudeValid_ && isFrequencyValid_ && isRJAmplitudeValid_)
            {
                Error_label.Visibility = Visibility.Collapsed;
                OnFMSetter?.Invoke(fmParams);
            }
            else
            {
                Error_label.Visibility = Visibility.Visible;
                // Returning here also skips adding the shift to the supported list.
                return;
            }
            // After a successful send, a shift that was typed rather than picked joins the list,
            // so the combo box offers it next time. The add changes the same list instance, and
            // reassigning it triggers the rebuild.
            if (!SupportedFMShift.Contains(FMShifter))
            {
                List<int> shiftValues = SupportedFMShift;
                    shiftValues.Add(FMShifter);
                    SupportedFMShift = shiftValues;
            }
                
        }

        private void shiftCombobox_KeyUp(object sender, KeyEventArgs e)
        {
            ComboBox comboBox = (sender as ComboBox);
            // Enter commits the typed shift the same way closing the drop-down does; other keys
            // change only the text.
            if (e.Key == Key.Enter)
            {
                int shift;
                if (int.TryParse(comboBox.Text, out shift))
                    FMShifter = shift;
            }
        }

        /*************************Amplitude**************************/
        bool isAmplitudeValid_ = false;
        /// <summary>
        /// Amplitude sent by setBtn_Click. FMAmplitudeDisplay writes it as the truncated typed
        /// value, and GetCalibratedValues overwrites it with either the raw slider value or the
        /// polynomial result.
        /// </summary>
        public ushort fmAmplitude_;
        private string fmAmplitudeDisplay_;
        public string FMAmplitudeDisplay
        {
            get { return fmAmplitudeDisplay_; }
            set
            {
                // A comma anywhere makes the comma the decimal separator; otherwise the dot is.
                // This reads both "12,5" and "12.5" as 12.5, including slider values formatted in
                // a culture that uses a comma. Double.Parse throws on unparseable text, so callers
                // pass only text that already validated or a slider Value.
                string response = value.Contains(",") ? "," : ".";
                NumberFormatInfo provider = new NumberFormatInfo();
                provider.NumberDecimalSeparator = response;

                double dVal = Double.Parse(value, provider);
                // The cast truncates toward zero: 12.5 becomes 12.
                fmAmplitude_ = (ushort)dVal;
                fmAmplitudeDisplay_ = value;
                // Writing the text box can raise its TextChanged handler, which validates the text
                // and may call back into this setter and GetCalibratedValues.
                fmamplitudeSlider_value.Text = TrimToTwoDigit(value);
                    // The slider coerces this into its current Minimum–Maximum range.
                    fmamplitudeSlider_name.Value = dVal;
            }
        }

        /// <summary>
        /// Commits the box's current text on any key if it last validated, then recomputes the
        /// calibrated amplitude for the current frequency.
        /// </summary>
        private void fmamplitudeSlider_value_KeyDown(object sender, KeyEventArgs e)
        {
            if (isAmplitudeValid_)
            {
                FMAmplitudeDisplay = fmamplitudeSlider_value.Text;
            }
            GetCalibratedValues();
        }

        private void fmamplitudeSlider_value_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double d;
            // A typed piece is accepted only if it parses as a number or is a decimal separator,
            // so letters and a minus sign are blocked at the keyboard.
            if (double.TryParse(e.Text, out d) || e.Text.Equals(".") || e.Text.Equals(","))
                e.Handled = false;
            else
            {
                e.Handled = true;
            }
        }

        private void fmamplitudeSlider_value_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Pasted text must be a lone "-" or parse as a number; anything else, including
            // non-text data, cancels the paste. The range is checked later in TextChanged.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                double dVal;
                if (text.Equals("-") || (double.TryParse(text, out dVal)))
                {
                    return;
                }
            }
            e.CancelCommand();
        }

        private void fmamplitudeSlider_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (fmamplitudeSlider_value.Text.Contains(".") || fmamplitudeSlider_value.Text.Contains(","))
            {
                // When both separators appear, the last dot is used. Text that extends two places
                // past the separator loses the character at that position, e.g. "5.25" becomes
                // "5.2". Rewriting Text re-enters this handler with the shorter text.
                int lastIndex = fmamplitudeSlider_value.Text.Contains(".") ? fmamplitudeSlider_value.Text.LastIndexOf(".") : fmamplitudeSlider_value.Text.LastIndexOf(",");
                if (fmamplitudeSlider_value.Text.Length > lastIndex + 2)
                {
                    fmamplitudeSlider_value.Text = fmamplitudeSlider_value.Text.Remove(lastIndex + 2, 1);
                }
            }
            // A lone minus or empty text is invalid. Otherwise the number must parse and lie
            // within the slider's current range, which GetCalibratedValues may have narrowed, e.g.
            // to 0–0 while the frequency is 0.
            if (fmamplitudeSlider_value.Text.Equals("-") || fmamplitudeSlider_value.Text.Equals(String.Empty))
                isAmplitudeValid_ = false;
            else
            {
                double dVal;
                isAmplitudeValid_ = double.TryParse(fmamplitudeSlider_value.Text, out dVal) && dVal >= fmamplitudeSlider_name.Minimum && dVal <= fmamplitudeSlider_name.Maximum;
            }
            // Valid text keeps the normal gradient border and invalid text gets a red one; the
            // brush is rebuilt on every change.
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush()
            {
                EndPoint = new Point(0.5, 1),
                StartPoint = new Point(0.5, 0),
                GradientStops = {
                            new GradientStop(Color.FromRgb(57, 55, 53 ), 0.0),
                            new GradientStop(Colors.Gray, 1.0) }
            };
            Brush brushtextBox = linearGradientBrush;
            if (!isAmplitudeValid_)
                brushtextBox = Brushes.Red;
            fmamplitudeSlider_value.BorderBrush = brushtextBox;
            // Only valid text reaches the setter, so its Double.Parse is never given a lone minus
            // or empty text.
            if (isAmplitudeValid_)
            {
                FMAmplitudeDisplay = fmamplitudeSlider_value.Text;
            }
            // Runs even when the text is invalid, so the slider range and unit always follow the
            // current frequency.
            GetCalibratedValues();
        }



        /// <summary>
        /// Dragging the slider commits on mouse release: its Value is formatted in the current
        /// culture and fed through the same setter as typed text.
        /// </summary>
        private void fmamplitudeSlider_name_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            FMAmplitudeDisplay = this.fmamplitudeSlider_name.Value.ToString();
        }

        /**************************Frequency*********************/
        private ulong fmFrequency_;
        private string fmFrequencyDisplay_;
        /// <summary>
        /// Starts true, unlike the amplitude flags, so an untouched frequency does not block
        /// setBtn_Click.
        /// </summary>
        bool isFrequencyValid_ = true;
        public string FMFrequencyDisplay
        {
            get { return fmFrequencyDisplay_; }
            set {
                string response = value.Contains(",") ? "," : ".";
                NumberFormatInfo provider = new NumberFormatInfo();
                provider.NumberDecimalSeparator = response;

                double dVal = Double.Parse(value, provider);
                // Truncates toward zero: 1000.7 becomes 1000. GetCalibratedValues compares this
                // whole number against the calibrated frequencies.
                fmFrequency_ = (ulong)dVal;
                fmFrequencyDisplay_ = value;
                // Unlike the amplitude setters, this setter writes the text back untrimmed.
                fmfrequencyText.Text = value;
            }
        }

        /// <summary>
        /// Commits the current frequency text on any key if it last validated, then refreshes the
        /// amplitude calibration.
        /// </summary>
        private void fmfrequencyComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (isFrequencyValid_)
            {
                FMFrequencyDisplay = fmfrequencyText.Text;
            }
            GetCalibratedValues();
        }

        private void fmfrequencyComboBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double d;
            // Only a minus sign or characters that parse as numbers get through. Decimal
            // separators are rejected when typed, though pasted text may still carry one.
            if (e.Text.Equals("-") || (double.TryParse(e.Text, out d)))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void fmfrequencyComboBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                double dVal;
                if (text.Equals("-") || (double.TryParse(text, out dVal)))
                {
                    return;
                }
            }
            e.CancelCommand();
        }

        private void fmfrequencyComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an upper bound applies: any parseable value below 500000000 is valid.
            if (fmfrequencyText.Text.Equals("-") || fmfrequencyText.Text.Equals(String.Empty))
                isFrequencyValid_ = false;
            else
            {
                double dVal;
                isFrequencyValid_ = double.TryParse(fmfrequencyText.Text, out dVal) && dVal < 500000000;
            }
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush()
            {
                EndPoint = new Point(0.5, 1),
                StartPoint = new Point(0.5, 0),
                GradientStops = {
                            new GradientStop(Color.FromRgb(57, 55, 53 ), 0.0),
                            new GradientStop(Colors.Gray, 1.0) }
            };
            Brush brushtextBox = linearGradientBrush;
            if (!isFrequencyValid_)
                brushtextBox = Brushes.Red;
            fmfrequencyText.BorderBrush = brushtextBox;
            // A valid frequency updates fmFrequency_ before GetCalibratedValues runs, so the
            // calibration lookup sees the new value.
            if (isFrequencyValid_)
            {
                FMFrequencyDisplay = fmfrequencyText.Text;
            }
            GetCalibratedValues();
        }

        //Code for FM-RJ Amplitude
        bool isRJAmplitudeValid_ = false;
        /// <summary>
        /// RJ amplitude sent by setBtn_Click; unlike fmAmplitude_, it is never recalculated from
        /// calibration data, only parsed from text or taken from the RJ slider.
        /// </summary>
        private ushort fmRjAmplitude_;
        private string fmRjAmplitudeDisplay_;
        public string FMRJAmplitudeDisplay
        {
            get { return fmRjAmplitudeDisplay_; }
            set
            {
                string response = value.Contains(",") ? "," : ".";
                NumberFormatInfo provider = new NumberFormatInfo();
                provider.NumberDecimalSeparator = response;

                double dVal = Double.Parse(value, provider);
                // Goes through int before ushort; for in-range values the result is the truncated
                // number, e.g. 4095.9 becomes 4095.
                fmRjAmplitude_ = (ushort)(int)dVal;
                fmRjAmplitudeDisplay_ = value;
                // Writing the text box can raise its TextChanged handler, which may re-enter this
                // setter. No calibration refresh follows, so the RJ slider keeps its 0–4095 range.
                fmamplitudeRJSlider_value.Text = TrimToTwoDigit(value);
                    fmamplitudeRJSlider_name.Value = dVal;
            }
        }
        private void fmamplitudeRJSlider_name_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            FMRJAmplitudeDisplay = this.fmamplitudeRJSlider_name.Value.ToString();
        }
        /// <summary>
        /// Commits the RJ text on any key if it last validated; RJ changes never touch calibration.
        /// </summary>
        private void fmamplitudeRJSlider_value_KeyDown(object sender, KeyEventArgs e)
        {
            if (isRJAmplitudeValid_)
            {
                FMRJAmplitudeDisplay = fmamplitudeRJSlider_value.Text;
            }
        }

        private void fmamplitudeRJSlider_value_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double d;
            // Same keystroke filter as the main amplitude box: numbers and decimal separators
            // pass, and a minus sign is blocked.
            if (double.TryParse(e.Text, out d) || e.Text.Equals(".") || e.Text.Equals(","))
                e.Handled = false;
            else
            {
                e.Handled = true;
            }
        }

        private void fmamplitudeRJSlider_value_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                double dVal;
                if (text.Equals("-") || (double.TryParse(text, out dVal)))
                {
                    return;
                }
            }
            e.CancelCommand();
        }

        private void fmamplitudeRJSlider_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (fmamplitudeRJSlider_value.Text.Equals("-") || fmamplitudeRJSlider_value.Text.Equals(String.Empty))
                isRJAmplitudeValid_ = false;
            else
            {
                double dVal;
                // Checked against the RJ slider's range, which only the constructor sets (0 to
                // 4095). Unlike the main amplitude box, extra decimals are not trimmed while
                // typing here.
                isRJAmplitudeValid_ = double.TryParse(fmamplitudeRJSlider_value.Text, out dVal) && dVal >= fmamplitudeRJSlider_name.Minimum && dVal <= fmamplitudeRJSlider_name.Maximum;
            }
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush()
            {
                EndPoint = new Point(0.5, 1),
                StartPoint = new Point(0.5, 0),
                GradientStops = {
                            new GradientStop(Color.FromRgb(57, 55, 53 ), 0.0),
                            new GradientStop(Colors.Gray, 1.0) }
            };
            Brush brushtextBox = linearGradientBrush;
            if (!isRJAmplitudeValid_)
                brushtextBox = Brushes.Red;
            fmamplitudeRJSlider_value.BorderBrush = brushtextBox;
            if (isRJAmplitudeValid_)
            {
                FMRJAmplitudeDisplay = fmamplitudeRJSlider_value.Text;
            }
        }


        /// <summary>
        /// Removes the character two places past the last dot, or the last comma if there is no
        /// dot, when the text extends that far. For example, "7.50" becomes "7.5" and "7" is
        /// returned unchanged. Used before a value is shown in an amplitude box.
        /// </summary>
        private string TrimToTwoDigit(string value)
        {
            string strip = value;
            if (value.Contains(".") || value.Contains(","))
            {
                int lastIndex = value.Contains(".") ? value.LastIndexOf(".") : value.LastIndexOf(",");
                if (value.Length > lastIndex + 2)
                {
                    strip = value.Remove(lastIndex + 2, 1);
                }
            }

            return strip;
        }

        /// <summary>
        /// Reloads both calibration tables for location 0 on every call, then picks the slider
        /// range, unit and amplitude from the current frequency and line rate. Frequency 0
        /// collapses the slider to 0. An exact match with CalibratedFrequencies[i] uses block i,
        /// computing fmAmplitude_ through GetYvalue and showing ps. No match restores 0–4095 raw
        /// steps with fmAmplitude_ taken from the slider.
        /// </summary>
        private void GetCalibratedValues()
        {
            ushort jitLocation = 0;
            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadSJCalibrationValues(jitLocation, MinMaxArray, false, true);
            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadFrequenciesofCalibration(jitLocation, CalibratedFrequencies, true);
            // Narrowed to int for the exact comparisons below; a frequency above 65535 can never
            // equal a ushort calibration entry, so it falls to the raw-steps branch.
            int currentFrequency = (int)fmFrequency_;
            // Line rates up to 30 use the first half of MinMaxArray; higher rates use the second
            // half, 60 entries further on.
            if (BaseBoardGUI.config.LineRate <= 30)
            {
                // Checked before the table, so a calibration entry of 0 is never matched here. The
                // unit label is left as it was.
                if(currentFrequency == 0)
                {
                    fmamplitudeSlider_name.Minimum = 0;
                    fmamplitudeSlider_name.Maximum = 0;
                    fmamplitudeSlider_name.Value = 0;
                }
                else if (currentFrequency == CalibratedFrequencies[0])
                {
                    // Block 0 occupies indices 0–5: coefficients 0–3, then minimum 4 and maximum
                    // 5. The amplitude is computed from the slider position before the new range
                    // is applied.
                    GetYvalue(MinMaxArray[0], MinMaxArray[1], MinMaxArray[2], MinMaxArray[3], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[4];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[5];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[1])
                {
                    // Each later entry i uses the block starting at 6*i, here indices 6 to 11;
                    // when two entries hold the same frequency, the first one listed wins.
                    GetYvalue(MinMaxArray[6], MinMaxArray[7], MinMaxArray[8], MinMaxArray[9], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[10];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[11];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[2])
                {
                    GetYvalue(MinMaxArray[12], MinMaxArray[13], MinMaxArray[14], MinMaxArray[15], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[16];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[17];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[3])
                {
                    GetYvalue(MinMaxArray[18], MinMaxArray[19], MinMaxArray[20], MinMaxArray[21], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[22];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[23];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[4])
                {
                    GetYvalue(MinMaxArray[24], MinMaxArray[25], MinMaxArray[26], MinMaxArray[27], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[28];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[29];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[5])
                {
                    GetYvalue(MinMaxArray[30], MinMaxArray[31], MinMaxArray[32], MinMaxArray[33], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[34];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[35];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[6])
                {
                    GetYvalue(MinMaxArray[36], MinMaxArray[37], MinMaxArray[38], MinMaxArray[39], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[40];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[41];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[7])
                {
                    GetYvalue(MinMaxArray[42], MinMaxArray[43], MinMaxArray[44], MinMaxArray[45], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[46];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[47];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[8])
                {
                    GetYvalue(MinMaxArray[48], MinMaxArray[49], MinMaxArray[50], MinMaxArray[51], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[52];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[53];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[9])
                {
                    GetYvalue(MinMaxArray[54], MinMaxArray[55], MinMaxArray[56], MinMaxArray[57], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[58];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[59];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else
                {
                    // No exact match: the slider reverts to raw steps and the amplitude is the
                    // slider's truncated value.
                    fmamplitudeSlider_name.Minimum = 0;
                    fmamplitudeSlider_name.Maximum = 4095;
                    fmAmplitude_ = (ushort)fmamplitudeSlider_name.Value;
                    fmamplitudeLabel_unit.Content = "Steps";
                }
            }
            else
            {
                if (currentFrequency == 0)
                {
                    fmamplitudeSlider_name.Minimum = 0;
                    fmamplitudeSlider_name.Maximum = 0;
                    fmamplitudeSlider_name.Value = 0;
                }
                else if (currentFrequency == CalibratedFrequencies[0])
                {
                    // Block 10 starts at index 60, so entry i here uses indices 60+6*i to 65+6*i.
                    GetYvalue(MinMaxArray[60], MinMaxArray[61], MinMaxArray[62], MinMaxArray[63], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[64];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[65];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[1])
                {
                    GetYvalue(MinMaxArray[66], MinMaxArray[67], MinMaxArray[68], MinMaxArray[69], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[70];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[71];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[2])
                {
                    // For example, entry 2 at line rate 40 gives base 60+12 = 72: coefficients
                    // 72–75, minimum 76 and maximum 77.
                    GetYvalue(MinMaxArray[72], MinMaxArray[73], MinMaxArray[74], MinMaxArray[75], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[76];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[77];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[3])
                {
                    GetYvalue(MinMaxArray[78], MinMaxArray[79], MinMaxArray[80], MinMaxArray[81], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[82];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[83];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[4])
                {
                    GetYvalue(MinMaxArray[84], MinMaxArray[85], MinMaxArray[86], MinMaxArray[87], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[88];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[89];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[5])
                {
                    GetYvalue(MinMaxArray[90], MinMaxArray[91], MinMaxArray[92], MinMaxArray[93], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[94];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[95];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[6])
                {
                    GetYvalue(MinMaxArray[96], MinMaxArray[97], MinMaxArray[98], MinMaxArray[99], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[100];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[101];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[7])
                {
                    GetYvalue(MinMaxArray[102], MinMaxArray[103], MinMaxArray[104], MinMaxArray[105], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[106];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[107];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[8])
                {
                    GetYvalue(MinMaxArray[108], MinMaxArray[109], MinMaxArray[110], MinMaxArray[111], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[112];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[113];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else if (currentFrequency == CalibratedFrequencies[9])
                {
                    GetYvalue(MinMaxArray[114], MinMaxArray[115], MinMaxArray[116], MinMaxArray[117], fmamplitudeSlider_name.Value);
                    fmamplitudeSlider_name.Minimum = (int)MinMaxArray[118];
                    fmamplitudeSlider_name.Maximum = (int)MinMaxArray[119];
                    fmamplitudeLabel_unit.Content = "ps";
                }
                else
                {
                    fmamplitudeSlider_name.Minimum = 0;
                    fmamplitudeSlider_name.Maximum = 4095;
                    fmAmplitude_ = (ushort)fmamplitudeSlider_name.Value;
                    fmamplitudeLabel_unit.Content = "Steps";
                }
            }
            // Reasserted after any range change so the slider still moves in whole steps.
            fmamplitudeSlider_name.TickFrequency = 1;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Evaluates the cubic a·X³ + b·X² + c·X + d at slider position X and truncates the result
        /// into fmAmplitude_. For example, a=0, b=0, c=2, d=5 and X=10 give 25. An X of exactly 0
        /// yields 0 regardless of d.
        /// </summary>
        private void GetYvalue(double a, double b, double c, double d, double X)
        {
            if(X != 0)
            fmAmplitude_ = (ushort)((a * Math.Pow(X, 3)) + (b * Math.Pow(X, 2)) + (c * X) + (d));
            else fmAmplitude_ = 0;

        }

        /// <summary>
        /// Zeroes amplitude and frequency and calls SetFrequencyModulation with 1 as its second
        /// argument. It then sends the resulting settings through setBtn_Click, which does not use
        /// its arguments. The send succeeds only if all three validity flags are true at that
        /// point.
        /// </summary>
        private void chk_SJ_Checked(object sender, RoutedEventArgs e)
        {
            fmAmplitude_ = 0;
            fmFrequency_ = 0;
            // fmFrequency_ is already 0 here, so if the text assignments below raise TextChanged,
            // GetCalibratedValues takes the zero-frequency branch and collapses the slider to 0.
            fmamplitudeSlider_name.Value= 0; 
            fmamplitudeSlider_value.Text =  "0";
            fmfrequencyText.Text = "0";
            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetFrequencyModulation(true, 1, false);
            setBtn_Click(null, null);
        }

        /// <summary>
        /// Resets the amplitude to the slider's current minimum and the frequency to 0, and calls
        /// SetFrequencyModulation with 0 as its second argument; unlike the checked handler, it
        /// sends no parameters.
        /// </summary>
        private void chk_SJ_Unchecked(object sender, RoutedEventArgs e)
        {
            fmAmplitude_ = (ushort)fmamplitudeSlider_name.Minimum;
            fmFrequency_ = (ulong)0;
            fmamplitudeSlider_name.Value = fmamplitudeSlider_name.Minimum;
            fmamplitudeSlider_value.Text = fmamplitudeSlider_name.Minimum.ToString();
            // If this changes the text, its TextChanged handler reruns the calibration with
            // frequency 0, which sets the slider range to 0–0 after the minimum above was read.
            fmfrequencyText.Text = "0";
            MainElements.GetInstance().BaseBoard.bertAcqMgr.SetFrequencyModulation(true, 0, false);
        }
    }
}
