using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

/************************************
 * All Channel Details Content class functions and definitions have been written in this file
 * ****************************************/
namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    #region ChannelDetailsContent

    /// <summary>
    /// Interaction logic for ChannelDetailsContent.xaml
    /// </summary>
    public partial class ChannelDetailsContent : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Private properties
        /// <summary>
        /// Static, so one lock is shared by every instance and all channels serialize on it.
        /// </summary>
        private static readonly object _object = new object();

        private const string MEASURENAME = "MeasureName";
        /// <summary>
        /// MeasurementValue raises this name, not its own, because the text box binds to
        /// MeasureData.
        /// </summary>
        private const string MEASUREDATA = "MeasureData";
        private const string MEASUREUNIT = "MeasureUnit";
        
        protected MEASUREMENTSCONTROL meas_ ;
        double measureData_;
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

        #region Public properties

        /// <summary>
        /// Measurement Name public Property
        /// </summary>
        public string MeasureName
        {
            get
            {
                return MeasurementDetails.MeasurementsControlMapping[meas_].GetName();
            }
        }

        public double MeasurementValue
        {
            get
            {
                lock (_object)
                {
                    return measureData_;
                }
            }
            set
            {
                // The notification is queued on the thread pool and can run after this lock is
                // released. The binding then re-reads MeasureData, which takes the same lock and
                // sees the latest value.
                lock (_object)
                {
                    measureData_ = value;
                    //Delegate which will notify subscribers of a MeasurementValue change so that
                    //binding re-draws the dynamic property in the UI
                    Task.Run(() => OnPropertyChanged(MEASUREDATA));
                    
                }
            }
        }

        /// <summary>
        /// Binding public Property which will tell the UI what to show in the measurement column
        /// </summary>
        public string MeasureData
        {
            get
            {
                lock (_object)
                {
                    // The JTOL rows below ignore measureData_ and read the board's allJTOLTable
                    // instead. They still redraw only when MeasurementValue is set.
                    if(meas_ == MEASUREMENTSCONTROL.JTOLVHZTAGORAIGMEAS)
                    {
                        double frequency = MainElements.GetInstance().BaseBoard.allJTOLTable.UIFrequency;
                        // Fixed three decimals in the current culture, e.g. 1.5 becomes "1.500".
                        return frequency.ToString("0.000");
                    }

                    if (meas_ == MEASUREMENTSCONTROL.JTOLHZTAGORBER)
                    {
                        double ber = MainElements.GetInstance().BaseBoard.allJTOLTable.BERValue;
                        // Exponential with three decimals, e.g. 0.00025 becomes "2.500e-004".
                        return ber.ToString("e3");
                    }

                    if (meas_ == MEASUREMENTSCONTROL.JTOLVERDICT)
                    {
                        // Fixed indices into allMeasurment; reordering that collection changes
                        // what these JTOL rows show.
                        return AllMeasurementsTable.CheckJitterToleranceVerdict(
                            MainElements.GetInstance().BaseBoard.allJTOLTable.allMeasurment[3]);
                    }

                    if (meas_ == MEASUREMENTSCONTROL.JTOLPERCENT)
                    {
                        double perc = AllMeasurementsTable.CalPerc(
                                MainElements.GetInstance().BaseBoard.allJTOLTable.allMeasurment[2], 
                                MainElements.GetInstance().BaseBoard.allJTOLTable.allMeasurment[1]);
                        // Unformatted, so the full double precision is shown, unlike the other
                        // rows.
                        return perc.ToString();
                    }

                    // Every other measurement is formatted by its mapping entry from measureData_.
                    return MeasurementDetails.MeasurementsControlMapping[meas_].GetFormattedValue(measureData_);
                }
            }
        }

        /// <summary>
        /// Measurement Unit public Property
        /// </summary>
        public string MeasureUnit
        {
            get
            {
                return MeasurementDetails.MeasurementsControlMapping[meas_].GetUnit();
            }
        }

        public MEASUREMENTSCONTROL AssociatedMeasurement
        {
            get
            {
                lock (_object)
                {
                    return meas_;
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="meas"> Enum Identifier</param>
        public ChannelDetailsContent(MEASUREMENTSCONTROL meas)
        {
            // Must be set before DataContext, because the bindings then read MeasureName,
            // MeasureUnit and MeasureData, which all index by meas_.
            meas_ = meas;
            InitializeComponent();

            //Assign data context to self so that local properties can be Bound to graphical elements 
            //to get updated duing runtime
            DataContext = this;
        }
        #endregion
    }
    #endregion
}
