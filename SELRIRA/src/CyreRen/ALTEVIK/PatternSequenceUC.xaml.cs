using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SELRIRA.CyreRen.ALTEVIK
{
    /// <summary>
    /// Interaction logic for PatternSequenceUC.xaml
    /// </summary>
    public partial class PatternSequenceUC : UserControl, INotifyPropertyChanged
    {
        #region MyRegion
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        #region Public Events and Delegates
        public delegate void DisplayBitsRepresentationEventHandler(UInt64 pattern, int repetition);
        public event DisplayBitsRepresentationEventHandler OnDisplayBitsRepresentation;

        public delegate void TextValueChangedEventHandler(string val);
        public event TextValueChangedEventHandler OnTextValueChanged;
        #endregion

        #region Private Constants
        private const string BITSSEQUENCE = "BitsSequence";
        private const string BITSSEQUENCETEXT = "BitsSequenceText";
        private const string REPETITION = "Repetition";
        private const string PATTERNTITLE = "PatternTitle";
        private const string HEXSEQUENCELABEL = "HexSequenceLabel";
        private const string ISDUALPATTERN = "IsDualPattern";
        #endregion

        #region Private Members
        /// <summary>
        /// Chip type for patterns
        /// </summary>
        private CHIP_TYPE chipType_;
        private ulong bitsSequence_;
        private ulong[] bitsSequenceDouble_;
        /// <summary>
        /// Current selected Preset Index
        /// </summary>
        private int presetIndex_;
        /// <summary>
        /// It is registered under the name "PatternTitle", and the PatternTitle property wraps it
        /// with GetValue and SetValue.
        /// </summary>
        private static readonly DependencyProperty PatternTitleDependancy =
         DependencyProperty.Register(PATTERNTITLE, typeof(string), typeof(PatternSequenceUC));

        /// <summary>
        /// Current hex sequence label
        /// </summary>
        private string hexSequenceLabel_;
        /// <summary>
        /// Current repetition value
        /// </summary>
        private int repetition_;
        /// <summary>
        /// VEGA mode to switch the BERT mode to NRZ since VEGA does not support PAM4.
        /// </summary>
        private bool isVegaModeNRZ_;
        /// <summary>
        /// PAM4 mode flag.
        /// </summary>
        private bool isPAM4_;
        /// <summary>
        /// Gray Code Mode flag.
        /// </summary>
        private bool isGrayCoding_;
        /// <summary>
        /// 32 bits mode flag.
        /// </summary>
        private bool is32Bits_;
        /// <summary>
        /// Dual Pattern mode indicator.
        /// </summary>
        private bool isDualPattern_;
        #endregion

        #region Public Properties
        public CHIP_TYPE ChipType
        {
            get => chipType_;
            set
            {
                chipType_ = value;
                // Chip types not listed here leave Is32Bits and IsDualPattern unchanged. Every
                // listed type clears Is32Bits.
                switch (chipType_)
                {
                    case CHIP_TYPE.Porrima:
                    case CHIP_TYPE.Spica:
                    case CHIP_TYPE.Alaska:
                    case CHIP_TYPE.Lynx:
                    case CHIP_TYPE.Leo:
                        Is32Bits = false;
                        IsDualPattern = false;
                        break;
                    case CHIP_TYPE.Polaris:
                        Is32Bits = false;
                        IsDualPattern = true;
                        break;
                    case CHIP_TYPE.Vega:
                        Is32Bits = false;
                        // This is the negation of IsPAM4, so IsPAM4 must be assigned before
                        // ChipType for it to take effect.
                        IsVEGAModeNRZ = IsPAM4 ? false : true;
                        IsDualPattern = true;
                        break;
                }
            }
        }


        /// <summary>
        /// Bits Sequence value
        /// </summary>
        public UInt64 BitsSequence
        {
            get => bitsSequence_;
            set
            {
                bitsSequence_ = value;
                OnPropertyChanged(BITSSEQUENCE);
                // Before the control has loaded, the box shows the value as uppercase hex with no
                // leading zeros (0x1A gives "1A"). After loading, it shows BitsSequenceText
                // instead, so callers set that first to control what appears.
                this.txtPattern.Text = IsLoaded ? BitsSequenceText : bitsSequence_.ToString("X");
                // Listeners receive the committed Repetition, which may lag behind the repetition
                // box.
                OnDisplayBitsRepresentation?.Invoke(bitsSequence_, this.Repetition);
            }
        }

        public UInt64[] BitsSequenceDouble
        {
            get => bitsSequenceDouble_;
            set
            {
                bitsSequenceDouble_ = value;
                OnPropertyChanged(BITSSEQUENCE);
                // The second word is padded to 16 digits, so {0x1, 0xAB} shows as "1" followed by
                // "00000000000000AB". The array needs at least two elements.
                this.txtPattern.Text = IsLoaded ? BitsSequenceText : bitsSequenceDouble_[0].ToString("X") + bitsSequenceDouble_[1].ToString("X16");
                OnDisplayBitsRepresentation?.Invoke(bitsSequence_, this.Repetition);
            }
        }

        /// <summary>
        /// Text of the bits sequence
        /// </summary>
        private string bitsSequenceText_ = "00000000";

        public string BitsSequenceText
        {
            get => bitsSequenceText_;
            set
            {
                bitsSequenceText_ = value;
                OnPropertyChanged(BITSSEQUENCETEXT);
            }
        }

        public IEnumerable<string> SplitInParts(string s, int partLength)
        {
            // Because this is an iterator, these argument checks run when enumeration starts, not
            // at the call.
            if (s == null)
            {
                throw new ArgumentNullException(nameof(s));
            }

            if (partLength <= 0)
            {
                throw new ArgumentException("Part length has to be positive.", nameof(partLength));
            }

            // The last part may be shorter: "ABCDE" in parts of 2 gives "AB", "CD", "E".
            for (var i = 0; i < s.Length; i += partLength)
            {
                yield return s.Substring(i, Math.Min(partLength, s.Length - i));
            }
        }

        /// <summary>
        /// Preset Index Value
        /// </summary>
        public int PresetIndex
        {
            get => presetIndex_;
            set => presetIndex_ = value;
        }

        /// <summary>
        /// Hex Sequence Label
        /// </summary> 
        public string HexSequenceLabel
        {
            get => hexSequenceLabel_;
            set
            {
                hexSequenceLabel_ = value;
                OnPropertyChanged(HEXSEQUENCELABEL);
            }
        }

        /// <summary>
        /// Pattern Repetition Value
        /// </summary>
        public int Repetition
        {
            get => repetition_;
            set
            {
                repetition_ = value;
                OnPropertyChanged(REPETITION);
            }
        }

        private int HexSequenceLength
        {
            // One hex digit holds 4 bits, so 32 bits need 8 digits and 64 bits need 16.
            get => Is32Bits ? 8 : 16;
        }
        #endregion

        #region Public Booleans
        /// <summary>
        /// In VEGA mode the BERT operates in NRZ mode because VEGA board does not support PAM4.
        /// </summary>
        public bool IsVEGAModeNRZ
        {
            get => isVegaModeNRZ_;
            set => isVegaModeNRZ_ = value;
        }
        /// <summary>
        /// PAM4 mode is enabled in Patterns.Users
        /// </summary>
        public bool IsPAM4
        {
            get => isPAM4_;
            set => isPAM4_ = value;
        }
        /// <summary>
        /// The hex pattern is converted to Gray Code
        /// </summary>
        public bool IsGrayCoding
        {
            get => isGrayCoding_;
            set => isGrayCoding_ = value;
        }
        /// <summary>
        /// The hex sequence can be up to 8 hex digits
        /// </summary>
        public bool Is32Bits
        {
            get => is32Bits_;
            set => is32Bits_ = value;
        }
        /// <summary>
        /// The application requires to enter two sequences 
        /// </summary>
        public bool IsDualPattern
        {
            get => isDualPattern_;
            set
            {
                isDualPattern_ = value;
                OnPropertyChanged(ISDUALPATTERN);
            }
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the repetition value for the pattern, this value might not have been
        /// assigned to the Repetition property.
        /// </summary>
        public int PatternRepetition
        {
            get
            {
                // This reads the box directly, so it can differ from Repetition until Return or
                // loss of focus commits it. Unparseable text, including an empty box, yields 1. No
                // 0–255 range check happens here.
                int rep = 0;
                if (int.TryParse(txtRepetition.Text.Trim(), out rep))
                    return rep;

                return 1;
            }
        }

        /// <summary>
        /// Sets the Pattern Title.
        /// </summary>
        public string PatternTitle
        {
            get => (string)GetValue(PatternTitleDependancy);
            set => SetValue(PatternTitleDependancy, value);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor and initializer for the Pattern Window.
        /// </summary>
        public PatternSequenceUC()
        {
            InitializeComponent();
            // The XAML bindings for HexSequenceLabel and Repetition resolve against this control
            // itself.
            this.DataContext = this;
        }
        #endregion

        #region Public Methods

        private bool IsHexNumber(string entry)
        {
            // Parsing into int for 32 bits and long for 64 bits caps the significant digits at 8
            // or 16. Values such as FFFFFFFF still succeed as negative numbers. An empty string
            // fails.
            int val = int.MinValue;
            long valL = long.MinValue;
            return Is32Bits ?
                int.TryParse(entry, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out val) :
                long.TryParse(entry, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out valL);
        }

        private bool IsByteEntry(string entry)
        {
            int val = 0;
            // Parsing follows the current culture with integer style, so a leading sign or
            // surrounding whitespace is accepted. The accepted range is 0 to 255 inclusive.
            if (int.TryParse(entry, out val))
            {
                if (val >= 0 && val <= 255)
                    return true;
            }

            return false;
        }
        #endregion

        #region Events
        /// <summary>
        /// This is an event trap to trap the keyboard characters that are not
        /// numberic or A-F.  In essence, this only allows hexadecimal input for
        /// the bit sequence.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPattern_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Line breaks are removed so that pasted or multi-line text is validated as a single
            // hex string.
            string newText = System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", "");

            if (string.IsNullOrEmpty(txtPattern.SelectedText))
            {
                // A lone "0" or an empty box is replaced rather than extended, so typing "5" into
                // "0" checks "5", not "05".
                newText = (newText == "0" || string.IsNullOrEmpty(newText) ? "" : newText) + e.Text;
            }
            else
            {
                // With a selection, only the typed text is checked. The unselected remainder is
                // not part of the candidate.
                newText = txtPattern.SelectedText.Replace(txtPattern.SelectedText, e.Text);
            }

            // Marking the event handled stops the character from being inserted. Length is checked
            // separately because the parse alone does not bound leading zeros.
            if (!IsHexNumber(newText) || newText.Length > HexSequenceLength)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// This is an event trap to make sure that if the user wants to paste from the
        /// clip board then it will only allow certain formats.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPattern_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                string newText = System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", "");

                if (string.IsNullOrEmpty(txtPattern.SelectedText))
                {
                    newText = (newText == "0" || string.IsNullOrEmpty(newText) ? "" : newText) + text;
                }
                else
                {
                    newText = txtPattern.SelectedText.Replace(txtPattern.SelectedText, text);
                }

                if (!IsHexNumber(newText))
                {
                    e.CancelCommand();
                    return;
                }

                if (newText.Length > HexSequenceLength)
                {
                    e.CancelCommand();
                    return;
                }

                if (newText.Length <= HexSequenceLength && IsHexNumber(newText))
                {
                    // A paste that passes refreshes the display only. BitsSequence is committed
                    // later, on Return or when focus is lost.
                    OnDisplayBitsRepresentation?.Invoke(UInt64.Parse(newText, System.Globalization.NumberStyles.HexNumber), PatternRepetition);
                    return;
                }
            }
        }

        /// <summary>
        /// This is an event trap to trap the keyboard characters that are not
        /// numberic.  In essence, this only allows number input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtRepetition_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string newText = System.Text.RegularExpressions.Regex.Replace(txtRepetition.Text.Trim(), @"\r\n?|\n", "");

            if (string.IsNullOrEmpty(txtRepetition.SelectedText))
            {
                // Typing "6" after "25" gives the candidate "256", which is rejected because it
                // exceeds 255.
                newText = ((txtRepetition.Text.Trim() == "0") || string.IsNullOrEmpty(txtRepetition.Text.Trim()) ? "" : txtRepetition.Text.Trim()) + e.Text;
            }
            else
            {
                newText = txtRepetition.SelectedText.Replace(txtRepetition.SelectedText, e.Text);
            }

            if (!IsByteEntry(newText))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// This is an event trap to make sure that if the user wants to paste from the
        /// clip board then it will only allow certain formats.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtRepetition_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                // A paste is always appended to the current text, unless that text is "0" or
                // empty, and any selection is ignored. Pasting "3" into "12" checks "123".
                string newText = ((txtRepetition.Text.Trim() == "0") || string.IsNullOrEmpty(txtRepetition.Text.Trim()) ? "" : txtRepetition.Text.Trim()) + text;

                if (!IsByteEntry(newText))
                {
                    e.CancelCommand();
                    return;
                }

                int rep = 0;
                ulong pattern = 0;
                if (IsByteEntry(newText) && UInt64.TryParse(System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", ""), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out pattern))
                {
                    OnDisplayBitsRepresentation?.Invoke(pattern, int.TryParse(newText, out rep) ? rep : 0);
                }
            }
        }

        private void txtPattern_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string newText = System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", "");
                // The raw text is stored even when it fails validation. BitsSequence only changes
                // when the text is valid, and its setter writes BitsSequenceText back into the
                // box. Setting the text first keeps the user's digits, leading zeros included.
                BitsSequenceText = newText;
                if (newText.Length <= HexSequenceLength && IsHexNumber(newText.Trim()))
                {
                    this.BitsSequence = UInt64.Parse(System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", ""), System.Globalization.NumberStyles.HexNumber);
                }
            }
            // This fires on every key release, not just Return, and passes the text even when it
            // is invalid.
            OnTextValueChanged?.Invoke(System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", ""));
        }

        private void txtRepetition_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (IsByteEntry(txtRepetition.Text.Trim()))
                {
                    // Repetition changes only on Return or loss of focus with a 0–255 value. The
                    // OneWay binding never pushes typed text back.
                    this.Repetition = this.PatternRepetition;
                    OnDisplayBitsRepresentation?.Invoke(this.BitsSequence, this.PatternRepetition);
                }
            }
            OnTextValueChanged?.Invoke(txtRepetition.Text.Trim());
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The label is computed only once, at load. A later change to Is32Bits or ChipType
            // does not relabel it.
            HexSequenceLabel = (Is32Bits == false) ? "64-bit Hex Sequence" : "32-bit Hex Sequence";
        }

        private void txtPattern_LostFocus(object sender, RoutedEventArgs e)
        {
            string newText = System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", "");
            BitsSequenceText = newText;
            if (newText.Length <= HexSequenceLength && IsHexNumber(newText.Trim()))
            {
                this.BitsSequence = UInt64.Parse(System.Text.RegularExpressions.Regex.Replace(txtPattern.Text.Trim(), @"\r\n?|\n", ""), System.Globalization.NumberStyles.HexNumber);
            }
        }

        private void txtRepetition_LostFocus(object sender, RoutedEventArgs e)
        {
            if (IsByteEntry(txtRepetition.Text.Trim()))
            {
                this.Repetition = this.PatternRepetition;
                OnDisplayBitsRepresentation?.Invoke(this.BitsSequence, this.PatternRepetition);
            }
        }
        #endregion
    }
}
