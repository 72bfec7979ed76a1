/*
 * A plain record of board capabilities: every field is public, none has an initializer and the
 * class has no constructor, so each List and array field stays null and each number 0 until
 * something assigns it. Code reading a field that decoding did not fill must therefore allow for
 * null. The enum-typed lists hold members whose numbers are bit positions in the option words.
 */
using System.Collections.Generic;

namespace IXROREL.BERT2
{
    /// <summary>
    /// Firmware options of the board, decoded from the option words by ReadFWoption.
    /// </summary>
    public class FWOptionsDetails
    {
        /// <summary>
        /// Bit i of the pattern option words maps to PATTERN value i, so a set bit 4 yields PRBS31
        /// and a set bit 9 yields AUTO.
        /// </summary>
        public List<PATTERN> SupportedTXPatterns;
        public List<PATTERN> SupportedRXPatterns;
        public List<PATTERN> CrosstalkSupportedTXPatterns;
        public List<int> HighRateDividers;
        public List<int> LowRateDividers;
        public List<int> HistogramAvailableChannels;
        public List<int> FFETapsAvailableChannels;
        public List<int> SupportedRXInvert;
        public List<int> SupportedTXInvert;
        public List<int> FECChannels;
        public List<int> BERChannels;
        public List<int> CDRDividers;
        public List<int> CDRChannelSource;
        public bool[] EyeMode;
        public bool[] DSPAvailability;
        public bool[] SNRAvailability;
        public bool[] CrosstalkSupportedTaps;
        public List<DSPMODE> DSPmodes;
        public List<CLOCKMODE> ClockModes;
        /// <summary>
        /// Bit i of the error insertion option words maps to ERRORPATTERN value i, so a set bit 9
        /// yields WORD00_1N.
        /// </summary>
        public List<ERRORPATTERN> SupportedNRZErrorInsertions;
        public List<ERRORPATTERN> SupportedPAMErrorInsertions;
        public List<double> SupportedRefClkLowRateDividers;
        public List<double> SupportedRefClkHighRateDividers;
        public List<XTChipTypeFLAGS> CrosstalkChipTypes;
        /// <summary>
        /// A FECMODE value is its bit in the FEC mode option words, so a set bit 26 yields
        /// FEC_1x400. MAX_STD, MAX_USER and beL are range ends, not modes.
        /// </summary>
        public List<FECMODE> SupportedLowNRZFECModes;
        public List<FECMODE> SupportedLowPAMFECModes;
        public List<FECMODE> SupportedHighNRZFECModes;
        public List<FECMODE> SupportedHighPAMFECModes;
        public List<ADAPTERTYPEVALUES> SupportedAdapters;
        public List<ADAPTER_MONITOR> AdapterMonitorAvailability;
        public List<ADAPTER_VOLTAGE_CURRENT_MONITOR> AdapterVoltageMonitorAvailability;
        public List<ADAPTER_VOLTAGE_CURRENT_MONITOR> AdapterCurrentMonitorAvailability;
        public bool CTLEAvailability;
        public bool GrayCoding;
        public bool ExternalClockAvailability;
        public bool CrosstalkAvailability;
        public bool shallowLoopbackAvailability;
        public FECtypeFLAGS FECType;
        public FEClinkFLAGS FECLink;
        public int CrosstalkSwing;
        public ulong PAMAvailability;
        public ulong Adapter_FWRev;
        public ulong Adapter_HWRev;
        public ulong AdapterTemperatureMonitorAvailability;
        public ulong TransceiverMaximumSequentialRead;
        public ulong TransceiverMaximumSequentialWrite;
        public ulong VGAavailibility;
        public ulong ALBtype;
        public ulong ALBratesfixed;
        public ulong ALBVgaSetAvailability;
    }
}
