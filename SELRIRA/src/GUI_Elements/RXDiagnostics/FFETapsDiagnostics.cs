/*
 * A diagnostic graph that keeps every Diagnostics[] snapshot passed to UpdateData. It plots the
 * FFE taps from the latest snapshot as scatter series, one series per available channel whose
 * checkbox is ticked, and can save the whole history to CSV. The tap count on the X axis is 27 for
 * a TM4039F_GUI board and 16 for any other, fixed when the control is built. The Y range follows
 * the smallest and largest plotted taps, with a margin added.
 */
using IXROREL.BERT2;
using BriroZo;
using System.Collections.Generic;
using System.IO;
using SELRIRA.GUI_Elements.BoardModel;
using System.Linq;
using Microsoft.Win32;
using System;
using SELRIRA.CyreRen.TM4039FN;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.RXDiagnostics
{
    class FFETapsDiagnostics : UC_RXDiagnosticGraph
    {
        /// <summary>
        /// Each accepted snapshot is appended here. Nothing in this class removes entries.
        /// </summary>
        private List<Diagnostics[]> history { get; set; }
        private double[] xValues;
        private List<int> availableFFEChannels_ = new List<int>();

        public List<int> AvailableFFEChannels { get => availableFFEChannels_; set => availableFFEChannels_ = value; }

        public FFETapsDiagnostics(int NumberOfChannels) : base(NumberOfChannels)
        {
            SupportedActionButton = false;
            DisplayDetails = false;
            history = new List<Diagnostics[]>();

            if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
            {
                // Tap positions are numbered from 1. The board type is checked only once, here in
                // the constructor.
                xValues = Enumerable.Range(1, 27).Select(x => (double)x).ToArray();
            }
            else
            {
                xValues = Enumerable.Range(1, 16).Select(x => (double)x).ToArray();
            }

            // button callback to save data to file
            OnSaveButtonClick += FFETapsDiagnostics_OnSaveButtonClick;
        }

        private void FFETapsDiagnostics_OnSaveButtonClick()
        {
            if (history == null || history.Count == 0)
            {
                MessageBoxUserControl.Show("No data to save","ThunderBERT");
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Title = "Save Histogram Diagnostic Data",
                RestoreDirectory = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension = true,
                DefaultExt = ".csv",
                Filter = "Comma Separated (*.csv)| *.csv",
                FileName = $"FFE_{DateTime.Now.ToString("yyyyMMdd")}T{DateTime.Now.ToString("HHmmss")}"
            };

            if (saveFileDialog.ShowDialog() != true)
                return;

            try
            {
                using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName))
                {
                    // Writes one row for each acquisition and channel, numbered from 1, followed
                    // by the channel's tap values, each ending in a comma. Every past acquisition
                    // uses the current AvailableFFEChannels list.
                    for (int histIndx = 0; histIndx < history.Count; histIndx++)
                    {
                        foreach (int i in AvailableFFEChannels)
                        {
                            Diagnostics data = history[histIndx][i];

                            sw.Write($"Acquisition {histIndx + 1},Channel {i + 1},");

                            foreach (short val in data.ffeTaps)
                            {
                                sw.Write(Convert.ToDouble(val) + ",");
                            }

                            sw.WriteLine();
                        }
                    }
                    MessageBoxUserControl.Show("Data saved to " + saveFileDialog.FileName, "ThunderBERT");
                }
            }
            catch
            {
                MessageBoxUserControl.Show("Failed to save data.", "Save Error");
            }
        }

        public override void UpdateData(object data)
        {
            // Input that is not a Diagnostics[] is ignored and the view is left as it was.
            Diagnostics[] _data = data as Diagnostics[];
            if (_data != null)
            {
                history.Add(_data);
                UpdateView();
            }
        }

        public override void SetAvailableChannels(List<int> availableChannels)
        {
            AvailableFFEChannels = availableChannels;
        }

        protected override void UpdateView()
        {
            if (history.Count == 0) return;

            Diagnostics[] _data = history.Last();

            graphManager.graphs[0].GraphTitle = $"FFE Taps";
            // The graph is cleared first so that the latest snapshot replaces the previous series
            // rather than adding to them.
            graphManager.graphs[0].ClearGraph();
            graphManager.graphs[0].SetXAxisTitle("FFE Taps", "g3");
            if (MainElements.GetInstance().BaseBoard is TM4039F_GUI)
            {
                graphManager.graphs[0].SetXAxisScale(0, 27, 1);
            }
            else
            {
                graphManager.graphs[0].SetXAxisScale(0, 16, 1);
            }

            // Starting at the short maximum and minimum means the first tap values examined
            // replace both.
            double minVal = 32767;
            double maxVal = -32768;

            foreach (int ch in AvailableFFEChannels)
            {
                // A child at this index that is not a CheckBox gives null, and that channel is
                // skipped.
                CheckBox checkBox = ChannelGrid.Children[ch] as CheckBox;

                if (checkBox is CheckBox && checkBox.IsChecked == true)
                {
                    short val = _data[ch].ffeTaps.Max();
                    if (val > maxVal) maxVal = val;
                    val = _data[ch].ffeTaps.Min();
                    if (val < minVal) minVal = val;

                    double[] yValues = _data[ch].ffeTaps.Select(x => (double)x).ToArray();
                    CurveStyle style = new CurveStyle()
                    {
                        annotationType = AnnotationType.Scatter,
                        color = Appearance.DarkTheme ? MeasurementDetails.colors[ch] : MeasurementDetails.colorsLight[ch],
                        Fill = true,
                        Opacity = 80
                    };
                    // Series are keyed by channel, for example "g2" for channel 2.
                    graphManager.graphs[0].AddSeries("g" + ch.ToString(), xValues, yValues, false, style);
                }
            }

            // If no channel was plotted, the minimum is still above the maximum, so both become 0
            // and the axis runs from -100 to 100.
            if (minVal > maxVal)
            {
                minVal = maxVal = 0;
            }

            graphManager.graphs[0].SetYAxesScale(minVal - 100, maxVal + 100);
        }
    }
}
