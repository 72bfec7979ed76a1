/*
 * Shows adapter readings on screen. UpdateMeasurements receives a boxed AdapterValues and writes a
 * label, a value and a unit into each measurement tile. It also switches the I2C mode label
 * through the ExternalI2C setter and colours three status ellipses. When the control loads, it
 * takes the MainElements instance, binds the visibility of two grids to BaseBoard properties, and
 * listens to BaseBoard change events to show or hide the mode-select grid. UpdateMeasurements does
 * not use the mainElements field, so readings can arrive before Loaded has run.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SELRIRA.GUI_Elements.AdapterLayout
{
    /// <summary>
    /// Interaction logic for AdapterMeasurements.xaml
    /// </summary>
    public partial class AdapterMeasurements : UserControl, IAdapter
    {


        /// <summary>
        /// Name passed to OnPropertyChanged by the ExternalI2C setter.
        /// </summary>
        public const string EXTERNALI2C = "ExternalI2C";

        private bool externalI2C_;
        public event PropertyChangedEventHandler PropertyChanged;
       
        /// <summary>
        /// Redraws the status label from the current ExternalI2C value: true gives red "External
        /// I2C Mode", false gives green "Internal I2C Mode".
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            label_isExternal.Text = ExternalI2C ? "External I2C Mode" : "Internal I2C Mode";
            label_isExternal.Foreground = ExternalI2C ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Green;
        }

        public bool ExternalI2C
        {
            get { return externalI2C_; }
            // Every assignment redraws the label, even when the value has not changed.
            set { externalI2C_ = value;
                OnPropertyChanged(EXTERNALI2C);
            }
        }


        /// <summary>
        /// Null until UserControl_Loaded runs. BaseBoard_PropertyChanged reads it, but that handler
        /// is attached only after this field is assigned, so it never sees null.
        /// </summary>
        MainElements mainElements;
        BaseBoardGUI baseBoard;
        public AdapterMeasurements()
        {
            InitializeComponent();
            // Points this control's XAML bindings at its own properties.
            this.DataContext = this;
        }

       
        public void UpdateMeasurements(object value)
        {
            // The cast unboxes the argument, so a null value or an object of another type throws
            // here, before any tile changes.
            AdapterValues adapter = (AdapterValues)value;
            if (!adapter.Equals(null))
            {
                this.vcc.MeasureName = "Vcc";
                // Voltages are rounded to two decimals before display, so 3.2987 becomes 3.3. The
                // currents below are shown unrounded.
                this.vcc.MeasureData = System.Math.Round(adapter.vcc, 2);
                this.vcc.MeasureUnit = "V";
                this.vcc1.MeasureName = "Vcc 1";
                this.vcc1.MeasureData = System.Math.Round(adapter.vcc1, 2);
                this.vcc1.MeasureUnit = "V";
                this.vcctx.MeasureName = "Vcc TX";
                this.vcctx.MeasureData = System.Math.Round(adapter.vcctx, 2);
                this.vcctx.MeasureUnit = "V";
                this.vccrx.MeasureName = "Vcc RX";
                this.vccrx.MeasureData = System.Math.Round(adapter.vccrx, 2);
                this.vccrx.MeasureUnit = "V";

                this.i_vcc.MeasureName = "I-vcc";
                this.i_vcc.MeasureData = adapter.I_vcc;
                this.i_vcc.MeasureUnit = "mA";
                this.i_vcc1.MeasureName = "I-vcc 1";
                this.i_vcc1.MeasureData = adapter.I_vcc1;
                this.i_vcc1.MeasureUnit = "mA";
                this.i_vcctx.MeasureName = "I-vcc TX";
                this.i_vcctx.MeasureData = adapter.I_vcctx;
                this.i_vcctx.MeasureUnit = "mA";
                this.i_vccrx.MeasureName = "I-vcc RX";
                this.i_vccrx.MeasureData = adapter.I_vccrx;
                this.i_vccrx.MeasureUnit = "mA";
                // Goes through the property setter, so the I2C label's text and colour follow the
                // adapter's isExternalMode.
                this.ExternalI2C = adapter.isExternalMode;
                // The temperature tiles receive a name and a value only; no unit is written for
                // them here.
                this.temp1.MeasureName = "Temp 1";
                this.temp1.MeasureData = adapter.temp1;
                this.temp2.MeasureName = "Temp 2";
                this.temp2.MeasureData = adapter.temp2;

                // Each flag colours its ellipse green when true and red when false. modSelL drives
                // the mode-select ellipse.
                this.lpModeEllipse.Fill = adapter.lpMode ? System.Windows.Media.Brushes.Green : System.Windows.Media.Brushes.Red;
                this.resetEllipse.Fill = adapter.reset ? System.Windows.Media.Brushes.Green : System.Windows.Media.Brushes.Red;
                this.modeSelEllipse.Fill = adapter.modSelL ? System.Windows.Media.Brushes.Green : System.Windows.Media.Brushes.Red;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every step below reads BaseBoard from this instance, so this assignment must come
            // first.
            mainElements = MainElements.GetInstance();
           
            // Shows grdALB and grdAdapterMeasurements according to BaseBoard's isALB2 and
            // IsAdapterMeasurementsVisible, turning each bool into a Visibility through
            // mainElements.b2v. Setting Source means these bindings ignore the control's own
            // DataContext.
            grdALB.SetBinding(VisibilityProperty, new Binding("isALB2") { Source = mainElements.BaseBoard, Converter = mainElements.b2v });
            grdAdapterMeasurements.SetBinding(VisibilityProperty, new Binding("IsAdapterMeasurementsVisible") { Source = mainElements.BaseBoard, Converter = mainElements.b2v });
            // Bindings inside aLBMonitor resolve against BaseBoard instead of this control.
            aLBMonitor.DataContext = mainElements.BaseBoard;

            // Subscribed only after mainElements is assigned, which the handler relies on.
            mainElements.BaseBoard.PropertyChanged += BaseBoard_PropertyChanged;
        }

        private void BaseBoard_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the IsModeSellVisible change is acted on; every other BaseBoard property change
            // is ignored.
            if (e.PropertyName == "IsModeSellVisible")
            {
                // Collapsed also removes the grid from layout, unlike Hidden.
                grdModeSell.Visibility = mainElements.BaseBoard.IsModeSellVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        
        
    }
}
