// Stand-in for the firmware-update API library of the board's microcontroller: opens a board by
// its network address or by device type and instance number, backs up its memory, and loads,
// erases, programs, verifies and starts its firmware. No device is reached: each board is an
// in-memory microcontroller (Board) held by this process, made on its first Connect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace MicroChipAPI_DVT
{
    public class APIWrapper
    {
        private const char CMD_ERASE = '\x2';
        private const char CMD_PROGRAM = '\x3';
        private const char CMD_CRC = '\x4';
        private const char CMD_RUN = '\x5';
        /// <summary>The program passes instance -1 (cast to ushort) when none is selected.</summary>
        private const ushort NO_INSTANCE = ushort.MaxValue;

        private static readonly List<Board> boards = new List<Board>();

        private readonly bool byAddress;
        private readonly string ip;
        private readonly DEVICETYPE deviceType;
        private readonly ushort instance;
        private Board board;
        private byte[] image;

        public APIWrapper(string ip)
        {
            this.byAddress = true;
            this.ip = ip;
        }

        public APIWrapper(DEVICETYPE deviceType, ushort instance)
        {
            this.deviceType = deviceType;
            this.instance = instance;
        }

        /// <summary>
        /// Instance numbers of the boards held that were connected by instance, of the given type;
        /// ALL lists every type, BERT4KNEPTUNEX4_ONLY the MT_BERT boards.
        /// </summary>
        public static ushort[] EnumerateDevices(DEVICETYPE deviceType)
        {
            lock (boards)
            {
                return boards.Where(b => b.Address == null && Matches(b.Type, deviceType))
                             .Select(b => b.Instance).OrderBy(i => i).ToArray();
            }
        }

        private static bool Matches(DEVICETYPE type, DEVICETYPE filter)
        {
            switch (filter)
            {
                case DEVICETYPE.ALL:
                    return true;
                case DEVICETYPE.BERT4KNEPTUNEX4_ONLY:
                    return type == DEVICETYPE.MT_BERT;
                default:
                    return type == filter;
            }
        }

        /// <summary>
        /// Opens the board at the address or instance given; fails on an address that is no IP
        /// address and on the "no instance" number.
        /// </summary>
        public bool Connect()
        {
            Func<Board, bool> isTarget;
            Board created;
            if (byAddress)
            {
                if (!IPAddress.TryParse(ip, out IPAddress address))
                    return false;
                isTarget = b => address.Equals(b.Address);
                created = new Board { Address = address, Type = deviceType };
            }
            else
            {
                if (instance == NO_INSTANCE)
                    return false;
                isTarget = b => b.Address == null && b.Type == deviceType && b.Instance == instance;
                created = new Board { Type = deviceType, Instance = instance };
            }

            lock (boards)
            {
                board = boards.FirstOrDefault(isTarget);
                if (board == null)
                {
                    board = created;
                    boards.Add(board);
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the selected memories of the connected board (flash, then EEPROM) to the file.
        /// </summary>
        public bool DumpMemory(bool flash, bool eeprom, string file)
        {
            if (board == null)
                return false;

            byte[] data;
            lock (board)
            {
                IEnumerable<byte> content = Enumerable.Empty<byte>();
                if (flash)
                    content = content.Concat(board.Flash);
                if (eeprom)
                    content = content.Concat(board.Eeprom);
                data = content.ToArray();
            }

            try
            {
                File.WriteAllBytes(file, data);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return false;
            }
            return true;
        }

        /// <summary>Resets the connected board into its bootloader.</summary>
        public bool Reset_MCU_Boot()
        {
            if (board == null)
                return false;

            lock (board)
            {
                board.InBootloader = true;
            }
            return true;
        }

        /// <summary>
        /// Reads the firmware image from the file (the program passes its .bin file); fails on a
        /// missing, unreadable or empty file and on one larger than the flash. With requireBoot
        /// the connected board must be in its bootloader.
        /// </summary>
        public bool LoadHexFile(string file, bool requireBoot)
        {
            if (requireBoot && (board == null || !board.InBootloader))
                return false;

            byte[] data;
            try
            {
                data = File.ReadAllBytes(file);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return false;
            }

            if (data.Length == 0 || data.Length > Board.FlashSize)
                return false;

            image = data;
            return true;
        }

        /// <summary>
        /// Sends a bootloader command to the connected board: 0x02 erases the flash, 0x03 programs
        /// the loaded image into the erased flash, 0x04 checks the CRC of the programmed flash
        /// against the loaded image, 0x05 leaves the bootloader and runs the programmed firmware.
        /// The board takes one command at a time: each of the retries waits up to timeout ms for it.
        /// </summary>
        public bool SendCommand(char command, int retries, int timeout)
        {
            if (board == null)
                return false;

            for (int attempt = 0; attempt < Math.Max(retries, 1); attempt++)
            {
                if (Monitor.TryEnter(board, timeout))
                {
                    try
                    {
                        return Execute(command);
                    }
                    finally
                    {
                        Monitor.Exit(board);
                    }
                }
            }
            return false;
        }

        private bool Execute(char command)
        {
            if (!board.InBootloader)
                return false;

            switch (command)
            {
                case CMD_ERASE:
                    board.EraseFlash();
                    return true;

                case CMD_PROGRAM:
                    if (image == null || !board.IsErased(image.Length))
                        return false;
                    Buffer.BlockCopy(image, 0, board.Flash, 0, image.Length);
                    board.ProgrammedLength = image.Length;
                    return true;

                case CMD_CRC:
                    if (image == null || board.ProgrammedLength != image.Length)
                        return false;
                    return Crc16(board.Flash, board.ProgrammedLength) == Crc16(image, image.Length);

                case CMD_RUN:
                    if (board.ProgrammedLength == 0)
                        return false;
                    board.InBootloader = false;
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>CRC-16/CCITT (polynomial 0x1021, start 0xFFFF) of the first length bytes.</summary>
        private static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        /// <summary>
        /// Pings the board held at the address: OK when it runs its firmware, TIMEOUT while it is
        /// in its bootloader, UNREACHABLE when no board was connected at that address. An address
        /// that is no IP address throws PingException.
        /// </summary>
        public PINGRESULT Ping(string ip)
        {
            if (!IPAddress.TryParse(ip, out IPAddress address))
                throw new PingException("'" + ip + "' is no IP address.");

            Board target;
            lock (boards)
            {
                target = boards.FirstOrDefault(b => address.Equals(b.Address));
            }
            if (target == null)
                return PINGRESULT.UNREACHABLE;

            lock (target)
            {
                return target.InBootloader ? PINGRESULT.TIMEOUT : PINGRESULT.OK;
            }
        }
    }
}
