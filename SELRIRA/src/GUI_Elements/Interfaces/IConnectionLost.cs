/*
 * Lets a component announce a lost connection with a reason string.
 */
namespace SELRIRA.GUI_Elements.Interfaces
{
    public delegate void ConnectionLossHandler(string reason);

    internal interface IConnectionLost
    {
        event ConnectionLossHandler OnConnectionLost;
    }
}
