/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 * Written from the callers (the DllImports of IXROREL.BERT2) only.
 *
 * This file: the configuration setters and getters. Every value set is kept in the instance and is
 * what the matching getter and mlbertmgr_GetActiveConfig report. Setters fail without a
 * connection, for a channel the board does not have, or for a value out of range.
 */
#include "board.h"
#include "marshal.h"

#include <ctype.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MIN_LINERATE 1.0        /* Gb/s */
#define MAX_LINERATE 120.0
#define MAX_ERROR_RATE 1000.0   /* million errors per second */

void config_defaults(board_t *b)
{
    config_t *c = &b->cfg;
    int ch, i;
    memset(c, 0, sizeof *c);
    /* A rate the board's view accepts: the 4644, 4044, 4079 and 4145 views go up to about 29 Gb/s. */
    c->linerate = (b->board_id == 4644 || b->board_id == 4044 || b->board_id == 4079 || b->board_id == 4145)
                      ? 25.78125 : 53.125;
    c->eye_mode = EYE_PAM4;
    c->fec_mode = FEC_NONE;
    c->divider = 1;
    c->input_frequency = 156.25;
    c->noise_linerate = 29.0;
    c->cdr_divider = 32;
    c->taps_mode = (b->board_id == 1749 || b->board_id == 4749 || b->board_id == 5749 || b->board_id == 6749)
                       ? TAPSMODE_USE_1TAP : TAPSMODE_USE_3TAPS;
    for (ch = 0; ch < MAXCH; ch++) {
        c->tx_pattern[ch].pattern = PATTERN_DEFAULT;
        c->rx_pattern[ch].pattern = PATTERN_DEFAULT;
        c->noise_pattern[ch].pattern = PATTERN_DEFAULT;
        c->amplitude[ch] = 600;
        c->adv[ch].main_tap = 800;
        c->adv[ch].scaling = 100;
        c->adv[ch].inner = 333;
        c->adv[ch].outer = 1000;
        c->adv[ch].taps[1] = 800;
        for (i = 0; i < 2; i++)
            c->udp[ch][i].repetition = 1;
        c->tx_enable[ch] = ch < b->nch;
        c->rx_enable[ch] = ch < b->nch;
        c->error_mode[ch] = 0;
    }
    b->committed = 1;
}

/* ---- common argument checks ------------------------------------------------------------- */

static board_t *board_ch(void *inst, int channel)
{
    board_t *b = connected(inst);
    return (b != NULL && valid_channel(b, channel)) ? b : NULL;
}

/* applyConfig = true pushes the change to the hardware at once; false leaves it pending until
 * applyConfiguration or commitConfig. Either way the stored value is what is reported. */
static b1_t done(board_t *b, b4_t applyConfig)
{
    b->committed = applyConfig ? 1 : 0;
    return 1;
}

static int valid_pattern(int p)
{
    return p >= 0 && p < PATTERN_COUNT;
}

/* ---- enables ---------------------------------------------------------------------------- */

API b1_t CALL mlbertmgr_RxEnable(void *instance, int32_t channel, b4_t status)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL)
        return 0;
    b->cfg.rx_enable[channel] = status != 0;
    return 1;
}

API b1_t CALL mlbertmgr_TxEnable(void *instance, int32_t channel, b4_t status)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL)
        return 0;
    b->cfg.tx_enable[channel] = status != 0;
    return 1;
}

API b1_t CALL mlbertmgr_getTxStatus(void *instance, int32_t channel, b4_t *isEnabled)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL || isEnabled == NULL)
        return 0;
    *isEnabled = b->cfg.tx_enable[channel];
    return 1;
}

API b1_t CALL mlbertmgr_getRxStatus(void *instance, int32_t channel, b4_t *isEnabled)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL || isEnabled == NULL)
        return 0;
    *isEnabled = b->cfg.rx_enable[channel];
    return 1;
}

API b1_t CALL mlbertmgr_RXautodetect(void *instance, int32_t channel, b4_t status)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL)
        return 0;
    b->cfg.rx_autodetect[channel] = status != 0;
    return 1;
}

API b1_t CALL mlbertmgr_applyConfiguration(void *instance)
{
    board_t *b = connected(instance);
    if (b == NULL)
        return 0;
    b->committed = 1;
    return 1;
}

API b1_t CALL mlbertmgr_commitConfig(void *instance)
{
    return mlbertmgr_applyConfiguration(instance);
}

/* ---- rate, modulation, coding ----------------------------------------------------------- */

/* Only the first element is read: the array carries no count. */
API b1_t CALL mlbertmgr_setLinerate(void *instance, const double *linerate, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || linerate == NULL || !(linerate[0] >= MIN_LINERATE && linerate[0] <= MAX_LINERATE))
        return 0;
    b->cfg.linerate = linerate[0];
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setEyeMode(void *instance, int32_t eyeMode, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || (eyeMode != EYE_NRZ && eyeMode != EYE_PAM4))
        return 0;
    b->cfg.eye_mode = eyeMode;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setGrayCoding(void *instance, b4_t enable, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL)
        return 0;
    b->cfg.gray_coding = enable != 0;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_getGrayCoding(void *instance, b4_t *isEnabled)
{
    board_t *b = connected(instance);
    if (b == NULL || isEnabled == NULL)
        return 0;
    *isEnabled = b->cfg.gray_coding;
    return 1;
}

