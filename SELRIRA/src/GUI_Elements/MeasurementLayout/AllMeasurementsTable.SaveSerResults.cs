/*
 * Exports the SER measurement table to CSV in two ways. SerCtrlTitle_OnSaveButtonClick writes a
 * single snapshot of the values the table shows now, reading each row control of the grid by fixed
 * position. SerCtrlTitle_OnSaveButtonAllClick writes the stored sample history from
 * SERValDictionary and SERSymbolsDictionary. It splits that history across numbered files, and
 * each file opens with the three lines from WriteHeaders, whose columns must line up with the data
 * lines. Both exports ask for a file name first, store the chosen folder in the user settings, and
 * turn any exception into one generic failure message. The static helpers turn a bit error rate
 * into Pass or Fail against the JTOL or ITOL target, and compute a margin in percent against
 * stored JTOL values.
 */
using BriroZo;
using SELRIRA.GUI_Elements.Interfaces;
using Microsoft.Win32;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        /// <summary>
        /// Writes the current table contents as one CSV snapshot: one line per table row, with one
        /// value per enabled link.
        /// </summary>
        private void SerCtrlTitle_OnSaveButtonClick()
        {
            // The same dialog set-up is used by both SER exports. The default name is "SER_", then
            // the local date as yyyyMMdd, a "T", and the time as HHmmss, all read from
            // DateTime.Now. AddExtension with DefaultExt appends ".csv" when the user types a name
            // without one.
            var ofExports = new SaveFileDialog
            {
                Title = "Save SER Data",
                RestoreDirectory = true,
                InitialDirectory = Properties.Settings.Default.LastSaveDirectory ??
                                   Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension = true,
                DefaultExt = ".csv",
                Filter = "Comma Separated (*.csv)| *.csv",
                FileName = "SER_" + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
            };
            // ShowDialog returns bool?, so cancel and null both abort here without touching the
            // settings.
            if (ofExports.ShowDialog() != true)
            {
                // On cancel nothing is written, no message is shown and the stored folder is left
                // as it was.
                return;
            }

            // The folder is stored and saved before writing, so it is remembered even when the
            // write fails.
            Properties.Settings.Default.LastSaveDirectory = System.IO.Path.GetDirectoryName(ofExports.FileName);
            // Settings.Save persists the folder for later sessions, so the next export dialog
            // opens there.
            Properties.Settings.Default.Save();

            // Every exception inside this block is caught below, including the
            // NullReferenceException from a failed "as" cast. So a changed grid layout shows up
            // only as "Failed to save data."
            try
            {
                // Creates or overwrites the chosen file. The using block closes it even when a
                // later step throws.
                using (var file = new System.IO.StreamWriter(ofExports.FileName))
                {
                    // Column layout of the file: label, sub-label, then one column per enabled
                    // link in EnabledChannels order. The leading " ," leaves the label column of
                    // the header line blank so the link titles sit above the values.
                    file.Write(" ," + "Corrected Codeword Count " + ",");
                    // Columns follow the order of EnabledChannels as stored. Nothing is sorted, so
                    // the data rows below must use the same loop order to stay under the right
                    // heading.
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        // Channels are 0-based internally and shown 1-based, so channel 0 is "Link
                        // 1".
                        file.Write(string.Format("Link {0},", (EnabledChannels[i] + 1)));
                    }

                    // Ends the header line. Each later table row writes its own line with one cell
                    // per enabled link, in the same order.
                    file.WriteLine();

                    // Table layout assumed by every index below. graphControlGrid.Children[1] is a
                    // ScrollViewer wrapping the measurement grid, and child 0 of that grid is not
                    // exported. Child 1 is the instant corrected-codeword row and child 2 the
                    // accumulated one. Children 3 to Count/2+2 are the symbol rows, followed by
                    // flit, codeword count, character error and verdict. With 16 available
                    // measurements, the symbol rows are children 3–10 and the verdict is child 14.
                    // Any failed cast gives null, and the resulting exception ends in the generic
                    // failure message.
                    var grid = ((graphControlGrid.Children[1] as ScrollViewer).Content as Grid);
                    // Position 1 in the grid is the instant corrected-codeword row. Position 0 is
                    // never read by this export.
                    int index = 1;

                    // "as" yields null when the child is not a SERMeasurementControls. The next
                    // line then throws, and the catch reports the failure.
                    var correctedInstantTableDisplay = grid.Children[index] as SERMeasurementControls;
                    // ", ," leaves the sub-label column empty so the values fall under the link
                    // titles.
                    file.Write(correctedInstantTableDisplay.SymbolText + ", ,");

                    // One cell per enabled link. The switch below picks the property for that
                    // channel number.
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        // Maps a 0-based channel number to its ValueChanNInst property. A channel
                        // outside 0–15 writes nothing, so later values on the line shift one
                        // column left. The same mapping is repeated for every row below and must
                        // be kept in step.
                        switch (EnabledChannels[i])
                        {
                            case 0:
                                // string.Format renders the value with the current culture, so the
                                // cell text matches what the property would show through ToString.
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan1Inst));
                                break;
                            case 1:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan2Inst));
                                break;
                            case 2:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan3Inst));
                                break;
                            case 3:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan4Inst));
                                break;
                            case 4:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan5Inst));
                                break;
                            case 5:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan6Inst));
                                break;
                            case 6:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan7Inst));
                                break;
                            case 7:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan8Inst));
                                break;
                            case 8:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan9Inst));
                                break;
                            case 9:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan10Inst));
                                break;
                            case 10:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan11Inst));
                                break;
                            case 11:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan12Inst));
                                break;
                            case 12:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan13Inst));
                                break;
                            case 13:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan14Inst));
                                break;
                            case 14:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan15Inst));
                                break;
                            case 15:
                                file.Write(string.Format("{0},", correctedInstantTableDisplay.ValueChan16Inst));
                                break;
                        }
                    }

                    // Closes the instant corrected-codeword line.
                    file.WriteLine();

                    // Position 2 is the accumulated corrected-codeword row.
                    index = 2;
                    ;
                    // This is the accumulated row, yet its per-link values are still read from the
                    // ValueChanNInst properties, as for every single-line row in this export. The
                    // Acc properties are read only for symbol rows.
                    var correctedAccTableDisplay = grid.Children[index] as SERMeasurementControls;
                    file.Write(correctedAccTableDisplay.SymbolText + ", ,");
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        // The same channel-to-property mapping as the row above. A channel number
                        // outside 0 to 15 again writes no cell.
                        switch (EnabledChannels[i])
                        {
                            case 0:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan1Inst));
                                break;
                            case 1:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan2Inst));
                                break;
                            case 2:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan3Inst));
                                break;
                            case 3:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan4Inst));
                                break;
                            case 4:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan5Inst));
                                break;
                            case 5:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan6Inst));
                                break;
                            case 6:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan7Inst));
                                break;
                            case 7:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan8Inst));
                                break;
                            case 8:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan9Inst));
                                break;
                            case 9:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan10Inst));
                                break;
                            case 10:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan11Inst));
                                break;
                            case 11:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan12Inst));
                                break;
                            case 12:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan13Inst));
                                break;
                            case 13:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan14Inst));
                                break;
                            case 14:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan15Inst));
                                break;
                            case 15:
                                file.Write(string.Format("{0},", correctedAccTableDisplay.ValueChan16Inst));
                                break;
                        }
                    }

                    // Closes the accumulated corrected-codeword line.
                    file.WriteLine();

                    // Count/2 is the number of symbol rows. Each symbol row may span up to three
                    // lines (instant, accumulated, accumulated %), and each line is written only
                    // when its title text is visible.
                    for (int i = 3; i < AvailableMeasurements.Count / 2 + 3; i++)
                    {
                        // Each symbol row may need up to three lines, written in the fixed order
                        // instant, accumulated and cumulative percent. A null here, from a child
                        // of the wrong type, throws on the next line.
                        var tableMeasurements = grid.Children[i] as SERMeasurementControls;
                        // The symbol label is written once, at the start of whichever of the three
                        // lines comes first.
                        file.Write(tableMeasurements.SymbolText + ",");

                        // The visibility of each caption decides whether its line is exported. So
                        // the file shows only what the table currently shows for that row.
                        if (tableMeasurements.titleInstantTxt.Visibility == Visibility.Visible)
                        {
                            // The instant caption goes in the sub-label column, right after the
                            // symbol label on the same line.
                            file.Write(tableMeasurements.SymbolInstantText + ",");
                            // The instant line reads the ValueChanNInst properties of this symbol
                            // row.
                            for (int j = 0; j < EnabledChannels.Count; j++)
                            {
                                switch (EnabledChannels[j])
                                {
                                    case 0:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan1Inst));
                                        break;
                                    case 1:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan2Inst));
                                        break;
                                    case 2:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan3Inst));
                                        break;
                                    case 3:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan4Inst));
                                        break;
                                    case 4:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan5Inst));
                                        break;
                                    case 5:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan6Inst));
                                        break;
                                    case 6:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan7Inst));
                                        break;
                                    case 7:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan8Inst));
                                        break;
                                    case 8:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan9Inst));
                                        break;
                                    case 9:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan10Inst));
                                        break;
                                    case 10:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan11Inst));
                                        break;
                                    case 11:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan12Inst));
                                        break;
                                    case 12:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan13Inst));
                                        break;
                                    case 13:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan14Inst));
                                        break;
                                    case 14:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan15Inst));
                                        break;
                                    case 15:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan16Inst));
                                        break;
                                }
                            }

                            // Ends the instant line. Any following accumulated or cumulative line
                            // starts on a new line with an empty label cell.
                            file.WriteLine();
                        }

                        // The accumulated line reads the ValueChanNAcc properties instead of the
                        // Inst ones.
                        if (tableMeasurements.titleAccumulatedTxt.Visibility == Visibility.Visible)
                        {
                            if (tableMeasurements.titleInstantTxt.Visibility == Visibility.Visible)
                            {
                                // A line after the first starts with an empty cell because the
                                // label column was already used by the first line.
                                file.Write("," + tableMeasurements.SymbolAccumulatedText + ",");
                            }
                            else
                            {
                                // With the instant line hidden, the accumulated caption follows
                                // the symbol label on the same line, so the label cell is not
                                // repeated.
                                file.Write(tableMeasurements.SymbolAccumulatedText + ",");
                            }

                            // Same mapping as the instant line, but against the Acc properties.
                            for (int j = 0; j < EnabledChannels.Count; j++)
                            {
                                switch (EnabledChannels[j])
                                {
                                    case 0:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan1Acc));
                                        break;
                                    case 1:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan2Acc));
                                        break;
                                    case 2:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan3Acc));
                                        break;
                                    case 3:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan4Acc));
                                        break;
                                    case 4:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan5Acc));
                                        break;
                                    case 5:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan6Acc));
                                        break;
                                    case 6:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan7Acc));
                                        break;
                                    case 7:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan8Acc));
                                        break;
                                    case 8:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan9Acc));
                                        break;
                                    case 9:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan10Acc));
                                        break;
                                    case 10:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan11Acc));
                                        break;
                                    case 11:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan12Acc));
                                        break;
                                    case 12:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan13Acc));
                                        break;
                                    case 13:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan14Acc));
                                        break;
                                    case 14:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan15Acc));
                                        break;
                                    case 15:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan16Acc));
                                        break;
                                }
                            }

                            // Ends the accumulated line.
                            file.WriteLine();
                        }

                        // The cumulative line reads the ValueChanNCumuPerc properties.
                        if (tableMeasurements.titleCumulativePercent.Visibility == Visibility.Visible)
                        {
                            // The cumulative line needs the empty label cell if either earlier
                            // line was written.
                            if (tableMeasurements.titleInstantTxt.Visibility == Visibility.Visible ||
                                     tableMeasurements.titleAccumulatedTxt.Visibility == Visibility.Visible)
                            {
                                file.Write("," + tableMeasurements.SymbolCumulativePercentText + ",");
                            }
                            else
                            {
                                // Only when both earlier lines are hidden does the cumulative
                                // caption share the line with the symbol label. If all three
                                // captions are hidden, only the label and its comma are written
                                // and no line ends, so the next row's text follows on the same
                                // line.
                                file.Write(tableMeasurements.SymbolCumulativePercentText + ",");
                            }

                            // Same mapping again, against the CumuPerc properties.
                            for (int j = 0; j < EnabledChannels.Count; j++)
                            {
                                switch (EnabledChannels[j])
                                {
                                    case 0:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan1CumuPerc));
                                        break;
                                    case 1:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan2CumuPerc));
                                        break;
                                    case 2:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan3CumuPerc));
                                        break;
                                    case 3:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan4CumuPerc));
                                        break;
                                    case 4:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan5CumuPerc));
                                        break;
                                    case 5:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan6CumuPerc));
                                        break;
                                    case 6:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan7CumuPerc));
                                        break;
                                    case 7:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan8CumuPerc));
                                        break;
                                    case 8:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan9CumuPerc));
                                        break;
                                    case 9:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan10CumuPerc));
                                        break;
                                    case 10:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan11CumuPerc));
                                        break;
                                    case 11:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan12CumuPerc));
                                        break;
                                    case 12:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan13CumuPerc));
                                        break;
                                    case 13:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan14CumuPerc));
                                        break;
                                    case 14:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan15CumuPerc));
                                        break;
                                    case 15:
                                        file.Write(string.Format("{0},", tableMeasurements.ValueChan16CumuPerc));
                                        break;
                                }
                            }

                            // Ends the cumulative line of this symbol row.
                            file.WriteLine();
                        }

                    }

                    // The fixed rows after the symbol block are located relative to Count/2 + 3.
                    // Adding or removing available measurements therefore moves them all together.
                    index = AvailableMeasurements.Count / 2 + 3;
                    ;
                    // The flit row sits just after the symbol rows. With 16 available measurements
                    // that is position 11.
                    var flitTableDisplay = grid.Children[index] as SERMeasurementControls;
                    // Like the two corrected-codeword rows, this single-line row writes ", ," so
                    // its values fall under the link columns.
                    file.Write(flitTableDisplay.SymbolText + ", ,");
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        switch (EnabledChannels[i])
                        {
                            case 0:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan1Inst));
                                break;
                            case 1:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan2Inst));
                                break;
                            case 2:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan3Inst));
                                break;
                            case 3:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan4Inst));
                                break;
                            case 4:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan5Inst));
                                break;
                            case 5:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan6Inst));
                                break;
                            case 6:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan7Inst));
                                break;
                            case 7:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan8Inst));
                                break;
                            case 8:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan9Inst));
                                break;
                            case 9:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan10Inst));
                                break;
                            case 10:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan11Inst));
                                break;
                            case 11:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan12Inst));
                                break;
                            case 12:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan13Inst));
                                break;
                            case 13:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan14Inst));
                                break;
                            case 14:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan15Inst));
                                break;
                            case 15:
                                file.Write(string.Format("{0},", flitTableDisplay.ValueChan16Inst));
                                break;
                        }
                    }

                    file.WriteLine();

                    // The codeword count row follows the flit row. With 16 available measurements
                    // that is position 12.
                    index = AvailableMeasurements.Count / 2 + 4;
                    var codeWordCounTableDisplay = grid.Children[index] as SERMeasurementControls;
                    file.Write(codeWordCounTableDisplay.SymbolText + ", ,");
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        switch (EnabledChannels[i])
                        {
                            case 0:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan1Inst));
                                break;
                            case 1:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan2Inst));
                                break;
                            case 2:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan3Inst));
                                break;
                            case 3:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan4Inst));
                                break;
                            case 4:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan5Inst));
                                break;
                            case 5:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan6Inst));
                                break;
                            case 6:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan7Inst));
                                break;
                            case 7:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan8Inst));
                                break;
                            case 8:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan9Inst));
                                break;
                            case 9:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan10Inst));
                                break;
                            case 10:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan11Inst));
                                break;
                            case 11:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan12Inst));
                                break;
                            case 12:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan13Inst));
                                break;
                            case 13:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan14Inst));
                                break;
                            case 14:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan15Inst));
                                break;
                            case 15:
                                file.Write(string.Format("{0},", codeWordCounTableDisplay.ValueChan16Inst));
                                break;
                        }
                    }

                    file.WriteLine();

                    // The character error row follows the codeword count row, at position 13 with
                    // 16 available measurements.
                    index = AvailableMeasurements.Count / 2 + 5;
                    var characterError = grid.Children[index] as SERMeasurementControls;
                    file.Write(characterError.SymbolText + ", ,");
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        switch (EnabledChannels[i])
                        {
                            case 0:
                                file.Write(string.Format("{0},", characterError.ValueChan1Inst));
                                break;
                            case 1:
                                file.Write(string.Format("{0},", characterError.ValueChan2Inst));
                                break;
                            case 2:
                                file.Write(string.Format("{0},", characterError.ValueChan3Inst));
                                break;
                            case 3:
                                file.Write(string.Format("{0},", characterError.ValueChan4Inst));
                                break;
                            case 4:
                                file.Write(string.Format("{0},", characterError.ValueChan5Inst));
                                break;
                            case 5:
                                file.Write(string.Format("{0},", characterError.ValueChan6Inst));
                                break;
                            case 6:
                                file.Write(string.Format("{0},", characterError.ValueChan7Inst));
                                break;
                            case 7:
                                file.Write(string.Format("{0},", characterError.ValueChan8Inst));
                                break;
                            case 8:
                                file.Write(string.Format("{0},", characterError.ValueChan9Inst));
                                break;
                            case 9:
                                file.Write(string.Format("{0},", characterError.ValueChan10Inst));
                                break;
                            case 10:
                                file.Write(string.Format("{0},", characterError.ValueChan11Inst));
                                break;
                            case 11:
                                file.Write(string.Format("{0},", characterError.ValueChan12Inst));
                                break;
                            case 12:
                                file.Write(string.Format("{0},", characterError.ValueChan13Inst));
                                break;
                            case 13:
                                file.Write(string.Format("{0},", characterError.ValueChan14Inst));
                                break;
                            case 14:
                                file.Write(string.Format("{0},", characterError.ValueChan15Inst));
                                break;
                            case 15:
                                file.Write(string.Format("{0},", characterError.ValueChan16Inst));
                                break;
                        }
                    }

                    file.WriteLine();

                    // The verdict row is the last row exported. Any grid children after it are not
                    // written.
                    index = AvailableMeasurements.Count / 2 + 6;
                    var verdict = grid.Children[index] as SERMeasurementControls;
                    file.Write(verdict.SymbolText + ", ,");
                    // The verdict row has no value properties. Its text is read from the TextBlock
                    // inside each valueChanNInst, so that Content must be a TextBlock.
                    for (int j = 0; j < EnabledChannels.Count; j++)
                    {
                        switch (EnabledChannels[j])
                        {
                            case 0:
                                // The verdict text is taken from the label's content. If that
                                // content is not a TextBlock, the cast gives null, the next line
                                // throws, and the whole export is reported as failed.
                                var txtBlock1 = verdict.valueChan1Inst.Content as TextBlock;
                                file.Write(txtBlock1.Text + ",");
                                break;
                            case 1:
                                var txtBlock2 = verdict.valueChan2Inst.Content as TextBlock;
                                file.Write(txtBlock2.Text + ",");
                                break;
                            case 2:
                                var txtBlock3 = verdict.valueChan3Inst.Content as TextBlock;
                                file.Write(txtBlock3.Text + ",");
                                break;
                            case 3:
                                var txtBlock4 = verdict.valueChan4Inst.Content as TextBlock;
                                file.Write(txtBlock4.Text + ",");
                                break;
                            case 4:
                                var txtBlock5 = verdict.valueChan5Inst.Content as TextBlock;
                                file.Write(txtBlock5.Text + ",");
                                break;
                            case 5:
                                var txtBlock6 = verdict.valueChan6Inst.Content as TextBlock;
                                file.Write(txtBlock6.Text + ",");
                                break;
                            case 6:
                                var txtBlock7 = verdict.valueChan7Inst.Content as TextBlock;
                                file.Write(txtBlock7.Text + ",");
                                break;
                            case 7:
                                var txtBlock8 = verdict.valueChan8Inst.Content as TextBlock;
                                file.Write(txtBlock8.Text + ",");
                                break;
                            case 8:
                                var txtBlock9 = verdict.valueChan9Inst.Content as TextBlock;
                                file.Write(txtBlock9.Text + ",");
                                break;
                            case 9:
                                var txtBlock10 = verdict.valueChan10Inst.Content as TextBlock;
                                file.Write(txtBlock10.Text + ",");
                                break;
                            case 10:
                                var txtBlock11 = verdict.valueChan11Inst.Content as TextBlock;
                                file.Write(txtBlock11.Text + ",");
                                break;
                            case 11:
                                var txtBlock12 = verdict.valueChan12Inst.Content as TextBlock;
                                file.Write(txtBlock12.Text + ",");
                                break;
                            case 12:
                                var txtBlock13 = verdict.valueChan13Inst.Content as TextBlock;
                                file.Write(txtBlock13.Text + ",");
                                break;
                            case 13:
                                var txtBlock14 = verdict.valueChan14Inst.Content as TextBlock;
                                file.Write(txtBlock14.Text + ",");
                                break;
                            case 14:
                                var txtBlock15 = verdict.valueChan15Inst.Content as TextBlock;
                                file.Write(txtBlock15.Text + ",");
                                break;
                            case 15:
                                var txtBlock16 = verdict.valueChan16Inst.Content as TextBlock;
                                file.Write(txtBlock16.Text + ",");
                                break;
                        }
                    }

                    // Ends the verdict line, which is the last line of the snapshot.
                    file.WriteLine();

                    // The message is shown inside the using block, so the writer is flushed and
                    // closed only after Show returns.
                    MessageBoxUserControl.Show("Data saved to " + ofExports.FileName, "ThunderBERT",
                        MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                }
            }
            catch
            {
                // A partial file from a failed write is left on disk, and the cause of the
                // exception is not shown.
                MessageBoxUserControl.Show("Failed to save data.", "Save Error", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }

        /// <summary>
        /// Maps a bit error rate to "Pass" or "Fail". The target text box holds an exponent, and
        /// the threshold is 10 to the minus that number. A target of "12" gives 1e-12, so 5e-13
        /// passes while exactly 1e-12 fails, because the test is strict. The tolerance CSV exports
        /// use this for their result rows.
        /// </summary>
        public static string CheckJitterToleranceVerdict(double BER)
        {
            // The ITOL target is used only while ITOL is selected and its box has text. Otherwise
            // the code falls through to the JTOL target.
            if (MeasurementView.IsITOLSelected && UC_ItolCon.tb_target.Text != "")
            {
                double BER_Threshold = Math.Pow(10, -1 * Convert.ToDouble(UC_ItolCon.tb_target.Text));
                // Lower is better here: only a rate below the threshold passes.
                if (BER < BER_Threshold)
                    return "Pass";
                else
                    return "Fail";
            }
            // Reached when ITOL is not selected or its box is empty. The JTOL target is then
            // applied the same way.
            if (UC_JtolCon.tb_target.Text != "")
            {
                double BER_Threshold = Math.Pow(10, -1 * Convert.ToDouble(UC_JtolCon.tb_target.Text));
                if (BER < BER_Threshold)
                    return "Pass";
                else
                    return "Fail";
            }
            // With no target text in the box that was checked, the verdict is always "Fail".
            return "Fail";

        }

        /// <summary>
        /// Margin in percent of y over the automatic UI value stored for frequency x. x must equal
        /// a listed frequency exactly, as a double compare, or the result is NaN. The UI value list
        /// must be indexed in step with the frequency list. Example: y 0.5 with a stored value of
        /// 0.4 gives (0.5 - 0.4) / 0.5 * 100 = 20.
        /// </summary>
        public static double CalPerc(double x, double y)
        {
            // IndexOf needs an exact double match, so a frequency that differs from the listed one
            // only by rounding yields NaN. The frequency list is copied with ToList for each
            // lookup. A y of zero divides by zero under double rules, giving an infinity or NaN
            // instead of an exception.
            var percent = UC_JtolCon.Jittertolerance_AutomaticFMFrequency.ToList().IndexOf(x) == -1 || UC_JtolCon.Jittertolerance_AutomaticFMFrequency.ToList().IndexOf(x) < 0 ? double.NaN :
                                                                                                             (y - UC_JtolCon.JitterTolerance_AutomaticUIValue[UC_JtolCon.Jittertolerance_AutomaticFMFrequency.ToList().IndexOf(x)]) / y * 100;
            // A negative margin, where y is below the stored value, is reported as NaN instead of
            // a number. NaN < 0 is false, so a NaN from the lookup passes through Math.Round
            // unchanged. Other values are rounded to two decimals, so 12.345 becomes 12.34 under
            // the default banker's rounding.
            percent = percent < 0 ? double.NaN : Math.Round(percent, 2);
            // Results are NaN, a margin of zero or more rounded to two decimals, or positive
            // infinity when y is zero and the stored value is negative.
            return percent;
        }

        /// <summary>
        /// Margin in percent of value over the ITOL target number typed in tb_target. A value of 15
        /// with a target of 12 gives (15 - 12) / 15 * 100 = 20. The target text is parsed on each
        /// call, so text that is not a number throws FormatException.
        /// </summary>
        private double CalPercITOL(double value)
        {
            // The zero test avoids dividing by zero. A zero value is returned as 0 without reading
            // the target box.
            if (value != 0)
                return ((value - Convert.ToDouble(UC_ItolCon.tb_target.Text)) / value) * 100;
            // Only reached for value 0, so this always returns 0.
            return value;
        }

        /// <summary>
        /// Writes three header lines, each repeated once per enabled link: the link title, the row
        /// symbol texts, and the Instant / Accumulated / Accumulated Error (%) captions. Symbol
        /// rows (children 3 to Count/2+2) take three columns and every other child takes one, with
        /// two extra separators between link blocks. This must match the data lines written in
        /// SerCtrlTitle_OnSaveButtonAllClick, so a change to one layout needs the same change in
        /// the other.
        /// </summary>
        private void WriteHeaders(System.IO.StreamWriter file, Grid tableGrid)
        {
            // First header line: each link block starts with its "Link N" title, followed by one
            // empty cell per data column of that block.
            for (int i = 0; i < EnabledChannels.Count; i++)
            {
                // Channel numbers are 0-based internally, so channel 0 is titled "Link 1", as in
                // the snapshot export.
                file.Write(string.Format("Link {0}", (EnabledChannels[i] + 1)));
                // Columns are counted by grid position from index 1, not by type. The data lines
                // write columns only for SERMeasurementControls children found in one of the two
                // dictionaries, so the counts match only when every child qualifies.
                for (int childIndex = 1; childIndex < tableGrid.Children.Count; childIndex++)
                {
                    // Same symbol-row range as in the snapshot export. These children get three
                    // columns, one for each of their three stored values per sample.
                    if (childIndex > 2 && childIndex < AvailableMeasurements.Count / 2 + 3)
                    {
                        // Three separators, one for each of the Instant, Accumulated and
                        // Accumulated Error (%) columns a symbol row gets per sample.
                        file.Write(",");
                        file.Write(",");
                        file.Write(",");
                    }
                    else
                    {
                        // Every non-symbol row takes a single data column.
                        file.Write(",");
                    }
                }
                // These two separators give each block two more cells, matching the ",," written
                // after each link block in the data lines. With one value row and one symbol row,
                // each block spans 1 + 3 + 2 = 6 separators on every line.
                file.Write(",");
                file.Write(",");
            }

            // Ends the line of link titles.
            file.WriteLine();

            // Second header line: the row symbol texts, each placed over the first column of its
            // row.
            for (int i = 0; i < EnabledChannels.Count; i++)
            {
                // The leading comma fills the cell under the link title. Together with the single
                // trailing comma below, it keeps this line at the same separator count per block
                // as the title line.
                file.Write(",");
                for (int childIndex = 1; childIndex < tableGrid.Children.Count; childIndex++)
                {

                    // Every child from index 1 is read as a SERMeasurementControls here, so the
                    // grid must hold only such rows after the first child.
                    var tableMeasurements = tableGrid.Children[childIndex] as SERMeasurementControls;
                    if (childIndex > 2 && childIndex < AvailableMeasurements.Count / 2 + 3)
                    {
                        // A null SymbolText becomes an empty caption instead of throwing, but a
                        // null control, from a child of another type, still throws here.
                        file.Write(tableMeasurements.SymbolText ?? "");
                        // The text and three separators put the symbol caption over the Instant
                        // column and leave the next two cells blank.
                        for(int j = 0; j < 3; j++)
                        {
                            file.Write(",");
                        }
                    }
                    else
                    {
                        // A value row's caption sits directly over its single data column.
                        file.Write(tableMeasurements.SymbolText ?? "");
                        file.Write(",");
                    }
                }
                // A single trailing separator. The next block's leading comma supplies the second
                // one.
                file.Write(",");
            }

            // Ends the symbol-text line.
            file.WriteLine();

            // Third header line: the three per-sample captions under each symbol row, with blank
            // cells elsewhere.
            for (int i = 0; i < EnabledChannels.Count; i++)
            {
                file.Write(",");
                for (int childIndex = 1; childIndex < tableGrid.Children.Count; childIndex++)
                {

                    var tableMeasurements = tableGrid.Children[childIndex] as SERMeasurementControls;
                    // Same symbol-row range as the two lines above, so the three captions land
                    // under their symbol text.
                    if (childIndex > 2 && childIndex < AvailableMeasurements.Count / 2 + 3)
                    {
                        // The captions are written with a space after each comma, so the second
                        // and third captions start with a space in the CSV cell.
                        file.Write("Instant");
                        file.Write(", Accumulated");
                        file.Write(", Accumulated Error (%)");
                        file.Write(",");
                    }
                    else
                    {
                        // Value rows get a blank cell on this line because they have no per-sample
                        // captions.
                        file.Write(",");
                    }
                }
                // Same single closing separator as on the symbol-text line.
                file.Write(",");
            }

            // Ends the last header line. The sample lines follow directly.
            file.WriteLine();
        }

        /// <summary>
        /// Writes the stored sample history of every table row, split across numbered CSV files
        /// that each start with the headers from WriteHeaders.
        /// </summary>
        private void SerCtrlTitle_OnSaveButtonAllClick()
        {
            // Counts the files opened so far; it also supplies the 1-based suffix for the next
            // file name.
            int NumFilesWritten = 0;
            // Same dialog set-up as the snapshot export. The chosen name is only the base for the
            // numbered part files.
            var ofExports = new SaveFileDialog
            {
                Title = "Save SER Data",
                RestoreDirectory = true,
                InitialDirectory = Properties.Settings.Default.LastSaveDirectory ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                AddExtension = true,
                DefaultExt = ".csv",
                Filter = "Comma Separated (*.csv)| *.csv",
                FileName = "SER_" + DateTime.Now.ToString("yyyyMMdd") + "T" + DateTime.Now.ToString("HHmmss")
            };
            // Cancelling leaves the settings untouched and writes no file.
            if (ofExports.ShowDialog() != true)
            {
                return;
            }

            // The folder is remembered before any part file is created, so it is kept even if the
            // export fails.
            Properties.Settings.Default.LastSaveDirectory = System.IO.Path.GetDirectoryName(ofExports.FileName);
            Properties.Settings.Default.Save();

            // Exceptions from a missing grid, an index past the end of a dictionary list or a file
            // that cannot be opened all end in the failure message below.
            try
            {

                // Same grid lookup as the snapshot export. A different child layout makes the "as"
                // casts give null and throw.
                var grid = ((graphControlGrid.Children[1] as ScrollViewer).Content as Grid);
                // The qualifying row controls in grid order. That order fixes the column order of
                // every data line.
                List<SERMeasurementControls> controls = new List<SERMeasurementControls>();
                // Only SERMeasurementControls children from index 1 take part, so other children
                // produce no data columns.
                for (int childIndex = 1; childIndex < grid.Children.Count; childIndex++)
                {
                    // Unlike WriteHeaders, children of another type are skipped here instead of
                    // throwing.
                    var tableMeasurements = grid.Children[childIndex] as SERMeasurementControls;
                    if (tableMeasurements != null)
                    {
                        controls.Add(tableMeasurements);
                    }
                }

                // Data has been sampled differently for each row
                // Find the row with maximum number of samples
                int maxLength1 = 0, maxLength2 = 0;
                // The two maxima are kept apart because value rows and symbol rows store their
                // samples differently.
                foreach (var control in controls)
                {
                    // A SymbolText found in both dictionaries is treated only as a value row, both
                    // here and when writing. The two branches must keep this order in both places,
                    // or the column count and the length bound stop matching.
                    if (SERValDictionary.ContainsKey(control.SymbolText))
                    {
                        // The count of stored values for this value row.
                        int length = SERValDictionary[control.SymbolText].Count;
                        if (length > maxLength1)
                        {
                            maxLength1 = length;
                        }
                    }
                    else if (SERSymbolsDictionary.ContainsKey(control.SymbolText))
                    {
                        // A symbol row's count includes all three stored values per sample, so 30
                        // entries are 10 samples.
                        int length = SERSymbolsDictionary[control.SymbolText].Count;
                        if (length > maxLength2)
                        {
                            maxLength2 = length;
                        }
                    }
                }

                // One loop index reads both dictionaries, so the output is bounded by the shorter
                // of the two longest rows. If no control matches one of the dictionaries, this is
                // 0: no file is created, but the success message is still shown.
                int maxLength = Math.Min(maxLength1, maxLength2);
                // Stays null when maxLength is 0, because no file is opened. The null tests below
                // then skip the close.
                System.IO.StreamWriter file = null;
                // Steps by 3 because each symbol row stores three values per sample in sequence,
                // read as col, col+1 and col+2 to fill the Instant, Accumulated and Accumulated
                // Error (%) columns. Value rows are indexed with the same col, so only every third
                // of their entries is written. With maxLength 10, lines are written for col 0, 3,
                // 6 and 9.
                for (int col = 0; col < maxLength; col += 3)
                {
                    // A new file starts whenever col is a multiple of FileRowSize. Because col
                    // only takes multiples of 3, a FileRowSize of 300 gives 100 sample lines per
                    // file plus the three header lines. The previous writer is closed first so its
                    // buffer is flushed before the next file is opened.
                    if (col % FileRowSize == 0)
                    {
                        // Only null before the first part file is opened.
                        if (file != null)
                        {
                            // Close flushes and releases the finished part before the next is
                            // created.
                            file.Close();
                        }
                        // Incremented before the name is built, so the first file is "_1".
                        NumFilesWritten++;
                        // Each part is named by cutting the last four characters of the chosen
                        // name, which assumes a four-character extension such as ".csv", and
                        // inserting a 1-based counter. "Run.csv" becomes "Run_1.csv", "Run_2.csv"
                        // and so on. The chosen name itself is never written.
                        file = new System.IO.StreamWriter(ofExports.FileName.Substring(0, ofExports.FileName.Length - 4) + "_" + NumFilesWritten.ToString() + ofExports.FileName.Substring(ofExports.FileName.Length - 4));
                        // Every part, not just the first, starts with the three header lines, so
                        // each file can be read on its own.
                        WriteHeaders(file, grid);
                    }
                    // One block per enabled link on every sample line, in the order WriteHeaders
                    // uses for its link titles.
                    for (int i = 0; i < EnabledChannels.Count; i++)
                    {
                        foreach (var control in controls)
                        {
                            // Value rows are tested first, in the same order as in the length scan
                            // above.
                            if (SERValDictionary.ContainsKey(control.SymbolText))
                            {
                                // The leading separator puts this value in the next column, as
                                // counted in WriteHeaders.
                                file.Write(",");
                                // The "FEC Links" row holds a pass flag: exactly 1 is written as
                                // Pass, and any other value as Fail.
                                if (control.SymbolText == "FEC Links")
                                {
                                    // The comparison is an exact double equality, so a stored
                                    // 0.999 still gives "Fail".
                                    string txt = SERValDictionary[control.SymbolText][col] == 1 ? "Pass" : "Fail";
                                    file.Write(txt ?? "");
                                }
                                else
                                {
                                    // A value row whose list holds no entry at col throws
                                    // ArgumentOutOfRangeException, and the catch reports a
                                    // failure.
                                    file.Write(string.Format("{0}", SERValDictionary[control.SymbolText][col]));
                                }
                            }
                            else if (SERSymbolsDictionary.ContainsKey(control.SymbolText))
                            {
                                // Each symbol row needs at least col + 3 entries. If a list's
                                // length is not a multiple of three, the last read runs past its
                                // end and the export is reported as failed.
                                file.Write(",");
                                // Three consecutive entries of a symbol row form one sample line
                                // entry, matching the three captions in WriteHeaders.
                                file.Write(string.Format("{0}", SERSymbolsDictionary[control.SymbolText][col + 0]));
                                file.Write(",");
                                file.Write(string.Format("{0}", SERSymbolsDictionary[control.SymbolText][col + 1]));
                                file.Write(",");
                                // The third entry fills the Accumulated Error (%) column.
                                file.Write(string.Format("{0}", SERSymbolsDictionary[control.SymbolText][col + 2]));
                            }
                        }
                        // Two separators close each link block, matching the two extra commas per
                        // link in the header lines.
                        file.Write(",");
                        // This second separator matches the two extra separators per link in the
                        // headers.
                        file.Write(",");
                    }
                    // One line per written sample, holding one block for each enabled link.
                    file.WriteLine();
                }

                // Closes and flushes the last part file, which may hold fewer lines than
                // FileRowSize / 3.
                if (file != null)
                {
                    file.Close();
                }

                // The message names the file chosen in the dialog, while the data is in the
                // numbered files derived from it.
                MessageBoxUserControl.Show("Data saved to " + ofExports.FileName, "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
            catch (Exception ex)
            {
                // Part files already closed stay on disk, and the exception details are not shown.
                MessageBoxUserControl.Show("Failed to save data.", "Save Error", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
            }
        }
    }
}
