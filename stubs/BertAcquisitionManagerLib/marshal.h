/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 *
 * This header mirrors, field for field, the structs IXROREL.BERT2 passes across its DllImports
 * (src/Structs.cs and src/BoardInfo.cs; LayoutKind.Sequential, natural alignment; a bool field is
 * one byte, a bool array element four), and the enum
 * values the stand-in has to know by number (src/Enums.cs). Keep both sides in step.
 */
#ifndef BERT_STANDIN_MARSHAL_H
#define BERT_STANDIN_MARSHAL_H

#include <stdint.h>
#include "board.h"

#define MC 16   /* BertAcquisitionManager.MAXCHANNELS */

/* BoardInfo: the field-like event PropertyChanged is a delegate field after daughterCardType and
 * is marshalled as a function pointer. */
typedef struct {
    uint16_t deviceID, hardwareRev, firmwareRev, silabRev;
    uint32_t ipAddress, Mask, Gateway;
    uint64_t MAC;
    uint8_t serialNumber[10];
    uint8_t bootloader_flag;
    uint8_t isAdapterMode;
    int32_t adapterType;
    int32_t daughterCardType;
    void *PropertyChanged;
} board_info_t;

typedef struct {
    int32_t pattern;
    uint8_t invert;
    int32_t repetition;
} pattern_config_t;

typedef struct {
    int32_t mainTap, preEmphasis, postEmphasis, innerLevel, outterLevel, scalingLevel;
    int32_t taps[21];
} advanced_amplitude_t;

typedef struct {
    int32_t pattern;
    uint8_t gap;
    uint8_t duration;
} error_struct_t;

typedef struct {
    int32_t min, max;
    int32_t calMode;
} amp_range_t;

typedef struct {
    uint32_t values[256];
} histogram_data_t;

typedef struct {
    uint64_t Pattern;
    uint8_t Repetition;
} fixed_pattern_definition_t;

typedef struct {
    fixed_pattern_definition_t Pattern1, Pattern2;
} udp_t;

typedef struct {
    uint64_t Pattern[2];
    uint8_t Repetition;
} fixed_pattern_double_t;

typedef struct {
    fixed_pattern_double_t Pattern1, Pattern2;
} udp_double_t;

typedef struct {
    double NoiseLinerate;
    uint8_t NoiseStatus;
    int32_t NoiseChannelEnabled[MC];
    int32_t NoiseLevel[MC];
    int32_t txPatternNoise[MC];
} noise_configuration_t;

typedef struct {
    double linerate;
    int32_t FECMode;
    uint16_t FECLinks;
    noise_configuration_t NoiseSettings;
    uint8_t ShallowLoopback;
    udp_t UserDefinedPattern[MC];
    advanced_amplitude_t advancedAmplitude[MC];
    int32_t amplitude[MC];
    amp_range_t amplitudeRange[MC];
    int32_t txPattern[MC];
    int32_t rxPattern[MC];
    int32_t txInvert[MC];
    int32_t errorModes[MC];
    uint8_t gap[MC];
    uint8_t duration[MC];
    int32_t errorState[MC];
    int32_t DSPmode[MC];
    int32_t CTLE[MC];
    int32_t eyeMode;
    uint8_t grayCoding;
    int32_t tapsMode;
    int32_t FECPattern;
    int32_t clockSource;
    int32_t clockMode;
    int32_t divider;
    double inputFrequency;
    int32_t afeTrim;
    uint32_t controlPins;
    int32_t txEnable[MC];
    int32_t rxEnable[MC];
    int32_t rxInvert[MC];
    uint8_t PMEnabled;
    uint16_t PMSJChannels;
    uint16_t PMAmplitude;
    uint64_t PMFrequency;
    uint8_t PMRJEnabled;
    uint16_t PMRJAmplitude, PMShift, PMPRBSAmplitude, PMDataSwing, PMDataPattern;
    double PMDDSFrequency[MC];
    double PMAmplitudeUI[MC];
    uint8_t FMEnabled;
    uint16_t FMSJChannels;
    uint16_t FMAmplitude;
    uint64_t FMFrequency;
    uint8_t FMRJEnabled;
    uint16_t FMRJAmplitude, FMShift;
} configuration_settings_t;

typedef struct {
    int32_t TXOuputDisable[MC];
    int32_t TXForceSquelch[MC];
    int32_t DataPathDeInit[MC];
    int32_t TXSquelchDisable[MC];
    int32_t TXEqualization[MC];
    int32_t TXPolarityFlip[MC];
} transceiver_configuration_t;

/* A field-less struct is one byte on the managed side. */
typedef struct { uint8_t unused; } instance_params_t;

/* The settings the apply-to-all calls give every channel. */
typedef struct {
    pattern_config_t txPattern;
    int32_t amplitude;
    advanced_amplitude_t advancedAmplitude;
    uint8_t txEnable;
} config_all_tx_t;

typedef struct {
    pattern_config_t rxPattern;
    int32_t DSPmode;
    int32_t CTLE;
    uint8_t rxEnable;
} config_all_rx_t;

typedef struct {
    int32_t nSymbols;
    double InstantSER[MC];
    double AccumulatedSER[MC];
} ser_data_t;

