/*
 * A wizard page that lets the user pick a .bin firmware file through a Windows Forms open dialog.
 * It shows the chosen path in a text box and passes it to OnFwFileSelection subscribers. The page
 * enables all three wizard buttons.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for UC_FileSelection.xaml
    /// </summary>
    public partial class UC_FileSelection : UserControl, IWizardMaintenancePage
    {
        public delegate void FwFileSelectionEventHandler(string filePath);
        public event FwFileSelectionEventHandler OnFwFileSelection;
        /// <summary>
        /// Starts empty and changes only when the dialog returns OK, so it keeps the last chosen
        /// path across later cancelled dialogs.
        /// </summary>
        private string FilePath = "";

        public UC_FileSelection()
        {
            InitializeComponent();
        }

        public bool EnableCloseButton
        {
            get { 
                return true; 
            }
        }

        public bool EnableNextButton
        {
            get { 
                return true; 
            }
        }

        public bool EnableBackButton
        {
            get { 
                return true; 
            }
        }

        public string Title
        {
            get { 
                return "Add FW File"; 
            }
        }

        UserControl IWizardMaintenancePage.Content
        {
            get { 
                return this; 
            }
        }

        private void btn_browseFile_OnClick(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog())
            {
                openDlg.Filter = "binary files (*.bin)|*.bin";
                if (openDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    FilePath = openDlg.FileName;
                    tb_filePath.TextBoxContent = FilePath;
                    // A path that no longer exists ends the handler here, so subscribers are not
                    // notified even though the text box already shows the path.
                    if (!File.Exists(FilePath))
                    {
                        return;
                    }
                }
                // This is reached on cancel or after a valid pick. On cancel, subscribers get the
                // earlier path, or the initial empty string if nothing was picked yet.
                OnFwFileSelection?.Invoke(FilePath);
            }        
        }
    }
    
}
