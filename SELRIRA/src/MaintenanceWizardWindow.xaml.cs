/*
 * Runs a six-page firmware update wizard for one board. The constructor fills m_params from
 * BoardInfo, registers the pages under keys 0 to 5 and moves to the first one, and each
 * WizardPageLocationChanged event reloads the dock panel through LoadNextPage. Child controls
 * report the connection type, firmware file and backup choice through events that write into the
 * shared m_params, while btn_Next_Click checks each page before it advances, sometimes skipping
 * the backup page or checking for antivirus and firewall products. On the progress page,
 * UC_UpdateProgress receives m_params, and its success or failure event fills m_result and shows
 * the result page. The MoveNext, MoveBack and IsClosable setters raise private events that show or
 * hide the Next and Back buttons and change the window border.
 */
using System;
using System.Threading.Tasks;
using SELRIRA.GUI_Elements;
using SELRIRA.Helpers;
using IXROREL.BERT2;
using System.Management;
using System.IO;
using System.Net.NetworkInformation;

namespace SELRIRA
{
	public partial class MaintenanceWizardWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
	{        
		// < Members > 
		private BoardInfo boardInfo_;
		public WizardPageCollection WizardPages { get; set; }
		/// <summary>
		/// Setting this also shows or hides the Next button through Next_ButtonVisibility, so the
		/// flag and the button stay in step.
		/// </summary>
		public bool MoveNext
		{ 
			get { return moveNext_; }
			set
			{
				moveNext_ = value;
				Next_ButtonVisibility?.Invoke(moveNext_);
			}
		}

		public bool MoveBack
		{
			get { return moveBack_; }
			set
			{
				moveBack_ = value;
				Back_ButtonVisibility?.Invoke(moveBack_);
			}
		}

		/// <summary>
		/// When false, the window border is removed (WindowStyle.None), which also removes the
		/// title-bar close button.
		/// </summary>
		public bool IsClosable
		{
			get { return isClosable_; }
			set
			{
				isClosable_ = value;
				WindowStyleChanged?.Invoke(isClosable_);
			}
		}

		private bool moveNext_;
		private bool moveBack_;
		private bool isClosable_;
		public struct MemoryBackupPath
		{
			public string MemoryBackupDirectory;
		}

		// < Events > 
		event Action<bool> Back_ButtonVisibility;
		event Action<bool> Next_ButtonVisibility;
		event Action<bool> WindowStyleChanged;
			
		// < maintenance params>
		private MaintenanceParams m_params;

		// < schemeResult >
		private MaintenanceResult m_result;

		// <userControls>
		private UC_UpdateProgress updateProgress;
		private UC_UpdateResult updateResult;

		// <tasks>
		public async Task<MemoryBackupPath> EnsureDirectoriesStructureAsync()
		{
			var result = new MemoryBackupPath();
			var ipString = BoardInfo.getIPString(boardInfo_.ipAddress);

			// Directory creation runs on the thread pool so the UI thread stays responsive. The
			// returned path is the maintenance folder for this board's IP.
			await Task.Run(() => ApplicationDataManager.EnsureDirectoryStructure(ipString));
			result.MemoryBackupDirectory = ApplicationDataManager.GetMaintenancePath(ipString);
			return result;
		}

		// Constructor
		public MaintenanceWizardWindow(BoardInfo b_Info)
		{
			InitializeComponent();
			boardInfo_ = b_Info;

			WizardPages = new WizardPageCollection();

			m_params = new MaintenanceParams();
			m_result = new MaintenanceResult();


			// A deviceID of 4044 selects MT_BERT; any other ID selects TB_BERT.
			m_params.deviceType = (boardInfo_.deviceID == 4044) ? MicroChipAPI_DVT.DEVICETYPE.MT_BERT : MicroChipAPI_DVT.DEVICETYPE.TB_BERT;
			m_params.isEthernet = true;
			m_params.canDumpMemory = false;
			// -1 means no USB instance has been chosen yet; btn_Next_Click blocks the connection
			// page while USB is selected and this is still -1.
			m_params.instanceNum = -1;
			m_params.IP = BoardInfo.getIPString(boardInfo_.ipAddress);

			// These handlers are attached before MovePageFirst so that any location change it
			// raises reaches LoadNextPage and the button and border setters.
			WizardPages.WizardPageLocationChanged += new WizardPageCollection.WizardPageLocationChangedEventHandler(WizardPages_WizardPageLocationChanged);
			Next_ButtonVisibility += MaintenanceWizardWindow_Next_ButtonVisibility;
			Back_ButtonVisibility += MaintenanceWizardWindow_Back_ButtonVisibility;
			WindowStyleChanged += MaintenanceWizardWindow_WindowStyleChanged;

			FillWizardPages(b_Info);
			WizardPages.MovePageFirst();
		}

		private void MaintenanceWizardWindow_WindowStyleChanged(bool isClosable)
		{
			this.WindowStyle = isClosable ? System.Windows.WindowStyle.SingleBorderWindow : System.Windows.WindowStyle.None;
		}

