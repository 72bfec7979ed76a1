/*
 * Service contracts; of the four, only IMonitor declares a member, taking any number of
 * MONITORFLAGS.
 */
namespace IXROREL.BERT2
{
    public interface IBERT
    {
    }

    public interface IConfigurator
    {
    }

    public interface IMonitor
    {
        void EnableMonitor(params MONITORFLAGS[] monitor);
    }

    public interface ITransceiver
    {
    }
}
