/*
 * A modal dialog window that shows a message with one or two buttons and reports which button
 * closed it. The static Show builds the window, fills in the message, title and button labels,
 * then calls the instance Show. The instance Show blocks in ShowDialog and returns the same
 * window, so the caller can read State. The click handlers close the window and record the choice
 * in state_, which starts as UNSTATE and stays there if the window is closed without a button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.ComponentModel;
using System.Drawing;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for MessageBoxUserControl.xaml
    /// </summary>
    public partial class MessageBoxUserControl : Window, INotifyPropertyChanged
    {

        #region Constants
        public enum BUTTONSTATE
        {
            UNSTATE = -1,
            STATE1,
            STATE2
        }

        /// <summary>
        /// Read back through State after the dialog closes; only the two click handlers change it.
        /// </summary>
        private BUTTONSTATE state_ = BUTTONSTATE.UNSTATE;

        public enum MESSAGEBUTTONS
        {
            ONE,
            TWO
        }

        #endregion


        #region Event Functions



        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        #endregion



        #region Functions

        #region Properties
        public BUTTONSTATE State
        {
            get { return state_; }
            set { state_ = value; }
        }

        /// <summary>
        /// The chosen button layout; Button1_Click reads it to decide whether the first button
        /// counts as a choice.
        /// </summary>
        private MESSAGEBUTTONS stateMessage_;
        public MESSAGEBUTTONS StateMessage
        {
            get { return stateMessage_; }
            set { stateMessage_ = value; }
        }

        private string dialogMessage_;
        public string DialogMessage
        {
            get { return dialogMessage_; }
            set
            {
                dialogMessage_ = value;
                // Raises PropertyChanged because the window is its own DataContext, so bindings on
                // this property pick up the new message.
                OnPropertyChanged("DialogMessage");
            }
        }
        public BaseBoardGUI view;

        private string dialogButton1_;
        public string DialogButton1
        {
            get { return dialogButton1_; }
            set
            {
                dialogButton1_ = value;
                Button1.ButtonContent = dialogButton1_;
            }
        }

        private string dialogButton2_;
        public string DialogButton2
        {
            get { return dialogButton2_; }
            set
            {
                dialogButton2_ = value;
                Button2.ButtonContent = dialogButton2_;
            }
        }

        #endregion

        #region Constructor

        public MessageBoxUserControl()
        {
            InitializeComponent();
            this.DataContext = this;
        }
        #endregion

        #region Methods

        private async void Button1_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // In single-button mode the first button only dismisses, so State stays UNSTATE, as
            // after a plain close; in two-button mode it records STATE1.
            state_ = StateMessage == MESSAGEBUTTONS.ONE ? BUTTONSTATE.UNSTATE : BUTTONSTATE.STATE1;
        }
        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            this.state_ = BUTTONSTATE.STATE2;
        }

        public MessageBoxUserControl Show()
        {
            // ShowDialog blocks until the window closes, so the returned instance already holds
            // the final State.
            this.ShowDialog();
            return this;
        }

        public static MessageBoxUserControl Show(string message, string title = "ThunderBERT", MESSAGEBUTTONS btns = MESSAGEBUTTONS.ONE, string[] btnMessage = null)
        {
            MessageBoxUserControl dlg = new MessageBoxUserControl();

            dlg.DialogMessage = message;
            dlg.Title = title;
            dlg.StateMessage = btns;

            // With a single button, it spans 4 grid columns to fill the row and is labelled
            // "Dismiss" unless btnMessage has a first entry; the second button is collapsed.
            if (btns == MESSAGEBUTTONS.ONE)
            {
                dlg.Button1.SetValue(Grid.ColumnSpanProperty, 4);
                dlg.DialogButton1 = (btnMessage == null || btnMessage.Length < 1) ? "Dismiss" : btnMessage[0];
                dlg.Button2.Visibility = Visibility.Collapsed;
            }
            else if (btns == MESSAGEBUTTONS.TWO)
            {
                // Both labels come from btnMessage only when it has at least two entries. A
                // one-entry array falls back to "Ok" and "Cancel" for both.
                if (btnMessage == null || btnMessage.Length < 2)
                {
                    dlg.DialogButton1 = "Ok";
                    dlg.DialogButton2 = "Cancel";
                }
                else
                {
                    dlg.DialogButton1 = btnMessage[0];
                    dlg.DialogButton2 = btnMessage[1];
                }

            }

            // Converts the system warning icon to a WPF image source and uses it as the window
            // icon.
            dlg.Icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(SystemIcons.Warning.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            return dlg.Show();
        }
        #endregion

        #endregion
    }
}
