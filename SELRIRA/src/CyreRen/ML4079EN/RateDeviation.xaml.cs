using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace SELRIRA.CyreRen.ML4079EN
{
    /// <summary>
    /// Interaction logic for RateDeviation.xaml
    /// </summary>
    public partial class RateDeviation : UserControl
    {

        /// <summary>
        /// Handlers get the slider's whole-number value, which is read only when Set is pressed.
        /// </summary>
        public delegate void SetRateDevation(int value);

        /// <summary>
        /// When the user wants to update the rate, this event contains the new value.
        /// </summary>
        public event SetRateDevation OnSetRateDeviation;

        public RateDeviation()
        {
            InitializeComponent();
        }



        private void vs_DeviationLevel_OnSliderPreviewMouseUp(object sender, MouseButtonEventArgs e, int Value)
        {
        }

        private void vs_DeviationLevel_OnTextKeyDownEvent(object sender, KeyEventArgs e, int Value)
        {
        }


        /// <summary>
        /// Nothing is sent while the slider moves; with no subscriber the ?. skips the call.
        /// </summary>
        private void Set_button_Click(object sender, RoutedEventArgs e)
        {
            OnSetRateDeviation?.Invoke(vs_DeviationLevel.Value);
        }
    }
}
