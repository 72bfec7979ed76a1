/*
 * Shows a transceiver's register map in a grid and lets the user read or write one value at a
 * chosen address, page and bank. The constructor fills MemoryMapGrid once from seven fixed
 * description tables, one row per address in combo-box order, below a header row. As the user
 * types, the text-box handlers filter keystrokes and keep AddressValue up to date. The Read and
 * Write buttons check that address against the selected page, set PageNumber, raise OnReadPressed
 * or OnWritePressed so a subscriber can do the transfer, and then put the value into the matching
 * grid row through UpdateMSATableData. AddressValue and the combo selection are state shared by
 * the click handlers and UpdateMSATableData, and UpdateMSATable can refresh every row at once from
 * a full memory image.
 */
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.ComponentModel;

namespace SELRIRA.GUI_Elements.TransceiverControls
{
    /// <summary>
    /// Interaction logic for I_OControls.xaml
    /// </summary>
    public partial class I_OControls : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Each table must hold exactly the keys 0 to 127. PopulateMemoryMap looks up every key,
        /// and a missing one throws KeyNotFoundException while the control is being constructed. In
        /// this table the key is the address itself.
        /// </summary>
        private Dictionary<int, string> MsaTableLowMemMapping = new Dictionary<int, string>
        {
            { 0, "Identifier" },
            { 1, "Revision Compliance" },
            { 2, "CLEI code present" },
            { 3, "Module State" },
            { 4, "Bank 0 flag summary" },
            { 5, "Bank 1 flag summary" },
            { 6, "Bank 2 flag summary" },
            { 7, "Bank 3 flag summary" },
            { 8, "Data Path/Module firmware fault and Module State changed flag" },
            { 9, "Latched VCC3.3/Temp Alarm and Warning" },
            { 10, "Latched AUX1/2 Alarm and Warning" },
            { 11, "Latched Vendor Defined/AUX3 Alarm and Warning" },
            { 12, "Reserved" },
            { 13, "Custom" },
            { 14, "Internally measured Temperature 1 MSB" },
            { 15, "Internally measured Temperature 1 LSB" },
            { 16, "Internally measured Supply 3.3v MSB" },
            { 17, "Internally measured Supply 3.3v LSB" },
            { 18, "Internally measured AUX1 MSB" },
            { 19, "Internally measured AUX1 LSB" },
            { 20, "Internally measured AUX2 MSB" },
            { 21, "Internally measured AUX2 LSB" },
            { 22, "Internally measured AUX3 MSB" },
            { 23, "Internally measured AUX3 LSB" },
            { 24, "Internally measured Custom MSB" },
            { 25, "Internally measured Custom LSB" },
            { 26, "Software reset" },
            { 27, "Reserved" },
            { 28, "Reserved" },
            { 29, "Custom" },
            { 30, "Custom" },
            { 31, "State Changed Mask" },
            { 32, "Voltage/Temperature Mask" },
            { 33, "AUX2/AUX1 mask" },
            { 34, "Vendor Defined/AUX3 Mask" },
            { 35, "Reserved" },
            { 36, "Custom" },
            { 37, "Reserved" },
            { 38, "Reserved" },
            { 39, "Reserved" },
            { 40, "Reserved" },
            { 41, "Reserved" },
            { 42, "Reserved" },
            { 43, "Reserved" },
            { 44, "Reserved" },
            { 45, "Reserved" },
            { 46, "Reserved" },
            { 47, "Reserved" },
            { 48, "Reserved" },
            { 49, "Reserved" },
            { 50, "Reserved" },
            { 51, "Reserved" },
            { 52, "Reserved" },
            { 53, "Reserved" },
            { 54, "Reserved" },
            { 55, "Reserved" },
            { 56, "Reserved" },
            { 57, "Reserved" },
            { 58, "Reserved" },
            { 59, "Reserved" },
            { 60, "Reserved" },
            { 61, "Reserved" },
            { 62, "Reserved" },
            { 63, "Reserved" },
            { 64, "Custom" },
            { 65, "Custom" },
            { 66, "Custom" },
            { 67, "Custom" },
            { 68, "Custom" },
            { 69, "Custom" },
            { 70, "Custom" },
            { 71, "Custom" },
            { 72, "Custom" },
            { 73, "Custom" },
            { 74, "Custom" },
            { 75, "Custom" },
            { 76, "Custom" },
            { 77, "Custom" },
            { 78, "Custom" },
            { 79, "Custom" },
            { 80, "Custom" },
            { 81, "Custom" },
            { 82, "Custom" },
            { 83, "Custom" },
            { 84, "Custom" },
            { 85, "Module Type Advertising Code" },
            { 86, "Cable Host-Media Interfaces Advertising Option" },
            { 87, "Cable Host-Media Interfaces Advertising Option" },
            { 88, "Cable Host-Media Interfaces Advertising Option" },
            { 89, "Cable Host-Media Interfaces Advertising Option" },
            { 90, "Cable Host-Media Interfaces Advertising Option" },
            { 91, "Cable Host-Media Interfaces Advertising Option" },
            { 92, "Cable Host-Media Interfaces Advertising Option" },
            { 93, "Cable Host-Media Interfaces Advertising Option" },
            { 94, "Cable Host-Media Interfaces Advertising Option" },
            { 95, "Cable Host-Media Interfaces Advertising Option" },
            { 96, "Cable Host-Media Interfaces Advertising Option" },
            { 97, "Cable Host-Media Interfaces Advertising Option" },
            { 98, "Cable Host-Media Interfaces Advertising Option" },
            { 99, "Cable Host-Media Interfaces Advertising Option" },
            { 100, "Cable Host-Media Interfaces Advertising Option" },
            { 101, "Cable Host-Media Interfaces Advertising Option" },
            { 102, "Cable Host-Media Interfaces Advertising Option" },
            { 103, "Cable Host-Media Interfaces Advertising Option" },
            { 104, "Cable Host-Media Interfaces Advertising Option" },
            { 105, "Cable Host-Media Interfaces Advertising Option" },
            { 106, "Cable Host-Media Interfaces Advertising Option" },
            { 107, "Cable Host-Media Interfaces Advertising Option" },
            { 108, "Cable Host-Media Interfaces Advertising Option" },
            { 109, "Cable Host-Media Interfaces Advertising Option" },
            { 110, "Cable Host-Media Interfaces Advertising Option" },
            { 111, "Cable Host-Media Interfaces Advertising Option" },
            { 112, "Cable Host-Media Interfaces Advertising Option" },
            { 113, "Cable Host-Media Interfaces Advertising Option" },
            { 114, "Cable Host-Media Interfaces Advertising Option" },
            { 115, "Cable Host-Media Interfaces Advertising Option" },
            { 116, "Cable Host-Media Interfaces Advertising Option" },
            { 117, "Cable Host-Media Interfaces Advertising Option" },
            { 118, "Password area " },
            { 119, "Password area " },
            { 120, "Password area " },
            { 121, "Password area " },
            { 122, "Password area " },
            { 123, "Password area " },
            { 124, "Password area " },
            { 125, "Password area " },
            { 126, "Bank Select Byte" },
            { 127, "Page Select Byte" }
        };
        /// <summary>
        /// Page 00h descriptions. As in every page table, the key is the address minus 128, so key
        /// 0 describes address 128.
        /// </summary>
        private Dictionary<int, string> MsaTablePage0Mapping = new Dictionary<int, string>
        {
            { 0, "Identifier" },
            { 1, "Vendor Name" },
            { 2, "Vendor Name" },
            { 3, "Vendor Name" },
            { 4, "Vendor Name" },
            { 5, "Vendor Name" },
            { 6, "Vendor Name" },
            { 7, "Vendor Name" },
            { 8, "Vendor Name" },
            { 9, "Vendor Name" },
            { 10, "Vendor Name" },
            { 11, "Vendor Name" },
            { 12, "Vendor Name" },
            { 13, "Vendor Name" },
            { 14, "Vendor Name" },
            { 15, "Vendor Name" },
            { 16, "Vendor Name" },
            { 17, "Vendor OUI" },
            { 18, "Vendor OUI" },
            { 19, "Vendor OUI" },
            { 20, "Vendor PN" },
            { 21, "Vendor PN" },
            { 22, "Vendor PN" },
            { 23, "Vendor PN" },
            { 24, "Vendor PN" },
            { 25, "Vendor PN" },
            { 26, "Vendor PN" },
            { 27, "Vendor PN" },
            { 28, "Vendor PN" },
            { 29, "Vendor PN" },
            { 30, "Vendor PN" },
            { 31, "Vendor PN" },
            { 32, "Vendor PN" },
            { 33, "Vendor PN" },
            { 34, "Vendor PN" },
            { 35, "Vendor PN" },
            { 36, "Vendor Rev" },
            { 37, "Vendor Rev" },
            { 38, "Vendor SN" },
            { 39, "Vendor SN" },
            { 40, "Vendor SN" },
            { 41, "Vendor SN" },
            { 42, "Vendor SN" },
            { 43, "Vendor SN" },
            { 44, "Vendor SN" },
            { 45, "Vendor SN" },
            { 46, "Vendor SN" },
            { 47, "Vendor SN" },
            { 48, "Vendor SN" },
            { 49, "Vendor SN" },
            { 50, "Vendor SN" },
            { 51, "Vendor SN" },
            { 52, "Vendor SN" },
            { 53, "Vendor SN" },
            { 54, "Date Code" },
            { 55, "Date Code" },
            { 56, "Date Code" },
            { 57, "Date Code" },
            { 58, "Date Code" },
            { 59, "Date Code" },
            { 60, "Date Code" },
            { 61, "Date Code" },
            { 62, "CLEI Code" },
            { 63, "CLEI Code" },
            { 64, "CLEI Code" },
            { 65, "CLEI Code" },
            { 66, "CLEI Code" },
            { 67, "CLEI Code" },
            { 68, "CLEI Code" },
            { 69, "CLEI Code" },
            { 70, "CLEI Code" },
            { 71, "CLEI Code" },
            { 72, "Module Power Characteristics" },
            { 73, "Module Power Characteristics" },
            { 74, "Cable assembly length" },
            { 75, "Media Connector Type" },
            { 76, "Copper Cable Attenuation" },
            { 77, "Copper Cable Attenuation" },
            { 78, "Copper Cable Attenuation" },
            { 79, "Copper Cable Attenuation" },
            { 80, "Copper Cable Attenuation" },
            { 81, "Copper Cable Attenuation" },
            { 82, "Cable Assembly Lane Information" },
            { 83, "Cable Assembly Lane Information" },
            { 84, "Media Interface Technology" },
            { 85, "Reserved" },
            { 86, "Reserved" },
            { 87, "Reserved" },
            { 88, "Reserved" },
            { 89, "Reserved" },
            { 90, "Reserved" },
            { 91, "Reserved" },
            { 92, "Reserved" },
            { 93, "Custom" },
            { 94, "Checksum" },
            { 95, "User Custom Info NV" },
            { 96, "User Custom Info NV" },
            { 97, "User Custom Info NV" },
            { 98, "User Custom Info NV" },
            { 99, "User Custom Info NV" },
            { 100, "User Custom Info NV" },
            { 101, "User Custom Info NV" },
            { 102, "User Custom Info NV" },
            { 103, "User Custom Info NV" },
            { 104, "User Custom Info NV" },
            { 105, "User Custom Info NV" },
            { 106, "User Custom Info NV" },
            { 107, "User Custom Info NV" },
            { 108, "User Custom Info NV" },
            { 109, "User Custom Info NV" },
            { 110, "User Custom Info NV" },
            { 111, "User Custom Info NV" },
            { 112, "User Custom Info NV" },
            { 113, "User Custom Info NV" },
            { 114, "User Custom Info NV" },
            { 115, "User Custom Info NV" },
            { 116, "User Custom Info NV" },
            { 117, "User Custom Info NV" },
            { 118, "User Custom Info NV" },
            { 119, "User Custom Info NV" },
            { 120, "User Custom Info NV" },
            { 121, "User Custom Info NV" },
            { 122, "User Custom Info NV" },
            { 123, "User Custom Info NV" },
            { 124, "User Custom Info NV" },
            { 125, "User Custom Info NV" },
            { 126, "User Custom Info NV" },
            { 127, "User Custom Info NV" }
        };
        /// <summary>
        /// Page 01h descriptions, keyed by address minus 128.
        /// </summary>
        private Dictionary<int, string> MsaTablePage1Mapping = new Dictionary<int, string>
        {
            { 0, "Module Hardware and Firmware major/minor revision codes" },
            { 1, "Module Hardware and Firmware major/minor revision codes" },
            { 2, "Module Hardware and Firmware major/minor revision codes" },
            { 3, "Module Hardware and Firmware major/minor revision codes" },
            { 4, "link length SMF" },
            { 5, "link length (OM5)" },
            { 6, "link length (OM4)" },
            { 7, "link length (OM3 50um)" },
            { 8, "link length (OM2 50um)" },
            { 9, "Reserved" },
            { 10, "Nominal Wavelength" },
            { 11, "Nominal Wavelength" },
            { 12, "Wavelength Tolerance" },
            { 13, "Wavelength Tolerance" },
            { 14, "Implemented Management Interface features advertising" },
            { 15, "Implemented Management Interface features advertising" },
            { 16, "Implemented Management Interface features advertising" },
            { 17, "Module Characteristics advertising" },
            { 18, "Module Characteristics advertising" },
            { 19, "Module Characteristics advertising" },
            { 20, "Module Characteristics advertising" },
            { 21, "Module Characteristics advertising" },
            { 22, "Module Characteristics advertising" },
            { 23, "Module Characteristics advertising" },
            { 24, "Module Characteristics advertising" },
            { 25, "Module Characteristics advertising" },
            { 26, "Module Characteristics advertising" },
            { 27, "Implemented Controls advertising" },
            { 28, "Implemented Controls advertising" },
            { 29, "Implemented Flags advertising" },
            { 30, "Implemented Flags advertising" },
            { 31, "Implemented Monitors advertising" },
            { 32, "Implemented Monitors advertising" },
            { 33, "Implemented Signal Integrity Controls advertising" },
            { 34, "Implemented Signal Integrity Controls advertising" },
            { 35, "Reserved" },
            { 36, "Reserved" },
            { 37, "Reserved" },
            { 38, "Reserved" },
            { 39, "Reserved" },
            { 40, "Reserved" },
            { 41, "Reserved" },
            { 42, "Reserved" },
            { 43, "Reserved" },
            { 44, "Reserved" },
            { 45, "Reserved" },
            { 46, "Reserved" },
            { 47, "Reserved" },
            { 48, "Module Media Lane Advertising" },
            { 49, "Module Media Lane Advertising" },
            { 50, "Module Media Lane Advertising" },
            { 51, "Module Media Lane Advertising" },
            { 52, "Module Media Lane Advertising" },
            { 53, "Module Media Lane Advertising" },
            { 54, "Module Media Lane Advertising" },
            { 55, "Module Media Lane Advertising" },
            { 56, "Module Media Lane Advertising" },
            { 57, "Module Media Lane Advertising" },
            { 58, "Module Media Lane Advertising" },
            { 59, "Module Media Lane Advertising" },
            { 60, "Module Media Lane Advertising" },
            { 61, "Module Media Lane Advertising" },
            { 62, "Module Media Lane Advertising" },
            { 63, "Custom" },
            { 64, "Custom" },
            { 65, "Custom" },
            { 66, "Custom" },
            { 67, "Custom" },
            { 68, "Custom" },
            { 69, "Custom" },
            { 70, "Custom" },
            { 71, "Custom" },
            { 72, "Custom" },
            { 73, "Custom" },
            { 74, "Custom" },
            { 75, "Custom" },
            { 76, "Custom" },
            { 77, "Custom" },
            { 78, "Custom" },
            { 79, "Custom" },
            { 80, "Custom" },
            { 81, "Custom" },
            { 82, "Custom" },
            { 83, "Custom" },
            { 84, "Custom" },
            { 85, "Custom" },
            { 86, "Custom" },
            { 87, "Custom" },
            { 88, "Custom" },
            { 89, "Custom" },
            { 90, "Custom" },
            { 91, "Custom" },
            { 92, "Custom" },
            { 93, "Custom" },
            { 94, "Custom" },
            { 95, "Module Host-Media Interfaces Advertising Codes" },
            { 96, "Module Host-Media Interfaces Advertising Codes" },
            { 97, "Module Host-Media Interfaces Advertising Codes" },
            { 98, "Module Host-Media Interfaces Advertising Codes" },
            { 99, "Module Host-Media Interfaces Advertising Codes" },
            { 100, "Module Host-Media Interfaces Advertising Codes" },
            { 101, "Module Host-Media Interfaces Advertising Codes" },
            { 102, "Module Host-Media Interfaces Advertising Codes" },
            { 103, "Module Host-Media Interfaces Advertising Codes" },
            { 104, "Module Host-Media Interfaces Advertising Codes" },
            { 105, "Module Host-Media Interfaces Advertising Codes" },
            { 106, "Module Host-Media Interfaces Advertising Codes" },
            { 107, "Module Host-Media Interfaces Advertising Codes" },
            { 108, "Module Host-Media Interfaces Advertising Codes" },
            { 109, "Module Host-Media Interfaces Advertising Codes" },
            { 110, "Module Host-Media Interfaces Advertising Codes" },
            { 111, "Module Host-Media Interfaces Advertising Codes" },
            { 112, "Module Host-Media Interfaces Advertising Codes" },
            { 113, "Module Host-Media Interfaces Advertising Codes" },
            { 114, "Module Host-Media Interfaces Advertising Codes" },
            { 115, "Module Host-Media Interfaces Advertising Codes" },
            { 116, "Module Host-Media Interfaces Advertising Codes" },
            { 117, "Module Host-Media Interfaces Advertising Codes" },
            { 118, "Module Host-Media Interfaces Advertising Codes" },
            { 119, "Module Host-Media Interfaces Advertising Codes" },
            { 120, "Module Host-Media Interfaces Advertising Codes" },
            { 121, "Module Host-Media Interfaces Advertising Codes" },
            { 122, "Module Host-Media Interfaces Advertising Codes" },
            { 123, "Reserved" },
            { 124, "Reserved" },
            { 125, "Reserved" },
            { 126, "Reserved" },
            { 127, "Checksum" }
        };
        /// <summary>
        /// Page 02h descriptions, keyed by address minus 128.
        /// </summary>
        private Dictionary<int, string> MsaTablePage2Mapping = new Dictionary<int, string>
        {
            { 0, "Temperature monitor high alarm threshold MSB" },
            { 1, "Temperature monitor high alarm threshold LSB" },
            { 2, "Temperature monitor low alarm threshold MSB" },
            { 3, "Temperature monitor low alarm threshold LSB" },
            { 4, "Temperature monitor high warning threshold MSB" },
            { 5, "Temperature monitor high warning threshold LSB" },
            { 6, "Temperature monitor low warning threshold MSB" },
            { 7, "Temperature monitor low warning threshold LSB" },
            { 8, "Supply 3.3-volt monitor high alarm threshold MSB" },
            { 9, "Supply 3.3-volt monitor high alarm threshold LSB" },
            { 10, "Supply 3.3-volt monitor low alarm threshold MSB" },
            { 11, "Supply 3.3-volt monitor low alarm threshold LSB" },
            { 12, "Supply 3.3-volt monitor high warning threshold MSB" },
            { 13, "Supply 3.3-volt monitor high warning threshold LSB" },
            { 14, "Supply 3.3-volt monitor low warning threshold MSB" },
            { 15, "Supply 3.3-volt monitor low warning threshold LSB" },
            { 16, "Aux 1 monitor high alarm threshold MSB" },
            { 17, "Aux 1 monitor high alarm threshold LSB" },
            { 18, "Aux 1 monitor low alarm threshold MSB" },
            { 19, "Aux 1 monitor low alarm threshold LSB" },
            { 20, "Aux 1 monitor high warning threshold MSB" },
            { 21, "Aux 1 monitor high warning threshold LSB" },
            { 22, "Aux 1 monitor low warning threshold MSB" },
            { 23, "Aux 1 monitor low warning threshold LSB" },
            { 24, "Aux 2 monitor high alarm threshold MSB" },
            { 25, "Aux 2 monitor high alarm threshold LSB" },
            { 26, "Aux 2 monitor low alarm threshold MSB" },
            { 27, "Aux 2 monitor low alarm threshold LSB" },
            { 28, "Aux 2 monitor high warning threshold MSB" },
            { 29, "Aux 2 monitor high warning threshold LSB" },
            { 30, "Aux 2 monitor low warning threshold MSB" },
            { 31, "Aux 2 monitor low warning threshold LSB" },
            { 32, "Aux 3 monitor high alarm threshold MSB" },
            { 33, "Aux 3 monitor high alarm threshold LSB" },
            { 34, "Aux 3 monitor low alarm threshold MSB" },
            { 35, "Aux 3 monitor low alarm threshold LSB" },
            { 36, "Aux 3 monitor high warning threshold MSB" },
            { 37, "Aux 3 monitor high warning threshold LSB" },
            { 38, "Aux 3 monitor low warning threshold MSB" },
            { 39, "Aux 3 monitor low warning threshold LSB" },
            { 40, "Custom monitor high alarm threshold MSB" },
            { 41, "Custom monitor high alarm threshold LSB" },
            { 42, "Custom monitor low alarm threshold MSB" },
            { 43, "Custom monitor low alarm threshold LSB" },
            { 44, "Custom monitor high warning threshold MSB" },
            { 45, "Custom monitor high warning threshold LSB" },
            { 46, "Custom monitor low warning threshold MSB" },
            { 47, "Custom monitor low warning threshold LSB" },
            { 48, "Tx optical power monitor high alarm threshold MSB" },
            { 49, "Tx optical power monitor high alarm threshold LSB" },
            { 50, "Tx optical power monitor low alarm threshold MSB" },
            { 51, "Tx optical power monitor low alarm threshold LSB" },
            { 52, "Tx optical power high warning threshold MSB" },
            { 53, "Tx optical power high warning threshold LSB" },
            { 54, "Tx optical power low warning threshold MSB" },
            { 55, "Tx optical power low warning threshold LSB" },
            { 56, "Tx bias current monitor high alarm threshold MSB" },
            { 57, "Tx bias current monitor high alarm threshold LSB" },
            { 58, "Tx bias current monitor low alarm threshold MSB" },
            { 59, "Tx bias current monitor low alarm threshold LSB" },
            { 60, "Tx bias current high warning threshold MSB" },
            { 61, "Tx bias current high warning threshold LSB" },
            { 62, "Tx bias current low warning threshold MSB" },
            { 63, "Tx bias current low warning threshold LSB" },
            { 64, "Rx optical power monitor high alarm threshold MSB" },
            { 65, "Rx optical power monitor high alarm threshold LSB" },
            { 66, "Rx optical power monitor low alarm threshold MSB" },
            { 67, "Rx optical power monitor low alarm threshold LSB" },
            { 68, "Rx optical power monitor high warning threshold MSB" },
            { 69, "Rx optical power monitor high warning threshold LSB" },
            { 70, "Rx optical power monitor low warning threshold MSB" },
            { 71, "Rx optical power monitor low warning threshold LSB" },
            { 72, "Reserved" },
            { 73, "Reserved" },
            { 74, "Reserved" },
            { 75, "Reserved" },
            { 76, "Reserved" },
            { 77, "Reserved" },
            { 78, "Reserved" },
            { 79, "Reserved" },
            { 80, "Reserved" },
            { 81, "Reserved" },
            { 82, "Reserved" },
            { 83, "Reserved" },
            { 84, "Reserved" },
            { 85, "Reserved" },
            { 86, "Reserved" },
            { 87, "Reserved" },
            { 88, "Reserved" },
            { 89, "Reserved" },
            { 90, "Reserved" },
            { 91, "Reserved" },
            { 92, "Reserved" },
            { 93, "Reserved" },
            { 94, "Reserved" },
            { 95, "Reserved" },
            { 96, "Reserved" },
            { 97, "Reserved" },
            { 98, "Reserved" },
            { 99, "Reserved" },
            { 100, "Reserved" },
            { 101, "Reserved" },
            { 102, "Customizable space" },
            { 103, "Customizable space" },
            { 104, "Customizable space" },
            { 105, "Customizable space" },
            { 106, "Customizable space" },
            { 107, "Customizable space" },
            { 108, "Customizable space" },
            { 109, "Customizable space" },
            { 110, "Customizable space" },
            { 111, "Customizable space" },
            { 112, "Customizable space" },
            { 113, "Customizable space" },
            { 114, "Customizable space" },
            { 115, "Customizable space" },
            { 116, "Customizable space" },
            { 117, "Customizable space" },
            { 118, "Customizable space" },
            { 119, "Customizable space" },
            { 120, "Customizable space" },
            { 121, "Customizable space" },
            { 122, "Customizable space" },
            { 123, "Customizable space" },
            { 124, "Customizable space" },
            { 125, "Customizable space" },
            { 126, "Customizable space" },
            { 127, "Checksum" }
        };
        /// <summary>
        /// Page 03h descriptions, keyed by address minus 128.
        /// </summary>
        private Dictionary<int, string> MsaTablePage3Mapping = new Dictionary<int, string>
        {
            { 0, "User EEPROM NVR" },
            { 1, "Thermal load mode Select" },
            { 2, "Target temperature" },
            { 3, "User EEPROM NVR" },
            { 4, "Insertion Counter MSB" },
            { 5, "Insertion Counter LSB" },
            { 6, "Cut-Off temperature" },
            { 7, "power controller 1" },
            { 8, "power controller 2" },
            { 9, "PWM controller 3" },
            { 10, "PWM controller 4" },
            { 11, "Digital state detection" },
            { 12, "Digital Control of IntL" },
            { 13, "User EEPROM NVR" },
            { 14, "User EEPROM NVR" },
            { 15, "User EEPROM NVR" },
            { 16, "User EEPROM NVR" },
            { 17, "User EEPROM NVR" },
            { 18, "User EEPROM NVR" },
            { 19, "User EEPROM NVR" },
            { 20, "User EEPROM NVR" },
            { 21, "User EEPROM NVR" },
            { 22, "User EEPROM NVR" },
            { 23, "User EEPROM NVR" },
            { 24, "Internally measured module temperature 2 MSB" },
            { 25, "Internally measured module temperature 2 LSB" },
            { 26, "Internally measured module temperature 4 MSB" },
            { 27, "Internally measured module temperature 4 LSB" },
            { 28, "User EEPROM NVR" },
            { 29, "User EEPROM NVR" },
            { 30, "User EEPROM NVR" },
            { 31, "User EEPROM NVR" },
            { 32, "User EEPROM NVR" },
            { 33, "User EEPROM NVR" },
            { 34, "User EEPROM NVR" },
            { 35, "User EEPROM NVR" },
            { 36, "User EEPROM NVR" },
            { 37, "User EEPROM NVR" },
            { 38, "User EEPROM NVR" },
            { 39, "User EEPROM NVR" },
            { 40, "User EEPROM NVR" },
            { 41, "User EEPROM NVR" },
            { 42, "User EEPROM NVR" },
            { 43, "User EEPROM NVR" },
            { 44, "User EEPROM NVR" },
            { 45, "User EEPROM NVR" },
            { 46, "User EEPROM NVR" },
            { 47, "User EEPROM NVR" },
            { 48, "User EEPROM NVR" },
            { 49, "User EEPROM NVR" },
            { 50, "User EEPROM NVR" },
            { 51, "User EEPROM NVR" },
            { 52, "User EEPROM NVR" },
            { 53, "User EEPROM NVR" },
            { 54, "User EEPROM NVR" },
            { 55, "User EEPROM NVR" },
            { 56, "User EEPROM NVR" },
            { 57, "User EEPROM NVR" },
            { 58, "User EEPROM NVR" },
            { 59, "User EEPROM NVR" },
            { 60, "User EEPROM NVR" },
            { 61, "User EEPROM NVR" },
            { 62, "User EEPROM NVR" },
            { 63, "User EEPROM NVR" },
            { 64, "User EEPROM NVR" },
            { 65, "User EEPROM NVR" },
            { 66, "User EEPROM NVR" },
            { 67, "User EEPROM NVR" },
            { 68, "User EEPROM NVR" },
            { 69, "User EEPROM NVR" },
            { 70, "User EEPROM NVR" },
            { 71, "User EEPROM NVR" },
            { 72, "User EEPROM NVR" },
            { 73, "User EEPROM NVR" },
            { 74, "User EEPROM NVR" },
            { 75, "User EEPROM NVR" },
            { 76, "User EEPROM NVR" },
            { 77, "User EEPROM NVR" },
            { 78, "User EEPROM NVR" },
            { 79, "User EEPROM NVR" },
            { 80, "User EEPROM NVR" },
            { 81, "User EEPROM NVR" },
            { 82, "User EEPROM NVR" },
            { 83, "User EEPROM NVR" },
            { 84, "User EEPROM NVR" },
            { 85, "User EEPROM NVR" },
            { 86, "User EEPROM NVR" },
            { 87, "User EEPROM NVR" },
            { 88, "User EEPROM NVR" },
            { 89, "User EEPROM NVR" },
            { 90, "User EEPROM NVR" },
            { 91, "User EEPROM NVR" },
            { 92, "User EEPROM NVR" },
            { 93, "User EEPROM NVR" },
            { 94, "User EEPROM NVR" },
            { 95, "User EEPROM NVR" },
            { 96, "User EEPROM NVR" },
            { 97, "User EEPROM NVR" },
            { 98, "User EEPROM NVR" },
            { 99, "User EEPROM NVR" },
            { 100, "User EEPROM NVR" },
            { 101, "User EEPROM NVR" },
            { 102, "User EEPROM NVR" },
            { 103, "User EEPROM NVR" },
            { 104, "User EEPROM NVR" },
            { 105, "User EEPROM NVR" },
            { 106, "User EEPROM NVR" },
            { 107, "User EEPROM NVR" },
            { 108, "User EEPROM NVR" },
            { 109, "User EEPROM NVR" },
            { 110, "User EEPROM NVR" },
            { 111, "User EEPROM NVR" },
            { 112, "User EEPROM NVR" },
            { 113, "User EEPROM NVR" },
            { 114, "User EEPROM NVR" },
            { 115, "User EEPROM NVR" },
            { 116, "User EEPROM NVR" },
            { 117, "User EEPROM NVR" },
            { 118, "User EEPROM NVR" },
            { 119, "User EEPROM NVR" },
            { 120, "User EEPROM NVR" },
            { 121, "User EEPROM NVR" },
            { 122, "User EEPROM NVR" },
            { 123, "User EEPROM NVR" },
            { 124, "User EEPROM NVR" },
            { 125, "User EEPROM NVR" },
            { 126, "User EEPROM NVR" },
            { 127, "User EEPROM NVR" }
        };
        /// <summary>
        /// Page 10h (16) descriptions, keyed by address minus 128.
        /// </summary>
        private Dictionary<int, string> MsaTablePage16Mapping = new Dictionary<int, string>
        {
            { 0, "Data Path" },
            { 1, "Tx Input Polarity Flip" },
            { 2, "Tx Output Disable" },
            { 3, "Tx Squelch Disable" },
            { 4, "Tx Force Squelch" },
            { 5, "Tx Flag Squelch" },
            { 6, "Tx Input Equalization Adaptation Freeze" },
            { 7, "Tx Input Equalization Adaptation Store" },
            { 8, "Tx Input Equalization Adaptation Store" },
            { 9, "Rx Output Polarity Flip" },
            { 10, "Rx Output Disable" },
            { 11, "Rx Squelch Disable" },
            { 12, "Rx Flag Squelch" },
            { 13, "Reserved" },
            { 14, "Reserved" },
            { 15, "Staged Set 0 Apply Data Init" },
            { 16, "Staged Set 0 Apply Immediate" },
            { 17, "Set 0 Application Select Controls Lane1" },
            { 18, "Set 0 Application Select Controls Lane2" },
            { 19, "Set 0 Application Select Controls Lane3" },
            { 20, "Set 0 Application Select Controls Lane4" },
            { 21, "Set 0 Application Select Controls Lane5" },
            { 22, "Set 0 Application Select Controls Lane6" },
            { 23, "Set 0 Application Select Controls Lane7" },
            { 24, "Set 0 Application Select Controls Lane8" },
            { 25, "Staged Set 0 Tx Adaptive Input Equalization Enable" },
            { 26, "Staged Set 0 Tx Adaptive Input Equalization Recall" },
            { 27, "Staged Set 0 Tx Adaptive Input Equalization Recall" },
            { 28, "Staged Set 0 Tx Input Equalization Control" },
            { 29, "Staged Set 0 Tx Input Equalization Control" },
            { 30, "Staged Set 0 Tx Input Equalization Control" },
            { 31, "Staged Set 0 Tx Input Equalization Control" },
            { 32, "Staged Set 0 Tx CDR Bypass Control" },
            { 33, "Staged Set 0 Rx CDR Bypass Control" },
            { 34, "Staged Set 0 Rx Output Equalization Pre-Tap" },
            { 35, "Staged Set 0 Rx Output Equalization Pre-Tap" },
            { 36, "Staged Set 0 Rx Output Equalization Pre-Tap" },
            { 37, "Staged Set 0 Rx Output Equalization Pre-Tap" },
            { 38, "Staged Set 0 Rx Output Equalization Post-Tap" },
            { 39, "Staged Set 0 Rx Output Equalization Post-Tap" },
            { 40, "Staged Set 0 Rx Output Equalization Post-Tap" },
            { 41, "Staged Set 0 Rx Output Equalization Post-Tap" },
            { 42, "Staged Set 0 Rx Output Amplitude Control" },
            { 43, "Staged Set 0 Rx Output Amplitude Control" },
            { 44, "Staged Set 0 Rx Output Amplitude Control" },
            { 45, "Staged Set 0 Rx Output Amplitude Control" },
            { 46, "Reserved" },
            { 47, "Reserved" },
            { 48, "Reserved" },
            { 49, "Reserved" },
            { 50, "Staged Set 1 Apply Data Init" },
            { 51, "Staged Set 1 Apply Immediate" },
            { 52, "Set 1 Application Select Controls Lane1" },
            { 53, "Set 1 Application Select Controls Lane2" },
            { 54, "Set 1 Application Select Controls Lane3" },
            { 55, "Set 1 Application Select Controls Lane4" },
            { 56, "Set 1 Application Select Controls Lane5" },
            { 57, "Set 1 Application Select Controls Lane6" },
            { 58, "Set 1 Application Select Controls Lane7" },
            { 59, "Set 1 Application Select Controls Lane8" },
            { 60, "Staged Set 1 Tx Adaptive Input Equalization Enable" },
            { 61, "Staged Set 1 Tx Adaptive Input Equalization Recall" },
            { 62, "Staged Set 1 Tx Adaptive Input Equalization Recall" },
            { 63, "Staged Set 1 Tx Input Equalization Control" },
            { 64, "Staged Set 1 Tx Input Equalization Control" },
            { 65, "Staged Set 1 Tx Input Equalization Control" },
            { 66, "Staged Set 1 Tx Input Equalization Control" },
            { 67, "Staged Set 1 Tx CDR Bypass Control" },
            { 68, "Staged Set 1 Rx CDR Bypass Control" },
            { 69, "Staged Set 1 Rx Output Equalization Pre-Tap" },
            { 70, "Staged Set 1 Rx Output Equalization Pre-Tap" },
            { 71, "Staged Set 1 Rx Output Equalization Pre-Tap" },
            { 72, "Staged Set 1 Rx Output Equalization Pre-Tap" },
            { 73, "Staged Set 1 Rx Output Equalization Post-Tap" },
            { 74, "Staged Set 1 Rx Output Equalization Post-Tap" },
            { 75, "Staged Set 1 Rx Output Equalization Post-Tap" },
            { 76, "Staged Set 1 Rx Output Equalization Post-Tap" },
            { 77, "Staged Set 1 Rx Output Amplitude Control" },
            { 78, "Staged Set 1 Rx Output Amplitude Control" },
            { 79, "Staged Set 1 Rx Output Amplitude Control" },
            { 80, "Staged Set 1 Rx Output Amplitude Control" },
            { 81, "Reserved" },
            { 82, "Reserved" },
            { 83, "Reserved" },
            { 84, "Reserved" },
            { 85, "State Change flag mask" },
            { 86, "Tx Fault flag mask" },
            { 87, "Tx LOS flag mask" },
            { 88, "Tx CDR LOL flag mask" },
            { 89, "Tx Adaptive Eq Fault flag mask " },
            { 90, "Tx Power High alarm flag mask" },
            { 91, "Tx Power Low alarm flag mask" },
            { 92, "Tx Power High  Warning flag mask" },
            { 93, "Tx Power Low  Warning flag mask" },
            { 94, "Tx Bias High Alarm flag mask" },
            { 95, "Tx Bias Low Alarm flag mask" },
            { 96, "Tx Bias High Warning flag mask" },
            { 97, "Tx Bias Low Warning flag mask" },
            { 98, "Rx LOS flag mask" },
            { 99, "Rx CDR LOL flag mask" },
            { 100, "Rx Power High alarm flag mask" },
            { 101, "Rx Power Low alarm flag mask" },
            { 102, "Rx Power High  Warning flag mask" },
            { 103, "Rx Power Low  Warning flag mask" },
            { 104, "Reserved" },
            { 105, "Reserved" },
            { 106, "Reserved" },
            { 107, "Reserved" },
            { 108, "Reserved" },
            { 109, "Reserved" },
            { 110, "Reserved" },
            { 111, "Reserved" },
            { 112, "Custom" },
            { 113, "Custom" },
            { 114, "Custom" },
            { 115, "Custom" },
            { 116, "Custom" },
            { 117, "Custom" },
            { 118, "Custom" },
            { 119, "Custom" },
            { 120, "Custom" },
            { 121, "Custom" },
            { 122, "Custom" },
            { 123, "Custom" },
            { 124, "Custom" },
            { 125, "Custom" },
            { 126, "Custom" },
            { 127, "Custom" }
        };
        /// <summary>
        /// Page 11h (17) descriptions, keyed by address minus 128.
        /// </summary>
        private Dictionary<int, string> MsaTablePage17Mapping = new Dictionary<int, string>
        {
            { 0, "Datapath State Encoding" },
            { 1, "Datapath State Encoding" },
            { 2, "Datapath State Encoding" },
            { 3, "Datapath State Encoding" },
            { 4, "Reserved" },
            { 5, "Reserved" },
            { 6, "Latched Data Path State Changed flag" },
            { 7, "Latched Tx Fault flag" },
            { 8, "Latched Tx LOS flag" },
            { 9, "Latched Tx CDR LOL flag" },
            { 10, "Latched Tx Adaptive Input Eq. Fault" },
            { 11, "Tx output power High Alarm" },
            { 12, "Tx output power Low Alarm" },
            { 13, "Tx output power High Warning" },
            { 14, "Tx output power Low Warning" },
            { 15, "Tx Bias High Alarm" },
            { 16, "Tx Bias Low Alarm" },
            { 17, "Tx Bias High Warning" },
            { 18, "Tx Bias Low Warning" },
            { 19, "Latched Rx LOS flag" },
            { 20, "Latched Rx CDR LOL flag" },
            { 21, "Rx input power High Alarm" },
            { 22, "Rx input power Low Alarm" },
            { 23, "Rx input power High Warning" },
            { 24, "Rx input power Low Warning" },
            { 25, "Reserved" },
            { 26, "Tx1 Power MSB" },
            { 27, "Tx1 Power LSB" },
            { 28, "Tx2 Power MSB" },
            { 29, "Tx2 Power LSB" },
            { 30, "Tx3 Power MSB" },
            { 31, "Tx3 Power LSB" },
            { 32, "Tx4 Power MSB" },
            { 33, "Tx4 Power LSB" },
            { 34, "Tx5 Power MSB" },
            { 35, "Tx5 Power LSB" },
            { 36, "Tx6 Power MSB" },
            { 37, "Tx6 Power LSB" },
            { 38, "Tx7 Power MSB" },
            { 39, "Tx7 Power LSB" },
            { 40, "Tx8 Power MSB" },
            { 41, "Tx8 Power LSB" },
            { 42, "Tx1 Bias MSB" },
            { 43, "Tx1 Bias LSB" },
            { 44, "Tx2 Bias MSB" },
            { 45, "Tx2 Bias LSB" },
            { 46, "Tx3 Bias MSB" },
            { 47, "Tx3 Bias LSB" },
            { 48, "Tx4 Bias MSB" },
            { 49, "Tx4 Bias LSB" },
            { 50, "Tx5 Bias MSB" },
            { 51, "Tx5 Bias LSB" },
            { 52, "Tx6 Bias MSB" },
            { 53, "Tx6 Bias LSB" },
            { 54, "Tx7 Bias MSB" },
            { 55, "Tx7 Bias LSB" },
            { 56, "Tx8 Bias MSB" },
            { 57, "Tx8 Bias LSB" },
            { 58, "Rx1 Power MSB" },
            { 59, "Rx1 Power LSB" },
            { 60, "Rx2 Power MSB" },
            { 61, "Rx2 Power LSB" },
            { 62, "Rx3 Power MSB" },
            { 63, "Rx3 Power LSB" },
            { 64, "Rx4 Power MSB" },
            { 65, "Rx4 Power LSB" },
            { 66, "Rx5 Power MSB" },
            { 67, "Rx5 Power LSB" },
            { 68, "Rx6 Power MSB" },
            { 69, "Rx6 Power LSB" },
            { 70, "Rx7 Power MSB" },
            { 71, "Rx7 Power LSB" },
            { 72, "Rx8 Power MSB" },
            { 73, "Rx8 Power LSB" },
            { 74, "Configuration Error Code" },
            { 75, "Configuration Error Code" },
            { 76, "Configuration Error Code" },
            { 77, "Configuration Error Code" },
            { 78, "Active Set Lane 1 settings" },
            { 79, "Active Set Lane 2 settings" },
            { 80, "Active Set Lane 3 settings" },
            { 81, "Active Set Lane 4 settings" },
            { 82, "Active Set Lane 5 settings" },
            { 83, "Active Set Lane 6 settings" },
            { 84, "Active Set Lane 7 settings" },
            { 85, "Active Set Lane 8 settings" },
            { 86, "Active Set Tx Adaptive Input Eq Enable" },
            { 87, "Active Set Tx Adaptive Input Eq Recall" },
            { 88, "Active Set Tx Adaptive Input Eq Recall" },
            { 89, "Active Set Tx Input Eq Control" },
            { 90, "Active Set Tx Input Eq Control" },
            { 91, "Active Set Tx Input Eq Control" },
            { 92, "Active Set Tx Input Eq Control" },
            { 93, "Active Set Tx CDR Control" },
            { 94, "Active Set Rx CDR Control" },
            { 95, "Rx output equalization pre-cursor" },
            { 96, "Rx output equalization pre-cursor" },
            { 97, "Rx output equalization pre-cursor" },
            { 98, "Rx output equalization pre-cursor" },
            { 99, "Rx output equalization post-cursor" },
            { 100, "Rx output equalization post-cursor" },
            { 101, "Rx output equalization post-cursor" },
            { 102, "Rx output equalization post-cursor" },
            { 103, "Rx output amplitude encoding" },
            { 104, "Rx output amplitude encoding" },
            { 105, "Rx output amplitude encoding" },
            { 106, "Rx output amplitude encoding" },
            { 107, "Reserved" },
            { 108, "Reserved" },
            { 109, "Reserved" },
            { 110, "Reserved" },
            { 111, "Reserved" },
            { 112, "Module TX media lane 1 mapping" },
            { 113, "Module TX media lane 2 mapping" },
            { 114, "Module TX media lane 3 mapping" },
            { 115, "Module TX media lane 4 mapping" },
            { 116, "Module TX media lane 5 mapping" },
            { 117, "Module TX media lane 6 mapping" },
            { 118, "Module TX media lane 7 mapping" },
            { 119, "Module TX media lane 8 mapping" },
            { 120, "Module RX media lane 1 mapping" },
            { 121, "Module RX media lane 2 mapping" },
            { 122, "Module RX media lane 3 mapping" },
            { 123, "Module RX media lane 4 mapping" },
            { 124, "Module RX media lane 5 mapping" },
            { 125, "Module RX media lane 6 mapping" },
            { 126, "Module RX media lane 7 mapping" },
            { 127, "Module RX media lane 8 mapping" }
        };
        /// <summary>
        /// The control does no I/O itself. A read is done by whoever subscribes to OnReadPressed.
        /// address is 0 to 127 for low memory and 128 to 255 for a page, as the click handlers
        /// enforce. pageSelected is the PageNumber value, and data has one element.
        /// </summary>
        public delegate void OnTransceiverReadEventHandler(ushort address, ushort pageSelected, ushort bank, ushort[] data);
        /// <summary>
        /// Raised at most once per Read click, and only after the address checks pass and
        /// PageNumber has been set. A click that fails a check shows a message and raises nothing,
        /// so a handler never sees an out-of-range address.
        /// </summary>
        public event OnTransceiverReadEventHandler OnReadPressed;

