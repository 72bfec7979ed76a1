/*
 * Records one SNR value per channel for each Diagnostics array passed to UpdateData, plots each
 * checked channel's whole SNR history against the sample index, and shows the latest value of
 * every channel in an SNRDetails panel. history holds one list per channel, xValues the shared
 * sample index, and maxValues each channel's running peak for the y-axis; UpdateData grows all
 * three together and then calls UpdateView. Save writes the full history as CSV, one row per
 * channel.
 */
using Microsoft.Win32;
using BriroZo;
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.RXDiagnostics
{
    internal class SNRDiagnostics : UC_RXDiagnosticGraph
    {
        /// <summary>
        /// history[i] holds every SNR value of channel i in arrival order; the lists are created
        /// during the first UpdateData call.
        /// </summary>
        private List<List<double>> history { get; set; }
        /// <summary>
        /// Holds 0, 1, 2, ... with one entry per UpdateData call, so it stays as long as each
        /// history list.
        /// </summary>
        private List<double>       xValues { get; set; }

        /// <summary>
        /// Starts empty and is sized on the first data; because entries start at 0, a channel whose
        /// SNR stays negative keeps a peak of 0.
        /// </summary>
        private double[] maxValues { get; set; }

        public SNRDiagnostics(int channel) : base(channel)
        {
            // No action button here, and DisplayDetails is on, unlike the histogram control.
            SupportedActionButton = false;
            DisplayDetails        = true;
            history               = new List<List<double>>();
            xValues               = new List<double>();
            maxValues             = new double[0];

            // 'plz' attach event handler
            OnSaveButtonClick += new Action(SNRDiagnostics_OnSaveButtonClick);
        }

        private void SNRDiagnostics_OnSaveButtonClick()
        {
            // check if there is any data to write
            if(history == null || history.Count == 0)
            {
                MessageBoxUserControl.Show("No data to save", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // Save file dialog
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title            = "Save Histogram Diagnostic Data",
                RestoreDirectory = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension     = true,
                DefaultExt       = ".csv",
                Filter           = "Comma Separated (*.csv)| *.csv",
                FileName         = "SNR_" + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss"),
            };
            if (saveFileDialog.ShowDialog() != true) return;

            // write history into .csv file
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(saveFileDialog.FileName))
                {
                    // One row per channel: "Channel n," followed by each SNR value in arrival
                    // order, each with a trailing comma, so samples run across columns rather than
                    // down rows.
                    for (int ch = 0; ch < NumberOfChannels_; ch++)
                    {
                        file.Write(string.Format("Channel {0},", ch + 1));
                        foreach (double val in history[ch])
                        {
                            file.Write(string.Format("{0},", val));
                        }
                        file.WriteLine();
                    }

                    MessageBoxUserControl.Show("Data saved to " + saveFileDialog.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            }
            catch
            {
                MessageBoxUserControl.Show("Failed to save data.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        public override void UpdateData(object data)
        {
            // values is read by index for each of NumberOfChannels_ channels, so it needs at least
            // that many entries; input of any other type is ignored.
            if (data is Diagnostics[] values)
            {
                // Sized once, on the first call, using the channel count from the constructor.
                if (maxValues.Length == 0)
                {
                    maxValues = new double[NumberOfChannels_];
                }
                // for each channel
                for (int i = 0; i < NumberOfChannels_; i++)
                {
                    // append values
                    if (history.Count < i + 1)
                    {
                        // Runs only on the first call: with 4 channels, lists 0 to 3 are added
                        // then, and later calls just append.
                        history.Add(new List<double>());
                    }

                    history[i].Add(values[i].snr);

                    // find maximum value
                    if (values[i].snr > maxValues[i])
                    {
                        // Keeps the running peak so UpdateView can size the axis without
                        // rescanning history.
                        maxValues[i] = values[i].snr;
                    }
                }
                // x-values
                xValues.Add(xValues.Count);

                // update view
                UpdateView();
            }
        }

        protected override void UpdateView()
        {
            if (history.Count == 0) { return; }
            var xValues_ = xValues.ToArray();

            graphManager.graphs[0].GraphTitle = "SNR Diagnostics";
            graphManager.graphs[0].ClearGraph();
            // The x limits follow the sample count, for example 5 samples give 0 to 5.
            graphManager.graphs[0].SetXAxesScaleLimits(0, xValues_.Length);

            // internal to check max max value
            double maximumSNR = double.MinValue;

            // draw channel graphs
            for (int i = 0; i < NumberOfChannels_; i++)
            {
                // Channel i is drawn only if child i of ChannelGrid is a checked CheckBox.
                if (ChannelGrid.Children[i] is CheckBox cb && cb.IsChecked == true)
                {
                    // yValues
                    double[] yValues = history[i].ToArray();

                    // check maximum
                    if (maxValues[i] > maximumSNR)
                    { maximumSNR = maxValues[i]; }

                    // line style
                    CurveStyle regLine = new CurveStyle
                    {
                        annotationType = AnnotationType.Axis,
                        color = Appearance.DarkTheme ? MeasurementDetails.colors[i] : MeasurementDetails.colorsLight[i],
                        Opacity = 255,
                    };
                    graphManager.graphs[0].AddSeries("g" + i.ToString(), xValues_, yValues, false, regLine);
                }
            }

            // maximum value constraint
            if (maximumSNR < 0) { maximumSNR = 0; }
            // Adds 10 of headroom above the highest stored peak of the drawn channels: a peak of
            // 23.4 gives 0 to 33.4, and no drawn channel gives 0 to 10.
            graphManager.graphs[0].SetYAxesScale(0, maximumSNR + 10, "-1");

            // set SNR Details
            double[] snr = new double[NumberOfChannels_];
            // The details use the latest value of every channel, whether checked or not.
            for (int i = 0; i < snr.Length; i++)
            {
                snr[i] = history[i].Last();
            }
            // A new SNRDetails is built on every redraw and replaces the previous DisplayContent.
            SNRDetails zz = new SNRDetails(NumberOfChannels_, snr);
            DisplayContent = zz;
        }
    }
}
