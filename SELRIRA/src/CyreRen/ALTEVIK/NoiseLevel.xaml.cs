/*
 * Edits noise injection settings for one channel: a pattern choice, a noise level slider and a
 * burst rate text box. Property setters raise PropertyChanged so the XAML bindings refresh, and
 * several setters also build display text from the numeric values they store. Actions by the user,
 * such as closing the pattern list, releasing the slider, pressing Enter or clicking update, write
 * values to the associated Channel where applicable and then raise OnNoisePatternChanged,
 * OnNoiseLevelChanged or OnNoiseBurstRateChanged with that channel. Channel must be assigned
 * before load and before any user action, because the handlers read it. On load, calibration
 * values for the channel's pair fill MinMaxArray and set the slider range.
 */
using SELRIRA.GUI_Elements;
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace SELRIRA.CyreRen.ALTEVIK
{
    /// <summary>
    /// Interaction logic for NoiseLevel.xaml
    /// </summary>
    public partial class NoiseLevel : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after the pattern list closes, with the channel and the pattern now selected.
        /// </summary>
        public event NoisePatternChangedEventHandler OnNoisePatternChanged;

        // Declare the delegate (if using non-generic pattern).
        public delegate void NoisePatternChangedEventHandler(BaseChannel channel, PATTERN selectedPattern);

        public event NoiseLevelChangedEventHandler OnNoiseLevelChanged;

        /// <summary>
        /// The max argument is taken from MinMaxArray[1], which is the upper slider bound read from
        /// calibration.
        /// </summary>
        public delegate void NoiseLevelChangedEventHandler(BaseChannel channel, int value, int max);

        public delegate void NoiseBurstPeriodEventHandler(BaseChannel channel, double value);

        /// <summary>
        /// Raised only after the update button accepts a burst rate inside the valid range.
        /// </summary>
        public event NoiseBurstPeriodEventHandler OnNoiseBurstRateChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propName)
        {
            // A null check is needed because invoking an event with no subscribers would throw.
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Only read on load, to pass a PAM4 flag to the pattern converter.
        /// </summary>
        private SIGMODULATION signalMode_;

        // Min and Max correspond to the sliderval to be able to findout the Max in the calibration

        private Double[] MinMaxArray = new Double[120];

        /// <summary>
        /// Defaults to an empty list, so the combo box has no items until the setter is called.
        /// </summary>
        protected List<PATTERN> noiseSupportedPatterns_ = new List<PATTERN>();

        private PATTERN noisetxPattern_;

        private int swingValue_;

        /// <summary>
        /// Lower bound for BurstRate. The update button rejects values below it.
        /// </summary>
        private double minValideBRRange_;

        /// <summary>
        /// Upper bound for BurstRate. The update button rejects values above it.
        /// </summary>
        private double maxValideBRRange_;

        private string valideBRRange_;

        private double actualBurstRate_;

        private string actualBRRate_;

        private UserDefinedPatternDefinition noiseUserDefinedPattern_;



        /// <summary>
        /// Channel associated with this definition
        /// </summary>
        private BaseChannel associatedChannel_;

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        private bool ValidState = true;
        private bool TapsValidState = true;


        /// <summary>
        /// Backing value for SliderNoiseLevel. It is set together with the slider's own Value.
        /// </summary>
        private int sliderNoiseLevel_;
        private double burstRate_;
        private string burstRateDisplay_;
        /// <summary>
        /// True only when the user defined pattern is selected. It is bound to show the burst rate
        /// inputs.
        /// </summary>
        private bool showBurstNoise_;

        public NoiseLevel()
        {
            InitializeComponent();
            // The control binds to its own properties, and the load handler also uses this as its
            // binding source.
            this.DataContext = this;
        }

        public SIGMODULATION SignalMode
        {
            get { return signalMode_; }
            set { signalMode_ = value; }
        }

        /// <summary>
        /// Supported Patterns
        /// </summary>
        public List<PATTERN> NoiseSupportedPatterns
        {
            // Copies the incoming list so that later changes to the caller's list do not reach the
            // bound items. An empty list leaves the combo box empty.
            set
            {
                noiseSupportedPatterns_ = new List<PATTERN>(value);

                OnPropertyChanged("NoiseSupportedPatterns");
            }
            // Returns a copy, so callers cannot change the stored list through it.
            get { return new List<PATTERN>(noiseSupportedPatterns_); }
        }

        public PATTERN NoiseTxPattern
        {
            set
            {
                noisetxPattern_ = value;
                OnPropertyChanged("NoiseTxPattern");
            }
            get { return noisetxPattern_; }
        }

        public int SwingValue
        {
            set { swingValue_ = value; }
            get { return swingValue_; }
        }

        public double MinValideBRRange
        {
            set
            {
                minValideBRRange_ = value;
                // Rebuilds the range label from both bounds. If the max has not been set yet, it
                // still shows 0.
                ValideBRRange = string.Format("Valid burst rate range : [{0} .. {1}]", minValideBRRange_, maxValideBRRange_);
            }
            get { return minValideBRRange_; }
        }

        public double MaxValideBRRange
        {
            set
            {
                maxValideBRRange_ = value;
                // Both bound setters rebuild the same label, so the bounds can be assigned in
                // either order.
                ValideBRRange = string.Format("Valid burst rate range : [{0} .. {1}]", minValideBRRange_, maxValideBRRange_);
            }
            get { return maxValideBRRange_; }
        }

        public string ValideBRRange
        {
            get { return valideBRRange_; }
            set
            {
                valideBRRange_ = value;
                OnPropertyChanged("ValideBRRange");
            }
        }

        public double ActualBurstRate
        {
            set
            {
                actualBurstRate_ = value;
                // Setting the number always refreshes the bound label through ActualBRRate.
                ActualBRRate = string.Format("Actual burst rate: {0} million burst/s based on instrument capabilities", actualBurstRate_);
            }
            get { return actualBurstRate_; }
        }

        public string ActualBRRate
        {
            get { return actualBRRate_; }
            set
            {
                actualBRRate_ = value;
                OnPropertyChanged("ActualBRRate");
            }
        }

        public UserDefinedPatternDefinition NoiseUserDefinedPattern
        {
            set
            {
                noiseUserDefinedPattern_ = value;

                ulong mask = 0xFF;
                ulong bitPattern = 0xF0;
                int numberOfCycles = 8;
                // If the second part does not repeat, the cycle count comes from where the byte
                // 0xF0 first appears in Pattern1, counted from the lowest byte with all lower
                // bytes zero. The count is 8 per byte, and 64 if there is no match in the first
                // seven bytes.
                if (noiseUserDefinedPattern_.Pattern2.Repetition <= 0)
                {
                    while (numberOfCycles < 64)
                    {
                        // The mask widens each pass, so the bytes below must be zero as well.
                        // Example: with Pattern 0xF000, the first pass compares 0x00 and fails,
                        // and the second compares 0xF000 and matches, giving 16 cycles.
                        if ((noiseUserDefinedPattern_.Pattern1.Pattern & mask) == bitPattern)
                            break;
                        mask = (mask << 8) | 0xFF;
                        bitPattern = bitPattern << 8;
                        numberOfCycles += 8;
                    }
                }
                else
                    numberOfCycles = (noiseUserDefinedPattern_.Pattern2.Repetition + 1) * 64;
                // Example: 16 cycles gives 29000 / 16 = 1812.5. With Repetition 4, there are (4 +
                // 1) * 64 = 320 cycles, giving 90.625.
                ActualBurstRate = Math.Round(29000.0 / numberOfCycles, 3);
                OnPropertyChanged("NoiseUserDefinedPattern");
            }
            get { return noiseUserDefinedPattern_; }
        }

        //PV4 start

        /// <summary>
        /// Associated Channel property
        /// </summary>
        public BaseChannel Channel
        {
            set { associatedChannel_ = value; }
            get { return associatedChannel_; }
        }

        #region Debounce

        public int SliderNoiseLevel
        {
            set
            {
                // Assigns the slider control and the backing field in one step, so the two stay
                // equal.
                vs_NoiseLevel.Value = sliderNoiseLevel_ = value;
                OnPropertyChanged("SliderNoiseLevel");
            }
            get { return sliderNoiseLevel_; }
        }

        #endregion Debounce

        public double BurstRate
        {
            set { burstRate_ = value; }
            get { return burstRate_; }
        }

        public string BurstRateDisplay
        {
            set
            {
                // Parses the text box contents, not the bound value, unless the box is empty. A
                // comma in the text makes the comma the decimal separator, so "1,5" parses as 1.5.
                // Text that is not a number makes Double.Parse throw a FormatException.
                string BurstRateTxt = (txtPeriod.Text != "") ? txtPeriod.Text : value.ToString();
                string separator = BurstRateTxt.Contains(",") ? "," : ".";
                System.Globalization.NumberFormatInfo nfInfo = new System.Globalization.NumberFormatInfo();
                nfInfo.NumberDecimalSeparator = separator;
                double burstRate = Double.Parse(BurstRateTxt, nfInfo);
                BurstRate = burstRate;
                // The display keeps the raw value, while BurstRate holds the parsed number.
                burstRateDisplay_ = value;
                OnPropertyChanged("BurstRateDisplay");
            }
            get { return burstRateDisplay_; }
        }

        public bool ShowBurstNoise
        {
            get { return showBurstNoise_; }
            set
            {
                showBurstNoise_ = value;
                OnPropertyChanged("ShowBurstNoise");
            }
        }

  
        private bool IsNoiseInjectionEnabled_;

        public bool IsNoiseInjectionEnabled
        {
            get { return IsNoiseInjectionEnabled_; }
            set
            {
                IsNoiseInjectionEnabled_ = value;
                OnPropertyChanged("IsNoiseInjectionEnabled");
            }
        }

        //PV4 end

        private void TXComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // Update the associated channel
            Channel.NoiseTxPattern = NoiseTxPattern;
            // The burst inputs are shown only for the user defined pattern, and are hidden again
            // when another pattern is chosen.
            ShowBurstNoise = NoiseTxPattern == PATTERN.USER_DEFINED;
            // Invoke callbacks, if any
            OnNoisePatternChanged?.Invoke(Channel, this.NoiseTxPattern);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            NoisePatternContentConverter converter = new NoisePatternContentConverter();
            // Both bindings pass the same converter and PAM4 flag, so the listed items and the
            // selected item are converted the same way.
            NoiseTXComboBox.SetBinding(ComboBox.ItemsSourceProperty, new Binding("NoiseSupportedPatterns")
            {
                Source = this.DataContext,
                Converter = converter,
                ConverterParameter = (SignalMode == SIGMODULATION.PAM4),
                Mode = BindingMode.TwoWay
            });
            NoiseTXComboBox.SetBinding(ComboBox.SelectedItemProperty, new Binding("NoiseTxPattern")
            {
                Source = this.DataContext,
                Converter = converter,
                ConverterParameter = (SignalMode == SIGMODULATION.PAM4),
                Mode = BindingMode.TwoWay
            });
            // Calibration is loaded here only for these board types, and only while the
            // acquisition manager reports a connection. Otherwise the slider keeps its default
            // range.
            if (BaseBoardGUI.isSpica)
            {
                if ((MainElements.GetInstance().BaseBoard is ML4079EN.ML4079EN_GUI) ||
                    (MainElements.GetInstance().BaseBoard is ML4039EN_GUI) ||
                    (MainElements.GetInstance().BaseBoard is TM4039EN.TM4039EN_GUI) ||
                    (MainElements.GetInstance().BaseBoard is ML4054E.ML4054E_GUI))
                {
                    // Channels are handled in pairs: 0 and 1 load from index 0, 2 and 3 from 2, 4
                    // and 5 from 4, and 6 and 7 from 6. Any other index loads nothing and leaves
                    // the array unchanged.
                    if (BaseBoardGUI._acquisitionManager.IsConnected())
                    {
                        // Update your slider range
                        if ((Channel.IndexChannel == 0) || (Channel.IndexChannel == 1))
                            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadNoiseCalibrationValues(0, MinMaxArray, true);
                        else
                            if ((Channel.IndexChannel == 2) || (Channel.IndexChannel == 3))
                            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadNoiseCalibrationValues(2, MinMaxArray, true);
                        else
                                if ((Channel.IndexChannel == 4) || (Channel.IndexChannel == 5))
                            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadNoiseCalibrationValues(4, MinMaxArray, true);
                        else
                                    if ((Channel.IndexChannel == 6) || (Channel.IndexChannel == 7))
                            MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadNoiseCalibrationValues(6, MinMaxArray, true);

                        // The slider range is taken from the first two array entries, truncated to
                        // int.
                        vs_NoiseLevel.MinVal = (int)MinMaxArray[0];
                        vs_NoiseLevel.MaxVal = (int)MinMaxArray[1];
                    }
                }
            }
        }

        /// <summary>
        /// Mouse up on the slider to apply the new value of the noise
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="Value"></param>
        private void vs_NoiseLevel_OnSliderPreviewMouseUp(object sender, MouseButtonEventArgs e, int Value)
        {
            // Stores the released value through the property, which also sets the slider control.
            SliderNoiseLevel = Value;

            // A zero upper bound means that no calibration has filled the array yet, so for these
            // two board types it is loaded here instead. (IndexChannel / 2) * 2 gives the pair's
            // even index; for example, channel 5 gives 4.
            if ((MinMaxArray[1] == 0) &&
                ((MainElements.GetInstance().BaseBoard is ML4079EN.ML4079EN_GUI) ||
                (MainElements.GetInstance().BaseBoard is ML4054E.ML4054E_GUI)))
            {
                MainElements.GetInstance().BaseBoard.bertAcqMgr.LoadNoiseCalibrationValues((ushort)((Channel.IndexChannel / 2) * 2), MinMaxArray, true);
                // Update your slider range
                vs_NoiseLevel.MinVal = (int)MinMaxArray[0];
                vs_NoiseLevel.MaxVal = (int)MinMaxArray[1];
            }

            // Invoke callbacks, if any
            OnNoiseLevelChanged?.Invoke(Channel, Value, (int)MinMaxArray[1]);
        }

        private void vs_NoiseLevel_OnTextKeyDownEvent(object sender, KeyEventArgs e, int Value)
        {
            // Only Enter applies a typed level. Other keys raise nothing.
            if (e.Key == Key.Return) //to check if the user press enter key
            {
                // Invoke callbacks, if any
                OnNoiseLevelChanged?.Invoke(Channel, Value, (int)MinMaxArray[1]);
            }
        }

        private void txtPeriod_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A typed comma is treated as a dot. Digits and a single separator are accepted; any
            // other character is blocked.
            string text = e.Text.Replace(",", ".");
            var regex = new Regex("^[0-9]*(?:\\.[0-9]*)?$"); // Regex that matches decimal numbers
            if (regex.IsMatch(text))
            {
                // After the replacement, the text is "." for either key, so a second separator is
                // blocked whenever the box already contains a dot.
                if (((text == ".") || (text == ",")) && ((TextBox)sender).Text.Contains(text))
                {
                    e.Handled = true;
                }
                else e.Handled = false;
            }
            else e.Handled = true;
        }

        private void txtPeriod_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Moving focus to the button first lets the text box's pending binding update run
                // before the click handler reads BurstRate.
                btn_update.Focus();
                RoutedEventArgs newEventArgs = new RoutedEventArgs(Button.ClickEvent);
                btn_update.RaiseEvent(newEventArgs);
            }
        }

        private void btn_update_Click(object sender, RoutedEventArgs e)
        {
            // The range is inclusive at both ends. An out-of-range rate shows a message and
            // changes neither the channel nor the listeners.
            if (BurstRate < MinValideBRRange || BurstRate > MaxValideBRRange)
            {
                MessageBoxUserControl.Show("Please insert a valid burst rate!",
                                                            "ThunderBERT",
                                                            MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // The channel is updated before the event, so subscribers see the new rate on it.
            Channel.BurstRate = BurstRate;
            // Invoke callbacks, if any
            OnNoiseBurstRateChanged?.Invoke(Channel, Convert.ToDouble(BurstRate));
        }
    }
}
