/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 * Written from the callers (the DllImports of IXROREL.BERT2) only.
 *
 * This file: BER capture, monitors and histograms. The stand-in loops every lane back to itself:
 * a receiver locks when it is on and expects what its transmitter sends, and the errors it counts
 * are the ones the error insertion of that lane puts in.
 */
#include "board.h"
#include "marshal.h"

#include <math.h>
#include <string.h>
#include <time.h>

/* ---- BER capture ------------------------------------------------------------------------ */

API b1_t CALL mlbertmgr_StartBERCaptureLoop(void *inst, uint16_t channels)
{
    board_t *b = connected(inst);
    const struct timespec tick = {0, 10 * 1000 * 1000};
    int ch;
    if (b == NULL || channels == 0 || (channels & ~(uint16_t)((1u << b->nch) - 1)) != 0)
        return 0;
    b->ber_running = 1;
    b->ber_channels = channels;
    b->ber_start = b->ber_last = now_seconds();
    for (ch = 0; ch < MAXCH; ch++) {
        b->ber_total_bits[ch] = 0;
        b->ber_total_errors[ch] = 0;
        b->ber_error_carry[ch] = 0.0;
    }
    /* A capture loop: it returns once stopBER (or closing the connection) ends the run from
     * another thread, the data being read meanwhile with GetAvailableBERData. */
    while (__atomic_load_n(&b->ber_running, __ATOMIC_SEQ_CST) && __atomic_load_n(&b->connected, __ATOMIC_SEQ_CST))
        nanosleep(&tick, NULL);
    return __atomic_load_n(&b->connected, __ATOMIC_SEQ_CST) ? 1 : 0;
}

/* One record per read: for each channel captured, the bits that went by since the last read
 * (line rate x time) and the errors the insertion rate puts in them. Returns the number of
 * records, 0 when no capture runs, -1 without a connection. */
API int32_t CALL mlbertmgr_GetAvailableBERData(void *inst, measurements_data_t *data)
{
    board_t *b = connected(inst);
    ber_sample_t s[MAXCH];
    double now, elapsed;
    int ch;
    if (b == NULL || data == NULL)
        return -1;
    if (!b->ber_running)
        return 0;
    now = now_seconds();
    elapsed = now - b->ber_last;
    b->ber_last = now;
    memset(s, 0, sizeof s);
    for (ch = 0; ch < b->nch; ch++) {
        double bits, errors;
        if (!(b->ber_channels & (1u << ch)) || !b->cfg.rx_enable[ch])
            continue;
        s[ch].enabled = 1;
        s[ch].locked = rx_locked(b, ch);
        bits = floor(b->cfg.linerate * 1e9 * elapsed);
        if (s[ch].locked) {
            errors = bits * b->cfg.error_rate[ch] + b->ber_error_carry[ch];
            b->ber_error_carry[ch] = errors - floor(errors);
            errors = floor(errors);
        } else {
            errors = floor(bits / 2);        /* a receiver out of lock sees noise */
        }
        s[ch].bits = (uint64_t)bits;
        s[ch].errors = (uint64_t)errors;
        b->ber_total_bits[ch] += s[ch].bits;
        b->ber_total_errors[ch] += s[ch].errors;
        s[ch].total_bits = b->ber_total_bits[ch];
        s[ch].total_errors = b->ber_total_errors[ch];
        s[ch].time_ms = (now - b->ber_start) * 1000.0;
        /* PAM4 symbols carry an MSB and an LSB: errors split between the two eyes, the odd one to
         * the MSB. NRZ has only the one bit. */
        if (b->cfg.eye_mode == EYE_PAM4) {
            s[ch].errors_msb = (s[ch].errors + 1) / 2;
            s[ch].errors_lsb = s[ch].errors / 2;
            s[ch].total_msb = (s[ch].total_errors + 1) / 2;
            s[ch].total_lsb = s[ch].total_errors / 2;
        } else {
            s[ch].errors_msb = s[ch].errors;
            s[ch].total_msb = s[ch].total_errors;
        }
    }
    fill_measurement(&data[0], b, s);
    return 1;
}

/* Stopping with no capture running is not an error: the program stops before every disconnect. */
API b1_t CALL mlbertmgr_stopBER(void *inst)
{
    board_t *b = connected(inst);
    if (b == NULL)
        return 0;
    b->ber_running = 0;
    return 1;
}

/* ---- monitors --------------------------------------------------------------------------- */

