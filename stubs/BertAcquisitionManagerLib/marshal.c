/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 * Written from the callers (the DllImports of IXROREL.BERT2) only.
 *
 * This file: the entry points that pass whole structs (the active configuration, the module lane
 * settings, the apply-to-all calls) and the filling of a MeasurementsData record.
 */
#include "board.h"
#include "marshal.h"

#include <stdlib.h>
#include <string.h>

API b1_t CALL mlbertmgr_GetActiveConfig(void *instance, configuration_settings_t *out)
{
    board_t *b = connected(instance);
    const config_t *c;
    int ch;
    if (b == NULL || out == NULL)
        return 0;
    c = &b->cfg;
    memset(out, 0, sizeof *out);
    out->linerate = c->linerate;
    out->FECMode = c->fec_mode;
    out->FECLinks = c->fec_links;
    out->NoiseSettings.NoiseLinerate = c->noise_linerate;
    out->NoiseSettings.NoiseStatus = (uint8_t)c->noise_status;
    out->ShallowLoopback = (uint8_t)c->shallow_loopback;
    out->eyeMode = c->eye_mode;
    out->grayCoding = (uint8_t)c->gray_coding;
    out->tapsMode = c->taps_mode;
    out->FECPattern = c->fec_pattern;
    out->clockSource = c->clock_source;
    out->clockMode = c->clock_mode;
    out->divider = c->divider;
    out->inputFrequency = c->input_frequency;
    out->afeTrim = c->afe_trim;
    out->controlPins = c->control_pins;
    out->PMEnabled = (uint8_t)c->pm_enabled;
    out->PMSJChannels = c->pm_sj_channels;
    out->PMAmplitude = c->pm_amplitude;
    out->PMFrequency = c->pm_frequency;
    out->PMRJEnabled = (uint8_t)c->pm_rj_enabled;
    out->PMRJAmplitude = c->pm_rj_amplitude;
    out->PMShift = c->pm_shift;
    out->PMPRBSAmplitude = c->pm_prbs_amplitude;
    out->PMDataSwing = c->pm_swing;
    out->PMDataPattern = c->pm_pattern;
    out->FMEnabled = (uint8_t)c->fm_enabled;
    out->FMSJChannels = c->fm_sj_channels;
    out->FMAmplitude = c->fm_amplitude;
    out->FMFrequency = c->fm_frequency;
    out->FMRJEnabled = (uint8_t)c->fm_rj_enabled;
    out->FMRJAmplitude = c->fm_rj_amplitude;
    out->FMShift = c->fm_shift;
    for (ch = 0; ch < MC; ch++) {
        const adv_amp_t *a = &c->adv[ch];
        advanced_amplitude_t *o = &out->advancedAmplitude[ch];
        out->NoiseSettings.NoiseChannelEnabled[ch] = c->noise_enabled[ch];
        out->NoiseSettings.NoiseLevel[ch] = c->noise_level[ch];
        out->NoiseSettings.txPatternNoise[ch] = c->noise_pattern[ch].pattern;
        out->UserDefinedPattern[ch].Pattern1.Pattern = c->udp[ch][0].pattern[0];
        out->UserDefinedPattern[ch].Pattern1.Repetition = c->udp[ch][0].repetition;
        out->UserDefinedPattern[ch].Pattern2.Pattern = c->udp[ch][1].pattern[0];
        out->UserDefinedPattern[ch].Pattern2.Repetition = c->udp[ch][1].repetition;
        o->mainTap = a->main_tap;
        o->preEmphasis = a->pre;
        o->postEmphasis = a->post;
        o->innerLevel = a->inner;
        o->outterLevel = a->outer;
        o->scalingLevel = a->scaling;
        memcpy(o->taps, a->taps, sizeof o->taps);
        out->amplitude[ch] = c->amplitude[ch];
        out->amplitudeRange[ch].min = 0;
        out->amplitudeRange[ch].max = ch < b->nch ? MAX_AMPLITUDE_MV : 0;
        /* The board's channels are calibrated over their range, as a calibrated board reports. */
        out->amplitudeRange[ch].calMode = ch < b->nch ? CALIBRATION_CALIBRATED : CALIBRATION_NONE;
        out->txPattern[ch] = c->tx_pattern[ch].pattern;
        out->rxPattern[ch] = c->rx_pattern[ch].pattern;
        out->txInvert[ch] = c->tx_pattern[ch].invert;
        out->errorModes[ch] = c->error_mode[ch];
        out->gap[ch] = c->error_gap[ch];
        out->duration[ch] = c->error_duration[ch];
        out->errorState[ch] = c->error_state[ch];
        out->DSPmode[ch] = c->dsp_mode[ch];
        out->CTLE[ch] = c->ctle[ch];
        out->txEnable[ch] = c->tx_enable[ch];
        out->rxEnable[ch] = c->rx_enable[ch];
        out->rxInvert[ch] = c->rx_pattern[ch].invert;
        out->PMDDSFrequency[ch] = c->pm_dds[ch];
        out->PMAmplitudeUI[ch] = c->pm_ui[ch];
    }
    return 1;
}