        /// <summary>
        /// Same argument rules as a read. dataVal holds the single value parsed from txt_data.
        /// </summary>
        public delegate void OnTransceiverWriteEventHandler(ushort address, ushort pageSelected, ushort bank, ushort[] dataVal);
        /// <summary>
        /// Raised at most once per Write click, after the same checks as a read plus the two
        /// empty-text checks. The handler gets the same array that UpdateMSATableData shows
        /// afterwards.
        /// </summary>
        public event OnTransceiverWriteEventHandler OnWritePressed;
        /// <summary>
        /// Holds the enum's default value until a click handler sets PageNumber.
        /// </summary>
        PAGE page_ = new PAGE();
        /// <summary>
        /// Backing field for AddressValue. It starts at 0 and changes only when txt_address_KeyUp
        /// parses a value, so it can lag behind what the address box shows.
        /// </summary>
        byte addressValue_;
        /// <summary>
        /// Backing field for DataValue. It stays null until something assigns DataValue.
        /// </summary>
        string dataValue_;

        /// <summary>
        /// The INotifyPropertyChanged event. Among the properties here, only the DataValue setter
        /// raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for one property name. When nothing has subscribed, the null test
        /// turns the call into a no-op rather than a NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Construction does no device I/O. The value columns stay empty until a button click or a
        /// call to UpdateMSATable fills them.
        /// </summary>
        public I_OControls()
        {
            // InitializeComponent creates MemoryMapGrid, so it has to run before PopulateMemoryMap
            // fills it.
            InitializeComponent();
            // PopulateMemoryMap adds rows and children without clearing the grid, so it must run
            // only once. A second call would append another full set and double Children.Count,
            // which UpdateMSATable uses as its loop bound.
            PopulateMemoryMap();
            // Set after the map is built. The control itself is the binding source.
            this.DataContext = this;
        }