/* Returns a four-byte BOOL: the import has no I1 return attribute. FEC needs its licence, which is
 * never applied here, so any mode other than "no FEC" is refused. */
API b4_t CALL mlbertmgr_setFECMode(void *inst, int32_t mode, int32_t pattern, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || !IS_FEC_MODE(mode) || pattern < 0 || pattern >= FECPATTERN_COUNT)
        return 0;
    if (mode != FEC_NONE)
        return 0;
    b->cfg.fec_mode = mode;
    b->cfg.fec_pattern = pattern;
    return done(b, applyConfig);
}

/* Four-byte BOOL result as well. The links are a channel mask; without a FEC licence none can be
 * configured. */
API b4_t CALL mlbertmgr_ConfigureFECLinks(void *inst, uint16_t channels, b4_t skipReset, b4_t applyConfig)
{
    board_t *b = connected(inst);
    (void)skipReset;
    if (b == NULL || (channels & ~(uint16_t)((1u << b->nch) - 1)) != 0)
        return 0;
    if (channels != 0 && b->cfg.fec_mode == FEC_NONE)
        return 0;
    b->cfg.fec_links = channels;
    return done(b, applyConfig);
}

API b4_t CALL mlbertmgr_setTapsMode(void *inst, int32_t mode, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || mode < 0 || mode >= TAPSMODE_COUNT)
        return 0;
    b->cfg.taps_mode = mode;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setDSPmode(void *inst, int32_t channel, int32_t mode, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL || mode < 0 || mode >= DSPMODE_COUNT)
        return 0;
    b->cfg.dsp_mode[channel] = mode;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setCTLE(void *instance, int32_t channel, int32_t ctle, b4_t applyConfig)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL || ctle < 0 || ctle > 31)
        return 0;
    b->cfg.ctle[channel] = ctle;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetAFETrim(void *inst, int32_t val, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || val < 0 || val >= AFETRIM_COUNT)
        return 0;
    b->cfg.afe_trim = val;
    return done(b, applyConfig);
}

/* ---- clocking --------------------------------------------------------------------------- */

API b1_t CALL mlbertmgr_setClockSource(void *instance, int32_t source, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || source < 0 || source >= CLOCKSOURCE_COUNT)
        return 0;
    b->cfg.clock_source = source;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setClockMode(void *instance, int32_t mode, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || mode < 0 || mode >= CLOCKMODE_COUNT)
        return 0;
    b->cfg.clock_mode = mode;
    return done(b, applyConfig);
}

/* Clock-out dividers: 1 and the powers of two from 4 to 128. */
int valid_divider(int divider)
{
    return divider >= 1 && divider <= 128 && (divider & (divider - 1)) == 0 && divider != 2;
}

API b1_t CALL mlbertmgr_setDivider(void *instance, int32_t divider, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || !valid_divider(divider))
        return 0;
    b->cfg.divider = divider;
    return done(b, applyConfig);
}

/* Clock output in MHz: the symbol rate (half the line rate in PAM4) over the divider. */
API b1_t CALL mlbertmgr_getClockOut(void *instance, double *freq)
{
    board_t *b = connected(instance);
    double baud;
    if (b == NULL || freq == NULL)
        return 0;
    baud = b->cfg.linerate * 1000.0 / (b->cfg.eye_mode == EYE_PAM4 ? 2.0 : 1.0);
    *freq = baud / (double)b->cfg.divider;
    return 1;
}

API b1_t CALL mlbertmgr_SetInputFrequency(void *instance, double fin, double lineRate, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || !(fin > 0) || !(lineRate >= MIN_LINERATE && lineRate <= MAX_LINERATE))
        return 0;
    b->cfg.input_frequency = fin;
    b->cfg.linerate = lineRate;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetCDRChannelSource(void *inst, int32_t option)
{
    board_t *b = board_ch(inst, option);
    if (b == NULL)
        return 0;
    b->cfg.cdr_source = option;
    return 1;
}

API b1_t CALL mlbertmgr_SetCDRDivider(void *inst, int32_t divider)
{
    board_t *b = connected(inst);
    /* The clock-out popup sends the divider itself: a power of two from 32 to 4096. */
    if (b == NULL || divider < 32 || divider > 4096 || (divider & (divider - 1)) != 0)
        return 0;
    b->cfg.cdr_divider = divider;
    return 1;
}

/* ---- patterns --------------------------------------------------------------------------- */

static void put_pattern(pattern_t *dst, const pattern_config_t *src)
{
    dst->pattern = src->pattern;
    dst->invert = src->invert != 0;
    dst->repetition = src->repetition;
}

