namespace SELRIRA
{
    /// <summary>
    /// Device IDs of the board products whose line rate uses a fixed reference clock per rate
    /// band. The tree fixes no numbers for them; these are chosen apart from every device ID of
    /// DeviceModelCode, with the second generation 100 above the first.
    /// </summary>
    public enum ProductSKU
    {
        ThunderBERT5 = 5005,
        ThunderBERT53 = 5053,
        ThunderBERT54 = 5054,
        ThunderBERT56 = 5056,
        ThunderBERT57 = 5057,
        ThunderBERT58 = 5058,
        ThunderBERT5_Gen2 = 5105,
        ThunderBERT53_Gen2 = 5153,
        ThunderBERT54_Gen2 = 5154,
        ThunderBERT56_Gen2 = 5156,
        ThunderBERT57_Gen2 = 5157,
        ThunderBERT58_Gen2 = 5158
    }
}
