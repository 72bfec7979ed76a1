/*
 * Presents a transceiver's identification data as a set of named text elements, each wrapped by a
 * string property that reads and writes that element's TextBoxContent. The properties keep no copy
 * of their own, so a getter always returns whatever the element holds at that moment. Loading is
 * driven from outside. The refresh button only raises OnRefreshClicked, and new values appear only
 * when some subscriber assigns these properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for IdentificationControls.xaml
    /// </summary>
    public partial class IdentificationControls : UserControl
    {
        /// <summary>
        /// Takes no arguments, so the subscriber alone decides what data to fetch and which
        /// properties to fill.
        /// </summary>
        public delegate void RefreshIdentificationEventHandler();
        public event RefreshIdentificationEventHandler OnRefreshClicked;


        /// <summary>
        /// All properties below depend on the named elements created here, so none may be used
        /// before this constructor has run.
        /// </summary>
        public IdentificationControls()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every property in this class is the same pass-through. Handling of null or empty strings
        /// is left to the element's TextBoxContent, with no checks or formatting added here.
        /// </summary>
        public string VendorName
        {
            get { return vendor_name.TextBoxContent; }
            set { vendor_name.TextBoxContent = value; }
        }

        public string VendorOUI
        {
            get { return vendor_OUI.TextBoxContent; }
            set { vendor_OUI.TextBoxContent = value; }
        }

        public string VendorPartNumber
        {
            get { return vendor_partNumber.TextBoxContent; }
            set { vendor_partNumber.TextBoxContent = value; }
        }

        public string VendorRevision
        {
            get { return vendor_revision.TextBoxContent; }
            set { vendor_revision.TextBoxContent = value; }
        }

        public string VendorSerialNumber
        {
            get { return vendor_serialNumber.TextBoxContent; }
            set { vendor_serialNumber.TextBoxContent = value; }
        }

        /// <summary>
        /// VendorDateCode and VendorLotCode are separate fields. This class does no splitting or
        /// parsing, so whatever string is assigned is shown as given.
        /// </summary>
        public string VendorDateCode
        {
            get { return vendor_dateCode.TextBoxContent; }
            set { vendor_dateCode.TextBoxContent = value; }
        }

        public string VendorLotCode
        {
            get { return vendor_lotCode.TextBoxContent; }
            set { vendor_lotCode.TextBoxContent = value; }
        }

        public string VendorSpecific
        {
            get { return vendor_specific.TextBoxContent; }
            set { vendor_specific.TextBoxContent = value; }
        }

        public string SpecificationIdentifier
        {
            get { return specification_identifier.TextBoxContent; }
            set { specification_identifier.TextBoxContent = value; }
        }

        public string SpecificationPowerClass
        {
            get { return specification_powerClass.TextBoxContent; }
            set { specification_powerClass.TextBoxContent = value; }
        }

        public string SpecificationCLEI
        {
            get { return specification_CLEI.TextBoxContent; }
            set { specification_CLEI.TextBoxContent = value; }
        }

        public string SpecificationConnectorType
        {
            get { return specification_connectorType.TextBoxContent; }
            set { specification_connectorType.TextBoxContent = value; }
        }

        public string SpecificationDeviceTechnology
        {
            get { return specification_deviceTechnology.TextBoxContent; }
            set { specification_deviceTechnology.TextBoxContent = value; }
        }

        public string SpecificationWavelength
        {
            get { return specification_wavelength.TextBoxContent; }
            set { specification_wavelength.TextBoxContent = value; }
        }

        /// <summary>
        /// SpecificationWavelengthTol wraps the field spelled specification_wavelengtTol. The two
        /// spellings differ, so a search by the property name will not find the field.
        /// </summary>
        public string SpecificationWavelengthTol
        {
            get { return specification_wavelengtTol.TextBoxContent; }
            set { specification_wavelengtTol.TextBoxContent = value; }
        }

        public string SpecificationMaxCasePower
        {
            get { return specification_maxCasePower.TextBoxContent; }
            set { specification_maxCasePower.TextBoxContent = value; }
        }

        public string SpecificationWavelengthControl
        {
            get { return specification_wavelengthControl.TextBoxContent; }
            set { specification_wavelengthControl.TextBoxContent = value; }
        }

        public string SpecificationCooling
        {
            get { return specification_cooling.TextBoxContent; }
            set { specification_cooling.TextBoxContent = value; }
        }

        public string SpecificationTunable
        {
            get { return specification_tunable.TextBoxContent; }
            set { specification_tunable.TextBoxContent = value; }
        }

        /// <summary>
        /// The cable-length properties store text, not numbers. Any unit or scaling must already be
        /// in the string a caller assigns.
        /// </summary>
        public string CableLengthSingleModeFiber
        {
            get { return cableLength_singleModeFiber.TextBoxContent; }
            set { cableLength_singleModeFiber.TextBoxContent = value; }
        }

        /// <summary>
        /// CableLengthOM2_50 and CableLengthOM3_50 map to fields ending in _um, while
        /// CableLengthOM4 and CableLengthOM5 map to fields without that suffix.
        /// </summary>
        public string CableLengthOM2_50
        {
            get { return cableLength_lengthOM2_50_um.TextBoxContent; }
            set { cableLength_lengthOM2_50_um.TextBoxContent = value; }
        }

        public string CableLengthOM3_50
        {
            get { return cableLength_lengthOM3_50_um.TextBoxContent; }
            set { cableLength_lengthOM3_50_um.TextBoxContent = value; }
        }

        public string CableLengthOM4
        {
            get { return cableLength_lengthOM4.TextBoxContent; }
            set { cableLength_lengthOM4.TextBoxContent = value; }
        }

        public string CableLengthOM5
        {
            get { return cableLength_lengthOM5.TextBoxContent; }
            set { cableLength_lengthOM5.TextBoxContent = value; }
        }

        public string CableLengthCopper
        {
            get { return cableLength_lengthCopper.TextBoxContent; }
            set { cableLength_lengthCopper.TextBoxContent = value; }
        }

        private void RefreshIdentification_Click(object sender, RoutedEventArgs e)
        {
            // Only raises the event. Nothing on this control changes until a subscriber writes the
            // properties, and with no subscriber the click has no effect.
            OnRefreshClicked?.Invoke();
        }
    }
}
