namespace SELRIRA
{
    /// <summary>
    /// Channel the phase modulation goes out on: channel n is the value n, ALL every channel.
    /// </summary>
    public enum PMCHSEL
    {
        ALL = 0xFF
    }
}
