/*
 * Builds the measurement table for the current view, picking one of four layouts from
 * measurementsView_.measurement: a fixed SER layout of symbol rows, a JTOL or ITOL list that also
 * installs its graph element and a one-second timer, or a general list used for FEC and every
 * other view. Each layout stacks one control per row in an Auto-height Grid, labels the channel
 * columns from EnabledChannels and collapses columns past the channel count. It then wraps the
 * Grid in a ScrollViewer placed in column 1 of graphControlGrid. Every data row registers an empty
 * list under its label in a per-view collection, and the finished graphControlGrid is stored once
 * per view in StaticGraphControlGrid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using System.Windows.Threading;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        /// <summary>
        /// Builds the table for the view held in measurementsView_ and adds it, inside a
        /// ScrollViewer, to column 1 of graphControlGrid. It reads EnabledChannels,
        /// CombineChannels, AvailableMeasurements and measurementsView_.channels, and writes into
        /// the per-view label collections. Nothing in this method removes an earlier table from
        /// graphControlGrid, so each call adds one more ScrollViewer child to it.
        /// </summary>
        private void CreateTable()
        {
            // SER layout: a fixed set of rows rather than one row per measurement. The rows are
            // title, Time, Symbol 0, then AvailableMeasurements.Count / 2 numbered symbol rows,
            // then Symbol over, SER Margin, Post-FEC CER and FEC Links. Only the numbered symbol
            // rows get their own measurement ids; every other data row uses SERInstantTime.
            if (measurementsView_.measurement == MEASUREMENTSVIEW.SER)
            {
                // A new Grid on each call, so rows from an earlier call never carry over; in this
                // branch a RowDefinition is added for each control just before the control is
                // placed.
                Grid table = new Grid();
                // Clears every entry of PassedPoints without removing any, so the list keeps its
                // Count; an empty list is left untouched.
                for (int i = 0; i < PassedPoints.Count; i++)
                {
                    PassedPoints[i] = null;
                }
                // Auto height makes each row as tall as its content, and zero when that content is
                // collapsed, so hidden rows and columns take no space.
                table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // Only the title row sets IsTitle = true, and only the title subscribes to the
                // save events; data rows subscribe to the right-button event instead.
                SERMeasurementControls serCtrlTitle = new SERMeasurementControls() { IsTitle = true };
                serCtrlTitle.SymbolInstantText = "Corrected Codeword Count";
                // Saving from the SER title goes through the SerCtrlTitle handlers, not the
                // CtrlTitle handlers that the JTOL, ITOL and general titles use.
                serCtrlTitle.OnSaveButtonAllClick += SerCtrlTitle_OnSaveButtonAllClick;
                serCtrlTitle.OnSaveButtonClick += SerCtrlTitle_OnSaveButtonClick;
                // Labels the title's channel columns: each enabled channel index writes a header
                // into the column numbered index plus one, so column position follows the channel
                // index, not the loop position. Example: EnabledChannels = {1, 3} writes into
                // columns 2 and 4 and leaves columns 1 and 3 with the headers they already had.
                for (int i = 0; i < EnabledChannels.Count; i++)
                {
                    // Only indexes 0 to 15 have a case; any other value matches nothing and is
                    // skipped without error, because the switch has no default.
                    switch (EnabledChannels[i])
                    {
                        case 0:
                            // Header text is the index plus one, worded as Link when
                            // CombineChannels is set and as Channel otherwise. Example: index 0
                            // gives Link 1 or Channel 1, index 15 gives Link 16 or Channel 16.
                            // Every case below builds the same text at FontSize 12 and differs
                            // only in the target column.
                            serCtrlTitle.valueChan1Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 1:
                            serCtrlTitle.valueChan2Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 2:
                            serCtrlTitle.valueChan3Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 3:
                            serCtrlTitle.valueChan4Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 4:
                            serCtrlTitle.valueChan5Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 5:
                            serCtrlTitle.valueChan6Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 6:
                            serCtrlTitle.valueChan7Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 7:
                            serCtrlTitle.valueChan8Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 8:
                            serCtrlTitle.valueChan9Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 9:
                            serCtrlTitle.valueChan10Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 10:
                            serCtrlTitle.valueChan11Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 11:
                            serCtrlTitle.valueChan12Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 12:
                            serCtrlTitle.valueChan13Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 13:
                            serCtrlTitle.valueChan14Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 14:
                            serCtrlTitle.valueChan15Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 15:
                            serCtrlTitle.valueChan16Inst.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                    }
                }

                // Collapses column borders by count alone: for a count of 1, 2, 4 or 8, every
                // column after that many is collapsed. Example: EnabledChannels = {0, 1, 2, 3} has
                // count 4, so columns 5 to 16 collapse and columns 1 to 4 stay. Which indexes are
                // enabled plays no part here, only how many there are.
                switch (EnabledChannels.Count)
                {
                    case 1:
                        serCtrlTitle.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        serCtrlTitle.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        serCtrlTitle.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        serCtrlTitle.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlTitle.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    // Counts of 3 and 16 collapse nothing, and so does any count with no case at
                    // all (0, 5, 12 and so on), since the switch has no default; the columns then
                    // keep the visibility they were created with.
                    case 3:
                        break;
                    case 16:
                        break;
                }

                // Row 0, the only RowDefinition added so far, holds the title.
                Grid.SetRow(serCtrlTitle, 0);
                table.Children.Add(serCtrlTitle);

                // Row 1 is the Time (s) row. It and the other fixed rows share one pattern: set
                // the label, hook the right-button handler, pick SERInstantTime, drop the
                // control's first child, and register an empty list under the label.
                table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                SERMeasurementControls serCtrlSymbol0 = new SERMeasurementControls() { IsTitle = false };
                serCtrlSymbol0.SymbolText = "Time (s)";
                // Every SER data row, fixed or numbered, sends right-button clicks to the same
                // SerCtrl_OnRightButtonClicked handler, so that one handler receives clicks from
                // all of them.
                serCtrlSymbol0.OnRightButtonClicked += SerCtrl_OnRightButtonClicked;
                serCtrlSymbol0.MeasurementsControlInstant = MEASUREMENTSCONTROL.SERInstantTime;
                // Removes the first child element of the control's mainGrid. Which element that is
                // depends on the order in the control's own markup, so reordering that markup
                // changes what disappears here. Each SER data row does this once; the title row
                // keeps its first child.
                serCtrlSymbol0.mainGrid.Children.RemoveAt(0);
                // The SERValDictionary key is the label text itself, here Time (s); changing
                // SymbolText above changes the key with it.
                SERValDictionary.Add(serCtrlSymbol0.SymbolText, new List<double>());

                // Data-row columns collapse by measurementsView_.channels.Count, while the title
                // used EnabledChannels.Count. When the two counts are equal, the title and the
                // rows keep the same number of columns visible; when they differ, the visible
                // column counts differ too.
                switch (measurementsView_.channels.Count)
                {
                    case 1:
                        serCtrlSymbol0.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        serCtrlSymbol0.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        serCtrlSymbol0.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        serCtrlSymbol0.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol0.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    // Three channels keep every column. This switch lists case 16 explicitly; the
                    // switches for the later rows leave it out and get the same result, because an
                    // unmatched count collapses nothing.
                    case 3:
                        break;
                    case 16:
                        break;
                }
                // Time (s) sits in row 1, directly under the title.
                Grid.SetRow(serCtrlSymbol0, 1);
                table.Children.Add(serCtrlSymbol0);

                // Row 2 holds the fixed Symbol 0 row, so the numbered symbol rows below it start
                // at Symbol 1.
                table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                SERMeasurementControls serCtrlSymbol1 = new SERMeasurementControls() { IsTitle = false };
                serCtrlSymbol1.SymbolText = "Symbol 0";
                serCtrlSymbol1.OnRightButtonClicked += SerCtrl_OnRightButtonClicked;
                serCtrlSymbol1.MeasurementsControlInstant = MEASUREMENTSCONTROL.SERInstantTime;
                serCtrlSymbol1.mainGrid.Children.RemoveAt(0);
                // Symbol 0 is keyed into SERValDictionary together with the fixed rows, not into
                // SERSymbolsDictionary where the numbered rows go. Between them the two
                // collections receive every SER data-row label.
                SERValDictionary.Add(serCtrlSymbol1.SymbolText, new List<double>());

                switch (measurementsView_.channels.Count)
                {
                    case 1:
                        serCtrlSymbol1.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        serCtrlSymbol1.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        serCtrlSymbol1.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        serCtrlSymbol1.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbol1.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                }
                // Symbol 0 fills row 2, leaving row 3 onward for the numbered symbols.
                Grid.SetRow(serCtrlSymbol1, 2);
                table.Children.Add(serCtrlSymbol1);

                // One numbered row for each pair of available measurements, by integer division: 8
                // measurements give 4 rows (Symbol 1 to Symbol 4), 7 give 3, and 0 or 1 give none.
                // With none, the fixed rows after the loop start right at row 3.
                for (int i = 0; i < AvailableMeasurements.Count / 2; i++)
                {
                    table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    // Unlike the fixed rows, these are built without setting IsTitle and without
                    // SERInstantTime; each one gets its own pair of ids below.
                    SERMeasurementControls serCtrlSymbol = new SERMeasurementControls();
                    // Numbering starts at 1 because Symbol 0 is already the fixed row above: loop
                    // pass i = 0 yields Symbol 1.
                    serCtrlSymbol.SymbolText = $"Symbol {i + 1}";
                    serCtrlSymbol.OnRightButtonClicked += SerCtrl_OnRightButtonClicked;
                    // Tag stores the same number as the label, for example 1 for Symbol 1, so the
                    // symbol number can be read from the control without parsing SymbolText.
                    serCtrlSymbol.Tag = i + 1;
                    serCtrlSymbol.mainGrid.Children.RemoveAt(0);
                    // Each numbered row gets the same three entries, all set to true:
                    // SERInstantRefChan, SERAccumulatedRefChan and DLCrossingTimes. These are also
                    // the three ids later passed to graphControl.PopulateControls.
                    serCtrlSymbol.MeasurementControlDict.Add(MEASUREMENTSCONTROL.SERInstantRefChan, true);
                    serCtrlSymbol.MeasurementControlDict.Add(MEASUREMENTSCONTROL.SERAccumulatedRefChan, true);
                    serCtrlSymbol.MeasurementControlDict.Add(MEASUREMENTSCONTROL.DLCrossingTimes, true);
                    // The ids come from enum arithmetic on consecutive integer values: pass i uses
                    // 40 + 2i for the instant id and 41 + 2i for the accumulated id. Example:
                    // Symbol 1 (i = 0) gets 40 and 41, and Symbol 3 (i = 2) gets 44 and 45. The
                    // cast succeeds for any integer, so these values name real members only if the
                    // enum defines them in that order.
                    serCtrlSymbol.MeasurementsControlInstant = (MEASUREMENTSCONTROL)40 + (i)*2;
                    serCtrlSymbol.MeasurementsControlAccumulated = (MEASUREMENTSCONTROL)41 + (i) * 2;
                    // Numbered symbol labels are the keys of SERSymbolsDictionary: Symbol 1,
                    // Symbol 2 and so on.
                    SERSymbolsDictionary.Add(serCtrlSymbol.SymbolText, new List<double>());

                    switch (measurementsView_.channels.Count)
                    {
                        case 1:
                            serCtrlSymbol.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 2:
                            serCtrlSymbol.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 4:
                            serCtrlSymbol.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 8:
                            serCtrlSymbol.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                            serCtrlSymbol.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 3:
                            break;
                    }

                    // Row i + 3 comes after the title, Time and Symbol 0 rows; with 4 symbol rows
                    // they fill rows 3 to 6.
                    Grid.SetRow(serCtrlSymbol, i + 3);
                    table.Children.Add(serCtrlSymbol);
                }
                // The RowDefinition for the Symbol over row is added before its control is
                // created. With 4 symbol rows there are then 8 definitions, rows 0 to 7.
                table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                // Symbol over is a fixed row built after the loop, with the same pattern as Time
                // (s), not another numbered row with its own ids.
                SERMeasurementControls serCtrlSymbolOver = new SERMeasurementControls() { IsTitle = false };
                // The interpolated string already builds the full label, so String.Format receives
                // text with no placeholders and returns it as it is. With 9 available
                // measurements, integer division gives Symbol over 4, which matches the last
                // numbered row, Symbol 4.
                serCtrlSymbolOver.SymbolText = String.Format($"Symbol over {AvailableMeasurements.Count / 2}");
                serCtrlSymbolOver.OnRightButtonClicked += SerCtrl_OnRightButtonClicked;
                serCtrlSymbolOver.MeasurementsControlInstant = MEASUREMENTSCONTROL.SERInstantTime;
                serCtrlSymbolOver.mainGrid.Children.RemoveAt(0);
                // The key changes with AvailableMeasurements.Count; with 8 measurements it is
                // Symbol over 4.
                SERValDictionary.Add(serCtrlSymbolOver.SymbolText, new List<double>());

                switch (measurementsView_.channels.Count)
                {
                    case 1:
                        serCtrlSymbolOver.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        serCtrlSymbolOver.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        serCtrlSymbolOver.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        serCtrlSymbolOver.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSymbolOver.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                }
                // Row (Count / 2) + 3 is the first row after the numbered symbols: 8 measurements
                // put the symbols in rows 3 to 6 and this row at 7.
                Grid.SetRow(serCtrlSymbolOver, (AvailableMeasurements.Count / 2) + 3);
                table.Children.Add(serCtrlSymbolOver);

                // From here on, each fixed row adds its RowDefinition and takes the next index, so
                // the number of definitions stays one more than the highest row index used.
                table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // IsTitle = false is set in the initializer on every fixed data row; only the
                // numbered symbol rows leave it at the control's default.
                SERMeasurementControls serCtrlSerMargin = new SERMeasurementControls() { IsTitle = false };
                serCtrlSerMargin.SymbolText = "SER Margin (%)";
                serCtrlSerMargin.OnRightButtonClicked += SerCtrl_OnRightButtonClicked;
                // Like the other fixed rows, SER Margin uses SERInstantTime and sets no
                // accumulated id.
                serCtrlSerMargin.MeasurementsControlInstant = MEASUREMENTSCONTROL.SERInstantTime;
                serCtrlSerMargin.mainGrid.Children.RemoveAt(0);
                SERValDictionary.Add(serCtrlSerMargin.SymbolText, new List<double>());

                switch (measurementsView_.channels.Count)
                {
                    case 1:
                        serCtrlSerMargin.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        serCtrlSerMargin.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        serCtrlSerMargin.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        serCtrlSerMargin.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerMargin.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                }
                // Row (Count / 2) + 4, which is row 8 with 8 measurements.
                Grid.SetRow(serCtrlSerMargin, (AvailableMeasurements.Count / 2) + 4);
                table.Children.Add(serCtrlSerMargin);

                table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                SERMeasurementControls serCtrlSerP3 = new SERMeasurementControls() { IsTitle = false };
                serCtrlSerP3.SymbolText = "Post-FEC CER";
                serCtrlSerP3.OnRightButtonClicked += SerCtrl_OnRightButtonClicked;
                serCtrlSerP3.MeasurementsControlInstant = MEASUREMENTSCONTROL.SERInstantTime;
                serCtrlSerP3.mainGrid.Children.RemoveAt(0);
                SERValDictionary.Add(serCtrlSerP3.SymbolText, new List<double>());

                switch (measurementsView_.channels.Count)
                {
                    case 1:
                        serCtrlSerP3.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        serCtrlSerP3.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        serCtrlSerP3.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        serCtrlSerP3.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlSerP3.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                }
                // Row (Count / 2) + 5, which is row 9 with 8 measurements.
                Grid.SetRow(serCtrlSerP3, (AvailableMeasurements.Count / 2) + 5);
                table.Children.Add(serCtrlSerP3);

                table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                SERMeasurementControls serCtrlCWE = new SERMeasurementControls() { IsTitle = false };
                serCtrlCWE.SymbolText = "FEC Links";
                serCtrlCWE.OnRightButtonClicked += SerCtrl_OnRightButtonClicked;
                serCtrlCWE.MeasurementsControlInstant = MEASUREMENTSCONTROL.SERInstantTime;
                serCtrlCWE.mainGrid.Children.RemoveAt(0);
                // With FEC Links, this call has added six keys to SERValDictionary: Time (s),
                // Symbol 0, Symbol over N, SER Margin (%), Post-FEC CER and FEC Links.
                SERValDictionary.Add(serCtrlCWE.SymbolText, new List<double>());

                switch (measurementsView_.channels.Count)
                {
                    case 1:
                        serCtrlCWE.borderSymbolValueChan2.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        serCtrlCWE.borderSymbolValueChan3.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan4.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        serCtrlCWE.borderSymbolValueChan5.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan6.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan7.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan8.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        serCtrlCWE.borderSymbolValueChan9.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan10.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan11.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan12.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan13.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan14.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan15.Visibility = Visibility.Collapsed;
                        serCtrlCWE.borderSymbolValueChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                }
                // Row (Count / 2) + 6 is the last row, so the table has (Count / 2) + 7 rows in
                // all: 8 measurements give 11 rows, and 0 measurements give 7.
                Grid.SetRow(serCtrlCWE, (AvailableMeasurements.Count / 2) + 6);
                table.Children.Add(serCtrlCWE);
              
                // Wraps the table so it can scroll in either direction; with Auto, each scrollbar
                // appears only when the table is larger than the space it is given.
                ScrollViewer serSv = new ScrollViewer();
                serSv.Content = table;
                serSv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                serSv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                serSv.Margin = new Thickness(10);
                // Column 1 of graphControlGrid is the cell that every layout in this method uses
                // for its table.
                Grid.SetColumn(serSv, 1);
                graphControlGrid.Children.Add(serSv);
                
                // Replaces the graph's button row. After clearing it, PopulateControls receives
                // the same three ids the numbered symbol rows carry, so the graph buttons and the
                // rows name the same controls.
                graphControl.graphBtnControl.Children.Clear();
                List<MEASUREMENTSCONTROL> tempList = new List<MEASUREMENTSCONTROL>();
                tempList.Add(MEASUREMENTSCONTROL.SERInstantRefChan);
                tempList.Add(MEASUREMENTSCONTROL.SERAccumulatedRefChan);
                tempList.Add(MEASUREMENTSCONTROL.DLCrossingTimes);
                graphControl.PopulateControls(tempList);
                // Marks every button in graphBtnControl as UNAVAILABLE. The cast requires each
                // child to be a MeasurementControl; any other child type throws
                // InvalidCastException here.
                for (int i = 0; i < graphControl.graphBtnControl.Children.Count; i++)
                {
                    ((MeasurementControl) graphControl.graphBtnControl.Children[i]).MeasurementState =
                        MEASUREMENTSTATE.UNAVAILABLE;
                }

                // Ticks the graph's all-measurements box. In WPF, changing IsChecked to true from
                // another value raises the Checked event, so any handler attached to it runs now,
                // before this method returns.
                graphControl.cb_allMeasurements.IsChecked = true;
                
                
            }

            else if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
            {
                // JTOL layout. The guard runs the one-time setup only while jtol is not yet a
                // child of graphControl.MainGrid: it hides the axes and the measurement scroll
                // area, places jtol, and creates the timer. On later calls the guard is false, so
                // the timer is not replaced and Timer_Tick is not attached a second time.
                if (!graphControl.MainGrid.Children.Contains(jtol))
                {
                    // Collapsed rather than Hidden, so these parts take no layout space while jtol
                    // is shown.
                    graphControl.grid_measureAxes.Visibility = Visibility.Collapsed;
                    graphControl.scroll_Measurement.Visibility = Visibility.Collapsed;
                    // Row 0 with a span of 3 lets jtol cover the first three rows of MainGrid; a
                    // Grid with fewer rows limits the span to the rows it has.
                    Grid.SetRow(jtol, 0);
                    Grid.SetRowSpan(jtol, 3);
                    graphControl.MainGrid.Children.Add(jtol);

                    // The timer gets a one-second interval and Timer_Tick, but it is not started
                    // here. DispatcherTimer ticks run on the dispatcher's thread, so once
                    // something calls Start, Timer_Tick can update UI elements directly.
                    timer = new DispatcherTimer();
                    timer.Interval = TimeSpan.FromSeconds(1);
                    timer.Tick += Timer_Tick;
                }

                // Unlike SER, the JTOL, ITOL and general layouts build data rows from the entries
                // of AvailableMeasurements, each an AllMeasurementsControls, under a title at row
                // 0.
                Grid ctrlGrid = new Grid();
                ctrlGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                AllMeasurementsControls ctrlTitle = new AllMeasurementsControls() { IsTitle = true };
                // The JTOL title drops the child at index 1 of its mainGrid and keeps the rest.
                // The ITOL title drops two children, and the general title removes named buttons
                // instead, so each layout shows a different set of title controls.
                ctrlTitle.mainGrid.Children.RemoveAt(1);
                ctrlTitle.OnSaveButtonAllClick += CtrlTitle_OnSaveButtonAllClick;
                ctrlTitle.OnSaveButtonClick += CtrlTitle_OnSaveButtonClick;
                // The title is given JTolInstantBERT; the ITOL and general titles set the same id.
                ctrlTitle.MeasurementsControl = MEASUREMENTSCONTROL.JTolInstantBERT;
                // Same header labelling as the SER title, but written into labelChan1 to
                // labelChan16 of the AllMeasurementsControls title.
                for (int i = 0; i < EnabledChannels.Count; i++)
                {
                    switch (EnabledChannels[i])
                    {
                        case 0:
                            ctrlTitle.labelChan1.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 1:
                            ctrlTitle.labelChan2.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 2:
                            ctrlTitle.labelChan3.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 3:
                            ctrlTitle.labelChan4.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 4:
                            ctrlTitle.labelChan5.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 5:
                            ctrlTitle.labelChan6.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 6:
                            ctrlTitle.labelChan7.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 7:
                            ctrlTitle.labelChan8.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 8:
                            ctrlTitle.labelChan9.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 9:
                            ctrlTitle.labelChan10.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 10:
                            ctrlTitle.labelChan11.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 11:
                            ctrlTitle.labelChan12.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 12:
                            ctrlTitle.labelChan13.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 13:
                            ctrlTitle.labelChan14.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 14:
                            ctrlTitle.labelChan15.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 15:
                            ctrlTitle.labelChan16.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                    }
                }

                // The title hides its labels by EnabledChannels.Count with the same counts as
                // before: 1, 2, 4 and 8 hide every label after that many, while 3, 16 and unlisted
                // counts hide none.
                switch (EnabledChannels.Count)
                {
                    case 1:
                        ctrlTitle.labelChan2.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan3.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan4.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        ctrlTitle.labelChan3.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan4.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                    case 16:
                        break;
                }

                // The title takes row 0, and data rows take row 1 onward.
                Grid.SetRow(ctrlTitle, 0);
                ctrlGrid.Children.Add(ctrlTitle);
                
                // JTOL applies no filter: every entry in AvailableMeasurements gets a row,
                // including those whose mapping is marked not visible, which the ITOL and general
                // layouts skip.
                for (int i = 0; i < AvailableMeasurements.Count; i++)
                {
                    ctrlGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    AllMeasurementsControls ctrl = new AllMeasurementsControls();
                    // Only the first row's label carries the unit, as the name followed by the
                    // unit in parentheses; later rows show the name alone. Example: a first entry
                    // whose mapping gives name N and unit U is labelled N (U), and the second
                    // entry shows only its own name.
                    ctrl.TitleLabel = i == 0 ? (MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetName() + " (" + MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetUnit() + ")") : MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetName();
                    // Tag holds the entry's position in AvailableMeasurements, which is also the
                    // row index minus one.
                    ctrl.Tag = i;
                    // The row keeps its own measurement id, so the id can be read straight from
                    // the control without looking up Tag in AvailableMeasurements.
                    ctrl.MeasurementsControl = AvailableMeasurements[i];
                    // Three calls to RemoveAt(0) drop what were the first three children of
                    // mainGrid, because each removal shifts the rest down by one. The title row
                    // removes only from index 1, so it keeps its first child.
                    ctrl.mainGrid.Children.RemoveAt(0);
                    ctrl.mainGrid.Children.RemoveAt(0);
                    ctrl.mainGrid.Children.RemoveAt(0);
                    // Data rows send right-button clicks to Ctrl_OnRightButtonClicked, the handler
                    // shared by the JTOL, ITOL and general layouts, just as SER rows share
                    // SerCtrl_OnRightButtonClicked.
                    ctrl.OnRightButtonClicked += Ctrl_OnRightButtonClicked;
                    // The key is the row label, so the first row's key includes the unit suffix
                    // and later keys are plain names; two measurements with the same name produce
                    // the same key.
                    JtolDictionary.Add(ctrl.TitleLabel, new List<double>());
                    // Set after each entry. Once the loop has run at least once,
                    // StaticJtolDictionary is set from JtolDictionary; with an empty
                    // AvailableMeasurements the loop body never runs and the static field is left
                    // as it was.
                    StaticJtolDictionary = JtolDictionary;
                    // Data-row labels collapse by measurementsView_.channels.Count, and this
                    // switch does list case 16.
                    switch (measurementsView_.channels.Count)
                    {
                        case 1:
                            ctrl.labelChan2.Visibility = Visibility.Collapsed;
                            ctrl.labelChan3.Visibility = Visibility.Collapsed;
                            ctrl.labelChan4.Visibility = Visibility.Collapsed;
                            ctrl.labelChan5.Visibility = Visibility.Collapsed;
                            ctrl.labelChan6.Visibility = Visibility.Collapsed;
                            ctrl.labelChan7.Visibility = Visibility.Collapsed;
                            ctrl.labelChan8.Visibility = Visibility.Collapsed;
                            ctrl.labelChan9.Visibility = Visibility.Collapsed;
                            ctrl.labelChan10.Visibility = Visibility.Collapsed;
                            ctrl.labelChan11.Visibility = Visibility.Collapsed;
                            ctrl.labelChan12.Visibility = Visibility.Collapsed;
                            ctrl.labelChan13.Visibility = Visibility.Collapsed;
                            ctrl.labelChan14.Visibility = Visibility.Collapsed;
                            ctrl.labelChan15.Visibility = Visibility.Collapsed;
                            ctrl.labelChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 2:
                            ctrl.labelChan3.Visibility = Visibility.Collapsed;
                            ctrl.labelChan4.Visibility = Visibility.Collapsed;
                            ctrl.labelChan5.Visibility = Visibility.Collapsed;
                            ctrl.labelChan6.Visibility = Visibility.Collapsed;
                            ctrl.labelChan7.Visibility = Visibility.Collapsed;
                            ctrl.labelChan8.Visibility = Visibility.Collapsed;
                            ctrl.labelChan9.Visibility = Visibility.Collapsed;
                            ctrl.labelChan10.Visibility = Visibility.Collapsed;
                            ctrl.labelChan11.Visibility = Visibility.Collapsed;
                            ctrl.labelChan12.Visibility = Visibility.Collapsed;
                            ctrl.labelChan13.Visibility = Visibility.Collapsed;
                            ctrl.labelChan14.Visibility = Visibility.Collapsed;
                            ctrl.labelChan15.Visibility = Visibility.Collapsed;
                            ctrl.labelChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 4:
                            ctrl.labelChan5.Visibility = Visibility.Collapsed;
                            ctrl.labelChan6.Visibility = Visibility.Collapsed;
                            ctrl.labelChan7.Visibility = Visibility.Collapsed;
                            ctrl.labelChan8.Visibility = Visibility.Collapsed;
                            ctrl.labelChan9.Visibility = Visibility.Collapsed;
                            ctrl.labelChan10.Visibility = Visibility.Collapsed;
                            ctrl.labelChan11.Visibility = Visibility.Collapsed;
                            ctrl.labelChan12.Visibility = Visibility.Collapsed;
                            ctrl.labelChan13.Visibility = Visibility.Collapsed;
                            ctrl.labelChan14.Visibility = Visibility.Collapsed;
                            ctrl.labelChan15.Visibility = Visibility.Collapsed;
                            ctrl.labelChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 8:
                            ctrl.labelChan9.Visibility = Visibility.Collapsed;
                            ctrl.labelChan10.Visibility = Visibility.Collapsed;
                            ctrl.labelChan11.Visibility = Visibility.Collapsed;
                            ctrl.labelChan12.Visibility = Visibility.Collapsed;
                            ctrl.labelChan13.Visibility = Visibility.Collapsed;
                            ctrl.labelChan14.Visibility = Visibility.Collapsed;
                            ctrl.labelChan15.Visibility = Visibility.Collapsed;
                            ctrl.labelChan16.Visibility = Visibility.Collapsed;
                            break;
                        case 3:
                            break;
                        case 16:
                            break;
                    }

                    // Row i + 1 puts the row for AvailableMeasurements[i] just under the title;
                    // because JTOL skips nothing, row indexes and RowDefinitions stay in step.
                    Grid.SetRow(ctrl, i + 1);
                    ctrlGrid.Children.Add(ctrl);
                    
                }

                // Same scrolling wrapper and the same cell as SER: column 1 of graphControlGrid.
                ScrollViewer tabSv = new ScrollViewer();
                tabSv.Content = ctrlGrid;
                tabSv.Margin = new Thickness(10);
                tabSv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                tabSv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                Grid.SetColumn(tabSv, 1);
                graphControlGrid.Children.Add(tabSv);
            }
            else if (measurementsView_.measurement == MEASUREMENTSVIEW.ITOL)
            {
                // ITOL layout, with the same one-time setup as JTOL but for the itol element. Both
                // branches assign the same timer field, so after the JTOL and ITOL setups have
                // each run once, the field holds the timer from whichever ran last.
                if (!graphControl.MainGrid.Children.Contains(itol))
                {
                    graphControl.grid_measureAxes.Visibility = Visibility.Collapsed;
                    graphControl.scroll_Measurement.Visibility = Visibility.Collapsed;
                    Grid.SetRow(itol, 0);
                    Grid.SetRowSpan(itol, 3);
                    graphControl.MainGrid.Children.Add(itol);

                    timer = new DispatcherTimer();
                    timer.Interval = TimeSpan.FromSeconds(1);
                    timer.Tick += Timer_Tick;
                }

                Grid ctrlGrid = new Grid();
                ctrlGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                AllMeasurementsControls ctrlTitle = new AllMeasurementsControls() { IsTitle = true };
                // Two calls to RemoveAt(1) drop what were the title's second and third children,
                // one more than the JTOL title drops.
                ctrlTitle.mainGrid.Children.RemoveAt(1);
                ctrlTitle.mainGrid.Children.RemoveAt(1);
                ctrlTitle.OnSaveButtonAllClick += CtrlTitle_OnSaveButtonAllClick;
                ctrlTitle.OnSaveButtonClick += CtrlTitle_OnSaveButtonClick;
                ctrlTitle.MeasurementsControl = MEASUREMENTSCONTROL.JTolInstantBERT;
                for (int i = 0; i < EnabledChannels.Count; i++)
                {
                    switch (EnabledChannels[i])
                    {
                        case 0:
                            ctrlTitle.labelChan1.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 1:
                            ctrlTitle.labelChan2.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 2:
                            ctrlTitle.labelChan3.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 3:
                            ctrlTitle.labelChan4.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 4:
                            ctrlTitle.labelChan5.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 5:
                            ctrlTitle.labelChan6.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 6:
                            ctrlTitle.labelChan7.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 7:
                            ctrlTitle.labelChan8.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 8:
                            ctrlTitle.labelChan9.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 9:
                            ctrlTitle.labelChan10.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 10:
                            ctrlTitle.labelChan11.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 11:
                            ctrlTitle.labelChan12.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 12:
                            ctrlTitle.labelChan13.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 13:
                            ctrlTitle.labelChan14.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 14:
                            ctrlTitle.labelChan15.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 15:
                            ctrlTitle.labelChan16.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                    }
                }

                switch (EnabledChannels.Count)
                {
                    case 1:
                        ctrlTitle.labelChan2.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan3.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan4.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        ctrlTitle.labelChan3.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan4.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                    case 16:
                        break;
                }

                Grid.SetRow(ctrlTitle, 0);
                ctrlGrid.Children.Add(ctrlTitle);

                // ITOL builds rows only for entries that pass the filter below. RowDefinitions are
                // added once per shown row, while row indexes and Tags still come from the
                // position i in AvailableMeasurements. Example: with entries 0 and 2 shown and
                // entry 1 skipped, two data RowDefinitions are added and the rows are given
                // indexes 1 and 3.
                for (int i = 0; i < AvailableMeasurements.Count; i++)
                {
                    // A row is built when its mapping is marked visible and the measurement is not
                    // ITol_DCD; ITol_DCD is left out even when it is marked visible.
                    if (MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].IsMeasurementVisible && AvailableMeasurements[i] != MEASUREMENTSCONTROL.ITol_DCD)
                    {
                        ctrlGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        AllMeasurementsControls ctrl = new AllMeasurementsControls();
                        // The unit suffix is tied to i == 0, the first entry of
                        // AvailableMeasurements, so it appears only when that entry passes the
                        // filter; if that entry is skipped, no ITOL row shows a unit.
                        ctrl.TitleLabel = i == 0 ? (MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetName() + " (" + MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetUnit() + ")") : MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetName();
                        ctrl.Tag = i;
                        ctrl.MeasurementsControl = AvailableMeasurements[i];
                        ctrl.mainGrid.Children.RemoveAt(0);
                        ctrl.mainGrid.Children.RemoveAt(0);
                        ctrl.mainGrid.Children.RemoveAt(0);
                        ctrl.OnRightButtonClicked += Ctrl_OnRightButtonClicked;
                        // ItolDictionary receives keys only for shown measurements, labelled
                        // exactly as the rows.
                        ItolDictionary.Add(ctrl.TitleLabel, new List<double>());
                        // As with JTOL, the static field is set inside the filtered loop, so if no
                        // entry passes the filter, this call does not assign StaticItolDictionary.
                        StaticItolDictionary = ItolDictionary;
                        switch (measurementsView_.channels.Count)
                        {
                            case 1:
                                ctrl.labelChan2.Visibility = Visibility.Collapsed;
                                ctrl.labelChan3.Visibility = Visibility.Collapsed;
                                ctrl.labelChan4.Visibility = Visibility.Collapsed;
                                ctrl.labelChan5.Visibility = Visibility.Collapsed;
                                ctrl.labelChan6.Visibility = Visibility.Collapsed;
                                ctrl.labelChan7.Visibility = Visibility.Collapsed;
                                ctrl.labelChan8.Visibility = Visibility.Collapsed;
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 2:
                                ctrl.labelChan3.Visibility = Visibility.Collapsed;
                                ctrl.labelChan4.Visibility = Visibility.Collapsed;
                                ctrl.labelChan5.Visibility = Visibility.Collapsed;
                                ctrl.labelChan6.Visibility = Visibility.Collapsed;
                                ctrl.labelChan7.Visibility = Visibility.Collapsed;
                                ctrl.labelChan8.Visibility = Visibility.Collapsed;
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 4:
                                ctrl.labelChan5.Visibility = Visibility.Collapsed;
                                ctrl.labelChan6.Visibility = Visibility.Collapsed;
                                ctrl.labelChan7.Visibility = Visibility.Collapsed;
                                ctrl.labelChan8.Visibility = Visibility.Collapsed;
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 8:
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 3:
                                break;
                            case 16:
                                break;
                        }
                        // Tag and row index both use i, so Tag stays the position in
                        // AvailableMeasurements even when earlier entries were skipped.
                        Grid.SetRow(ctrl, i + 1);
                        ctrlGrid.Children.Add(ctrl);
                    }
                }

                ScrollViewer tabSv = new ScrollViewer();
                tabSv.Content = ctrlGrid;
                tabSv.Margin = new Thickness(10);
                tabSv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                tabSv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                Grid.SetColumn(tabSv, 1);
                graphControlGrid.Children.Add(tabSv);
            }
            else
            {
                // General layout, used for FEC and every view not handled above: one initially
                // collapsed row per visible measurement, with two label collections filled in
                // parallel.
                Grid ctrlGrid = new Grid();
                ctrlGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                // This title trims by name instead of by index, so what it removes does not depend
                // on the order of its children.
                AllMeasurementsControls ctrlTitle = new AllMeasurementsControls() { IsTitle = true };
                // The buttons are looked up by their markup names; as UIElement yields null when a
                // name is not found or the object is not a UIElement.
                var tempObj1= ctrlTitle.mainGrid.FindName("btn_ChannelLockLogger") as UIElement;
                var tempObj2= ctrlTitle.mainGrid.FindName("btn_ShowAll") as UIElement;
                // In the FEC view, both the channel-lock logger button and the show-all button
                // come off the title, but only when the logger button was found.
                if (tempObj1 != null && measurementsView_.measurement == MEASUREMENTSVIEW.FEC)
                {
                    ctrlTitle.mainGrid.Children.Remove(tempObj1);
                    ctrlTitle.mainGrid.Children.Remove(tempObj2);
                }
                // For views other than FEC this is the only removal, so the title keeps
                // btn_ChannelLockLogger and loses btn_ShowAll.
                ctrlTitle.mainGrid.Children.Remove(tempObj2);
                ctrlTitle.OnSaveButtonAllClick += CtrlTitle_OnSaveButtonAllClick;
                ctrlTitle.OnSaveButtonClick += CtrlTitle_OnSaveButtonClick;
                ctrlTitle.MeasurementsControl = MEASUREMENTSCONTROL.JTolInstantBERT;
                
                for (int i = 0; i < EnabledChannels.Count; i++)
                {
                    switch (EnabledChannels[i])
                    {
                        case 0:
                            ctrlTitle.labelChan1.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 1:
                            ctrlTitle.labelChan2.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 2:
                            ctrlTitle.labelChan3.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 3:
                            ctrlTitle.labelChan4.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 4:
                            ctrlTitle.labelChan5.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 5:
                            ctrlTitle.labelChan6.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 6:
                            ctrlTitle.labelChan7.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 7:
                            ctrlTitle.labelChan8.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 8:
                            ctrlTitle.labelChan9.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 9:
                            ctrlTitle.labelChan10.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 10:
                            ctrlTitle.labelChan11.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 11:
                            ctrlTitle.labelChan12.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 12:
                            ctrlTitle.labelChan13.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 13:
                            ctrlTitle.labelChan14.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 14:
                            ctrlTitle.labelChan15.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                        case 15:
                            ctrlTitle.labelChan16.Content = new TextBlock() {Text = CombineChannels ? string.Format("Link {0}", EnabledChannels[i] + 1) : string.Format("Channel {0}", EnabledChannels[i] + 1), FontSize = 12 };
                            break;
                    }
                }
                switch (EnabledChannels.Count)
                {
                    case 1:
                        ctrlTitle.labelChan2.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan3.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan4.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        ctrlTitle.labelChan3.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan4.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        ctrlTitle.labelChan5.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan6.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan7.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan8.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 8:
                        ctrlTitle.labelChan9.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan10.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan11.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan12.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan13.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan14.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan15.Visibility = Visibility.Collapsed;
                        ctrlTitle.labelChan16.Visibility = Visibility.Collapsed;
                        break;
                    case 3:
                        break;
                    case 16:
                        break;
                }

                Grid.SetRow(ctrlTitle, 0);
                ctrlGrid.Children.Add(ctrlTitle);

                // Only measurements whose mapping is marked visible get a row. Unlike ITOL there
                // is no further exclusion, and row indexes again come from the unfiltered position
                // i.
                for (int i = 0; i < AvailableMeasurements.Count; i++)
                {
                    if (MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].IsMeasurementVisible)
                    {
                        ctrlGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        AllMeasurementsControls ctrl = new AllMeasurementsControls();
                         // Same label rule as the other lists: the unit is appended only for the
                         // first entry of AvailableMeasurements.
                         ctrl.TitleLabel = i == 0 ? (MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetName() + " (" + MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetUnit() + ")") : MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[i]].GetName();
                        ctrl.Tag = i;
                        ctrl.MeasurementsControl = AvailableMeasurements[i];
                        ctrl.mainGrid.Children.RemoveAt(0);
                        ctrl.mainGrid.Children.RemoveAt(0);
                        ctrl.mainGrid.Children.RemoveAt(0);
                        ctrl.OnRightButtonClicked += Ctrl_OnRightButtonClicked;
                        // Each shown measurement gets an empty list in both BERDictionary and
                        // FECDictionary under the same label, whatever the view; neither
                        // collection is assigned to a static field in this method.
                        BERDictionary.Add(ctrl.TitleLabel, new List<double>());
                        FECDictionary.Add(ctrl.TitleLabel, new List<double>());
                        // Data-row labels collapse by measurementsView_.channels.Count, as in the
                        // other layouts.
                        switch (measurementsView_.channels.Count)
                        {
                            case 1:
                                ctrl.labelChan2.Visibility = Visibility.Collapsed;
                                ctrl.labelChan3.Visibility = Visibility.Collapsed;
                                ctrl.labelChan4.Visibility = Visibility.Collapsed;
                                ctrl.labelChan5.Visibility = Visibility.Collapsed;
                                ctrl.labelChan6.Visibility = Visibility.Collapsed;
                                ctrl.labelChan7.Visibility = Visibility.Collapsed;
                                ctrl.labelChan8.Visibility = Visibility.Collapsed;
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 2:
                                ctrl.labelChan3.Visibility = Visibility.Collapsed;
                                ctrl.labelChan4.Visibility = Visibility.Collapsed;
                                ctrl.labelChan5.Visibility = Visibility.Collapsed;
                                ctrl.labelChan6.Visibility = Visibility.Collapsed;
                                ctrl.labelChan7.Visibility = Visibility.Collapsed;
                                ctrl.labelChan8.Visibility = Visibility.Collapsed;
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 4:
                                ctrl.labelChan5.Visibility = Visibility.Collapsed;
                                ctrl.labelChan6.Visibility = Visibility.Collapsed;
                                ctrl.labelChan7.Visibility = Visibility.Collapsed;
                                ctrl.labelChan8.Visibility = Visibility.Collapsed;
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 8:
                                ctrl.labelChan9.Visibility = Visibility.Collapsed;
                                ctrl.labelChan10.Visibility = Visibility.Collapsed;
                                ctrl.labelChan11.Visibility = Visibility.Collapsed;
                                ctrl.labelChan12.Visibility = Visibility.Collapsed;
                                ctrl.labelChan13.Visibility = Visibility.Collapsed;
                                ctrl.labelChan14.Visibility = Visibility.Collapsed;
                                ctrl.labelChan15.Visibility = Visibility.Collapsed;
                                ctrl.labelChan16.Visibility = Visibility.Collapsed;
                                break;
                            case 3:
                                break;
                            case 16:
                                break;
                        }

                        Grid.SetRow(ctrl, i + 1);
                        ctrlGrid.Children.Add(ctrl);
                        // Every data row here starts collapsed after being added to the Grid. With
                        // Auto row heights the collapsed rows take no space, so the table shows
                        // only the title until a row's Visibility is changed.
                        ctrl.Visibility = Visibility.Collapsed;
                    }
                }

                // Same scrolling wrapper and the same cell as the other layouts.
                ScrollViewer tabSv = new ScrollViewer();
                tabSv.Content = ctrlGrid;
                tabSv.Margin = new Thickness(10);
                tabSv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                tabSv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                Grid.SetColumn(tabSv, 1);
                graphControlGrid.Children.Add(tabSv);
            }
            // Registers graphControlGrid for this view only the first time. Later calls for the
            // same view leave the stored entry unchanged, so it stays whatever graphControlGrid
            // was when the view was first seen.
            if (!StaticGraphControlGrid.ContainsKey(measurementsView_.measurement))
            {
                StaticGraphControlGrid.Add(measurementsView_.measurement, graphControlGrid);
            }
            // These two assignments run for every view, not only SER. For JTOL, ITOL and other
            // views they take SERSymbolsDictionary and SERValDictionary as they stand, since those
            // branches leave both unchanged.
            StaticSERSymbolsDictionary = SERSymbolsDictionary;
            StaticSERValDictionary = SERValDictionary;
        }
    }
}