API b1_t CALL mlbertmgr_setTxPattern(void *instance, int32_t channel, pattern_config_t p, b4_t applyConfig)
{
    board_t *b = board_ch(instance, channel);
    /* A transmitter cannot send "detect automatically". */
    if (b == NULL || !valid_pattern(p.pattern) || p.pattern == PATTERN_AUTODETECT || p.repetition < 0)
        return 0;
    put_pattern(&b->cfg.tx_pattern[channel], &p);
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setRxPattern(void *instance, int32_t channel, pattern_config_t p, b4_t applyConfig)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL || !valid_pattern(p.pattern) || p.repetition < 0)
        return 0;
    put_pattern(&b->cfg.rx_pattern[channel], &p);
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetUserDefinedPattern(void *inst, int32_t channel, udp_t p, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL || p.Pattern1.Repetition == 0)
        return 0;
    memset(b->cfg.udp[channel], 0, sizeof b->cfg.udp[channel]);
    b->cfg.udp[channel][0].pattern[0] = p.Pattern1.Pattern;
    b->cfg.udp[channel][0].repetition = p.Pattern1.Repetition;
    b->cfg.udp[channel][1].pattern[0] = p.Pattern2.Pattern;
    b->cfg.udp[channel][1].repetition = p.Pattern2.Repetition;
    b->cfg.udp_double[channel] = 0;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetUserDefinedDoublePattern(void *inst, int32_t channel, udp_double_t p, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    int i;
    if (b == NULL || p.Pattern1.Repetition == 0)
        return 0;
    for (i = 0; i < 2; i++) {
        b->cfg.udp[channel][0].pattern[i] = p.Pattern1.Pattern[i];
        b->cfg.udp[channel][1].pattern[i] = p.Pattern2.Pattern[i];
    }
    b->cfg.udp[channel][0].repetition = p.Pattern1.Repetition;
    b->cfg.udp[channel][1].repetition = p.Pattern2.Repetition;
    b->cfg.udp_double[channel] = 1;
    return done(b, applyConfig);
}

/* ---- amplitude and emphasis ------------------------------------------------------------- */

API b1_t CALL mlbertmgr_setAmplitude(void *instance, int32_t channel, int32_t amplitude, b4_t applyConfig)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL || amplitude < 0 || amplitude > MAX_AMPLITUDE_MV)
        return 0;
    b->cfg.amplitude[channel] = amplitude;
    return done(b, applyConfig);
}

/* The amplitude reached with these taps, in mV: the sum of the tap magnitudes (in thousandths of
 * the full swing; the FFE taps when pre, main and post are 0, as the TM4039F sends them), scaled
 * by scalingLevel percent. */
static int advanced_swing(const adv_amp_t *a)
{
    long sum = labs((long)a->pre) + labs((long)a->main_tap) + labs((long)a->post);
    int i;
    if (sum == 0)
        for (i = 0; i < NTAPS; i++)
            sum += labs((long)a->taps[i]);
    return (int)(sum * MAX_AMPLITUDE_MV / MAX_TAP * a->scaling / 100);
}

API b1_t CALL mlbertmgr_setAdvancedAmplitude(void *instance, int32_t channel, advanced_amplitude_t a,
                                             int32_t *amp, b4_t applyConfig)
{
    board_t *b = board_ch(instance, channel);
    adv_amp_t *d;
    int i;
    if (b == NULL || amp == NULL)
        return 0;
    if (abs(a.preEmphasis) + abs(a.mainTap) + abs(a.postEmphasis) > MAX_TAP || a.scalingLevel < 0 || a.scalingLevel > 100)
        return 0;
    d = &b->cfg.adv[channel];
    d->pre = a.preEmphasis;
    d->main_tap = a.mainTap;
    d->post = a.postEmphasis;
    d->inner = a.innerLevel;
    d->outer = a.outterLevel;
    d->scaling = a.scalingLevel;
    for (i = 0; i < NTAPS; i++)
        d->taps[i] = a.taps[i];
    *amp = advanced_swing(d);
    return done(b, applyConfig);
}

#define TAP_SETTER(name, field)                                                                   \
    API b1_t CALL name(void *instance, int32_t channel, int32_t value, b4_t applyConfig)          \
    {                                                                                             \
        board_t *b = board_ch(instance, channel);                                                 \
        if (b == NULL || value < -MAX_TAP || value > MAX_TAP)                                     \
            return 0;                                                                             \
        b->cfg.adv[channel].field = value;                                                        \
        return done(b, applyConfig);                                                              \
    }

TAP_SETTER(mlbertmgr_setMainTap, main_tap)
TAP_SETTER(mlbertmgr_setPreEmphasis, pre)
TAP_SETTER(mlbertmgr_setPostEmphasis, post)
TAP_SETTER(mlbertmgr_setInnerEyeLevel, inner)
TAP_SETTER(mlbertmgr_setOutterEyeLevel, outer)

API b1_t CALL mlbertmgr_setScalingLevel(void *instance, int32_t channel, int32_t scaling, b4_t applyConfig)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL || scaling < 0 || scaling > 100)
        return 0;
    b->cfg.adv[channel].scaling = scaling;
    return done(b, applyConfig);
}

/* Only a pointer to the taps arrives; the board takes NTAPS of them. */
API b1_t CALL mlbertmgr_SetTXOptimization(void *inst, const int16_t *taps)
{
    board_t *b = connected(inst);
    int i;
    if (b == NULL || taps == NULL)
        return 0;
    for (i = 0; i < NTAPS; i++)
        b->cfg.tx_optimization[i] = taps[i];
    return 1;
}

/* ---- TX emulation taps ------------------------------------------------------------------ */

/* Taps of a first-order channel whose loss at Nyquist is lossDb: h[n] = (1 - a) a^n with
 * (1 - a) / (1 + a) = 10^(-loss/20), in thousandths. */
