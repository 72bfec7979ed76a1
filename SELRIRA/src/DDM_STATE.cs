namespace SELRIRA
{
    /// <summary>
    /// State of a transceiver's digital diagnostic monitoring. Every name is "DDMSTATE_" and the
    /// state; the configuration view shows \Images\icon_ddm_&lt;state&gt;.png for it.
    /// </summary>
    public enum DDM_STATE
    {
        DDMSTATE_NORMAL = 0,
        DDMSTATE_WARNING,
        DDMSTATE_ALARM
    }
}
