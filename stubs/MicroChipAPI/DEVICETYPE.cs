// Stand-in for the firmware-update API library of the board's microcontroller: the device types
// a board is connected or enumerated by.
namespace MicroChipAPI_DVT
{
    /// <summary>
    /// ALL and BERT4KNEPTUNEX4_ONLY are enumeration filters; MT_BERT and TB_BERT are the types a
    /// board is connected as. The program enumerates device 4044 with BERT4KNEPTUNEX4_ONLY and
    /// connects it as MT_BERT, so that filter lists the MT_BERT boards.
    /// </summary>
    public enum DEVICETYPE
    {
        ALL,
        BERT4KNEPTUNEX4_ONLY,
        MT_BERT,
        TB_BERT
    }
}