static int emulation_taps(int32_t *taps, double lossDb)
{
    double g, a;
    int n;
    if (!(lossDb >= 0.0 && lossDb <= 40.0))
        return 0;
    g = pow(10.0, -lossDb / 20.0);
    a = (1.0 - g) / (1.0 + g);
    for (n = 0; n < NTAPS; n++)
        taps[n] = (int32_t)lround(1000.0 * (1.0 - a) * pow(a, n));
    return 1;
}

API b1_t CALL mlbertmgr_GetTxEmulationTapsFromLossAtNyquist(void *inst, int32_t *taps, double lossDb)
{
    board_t *b = connected(inst);
    if (b == NULL || taps == NULL)
        return 0;
    return (b1_t)emulation_taps(taps, lossDb);
}

/* Reads a Touchstone .s2p file and takes the insertion loss |S21| at the Nyquist frequency of the
 * current line rate (linear interpolation between the listed frequencies). */
API b1_t CALL mlbertmgr_GetTxEmulationTapsFromSParams(void *inst, int32_t *taps, const char *path)
{
    board_t *b = connected(inst);
    FILE *f;
    char line[1024];
    double unit = 1e9, nyquist, prev_f = -1, prev_db = 0, loss = -1;
    char format[4] = "MA";
    if (b == NULL || taps == NULL || path == NULL)
        return 0;
    nyquist = b->cfg.linerate * 1e9 / (b->cfg.eye_mode == EYE_PAM4 ? 4.0 : 2.0);
    f = fopen(path, "r");
    if (f == NULL)
        return 0;
    while (fgets(line, sizeof line, f) != NULL) {
        char *p = line;
        double v[9];
        double fr, db;
        int n;
        while (*p == ' ' || *p == '\t')
            p++;
        if (*p == '!' || *p == '\n' || *p == '\r' || *p == '\0')
            continue;
        if (*p == '#') {
            char tok[16];
            int off;
            p++;
            while (sscanf(p, "%15s%n", tok, &off) == 1) {
                if (!strcasecmp(tok, "HZ")) unit = 1;
                else if (!strcasecmp(tok, "KHZ")) unit = 1e3;
                else if (!strcasecmp(tok, "MHZ")) unit = 1e6;
                else if (!strcasecmp(tok, "GHZ")) unit = 1e9;
                else if (!strcasecmp(tok, "DB") || !strcasecmp(tok, "MA") || !strcasecmp(tok, "RI")) {
                    format[0] = (char)toupper((unsigned char)tok[0]);
                    format[1] = (char)toupper((unsigned char)tok[1]);
                }
                p += off;
            }
            continue;
        }
        n = sscanf(p, "%lf %lf %lf %lf %lf %lf %lf %lf %lf", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5],
                   &v[6], &v[7], &v[8]);
        if (n < 5)
            continue;
        fr = v[0] * unit;
        /* S21 is the second pair: v[3], v[4]. */
        if (format[0] == 'D')
            db = v[3];
        else if (format[0] == 'R')
            db = 20.0 * log10(sqrt(v[3] * v[3] + v[4] * v[4]));
        else
            db = 20.0 * log10(fabs(v[3]));
        if (fr >= nyquist) {
            if (prev_f < 0 || fr == prev_f)
                loss = -db;
            else
                loss = -(prev_db + (db - prev_db) * (nyquist - prev_f) / (fr - prev_f));
            break;
        }
        prev_f = fr;
        prev_db = db;
    }
    fclose(f);
    if (loss < 0)
        return 0;                        /* file does not reach the Nyquist frequency */
    return (b1_t)emulation_taps(taps, loss);
}

/* ---- error insertion -------------------------------------------------------------------- */

#define ERROR_CONTINUOUS 0xFF   /* duration of a continuous insertion: the channel's ErrorInsertionMask */
#define MAX_VALUE_ERROR 127     /* the board views' MaxValueError */

/* Bits between two errors of a continuous insertion with this gap, as the program's
 * CalculateErrorInsertionRate counts them (integer arithmetic; 0 for no whole bit). */
static int continuous_bits(const config_t *c, int pattern, int gap)
{
    int per = 1;
    if (c->eye_mode == EYE_NRZ)
        per = pattern == ERRORPATTERN_TWOCONSECUTIVEBITS ? 2
            : (pattern == ERRORPATTERN_WORD00_1N || pattern == ERRORPATTERN_WORD11_A1) ? 64
            : pattern == ERRORPATTERN_WORD11_1N ? 128 : 1;
    else if (c->eye_mode == EYE_PAM4)
        per = pattern == ERRORPATTERN_ONEEVERYBIT ? 2 : pattern == ERRORPATTERN_WORD00_1N ? 128 : 1;
    return (MAX_VALUE_ERROR + 1) / 2 * (gap + 1) / per;
}

/* Errors per bit the lane's gap, duration and pattern make (at most every other bit): continuous,
 * one error every continuous_bits; otherwise bursts of duration errors every (gap + 1) * 64 bits. */
double lane_error_rate(const config_t *c, int ch)
{
    double rate;
    int n;
    if (c->error_duration[ch] == ERROR_CONTINUOUS) {
        n = continuous_bits(c, c->error_mode[ch], c->error_gap[ch]);
        rate = n > 0 ? 1.0 / n : 1.0;
    } else {
        rate = (double)c->error_duration[ch] / ((double)(c->error_gap[ch] + 1) * 64.0);
    }
    return rate > 0.5 ? 0.5 : rate;
}

