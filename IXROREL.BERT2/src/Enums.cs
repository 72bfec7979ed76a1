namespace IXROREL.BERT2
{
    // Every enum here is an int. Those passed to the native library, directly or inside a struct,
    // cross as 4-byte ints with the values below.

    public enum SIGMODULATION
    {
        NRZ = 0,
        PAM4 = 1
    }

    public enum CLOCKSOURCE
    {
        INTERNAL = 0,
        EXTERNAL = 1,
        INTERNAL_VCXO = 2
    }

    /// <summary>
    /// ReadFWoption lists Internal (reference clock), Monitor (monitor clock of channels 1-4),
    /// Monitor5_8, CDR and MonClock (clean clock) from option word 6.
    /// </summary>
    public enum CLOCKMODE
    {
        Internal = 0,
        Monitor = 1,
        Monitor5_8 = 2,
        External = 3,
        CDR = 4,
        CDR_5_8 = 5,
        MonClock = 6,
        AUTO = 7,
        Silab = 8,
        PLL = 9,
        GATED_REFCLK = 10,
        MODE_LINERATE_FRACTION = 11,
        RATE_FRACTION_DIVISION = 12,
        Advanced = 13
    }

    /// <summary>
    /// Each member is its own bit, so members can be OR-ed into one mask. MultiRead unpacks the
    /// native buffer in ascending value order.
    /// </summary>
    public enum MONITORFLAGS
    {
        MONITOR_CDR = 1 << 0,
        PRBSLOCK = 1 << 1,
        LOS = 1 << 2,
        MONITOR_GAIN = 1 << 3,
        MONITOR_FFETAPS = 1 << 4,
        MONITOR_EPPSACT = 1 << 5,
        MONITOR_ADAPTER = 1 << 6,
        MONITOR_TRANSCEIVER = 1 << 7
    }

    /// <summary>
    /// ReadFWoption reads bit i of the pattern option words as the i-th member in this order.
    /// </summary>
    public enum PATTERN
    {
        PRBS7 = 0,
        PRBS9 = 1,
        PRBS13 = 2,
        PRBS15 = 3,
        PRBS31 = 4,
        USER_DEFINED = 5,
        IEEE802_3bs_Linearity = 6,
        OIFCEI31 = 7,
        IEEE802_3bs_JP03B = 8,
        AUTO = 9
    }

    /// <summary>
    /// ReadFWoption reads bit i of the error insertion option words as the i-th member in this
    /// order.
    /// </summary>
    public enum ERRORPATTERN
    {
        LSB = 0,
        MSB = 1,
        BOTH = 2,
        LSBS = 3,
        MSBS = 4,
        ALL = 5,
        ONEEVERYBIT = 6,
        ONEEVERYOTHERBIT = 7,
        TWOCONSECUTIVEBITS = 8,
        WORD00_1N = 9,
        WORD11_A1 = 10,
        WORD11_1N = 11
    }

    /// <summary>
    /// A mode's value is its bit in the FEC mode option words. -1 is "no FEC". Modes 1 to 11
    /// are the standard ones, 20 to 26 the ones that carry a user pattern and 40 to 51 the
    /// emulator ones; MAX_STD, MAX_USER and beL mark range ends and are no modes.
    /// </summary>
    public enum FECMODE
    {
        NONE = -1,
        FEC_2x100 = 1,
        FEC_2x100GFI = 2,
        MAX_STD = 12,
        mlFEC = 20,
        FEC_1x400 = 26,
        MAX_USER = 27,
        beL = 28,
        KP_EMU = 40
    }

    /// <summary>
    /// Values run 0, 1, 2 ... in declaration order: the FEC selection popup casts its combo-box
    /// index to this type. 0 is "no pattern".
    /// </summary>
    public enum FECPATTERN
    {
        NONE = 0
    }

    public enum FEC_ELEMENT
    {
        ORION_ENCODER = 20
    }

    public enum FECtypeFLAGS
    {
        NONE = 0,
        FEC_TYPE_ML = 1
    }

    public enum FEClinkFLAGS
    {
        FEC_LINK_NONE = 0,
        FEC_LINK_XFI = 1
    }

    public enum TAPSMODE
    {
        ADAPTIVE = 0,
        FIXED = 1,
        FIXED_ADAPTIVE = 2,
        VOLT = 3,
        TAP = 4,
        USE_1TAP = 5,
        USE_2TAPS = 6,
        USE_3TAPS = 7,
        USE_7TAPS = 8,
        TX_0TAPS = 9,
        // On the TM4039F the 1- and 2-tap modes are its 11- and 21-tap modes.
        ML4039_11TAPS = USE_1TAP,
        ML4039_21TAPS = USE_2TAPS
    }

    /// <summary>
    /// Values follow RXChConfigControl.getDSPMode, which builds them from the selected DSP
    /// blocks.
    /// </summary>
    public enum DSPMODE
    {
        POR_DSP_MODE_SLC1 = 0,
        POR_DSP_MODE_SLC1_LDEQ = 1,
        POR_DSP_MODE_SLC1_RC_SLC2 = 2,
        POR_DSP_MODE_SLC1_RC_LDEQ = 3,
        POR_DSP_MODE_DFE1 = 4,
        POR_DSP_MODE_SLC1_BWE_SLC2 = 5,
        POR_DSP_MODE_SLC1_BWE_RC_SLC2 = 6,
        POR_DSP_MODE_DFE1_RC_DFE2 = 7,
        POR_DSP_MODE_SLC1_MPICAN_SLC2 = 8,
        POR_DSP_MODE_SLC1_MPICAN_LDEQ = 9,
        POR_DSP_MODE_SLC1_RC_MPICAN_SLC2 = 10,
        POR_DSP_MODE_SLC1_RC_MPICAN_LDEQ = 11,
        POR_DSP_MODE_DFE1_BWE_DFE2 = 12,
        POR_DSP_MODE_DFE1_MPICAN_DFE2 = 13,
        POR_DSP_MODE_DFE1_BWE_RC_DFE2 = 14,
        POR_DSP_MODE_DFE1_RC_MPICAN_DFE2 = 15,
        POR_DSP_MODE_SLC1_MLSE = 16,
        POR_DSP_MODE_SLC1_RC_SLC2_MLSE = 17,
        POR_DSP_MODE_DFE1_MLSE = 18,
        POR_DSP_MODE_SLC1_BWE_SLC2_MLSE = 19,
        POR_DSP_MODE_SLC1_BWE_RC_SLC2_MLSE = 20,
        POR_DSP_MODE_DFE1_RC_DFE2_MLSE = 21,
        POR_DSP_MODE_DFE1_BWE_DFE2_MLSE = 22,
        POR_DSP_MODE_DFE1_BWE_RC_DFE2_MLSE = 23,
        MPICAN = 24
    }

    /// <summary>
    /// The RX amplitude range selector casts its button index to this type, so values follow
    /// the order of its buttons.
    /// </summary>
    public enum AFETRIM_OPT
    {
    }

    public enum RX_AMPLITUDE
    {
    }

    public enum HWSIGNAL_CNTRL
    {
        LPMODE_PACER = 0,
        RESETL_PACER = 1,
        MOD_SELECT_L_PACER = 2,
        LPMODE_PACER1400 = 3,
        RESETL_PACER1400 = 4,
        MOD_SELECT_L_PACER1400 = 5,
        LPMODE_NDMRC3 = 6,
        RESETL_NDMRC3 = 7,
        MOD_PRSL_NDMRC3 = 8,
        INTL_NDMRC3 = 9
    }

    /// <summary>
    /// Values follow the page selector's item order: lower memory, then pages 00h, 01h, 02h,
    /// 03h, 10h and 11h.
    /// </summary>
    public enum PAGE
    {
        TABLE_B_00_16 = 0,
        TABLE_B_A0_160 = 1,
        TABLE_B_01_160 = 2,
        TABLE_B_02_160 = 3,
        TABLE_B_03_160 = 4,
        TABLE_B_10_160 = 5,
        TABLE_B_11_160 = 6
    }

    public enum ADAPTERTYPEVALUES
    {
        ADAPTERTYPE_UNDETECTED = 0,
        ADAPTERTYPE_QDD = 1,
        ADAPTERTYPE_QSFP = 2,
        ADAPTERTYPE_OSFP = 3,
        ADAPTERTYPE_SFP = 4,
        ADAPTERTYPE_SFP_DD = 5,
        ALB_ADAPTER = 6,
        ALB_ADAPTER_2 = 7,
        ATV_QSFPDD = 8,
        ATV_OSFP = 9,
        ATV_QSFP = 10,
        ATV_SFPDD = 11,
        ATV_SFP = 12,
        ATV_CFP2 = 13,
        QSFPDD = 14,
        OSFP = 15,
        QSFP = 16,
        SFP = 17,
        DSFP = 18,
        COBO = 19,
        ML4053E_SmallAdapter = 20,
        ML4054B_SmallAdapter = 21,
        ML4054B_LargeAdapter = 22,
        ML4054B_SurfaceMount = 23,
        ML4054B_SurfaceMountQuadRedundancy = 24,
        ML4054B_StressedReceiverAdapter = 25,
        PACER = 26,
        PACER1400_TF1M = 27,
        NDMRC3 = 28
    }

    public enum ADAPTER_MONITOR
    {
        ADAPTER_MONITOR_VOLTAGE = 0,
        ADAPTER_MONITOR_CURRENT = 1,
        ADAPTER_MONITOR_TEMPERATURE = 2
    }

    public enum ADAPTER_VOLTAGE_CURRENT_MONITOR
    {
        ADAPTER_VOLTAGEMONITOR_VCC = 0,
        ADAPTER_VOLTAGEMONITOR_VCC1 = 1,
        ADAPTER_VOLTAGEMONITOR_VCCTX = 2,
        ADAPTER_VOLTAGEMONITOR_VCCRX = 3
    }

    public enum ADAPTER_EXTERNALMODE
    {
        NO_ADAPTER = 0,
        READY_DISABLE = 1,
        READY_ENABLE = 2
    }

    public enum DAUGHTERCARD
    {
    }

    public enum DAUGHTERCARDVALUES
    {
        DAUGHTERTYPE_UNKNOWN = 0
    }

    public enum CALIBRATION_MODES
    {
        NONE = 0,
        CALIBRATED = 1
    }

    public enum SNRFLAGS
    {
    }

    public enum XTChipTypeFLAGS
    {
    }

    public enum XTTapsFLAGS
    {
    }

    /// <summary>
    /// Module identifier codes (register 128 of the module memory).
    /// </summary>
    public enum IDENTIFIER
    {
        IDENTIFIER_UNKNOWN = 0x00,
        IDENTIFIER_GBIC = 0x01,
        IDENTIFIER_MODULE_SOLDERED = 0x02,
        IDENTIFIER_SFP_SFP_PLUS = 0x03,
        IDENTIFIER_300_PIN_XBI = 0x04,
        IDENTIFIER_XENPAK = 0x05,
        IDENTIFIER_XFP = 0x06,
        IDENTIFIER_XFF = 0x07,
        IDENTIFIER_XFP_E = 0x08,
        IDENTIFIER_XPAK = 0x09,
        IDENTIFIER_X2 = 0x0A,
        IDENTIFIER_DWDM_SFP_SFP_PLUS = 0x0B,
        IDENTIFIER_QSFP = 0x0C,
        IDENTIFIER_QSFP_PLUS_CMIS = 0x0D,
        IDENTIFIER_CXP = 0x0E,
        IDENTIFIER_SHIELD_MINI_4X = 0x0F,
        IDENTIFIER_SHIELD_MINI_8X = 0x10,
        IDENTIFIER_QSFP28 = 0x11,
        IDENTIFIER_CXP2_CXP28 = 0x12,
        IDENTIFIER_CDFP = 0x13,
        IDENTIFIER_SHIELD_MINI_4X_FAN = 0x14,
        IDENTIFIER_SHIELD_MINI_8X_FAN = 0x15,
        IDENTIFIER_CDFP_3 = 0x16,
        IDENTIFIER_MICRO_QSFP = 0x17,
        IDENTIFIER_QSFP_DD = 0x18,
        IDENTIFIER_OSFP = 0x19,
        IDENTIFIER_SFP_DD = 0x1A,
        IDENTIFIER_DSFP = 0x1B,
        IDENTIFIER_MINI_4X_OCU = 0x1C,
        IDENTIFIER_MINI_8X_OCU = 0x1D,
        IDENTIFIER_QSFP_PLUS_20 = 0x1E,
        IDENTIFIER_RESERVED = 0x1F,
        IDENTIFIER_VENDOR_SPECIFIC = 0x80
    }

    /// <summary>
    /// Module power class, the top three bits of register 200.
    /// </summary>
    public enum POWER_CLASS
    {
        POWER_CLASS_1 = 0,
        POWER_CLASS_2 = 1,
        POWER_CLASS_3 = 2,
        POWER_CLASS_4 = 3,
        POWER_CLASS_5 = 4,
        POWER_CLASS_6 = 5,
        POWER_CLASS_7 = 6,
        POWER_CLASS_8 = 7
    }

    /// <summary>
    /// Connector type codes (register 203).
    /// </summary>
    public enum CONNECTOR_TYPE
    {
        CONNECTOR_UNKNOWN = 0x00,
        CONNECTOR_SC = 0x01,
        CONNECTOR_CHANNEL_1 = 0x02,
        CONNECTOR_CHANNEL_2 = 0x03,
        CONNECTOR_BNC_TNC = 0x04,
        CONNECTOR_COAX = 0x05,
        CONNECTOR_FIBER_JACK = 0x06,
        CONNECTOR_LC = 0x07,
        CONNECTOR_MT_RJ = 0x08,
        CONNECTOR_MU = 0x09,
        CONNECTOR_SG = 0x0A,
        CONNECTOR_OPTICAL_PIGTAIL = 0x0B,
        CONNECTOR_MPO_1x12 = 0x0C,
        CONNECTOR_MPO_2x16 = 0x0D,
        CONNECTOR_RESERVED_1 = 0x0E,
        CONNECTOR_HSSDC_II = 0x20,
        CONNECTOR_COPPER_PIGTAIL = 0x21,
        CONNECTOR_RJ45 = 0x22,
        CONNECTOR_NO_SEPARABLE = 0x23,
        CONNECTOR_MXC_2x16 = 0x24,
        CONNECTOR_CS = 0x25,
        CONNECTOR_MINI_CS = 0x26,
        CONNECTOR_MPO_2x12 = 0x27,
        CONNECTOR_MPO1x16 = 0x28,
        CONNECTOR_RESERVED_2 = 0x29,
        CONNECTOR_SIMPLIFIED_CONNECTOR = 0x80
    }

    /// <summary>
    /// Media interface technology codes (register 212).
    /// </summary>
    public enum DEVICE_TECHNOLOGY
    {
        DEVICE_TRANS_850_VCSEL = 0x00,
        DEVICE_TRANS_1310_VCSEL = 0x01,
        DEVICE_TRANS_1550_VCSEL = 0x02,
        DEVICE_TRANS_1310_FP = 0x03,
        DEVICE_TRANS_1310_DFB = 0x04,
        DEVICE_TRANS_1550_DFB = 0x05,
        DEVICE_TRANS_1310_EML = 0x06,
        DEVICE_TRANS_1550_EML = 0x07,
        DEVICE_TRANS_OTHERS = 0x08,
        DEVICE_TRANS_1490_DFB = 0x09,
        DEVICE_TRANS_COPPER_UNEQ = 0x0A,
        DEVICE_TRANS_COPPER_PASS = 0x0B,
        DEVICE_TRANS_COPPER_BOTH_LIMIT = 0x0C,
        DEVICE_TRANS_COPPER_FAR_LIMIT = 0x0D,
        DEVICE_TRANS_COPPER_NEAR_LIMIT = 0x0E,
        DEVICE_TRANS_COPPER_LINEAR = 0x0F,
        DEVICE_TRANS_RESERVED = 0x12
    }
}
