/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 *
 * Numeric values of the enums of IXROREL.BERT2/src/Enums.cs that the stand-in has to know.
 * Enums the managed side declares without members (AFETRIM_OPT, RX_AMPLITUDE, DAUGHTERCARD) carry
 * the index of a selector item; the ranges below are the items the board offers.
 */
#ifndef BERT_STANDIN_ENUMS_H
#define BERT_STANDIN_ENUMS_H

/* SIGMODULATION */
#define EYE_NRZ 0
#define EYE_PAM4 1

/* PATTERN: PRBS7 .. AUTO; bit i of the pattern option words is the i-th member. */
#define PATTERN_COUNT 10
#define PATTERN_DEFAULT 4          /* PRBS31 */
#define PATTERN_USER_DEFINED 5
#define PATTERN_AUTODETECT 9       /* AUTO */

/* FECMODE: sparse values; -1 is "no FEC". A mode's bit in the FEC option words is its value
 * (shift counts wrap at 64, so -1 is bit 63). MAX_STD (12), MAX_USER (27) and beL (28) only
 * mark range ends. */
#define FEC_NONE (-1)
#define IS_FEC_MODE(m) ((m) == -1 || (m) == 1 || (m) == 2 || (m) == 20 || (m) == 26 || (m) == 40)
#define FEC_BIT(m) (1ull << ((unsigned)(m) & 63u))

/* FECPATTERN: combo-box index, 0 = no pattern. */
#define FECPATTERN_COUNT 16

#define CLOCKSOURCE_COUNT 3
#define CLOCKMODE_COUNT 14
#define TAPSMODE_COUNT 10          /* ML4039_11TAPS/21TAPS are USE_1TAP/USE_2TAPS */
#define DSPMODE_COUNT 25
#define ERRORPATTERN_COUNT 12
/* ERRORPATTERN members CalculateErrorInsertionRate tells apart */
#define ERRORPATTERN_ONEEVERYBIT 6
#define ERRORPATTERN_TWOCONSECUTIVEBITS 8
#define ERRORPATTERN_WORD00_1N 9
#define ERRORPATTERN_WORD11_A1 10
#define ERRORPATTERN_WORD11_1N 11
#define AFETRIM_COUNT 4
#define RX_AMPLITUDE_COUNT 4
#define DAUGHTERCARD_COUNT 8

/* TAPSMODE members the board starts in: those the toolbar's taps popup offers (11 taps on a
 * TM4039F, 3 taps elsewhere). */
#define TAPSMODE_USE_1TAP 5
#define TAPSMODE_USE_3TAPS 7

/* HWSIGNAL_CNTRL: LPMODE, RESETL and module select pins of three adapter families. */
#define HWSIGNAL_COUNT 10
#define HWSIGNAL_LPMODE_MASK ((1u << 0) | (1u << 3) | (1u << 6))
#define HWSIGNAL_RESETL_MASK ((1u << 1) | (1u << 4) | (1u << 7))
#define HWSIGNAL_MODSEL_MASK ((1u << 2) | (1u << 5) | (1u << 8))

/* MONITORFLAGS: one bit each; the multi-read buffer is packed in ascending bit order. */
#define MONITOR_CDR (1 << 0)
#define MONITOR_PRBSLOCK (1 << 1)
#define MONITOR_LOS (1 << 2)
#define MONITOR_GAIN (1 << 3)
#define MONITOR_FFETAPS (1 << 4)
#define MONITOR_EPPSACT (1 << 5)
#define MONITOR_ADAPTER (1 << 6)
#define MONITOR_TRANSCEIVER (1 << 7)
#define MONITOR_ALL 0xFF

/* PAGE: lower memory, then upper pages 00h, 01h, 02h, 03h, 10h, 11h. */
#define PAGE_LOWER (-1)

/* ADAPTERTYPEVALUES */
#define ADAPTER_UNDETECTED 0
#define ADAPTER_QDD 1
#define ADAPTER_ALB 6
#define ADAPTER_ATV_QSFPDD 8
#define ADAPTER_QSFPDD 14
#define ADAPTER_ML4054B_SMALL 21

/* CALIBRATION_MODES */
#define CALIBRATION_NONE 0
#define CALIBRATION_CALIBRATED 1

#endif
