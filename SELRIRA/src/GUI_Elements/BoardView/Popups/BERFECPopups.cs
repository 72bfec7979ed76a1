/*
 * Declares shared callback signatures for the BER and FEC popups, plus the DIAGNOSTICSMEASUREMENTS
 * choice list. Most handlers carry a single setting. FECEventHandler lets callers omit the
 * pattern, which then arrives as default(FECPATTERN).
 */
using IXROREL.BERT2;
using SELRIRA.GUI_Elements.MeasurementLayout;

namespace SELRIRA.GUI_Elements.BoardView.Popups
{
    public delegate void AutoScaleEventHandler();
    public delegate void AxisSelectionEventHandler(MeasurementControl measurement);
    public enum DIAGNOSTICSMEASUREMENTS
    {
        FFETAPS,
        SNR,
        HISTOGRAM
    }
    public delegate void FECEventHandler(FECMODE FECmode, FECPATTERN FECpattern = default(FECPATTERN));
    public delegate void LicenseKeyAddEventHandler();
    public delegate void TapModeUpdateEventHandler(TAPSMODE value);
    public delegate void TapsModeChangedEventHandler(TAPSMODE tapMode);
    public delegate void WindowSizeEventHandler(int windowSize);
}
