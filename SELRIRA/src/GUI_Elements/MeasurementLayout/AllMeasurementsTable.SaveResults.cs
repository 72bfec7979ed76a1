/*
 * Saves the table's measurement results to CSV files from two save-button handlers. Both record
 * the selected measurements and enabled channels in a SessionLog, then use the current view to
 * pick the data dictionary, file-name prefix and dialog title. JTOL and ITOL views are written
 * directly from the in-memory dictionary. All other views pass the chosen path and the session log
 * to the acquisition manager. The single save writes only the last recorded point per channel,
 * while save-all writes every point grouped by channel. A timer handler pulses the shared
 * BaseBoardGUI lock object to release one thread waiting on it.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using SELRIRA.GUI_Elements.BoardModel;

namespace SELRIRA.GUI_Elements.MeasurementLayout {
    /// <summary>
    /// All Measurements Table
    /// </summary>
    public partial class AllMeasurementsTable : BaseMeasurementLayout, SELRIRA.GUI_Elements.Interfaces.IGraphUpdater {
        
        /// <summary>
        /// Monitor.Pulse may only be called while holding the object's lock, hence the lock block.
        /// It moves one thread blocked in Monitor.Wait on BaseBoardGUI._object to the ready queue,
        /// and does nothing if none is waiting.
        /// </summary>
        private void Timer_Tick(object sender, System.EventArgs e) {
            lock (BaseBoardGUI._object) {
                System.Threading.Monitor.Pulse(BaseBoardGUI._object);
            }
        }
        
        /// <summary>
        /// Saves one row per visible measurement control, holding the newest value for each enabled
        /// channel.
        /// </summary>
        private void CtrlTitle_OnSaveButtonClick() {
            // The measurement controls live in a Grid that is the content of the ScrollViewer at
            // index 1 of graphControlGrid. Each cast throws if that layout differs.
            System.Windows.Controls.Grid EnabledGrid = ((System.Windows.Controls.Grid)(((System.Windows.Controls.ScrollViewer)(this.graphControlGrid.Children[1])).Content));
            SELRIRA.DataManagerNet.SessionLog sessionLog = new SELRIRA.DataManagerNet.SessionLog();
            // Any view other than BER, including FEC and ITOL, is logged with the JTOL measurement
            // type.
            if (MeasurementView.isBER) {
                sessionLog.MType = SELRIRA.DataManagerNet.NetMeasurementType.Measurement_BER;
            }
            else {
                sessionLog.MType = SELRIRA.DataManagerNet.NetMeasurementType.Measurement_JTOL;
            }
            // Index 0 of the grid is skipped, and every later child must be an
            // AllMeasurementsControls or the cast throws. A control is logged only if its
            // MeasurementsControl matches a MeasurementEnum in AllSelectedMeasurement. That list
            // is rebuilt for each child.
            for (int i = 1; i < EnabledGrid.Children.Count; i++) {
                AllMeasurementsControls control = (AllMeasurementsControls)EnabledGrid.Children[i];
                if (MeasurementControl.AllSelectedMeasurement.Select(s =>
                    s.MeasurementEnum).ToList().Contains(control.MeasurementsControl)) {
                    sessionLog.SelectedMeasurement.Add(control.MeasurementsControl);
                }
            }
            for (int i = 0; i < EnabledChannels.Count; i++) {
                sessionLog.SelectedChannels.Add(EnabledChannels[i]);
            }
            // currDateTime holds the dialog title, not a time, and fileNameAppend is the prefix of
            // the suggested file name.
            string currDateTime, fileNameAppend;            
            int numPnts = 0;
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<double>> passedDictionary;
            switch (measurementsView_.measurement) {
                case MEASUREMENTSVIEW.BER:
                    fileNameAppend = "BER_";
                    currDateTime = "Save BER Data";
                    passedDictionary = BERDictionary;
                    break;
                case MEASUREMENTSVIEW.FEC:
                    fileNameAppend = "FEC_";
                    currDateTime = "Save FEC Data";
                    passedDictionary = FECDictionary;
                    break;
                case MEASUREMENTSVIEW.JTOL:
                    fileNameAppend = "JTOL_";
                    currDateTime = "Save JTOL Data";
                    // Values are stored interleaved across channels, so points per channel is the
                    // "Time (s)" list length divided by the channel count. For example, 12 entries
                    // and 3 channels give 4 points. A missing key or zero enabled channels throws
                    // here, outside any try.
                    numPnts = JtolDictionary["Time (s)"].Count / EnabledChannels.Count;
                    passedDictionary = JtolDictionary;
                    break;
                case MEASUREMENTSVIEW.ITOL:
                    fileNameAppend = "ITOL_";
                    currDateTime = "Save ITOL Data";
                    numPnts = ItolDictionary["Time (s)"].Count / EnabledChannels.Count;
                    passedDictionary = ItolDictionary;
                    break;
                default:
                    // Unknown views get an empty prefix, an empty title and an empty dictionary.
                    // They fall to the else branch, which never reads the dictionary.
                    fileNameAppend = currDateTime = "";
                    passedDictionary = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<double>>();
                    break;
            }
            // Only JTOL and ITOL are formatted here. BER and FEC data are written by the
            // acquisition manager instead.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL || measurementsView_.measurement == MEASUREMENTSVIEW.ITOL) {
                // The suggested name is the prefix, the date as yyyyMMdd, a literal T, then the
                // time as HHmmss. The initial folder is the last save directory, or the user
                // profile when none is stored.
                Microsoft.Win32.SaveFileDialog sd = new Microsoft.Win32.SaveFileDialog {
                    Title = currDateTime,
                    RestoreDirectory = true,
                    InitialDirectory = Properties.Settings.Default.LastSaveDirectory ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    AddExtension = true,
                    DefaultExt = ".csv",
                    Filter = "Comma Separated (*.csv)| *.csv",
                    FileName = fileNameAppend + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
                };
                // The last directory is remembered only when the user confirms the dialog.
                if ((bool)sd.ShowDialog()) {
                    Properties.Settings.Default.LastSaveDirectory = System.IO.Path.GetDirectoryName(sd.FileName);
                    Properties.Settings.Default.Save();
                    try {
                        using (System.IO.StreamWriter file = new System.IO.StreamWriter(sd.FileName)) {
                            // The leading comma leaves the top-left cell empty above the column of
                            // row labels.
                            file.Write(",");
                            for (int i = 0; i < EnabledChannels.Count; i++) {
                                // Channel numbers are shown one-based, headed "Link" when
                                // CombineChannels is set and "Channel" otherwise.
                                file.Write(CombineChannels ?
                                    $"Link {EnabledChannels[i] + 1}," :
                                    $"Channel {EnabledChannels[i] + 1},");
                            }
                            // This is the start of the last block of interleaved values. With 3
                            // channels and 4 points, 3 * (4 - 1) = 9, so channel j's newest value
                            // is at index 9 + j.
                            int NumChanPnts = EnabledChannels.Count * (numPnts - 1);
                            file.WriteLine();
                            for (int i = 1; i < EnabledGrid.Children.Count; i++) {
                                AllMeasurementsControls control = (AllMeasurementsControls)EnabledGrid.Children[i];
                                // Only visible controls write a label and values, and each
                                // TitleLabel must be a key of the chosen dictionary.
                                if (control.Visibility == System.Windows.Visibility.Visible) {
                                    file.Write(control.TitleLabel + ",");
                                    for (int j = 0; j < EnabledChannels.Count; j++) {
                                        if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL || measurementsView_.measurement == MEASUREMENTSVIEW.ITOL) { // jtol or itol
                                            // Result rows are turned into a verdict string by
                                            // CheckJitterToleranceVerdict. The continue skips the
                                            // raw numeric write below.
                                            if (control.TitleLabel == "JTOL Result" || control.TitleLabel == "ITOL Result") {
                                                file.Write(CheckJitterToleranceVerdict(passedDictionary[control.TitleLabel][j + NumChanPnts]) + ",");    // convert value to string pass or fail
                                                continue;
                                            }
                                        }
                                        file.Write($"{passedDictionary[control.TitleLabel][j + NumChanPnts]},");
                                    }
                                }
                                // This line break runs for every child, visible or not, so each
                                // hidden control leaves an empty row in the file.
                                file.WriteLine();
                            }
                            MessageBoxUserControl.Show("Data saved to " + sd.FileName, "ThunderBERT");

                        }
                    }
                    catch {
                        // The bare catch turns any failure into one message. That includes opening
                        // the file, a missing dictionary key or an out-of-range index. Rows
                        // already written stay in the file.
                        MessageBoxUserControl.Show("Failed to save data.", "Save Error");
                    }
                }
            }
            else {
                Microsoft.Win32.SaveFileDialog sd = new Microsoft.Win32.SaveFileDialog {
                    Title = currDateTime,
                    RestoreDirectory = true,
                    InitialDirectory = Properties.Settings.Default.LastSaveDirectory ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    AddExtension = true,
                    DefaultExt = ".csv",
                    Filter = "Comma Separated (*.csv)| *.csv",
                    FileName = fileNameAppend + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
                };
                // Here the directory is stored even after a cancel, taken from whatever FileName
                // the dialog holds at that point.
                bool result = (bool)sd.ShowDialog();
                Properties.Settings.Default.LastSaveDirectory = System.IO.Path.GetDirectoryName(sd.FileName);
                Properties.Settings.Default.Save();
                if (result) {
                    // SaveLastData receives the path and session log, and its boolean result picks
                    // the message shown.
                    if (BaseBoardGUI._acquisitionManager.SaveLastData(sd.FileName, sessionLog)) {
                        MessageBoxUserControl.Show("Data saved to " + sd.FileName, "ThunderBERT");
                    }
                    else {
                        MessageBoxUserControl.Show("Failed to save data.", "Save Error");
                    }
                }
            }
        }
        
        /// <summary>
        /// Same setup as the single save, but every stored point is written rather than only the
        /// last one.
        /// </summary>
        private void CtrlTitle_OnSaveButtonAllClick() {
            SELRIRA.DataManagerNet.SessionLog sessionLog = new SELRIRA.DataManagerNet.SessionLog();
            if (MeasurementView.isBER) {
                sessionLog.MType = SELRIRA.DataManagerNet.NetMeasurementType.Measurement_BER;
            }
            else {
                sessionLog.MType = SELRIRA.DataManagerNet.NetMeasurementType.Measurement_JTOL;
            }

            // The grid is located and cast exactly as in the single save, with the same layout
            // assumptions.
            Grid EnabledGrid = (Grid)((ScrollViewer)graphControlGrid.Children[1]).Content;
            for (int i = 1; i < EnabledGrid.Children.Count; i++) {
                AllMeasurementsControls control = (AllMeasurementsControls)EnabledGrid.Children[i];
                if (MeasurementControl.AllSelectedMeasurement.Select(s =>
                    s.MeasurementEnum).ToList().Contains(control.MeasurementsControl)) {
                    sessionLog.SelectedMeasurement.Add(control.MeasurementsControl);
                }
            }
            for (int i = 0; i < EnabledChannels.Count; i++) {
                sessionLog.SelectedChannels.Add(EnabledChannels[i]);
            }
            // currDateTime is again the dialog title.
            string currDateTime, fileNameAppend;            
            int numPnts = 0;
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<double>> passedDictionary;
            switch (measurementsView_.measurement) {
                case MEASUREMENTSVIEW.BER:
                    fileNameAppend = "BER_";
                    currDateTime = "Save BER Data";
                    passedDictionary = BERDictionary;
                    break;
                case MEASUREMENTSVIEW.FEC:
                    fileNameAppend = "FEC_";
                    currDateTime = "Save FEC Data";
                    passedDictionary = FECDictionary;
                    break;
                case MEASUREMENTSVIEW.JTOL:
                    fileNameAppend = "JTOL_";
                    currDateTime = "Save JTOL Data";
                    // Per-channel point count, as in the single save. In this handler the value is
                    // not read again, because the write loop strides through the lists directly.
                    numPnts = JtolDictionary["Time (s)"].Count / EnabledChannels.Count;
                    passedDictionary = JtolDictionary;
                    break;
                case MEASUREMENTSVIEW.ITOL:
                    fileNameAppend = "ITOL_";
                    currDateTime = "Save ITOL Data";
                    numPnts = ItolDictionary["Time (s)"].Count / EnabledChannels.Count;
                    passedDictionary = ItolDictionary;
                    break;
                default:
                    fileNameAppend = currDateTime = "";
                    passedDictionary = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<double>>();
                    break;
            }
            // JTOL and ITOL are formatted here, and other views are delegated to SaveAllData.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL || measurementsView_.measurement == MEASUREMENTSVIEW.ITOL) {
                Microsoft.Win32.SaveFileDialog sd = new Microsoft.Win32.SaveFileDialog {
                    Title = currDateTime,
                    RestoreDirectory = true,
                    InitialDirectory = Properties.Settings.Default.LastSaveDirectory ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    AddExtension = true,
                    DefaultExt = ".csv",
                    Filter = "Comma Separated (*.csv)| *.csv",
                    FileName = fileNameAppend + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
                };
                if ((bool)sd.ShowDialog()) {
                    Properties.Settings.Default.LastSaveDirectory = System.IO.Path.GetDirectoryName(sd.FileName);
                    Properties.Settings.Default.Save();
                    try {
                        // The wait cursor covers the write and is cleared on both the success path
                        // and the catch path.
                        Mouse.OverrideCursor = Cursors.Wait;
                        using (System.IO.StreamWriter file = new System.IO.StreamWriter(sd.FileName)) {
                            // ECcount is the stride between consecutive points of one channel in
                            // the interleaved lists.
                            int ECcount = EnabledChannels.Count;
                            // Each channel gets its own block: a header line with its name, one
                            // row per visible control, then a blank separating line.
                            for (int i = 0; i < EnabledChannels.Count; i++) {
                                if (CombineChannels) {
                                    file.Write($"Link {EnabledChannels[i] + 1},");
                                }
                                else {
                                    file.Write($"Channel {EnabledChannels[i] + 1},");
                                }
                                // The header line carries a trailing comma after the channel name.
                                file.WriteLine();
                                for (int j = 1; j < EnabledGrid.Children.Count; j++) {
                                    AllMeasurementsControls control = (AllMeasurementsControls)EnabledGrid.Children[j];
                                    if (control.Visibility == System.Windows.Visibility.Visible) {
                                        file.Write(control.TitleLabel + ",");
                                        // k starts at the channel index and steps by the channel
                                        // count. With 3 channels, channel 1 reads indices 1, 4, 7
                                        // and so on until that list's own length. Each row
                                        // therefore ends where its own list runs out.
                                        for (int k = i; k < passedDictionary[control.TitleLabel].Count; k += ECcount) {
                                            if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL || measurementsView_.measurement == MEASUREMENTSVIEW.ITOL) { // jtol or itol
                                                // As in the single save, result rows are written as
                                                // verdict strings, and continue skips the numeric
                                                // value.
                                                if (control.TitleLabel == "JTOL Result" || control.TitleLabel == "ITOL Result") {
                                                    file.Write(CheckJitterToleranceVerdict(passedDictionary[control.TitleLabel][k]) + ",");    // convert value to string pass or fail
                                                    continue;
                                                }
                                            }
                                            file.Write($"{passedDictionary[control.TitleLabel][k]},");
                                        }
                                        // Unlike the single save, the line break sits inside the
                                        // visibility check, so hidden controls add no rows.
                                        file.WriteLine();
                                    }
                                }
                                file.WriteLine();
                            }
                            Mouse.OverrideCursor = null;
                            MessageBoxUserControl.Show("Data saved to " + sd.FileName, "ThunderBERT");
                        }
                    }
                    catch {
                        // The cursor is reset before the error message, so the message is not
                        // shown under a wait cursor.
                        Mouse.OverrideCursor = null;
                        MessageBoxUserControl.Show("Failed to save data.", "Save Error");
                    }
                }
            }
            else {
                Microsoft.Win32.SaveFileDialog sd = new Microsoft.Win32.SaveFileDialog {
                    Title = currDateTime,
                    RestoreDirectory = true,
                    InitialDirectory = Properties.Settings.Default.LastSaveDirectory ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    AddExtension = true,
                    DefaultExt = ".csv",
                    Filter = "Comma Separated (*.csv)| *.csv",
                    FileName = fileNameAppend + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
                };
                // The dialog result is read before the directory is stored, so the directory is
                // saved even when the user cancels.
                bool result = (bool)sd.ShowDialog();
                Properties.Settings.Default.LastSaveDirectory = System.IO.Path.GetDirectoryName(sd.FileName);
                Properties.Settings.Default.Save();
                // The wait cursor is set even when the dialog was cancelled. The reset at the end
                // of the method clears it in that case.
                Mouse.OverrideCursor = Cursors.Wait;
                if (result) {
                    // SaveAllData receives the path and session log, and its boolean result
                    // selects which message follows.
                    if (BaseBoardGUI._acquisitionManager.SaveAllData(sd.FileName, sessionLog)) {
                        Mouse.OverrideCursor = null;
                        MessageBoxUserControl.Show("Data saved to " + sd.FileName, "ThunderBERT");
                    }
                    else {
                        Mouse.OverrideCursor = null;
                        MessageBoxUserControl.Show("Failed to save data.", "Save Error");
                    }
                }
            }
            // This final reset covers paths that skip the inner resets, such as a cancelled dialog
            // in either branch.
            Mouse.OverrideCursor = null;
        }
    }
}
