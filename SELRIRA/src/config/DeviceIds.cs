namespace SELRIRA.config
{
    /// <summary>
    /// Device IDs the RX channel settings treat apart (same numbers as DeviceModelCode).
    /// </summary>
    public enum DeviceIds
    {
        ML4555B = 4555,
        ML4739B = 4739,
        ML4749B = 4749
    }
}
