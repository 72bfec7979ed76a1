/*
 * Hosts a graph tab and a table tab for one measurement group and relays their events to the
 * owning view. AddMeasurementsGraph must run first. It builds the layout controls for BER, FEC,
 * SER, JTOL or ITOL, tags both tabs with the group key and records the layout in a lookup; for BER
 * and FEC it also seeds the view's control-state sets. Channel-selection and acquisition-run
 * events bubble up from the layouts through private handlers to this control's public events, and
 * starting an acquisition disables tabs outside the selected group. Data flows the other way:
 * UpdateGraph, AddJtolLine, AddJtolPoints and the table update methods walk the tabs and push
 * values into running layouts, or into layouts that list JTOL or ITOL. On a tab switch,
 * jitter-tolerance settings and control states are copied into the layout that becomes visible.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System.Linq;
using System.Windows.Controls;
using s = SELRIRA.GUI_Elements.BoardModel.MEASUREMENTSCONTROL;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class MeasurementSubTab : UserControl
    {
        #region Members
        /// <summary>
        /// Raised from MeasurementLayout_OnChannelSelection with the same arguments a child layout
        /// reported; nothing is raised when no handler is attached.
        /// </summary>
        public event ChannelSelectionEventHandler OnChannelSelection;
        /// <summary>
        /// Raised after this control has updated its own group status and tab enabling. A
        /// non-running state reaches subscribers already changed to Disabled.
        /// </summary>
        public event AcquisitionRunEventHandler OnAcquisitionRun;
        /// <summary>
        /// Receives the jitter-tolerance control block when a JTOL or ITOL layout reports a value
        /// change, before IsManualChecked is refreshed from it.
        /// </summary>
        public Action<UC_JtolControls> OnMeasurmentSubTab_ValueChanged;
        /// <summary>
        /// Counterpart of OnMeasurmentSubTab_ValueChanged for the ITOL control block type; the
        /// overloaded handler picks this action by parameter type.
        /// </summary>
        public Action<UC_ItolControls> OnItolMeasurmentSubTab_ValueChanged;

        /// <summary>
        /// Currently Selected BroadBeat type's JitterToleranceControl
        /// </summary>
        public UC_JtolControls UC_JtolControls;

        /// <summary>
        /// Static, so every instance shares it; each JTOL setup in AddMeasurementsGraph replaces it
        /// with the newest table layout.
        /// </summary>
        public static BaseMeasurementLayout tableLayoutJtol = null;

        // Defining Action for geting data from “JitterToleranceControl”
        public Action<List<double>, List<double>> MeasurementSubTab_onAutomatic_xlaui4_rd_caui4Changed;

        /// <summary>
        /// This is to Check if Manual Radio Button Checked
        /// </summary>
        private bool IsManualChecked { get; set; }

        /// <summary>
        /// Keep track of the tab control parent group status "acquiring data or not"
        /// </summary>
        private Dictionary<MEASUREMENTGROUPID, bool> GroupStatus = new Dictionary<MEASUREMENTGROUPID, bool>();
        /// <summary>
        /// map a measurement to a specfic MeasurementLayout control object
        /// </summary>
        private Dictionary<MEASUREMENTSVIEW, BaseMeasurementLayout> MeasurementLayoutMapping = new Dictionary<MEASUREMENTSVIEW, BaseMeasurementLayout>();

        // A reference to main graph for control states updates
        private MeasurementView View;
        /// <summary>
        /// Set on every tab change while the view's graph selector shows BER or FEC; it is null
        /// whenever the selected tab's content is not a table layout.
        /// </summary>
        public AllMeasurementsTable allMeas;
        public MeasurementControl measControl;
        #endregion

        #region constructor
        /// <summary>
        /// Takes the parent view so that the layouts created later can share it and the BER/FEC
        /// control-state sets can be filled.
        /// </summary>
        public MeasurementSubTab(MeasurementView measView)
        {
            // Builds the XAML-defined elements such as mainTabControl, graphTab and tableTab;
            // every other method here depends on them.
            InitializeComponent();
            this.View = measView;
        }

        /// <summary>
        ///  Method to check if BER Value is less than COP value. If Yes Verdict shall be pass. If no verdict shall be fail.
        /// </summary>
        /// <param name="BER"></param>
        /// <returns></returns>
        private bool CheckJitterToleranceVerdict(double BER)
        {
            if (BaseMeasurementLayout.UC_JtolCon.tb_target.Text != "")
            {
                // The box holds a positive exponent that is turned into a threshold. For example,
                // "12" gives 10^-12; a measured BER of 1e-13 is below it and passes, while 1e-11
                // fails.
                double BERValue = Math.Pow(10, -1 * Convert.ToDouble(BaseMeasurementLayout.UC_JtolCon.tb_target.Text));

                // The comparison is strict, so a BER exactly equal to the threshold fails.
                if (BER < BERValue)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// call this to add a layout control for spcified measurement
        /// </summary>
        /// <param name="value"></param>
        public void AddMeasurementsGraph(MeasurementViewInfo value)
        {
            // Creating Layout based on the Measurement Group Comming in from the
            // MeasurementViewInfo value Box.

            MEASUREMENTSVIEW measurement = value.measurement;
            // Each case fills both tabs for one measurement kind. It tags them with the group key
            // so that group-wide methods can find them, wires child events to the private bubbling
            // handlers, and marks the group idle in GroupStatus.
            switch (measurement)
            {
                // BER is wired the same way as FEC. Both also rebuild the view's BER or FEC
                // control-state set, which mainTabControl_SelectionChanged later applies to
                // whichever tab is shown.
                case MEASUREMENTSVIEW.BER:
                    // The Tag is read back later by an unboxing cast to MEASUREMENTGROUPID, so it
                    // must hold that enum type.
                    this.graphTab.Tag = value.groupKey;

                    // Creating a Grid Control Template for the Different Measurements (BaseMeasurementLayout)
                    BaseMeasurementLayout ctrBER = new BaseMeasurementLayout(value, View);
                    // Channel and acquisition events from the graph layout are routed through this
                    // control so that it can update tab enabling before forwarding them.
                    ctrBER.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    ctrBER.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;

                    // Mapping MeasurementGroup to the Tab Item
                    graphTab.Content = ctrBER;

                    // This entry is overwritten a few lines below by the table layout under the
                    // same key, so SetAvailableMeasurements acts on the table layout.
                    this.MeasurementLayoutMapping[value.measurement] = ctrBER;

                    this.tableTab.Tag = value.groupKey;
                    // AllMeasurementsTable is stored as a BaseMeasurementLayout, so it derives
                    // from that class; later methods cast either tab's content to the base type.
                    AllMeasurementsTable ctrBERTable = new AllMeasurementsTable(value, View);
                    ctrBERTable.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    ctrBERTable.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;

                    tableTab.Content = ctrBERTable;
                    // The table layout replaces the graph layout's entry for this measurement, and
                    // the last write is what the lookup keeps.
                    this.MeasurementLayoutMapping[value.measurement] = ctrBERTable;

                    // Adding Group ID to the GroupStatus Dictionary which keeps track of Acqusition State for Respective Measurement Group
                    this.GroupStatus[value.groupKey] = false;

                    //Adding Controls to the Graph Layout

                   View.BERMeasurementControlState.Clear();
                    // The set was cleared just above, so repeated setup starts from empty; each
                    // control named in value.controls begins as AVAILABLE.
                    for (int j = 0; j < value.controls.Count; ++j)
                        View.BERMeasurementControlState.Add(value.controls[j], MEASUREMENTSTATE.AVAILABLE);
                    break;
                // Same sequence as BER, but it fills the view's FEC control-state set instead.
                case MEASUREMENTSVIEW.FEC:
                    this.graphTab.Tag = value.groupKey;

                    BaseMeasurementLayout ctrFEC = new BaseMeasurementLayout(value, View);
                    ctrFEC.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    ctrFEC.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;

                    graphTab.Content = ctrFEC;
                    // Replaced below by the table layout under the same measurement key.
                    this.MeasurementLayoutMapping[value.measurement] = ctrFEC;

                    this.tableTab.Tag = value.groupKey;
                    AllMeasurementsTable ctrFECTable = new AllMeasurementsTable(value, View);
                    ctrFECTable.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    ctrFECTable.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;
                    tableTab.Content = ctrFECTable;
                    // Last write for the FEC key, so the lookup ends up holding the table layout.
                    this.MeasurementLayoutMapping[value.measurement] = ctrFECTable;

                    this.GroupStatus[value.groupKey] = false;

                    //Adding Controls to the Graph Layout
                    View.FECMeasurementControlState.Clear();
                    // Starts every FEC control as AVAILABLE after the clear above.
                    for (int j = 0; j < value.controls.Count; ++j)
                        View.FECMeasurementControlState.Add(value.controls[j], MEASUREMENTSTATE.AVAILABLE);
                    break;
                // SER uses its own graph layout type and seeds no control-state set in the view.
                case MEASUREMENTSVIEW.SER:
                    this.graphTab.Tag = value.groupKey;
                    SERMeasurementLayout ctrSER = new SERMeasurementLayout(value, View);
                    ctrSER.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    ctrSER.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;
                    graphTab.Content = ctrSER;
                    this.MeasurementLayoutMapping[value.measurement] = ctrSER;

                    this.tableTab.Tag = value.groupKey;
                    AllMeasurementsTable ctrSERTable = new AllMeasurementsTable(value, View);
                    ctrSERTable.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    ctrSERTable.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;
                    tableTab.Content = ctrSERTable;
                    // As in the other cases, the table layout is the entry kept for SER.
                    this.MeasurementLayoutMapping[value.measurement] = ctrSERTable;

                    this.GroupStatus[value.groupKey] = false;
                    break;

                // Jitter Tab Data 
                case MEASUREMENTSVIEW.JTOL:
                    // JTOL adds extra subscriptions for automatic-mode values, value changes and
                    // manual selection on top of the common channel and acquisition wiring.
                    this.graphTab.Tag = value.groupKey;

                    // ----------------------------------
                    // Creating a Graph Layout Tab Control
                    // ----------------------------------

                    BaseMeasurementLayout layoutJtolgraph = new BaseMeasurementLayout(value, View);

                    //Adding Measurement Jitter Graph Layout Data
                    layoutJtolgraph.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    // Must be attached before the layout is shown so that runs started from the
                    // graph reach DisableRemainingTabs.
                    layoutJtolgraph.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;

                    // Automatic-mode frequency and UI lists from the graph layout are forwarded
                    // upward through Base_onAutomatic_xlaui4_rd_caui4Changed.
                    layoutJtolgraph.BaseonAutomatic_xlaui4_rd_caui4Changed += Base_onAutomatic_xlaui4_rd_caui4Changed;
                    // Value changes reach the UC_JtolControls overload, which forwards them and
                    // refreshes IsManualChecked.
                    layoutJtolgraph.BaseMeasurementLayout_OnValueChnaged += MeasurementSubTab_OnBERTimeChanged;
                    // Keeps IsManualChecked in step with the manual option so that tab switches
                    // copy the right mode.
                    layoutJtolgraph.ManualSelected += OnManualSelected;

                    // Adding Measurement Tab
                    graphTab.Content = layoutJtolgraph;

                    // Overwritten by the table layout below for the JTOL key.
                    this.MeasurementLayoutMapping[value.measurement] = layoutJtolgraph;

                    // ----------------------------------
                    // Creating a Table Layout Tab Control
                    // ----------------------------------
                    this.tableTab.Tag = value.groupKey;

                    //Adding Measurement Jitter Table Layout Data
                    tableLayoutJtol = new AllMeasurementsTable(value, View);
                    // The shared static table is wired like the graph, apart from the
                    // automatic-value event, which only the graph layout subscribes to here.
                    tableLayoutJtol.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    tableLayoutJtol.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;

                    // Both JTOL tabs feed the same IsManualChecked flag, so whichever raised last
                    // decides the mode copied on the next tab switch.
                    tableLayoutJtol.ManualSelected += OnManualSelected;
                    tableLayoutJtol.BaseMeasurementLayout_OnValueChnaged += MeasurementSubTab_OnBERTimeChanged;

                    tableTab.Content = tableLayoutJtol;
                    // Final entry for JTOL in the lookup is this table layout.
                    this.MeasurementLayoutMapping[value.measurement] = tableLayoutJtol;

                    // Marks the JTOL group as not acquiring until an acquisition-run event changes
                    // it.
                    this.GroupStatus[value.groupKey] = false;
                    break;

                // Adding ITOL Data
                case MEASUREMENTSVIEW.ITOL:
                    // ITOL builds a graph layout for its events but does not show it; only the
                    // table tab is kept in the tab control.
                    this.graphTab.Tag = value.groupKey;

                    // ----------------------------------
                    // Creating a Graph Layout Tab Control
                    // ----------------------------------

                    BaseMeasurementLayout itolGraphLayout = new BaseMeasurementLayout(value, View);
                    // The graph layout still gets the common handlers, although its tab is removed
                    // a few lines below.
                    itolGraphLayout.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    itolGraphLayout.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;
                    // Automatic-mode values from this hidden layout still travel up through the
                    // same forwarding handler.
                    itolGraphLayout.BaseonAutomatic_xlaui4_rd_caui4Changed += Base_onAutomatic_xlaui4_rd_caui4Changed;
                    itolGraphLayout.BaseMeasurementLayout_OnValueChnaged += MeasurementSubTab_OnBERTimeChanged;
                    // The JTOL and ITOL value-change events share a method name; overload
                    // resolution binds each event to the overload whose parameter type matches.
                    itolGraphLayout.BaseMeasurementLayout_OnItolValueChnaged += MeasurementSubTab_OnBERTimeChanged;
                    // Manual selection from the hidden layout still updates IsManualChecked.
                    itolGraphLayout.ManualSelected += OnManualSelected;

                    // Content and lookup entry are set before the tab is removed, so the layout
                    // object stays reachable through graphTab and the mapping.
                    graphTab.Content = itolGraphLayout;
                    this.MeasurementLayoutMapping[value.measurement] = itolGraphLayout;
                    // Collapsing and then removing the tab takes it out of mainTabControl.Items,
                    // so every loop over Items here skips the ITOL graph.
                    graphTab.Visibility = Visibility.Collapsed;
                    // After removal the table tab's position in Items shifts down by one.
                    mainTabControl.Items.Remove(graphTab);
                    // ----------------------------------
                    // Creating a Table Layout Tab Control
                    // ----------------------------------
                    this.tableTab.Tag = value.groupKey;

                    this.tableTab.Tag = value.groupKey;
                    // The ITOL table gets only the ITOL value-change event and none of the
                    // automatic-value events.
                    AllMeasurementsTable layoutItol = new AllMeasurementsTable(value, View);
                    // Bound to the UC_ItolControls overload, which invokes
                    // OnItolMeasurmentSubTab_ValueChanged.
                    layoutItol.BaseMeasurementLayout_OnItolValueChnaged += MeasurementSubTab_OnBERTimeChanged;
                    layoutItol.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                    layoutItol.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;
                    layoutItol.ManualSelected += OnManualSelected;

                    tableTab.Content = layoutItol;
                    // The ITOL key maps to this table layout.
                    this.MeasurementLayoutMapping[value.measurement] = layoutItol;

                    // Marks the ITOL group as idle until an acquisition-run event sets it running.
                    this.GroupStatus[value.groupKey] = false;

                    // Changes the selection for ITOL; the line after the switch sets it once more.
                    mainTabControl.SelectedIndex = 1;
                    break;
            }
            // ----------------------------------------------------
            // Make BER Selected by default
            // ----------------------------------------------------
            mainTabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Called by layouts when the manual option toggles; the value is read later in
        /// mainTabControl_SelectionChanged.
        /// </summary>
        private void OnManualSelected(bool b)
        {
            IsManualChecked = b;
        }
        /// <summary>
        /// Detect Manual Radio Button “ “ValueChanged”
        /// And send Changed JtoL Controls to MainGrid Layout
        /// Changed -> SubGrid Layout -> MeasurementGraph -> BER Measrument -> Timeempty Control -> SubTab -> MainGrid 
        /// </summary>
        /// <param name="val"></param>
        private void MeasurementSubTab_OnBERTimeChanged(UC_JtolControls val)
        {
            // Forwards first, then reads rd_manual. IsChecked.Value throws an
            // InvalidOperationException if the radio button's state is null.
            OnMeasurmentSubTab_ValueChanged?.Invoke(val);
            // Keeps the local mode flag matching the control block that changed.
            IsManualChecked = val.rd_manual.IsChecked.Value;
        }

        private void MeasurementSubTab_OnBERTimeChanged(UC_ItolControls val)
        {
            // Same order as the JTOL overload: forward to the ITOL subscriber, then refresh the
            // manual flag.
            OnItolMeasurmentSubTab_ValueChanged?.Invoke(val);
            IsManualChecked = val.rd_manual.IsChecked.Value;
        }
        /// <summary>
        ///  Forward FmFreq and UIValues to Parent Layout
        /// </summary>
        /// <param name="FmFreq"></param>
        /// <param name="UIValues"></param>
        private void Base_onAutomatic_xlaui4_rd_caui4Changed(List<double> FmFreq, List<double> UIValues)
        {
            // Passes both lists on unchanged; with no subscriber nothing happens.
            MeasurementSubTab_onAutomatic_xlaui4_rd_caui4Changed?.Invoke(FmFreq, UIValues);
        }
        /// <summary>
        /// reset graph timeline to 0 - ie left of graph
        /// </summary>
        public void ResetTimeLine()
        {
            // Each tab's content must implement Interfaces.IGraphUpdater, or the cast gives null
            // and the state check throws.
            for (int j = 0; j < mainTabControl.Items.Count; ++j)
            {
                var ctrl = (mainTabControl.Items[j] as TabItem).Content as Interfaces.IGraphUpdater;
                // Only running layouts are reset; idle or disabled graphs keep their current
                // timeline.
                if (ctrl.GetAcquisitionState() == ACQUISITIONSTATE.Running)
                {
                    ctrl.ResetTimeLine();
                }
            }
        }

        /// <summary>
        /// Event handler for the layout channel selection - bubbles up to parent
        /// </summary>
        /// <param name="combinedChannel"></param>
        /// <param name="channels"></param>
        private void MeasurementLayout_OnChannelSelection(bool combinedChannel, List<int> channels)
        {
            // The switch on the delegate is a null check that forwards the call only when a
            // subscriber exists.
            switch (OnChannelSelection)
            {
                case null:
                    break;
                default:
                    // Arguments are passed through unchanged, so the parent sees the child
                    // layout's combined-channel flag and channel list.
                    OnChannelSelection(combinedChannel, channels);
                    break;
            }
        }
        /// <summary>
        /// Event handler for the layout acquisition run - bubbles up to parent
        /// </summary>
        /// <param name="details"></param>
        private void MeasurementLayout_OnAcquisitionRun(AcquisitionDetails details)
        {
            // The group id comes from the reporting layout, and the new status is true only for
            // Running. A first-time id is added rather than rejected.
            this.GroupStatus[details.id] = details.state == ACQUISITIONSTATE.Running;
            // Running locks the other groups' tabs; any other state does not re-enable them here,
            // which StopAcquisitionControl does instead.
            if (details.state == ACQUISITIONSTATE.Running)
            {
                // DisableRemainingTabs keys off the selected tab's group, so the selected tab
                // should belong to the group that started.
                this.DisableRemainingTabs(true);
            }
            else
            {
                // The selected tab's content is used, not the reporting layout, so a stop
                // refreshes whatever tab is currently shown.
                var ctrl = (this.mainTabControl.SelectedItem as TabItem).Content as BaseMeasurementLayout;
                // The details object is changed in place, so the subscriber below also receives
                // Disabled instead of the original state.
                details.state = ACQUISITIONSTATE.Disabled;
                // Controls are updated before table data, matching the order used in
                // UpdateGroupAcquisitionState.
                ctrl.UpdateAcquisitionControls(details);
                ctrl.UpdateTablesMeasurementData(details);
            }
            // Forwarded last, after local status and tab enabling are settled; the null case skips
            // the call.
            switch (OnAcquisitionRun)
            {
                default:
                    OnAcquisitionRun(details);
                    break;
                case null:
                    break;
            }
        }
        /// <summary>
        /// update measurement graph display if graph visible and being updated
        /// </summary>
        /// <param name="channelsValues"></param>
        public void UpdateGraph(List<FrameContent> channelsValues)
        {
            // Pushes live frame data only into layouts whose acquisition is running; each tab's
            // content must implement IGraphUpdater.
            for (int i = 0; i < mainTabControl.Items.Count; ++i)
            {
                var ctrl = (mainTabControl.Items[i] as TabItem).Content as Interfaces.IGraphUpdater;
                if (ctrl.GetAcquisitionState() == ACQUISITIONSTATE.Running)
                {
                    // The same list object is handed to each running layout in turn.
                    ctrl.UpdateMeasurementsDisplay(channelsValues);
                }
            }
        }
        /// <summary>
        /// Update Graph used for storing JTOL Measurements .....
        /// </summary>
        /// <param name="frameContent"></param>
        public void UpdateGraph(List<FrameContent> frameContent, MeasurementPoints[] measurementPoints, int ct, bool append, bool remove, bool enable)
        {
            // JTOL variant that passes point arrays, a count and append/remove/enable flags
            // straight through to each layout.
            for (int i = 0; i < mainTabControl.Items.Count; ++i)
            {
                var ctrl = (mainTabControl.Items[i] as TabItem).Content as Interfaces.IGraphUpdater;
                // The first tab is also updated when it is not running, provided points exist. If
                // the layout is not running, measurementPoints is dereferenced, so it must not be
                // null in that case.
                if ((ctrl.GetAcquisitionState() == ACQUISITIONSTATE.Running) || (i == 0 && measurementPoints.Length != 0))
                {
                    // Arguments are forwarded unchanged; what append, remove and enable do is
                    // decided by the layout.
                    ctrl.UpdateMeasurementsDisplay(frameContent, measurementPoints, ct, append, remove, enable);
                }
            }
        }

        /// <summary>
        /// Used for Jitter Tolerance Data
        /// </summary>
        public void AddJtolLine(string line, double[] x_points, double[] y_points)
        {
            // Dispatcher.Invoke blocks the calling thread until the delegate has run on the UI
            // thread at Background priority, so this may be called from worker threads.
            Dispatcher.Invoke(() =>
            {
                for (int j = 0; j < mainTabControl.Items.Count; ++j)
                {
                    var tab = mainTabControl.Items[j] as TabItem;
                    if (tab != null)
                    {
                        // Tabs are matched by the header text "Graph", not by the graphTab field.
                        // For ITOL the graph tab is no longer in Items, so nothing is drawn.
                        if (tab.Header.Equals("Graph"))
                        {
                            var ctrl = tab.Content as BaseMeasurementLayout;
                            // A layout whose available list holds JTOL more than once gets the
                            // line once for each entry.
                            for (int i = 0; i < ctrl.AvailableMeasurements.Count; i++)
                            {
                                if (s.JTOL == ctrl.AvailableMeasurements[i])
                                {
                                    // s is the alias for MEASUREMENTSCONTROL, so the line is added
                                    // to the JTOL plot of this layout.
                                    ctrl.AddLine(line, s.JTOL, x_points, y_points);
                                }
                            }
                        }
                    }
                }
            }, System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// Adds one point for a channel, coloured by pass or fail. The verdict is computed on the
        /// UI thread because it reads the target text box.
        /// </summary>
        public void AddJtolPoints(int ch, double x_points, double y_points, double BER)
        {
            // Runs synchronously on the UI thread at Background priority, like AddJtolLine.
            Dispatcher.Invoke(() =>
            {
                for (int j = 0; j < mainTabControl.Items.Count; ++j)
                {
                    var tab = mainTabControl.Items[j] as TabItem;
                    if (tab != null)
                    {
                        if (tab.Header.Equals("Graph"))
                        {
                            var ctrl = tab.Content as BaseMeasurementLayout;
                            for (int i = 0; i < ctrl.AvailableMeasurements.Count; i++)
                            {
                                if (s.JTOL == ctrl.AvailableMeasurements[i])
                                {
                                    // Pass means BER is strictly below 10 to the minus target
                                    // exponent; an empty target always gives fail.
                                    bool verdict = CheckJitterToleranceVerdict(BER);
                                    // Point and verdict go only into layouts that list JTOL.
                                    ctrl.AddPoints(ch, s.JTOL, x_points, y_points, verdict);
                                }
                            }
                        }
                    }
                }
            }, System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// Used to Update the Measurement Data to the Jitter Tolerance Table
        /// </summary>
        /// <param name="Ch"></param>
        /// <param name="values"></param>
        public void UpdateMeasurement(int Ch, BaseBoardGUI.AllJTOLTable values)
        {
            // Unlike the point methods, no dispatcher call is made here, so callers must already
            // be on the UI thread that owns the tabs.
            for (int j = 0; j < mainTabControl.Items.Count; ++j)
            {
                var tab = mainTabControl.Items[j] as TabItem;
                if (tab != null)
                {
                    // The "Table" header picks the table tab, whose content is an
                    // AllMeasurementsTable used through its base type.
                    if (tab.Header.Equals("Table"))
                    {
                        var ctrl = tab.Content as BaseMeasurementLayout;
                        for (int i = 0; i < ctrl.AvailableMeasurements.Count; i++)
                        {
                            if (s.JTOL == ctrl.AvailableMeasurements[i])
                            {
                                // Called once for each JTOL entry in the layout's available list.
                                ctrl.UpdateMeasurementJtol(Ch, values);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Used to Update the Measurement Data to the Interleaver Jitter Tolerance Table
        /// </summary>
        /// <param name="values1"></param>
        /// <param name="values2"></param>
        public void UpdateMeasurementITOL(BaseBoardGUI.AllITOLTable values1, BaseBoardGUI.AllITOLTable values2)
        {
            // Table update for ITOL; like UpdateMeasurement, it must run on the UI thread.
            for (int j = 0; j < mainTabControl.Items.Count; ++j)
            {
                var tab = mainTabControl.Items[j] as TabItem;
                if (tab != null)
                {
                    if (tab.Header.Equals("Table"))
                    {
                        var ctrl = tab.Content as BaseMeasurementLayout;
                        for (int i = 0; i < ctrl.AvailableMeasurements.Count; i++)
                        {
                            // Only layouts listing ITOL receive the two value sets, passed through
                            // in the order given.
                            if (s.ITOL == ctrl.AvailableMeasurements[i])
                            {
                                ctrl.UpdateMeasurementItol(values1, values2);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Disable any remaining in-active tabs (no acquisition going on / selected tab is not running any acquisition) 
        /// </summary>
        /// <param name="disable">true to disable, false otherwise</param>
        public void DisableRemainingTabs(bool disable)
        {
            // The selected tab's Tag must be a MEASUREMENTGROUPID and a tab must be selected, or
            // the cast fails.
            MEASUREMENTGROUPID gid = (MEASUREMENTGROUPID)(this.mainTabControl.SelectedItem as TabItem).Tag;
            for (int i = 0; i < mainTabControl.Items.Count; ++i)
            {
                TabItem ti = mainTabControl.Items[i] as TabItem;
                // When disabling, a tab stays enabled only if it shares the selected tab's group.
                // When enabling, every tab is turned on. For example, graph and table of the
                // running group stay usable while other groups' tabs grey out.
                ti.IsEnabled = disable ? (MEASUREMENTGROUPID)ti.Tag == gid : true;
            }
        }
        /// <summary>
        /// Set the acquisition state in idle mode 
        /// </summary>
        public void StopAcquisitionControl()
        {
            // Only the state is set, so channels stay unset and the selected group's layouts show
            // idle.
            AcquisitionDetails ad = new AcquisitionDetails() { state = ACQUISITIONSTATE.Idle };
            // Applies idle to every tab of the selected group before unlocking the rest.
            this.UpdateGroupAcquisitionState(ad);
            // Re-enables every tab, including those of other groups.
            this.DisableRemainingTabs(false);
        }
        /// <summary>
        /// call this to update all measurements of the same "group" acquisition state.. called for example where we check/uncheck the enable checkbox
        /// </summary>
        /// <param name="state"></param>
        /// <param name="channels"></param>
        /// <param name="links"></param>
        public void UpdateGroupAcquisitionState(AcquisitionDetails state, List<int> channels = null, List<int> links = null)
        {
            // The group is taken from the selected tab, so the update reaches that tab and any
            // sibling with the same group key.
            TabItem ti = this.mainTabControl.SelectedItem as TabItem;
            MEASUREMENTGROUPID gid = (MEASUREMENTGROUPID)ti.Tag;

            // save the current interval selection
            var measLayout = (ti.Content as BaseMeasurementLayout);
            // The interval is read before any update and written back to each tab of the group, so
            // all of them end with the selected tab's value.
            int interval = measLayout.Interval;
            for (int i = 0; i < mainTabControl.Items.Count; ++i)
            {
                TabItem tab = mainTabControl.Items[i] as TabItem;
                if ((MEASUREMENTGROUPID)tab.Tag == gid)
                {
                    BaseMeasurementLayout measurement = tab.Content as BaseMeasurementLayout;
                    // Channels are replaced only when both lists are given. Otherwise the state
                    // keeps whatever channels it already carried.
                    if (channels != null && links != null)
                    {
                        // Layouts that combine channels get the link list and the others get the
                        // channel list; the shared state object is overwritten for each tab in
                        // turn.
                        state.channels = measurement.CombineChannels ? links : channels;
                    }
                    // Controls first, then table data, both from the same state object.
                    measurement.UpdateAcquisitionControls(state);
                    measurement.UpdateTablesMeasurementData(state);
                    // restore back measurement interval
                    measurement.Interval = interval;

                }
            }
        }
        /// <summary>
        /// call this to assign available measurement to the measurement layout ui
        /// </summary>
        /// <param name="meas"></param>
        /// <param name="availableMeasurements"></param>
        public void SetAvailableMeasurements(MEASUREMENTSVIEW meas, List<MEASUREMENTSCONTROL> availableMeasurements)
        {
            // A measurement never set up through AddMeasurementsGraph is ignored silently.
            if (MeasurementLayoutMapping.ContainsKey(meas) == false)
            {
                return;
            }

            // The lookup holds the last layout stored for the key, which is the table layout for
            // every kind set up in AddMeasurementsGraph.
            MeasurementLayoutMapping[meas].AvailableMeasurements = availableMeasurements;
        }
        /// <summary>
        /// call this to update the group channel/links selection
        /// </summary>
        /// <param name="channels"></param>
        /// <param name="links"></param>
        public void UpdateSelectedChannels(List<int> channels = null, List<int> links = null)
        {
            // Like UpdateGroupAcquisitionState, this acts on every tab sharing the selected tab's
            // group.
            TabItem ti = this.mainTabControl.SelectedItem as TabItem;
            MEASUREMENTGROUPID gid = (MEASUREMENTGROUPID)ti.Tag;

            // save the current interval selection
            var measLayout = (ti.Content as BaseMeasurementLayout);
            // Saved up front so that each tab of the group is left with the selected tab's
            // interval.
            int interval = measLayout.Interval;
            for (int i = 0; i < mainTabControl.Items.Count; ++i)
            {
                TabItem tab = mainTabControl.Items[i] as TabItem;
                if ((MEASUREMENTGROUPID)tab.Tag == gid)
                {
                    var msl = tab.Content as BaseMeasurementLayout;
                    // When the matching list was not supplied, null is passed on to the layout.
                    var selectedChannels = msl.CombineChannels ? links : channels;
                    // Graph selection and table selection are updated with the same list.
                    msl.UpdateSelectedChannels(selectedChannels);
                    msl.UpdateTableSelectedChannels(selectedChannels);
                    // Copies the saved interval back, so the group's tabs match the selected one.
                    msl.Interval = interval;

                }
            }
        }
        #endregion
        /// <summary>
        /// tab selection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view's own graph selector decides which measurement kind's settings are applied
            // to the newly selected sub-tab.
            var graph = this.View.graph_control.SelectedItem as TabItem;
            // The tab content cast below assumes a tab is selected.
            var tab = (sender as TabControl).SelectedItem as TabItem;
            if (graph != null)
            {
                // For BER, the Table branch is tried first. A table layout is also a
                // BaseMeasurementLayout, so checking Graph first would match both tabs.
                if ((string)graph.Header == "BER")
                {
                    // allMeas is null when the selected content is not a table layout, which sends
                    // the logic to the Graph branch.
                    this.allMeas = tab.Content as AllMeasurementsTable;
                    var ctrlMeas = tab.Content as BaseMeasurementLayout;
                    if (this.allMeas != null && (string)tab.Header == "Table")
                    {
                            // The table's ch_off element is shown only while the BER control text
                            // border is visible.
                            if (allMeas.graphControl.border_berCtrlText.Visibility == System.Windows.Visibility.Visible)
                            {
                                allMeas.graphControl.ch_off.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                allMeas.graphControl.ch_off.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        // Reapplies the BER control states seeded in AddMeasurementsGraph to the
                        // table's controls.
                        allMeas.AdjustTableMeasurementsControlState(this.View.BERMeasurementControlState);

                        // The all-measurements checkbox mirrors the view's static BER flag.
                        allMeas.graphControl.cb_allMeasurements.IsChecked = MeasurementView.isAllBERMeasurementsSelected;
                    }else if(ctrlMeas != null && (string)tab.Header == "Graph")
                    {
                        // On the graph tab, ch_off is always hidden before the BER states are
                        // applied.
                        ctrlMeas.graphControl.ch_off.Visibility = System.Windows.Visibility.Collapsed;
                        ctrlMeas.AdjustMeasurementsControlState(this.View.BERMeasurementControlState);
                        ctrlMeas.graphControl.cb_allMeasurements.IsChecked = MeasurementView.isAllBERMeasurementsSelected;
                    }
                }
                else if ((string)graph.Header == "FEC")
                {
                    // FEC follows the BER pattern without the ch_off handling, using the FEC
                    // control-state set and flag.
                    this.allMeas = tab.Content as AllMeasurementsTable;
                    var ctrlMeas = tab.Content as BaseMeasurementLayout;
                    if (this.allMeas != null && (string)tab.Header == "Table")
                    {
                        // Applies the FEC states kept by the view to the table's controls.
                        allMeas.AdjustTableMeasurementsControlState(this.View.FECMeasurementControlState);
                        allMeas.graphControl.cb_allMeasurements.IsChecked = MeasurementView.isAllFECMeasurementsSelected;
                    }else if(ctrlMeas != null && (string)tab.Header == "Graph")
                    {
                        // Graph tab gets the same FEC states and checkbox value as the table.
                        ctrlMeas.AdjustMeasurementsControlState(this.View.FECMeasurementControlState);
                        ctrlMeas.graphControl.cb_allMeasurements.IsChecked = MeasurementView.isAllFECMeasurementsSelected;
                    }
                }
                else if ((string)graph.Header == "JTOL")
                {
                    // JTOL copies the settings from the shared UC_JtolCon control block into the
                    // first UC_JtolControls child of the shown layout.
                    var ctrl = tab.Content as AllMeasurementsTable;
                    var ctrlMeas = tab.Content as BaseMeasurementLayout;
                    if (ctrl != null && (string)tab.Header == "Table")
                    {

                        // Searches MainGrid's children for the first UC_JtolControls; the break at
                        // the end stops after it.
                        for (int i = 0; i < ctrl.graphControl.MainGrid.Children.Count; i++)
                        {
                            if (ctrl.graphControl.MainGrid.Children[i] is UC_JtolControls)
                            {

                                // In automatic mode, the three interface radio buttons are copied
                                // and the matching visibility setup is applied. In manual mode the
                                // radio selections are left as they are.
                                if (IsManualChecked == false)
                                {
                                    (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_200GAUI_4_and_400GAUI_8.IsChecked =
                                        BaseMeasurementLayout.UC_JtolCon.rd_200GAUI_4_and_400GAUI_8.IsChecked;
                                    (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_caui4.IsChecked =
                                        BaseMeasurementLayout.UC_JtolCon.rd_caui4.IsChecked;
                                    (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_800GAUI8.IsChecked =
                                        BaseMeasurementLayout.UC_JtolCon.rd_800GAUI8.IsChecked;
                                    // The first checked option among caui4, 200GAUI/400GAUI and
                                    // 800GAUI decides which value ChangesVisibility gets.
                                    // IsChecked.Value throws if the state is null.
                                    if ((ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_caui4.IsChecked.Value)
                                    {
                                        (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls)
                                        .ChangesVisibility(25.78125, true);
                                    }
                                    else if ((ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls)
                                        .rd_200GAUI_4_and_400GAUI_8.IsChecked.Value)
                                    {
                                        (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls)
                                        .ChangesVisibility(26.5625, true);
                                    }
                                    else if ((ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_800GAUI8.IsChecked.Value)
                                    {
                                        (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls)
                                        .ChangesVisibility(53.125, true);
                                    }
                                }
                                // With no shared control block, the loop exits before any text
                                // field is copied.
                                if (BaseMeasurementLayout.UC_JtolCon == null)
                                {
                                    break;
                                }

                                (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).tb_frequency.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_frequency.Text;
                                (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).tb_start.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_start.Text;
                                (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).tb_finish.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_finish.Text;
                                (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).tb_steps.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_steps.Text;
                                (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).tb_time.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_time.Text;
                                (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).tb_target.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_target.Text;

                                // Sets the mode radio last, so the copied fields are in place
                                // before the manual or automatic option changes.
                                if (IsManualChecked == true)
                                {
                                    (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_manual.IsChecked = true;
                                }
                                else
                                {
                                    (ctrl.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_automatic.IsChecked = true;
                                }
                                // Only the first jitter-tolerance block in the grid is
                                // synchronised.
                                break;
                            }
                        }
                    }
                    else if(ctrlMeas != null && (string)tab.Header == "Graph")
                    {
                        // Graph tab variant of the same copy: radio buttons in automatic mode,
                        // then six text fields, then the mode option.
                        for (int i = 0; i < ctrlMeas.graphControl.MainGrid.Children.Count; i++)
                        {
                            if (ctrlMeas.graphControl.MainGrid.Children[i] is UC_JtolControls)
                            {

                                // Only in automatic mode do the interface options and visibility
                                // follow the shared block.
                                if (IsManualChecked == false)
                                {
                                    ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).rd_200GAUI_4_and_400GAUI_8.IsChecked =
                                        BaseMeasurementLayout.UC_JtolCon.rd_200GAUI_4_and_400GAUI_8.IsChecked;
                                    ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).rd_caui4.IsChecked =
                                        BaseMeasurementLayout.UC_JtolCon.rd_caui4.IsChecked;
                                    ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).rd_800GAUI8.IsChecked =
                                        BaseMeasurementLayout.UC_JtolCon.rd_800GAUI8.IsChecked;
                                    // Same order of checks as on the table tab: caui4, then
                                    // 200GAUI/400GAUI, then 800GAUI.
                                    if (((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).rd_caui4.IsChecked.Value)
                                    {
                                        ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls)
                                        .ChangesVisibility(25.78125, true);
                                    }
                                    else if (((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls)
                                        .rd_200GAUI_4_and_400GAUI_8.IsChecked.Value)
                                    {
                                        ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls)
                                        .ChangesVisibility(26.5625, true);
                                    }
                                    else if (((ctrlMeas.graphControl.MainGrid.Children[i] as UC_JtolControls).rd_800GAUI8.IsChecked.Value))
                                    {
                                        ((ctrlMeas.graphControl.MainGrid.Children[i] as UC_JtolControls))
                                        .ChangesVisibility(53.125, true);
                                    }
                                }
                                // Stops before copying text when the shared block has not been
                                // set.
                                if (BaseMeasurementLayout.UC_JtolCon == null)
                                {
                                    break;
                                }

                                ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).tb_frequency.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_frequency.Text;
                                ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).tb_start.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_start.Text;
                                ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).tb_finish.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_finish.Text;
                                ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).tb_steps.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_steps.Text;
                                ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).tb_time.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_time.Text;
                                ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).tb_target.Text =
                                    BaseMeasurementLayout.UC_JtolCon.tb_target.Text;

                                // The flag last set by OnManualSelected or a value-change handler
                                // decides which mode radio is checked.
                                if (IsManualChecked == true)
                                {
                                    ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).rd_manual.IsChecked = true;
                                }
                                else
                                {
                                    ((ctrlMeas.graphControl.MainGrid.Children[i]) as UC_JtolControls).rd_automatic.IsChecked = true;
                                }
                                // Leaves after the first UC_JtolControls child is updated.
                                break;
                            }
                        }
                    }

                }
            }
        }    
    }
}
