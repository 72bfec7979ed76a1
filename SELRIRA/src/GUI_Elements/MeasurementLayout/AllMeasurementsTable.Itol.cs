/*
 * Refreshes the per-channel cells of the measurement table from two result sets and, in the ITOL
 * view, appends each shown value to a per-title history. It walks each row control in the table
 * grid and skips rows of kind ITOL_BERT. For each enabled channel it picks a result set, formats
 * the value according to the row kind, and writes it to that channel's label and, for some kinds,
 * its numeric value field. ITOL rows share state across calls through PassedBER, which keeps the
 * last passing BER per channel, so a failing reading still shows the last passing percentage. The
 * value written for each channel is also held in a local so it can be added to ItolDictionary and
 * republished as StaticItolDictionary.
 */
using static SELRIRA.BaseBoardGUI;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        /// <summary>
        /// Fills every row that is not ITOL_BERT, once for each enabled channel. elements1 feeds
        /// only the first enabled channel and elements2 feeds every later one, because temp2 starts
        /// as null in each row, is set to elements1 once, and is set to elements2 on each following
        /// pass. Rows of ordinary kinds read allMeasurment at the row's own index i, while ITOL and
        /// ITOL_TOLERANCE rows always read index 1. allMeasurment must therefore reach the index of
        /// each ordinary row it serves.
        /// </summary>
        public override void UpdateMeasurementItol(AllITOLTable elements1, AllITOLTable elements2)
        {
            // The table Grid is the content of the ScrollViewer held as child 1 of
            // graphControlGrid. The hard cast requires that child to be a ScrollViewer, and the
            // Grid is used afterwards without a null check.
            var allMeasurementsTable = ((ScrollViewer)graphControlGrid.Children[1]).Content as Grid;
            // temp holds the value last written for a channel. It is declared outside both loops,
            // so it carries over across rows and channels, and it starts at 0, which is what gets
            // recorded if the first channel seen is outside 0 to 15.
            double temp = 0;
            // Runs Count - 1 times because child 0 of the grid is not treated as a measurement
            // row. Pass i handles child i + 1 and lines up with allMeasurment[i]. With 6 children,
            // i runs from 0 to 4 and visits children 1 to 5.
            for(int i =0; i < allMeasurementsTable.Children.Count-1; i++)
            {
                // Every child after the first is expected to be an AllMeasurementsControls, since
                // the result of the as cast is used without a null check.
                var allMeasurementsControl = allMeasurementsTable.Children[i + 1] as AllMeasurementsControls;
                // Reset to null for each row, so that within every row the first enabled channel
                // takes elements1 again.
                AllITOLTable temp2 = null;
                // ITOL_BERT rows are left as they are: none of their labels change and nothing is
                // recorded in ItolDictionary for them.
                if (allMeasurementsControl.MeasurementsControl != MEASUREMENTSCONTROL.ITOL_BERT)
                {
                    // Channels are visited in the order they appear in EnabledChannels. The
                    // position k decides which result set is read, while the value
                    // EnabledChannels[k] decides which label and value pair is written.
                    for (int k = 0; k < EnabledChannels.Count; k++)
                    {
                        // Example: EnabledChannels of {2, 5, 7} gives channel 2 elements1, then
                        // channels 5 and 7 both get elements2, because after the first pass temp2
                        // is no longer null.
                        temp2 = temp2 == null ? elements1 : elements2;
                        // Channel number 0 drives the first column, labelChan1 and ValueChan1.
                        // Each later branch does the same for the next number, up to 15, which
                        // drives labelChan16.
                        if (EnabledChannels[k] == 0)
                        {
                            // ITOL_TOLERANCE row: the cell shows only the verdict text wrapped in
                            // a TextBlock, and ValueChan1 is not written, so it keeps whatever it
                            // held before.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                // The verdict comes from CheckJitterToleranceVerdict on
                                // allMeasurment[1], not on allMeasurment[i], so the row's own
                                // index plays no part for this kind.
                                allMeasurementsControl.labelChan1.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                // temp records the raw number rather than the verdict text, so the
                                // ITOL history gets a number for this row.
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                // ITOL row: the same verdict on allMeasurment[1] decides whether
                                // the current BERValue is shown. Equals compares with the exact,
                                // case-sensitive text Pass, so any other verdict text takes the
                                // else branch.
                                if(CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    // On a pass, the cell shows CalPercITOL of the new BERValue,
                                    // and that BER is stored in PassedBER under this channel
                                    // number, replacing any earlier entry.
                                    allMeasurementsControl.labelChan1.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    // Example: a pass in one call stores BERValue for channel 0.
                                    // If the next call fails, the else branch below shows
                                    // CalPercITOL of that stored value instead of NaN.
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    // On any other verdict, the cell falls back to the percentage
                                    // of the last passing BER stored for this channel, or to the
                                    // text of double.NaN if none has been stored. PassedBER
                                    // persists across calls, so a pass from an earlier update
                                    // still shows here.
                                    allMeasurementsControl.labelChan1.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan1.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan1.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan1.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan1.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                // SENSITIVITY row: the value is shown in exponent form with three
                                // decimals in the invariant culture, as a plain string rather than
                                // a TextBlock. Example: 0.000123456 gives 1.235e-004.
                                allMeasurementsControl.labelChan1.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                // ValueChan1 is parsed back from that text, so it holds the
                                // rounded value. In the example it becomes 0.0001235, not
                                // 0.000123456.
                                allMeasurementsControl.ValueChan1 = Convert.ToDouble(allMeasurementsControl.labelChan1.Content, CultureInfo.InvariantCulture);
                                // For SENSITIVITY rows, the recorded history therefore holds the
                                // same four-significant-digit value the cell shows.
                                temp = allMeasurementsControl.ValueChan1;
                            }
                            else
                            {
                                // Other row kinds: the cell shows the value rounded to three
                                // decimals and formatted with the current culture. Example:
                                // 12.34567 shows as 12.346.
                                allMeasurementsControl.labelChan1.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                // ValueChan1 keeps the unrounded input, such as 12.34567.
                                // Math.Round with no mode rounds midpoints to even, but that only
                                // affects the label.
                                allMeasurementsControl.ValueChan1 = temp2.allMeasurment[i];
                                // For these kinds temp is the unrounded value, so the history
                                // keeps more precision than the cell shows.
                                temp = allMeasurementsControl.ValueChan1;
                            }
                        }
                        else if (EnabledChannels[k] == 1)
                        {
                            // Channel number 1 feeds labelChan2 and ValueChan2 using the same four
                            // row kinds as channel 0. The sixteen branches have to stay alike for
                            // the columns to be formatted the same way.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                // The cell gets a TextBlock for the ITOL kinds but a plain string
                                // for the others, so any code that reads labelChan2.Content back
                                // must handle both forms.
                                allMeasurementsControl.labelChan2.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                // Whenever channel 1 is not the first enabled channel, it reads
                                // elements2, as do all channels after the first. Those columns
                                // therefore show the same verdict and BERValue within one call.
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan2.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    // PassedBER is indexed by the channel number, not by k, so the
                                    // stored BER follows the channel even if the order of
                                    // EnabledChannels changes between calls.
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    // The cast to double on the stored entry is reached only when
                                    // that entry is not null.
                                    allMeasurementsControl.labelChan2.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                // temp here is the displayed percentage read back from the text,
                                // not the BER itself, so the ITOL history records percentages for
                                // ITOL rows.
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan2.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan2.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan2.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan2.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                // The e3 format keeps four significant digits and a three-digit
                                // exponent. Example: 2.5e-9 is shown as 2.500e-009.
                                allMeasurementsControl.labelChan2.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                // Parsing with the invariant culture matches the invariant
                                // formatting above, so a current culture that uses a decimal comma
                                // does not change ValueChan2.
                                allMeasurementsControl.ValueChan2 = Convert.ToDouble(allMeasurementsControl.labelChan2.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan2;
                            }
                            else
                            {
                                // Unlike SENSITIVITY, this label text depends on the current
                                // culture: 3.14159 shows as 3.142, or as 3,142 under a culture
                                // that uses a comma.
                                allMeasurementsControl.labelChan2.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan2 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan2;
                            }
                        }
                        else if (EnabledChannels[k] == 2)
                        {
                            // Channel number 2 maps to labelChan3 and ValueChan3.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                // ValueChan3 is written neither by this branch nor by the ITOL
                                // branch, so for those rows it keeps its previous value.
                                allMeasurementsControl.labelChan3.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                // temp takes allMeasurment[1] regardless of the row index, so
                                // every ITOL_TOLERANCE row records the same number for a given
                                // result set.
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                // On the first call, or while no pass has been stored for channel
                                // 2, a failing verdict leaves NaN text in the cell. After parsing,
                                // temp is NaN, and that NaN is what gets added to the history.
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan3.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan3.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                // Only one character is removed. Example: text 99.25% would become
                                // 99.25 before parsing, while text without a percent sign is
                                // parsed as it is.
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan3.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan3.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan3.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan3.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan3.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan3 = Convert.ToDouble(allMeasurementsControl.labelChan3.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan3;
                            }
                            else
                            {
                                // Example: -0.0004 rounds to zero at three decimals, so a small
                                // nonzero value can look like zero in the cell while ValueChan3
                                // keeps -0.0004.
                                allMeasurementsControl.labelChan3.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan3 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan3;
                            }
                        }
                        else if (EnabledChannels[k] == 3)
                        {
                            // Channel number 3 maps to labelChan4 and ValueChan4.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan4.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                // The verdict is computed on the same allMeasurment[1] that
                                // ITOL_TOLERANCE rows show. Within one call and one column, a Pass
                                // in the tolerance row therefore goes with a fresh percentage in
                                // the ITOL row.
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan4.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    // A later pass overwrites the stored BER. Example: passes with
                                    // BERValue 1e-12 and then 1e-11 in two calls leave 1e-11
                                    // stored for channel 3.
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan4.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan4.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan4.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan4.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan4.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan4.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan4 = Convert.ToDouble(allMeasurementsControl.labelChan4.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan4;
                            }
                            else
                            {
                                // Example: a value of 7 shows as 7 with no trailing zeros, because
                                // the rounded double is formatted without a fixed number of
                                // decimals.
                                allMeasurementsControl.labelChan4.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan4 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan4;
                            }
                        }
                        else if (EnabledChannels[k] == 4)
                        {
                            // Channel number 4 maps to labelChan5 and ValueChan5.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan5.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan5.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    // Only the ITOL branch writes PassedBER. ITOL_TOLERANCE rows
                                    // show the verdict but never update the stored BER.
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan5.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                // Because the current culture is used both to format and to parse,
                                // a culture with a comma decimal separator still turns text such
                                // as 97,5 back into 97.5.
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan5.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan5.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan5.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan5.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan5.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan5 = Convert.ToDouble(allMeasurementsControl.labelChan5.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan5;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan5.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan5 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan5;
                            }
                        }
                        else if (EnabledChannels[k] == 5)
                        {
                            // Channel number 5 maps to labelChan6 and ValueChan6.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan6.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan6.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    // Entries are written only for enabled channels. A channel
                                    // that is disabled keeps its last passing BER, which is shown
                                    // again if it fails after being re-enabled.
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan6.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan6.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan6.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan6.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan6.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                // Example: 1e-12 shows as 1.000e-012, and ValueChan6 parses back
                                // to 1e-12.
                                allMeasurementsControl.labelChan6.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan6 = Convert.ToDouble(allMeasurementsControl.labelChan6.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan6;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan6.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan6 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan6;
                            }
                        }
                        else if (EnabledChannels[k] == 6)
                        {
                            // Channel number 6 maps to labelChan7 and ValueChan7.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan7.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan7.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    // The null test and the cast show that PassedBER entries are
                                    // nullable doubles; a channel that has never passed reads as
                                    // null here.
                                    allMeasurementsControl.labelChan7.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan7.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan7.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan7.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan7.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                // Example: 0.5 is shown as 5.000e-001.
                                allMeasurementsControl.labelChan7.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan7 = Convert.ToDouble(allMeasurementsControl.labelChan7.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan7;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan7.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan7 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan7;
                            }
                        }
                        else if (EnabledChannels[k] == 7)
                        {
                            // Channel number 7 maps to labelChan8 and ValueChan8.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan8.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan8.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    // Example with EnabledChannels of {0, 7}: channel 0 stores
                                    // elements1.BERValue and channel 7 stores elements2.BERValue,
                                    // each under its own number.
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan8.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan8.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan8.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan8.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan8.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan8.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan8 = Convert.ToDouble(allMeasurementsControl.labelChan8.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan8;
                            }
                            else
                            {
                                // Example: 1.23449 rounds to 1.234 in the cell, while ValueChan8
                                // holds 1.23449.
                                allMeasurementsControl.labelChan8.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan8 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan8;
                            }
                        }
                        else if (EnabledChannels[k] == 8)
                        {
                            // Channel number 8 maps to labelChan9 and ValueChan9.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan9.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                // The ITOL_TOLERANCE cell text is whatever
                                // CheckJitterToleranceVerdict returns; only the ITOL branch
                                // compares that text with Pass.
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan9.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan9.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                // The parsed temp for an ITOL row comes from whichever branch
                                // filled the cell, either the fresh BER or the stored one, so the
                                // history does not show which of the two it was.
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan9.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan9.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan9.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan9.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan9.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan9 = Convert.ToDouble(allMeasurementsControl.labelChan9.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan9;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan9.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan9 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan9;
                            }
                        }
                        else if (EnabledChannels[k] == 9)
                        {
                            // Channel number 9 maps to labelChan10 and ValueChan10.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan10.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan10.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan10.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan10.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan10.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan10.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan10.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan10.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan10 = Convert.ToDouble(allMeasurementsControl.labelChan10.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan10;
                            }
                            else
                            {
                                // Example: 1000.0004 shows as 1000, while ValueChan10 holds
                                // 1000.0004.
                                allMeasurementsControl.labelChan10.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan10 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan10;
                            }
                        }
                        else if (EnabledChannels[k] == 10)
                        {
                            // Channel number 10 maps to labelChan11 and ValueChan11.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan11.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan11.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan11.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan11.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan11.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan11.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan11.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                // Large values use the same form. Example: 123456 shows as
                                // 1.235e+005.
                                allMeasurementsControl.labelChan11.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan11 = Convert.ToDouble(allMeasurementsControl.labelChan11.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan11;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan11.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan11 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan11;
                            }
                        }
                        else if (EnabledChannels[k] == 11)
                        {
                            // Channel number 11 maps to labelChan12 and ValueChan12.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan12.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan12.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan12.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan12.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan12.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan12.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan12.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan12.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan12 = Convert.ToDouble(allMeasurementsControl.labelChan12.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan12;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan12.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan12 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan12;
                            }
                        }
                        else if (EnabledChannels[k] == 12)
                        {
                            // Channel number 12 maps to labelChan13 and ValueChan13.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan13.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan13.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan13.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan13.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan13.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan13.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan13.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan13.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan13 = Convert.ToDouble(allMeasurementsControl.labelChan13.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan13;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan13.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan13 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan13;
                            }
                        }
                        else if (EnabledChannels[k] == 13)
                        {
                            // Channel number 13 maps to labelChan14 and ValueChan14.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan14.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan14.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan14.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan14.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan14.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan14.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan14.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan14.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan14 = Convert.ToDouble(allMeasurementsControl.labelChan14.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan14;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan14.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan14 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan14;
                            }
                        }
                        else if (EnabledChannels[k] == 14)
                        {
                            // Channel number 14 maps to labelChan15 and ValueChan15.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan15.Content = new TextBlock { Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan15.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan15.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan15.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan15.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan15.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan15.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan15.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan15 = Convert.ToDouble(allMeasurementsControl.labelChan15.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan15;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan15.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan15 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan15;
                            }
                        }
                        else if (EnabledChannels[k] == 15)
                        {
                            // Channel number 15 is the last one handled, writing labelChan16 and
                            // ValueChan16. Any higher number matches no branch and changes no
                            // cell.
                            if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL_TOLERANCE)
                            {
                                allMeasurementsControl.labelChan16.Content = new TextBlock {  Text = CheckJitterToleranceVerdict(temp2.allMeasurment[1]) };
                                temp = temp2.allMeasurment[1];
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.ITOL)
                            {
                                if (CheckJitterToleranceVerdict(temp2.allMeasurment[1]).Equals("Pass"))
                                {
                                    allMeasurementsControl.labelChan16.Content = new TextBlock { Text = CalPercITOL(temp2.BERValue).ToString() };
                                    PassedBER[EnabledChannels[k]] = temp2.BERValue;
                                }
                                else
                                {
                                    allMeasurementsControl.labelChan16.Content = new TextBlock { Text = PassedBER[EnabledChannels[k]] == null ? double.NaN.ToString() : (CalPercITOL((double)PassedBER[EnabledChannels[k]])).ToString() };
                                }
                                temp = Convert.ToDouble((allMeasurementsControl.labelChan16.Content as TextBlock).Text.Contains("%") ? (allMeasurementsControl.labelChan16.Content as TextBlock).Text.Substring(0, (allMeasurementsControl.labelChan16.Content as TextBlock).Text.Length - 1) : (allMeasurementsControl.labelChan16.Content as TextBlock).Text);
                            }
                            else if (allMeasurementsControl.MeasurementsControl == MEASUREMENTSCONTROL.SENSITIVITY)
                            {
                                allMeasurementsControl.labelChan16.Content = temp2.allMeasurment[i].ToString("e3", CultureInfo.InvariantCulture);
                                allMeasurementsControl.ValueChan16 = Convert.ToDouble(allMeasurementsControl.labelChan16.Content, CultureInfo.InvariantCulture);
                                temp = allMeasurementsControl.ValueChan16;
                            }
                            else
                            {
                                allMeasurementsControl.labelChan16.Content = Math.Round(temp2.allMeasurment[i], 3).ToString();
                                allMeasurementsControl.ValueChan16 = temp2.allMeasurment[i];
                                temp = allMeasurementsControl.ValueChan16;
                            }
                        }
                        // Recording happens only when the view is ITOL, once for each enabled
                        // channel. This includes a channel number outside 0 to 15, in which case
                        // the temp left by the previous channel or row is appended again.
                        if (measurementsView_.measurement == BoardModel.MEASUREMENTSVIEW.ITOL)
                        {
                            // Values go into the list keyed by the row's TitleLabel, so in one
                            // call each row gains one entry per enabled channel, in
                            // EnabledChannels order. Example: three enabled channels add three
                            // entries to each non-ITOL_BERT row.
                            ItolDictionary[allMeasurementsControl.TitleLabel].Add(temp);
                            // StaticItolDictionary is reassigned from ItolDictionary after every
                            // append, so anything reading it sees ItolDictionary as it stands
                            // after each channel.
                            StaticItolDictionary = ItolDictionary;
                        }
                    }
                }
            }
            
        }
    }
}