/* The checks of the single setters, for the values of a whole configuration. */
static int valid_settings(const board_t *b, const configuration_settings_t *in)
{
    uint16_t lanes = (uint16_t)((1u << b->nch) - 1);
    return (in->eyeMode == EYE_NRZ || in->eyeMode == EYE_PAM4) && in->tapsMode >= 0 &&
           in->tapsMode < TAPSMODE_COUNT && in->FECPattern >= 0 && in->FECPattern < FECPATTERN_COUNT &&
           in->clockSource >= 0 && in->clockSource < CLOCKSOURCE_COUNT && in->clockMode >= 0 &&
           in->clockMode < CLOCKMODE_COUNT && (in->divider == 0 || valid_divider(in->divider)) &&
           in->inputFrequency >= 0.0 && in->afeTrim >= 0 && in->afeTrim < AFETRIM_COUNT &&
           (in->controlPins >> HWSIGNAL_COUNT) == 0 && (in->PMSJChannels & ~lanes) == 0 &&
           in->PMAmplitude <= MAX_DAC && in->PMRJAmplitude <= MAX_DAC && in->PMPRBSAmplitude <= MAX_DAC &&
           in->PMDataSwing <= MAX_DAC && in->PMShift <= MAX_DAC && in->PMDataPattern < PATTERN_COUNT &&
           in->PMFrequency <= MAX_MOD_FREQUENCY && (in->FMSJChannels & ~lanes) == 0 &&
           in->FMAmplitude <= MAX_DAC && in->FMRJAmplitude <= MAX_DAC && in->FMShift <= MAX_SHIFT &&
           in->FMFrequency <= MAX_MOD_FREQUENCY;
}

/* Replaces the configuration with the one given, after checking it whole: nothing changes when a
 * value is out of range. Values the struct does not carry keep their setting, and so do a noise
 * line rate, divider or input frequency of 0 (a configuration saved without them). A FEC mode other
 * than "no FEC" is refused (no licence); the FEC-link mask the program's load and reset fill in
 * from the enabled channels is taken, and with FEC off it configures no link. */