		private void MaintenanceWizardWindow_Back_ButtonVisibility(bool canMoveBack)
		{
			Back.Visibility = canMoveBack ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}

		private void MaintenanceWizardWindow_Next_ButtonVisibility(bool canMoveNext)
		{
			Next.Visibility = canMoveNext ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}

		private void WizardPages_WizardPageLocationChanged(WizardPageLocationChangedEventArgs e)
		{
			this.LoadNextPage(e.PageIndex, e.PreviousPageIndex, true);
		}

		public void LoadNextPage(int pageIndex, int previousPageIndex, bool savePreviousPage)
		{
			// An index of -1 leaves the current page displayed.
			if (pageIndex == -1) return;
			this.wizardDockPanel.Children.Clear();

			this.wizardDockPanel.Children.Add(this.WizardPages[pageIndex].Content as System.Windows.UIElement);
			this.wizardDockPanel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			this.Title.Text = WizardPages[pageIndex].Title;
			// These come from the collection's state for the new page, so the buttons and close
			// box follow each page's settings.
			this.MoveNext = WizardPages.CanMoveNext;
			this.MoveBack = WizardPages.CanMovePrevious;
			this.IsClosable = WizardPages.CurrentPage.EnableCloseButton;

			this.wizardDockPanel.UpdateLayout();
		}

        public void FillWizardPages(BoardInfo b_Info)
        {
            UC_UpdateInfo uc_Info = new UC_UpdateInfo();

            //Connection
            UC_ConnectionSelection uc_Con = new UC_ConnectionSelection(b_Info);
            uc_Con.ReportConType += Uc_Con_ReportConType;

            //Filepath
            UC_FileSelection uc_fileSel = new UC_FileSelection();
            uc_fileSel.OnFwFileSelection += Uc_fileSel_OnFwFileSelection;

            //Backup Confirmation prompt
            UC_BackupConfirmation uc_backupConfirm = new UC_BackupConfirmation();

            uc_backupConfirm.OnMemoryDumpStateChanged += Uc_backupConfirm_OnMemoryDumpStateChanged;

            //Update Progress
            this.updateProgress = new UC_UpdateProgress();
            this.updateProgress.OnUpdateFailure += UpdateProgress_OnUpdateFailure;
			this.updateProgress.OnUpdateSuccess += UpdateProgress_OnUpdateSuccess;

			//Update Result
			this.updateResult = new UC_UpdateResult();
   
            //Add pages
            this.WizardPages.Add(0, uc_Info);
            this.WizardPages.Add(1, uc_Con);
            this.WizardPages.Add(2, uc_fileSel);
            this.WizardPages.Add(3, uc_backupConfirm);
            this.WizardPages.Add(4, updateProgress);
            this.WizardPages.Add(5, updateResult);

        }

		private void UpdateProgress_OnUpdateSuccess(MicroChipAPI_DVT.PINGRESULT pingResult)
		{
			// The update counts as a success whatever the ping result; the ping result only
			// chooses the message. Any other ping value keeps the description from an earlier run,
			// because m_result is reused.
			m_result.isSuccess = true;
			switch (pingResult)
			{
				case MicroChipAPI_DVT.PINGRESULT.TIMEOUT:

					m_result.resultDescription = "Could not ping device. Try pinging manually to check if your connection was resumed.";
					break;

				case MicroChipAPI_DVT.PINGRESULT.OK:

					m_result.resultDescription = "Received ICMP echo reply from " +  m_params.IP + ".";
					break;

				case MicroChipAPI_DVT.PINGRESULT.UNREACHABLE:

					m_result.resultDescription = "Your device is unreachable. Reset before you reconnect.";
					break;
			}

			this.WizardPages.MovePageNext();
			// This is set after MovePageNext, so it overrides the MoveBack value that loading the
			// result page sets.
			this.MoveBack = false;
			updateResult.DisplayResult(m_result);
		}

		private void UpdateProgress_OnUpdateFailure(string Result)
		{
			m_result.isSuccess = false;
			m_result.resultDescription = Result;

			// btn_Back_Click restores the "Back" label when it handles this button on the result
			// page.
			this.Back.ButtonContent = "Start Over";
			this.WizardPages.MovePageNext();
			updateResult.DisplayResult(m_result);
		}

		private void Uc_backupConfirm_OnMemoryDumpStateChanged(bool canDumpMemory)
		{
			m_params.canDumpMemory = canDumpMemory;
		}

		private void Uc_fileSel_OnFwFileSelection(string filePath)
		{
			m_params.updateFilePath = filePath;
		}

		private void Uc_Con_ReportConType(bool isEthernet, short instNum)
		{
			m_params.isEthernet = isEthernet;
			m_params.instanceNum = instNum;
		}

