/*
 * A clickable range button that carries a fixed index, shows a theme-dependent background and
 * reports clicks through onRangeEvent with that index. Hovering dims it and switches the mouse
 * cursor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace SELRIRA.GUI_Elements.BoardView
{
    public partial class RXAmpButton : UserControl, INotifyPropertyChanged
    {
        SolidColorBrush BackGroundColor_;
        bool isPressed_;
        /// <summary>
        /// Position of this button among the ranges, set once by the constructor and sent with
        /// every click.
        /// </summary>
        int rangeIndex;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public SolidColorBrush BackGroundColor
        {
            get { return BackGroundColor_; }
            set
            {
                this.BackGroundColor_ = value;
                OnPropertyChanged("BackGroundColor");
            }
        }

        public bool isPressed
        {
            get { return isPressed_; }
            set
            {
                this.isPressed_ = value;
                OnPropertyChanged("BackGroundColor");
            }
        }

        public RXAmpButton(int rIndex)
        {
            InitializeComponent();
            this.DataContext = this;
            this.rangeIndex = rIndex;
            this.isPressed = false;
            // Default background for a button that is not selected, darker in the dark theme.
            if (Appearance.DarkTheme)
            {
                this.BackGroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF48494E"));
            }
            else
            {
                this.BackGroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFB7B6B1"));
            }
        }

        public delegate void rangeEvent(int rangeIndex, bool isPressed);
        public event rangeEvent onRangeEvent;
        private void button_Click(object sender, RoutedEventArgs e)
        {
                if (onRangeEvent != null)
                {
                    // The assignment sets isPressed to true and passes true, but only when a
                    // handler is attached; with no subscriber a click changes nothing.
                    onRangeEvent(rangeIndex, isPressed = true);
                }
        }

        private void button_MouseEnter(object sender, MouseEventArgs e)
        {
            this.ButtonGrid.Opacity = 0.6;
            // OverrideCursor applies to the whole application until MouseLeave sets it back to the
            // arrow.
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void button_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ButtonGrid.Opacity = 1;
            Mouse.OverrideCursor = Cursors.Arrow;
        }
    }
}