/* Die temperature in degrees C: ambient plus the heat of each transmitter at its swing. */
static double board_temperature(const board_t *b, int sensor)
{
    double t = 28.0 + sensor * 1.5;
    int ch;
    for (ch = 0; ch < b->nch; ch++)
        if (b->cfg.tx_enable[ch])
            t += (0.6 + b->cfg.amplitude[ch] / 1000.0) * 8.0 / b->nch;
    if (b->cfg.noise_status)
        t += 2.0;
    return t;
}

/* Supply current in mA drawn by the transmitters. */
static double tx_current(const board_t *b)
{
    double ma = 0.0;
    int ch;
    for (ch = 0; ch < b->nch; ch++)
        if (b->cfg.tx_enable[ch])
            ma += 40.0 + b->cfg.amplitude[ch] / 20.0;
    return ma;
}

static int module_present(const board_t *b)
{
    return b->adapter_board || b->cfg.external_adapter;
}

/* The module's own readings: temperature in degrees C, supply in 100 uV. */
double module_temperature(const board_t *b)
{
    return board_temperature(b, 2);
}

double module_supply(const board_t *b)
{
    return 33000.0 - tx_current(b);
}

/* Low alarm, low warning, high warning and high alarm thresholds of a module reading. */
typedef struct {
    double la, lw, hw, ha;
} limits_t;

/* The flag word of a module reading: bit 0 high alarm, 1 low alarm, 2 high warning, 3 low warning. */
static uint16_t ddm_flags(double v, const limits_t *t)
{
    return (uint16_t)((v > t->ha) | (v < t->la) << 1 | (v > t->hw) << 2 | (v < t->lw) << 3);
}

/* Words per channel of the FFE taps block, in a single or a multi read: MAXCHANNELS, or 27 on
 * the four boards with the long equalizer. */
static int ffe_words(const board_t *b)
{
    switch (b->board_id) {
    case 4749: case 5749: case 1749: case 6749:
        return 27;
    default:
        return MAXCH;
    }
}

static int block_words(const board_t *b, int flag, int multi)
{
    if (multi && flag == MONITOR_ADAPTER)
        return 26;
    if (multi && flag == MONITOR_TRANSCEIVER)
        return 80;
    if (flag == MONITOR_FFETAPS)
        return ffe_words(b) * b->nch;
    return b->nch;
}