/* The rate comes in million errors per second, as the error-insertion popup sends it (0 to 1000).
 * The board holds it as a continuous insertion of the lane's pattern, with the gap whose rate (line
 * rate over continuous_bits, at least 2 bits) is nearest the one asked; that rate comes back in
 * actual. */
API b1_t CALL mlbertmgr_setErrorRate(void *inst, int32_t channel, double rate, double *actual, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    double mbits, best = -1.0;
    int gap, n, pick = 0;
    if (b == NULL || actual == NULL || !(rate >= 0.0 && rate <= MAX_ERROR_RATE))
        return 0;
    mbits = b->cfg.linerate * 1000.0;    /* million bits per second */
    for (gap = 0; gap <= 0xFF; gap++) {
        n = continuous_bits(&b->cfg, b->cfg.error_mode[channel], gap);
        if (n >= 2 && (best < 0.0 || fabs(mbits / n - rate) < fabs(best - rate))) {
            best = mbits / n;
            pick = gap;
        }
    }
    b->cfg.error_gap[channel] = (uint8_t)pick;
    b->cfg.error_duration[channel] = ERROR_CONTINUOUS;
    b->cfg.error_state[channel] = 1;
    b->cfg.error_rate[channel] = lane_error_rate(&b->cfg, channel);
    *actual = best;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setErrorPattern(void *inst, int32_t channel, error_struct_t e, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL || e.pattern < 0 || e.pattern >= ERRORPATTERN_COUNT)
        return 0;
    b->cfg.error_mode[channel] = e.pattern;
    b->cfg.error_gap[channel] = e.gap;
    b->cfg.error_duration[channel] = e.duration;
    b->cfg.error_state[channel] = 1;
    b->cfg.error_rate[channel] = lane_error_rate(&b->cfg, channel);
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_StopErrorInsertion(void *inst, int32_t channel, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL)
        return 0;
    b->cfg.error_state[channel] = 0;
    b->cfg.error_rate[channel] = 0.0;
    return done(b, applyConfig);
}

/* ---- noise ------------------------------------------------------------------------------ */

API b1_t CALL mlbertmgr_SetNoiseLinerate(void *inst, const double *linerate, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || linerate == NULL || !(linerate[0] >= MIN_LINERATE && linerate[0] <= MAX_LINERATE))
        return 0;
    b->cfg.noise_linerate = linerate[0];
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_EnableNoise(void *inst, int32_t channel, b4_t enable, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL)
        return 0;
    b->cfg.noise_enabled[channel] = enable != 0;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetNoiseLevel(void *inst, int32_t channel, int32_t level, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL || level < 0 || level > 4095)
        return 0;
    b->cfg.noise_level[channel] = level;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetNoiseTxPattern(void *inst, int32_t channel, pattern_config_t p, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL || !valid_pattern(p.pattern) || p.pattern == PATTERN_AUTODETECT)
        return 0;
    put_pattern(&b->cfg.noise_pattern[channel], &p);
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetShallowLoopback(void *inst, b4_t enable, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL)
        return 0;
    b->cfg.shallow_loopback = enable != 0;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetNoiseStatus(void *inst, b4_t enable, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL)
        return 0;
    b->cfg.noise_status = enable != 0;
    return done(b, applyConfig);
}

/* The burst rate the noise controls give is taken in steps of 1/65536: the rate in force is the
   nearest step. */
API b1_t CALL mlbertmgr_SetNoiseBurstRate(void *inst, int32_t channel, double burstRate, double *actual,
                                          b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    double step;
    if (b == NULL || actual == NULL || !(burstRate >= 0.0))
        return 0;
    step = 1.0 / 65536.0;
    b->cfg.noise_burst[channel] = floor(burstRate / step + 0.5) * step;
    *actual = b->cfg.noise_burst[channel];
    return done(b, applyConfig);
}

/* Noise level limits for a channel pair, from the channel's amplitude: {min, max}. */
API b1_t CALL mlbertmgr_LoadNoiseCalibrationValues(void *inst, uint16_t channel, double *value, int32_t *len,
                                                   b4_t forceUpdate)
{
    board_t *b = board_ch(inst, channel);
    (void)forceUpdate;
    if (b == NULL || value == NULL || len == NULL)
        return 0;
    value[0] = 0.0;
    value[1] = b->cfg.amplitude[channel] / 4.0;
    *len = 2;
    return 1;
}

/* ---- phase and frequency modulation (jitter) -------------------------------------------- */

#define SJ_POINTS 10

/* Calibrated sinusoidal-jitter frequencies in kHz: decades from 10 kHz, scaled to the line rate. */
static uint16_t sj_frequency(const board_t *b, int i)
{
    double f = 10.0 * pow(10.0, i * 3.0 / (SJ_POINTS - 1)) * b->cfg.linerate / 53.125;
    return (uint16_t)(f > 65535.0 ? 65535.0 : f);
}

