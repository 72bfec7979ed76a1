/*
 * A WPF control that picks one of two TX emulation sources: a Nyquist dB value typed into a text
 * box, or an .s2p S-parameter file chosen in a file dialog. The control is its own DataContext, so
 * the XAML binds straight to its properties, which raise PropertyChanged under the names held in
 * the constants. Input and paste handlers keep the text box to digits, at most one '.' and at most
 * one '-'. Pressing Return with a non-zero value raises OnTXEmulationFromNyQuist, and loading an
 * existing file raises OnTXEmulationFromSPARAM. The two radio-button handlers switch which of the
 * two inputs is enabled.
 */
using SELRIRA.GUI_Elements;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SELRIRA.CyreRen.ALTEVIK
{
    /// <summary>
    /// Interaction logic for AdvancedEmulation.xaml
    /// </summary>
    public partial class AdvancedEmulation : UserControl, INotifyPropertyChanged
    {
        
        /// <summary>
        /// These strings must match the property names exactly, or bindings on NyquistRdbChecked
        /// and SParamRdbChecked will not refresh.
        /// </summary>
        private const string NYQUISTRDBCHECKED = "NyquistRdbChecked";
        private const string SPARAMRDBCHECKED  = "SParamRdbChecked";
        private const string NYQUISTTEXTVALUE  = "NyquistTextValue";

        // Raises OnValueChanged event passing the index for any potential (de)selected channels
        public event Action<object, int> OnValueChanged;

        /// <summary>
        /// Nyquist mode starts selected and S-parameter mode starts cleared, matching the enabled
        /// state the radio handlers set.
        /// </summary>
        bool nyquistRdbChecked_ = true;

        bool sParamRdbChecked_ = false;
        double nyquistTextValue_ = 0.0;
        string nyquistTextDispaly_ = string.Empty;

        bool isValid_ = false;
        public bool IsValid { get { return isValid_; } }
        public bool NyquistRdbChecked
        {
            get { return nyquistRdbChecked_; }
            set { nyquistRdbChecked_ = value; OnPropertyChanged(NYQUISTRDBCHECKED); }
        }
        public bool SParamRdbChecked
        {
            get { return sParamRdbChecked_; }
            set 
            { 
                sParamRdbChecked_ = value;
                OnPropertyChanged(SPARAMRDBCHECKED);
            }
        }
        /// <summary>
        /// The setter raises no PropertyChanged, so bindings to NyquistTextValue do not refresh
        /// when NyquistTextDisplay writes it.
        /// </summary>
        public double NyquistTextValue
        {
            get { return nyquistTextValue_; }
            set { nyquistTextValue_ = value; 
                }
        }
        public string NyquistTextDisplay
        {
            get { return nyquistTextDispaly_; }
            set 
            { 
                // Whatever is in the text box wins over the assigned value; the assigned value is
                // parsed only when the box is empty.
                string newEntry = (NyquistTextBox.Text != "") ? NyquistTextBox.Text : value.ToString() ;
                // A comma anywhere switches the separator, so "1,5" and "1.5" both parse to 1.5.
                // double.Parse throws on text it cannot read, such as a lone "-", and then no
                // field changes.
                string decSep = (newEntry.Contains(",")) ? "," : ".";
                System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                nfi.NumberDecimalSeparator = decSep;
                double nyDb =  double.Parse(newEntry, nfi);
                NyquistTextValue = nyDb;
                // The stored display string is the assigned value, not the parsed text box
                // content.
                nyquistTextDispaly_ = value; 
                OnPropertyChanged("NyquistTextDisplay"); 
            }
        }

        // List of event handler delegates
        public event TXEmulationFromNyQuistEventHandler OnTXEmulationFromNyQuist;
        public event TXEmulationFromSPARAMEventHandler  OnTXEmulationFromSPARAM;

        // Event handler delegate signatures.
        public delegate void TXEmulationFromNyQuistEventHandler(double emulationdBValue);
        public delegate void TXEmulationFromSPARAMEventHandler(String filePath);

#region " --------- INotifyPropertyChanged ------- "
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
#endregion

        /// <summary>
        /// Counts non-overlapping matches by jumping past each one. For example "--1" with "-"
        /// gives 2, and "aaa" with "aa" gives 1. The callers here pass a single character.
        /// </summary>
        public int CountStringOccurrences(string text, string pattern)
        {
            int count = 0;
            int i = 0;
            while ((i = text.IndexOf(pattern, i)) != -1)
            {
                i += pattern.Length;
                count++;
            }
            return count;
        }

        public AdvancedEmulation()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Needs the text box to parse before the dialog opens, otherwise it shows "Error!". In
        /// S-parameter mode the box holds "0", so that check passes.
        /// </summary>
        private void bt_LoadS2p_Click(object sender, RoutedEventArgs e)
        {
            String filepath = null;
            double tempVal = 0.0;
            if (!double.TryParse(NyquistTextBox.Text, out tempVal))
            {
                MessageBox.Show("Error!");
                return;
            }
            // The WinForms dialog is disposed when the using block ends. An event is raised only
            // for a file that still exists after OK.
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                openFileDialog.Filter = "s2p files (*.s2p)|*.s2p";
                if(openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filepath = openFileDialog.FileName;
                    if(File.Exists(filepath))
                    {
                        OnTXEmulationFromSPARAM?.Invoke(filepath);
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the typed text is inserted, so setting Handled to true drops the character.
        /// </summary>
        private void NyquistTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            double tempVal = 0.0;
            //Do not allow non-numeric
            e.Handled = !e.Text.Equals(".") && !e.Text.Equals("-") && !double.TryParse(e.Text, out tempVal);

            //Do not allow a second decimal or minus sign to be entered.
            int minusCount = CountStringOccurrences(NyquistTextBox.Text.Trim(), "-") + (e.Text.Equals("-") ? 1 : 0);
            int separatorCount = CountStringOccurrences(NyquistTextBox.Text.Trim(), ".") + (e.Text.Equals(".") ? 1 : 0);

            if (minusCount > 1 || separatorCount > 1)
                e.Handled = true;
        }

        /// <summary>
        /// If the current text contains only allowed characters, it is cleared first, so a paste
        /// replaces the whole value.
        /// </summary>
        private void NyquistTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            //Copy pasted text must now be in {double.TryParse(testStr, out val)} format
            System.Text.RegularExpressions.Regex nanStringCheck = new System.Text.RegularExpressions.Regex("[^0-9.-]+"); //regex that matches disallowed text
            string testStr = NyquistTextBox.Text.Trim();
            if (!nanStringCheck.IsMatch(testStr))
            {
                //should only paste a value after clearing.
                NyquistTextBox.Text = String.Empty;
            }

            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                // The regex checks only which characters appear, not how many '.' or '-' there
                // are. A match means a disallowed character, so the original text is put back.
                if (!nanStringCheck.IsMatch(text + NyquistTextBox.Text.Trim() + NyquistTextBox.SelectedText))
                    return;  //valid number, allow paste

                NyquistTextBox.Text = testStr; //restore original - clear out basically
            }
            // Also cancels when the pasted data holds no string.
            e.CancelCommand(); //else empty or other invalid text
        }

        /// <summary>
        /// Only Return with a parseable, non-zero value raises the Nyquist event; zero and
        /// unparseable text are ignored.
        /// </summary>
        private void NyquistTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            double tempVal = 0.0;
            if (!Double.TryParse(NyquistTextBox.Text, out tempVal))
                return;

            if (e.Key == System.Windows.Input.Key.Return && tempVal != 0)
            {
                OnTXEmulationFromNyQuist?.Invoke(tempVal);
            }
        }

        /// <summary>
        /// Resetting the text to "0" lets the load button's parse check pass while the box is
        /// disabled.
        /// </summary>
        private void rdbSParams_Checked(object sender, RoutedEventArgs e)
        {
            if(rdbSParams.IsChecked.Value)
            {
                NyquistTextBox.Text = "0";
                NyquistTextBox.IsEnabled  = !rdbSParams.IsChecked.Value;
                bt_LoadS2p.IsEnabled      =  rdbSParams.IsChecked.Value;
            }
        }

        /// <summary>
        /// The text is not reset here, so the "0" set in S-parameter mode stays until the user
        /// edits it.
        /// </summary>
        private void rdbNyquist_Checked(object sender, RoutedEventArgs e)
        {
            if(rdbNyquist.IsChecked.Value)
            {
                NyquistTextBox.IsEnabled  =  rdbNyquist.IsChecked.Value;
                bt_LoadS2p.IsEnabled      = !rdbNyquist.IsChecked.Value;
            }
        }
    }
}
