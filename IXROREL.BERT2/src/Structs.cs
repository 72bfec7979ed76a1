/*
 * Structs exchanged by value with the native BERT library, declared so the marshaller reproduces
 * the native layout byte for byte. The settings structs cover patterns, amplitudes, noise, the
 * full ConfigurationSettings and its all-TX and all-RX subsets. MeasurementsData nests the BER,
 * FEC, ITOL and JTOL records into one block. Sizes and offsets follow only from field order and
 * types, so adding, removing, reordering or retyping any field shifts every later offset, and the
 * native struct must change with it.
 */
using System.Runtime.InteropServices;

namespace IXROREL.BERT2
{
    // Layout rules for every struct in this file (the native library's structs must match them):
    // - LayoutKind.Sequential, default packing: fields in declaration order, each aligned to its
    //   own size (natural C alignment, no #pragma pack), struct size rounded up to its largest
    //   member's alignment.
    // - int = int32_t, uint = uint32_t, ushort = uint16_t, byte = uint8_t, ulong = uint64_t,
    //   double = double.
    // - A bool field is 1 byte (UnmanagedType.I1, C `bool`/uint8_t, 0 or 1). An element of a
    //   bool array is 4 bytes (UnmanagedType.Bool, int32_t 0 or 1): Mono marshals bool array
    //   elements as 4 bytes whatever ArraySubType says, so .NET is told the same.
    // - Every enum is a 4-byte int (int32_t).
    // - Arrays are inline fixed-size C arrays (ByValArray) of SizeConst elements; the managed
    //   array must have exactly that many elements when passed in. Per-channel arrays have
    //   MAXCHANNELS (16) entries; the per-link and per-symbol arrays also have 16.
    // - Nested structs are embedded by value.
    // - A struct without fields (InstanceParams) is 1 byte.

