/*
 * Holds a board's identity and network settings in a struct laid out for marshaling, with sized
 * attributes on the serial and flag fields and the adapter type field. The adapter and
 * daughter-card types sit behind properties that raise PropertyChanged when set. Static helpers
 * turn packed IP and revision numbers into dotted text, and instance methods render the MAC and
 * serial as hex.
 */
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security;
using System.ComponentModel;

namespace IXROREL.BERT2
{
    public struct BoardInfo: INotifyPropertyChanged
    {
        public ushort deviceID;                                 /**< Device ID  */
        public ushort hardwareRev;                              /**< Hardware revision  */
        public ushort firmwareRev;                              /**< Firmware revision  */
        public ushort silabRev;                                 /**< Silicon Labs microcontroller revision  */
        public uint ipAddress;                                  /**< IP address  */
        public uint Mask;                                       /**< Subnet mask  */
        public uint Gateway;                                    /**< Gateway  */
        public ulong MAC;                                       /**< Board MAC (media access control) address  */
        /// <summary>
        /// Marshaling expects exactly 10 bytes inline for this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] serialNumber;                             /**< Board serial number  */
        /// <summary>
        /// Marshals the flag as a single byte instead of the default four-byte boolean.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool bootloader_flag;                            /**< Bootloader flag bit  */
        [MarshalAs(UnmanagedType.I1)]
        public bool isAdapterMode;                              /**< Adapter mode flag bit  */
        /// <summary>
        /// Marshals the enum as a four-byte integer.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        private ADAPTERTYPEVALUES _adapterType;                        /**< Adapter board type  */
        private DAUGHTERCARDVALUES _daughterCardType;                   /**< Daughter card type  */

        public ADAPTERTYPEVALUES adapterType
        {
            get
            {
                return _adapterType;
            }
            set
            {
                _adapterType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("adapterType"));
            }
        }
        public DAUGHTERCARDVALUES daughterCardType
        {
            get { return _daughterCardType; }
            set
            {
                _daughterCardType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("daughterCardType"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static string getIPString(uint ipValue)
        {
            return string.Format("{0}.{1}.{2}.{3}", ipValue >> 24, (ipValue >> 16) & 0xff, (ipValue >> 8) & 0xff, ipValue & 0xff);
        }
        public static string getRevisionString(ushort revValue)
        {
            // High byte is the major part and low byte the minor part, so 0x0102 gives "1.2".
            return string.Format("{0}.{1}", revValue >> 8, revValue & 0xff);
        }
        public string GetMAC()
        {
            // Uses only the low 48 bits, separating bytes with a double colon: 0x001122334455
            // gives "00::11::22::33::44::55".
            return string.Format("{0:X2}::{1:X2}::{2:X2}::{3:X2}::{4:X2}::{5:X2}", (MAC >> 40) & 0xff, (MAC >> 32) & 0xff, (MAC >> 24) & 0xff, (MAC >> 16) & 0xff, (MAC >> 8) & 0xff, (MAC >> 0) & 0xff);
        }
        public string GetSerialNumber()
        {
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the serial number
            foreach (byte data in serialNumber)
            {
                // Each byte becomes two uppercase hex digits, so ten bytes give twenty characters.
                sBuilder.AppendFormat("{0:X2}", data);
            }

            return sBuilder.ToString();
        }
    }
}
