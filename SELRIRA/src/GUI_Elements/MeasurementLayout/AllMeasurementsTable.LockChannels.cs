/*
 * Turns the view's per-channel lock flags into one lock flag per link, splitting the channels into
 * equal consecutive blocks, one block per link.
 */
using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.GUI_Elements.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    public partial class AllMeasurementsTable : BaseMeasurementLayout, IGraphUpdater
    {
        private bool[] LockChannelsPerLink(int maxChannels, int nLinks)
        {
            bool[] Result;
            // Integer division gives each link n channels, so any remainder channels are never
            // checked; for example 16 channels over 4 links gives n = 4, and link 1 reads channels
            // 4 to 7.
            int n = maxChannels / nLinks;
            int begin = 0;
            int end = n;
            if (measurementsView_.groupKey == MEASUREMENTGROUPID.EMULATOR_FEC)
            {
                // For the emulator FEC group a link counts as locked only when every channel in
                // its block is locked, and slots past nLinks stay true.
                Result = new bool[] { true, true, true, true, true, true, true, true};
                for (int i = 0; i < nLinks; i++)
                {
                    for (int j = begin; j < end; j++)
                    {
                        if (!View.channelLock[j])
                        {

                            Result[i] = false;
                            break;
                        }
                    }
                    begin = begin + n;
                    end = end + n;
                }
            }
            else
            {
                // For every other group one locked channel is enough to mark its link locked, and
                // unused slots stay false.
                Result = new bool[8];
                for (int i = 0; i < nLinks; i++)
                {
                    for (int j = begin; j < end; j++)
                    {
                        if (View.channelLock[j])
                        {
                            Result[i] = true;
                            break;
                        }
                    }
                    begin = begin + n;
                    end = end + n;
                }
            }
            return Result;
        }
    }
}