/* Fills the block of one monitor flag; returns the words written. */
static int monitor_block(const board_t *b, int flag, int multi, uint16_t *out)
{
    int n = block_words(b, flag, multi);
    int ch, i;
    memset(out, 0, (size_t)n * sizeof *out);
    switch (flag) {
    case MONITOR_CDR:
    case MONITOR_PRBSLOCK:
        for (ch = 0; ch < b->nch; ch++)
            out[ch] = (uint16_t)rx_locked(b, ch);                   /* 1 = locked */
        break;
    case MONITOR_LOS:
        for (ch = 0; ch < b->nch; ch++)
            out[ch] = (uint16_t)!(b->cfg.rx_enable[ch] && b->cfg.tx_enable[ch]);  /* 1 = no signal */
        break;
    case MONITOR_GAIN:
        for (ch = 0; ch < b->nch; ch++)
            out[ch] = (uint16_t)(b->cfg.vga_enabled[ch] ? b->cfg.vga_gain[ch] : 0);
        break;
    case MONITOR_EPPSACT:
        for (ch = 0; ch < b->nch; ch++)
            out[ch] = (uint16_t)b->cfg.epps_status;
        break;
    case MONITOR_FFETAPS: {
        /* The receiver's equalizer undoes the transmitter's emphasis: taps are the transmit taps
         * mirrored around the main cursor (word 1), signed, in 1/256. */
        int k = ffe_words(b);
        for (ch = 0; ch < b->nch; ch++) {
            const adv_amp_t *a = &b->cfg.adv[ch];
            for (i = 0; i < k; i++) {
                int v;
                if (i == 0)
                    v = -a->pre * 256 / MAX_TAP;
                else if (i == 1)
                    v = 256;
                else if (i == 2)
                    v = -a->post * 256 / MAX_TAP;
                else
                    v = i < NTAPS ? -a->taps[i] * 256 / MAX_TAP : 0;
                out[ch * k + i] = (uint16_t)(int16_t)v;
            }
        }
        break;
    }
    case MONITOR_ADAPTER:
        if (module_present(b)) {
            /* supplies in mV (VCC, VCC1, VCCTX, VCCRX), with 0.1 ohm of drop under load */
            double ma = tx_current(b);
            out[0] = (uint16_t)lround(3300.0 - ma * 0.1);
            out[1] = (uint16_t)lround(3300.0 - ma * 0.05);
            out[2] = (uint16_t)lround(3300.0 - ma * 0.08);
            out[3] = (uint16_t)lround(3300.0 - ma * 0.02);
            /* currents in mA */
            out[4] = (uint16_t)lround(ma + 150.0);
            out[5] = (uint16_t)lround(ma / 2.0 + 50.0);
            out[6] = (uint16_t)lround(ma);
            out[7] = 150;
            /* temperatures in 0.1 degC */
            out[8] = (uint16_t)lround(board_temperature(b, 0) * 10.0);
            out[9] = (uint16_t)lround(board_temperature(b, 1) * 10.0);
            out[10] = (uint16_t)b->cfg.external_adapter;
            out[11] = (uint16_t)b->cfg.control_pins;
        }
        break;
    case MONITOR_TRANSCEIVER:
        if (module_present(b)) {
            /* module temperature (0.1 degC), supply (0.1 mV), then per lane: TX bias (2 uA),
             * TX power and RX power (0.1 uW); then AUX1-3 as page 01h byte 145 gives them (custom:
             * the TX current in mA; laser temperature in 1/256 degC; VCC in 0.1 mV), and the flag
             * word of each reading against its thresholds: temperature, supply, AUX1-3 (AUX1, a
             * custom monitor, has none), then per lane TX bias, TX power and RX power. A lane with
             * no light raises its low alarms. */
            static const limits_t temp = {-50, 0, 700, 750}, vcc = {29700, 31350, 34650, 36300},
                                  laser = {-1280, 0, 17920, 19200}, bias = {500, 1000, 6000, 7500},
                                  power = {1000, 2000, 20000, 30000};
            out[0] = (uint16_t)lround(module_temperature(b) * 10.0);
            out[1] = (uint16_t)lround(module_supply(b));
            for (ch = 0; ch < b->nch && ch < 8; ch++) {
                int on = b->cfg.tx_enable[ch] && !b->txvr.tx_output_disable[ch];
                out[2 + ch] = (uint16_t)(on ? 3000 + b->cfg.amplitude[ch] : 0);
                out[10 + ch] = (uint16_t)(on ? 5000 + 5 * b->cfg.amplitude[ch] : 0);
                out[18 + ch] = (uint16_t)(on && b->cfg.rx_enable[ch] ? 4000 + 4 * b->cfg.amplitude[ch] : 0);
                out[34 + ch] = ddm_flags(out[2 + ch], &bias);
                out[42 + ch] = ddm_flags(out[10 + ch], &power);
                out[50 + ch] = ddm_flags(out[18 + ch], &power);
            }
            out[26] = (uint16_t)lround(tx_current(b));
            out[27] = (uint16_t)lround(board_temperature(b, 3) * 256.0);
            out[28] = out[1];
            out[29] = ddm_flags((int16_t)out[0], &temp);
            out[30] = ddm_flags(out[1], &vcc);
            out[32] = ddm_flags((int16_t)out[27], &laser);
            out[33] = ddm_flags(out[28], &vcc);
        }
        break;
    default:
        break;
    }
    return n;
}

API b1_t CALL mlbertmgr_singleReadMonitor(void *instance, int32_t monitor, uint16_t *value)
{
    board_t *b = connected(instance);
    /* one flag, and not the adapter or module blocks, which only come in multi reads */
    if (b == NULL || value == NULL || monitor == 0 || (monitor & (monitor - 1)) != 0 ||
        (monitor & ~MONITOR_ALL) != 0 || monitor == MONITOR_ADAPTER || monitor == MONITOR_TRANSCEIVER)
        return 0;
    monitor_block(b, monitor, 0, value);
    return 1;
}

API b1_t CALL mlbertmgr_multiReadMonitor(void *instance, int32_t monitorVal, uint16_t *value)
{
    board_t *b = connected(instance);
    int bit, index = 0;
    if (b == NULL || value == NULL || monitorVal == 0 || (monitorVal & ~MONITOR_ALL) != 0)
        return 0;
    for (bit = 0; bit < 8; bit++)
        if (monitorVal & (1 << bit))
            index += monitor_block(b, 1 << bit, 1, value + index);
    return 1;
}

API b1_t CALL mlbertmgr_enableMonitor(void *instance, int32_t flagValue)
{
    board_t *b = connected(instance);
    if (b == NULL || (flagValue & ~MONITOR_ALL) != 0)
        return 0;
    b->monitor_enabled = flagValue;
    return 1;
}