        /// <summary>
        /// Converts ComboBox item selected to actual PAGE enum values.
        /// </summary>
        public ushort PageNumber
        {
            // The branch is chosen from the combo index, not from page_. page_ only feeds the
            // subtract-one branch. Any index without a matching case yields 0.
            get
            {
                // 0 is the result for TABLE_B_00_16, for the default case and for any value that
                // reaches no assignment.
                ushort val = 0;
                // SelectedIndex is cast straight to PAGE, so which case runs depends on PAGE's
                // numeric values lining up with the order of the combo items. Reordering either
                // one changes the page number the events receive.
                switch ((PAGE)cb_pages.SelectedIndex)
                {
                    // These three labels have no statements of their own, so they share the
                    // subtract-one statement of the case that follows them.
                    case PAGE.TABLE_B_01_160:
                    case PAGE.TABLE_B_02_160:
                    case PAGE.TABLE_B_03_160:
                    // After a click handler has set PageNumber, page_ equals the combo index, so
                    // index 3 gives 2.
                    case PAGE.TABLE_B_A0_160: val = (ushort)((int)page_ - 1); break;
                    // Pages 10h and 11h come out as their page numbers, 16 and 17, rather than
                    // being derived from the index.
                    case PAGE.TABLE_B_10_160: val = 16; break;
                    // Page 11h has a fixed result, like page 10h, so it does not depend on page_
                    // at all.
                    case PAGE.TABLE_B_11_160: val = 17; break;
                    // TABLE_B_00_16 has its own empty case, which gives the same 0 as default.
                    case PAGE.TABLE_B_00_16: break;
                    // This also catches an index of -1, which is what SelectedIndex holds with
                    // nothing selected, unless PAGE defines a member with that value.
                    default: break;
                }
                // The result is a page number, not a combo index, and it is what both events
                // receive as pageSelected.
                return val;
            }
            // Only the click handlers assign this, each time just before it raises its event, so
            // page_ holds the index from the last accepted click.
            set
            {
                // Stores the raw combo index cast to PAGE. The getter does the conversion.
                page_ = (PAGE)value;
            }
        }

