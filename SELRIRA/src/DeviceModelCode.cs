/*
 * Names the 16-bit device IDs the boards report, one member per model.
 */
namespace SELRIRA
{
    /// <summary>
    /// Device IDs the boards report, by model.
    /// </summary>
    public enum DeviceModelCode : ushort
    {
        /// <summary>
        /// All values here differ, so a reported ID matches at most one member; an unlisted ID
        /// still casts but matches none.
        /// </summary>
        ML4039E = 4244,
        ML4079E = 4179,
        ML4079E_10 = 4079,
        ML4039E_10 = 4145,
        ML4039E_7_5 = 4644,
        ML4054E_10 = 4044,
        ML4079ENG = 4279,
        ML4064ALB = 4555,
        ML4054E = 4454,
        ML4039E_ATE = 4124,
        TM4039E = 4639,
        ML7004FL = 4749,
        ML4079E_12 = 4739,
        ML4070E = 4839,
        TM4039POD = 5749,
        ML4039POD = 1749,
        OPTA = 6749
    }
}
