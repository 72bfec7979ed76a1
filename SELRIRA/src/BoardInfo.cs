/*
 * Pairs a board's address with the BERT acquisition manager; only the board ID is read through
 * that manager, while the other getters return values produced locally.
 */
using System;

namespace SELRIRA
{
    public class BoardInfo
    {
        private IXROREL.BERT2.BertAcquisitionManager bertAcqMgr;
        protected string ipAddress;
        public string Address
        {
            get
            {

                return ipAddress;
            }
        }

        /// <summary>
        /// Neither argument is checked, so a null manager only shows up later, as a
        /// NullReferenceException when getBoardId is called.
        /// </summary>
        public BoardInfo(string IPAddress, IXROREL.BERT2.BertAcquisitionManager bertMgr)
        {
            ipAddress = IPAddress;
            bertAcqMgr = bertMgr;
        }

        public int getChannelsNumber()
        {
            return 4;
        }

        /// <summary>
        /// Queries the acquisition manager on every call; nothing is cached.
        /// </summary>
        public ushort getBoardId()
        {
            return bertAcqMgr.ReadBoardID();
        }

        public string getBoardSN()
        {
            return "ABCDEF1234567890";
        }

        public string getFWRev()
        {
            return "2.0";
        }

        public string getHWRev()
        {
            return "3.0";
        }

        public double getTemp()
        {
            Random r = new Random();
            return r.NextDouble() * 100.0;
        }
    }
}
