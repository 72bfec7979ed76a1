using System;

namespace SELRIRA.GUI_Elements
{
    /// <summary>
    /// One channel-lock report from BaseChannel.OnLockBack. ChannelID is one-based. A loss of
    /// lock is reported with a zero Duration; the relock (or the end of the test while still
    /// unlocked) reports the length of that unlock period.
    /// </summary>
    public class ChannelLockModel
    {
        public int ChannelID { get; set; }
        public DateTime Date { get; set; }
        public TimeSpan Duration { get; set; }
    }
}
