using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for FECSelectionPopup.xaml
    /// </summary>
    public partial class FECSelectionPopup : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// FECMode List type binding.
        /// </summary>
        public const string FECLISTBINDING = "SupportedFECModes";
        /// <summary>
        /// FECMode type binding.
        /// </summary>
        public const string FECBINDING = "selectedFECMode";
        /// <summary>
        /// FECMode message binding.
        /// </summary>
        public const string FECMSGBINDING = "FECModeMessage";
        /// <summary>
        /// FECPatternMode type binding.
        /// </summary>
        public const string FECPATTERNBINDING = "SelectedFECPattern";

        /// <summary>
        /// Event handler that is invoked when a user requests a license to be added.
        /// </summary>
        public event LicenseKeyAddEventHandler OnLicenseKeyClicked;

        /// <summary>
        /// Index 0 always holds (FECMODE)(-1), the "no mode" value that selectedFECMode_ also
        /// starts with. Real modes begin at index 1.
        /// </summary>
        private List<FECMODE> _availableFecModes = new List<FECMODE> { (FECMODE)(-1) };

        public int nLinks = 1;
        /// <summary>
        /// Slot 0 holds die 1 and slot 1 holds die 2. The defaults 0 and 4 match each combo's first
        /// item, index 0 and 0 + 4.
        /// </summary>
        public List<int> SelectedTXFECchannel = new List<int>() { 0, 4};
        public List<int> SelectedRXFECchannel = new List<int>() { 0, 4};

        /// <summary>
        /// Constructor that initializes the UI and DataContext.
        /// </summary>
        public FECSelectionPopup()
        {
            this.InitializeComponent();

            this.DataContext = this;

            // The setter puts another -1 in front, giving {-1, -1}. Index 1 therefore exists
            // before the getter first reads it.
            AvailableFecModes = new List<FECMODE> { (FECMODE)(-1) };
        }

        /// <summary>
        /// Property representing the list of valid FECModes.
        /// </summary>
        public List<FECMODE> AvailableFecModes
        {
            get
            {
                // Reading the list also recomputes IsVegaFEC from the first real mode, and raises
                // PropertyChanged on every read. It is true only when that mode's value is above
                // 26.
                IsVegaFEC = (int)_availableFecModes[1] > 26;
                return _availableFecModes;
            }
            set
            {
                _availableFecModes = value;
                // Insert changes the list the caller passed in. Assigning the getter's result back
                // would add a second placeholder.
                _availableFecModes.Insert(0, (FECMODE)(-1));
                OnPropertyChanged(FECLISTBINDING);
            }
        }


        /// <summary>
        /// Property representing the list of supported FECModes.
        /// </summary>
        public ObservableCollection<FECMODE> SupportedFECModes
        {
            get
            {
                // Each read builds a new copy and runs the getter above, so the binding also
                // refreshes IsVegaFEC.
                return new ObservableCollection<FECMODE>(AvailableFecModes);
            }
        }

        private FECMODE selectedFECMode_ = (FECMODE)(-1);
        /// <summary>
        /// Property representing the currently selected FECMode.
        /// </summary>
        public FECMODE selectedFECMode
        {
            get
            {
                // The pattern combo is enabled only while a real mode is selected. The getter sets
                // this as a side effect of being read.
                cb_FECpatterns.IsEnabled = (int)selectedFECMode_ == -1 ? false : true;

                return selectedFECMode_;
            }
            set
            {
                selectedFECMode_ = value;
                OnPropertyChanged(FECBINDING);
                // The message depends on the selected mode, so it is rebuilt after every change.
                UpdateFECMsg();
            }
        }

        private FECPATTERN selectedFECPattern_;
        /// <summary>
        /// Property representing the currently selected FEC pattern.
        /// </summary>
        public FECPATTERN SelectedFECPattern
        {
            get
            {
                return selectedFECPattern_;
            }
            set
            {
                selectedFECPattern_ = value;
            }
        }

        private bool isVegaMode_;
        public bool IsVegaFEC
        {
            get => isVegaMode_;
            set
            {
                isVegaMode_ = value;
                OnPropertyChanged(nameof(IsVegaFEC));
            }
        }

        /// <summary>
        /// Hepler method to refresh the FECMode message.
        /// </summary>
        private void UpdateFECMsg()
        {
            // The warning icon is shown only when the message is non-empty.
            warningImage.Visibility = (FECModeMessage == "") ? Visibility.Collapsed : Visibility.Visible;
            OnPropertyChanged(FECMSGBINDING);
        }

        private bool pEnabled_ = true;
        public bool Enabled
        {
            get
            {
                return pEnabled_;
            }
            set
            {
                pEnabled_ = value;
                cb_FECmodes.IsEnabled = value;
                btnapply.IsEnabled = value;
                UpdateFECMsg();
                OnPropertyChanged("Enabled");
            }
        }

        private bool channelVisible;

        public bool isChannelsVisible
        {
            get { return channelVisible; }
            set
            {
                channelVisible = value;
                OnPropertyChanged(nameof(isChannelsVisible));
            }
        }

        /// <summary>
        /// Property representing the message to be displayed given the currently selected FECMode.
        /// </summary>
        public string FECModeMessage
        {
            get
            {
                if (!Enabled)
                {
                    return "This option is locked";
                }
                else
                {
                    string fecMsg = "";
                    // On device ID 0x10B7, any entry after index 1 gets no message, and so no
                    // warning icon.
                    if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x10B7 && cb_FECmodes.SelectedIndex > 1)
                        fecMsg = "";
                    else if (BoardModel.MeasurementDetails.FECModeMapping.ContainsKey(selectedFECMode))
                    {
                        // The description depends on nLinks, so it must be set before a mode is
                        // selected.
                        fecMsg = BoardModel.MeasurementDetails.FECModeMapping[selectedFECMode].GetDescription(nLinks);
                    }
                    return fecMsg;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Helper method invoked to indicate when changes have occured.
        /// </summary>
        /// <param name="propName"></param>
        private void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Event handler invoked when a FECMode change occurs.
        /// </summary>
        public event FECEventHandler OnFECChange;

        /// <summary>
        /// Applies FEC selection based on values provided by the user.
        /// </summary>
        private void ApplyFEC()
        {
            // This reads the backing field, so the getter's side effect on cb_FECpatterns does not
            // run here.
            OnFECChange?.Invoke(selectedFECMode_, SelectedFECPattern);
        }

        /// <summary>
        /// Event handler for when user selects button to apply FEC change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_applyFEC_Click(object sender, RoutedEventArgs e)
        {
            ApplyFEC();
        }

        /// <summary>
        /// Event handler for when user selects button to add a license key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_addLicense_Click(object sender, RoutedEventArgs e)
        {
            OnLicenseKeyClicked?.Invoke();
        }

        /// <summary>
        /// Event handler for when user selects to change the pattern mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_FECpatterns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index maps to the enum only while FECPATTERN values run 0, 1, 2… in declaration
            // order, because the items come from Enum.GetValues. A cleared selection gives -1.
            SelectedFECPattern = (FECPATTERN)cb_FECpatterns.SelectedIndex;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting SelectedIndex raises SelectionChanged, which writes the same pattern back.
            cb_FECpatterns.SelectedIndex = (int)SelectedFECPattern;
        }

        private void cb_TXFECchannelsDie1_DropDownClosed(object sender, EventArgs e)
        {
            int addy = 0x150E;
            ushort[] val = new ushort[1];

            // The register takes a 1-based channel: index 0 writes 1, index 3 writes 4. The list
            // keeps the 0-based index.
            val[0] = (ushort)(cb_TXFECchannelsDie1.SelectedIndex + 1);
            MainElements.GetInstance().BaseBoard.bertAcqMgr.WriteAddress(addy, val, 1);
            SelectedTXFECchannel[0] = cb_TXFECchannelsDie1.SelectedIndex;
        }

        private void cb_TXFECchannelsDie2_DropDownClosed(object sender, EventArgs e)
        {
            int addy = 0x1510;
            ushort[] val = new ushort[1];

            val[0] = (ushort)(cb_TXFECchannelsDie2.SelectedIndex + 1);
            MainElements.GetInstance().BaseBoard.bertAcqMgr.WriteAddress(addy, val, 1);
            // Die 2 writes the same register values 1..4 as die 1, but is stored offset by 4.
            // Index 0 stores 4, matching the label "5".
            SelectedTXFECchannel[1] = cb_TXFECchannelsDie2.SelectedIndex + 4;
        }

        private void cb_RXFECchannelsDie1_DropDownClosed(object sender, EventArgs e)
        {
            int addy = 0x1516;
            ushort[] val = new ushort[1];

            // RX registers take index + 5: index 0 writes 5, index 3 writes 8.
            val[0] = (ushort)(cb_RXFECchannelsDie1.SelectedIndex + 5);
            MainElements.GetInstance().BaseBoard.bertAcqMgr.WriteAddress(addy, val, 1);
            SelectedRXFECchannel[0] = cb_RXFECchannelsDie1.SelectedIndex;
        }

        private void cb_RXFECchannelsDie2_DropDownClosed(object sender, EventArgs e)
        {
            int addy = 0x1518;
            ushort[] val = new ushort[1];

            val[0] = (ushort)(cb_RXFECchannelsDie2.SelectedIndex + 5);
            MainElements.GetInstance().BaseBoard.bertAcqMgr.WriteAddress(addy, val, 1);
            // Stored as index + 4, the same convention as TX die 2.
            SelectedRXFECchannel[1] = cb_RXFECchannelsDie2.SelectedIndex + 4;
        }


        /// <summary>
        /// Event handler for when user selects FEC mode from combobox in vega mode.
        /// In vega mode, supported FEC modes is None and 27OC, and rest are not supported.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_FECmodes_DropDownClosed(object sender, EventArgs e)
        {
            //check for Vega mode
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x10B7)
            {
                // Index 0 or above 1 hides the warning. Index 1 leaves it as it was.
                if (cb_FECmodes.SelectedIndex > 1 || cb_FECmodes.SelectedIndex == 0)
                {
                    warningImage.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // On other devices the icon is shown here even when the message is empty.
                warningImage.Visibility = Visibility.Visible;
            }

            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x10B7)
            {
                // The per-die channel grid is shown only for device ID 0x10B7.
                isChannelsVisible = true;
            }
            else
            {
                isChannelsVisible = false;
            }
        }
    }
}
