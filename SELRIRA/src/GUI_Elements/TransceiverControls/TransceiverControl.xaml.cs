/*
 * Displays one transceiver module as a WPF tile and routes its data into a TransceiverTabControl
 * that holds the detail tabs. Callers push data in through the public update methods.
 * UpdateTransceiverInfo sets the bound tile properties, UpdatePopupContent fills the
 * Identification tab, UpdateMonitorData writes the DDM readings and mirrors them into the Monitor
 * tab, and UpdateMSATable passes a table to the I/O tab. UpdateControlData forwards to whatever
 * control TransType last placed in the Control tab, so TransType has to be set before control data
 * arrives. Clicks, tab selections and identification refresh requests go out as events, while the
 * fault indicator and revision colour are repainted through two protected events that the
 * constructor subscribes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using IXROREL.BERT2;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for TransceiverControl.xaml
    /// </summary>
    public partial class TransceiverControl : UserControl, INotifyPropertyChanged, ITransceiverMonitor, ITransceiverControl, ITransceiverInfo
    {
        /// <summary>
        /// Re-raised from the tab control's own OnIdentificationRefresh, so subscribers can attach
        /// here without reaching into the transceiver field.
        /// </summary>
        public event RefreshIdentificationEventHandler OnIdentificationRefresh;
        /// <summary>
        /// Created once per tile by the field initializer. The constructor subscribes to this
        /// instance's events, and every update method writes into its child controls. An instance
        /// assigned here later would not carry those subscriptions.
        /// </summary>
        public TransceiverTabControl transceiver = new TransceiverTabControl();

        /// <summary>
        /// The handler receives the selected TabItem, typed as object.
        /// </summary>
        public delegate void EnableTransceiverMonitorEventHandler(object tabItem);
        public delegate void RefreshIdentificationEventHandler();
        /// <summary>
        /// The sender passed by UserControl_PreviewMouseLeftButtonUp is the tab control, not the
        /// tile.
        /// </summary>
        public delegate void TransceiverPressedEventHandler(object sender);
        /// <summary>
        /// WPF bindings listen to this to refresh the tile's text when TransType, MSACompliance or
        /// SerialNumber changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call means no exception is thrown while nothing is bound yet.
        /// propName must match the bound property's name exactly, which is why the name constants
        /// below exist.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Must equal the property name used in the XAML binding. A mismatch leaves the bound text
        /// stale without any error.
        /// </summary>
        private const string TRANSTYPEBINDPROP = "TransType";
        /// <summary>
        /// Starts empty, so the bound text is blank and the Control tab keeps its initial content
        /// until a type is assigned.
        /// </summary>
        private string transType_ = "";

        /// <summary>
        /// Setting this rebuilds the Control tab only for "QSFP-DD", "OSFP" and "QSFP". Any other
        /// value keeps whatever content that tab already had. Assigning the same value again still
        /// creates a fresh control, so the previous one's state is lost.
        /// </summary>
        public string TransType
        {
            get { return transType_; }
            set
            {
                // Stored before the switch, so the getter and the binding show the new value even
                // when the switch creates no control.
                transType_ = value;
                // The string match is exact and case-sensitive, so "qsfp" or "QSFP-DD " falls
                // through every case. A null value also matches no case and does not throw.
                switch (transType_)
                {
                    // The new control replaces the old Content object, and later UpdateControlData
                    // calls go to this new instance.
                    case "QSFP-DD":  { transceiver.control.Content = new Transceiver_QDD(); break; }
                    case "OSFP":    { transceiver.control.Content = new Transceiver_OSFP(); break; }
                    case "QSFP":    {  transceiver.control.Content = new Transceiver_QSFP(); break; }
                    // These three cases do the same as any unlisted value: Content is left
                    // unchanged.
                    case "SFP-DD":    { break; }
                    case "SFP":       { break; }
                    case "CFP2":      { break; }
                }
                // Raised on every assignment, whether or not the value changed.
                OnPropertyChanged(TRANSTYPEBINDPROP);
            }
        }

        private const string MSACOMPLIANCEBINDPROP = "MSACompliance";
        /// <summary>
        /// Initially empty. MSARev overwrites this on every assignment.
        /// </summary>
        private string msaCompliance_ = "";

        /// <summary>
        /// A value assigned here directly changes only the text. The red or green colour is set
        /// only from MSARev through OnMSARevDetection.
        /// </summary>
        public string MSACompliance
        {
            get
            {
                return msaCompliance_;
            }
            set
            {
                msaCompliance_ = value;
                OnPropertyChanged(MSACOMPLIANCEBINDPROP);
            }
        }

         /// <summary>
         /// Keeps the raw revision byte. The formatted text lives in MSACompliance.
         /// </summary>
         private byte msaRev_;
        public byte MSARev
        {
            get { return msaRev_; }
            set
            {
                msaRev_ = value;
                // Each nibble of the revision byte is shown as a hex digit with leading zeros
                // trimmed. For example, 0x40 gives "CMIS4.0" and 0x52 gives "CMIS5.2". A low
                // nibble of 0 is forced to "0", but a high nibble of 0 trims to nothing, so 0x03
                // gives "CMIS.3".
                MSACompliance = "CMIS" + (value >> 4).ToString("X2").TrimStart('0') + "." + ((value & 0x0f) == 0 ? "0" : (value & 0x0f).ToString("X2").TrimStart('0'));
                // Raised after MSACompliance is updated, so handlers run once the displayed text
                // is current.
                OnMSARevDetection?.Invoke(value);
            }
        }



        /// <summary>
        /// Must match the property name bound in the XAML.
        /// </summary>
        private const string SERIALNUMBINDPROP = "SerialNumber";
        private string serialNumber_ = "";

        /// <summary>
        /// Assigning null stores just "SN: ", because string concatenation treats null as empty.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return serialNumber_;
            }
            set
            {
                // The stored value already carries the "SN: " prefix. Assigning the getter's
                // result back would prefix it twice.
                serialNumber_ = "SN: " + value;
                OnPropertyChanged(SERIALNUMBINDPROP);
            }
        }

        private const string TRANSFAULTBINDPROP = "TransFault";
        /// <summary>
        /// The value behind TransFault. TransFault raises no PropertyChanged, so the indicator is
        /// updated only through OnTransStatePropertyChanged.
        /// </summary>
        private bool inFaultState_;

        /// <summary>
        /// Protected, so derived classes can add handlers. The constructor attaches
        /// TransceiverStateEllipseFill here.
        /// </summary>
        protected event Action<bool> OnTransStatePropertyChanged;
        /// <summary>
        /// Carries the raw revision byte after MSACompliance has been updated. The constructor
        /// attaches the colour handler.
        /// </summary>
        protected event Action<byte> OnMSARevDetection;
        /// <summary>
        /// Raised from Transceiver_OnTabChanged when the tab control reports a selection.
        /// </summary>
        public event EnableTransceiverMonitorEventHandler OnTransceiverMonitorEnabled;
        /// <summary>
        /// Raised on every left-button release over the tile, including releases over child
        /// elements.
        /// </summary>
        public event TransceiverPressedEventHandler OnTransceiverPressed;

        /// <summary>
        /// UpdateTransceiverInfo feeds this from isPresent. true paints the indicator green and
        /// false paints it red.
        /// </summary>
        public bool TransFault
        {
            get
            {
                return inFaultState_;
            }
            // Raises OnTransStatePropertyChanged on every assignment, so repeating the same value
            // repaints the indicator again.
            set
            {
                inFaultState_ = value;
                OnTransStatePropertyChanged?.Invoke(value);
            }
        }

        public TransceiverControl()
        {
            // Must run first. It creates the named elements elps_Warning and tb_msaCompliance, and
            // the handlers called during construction write to them.
            InitializeComponent();
            // The XAML bindings to TransType, MSACompliance and SerialNumber resolve against this
            // instance.
            this.DataContext = this;
            // This must be subscribed before TransFault is set below, otherwise the indicator
            // would stay unfilled until the first info update.
            OnTransStatePropertyChanged += TransceiverStateEllipseFill;
            // Invokes TransceiverStateEllipseFill right away, so the indicator shows green before
            // any module info arrives.
            TransFault = true;
            // Tab selections inside the tab control reach the outside through
            // Transceiver_OnTabChanged.
            transceiver.OnTabChanged += Transceiver_OnTabChanged;
            transceiver.OnIdentificationRefresh += Transceiver_OnIdentificationRefresh;

            // MSARev is not set during construction, so tb_msaCompliance keeps its XAML foreground
            // until the first revision arrives.
            OnMSARevDetection += TransceiverControl_OnMSARevDetection;
        }

        /// <summary>
        /// Relays the tab control's refresh request unchanged, with no arguments.
        /// </summary>
        private void Transceiver_OnIdentificationRefresh()
        {
            OnIdentificationRefresh?.Invoke();
        }

        private void TransceiverControl_OnMSARevDetection(byte obj)
        {
            // Revisions below 0x28 (nibble-coded 2.8) show red. For example, 0x27 is red and 0x30
            // is green.
            tb_msaCompliance.Foreground = obj < 0x28 ? Brushes.Red : Brushes.Green;
        }

        /// <summary>
        /// A single boolean picks between two shared brushes: true gives green and false gives red.
        /// </summary>
        private void TransceiverStateEllipseFill(bool inFaultState)
        {
            elps_Warning.Fill = inFaultState == true ? Brushes.Green : Brushes.Red;
        }
        /// <summary>
        /// The preview (tunnelling) event fires before child elements can handle the click. The tab
        /// control is passed on, not this tile.
        /// </summary>
        private void UserControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnTransceiverPressed?.Invoke(transceiver);
        }

        /// <summary>
        /// If the sender is not a TabControl, the as-cast yields null and the null-conditional
        /// check below raises nothing.
        /// </summary>
        private void Transceiver_OnTabChanged(object sender)
        {
            TabControl tabControl = sender as TabControl;

            // Passes the selected TabItem itself, not its index or header. A deselection (no tab
            // selected) starts no monitor and is not passed on.
            if (tabControl?.SelectedItem != null)
                OnTransceiverMonitorEnabled?.Invoke(tabControl.SelectedItem);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {

            // The theme is read on each hover, so a theme change shows on the next mouse enter. A
            // new brush is built every time.
            if (Appearance.DarkTheme)
            {
                // With the default start and end points, the gradient runs from the top-left
                // corner to the bottom-right corner.
                LinearGradientBrush myVerticalGradient = new LinearGradientBrush();
                myVerticalGradient.GradientStops.Add(new GradientStop(Colors.Black, 0.0));
                myVerticalGradient.GradientStops.Add(new GradientStop(Colors.Gray, 1.0));

                transceiverBorder.Background = myVerticalGradient;
            }
            else
            {
                // The light-theme brush is built the same way as the dark one, with only its two
                // colours changed.
                LinearGradientBrush myVerticalGradient = new LinearGradientBrush();
                myVerticalGradient.GradientStops.Add(new GradientStop(Colors.White, 0.0));
                myVerticalGradient.GradientStops.Add(new GradientStop(Colors.LightGray, 1.0));

                transceiverBorder.Background = myVerticalGradient;
            }
        }
        /// <summary>
        /// Clears the hover brush whatever theme was applied on enter.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            transceiverBorder.Background = Brushes.Transparent;
        }
        /// <summary>
        /// Fills only the Identification tab. Enum fields go through the lookups below, which
        /// return "" for any value they do not list.
        /// </summary>
        public void UpdatePopupContent(Trans_Info info)
        {
            // Vendor fields are copied as received, with no trimming or formatting.
            transceiver.identification.VendorName = info.vendorName;
            transceiver.identification.VendorOUI = info.OUI;
            transceiver.identification.VendorPartNumber = info.partNumber;
            transceiver.identification.VendorRevision = info.revision;
            transceiver.identification.VendorSerialNumber = info.serialNumber;
            transceiver.identification.VendorDateCode = info.dateCode;
            transceiver.identification.VendorLotCode = info.LotCode;
            transceiver.identification.VendorSpecific = info.vendorSpecific;

            // Each enum field is converted by one of the private lookup methods at the end of this
            // class.
            transceiver.identification.SpecificationIdentifier = setIdentifier(info.identifier);
            transceiver.identification.SpecificationPowerClass = setPowerClass(info.powerClass);
            transceiver.identification.SpecificationCLEI = info.CLEIcode;
            transceiver.identification.SpecificationConnectorType = setConnectorType(info.connectorType);
            transceiver.identification.SpecificationDeviceTechnology = setDeviceTechnology(info.deviceTech);
            // Numeric fields use ToString with no format string, so the shown precision depends on
            // each field's type and value.
            transceiver.identification.SpecificationWavelength = info.wavelength.ToString();
            transceiver.identification.SpecificationWavelengthTol = info.wavelengthTol.ToString();
            transceiver.identification.SpecificationMaxCasePower = info.maxCasePower.ToString();
            // true and false are shown as fixed descriptive text rather than as a boolean.
            transceiver.identification.SpecificationWavelengthControl = info.wavelengthControl == true ? "Active wavelength control" : "No wavelength control";
            // Like the line above, a false value produces the negative description rather than an
            // empty string.
            transceiver.identification.SpecificationCooling = info.cooling == true ? "Cooled transmitter" : "Uncooled transmitter device";   
            transceiver.identification.SpecificationTunable = info.tunable == true ? "Transmitter tunable" : "Transmitter not tunable";

            // Cable lengths are shown as plain numbers. No unit is appended here.
            transceiver.identification.CableLengthSingleModeFiber = info.singleModeFiber.ToString();
            transceiver.identification.CableLengthOM2_50 = info.lengthOM2_50um.ToString();
            transceiver.identification.CableLengthOM3_50 = info.lengthOM3_50um.ToString();
            transceiver.identification.CableLengthOM4 = info.lengthOM4.ToString();
            transceiver.identification.CableLengthOM5 = info.lengthOM5.ToString();
            transceiver.identification.CableLengthCopper = info.lengthCopper.ToString();
        }

        /// <summary>
        /// Makes the module's monitor tabs available before monitoring starts on one of them.
        /// </summary>
        public void UpdateTransceiverMonitorSection()
        {
            // A chained assignment: ddmTabItem.IsEnabled is set to true first, and that result is
            // then assigned to tiMonitor.IsEnabled. This method never disables either tab.
            transceiver.tiMonitor.IsEnabled = transceiver.ddmTabItem.IsEnabled = true;
        }

        /// <summary>
        /// Writes every reading into the DDM tab's vertical control first. The Monitor tab is then
        /// filled by copying from that control, so both tabs show identical values.
        /// </summary>
        public void UpdateMonitorData(object data)
        {
            // A direct cast, so any payload that is not TransceiverMonitorValues throws
            // InvalidCastException.
            TransceiverMonitorValues values = (TransceiverMonitorValues)data;
            if(values.Equals(null) == false)
            {
                // The base board is looked up on each call, so a change to isALB2 or IsBERMode
                // takes effect on the next update.
                var bb = MainElements.GetInstance().BaseBoard;
                // A 32-entry buffer is passed to GetRegisters. The readings below index the
                // returned array at 16, 17, 24 and 25.
                ushort[] buffer = new ushort[32];
                // On ALB2 boards, temperature and supply come from board registers instead of the
                // monitor payload.
                if(bb.isALB2)
                {
                    // In BER mode nothing is read, so temperature and supply keep their last shown
                    // values. The alarm and warning flags below are still updated.
                    if (!bb.IsBERMode)
                    {
                        var val = bb.GetRegisters(0, 0, 0, buffer);
                        double value;
                        // Big-endian 16-bit value in units of 1/256 °C. For example, 0x19, 0x80
                        // gives 6528 / 256 = 25.50.
                        value = (val[24] << 8 | val[25]) / 256.0;
                        // The format string "0.00" always shows two decimals, so 25.5 becomes
                        // "25.50".
                        transceiver.verticalMonitorControls.MonitorTemp = value.ToString("0.00");
                        // Big-endian 16-bit value in units of 100 µV. For example, 0x80, 0xE8
                        // gives 33000 / 10000 = 3.30 V.
                        value = (val[16] << 8 | val[17]) / 10000.0;
                        transceiver.verticalMonitorControls.MonitorSupply = value.ToString("0.00");
                    }
                }
                else
                {
                    // Boards other than ALB2 take temperature and supply from the payload,
                    // formatted to two decimals like the register path.
                    transceiver.verticalMonitorControls.MonitorTemp = values.temperature.ToString("0.00");
                    transceiver.verticalMonitorControls.MonitorSupply = values.supply.ToString("0.00");
                }
                // The flags come from the payload on every board type, including ALB2 in BER mode.
                transceiver.verticalMonitorControls.MonitorTempLowAlarmState = values.tempLA;
                transceiver.verticalMonitorControls.MonitorTempHighAlarmState = values.tempHA;
                transceiver.verticalMonitorControls.MonitorTempLowWarningState = values.tempLW;
                transceiver.verticalMonitorControls.MonitorTempHighWarningState = values.tempHW;
                // Normal is true only when none of the four alarm or warning flags is set. The
                // same rule is repeated for supply and AUX1 to AUX3.
                transceiver.verticalMonitorControls.MonitorTempNormalState = !transceiver.verticalMonitorControls.MonitorTempLowAlarmState
                                                                          && !transceiver.verticalMonitorControls.MonitorTempHighAlarmState
                                                                          && !transceiver.verticalMonitorControls.MonitorTempLowWarningState
                                                                          && !transceiver.verticalMonitorControls.MonitorTempHighWarningState;

                // The supply flags follow the same pattern as temperature. The normal state is
                // true only when all four flags are false.
                transceiver.verticalMonitorControls.MonitorSupplyLowAlarmState = values.supplyLA;
                transceiver.verticalMonitorControls.MonitorSupplyHighAlarmState = values.supplyHA;
                transceiver.verticalMonitorControls.MonitorSupplyLowWarningState = values.supplyLW;
                transceiver.verticalMonitorControls.MonitorSupplyHighWarningState = values.supplyHW;
                transceiver.verticalMonitorControls.MonitorSupplyNormalState = !transceiver.verticalMonitorControls.MonitorSupplyLowAlarmState
                                                                            && !transceiver.verticalMonitorControls.MonitorSupplyHighAlarmState
                                                                            && !transceiver.verticalMonitorControls.MonitorSupplyLowWarningState
                                                                            && !transceiver.verticalMonitorControls.MonitorSupplyHighWarningState;

                // AUX readings use ToString with no format string, unlike the fixed two decimals
                // used for temperature and supply.
                transceiver.verticalMonitorControls.MonitorAUX1 = values.aux1.ToString();
                transceiver.verticalMonitorControls.MonitorAUX1LowAlarmState = values.aux1LA;
                transceiver.verticalMonitorControls.MonitorAUX1HighAlarmState = values.aux1HA;
                transceiver.verticalMonitorControls.MonitorAUX1LowWarningState = values.aux1LW;
                transceiver.verticalMonitorControls.MonitorAUX1HighWarningState = values.aux1HW;
                transceiver.verticalMonitorControls.MonitorAUX1NormalState = !transceiver.verticalMonitorControls.MonitorAUX1LowAlarmState
                                                                           && !transceiver.verticalMonitorControls.MonitorAUX1HighAlarmState
                                                                           && !transceiver.verticalMonitorControls.MonitorAUX1LowWarningState 
                                                                           && !transceiver.verticalMonitorControls.MonitorAUX1HighWarningState;

                transceiver.verticalMonitorControls.MonitorAUX2 = values.aux2.ToString();
                transceiver.verticalMonitorControls.MonitorAUX2LowAlarmState = values.aux2LA;
                transceiver.verticalMonitorControls.MonitorAUX2HighAlarmState = values.aux2HA;
                transceiver.verticalMonitorControls.MonitorAUX2LowWarningState = values.aux2LW;
                transceiver.verticalMonitorControls.MonitorAUX2HighWarningState = values.aux2HW;
                transceiver.verticalMonitorControls.MonitorAUX2NormalState = !transceiver.verticalMonitorControls.MonitorAUX2LowAlarmState
                                                                           && !transceiver.verticalMonitorControls.MonitorAUX2HighAlarmState
                                                                           && !transceiver.verticalMonitorControls.MonitorAUX2LowWarningState
                                                                           && !transceiver.verticalMonitorControls.MonitorAUX2HighWarningState;

                transceiver.verticalMonitorControls.MonitorAUX3 = values.aux3.ToString();
                transceiver.verticalMonitorControls.MonitorAUX3LowAlarmState = values.aux3LA;
                transceiver.verticalMonitorControls.MonitorAUX3HighAlarmState = values.aux3HA;
                transceiver.verticalMonitorControls.MonitorAUX3LowWarningState = values.aux3LW;
                transceiver.verticalMonitorControls.MonitorAUX3HighWarningState = values.aux3HW;
                transceiver.verticalMonitorControls.MonitorAUX3NormalState = !transceiver.verticalMonitorControls.MonitorAUX3LowAlarmState
                                                                          && !transceiver.verticalMonitorControls.MonitorAUX3HighAlarmState
                                                                          && !transceiver.verticalMonitorControls.MonitorAUX3LowWarningState
                                                                          && !transceiver.verticalMonitorControls.MonitorAUX3HighWarningState;


                // The insertion counter is written only to the DDM control. The copy into the
                // Monitor tab below does not include it.
                transceiver.verticalMonitorControls.MonitorInsertionCounter = values.insertionCounter.ToString();

                // The Monitor tab shows the same module readings as the DDM tab.
                MonitorControl monitor = transceiver.monitor;
                VerticalMonitorControl ddm = transceiver.verticalMonitorControls;
                // The copy reads back from the DDM control after it has been written. In BER mode
                // on ALB2, the Monitor tab therefore repeats the temperature and supply values
                // kept from the last register read.
                monitor.MonitorTemp = ddm.MonitorTemp;
                monitor.MonitorTempLowAlarmState = ddm.MonitorTempLowAlarmState;
                monitor.MonitorTempHighAlarmState = ddm.MonitorTempHighAlarmState;
                monitor.MonitorTempLowWarningState = ddm.MonitorTempLowWarningState;
                monitor.MonitorTempHighWarningState = ddm.MonitorTempHighWarningState;
                monitor.MonitorTempNormalState = ddm.MonitorTempNormalState;
                monitor.MonitorSupply = ddm.MonitorSupply;
                monitor.MonitorSupplyLowAlarmState = ddm.MonitorSupplyLowAlarmState;
                monitor.MonitorSupplyHighAlarmState = ddm.MonitorSupplyHighAlarmState;
                monitor.MonitorSupplyLowWarningState = ddm.MonitorSupplyLowWarningState;
                monitor.MonitorSupplyHighWarningState = ddm.MonitorSupplyHighWarningState;
                monitor.MonitorSupplyNormalState = ddm.MonitorSupplyNormalState;
                monitor.MonitorAUX1 = ddm.MonitorAUX1;
                monitor.MonitorAUX1LowAlarmState = ddm.MonitorAUX1LowAlarmState;
                monitor.MonitorAUX1HighAlarmState = ddm.MonitorAUX1HighAlarmState;
                monitor.MonitorAUX1LowWarningState = ddm.MonitorAUX1LowWarningState;
                monitor.MonitorAUX1HighWarningState = ddm.MonitorAUX1HighWarningState;
                monitor.MonitorAUX1NormalState = ddm.MonitorAUX1NormalState;
                monitor.MonitorAUX2 = ddm.MonitorAUX2;
                monitor.MonitorAUX2LowAlarmState = ddm.MonitorAUX2LowAlarmState;
                monitor.MonitorAUX2HighAlarmState = ddm.MonitorAUX2HighAlarmState;
                monitor.MonitorAUX2LowWarningState = ddm.MonitorAUX2LowWarningState;
                monitor.MonitorAUX2HighWarningState = ddm.MonitorAUX2HighWarningState;
                monitor.MonitorAUX2NormalState = ddm.MonitorAUX2NormalState;
                monitor.MonitorAUX3 = ddm.MonitorAUX3;
                monitor.MonitorAUX3LowAlarmState = ddm.MonitorAUX3LowAlarmState;
                monitor.MonitorAUX3HighAlarmState = ddm.MonitorAUX3HighAlarmState;
                monitor.MonitorAUX3LowWarningState = ddm.MonitorAUX3LowWarningState;
                monitor.MonitorAUX3HighWarningState = ddm.MonitorAUX3HighWarningState;
                monitor.MonitorAUX3NormalState = ddm.MonitorAUX3NormalState;
            }
        }

        /// <summary>
        /// This forwards to whichever control TransType placed in the Control tab. For types with
        /// no control, Content is null and the call throws NullReferenceException.
        /// </summary>
        public void UpdateControlData(object data)
        {
            (transceiver.control.Content as ITransceiverControl).UpdateControlData(data);
        }

        /// <summary>
        /// Refreshes the tile's summary properties in a fixed order: revision, then serial number,
        /// then presence. Each setter repaints or notifies independently.
        /// </summary>
        public void UpdateTransceiverInfo(object data)
        {
            // A direct cast, so any other payload type throws InvalidCastException.
            TransBasicInfo info = (TransBasicInfo)data;
            // Setting MSARev also refreshes MSACompliance and its colour.
            MSARev = info.MSArev;
            // The setter adds the "SN: " prefix to the raw serial number.
            SerialNumber = info.SN;
            // Presence drives the indicator through TransFault.
            TransFault = info.isPresent;
        }
        /// <summary>
        /// The register table is shown in the I/O tab, so this passes it on unchanged.
        /// </summary>
        public void UpdateMSATable(ushort[] Values)
        {
            // The array reference is handed on as received. No copy is made here.
            transceiver.i_o.UpdateMSATable(Values);
        }

        /// <summary>
        /// Maps the identifier enum to display text. Values not listed return "".
        /// </summary>
        private string setIdentifier(IDENTIFIER identifier)
        {
            // Returned unchanged when the enum value matches none of the cases below.
            string identifierText = "";
            switch (identifier)
            {
                // Several identifiers map to labels ending in "or later", which the UI shows as
                // given.
                case IDENTIFIER.IDENTIFIER_UNKNOWN: { identifierText = "Unknown Identifier"; break; }
                case IDENTIFIER.IDENTIFIER_GBIC: { identifierText = "GBIC"; break; }
                case IDENTIFIER.IDENTIFIER_MODULE_SOLDERED: { identifierText = "Module/connector soldered to motherboard"; break; }
                case IDENTIFIER.IDENTIFIER_SFP_SFP_PLUS: { identifierText = "SFP/SFP+/SFP28"; break; }
                case IDENTIFIER.IDENTIFIER_300_PIN_XBI: { identifierText = "300 pin XBI"; break; }
                case IDENTIFIER.IDENTIFIER_XENPAK: { identifierText = "XENPAK"; break; }
                case IDENTIFIER.IDENTIFIER_XFP: { identifierText = "XFP"; break; }
                case IDENTIFIER.IDENTIFIER_XFF: { identifierText = "XFF"; break; }
                case IDENTIFIER.IDENTIFIER_XFP_E: { identifierText = "XFP-E"; break; }
                case IDENTIFIER.IDENTIFIER_XPAK: { identifierText = "XPAK"; break; }
                case IDENTIFIER.IDENTIFIER_X2: { identifierText = "X2"; break; }
                case IDENTIFIER.IDENTIFIER_DWDM_SFP_SFP_PLUS: { identifierText = "DWDM-SFP/SFP+"; break; }
                case IDENTIFIER.IDENTIFIER_QSFP: { identifierText = "QSFP"; break; }
                case IDENTIFIER.IDENTIFIER_QSFP_PLUS_CMIS: { identifierText = "QSFP+ or later"; break; }
                case IDENTIFIER.IDENTIFIER_CXP: { identifierText = "CXP or later"; break; }
                case IDENTIFIER.IDENTIFIER_SHIELD_MINI_4X: { identifierText = "Shielded Mini Multilane HD 4X"; break; }
                case IDENTIFIER.IDENTIFIER_SHIELD_MINI_8X: { identifierText = "Shielded Mini Multilane HD 8X"; break; }
                case IDENTIFIER.IDENTIFIER_QSFP28: { identifierText = "QSFP28 or later"; break; }
                case IDENTIFIER.IDENTIFIER_CXP2_CXP28: { identifierText = "CXP2 (aka CXP28) or later"; break; }
                case IDENTIFIER.IDENTIFIER_CDFP: { identifierText = "CDFP (Style 1/Style2)"; break; }
                case IDENTIFIER.IDENTIFIER_SHIELD_MINI_4X_FAN: { identifierText = "Shielded Mini Multilane HD 4X Fanout Cable"; break; }
                case IDENTIFIER.IDENTIFIER_SHIELD_MINI_8X_FAN: { identifierText = "Shielded Mini Multilane HD 8X Fanout Cable"; break; }
                case IDENTIFIER.IDENTIFIER_CDFP_3: { identifierText = "CDFP (Style 3)"; break; }
                case IDENTIFIER.IDENTIFIER_MICRO_QSFP: { identifierText = "microQSFP"; break; }
                case IDENTIFIER.IDENTIFIER_QSFP_DD: { identifierText = "QSFP-DD 8X"; break; }
                case IDENTIFIER.IDENTIFIER_OSFP: { identifierText = "OSFP 8X"; break; }
                case IDENTIFIER.IDENTIFIER_SFP_DD: { identifierText = "SFP-DD 2X"; break; }
                case IDENTIFIER.IDENTIFIER_DSFP: { identifierText = "DSFP"; break; }
                case IDENTIFIER.IDENTIFIER_MINI_4X_OCU: { identifierText = "x4 MiniLink/OcuLink"; break; }
                case IDENTIFIER.IDENTIFIER_MINI_8X_OCU: { identifierText = "x8 MiniLink"; break; }
                // A different enum member from IDENTIFIER_QSFP_PLUS_CMIS above, with its own label
                // text.
                case IDENTIFIER.IDENTIFIER_QSFP_PLUS_20: { identifierText = "QSFP+ or later (CMIS)"; break; }
                case IDENTIFIER.IDENTIFIER_RESERVED: { identifierText = "Reserved"; break; }
                case IDENTIFIER.IDENTIFIER_VENDOR_SPECIFIC: { identifierText = "Vendor Specific"; break; }

            }

            // Never null. At worst it is the empty default.
            return identifierText;
        }
        /// <summary>
        /// Only classes 1 to 8 are named. Any other value returns "".
        /// </summary>
        private  string setPowerClass(POWER_CLASS powerClass)
        {
            // The empty default is returned for any class outside the eight listed cases.
            string powerClassText = "";
            switch (powerClass)
            {
                case POWER_CLASS.POWER_CLASS_1: { powerClassText = "Class 1"; break; }
                case POWER_CLASS.POWER_CLASS_2: { powerClassText = "Class 2"; break; }
                case POWER_CLASS.POWER_CLASS_3: { powerClassText = "Class 3"; break; }
                case POWER_CLASS.POWER_CLASS_4: { powerClassText = "Class 4"; break; }
                case POWER_CLASS.POWER_CLASS_5: { powerClassText = "Class 5"; break; }
                case POWER_CLASS.POWER_CLASS_6: { powerClassText = "Class 6"; break; }
                case POWER_CLASS.POWER_CLASS_7: { powerClassText = "Class 7"; break; }
                case POWER_CLASS.POWER_CLASS_8: { powerClassText = "Class 8"; break; }
            }

            return powerClassText;
        }

        /// <summary>
        /// Maps the connector enum to display text. Values not listed return "".
        /// </summary>
        private string setConnectorType(CONNECTOR_TYPE connectorType)
        {
            // Returned unchanged when the enum value matches none of the cases below.
            string connectorText = "";
            switch (connectorType)
            {
                case CONNECTOR_TYPE.CONNECTOR_UNKNOWN: { connectorText = "Unknown Connector"; break; }
                case CONNECTOR_TYPE.CONNECTOR_SC: { connectorText = "SC (Subscriber Connector)"; break; }
                case CONNECTOR_TYPE.CONNECTOR_CHANNEL_1: { connectorText = "Fiber Channel Style 1 copper connector"; break; }
                case CONNECTOR_TYPE.CONNECTOR_CHANNEL_2: { connectorText = "Fiber Channel Style 2 copper connector"; break; }
                case CONNECTOR_TYPE.CONNECTOR_BNC_TNC: { connectorText = "BNC/TNC"; break; }
                case CONNECTOR_TYPE.CONNECTOR_COAX: { connectorText = "Fiber Channel coax headers"; break; }
                case CONNECTOR_TYPE.CONNECTOR_FIBER_JACK: { connectorText = "Fiber Jack"; break; }
                case CONNECTOR_TYPE.CONNECTOR_LC: { connectorText = "LC"; break; }
                case CONNECTOR_TYPE.CONNECTOR_MT_RJ: { connectorText = "MT-RJ"; break; }
                case CONNECTOR_TYPE.CONNECTOR_MU: { connectorText = "MU"; break; }
                case CONNECTOR_TYPE.CONNECTOR_SG: { connectorText = "SG"; break; }
                case CONNECTOR_TYPE.CONNECTOR_OPTICAL_PIGTAIL: { connectorText = "Optical Pigtail"; break; }
                case CONNECTOR_TYPE.CONNECTOR_MPO_1x12: { connectorText = "MPO 1x12 "; break; }
                case CONNECTOR_TYPE.CONNECTOR_MPO_2x16: { connectorText = "MPO 2x16"; break; }
                // Both reserved members, here and CONNECTOR_RESERVED_2 below, display the same
                // "Reserved" text, so the two cannot be told apart in the UI.
                case CONNECTOR_TYPE.CONNECTOR_RESERVED_1: { connectorText = "Reserved"; break; }
                case CONNECTOR_TYPE.CONNECTOR_HSSDC_II: { connectorText = "HSSDC II"; break; }
                case CONNECTOR_TYPE.CONNECTOR_COPPER_PIGTAIL: { connectorText = "Copper pigtail"; break; }
                case CONNECTOR_TYPE.CONNECTOR_RJ45: { connectorText = "RJ45"; break; }
                case CONNECTOR_TYPE.CONNECTOR_NO_SEPARABLE: { connectorText = "No separable connector"; break; }
                case CONNECTOR_TYPE.CONNECTOR_MXC_2x16: { connectorText = "MXC 2x16"; break; }
                case CONNECTOR_TYPE.CONNECTOR_CS: { connectorText = "CS optical connector"; break; }
                case CONNECTOR_TYPE.CONNECTOR_MINI_CS: { connectorText = "Mini CS optical connector"; break; }
                case CONNECTOR_TYPE.CONNECTOR_MPO_2x12: { connectorText = "MPO 2x12"; break; }
                case CONNECTOR_TYPE.CONNECTOR_MPO1x16: { connectorText = "MPO 1x16"; break; }
                case CONNECTOR_TYPE.CONNECTOR_RESERVED_2: { connectorText = "Reserved"; break; }
                case CONNECTOR_TYPE.CONNECTOR_SIMPLIFIED_CONNECTOR: { connectorText = "Vendor Specific"; break; }
            }

            // Never null. Unlisted values give an empty string.
            return connectorText;
        }
        /// <summary>
        /// Maps the device technology enum to display text. Values not listed return "".
        /// </summary>
        private string setDeviceTechnology(DEVICE_TECHNOLOGY deviceTech)
        {
            // Returned unchanged when the enum value matches none of the cases below.
            string techText = "";
            switch (deviceTech)
            {
                // The laser entries combine a wavelength in nanometres with a laser type, and the
                // copper entries describe the cable's equalization.
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_850_VCSEL: { techText = "850 nm VCSEL"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1310_VCSEL: { techText = "1310 nm VCSEL"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1550_VCSEL: { techText = "1550 nm VCSEL"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1310_FP: { techText = "1310 nm FP"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1310_DFB: { techText = "1310 nm DFB"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1550_DFB: { techText = "1550 nm DFB"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1310_EML: { techText = "1310 nm EML"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1550_EML: { techText = "1550 nm EML"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_OTHERS: { techText = "Others"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_1490_DFB: { techText = "1490 nm DFB"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_COPPER_UNEQ: { techText = "Copper cable unequalized"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_COPPER_PASS: { techText = "Copper cable passive equalized"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_COPPER_BOTH_LIMIT: { techText = "Copper cable, near and far end limiting active equalizers"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_COPPER_FAR_LIMIT: { techText = "Copper cable, far end limiting active equalizers"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_COPPER_NEAR_LIMIT: { techText = "Copper cable, near end limiting active equalizers"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_COPPER_LINEAR: { techText = "Copper cable, linear active equalizers"; break; }
                case DEVICE_TECHNOLOGY.DEVICE_TRANS_RESERVED: { techText = "Reserved"; break; }
            }

            // Never null. Unlisted values give an empty string.
            return techText;
        }
    }
}
