/*
 * Gathers a fixed set of ControlTabItems toggles into one tab and turns their individual click
 * events into a single OnControlChecked event. The constructor attaches one small handler per
 * item, and each handler forwards that item's TextName with the new value, so a listener tells
 * items apart only by label text. The boolean properties read and write each item's IsChecked
 * directly. Writing them updates the item's bindings but never raises OnControlChecked, because
 * that event only follows a check-box click. Seventeen control items and two monitor items are
 * subscribed; the other nine items behind the Monitor properties are reachable only through those
 * properties.
 */
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for ControlsTab.xaml
    /// </summary>
    public partial class ControlsTab : UserControl
    {

        /// <summary>
        /// The first argument is the clicked item's TextName, not its field name, and the second is
        /// the check-box state after the click. If two items carried the same label, a listener
        /// could not tell which was clicked.
        /// </summary>
        public delegate void OnTransceiverControlCheckedEventHandler(string name, bool check);
        /// <summary>
        /// Null until a parent subscribes; until then every handler below checks for null and
        /// forwards nothing.
        /// </summary>
        public event OnTransceiverControlCheckedEventHandler OnControlChecked;


        public ControlsTab()
        {
            InitializeComponent();

            // Subscriptions must be made after InitializeComponent, because the named items do not
            // exist before it runs. Handler names do not always match the field: control_lpmode
            // goes to Control_modeinit, control_modsell to Control_modesel, and control_resetl to
            // Control_moderst. Each handler still reads the label of the item it is attached to
            // here.
            control_lpmode.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_modeinit_OnToggleButtonChanged);
            control_modsell.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_modesel_OnToggleButtonChanged);
            control_resetl.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_moderst_OnToggleButtonChanged);
            control_txdis.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_txdis_OnToggleButtonChanged);
            control_rs0.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_rs0_OnToggleButtonChanged);
            control_rs1.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_rs1_OnToggleButtonChanged);
            control_portadd0.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_portadd0_OnToggleButtonChanged);
            control_portadd1.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_portadd1_OnToggleButtonChanged);
            control_portadd2.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_portadd2_OnToggleButtonChanged);
            control_prgcntl1.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_prgcntl1_OnToggleButtonChanged);
            control_prgcntl2.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_prgcntl2_OnToggleButtonChanged);
            control_prgcntl3.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_prgcntl3_OnToggleButtonChanged);
            control_txdisdd.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_txdisdd_OnToggleButtonChanged);
            control_rs0dd.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_rs0dd_OnToggleButtonChanged);
            control_rs1dd.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_rs1dd_OnToggleButtonChanged);
            control_rsvd.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_rsvd_OnToggleButtonChanged);
            control_rsvd2.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Control_rsvd2_OnToggleButtonChanged);

            // Of the eleven items behind the Monitor properties, only these two are subscribed.
            // Clicks on monitor_txfault, monitor_los, monitor_rxlos and the rest raise nothing
            // from this class.
            monitor_modeprs.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Monitor_modeprs_OnToggleButtonChanged);
            monitor_int.OnToggleButtonChanged += new ControlTabItems.OnToggleButtonChangedEventHandler(Monitor_int_OnToggleButtonChanged);
        }

        /// <summary>
        /// Every handler below follows the same pattern. It reads the TextName of one fixed item at
        /// the moment of the click, so a label changed after construction is the one reported. It
        /// then forwards that label with the value.
        /// </summary>
        private void Monitor_int_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(monitor_int.TextName, value);
        }

        private void Monitor_modeprs_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(monitor_modeprs.TextName, value);
        }

        private void Control_rsvd2_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_rsvd2.TextName, value);
        }

        private void Control_rsvd_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_rsvd.TextName, value);
        }

        private void Control_rs1dd_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_rs1dd.TextName, value);
        }

        private void Control_rs0dd_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_rs0dd.TextName, value);
        }

        private void Control_txdisdd_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_txdisdd.TextName, value);
        }

        private void Control_prgcntl3_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_prgcntl3.TextName, value);
        }

        private void Control_prgcntl2_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_prgcntl2.TextName, value);
        }

        private void Control_prgcntl1_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_prgcntl1.TextName, value);
        }

        private void Control_portadd2_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_portadd2.TextName, value);
        }

        private void Control_portadd1_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_portadd1.TextName, value);
        }

        private void Control_portadd0_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_portadd0.TextName, value);
        }

        private void Control_rs1_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_rs1.TextName, value);
        }

        private void Control_rs0_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_rs0.TextName, value);
        }

        private void Control_txdis_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_txdis.TextName, value);
        }

        /// <summary>
        /// Attached to control_resetl, so clicks on that item report its label through this
        /// handler.
        /// </summary>
        private void Control_moderst_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_resetl.TextName, value);
        }

        /// <summary>
        /// Attached to control_modsell, the same item the MODSEL property wraps.
        /// </summary>
        private void Control_modesel_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_modsell.TextName, value);
        }

        /// <summary>
        /// Attached to control_lpmode. A click there reports lpmode's label, even though the
        /// handler name suggests another item.
        /// </summary>
        private void Control_modeinit_OnToggleButtonChanged(bool value)
        {
            OnControlChecked?.Invoke(control_lpmode.TextName, value);
        }

        // Control
        public bool MODSEL
        {
            // These pass-through properties keep no state of their own. A getter returns the
            // item's current IsChecked. A setter goes through the item's setter, which raises that
            // item's PropertyChanged but not OnControlChecked, so code that sets a value is not
            // echoed back to listeners as if it were a click.
            get { return control_modsell.IsChecked; }
            set { control_modsell.IsChecked = value; }
        }
        /// <summary>
        /// MODRST wraps control_resetl and LPMODE wraps control_lpmode. Property, field and handler
        /// names differ across this class, so trace a signal by the field named in the getter.
        /// </summary>
        public bool MODRST
        {
            get { return control_resetl.IsChecked; }
            set { control_resetl.IsChecked = value; }
        }
        public bool LPMODE
        {
            get { return control_lpmode.IsChecked; }
            set { control_lpmode.IsChecked = value; }
        }
        public bool TXDIS
        {
            get { return control_txdis.IsChecked; }
            set { control_txdis.IsChecked = value; }
        }
        public bool RS0
        {
            get { return control_rs0.IsChecked; }
            set { control_rs0.IsChecked = value; }
        }
        public bool RS1
        {
            get { return control_rs1.IsChecked; }
            set { control_rs1.IsChecked = value; }
        }
        /// <summary>
        /// PORTADD0 to PORTADD2 are three independent booleans. Nothing here combines them into a
        /// number or keeps them consistent with each other.
        /// </summary>
        public bool PORTADD0
        {
            get { return control_portadd0.IsChecked; }
            set { control_portadd0.IsChecked = value; }
        }
        public bool PORTADD1
        {
            get { return control_portadd1.IsChecked; }
            set { control_portadd1.IsChecked = value; }
        }
        public bool PORTADD2
        {
            get { return control_portadd2.IsChecked; }
            set { control_portadd2.IsChecked = value; }
        }
        public bool PRGCNTL1
        {
            get { return control_prgcntl1.IsChecked; }
            set { control_prgcntl1.IsChecked = value; }
        }
        public bool PRGCNTL2
        {
            get { return control_prgcntl2.IsChecked; }
            set { control_prgcntl2.IsChecked = value; }
        }
        public bool PRGCNTL3
        {
            get { return control_prgcntl3.IsChecked; }
            set { control_prgcntl3.IsChecked = value; }
        }
        /// <summary>
        /// The property is spelled TXDISS_DD while its item is control_txdisdd, so searches by one
        /// name will not find the other.
        /// </summary>
        public bool TXDISS_DD
        {
            get { return control_txdisdd.IsChecked; }
            set { control_txdisdd.IsChecked = value; }
        }
        public bool RS0_DD
        {
            get { return control_rs0dd.IsChecked; }
            set { control_rs0dd.IsChecked = value; }
        }
        public bool RS1_DD
        {
            get { return control_rs1dd.IsChecked; }
            set { control_rs1dd.IsChecked = value; }
        }
        /// <summary>
        /// RSVD and RSVD2 behave like every other control item: they are clickable and forwarded
        /// with their label.
        /// </summary>
        public bool RSVD
        {
            get { return control_rsvd.IsChecked; }
            set { control_rsvd.IsChecked = value; }
        }
        public bool RSVD2
        {
            get { return control_rsvd2.IsChecked; }
            set { control_rsvd2.IsChecked = value; }
        }

        // Monitor
        public bool MODPRS
        {
            // Monitor values are read and written the same way as the control values. For MODPRS
            // and INT, a user click is also forwarded through OnControlChecked, while a write here
            // is not.
            get { return monitor_modeprs.IsChecked; }
            set { monitor_modeprs.IsChecked = value; }
        }
        public bool INT
        {
            get { return monitor_int.IsChecked; }
            set { monitor_int.IsChecked = value; }
        }
        /// <summary>
        /// TXFAULT through LOS_DD wrap items with no subscription in the constructor, so this class
        /// learns of their state only when a caller sets or reads these properties.
        /// </summary>
        public bool TXFAULT
        {
            get { return monitor_txfault.IsChecked; }
            set { monitor_txfault.IsChecked = value; }
        }
        public bool LOS
        {
            get { return monitor_los.IsChecked; }
            set { monitor_los.IsChecked = value; }
        }
        public bool RXLOS
        {
            get { return monitor_rxlos.IsChecked; }
            set { monitor_rxlos.IsChecked = value; }
        }
        public bool GLB_ALRM
        {
            get { return monitor_glbalrm.IsChecked; }
            set { monitor_glbalrm.IsChecked = value; }
        }
        public bool PRG_ALRM1
        {
            get { return monitor_prgalrm1.IsChecked; }
            set { monitor_prgalrm1.IsChecked = value; }
        }
        public bool PRG_ALRM2
        {
            get { return monitor_prgalrm2.IsChecked; }
            set { monitor_prgalrm2.IsChecked = value; }
        }
        public bool PRG_ALRM3
        {
            get { return monitor_prgalrm3.IsChecked; }
            set { monitor_prgalrm3.IsChecked = value; }
        }
        public bool TXFAULT_DD
        {
            get { return monitor_txfaultdd.IsChecked; }
            set { monitor_txfaultdd.IsChecked = value; }
        }
        public bool LOS_DD
        {
            get { return monitor_losdd.IsChecked; }
            set { monitor_losdd.IsChecked = value; }
        }
    }
}
