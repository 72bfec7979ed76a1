namespace SELRIRA
{
    public static class Transceiver
    {
        /// <summary>
        /// Lanes of the widest module the transceiver views handle (QSFP-DD and OSFP have 8).
        /// </summary>
        public const int MAX_TRANSCEIVER_LINKS = 8;
    }
}
