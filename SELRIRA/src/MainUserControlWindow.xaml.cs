/*
 * Hosts one tab per connected board in a single window. AddBERT builds a tab view and its header,
 * stores the board and firmware details under the header's key, names the tab from NamesMapping
 * and selects it. Header and tab events share one floating popup, which shows board info,
 * magnifier settings or content a tab supplies, and a magnifier whose settings are kept in fields.
 * A lost connection, a maintenance request or closing the last tab hands control to the connection
 * screen or the maintenance wizard. nTabs_ is shared state: it gives each new header its grid
 * column, bounds DisconnectAllAsync, and lets Window_Closing skip its prompt once it is back to 0.
 */
using SELRIRA.GUI_Elements;
using SELRIRA.GUI_Elements.BoardView.Popups;
using SELRIRA.GUI_Elements.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXROREL.BERT2;
using SELRIRA.Helpers;
using System.Windows.Media;
using System.Threading.Tasks;

namespace SELRIRA
{
    /// <summary>
    /// Interaction logic for MainUserControlWindow.xaml
    /// </summary>
    public partial class MainUserControlWindow : Window
    {

        /// <summary>
        /// Set while Window_StateChanged changes WindowState itself, so the StateChanged events
        /// raised by those nested changes skip both the toggle and the fixed-size branch.
        /// </summary>
        private bool duringResizing = false;
        /// <summary>
        /// Header of the tab whose view is shown; switchTabItem replaces it, and refreshgui, the
        /// license key window and the About window all act on its view.
        /// </summary>
        private BERT_TabItem activeTab = null;
        /// <summary>
        /// Board details keyed by the header's TabItemKey; entries are added in AddBERT, read by
        /// Header_OnInfoClick and removed in Header_OnTabItemClosed. Dictionary.Add throws if a key
        /// is already present.
        /// </summary>
        private Dictionary<string, BoardInfo> infoMap = new Dictionary<string, BoardInfo>();
        /// <summary>
        /// Firmware option details kept under the same keys as infoMap, with the same lifetime.
        /// </summary>
        private Dictionary<string, FWOptionsDetails> infoMapAdapt = new Dictionary<string, FWOptionsDetails>();
        /// <summary>
        /// Count of open tabs; AddBERT uses it as the next free header column,
        /// Header_OnTabItemClosed decrements it, and DisconnectAllAsync resets it to 0.
        /// </summary>
        private int nTabs_ = 0;
        /// <summary>
        /// Set before a tab is closed for maintenance, so Header_OnTabItemClosed does not open the
        /// connection screen when no tabs remain.
        /// </summary>
        private bool isInMaintenance;
        /// <summary>
        /// Callback run when the floating popup reports that it is hidden; only
        /// New_tab_OnPopupDisplay replaces it, so popups opened from headers leave the previous one
        /// in place.
        /// </summary>
        protected Action PopupHideBehaviour;
        /// <summary>
        /// The magnifier settings outlive each MagnifierControls popup: a new popup starts from
        /// these values, and the change handlers write the new values back here.
        /// </summary>
        private double magnifierFactor = 0.5;
        private int magnifierRadius = 50;
        private bool magnifierEnabled;
        /// <summary>
        /// Maps a device ID to the names used in tab titles; GetModelName falls back to a generic
        /// title for IDs not listed here.
        /// </summary>
        private static readonly Dictionary<ushort, AliasedNameKey> NamesMapping = new Dictionary<ushort, AliasedNameKey>()
        {
            { (ushort)DeviceModelCode.ML4039E /*4244*/, new AliasedNameKey("ML4039E" , "ML4039EN") },
            { (ushort)DeviceModelCode.ML4079E /*4179*/, new AliasedNameKey("ML4079E") },
            { (ushort)DeviceModelCode.ML4079E_10 /*4079*/, new AliasedNameKey("ML4079D") },
            { (ushort)DeviceModelCode.ML4039E_10 /*4145*/, new AliasedNameKey("ML4039D") },
            { (ushort)DeviceModelCode.ML4039E_7_5 /*4644*/, new AliasedNameKey("ALTEVIK") },
            { (ushort)DeviceModelCode.ML4054E_10 /*4044*/, new AliasedNameKey("ML4054B") },
            { (ushort)DeviceModelCode.ML4079ENG /*4279*/, new AliasedNameKey("ML4079EN") },
            { (ushort)DeviceModelCode.ML4064ALB /*4555*/, new AliasedNameKey( "ML4062-ALB1", "ML4064-ALB2", "ML4062-ALB2" ,"ML4062-ALB3" ,"ML4064-ALB1" ,"ML4062-ALB1-CNA") },
            { (ushort)DeviceModelCode.ML4054E /*4454*/, new AliasedNameKey("ML4054E") },
            { (ushort)DeviceModelCode.ML4039E_ATE /*4124*/, new AliasedNameKey("ML4039E-ATE", "ML4039EN-ATE") },
            { (ushort)DeviceModelCode.TM4039E /*4639*/, new AliasedNameKey("TM4039EN") },
            { (ushort)DeviceModelCode.ML7004FL /*4749*/, new AliasedNameKey("ML7004F-L") },
            { (ushort)DeviceModelCode.ML4079E_12 /*4739*/, new AliasedNameKey("ML4079ELN") },
            { (ushort)DeviceModelCode.ML4070E /*4839*/, new AliasedNameKey("ML4070EL") },
            { (ushort)DeviceModelCode.TM4039POD /*5749*/, new AliasedNameKey("TM4039F") },
            { (ushort)DeviceModelCode.ML4039POD /*1749*/, new AliasedNameKey("MW4039F") },
            { (ushort)DeviceModelCode.OPTA /*6749*/, new AliasedNameKey("OT4039F")}
            

        };


