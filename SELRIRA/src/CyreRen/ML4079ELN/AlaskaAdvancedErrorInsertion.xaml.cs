/*
 * A user control for switching error insertion on and off and choosing a bit and a count. It packs
 * these into an ErrorStruct and raises events for the board GUI. The toggle button's callback sets
 * ErrorInsertionChecked and then either raises OnErrorInserted, with SelectedBit as gap and
 * CountValue as duration, or raises OnErrorInsertionStop. The insert button sends the same struct
 * again, but only while insertion is on. Properties raise PropertyChanged so the XAML, which uses
 * the control itself as its DataContext, refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SELRIRA.GUI_Elements;

namespace SELRIRA.CyreRen.ML4079ELN
{
	/// <summary>AlaskaAdvancedErrorInsertion.xaml 的交互逻辑</summary>
	public partial class AlaskaAdvancedErrorInsertion : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Receives the on flag and the error to insert. Gap holds the selected bit and duration
        /// holds the count.
        /// </summary>
        public delegate void ErrorInsertionEventHandler(bool value, IXROREL.BERT2.ErrorStruct err);

        public delegate void ErrorInsertionStopEventHandler();

        public event ErrorInsertionEventHandler OnErrorInserted;
        public event ErrorInsertionStopEventHandler OnErrorInsertionStop;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            //When a property is changed update the UI
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// These are the property names passed to PropertyChanged, and they must match the bound
        /// property names.
        /// </summary>
        private const string ERRORINSERTION = "ErrorInsertionChecked";
        private const string COUNTVALUE = "CountValue";
        private const string BITINSERTED = "BitInserted";

        private bool errorInsertionChecked_;
        private int selectedBit_;
        public string SELECTEDBIT = "SelectedBit";
        private List<int> _bitInserted;
        private byte countValue_;

        public AlaskaAdvancedErrorInsertion()
        {
            // Required to initialize variables
            InitializeComponent();
            this.DataContext = this;
            //Binding wasnt working for the values since combo box and buttons were in the same user control
            //Instead we use callbacks to update the UI
            ErrorInsertionToggleButton.OnToggleButtonChanged += ErrorInsertionToggleButton_OnToggleButtonChanged;
            // Offers the bits 1 to 8 as choices.
            BitInserted = Enumerable.Range(1, 8).ToList();
        }

        public bool ErrorInsertionChecked
        {
            // No separate backing field exists, so the value always reflects the toggle button's
            // current state.
            get { return ErrorInsertionToggleButton.ToggleButtonIsChecked; }
            set
            {
                ErrorInsertionToggleButton.ToggleButtonIsChecked = value;
                OnPropertyChanged(ERRORINSERTION);
            }
        }

        public int SelectedBit
        {
            get { return selectedBit_; }
            set
            {
                selectedBit_ = value;
                OnPropertyChanged(SELECTEDBIT);
            }
        }

        public List<int> BitInserted
        {
            get { return _bitInserted; }
            set
            {
                _bitInserted = value;
                OnPropertyChanged(BITINSERTED);
            }
        }

        public byte CountValue
        {
            get { return countValue_; }
            set
            {
                countValue_ = value;
                // A zero is raised to 1, so the duration sent is never 0. Setting 0 stores 1, and
                // any other byte is stored unchanged.
                if (countValue_ == 0) countValue_++; 
                OnPropertyChanged(COUNTVALUE);
            }
        }

        //Callback for the toggle button to update the UI and notify the GUI 
        private void ErrorInsertionToggleButton_OnToggleButtonChanged(bool obj)
        {
            //Update UI
            ErrorInsertionChecked = obj;
            // The struct is built on every toggle but sent only when insertion has just been
            // turned on. Bits 1 to 8 fit the byte cast unchanged.
            IXROREL.BERT2.ErrorStruct errinsert = new IXROREL.BERT2.ErrorStruct();
            errinsert.gap = (byte)SelectedBit;
            errinsert.duration = (byte)CountValue;

            //Notify GUI
            if(ErrorInsertionChecked)
            {
                //Send error to GUI
                OnErrorInserted?.Invoke(true, errinsert);
            }
            else
            {
                // Turning the toggle off only signals a stop, and no struct is passed.
                OnErrorInsertionStop?.Invoke();
            }
        }

        /// <summary>
        /// Filter so that only numbers are used in the count value input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_countValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int val = 0;
            // Each typed fragment that int.TryParse can't read is swallowed, so letters are
            // blocked. A lone "-" is blocked too, because it doesn't parse.
            e.Handled = !int.TryParse(e.Text, out val);
        }

        /// <summary>
        /// Throws OverflowException for an empty string or for a value above limit. Convert.ToByte
        /// throws on its own for text over 255 or non-numeric text. For example, "300" fails in
        /// Convert.ToByte, while "200" with a limit of 100 fails at the limit check. A null value
        /// throws at the Equals call.
        /// </summary>
        private byte ParseByte(string value, byte limit = byte.MaxValue)
        {
            byte result;

            if (value.Equals(String.Empty))
                throw new OverflowException();

            result = Convert.ToByte(value);

            if (result > limit)
                throw new OverflowException();

            return result;
        }

        private void btn_insert_Click(object sender, RoutedEventArgs e)
        {
            //Insert the byte between values
            if (ErrorInsertionChecked)
            {
                // Sends the current bit and count again while insertion stays on, and the click
                // does nothing when insertion is off.
                IXROREL.BERT2.ErrorStruct errinsert = new IXROREL.BERT2.ErrorStruct();
                errinsert.gap = (byte)SelectedBit;
                errinsert.duration = (byte)CountValue;
                OnErrorInserted?.Invoke(true, errinsert);
            }
        }
    }
}
