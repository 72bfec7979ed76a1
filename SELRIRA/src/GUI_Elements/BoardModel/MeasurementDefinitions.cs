/*
 * Provides the shared vocabulary for measurement views and acquisition. It declares enums for
 * acquisition mode and state, axis choices, FEC link kinds, layouts and measurement groups, plus
 * two small structs. MEASUREMENTGROUPID, ACQUISITIONMODE and ACQUISITIONSTATE reappear in
 * AcquisitionDetails. MeasurementViewInfo ties a view to its group, controls, channels and layout.
 */
using IXROREL.BERT2;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.BoardModel
{
    /// <summary>
    /// With no explicit values CONTINUOUS is 0, so a default AcquisitionDetails has this mode.
    /// </summary>
    public enum ACQUISITIONMODE
    {
        CONTINUOUS,
        TIMER
    }
    /// <summary>
    /// Idle is 0 and is therefore the state of any default-initialised AcquisitionDetails.
    /// </summary>
    public enum ACQUISITIONSTATE
    {
        Idle,
        Running,
        Disabled
    }
    public enum AXISTYPE
    {
        BOTHAXES,
        XAXIS,
        YAXIS
    }
    /// <summary>
    /// Seventeen members numbered 0 to 16, so Group1 is 0 and Group17 is 16.
    /// </summary>
    public enum COMBINATIONSGRP
    {
        Group1,
        Group2,
        Group3,
        Group4,
        Group5,
        Group6,
        Group7,
        Group8,
        Group9,
        Group10,
        Group11,
        Group12,
        Group13,
        Group14,
        Group15,
        Group16,
        Group17
    }
    /// <summary>
    /// Plain counts with no checks; both are 0 in a default instance.
    /// </summary>
    public struct FECModeSettings
    {
        public int nChannels;
        public int nLinks;
    }
    public enum FEC_LINK
    {
        Disabled,
        KP1,
        KP2,
        KP4,
        KR1,
        KP,
        KR,
        KS,
        KR4,
        FC
    }
    public enum LAYOUT_TYPE
    {
        BASE,
        SER,
        SKEW,
        MEASUREMENT
    }
    public enum MEASUREMENTGROUPID
    {
        BER,
        FEC,
        EMULATOR_FEC,
        JTOL,
        ITOL,
        SER
    }

    /// <summary>
    /// REALTIME is 0 and so is the default mode.
    /// </summary>
    public enum MEASUREMENTMODE
    {

        REALTIME,
        REALTIME_AVERAGED,

        INTERVAL_ACCUMULATED,
        INTERVAL_AVERAGED,
        INTERVAL_COMBINED,
    }
    public enum MEASUREMENTSAXIS
    {
        TIME,	//	- Elapsed time
        BITCOUNT,	//	- Nb of Bits
        REALTIME_BER,	//  - Real Time BER
        INSTANT_BER,	//	- Interval BER
        ACCUMULATED_ERROR_COUNT,    //  -Total Error Count
        INSTANT_ERROR_COUNT,	//	- Interval Error Count
        ACCUMULATED_ERROR_RATE, //  - Accumulated Error Rate
        INSTANT_ERROR_RATE,	//	- Instantaneous Errors Rate
        CW,	//	- Codewords - CW
        INSTANT_CORRECTED_CW,	//	- Interval Corrected Codewords
        ACCUMULATED_CORRECTED_CW,	//	- Total Corrected Codewords
        JTOL,
        UI
    }

    public enum MEASUREMENTSTATE
    {
        AVAILABLE,
        UNAVAILABLE,
        DISABLED
    }
    public enum MEASUREMENTSVIEW
    {
        BER,
        FEC,
        SKEW,
        SER,
        MEASUREMENT_BER,
        MEASUREMENT_FEC,
        MEASUREMENT_SER,
        JTOL,
        ITOL
    }
    /// <summary>
    /// Both lists are null in a default instance, so code filling a new MeasurementViewInfo must
    /// create them before adding to them.
    /// </summary>
    public struct MeasurementViewInfo
    {
        public MEASUREMENTSVIEW measurement;
        public MEASUREMENTGROUPID groupKey;
        public List<MEASUREMENTSCONTROL> controls;
        public bool channelsCombined;
        public List<int> channels;
        public LAYOUT_TYPE layoutType;
        public int nSymbols;//Per symbol measurements for SER in PAM4
    }
}
