/*
 * Lets a view rebuild its measurements from a modulation, an FEC mode and a channel count.
 */
using IXROREL.BERT2;

namespace SELRIRA.GUI_Elements.Interfaces
{
    public interface IMeasurementDisplay
    {
        void PopulateMeasurementsView(SIGMODULATION modulation, FECMODE mode, int nChannels);
    }
}
