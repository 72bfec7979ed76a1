/*
 * Copies one measurement value to the system clipboard when the user right-clicks the label that
 * shows it, then confirms the copy with a message box. Two handlers serve two kinds of row
 * control: AllMeasurementsControls, where the row's Tag picks the measurement and the label's Tag
 * picks a channel from 1 to 16, and SERMeasurementControls, where the label's Name picks both the
 * channel and one of three value kinds. Each handler reads the value through a typed property of
 * the row control, converts it with ToString, writes it to the clipboard and only then builds the
 * confirmation text. The clipboard call is the Windows Forms one, which must run on a
 * single-threaded apartment thread such as the WPF UI thread.
 */
using System;
using System.Windows.Controls;
using SELRIRA.GUI_Elements.BoardModel;


namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, Interfaces.IGraphUpdater
    {
        /// <summary>
        /// Handles a right-click on a value label inside an AllMeasurementsControls row; parent is
        /// the row and sender is the clicked label.
        /// </summary>
        private void Ctrl_OnRightButtonClicked(object parent, object sender)
        {
            // The 'as' casts give null on a different type, so a parent or sender of another type
            // fails with NullReferenceException at the Tag reads below rather than here.
            AllMeasurementsControls ctrl = parent as AllMeasurementsControls;
            Label sndr = sender as Label;
            // The row's Tag must hold a boxed int, because the unboxing cast throws
            // InvalidCastException for any other type, such as a string. The value is an index
            // into AvailableMeasurements and is used only to name the measurement in the message.
            int mode = (int)ctrl.Tag;
            // Convert.ToInt32 accepts the label Tag as a string such as "5" or as a number, and
            // turns a null Tag into 0. A 0, or any value outside 1 to 16, matches no case below,
            // so value keeps its empty initial string.
            int channel = Convert.ToInt32(sndr.Tag);
            string value = "";
            // CombineChannels changes only the word shown in the confirmation. The same channel
            // property is read in both modes.
            string chanLinkText = CombineChannels ? "link" : "channel";
            // Maps the channel number to the matching ValueChanN property of the row. For example,
            // a label Tag of "12" reads ValueChan12.
            switch (channel)
            {
                case 1:
                    value = ctrl.ValueChan1.ToString();
                    break;
                case 2:
                    value = ctrl.ValueChan2.ToString();
                    break;
                case 3:
                    value = ctrl.ValueChan3.ToString();
                    break;
                case 4:
                    value = ctrl.ValueChan4.ToString();
                    break;
                case 5:
                    value = ctrl.ValueChan5.ToString();
                    break;
                case 6:
                    value = ctrl.ValueChan6.ToString();
                    break;
                case 7:
                    value = ctrl.ValueChan7.ToString();
                    break;
                case 8:
                    value = ctrl.ValueChan8.ToString();
                    break;
                case 9:
                    value = ctrl.ValueChan9.ToString();
                    break;
                case 10:
                    value = ctrl.ValueChan10.ToString();
                    break;
                case 11:
                    value = ctrl.ValueChan11.ToString();
                    break;
                case 12:
                    value = ctrl.ValueChan12.ToString();
                    break;
                case 13:
                    value = ctrl.ValueChan13.ToString();
                    break;
                case 14:
                    value = ctrl.ValueChan14.ToString();
                    break;
                case 15:
                    value = ctrl.ValueChan15.ToString();
                    break;
                case 16:
                    value = ctrl.ValueChan16.ToString();
                    break;

            }
            // The text is exactly what ToString produced for the property, so any number format
            // comes from that type's default formatting.
            System.Windows.Forms.Clipboard.SetText(value);
            // The measurement name is found in two steps: mode indexes AvailableMeasurements, and
            // the entry it returns is the key into MeasurementsControlMapping. A mode past the end
            // of the list, or an entry missing from the mapping, throws here, after the clipboard
            // has already been set. For example, with CombineChannels false, channel 3 gives
            // "<name> value of channel 3 is copied."
            MessageBoxUserControl.Show($"{MeasurementDetails.MeasurementsControlMapping[AvailableMeasurements[mode]].GetName()} value of {chanLinkText} {channel} is copied.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
        }
        /// <summary>
        /// Handles a right-click on one of the value labels of a SERMeasurementControls row. Each
        /// channel has three labels: instant, accumulated and cumulative error.
        /// </summary>
        private void SerCtrl_OnRightButtonClicked(object parent, object sender)
        {
            SERMeasurementControls ctrl = parent as SERMeasurementControls;
            Label sndr = sender as Label;
            // The channel number from the Tag appears only in the confirmation text. The value
            // itself is chosen by the label's Name, so the Tag and the Name must refer to the same
            // channel, or the message names a different link than the value copied.
            int channel = Convert.ToInt32(sndr.Tag);
            string value = "";
            string type = "";
            // The Name encodes both the channel and the kind. The suffixes Inst, Accu and CumuPerc
            // select the ValueChanNInst, ValueChanNAcc and ValueChanNCumuPerc properties, and also
            // set the kind word used in the message. A Name not listed here leaves value and type
            // as empty strings.
            switch (sndr.Name)
            {
                case "valueChan1Inst":
                    value = ctrl.ValueChan1Inst.ToString();
                    type = "Instant";
                    break;
                // The label suffix is "Accu" while the property is ValueChanNAcc, so a new label
                // must follow the label spelling shown in these cases, not the property name.
                case "valueChan1Accu":
                    value = ctrl.ValueChan1Acc.ToString();
                    type = "Accumulated";
                    break;
                // The kind word for this label is "Cumulative Error", which differs from its
                // CumuPerc suffix.
                case "valueChan1CumuPerc":
                    value = ctrl.ValueChan1CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan2Inst":
                    value = ctrl.ValueChan2Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan2Accu":
                    value = ctrl.ValueChan2Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan2CumuPerc":
                    value = ctrl.ValueChan2CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan3Inst":
                    value = ctrl.ValueChan3Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan3Accu":
                    value = ctrl.ValueChan3Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan3CumuPerc":
                    value = ctrl.ValueChan3CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan4Inst":
                    value = ctrl.ValueChan4Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan4Accu":
                    value = ctrl.ValueChan4Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan4CumuPerc":
                    value = ctrl.ValueChan4CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan5Inst":
                    value = ctrl.ValueChan5Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan5Accu":
                    value = ctrl.ValueChan5Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan5CumuPerc":
                    value = ctrl.ValueChan5CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan6Inst":
                    value = ctrl.ValueChan6Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan6Accu":
                    value = ctrl.ValueChan6Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan6CumuPerc":
                    value = ctrl.ValueChan6CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan7Inst":
                    value = ctrl.ValueChan7Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan7Accu":
                    value = ctrl.ValueChan7Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan7CumuPerc":
                    value = ctrl.ValueChan7CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan8Inst":
                    value = ctrl.ValueChan8Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan8Accu":
                    value = ctrl.ValueChan8Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan8CumuPerc":
                    value = ctrl.ValueChan8CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan9Inst":
                    value = ctrl.ValueChan9Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan9Accu":
                    value = ctrl.ValueChan9Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan9CumuPerc":
                    value = ctrl.ValueChan9CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan10Inst":
                    value = ctrl.ValueChan10Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan10Accu":
                    value = ctrl.ValueChan10Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan10CumuPerc":
                    value = ctrl.ValueChan10CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan11Inst":
                    value = ctrl.ValueChan11Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan11Accu":
                    value = ctrl.ValueChan11Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan11CumuPerc":
                    value = ctrl.ValueChan11CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan12Inst":
                    value = ctrl.ValueChan12Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan12Accu":
                    value = ctrl.ValueChan12Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan12CumuPerc":
                    value = ctrl.ValueChan12CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan13Inst":
                    value = ctrl.ValueChan13Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan13Accu":
                    value = ctrl.ValueChan13Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan13CumuPerc":
                    value = ctrl.ValueChan13CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan14Inst":
                    value = ctrl.ValueChan14Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan14Accu":
                    value = ctrl.ValueChan14Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan14CumuPerc":
                    value = ctrl.ValueChan14CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan15Inst":
                    value = ctrl.ValueChan15Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan15Accu":
                    value = ctrl.ValueChan15Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan15CumuPerc":
                    value = ctrl.ValueChan15CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
                case "valueChan16Inst":
                    value = ctrl.ValueChan16Inst.ToString();
                    type = "Instant";
                    break;
                case "valueChan16Accu":
                    value = ctrl.ValueChan16Acc.ToString();
                    type = "Accumulated";
                    break;
                case "valueChan16CumuPerc":
                    value = ctrl.ValueChan16CumuPerc.ToString();
                    type = "Cumulative Error";
                    break;
            }
            // The clipboard is set before the message is chosen, so the copy has happened
            // whichever text is shown next.
            System.Windows.Forms.Clipboard.SetText(value);
            // For the operation-time measurement the kind word is left out, so the message reads,
            // for example, "<symbol> value of link 4 is copied." Every other measurement includes
            // it, as in "Accumulated value in <symbol> of link 4 is copied."
            if (ctrl.MeasurementsControlInstant == MEASUREMENTSCONTROL.OPERATIONTIME)
                MessageBoxUserControl.Show($"{ctrl.SymbolText} value of link {channel} is copied.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
            else
                MessageBoxUserControl.Show($"{type} value in {ctrl.SymbolText} of link {channel} is copied.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE, null);
        }

    }
}