API b1_t CALL mlbertmgr_SetActiveConfig(void *instance, configuration_settings_t in, b4_t forceUpdate)
{
    board_t *b = connected(instance);
    config_t c;
    int ch;
    if (b == NULL)
        return 0;
    if (!(in.linerate >= 1.0 && in.linerate <= 120.0) || !IS_FEC_MODE(in.FECMode) ||
        !(in.NoiseSettings.NoiseLinerate == 0.0 ||
          (in.NoiseSettings.NoiseLinerate >= 1.0 && in.NoiseSettings.NoiseLinerate <= 120.0)) ||
        (in.FECMode != FEC_NONE) || !valid_settings(b, &in))
        return 0;
    for (ch = 0; ch < b->nch; ch++) {
        if (in.txPattern[ch] < 0 || in.txPattern[ch] >= PATTERN_COUNT || in.txPattern[ch] == PATTERN_AUTODETECT ||
            in.rxPattern[ch] < 0 || in.rxPattern[ch] >= PATTERN_COUNT ||
            in.NoiseSettings.txPatternNoise[ch] < 0 || in.NoiseSettings.txPatternNoise[ch] >= PATTERN_COUNT ||
            in.amplitude[ch] < 0 || in.amplitude[ch] > MAX_AMPLITUDE_MV ||
            in.errorModes[ch] < 0 || in.errorModes[ch] >= ERRORPATTERN_COUNT ||
            in.DSPmode[ch] < 0 || in.DSPmode[ch] >= DSPMODE_COUNT || in.CTLE[ch] < 0 || in.CTLE[ch] > 31 ||
            in.NoiseSettings.NoiseLevel[ch] < 0 || in.NoiseSettings.NoiseLevel[ch] > 4095 ||
            in.advancedAmplitude[ch].scalingLevel < 0 || in.advancedAmplitude[ch].scalingLevel > 100 ||
            !(in.PMDDSFrequency[ch] >= 0.0) || !(in.PMAmplitudeUI[ch] >= 0.0))
            return 0;
    }
    c = b->cfg;
    c.linerate = in.linerate;
    c.fec_mode = in.FECMode;
    c.fec_links = 0;                     /* FEC is off: the mask configures no link */
    if (in.NoiseSettings.NoiseLinerate != 0.0)
        c.noise_linerate = in.NoiseSettings.NoiseLinerate;
    c.noise_status = in.NoiseSettings.NoiseStatus != 0;
    c.shallow_loopback = in.ShallowLoopback != 0;
    c.eye_mode = in.eyeMode;
    c.gray_coding = in.grayCoding != 0;
    c.taps_mode = in.tapsMode;
    c.fec_pattern = in.FECPattern;
    c.clock_source = in.clockSource;
    c.clock_mode = in.clockMode;
    if (in.divider != 0)
        c.divider = in.divider;
    if (in.inputFrequency != 0.0)
        c.input_frequency = in.inputFrequency;
    c.afe_trim = in.afeTrim;
    c.control_pins = in.controlPins;
    c.pm_enabled = in.PMEnabled != 0;
    c.pm_sj_channels = in.PMSJChannels;
    c.pm_amplitude = in.PMAmplitude;
    c.pm_frequency = in.PMFrequency;
    c.pm_rj_enabled = in.PMRJEnabled != 0;
    c.pm_rj_amplitude = in.PMRJAmplitude;
    c.pm_shift = in.PMShift;
    c.pm_prbs_amplitude = in.PMPRBSAmplitude;
    c.pm_swing = in.PMDataSwing;
    c.pm_pattern = in.PMDataPattern;
    c.fm_enabled = in.FMEnabled != 0;
    c.fm_sj_channels = in.FMSJChannels;
    c.fm_amplitude = in.FMAmplitude;
    c.fm_frequency = in.FMFrequency;
    c.fm_rj_enabled = in.FMRJEnabled != 0;
    c.fm_rj_amplitude = in.FMRJAmplitude;
    c.fm_shift = in.FMShift;
    for (ch = 0; ch < b->nch; ch++) {
        const advanced_amplitude_t *a = &in.advancedAmplitude[ch];
        c.noise_enabled[ch] = in.NoiseSettings.NoiseChannelEnabled[ch] != 0;
        c.noise_level[ch] = in.NoiseSettings.NoiseLevel[ch];
        c.noise_pattern[ch].pattern = in.NoiseSettings.txPatternNoise[ch];
        memset(c.udp[ch], 0, sizeof c.udp[ch]);
        c.udp[ch][0].pattern[0] = in.UserDefinedPattern[ch].Pattern1.Pattern;
        c.udp[ch][0].repetition = in.UserDefinedPattern[ch].Pattern1.Repetition;
        c.udp[ch][1].pattern[0] = in.UserDefinedPattern[ch].Pattern2.Pattern;
        c.udp[ch][1].repetition = in.UserDefinedPattern[ch].Pattern2.Repetition;
        c.udp_double[ch] = 0;
        c.adv[ch].main_tap = a->mainTap;
        c.adv[ch].pre = a->preEmphasis;
        c.adv[ch].post = a->postEmphasis;
        c.adv[ch].inner = a->innerLevel;
        c.adv[ch].outer = a->outterLevel;
        c.adv[ch].scaling = a->scalingLevel;
        memcpy(c.adv[ch].taps, a->taps, sizeof c.adv[ch].taps);
        c.amplitude[ch] = in.amplitude[ch];
        c.tx_pattern[ch].pattern = in.txPattern[ch];
        c.tx_pattern[ch].invert = in.txInvert[ch] != 0;
        c.rx_pattern[ch].pattern = in.rxPattern[ch];
        c.error_mode[ch] = in.errorModes[ch];
        c.error_gap[ch] = in.gap[ch];
        c.error_duration[ch] = in.duration[ch];
        c.error_state[ch] = in.errorState[ch] != 0;
        c.error_rate[ch] = c.error_state[ch] ? lane_error_rate(&c, ch) : 0.0;
        c.dsp_mode[ch] = in.DSPmode[ch];
        c.ctle[ch] = in.CTLE[ch];
        c.tx_enable[ch] = in.txEnable[ch] != 0;
        c.rx_enable[ch] = in.rxEnable[ch] != 0;
        c.rx_pattern[ch].invert = in.rxInvert[ch] != 0;
        c.pm_dds[ch] = in.PMDDSFrequency[ch];
        c.pm_ui[ch] = in.PMAmplitudeUI[ch];
    }
    b->cfg = c;
    b->committed = forceUpdate ? 1 : 0;
    return 1;
}

