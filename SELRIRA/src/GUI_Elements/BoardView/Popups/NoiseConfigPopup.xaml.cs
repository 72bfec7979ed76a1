/*
 * Backs a noise-injection popup: a toggle switches noise on or off, and a combo box takes a line
 * rate that is checked before being passed on. Enable changes leave through
 * OnNoiseInjectionEnabled, from both the EnableConstrols setter and the toggle button's own change
 * event. Rate changes leave through OnNoiseLineRateChange. Rates are judged by a pluggable
 * RateValidator, and parse failures or rejected rates end in a message box rather than an
 * exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for NoiseConfigPopup.xaml
    /// </summary>
    public partial class NoiseConfigPopup : UserControl, INotifyPropertyChanged
    {
        private const string MESSAGEBINDING = "Message";
        private const string RATEBINDING = "SelectedLineRate";

        private bool enableConstrols_ = true;
        /// <summary>
        /// Besides PropertyChanged, this setter raises OnNoiseInjectionEnabled with the same value,
        /// so assigning it from code reaches the same listeners as the toggle.
        /// </summary>
        public bool EnableConstrols
        {
            get { return enableConstrols_; }
            set
            {
                enableConstrols_ = value;
                OnPropertyChanged(nameof(EnableConstrols));
                OnNoiseInjectionEnabled?.Invoke(value);
            }
        }

        /// <summary>
        /// Thrown only inside this class, to route a rejected rate to its own catch block and
        /// message, apart from parse errors.
        /// </summary>
        protected class InvalidRateException : Exception
        {
            public InvalidRateException() : base() { }
        }

        public delegate bool RateValidator(double linerate);
        /// <summary>
        /// The default accepts every rate until SetRateValidator replaces it; a rate of 1000, for
        /// example, passes. A validator that throws lands in the generic "valid rate" catch.
        /// </summary>
        protected RateValidator ValidateRate = (l) => { return true;};
        public void SetRateValidator(RateValidator validator)
        {
            ValidateRate = validator;
        }
        private bool isNoiseChecked_ = false;
        /// <summary>
        /// Pushes the value into the toggle button so its visual state follows changes made from
        /// code.
        /// </summary>
        public bool IsNoiseChecked
        {
            get { return isNoiseChecked_; }
            set
            {
                isNoiseChecked_ = value;
                OnPropertyChanged(nameof(IsNoiseChecked));
                NoiseEnableToggleButton.ToggleButtonIsChecked = value;
            }
        }

        private bool noiseModulation_ = false;
        public bool NoiseModulation
        {
            get { return noiseModulation_; }
            set
            {
                noiseModulation_ = value;
                OnPropertyChanged(nameof(NoiseModulation));
            }
        }

        private string message_ = "";
        public string Message
        {
            get { return message_; }
            set
            {
                message_ = value;
                OnPropertyChanged(MESSAGEBINDING);
            }
        }

        /// <summary>
        /// Starting value of SelectedLineRate. Its setter reports the name held in RATEBINDING,
        /// which must match this property's name.
        /// </summary>
        private double selectedLineRate_ = 29.6;
        public double SelectedLineRate
        {
            get { return selectedLineRate_; }
            set
            {
                selectedLineRate_ = value;
                OnPropertyChanged(RATEBINDING);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        
        public delegate void NoiseInjectionEnabledEventHandler(bool noiseEnabled);
        public event NoiseInjectionEnabledEventHandler OnNoiseInjectionEnabled;

        public delegate void NoiseLineRateChangeEventHandler(double linerate);
        public event NoiseLineRateChangeEventHandler OnNoiseLineRateChange;
        
        public NoiseConfigPopup()
        {
            InitializeComponent();

            NoiseEnableToggleButton.OnToggleButtonChanged += NoiseEnableToggleButton_OnToggleButtonChanged;
            // Sizing for the shared toggle control: a 20x20 icon, a shifted margin and font size
            // 15.
            NoiseEnableToggleButton.toggleButtonIcon.Width = NoiseEnableToggleButton.toggleButtonIcon.Height = 20;
            NoiseEnableToggleButton.toggleButtonIcon.Margin = new Thickness(-5, 0, 15, 0);
            NoiseEnableToggleButton.FontSize = 15;

            // The combo box starts with the single entry 29, which UserControl_Loaded selects.
            cb_LineRate.Items.Add(29);

            this.DataContext = this;
        }

        private void NoiseEnableToggleButton_OnToggleButtonChanged(bool obj)
        {
            OnNoiseInjectionEnabled?.Invoke(obj);
        }

        /// <summary>
        /// Closing the drop-down only checks the text and shows a message on failure. It raises no
        /// event, so a rate is passed on only by Enter or the apply button.
        /// </summary>
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Non-numeric text such as "abc" makes double.Parse throw FormatException, which
                // the final catch turns into the "valid rate" message.
                double rate = double.Parse(cb_LineRate.Text);
                if (!ValidateRate(rate))
                    throw new InvalidRateException();
            }
            catch(InvalidRateException)
            {
                MessageBoxUserControl.Show("Please enter a supported rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch
            {
                MessageBoxUserControl.Show("Please enter a valid rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ApplyLinerate();
            }
                
        }

        /// <summary>
        /// Shared by Enter and the apply button. It converts the combo text and runs ValidateRate,
        /// and only if both succeed raises OnNoiseLineRateChange with the stored SelectedLineRate.
        /// </summary>
        private void ApplyLinerate()
        {
            try
            {
                double linerate = Convert.ToDouble(cb_LineRate.Text);
                if (!ValidateRate(linerate))
                    throw new InvalidRateException();

                OnNoiseLineRateChange?.Invoke(selectedLineRate_);
            }
            catch (InvalidRateException)
            {
                MessageBoxUserControl.Show("Please enter a supported rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch
            {
                MessageBoxUserControl.Show("Please enter a valid rate!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        private void btn_apply_Click(object sender, RoutedEventArgs e)
        {
            ApplyLinerate();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cb_LineRate.SelectedValue = 29;
        }
    }
}
