/*
 * Keeps every acquisition of per-channel histogram arrays handed to UpdateData, redraws the graph
 * from only the newest acquisition for the checked channels, and writes all acquisitions to a CSV
 * file when Save is clicked. The Update button fetches nothing itself; it only raises
 * OnHistogramUpdate, and the graph changes only when data later arrives through UpdateData, which
 * appends to history and then calls UpdateView. AvailableChannels decides which channel indices
 * are drawn and saved, and each index is used directly into both the stored arrays and
 * ChannelGrid.Children.
 */
using Microsoft.Win32;
using IXROREL.BERT2;
using BriroZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.RXDiagnostics
{
    internal class HistogramDiagnostics : UC_RXDiagnosticGraph
    {
        #region Properties
        /// <summary>
        /// Pass-through to the inherited AvailableChannels, so setting it changes both plotting and
        /// saving; each entry must be a valid index into every stored acquisition array and into
        /// ChannelGrid.Children.
        /// </summary>
        public List<int> AvailableHistogramChannels
        {
            get { return AvailableChannels;  }
            set { AvailableChannels = value; }
        }

        /// <summary>
        /// Level indices shared by every plotted series; its length also caps how many bins per
        /// channel are drawn and chooses the x-axis scale.
        /// </summary>
        private double[] xValues;
        /// <summary>
        /// One entry per acquisition; each array is indexed by channel number, not by position in
        /// AvailableChannels.
        /// </summary>
        private List<HistogramData[]> history {  get; set; }
        #endregion

        /// <summary>
        /// xValueNumber fixes the plotted bin count, for example 160 gives xValues 0 to 159; the
        /// handlers are attached here so both buttons work right after construction.
        /// </summary>
        public HistogramDiagnostics(int NumberOfChannels, int xValueNumber) : base(NumberOfChannels)
        {
            SupportedActionButton = true;
            ActionButtonLabel = "Update";
            DisplayDetails = false;
            history = new List<HistogramData[]>();

            // intialize xValues upon creating -> 0 to xValueNumber - 1
            xValues = Enumerable.Range(0, xValueNumber).Select(x => (double)x).ToArray();

            // 'plz' attach event handlers
            OnActionButtonClick += new Action(Histogram_OnActionButtonClick);
            OnSaveButtonClick += new Action(Histogram_OnSaveButtonClick);
        }

        #region Events
        public event IDiagnosticsTriggerHandler OnHistogramUpdate;
        /// <summary>
        /// Raises OnHistogramUpdate with this control as sender; nothing is drawn unless some
        /// subscriber later passes data to UpdateData.
        /// </summary>
        private void Histogram_OnActionButtonClick()
        {
            OnHistogramUpdate?.Invoke(this);
        }

        private void Histogram_OnSaveButtonClick()
        {
            // check if there is any data to write
            if (history == null || history.Count == 0)
            {
                MessageBoxUserControl.Show("No data to save", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
            
            // Save file dialog
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title           = "Save Histogram Diagnostic Data",
                RestoreDirectory = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension     = true,
                DefaultExt       = ".csv",
                Filter           = "Comma Separated (*.csv)| *.csv",
                FileName         = "Histogram_" + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss"),
            };
            // ShowDialog returns a nullable bool, so comparing with true treats both cancel
            // (false) and no result (null) as "do not save".
            if (saveFileDialog.ShowDialog() != true) return;

            // write history into .csv file
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(saveFileDialog.FileName))
                {
                    // Rows are grouped by acquisition, then by channel, with 1-based labels: two
                    // acquisitions and channels {0, 2} give rows for Acquisition 1 Channel 1,
                    // Acquisition 1 Channel 3, Acquisition 2 Channel 1, Acquisition 2 Channel 3.
                    for (int acq = 0; acq < history.Count; acq++)
                    {
                        HistogramData[] acquistion = history[acq];
                        foreach (int ch in AvailableChannels)
                        {
                            HistogramData values = acquistion[ch];
                            file.Write(string.Format("Acquisition {0},Channel {1},", (acq + 1), (ch + 1)));
                            // Every bin in the stored array is written, not only the first
                            // xValues.Length that the graph shows, and each value is followed by a
                            // comma, so each row ends with one.
                            foreach (uint v in values.values)
                            {
                                file.Write(Convert.ToDouble(v).ToString() + ",");
                            }
                            file.WriteLine();
                        }
                    }

                    MessageBoxUserControl.Show("Data saved to " + saveFileDialog.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            }
            catch 
            {
                // Any exception while opening or writing the file, including a channel index past
                // the end of an acquisition array, ends here with this one message.
                MessageBoxUserControl.Show("Failed to save data.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Input of any other type is ignored; the array reference itself is stored, and history
        /// grows by one entry per call without a limit.
        /// </summary>
        public override void UpdateData(object data)
        {
            if(data is HistogramData[] values)
            {
                history.Add(values);
                UpdateView();
            }
        }

        /// <summary>
        /// Only replaces the channel list; nothing is redrawn until the next UpdateView.
        /// </summary>
        public override void SetAvailableChannels(List<int> availableChannels)
        {
            AvailableChannels = availableChannels;
        }
        #endregion

        #region Graphing
        /// <summary>
        /// Only the last acquisition is plotted; the older ones are kept solely for the CSV export.
        /// </summary>
        protected override void UpdateView()
        {
            if (history.Count == 0) { return; }
            var histogramData = history.Last();
            graphManager.graphs[0].GraphTitle = "Histogram Diagnostics";
            graphManager.graphs[0].ClearGraph();
            graphManager.graphs[0].SetXAxisTitle("Histogram Levels", "g3");
            // Exactly 160 levels gives an axis of 0 to 159 with steps of 10; any other count gets
            // 0 to 250 with steps of 20, whatever the real count.
            if (xValues.Length == 160) { 
                graphManager.graphs[0].SetXAxisScale(0, 159, 10); 
            }
            else { graphManager.graphs[0].SetXAxisScale(0, 250, 20); }

            // internal to check max max value
            double maximumHistMaxLevel = double.MinValue;

            // iterating through checkBoxes is preferred
            // since Channel selection is controll checkboxes
            foreach (int channel in AvailableChannels)
            {
                // The channel number is used as the position in ChannelGrid.Children, so a channel
                // is skipped when the child there is not a CheckBox or is unchecked.
                if (ChannelGrid.Children[channel] is CheckBox cb && cb.IsChecked == true)
                {
                    // adding channel's 
                    uint maxLevel = histogramData[channel].values.Max();
                    // Tracks the highest bin over all drawn channels to size the y-axis.
                    if (maxLevel > maximumHistMaxLevel)
                    { maximumHistMaxLevel = maxLevel; }

                    // Converts to double and cuts to xValues.Length so the x and y arrays pair up;
                    // a channel with fewer bins yields a shorter y array.
                    double[] yValues = histogramData[channel].values.Select(x => (double)x).ToArray().Take(xValues.Length).ToArray();
                    CurveStyle intColor = new CurveStyle
                    {
                        annotationType = AnnotationType.Band,
                        color = Appearance.DarkTheme ? BoardModel.MeasurementDetails.colors[channel] : BoardModel.MeasurementDetails.colorsLight[channel],
                        Fill = false,
                        Opacity = 60
                    };
                    // Series are named "g" plus the channel index, for example "g3".
                    graphManager.graphs[0].AddSeries("g" + channel.ToString(), xValues, yValues, false, intColor);
                }
            }

            // With no channel drawn the maximum is still double.MinValue and is clamped to 0,
            // giving a y-axis of 0 to 1; a peak of 1200 gives 0 to 1201.
            if (maximumHistMaxLevel < 0) { maximumHistMaxLevel = 0; }
            graphManager.graphs[0].SetYAxesScale(0, maximumHistMaxLevel + 1, "-1");
            graphManager.graphs[0].SetYAxesFormat(0, "g3");
        }
        #endregion
    }
}
