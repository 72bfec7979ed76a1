/*
 * A wizard page that shows the outcome of a firmware update. It enables Close and Back and
 * disables Next.
 */
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for UC_UpdateResult.xaml
    /// </summary>
    public partial class UC_UpdateResult : UserControl, IWizardMaintenancePage
    {
        public UC_UpdateResult()
        {
            InitializeComponent();
        }

        public bool EnableCloseButton
        {
            get { return true; }
        }

        public bool EnableNextButton
        {
            get { return false; }
        }

        public bool EnableBackButton
        {
            get { return true; }
        }

        public string Title
        {
            get { return "Update Result"; }
        }

        UserControl IWizardMaintenancePage.Content
        {
            get { return this; }
        }

        /// <summary>
        /// Writes a success or failure line, then appends the description. For example, a failed
        /// result described as "Flash erased" shows "Firmware failed to update." with "Flash
        /// erased" on the next line.
        /// </summary>
        public void DisplayResult(MaintenanceResult m_result)
        {
            string str = "";

            if (m_result.isSuccess)
            {
                str += "Firmware was successfully updated.\n";
            }
            else
            {
                str += "Firmware failed to update.\n";
            }

            // Replaces any earlier text, so showing a second result overwrites the first.
            tb_results.Text = str + m_result.resultDescription;

        }
    }
}