API b1_t CALL mlbertmgr_LoadFrequenciesofCalibration(void *inst, uint16_t channel, uint16_t *data, int32_t *length,
                                                     b4_t forceUpdate)
{
    board_t *b = board_ch(inst, channel);
    int i;
    (void)forceUpdate;
    if (b == NULL || data == NULL || length == NULL)
        return 0;
    for (i = 0; i < SJ_POINTS; i++)
        data[i] = sj_frequency(b, i);
    *length = SJ_POINTS;
    return 1;
}

/* The jitter calibration table the PM/FM popups and the JTOL sweep read: for each calibrated
 * frequency, a, b, c, d of Y = aX^3 + bX^2 + cX + d, the modulator's DAC word (0..4095) for an
 * amplitude of X ps, then the amplitude's min and max in ps; entries 0-59 for line rates up to
 * 30 Gb/s, 60-119 above. The phase modulator reaches 2 UI at any tone, the frequency modulator
 * 20 UI, falling as 1/f above the first decade; a UI in ps is that of the line rate, taken within
 * each half's band. The DAC word is linear in the amplitude (a = b = d = 0). */
API b1_t CALL mlbertmgr_LoadSJCalibrationValues(void *inst, uint16_t channel, double *data, int32_t *length,
                                                b4_t isPM, b4_t forceUpdate)
{
    board_t *b = board_ch(inst, channel);
    int half, i;
    (void)forceUpdate;
    if (b == NULL || data == NULL || length == NULL)
        return 0;
    for (half = 0; half < 2; half++) {
        double ui_ps = 1000.0 / (half == 0 ? fmin(b->cfg.linerate, 30.0) : fmax(b->cfg.linerate, 30.0));
        for (i = 0; i < SJ_POINTS; i++) {
            double *e = data + 6 * (half * SJ_POINTS + i);
            double reach = isPM ? 2.0 : fmin(20.0, 200.0 / pow(10.0, i * 3.0 / (SJ_POINTS - 1)));
            e[0] = e[1] = e[3] = e[4] = 0.0;
            e[5] = reach * ui_ps;
            e[2] = MAX_DAC / e[5];
        }
    }
    *length = 12 * SJ_POINTS;
    return 1;
}

API b1_t CALL mlbertmgr_SetPMAmplitudeUI(void *inst, uint16_t channel, double DDSFreq, double UI, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    if (b == NULL || !(DDSFreq > 0.0) || !(UI >= 0.0))
        return 0;
    b->cfg.pm_dds[channel] = DDSFreq;
    b->cfg.pm_ui[channel] = UI;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_EnablePM(void *inst, b4_t enable, uint16_t SJenabled, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || (SJenabled & ~(uint16_t)((1u << b->nch) - 1)) != 0)
        return 0;
    b->cfg.pm_enabled = enable != 0;
    b->cfg.pm_sj_channels = SJenabled;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_EnableFM(void *inst, b4_t enable, uint16_t SJenabled, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || (SJenabled & ~(uint16_t)((1u << b->nch) - 1)) != 0)
        return 0;
    b->cfg.fm_enabled = enable != 0;
    b->cfg.fm_sj_channels = SJenabled;
    return done(b, applyConfig);
}

#define U16_SETTER(name, field, max)                                                              \
    API b1_t CALL name(void *inst, uint16_t value, b4_t applyConfig)                              \
    {                                                                                             \
        board_t *b = connected(inst);                                                             \
        if (b == NULL || value > (max))                                                           \
            return 0;                                                                             \
        b->cfg.field = value;                                                                     \
        return done(b, applyConfig);                                                              \
    }

/* 12-bit DAC words (the PM shift too: the PM popup's shift box and slider take 0..4095), except
 * the FM shifter (phase, 0..359 degrees). */
U16_SETTER(mlbertmgr_SetPMamplitude, pm_amplitude, MAX_DAC)
U16_SETTER(mlbertmgr_SetPMRJamplitude, pm_rj_amplitude, MAX_DAC)
U16_SETTER(mlbertmgr_SetPMPhaseShift, pm_shift, MAX_DAC)
U16_SETTER(mlbertmgr_SetPMPRBBSamplitude, pm_prbs_amplitude, MAX_DAC)
U16_SETTER(mlbertmgr_SetPMdataSwing, pm_swing, MAX_DAC)
U16_SETTER(mlbertmgr_SetPMdataPattern, pm_pattern, PATTERN_COUNT - 1)
U16_SETTER(mlbertmgr_SetFMamplitude, fm_amplitude, MAX_DAC)
U16_SETTER(mlbertmgr_SetFMRJamplitude, fm_rj_amplitude, MAX_DAC)
U16_SETTER(mlbertmgr_SetFMPhaseShift, fm_shift, MAX_SHIFT)

/* Frequency 0 is no tone: the PM/FM popup sends it when SJ is ticked, before a frequency is
 * chosen. */
API b1_t CALL mlbertmgr_SetPMfrequency(void *inst, uint64_t frequency, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || frequency > MAX_MOD_FREQUENCY)
        return 0;
    b->cfg.pm_frequency = frequency;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetFMfrequency(void *inst, uint64_t frequency, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || frequency > MAX_MOD_FREQUENCY)
        return 0;
    b->cfg.fm_frequency = frequency;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_EnablePMRJ(void *inst, b4_t enable, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL)
        return 0;
    b->cfg.pm_rj_enabled = enable != 0;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_EnableFMRJ(void *inst, b4_t enable, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL)
        return 0;
    b->cfg.fm_rj_enabled = enable != 0;
    return done(b, applyConfig);
}

