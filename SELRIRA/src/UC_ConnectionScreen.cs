/*
 * Lets the user type or pick an IP address, filters keystrokes and pastes so the box only takes
 * address-shaped text, and connects this screen's BertAcquisitionManager to that address on a
 * worker thread. Connect is reached from the button click or the Return key. It sets a private
 * state that OnGuiStateChange turns into enabled controls, cursor and indicator colour, and it
 * reports the outcome through the success, failure or error events. After connecting it detects
 * the adapter and saves the address as the new default and in the history. The constructor also
 * creates and connects the app-wide static AcquisitionManager if no screen has done so yet.
 */
using SELRIRA.DataManagerNet;

using IXROREL.BERT2;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Threading.Tasks;

namespace SELRIRA
{
    /// <summary>
    /// The user Interaction logic for UC-ConnectionScreen.xaml
    /// </summary>
    public partial class UC_ConnectionScreen : UserControl
    {
        /// <summary>
        /// Each screen owns its own manager and hands it to OnSuccessEvent subscribers; the first
        /// screen's mlbertmgr also backs the shared static manager.
        /// </summary>
        public BertAcquisitionManager bertAcqMgr;

        public UC_ConnectionScreen()
        {
            InitializeComponent();

            bertAcqMgr = new BertAcquisitionManager();
            // Only the first screen builds the shared static AcquisitionManager and connects it,
            // with the saved default address that is selected in the box below.
            if (BaseBoardGUI._acquisitionManager == null) // singleton constructor- is needed for one instance only for the whole app. To avoid it, refer UI screens to one static instance after creation
            {
                BaseBoardGUI._acquisitionManager = new AcquisitionManager(bertAcqMgr.mlbertmgr, Properties.Settings.Default.IPHISTORYDEFAULT);
                BaseBoardGUI._acquisitionManager.Connect();
            }
            // The state handler is attached here so it is already subscribed when Loaded sets the
            // first state, since the setter only notifies current subscribers.
            OnGuiStateChange += UC_ConnectionScreen_OnGuiStateChange;
            // The box is editable so typed and pasted text pass through the two filters below, and
            // it starts on the last address that connected.
            comboboxUserControl_IP.OnPreviewTextInput += ComboboxUserControl_IP_OnPreviewTextInput;
            comboboxUserControl_IP.OnPaste += ComboboxUserControl_IP_OnPaste;
            comboboxUserControl_IP.ComboboxReadOnly = false;
            comboboxUserControl_IP.SelectedItem = Properties.Settings.Default.IPHISTORYDEFAULT;

            this.DataContext = this;
        }

        /// <summary>
        /// A selection with three or more dots, or one covering all the text, clears the field
        /// first. The pasted text is joined with the trimmed content and the selection and checked
        /// with ValidIPMask. If the check passes, the method returns and WPF completes the paste;
        /// otherwise the old text is restored and the paste is cancelled. A paste with no string
        /// data is also cancelled.
        /// </summary>
        private void ComboboxUserControl_IP_OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            ComboboxUserControl uc = sender as ComboboxUserControl;
            string originalText = uc.EditableTextBoxContent;

