using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Converters;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/**************************************
 * All MeasurementControl class functions and definitions have been written in this file
 * ************************************/
namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    #region MeasurementControl

    /// <summary>
    /// Interaction logic for MeasurementControl.xaml
    /// </summary>
    public partial class MeasurementControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Properties

        /// <summary>
        /// These strings must match the property names exactly, because PropertyChanged carries
        /// them and WPF bindings match on that name. If a property is renamed without its constant,
        /// the UI silently stops updating.
        /// </summary>
        private const string NAMEBINDING = "MeasurementName";                            //Measurement Name Binding Constant
        private const string STATEBINDING = "MeasurementState";                          //Measurement State Binding Constant
        private const string AXISBINDING = "AxisType";                                   //Measurement Axis Binding Constant

        private MEASUREMENTSCONTROL measurementEnum_ = MEASUREMENTSCONTROL.UI;           //Measurement Enum Property Backing
        private MEASUREMENTSTATE measurementState_;                                      //Measurement State Property Backing
        private MeasurementStatusToStyleConverter measurementStatusToStyleConverter =
            new MeasurementStatusToStyleConverter();                                     //Converter for Measurement Status
        private AXISTYPE axisType_ = AXISTYPE.XAXIS;                                     //Graph Axis Property Backing

        #endregion

        #region Public Properties  

        /// <summary>
        /// Public List of all MeasurementControls which are currently Selected
        /// </summary>
        public static System.Collections.Generic.List<MeasurementControl> AllSelectedMeasurement
            = new System.Collections.Generic.List<MeasurementControl>();

        /// <summary>
        /// Public List of all SER MeasurementControls which are currently Selected
        /// </summary>
        public static System.Collections.Generic.List<MeasurementControl> AllSerSelectedMeasurement
            = new System.Collections.Generic.List<MeasurementControl>();

        /// <summary>
        /// Measurement Name public Property
        /// </summary>
        public string MeasurementName
        {
            get
            {
                // Derived from measurementEnum_, with no backing field of its own. The
                // MeasurementEnum setter raises NAMEBINDING so that this value is re-read.
                return MeasurementDetails.MeasurementsControlMapping[measurementEnum_].GetName();
            }
        }

        /// <summary>
        /// Measurement Enum public Property
        /// </summary>
        public MEASUREMENTSCONTROL MeasurementEnum
        {
            get
            {
                return measurementEnum_;
            }
            set
            {
                measurementEnum_ = value;
                // Raises "MeasurementName" rather than "MeasurementEnum", because the text block
                // binds to the name, which depends on this enum.
                OnPropertyChanged(NAMEBINDING);
            }
        }

        /// <summary>
        /// Measurement State public Property
        /// </summary>
        public MEASUREMENTSTATE MeasurementState
        {
            get
            {
                return measurementState_;
            }
            set
            {
                measurementState_ = value;
                OnPropertyChanged(STATEBINDING);
                // Only AVAILABLE and UNAVAILABLE restyle the text block; any other state keeps the
                // current style. AxisType is read at this moment, so a later AxisType change does
                // not restyle.
                if (value == MEASUREMENTSTATE.UNAVAILABLE)
                {
                    MeasurementControlTextBlock.Style = (Style)measurementStatusToStyleConverter.Convert(
                        new object[] { MEASUREMENTSTATE.UNAVAILABLE, AxisType }, null, null, null);
                }
                else if (value == MEASUREMENTSTATE.AVAILABLE)
                {
                    MeasurementControlTextBlock.Style = (Style)measurementStatusToStyleConverter.Convert(
                        new object[] { MEASUREMENTSTATE.AVAILABLE, AxisType }, null, null, null);
                }
            }
        }

        /// <summary>
        /// Graph Axis public Property
        /// </summary>
        public AXISTYPE AxisType
        {
            get
            {
                return axisType_;
            }
            set
            {
                axisType_ = value;
                OnPropertyChanged(AXISBINDING);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of MeasurementControl class
        /// </summary>
        public MeasurementControl()
        {
            // Creates MeasurementControlTextBlock. The MeasurementState setter writes to its
            // Style, so it only works after this call; object initializers run after the
            // constructor, so they meet that rule.
            InitializeComponent();
            //Assign data context to self so that local properties can be Bound to graphical elements 
            //to get updated duing runtime
            DataContext = this;
        }

        #endregion

        #region MVVM Implementation
        /// <summary>
        /// MVVM Binding Property to notify UI of dynamic runtime property value change
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// MVVM Binding Property to notify UI of dynamic runtime property value change
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        #region Drag Measurement Implementation

        /// <summary>
        /// Event Handler for invocation to notification subscribers of Measurement Drag 
        /// </summary>
        public event MeasurementDragEventHandler OnMeasurementDrag;

        /// <summary>
        /// Event Handler to start the event for Drag if it is done over the Measurement Control
        /// only if it is of Availabel state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Raised on every mouse move while the left button is held, not once per drag, so
            // subscribers get repeated calls.
            if (e.LeftButton == MouseButtonState.Pressed && measurementState_ == MEASUREMENTSTATE.AVAILABLE)
            {
                OnMeasurementDrag?.Invoke(this);
            }
        }

        #endregion

        #region Remove Measurement Control Implementation

        /// <summary>
        /// Event Handler for invocation to notification subscribers of Certain Measurement Removal 
        /// </summary>
        public event MeasurementRemovalEventHandler OnMeasurementRemoval;

        /// <summary>
        /// Event Handler to remove this measurement from the selection and notify subscribers
        /// of its removal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Marked handled so this Click does not bubble further up.
            e.Handled = true;
            // Removal matches by MeasurementEnum, not by instance, so any selected control with
            // the same enum is dropped from the shared static list. AllSerSelectedMeasurement is
            // left untouched.
            AllSelectedMeasurement.RemoveAll((MeasurementControl meas) => 
            {
                return meas.MeasurementEnum == measurementEnum_;
            });
            // Raised after the list update, so subscribers already see the list without this
            // measurement.
            OnMeasurementRemoval?.Invoke(this);
            MeasurementStatusToStyleConverter converter = new MeasurementStatusToStyleConverter();
            // Restores the style from the current state and axis, which undoes the selected look
            // applied on MouseUp.
            MeasurementControlTextBlock.Style = (Style)converter.Convert(
                new object[] { MeasurementState, AxisType }, null, null, null);
        }
        #endregion

        #region Measurement Selection Implementation

        /// <summary>
        /// Event Handler for invocation to notification subscribers of Certain Measurement Selection
        /// </summary>
        public event MeasurementSelectionEventHandler OnMeasurementSelection;

        /// <summary>
        /// Event Handler to toggle the selection of the Measurement Control
        /// only if it is of Availabel state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Set before the state check, so clicks on unavailable tiles are also swallowed.
            e.Handled = true;
            if (measurementState_ == MEASUREMENTSTATE.AVAILABLE)
            {
                // Selection is keyed by MeasurementEnum, so AllSelectedMeasurement holds at most
                // one control per enum. The selected look reuses the UNAVAILABLE style.
                if (AllSelectedMeasurement.Where(
                    (MeasurementControl m) => m.MeasurementEnum == measurementEnum_).
                    FirstOrDefault() == null)
                {
                    AllSelectedMeasurement.Add(this);
                    MeasurementStatusToStyleConverter converter = new MeasurementStatusToStyleConverter();
                    MeasurementControlTextBlock.Style = (Style)converter.Convert(
                        new object[] { MEASUREMENTSTATE.UNAVAILABLE, AxisType }, null, null, null);
                }
                else
                {
                    // Removes the first entry with this enum, which may be another instance. The
                    // style is not reset on this path.
                    AllSelectedMeasurement.Remove(AllSelectedMeasurement.Where(
                        (MeasurementControl m) => m.MeasurementEnum == measurementEnum_).FirstOrDefault());
                }
                // Raised for both select and deselect; subscribers can tell which by checking
                // AllSelectedMeasurement.
                OnMeasurementSelection?.Invoke(this);
            }
        }

        #endregion
    }
    #endregion
}
