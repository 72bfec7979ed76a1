/*
 * Acts as a wizard page that asks about a memory backup and binds its XAML to its own
 * CanDumpMemory flag, since DataContext is the control itself. Every assignment to the flag raises
 * PropertyChanged and then OnMemoryDumpStateChanged with the current value. Back navigation is
 * disabled on this page.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for UC_BackupConfirmation.xaml
    /// </summary>
    public partial class UC_BackupConfirmation : UserControl, IWizardMaintenancePage, INotifyPropertyChanged
    {
        bool canDumpMemory_ = false;
        private const string CANDUMPMEMORY = "CanDumpMemory";
        public delegate void MemoryDumpStateEventHandler(bool canDumpMemory);
        public event MemoryDumpStateEventHandler OnMemoryDumpStateChanged;
        public UC_BackupConfirmation()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public bool CanDumpMemory
        {
            get { return canDumpMemory_; }
            set
            {
                canDumpMemory_ = value;
                OnPropertyChanged(CANDUMPMEMORY);
            }
        }
        #region IWizardMaintenancePage Members

        public bool EnableCloseButton { get { return true; } }
        public bool EnableNextButton { get { return true; } }
        public bool EnableBackButton { get { return false; } }

        public string Title { get { return "Memory Backup "; } }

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
            // Runs for any property name passed in and even when the value is unchanged, so
            // listeners may receive the same state repeatedly.
            OnMemoryDumpStateChanged?.Invoke(CanDumpMemory);
        }
        #endregion
    }
}
