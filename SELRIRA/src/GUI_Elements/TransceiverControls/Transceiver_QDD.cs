/*
 * Configures the inherited ControlsTab for this transceiver type, choosing its controls once from
 * the board flags when the tab is built. An isALB2 board hides the control-signal group and turns
 * INT into an enabled non-monitor control. PRSn is treated the same way, but only when ALBtype is
 * 2. Other boards get LPMODE, MODSELL and RESETL controls with PRSn and INT as monitors.
 * UpdateControlData copies five signal values into the tab.
 */
using System.Windows;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    internal class Transceiver_QDD : ControlsTab, ITransceiverControl
    {
        MainElements mainElements;

        public Transceiver_QDD()
        {
            mainElements = MainElements.GetInstance();

            if (mainElements.BaseBoard.isALB2)
            {
                gb_ControlSignal.Visibility = Visibility.Hidden;

                // ALBtype 2 shows PRSn as an enabled non-monitor control. Any other value hides
                // it, but Hidden keeps its layout space.
                if (mainElements.BaseBoard.myFWOptions.ALBtype == 2)
                {
                    monitor_modeprs.Visibility = Visibility.Visible;
                    monitor_modeprs.IsMonitorControl = false;
                    monitor_modeprs.IsEnabled = true;
                }
                else
                {
                    monitor_modeprs.Visibility = Visibility.Hidden;

                }

                monitor_int.Visibility = Visibility.Visible;
                monitor_int.IsMonitorControl = false;
                monitor_int.IsEnabled = true;

                // Collapsed, so the indicators take no layout space on this board.
                monitorActive.Visibility = Visibility.Collapsed;
                monitorInactive.Visibility = Visibility.Collapsed;
            }
            else
            {

                // Adds MODSELL alongside LPMODE and RESETL. This branch leaves monitorActive and
                // monitorInactive as they are.
                control_lpmode.Visibility = Visibility.Visible;
                control_lpmode.IsMonitorControl = false;

                control_modsell.Visibility = Visibility.Visible;
                control_modsell.IsMonitorControl = false;

                control_resetl.Visibility = Visibility.Visible;
                control_resetl.IsMonitorControl = false;

                monitor_modeprs.Visibility = Visibility.Visible;
                monitor_modeprs.IsMonitorControl = true;

                monitor_int.Visibility = Visibility.Visible;
                monitor_int.IsMonitorControl = true;
            }
        }

        public void UpdateControlData(object data)
        {
            // Any object that is not a TransceiverControlValues throws InvalidCastException.
            // Unlike Transceiver_OSFP, this copies the module-select value too.
            TransceiverControlValues transceiverData = (TransceiverControlValues)data;

            this.LPMODE = transceiverData.lpMode;
            this.MODSEL = transceiverData.modSelL;
            this.MODRST = transceiverData.reset;

            this.MODPRS = transceiverData.modPrs;
            this.INT = transceiverData.intL;
        }
    }
}