        /// <summary>
        /// Builds the window with no tabs; boards are added later through AddBERT.
        /// </summary>
        public MainUserControlWindow()
        {
            this.InitializeComponent();
            this.activeTab = null;
            this.nTabs_ = 0;
            // Every hide of the floating popup is routed to FloatingPopup_OnPopupHidden, which
            // runs the close callback of the popup currently shown.
            this.floatingPopup.OnPopupHidden += this.FloatingPopup_OnPopupHidden;
            var assembly = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            this.Title = string.Format("{0} v{1}", assembly.Name, assembly.Version);
        }

        

        /// <summary>
        /// Handles the tunnelling preview event, so the window sees each mouse-up before the
        /// element under the pointer does.
        /// </summary>
        private void Window_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            //In calibration, if this space is clicked, the axis doesn't work properly
            if (activeTab.AssociatedTabView.TabState == BOARDGUISTATE.BUSY)
            {
                // Marking the event handled stops the click from reaching any child while the
                // active tab is busy.
                e.Handled = true;
                return;
            }

            // A click whose source is the floating popup keeps it open; any other click hides it.
            if (!(e.Source is FloatingPopup))
            {
                this.HidePopup();
            }
        }
        /// <summary>
        /// Redraws the active tab's view in the light or dark theme; an active tab must exist.
        /// </summary>
        public void refreshgui(bool lighttheme)
        {
            activeTab.AssociatedTabView.view.RefreshGui(lighttheme);
        }

        /// <summary>
        /// The tab must not be null, because it is dereferenced right after it is stored; the
        /// previous header is deselected first so that only one header shows as selected.
        /// </summary>
        private void switchTabItem(BERT_TabItem tab)
        {
            if (this.activeTab != null)
            {
                this.activeTab.IsSelected = false;
            }

            this.activeTab = tab;
            this.activeTab.IsSelected = true;
            // The channel popups and controls act on the board of the shown view.
            MainElements.GetInstance().BaseBoard = tab.AssociatedTabView.view;
            // The user config of the shown view becomes the static config used by BaseBoardGUI.
            BaseBoardGUI.config = tab.AssociatedTabView.view.configUser;
        }

