/*
 * Handles a board control's configuration reset and save, JTOL sweep inputs, acquisition and
 * monitor errors, CSV export of measurement tables, and tap-mode and FEC changes. The async
 * handlers set UpdateGUIState to BUSY, await the board operation (often through
 * LoadActiveConfiguration), then refresh the controls, and their finally block returns the state
 * to IDLE. Capture and monitor errors go through the lock-guarded IsConnected flag, so
 * OnConnectionLost is raised only by an error that still finds the board connected. Export is
 * static and reads only shared state: MeasurementView selection flags, AllMeasurementsTable grids
 * and dictionaries, and BaseGraphControlPanel's enabled channels.
 */
#region

using Microsoft.Win32;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using SELRIRA.DataManagerNet;
using SELRIRA.Properties;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;
using System.Dynamic;
using SciChart.Charting.Model.DataSeries;

#endregion

namespace SELRIRA
{
    /// <summary>
    ///     Logique d'interaction pour BaseBoardGUI.xaml
    /// </summary>
    public partial class BaseBoardGUI : UserControl, IConfiguratorPipeline, IPopUpContainer, IMeasurementDisplay, IConnectionLost
    {
        /// <summary>
        ///     Handles the OnConfigurationReset event of the ConfigUser control.
        /// </summary>
        private async void ConfigUser_OnConfigurationReset()
        {
            // The GUI is marked busy before the first await. The finally block below returns it to
            // IDLE on every path, including a caught ConfigurationException.
            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                // Reads the board's current configuration. The steps below fill gaps in it before
                // it is pushed back to the board.
                var _activeInitialConfig = await this.LoadActiveConfiguration();
                // Raises OnPopupClosed, if anything subscribed, once the configuration has been
                // read.
                this.OnPopupClosed?.Invoke();

                // If any one of the three noise arrays is missing, the whole noise block is
                // rebuilt with defaults, not just the missing array. Shallow loopback is also
                // cleared in that case.
                if (_activeInitialConfig.NoiseSettings.NoiseChannelEnabled == null ||
                    _activeInitialConfig.NoiseSettings.txPatternNoise == null ||
                    _activeInitialConfig.NoiseSettings.NoiseLevel == null)
                {
                    _activeInitialConfig.NoiseSettings.NoiseStatus = false;
                    // For device IDs 4244 and 4124 the noise line rate is fixed at 29. For every
                    // other device it copies the main line rate.
                    _activeInitialConfig.NoiseSettings.NoiseLinerate =
                        (myBoardInfo.deviceID == 4244 || myBoardInfo.deviceID == 4124) ? 29 : _activeInitialConfig.linerate;
                    // New eight-element arrays hold default pattern values, all channels disabled
                    // and all levels zero.
                    _activeInitialConfig.NoiseSettings.txPatternNoise = new PATTERN[8];
                    _activeInitialConfig.NoiseSettings.NoiseChannelEnabled = new bool[8];
                    _activeInitialConfig.NoiseSettings.NoiseLevel = new int[8];
                    _activeInitialConfig.ShallowLoopback = false;
                }

                // A FECLinks value of zero counts as unset and is rebuilt as a bitmask of the
                // channels enabled for the current FEC mode. For example, enabled links 0, 2 and 3
                // give 1 + 4 + 8 = 13 (binary 1101).
                if (_activeInitialConfig.FECLinks == 0)
                {
                    var _enabledLinks = GetEnabledChannels(_activeInitialConfig.FECMode, null);
                    ushort links = 0;
                    foreach (var link in _enabledLinks)
                    {
                        // Each link index sets its own bit. The ushort holds bits 0 to 15.
                        links |= (ushort)(1 << link);
                    }
                    _activeInitialConfig.FECLinks = links;
                }
                // A missing user-defined pattern table is replaced by eight empty entries.
                if (_activeInitialConfig.UserDefinedPattern == null)
                {
                    _activeInitialConfig.UserDefinedPattern = new UserDefinedPatternDefinition[8];
                }

                // Clamps each active channel's amplitude into its [min, max] range. For example,
                // with a max of 800 an amplitude of 900 becomes 800, and a value already inside
                // the range is left as it is.
                for (int idx = 0; idx < this.nChannels; idx++)
                {
                    _activeInitialConfig.amplitudeRange[idx] = _activeInitialConfig.amplitudeRange[idx];
                    if (_activeInitialConfig.amplitude[idx] > _activeInitialConfig.amplitudeRange[idx].max)
                    {
                        _activeInitialConfig.amplitude[idx] = _activeInitialConfig.amplitudeRange[idx].max;
                    }
                    if (_activeInitialConfig.amplitude[idx] < _activeInitialConfig.amplitudeRange[idx].min)
                    {
                        _activeInitialConfig.amplitude[idx] = _activeInitialConfig.amplitudeRange[idx].min;
                    }
                }

                // Device 4739 skips clock-file generation. Every other device gets a clock file
                // for the line rate before the configuration is applied.
                if (this.myBoardInfo.deviceID != 4739)
                    await GenerateClockFileAsync(_activeInitialConfig.linerate);
                // SetActiveConfiguration runs on a thread-pool thread so the UI thread stays
                // responsive. The controls are refreshed only after it completes, so they show
                // what the board accepted.
                await Task.Run(() => { this.bertAcqMgr.SetActiveConfiguration(_activeInitialConfig, true); });

                // Rebuilds every control from the patched configuration.
                this.InitializeGUI(_activeInitialConfig, unsetExternal_ClockSource_OnIntializedGUI);
            }
            catch (ConfigurationException ex)
            {
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                // Only ConfigurationException is caught here. Other exceptions leave the handler
                // after the finally block has reset the state.
                MessageBoxUserControl.Show("Failed to reset configuration settings.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        ///     Handles the OnConfiguration___Save event of the ConfigUser control.
        /// </summary>
        private async void ConfigUser_OnConfigurationSave()
        {
            // The suggested file name joins the board's IP string and the local time as yyyyMMdd,
            // a literal T, then HHmmss. AddExtension appends .xml if the user types no extension.
            var SaveConfigSettings = new SaveFileDialog
            {
                Title = "Save Configurations",
                RestoreDirectory = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension = true,
                Filter = "XML|*.xml",
                FileName = "Config_" + BoardInfo.getIPString(this.myBoardInfo.ipAddress) + "_" +
                           DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
            };

            // ShowDialog returns a nullable bool. Cancelling (false or null) leaves without
            // touching the GUI state.
            if (SaveConfigSettings.ShowDialog() != true)
            {
                return;
            }

            UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                // After loading, the loop writes indexes nChannels through 15 of each per-channel
                // array to zero, so channels beyond this board's count are saved as zeros.
                ConfigurationSettings cSettings = await this.LoadActiveConfiguration();
                //clean not-used channels
                for (int idx = this.nChannels; idx < 16; idx++)
                {
                    cSettings.txPattern[idx] = 0;
                    cSettings.rxPattern[idx] = 0;
                    cSettings.errorModes[idx] = 0;
                    cSettings.DSPmode[idx] = 0;
                    cSettings.amplitudeRange[idx].calMode = 0;
                    cSettings.NoiseSettings.txPatternNoise[idx] = 0;
                    // CTLE is cleared only for device 4044.
                    if (this.myBoardInfo.deviceID == 4044)
                        cSettings.CTLE[idx] = 0;
                }

                // Serialises the whole ConfigurationSettings object as XML. The using block closes
                // the file even if serialisation throws.
                using (var gw = new StreamWriter(SaveConfigSettings.FileName))
                {
                    var xml = new XmlSerializer(typeof(ConfigurationSettings));
                    xml.Serialize(gw, cSettings);
                }

                // This method has no finally block, so the success path and the catch path each
                // set IDLE themselves.
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Configuration Settings saved to " + SaveConfigSettings.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch (Exception ex)
            {
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to save configuration settings.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                // Any exception type lands here and is logged with the board's IP string after the
                // user is told.
                Logger.Log(ex, ipString);
            }
        }
        /// <summary>
        /// Per-channel buffers sized to the acquisition manager's channel maximum, not to this
        /// board's channel count.
        /// </summary>
        protected double[] TimeValues { get; set; } = new double[BertAcquisitionManager.MAXCHANNELS];

        protected double[] BerValues { get; set; } = new double[BertAcquisitionManager.MAXCHANNELS];

        /// <summary>
        /// This property and the ones after it hold the last successfully parsed JTOL inputs,
        /// written by MeasView_OnJTOLValueChanged.
        /// </summary>
        protected double timeSpentIns { get; set; }

        protected double frequencyIns { get; set; }

        protected double timeStartIns { get; set; }

        protected double timeEndIns { get; set; }

        protected double BERTargetIns { get; set; }

        protected double BERStepsIns { get; set; }

        /// <summary>
        /// Jitter frequencies come only from the selected mask. UIFrequency holds whichever was
        /// written last: the mask's amplitudes or the manual sweep points.
        /// </summary>
        protected List<double> FMFrequency { get; set; }

        protected List<double> UIFrequency { get; set; }

        /// <summary>
        /// The JTOL inputs as typed: target BER, BER time, and for the manual sweep the jitter
        /// frequency and the UI points from UI start to UI finish in UI steps equal steps (the
        /// last point is timeEndIns). An empty or unreadable box keeps the previous value.
        /// </summary>
        private void MeasView_OnJTOLValueChanged(UC_JtolControls values)
        {
            BERTargetIns = ReadJTOLValue(values.tb_target.Text, BERTargetIns);
            timeSpentIns = ReadJTOLValue(values.tb_time.Text, timeSpentIns);
            frequencyIns = ReadJTOLValue(values.tb_frequency.Text, frequencyIns);
            timeStartIns = ReadJTOLValue(values.tb_start.Text, timeStartIns);
            timeEndIns = ReadJTOLValue(values.tb_finish.Text, timeEndIns);
            BERStepsIns = ReadJTOLValue(values.tb_steps.Text, BERStepsIns);
            if (values.IsManual)
            {
                // A step count below 1, including 0, a negative value or a fraction under 1,
                // becomes 1, so the division below never divides by zero. Fractional counts are
                // truncated, so 3.7 gives 3.
                int steps = Math.Max(1, (int)BERStepsIns);
                // Builds steps + 1 evenly spaced points. For example, start 0.1, finish 0.5 and 4
                // steps give 0.1, 0.2, 0.3, 0.4 and 0.5.
                UIFrequency = Enumerable.Range(0, steps + 1).Select(k => timeStartIns + (timeEndIns - timeStartIns) * k / steps).ToList();
            }
        }

        private static double ReadJTOLValue(string text, double previous)
        {
            // double.TryParse uses the current culture, so whether a decimal point or a comma is
            // accepted depends on the system settings.
            return double.TryParse(text, out double value) ? value : previous;
        }

        /// <summary>
        /// The automatic sweep follows the mask of the chosen standard: its frequencies and UI
        /// amplitudes.
        /// </summary>
        private void MeasView_OnJTOLMaskChanged(List<double> fmFrequency, List<double> uiValues)
        {
            // Stores the list references as given, with no copy. This replaces any UI points built
            // by a manual sweep.
            FMFrequency = fmFrequency;
            UIFrequency = uiValues;
        }

        /// <summary>
        ///     Handles the OnBERAcquisitionError event of the BERAcquisition control.
        /// </summary>
        private void BerAcquisition_OnBERAcquisitionError()
        {
            // Acquisition errors only reset the state and inform the user. Unlike capture and
            // monitor errors, they do not mark the connection as lost.
            this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            MessageBoxUserControl.Show("Failed to acquire data!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
        }

        /// <summary>
        ///     Handles the OnBERCaptureError event of the BerCaptureBW control.
        /// </summary>
        private void BerCaptureBW_OnBERCaptureError()
        {
            // Once IsConnected is false, later errors that see it return early, so repeated
            // failures do not raise OnConnectionLost again.
            if (!this.IsConnected)
            {
                return;
            }

            this.IsConnected = false;
            this.OnConnectionLost?.Invoke("Measurement acquisition error");
        }

        /// <summary>
        /// Reads and writes go through connStateLock so the UI thread and worker callbacks see the
        /// latest value. Only this class and its subclasses can set it.
        /// </summary>
        public bool IsConnected
        {
            get { lock (connStateLock) { return isConnected_; } }
            protected set { lock (connStateLock) { isConnected_ = value; } }
        }

        /// <summary>
        /// Raised with a short reason text by the capture and monitor error handlers.
        /// </summary>
        public event ConnectionLossHandler OnConnectionLost;

        /// <summary>
        ///     Handles the OnMonitorError event of the MonitorBW control.
        /// </summary>
        private void MonitorBW_OnMonitorError()
        {
            // Same once-only pattern as the capture error handler, with a different reason text.
            if (!this.IsConnected)
            {
                return;
            }

            this.IsConnected = false;
            this.OnConnectionLost?.Invoke("Monitor failed");
        }

        /// <summary>
        ///     Handles the SaveAllDataOnErrorOccurred event of the MonitorBW control.
        /// </summary>
        public static void SaveAllDataOnErrorOccurred()
        {
            // Static, so it uses only shared state. The session log collects the measurement type,
            // selected measurements and channels for the acquisition manager's save path.
            var tempCookie = new SessionLog();
            var currentTable = MEASUREMENTSVIEW.BER;
            string dialogTitle;
            string filePrefix;

            // Measurementfile numbers the SER part files. maxInColumn sets the row index at which
            // a new part file starts.
            int Measurementfile = 0;
            const int maxInColumn = 1048570;

            // The selection flags are tested in this order and the first true one wins. If none is
            // set, the export falls back to the BER table with an empty file prefix and dialog
            // title.
            if (MeasurementView.isBER)
            {
                tempCookie.MType = NetMeasurementType.Measurement_BER;
                currentTable = MEASUREMENTSVIEW.BER;
                filePrefix = "BER_";
                dialogTitle = "Save BER Data";
            }
            else if (MeasurementView.isFECSelected)
            {
                tempCookie.MType = NetMeasurementType.Measurement_FEC;
                currentTable = MEASUREMENTSVIEW.FEC;
                filePrefix = "FEC_";
                dialogTitle = "Save FEC Data";
            }
            else if (MeasurementView.IsITOLSelected)
            {
                tempCookie.MType = NetMeasurementType.Measurement_ITOL;
                currentTable = MEASUREMENTSVIEW.ITOL;
                filePrefix = "ITOL_";
                dialogTitle = "Save ITOL Data";
            }
            else if (MeasurementView.IsJTOLSelected)
            {
                tempCookie.MType = NetMeasurementType.Measurement_JTOL;
                currentTable = MEASUREMENTSVIEW.JTOL;
                filePrefix = "JTOL_";
                dialogTitle = "Save JTOL Data";
            }
            else if (MeasurementView.isSERSelected)
            {
                currentTable = MEASUREMENTSVIEW.SER;
                filePrefix = "SER_";
                dialogTitle = "Save SER Data";
            }
            else
            {
                tempCookie.MType = NetMeasurementType.Measurement_ERR;
                currentTable = MEASUREMENTSVIEW.BER;
                filePrefix = "";
                dialogTitle = "";
            }

            // Opens in the last folder used for a save. If that setting is null it opens in the
            // user's profile folder.
            var SaveAllData = new SaveFileDialog
            {
                Title = dialogTitle,
                RestoreDirectory = true,
                // Initial directory
                InitialDirectory = Settings.Default.LastSaveDirectory ??
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension = true,
                DefaultExt = ".csv",
                Filter = "Comma Separated (*.csv)| *.csv",

                // File name
                FileName = filePrefix + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
            };

            if (SaveAllData.ShowDialog() != true)
            {
                return;
            }

            // The folder is remembered as soon as a file is chosen, before anything is written, so
            // it is kept even if the write fails.
            Settings.Default.LastSaveDirectory = Path.GetDirectoryName(SaveAllData.FileName);
            Settings.Default.Save();

            // The current table's second child must be a ScrollViewer whose content is a Grid. If
            // not, tableGrid is null, every later `i < tableGrid?.Children.Count` test is false,
            // and those loops run zero times.
            var tableGrid =
                (((AllMeasurementsTable.StaticGraphControlGrid[currentTable].Children[1] as ScrollViewer)?.Content as Grid));
            var serMesaurementList =
                new List<SERMeasurementControls>();

            int maxInSymbols = 0;
            int maxInValues = 0;
            int numRow = 0;

            // Outside SER, child 0 is skipped and each row whose measurement kind is among the
            // selected measurements is added to the session log.
            if (!MeasurementView.isSERSelected)
            {
                for (int i = 1; i < tableGrid?.Children.Count; i++)
                {
                    var rowGrids = tableGrid?.Children[i] as AllMeasurementsControls;

                    if (
                        MeasurementControl.AllSelectedMeasurement.Select(
                                s => s.MeasurementEnum)
                            .ToList()
                            .Contains(rowGrids.MeasurementsControl))
                    {
                        tempCookie.SelectedMeasurement.Add(rowGrids.MeasurementsControl);
                    }
                }

                // Copies the enabled channels into the session log in their panel order.
                for (int i = 0;
                     i <
                     BaseGraphControlPanel.StaticEnabledChannels.ToList().Count;
                     i++)
                {
                    tempCookie.SelectedChannels.Add(BaseGraphControlPanel.StaticEnabledChannels.ToList()[i]);
                }
            }
            else
            {
                // Rows that are not SERMeasurementControls are skipped.
                for (int i = 1; i < tableGrid?.Children.Count; i++)
                {
                    var rowGrids = tableGrid?.Children[i] as SERMeasurementControls;


                    if (rowGrids != null)
                    {
                        serMesaurementList.Add(rowGrids);
                    }
                }
                // Finds the longest list in the value dictionary and the longest in the symbol
                // dictionary separately. numRow is the smaller of the two, so if no row matches
                // one dictionary, numRow is 0 and the SER loop writes nothing.
                foreach (SERMeasurementControls rowItem in serMesaurementList)
                {
                    if (AllMeasurementsTable.StaticSERValDictionary.ContainsKey(rowItem.SymbolText))
                    {
                        int currentCount = AllMeasurementsTable.StaticSERValDictionary[rowItem.SymbolText].Count;
                        if (currentCount > maxInValues)
                        {
                            maxInValues = currentCount;
                        }
                    }
                    else if (AllMeasurementsTable.StaticSERSymbolsDictionary.ContainsKey(rowItem.SymbolText))
                    {
                        int currentCount = AllMeasurementsTable.StaticSERSymbolsDictionary[rowItem.SymbolText].Count;
                        if (currentCount > maxInSymbols)
                        {
                            maxInSymbols = currentCount;
                        }
                    }
                }

                numRow = Math.Min(maxInValues, maxInSymbols);
            }

            // Writes one block per enabled channel: a "Channel n" line (1-based), one line per
            // visible row with its title and that channel's values, then a blank line.
            if (MeasurementView.IsITOLSelected || MeasurementView.IsJTOLSelected)
            {
                try
                {
                    using (TextWriter tw = new StreamWriter(SaveAllData.FileName))
                    {
                        var enabledChannel = BaseGraphControlPanel.StaticEnabledChannels.ToList().Count;
                        for (int i = 0; i < BaseGraphControlPanel.StaticEnabledChannels.ToList().Count; i++)
                        {
                            tw.Write(string.Format("Channel {0},",
                                BaseGraphControlPanel.StaticEnabledChannels[i] + 1));
                            tw.WriteLine();

                            for (int j = 1; j < tableGrid?.Children.Count; j++)
                            {
                                var rowGrids = tableGrid?.Children[j] as AllMeasurementsControls;
                                if (rowGrids?.Visibility == Visibility.Visible)
                                {
                                    tw.Write(rowGrids.TitleLabel + ",");

                                    if (MeasurementView.IsITOLSelected)
                                    {
                                        // The dictionary lists interleave channels, so entry k
                                        // belongs to the channel at position k mod enabledChannel.
                                        // With two enabled channels, position 0 reads entries 0,
                                        // 2, 4 and position 1 reads entries 1, 3, 5.
                                        for (int dataidx = i; dataidx < AllMeasurementsTable.StaticItolDictionary[rowGrids.TitleLabel].Count; dataidx += enabledChannel)
                                        {

                                            // The result row is written as the verdict text from
                                            // CheckJitterToleranceVerdict rather than the raw
                                            // number.
                                            if (MeasurementView.IsITOLSelected && rowGrids.TitleLabel == "ITOL Result")
                                            {
                                                tw.Write(AllMeasurementsTable.CheckJitterToleranceVerdict(AllMeasurementsTable.StaticItolDictionary[rowGrids.TitleLabel][dataidx]) + ",");
                                            }
                                            else
                                            {
                                                tw.Write(string.Format("{0},",
                                                    AllMeasurementsTable.StaticItolDictionary[rowGrids.TitleLabel][
                                                        dataidx]));
                                            }
                                        }
                                    }
                                    else if (MeasurementView.IsJTOLSelected)
                                    {
                                        // Same interleaved stride as the ITOL branch, reading the
                                        // JTOL dictionary.
                                        for (int dataidx = i; dataidx < AllMeasurementsTable.StaticJtolDictionary[rowGrids.TitleLabel].Count; dataidx += enabledChannel)
                                        {

                                            if (MeasurementView.IsJTOLSelected && rowGrids.TitleLabel == "JTOL Result")
                                            {
                                                tw.Write(AllMeasurementsTable.CheckJitterToleranceVerdict(AllMeasurementsTable.StaticJtolDictionary[rowGrids.TitleLabel][dataidx]) + ",");
                                            }
                                            else
                                            {
                                                tw.Write(string.Format("{0},",
                                                    AllMeasurementsTable.StaticJtolDictionary[rowGrids.TitleLabel][
                                                        dataidx]));
                                            }
                                        }
                                    }

                                    tw.WriteLine();
                                }
                            }

                            tw.WriteLine();
                        }

                        MessageBoxUserControl.Show("Data saved to " + SaveAllData.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                    }

                }
                catch
                {
                    // Any exception during the ITOL or JTOL write ends up here. It is reported to
                    // the user but not logged.
                    MessageBoxUserControl.Show("Failed to save data.",
                        "Save Error", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            }
            else if (MeasurementView.isSERSelected)
            {
                try
                {
                    // SER output goes to numbered part files built by inserting "_1", "_2" and so
                    // on before the last four characters of the chosen name, so data.csv becomes
                    // data_1.csv. Each new part starts with its own header lines.
                    StreamWriter file = null;
                    // r advances by three because each symbol row holds three values per line (r,
                    // r + 1, r + 2). Value rows are read only at r.
                    for (int r = 0; r < numRow; r += 3)
                    {
                        if (r % maxInColumn == 0)
                        {
                            if (file != null)
                            {
                                // Closes the previous part before the next one is opened.
                                file.Close();
                            }

                            Measurementfile += 1;
                            file =
                                new StreamWriter(SaveAllData.FileName.Substring(0, SaveAllData.FileName.Length - 4) +
                                                 "_" + Measurementfile.ToString() +
                                                 SaveAllData.FileName.Substring(SaveAllData.FileName.Length - 4));

                            WriteHeaders(file, tableGrid);
                        }
                        // Each line has one group per enabled channel. Every row item starts with
                        // a comma, and two more commas end each channel group.
                        for (int chIdx = 0; chIdx < BaseGraphControlPanel.StaticEnabledChannels.ToList().Count; chIdx++)
                        {

                            for (int i = 0; i < serMesaurementList.Count; i++)
                            {
                                SERMeasurementControls rowItem = serMesaurementList[i];
                                if (AllMeasurementsTable.StaticSERValDictionary.ContainsKey(rowItem.SymbolText))
                                {
                                    file.Write(",");

                                    // For the "FEC Links" row a stored 1 is written as Pass and
                                    // any other value as Fail.
                                    if (rowItem.SymbolText == "FEC Links")
                                    {
                                        var fecLockedValue =
                                            (AllMeasurementsTable.StaticSERValDictionary[rowItem.SymbolText][r] == 1)
                                                ? "Pass"
                                                : "Fail";
                                        file.Write(fecLockedValue);
                                    }
                                    else
                                    {
                                        file.Write(string.Format("{0}",
                                        AllMeasurementsTable.StaticSERValDictionary[rowItem.SymbolText][r]));
                                    }
                                }
                                else if (AllMeasurementsTable.StaticSERSymbolsDictionary.ContainsKey(rowItem.SymbolText))
                                {
                                    // Symbol rows fill three columns, matching the three headers
                                    // that WriteHeaders gives the wide rows.
                                    file.Write(",");
                                    file.Write(string.Format("{0}",
                                        AllMeasurementsTable.StaticSERSymbolsDictionary[rowItem.SymbolText][r]));
                                    file.Write(",");
                                    file.Write(string.Format("{0}",
                                        AllMeasurementsTable.StaticSERSymbolsDictionary[rowItem.SymbolText][r + 1]));
                                    file.Write(",");
                                    file.Write(string.Format("{0}",
                                        AllMeasurementsTable.StaticSERSymbolsDictionary[rowItem.SymbolText][r + 2]));
                                }
                            }

                            file.Write(",");
                            file.Write(",");
                        }

                        file.WriteLine();
                    }

                    // Closes the last part. Earlier parts were closed when the next one opened.
                    if (file != null)
                    {
                        file.Close();
                    }

                    MessageBoxUserControl.Show("Data saved to " + SaveAllData.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
                catch (Exception)
                {
                    MessageBoxUserControl.Show("Failed to save data.", "Save Error", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            }
            else
            {
                // All other measurement kinds are handed to the acquisition manager with the
                // session log. Its boolean result chooses the message shown.
                if (_acquisitionManager.SaveAllData(SaveAllData.FileName, tempCookie))
                {
                    MessageBoxUserControl.Show("Data saved to " + SaveAllData.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
                else
                {
                    MessageBoxUserControl.Show("Failed to save data.", "Save Error", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            }
        }

        /// <summary>
        ///     Writes the headers.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="tableGrid">The table grid.</param>
        private static void WriteHeaders(StreamWriter file, Grid tableGrid)
        {
            // Writes three header lines, each with one group per enabled channel. Rows whose index
            // i is above 2 and below AvailableMeasurements.Count / 2 + 3 are wide (four columns),
            // and the rest take one. With 10 available measurements, rows 3 to 7 are wide.
            for (int j = 0; j < BaseGraphControlPanel.StaticEnabledChannels.ToList().Count; j++)
            {
                file.Write(string.Format("Link {0}",
                    BaseGraphControlPanel.StaticEnabledChannels[j] + 1));
                for (int i = 1; i < tableGrid?.Children.Count; i++)
                {
                    if (i > 2 &&
                        i <
                        BaseMeasurementLayout.StaticGraphControl.AvailableMeasurements
                            .Count / 2 + 3)
                    {
                        file.Write(",");
                        file.Write(",");
                        file.Write(",");
                    }
                    else
                    {
                        file.Write(",");
                    }
                }

                // Two commas close each channel group on this line. The next two header lines
                // close each group with one comma but also open it with one.
                file.Write(",");
                file.Write(",");
            }

            file.WriteLine();

            // The second line names each row by its SymbolText. Wide rows are padded with three
            // commas so the names line up with their three value columns.
            for (int j = 0; j < BaseGraphControlPanel.StaticEnabledChannels.ToList().Count; j++)
            {
                file.Write(",");
                for (int i = 1; i < tableGrid?.Children.Count; i++)
                {
                    var rowGrids = tableGrid?.Children[i] as SERMeasurementControls;
                    if (i > 2 &&
                        i <
                        BaseMeasurementLayout.StaticGraphControl.AvailableMeasurements
                            .Count / 2 + 3)
                    {
                        file.Write(rowGrids.SymbolText);
                        for (int q = 0; q < 3; q++)
                        {
                            file.Write(",");
                        }
                    }
                    else
                    {
                        file.Write(rowGrids.SymbolText);
                        file.Write(",");
                    }
                }

                file.Write(",");
            }

            file.WriteLine();

            // The third line labels the three columns of each wide row. Narrow rows get a single
            // empty column.
            for (int j = 0; j < BaseGraphControlPanel.StaticEnabledChannels.ToList().Count; j++)
            {
                file.Write(",");
                for (int i = 1; i < tableGrid?.Children.Count; i++)
                {
                    if (i > 2 &&
                        i <
                        BaseMeasurementLayout.StaticGraphControl.AvailableMeasurements
                            .Count / 2 + 3)
                    {
                        file.Write("Instant");
                        file.Write(", Accumulated");
                        file.Write(", Accumulated Error (%)");
                        file.Write(",");
                    }
                    else
                    {
                        file.Write(",");
                    }
                }

                file.Write(",");
            }

            file.WriteLine();
        }

        /// <summary>
        ///     Handles the OnTapsModeApplied event of the ConfigUser control.
        /// </summary>
        /// <param name="tapMode">The tap mode.</param>
        private async void ConfigUser_OnTapsModeApplied(TAPSMODE tapMode)
        {
            // Tap mode is refused while PM or FM jitter is on. The check runs before BUSY is set,
            // so the GUI state is untouched.
            if (isPMenabled || isFMenabled)
            {
                MessageBoxUserControl.Show("Please turn jitter off before proceeding.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            this.UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                // The board is changed first and the controls only afterwards. If SetTapModeAsync
                // throws, the controls keep the previous tap mode.
                await this.SetTapModeAsync(tapMode, true);
                this.configUser.TapMode = tapMode;
                for (int idx = 0; idx < nChannels; idx++)
                {
                    this.txList[idx].TapsMode = tapMode;
                    // USE_7TAPS forces ADVANCED calibration on every channel. Other modes keep
                    // each channel's current calibration mode.
                    this.txList[idx].CalMode = (tapMode == TAPSMODE.USE_7TAPS)
                        ? TxChannel.TXCALMODE.ADVANCED
                        : this.txList[idx].CalMode;
                    // Emulation is switched off on every channel for any tap mode. TX_0TAPS also
                    // turns off TX optimisation.
                    this.txList[idx].EmulationEnabled = false;

                    if (tapMode == TAPSMODE.TX_0TAPS)
                    {
                        this.txList[idx].TxOptimizationEnabled = false;
                    }
                }
            }
            catch (ConfigurationException ex)
            {
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                MessageBoxUserControl.Show("Failed to apply Tap mode!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }

        /// <summary>
        ///     Handles the OnFECChanged event of the ConfigUser control.
        /// </summary>
        /// <param name="FECmode">The FECmode.</param>
        private async void ConfigUser_OnFECChanged(FECMODE FECmode, FECPATTERN FECpattern)
        {
            this.UpdateGUIState.CurrentState = BOARDGUISTATE.BUSY;

            try
            {
                // Applies the FEC mode and pattern to the board first, then mirrors them in the
                // configuration control. It then reloads the board's configuration so every
                // control reflects the new mode.
                await this.setFECModeAsync(FECmode, FECpattern, true);
                this.configUser.FECmode = FECmode;
                this.configUser.FECpattern = FECpattern;

                var cSettings = await this.LoadActiveConfiguration();
                this.InitializeGUI(cSettings, unsetExternal_ClockSource_OnIntializedGUI);

                // Once the GUI is rebuilt, error insertion is stopped on each channel that had it
                // on. A failure on one channel shows a message and the loop moves on, leaving that
                // channel's flag set.
                for (int idx = 0; idx < this.nChannels; idx++)
                {
                    if (this.txList[idx].ErroIns_IsEnabled)
                    {
                        try
                        {
                            await this.StopErrorInsertionAsync(this.txList[idx].IndexChannel, true);
                            this.txList[idx].ErroIns_IsEnabled = false;
                        }
                        catch (ErrorInsertionException ex)
                        {
                            this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                            MessageBoxUserControl.Show("Could not stop error insertion.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                        }
                    }
                }
            }
            catch (ConfigurationException ex)
            {
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
                // Only ConfigurationException from applying the mode or reloading the
                // configuration reaches here. The finally block still resets the state.
                MessageBoxUserControl.Show("Failed to apply FEC mode!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            finally
            {
                this.UpdateGUIState.CurrentState = BOARDGUISTATE.IDLE;
            }
        }
    }
}
