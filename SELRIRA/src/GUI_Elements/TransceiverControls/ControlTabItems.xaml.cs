/*
 * A reusable labelled toggle that shows either a check box or, when IsMonitorControl is true, an
 * ellipse, and exposes its label and checked state as change-notifying properties. Setting
 * TextName or IsChecked from code raises PropertyChanged for the control's bindings. A user click
 * on the check box takes a separate path and raises OnToggleButtonChanged with the box's new
 * state; setting the properties never reaches that event.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// This should be the smallest checkbox a user would see in the electrical control tab.
    /// </summary>
    public partial class ControlTabItems : UserControl, INotifyPropertyChanged
    {
        private string textName_;

        public string TextName
        {
            get { return textName_; }
            // Raises PropertyChanged on every assignment, including when the new value equals the
            // old one.
            set { textName_ = value; OnPropertyChanged("TextName"); }
        }

        private bool isChecked_;

        public bool IsChecked
        {
            get { return isChecked_; }
            set { isChecked_ = value; OnPropertyChanged("IsChecked"); }
        }

        private bool isMonitorControl_;

        public bool IsMonitorControl
        {
            get { return isMonitorControl_; }
            // Swaps which of the two named elements is shown instead of binding. Hidden keeps the
            // hidden element's layout space, so the row does not shift. This setter raises no
            // PropertyChanged.
            set
            {
                isMonitorControl_ = value;
                if (isMonitorControl_)
                {
                    checkBox.Visibility = Visibility.Hidden;
                    ellipse.Visibility = Visibility.Visible;
                }
                else
                {
                    ellipse.Visibility = Visibility.Hidden;
                    checkBox.Visibility = Visibility.Visible;
                }
            }
        }

        public ControlTabItems()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself lets bindings in its own markup read
            // TextName and IsChecked without a parent supplying a data object.
            DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Call this method to notify listeners that a specific property has changed
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public delegate void OnToggleButtonChangedEventHandler(bool value);
        public event OnToggleButtonChangedEventHandler OnToggleButtonChanged;

        private void checkBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // Reports the check box's own IsChecked after the click, unwrapped with .Value. The
            // null-conditional call skips the event when nothing is subscribed.
            OnToggleButtonChanged?.Invoke(cb.IsChecked.Value);
        }
    }
}
