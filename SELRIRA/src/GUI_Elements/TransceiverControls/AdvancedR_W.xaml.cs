/*
 * Provides a user control for reading and writing single bytes, and reading ranges of bytes, at a
 * register address chosen by page, bank and address. Text boxes filter keystrokes in
 * PreviewTextInput. On KeyUp they parse their text into the bound properties and keep the previous
 * value when parsing fails. The read and write buttons check the address range, then raise events
 * carrying address, page, bank and a data buffer to whatever handler is attached. Multiple-byte
 * results arrive through UpdateListValues, which appends rows to a grid that the save button
 * writes out as comma-separated lines, and a converter maps a bool to a green or red brush.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for AdvancedR_W.xaml
    /// </summary>
    public partial class AdvancedR_W : UserControl, INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// Handlers receive the register address, the page (0 when IsLowMemory is set), the bank
        /// and a one-element ushort buffer; in the write variant that element holds the value to
        /// write.
        /// </summary>
        public delegate void OnReadByteFromAddressEventHandler( ushort address, ushort pageSelected, ushort bank, ushort[] data);
        /// <summary>
        /// count is the end address minus the start address, as computed in btn_readMultiple_Click.
        /// </summary>
        public delegate void OnReadMultipleByteAddressEventHandler(ushort address, ushort pageSelected, ushort bank, ushort[] data, int count);
        public delegate void OnWriteByteFromAddressEventHandler(ushort address, ushort pageSelected, ushort bank, ushort[] data);

        public event OnReadByteFromAddressEventHandler OnReadEventTriggered;
        public event OnWriteByteFromAddressEventHandler OnWriteEventTriggered;
        public event OnReadMultipleByteAddressEventHandler OnMultipleReadEventTriggered;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the DataValue setter calls this, so bindings to the other properties are not
        /// refreshed when code assigns them.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        public AdvancedR_W()
        {
            InitializeComponent();
            // Using the control itself as DataContext lets the XAML bindings resolve against the
            // properties below.
            DataContext = this;
        }

        #region Binded Properties
        /// <summary>
        /// Set from txt_page on KeyUp; the single-byte buttons send 0 instead of this value when
        /// IsLowMemory is set.
        /// </summary>
        private byte pagesValue_ = 0;
        public byte PagesValue
        {
            get { return pagesValue_; }
            set { pagesValue_ = value; }
        }

        private byte addressValue_ = 0;
        public byte AddressValue
        {
            get { return addressValue_; }
            set { addressValue_ = value; }
        }

        private string dataValue_;
        public string DataValue
        {
            get { return dataValue_; }
            set { dataValue_ = value;  OnPropertyChanged("DataValue"); }
        }

        private byte startAddressValue_ = 0;
        public byte StartAddressValue
        {
            get { return startAddressValue_; }
            set { startAddressValue_ = value; }
        }

        private byte endAddressValue_ = 0;
        public byte EndAddressValue
        {
            get { return endAddressValue_; }
            set { endAddressValue_ = value; }
        }

        /// <summary>
        /// Held as a ushort, but txt_bank_KeyUp only assigns it when the hex text is at most FF.
        /// </summary>
        private UInt16 bankValue_ = 0;
        public UInt16 BankValue
        {
            get { return bankValue_; }
            set { bankValue_ = value; }
        }

        /// <summary>
        /// Toggled by cb_isLowMemory_Click; it switches the accepted address range from 128–255 to
        /// 0–127.
        /// </summary>
        private bool isLowMemory_ = false;
        public Boolean IsLowMemory
        {
            get { return isLowMemory_; }
            set { isLowMemory_ = value; }
        }
        #endregion

        #region Single Byte
        private void txt_page_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int tmp = 0;
            // Each keystroke is accepted only if it parses as an int, so only digits get through;
            // the whole text is range-checked later in KeyUp.
            e.Handled = !int.TryParse(e.Text, out tmp);
        }
        private void txt_page_KeyUp(object sender, KeyEventArgs e)
        {
            int limit = 0xff;
            try
            {
                // On empty or over-255 text ParseByte throws, and PagesValue keeps its last good
                // value.
                PagesValue = ParseByte(txt_page.Text, (byte)limit);
            }
            catch (Exception ex) when (ex is OverflowException || ex is FormatException)
            {
                // do nothing
            }
        }

        private void txt_address_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int tmp = 0;
            e.Handled = !int.TryParse(e.Text, out tmp);
        }
        private void txt_address_KeyUp(object sender, KeyEventArgs e)
        {
            int limit = 0xff;
            try
            {
                // Same pattern as the page box: AddressValue changes only when the whole text is a
                // valid byte.
                AddressValue = ParseByte(txt_address.Text, (byte)limit);
            }
            catch (Exception ex) when (ex is OverflowException || ex is FormatException)
            {
                // do nothing
            }
        }

        private void txt_data_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string fulltext = e.Text;
            // Matches when any character of the input is a hex digit; for one typed character that
            // means 0–9, a–f or A–F.
            Regex regex = new Regex("[a-fA-F0-9]");
            if (regex.IsMatch(fulltext) == false)
            {
                e.Handled = true;
            }//able to type add a valid hex value e:0 - F
        }
        private void txt_data_KeyUp(object sender, KeyEventArgs e)
        {
            int limit = 0xff;
            try
            {
                // Empty text is read as 0. The hex text is turned into decimal text so ParseByte
                // can range-check it: "1F" becomes "31" and passes, while "1FF" becomes "511" and
                // throws.
                String temp = int.Parse((txt_data.Text == "") ? "0" : txt_data.Text, System.Globalization.NumberStyles.HexNumber).ToString();
                // The returned byte is not stored; btn_write_Click parses txt_data again when it
                // builds the value to write.
                ParseByte(temp, (byte)limit);
            }
            catch (Exception ex) when (ex is OverflowException || ex is FormatException)
            {
                // do nothing
            }
        }

        private void txt_bank_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string fulltext = e.Text;
            Regex regex = new Regex("[a-fA-F0-9]");
            if (regex.IsMatch(fulltext) == false)
            {
                e.Handled = true;
            }//able to type add a valid hex value e:0 - F
        }
        private void txt_bank_KeyUp(object sender, KeyEventArgs e)
        {
            int limit = 0xff;
            try
            {
                // "A" gives "10" and then BankValue 10; "100" gives "256", ParseByte throws before
                // the assignment, and BankValue is left unchanged.
                String temp = int.Parse((txt_bank.Text == "") ? "0" : txt_bank.Text, System.Globalization.NumberStyles.HexNumber).ToString();
                ParseByte(temp, (byte)limit);
                BankValue = Convert.ToUInt16(temp);
            }
            catch (Exception ex) when (ex is OverflowException || ex is FormatException)
            {
                // do nothing
            }
        }


        private void btn_read_Click(object sender, RoutedEventArgs e)
        {
            ushort[] dummy = new ushort[1];

            // The text is checked as well as AddressValue, because AddressValue keeps its old
            // value when the box is cleared.
            if (txt_address.Text == "")
            {
                MessageBoxUserControl.Show("Please enter a valid register address!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }

            // Outside low memory the address must be 128–255 whatever the page; in low memory it
            // must be at most 127.
            if (PagesValue == 0 && ((AddressValue < 128) | (AddressValue > 255)) && !IsLowMemory)
            {
                MessageBoxUserControl.Show("Address should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }
            else if (PagesValue != 0 && ((AddressValue < 128) | (AddressValue > 255)) && !IsLowMemory)
            {
                MessageBoxUserControl.Show("Address should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }
            else if (IsLowMemory && (AddressValue > 127))
            {
                MessageBoxUserControl.Show("Address should be less than 128 for a low memory read.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }

            // Nothing is sent when no handler is attached; with IsLowMemory set the page goes out
            // as 0.
            if (OnReadEventTriggered != null)
                OnReadEventTriggered(AddressValue, (IsLowMemory == true) ? (ushort)0 : (ushort)PagesValue, (ushort)BankValue, dummy);
        }
        private void btn_write_Click(object sender, RoutedEventArgs e)
        {
            if (txt_address.Text == "")
            {
                MessageBoxUserControl.Show("Please enter a valid register address!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }
            if (txt_data.Text == "")
            {
                MessageBoxUserControl.Show("Please enter a valid value!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }

            // Runs after both empty checks, so int.Parse never sees empty text; hex "2A" becomes
            // the single element 42.
            ushort[] dataToWrite = { Convert.ToUInt16(int.Parse(txt_data.Text, System.Globalization.NumberStyles.HexNumber)) };
            if (PagesValue == 0 && ((AddressValue < 128) | (AddressValue > 255)) && !IsLowMemory)
            {
                MessageBoxUserControl.Show("Address should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }
            else if (PagesValue != 0 && ((AddressValue < 128) | (AddressValue > 255)) && !IsLowMemory)
            {
                MessageBoxUserControl.Show("Address should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }
            else if (IsLowMemory && (AddressValue > 127))
            {
                MessageBoxUserControl.Show("Address should be less than 128 for a low memory read.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                return;
            }

            // Raised only after the address checks pass, with the same page rule as the read
            // button.
            if (OnWriteEventTriggered != null)
                OnWriteEventTriggered(AddressValue, (IsLowMemory == true) ? (ushort)0 : (ushort)PagesValue, (ushort)BankValue, dataToWrite);

            
        }
        #endregion

        #region Multiple Bytes
            //StartAddress Event Interface
            private void txt_startAddress_PreviewTextInput(object sender, TextCompositionEventArgs e)
            {
                int tmp = 0;
                e.Handled = !int.TryParse(e.Text, out tmp);
            }
            private void txt_startAddress_KeyUp(object sender, KeyEventArgs e)
            {
                int limit = 0xff;
                try
                {
                    // Same KeyUp pattern as the single-byte boxes; the value feeds the range check
                    // and the count in btn_readMultiple_Click.
                    StartAddressValue = ParseByte(txt_startAddress.Text, (byte)limit);
                }
                catch (Exception ex) when (ex is OverflowException || ex is FormatException)
                {
                    // do nothing
                }
            }

            private void btn_readMultiple_Click(object sender, RoutedEventArgs e)
            {

                // Both ends must lie in 128–255 outside low memory, or be at most 127 in low
                // memory, before the grid is touched.
                if(PagesValue != 0 && ((StartAddressValue < 128) | (StartAddressValue > 255)  | (EndAddressValue < 128) | (EndAddressValue > 255)) && !IsLowMemory)
                {
                    MessageBoxUserControl.Show("Addresses should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                    return;
                }
                else if(PagesValue == 0 && ((StartAddressValue < 128) | (StartAddressValue > 255)  | (EndAddressValue < 128) | (EndAddressValue > 255)) && !IsLowMemory)
                {
                    MessageBoxUserControl.Show("Addresses should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                    return;
                }
                else if (IsLowMemory && ((StartAddressValue > 127) | (EndAddressValue > 127)))
                {
                    MessageBoxUserControl.Show("Address should be less than 128 for a low memory read.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
                    return;
                }

                // Clears earlier results and puts a title row in grid row 0, so rows added by
                // UpdateListValues start at row 1.
                MultipleBytesGrid.Children.Clear();
                MultipleBytesGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                MSATableContent content = new MSATableContent
                {
                    LabelContent1 = "Address",
                    LabelContent2 = "Data (hex)",
                    LabelContent3 = "Data (dec)",
                    LabelContent4 = "Data (ascii)",
                    LabelContent5 = "Description",
                    IsTitle = true
                };
                // The description column is hidden in the title row as well as in each data row.
                content.label5.Visibility = System.Windows.Visibility.Collapsed;

                Grid.SetRow(content, 0);
                MultipleBytesGrid.Children.Add(content);

                // A start of 128 and an end of 135 give a count of 7.
                int countOfBytes = EndAddressValue - StartAddressValue;
                ushort[] dataPerRow = new ushort[1];
                // dataPerRow is a one-element buffer sent along with the request.
                if (OnMultipleReadEventTriggered != null)
                    OnMultipleReadEventTriggered(StartAddressValue, (ushort)PagesValue, (ushort)BankValue, dataPerRow, countOfBytes);   
            }
            /// <summary>
            /// Appends one result row showing only dataVal[0], with index taken as the offset from
            /// StartAddressValue. For 0x41 at index 3 with start 128, the row reads 131, 41, 65, A
            /// and sits in grid row 4, below the title.
            /// </summary>
            public void UpdateListValues(ushort[] dataVal, int index)
            {
                MultipleBytesGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // X2 pads to two upper-case hex digits, so 5 shows as 05.
                string hexVal = dataVal[0].ToString("X2");
                MSATableContent content = new MSATableContent
                {
                    LabelContent1 = String.Format("{0}", ( StartAddressValue + index)),
                    LabelContent2 = hexVal,
                    LabelContent3 = int.Parse(hexVal, System.Globalization.NumberStyles.HexNumber).ToString(),
                    LabelContent4 = Convert.ToChar(int.Parse(hexVal, System.Globalization.NumberStyles.HexNumber)).ToString()                    
                };
                content.label5.Visibility = System.Windows.Visibility.Collapsed;
                Grid.SetRow(content, index + 1);                
                MultipleBytesGrid.Children.Add(content);
            }

            private void btn_saveMultiple_Click(object sender, RoutedEventArgs e)
            {
                // The filter offers .xml, and AddExtension appends it when the typed name has no
                // extension.
                SaveFileDialog dlg = new SaveFileDialog
                {
                    Title = "Save Bytes",
                    RestoreDirectory = true,
                    AddExtension = true,
                    Filter = "XML|*.xml"
                };
                if (dlg.ShowDialog() == true)
                {
                    using (StreamWriter outputFile = new StreamWriter(dlg.FileName))
                    {
                        // The first line is the save time, formatted with the current culture.
                        outputFile.WriteLine(DateTime.Now);
                        // The title row is child 0, so the column headings are written before the
                        // data rows.
                        for (int i = 0; i < MultipleBytesGrid.Children.Count; i++)
                        {
                            MSATableContent theRecord = MultipleBytesGrid.Children[i] as MSATableContent;
                            // Four comma-separated columns per row; the hidden description column
                            // is not written.
                            outputFile.WriteLine(theRecord.LabelContent1 + ","
                                + theRecord.LabelContent2 + ","
                                + theRecord.LabelContent3 + ","
                                + theRecord.LabelContent4
                                );
                        }
                    }
                }
            }

            //EndAddress Event Interface
            private void txt_endAddress_PreviewTextInput(object sender, TextCompositionEventArgs e)
            {
                int tmp = 0;
                e.Handled = !int.TryParse(e.Text, out tmp);
            }
            private void txt_endAddress_KeyUp(object sender, KeyEventArgs e)
            {
                int limit = 0xff;
                try
                {
                    // Start and end boxes together give the range and count used by
                    // btn_readMultiple_Click.
                    EndAddressValue = ParseByte(txt_endAddress.Text, (byte)limit);
                }
                catch (Exception ex) when (ex is OverflowException || ex is FormatException)
                {
                    // do nothing
                }
            }
        #endregion

        #region Utils
            /// <summary>
            /// Empty text throws OverflowException so the KeyUp handlers keep the previous value.
            /// Convert.ToByte also throws OverflowException above 255, so "300" leaves the property
            /// unchanged. Pasted text that is not a number throws FormatException, which the
            /// handlers also catch.
            /// </summary>
            private byte ParseByte(string value, byte limit = 0xff)
            {
                if (value.Equals(string.Empty))
                    throw new OverflowException();
                byte ret = Convert.ToByte(value);
                return ret > limit ? throw new OverflowException() : ret;
            }
        #endregion

        private void cb_isLowMemory_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; only true counts as checked, so null turns low memory
            // off.
            IsLowMemory = (cb_isLowMemory.IsChecked == true) ? true : false;
            // Disabling the page controls matches the single-byte buttons sending page 0 in low
            // memory.
            lbl_pages.IsEnabled = !IsLowMemory;
            border_page.IsEnabled = !IsLowMemory;
        }
    }

    /// <summary>
    /// Maps true to a green brush and false to a red brush fading to dark grey; ConvertBack throws,
    /// so the converter only works for one-way bindings.
    /// </summary>
    class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            RadialGradientBrush brush = new RadialGradientBrush();

            // value is cast directly, so a value that is not a bool throws InvalidCastException.
            if ((bool)value == true)
            {
                // Both theme branches add the same single green stop at offset 1.
                if (Appearance.DarkTheme)
                    brush.GradientStops.Add(new GradientStop(Colors.Green, 1));
                else brush.GradientStops.Add(new GradientStop(Colors.Green, 1));
                return brush;
            }
            else
            {
                // The area up to 60% of the radius is red, blending to RGB 57,55,53 at the edge.
                brush.GradientStops.Add(new GradientStop(Colors.Red, 0.6));
                brush.GradientStops.Add(new GradientStop(Color.FromRgb(57, 55, 53), 1));
                return brush;
            }
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
