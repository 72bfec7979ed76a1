/*
 * Hosts the board-specific GUI for one connected BERT board inside a tab page. The constructor
 * picks a BaseBoardGUI class by the board's device ID and hands it the XAML MeasurementView. It
 * then subscribes to the GUI's events and adds it to MainGrid. Those events are re-raised from
 * this control, with popup margins shifted by the view's offset and the view disabled while its
 * state is BUSY. BERT_TabItem drives it through TabState and DisconnectAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.Interfaces;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for BertTabView.xaml
    /// </summary>
    public partial class BERT_TabView : UserControl, IPopUpContainer, IConnectionLost
    {
        #region Public Properties
        /// <summary>
        /// Board-specific GUI chosen in the constructor from the device ID. Every event this
        /// control raises comes from it, and TabState, DisconnectAsync and OpenLicenseKeyWindow all
        /// call through to it.
        /// </summary>
        public BaseBoardGUI view;
        #endregion

        #region Events
        public event GUILoadEventForwarder OnTabViewInitialized;
        public event Action<double> OnTemperatureMonitorUpdate;
        public event PopupDisplayEventForwarder OnPopupDisplay;
        public event PopupUpdateEventForwarder OnPopupUpdate;
        public event PopupCloseEventForwarder OnPopupClosed;
        public event GUIStateUpdateHandle OnGUIStateUpdate;
        public event DisconnectEventHandler OnwindowClosed;
        public event ConnectionLossHandler OnConnectionLost;

        protected MeasurementLayout.BaseMeasurementLayout graph;

        #endregion

        #region Constructors
        public BERT_TabView(BoardInfo bi, BertAcquisitionManager bertMgr, FWOptionsDetails fwopts, Trans_Info transInfo)
        {
            // Must run first: MeasurementView and MainGrid are XAML elements that are null until
            // InitializeComponent builds them, and both are used below.
            this.InitializeComponent();

            // Device IDs not listed fall to the default case and get the plain BaseBoardGUI.
            // Stacked case labels let several IDs share one GUI class.
            switch (bi.deviceID)
            {

                case 4124: //4039EN
                case 4244: //4039EN-Derivatives

                    // These device IDs have two GUIs: the firmware options' CrosstalkAvailability
                    // flag picks ML4039EN_GUI when set and ML4039E_GUI otherwise.
                    if (fwopts.CrosstalkAvailability)
                    {
                        this.view = new SELRIRA.CyreRen.ML4039EN_GUI(bi, bertMgr, this.MeasurementView, fwopts);

                    }
                    else
                    {
                        this.view = new SELRIRA.CyreRen.ML4039E_GUI(bi, bertMgr, this.MeasurementView, fwopts);

                    }
                    break;
                case 4179: //4079E
                    this.view = new SELRIRA.CyreRen.ML4079E.ML4079E_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4079:
                    this.view = new SELRIRA.CyreRen.ML4079D_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4145: //4039D
                    this.view = new SELRIRA.CyreRen.ML4039D.ML4039D_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4644: //4039B
                    this.view = new SELRIRA.CyreRen.ALTEVIK.ALTEVIK_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4044: //4054B
                    this.view = new SELRIRA.CyreRen.ML4054B_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4279: //4079EN
                    this.view = new SELRIRA.CyreRen.ML4079EN.ML4079EN_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4639: //4039EN-W
                    this.view = new SELRIRA.CyreRen.TM4039EN.TM4039EN_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4555://TM4062
                    this.view = new SELRIRA.CyreRen.ML4062.ML4062_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4454://TM4054E
                    this.view = new SELRIRA.CyreRen.ML4054E.ML4054E_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 1749:  //TM4039F
                case 4749:  //TM4039F
                case 5749:  //TM4039F
                case 6749:  //TM4039F
                    this.view = new SELRIRA.CyreRen.TM4039FN.TM4039F_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4739: //4079EL
                    this.view = new SELRIRA.CyreRen.ML4079ELN.ML4079ELN_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                case 4839: // 4070EL
                    this.view = new SELRIRA.CyreRen.ML4070EL.ML4070EL_GUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
                default:
                    this.view = new BaseBoardGUI(bi, bertMgr, this.MeasurementView, fwopts);
                    break;
            }

            // Handlers are attached before the view is added to MainGrid, so events it raises once
            // it enters the visual tree already have a listener here.
            view.OnGUIStateUpdate += View_OnGUIStateUpdate;
            view.OnGUILoaded += View_OnGUILoaded;
            view.OnTemperatureMonitorUpdate += View_OnTemperatureMonitorUpdate;
            view.OnPopupDisplay += View_OnPopupDisplay;
            view.OnPopupClosed += View_OnPopupClosed;
            view.OnPopupUpdate += View_OnPopupUpdate;
            view.OnDisconnectEvent += View_OnDisconnectEvent;
            view.OnConnectionLost += View_OnConnectionLost;

            // The connection window reads the module's identification only in adapter mode;
            // otherwise transInfo is the default value and there is nothing to show.
            if (transInfo.vendorName != null)
                view.transceiverCtrl.UpdatePopupContent(transInfo);

            // Adding the view to MainGrid puts it in this control's visual tree, which
            // VisualTreeHelper.GetOffset in View_OnPopupDisplay measures against.
            this.MainGrid.Children.Add(view);

        }

        /// <summary>
        /// Re-raises the view's events so owners subscribe once to this tab view, whichever GUI
        /// class was built.
        /// </summary>
        private void View_OnConnectionLost(string reason)
        {
            OnConnectionLost?.Invoke(reason);
        }

        private void View_OnDisconnectEvent()
        {
            OnwindowClosed?.Invoke();
        }

        /// <summary>
        /// Any state other than BUSY re-enables the view, so it is disabled only while busy. The
        /// change is then passed on with both old and new states.
        /// </summary>
        private void View_OnGUIStateUpdate(BOARDGUISTATE old_state, BOARDGUISTATE new_state)
        {
            this.view.IsEnabled = new_state != BOARDGUISTATE.BUSY;
            OnGUIStateUpdate?.Invoke(old_state, new_state);
        }

        /// <summary>
        /// Reads and writes the view's state object; BERT_TabItem sets IDLE and BUSY around its
        /// disconnect dialog.
        /// </summary>
        public BOARDGUISTATE TabState
        {
            get { return this.view.UpdateGUIState.CurrentState; }
            set { this.view.UpdateGUIState.CurrentState = value; }
        }

        private void View_OnPopupUpdate(UpDateEventHandler handler)
        {
            OnPopupUpdate?.Invoke(handler);
        }
        private void View_OnPopupClosed()
        {
            OnPopupClosed?.Invoke();
        }
        private void View_OnTemperatureMonitorUpdate(double obj)
        {
            OnTemperatureMonitorUpdate?.Invoke(obj);
        }

        /// <summary>
        /// Listeners are notified before MeasurementView becomes visible, so the measurement area
        /// appears only after the board GUI reports it has loaded.
        /// </summary>
        private void View_OnGUILoaded(BoardInfo bi, BertAcquisitionManager bertMgr)
        {
            this.OnTabViewInitialized?.Invoke(bi, bertMgr);            
            this.MeasurementView.Visibility = Visibility.Visible;
        }

        private void View_OnPopupDisplay(object content, PopupProperties properties)
        {
            // Popup margins from the view are relative to the view; adding its horizontal offset
            // within this control shifts them into this control's space. Example: view offset X 40
            // and margin Left 100 give 140.
            properties.margin.Left += VisualTreeHelper.GetOffset(view).X;
            OnPopupDisplay?.Invoke(content, properties);
        }
        #endregion

        #region Methods
        /// <summary>
        /// BERT_TabItem.CloseAsync awaits this before raising OnTabItemClosed, so the tab is
        /// reported closed only after the view's disconnect finishes.
        /// </summary>
        public async Task DisconnectAsync()
        {
            await view.DisconnectAsync();
        }

        /// <summary>
        /// Launch a window for displaying and entering the board's license key.
        /// </summary>
        public void OpenLicenseKeyWindow()
        {
            view.OpenLicenseKeyWindow();
        }
        #endregion
    }
}
