/*
 * A button wrapped as a user control: ButtonContent holds the caption and raises PropertyChanged
 * for bindings, and clicks on the inner button are raised again as OnClick.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for ButtonUserControl.xaml
    /// </summary>
    public partial class ButtonUserControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Raised when the inner button is clicked, with this control as the sender.
        /// </summary>
        public event RoutedEventHandler OnClick;

        /// <summary>
        /// Must match the property name, or bindings to ButtonContent do not update.
        /// </summary>
        private const string BUTTONCONTENT = "ButtonContent";
        public string ButtonContent
        {
            get { return ButtonContent_; }
            set
            {
                ButtonContent_ = value;
                OnPropertyChanged(BUTTONCONTENT);
            }
        }
        private string ButtonContent_ = "";

        public ButtonUserControl()
        {
            InitializeComponent();
            // Makes the control its own binding source, so the XAML can bind to ButtonContent.
            this.DataContext = this;
        }

        private void btn_button_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no handler is attached.
            OnClick?.Invoke(this, e);
        }
    }
}