/* ---- calibration and optimal settings stores -------------------------------------------- */

/* The load buffers the wrapper passes hold 9 doubles and 12 ints, so no more can be stored. */
#define CAL_CAPACITY 9
#define OPT_CAPACITY 12

API b1_t CALL mlbertmgr_SaveCalibrationValues(void *inst, int32_t channel, int32_t mode, const double *data,
                                              int32_t length, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    (void)applyConfig;
    if (b == NULL || mode < 0 || mode >= CAL_MODES || length < 0 || length > CAL_CAPACITY ||
        (data == NULL && length > 0))
        return 0;
    if (length > 0)
        memcpy(b->cal[channel][mode], data, (size_t)length * sizeof *data);
    b->cal_len[channel][mode] = length;
    return 1;
}

API b1_t CALL mlbertmgr_LoadCalibrationValues(void *inst, int32_t channel, int32_t mode, double *data,
                                              int32_t *len, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    (void)applyConfig;
    if (b == NULL || mode < 0 || mode >= CAL_MODES || data == NULL || len == NULL)
        return 0;
    memcpy(data, b->cal[channel][mode], (size_t)b->cal_len[channel][mode] * sizeof *data);
    *len = b->cal_len[channel][mode];
    return 1;
}

API b1_t CALL mlbertmgr_SaveOptimalSettings(void *inst, int32_t channel, int32_t mode, const int32_t *data,
                                            int32_t length, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    (void)applyConfig;
    if (b == NULL || mode < 0 || mode >= CAL_MODES || length < 0 || length > OPT_CAPACITY ||
        (data == NULL && length > 0))
        return 0;
    if (length > 0)
        memcpy(b->opt[channel][mode], data, (size_t)length * sizeof *data);
    b->opt_len[channel][mode] = length;
    return 1;
}

API b1_t CALL mlbertmgr_LoadOptimalSettings(void *inst, int32_t channel, int32_t mode, int32_t *data, int32_t *len,
                                            b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    (void)applyConfig;
    if (b == NULL || mode < 0 || mode >= CAL_MODES || data == NULL || len == NULL)
        return 0;
    memcpy(data, b->opt[channel][mode], (size_t)b->opt_len[channel][mode] * sizeof *data);
    *len = b->opt_len[channel][mode];
    return 1;
}

/* ---- registers, pins, adapter ----------------------------------------------------------- */

API b1_t CALL mlbertmgr_WriteAddress(void *inst, int32_t address, const uint16_t *data, int32_t length)
{
    board_t *b = connected(inst);
    int i;
    if (b == NULL || data == NULL || length <= 0 || address < 0 ||
        (long)address + length > (long)(sizeof b->fpga / sizeof b->fpga[0]))
        return 0;
    for (i = 0; i < length; i++)
        b->fpga[address + i] = data[i];
    return 1;
}

API b1_t CALL mlbertmgr_SetControlPin(void *inst, int32_t cntrl, b4_t status)
{
    board_t *b = connected(inst);
    if (b == NULL || cntrl < 0 || cntrl >= HWSIGNAL_COUNT)
        return 0;
    if (status)
        b->cfg.control_pins |= 1u << cntrl;
    else
        b->cfg.control_pins &= ~(1u << cntrl);
    return 1;
}

/* LPMode and ResetL follow the control pins set. */
API b1_t CALL mlbertmgr_ReadLPModeandResetL(void *inst, b4_t *LPMode, b4_t *ResetL, b4_t applyConfig)
{
    board_t *b = connected(inst);
    (void)applyConfig;
    if (b == NULL || LPMode == NULL || ResetL == NULL)
        return 0;
    *LPMode = (b->cfg.control_pins & HWSIGNAL_LPMODE_MASK) != 0;
    *ResetL = (b->cfg.control_pins & HWSIGNAL_RESETL_MASK) != 0;
    return 1;
}

API b1_t CALL mlbertmgr_ReadLPModeandResetandModSelLQDD(void *inst, b4_t *LPMode, b4_t *ResetL, b4_t *ModeSel,
                                                        b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || ModeSel == NULL || !mlbertmgr_ReadLPModeandResetL(inst, LPMode, ResetL, applyConfig))
        return 0;
    *ModeSel = (b->cfg.control_pins & HWSIGNAL_MODSEL_MASK) != 0;
    return 1;
}

API b1_t CALL mlbertmgr_SetExternalAdapterMode(void *inst, b4_t isEnabled)
{
    board_t *b = connected(inst);
    if (b == NULL)
        return 0;
    b->cfg.external_adapter = isEnabled != 0;
    return 1;
}

API b1_t CALL mlbertmgr_SetDaughterCardType(void *instance, int32_t type, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || type < 0 || type >= DAUGHTERCARD_COUNT)
        return 0;
    b->cfg.daughter_card = type;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_setMonitorChannel(void *instance, int32_t channel, b4_t applyConfig)
{
    board_t *b = board_ch(instance, channel);
    if (b == NULL)
        return 0;
    b->cfg.monitor_channel = channel;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_SetCMISMode(void *inst, int32_t status, b4_t applyConfig)
{
    board_t *b = connected(inst);
    if (b == NULL || status < 0 || status > 1)
        return 0;
    b->cfg.cmis_mode = status;
    return done(b, applyConfig);
}

API b1_t CALL mlbertmgr_EnableEPPSMonitor(void *instance, int32_t status, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || status < 0 || status > 1)
        return 0;
    b->cfg.epps_status = status;
    return done(b, applyConfig);
}

