/*
 * The connection window: forces an English UI culture, shows the version and restores the saved
 * theme. When the connection control reports success, it reads board and firmware data, plus
 * transceiver data for certain adapter-mode devices. It then hands these to a
 * MainUserControlWindow, closes itself and shows that window modally. Setting IsLightTheme drives
 * every theme change: it raises OnThemeButtonPressed, whose handler updates the toggle image,
 * Appearance.DarkTheme and the saved setting, then raises OnThemeChanged.
 */
using SELRIRA.GUI_Elements;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The parent user control window that holds this MainWindow object.
        /// </summary>
        MainUserControlWindow parent_ = null;

        private const string ISLIGHTTHEME = "IsLightTheme";
        bool isLightTheme_;

        public event Action<bool> OnThemeButtonPressed;

        public delegate void OnThemeChangedEventHandler(bool isblackTheme);

        public event OnThemeChangedEventHandler OnThemeChanged;

        /// <summary>
        /// MainWindow class constructor
        /// </summary>
        public MainWindow()
        {
            SetDefaultCulture();
            InitializeComponent();
            parent_ = null;

            this.DataContext = this;

            ConnectionScreenUserControl.OnSuccessEvent += ConnectionScreen_OnSuccessEvent;
            ConnectionScreenUserControl.OnFailureEvent += ConnectionScreen_OnFailureEvent;
            ConnectionScreenUserControl.OnErrorEvent += ConnectionScreen_OnErrorEvent;
            var name = Assembly.GetExecutingAssembly().GetName();
            Text_VersionInfo.Text = string.Format("v{0}", name.Version);

            // Subscribed before the saved theme is restored below, because setting IsLightTheme
            // raises this event.
            OnThemeButtonPressed += MainWindow_OnThemeButtonPressed;


            AdjustToggleButton();

            // THEMEHISTORY holds the light-theme flag, which defaults to True, so the dark flag is
            // its negation.
            Appearance.DarkTheme = !Properties.Settings.Default.THEMEHISTORY;
            if (!Appearance.DarkTheme) 
            {
                this.EnableLightTheme.ImageSource = @"\Images\ToggleIconOn.png";
                // Raises OnThemeButtonPressed, whose handler sets the green toggle image and saves
                // the setting; with a saved dark theme nothing is raised and the XAML defaults
                // stay.
                this.IsLightTheme = true;   
            }
            
        }

        private void AdjustToggleButton()
        {
            // Lays out the reused toggle control with the label on the left, the icon to its right
            // and the on/off label shrunk to zero.
            this.EnableLightTheme.ChannelNameLabel.FontSize = 9;
            this.EnableLightTheme.ChannelNameLabel.Width = 68;
            this.EnableLightTheme.ChannelNameLabel.Height = 25;
            this.EnableLightTheme.ChannelNameLabel.Margin = new Thickness(91, 0, 0, 0);
            this.EnableLightTheme.ChannelNameLabel.HorizontalAlignment = HorizontalAlignment.Left;

            this.EnableLightTheme.img_icon.HorizontalAlignment = HorizontalAlignment.Left;
            this.EnableLightTheme.img_icon.Margin = new Thickness(154, 0, 0, 0);
            this.EnableLightTheme.OnOffLabel.Width = 00;
            this.EnableLightTheme.OnOffLabel.Height = 00;

            Text_VersionInfo.FontSize = 12;
            Text_VersionInfo.Foreground = new SolidColorBrush(Color.FromRgb(182, 182, 182));
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        private void MainWindow_OnThemeButtonPressed(bool obj)
        {

            // obj is true for the light theme; true shows the green toggle, sets DarkTheme to
            // false and saves True.
            var newVal = obj ? @"\Images\Toggle_Button_2_Green.png" : @"\Images\Toggle_Off.png";
            this.EnableLightTheme.ImageSource = newVal;
            Appearance.DarkTheme = !obj;
            Properties.Settings.Default.THEMEHISTORY = obj;
            Properties.Settings.Default.Save();
            OnThemeChanged?.Invoke(obj);
        }

        public bool IsLightTheme
        {
            get => isLightTheme_;
            set
            {
                isLightTheme_ = value;
                OnPropertyChanged(ISLIGHTTHEME);
                // Raised on every set, even when the value is unchanged, so the theme is reapplied
                // and saved each time.
                OnThemeButtonPressed?.Invoke(value);
            }
        }
        private void SetDefaultCulture()
        {
            // Only the UI culture changes to en-US; CurrentCulture, which formats numbers and
            // dates, is left as it is.
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName != "en")
            {
                var newCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                Thread.CurrentThread.CurrentUICulture = newCulture;
            }

        }

        /// <summary>
        /// When a host window is passed in, a successful connection adds the board to it instead of
        /// creating a new one.
        /// </summary>
        public MainWindow(MainUserControlWindow container) : this()
        {
            parent_ = container;
        }

        private void ConnectionScreen_OnSuccessEvent(IXROREL.BERT2.BertAcquisitionManager bertAcqMgr)
        {
            this.ConnectionScreenUserControl.Visibility = Visibility.Collapsed;

            var boardInfo = bertAcqMgr.GetBoardInformation();

            var FWO = bertAcqMgr.ReadFWoption(true);
            IXROREL.BERT2.Trans_Info transInfo = default(IXROREL.BERT2.Trans_Info);
            // For other devices transInfo stays default and is passed to AddBERT as is.
            if (((boardInfo.deviceID == 4044 || boardInfo.deviceID == 4555) && boardInfo.isAdapterMode == true) ||
                (boardInfo.deviceID == 4454 && boardInfo.isAdapterMode == true)||
                (boardInfo.deviceID == 4839 && boardInfo.isAdapterMode == true)
                )
            {
                transInfo = bertAcqMgr.ReadTransceiverInfo();
            }

            if (parent_ == null)
            {
                parent_ = new MainUserControlWindow();
            }
            parent_.AddBERT(boardInfo, FWO, bertAcqMgr, transInfo);
            this.Close();
            parent_.ShowDialog();
        }

        private void ConnectionScreen_OnFailureEvent()
        {
            MessageBoxUserControl.Show("Failed to connect!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
        }
        private void ConnectionScreen_OnErrorEvent()
        {
            MessageBoxUserControl.Show("Invalid IP address, please enter a valid type!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var win = new AboutWindow();
            // A theme change made in the About dialog goes through IsLightTheme, so it is saved
            // and broadcast here too.
            win.OnThemeChanged += AboutInfo_OnThemeChanged;
            win.ShowDialog();
        }

        private void AboutInfo_OnThemeChanged(bool islighttheme)
        {
            IsLightTheme = islighttheme;
        }
    }
}