        /// <summary>
        /// With closeThis true, a new connection window is shown and this one is closed. Otherwise
        /// this window is passed to the new window's constructor and stays open.
        /// </summary>
        private void OpenConnectionScreen( bool closeThis = false)
        {
            var win1 = (closeThis) ? new MainWindow() : new MainWindow(this);
            win1.Show();

            if (closeThis)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Closes this window before the wizard is shown modally, so the wizard is the only window
        /// left open. The close still goes through Window_Closing, which prompts if any tabs are
        /// counted.
        /// </summary>
        private void OpenMaintenanceWizard(BoardInfo b_Info)
        {
            var maintenanceWindow = new MaintenanceWizardWindow( b_Info);

            this.Close();
            maintenanceWindow.ShowDialog();
        }

        
        private void BaseBoardGui_OnDisconnectEvent()
        {
            this.OpenConnectionScreen( true);
        }

        /// <summary>
        /// Maximized lifts every size limit. Any other state, unless reached during the toggle,
        /// pins the window to 1200 by 768, because the minimum and maximum sizes are set equal.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                this.MinWidth = 0;
                this.MinHeight = 0;
                this.MaxHeight = Int32.MaxValue;
                this.MaxWidth = Int32.MaxValue;

                if (!this.duringResizing)
                {
                    this.duringResizing = true;

                    // Going back to Normal and then to Maximized applies the maximized state again
                    // now that the limits are lifted. Both assignments raise StateChanged again,
                    // and duringResizing keeps those nested calls from toggling again or restoring
                    // the fixed size.
                    this.WindowState = WindowState.Normal;
                    this.WindowState = WindowState.Maximized;

                    this.duringResizing = false;
                }
            }
            else if (!this.duringResizing)
            {
                this.MinHeight = 768;
                this.MinWidth = 1200;
                this.MaxHeight = 768;
                this.MaxWidth = 1200;
            }

