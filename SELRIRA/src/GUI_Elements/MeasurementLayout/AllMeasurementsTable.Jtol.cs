/*
 * Fills the jitter tolerance (JTOL) columns of the all-measurements table from one result set.
 * UpdateMeasurementJtol walks the measurement rows of the table grid and, for each enabled
 * channel, writes that channel's cell. The value for a row is picked by its position in
 * elements.allMeasurment, except for verdict rows, which use allMeasurment[3], and margin rows,
 * which use allMeasurment[2] and [1] through CheckJitterToleranceVerdict and CalPerc. The manual
 * radio button on UC_JtolCon changes the amplitude title and blanks the margin cells. PassedPoints
 * keeps the last passing point per channel from one call to the next, and in the JTOL view every
 * recorded number is appended to JtolDictionary under the row title before StaticJtolDictionary is
 * set from it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        /// <summary>
        /// Refreshes every row for all enabled channels in one pass. The grid is expected to hold a
        /// header at child 0 and an AllMeasurementsControls at every later child; any other child
        /// makes the as-cast below give null, and the first member access then throws. When the
        /// view is JTOL, each call adds one value per row and per enabled channel to
        /// JtolDictionary, so the lists grow with every call.
        /// </summary>
        public override void UpdateMeasurementJtol(int Ch, BaseBoardGUI.AllJTOLTable elements)
        {
            // The second child of graphControlGrid must be a ScrollViewer whose Content is the
            // Grid that holds the rows. With any other layout, one of the as-casts yields null and
            // reading Children throws a NullReferenceException before any cell is written.
            Grid inserterGrid = (graphControlGrid.Children[1] as ScrollViewer).Content as Grid;

            // result is declared outside both loops, so it carries the last number written from
            // one row and channel to the next. Branches that do not assign it, such as verdict
            // rows, manual-mode margins and channel numbers outside 0 to 15, pass the previous
            // value to the dictionary step. That value is 0.0 when nothing has been assigned yet
            // in this call.
            var result = 0.0;

            // Child 0 of the grid is skipped, so row i+1 is paired with allMeasurment[i]. For
            // example, a grid with 5 children runs i from 0 to 3, and rows 1 to 4 read
            // allMeasurment[0] to allMeasurment[3]. A grid that holds only its first child runs no
            // iterations and changes nothing.
            for (int i = 0; i < inserterGrid.Children.Count - 1; i++)
            {
                // The row control is fetched once and reused for every channel. Its
                // MeasurementsControl value chooses which of the branches below formats the cells:
                // verdict, margin, clock offset, or the plain rounded number.
                var allMeasurementsControls = inserterGrid.Children[i + 1] as AllMeasurementsControls;

                // The amplitude title is set before any cell is filled because TitleLabel is also
                // the JtolDictionary key at the end of the channel loop. If manual mode is toggled
                // between calls, amplitude values start going to a second key instead of the list
                // they went to before.
                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_AMPLITUDE)
                {
                    // Manual mode labels the amplitude in steps and automatic mode labels it in
                    // UI. IsChecked is a nullable bool, so Value throws InvalidOperationException
                    // if the radio button ever reports a null state.
                    allMeasurementsControls.TitleLabel = UC_JtolCon.rd_manual.IsChecked.Value ? "Amplitude (steps)" : "Amplitude (UI)";
                }

                // The loop iterates over the listed channel numbers, not over the sixteen columns.
                // Only the cells of listed channels are written, and the cells of other channels
                // keep their earlier content. A channel listed twice is written twice and adds two
                // values to the dictionary for this row.
                for (int j = 0; j < EnabledChannels.Count; j++)
                {
                    // Channel numbers 0 to 15 select labelChan1 to labelChan16 and ValueChan1 to
                    // ValueChan16, one column each. A number outside that range matches no case,
                    // so no cell is written, but the dictionary step after the switch still runs
                    // with the unchanged result.
                    switch (EnabledChannels[j])
                    {
                        // Channel 0 fills the first column through labelChan1 and ValueChan1.
                        // Every later case repeats the same branch structure with its own label
                        // and value members, so a change to the formatting rules has to be made in
                        // all sixteen cases.
                        case 0:

                            // Both verdict row kinds show the verdict computed from
                            // allMeasurment[3], whatever the row index i is, so every verdict row
                            // of a channel shows the same text within one call.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                // The verdict is wrapped in a TextBlock, and result is not
                                // assigned. The value recorded for this row is whatever an earlier
                                // row or channel left in result.
                                allMeasurementsControls.labelChan1.Content = new TextBlock()
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows ignore allMeasurment[i] and use allMeasurment[2] and
                                // allMeasurment[1]. The verdict in allMeasurment[3] decides
                                // whether that current pair is used or the pair stored for this
                                // channel.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    // In manual mode the margin cell holds the plain string "-"
                                    // rather than a TextBlock, and result is left unchanged. The
                                    // read-back below sits in the else branch, so its TextBlock
                                    // cast is never applied to that string.
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        allMeasurementsControls.labelChan1.Content = "-";
                                    }
                                    else
                                    {
                                        // A pass is only recognised when
                                        // CheckJitterToleranceVerdict returns exactly the string
                                        // Pass. Any other text, including a different letter case,
                                        // takes the failing branch, which shows the stored margin
                                        // instead.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            // The current pair is passed to CalPerc as
                                            // (allMeasurment[2], allMeasurment[1]), in that order.
                                            // The TextBlock shows CalPerc's result as text.
                                            allMeasurementsControls.labelChan1.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is saved under the channel number,
                                            // so later failing updates for this channel can still
                                            // show the margin of its last pass. PassedPoints must
                                            // accept every channel number that EnabledChannels can
                                            // contain as an index.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // On a failing verdict the cell shows CalPerc of the
                                            // stored last passing pair. If this channel has no
                                            // stored pair, the cell shows the text of double.NaN.
                                            allMeasurementsControls.labelChan1.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The margin is read back from the text that was just
                                        // displayed. If the text contains a percent sign, its last
                                        // character is removed, so 12.5% becomes 12.5. The removal
                                        // always cuts the final character, so the sign is assumed
                                        // to be at the end.
                                        var perc = ((allMeasurementsControls.labelChan1.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan1.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan1.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan1.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows are formatted in exponent notation
                                        // with the invariant culture. The text is then parsed back
                                        // with the same invariant culture, so regional decimal
                                        // separators cannot change the parsed value.
                                        if (allMeasurementsControls.MeasurementsControl ==
                                            MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // The e3 format keeps three digits after the decimal
                                            // point and at least three exponent digits. For
                                            // example, 12.3456 is displayed as 1.235e+001 and
                                            // 0.00042 is displayed as 4.200e-004.
                                            allMeasurementsControls.labelChan1.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            // result is parsed from the displayed text, so it
                                            // carries the rounding shown on screen. For example,
                                            // 1.235e+001 parses to 12.35 rather than the original
                                            // 12.3456.
                                            result = Convert.ToDouble(allMeasurementsControls.labelChan1.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // All other rows show allMeasurment[i] rounded to
                                            // three decimal places and formatted in the current
                                            // culture. For example, 0.12349 is shown as 0.123, and
                                            // 10 is shown as 10 with no trailing zeros.
                                            allMeasurementsControls.labelChan1.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // The same rounded number is stored in ValueChan1, so
                                            // the control's numeric value matches the digits in
                                            // the cell.
                                            allMeasurementsControls.ValueChan1 = Math.Round(elements.allMeasurment[i], 3);

                                            // result takes the stored channel value, so the
                                            // dictionary receives the rounded number rather than
                                            // the raw measurement.
                                            result = allMeasurementsControls.ValueChan1;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 1 fills the second column through labelChan2 and ValueChan2,
                        // using the same verdict, margin, clock-offset and rounding rules as
                        // channel 0.
                        case 1:

                            // Verdict and input-pattern verdict rows both read allMeasurment[3].
                            // The row index i does not pick the value here, so these rows show the
                            // same text as the other verdict rows of this channel.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                // result is not assigned on this path, so the value recorded later
                                // for this row is the last one set by an earlier row or channel.
                                allMeasurementsControls.labelChan2.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // A margin row in column two is computed from allMeasurment[2] and
                                // allMeasurment[1], no matter which position the row has in the
                                // grid.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    // In manual mode the second column's margin shows "-", and the
                                    // numeric read-back and the PassedPoints update are skipped.
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        allMeasurementsControls.labelChan2.Content = "-";
                                    }
                                    else
                                    {
                                        // The verdict is computed from allMeasurment[3] again
                                        // here, and that call repeats for every enabled channel.
                                        // Only the exact text Pass refreshes the stored point.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan2.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The entry for channel 1 is overwritten with the
                                            // current pair each time its verdict passes, so
                                            // PassedPoints always holds the most recent passing
                                            // pair, not the best one.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // When this update fails, the stored pair from channel
                                            // 1's last pass sets the displayed margin. The text is
                                            // NaN if channel 1 has not passed since PassedPoints
                                            // was last filled.
                                            allMeasurementsControls.labelChan2.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The text is parsed after the percent sign is stripped.
                                        // For example, 7% becomes 7, and text without a percent
                                        // sign is parsed as it stands.
                                        var perc = ((allMeasurementsControls.labelChan2.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan2.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan2.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan2.Content as TextBlock).Text);

                                        // The current-culture parse mirrors the current-culture
                                        // formatting of the text, so the margin survives the round
                                        // trip from number to text and back to number.
                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // The clock offset in column two uses the fixed e3
                                        // pattern. For example, -3.5 is shown as -3.500e+000.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            allMeasurementsControls.labelChan2.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            // Parsing -3.500e+000 with the invariant culture gives
                                            // -3.5, which becomes the value recorded for this row.
                                            result = Convert.ToDouble(allMeasurementsControls.labelChan2.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // For example, 2.71828 is rounded to 2.718 before it
                                            // is displayed. The digits shown depend on the current
                                            // culture's decimal separator.
                                            allMeasurementsControls.labelChan2.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan2 receives the same rounded value that is
                                            // shown in labelChan2.
                                            allMeasurementsControls.ValueChan2 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan2;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 2 fills the third column through labelChan3 and ValueChan3, with
                        // the same branch rules as the earlier cases.
                        case 2:

                            // For a verdict row, the third column shows the result of checking
                            // allMeasurment[3] and records no new number.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan3.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // The margin branch depends on both the manual-mode radio button
                                // and the verdict. Only automatic mode with a Pass verdict uses
                                // the current pair of measurements.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // The "-" placeholder leaves result unchanged, so the
                                        // value recorded for this row is carried over from before.
                                        allMeasurementsControls.labelChan3.Content = "-";
                                    }
                                    else
                                    {
                                        // A verdict other than exactly Pass sends channel 2 to its
                                        // stored pair, or to NaN if no pair has been stored.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan3.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // Storing the pair under EnabledChannels[j], which is
                                            // 2 here, keeps each channel's last pass separate from
                                            // the passes of other channels.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // The stored point's X and Y are passed to CalPerc in
                                            // the same order in which the pair was saved:
                                            // allMeasurment[2] first, then allMeasurment[1].
                                            allMeasurementsControls.labelChan3.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The cell content is cast back to TextBlock. Both
                                        // branches just above set a TextBlock, so the cast finds
                                        // one on this path.
                                        var perc = ((allMeasurementsControls.labelChan3.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan3.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan3.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan3.Content as TextBlock).Text);

                                        // The parsed margin replaces result for this row and
                                        // channel.
                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 123456.7 is displayed as 1.235e+005.
                                            allMeasurementsControls.labelChan3.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            // Parsing 1.235e+005 gives 123500, so result holds the
                                            // value as displayed, with four significant digits.
                                            result = Convert.ToDouble(allMeasurementsControls.labelChan3.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Non-special rows in column three show
                                            // allMeasurment[i] rounded to three decimals. For
                                            // example, -1.23456 is shown as -1.235.
                                            allMeasurementsControls.labelChan3.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            allMeasurementsControls.ValueChan3 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan3;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 3 fills the fourth column through labelChan4 and ValueChan4.
                        case 3:

                            // Verdict rows in column four show the verdict text and leave result
                            // unchanged.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan4.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column four use the shared margin logic, with
                                // allMeasurment[2] and allMeasurment[1] as the current pair.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // The manual-mode placeholder is written as a string, and
                                        // the numeric parse below is not reached.
                                        allMeasurementsControls.labelChan4.Content = "-";
                                    }
                                    else
                                    {
                                        // A Pass verdict displays the current margin and refreshes
                                        // channel 3's stored pair. Any other verdict displays the
                                        // stored margin.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan4.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The stored pair for channel 3 stays in PassedPoints
                                            // after this call, so the next failing update can fall
                                            // back to it.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // If channel 3 has never passed, the cell text is the
                                            // string form of double.NaN, and that text is parsed
                                            // below like any other margin.
                                            allMeasurementsControls.labelChan4.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A percent sign at the end of the text is cut off before
                                        // parsing. For example, 33.3% is parsed as 33.3.
                                        var perc = ((allMeasurementsControls.labelChan4.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan4.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan4.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan4.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column four produce an invariant e3
                                        // string, which is parsed back into result.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 0.5 is shown as 5.000e-001.
                                            allMeasurementsControls.labelChan4.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan4.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // For example, 0.0004 is rounded to three decimals and
                                            // shown as 0.
                                            allMeasurementsControls.labelChan4.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan4 receives the rounded value, matching the
                                            // cell text.
                                            allMeasurementsControls.ValueChan4 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan4;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 4 fills the fifth column through labelChan5 and ValueChan5.
                        case 4:

                            // Verdict rows in column five read allMeasurment[3] and record the
                            // carried-over result.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan5.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // The margin branch for column five reads the current pair from
                                // allMeasurment[2] and allMeasurment[1].
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-", and both
                                        // PassedPoints and result are left unchanged.
                                        allMeasurementsControls.labelChan5.Content = "-";
                                    }
                                    else
                                    {
                                        // Each enabled channel evaluates the verdict separately,
                                        // but they all check the same allMeasurment[3] value, so
                                        // within one call every channel reaches the same verdict.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan5.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // Because all channels pass or fail together within
                                            // one call, a passing update stores the same pair for
                                            // each enabled channel.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // On failure, column five shows the margin of channel
                                            // 4's last stored pass, or NaN if it has none.
                                            allMeasurementsControls.labelChan5.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The percent sign, when present, is cut off as the last
                                        // character before the text is converted to a double.
                                        var perc = ((allMeasurementsControls.labelChan5.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan5.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan5.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan5.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column five use the invariant e3
                                        // text for both display and parsing.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 9.99999 is shown as 1.000e+001, because
                                            // rounding to four significant digits carries into the
                                            // exponent.
                                            allMeasurementsControls.labelChan5.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            // Parsing 1.000e+001 gives 10, and that becomes
                                            // result.
                                            result = Convert.ToDouble(allMeasurementsControls.labelChan5.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // The cell text is rounded to three decimals in the
                                            // current culture.
                                            allMeasurementsControls.labelChan5.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            allMeasurementsControls.ValueChan5 = elements.allMeasurment[i];

                                            result = allMeasurementsControls.ValueChan5;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 5 fills the sixth column through labelChan6 and ValueChan6.
                        case 5:

                            // Verdict rows in column six show the verdict and do not change
                            // result.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan6.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column six follow the same rules: the manual
                                // placeholder, the current pair on a pass, or the stored pair on a
                                // fail.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // The manual-mode "-" stops this row from producing a
                                        // margin value.
                                        allMeasurementsControls.labelChan6.Content = "-";
                                    }
                                    else
                                    {
                                        // Only an exact Pass uses the current measurements and
                                        // updates the stored pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan6.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The stored pair is indexed by the channel number (5
                                            // here), not by the loop position j.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // If channel 5 has no stored pair, the cell shows NaN.
                                            allMeasurementsControls.labelChan6.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The displayed text is parsed after a trailing percent
                                        // sign, if any, is removed.
                                        var perc = ((allMeasurementsControls.labelChan6.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan6.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan6.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan6.Content as TextBlock).Text);

                                        // result takes the margin parsed for channel 5.
                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column six use the invariant e3
                                        // format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 250 is shown as 2.500e+002.
                                            allMeasurementsControls.labelChan6.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan6.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // For example, 1.0005 is rounded to three decimals
                                            // before display.
                                            allMeasurementsControls.labelChan6.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan6 receives the rounded value.
                                            allMeasurementsControls.ValueChan6 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan6;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 6 fills the seventh column through labelChan7 and ValueChan7.
                        case 6:

                            // Verdict rows in column seven show the verdict text only.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan7.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column seven use the current pair, the stored
                                // pair or the manual placeholder.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-" and nothing is
                                        // parsed.
                                        allMeasurementsControls.labelChan7.Content = "-";
                                    }
                                    else
                                    {
                                        // A Pass verdict uses the current pair and stores it for
                                        // channel 6.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan7.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // A later failing call for channel 6 reads this stored
                                            // pair back.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // Without a stored pair the cell shows NaN.
                                            allMeasurementsControls.labelChan7.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The read-back strips a trailing percent sign, then
                                        // parses the text.
                                        var perc = ((allMeasurementsControls.labelChan7.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan7.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan7.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan7.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column seven follow the same
                                        // invariant format and parse.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, -0.75 is shown as -7.500e-001.
                                            allMeasurementsControls.labelChan7.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan7.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan7.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            allMeasurementsControls.ValueChan7 = elements.allMeasurment[i];

                                            result = allMeasurementsControls.ValueChan7;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 7 fills the eighth column through labelChan8 and ValueChan8.
                        case 7:

                            // Verdict rows in column eight show the verdict text and leave result
                            // as it was.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan8.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column eight use the margin rules described for
                                // the earlier columns.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // Manual mode shows "-" in the margin cell.
                                        allMeasurementsControls.labelChan8.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair for column eight.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan8.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair for channel 7 is saved for later
                                            // failing updates.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update uses the saved pair, or shows NaN
                                            // if no pair has been saved.
                                            allMeasurementsControls.labelChan8.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A trailing percent sign is removed before the margin is
                                        // parsed.
                                        var perc = ((allMeasurementsControls.labelChan8.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan8.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan8.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan8.Content as TextBlock).Text);

                                        // result takes the margin for channel 7.
                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column eight use the invariant e3
                                        // format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 42 is shown as 4.200e+001.
                                            allMeasurementsControls.labelChan8.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            // The invariant parse of 4.200e+001 returns 42.
                                            result = Convert.ToDouble(allMeasurementsControls.labelChan8.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan8.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan8 receives the rounded value.
                                            allMeasurementsControls.ValueChan8 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan8;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 8 fills the ninth column through labelChan9 and ValueChan9.
                        case 8:

                            // Verdict rows in column nine show the verdict text and record the
                            // carried-over result.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan9.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column nine follow the shared margin rules.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan9.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair of measurements.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan9.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 8.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update falls back to the stored pair for
                                            // channel 8, or to NaN.
                                            allMeasurementsControls.labelChan9.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A trailing percent sign is removed before parsing.
                                        var perc = ((allMeasurementsControls.labelChan9.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan9.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan9.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan9.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column nine use the invariant e3
                                        // format and parse.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 0.001234 is shown as 1.234e-003.
                                            allMeasurementsControls.labelChan9.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan9.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan9.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            allMeasurementsControls.ValueChan9 = elements.allMeasurment[i];

                                            result = allMeasurementsControls.ValueChan9;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 9 fills the tenth column through labelChan10 and ValueChan10.
                        case 9:

                            // Verdict rows in column ten show the verdict text.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan10.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column ten follow the shared margin rules.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan10.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan10.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 9.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update shows the stored margin, or NaN if
                                            // nothing is stored.
                                            allMeasurementsControls.labelChan10.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The displayed text is parsed after a trailing percent
                                        // sign, if any, is removed.
                                        var perc = ((allMeasurementsControls.labelChan10.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan10.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan10.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan10.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column ten use the invariant e3
                                        // format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 7 is shown as 7.000e+000.
                                            allMeasurementsControls.labelChan10.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan10.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan10.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan10 receives the rounded value.
                                            allMeasurementsControls.ValueChan10 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan10;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 10 fills the eleventh column through labelChan11 and
                        // ValueChan11.
                        case 10:

                            // Verdict rows in column eleven show the verdict text.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan11.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column eleven follow the shared margin rules.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan11.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan11.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 10.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update shows the stored margin, or NaN if
                                            // nothing is stored.
                                            allMeasurementsControls.labelChan11.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A trailing percent sign is removed before parsing.
                                        var perc = ((allMeasurementsControls.labelChan11.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan11.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan11.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan11.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column eleven use the invariant e3
                                        // format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 3.14159 is shown as 3.142e+000.
                                            allMeasurementsControls.labelChan11.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            // The invariant parse of 3.142e+000 returns 3.142.
                                            result = Convert.ToDouble(allMeasurementsControls.labelChan11.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan11.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan11 receives the rounded value.
                                            allMeasurementsControls.ValueChan11 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan11;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 11 fills the twelfth column through labelChan12 and ValueChan12.
                        case 11:

                            // Verdict rows in column twelve show the verdict text.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan12.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column twelve follow the shared margin rules.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan12.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan12.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 11.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update shows the stored margin, or NaN if
                                            // nothing is stored.
                                            allMeasurementsControls.labelChan12.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A trailing percent sign is removed before parsing.
                                        var perc = ((allMeasurementsControls.labelChan12.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan12.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan12.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan12.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column twelve use the invariant e3
                                        // format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 1000 is shown as 1.000e+003.
                                            allMeasurementsControls.labelChan12.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan12.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan12.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan12 receives the rounded value.
                                            allMeasurementsControls.ValueChan12 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan12;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 12 fills the thirteenth column through labelChan13 and
                        // ValueChan13.
                        case 12:

                            // Verdict rows in column thirteen show the verdict text.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan13.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column thirteen follow the shared margin rules.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan13.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan13.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 12.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update shows the stored margin, or NaN if
                                            // nothing is stored.
                                            allMeasurementsControls.labelChan13.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A trailing percent sign is removed before parsing.
                                        var perc = ((allMeasurementsControls.labelChan13.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan13.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan13.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan13.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column thirteen use the invariant
                                        // e3 format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, -12.5 is shown as -1.250e+001.
                                            allMeasurementsControls.labelChan13.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan13.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan13.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan13 receives the rounded value.
                                            allMeasurementsControls.ValueChan13 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan13;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 13 fills the fourteenth column through labelChan14 and
                        // ValueChan14.
                        case 13:

                            // Verdict rows in column fourteen show the verdict text.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan14.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column fourteen follow the shared margin rules.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan14.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan14.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 13.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update shows the stored margin, or NaN if
                                            // nothing is stored.
                                            allMeasurementsControls.labelChan14.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A trailing percent sign is removed before parsing.
                                        var perc = ((allMeasurementsControls.labelChan14.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan14.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan14.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan14.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column fourteen use the invariant
                                        // e3 format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 0.02 is shown as 2.000e-002.
                                            allMeasurementsControls.labelChan14.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan14.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan14.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            allMeasurementsControls.ValueChan14 = elements.allMeasurment[i];

                                            result = allMeasurementsControls.ValueChan14;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 14 fills the fifteenth column through labelChan15 and
                        // ValueChan15.
                        case 14:

                            // Verdict rows in column fifteen show the verdict text.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan15.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in column fifteen follow the shared margin rules.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan15.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan15.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 14.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            // A failing update shows the stored margin, or NaN if
                                            // nothing is stored.
                                            allMeasurementsControls.labelChan15.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y).ToString()
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // A trailing percent sign is removed before parsing.
                                        var perc = ((allMeasurementsControls.labelChan15.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan15.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan15.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan15.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in column fifteen use the invariant e3
                                        // format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 5.55555 is shown as 5.556e+000.
                                            allMeasurementsControls.labelChan15.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan15.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan15.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            // ValueChan15 receives the rounded value.
                                            allMeasurementsControls.ValueChan15 = Math.Round(elements.allMeasurment[i], 3);

                                            result = allMeasurementsControls.ValueChan15;
                                        }
                                    
                                }
                            }

                            break;
                        // Channel 15 is the highest channel number handled and fills the sixteenth
                        // column through labelChan16 and ValueChan16.
                        case 15:

                            // Verdict rows in the last column show the verdict text.
                            if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JittoleranceVerdict ||
                                allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.InputPatternVerdict)
                            {
                                allMeasurementsControls.labelChan16.Content = new TextBlock
                                {
                                    Text = CheckJitterToleranceVerdict(elements.allMeasurment[3])
                                };
                            }
                            else
                            {
                                // Margin rows in the last column use the current pair, the stored
                                // pair or the manual placeholder.
                                if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.JITTER_MARGIN)
                                {
                                    if (UC_JtolCon.rd_manual.IsChecked.Value)
                                    {
                                        // In manual mode the margin cell shows "-".
                                        allMeasurementsControls.labelChan16.Content = "-";
                                    }
                                    else
                                    {
                                        // An exact Pass uses the current pair.
                                        if (CheckJitterToleranceVerdict(elements.allMeasurment[3]).Equals("Pass"))
                                        {
                                            allMeasurementsControls.labelChan16.Content = new TextBlock()
                                            {
                                                Text = CalPerc(elements.allMeasurment[2], elements.allMeasurment[1]).ToString()
                                            };
                                            // The passing pair is stored under channel number 15.
                                            PassedPoints[EnabledChannels[j]] = new JtolJoints(elements.allMeasurment[2],
                                                elements.allMeasurment[1]);
                                        }
                                        else
                                        {
                                            allMeasurementsControls.labelChan16.Content = new TextBlock()
                                            {
                                                Text = PassedPoints[EnabledChannels[j]] != null
                                                    ? CalPerc(PassedPoints[EnabledChannels[j]].X,
                                                        PassedPoints[EnabledChannels[j]].Y) + "%"
                                                    : double.NaN.ToString()
                                            };
                                        }

                                        // The read-back removes the last character whenever the
                                        // text contains a percent sign, and then parses what is
                                        // left.
                                        var perc = ((allMeasurementsControls.labelChan16.Content as TextBlock).Text.Contains("%")
                                            ? (allMeasurementsControls.labelChan16.Content as TextBlock).Text.Substring(0,
                                                (allMeasurementsControls.labelChan16.Content as TextBlock).Text.Length -
                                                1)
                                            : (allMeasurementsControls.labelChan16.Content as TextBlock).Text);

                                        result = Convert.ToDouble(perc);
                                    }

                                }
                                else
                                {

                                        // Clock-offset rows in the last column use the invariant
                                        // e3 format.
                                        if (allMeasurementsControls.MeasurementsControl == MEASUREMENTSCONTROL.CLOCK_OFFSET_PPM)
                                        {
                                            // For example, 0.1 is shown as 1.000e-001.
                                            allMeasurementsControls.labelChan16.Content =
                                                (elements.allMeasurment[i]).ToString("e3", CultureInfo.InvariantCulture);

                                            result = Convert.ToDouble(allMeasurementsControls.labelChan16.Content, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // Other rows show the value rounded to three decimals.
                                            allMeasurementsControls.labelChan16.Content =
                                                Math.Round(elements.allMeasurment[i], 3).ToString();
                                            allMeasurementsControls.ValueChan16 = elements.allMeasurment[i];

                                            result = allMeasurementsControls.ValueChan16;
                                        }
                                    
                                }
                            }

                            break;
                    }

                    // The recording step runs once per listed channel for every row, after that
                    // channel's cell is written. It runs only while the view is JTOL; in other
                    // views the cells are still updated, but nothing is added to the dictionary.
                    if (measurementsView_.measurement == MEASUREMENTSVIEW.JTOL)
                    {
                        // Values are grouped by the row title, so two rows with the same title
                        // feed one list. For example, with two enabled channels and four rows,
                        // each title gains two values per call.
                        if (JtolDictionary.ContainsKey(allMeasurementsControls.TitleLabel))
                        {
                            // The existing list for this title grows by one entry; nothing is ever
                            // removed here.
                            JtolDictionary[allMeasurementsControls.TitleLabel].Add(result);
                        }
                        else
                        {
                            // The first value seen for a title creates that title's list.
                            JtolDictionary.Add(allMeasurementsControls.TitleLabel, new List<double> { result });
                        }

                        // StaticJtolDictionary is set from JtolDictionary after every addition, so
                        // it is up to date as soon as any row has been recorded.
                        StaticJtolDictionary = JtolDictionary;
                    }
                }
            }
        }
    }
}
