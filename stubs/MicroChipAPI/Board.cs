// Stand-in for the firmware-update API library of the board's microcontroller: the memory and
// state of one board's microcontroller, held in this process in place of the device.
using System.Net;

namespace MicroChipAPI_DVT
{
    internal sealed class Board
    {
        public const int FlashSize = 0x40000;
        public const int EepromSize = 0x1000;

        /// <summary>Set for a board reached over the network; null for one reached by instance.</summary>
        public IPAddress Address;
        public DEVICETYPE Type;
        public ushort Instance;

        public readonly byte[] Flash = NewErased(FlashSize);
        public readonly byte[] Eeprom = NewErased(EepromSize);

        /// <summary>Length of the image written by the last program command; 0 after an erase.</summary>
        public int ProgrammedLength;
        /// <summary>A board in its bootloader takes erase/program/CRC commands and answers no ping.</summary>
        public bool InBootloader;

        private static byte[] NewErased(int size)
        {
            byte[] memory = new byte[size];
            for (int i = 0; i < size; i++)
                memory[i] = 0xFF;
            return memory;
        }

        public void EraseFlash()
        {
            for (int i = 0; i < Flash.Length; i++)
                Flash[i] = 0xFF;
            ProgrammedLength = 0;
        }

        public bool IsErased(int length)
        {
            for (int i = 0; i < length; i++)
                if (Flash[i] != 0xFF)
                    return false;
            return true;
        }
    }
}
