// Stand-in for the firmware-update API library of the board's microcontroller: the answer to a
// ping of a board after its update.
namespace MicroChipAPI_DVT
{
    public enum PINGRESULT
    {
        OK,
        TIMEOUT,
        UNREACHABLE,
        ERRPKT
    }
}