        /// <summary>
        /// Written by txt_address_KeyUp. Both click handlers read it for the range checks and the
        /// event argument, and UpdateMSATableData reads it to choose the row.
        /// </summary>
        public byte AddressValue
        {
            // A plain getter with no parsing. It returns whatever the last successful KeyUp parse
            // stored.
            get { return addressValue_; }
            set { addressValue_ = value; }
        }

        /// <summary>
        /// The setter raises PropertyChanged so that bindings to DataValue refresh. AddressValue
        /// raises nothing.
        /// </summary>
        public string DataValue
        {
            get { return dataValue_; }
            set
            {
                dataValue_ = value;
                // This fires even when the new value equals the old one, so bindings refresh on
                // every assignment.
                OnPropertyChanged("DataValue");
            }
        }

        /// <summary>
        /// Filters invalid textbox characters except HEX
        /// </summary>
        private void txt_data_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Shared by txt_data and txt_bank. Setting Handled drops the typed text before it
            // reaches the box.
            string data = e.Text;
            // IsMatch passes if any character matches, which is enough for the usual one-character
            // input.
            Regex regex = new Regex("[a-fA-F0-9]");
            // Both upper- and lower-case hex digits are let through, which matches the
            // NumberStyles.HexNumber parses in txt_data_KeyUp and btn_write_Click, since those
            // accept either case.
            if (!regex.IsMatch(data))
            {
                // Marking the event handled stops the TextBox from inserting the text. Keys such
                // as Backspace and Delete raise no text input, so editing still works.
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// KeyUp fires for every key released, including Backspace and Delete, so AddressValue also
        /// follows deletions. Deleting "30" down to "3" sets 3, and deleting the last digit leaves
        /// 3 in place because empty text throws.
        /// </summary>
        private void txt_address_KeyUp(object sender, KeyEventArgs e)
        {
            // 255 lets the whole byte range through. Whether an address fits low memory or a page
            // is decided later, in the click handlers.
            int limit = 255;
            // If the text is empty or above 255, ParseByte throws OverflowException and
            // AddressValue keeps its previous value. Typing 3, 0, 0 sets it to 3, then 30, and
            // leaves it at 30.
            try { AddressValue = ParseByte(txt_address.Text, (byte)limit); }
            catch (Exception ex) when (ex is OverflowException || ex is FormatException) { return; }
        }

        /// <summary>
        /// Converts the data to its base 10 value.
        /// </summary>
        private void txt_data_KeyUp(object sender, KeyEventArgs e)
        {
            // The same full-byte limit as the address box. btn_write_Click parses txt_data again
            // on its own and allows values up to FFFF, so this limit does not bind a write.
            int limit = 255;
            // Both the hex parse and ParseByte can throw, and the filter below catches either
            // exception. Text such as "G" gives FormatException, and nine or more hex digits
            // overflow Int32 and give OverflowException.
            try
            {
                // Hex text is turned into decimal text for ParseByte: "1F" becomes "31" and then
                // 31. Empty text counts as 0. "1FF" becomes 511, fails the range test, and the
                // exception is caught.
                string val = Int32.Parse(txt_data.Text == "" ? "0" : txt_data.Text, System.Globalization.NumberStyles.HexNumber).ToString();
                byte b = ParseByte(val, (byte)limit);
            }
            catch (Exception ex) when (ex is OverflowException || ex is FormatException) { return; }
        }

        /// <summary>
        /// Unlike txt_data and txt_bank, this box takes decimal digits only, because ParseByte
        /// reads the text with Convert.ToByte.
        /// </summary>
        private void txt_address_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int num = 0;
            // Only text that parses as an int gets through, so typed input is limited to digits,
            // matching the decimal parse in ParseByte.
            e.Handled = !int.TryParse(e.Text, out num);
        }