API b1_t CALL mltxvr_GetActiveConfig(void *inst, transceiver_configuration_t *out)
{
    board_t *b = connected(inst);
    int ch;
    if (b == NULL || out == NULL || !(b->adapter_board || b->cfg.external_adapter))
        return 0;
    memset(out, 0, sizeof *out);
    for (ch = 0; ch < b->nch; ch++) {
        out->TXOuputDisable[ch] = b->txvr.tx_output_disable[ch];
        out->TXForceSquelch[ch] = b->txvr.tx_force_squelch[ch];
        out->DataPathDeInit[ch] = b->txvr.tx_datapath_deinit[ch];
        out->TXSquelchDisable[ch] = b->txvr.tx_squelch_disable[ch];
        out->TXEqualization[ch] = b->txvr.tx_equalization[ch];
        out->TXPolarityFlip[ch] = b->txvr.tx_polarity_flip[ch];
    }
    return 1;
}

/* The apply-to-all calls give every channel of the board the settings passed (checked as the
 * single setters check them; nothing changes when one is out of range), and hand the struct back
 * as it came. */
API b1_t CALL mlbertmgr_ApplyToAllTxChannels(void *inst, config_all_tx_t *params, b4_t applyConfig)
{
    board_t *b = connected(inst);
    const pattern_config_t *p;
    const advanced_amplitude_t *a;
    int ch;
    if (b == NULL || params == NULL)
        return 0;
    p = &params->txPattern;
    a = &params->advancedAmplitude;
    if (p->pattern < 0 || p->pattern >= PATTERN_COUNT || p->pattern == PATTERN_AUTODETECT || p->repetition < 0 ||
        params->amplitude < 0 || params->amplitude > MAX_AMPLITUDE_MV ||
        abs(a->preEmphasis) + abs(a->mainTap) + abs(a->postEmphasis) > MAX_TAP || a->scalingLevel < 0 ||
        a->scalingLevel > 100)
        return 0;
    for (ch = 0; ch < b->nch; ch++) {
        b->cfg.tx_pattern[ch].pattern = p->pattern;
        b->cfg.tx_pattern[ch].invert = p->invert != 0;
        b->cfg.tx_pattern[ch].repetition = p->repetition;
        b->cfg.amplitude[ch] = params->amplitude;
        b->cfg.adv[ch].main_tap = a->mainTap;
        b->cfg.adv[ch].pre = a->preEmphasis;
        b->cfg.adv[ch].post = a->postEmphasis;
        b->cfg.adv[ch].inner = a->innerLevel;
        b->cfg.adv[ch].outer = a->outterLevel;
        b->cfg.adv[ch].scaling = a->scalingLevel;
        memcpy(b->cfg.adv[ch].taps, a->taps, sizeof b->cfg.adv[ch].taps);
        b->cfg.tx_enable[ch] = params->txEnable != 0;
    }
    b->committed = applyConfig ? 1 : 0;
    return 1;
}

