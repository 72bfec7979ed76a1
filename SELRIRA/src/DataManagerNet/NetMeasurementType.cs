namespace SELRIRA.DataManagerNet
{
    /// <summary>
    /// The kind of measurement a saved session holds. FEC sessions are saved from the link frames,
    /// all others from the channel frames; ERR marks a save made after an error.
    /// </summary>
    public enum NetMeasurementType
    {
        Measurement_BER,
        Measurement_FEC,
        Measurement_ITOL,
        Measurement_JTOL,
        Measurement_ERR
    }
}
