/*
 * Runs a firmware update against a device through APIWrapper and shows progress on this wizard
 * page. UpdateProgress builds the wrapper from MaintenanceParams and connects. Over Ethernet it
 * may first dump a memory backup. It then runs bootload, hex load, erase, program and CRC steps,
 * starts the application and pings the device. Each blocking call runs on the thread pool, and a
 * failing step throws FWUpdateException tagged with the shared updateStep counter. The catch
 * blocks turn that tag into a message for OnUpdateFailure; otherwise the ping result goes to
 * OnUpdateSuccess.
 */
using MicroChipAPI_DVT;
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for UC_UpdateProgress.xaml
    /// </summary>
    public partial class UC_UpdateProgress : UserControl, IWizardMaintenancePage
    {
        private MaintenanceParams mParams_;
        public MaintenanceParams MParams
        {
            get { return mParams_; }
            set { mParams_ = value; }
        }

        private MicroChipAPI_DVT.APIWrapper microChipInst;
        /// <summary>
        /// Index of the step currently running, 0 (connect) to 5 (CRC read). The step methods copy
        /// it into FWUpdateException so the catch can pick the matching message.
        /// </summary>
        private int updateStep;
        public ProgressDialog progDialog;
        /// <summary>
        /// Set to the root data path at construction and replaced by the per-IP maintenance path
        /// before an Ethernet backup.
        /// </summary>
        private string backupDirectory;

        /// <summary>
        /// Carries only the step index; the message shown to the user is chosen from it in
        /// UpdateProgress.
        /// </summary>
        public class FWUpdateException : Exception
        {
            private int step_;
            public int Step { get { return step_; } }
            public FWUpdateException(int stepNumber)
            {
                step_ = stepNumber;
            }
        }

        public delegate void UpdateFailureEventHandler(string updateResult);
        public delegate void UpdateSuccessEventHandler(PINGRESULT pingResult);

        public event UpdateFailureEventHandler OnUpdateFailure;
        public event UpdateSuccessEventHandler OnUpdateSuccess;

        public UC_UpdateProgress()
        {
            InitializeComponent();
            backupDirectory = Helpers.ApplicationDataManager.RootPath;
            progDialog = new ProgressDialog();
            progDialog.OnProgressUpdate += ProgDialog_OnProgressUpdate;
            progDialog.OnStatusUpdate += ProgDialog_OnStatusUpdate;
        }

        private void ProgDialog_OnStatusUpdate(object sender, string status)
        {
            lbl_updateStepStatus.Content = status;
        }

        private void ProgDialog_OnProgressUpdate(object sender, int prog)
        {
            // Adds to the current value rather than setting it, so the bar only reads correctly
            // after the reset at the start of UpdateProgress.
            pb_progress.Value += prog;
        }

        /// <summary>
        /// Because it is async void, callers cannot await it. Results arrive only through
        /// OnUpdateSuccess or OnUpdateFailure, and every exception is caught here.
        /// </summary>
        public async void UpdateProgress(MaintenanceParams maintenanceParams) 
        {          
            /* Progress Bar Safety Reset */
            if (pb_progress.Value != 0)
            {
                pb_progress.Value = 0;
                lbl_updateStepStatus.Content = "";
            }

            try
            {
                updateStep = 0;
                MParams = maintenanceParams;

                // Must come before any step method, since each one uses microChipInst.
                CreateMicroChipInstance();

                progDialog.updateStatusAndProgress(0, "Connecting..");
                var connectResult = await ConnectAsync();


                if (mParams_.isEthernet && mParams_.canDumpMemory)
                {
                    // Deletes the first listed backup file before a new dump is written.
                    if(mParams_.backupFiles.Length > 0)
                        System.IO.File.Delete(mParams_.backupFiles[0]);

                    backupDirectory = SELRIRA.Helpers.ApplicationDataManager.GetMaintenancePath(mParams_.IP);
                    // The file is named from the long date, so two backups of the same IP on the
                    // same day share one name.
                    string backupFile = System.IO.Path.Combine(backupDirectory, DateTime.Now.ToLongDateString() + ".bin");
                    progDialog.updateStatusAndProgress(0, "Creating backup..");
                    // Unlike the other steps, a failed dump throws no FWUpdateException, so the
                    // update carries on.
                    var backupResult = await DumpMemoryAsync(backupFile);

                }

                updateStep++;
                var bloadResult = await BootloadAsync();

                // The counter is raised here, before the hex load, so a failed LoadHexAsync
                // reports step 2. The progress increments passed from here on (10, 20, 20, 20, 20,
                // 10) add up to 100.
                updateStep++;
                progDialog.updateStatusAndProgress(10, "Device set in Bootloader mode");

                var loadResult = await LoadHexAsync(mParams_.updateFilePath);

                updateStep++;
                progDialog.updateStatusAndProgress(20, "Hex file Loaded");
                var eraseResult = await EraseFlashAsync();

                updateStep++;
                progDialog.updateStatusAndProgress(20, "Flash erased");
                var programResult = await ProgramFlashAsync();

                updateStep++;
                progDialog.updateStatusAndProgress(20, "Flash programming complete");
                var crcResult = await ReadCRC_Async();

                updateStep++;
                progDialog.updateStatusAndProgress(20, "Flash Content verified");
                await RunAppAsync();
                progDialog.updateStatusAndProgress(10, "Pinging device..");
                var pingResult = await PingAsync();

                OnUpdateSuccess?.Invoke(pingResult);
            }
            catch (FWUpdateException e)
            {
                // Example: connect and bootload succeed, then erase fails. updateStep has been
                // raised at the three increments above, to 3, so the erase message is sent.
                switch (e.Step)
                {
                    case 0:
                        OnUpdateFailure?.Invoke("An error occured while connecting to the device. The update process could not be started.");
                        break;
                    case 1:
                        OnUpdateFailure?.Invoke("Device could not be set in bootloader mode. The update process could not be started.");
                        break;
                    case 2:
                        OnUpdateFailure?.Invoke("An error occured while loading your Firmware file. Please close the wizard and try again.");
                        break;
                    case 3:
                        OnUpdateFailure?.Invoke("The Device's flash could not be erased.Please reboot device and try again.");
                        break;
                    case 4:
                        OnUpdateFailure?.Invoke("Fatal Error: Something went wrong and flash programming could not be completed. Please Contact manufacturer for more information.");
                        break;
                    case 5:
                        OnUpdateFailure?.Invoke("Fatal Error: Flash content could not be verified. Contact manufacturer for more information.");
                        break;

                    default:
                        break;
                }
            }
            catch (PingException)
            {
                OnUpdateSuccess?.Invoke(PINGRESULT.ERRPKT);
            }
            catch (Exception e)
            {
                OnUpdateFailure?.Invoke("An unexpected error occured during the update process: " + e.Message);
            }
        }

        public void CreateMicroChipInstance()
        {
            // Ethernet devices are addressed by IP; others by device type and instance number,
            // narrowed to ushort.
            if (mParams_.isEthernet)
            {
                microChipInst = new APIWrapper(mParams_.IP);
            }
            else
            {
                microChipInst = new APIWrapper(mParams_.deviceType, (ushort)mParams_.instanceNum);
            }
        }

        /// <summary>
        /// Runs the blocking connect on the thread pool so the UI stays responsive, and turns a
        /// false result into FWUpdateException with the current step. The bootload, load, erase,
        /// program and CRC methods below follow the same pattern.
        /// </summary>
        public async Task<bool> ConnectAsync()
        {
            bool connectResult = await Task.Run(() => microChipInst.Connect());
            if (!connectResult)
            {
                throw new FWUpdateException(updateStep);
            }

            return connectResult;
        }

        public async Task<bool> DumpMemoryAsync(string file)
        {
            return await Task.Run(() => microChipInst.DumpMemory(true, true, file));
        }
        public async Task<bool> BootloadAsync()
        {
            bool result = await Task.Run(() => microChipInst.Reset_MCU_Boot());
            if (!result)
            {
                throw new FWUpdateException(updateStep);
            }

            return result;
        }
        public async Task<bool> LoadHexAsync(string filePath)
        {
            bool result = await Task.Run(() => microChipInst.LoadHexFile(filePath, true));
            if (!result)
            {
                throw new FWUpdateException(updateStep);
            }

            return result;
        }
        public async Task<bool> EraseFlashAsync()
        {
            // Erase, program and CRC differ only in the command character sent; all three pass 3
            // and 5000 as the remaining arguments.
            bool result = await Task.Run(() => microChipInst.SendCommand('\x2', 3, 5000));
            if (!result)
            {
                throw new FWUpdateException(updateStep);
            }

            return result;
        }
        public async Task<bool> ProgramFlashAsync()
        {
            bool result = await Task.Run(() => microChipInst.SendCommand('\x3', 3, 5000));
            if (!result)
            {
                throw new FWUpdateException(updateStep);
            }

            return result;
        }
        public async Task<bool> ReadCRC_Async()
        {
            bool result = await Task.Run(() => microChipInst.SendCommand('\x4', 3, 5000));
            if (!result)
            {
                throw new FWUpdateException(updateStep);
            }

            return result;
        }
        /// <summary>
        /// The command result is discarded, so this step can fail only by throwing.
        /// </summary>
        public async Task RunAppAsync()
        {
            await Task.Run(() => { microChipInst.SendCommand('\x5', 1, 10); });
        }
        public async Task<PINGRESULT> PingAsync()
        {
            // Uses MParams.IP whatever the connection type.
            return await Task.Run(() => microChipInst.Ping(MParams.IP));
        }

        /// <summary>
        /// All wizard buttons stay disabled so the user cannot leave the page while flashing is
        /// under way.
        /// </summary>
        public bool EnableCloseButton => false;

        public bool EnableNextButton => false;

        public bool EnableBackButton => false;

        UserControl IWizardMaintenancePage.Content => this;

        public string Title => "FW Update in Progress..";

        
    }
}
