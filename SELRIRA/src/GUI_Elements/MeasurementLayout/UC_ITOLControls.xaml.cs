/*
 * Holds the jitter-tolerance input panel and turns its text box and radio button events into
 * callbacks for the owning view. The callbacks receive either this control or a bool, so
 * subscribers read the entered values from the control themselves. Any format error thrown while a
 * callback runs is caught here and shown as a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for UC_ITOLControls.xaml
    /// </summary>
    public partial class UC_ItolControls : UserControl, INotifyPropertyChanged
    {
        public Action<bool> OnModeChanged;
        public Action<bool> OnAutomaticModeChanged;
        public Action<bool> ManualSelected;
        public Action<UC_ItolControls> OnTargetBERChanged;
        public Action<UC_ItolControls> OnValueChanged;

        private double CurrentLineRate = 0;
        public static bool error;
        /// <summary>
        /// Paired by index with JitterTolerance_AutomaticUIValue: entry 0 (0.1) goes with 5, and
        /// entry 5 (10) goes with 0.05.
        /// </summary>
        public double[] Jittertolerance_AutomaticFMFrequency = new double[] { 0.1, 0.5, 1, 2, 5, 10, 20, 40, 60 };
        public double[] JitterTolerance_AutomaticUIValue = new double[] { 5, 1, 0.5, 0.25, 0.1, 0.05, 0.05, 0.05, 0.05 };
        public Action<List<double>, List<double>> onAutomatic_xlaui4_rd_caui4Changed;

        public UC_ItolControls()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this control's own members.
            DataContext = this;
            DisplayControls(true);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            // Checking for null avoids a NullReferenceException when nothing has subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        public bool IsManual { get; set; }

        #region Functions

        private void DisplayControls(bool isManual)
        { }
        #endregion

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the target box reacts to Enter; the noise boxes fire their callback only
                // when they lose focus.
                if (e.Key == Key.Return
                    && ((TextBox)sender).Name == "tb_target")
                {
                    OnTargetBERChanged?.Invoke(this);
                }
            }
            catch (FormatException)
            {
                MessageBoxUserControl.Show("Please input a valid value.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
            }
            catch (OverflowException)
            { }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                var txtBox = sender as TextBox;
                // A cleared box fires no callback, so the subscriber never parses an empty string.
                if (txtBox.Text != "")
                {
                    switch (txtBox.Name)
                    {
                        case "tb_target": OnTargetBERChanged?.Invoke(this); break;
                        // All three noise boxes raise the same callback, so the subscriber cannot
                        // tell which box changed.
                        case "tb_NoiseStart": OnValueChanged?.Invoke(this); break;
                        case "tb_NoiseEnd": OnValueChanged?.Invoke(this); break;
                        case "tb_NoiseStep": OnValueChanged?.Invoke(this); break;
                    }
                }
            }
            catch (FormatException)
            {
                MessageBoxUserControl.Show("Please input a valid value.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
            }
            catch (OverflowException)
            { }
        }

        private void rd_manual_Checked(object sender, RoutedEventArgs e)
        {
            // Checked fires only when the button becomes selected, so each mode switch raises one
            // call.
            ManualSelected?.Invoke(true);
        }

        private void rd_automatic_Checked(object sender, RoutedEventArgs e)
        {
            ManualSelected?.Invoke(false);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