/* Spread-spectrum readout from the state: activity, a 33 kHz triangle at 50 % duty, and the
 * modulation period counted in line-rate Mbit per cycle. */
API b1_t CALL mlbertmgr_ReadEPPS(void *instance, int32_t *activity, int32_t *frequency, int32_t *duty,
                                 int32_t *period, b4_t applyConfig)
{
    board_t *b = connected(instance);
    (void)applyConfig;
    if (b == NULL || activity == NULL || frequency == NULL || duty == NULL || period == NULL)
        return 0;
    *activity = b->cfg.epps_status;
    *frequency = b->cfg.epps_status ? 33 : 0;
    *duty = b->cfg.epps_status ? 50 : 0;
    *period = b->cfg.epps_status ? (int32_t)(b->cfg.linerate * 1000.0 / 33.0) : 0;
    return 1;
}

API b1_t CALL mlbertmgr_EnableCNAloopback(void *instance, int32_t status, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL || status < 0 || status > 1)
        return 0;
    b->cfg.cna_loopback = status;
    return done(b, applyConfig);
}

/* Supply current in mA: a base load plus each enabled transmitter at its swing. */
API b1_t CALL mlbertmgr_ReadCurrent(void *instance, int32_t *value, b4_t applyConfig)
{
    board_t *b = connected(instance);
    int ch;
    long ma = 800;
    (void)applyConfig;
    if (b == NULL || value == NULL)
        return 0;
    for (ch = 0; ch < b->nch; ch++)
        if (b->cfg.tx_enable[ch])
            ma += 40 + b->cfg.amplitude[ch] / 20;
    *value = (int32_t)ma;
    return 1;
}

API b1_t CALL mlbertmgr_SetALBPowerSpot(void *inst, int32_t index, int32_t value, b4_t applyConfig)
{
    board_t *b = connected(inst);
    (void)applyConfig;
    if (b == NULL || index < 0 || index >= ALB_SPOTS)
        return 0;
    b->alb_spot[index] = value;
    return 1;
}

API b1_t CALL mlbertmgr_ReadALBPowerSpot(void *inst, int32_t index, int32_t *value, b4_t applyConfig)
{
    board_t *b = connected(inst);
    (void)applyConfig;
    if (b == NULL || value == NULL || index < 0 || index >= ALB_SPOTS)
        return 0;
    *value = b->alb_spot[index];
    return 1;
}

/* Insertions of a module into the cage: counted by the adapter, one since connecting when a module
 * is present. */
API b1_t CALL mlbertmgr_GetInsertionCounter(void *inst, int32_t *counter, b4_t applyConfig)
{
    board_t *b = connected(inst);
    (void)applyConfig;
    if (b == NULL || counter == NULL)
        return 0;
    *counter = (b->adapter_board || b->cfg.external_adapter) ? 1 : 0;
    return 1;
}

API b1_t CALL mlbertmgr_SetVGAgain(void *inst, int32_t channel, int32_t isenabled, int32_t gain, int32_t isSet,
                                   b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    (void)applyConfig;
    if (b == NULL || gain < 0 || gain > 63)
        return 0;
    b->cfg.vga_enabled[channel] = isenabled != 0;
    if (isSet)
        b->cfg.vga_gain[channel] = gain;
    return 1;
}

API b1_t CALL mlbertmgr_GetVGAgain(void *inst, int32_t channel, int32_t *gain, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    (void)applyConfig;
    if (b == NULL || gain == NULL)
        return 0;
    *gain = b->cfg.vga_enabled[channel] ? b->cfg.vga_gain[channel] : 0;
    return 1;
}

/* The CDR locks when the receiver is on and its pattern matches what the transmitter of the same
 * lane sends (the stand-in loops each lane back), or is detected automatically (the AUTO pattern,
 * or auto-detect switched on by RXautodetect). */
int rx_locked(const board_t *b, int ch)
{
    const pattern_t *rx = &b->cfg.rx_pattern[ch];
    const pattern_t *tx = &b->cfg.tx_pattern[ch];
    if (!b->cfg.rx_enable[ch] || !b->cfg.tx_enable[ch])
        return 0;
    if (rx->pattern == PATTERN_AUTODETECT || b->cfg.rx_autodetect[ch])
        return 1;
    return rx->pattern == tx->pattern && rx->invert == tx->invert;
}

API b1_t CALL mlbertmgr_GetCDRLock(void *inst, int32_t channel, int32_t *lockstatus, b4_t applyConfig)
{
    board_t *b = board_ch(inst, channel);
    (void)applyConfig;
    if (b == NULL || lockstatus == NULL)
        return 0;
    *lockstatus = rx_locked(b, channel);
    return 1;
}

API b1_t CALL mlbertmgr_ResetConfigToDefault(void *instance, b4_t applyConfig)
{
    board_t *b = connected(instance);
    if (b == NULL)
        return 0;
    config_defaults(b);
    b->committed = applyConfig ? 1 : 0;
    return 1;
}
