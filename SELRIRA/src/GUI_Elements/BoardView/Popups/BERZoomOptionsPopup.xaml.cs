/*
 * Popup for BER plot zoom options: window size, moving versus cumulative BER, a unit factor and
 * autoscale. Typed window size input is limited to digits. The owner learns a new size through
 * OnWindowSizeChange when Return is pressed with WindowSize at or above WindowSizeMin, and
 * whenever IsMovingWinow is set. ValidWindow and ShowUnitFactor are computed, and the setters that
 * change their inputs raise their change notifications. Autoscale only raises OnAutoScaleClik.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SELRIRA.GUI_Elements.BoardModel;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for BERZoomOptionsPopup.xaml
    /// </summary>
    public partial class BERZoomOptionsPopup : UserControl, INotifyPropertyChanged
    {
        public BERZoomOptionsPopup()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public delegate void WindowSizeEventHandler(int windowSize);
        public event WindowSizeEventHandler OnWindowSizeChange;

        public delegate void AutoScaleEventHandler();
        public event AutoScaleEventHandler OnAutoScaleClik;

        bool isMovingWinow_;

        /// <summary>
        /// With a window of 1 and a minimum of 1, ValidWindow starts true; with a unit factor of
        /// 10, ShowUnitFactor starts true.
        /// </summary>
        int windowSize_ = 1;
        int factor_ = 10;
        int windowSizeMin_ = 1;
        string windowSizeUnit_ = "s";
        bool addMovingWindowOption_ = true;

        // Code for autoscale button response
        private void Autoscale_Click(object sender, RoutedEventArgs e)
        {
            var handler = OnAutoScaleClik;
            if (handler != null) handler();
        }

        #region Bindable Properties
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// This property controlls the moving/cumulative BER radio button
        /// </summary>
        public bool IsMovingWinow
        {
            // Setting this also reports the current WindowSize through OnWindowSizeChange,
            // whatever its value, so a switch between moving and cumulative always pushes the size
            // to the owner.
            set
            {
                isMovingWinow_ = value;
                OnPropertyChanged("IsMovingWinow");
                if (OnWindowSizeChange != null) OnWindowSizeChange(WindowSize);
            }
            get
            {
                return isMovingWinow_;
            }
        }

        public int WindowSize
        {
            set
            {
                windowSize_ = value;
                // ValidWindow depends on this value, so it is notified here too; the owner is not
                // told of the new size until Return is pressed or the mode changes.
                OnPropertyChanged("WindowSize");
                OnPropertyChanged("ValidWindow");
            }
            get
            {
                return windowSize_;
            }
        }

        public int UnitFactor
        {
            set
            {
                factor_ = value;
                OnPropertyChanged("UnitFactor");
                OnPropertyChanged("ShowUnitFactor");
            }
            get
            {
                return factor_;
            }
        }

        public bool ShowUnitFactor
        {
            get
            {
                // Zero hides the factor, and any other value, negative included, shows it; for
                // example, 10 gives true.
                return UnitFactor != 0;
            }
        }

        /// <summary>
        /// For example, with a minimum of 1, a size of 0 gives false and a size of 1 gives true.
        /// </summary>
        public bool ValidWindow
        {
            get
            {
                bool isValid = false;
                if (windowSize_ >= windowSizeMin_)
                {
                    isValid = true;
                }
                return isValid;
            }
        }

        public int WindowSizeMin
        {
            set
            {
                windowSizeMin_ = value;
                OnPropertyChanged("ValidWindow");
            }
            get
            {
                return windowSizeMin_;
            }
        }

        public string WindowSizeUnit
        {
            set
            {
                windowSizeUnit_ = value;
                OnPropertyChanged("WindowSizeUnit");
            }
            get
            {
                return windowSizeUnit_;
            }
        }

        public bool AddMovingWindowOption
        {
            set
            {
                addMovingWindowOption_ = value;
                OnPropertyChanged("AddMovingWindowOption");
            }
            get
            {
                return addMovingWindowOption_;
            }
        }

        #endregion

        // using keythrough to validate
        // input only number
        private void WindowSize_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int index;
            // Each typed chunk must parse as an int or it is swallowed, so letters, a decimal
            // point or a lone minus sign never reach the box.
            e.Handled = !int.TryParse(e.Text, out index);
        }

        private void WindowSize_KeyDown(object sender, KeyEventArgs e)
        {
            // This is the same test as ValidWindow, so pressing Return on a size below the minimum
            // raises nothing.
            if (e.Key == Key.Return && WindowSize >= WindowSizeMin)
            {
                if (OnWindowSizeChange != null) OnWindowSizeChange(WindowSize);
            }
        }

    }
}
