/*
 * This tab switches a CNA loopback setting through the base board's acquisition manager and starts
 * a monitor read when its button is clicked. The monitor worker is fetched from the MainElements
 * singleton when the tab loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Timers;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for MonitorEPPSTab.xaml
    /// </summary>
    public partial class MonitorEPPSTab : UserControl, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public MonitorBackgroundWorker monitor { get; set; }

        public MonitorEPPSTab()
        {
            InitializeComponent();
        }

        private int Status;

        #region IsCNAEnabled

        private bool _isCNAenabled;

        public bool IsCNAEnabled
        {
            get { return (_isCNAenabled); }
            set
            {
                _isCNAenabled = value;

                // The setter passes 1 for true and 0 for false, calls the board even when the
                // value has not changed, and needs monitor to be set already, as
                // UserControl_Loaded does.
                if (value == true)
                    Status = 1;
                else
                    Status = 0;

                MainElements.GetInstance().BaseBoard.bertAcqMgr.EnableCNAloopback(monitor.EppsActivity, Status, false);
                
                OnPropertyChanged("IsCNAEnabled");
            }
        }
        #endregion


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            monitor = MainElements.GetInstance().BaseBoard.monitorBW;
            // XAML bindings resolve against this control's own properties, such as IsCNAEnabled.
            DataContext = this;

        }

        private void ReadEPPS_Click(object sender, RoutedEventArgs e)
        {
            MainElements.GetInstance().BaseBoard.bertAcqMgr.EnableEPPSMonitor(1, true);
        }
    }
}
