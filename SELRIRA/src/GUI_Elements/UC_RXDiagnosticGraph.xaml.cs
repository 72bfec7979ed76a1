/*
 * A base diagnostic graph panel. It sets up one graph in the constructor, builds one channel
 * checkbox per available channel the first time it loads, and forwards checkbox, action-button and
 * save-button clicks. UpdateData, UpdateView and SetAvailableChannels are empty virtual methods
 * here, so subclasses supply the data handling and redraw. The order that works is construction,
 * then filling AvailableChannels, then the first Loaded event, because the checkbox list is built
 * only once, from whatever the list holds at that moment.
 */
using SELRIRA.GUI_Elements.BoardModel;
using BriroZo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// Interaction logic for UC_RXDiagnosticGraph.xaml
    /// </summary>
    public partial class UC_RXDiagnosticGraph : UserControl,INotifyPropertyChanged,IDiagnostics
    {
        #region Public Properties

        public List<int> AvailableChannels
        {
            get { return availableChannels_; }
            set { availableChannels_ = value; }
        }

        #endregion

        #region Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

        #region Constants

        #endregion

        #region Members

        protected int NumberOfChannels_
        {
            get; set;
        }

        protected object displayContent_;

        /// <summary>
        /// Starts empty rather than null, so a load before any channels are assigned creates no
        /// checkboxes instead of failing.
        /// </summary>
        private List<int> availableChannels_ = new List<int>();

        #endregion

        #region Functions


        #region Properties

        /// <summary>
        /// The channel whose checkbox starts checked; it is 0 by default, which is the checkbox
        /// labelled "CH 1".
        /// </summary>
        public int ChannelIndex_
        {
            get; set;
        }

        /// <summary>
        /// Guards UserControl_Loaded, because WPF can raise Loaded again when the control re-enters
        /// the visual tree, and the checkboxes would otherwise be added twice.
        /// </summary>
        protected bool isDiagnosticsLoaded
        {
            get;set;
        }

        private bool supportedActionButton_;
        public bool SupportedActionButton
        {
            get { return supportedActionButton_; }
            protected set { supportedActionButton_ = value; OnPropertyChanged("SupportedActionButton"); }
        }

        private string actionButtonLabel_;
        public string ActionButtonLabel
        {
            get { return actionButtonLabel_; }
            protected set { actionButtonLabel_ = value; OnPropertyChanged("ActionButtonLabel"); }
        }

        public event System.Action OnActionButtonClick;

        public event System.Action OnSaveButtonClick;

        public bool DisplayDetails
        {
            get; protected set;
        }

        public object DisplayContent
        {
            get { return displayContent_; }
            protected set { displayContent_ = value; OnPropertyChanged("DisplayContent"); }
        }
        #endregion

        #region Constructor
        public UC_RXDiagnosticGraph(int NumberOfChannels)
        {

            InitializeComponent();
            DataContext = this;

            NumberOfChannels_ = NumberOfChannels;
            ChannelIndex_ = 0;

            SupportedActionButton = true;
            isDiagnosticsLoaded = false;

            // The two theme branches differ only in the last argument to AddGraph, which is false
            // for the dark theme and true otherwise.
            if(Appearance.DarkTheme)
                graphManager.AddGraph("Default Graph", "Time (s)", "", null, 1, true, false, false);
            else
                graphManager.AddGraph("Default Graph", "Time (s)", "", null, 1, true, false, true);

            graphManager.graphs[0].ChangeOverviewVisibility(false);
        }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            OnActionButtonClick?.Invoke();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isDiagnosticsLoaded)
            {
                isDiagnosticsLoaded = true;

                foreach (var index in AvailableChannels)
                {
                    // Labels are 1-based, so channel index 2 shows as "CH 3". The index also picks
                    // the colour from the dark or light palette, so every available index must
                    // fall within that palette.
                    CheckBox cb = new CheckBox()
                    {
                        Content = "CH " + (index+1),
                        Foreground = new SolidColorBrush(Appearance.DarkTheme ? MeasurementDetails.colors[index] : MeasurementDetails.colorsLight[index]),
                        Style = this.FindResource("CheckBoxStyle") as Style,
                        FontSize = 8,
                        Margin = new Thickness(2,0,0,0),
                    };
                    cb.Click += CheckBox_Click;
                    // Set after attaching Click; setting IsChecked in code does not raise Click,
                    // so building the list does not call UpdateView.
                    cb.IsChecked = index == ChannelIndex_;

                    ChannelGrid.Children.Add(cb);
                }
            }

        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Every toggle calls UpdateView, which is empty here, so any redraw comes from a
            // subclass override.
            UpdateView();
        }
        #endregion

        #region Methods

        public virtual void UpdateData(object data)
        {
        }

        protected virtual void UpdateView()
        {
        }




        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            OnSaveButtonClick?.Invoke();
        }

        public virtual void SetAvailableChannels(List<int> availableChannels)
        {
        }
        #endregion

        #endregion
    }
}
