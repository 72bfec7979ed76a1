/*
 * Configures the inherited ControlsTab for this transceiver type with one fixed layout that
 * ignores the board type. LPMODE, MODSELL and RESETL are always user controls, and PRSn and INT
 * are always monitor-only. UpdateControlData copies five signal values into the tab.
 */
using System.Windows;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    internal class Transceiver_QSFP : ControlsTab, ITransceiverControl
    {


        public Transceiver_QSFP()
        {


            // No board check runs here, so this layout is the same on every base board.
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

        public void UpdateControlData(object data)
        {
            // Any object that is not a TransceiverControlValues throws InvalidCastException.
            TransceiverControlValues transceiverData = (TransceiverControlValues)data;

            this.LPMODE = transceiverData.lpMode;
            this.MODSEL = transceiverData.modSelL;
            this.MODRST = transceiverData.reset;

            this.MODPRS = transceiverData.modPrs;
            this.INT = transceiverData.intL;
        }
    }
}
