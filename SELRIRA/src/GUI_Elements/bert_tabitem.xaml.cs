/*
 * Header for one board's tab, bound to itself for title, colour and selection, and tied to the
 * BERT_TabView that holds the board's GUI. Setting IsSelected raises a private event that this
 * item handles by showing or collapsing its tab view, then notifies bindings. Temperature updates
 * from the tab view go to the header's display. Disconnect asks for confirmation, clears the
 * measurement selection, raises Disconnect and awaits the tab view's disconnect before raising
 * OnTabItemClosed. A BERException still raises OnTabItemClosed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for BERT_TabItem.xaml
    /// </summary>
    public partial class BERT_TabItem : UserControl, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Hold the associated TabView for this tab.
        /// </summary>
        private BERT_TabView tabView;

        /// <summary>
        /// Names passed to OnPropertyChanged; they must match the property names the XAML binds to.
        /// </summary>
        protected const string PROPTITLE = "TabTitle";
        protected const string PROPSELECT = "IsSelected";
        protected const string PROPCOLOR = "TabColor";

        private bool isSelected;
        private string title;
        private Brush tabColor;

        /// <summary>
        /// Use to find the tab item by using a key value pair.
        /// </summary>
        public string TabItemKey { get; set; }

        /// <summary>
        /// Gets the Associated TabView to this instance of a Header
        /// </summary>
        public BERT_TabView AssociatedTabView
        {
            get { return this.tabView; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        #region Events
        /// <summary>
        /// Private and subscribed only by this item's constructor, so the IsSelected setter drives
        /// the tab view's visibility through this item's own handler.
        /// </summary>
        private event TabItemSelectionChangeHandler OnTabItemSelected;
        public event TabItemClosedHandler OnTabItemClosed;
        public event Action<BERT_TabItem> OnInfoClick;
        public event Action<BERT_TabItem> OnMagnifierClick;
        #endregion

        #region Delegate
        private delegate void TabItemSelectionChangeHandler(BERT_TabItem sender, bool selection);
        #endregion

        #region Public Properties
        /// <summary>
        /// Sets whether or not this tab item is in focus.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            // The tab view's visibility is updated before the PropertyChanged notification, and
            // both happen even when the value is unchanged.
            set
            {
                isSelected = value;
                OnTabItemSelected?.Invoke(this, isSelected);

                this.OnPropertyChanged(PROPSELECT);
            }
        }

        public string TabTitle
        {
            get { return title; }
            set
            {
                title = value;
                this.OnPropertyChanged(PROPTITLE);
            }
        }

        public Brush TabColor
        {
            get { return tabColor; }
            set
            {
                tabColor = value;
                this.OnPropertyChanged(PROPCOLOR);
            }
        }

        ///<summary>
        ///The connection window for the bert
        /// </summary>
        private UC_ConnectionScreen ucConnectionScreen = new UC_ConnectionScreen();

        #endregion

        #region Constructors
        public BERT_TabItem(BERT_TabView tabview, string key = "")
        {
            this.InitializeComponent();
            this.DataContext = this;

            TabItemKey = key;
            this.tabView = tabview;
            this.tabView.OnTemperatureMonitorUpdate += Tab_view__OnTemperatureMonitorUpdate;
            this.OnTabItemSelected += BERT_TabItem_OnItemSelected;
            TabTitle = "0.0.0.0";
        }

        private void Tab_view__OnTemperatureMonitorUpdate(double obj)
        {
            temp_display.Temperature = obj;
        }

        /// <summary>
        /// Awaits the tab view's disconnect first, so OnTabItemClosed fires only after it
        /// completes. If the disconnect throws, the event is not raised here.
        /// </summary>
        public async Task CloseAsync()
        {
            await this.tabView.DisconnectAsync();
            this.OnTabItemClosed?.Invoke(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// sender is always this item, since only this item's constructor subscribes. True shows
        /// the tab view; false collapses it, which also frees its layout space.
        /// </summary>
        private void BERT_TabItem_OnItemSelected(BERT_TabItem sender, bool selection)
        {
            sender.AssociatedTabView.Visibility =
                selection ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        public event Action Disconnect;
        private async void btn_disconnect_Click(object sender, RoutedEventArgs e)
        {
            // IDLE before the dialog, BUSY once it returns, so any disconnect that follows runs in
            // the BUSY state. The finally block restores IDLE on every path, including Cancel.
            this.AssociatedTabView.TabState = BOARDGUISTATE.IDLE;
            try
            {
                MessageBoxUserControl messageBox = MessageBoxUserControl.Show("Are you sure you want to disconnect " + this.TabTitle + "?", "Disconnect board",
                                            MessageBoxUserControl.MESSAGEBUTTONS.TWO, new string[] { "Disconnect", "Cancel" });
                this.AssociatedTabView.TabState = BOARDGUISTATE.BUSY;
                
                if (messageBox.State.Equals(MessageBoxUserControl.BUTTONSTATE.STATE1))
                {
                    // Both are reached through their type names, so the selection is cleared at
                    // type level rather than for this tab alone.
                    BaseGraphControlPanel.AllMeasurementSelected = false;
                    MeasurementControl.AllSelectedMeasurement.Clear();
                    // Disconnect listeners are told before the tab view is disconnected.
                    this.Disconnect?.Invoke();
                    await this.CloseAsync();
                }
            }
            catch (BERException b)
            {
                // A BERException from the dialog or the close still raises OnTabItemClosed, so
                // listeners learn the tab is gone even though CloseAsync did not finish.
                this.OnTabItemClosed?.Invoke(this);
            }
            finally
            {
                this.AssociatedTabView.TabState = BOARDGUISTATE.IDLE;
            }
        }

        private void btn_deviceInfo_Click(object sender, RoutedEventArgs e)
        {
            OnInfoClick?.Invoke(this);
        }

        private void btn_disconnect_MouseEnter(object sender, MouseEventArgs e)
        {
            // Dark theme gets a fixed solid colour and returns early. Light theme uses a
            // LinearGradientBrush with WPF's default diagonal axis, white at top-left to light
            // grey at bottom-right.
            var brush = new LinearGradientBrush();
            if (Appearance.DarkTheme)
            {
                btn_disconnect.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
                return;
            }
            brush.GradientStops.Add(new GradientStop(Colors.White, 0.0));
            brush.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
            this.btn_disconnect.Background = brush;
        }

        private void btn_disconnect_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving restores a transparent background in both themes.
            btn_disconnect.Background = Brushes.Transparent;
        }

        private void btn_deviceInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            var brush = new LinearGradientBrush();
            if (Appearance.DarkTheme)
            {
                btn_deviceInfo.Background = (Brush)new BrushConverter().ConvertFrom("#FF393735");
                return;
            }
            brush.GradientStops.Add(new GradientStop(Colors.White, 0.0));
            brush.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
            this.btn_deviceInfo.Background = brush;
        }

        private void btn_deviceInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            btn_deviceInfo.Background = Brushes.Transparent;
        }

        private void btn_magnifier_Click(object sender, RoutedEventArgs e)
        {
            OnMagnifierClick?.Invoke(this);
        }
    }
}