    [StructLayout(LayoutKind.Sequential)]
    public struct PatternConfig
    {
        /// <summary>
        /// pattern sits at offset 0 (4 bytes) and invert at 4 (1 byte). Three padding bytes put
        /// repetition at 8, so the size is 12.
        /// </summary>
        public PATTERN pattern;
        [MarshalAs(UnmanagedType.I1)]
        public bool invert;
        public int repetition;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AdvancedAmplitude
    {
        /// <summary>
        /// The six ints sit at offsets 0 to 20 and taps starts at 24. The size is 24 + 21 × 4 = 108
        /// bytes, with no padding because every field is 4-byte aligned.
        /// </summary>
        public int mainTap;
        public int preEmphasis;
        public int postEmphasis;
        public int innerLevel;
        public int outterLevel;
        public int scalingLevel;
        /// <summary>
        /// 21 taps, the size of the emulation tap buffers.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public int[] taps;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ErrorStruct
    {
        /// <summary>
        /// pattern sits at 0, gap at 4 and duration at 5. The size of 6 is rounded up to 8 by the
        /// 4-byte enum, so two padding bytes follow.
        /// </summary>
        public ERRORPATTERN pattern;
        public byte gap;
        public byte duration;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AmpRange
    {
        /// <summary>
        /// Three 4-byte fields make 12 bytes, so the per-channel amplitudeRange array in
        /// ConfigurationSettings takes 16 × 12 = 192 bytes.
        /// </summary>
        public int min;
        public int max;
        public CALIBRATION_MODES calMode;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HistogramData
    {
        /// <summary>
        /// 256 uint32 entries take 1024 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public uint[] values;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FixedPatternDefinition
    {
        /// <summary>
        /// Pattern sits at 0 and Repetition at 8. Seven padding bytes follow to reach the ulong's
        /// 8-byte alignment, so the size is 16, not 9.
        /// </summary>
        public ulong Pattern;
        public byte Repetition;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UserDefinedPatternDefinition
    {
        /// <summary>
        /// Two 16-byte halves sit at offsets 0 and 16, 32 bytes in all. ConfigurationSettings holds
        /// 16 of these, 512 bytes.
        /// </summary>
        public FixedPatternDefinition Pattern1;
        public FixedPatternDefinition Pattern2;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FixedPatternDoubleDefinition
    {
        /// <summary>
        /// The two ulongs sit at 0 and 8, so the managed array needs exactly 2 elements. Repetition
        /// is at 16, and the size is padded from 17 to 24.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public ulong[] Pattern;
        public byte Repetition;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UserDefinedPatternDoubleDefinition
    {
        /// <summary>
        /// Two 24-byte halves sit at 0 and 24, 48 bytes in all.
        /// </summary>
        public FixedPatternDoubleDefinition Pattern1;
        public FixedPatternDoubleDefinition Pattern2;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NoiseConfiguration
    {
        /// <summary>
        /// NoiseLinerate is at 0 and NoiseStatus at 8. Three padding bytes let the 4-byte bool
        /// elements of NoiseChannelEnabled run from 12 to 76. NoiseLevel runs from 76 to 140 and
        /// txPatternNoise from 140 to 204, and the double rounds the size up to 208.
        /// </summary>
        public double NoiseLinerate;
        [MarshalAs(UnmanagedType.I1)]
        public bool NoiseStatus;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] NoiseChannelEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public int[] NoiseLevel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public PATTERN[] txPatternNoise;
    }

    /// <summary>
    /// Also saved and loaded with XmlSerializer, so every field is public.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ConfigurationSettings
    {
        /// <summary>
        /// linerate sits at 0, FECMode at 8 and FECLinks at 12. Two padding bytes then bring
        /// NoiseSettings to the 8-byte boundary at 16.
        /// </summary>
        public double linerate;
        public FECMODE FECMode;
        public ushort FECLinks;
        /// <summary>
        /// 208 bytes, offsets 16 to 224.
        /// </summary>
        public NoiseConfiguration NoiseSettings;
        /// <summary>
        /// 1 byte at 224. Seven padding bytes follow because UserDefinedPattern holds ulongs and
        /// must start at 232.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ShallowLoopback;
        /// <summary>
        /// 16 × 32 = 512 bytes, offsets 232 to 744.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public UserDefinedPatternDefinition[] UserDefinedPattern;
        /// <summary>
        /// 16 × 108 = 1728 bytes, offsets 744 to 2472. Each element's own taps array must also have
        /// 21 entries when passed in.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public AdvancedAmplitude[] advancedAmplitude;
        /// <summary>
        /// From here each 16-entry int, enum or bool array takes 64 bytes. amplitude starts at
        /// 2472, amplitudeRange at 2536 (192 bytes), txPattern at 2728, rxPattern at 2792, txInvert
        /// at 2856 and errorModes at 2920.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public int[] amplitude;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public AmpRange[] amplitudeRange;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public PATTERN[] txPattern;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public PATTERN[] rxPattern;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] txInvert;
        /// <summary>
        /// errorModes, gap and duration have the types of ErrorStruct's three fields, one entry per
        /// channel. They are stored as three separate arrays, not as 16 ErrorStructs, so their
        /// layout differs from an ErrorStruct array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public ERRORPATTERN[] errorModes;
        /// <summary>
        /// 16 single bytes with no padding: gap runs from 2984 to 3000 and duration from 3000 to
        /// 3016, so errorState starts 4-aligned at 3016 and ends at 3080.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public byte[] gap;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public byte[] duration;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] errorState;
        /// <summary>
        /// DSPmode starts at 3080 and CTLE at 3144, 64 bytes each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public DSPMODE[] DSPmode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public int[] CTLE;
        /// <summary>
        /// eyeMode sits at 3208 and grayCoding at 3212. Three padding bytes then place tapsMode at
        /// 3216.
        /// </summary>
        public SIGMODULATION eyeMode;
        [MarshalAs(UnmanagedType.I1)]
        public bool grayCoding;
        /// <summary>
        /// tapsMode sits at 3216 and FECPattern at 3220. XmlSerializer writes enum fields like this
        /// one as member names, so each must hold a value its enum names when the struct is saved.
        /// ML4039_11TAPS and ML4039_21TAPS share the numbers 5 and 6 with USE_1TAP and USE_2TAPS,
        /// so the stored value cannot tell them apart.
        /// </summary>
        public TAPSMODE tapsMode;
        /// <summary>
        /// FECPATTERN value, and afeTrim the AFETRIM_OPT value, kept as int: those enums do not
        /// name every value the board takes, which XmlSerializer cannot write.
        /// </summary>
        public int FECPattern;
        /// <summary>
        /// clockSource sits at 3224, clockMode at 3228 and divider at 3232. Four padding bytes move
        /// inputFrequency to 3240.
        /// </summary>
        public CLOCKSOURCE clockSource;
        public CLOCKMODE clockMode;
        public int divider;
        public double inputFrequency;
        /// <summary>
        /// afeTrim sits at 3248 and controlPins at 3252. With only RESETL_PACER1400 (4) set,
        /// controlPins is 1 &lt;&lt; 4 = 0x10. txEnable, rxEnable and rxInvert follow at 3256, 3320
        /// and 3384.
        /// </summary>
        public int afeTrim;
        /// <summary>
        /// Bit n is the state of control pin HWSIGNAL_CNTRL n.
        /// </summary>
        public uint controlPins;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] txEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] rxEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] rxInvert;
        /// <summary>
        /// PMEnabled takes 1 byte at 3448. One padding byte puts the ushorts PMSJChannels and
        /// PMAmplitude at 3450 and 3452, and 2 more put PMFrequency at 3456. These fields share
        /// their types with PhaseModulationParams but are not laid out as that struct.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool PMEnabled;
        public ushort PMSJChannels;
        public ushort PMAmplitude;
        public ulong PMFrequency;
        /// <summary>
        /// At 3464. PMRJAmplitude, PMShift, PMPRBSAmplitude, PMDataSwing and PMDataPattern follow
        /// at 3466 to 3474. Four padding bytes then start the doubles of PMDDSFrequency at 3480.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool PMRJEnabled;
        public ushort PMRJAmplitude;
        public ushort PMShift;
        public ushort PMPRBSAmplitude;
        public ushort PMDataSwing;
        public ushort PMDataPattern;
        /// <summary>
        /// PMDDSFrequency runs from 3480 to 3608 and PMAmplitudeUI from 3608 to 3736.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] PMDDSFrequency;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] PMAmplitudeUI;
        /// <summary>
        /// The FM block follows the same pattern: FMEnabled 3736, FMSJChannels 3738, FMAmplitude
        /// 3740, FMFrequency 3744, FMRJEnabled 3752, FMRJAmplitude 3754 and FMShift 3756. Its end
        /// at 3758 rounds the whole struct up to 3760 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool FMEnabled;
        public ushort FMSJChannels;
        public ushort FMAmplitude;
        public ulong FMFrequency;
        [MarshalAs(UnmanagedType.I1)]
        public bool FMRJEnabled;
        public ushort FMRJAmplitude;
        public ushort FMShift;
    }

    /// <summary>
    /// Six 64-byte per-channel arrays sit back to back, 384 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TransceiverConfigurationSettings
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] TXOuputDisable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] TXForceSquelch;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] DataPathDeInit;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] TXSquelchDisable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public int[] TXEqualization;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] TXPolarityFlip;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct InstanceParams
    {
    }