            if ((!string.IsNullOrEmpty(uc.SelectedText) && IPValition.CountStringOccurrences(uc.SelectedText, ".") >= 3) || uc.SelectedText.Equals(originalText))
            {
                uc.EditableTextBoxContent = string.Empty;
            }

            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string txt = (string)e.DataObject.GetData(typeof(string));
                string pasteString = txt + uc.EditableTextBoxContent.Trim() + uc.SelectedText;
                if (IPValition.ValidIPMask(pasteString))
                    return;
                else
                    uc.EditableTextBoxContent = originalText;
            }
            e.CancelCommand();
        }

        private void ComboboxUserControl_IP_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            ComboboxUserControl uc = sender as ComboboxUserControl;

            // In WPF, Handled set to true swallows the keystroke, so a character is rejected
            // whenever ValidIPInput returns true for it with the current content.
            e.Handled = IPValition.ValidIPInput(e.Text, uc.EditableTextBoxContent);

        }
        /// <summary>
        /// The button and the Return key both go through Connect, which handles exceptions in its
        /// own catch blocks.
        /// </summary>
        private async void btn_connection_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            await Connect();
        }

        /// <summary>
        /// Success passes this screen's manager to subscribers, while failure and error carry no
        /// data: error means the address failed validation, failure means the attempt threw.
        /// </summary>
        public event ConnectionSuccessEventHandler OnSuccessEvent;
        public event ConnectionFailureEventHandler OnFailureEvent;
        public event ConnectionErrorEventHandler OnErrorEvent;

        private async Task Connect()
        {
            // The wait message is shown before validation, so every catch branch hides it again.
            waitMessage.Visibility = Visibility.Visible;
            try
            {
                bool IPValid = IPValition.ValidIPMask(comboboxUserControl_IP.EditableTextBoxContent);
                // The ErrorIPException lands in the first catch, which returns the screen to IDLE
                // rather than FAILED.
                if (!IPValid) throw new ErrorIPException();

                if (IPValid)
                {
                    // CONNECTING disables the box and button, so a click or Return cannot start a
                    // second attempt while this one is awaited.
                    currState = GUISTATE.CONNECTING;
                    // The awaits resume on the UI thread, so the control updates that follow run
                    // where WPF requires them.
                    if (await ConnectAsync(comboboxUserControl_IP.EditableTextBoxContent))
                    {
                        // The board detects its adapter before the success handler reads the board
                        // information, so the adapter type and mode it reports are current.
                        await DetectAdapterAsync();
                        // The default keeps the text as typed, while the history gets the trimmed
                        // text added to its ';'-separated list; both are then written to user
                        // settings.
                        Properties.Settings.Default.IPHISTORYDEFAULT = comboboxUserControl_IP.EditableTextBoxContent;
                        Properties.Settings.Default.IPHISTORY = IPValition.AppendAndSplit(Properties.Settings.Default.IPHISTORY, comboboxUserControl_IP.EditableTextBoxContent.Trim(), ';');
                        Properties.Settings.Default.Save();
                    }
                    // Reached once ConnectAsync returns without an exception, before listeners
                    // hear of success.
                    currState = GUISTATE.CONNECTED;
                    waitMessage.Visibility = Visibility.Hidden;
                    OnSuccessEvent?.Invoke(bertAcqMgr);
                }
            }
            catch (ErrorIPException)
            {
                waitMessage.Visibility = Visibility.Hidden;
                currState = GUISTATE.IDLE;
                OnErrorEvent?.Invoke();
            }
            catch (BertAcquisitionManagerException)
            {
                // Errors from the manager and any other exception end the same way: FAILED state,
                // which re-enables input, and OnFailureEvent.
                waitMessage.Visibility = Visibility.Hidden;
                currState = GUISTATE.FAILED;
                OnFailureEvent?.Invoke();
            }
            catch (Exception)
            {
                waitMessage.Visibility = Visibility.Hidden;
                currState = GUISTATE.FAILED;
                OnFailureEvent?.Invoke();
            }           
        }
        private async Task<bool> ConnectAsync(string IP)
        {
            // A second check with ValidIPFormat; its ErrorIPException propagates through the await
            // into Connect's ErrorIPException catch.
            if (!IPValition.ValidIPFormat(IP)) throw new ErrorIPException();
            // Task.Run keeps the blocking Connect call off the UI thread.
            return await Task.Run(() => bertAcqMgr.Connect(IP));
        }
        private async Task<ADAPTERTYPEVALUES> DetectAdapterAsync()
        {
            // Runs adapter detection on a worker thread, the same way ConnectAsync runs the
            // connection.
            return await Task.Run(() => bertAcqMgr.DetectAdapter());
        }

        private delegate void MyGuiSateEventHandler(GUISTATE state);
        private GUISTATE currState_;
        /// <summary>
        /// Every assignment raises OnGuiStateChange, even when the value is unchanged, so setting a
        /// state always reapplies its look.
        /// </summary>
        private GUISTATE currState
        {
            get { return currState_; }
            set
            {
                currState_ = value;
                OnGuiStateChange?.Invoke(value);
            }
        }
        private event MyGuiSateEventHandler OnGuiStateChange;
        private void UC_ConnectionScreen_OnGuiStateChange(GUISTATE state)
        {
            LinearGradientBrush _backgroundGradient = new LinearGradientBrush();

            switch (state)
            {
                // IDLE and FAILED give the same look: input re-enabled, button text colour chosen
                // by the theme, and a red indicator.
                case GUISTATE.IDLE:
                    ButtonUserControl_connect.IsEnabled = true;

                    if (Appearance.DarkTheme)
                    {
                        ButtonUserControl_connect.Foreground = Brushes.Black;
                    }
                    else
                    {
                        ButtonUserControl_connect.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }
                    _backgroundGradient.GradientStops.Add(new GradientStop(Color.FromRgb(84, 164, 219), 0));
                    _backgroundGradient.GradientStops.Add(new GradientStop(Color.FromRgb(95, 197, 230), 1));

                    comboboxUserControl_IP.IsEnabled = true;
                    ellipse_connection.Fill = Brushes.Red;
                    this.Cursor = Cursors.Arrow;
                    break;
                // CONNECTING only locks input and shows a wait cursor; the indicator and button
                // colours stay as the previous state left them.
                case GUISTATE.CONNECTING:
                    comboboxUserControl_IP.IsEnabled = false;
                    ButtonUserControl_connect.IsEnabled = false;
                    this.Cursor = Cursors.Wait;
                    break;
                // CONNECTED keeps the box and button disabled, greys the button text and turns the
                // indicator green.
                case GUISTATE.CONNECTED:
                    ButtonUserControl_connect.IsEnabled = false;
                    ButtonUserControl_connect.Foreground = Brushes.LightGray;
                    _backgroundGradient.GradientStops.Add(new GradientStop(Color.FromRgb(57, 55, 53), 0));
                    _backgroundGradient.GradientStops.Add(new GradientStop(Color.FromRgb(78, 72, 73), 1));
                    comboboxUserControl_IP.IsEnabled = false;
                    ellipse_connection.Fill = Brushes.Green;
                    this.Cursor = Cursors.Arrow;
                    break;
                case GUISTATE.FAILED:
                    ButtonUserControl_connect.IsEnabled = true;

                    if(Appearance.DarkTheme)
                    {
                        ButtonUserControl_connect.Foreground = Brushes.Black;
                    }
                    else
                    {
                        ButtonUserControl_connect.Foreground = new SolidColorBrush(Color.FromRgb(60, 60, 60));
                    }

                    _backgroundGradient.GradientStops.Add(new GradientStop(Color.FromRgb(84, 164, 219), 0));
                    _backgroundGradient.GradientStops.Add(new GradientStop(Color.FromRgb(95, 197, 230), 1));

                    comboboxUserControl_IP.IsEnabled = true;
                    ellipse_connection.Fill = Brushes.Red;
                    this.Cursor = Cursors.Arrow;
                    break;
                default:
                    break;
            }
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Applies the idle look when the control is loaded.
            currState = GUISTATE.IDLE;
        }

        async void comboboxUserControl_IP_KeyUp(object sender, KeyEventArgs e)
        {
            // Return in the address box starts the same connection as the button.
            if (e.Key == Key.Return)
            {
                await Connect();
            }
        }
    }
}
