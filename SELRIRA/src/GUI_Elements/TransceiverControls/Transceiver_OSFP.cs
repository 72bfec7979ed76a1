/*
 * Configures the inherited ControlsTab for this transceiver type. The constructor names the
 * presence and interrupt signals PRSn and INT and chooses which signal controls appear, depending
 * on whether the base board reports isALB2. UpdateControlData then copies low-power, reset,
 * presence and interrupt values into the tab's properties.
 */
using System.Windows;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    internal class Transceiver_OSFP : ControlsTab, ITransceiverControl
    {
        private MainElements mainElements;
        public Transceiver_OSFP()
        {
            mainElements = MainElements.GetInstance();

            monitor_modeprs.TextName = "PRSn";
            monitor_int.TextName = "INT";

            // The board flag is read once here, so the layout follows the board type known at
            // construction. Hidden keeps the control-signal group's space, while the collapsed
            // active/inactive indicators take none. On this board PRSn and INT become enabled
            // non-monitor controls.
            if (mainElements.BaseBoard.isALB2)
            {
                gb_ControlSignal.Visibility = Visibility.Hidden;

                monitor_modeprs.Visibility = Visibility.Visible;
                monitor_modeprs.IsMonitorControl = false;
                monitor_modeprs.IsEnabled = true;

                monitor_int.Visibility = Visibility.Visible;
                monitor_int.IsMonitorControl = false;
                monitor_int.IsEnabled = true;

                monitorActive.Visibility = Visibility.Collapsed;
                monitorInactive.Visibility = Visibility.Collapsed;

            }
            else
            {
                // On other boards LPMODE and RESETL are non-monitor controls, while PRSn and INT
                // are monitor-only.
                control_lpmode.Visibility = Visibility.Visible;
                control_lpmode.IsMonitorControl = false;

                control_resetl.Visibility = Visibility.Visible;
                control_resetl.IsMonitorControl = false;

                monitor_modeprs.Visibility = Visibility.Visible;
                monitor_modeprs.IsMonitorControl = true;

                monitor_int.Visibility = Visibility.Visible;
                monitor_int.IsMonitorControl = true;

                monitorActive.Visibility = Visibility.Visible;
                monitorInactive.Visibility = Visibility.Visible;
            }
        }

        public void UpdateControlData(object data)
        {
            // Throws InvalidCastException for any other object type. No module-select value is
            // copied, unlike in Transceiver_QDD and Transceiver_QSFP.
            TransceiverControlValues transceiverData = (TransceiverControlValues)data;

            this.LPMODE = transceiverData.lpMode;
            this.MODRST = transceiverData.reset;

            this.MODPRS = transceiverData.modPrs;
            this.INT = transceiverData.intL;
        }
    }
}
