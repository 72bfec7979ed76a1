/*
 * Holds shared, read-only lookup tables that turn measurement, acquisition, FEC, axis and
 * moving-window enum values into display labels or settings, plus two chart colour palettes. Every
 * table is a static readonly field set once when the class is first used. The last field loads the
 * control mapping from the configuration loader during that same initialization.
 */
using IXROREL.BERT2;
using System.Collections.Generic;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements.BoardModel
{
    public static partial class MeasurementDetails
    {
        /// <summary>
        /// Fixed channel ceiling that callers can size arrays or loops against.
        /// </summary>
        public const int MAXCHANNELS = 16;

        /// <summary>
        /// Maps each measurement view to the text shown for it in the user interface.
        /// </summary>
        public static readonly Dictionary<MEASUREMENTSVIEW, string> MeasurementsMapping = new Dictionary<MEASUREMENTSVIEW, string>()
        {
            {MEASUREMENTSVIEW.BitError, "Bit Errors"},
            {MEASUREMENTSVIEW.Voltage, "Amplitude"},
            {MEASUREMENTSVIEW.CTLECode, "Equalizers"},
            {MEASUREMENTSVIEW.UISpread, "UI Spread"}
        };

        public static readonly Dictionary<ACQUISITIONMODE, string> AcquisitionModeMapping = new Dictionary<ACQUISITIONMODE, string>()
        {
            {ACQUISITIONMODE.FEC, "FEC"},
            {ACQUISITIONMODE.PAM4, "PAM4"},
            {ACQUISITIONMODE.NRZ, "NRZ"},
            {ACQUISITIONMODE.PRBS, "PRBS"},
            {ACQUISITIONMODE.SER, "SER"}
        };

        /// <summary>
        /// Each FEC mode is paired with a FECModeInfo built from two integers. Modes missing from
        /// this table throw KeyNotFoundException on indexer lookup.
        /// </summary>
        public static readonly Dictionary<FECMODE, FECModeInfo> FECModeMapping = new Dictionary<FECMODE, FECModeInfo>()
        {
            {FECMODE.KP4, new FECModeInfo(4, 486)},
            {FECMODE.RS_528_514, new FECModeInfo(5, 528)},
            {FECMODE.RS_545_514, new FECModeInfo(5, 545)}
        };

        /// <summary>
        /// Pairs each axis with its label and the stream event type it plots. TimeAxis and
        /// FrequncyAxis share EYE_OFFSET, so an event type does not identify a single axis.
        /// </summary>
        public static readonly Dictionary<MEASUREMENTSAXIS, YAxisInfo> MeasurementAxisMapping = new Dictionary<MEASUREMENTSAXIS, YAxisInfo>()
        {
            {MEASUREMENTSAXIS.ErrorCountAxis, new YAxisInfo("pre FEC errors", Swabian.DataStream.StreamReadersContracts.EventType.BIT_ERROR)},
            {MEASUREMENTSAXIS.VoltageAxis, new YAxisInfo("Voltage [mV]", Swabian.DataStream.StreamReadersContracts.EventType.EYE_MEASUREMENT)},
            {MEASUREMENTSAXIS.TimeAxis, new YAxisInfo("Time [ps]", Swabian.DataStream.StreamReadersContracts.EventType.EYE_OFFSET)},
            {MEASUREMENTSAXIS.CTLECodeAxis, new YAxisInfo("Code index", Swabian.DataStream.StreamReadersContracts.EventType.CURRENT_CODE)},
            {MEASUREMENTSAXIS.EqualizerAxis, new YAxisInfo("Code value", Swabian.DataStream.StreamReadersContracts.EventType.CURRENT_EQL)},
            {MEASUREMENTSAXIS.FrequncyAxis, new YAxisInfo("Frequency [Mhz]", Swabian.DataStream.StreamReadersContracts.EventType.EYE_OFFSET)},
        };

        /// <summary>
        /// Maps each moving-window type to its display text.
        /// </summary>
        public static readonly Dictionary<MovingWindowType, string> MovingWindowTypeMapping = new Dictionary<MovingWindowType, string>
        {
            {MovingWindowType.bitcount, "Bit count"},
            {MovingWindowType.none, "none"},
            {MovingWindowType.timeperiod, "Time"}
        };

        /// <summary>
        /// Palette of saturated colours. Callers index it by position, for example per channel, so
        /// the order of entries matters.
        /// </summary>
        public static readonly Color[] colors = new Color[]
        {
            Color.FromRgb(0, 204, 255),
            Color.FromRgb(0, 238, 177),
            Color.FromRgb(255, 204, 0),

            Color.FromRgb(204, 0, 255),
            Color.FromRgb(119, 221, 119),
            Color.FromRgb(244, 160, 160),
            Color.FromRgb(255, 153, 0),
            Color.FromRgb(210, 105, 30),
            Color.FromRgb(234, 160, 66),
            Color.FromRgb(250, 235, 215),
        };

        /// <summary>
        /// Palette of paler colours, kept in its own array separate from colors.
        /// </summary>
        public static readonly Color[] colorsLight = new Color[]
        {
            Color.FromRgb(160,223,255),
            Color.FromRgb(160,247,219),
            Color.FromRgb(255,234,160),

            Color.FromRgb(255,160,255),
            Color.FromRgb(199, 217, 199),
            Color.FromRgb(222,235,245),
            Color.FromRgb(255,229,160),
            Color.FromRgb(255,219,184),
            Color.FromRgb(255,214,127),
        };

        /// <summary>
        /// Number of measurements per view for each modulation. NRZ and PAM4 currently hold
        /// identical counts. Looking up any other modulation with the indexer throws.
        /// </summary>
        public static readonly Dictionary<SIGMODULATION, Dictionary<MEASUREMENTSVIEW, int>> MeasurementCount = new Dictionary<SIGMODULATION, Dictionary<MEASUREMENTSVIEW, int>>()
        {
            {SIGMODULATION.NRZ,  new Dictionary<MEASUREMENTSVIEW, int>(){ {MEASUREMENTSVIEW.BitError, 8 } , { MEASUREMENTSVIEW.Voltage, 8} , { MEASUREMENTSVIEW.CTLECode, 7 }, { MEASUREMENTSVIEW.UISpread, 8} } },
            {SIGMODULATION.PAM4, new Dictionary<MEASUREMENTSVIEW, int>(){ {MEASUREMENTSVIEW.BitError, 8 } , { MEASUREMENTSVIEW.Voltage, 8} , { MEASUREMENTSVIEW.CTLECode, 7 }, { MEASUREMENTSVIEW.UISpread, 8} } },
        };

        /// <summary>
        /// Runs during static initialization. If the load throws, first use of any member of this
        /// class fails with a TypeInitializationException.
        /// </summary>
        public static readonly MeasurementDetailMapping MeasurementsControlMapping = MyConfigurationLoader.Instance.LoadMeasurementsControlMapping();
    }
}
