/*
 * Holds one labelled reading: a name, a numeric value and a unit. Each is stored in a field and
 * announced through PropertyChanged, so the control's XAML, which is bound to the control itself,
 * refreshes. Other code, such as AdapterMeasurements, fills it by setting the three properties.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.AdapterLayout
{
    /// <summary>
    /// Interaction logic for MeasurementsContent.xaml
    /// </summary>
    public partial class MeasurementsContent : UserControl, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged( string propName)
        {
            // The null-conditional call means raising the event with no subscribers does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// These strings must match the property names exactly, or bound fields stop refreshing.
        /// </summary>
        private const string MEASURENAME = "MeasureName";
        private const string MEASUREDATA = "MeasureData";
        private const string MEASUREUNIT = "MeasureUnit";

        private string measreName_;
        private double measureData_;
        private string measureUnit_;

        public string MeasureName
        {
            get { return measreName_; }
            set { measreName_ = value;
                OnPropertyChanged(MEASURENAME);
            }
        }
        public double MeasureData
        {
            get {return   measureData_ ; }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set {
                measureData_ = value;
                OnPropertyChanged(MEASUREDATA);
            }
        }
        public string MeasureUnit
        {
            get { return measureUnit_; }
            set
            {
                measureUnit_ = value;
                OnPropertyChanged(MEASUREUNIT);
            }
        }


        public MeasurementsContent()
        {
            InitializeComponent();
            this.DataContext = this;
        }

    }
}
