/*
 * A static wizard page titled "Warning Information" whose content comes entirely from its markup.
 * It enables Close and Next, disables Back, and returns itself as the page content.
 */
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for UC_UpdateInfo.xaml
    /// </summary>
    public partial class UC_UpdateInfo : UserControl, IWizardMaintenancePage
    {
        public UC_UpdateInfo()
        {
            InitializeComponent();
        }

        public bool EnableCloseButton
        {
            get { return true; }
        }

        public bool EnableNextButton
        {
            get { return true; }
        }

        public bool EnableBackButton
        {
            get { return false; }
        }

        public string Title
        {
            get { return "Warning Information"; }
        }

        UserControl IWizardMaintenancePage.Content
        {
            get { return this; }
        }
    }
}