		private void btn_Back_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// On the result page, Back restarts the wizard from the first page instead of stepping
			// back one page.
			if (this.WizardPages.PageLocation == WizardPageLocation.PAGE6_RESULT)
			{
				this.Back.ButtonContent = "Back";
				this.WizardPages.MovePageFirst();
			}
			else { this.WizardPages.MovePagePrevious(); }
		}

		// Return false for any active blocker
		private bool CheckBlockers()
		{
			//Check Antivirus
			string scope = "\\\\" + System.Environment.MachineName + "\\root\\SecurityCenter2";
			// WMI query against the local SecurityCenter2 namespace. A failed query throws
			// ManagementException, which btn_Next_Click catches.
			ManagementObjectSearcher av_searcher = new ManagementObjectSearcher(scope, "SELECT * FROM AntiVirusProduct");

			foreach (ManagementObject i in av_searcher.Get())
			{
				// A product counts as a blocker if bit 0x1000 of its productState is set. The
				// first match returns at once, so the firewall query runs only if no antivirus
				// product matched.
				if (((uint)i["productState"] & 0x1000) != 0)
				{
					return false;
				}
			}

			//Check Firewall
			ManagementObjectSearcher fw_searcher = new ManagementObjectSearcher(scope, "SELECT * FROM FireWallProduct");

			foreach (ManagementObject i in fw_searcher.Get())
			{
				if (((uint)i["productState"] & 0x1000) != 0)
				{
					return false;
				}
			}

			return true;
		}

		private async void btn_Next_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (this.WizardPages.PageLocation == WizardPageLocation.PAGE1_INFO)
			{
				if (WizardPages[0] is UC_UpdateInfo)
				{
					UC_UpdateInfo info_uc = WizardPages[0] as UC_UpdateInfo;

					if (info_uc.chk_confirmation.IsChecked != true)
					{
						MessageBoxUserControl.Show("Please confirm that you've read and ensured FW update conditions are met",
							"ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);

						return;
					}

					// The box is cleared before the blocker check, so the user must tick it again
					// on any later pass, including one where a blocker was found.
					info_uc.chk_confirmation.IsChecked = false;
				}
			}

			if (this.WizardPages.PageLocation == WizardPageLocation.PAGE2_CON)
			{
				if (!m_params.isEthernet && m_params.instanceNum == -1)
				{
					MessageBoxUserControl.Show("You must select a USB instance before you continue. If none is found, check your USB connection or switch to Ethernet.", "FW Update", MessageBoxUserControl.MESSAGEBUTTONS.ONE, new[] { "OK" });
					return;
				}
			}
			
			bool backupSkipped = false;

			if (this.WizardPages.PageLocation == WizardPageLocation.PAGE3_FW_FILE)
			{
				if (m_params.updateFilePath == null)
				{
					MessageBoxUserControl.Show("Please select a file before you continue.", "FW Update", MessageBoxUserControl.MESSAGEBUTTONS.ONE, new[] { "OK" });
					return;
				}

				if (m_params.isEthernet)
				{
					MemoryBackupPath b = await EnsureDirectoriesStructureAsync();

					// Only the files directly in the backup folder are counted. An empty folder
					// means there is nothing to offer, so memory dumping is turned on and the
					// confirmation page is skipped.
					m_params.backupFiles = Directory.GetFiles(b.MemoryBackupDirectory);

					//skip memory backup?
					if (m_params.backupFiles.Length == 0)
					{
						m_params.canDumpMemory = true;
						backupSkipped = true;
						// This moves to the backup page. The shared MovePageNext at the end then
						// moves past it to the progress page.
						WizardPages.MovePageNext();
					}
				}

				else
				{
					backupSkipped = true;
					// Over USB the backup page is always skipped, and canDumpMemory keeps its
					// current value.
					WizardPages.MovePageNext();
				}
			}

			// Blockers are checked when leaving the info page and again just before the progress
			// page, whether that comes from the backup page or from a skipped backup. If an
			// Ethernet board already has backups, the check waits for the backup page.
			if (this.WizardPages.PageLocation == WizardPageLocation.PAGE1_INFO|| backupSkipped || this.WizardPages.PageLocation == WizardPageLocation.PAGE4_BACKUPFILE)
			{
				try
				{
					if (CheckBlockers() == false)
					{
						MessageBoxUserControl.Show("One or more blocker products (antivirus or firewall) have been detected on your system. Please make sure you disable them to proceed.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
						return;
					}
				}

				catch (ManagementException ex)
				{
					Logger.Exception(ex, m_params.IP);
					MessageBoxUserControl.Show("Could not check your system for blocker products (antivirus or firewall). Please make sure they are disabled and try again.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
					return;
				}
			}

			this.WizardPages.MovePageNext();

			// The update starts only when this click lands on the progress page.
			if (this.WizardPages.PageLocation == WizardPageLocation.PAGE5_PROGRESS)
			{
				updateProgress.UpdateProgress(m_params);
			}
		}

		private void Window_Closing(object sender, System.EventArgs e)
		{
			// Each close opens a new MainWindow.
			var main = new MainWindow();
			main.Show();
		}
	}
}