API b1_t CALL mlbertmgr_ApplyToAllRxChannels(void *inst, config_all_rx_t *params, b4_t applyConfig)
{
    board_t *b = connected(inst);
    const pattern_config_t *p;
    int ch;
    if (b == NULL || params == NULL)
        return 0;
    p = &params->rxPattern;
    if (p->pattern < 0 || p->pattern >= PATTERN_COUNT || p->repetition < 0 || params->DSPmode < 0 ||
        params->DSPmode >= DSPMODE_COUNT || params->CTLE < 0 || params->CTLE > 31)
        return 0;
    for (ch = 0; ch < b->nch; ch++) {
        b->cfg.rx_pattern[ch].pattern = p->pattern;
        b->cfg.rx_pattern[ch].invert = p->invert != 0;
        b->cfg.rx_pattern[ch].repetition = p->repetition;
        b->cfg.dsp_mode[ch] = params->DSPmode;
        b->cfg.ctle[ch] = params->CTLE;
        b->cfg.rx_enable[ch] = params->rxEnable != 0;
    }
    b->committed = applyConfig ? 1 : 0;
    return 1;
}

void fill_measurement(measurements_data_t *out, const board_t *b, const ber_sample_t *s)
{
    ber_data_t *d = &out->berData;
    int ch;
    memset(out, 0, sizeof *out);
    d->IsEnabled = 1;
    for (ch = 0; ch < b->nch && ch < MC; ch++) {
        double bits = (double)s[ch].bits, total = (double)s[ch].total_bits;
        /* In PAM4 each eye sees half the bits. */
        double eye_bits = b->cfg.eye_mode == EYE_PAM4 ? bits / 2 : bits;
        double eye_total = b->cfg.eye_mode == EYE_PAM4 ? total / 2 : total;
        if (!s[ch].enabled)
            continue;
        d->enabledChannels[ch] = 1;
        d->lockedChannels[ch] = s[ch].locked;
        d->Time[ch] = s[ch].time_ms;
        d->BitCount[ch] = bits;
        d->ErrorCount[ch] = (double)s[ch].errors;
        d->ErrorCount_MSB[ch] = (double)s[ch].errors_msb;
        d->ErrorCount_LSB[ch] = (double)s[ch].errors_lsb;
        d->AccumulatedErrorCount[ch] = (double)s[ch].total_errors;
        d->AccumulatedErrorCount_MSB[ch] = (double)s[ch].total_msb;
        d->AccumulatedErrorCount_LSB[ch] = (double)s[ch].total_lsb;
        d->TotalBitCount[ch] = total;
        d->BER_Interval[ch] = bits > 0 ? s[ch].errors / bits : 0.0;
        d->BER_Realtime[ch] = total > 0 ? s[ch].total_errors / total : 0.0;
        d->BER_MSB_Interval[ch] = eye_bits > 0 ? s[ch].errors_msb / eye_bits : 0.0;
        d->BER_MSB_Realtime[ch] = eye_total > 0 ? s[ch].total_msb / eye_total : 0.0;
        d->BER_LSB_Interval[ch] = eye_bits > 0 && b->cfg.eye_mode == EYE_PAM4 ? s[ch].errors_lsb / eye_bits : 0.0;
        d->BER_LSB_Realtime[ch] = eye_total > 0 && b->cfg.eye_mode == EYE_PAM4 ? s[ch].total_lsb / eye_total : 0.0;
    }
}