typedef struct {
    uint8_t IsEnabled;
    int32_t enabledChannels[MC];
    int32_t lockedChannels[MC];
    double Time[MC], BitCount[MC];
    double ErrorCount_MSB[MC], ErrorCount_LSB[MC], ErrorCount[MC];
    double AccumulatedErrorCount_MSB[MC], AccumulatedErrorCount_LSB[MC], AccumulatedErrorCount[MC];
    double BER_MSB_Interval[MC], BER_MSB_Realtime[MC], BER_LSB_Interval[MC], BER_LSB_Realtime[MC];
    double BER_Interval[MC], BER_Realtime[MC];
    double TotalBitCount[MC];
} ber_data_t;

typedef struct {
    uint8_t IsEnabled;
    int32_t enabledChannels[MC];
    int32_t lockedChannels[MC];
    double Time[MC], BitCount[MC], FEC_Skew[MC];
    double FEC_Corrected_Ones_Interval[MC], FEC_Corrected_Zeros_Interval[MC], FEC_ErrorCount_Interval[MC];
    double FEC_Symbol_ErrorCount_Interval[MC], FEC_CorrectedBitCount_Interval[MC];
    double FEC_Symbol_ErrorRate_Interval[MC], FEC_CorrectedBitRate_Interval[MC], FEC_Frame_ErrorRate_Interval[MC];
    double FEC_CW_UnCorrectedCount_Interval[MC], FEC_CW_CorrectedCount_Interval[MC];
    double FEC_CW_ProcessedCount_Interval[MC], FEC_CW_UncorrectedErrorRate_Interval[MC];
    double AccumulatedFEC_Corrected_Ones[MC], AccumulatedFEC_Corrected_Zeros[MC], AccumulatedFEC_ErrorCount[MC];
    double AccumulatedFEC_Symbol_ErrorCount[MC], AccumulatedFEC_CorrectedBitCount[MC];
    double AveragedFEC_Symbol_ErrorRate[MC], AveragedFEC_CorrectedBitRate[MC], AveragedFEC_Frame_ErrorRate[MC];
    double AccumulatedFEC_CW_UnCorrectedCount[MC], AccumulatedFEC_CW_CorrectedCount[MC];
    double AccumulatedFEC_CW_ProcessedCount[MC], AccumulatedFEC_CW_UncorrectedErrorRate[MC];
    double TotalBitCount[MC];
    ser_data_t SER[MC];
} real_fec_data_t;

typedef struct {
    uint8_t IsEnabled;
    int32_t enabledLinks[MC];
    int32_t lockedLinks[MC];
    double FEC_CorrectedBitError[MC], FEC_BlockCount[MC], FEC_SaturatedSymbolError[MC];
    double AccumulatedFEC_CorrectedBitError[MC], AccumulatedFEC_BlockCount[MC];
    double AccumulatedFEC_SaturatedSymbolError[MC];
    ser_data_t SER[MC];
} emulator_fec_data_t;

typedef struct {
    uint8_t IsEnabled;
    int32_t enabledChannels[MC];
    int32_t lockedChannels[MC];
    double Time[MC], BitCount[MC];
    double FEC_CorrectedBitCount_Interval[MC], FEC_CW_UnCorrectedCount_Interval[MC];
    double FEC_CW_CorrectedCount_Interval[MC], FEC_CW_ProcessedCount_Interval[MC];
    double FEC_CW_UncorrectedErrorRate_Interval[MC];
    double AccumulatedFEC_CW_UnCorrectedCount[MC], AccumulatedFEC_CW_CorrectedCount[MC];
    double AccumulatedFEC_CW_ProcessedCount[MC], AccumulatedFEC_CW_UncorrectedErrorRate[MC];
    double TotalBitCount[MC];
    ser_data_t SER[MC];
} vega_fec_data_t;

typedef struct {
    uint8_t IsEnabled;
    int32_t enabledChannels[MC];
    double ItolMargin[MC], ItolVal[MC];
} itol_data_t;

typedef struct {
    uint8_t IsEnabled;
    int32_t enabledChannels[MC];
    double JtolMargin[MC];
} jtol_data_t;

typedef struct {
    ber_data_t berData;
    real_fec_data_t realFecData;
    emulator_fec_data_t emulatorFecData;
    vega_fec_data_t vegaFecData;
    itol_data_t itolData;
    jtol_data_t jtolData;
} measurements_data_t;

/* One BER reading of a channel, before it is put into a MeasurementsData record. */
typedef struct {
    int enabled, locked;
    double time_ms;
    uint64_t bits, errors, errors_msb, errors_lsb;
    uint64_t total_bits, total_errors, total_msb, total_lsb;
} ber_sample_t;

void fill_measurement(measurements_data_t *out, const board_t *b, const ber_sample_t *s);
int rx_locked(const board_t *b, int ch);
void txvr_identify(board_t *b);
double module_temperature(const board_t *b);
double module_supply(const board_t *b);
int page_number(int32_t page_enum);

/* ---- enum values (src/Enums.cs) ---------------------------------------------------------- */
#include "enums.h"

#endif
