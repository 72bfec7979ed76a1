/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 * Written from the callers (the DllImports of IXROREL.BERT2) only: it keeps the state of one
 * simulated board per instance and answers every entry point from that state and its input.
 *
 * This header holds the instance state shared by the source files of the stand-in.
 */
#ifndef BERT_STANDIN_BOARD_H
#define BERT_STANDIN_BOARD_H

#include <stdint.h>
#include <stddef.h>

/* Every entry point is exported under its plain name. The DllImports ask for StdCall, which only
 * means something on 32-bit x86; elsewhere the platform's one C convention is used. */
#if defined(_WIN32)
#define API __declspec(dllexport)
#define CALL __stdcall
#elif defined(__i386__)
#define API __attribute__((visibility("default")))
#define CALL __attribute__((stdcall))
#else
#define API __attribute__((visibility("default")))
#define CALL
#endif

/* bool results marshalled with [return: MarshalAs(I1)] are one byte; plain bool results, bool
 * parameters and ref bool are the four-byte Win32 BOOL. */
typedef uint8_t b1_t;
typedef int32_t b4_t;

#define MAXCH 16             /* BertAcquisitionManager.MAXCHANNELS */
#define NOISE_CH 8
#define NTAPS 21
#define HIST_BINS 256
#define TXVR_BANKS 4
#define TXVR_PAGES 256
#define CAL_MODES 8
#define CAL_VALUES 12
#define ALB_SPOTS 16
#define MAX_AMPLITUDE_MV 1200    /* largest TX swing, mV */
#define MAX_TAP 1000             /* tap weights in thousandths of the full swing */
#define MAX_DAC 4095             /* 12-bit DAC words of the modulators */
#define MAX_SHIFT 359            /* FM modulator phase shift, degrees */
#define MAX_MOD_FREQUENCY 500000000ull  /* modulation frequency, Hz; 0 = no tone */

typedef struct {
    int pattern;             /* PATTERN value */
    int invert;
    int repetition;
} pattern_t;

typedef struct {
    uint64_t pattern[2];     /* single patterns use [0] only */
    uint8_t repetition;
} fixed_pattern_t;

typedef struct {
    int main_tap, pre, post, inner, outer, scaling;
    int taps[NTAPS];
} adv_amp_t;

/* The configuration a board keeps: what the setters write and GetActiveConfig returns. */
typedef struct {
    double linerate;
    int eye_mode;            /* SIGMODULATION */
    int fec_mode, fec_pattern;
    uint16_t fec_links;
    int gray_coding;
    int taps_mode;
    int clock_source, clock_mode, divider;
    double input_frequency;
    pattern_t tx_pattern[MAXCH], rx_pattern[MAXCH];
    fixed_pattern_t udp[MAXCH][2];       /* user-defined pattern, two halves */
    int udp_double[MAXCH];               /* last user pattern was the double (128-bit) form */
    int amplitude[MAXCH];
    adv_amp_t adv[MAXCH];
    /* noise */
    int noise_status;
    double noise_linerate;
    int noise_enabled[MAXCH];
    int noise_level[MAXCH];
    pattern_t noise_pattern[MAXCH];
    double noise_burst[MAXCH];
    int shallow_loopback;
    /* error insertion */
    double error_rate[MAXCH];            /* errors per bit in force, 0 = none */
    int error_state[MAXCH];
    int error_mode[MAXCH];               /* ERRORPATTERN */
    uint8_t error_gap[MAXCH], error_duration[MAXCH];
    /* phase and frequency modulation */
    int pm_enabled, pm_rj_enabled;
    uint16_t pm_sj_channels, pm_amplitude, pm_rj_amplitude, pm_shift, pm_prbs_amplitude, pm_swing, pm_pattern;
    uint64_t pm_frequency;
    double pm_ui[MAXCH], pm_dds[MAXCH];
    int fm_enabled, fm_rj_enabled;
    uint16_t fm_sj_channels, fm_amplitude, fm_rj_amplitude, fm_shift;
    uint64_t fm_frequency;
    /* receiver */
    int dsp_mode[MAXCH];
    int ctle[MAXCH];
    int afe_trim;
    int cdr_source, cdr_divider;
    int vga_enabled[MAXCH], vga_gain[MAXCH];
    int rx_autodetect[MAXCH];
    /* pins and enables */
    uint32_t control_pins;               /* bit n = HWSIGNAL_CNTRL n */
    int tx_enable[MAXCH], rx_enable[MAXCH];
    int monitor_channel;
    int cmis_mode;
    int epps_status, cna_loopback;
    int daughter_card;
    int external_adapter;
    int16_t tx_optimization[NTAPS];
} config_t;

/* Transceiver (module) lane settings written through the mltxvr_* setters. */
typedef struct {
    int tx_output_disable[MAXCH], tx_datapath_deinit[MAXCH], tx_force_squelch[MAXCH];
    int tx_squelch_disable[MAXCH], tx_polarity_flip[MAXCH], tx_equalization[MAXCH];
    int rx_polarity_flip[MAXCH], rx_squelch_disable[MAXCH], rx_output_disable[MAXCH];
    int rx_pre_cursor[MAXCH], rx_post_cursor[MAXCH], rx_amplitude[MAXCH];
} txvr_config_t;

typedef struct {
    uint32_t magic;
    int connected;
    uint32_t ip;                         /* address of the open connection, host order */
    uint16_t board_id;
    int nch;                             /* channels of that board */
    int pam_board;                       /* board that offers PAM4 */
    int adapter_board;                   /* board that works through an adapter */
    int alb_type;                        /* ALB adapter type (1-4) of an ALB adapter board, else 0 */
    int committed;                       /* configuration pushed to the hardware */
    config_t cfg;
    txvr_config_t txvr;
    /* monitors */
    int monitor_enabled;                 /* mask of MONITORFLAGS in sticky/clear mode */
    int monitor_asserted;                /* flags asserted by assertMonitorFlag */
    /* BER capture */
    int ber_running;
    uint16_t ber_channels;
    double ber_last;                     /* monotonic seconds of the last read */
    double ber_start;
    uint64_t ber_total_bits[MAXCH], ber_total_errors[MAXCH];
    double ber_error_carry[MAXCH];       /* fraction of an error carried to the next read */
    /* histogram */
    uint16_t hist_captured;
    uint32_t hist[MAXCH][HIST_BINS];
    /* module memory: [bank][page][address] */
    uint8_t (*txvr_mem)[TXVR_PAGES][256];
    uint8_t txvr_lower[128];
    /* calibration and optimal settings kept per channel and mode */
    double cal[MAXCH][CAL_MODES][CAL_VALUES];
    int cal_len[MAXCH][CAL_MODES];
    int opt[MAXCH][CAL_MODES][CAL_VALUES];
    int opt_len[MAXCH][CAL_MODES];
    int alb_spot[ALB_SPOTS];
    uint16_t fpga[0x10000];              /* registers written by WriteAddress: 16-bit words at 16-bit addresses */
} board_t;

#define BOARD_MAGIC 0x42455254u          /* "BERT" */

/* Returns the instance behind a handle, or NULL for a handle that is not one of ours. */
board_t *board_of(void *handle);
/* The same, but only when a connection is open. */
board_t *connected(void *handle);
int valid_channel(const board_t *b, int channel);
void config_defaults(board_t *b);
int valid_divider(int divider);
double lane_error_rate(const config_t *c, int ch);
void txvr_defaults(board_t *b);
double now_seconds(void);

#endif
