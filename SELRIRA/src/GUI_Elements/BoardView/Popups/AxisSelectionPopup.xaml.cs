using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.MeasurementLayout;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    /// <summary>
    /// Interaction logic for AxisSelectionPopup.xaml
    /// </summary>
    public partial class AxisSelectionPopup : UserControl, INotifyPropertyChanged
    {

        private const string AXISBINDING = "IsXAxis";

        public AxisSelectionPopup()
        {
            InitializeComponent();
            // Message and IsXAxis in the XAML bind to this control.
            this.DataContext = this;
        }

        public delegate void AxisSelectionEventHandler(MeasurementControl item);
        public event AxisSelectionEventHandler OnAxisSelection;
        #region Bindable Properties

        /// <summary>
        /// Starts with an instance so Message and IsXAxis work before Measurement is assigned.
        /// </summary>
        private MeasurementControl measurement_ = new MeasurementControl();
        public MeasurementControl Measurement
        {
            set
            {
                measurement_ = value;
                // Assigning a new measurement does not re-apply IsXAxis; its AxisType changes only
                // on the next IsXAxis set or button click.
                OnPropertyChanged("Message");
            }
        }
        public string Message
        {
            get
            {
                return "Please select '" + measurement_.MeasurementName + "' axis:";
            }
        }

        private bool isXAxis_;
        public bool IsXAxis
        {
            set
            {
                isXAxis_ = value;
                OnPropertyChanged(AXISBINDING);
                // Any value other than true maps to YAXIS.
                measurement_.AxisType = isXAxis_ ? AXISTYPE.XAXIS : AXISTYPE.YAXIS;
            }
            get
            {
                return isXAxis_;
            }
        }

        #endregion

        #region PropertyChanged

        /// <summary>
        /// Event to communicate if a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify that the Channel related property changed.
        /// </summary>
        /// <param name="propName"></param>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        private void ToggleButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            (sender as ToggleButton).IsChecked = true;
            // Handling the release keeps the button's own toggle from turning it back off, so a
            // second click cannot uncheck it.
            e.Handled = true;
            // Only the X button is bound to IsXAxis, so the clicked button decides the axis here.
            measurement_.AxisType = sender == xAxis ? AXISTYPE.XAXIS : AXISTYPE.YAXIS;
            // Subscribers receive the same measurement_ instance that the popup keeps editing.
            if (OnAxisSelection != null) OnAxisSelection(measurement_);
        }
    }
}