        /// <summary>
        /// Reads the bank, checks the address text, checks AddressValue against the selected page,
        /// sets PageNumber, raises OnReadPressed with a buffer, and then shows element 0 of that
        /// buffer in the grid.
        /// </summary>
        private void btn_read_Click(object sender, RoutedEventArgs e)
        {
            // One-element buffer handed to the read event.
            ushort[] dataVal = new ushort[1];
            // The bank is read as decimal, and empty text means bank 0.
            ushort bank = txt_bank.Text != "" ? Convert.ToUInt16(txt_bank.Text) : Convert.ToUInt16(0);
            // Clearing the box leaves AddressValue at its last parsed value (see
            // txt_address_KeyUp), so without this test a read would go to that earlier address.
            // The bank has already been converted above, so a bank conversion error surfaces
            // before this message.
            if (txt_address.Text == "")
            {
                // After the message the method returns, so no event is raised and the grid is left
                // as it was.
                MessageBoxUserControl.Show("Please enter a valid register address!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // The value checked and sent is AddressValue, not the text box. AddressValue holds the
            // last number txt_address_KeyUp could parse, so the empty-text test above is the only
            // check made on the box itself.
            if ((cb_pages.SelectedIndex == 0 && AddressValue > 127))
            {
                // Index 0 is the Lower Memory selection, whose rows cover 0 to 127 only. For
                // example, address 200 stops here, while address 100 continues and later fills
                // child 101.
                MessageBoxUserControl.Show("Address should be less than 128 for a low memory read.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // | binds tighter than &&, so this reads: a page is selected and the address is
            // outside 128 to 255. Low memory addresses are checked by the test above.
            if ((cb_pages.SelectedIndex != 0 && AddressValue < 128 | AddressValue > 255))
            {
                // For example, with Page 01h selected, address 100 stops here, while address 200
                // continues and later fills child 329 (200 + 128 + 1).
                MessageBoxUserControl.Show("Address should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // This must come before the event call. The subtract-one branch of the PageNumber
            // getter reads page_, and this assignment sets it.
            PageNumber = (ushort)cb_pages.SelectedIndex;
            // The array is shared with the handler, so whatever the handler leaves in element 0 is
            // what UpdateMSATableData shows. With no subscriber, element 0 keeps its initial 0 and
            // the row reads 00.
            if (OnReadPressed != null)
                OnReadPressed(AddressValue, PageNumber, bank, dataVal);

            // dataVal holds whatever the handler left in it, and AddressValue and cb_pages still
            // hold the values of this request, which UpdateMSATableData uses to find the row.
            UpdateMSATableData(dataVal);
        }

        /// <summary>
        /// Follows the same order of checks as btn_read_Click. It also requires data text and
        /// parses it as hex, and it shows the value it sent instead of a read result.
        /// </summary>
        private void btn_write_Click(object sender, RoutedEventArgs e)
        {
            // Stops the write when the address box is empty, for the same reason as in a read:
            // AddressValue could still hold an earlier address.
            if (txt_address.Text == "")
            {
                MessageBoxUserControl.Show("Please enter a valid register address!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }
            // This check guards the parse two lines down. Int32.Parse on empty text throws
            // FormatException, and unlike txt_data_KeyUp, nothing here turns empty text into 0. It
            // runs before the range checks, so empty data is reported even when the address is
            // also out of range.
            if (txt_data.Text == "")
            {
                MessageBoxUserControl.Show("Please enter a valid value!", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // The data is hex, so "1F" sends 31. It is held in a ushort, so values up to FFFF pass
            // this line.
            ushort[] dataVal = new ushort[] { Convert.ToUInt16(Int32.Parse(txt_data.Text, System.Globalization.NumberStyles.HexNumber)) };
            // The bank is read as decimal, and empty text means bank 0.
            ushort bank = txt_bank.Text != "" ? Convert.ToUInt16(txt_bank.Text) : Convert.ToUInt16(0);
            // The same range rule as a read: Lower Memory takes 0 to 127 and any page takes 128 to
            // 255. By this point the data and bank have already been parsed.
            if ((cb_pages.SelectedIndex == 0 && AddressValue > 127))
            {
                MessageBoxUserControl.Show("Address should be less than 128 for a low memory write.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // For example, Page 10h with address 130 passes both checks and maps to child 643 in
            // the grid.
            if ((cb_pages.SelectedIndex != 0 && AddressValue < 128 | AddressValue > 255))
            {
                MessageBoxUserControl.Show("Address should be between 128 and 255.", "ThunderBERT", MessageBoxUserControl.MESSAGEBUTTONS.ONE);
                return;
            }

            // This is set only after every check has passed, so a rejected write leaves page_
            // unchanged.
            PageNumber = (ushort)cb_pages.SelectedIndex;
            // With no subscriber nothing reaches the module, but the grid below is still updated
            // with the value.
            if (OnWritePressed != null)
                OnWritePressed(AddressValue, PageNumber, bank, dataVal);

            // Shows the value that was sent, not a value read back from the module.
            UpdateMSATableData(dataVal);
        }

        /// <summary>
        /// Parses decimal text into a byte no greater than limit. Empty text raises
        /// OverflowException, the same exception Convert.ToByte raises above 255, so one catch in
        /// the KeyUp handlers covers both cases. Text that is not a number raises FormatException,
        /// which those handlers also catch.
        /// </summary>
        private byte ParseByte(string value, byte limit = 255)
        {
            // Examples: "" throws here, "42" returns 42, "300" makes Convert.ToByte throw
            // OverflowException, and "abc" makes it throw FormatException.
            if (value.Equals(string.Empty))
                throw new OverflowException();
            // Convert.ToByte parses decimal text, so hex letters give FormatException. That is why
            // txt_data_KeyUp converts the hex text to decimal text before calling this method.
            byte val = Convert.ToByte(value);
            // This matters only for a limit below 255. For example, with limit 127 the text "200"
            // parses and is then rejected here.
            if (val > limit)
                throw new OverflowException();
            return val;
        }

        /// <summary>
        /// Initializes the memory map
        /// </summary>
        private void PopulateMemoryMap()
        {
            // Builds 897 grid rows: the header at row 0, then seven blocks of 128 in combo order
            // (low memory, then pages 00h, 01h, 02h, 03h, 10h, 11h). Each row's child index equals
            // its row number, and UpdateMSATableData and UpdateMSATable rely on that. The header
            // is added first so that it is child 0.
            MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            // The five labels name the columns that the data rows fill: address, hex, decimal,
            // character and description.
            MSATableContent mmHeader = new MSATableContent()
            {
                LabelContent1 = "Address",
                LabelContent2 = "Data (hex)",
                LabelContent3 = "Data (dec)",
                LabelContent4 = "Data (ascii)",
                LabelContent5 = "Description",
                IsTitle = true,
            };
            Grid.SetRow(mmHeader, 0);
            MemoryMapGrid.Children.Add(mmHeader);

            // Low memory rows: position i goes in row i + 1 and child i + 1.
            for (int i = 0; i < 128; i++)
            {
                MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // Only the address and description columns are set here. The three value columns
                // stay empty until UpdateMSATableData or UpdateMSATable writes them.
                MSATableContent mmData = new MSATableContent()
                {
                    LabelContent1 = string.Format("LowMem {0}", i),
                    LabelContent5 = MsaTableLowMemMapping[i],
                };
                // Example: i = 0 goes to row 1 labelled "LowMem 0" with key 0, and i = 127 goes to
                // row 128, the "Page Select Byte" entry.
                Grid.SetRow(mmData, i + 1);
                MemoryMapGrid.Children.Add(mmData);
            }

            // The page tables are keyed 0 to 127, so each block subtracts its own start position
            // for the lookup. The address column shows 128 to 255 for every page. Example:
            // position 300 in the Page 1 block is labelled 172 and uses key 44.
            for (int i = 128; i < 256; i++)
            {
                MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // In the Page 00h block, positions 128 to 255 equal the addresses themselves, so
                // the label is i unchanged and only the key subtracts 128.
                MSATableContent mmData = new MSATableContent()
                {
                    LabelContent1 = string.Format("Page 0 {0}", i),
                    LabelContent5 = MsaTablePage0Mapping[i - 128],
                };
                // Example: i = 128 goes to row 129, labelled "Page 0 128", with key 0, which is
                // "Identifier".
                Grid.SetRow(mmData, i + 1);
                MemoryMapGrid.Children.Add(mmData);
            }

            for (int i = 256; i < 384; i++)
            {
                MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // In the Page 01h block, subtracting 128 turns positions 256 to 383 back into
                // addresses 128 to 255, and subtracting 256 gives the key.
                MSATableContent mmData = new MSATableContent()
                {
                    LabelContent1 = string.Format("Page 1 {0}", i - 128),
                    LabelContent5 = MsaTablePage1Mapping[i - 256],
                };
                // Example: i = 256 goes to row 257, labelled "Page 1 128", with key 0.
                Grid.SetRow(mmData, i + 1);
                MemoryMapGrid.Children.Add(mmData);
            }

            for (int i = 384; i < 512; i++)
            {
                MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // In the Page 02h block, positions 384 to 511 give the address by subtracting 256
                // and the key by subtracting 384.
                MSATableContent mmData = new MSATableContent()
                {
                    LabelContent1 = string.Format("Page 2 {0}", i - 256),
                    LabelContent5 = MsaTablePage2Mapping[i - 384],
                };
                // Example: i = 386 goes to row 387, labelled "Page 2 130", with key 2,
                // "Temperature monitor low alarm threshold MSB", which is the row
                // UpdateMSATableData finds for Page 02h address 130.
                Grid.SetRow(mmData, i + 1);
                MemoryMapGrid.Children.Add(mmData);
            }

            for (int i = 512; i < 640; i++)
            {
                MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // In the Page 03h block, positions 512 to 639 give the address by subtracting 384
                // and the key by subtracting 512.
                MSATableContent mmData = new MSATableContent()
                {
                    LabelContent1 = string.Format("Page 3 {0}", i - 384),
                    LabelContent5 = MsaTablePage3Mapping[i - 512],
                };
                // Example: i = 639 goes to row 640, labelled "Page 3 255", with key 127.
                Grid.SetRow(mmData, i + 1);
                MemoryMapGrid.Children.Add(mmData);
            }

            for (int i = 640; i < 768; i++)
            {
                MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // In the Page 10h block, positions 640 to 767 give the address by subtracting 512
                // and the key by subtracting 640.
                MSATableContent mmData = new MSATableContent()
                {
                    LabelContent1 = string.Format("Page 16(10h) {0}", i - 512),
                    LabelContent5 = MsaTablePage16Mapping[i - 640],
                };
                // Example: i = 642 goes to row 643, labelled "Page 16(10h) 130", with key 2, "Tx
                // Output Disable".
                Grid.SetRow(mmData, i + 1);
                MemoryMapGrid.Children.Add(mmData);
            }

            for (int i = 768; i < 896; i++)
            {
                MemoryMapGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // The Page 11h block is the last one, covering positions 768 to 895. The address
                // comes from subtracting 640 and the key from subtracting 768.
                MSATableContent mmData = new MSATableContent()
                {
                    LabelContent1 = string.Format("Page 17(11h) {0}", i - 640),
                    LabelContent5 = MsaTablePage17Mapping[i - 768],
                };
                // Example: i = 895 goes to row 896, the last row of the grid, labelled "Page
                // 17(11h) 255", with key 127.
                Grid.SetRow(mmData, i + 1);
                MemoryMapGrid.Children.Add(mmData);
            }
        }

        /// <summary>
        /// Shows one value in the row picked by the current AddressValue and combo selection. Both
        /// must still match the request that produced dataVal.
        /// </summary>
        public void UpdateMSATableData(ushort[] dataVal)
        {
            // The row comes from AddressValue rather than from a parameter, and dataVal supplies
            // only the value to show.
            int index = (int)AddressValue;
            // Addresses 0 to 127 go straight to the low memory rows, whatever page is selected.
            // The click handlers only let such addresses through with Lower Memory selected.
            if (index > 127)
            {
                // Turns a page address (128 to 255) into a map position by adding the offset of
                // that page's block. The offsets follow the block order built in
                // PopulateMemoryMap: low memory 0 to 127, Page 00h 128 to 255, and each later page
                // 128 higher. Example: Page 02h (combo index 3) with address 130 gives 130 + 256 =
                // 386, then child 387, which is the row labelled "Page 2 130". Reordering or
                // adding combo items means changing this switch, the loops in PopulateMemoryMap
                // and PageNumber together.
                switch (cb_pages.SelectedIndex)
                {
                    case 0: index = (int)AddressValue - 128; break;
                    // Page 00h rows start at position 128, which is the page's first address, so
                    // no offset is needed. Address 130 gives child 131.
                    case 1: index = (int)AddressValue; break;
                    // Page 01h: address 200 gives 328 and child 329, labelled "Page 1 200".
                    case 2: index = (int)AddressValue + 128; break;
                    // Page 02h: address 255 gives 511 and child 512, the last Page 2 row.
                    case 3: index = (int)AddressValue + 256; break;
                    // Page 03h: address 128 gives 512 and child 513, the first Page 3 row.
                    case 4: index = (int)AddressValue + 384; break;
                    // Page 10h: address 255 gives 767 and child 768, the last Page 16(10h) row.
                    case 5: index = (int)AddressValue + 512; break;
                    // Page 11h: address 128 gives 768 and child 769, the first Page 17(11h) row.
                    case 6: index = (int)AddressValue + 640; break;
                }
            }
            // Child 0 of MemoryMapGrid is the header row, so map position p sits at child p + 1.
            // Without this step every value would land in the row of the byte before it.
            index++;
            // The cast holds only while PopulateMemoryMap is the only code adding children. Any
            // other child type gives null here, and the next line throws.
            MSATableContent mmView = MemoryMapGrid.Children[index] as MSATableContent;
            // X2 pads to at least two digits, so 0x0A becomes "0A". A value above 0xFF shows more
            // digits. The decimal and character columns are parsed back from this text, so they
            // always match it: "0A" gives 10 and the line-feed character.
            mmView.LabelContent2 = string.Format("{0}", dataVal[0].ToString("X2"));
            mmView.LabelContent3 = Int32.Parse(mmView.LabelContent2, System.Globalization.NumberStyles.HexNumber).ToString();
            // Convert.ToChar treats the number as a UTF-16 code unit. So 65 shows "A", 0 shows the
            // null character, and 128 to 255 show Latin-1 letters and symbols rather than bytes
            // decoded through a code page.
            mmView.LabelContent4 = Convert.ToChar(Int32.Parse(mmView.LabelContent2, System.Globalization.NumberStyles.HexNumber)).ToString();
        }

        /// <summary>
        /// Fills every row of the map from one array, in grid order.
        /// </summary>
        public void UpdateMSATable(ushort[] msaValues)
        {
            // msaValues must follow grid order with one value per row: 128 low memory bytes, then
            // 128 upper bytes for each page in combo order, 896 values in all. Count - 1 leaves
            // out the header. A shorter array throws IndexOutOfRangeException partway through,
            // after the earlier rows have already been updated.
            for (int i = 0; i < MemoryMapGrid.Children.Count - 1; i++)
            {
                // i is the map position and i + 1 is the child, the same offset UpdateMSATableData
                // applies with index++. For example, msaValues[128] goes to child 129, "Page 0
                // 128".
                MSATableContent mmView = MemoryMapGrid.Children[i + 1] as MSATableContent;
                // Each ushort is formatted with X2, so a value above 0xFF shows three or four hex
                // digits in that row. The decimal and character columns below are parsed back from
                // that text.
                mmView.LabelContent2 = string.Format("{0}", msaValues[i].ToString("X2"));
                mmView.LabelContent3 = Int32.Parse(mmView.LabelContent2, System.Globalization.NumberStyles.HexNumber).ToString();
                // This is the same character conversion as in UpdateMSATableData, so a single row
                // update and a full refresh display a given value identically.
                mmView.LabelContent4 = Convert.ToChar(Int32.Parse(mmView.LabelContent2, System.Globalization.NumberStyles.HexNumber)).ToString();
            }
        }
    }
}