API b1_t CALL mlbertmgr_assertMonitorFlag(void *instance, int32_t monitor, b4_t flag)
{
    board_t *b = connected(instance);
    if (b == NULL || monitor == 0 || (monitor & ~MONITOR_ALL) != 0)
        return 0;
    if (flag)
        b->monitor_asserted |= monitor;
    else
        b->monitor_asserted &= ~monitor;
    return 1;
}

API b1_t CALL mlbertmgr_readLOS(void *instance, uint16_t *value)
{
    board_t *b = connected(instance);
    int ch;
    if (b == NULL || value == NULL)
        return 0;
    *value = 0;
    for (ch = 0; ch < b->nch; ch++)
        if (!(b->cfg.rx_enable[ch] && b->cfg.tx_enable[ch]))
            *value |= (uint16_t)(1u << ch);
    return 1;
}

/* ---- histograms ------------------------------------------------------------------------- */

/* Bins the board samples into: 128 on the boards whose view plots 128 values, 256 on the others. */
static int hist_bins(const board_t *b)
{
    switch (b->board_id) {
    case 4124: case 4244: case 4179: case 4079: case 4145: case 4644: case 4044:
        return 128;
    default:
        return HIST_BINS;
    }
}

/* Histogram of the sampled receiver levels over the board's bins (the rest of the 256 stay empty):
 * one Gaussian per signal level (2 in NRZ, 4 in PAM4), spaced over the swing the transmitter sends,
 * widened by noise and by being out of lock. 2^20 samples in all. */
static void histogram(const board_t *b, int ch, uint32_t *bins)
{
    int levels = b->cfg.eye_mode == EYE_PAM4 ? 4 : 2;
    int n = hist_bins(b);
    double scale = (double)n / HIST_BINS;
    double swing = 200.0 * b->cfg.amplitude[ch] / MAX_AMPLITUDE_MV;    /* bins covered, of 256 */
    double sigma = (2.0 + b->cfg.noise_level[ch] / 256.0 + (rx_locked(b, ch) ? 0.0 : 20.0)) * scale;
    double weights[HIST_BINS] = {0}, total = 0.0;
    int i, l;
    if (swing < 8.0)
        swing = 8.0;
    swing *= scale;
    for (i = 0; i < n; i++) {
        double w = 0.0;
        for (l = 0; l < levels; l++) {
            double centre = n / 2.0 - swing / 2.0 + swing * l / (levels - 1);
            double z = (i - centre) / sigma;
            w += exp(-0.5 * z * z);
        }
        weights[i] = w;
        total += w;
    }
    for (i = 0; i < HIST_BINS; i++)
        bins[i] = (uint32_t)lround(weights[i] / total * 1048576.0);
}

static uint16_t capture(board_t *b, uint16_t wanted)
{
    uint16_t got = 0;
    int ch;
    for (ch = 0; ch < b->nch; ch++) {
        if ((wanted & (1u << ch)) && b->cfg.rx_enable[ch]) {
            histogram(b, ch, b->hist[ch]);
            got |= (uint16_t)(1u << ch);
        }
    }
    b->hist_captured = got;
    return got;
}

API b1_t CALL mlbertmgr_CaptureHistogramData(void *inst, uint16_t enabledChannels, uint16_t *actualEnabled)
{
    board_t *b = connected(inst);
    if (b == NULL || actualEnabled == NULL || enabledChannels == 0)
        return 0;
    *actualEnabled = capture(b, enabledChannels);
    return 1;
}

API b1_t CALL mlbertmgr_ReadHistogramData(void *inst, int32_t channel, histogram_data_t *output)
{
    board_t *b = connected(inst);
    if (b == NULL || output == NULL || !valid_channel(b, channel) || !(b->hist_captured & (1u << channel)))
        return 0;
    memcpy(output->values, b->hist[channel], sizeof output->values);
    return 1;
}

/* Capture and read in one go, into 8 records. */
API b1_t CALL mlbertmgr_GetHistogramData(void *inst, uint16_t enabledChannels, histogram_data_t *output)
{
    board_t *b = connected(inst);
    uint16_t got;
    int ch;
    if (b == NULL || output == NULL || enabledChannels == 0)
        return 0;
    got = capture(b, enabledChannels);
    for (ch = 0; ch < 8; ch++) {
        if (got & (1u << ch))
            memcpy(output[ch].values, b->hist[ch], sizeof output[ch].values);
        else
            memset(output[ch].values, 0, sizeof output[ch].values);
    }
    return 1;
}
