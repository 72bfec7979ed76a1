/*
 * Describes one FEC mode (its name, per-modulation settings, link type and descriptions keyed by
 * link count) and turns these into groups of channel indices, one group per link. GetChannels
 * reads the board's device ID, user FEC mode and enabled RX channels from the MainElements
 * singleton, so that board state must be set up before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SELRIRA.GUI_Elements.BoardModel
{
    public struct FECModeInfo
    {
        public string name;
        public Dictionary<IXROREL.BERT2.SIGMODULATION, FECModeSettings> channelsMapping;
        public FEC_LINK link;

        public Dictionary<int, string> description;

        public string GetName()
        {
            return this.name;
        }

        /// <summary>
        /// Returns an empty string when no description exists for that link count, so callers never
        /// get a missing-key error.
        /// </summary>
        public string GetDescription(int nLinks)
        {
            if (this.description.ContainsKey(nLinks))
                return this.description[nLinks];
            else
                return "";
        }

        public string GetLinkName()
        {
            return Enum.GetName(typeof(FEC_LINK), this.link);
        }

        public Dictionary<int,List<int>> GetChannels(int totalChannels, int deviceLinks, IXROREL.BERT2.SIGMODULATION eyeMode)
        {
            Dictionary<int, List<int>> channels = new Dictionary<int,List<int> >();
            // On this device, the 2x100 FEC modes override the caller's arguments with 8 channels
            // and 8 links.
            if (MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x1283)
            {
                if (MainElements.GetInstance().BaseBoard.configUser.FECmode == IXROREL.BERT2.FECMODE.FEC_2x100
                    || MainElements.GetInstance().BaseBoard.configUser.FECmode == IXROREL.BERT2.FECMODE.FEC_2x100GFI
                    )
                {
                    totalChannels = 8;
                    deviceLinks = 8;
                }
                
            }
            try
            {
                
                // number of channels of the fec module
                int k = this.channelsMapping[eyeMode].nChannels;

                // Links are capped by how many k-channel groups fit. For example, 8 channels, 4
                // device links and k=2 give links=4 and increment=2, so the groups are
                // {0,1},{2,3},{4,5},{6,7}.
                int links = Math.Min(deviceLinks, totalChannels / k);
                int increment = totalChannels / links;

                for (int i = 0; i < links; ++i)
                {
                    channels[i] = new List<int>();
                    if(MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID==0x10B7 && MainElements.GetInstance().BaseBoard.configUser.FECmode == IXROREL.BERT2.FECMODE.FEC_2x100
                        || MainElements.GetInstance().BaseBoard.myBoardInfo.deviceID == 0x10B7 && MainElements.GetInstance().BaseBoard.configUser.FECmode == IXROREL.BERT2.FECMODE.FEC_1x400)
                    {
                        // For these device and mode pairs, each link gets one channel, the i-th
                        // enabled RX channel, instead of k consecutive indices.
                        channels[i].Add( MainElements.GetInstance().BaseBoard.enabledRXChans[i] );
                    }
                    else
                    {
                        for (int j = 0; j < k; ++j)
                        {
                            channels[i].Add((i * increment) + j);
                        }
                    }
                    
                }

            }
            catch (KeyNotFoundException)
            {
            }
            catch (DivideByZeroException)
            {

            }
            return channels;
        }
    }
}
