/*
 * Shows one tab per measurement view in graph_control, each holding a MeasurementSubTab that
 * AddMeasurementsGraph builds; every other tab method needs that call first, and most also need a
 * selected tab. Events from the sub-tabs (channel selection, acquisition run, value changes) are
 * passed on through this view's own events and actions. Updates coming from outside go either to
 * every sub-tab or only to tabs whose Tag group key matches the selected tab's. While an
 * acquisition runs, tabs of other groups are disabled; StopAcquisitionControl enables them again
 * and reapplies the per-device license gating of tabs 1 and 2.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class MeasurementView : UserControl
    {
        public event AcquisitionRunEventHandler OnAcquisitionRun;
        public event ChannelSelectionEventHandler OnChannelSelection;
        /// <summary>
        /// Cleared and set again by graph_control_SelectionChanged from the selected tab's header;
        /// being static, they are shared by every instance.
        /// </summary>
        public static bool IsJTOLSelected = false, IsITOLSelected = false, isBER = false, isFECSelected = false, isSERSelected = false;
        public delegate void TabSelectionChangeEventHandler(MEASUREMENTGROUPID key);

        #region JTOL
        public Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE> JTOLMeasurementControlState = new Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE>();


        #endregion

        /// <summary>
        /// Per group key, true while that group's acquisition is Running; reset to false whenever
        /// the tabs are rebuilt.
        /// </summary>
        private Dictionary<MEASUREMENTGROUPID, bool> GroupStatus = new Dictionary<MEASUREMENTGROUPID, bool>();

        public static bool isAllJTOLMeasurementsSelected { get; set; }
        public static bool isAllBERMeasurementsSelected { get; set; }
        public static bool isAllFECMeasurementsSelected { get; set; }

        /// <summary>
        /// Passed on from each sub-tab and invoked null-conditionally, so leaving it unset is
        /// harmless.
        /// </summary>
        public Action<List<double>, List<double>> MeasurementView_onAutomatic_xlaui4_rd_caui4Changed;
        public Action<UC_JtolControls> MeasurementView_OnValueChangedEvent;
        public Action<UC_ItolControls> MeasurementView_OnITOLValueChangedEvent;

        /// <summary>
        /// After AddMeasurementsGraph this holds the sub-tab created last in the loop.
        /// </summary>
        public  MeasurementSubTab measTab;

        /// <summary>
        /// The caller's dictionary itself, not a copy, so AddSubMeasurements writes into the
        /// caller's data.
        /// </summary>
        Dictionary<MEASUREMENTSVIEW, MeasurementViewInfo> measurements_;
        /// <summary>
        /// Only its keys are read, by SetAvailableMeasurements, to ignore views that got no tab.
        /// </summary>
        private Dictionary<MEASUREMENTSVIEW, MeasurementSubTab> MeasurementLayoutMapping = new Dictionary<MEASUREMENTSVIEW, MeasurementSubTab>();

        #region BER
        public Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE> BERMeasurementControlState = new Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE>();
        #endregion

        #region FEC
        public Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE> FECMeasurementControlState = new Dictionary<MEASUREMENTSCONTROL, MEASUREMENTSTATE>();
        #endregion

        /// <summary>
        /// True when the last AddMeasurementsGraph got a FEC view; it removes the JTOL and ITOL
        /// tabs and skips the device license gating.
        /// </summary>
        public bool HasFec = false;
        
        public int MaxChannels = 0;
        public int MaxLinks = 0;

        public MeasurementView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds all tabs from scratch in the dictionary's enumeration order, then drops
        /// JTOL/ITOL when FEC is present, selects the first remaining tab and applies the license
        /// gating on the UI thread.
        /// </summary>
        public void AddMeasurementsGraph(Dictionary<MEASUREMENTSVIEW, MeasurementViewInfo> measurements)

        {
            this.graph_control.Items.Clear();
            measurements_ = measurements;

            HasFec = false;
            foreach (KeyValuePair<MEASUREMENTSVIEW, MeasurementViewInfo> value in measurements)
            {
                TabItem ti = new TabItem();
                // The header text decides routing later, since UpdateGraph and
                // graph_control_SelectionChanged compare it with the literals "JTOL", "ITOL",
                // "BER", "FEC" and "SER".
                ti.Header = MeasurementDetails.MeasurementsMapping[value.Key];

                if (value.Key == MEASUREMENTSVIEW.FEC)
                {
                    HasFec = true;
                }

                // Several tabs can share a group key; the group-routed methods reach all of them.
                ti.Tag = value.Value.groupKey;

                MeasurementSubTab subtab = new MeasurementSubTab(this);
                
                subtab.AddMeasurementsGraph(value.Value);
                subtab.OnChannelSelection += MeasurementLayout_OnChannelSelection;
                subtab.OnAcquisitionRun += MeasurementLayout_OnAcquisitionRun;
                subtab.MeasurementSubTab_onAutomatic_xlaui4_rd_caui4Changed += On_MeasurementSubTab_onAutomatic_xlaui4_rd_caui4Changed;
                subtab.OnMeasurmentSubTab_ValueChanged += MeasurmentView_OnBerTimeChanged;
                subtab.OnItolMeasurmentSubTab_ValueChanged += ValueChangedItol;
                measTab = subtab;

                ti.Content = subtab;
                this.graph_control.Items.Add(ti);
                
                // Every group starts as not running; the same key may be written more than once
                // when views share a group.
                GroupStatus[value.Value.groupKey] = false;
                MeasurementLayoutMapping[value.Key] = subtab;
            }

            if (HasFec)
            {
                // The i-- after RemoveAt rechecks the item that moved into slot i: for [BER, JTOL,
                // ITOL, FEC], i=1 removes JTOL, ITOL moves to 1, i drops to 0 and then rises to 1,
                // so ITOL is removed too.
                for (int i = 0; i < graph_control.Items.Count; i++)
                {
                    if ((graph_control.Items[i] as TabItem).Header.Equals("JTOL") || (graph_control.Items[i] as TabItem).Header.Equals("ITOL"))
                    {
                        graph_control.Items.RemoveAt(i);
                        i--;
                    }
                }
            }

            // A selected tab is needed because the group-routed methods read SelectedItem's Tag.
            graph_control.SelectedIndex = 0;
            // Dispatcher.Invoke runs synchronously, so the gating is done before this method
            // returns.
            this.Dispatcher.Invoke(() =>
            {
                if (!HasFec)
                {
                    // For these device IDs, tabs at positions 1 and 2 (whatever the dictionary
                    // order placed there) are disabled unless the JTOL license is applied; with
                    // neither license they are collapsed instead.
                    if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x10b7 || MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x1166 ||
                        MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x11cb || MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x121f)
                    {
                        (graph_control.Items[1] as TabItem).IsEnabled = false;
                        (graph_control.Items[2] as TabItem).IsEnabled = false;

                        if (MainElements.GetInstance().BaseBoard.IsJTOLLicenseApplied)
                        {
                            (graph_control.Items[1] as TabItem).IsEnabled = true;
                            (graph_control.Items[2] as TabItem).IsEnabled = true;
                        }
                        else if (!MainElements.GetInstance().BaseBoard.IsLicenseApplied)
                        {
                            (graph_control.Items[1] as TabItem).Visibility = Visibility.Collapsed; 
                            (graph_control.Items[2] as TabItem).Visibility = Visibility.Collapsed; 
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Passes the sub-tab's two lists on unchanged.
        /// </summary>
        private void On_MeasurementSubTab_onAutomatic_xlaui4_rd_caui4Changed(List<double> FmFreq, List<double> UIValues) =>
            MeasurementView_onAutomatic_xlaui4_rd_caui4Changed?.Invoke(FmFreq, UIValues);
       
        /// <summary>
        /// The board took a new line rate: every JTOL control checks it against the rate its
        /// mask needs (the rate itself is read from the configuration toolbar).
        /// </summary>
        public void UpdateBitRate(double linerate)
        {
            // Starts the walk at this view so JTOL controls under any sub-tab are reached.
            UpdateJtolLineRate(this);
        }

        /// <summary>
        /// Depth-first walk of the logical tree; it does not descend into a UC_JtolControls it
        /// finds, and children that are not DependencyObjects, such as plain text content, are
        /// skipped.
        /// </summary>
        private static void UpdateJtolLineRate(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is UC_JtolControls jtol)
                    jtol.UpdateLineRate();
                else if (child is DependencyObject element)
                    UpdateJtolLineRate(element);
            }
        }

        /// <summary>
        /// Queued with InvokeAsync at Render priority, so the reset happens after this returns;
        /// every tab's content must be a MeasurementSubTab or the cast yields null.
        /// </summary>
        public void ResetTimeLine()
        {
            this.Dispatcher.InvokeAsync(() =>
            {
                for (int i = 0; i < graph_control.Items.Count; i++)
                {
                    ((graph_control.Items[i] as TabItem).Content as MeasurementSubTab).ResetTimeLine();
                }
            }, System.Windows.Threading.DispatcherPriority.Render);
        }

    
        /// <summary>
        /// Maps BER, FEC and SER to their MEASUREMENT_ entries, leaving any other view's
        /// measurement at the enum default; the controls go into a new list, so later changes to
        /// either list do not affect the other.
        /// </summary>
        private Dictionary<MEASUREMENTSVIEW, MeasurementViewInfo> AddSubMeasurements(MeasurementViewInfo value)
        {
            MeasurementViewInfo info = new MeasurementViewInfo();
            switch (value.measurement)
            {
                case MEASUREMENTSVIEW.BER:
                    info.measurement = MEASUREMENTSVIEW.MEASUREMENT_BER;
                    break;
                case MEASUREMENTSVIEW.FEC:
                    info.measurement = MEASUREMENTSVIEW.MEASUREMENT_FEC;
                    break;
                case MEASUREMENTSVIEW.SER:
                    info.measurement = MEASUREMENTSVIEW.MEASUREMENT_SER;
                    break;
            }
            info.groupKey = value.groupKey;
            info.channelsCombined = value.channelsCombined;
            info.channels = value.channels;
            info.layoutType = LAYOUT_TYPE.MEASUREMENT;

            List<MEASUREMENTSCONTROL> list = new List<MEASUREMENTSCONTROL>();
            foreach (var k in value.controls)
            {
                list.Add(k);
            }

            info.controls = list;

            // Adds or overwrites the derived entry in the caller's dictionary, which is then
            // returned.
            measurements_[info.measurement] = info;
            return measurements_;
        }
        private void MeasurmentView_OnBerTimeChanged(UC_JtolControls val)
        {
            MeasurementView_OnValueChangedEvent?.Invoke(val);
        }
        private void ValueChangedItol(UC_ItolControls val)
        {
            MeasurementView_OnITOLValueChangedEvent?.Invoke(val);
        }
        
        private void MeasurementLayout_OnChannelSelection(bool combinedChannel, List<int> channels)
        {
            OnChannelSelection?.Invoke(combinedChannel, channels);
        }
        
        /// <summary>
        /// Records whether the group is running; Running disables other groups' tabs, while any
        /// other state is rewritten to Disabled on the same details object before listeners see it.
        /// </summary>
        private void MeasurementLayout_OnAcquisitionRun(AcquisitionDetails details)
        {
            GroupStatus[details.id] = details.state == ACQUISITIONSTATE.Running;
            if (details.state == ACQUISITIONSTATE.Running)
            {
                DisableRemainingTabs(true);
            }
            else
            {
                var content = (graph_control.SelectedItem as TabItem).Content;
                details.state = ACQUISITIONSTATE.Disabled;
            }

            OnAcquisitionRun?.Invoke(details);
        }

        
        /// <summary>
        /// Sends the frames to every sub-tab, whatever their group.
        /// </summary>
        public void UpdateGraph(List<FrameContent> channelsValues)
        {
            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                ((graph_control.Items[i] as TabItem).Content as MeasurementSubTab).UpdateGraph(channelsValues);
            }
        }
        /// <summary>
        /// Routes only to tabs in the selected tab's group, so a tab must be selected first.
        /// </summary>
        public void AddJtolLine(string line, double[] x_points, double[] y_points)
        {
            var groupKey = (MEASUREMENTGROUPID)((TabItem)graph_control.SelectedItem).Tag;
            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                TabItem ti = graph_control.Items[i] as TabItem;
                if ((MEASUREMENTGROUPID)ti.Tag == groupKey)
                {
                    (ti.Content as MeasurementSubTab).AddJtolLine(line, x_points, y_points);
                }
            }
        }
        public void AddJtolPoints(int ch, double x_points, double y_points, double BER)
        {
            var groupKey = (MEASUREMENTGROUPID)((TabItem)graph_control.SelectedItem).Tag;
            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                TabItem ti = graph_control.Items[i] as TabItem;
                if ((MEASUREMENTGROUPID)ti.Tag == groupKey)
                {
                    (ti.Content as MeasurementSubTab).AddJtolPoints(ch, x_points,y_points,BER);
                }
            }

        }

        public bool[] channelLock = new bool[16];
        public double[] nbOfCorrected = new double[16];
        public double[] nbOfUncorrected = new double[16];
        public double[] nbTotalCW = new double[16];
        public double[] TimeSER = new double[16];


        /// <summary>
        /// Unlike UpdateMeasurement, this hops to the UI thread synchronously before reading
        /// SelectedItem.
        /// </summary>
        public void UpdateMeasurementITOL(BaseBoardGUI.AllITOLTable values1, BaseBoardGUI.AllITOLTable values2)
        {
            
            this.Dispatcher.Invoke(() =>
            {
                
                var groupKey = (MEASUREMENTGROUPID)((TabItem)graph_control.SelectedItem).Tag;
                for (int i = 0; i < graph_control.Items.Count; i++)
                {
                    TabItem ti = graph_control.Items[i] as TabItem;
                    if ((MEASUREMENTGROUPID)ti.Tag == groupKey)
                    {
                        (ti.Content as MeasurementSubTab).UpdateMeasurementITOL(values1, values2);
                    }
                }
            });
        }
        /// <summary>
        /// Runs on the calling thread with no dispatcher hop, so it must be called from the UI
        /// thread.
        /// </summary>
        public void UpdateMeasurement(int Ch, BaseBoardGUI.AllJTOLTable values)
        {
            var groupKey = (MEASUREMENTGROUPID)((TabItem)graph_control.SelectedItem).Tag;
            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                TabItem ti = graph_control.Items[i] as TabItem;
                if ((MEASUREMENTGROUPID)ti.Tag == groupKey)
                {
                    (ti.Content as MeasurementSubTab).UpdateMeasurement(Ch, values);
                }
            }
        }
        /// <summary>
        /// Runs synchronously on the UI thread at Render priority and filters measurement points
        /// per tab by header: SER gets the SER lane range, FEC gets everything outside it, and
        /// JTOL, ITOL and BER get all points.
        /// </summary>
        public void UpdateGraph(List<FrameContent> frameContent, MeasurementPoints[] measurementPoints, int ct, bool append, bool remove, bool enable)
        {

            this.Dispatcher.Invoke(() =>
            {
                
                for (int i = 0; i < graph_control.Items.Count; i++)
                {
                    MeasurementSubTab measurementSubTabs = (graph_control.Items[i] as TabItem).Content as MeasurementSubTab;
                    if ((graph_control.Items[i] as TabItem).Header.Equals("SER"))
                    {
                        try
                        {
                            // The inclusive range from lane 0 to lane 7 relies on those SER enum
                            // members being declared in sequence.
                            measurementSubTabs.UpdateGraph(frameContent, measurementPoints.Where(m => m.measurement >= MEASUREMENTSCONTROL.MEAS_SER_LANE_0_TYPE_0 && m.measurement <= MEASUREMENTSCONTROL.MEAS_SER_LANE_7_TYPE_0).ToArray(), ct, append, remove, enable);
                        }
                        catch (Exception ex)
                        {
                            // An exception from one tab is written to the console and the loop
                            // goes on to the next tab; the BER branch has no catch, so its
                            // exceptions leave Invoke.
                            Console.WriteLine(ex.ToString());
                        }
                    }
                    else if ((graph_control.Items[i] as TabItem).Header.Equals("FEC"))
                    {
                        try
                        {
                            // The exact complement of the SER filter, so each point goes to
                            // exactly one of SER and FEC.
                            measurementSubTabs.UpdateGraph(frameContent, measurementPoints.Where(m => m.measurement < MEASUREMENTSCONTROL.MEAS_SER_LANE_0_TYPE_0 || m.measurement > MEASUREMENTSCONTROL.MEAS_SER_LANE_7_TYPE_0).ToArray(), ct, append, remove, enable); 

                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                    else if ((graph_control.Items[i] as TabItem).Header.Equals("JTOL"))
                    {
                        try
                        {
                            measurementSubTabs.UpdateGraph(frameContent, measurementPoints, ct, append, remove, enable);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                    else if ((graph_control.Items[i] as TabItem).Header.Equals("ITOL"))
                    {
                        try
                        {
                            measurementSubTabs.UpdateGraph(frameContent, measurementPoints, ct, append, remove, enable);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                    else if ((graph_control.Items[i] as TabItem).Header.Equals("BER"))
                    {
                            measurementSubTabs.UpdateGraph(frameContent, measurementPoints, ct, append, remove, enable);

                    }
                }
            }, System.Windows.Threading.DispatcherPriority.Render);

        }
        /// <summary>
        /// With disable true only tabs in the selected group stay enabled: selected group G1 and
        /// tabs [G1, G2, G1] give [enabled, disabled, enabled]; with false every tab is enabled,
        /// and each sub-tab always gets the flag too.
        /// </summary>
        public void DisableRemainingTabs(bool disable)
        {
            var groupKey = (MEASUREMENTGROUPID)((TabItem)graph_control.SelectedItem).Tag;
            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                TabItem ti = graph_control.Items[i] as TabItem;
                (ti.Content as MeasurementSubTab).DisableRemainingTabs(disable);
                ti.IsEnabled = disable ? (MEASUREMENTGROUPID)ti.Tag == groupKey : true;
            }
        }

        /// <summary>
        /// Sends Idle to the selected group, enables all tabs, then reapplies the device gating so
        /// tabs 1 and 2 can be disabled again; here the no-license case disables those tabs rather
        /// than collapsing them.
        /// </summary>
        public void StopAcquisitionControl()
        {
            var stateInfo = new AcquisitionDetails();
            stateInfo.state = ACQUISITIONSTATE.Idle;
            UpdateGroupAcquisitionState(stateInfo);
            DisableRemainingTabs(false);

            this.Dispatcher.Invoke(() =>
            {
                if (!HasFec && (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x10b7 || MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x11cb || MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x1166 ||
                    MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x121f))
                {
                    (graph_control.Items[1] as TabItem).IsEnabled = false;
                    (graph_control.Items[2] as TabItem).IsEnabled = false;
                    if (MainElements.GetInstance().BaseBoard.IsJTOLLicenseApplied)
                    {
                        (graph_control.Items[1] as TabItem).IsEnabled = true;
                        (graph_control.Items[2] as TabItem).IsEnabled = true;
                    }
                    else if (!MainElements.GetInstance().BaseBoard.IsLicenseApplied)
                    {
                        (graph_control.Items[1] as TabItem).IsEnabled = false;
                        (graph_control.Items[2] as TabItem).IsEnabled = false;
                    }
                }
            });
        }


        /// <summary>
        /// The optional channel and link lists go to each sub-tab in the selected group as given,
        /// null included.
        /// </summary>
        public void UpdateGroupAcquisitionState(AcquisitionDetails state, List<int> channels = null, List<int> links = null)
        {
            var groupKey = (MEASUREMENTGROUPID)((TabItem)graph_control.SelectedItem).Tag;
            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                TabItem ti = graph_control.Items[i] as TabItem;
                if ((MEASUREMENTGROUPID)ti.Tag == groupKey)
                {
                    (ti.Content as MeasurementSubTab).UpdateGroupAcquisitionState(state, channels, links);
                }
            }
        }
        /// <summary>
        /// Once the view is known to have a tab, the list goes to every sub-tab, not only the
        /// mapped one.
        /// </summary>
        public void SetAvailableMeasurements(MEASUREMENTSVIEW meas, List<MEASUREMENTSCONTROL> availableMeasurements)
        {
            if (!MeasurementLayoutMapping.ContainsKey(meas)) return;
            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                ((graph_control.Items[i] as TabItem).Content as MeasurementSubTab).SetAvailableMeasurements(meas, availableMeasurements);
            }
        }
        /// <summary>
        /// Reaches only tabs sharing the selected tab's group key.
        /// </summary>
        public void UpdateSelectedChannels(List<int> channels = null, List<int> links = null)
        {
            var groupKey = (MEASUREMENTGROUPID)((TabItem)graph_control.SelectedItem).Tag;

            for (int i = 0; i < graph_control.Items.Count; i++)
            {
                TabItem ti = graph_control.Items[i] as TabItem;
                if ((MEASUREMENTGROUPID)ti.Tag == groupKey)
                {
                    (ti.Content as MeasurementSubTab).UpdateSelectedChannels(channels, links);
                }
            }
        }

        /// <summary>
        /// All five flags are cleared first; since the headers differ, at most one flag ends up
        /// true, and none does when no TabItem is selected.
        /// </summary>
        private void graph_control_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsITOLSelected = false;
            IsJTOLSelected = false;
            isBER = false;
            isFECSelected = false;
            isSERSelected = false;
            var tab_ctrl = sender as TabControl;
            if (tab_ctrl.SelectedItem is TabItem)
            {
                if ((tab_ctrl.SelectedItem as TabItem).Header.Equals("JTOL"))
                {
                    IsJTOLSelected = true;
                }
                else if ((tab_ctrl.SelectedItem as TabItem).Header.Equals("ITOL")) {
                    IsITOLSelected = true;
                }
                if ((tab_ctrl.SelectedItem as TabItem).Header.Equals("BER"))
                {
                    isBER = true;

                }
                else if ((tab_ctrl.SelectedItem as TabItem).Header.Equals("FEC"))
                {
                    isFECSelected = true;
                }
                else if ((tab_ctrl.SelectedItem as TabItem).Header.Equals("SER"))
                {
                    isSERSelected = true;
                }
            }
        }
    }

    /// <summary>
    /// The dock right of the measurement tabs; its left child is the tolerance-mask channel
    /// picker.
    /// </summary>
    public class SideLayout : DockPanel
    {
        public UIElement leftChild
        {
            // Returns null rather than throwing when the panel is empty.
            get { return Children.Count > 0 ? Children[0] : null; }
            // Clears all children first, so the panel never holds more than the one docked-left
            // element.
            set { Children.Clear(); SetDock(value, Dock.Left); Children.Add(value); }
        }
    }
}