            // Any state change hides the floating popup, because its margin was computed for the
            // previous layout.
            this.HidePopup();
        }

        // Returns the 'alias' name if the second argument is true
        private static string GetModelName(ushort deviceID, bool alias = false, bool HasSecondAlias = false, bool HasThirdAlias = false, bool HasfourthAlias = false,bool HasfifthAlias = false)
        {
            // Device IDs not in NamesMapping always get the generic title "SELRIRA".
            if (!NamesMapping.ContainsKey(deviceID))
            {
                return "SELRIRA";
            }

            // Only one flag is acted on, checked in this order: the plain alias when HasAlias is
            // set and no other flag is set, then the second, third, fourth and fifth aliases. If
            // none applies, Key is returned, so alias=true for an entry without an alias gives
            // Key.
            var namePair = NamesMapping[deviceID];

            if (alias && namePair.HasAlias && HasSecondAlias == false &&HasThirdAlias == false&&HasfourthAlias == false && HasfifthAlias ==false)
            {
                return namePair.AliasKey;
            }
            if(HasSecondAlias == true)
            {
               return namePair.SecondAliasKey;
            }
            if (HasThirdAlias == true)
            {
                return namePair.ThirdAliasKey;
            }
            if (HasfourthAlias == true)
            {
                return namePair.FourthAliasKey;
            }
            if (HasfifthAlias == true)
            {
                return namePair.FifthAliasKey;
            }
            return namePair.Key;
        }

        /// <summary>
        /// Creates and wires one board tab: its view goes into row 1 of MainGrid and its header
        /// into the next column of HeaderGrid, then the new header is selected.
        /// </summary>
        public void AddBERT(BoardInfo bi, FWOptionsDetails fwopts, BertAcquisitionManager bertMgr, Trans_Info transInfo)
        {
            var newTab = new BERT_TabView(bi, bertMgr, fwopts , transInfo);

            bool SupportCrosstalkStatus = false;
            bool SupportSecondalias = false;
            bool SupportThirdalias = false;
            bool SupportfourthAlias = false;
            bool SupportfifthAlias = false;
            // The flags choose which name GetModelName returns; every device ID without a case
            // here keeps all of them false and gets the plain Key.
            switch (bi.deviceID)
            {
                case (ushort)DeviceModelCode.ML4039E_ATE:
                case (ushort)DeviceModelCode.ML4039E:
                    // For the two ML4039E variants, firmware crosstalk availability selects the
                    // alias name.
                    SupportCrosstalkStatus = fwopts.CrosstalkAvailability;
                    break;
                case (ushort)DeviceModelCode.ML4064ALB://This line shows ML4064 ALB
                    // Each pair of ALB type and first supported adapter turns on at most one flag:
                    // (2, ALB_ADAPTER_2) the alias, (2, ALB_ADAPTER) the second, (3, ALB_ADAPTER)
                    // the third, (1, ALB_ADAPTER_2) the fourth and (4, ALB_ADAPTER) the fifth
                    // alias. Any other pair gives Key. SupportedAdapters must have at least one
                    // entry.
                    SupportCrosstalkStatus = (fwopts.ALBtype == 2 && fwopts.SupportedAdapters[0] == ADAPTERTYPEVALUES.ALB_ADAPTER_2) ? true : false;
                    SupportSecondalias = (fwopts.ALBtype == 2 && fwopts.SupportedAdapters[0] == ADAPTERTYPEVALUES.ALB_ADAPTER) ? true : false;
                    SupportThirdalias = (fwopts.ALBtype == 3 && fwopts.SupportedAdapters[0] == ADAPTERTYPEVALUES.ALB_ADAPTER) ? true : false;
                    SupportfourthAlias = (fwopts.ALBtype == 1 && fwopts.SupportedAdapters[0] == ADAPTERTYPEVALUES.ALB_ADAPTER_2) ? true : false;
                    SupportfifthAlias = (fwopts.ALBtype == 4 && fwopts.SupportedAdapters[0] == ADAPTERTYPEVALUES.ALB_ADAPTER) ? true : false;
                    break;
            }

            newTab.OnTabViewInitialized += this.New_tab_OnTabViewInitialized;
            newTab.OnPopupDisplay += this.New_tab_OnPopupDisplay;
            newTab.OnPopupClosed += this.New_tab_OnPopupClosed;
            newTab.OnPopupUpdate += this.New_tab_OnPopupUpdate;
            newTab.OnGUIStateUpdate += this.New_tab_OnGUIStateUpdate;
            newTab.OnwindowClosed += this.New_tab_OnwindowClosed;
            newTab.OnConnectionLost += this.New_tab_OnConnectionLost;


            newTab.SetValue(Grid.RowProperty, 1);
            this.MainGrid.Children.Add(newTab);

            var newHeader = new BERT_TabItem(newTab, bi.ipAddress.ToString()); 
            newHeader.OnInfoClick += this.Header_OnInfoClick;
            newHeader.OnTabItemClosed += this.Header_OnTabItemClosed;
            newHeader.OnMagnifierClick += this.Header_OnMagnifierClick;
            newHeader.Disconnect += this.Header_OnDisconnect;
            // The post-increment gives the first board column 0, the second column 1, and so on.
            newHeader.SetValue(Grid.ColumnProperty, this.nTabs_++);
            var bIP = BoardInfo.getIPString(bi.ipAddress);
            // The title is the model name, two spaces, then the IP in brackets; for example, an
            // ML4064ALB board with ALB type 3 and ALB_ADAPTER first gets ThirdAliasKey.
            newHeader.TabTitle = $"{GetModelName(bi.deviceID, SupportCrosstalkStatus, SupportSecondalias, SupportThirdalias, SupportfourthAlias, SupportfifthAlias)}  [{bIP}]";
            
            this.HeaderGrid.Children.Add(newHeader);
            // Both maps are keyed by the same header key, so a repeated key makes the first Add
            // throw, before the header is selected.
            this.infoMap.Add(newHeader.TabItemKey, bi);
            this.infoMapAdapt.Add(newHeader.TabItemKey, fwopts);
            
            this.switchTabItem(newHeader);
            // Called with the same IP string used in the title.
            ApplicationDataManager.EnsureDirectoryStructure(bIP);
        }

        public void Header_OnDisconnect()
        {
            this.HidePopup();
        }
        /// <summary>
        /// Runs when a tab reports a lost connection. It closes every other window of the
        /// application, then either ends the session for a license reason or asks whether to
        /// reconnect or close.
        /// </summary>
        private async void New_tab_OnConnectionLost(string reason)
        {
            // Close all windows that could be open
            foreach (Window win in System.Windows.Application.Current.Windows)
            {
                if(win.Equals(this) == false) {
                    win.Close();
                }
            }

            // If the license is expired return to the main window        
            if (reason == "License")
            {
                MessageBoxUserControl msg = MessageBoxUserControl.Show("Number of authorized attempts exceeded. GUI will disconnect now.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                // MainGrid is disabled before each await, so the tabs cannot be used while the
                // boards disconnect.
                this.MainGrid.IsEnabled = false;
                await DisconnectAllAsync();
                // DisconnectAllAsync has set nTabs_ to 0, so Window_Closing returns without asking
                // for confirmation.
                this.Close();
                return;
            }

            MessageBoxUserControl msgBox = MessageBoxUserControl.Show(reason + ". This could be due a connection loss. Do you want to reconnect or close the application?",
                                                                    "Error", MessageBoxUserControl.MESSAGEBUTTONS.TWO, new[] { "Reconnect", "Close" });
            switch (msgBox.State)
            {
                // STATE1 is the first button, "Reconnect": boards are disconnected and a new
                // connection screen replaces this window.
                case MessageBoxUserControl.BUTTONSTATE.STATE1:
                    // While a BER test is running, the user is offered a save of all data before
                    // the disconnect.
                    if (BaseBoardGUI.BERIsRunning)
                    {
                        MessageBoxUserControl msgBoxForSave = MessageBoxUserControl.Show("Save your data before closing.",
                                                                                         "Save", MessageBoxUserControl.MESSAGEBUTTONS.TWO, new[] { "Save", "Cancel" });
                        if (msgBoxForSave.State.Equals(MessageBoxUserControl.BUTTONSTATE.STATE1))
                        {
                            BaseBoardGUI.SaveAllDataOnErrorOccurred();
                        }
                        else if (msgBoxForSave.State.Equals(MessageBoxUserControl.BUTTONSTATE.STATE2))
                        {
                            msgBoxForSave.Close();
                        }
                    }
                    this.MainGrid.IsEnabled = false;
                    await DisconnectAllAsync();
                    this.OpenConnectionScreen(true);
                    break;
                // STATE2 is the second button, "Close": the save offer is the same, then the
                // boards are disconnected and this window closes.
                case MessageBoxUserControl.BUTTONSTATE.STATE2:
                    if (BaseBoardGUI.BERIsRunning)
                    {
                        MessageBoxUserControl msgBoxForSave = MessageBoxUserControl.Show("Save your data before closing.",
                                                                                         "Save", MessageBoxUserControl.MESSAGEBUTTONS.TWO, new[] { "Save", "Cancel" });
                        if (msgBoxForSave.State.Equals(MessageBoxUserControl.BUTTONSTATE.STATE1))
                        {
                            BaseBoardGUI.SaveAllDataOnErrorOccurred();
                        }
                        else if (msgBoxForSave.State.Equals(MessageBoxUserControl.BUTTONSTATE.STATE2))
                        {
                            msgBoxForSave.Close();
                        }
                    }
                    this.MainGrid.IsEnabled = false;
                    await DisconnectAllAsync();
                    this.Close();
                    break;
            }

            if (!msgBox.State.Equals(MessageBoxUserControl.BUTTONSTATE.UNSTATE))
            {
                this.MainGrid.IsEnabled = false;
                await DisconnectAllAsync();
                this.Close();
            }
        }
        private void New_tab_OnwindowClosed()
        {
            this.OpenConnectionScreen( true);
        }

        private void New_tab_OnGUIStateUpdate(BOARDGUISTATE old_state, BOARDGUISTATE new_state)
        {
            // A busy tab disables both the header row and the floating popup; any other state
            // enables them again.
            this.floatingPopup.IsEnabled = this.HeaderGrid.IsEnabled = new_state != BOARDGUISTATE.BUSY;
        }

        private void New_tab_OnPopupUpdate(UpDateEventHandler handler)
        {
            // Lets a tab change the popup's content directly, since the handler receives the popup
            // itself.
            handler.Invoke(this.floatingPopup);
        }

        private void New_tab_OnPopupClosed()
        {
            this.HidePopup();
        }

        /// <summary>
        /// Shows the single shared popup with new content, sized and placed by the given
        /// properties; whatever it showed before is replaced.
        /// </summary>
        private void displayPopup(object content, PopupProperties properties)
        {
            this.floatingPopup.contentPresenter.Content = content;
            this.floatingPopup.Height = properties.height;
            this.floatingPopup.Width = properties.width;
            this.floatingPopup.Margin = properties.margin;

            this.floatingPopup.Visibility = Visibility.Visible;
        }

        private void FloatingPopup_OnPopupHidden()
        {
            this.PopupHideBehaviour?.Invoke();
        }

        private void New_tab_OnPopupDisplay(object content, PopupProperties properties)
        {
            // The close callback is stored before the popup is shown, so a hide always runs the
            // callback of the tab popup currently shown.
            this.PopupHideBehaviour = properties.OnClose;
            this.displayPopup(content, properties);
        }

        /// <summary>
        /// Builds the device info popup for the clicked header from the details stored under its
        /// key; that key must still be present in both maps.
        /// </summary>
        private void Header_OnInfoClick(BERT_TabItem obj)
        {
            var bInfo = this.infoMap[obj.TabItemKey];
            var bInfoAdapt = this.infoMapAdapt[obj.TabItemKey];

            var content = new DeviceInfoDisplay(obj,
                                                bInfo,
                                                bInfoAdapt)
                                                ;

            
            content.OnMaintenanceMode += this.InfoDisplay_OnMaintenanceMode;
            content.OnLicenseKeyPressed += this.InfoDisplay_OnLicenseKeyPressed;
            // The FEC text is shown only when the view's license is applied, and the three models
            // below always hide it.
            content.txt_FECapplied.Visibility = obj.AssociatedTabView.view.IsLicenseApplied ? Visibility.Visible : Visibility.Collapsed;
            if (bInfo.deviceID.Equals((ushort)DeviceModelCode.ML4039E_10) || bInfo.deviceID.Equals((ushort)DeviceModelCode.ML4079E_10) || bInfo.deviceID.Equals((ushort)DeviceModelCode.ML4039E_7_5))
            {
                // Hidden, unlike Collapsed, keeps the text's layout space in the popup.
                content.txt_FECapplied.Visibility = Visibility.Hidden;
            }
            if (bInfo.deviceID.Equals((ushort)DeviceModelCode.ML4064ALB))
            {
                content.btn_updateFW.Visibility = Visibility.Hidden;
            }


            // The left margin places the popup from the header's position; for a header at X 300
            // with width 200 it is 220 + 300 + 100 = 620.
            Thickness popup_positioning = new Thickness
            {
                Left = 220 + VisualTreeHelper.GetOffset(obj).X + obj.ActualWidth / 2.0
            };

            PopupProperties properties = new PopupProperties
            {
                height = content.Height,
                width = content.Width,
                margin = popup_positioning
            };

            this.displayPopup(content, properties);
        }

        /// <summary>
        /// A new settings popup is built on each click and starts from the stored magnifier
        /// settings.
        /// </summary>
        private void Header_OnMagnifierClick(BERT_TabItem obj)
        {
            var magnifierPopup = new MagnifierControls();
            magnifierPopup.Radius = this.magnifierRadius;
            magnifierPopup.Factor = this.magnifierFactor;
            magnifierPopup.Enabled = this.magnifierEnabled;

            magnifierPopup.OnMagnifierChecked += this.MagnifierControl_OnMagnifierChecked;
            magnifierPopup.OnRadiusValueChanged += this.MagnifierControl_OnRadiusValueChanged;
            magnifierPopup.OnFactorValueChanged += this.MagnifierControl_OnFactorValueChanged;
            
            // The same placement rule as the info popup with a 350 offset; a header at X 300 with
            // width 200 gives 750.
            Thickness popup_positioning = new Thickness
            {
                Left = 350 + VisualTreeHelper.GetOffset(obj).X + obj.ActualWidth / 2.0
            };

            PopupProperties properties = new PopupProperties
            {
                height = magnifierPopup.Height,
                width = magnifierPopup.Width,
                margin = popup_positioning
            };

            this.displayPopup(magnifierPopup, properties);
        }

        /// <summary>
        /// Applies the factor to the magnifier and stores it so that the next settings popup starts
        /// from it.
        /// </summary>
        private void MagnifierControl_OnFactorValueChanged(double factor)
        {
            this.magnifier.ZoomFactor = factor;
            this.magnifierFactor = factor;
        }

        private void MagnifierControl_OnRadiusValueChanged(int radius)
        {
            this.magnifier.Radius = radius;
            this.magnifierRadius = radius;
        }

        /// <summary>
        /// Shows or hides the magnifier and stores the choice. Its border brush is rebuilt on every
        /// toggle from the theme at that moment.
        /// </summary>
        private void MagnifierControl_OnMagnifierChecked(bool enable)
        {
            this.magnifier.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
            this.magnifierEnabled = enable;

            if (Appearance.DarkTheme)
            {
                LinearGradientBrush gradientBrush = new LinearGradientBrush();
                // With the start point at the top centre and the end point at the bottom centre,
                // the gradient runs vertically.
                gradientBrush.EndPoint = new Point(0.5, 1);
                gradientBrush.StartPoint = new Point(0.5, 0);
                gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(57, 55, 53), 0));
                gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(72, 73, 78), 1));
                this.magnifier.BorderBrush = gradientBrush;
            }
            else
            {
                LinearGradientBrush gradientBrush = new LinearGradientBrush();
                gradientBrush.EndPoint = new Point(0.5, 1);
                gradientBrush.StartPoint = new Point(0.5, 0);
                gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(198, 200, 202), 0));
                gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(183, 182, 177), 1));
                this.magnifier.BorderBrush = gradientBrush;
            }
        }

        private void InfoDisplay_OnLicenseKeyPressed()
        {
            // Acts on the active tab, which while the info popup is open is the last one selected,
            // not the one whose header was clicked.
            this.activeTab.AssociatedTabView.OpenLicenseKeyWindow();
        }

        private async void InfoDisplay_OnMaintenanceMode(BERT_TabItem bi, BoardInfo b_Info)
        {
            // Set before the tab closes, so that Header_OnTabItemClosed skips opening the
            // connection screen.
            this.isInMaintenance = true;

            await bi.CloseAsync();
            // Runs only after CloseAsync has finished, so the tab is closed before this window
            // closes and the wizard opens.
            OpenMaintenanceWizard(b_Info);
        }

        private void New_tab_OnTabViewInitialized(BoardInfo bi, BertAcquisitionManager bertMgr )
        {
        }

        /// <summary>
        /// Removes the closed tab's details, header and view, then renumbers the remaining headers
        /// into columns 0, 1, 2 and so on in their child order.
        /// </summary>
        private void Header_OnTabItemClosed(BERT_TabItem header)
        {
            // The remaining headers move left to fill the freed column, and the first one is selected.
            this.nTabs_--;
            this.infoMap.Remove(header.TabItemKey);
            this.infoMapAdapt.Remove(header.TabItemKey);
            this.HeaderGrid.Children.Remove(header);
            this.MainGrid.Children.Remove(header.AssociatedTabView);

            try
            {
                int column = 0;
                foreach (UIElement child in this.HeaderGrid.Children)
                {
                    if (child is BERT_TabItem tabItem)
                    {
                        tabItem.SetValue(Grid.ColumnProperty, column++);
                    }
                }
                // With no headers left, indexing Children[0] throws ArgumentOutOfRangeException.
                // If the first child is not a BERT_TabItem, switchTabItem gets null and throws
                // NullReferenceException. Both cases end in the catch blocks below.
                BERT_TabItem nextTab = this.HeaderGrid.Children[0] as BERT_TabItem;
                this.switchTabItem(nextTab);
            }
            catch (ArgumentOutOfRangeException)  // No more tabs - Close Window
            {
                if (!this.isInMaintenance)
                {
                    this.OpenConnectionScreen(true);
                }
                return;
            }
            catch (NullReferenceException)
            {
                // Same handling as the empty case: the connection screen opens unless a
                // maintenance close is in progress.
                if (!this.isInMaintenance)
                {
                    this.OpenConnectionScreen(true);
                }
                return;
            }
        }

        private void HidePopup()
        {
            this.floatingPopup.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Disconnects the first nTabs_ headers in HeaderGrid in turn. A BERException from one
        /// board is ignored, so the remaining boards are still disconnected.
        /// </summary>
        private async Task DisconnectAllAsync()
        {
            for (int i = 0; i < this.nTabs_; ++i)
            {
                if (this.HeaderGrid.Children[i] is BERT_TabItem tabItem)
                {
                    try
                    {
                        await tabItem.AssociatedTabView.DisconnectAsync();
                    }
                    catch (BERException)
                    {

                    }
                }
            }

            // A count of 0 lets a later Close pass through Window_Closing without a prompt.
            this.nTabs_ = 0;
        }

        private async void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {


            // With no tabs counted, the window closes without asking.
            if (this.nTabs_ == 0)
            {
                return;
            }

            var result = MessageBoxUserControl.Show("Do you really want to close the application?", "Exit",
                MessageBoxUserControl.MESSAGEBUTTONS.TWO, new[] { "Close", "Cancel" });

            // Any answer other than the first button, "Close", cancels the close.
            if (result.State != MessageBoxUserControl.BUTTONSTATE.STATE1)
            {
                e.Cancel = true;
                return;
            }

            await DisconnectAllAsync();
        }

        private void logoButton_Click(object sender, RoutedEventArgs e)
        {
            var AboutInfo = new AboutWindow();

            // In BER mode the theme control is disabled and no handler is attached, so the theme
            // cannot change during a test.
            if (this.activeTab.AssociatedTabView.view.IsBERMode)
            {
                AboutInfo.ThemeConverting.IsEnabled = false;
            }
            else
            {
                AboutInfo.OnThemeChanged += this.AboutInfo_OnThemeChanged;
            }


            // Shown modally; theme changes arrive through AboutInfo_OnThemeChanged while the
            // dialog is open.
            AboutInfo.ShowDialog();

        }

        private void AboutInfo_OnThemeChanged(bool islighttheme)
        {
            // The About window reports the light-theme choice, the flag RefreshGui takes.
            this.activeTab.AssociatedTabView.view.RefreshGui(islighttheme);

        }
    }
}
