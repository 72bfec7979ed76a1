namespace SELRIRA.GUI_Elements.BoardModel
{
    /// <summary>
    /// One acquisition frame: a ChannelFrame per channel and, when FEC is on, per link. Entries of
    /// channels or links that are not enabled stay null.
    /// </summary>
    public class FrameContent
    {
        public ChannelFrame[] channelFrame { get; set; }

        public ChannelFrame[] linkFrame { get; set; }
    }
}
