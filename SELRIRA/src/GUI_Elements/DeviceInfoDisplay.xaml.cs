/*
 * Shows a connected board's identity and network settings, and offers firmware-update and
 * license-key buttons. The constructor stores the board data, makes itself the binding DataContext
 * and fills the named text boxes once from BoardInfo and FWOptionsDetails; nothing refreshes them
 * afterwards. Three bindable properties raise PropertyChanged so the XAML can show, hide and label
 * license indicators. Firmware update asks for confirmation and then raises OnMaintenanceMode with
 * the owning tab and board info. The license button only raises OnLicenseKeyPressed.
 */
using System;
using System.Windows.Controls;
using IXROREL.BERT2;
using System.ComponentModel;
using System.Windows;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for DeviceInfoDisplay.xaml
    /// </summary>
    public partial class DeviceInfoDisplay : UserControl, INotifyPropertyChanged
    {
        public delegate void MaintenanceModeEventHandler(BERT_TabItem bi, BoardInfo b_Info);
        public event MaintenanceModeEventHandler OnMaintenanceMode;

        public delegate void LicenseKeyEventHandler();
        public event LicenseKeyEventHandler OnLicenseKeyPressed;

        private BoardInfo boardInfo;
        private BERT_TabItem bertItem;
        private FWOptionsDetails fwOption;
        /// <summary>
        /// Both visibility flags are copied once when the control is created; later license changes
        /// show only if the setters below are called.
        /// </summary>
        bool _PCIELicenseVisibility = BaseBoardGUI.IsPCIELicenseApplied;
        bool _NoiseLicenseVisibility = MainElements.GetInstance().BaseBoard.IsJTOLLicenseApplied;
        string _noiseLicenseTxt = "JTOL License Applied";

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Each setter raises PropertyChanged with the property's name so the XAML bindings, whose
        /// source is this control, refresh.
        /// </summary>
        public bool PCIELicenseVisibility
        {
            get { 
                return _PCIELicenseVisibility;
            }
            set
            {
                _PCIELicenseVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PCIELicenseVisibility"));
            }
        }
        
        public bool NoiseLicenseVisibility {
            get
            {
                return _NoiseLicenseVisibility;
            }
            set
            {
                _NoiseLicenseVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NoiseLicenseVisibility"));
            }
        }

        public string NoiseLicenseTxt
        {
            get
            {
                return _noiseLicenseTxt;
            }
            set
            {
                _noiseLicenseTxt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NoiseLicenseTxt"));
            }
        }

        public DeviceInfoDisplay(BERT_TabItem bi, BoardInfo myInfo,FWOptionsDetails fwOpt)
        {
            InitializeComponent();
            // DataContext is set to this before any property setter runs, so the NoiseLicenseTxt
            // change below is seen by the bindings.
            this.DataContext = this;

            this.boardInfo = myInfo;
            this.bertItem = bi;
            this.fwOption = fwOpt;

            this.PopulateControl();
            if(boardInfo.deviceID==4739)
                NoiseLicenseTxt = "800G License Applied";
        }

        private void PopulateControl()
        {
            this.deviceID.TextBoxContent = boardInfo.deviceID.ToString();
            this.firmwareRev.TextBoxContent = BoardInfo.getRevisionString(boardInfo.firmwareRev);
            this.hardwareRev.TextBoxContent = BoardInfo.getRevisionString(boardInfo.hardwareRev);
            this.serialNumber.TextBoxContent = boardInfo.GetSerialNumber();
            this.subnetMask.TextBoxContent = BoardInfo.getIPString(boardInfo.Mask);
            this.defaultGateway.TextBoxContent = BoardInfo.getIPString(boardInfo.Gateway);
            this.macAddress.TextBoxContent = boardInfo.GetMAC();
            // The adapter revision box is made visible only for device ID 4044, but its text is
            // filled for every board.
            if (boardInfo.deviceID == 4044)
            {
                adapterFWRev.Visibility = Visibility.Visible;
            }
            // The value is cast to double and divided by 10.0, so a stored 23 is shown as 2.3.
            this.adapterFWRev.TextBoxContent = ((double)fwOption.Adapter_FWRev / 10.0).ToString();
        }

        private void btn_updateFW_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxUserControl messageBoxUser = MessageBoxUserControl.Show("You are about to disconnect your device and start the FW update process. Are you sure you want to continue?", "FW Update", MessageBoxUserControl.MESSAGEBUTTONS.TWO, new string[] { "Continue", "Discard" });
            // Only STATE1 raises OnMaintenanceMode; any other answer returns without changing
            // anything.
            if (messageBoxUser.State.Equals(MessageBoxUserControl.BUTTONSTATE.STATE1))
            {
                this.OnMaintenanceMode?.Invoke(this.bertItem, this.boardInfo);
            }
        }

        private void btn_licenseKey_Click(object sender, RoutedEventArgs e)
        {
            OnLicenseKeyPressed?.Invoke();
        }
    }
}