    /// <summary>
    /// The TX settings applied to every channel (the channel whose popup applies them).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ConfigurationSettingForAllTX
    {
        /// <summary>
        /// txPattern sits at 0 (12 bytes), amplitude at 12, advancedAmplitude from 16 to 124 and
        /// txEnable at 124, padded to 128.
        /// </summary>
        public PatternConfig txPattern;
        public int amplitude;
        public AdvancedAmplitude advancedAmplitude;
        [MarshalAs(UnmanagedType.I1)]
        public bool txEnable;
    }

    /// <summary>
    /// The RX settings applied to every channel (the channel whose popup applies them).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ConfigurationSettingForAllRX
    {
        /// <summary>
        /// rxPattern sits at 0, DSPmode at 12, CTLE at 16 and rxEnable at 20, padded from 21 to 24.
        /// rxPattern pairs pattern and invert in one PatternConfig, where ConfigurationSettings
        /// keeps rxPattern and rxInvert as separate arrays.
        /// </summary>
        public PatternConfig rxPattern;
        public DSPMODE DSPmode;
        public int CTLE;
        [MarshalAs(UnmanagedType.I1)]
        public bool rxEnable;
    }

    /// <summary>
    /// Symbol error rates of one FEC link; nSymbols entries of each array are valid.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SERData
    {
        /// <summary>
        /// nSymbols sits at 0, followed by 4 padding bytes. InstantSER runs from 8 to 136 and
        /// AccumulatedSER from 136 to 264, the size. The arrays hold 16 entries, so only indices
        /// below both nSymbols and 16 exist.
        /// </summary>
        public int nSymbols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] InstantSER;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedSER;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BERData
    {
        /// <summary>
        /// IsEnabled sits at 0, followed by 3 padding bytes. enabledChannels runs from 4 to 68 and
        /// lockedChannels from 68 to 132. After 4 more padding bytes, the 15 double arrays of 128
        /// bytes each run from 136 to 2056, the size.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool IsEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] enabledChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] lockedChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] Time;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BitCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] ErrorCount_MSB;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] ErrorCount_LSB;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] ErrorCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedErrorCount_MSB;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedErrorCount_LSB;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedErrorCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BER_MSB_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BER_MSB_Realtime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BER_LSB_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BER_LSB_Realtime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BER_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BER_Realtime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] TotalBitCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RealFECData
    {
        /// <summary>
        /// Same head as BERData up to 136. Then 28 double arrays (3584 bytes) run to 3720, and SER,
        /// 16 × 264 = 4224 bytes, runs to 7944, the size.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool IsEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] enabledChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] lockedChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] Time;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BitCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_Skew;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_Corrected_Ones_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_Corrected_Zeros_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_ErrorCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_Symbol_ErrorCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CorrectedBitCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_Symbol_ErrorRate_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CorrectedBitRate_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_Frame_ErrorRate_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_UnCorrectedCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_CorrectedCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_ProcessedCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_UncorrectedErrorRate_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_Corrected_Ones;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_Corrected_Zeros;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_ErrorCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_Symbol_ErrorCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CorrectedBitCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AveragedFEC_Symbol_ErrorRate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AveragedFEC_CorrectedBitRate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AveragedFEC_Frame_ErrorRate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_UnCorrectedCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_CorrectedCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_ProcessedCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_UncorrectedErrorRate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] TotalBitCount;
        /// <summary>
        /// Each of the 16 SERData elements carries its own two 16-entry arrays, so a record built
        /// on the managed side needs all 32 inner arrays allocated before it is marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public SERData[] SER;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct EmulatorFECData
    {
        /// <summary>
        /// Its per-link bool arrays use the same 4-byte elements as the per-channel ones. The head
        /// runs to 136, six double arrays to 904 and SER to 5128, the size.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool IsEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] enabledLinks;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] lockedLinks;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CorrectedBitError;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_BlockCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_SaturatedSymbolError;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CorrectedBitError;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_BlockCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_SaturatedSymbolError;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public SERData[] SER;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VegaFECData
    {
        /// <summary>
        /// The head runs to 136, twelve double arrays to 1672 and SER to 5896, the size.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool IsEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] enabledChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] lockedChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] Time;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] BitCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CorrectedBitCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_UnCorrectedCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_CorrectedCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_ProcessedCount_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] FEC_CW_UncorrectedErrorRate_Interval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_UnCorrectedCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_CorrectedCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_ProcessedCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] AccumulatedFEC_CW_UncorrectedErrorRate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] TotalBitCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public SERData[] SER;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ITOLData
    {
        /// <summary>
        /// IsEnabled sits at 0 and enabledChannels runs from 4 to 68. ItolMargin starts at 72 after
        /// 4 padding bytes, and ItolVal runs from 200 to 328.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool IsEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] enabledChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] ItolMargin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] ItolVal;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct JTOLData
    {
        /// <summary>
        /// IsEnabled sits at 0 and enabledChannels runs from 4 to 68. JtolMargin starts at 72 after
        /// 4 padding bytes and ends at 200.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool IsEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS, ArraySubType = UnmanagedType.Bool)]
        public bool[] enabledChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BertAcquisitionManager.MAXCHANNELS)]
        public double[] JtolMargin;
    }

    /// <summary>
    /// One acquisition record, as returned by GetAvailableBERData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MeasurementsData
    {
        /// <summary>
        /// berData runs from 0 to 2056, realFecData to 10000, emulatorFecData to 15128, vegaFecData
        /// to 21024, itolData to 21352 and jtolData to 21552. One record is therefore 21552 bytes,
        /// and every nested record takes its space whatever its IsEnabled holds.
        /// </summary>
        public BERData berData;
        public RealFECData realFecData;
        public EmulatorFECData emulatorFecData;
        public VegaFECData vegaFecData;
        public ITOLData itolData;
        public JTOLData jtolData;
    }
}
