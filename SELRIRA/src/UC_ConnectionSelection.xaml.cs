/*
 * Acts as a wizard page for choosing an Ethernet or USB connection to a board described by a
 * BoardInfo. The choice, meaning the IsEthernet flag plus the selected USB instance number, goes
 * out through ReportConType. That happens when the flag changes, when the page loads, and when the
 * USB drop-down closes with items present. The USB list is refilled from
 * APIWrapper.EnumerateDevices on load and on each drop-down opening. The IP field and USB combo
 * box are enabled opposite each other according to the flag.
 */
using MicroChipAPI_DVT;
using IXROREL.BERT2;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for ConnectionSelection.xaml
    /// </summary>
    public partial class UC_ConnectionSelection : UserControl, IWizardMaintenancePage, INotifyPropertyChanged
    {
        private bool isEthernet_ = true;
        private BoardInfo info_;
        private const string ETHERNET = "IsEthernet";
        public delegate void ReportConTypeEventHandler(bool isEthernet, short instNum);
        public event ReportConTypeEventHandler ReportConType;
        /// <summary>
        /// -1 stands for no USB instance selected.
        /// </summary>
        private short instanceNum_= -1;
        public UC_ConnectionSelection(BoardInfo info)
        {
            InitializeComponent();

            info_ = info;
            this.DataContext = this;            
        }
        public bool IsEthernet
        {
            get { return isEthernet_; }
            set
            {
                isEthernet_ = value;
                OnPropertyChanged(ETHERNET);
            }
        }


        /// <summary>
        /// Setting this raises no notification; code that changes it invokes ReportConType itself.
        /// </summary>
        public short InstanceNumber
        {
            get{ return instanceNum_; }
            set{
                instanceNum_ = value;
             
            }
        }


        #region IWizardMaintenancePage Members

        public bool EnableCloseButton { get { return true; } }
        public bool EnableNextButton { get { return true; } }
        public bool EnableBackButton { get { return true; } }

        public string Title { get { return "Select Connection Type"; } }

        UserControl IWizardMaintenancePage.Content
        {
            get { return this; }
        }
        #endregion

        #region Implement INPC
        public event PropertyChangedEventHandler PropertyChanged;

        // This method is called by the Set accessor of each property.
        protected void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));

            // Exactly one input stays enabled: USB instance selection for USB, IP address entry
            // for Ethernet.
            cb_uc_usbInstance.IsEnabled = !IsEthernet;
            IPAddress.IsEnabled = IsEthernet;

            ReportConType?.Invoke(IsEthernet, (this.InstanceNumber));
        }
        #endregion

        private void ConnectionSelection_Loaded(object sender, RoutedEventArgs e)
        {
            IPAddress.TextBoxContent = BoardInfo.getIPString(info_.ipAddress);

            cb_uc_usbInstance.IsEnabled = !IsEthernet;
            IPAddress.IsEnabled = IsEthernet;

            Load_Instances();

            // Falls back to -1 when the combo box has no current item, e.g. when enumeration found
            // no devices.
            InstanceNumber = (cb_uc_usbInstance.Items.CurrentItem == null) ? (short)-1 : Convert.ToInt16(cb_uc_usbInstance.Items.CurrentItem);

            ReportConType?.Invoke(IsEthernet, InstanceNumber);
        }

        public void Load_Instances()
        {
            DEVICETYPE deviceType = 0;
            cb_uc_usbInstance.Items.Clear();
            ushort[] devList = new ushort[32];
            // A board whose deviceID is 4044 enumerates only the BERT4KNEPTUNEX4_ONLY device type;
            // any other board enumerates all types.
            if (info_.deviceID == 4044)
            {
                deviceType = DEVICETYPE.BERT4KNEPTUNEX4_ONLY;
            }
            else
            {

                deviceType = DEVICETYPE.ALL;
            }
            devList = APIWrapper.EnumerateDevices(deviceType);

            // Devices are listed in the order returned and the first is selected; with none, the
            // list stays empty and nothing is selected.
            if (devList.Length != 0)
            {
                for (int i = 0; i < devList.Length; i++)
                {
                    cb_uc_usbInstance.Items.Add(devList[i]);
                }
                cb_uc_usbInstance.SelectedIndex = 0;
            }
        }

        private void cb_uc_usbInstance_DropDownOpened(object sender, EventArgs e)
        {
            // Reloading clears the items and selects index 0 again whenever devices exist, so an
            // earlier choice is not kept across openings.
            Load_Instances();
        }

        private void cb_uc_usbInstance_DropDownClosed(object sender, EventArgs e)
        {
            if (cb_uc_usbInstance.Items.Count != 0)
            {
                InstanceNumber = Convert.ToInt16(cb_uc_usbInstance.SelectedItem);
                ReportConType?.Invoke(IsEthernet, InstanceNumber);
            }
            else {
                // With no devices the number resets to -1, but unlike the branch above nothing is
                // reported.
                InstanceNumber = -1;
            }
        }

    }
}
