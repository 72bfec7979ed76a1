namespace SELRIRA
{
    /// <summary>
    /// Source of the jitter modulation; OFF selects none.
    /// </summary>
    public enum MODSOURCE
    {
        OFF = 0
    }
}
