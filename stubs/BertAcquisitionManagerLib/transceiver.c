/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 * Written from the callers (the DllImports of IXROREL.BERT2) only.
 *
 * This file: the pluggable module (transceiver) behind the board's adapter. Its memory follows the
 * usual module map: addresses 0..127 are the lower memory, 128..255 the upper page chosen by page
 * (and bank). Upper page 0 is the identification page, filled from the board at connection and
 * read-only; lower bytes 16-17 and 24-25 carry the module's supply and temperature; every other
 * byte reads back what was written. The module is there only on boards
 * that work through an adapter, or once the external adapter mode is on.
 */
#include "board.h"
#include "marshal.h"

#include <math.h>
#include <stdio.h>
#include <string.h>

#define MAX_SEQUENTIAL 128

static board_t *module(void *inst)
{
    board_t *b = connected(inst);
    if (b == NULL || !(b->adapter_board || b->cfg.external_adapter))
        return NULL;
    return b;
}

static void put_text(uint8_t *dst, const char *text, size_t width)
{
    size_t n = strlen(text);
    memset(dst, ' ', width);
    memcpy(dst, text, n < width ? n : width);
}

/* Identification page (upper page 0) and the advertising page (upper page 1) of the module in the
 * board's cage; the serial number and part number follow the board and the connected address. */
void txvr_identify(board_t *b)
{
    uint8_t *id = b->txvr_mem[0][0];
    uint8_t *p1 = b->txvr_mem[0][1];
    char text[32];
    static const char month_names[] = "JanFebMarAprMayJunJulAugSepOctNovDec";
    const char *date = __DATE__;   /* "Mmm dd yyyy": the module's date code is the build date */
    int month = (int)((strstr(month_names, (char[]){date[0], date[1], date[2], 0}) - month_names) / 3) + 1;

    memset(id, 0, 256);
    memset(p1, 0, 256);
    b->txvr_lower[0] = 0x18;                         /* identifier: QSFP-DD */
    b->txvr_lower[1] = 0x50;                         /* revision 5.0 of the management spec */
    id[128] = 0x18;
    put_text(&id[129], "STAND-IN", 16);              /* vendor name */
    id[145] = 0x00;                                  /* OUI */
    id[146] = (uint8_t)(b->board_id >> 8);
    id[147] = (uint8_t)b->board_id;
    snprintf(text, sizeof text, "LPBK-%dCH-%u", b->nch, b->board_id);
    put_text(&id[148], text, 16);                    /* part number */
    put_text(&id[164], "01", 2);                     /* revision */
    snprintf(text, sizeof text, "%u%08X", b->board_id, b->ip);
    put_text(&id[166], text, 16);                    /* serial number */
    snprintf(text, sizeof text, "%c%c%02d%c%c", date[9], date[10], month, date[4] == ' ' ? '0' : date[4], date[5]);
    put_text(&id[182], text, 6);                     /* date code YYMMDD */
    put_text(&id[188], "01", 2);                     /* lot code */
    put_text(&id[190], "", 10);                      /* CLEI code */
    /* power class: one step per pair of lanes, max power in 0.25 W */
    id[200] = (uint8_t)(((b->nch / 2 - 1) & 7) << 5);
    id[201] = (uint8_t)(b->nch * 4);
    id[202] = 1;                                     /* copper length: 1 m loopback */
    id[203] = 0x23;                                  /* connector: no separable connector */
    id[212] = 0x0A;                                  /* media: copper, unequalized */
    p1[145] = 0x04;                                  /* aux monitor 3 is VCC */
}

void txvr_defaults(board_t *b)
{
    memset(&b->txvr, 0, sizeof b->txvr);
}

/* Lower memory bytes 16-17 (supply, 100 uV) and 24-25 (temperature, 1/256 degC), big-endian, carry
 * the module's live readings. */
static void live_readings(board_t *b)
{
    long supply = lround(module_supply(b)), temp = lround(module_temperature(b) * 256.0);
    b->txvr_lower[16] = (uint8_t)(supply >> 8);
    b->txvr_lower[17] = (uint8_t)supply;
    b->txvr_lower[24] = (uint8_t)(temp >> 8);
    b->txvr_lower[25] = (uint8_t)temp;
}

static uint8_t *cell(board_t *b, unsigned bank, unsigned page, unsigned addr)
{
    return addr < 128 ? &b->txvr_lower[addr] : &b->txvr_mem[bank][page][addr];
}

static int range_ok(uint16_t page, uint16_t reg, uint16_t len, uint16_t bank)
{
    return len > 0 && len <= MAX_SEQUENTIAL && (unsigned)reg + len <= 256 && page < TXVR_PAGES && bank < TXVR_BANKS;
}

API b1_t CALL mltxvr_SequentialRead(void *inst, uint16_t page, uint16_t reg, uint16_t len, uint16_t *data,
                                    uint16_t bank)
{
    board_t *b = module(inst);
    unsigned i;
    if (b == NULL || data == NULL || !range_ok(page, reg, len, bank))
        return 0;
    live_readings(b);
    for (i = 0; i < len; i++)
        data[i] = *cell(b, bank, page, reg + i);
    return 1;
}

API b1_t CALL mltxvr_SequentialWrite(void *inst, uint16_t page, uint16_t reg, uint16_t len, const uint16_t *data,
                                     uint16_t bank)
{
    board_t *b = module(inst);
    unsigned i;
    if (b == NULL || data == NULL || !range_ok(page, reg, len, bank))
        return 0;
    /* The identification page and the identifier byte are read-only. */
    if ((page == 0 && (unsigned)reg + len > 128) || reg == 0)
        return 0;
    for (i = 0; i < len; i++) {
        if (data[i] > 0xFF)
            return 0;
    }
    for (i = 0; i < len; i++)
        *cell(b, bank, page, reg + i) = (uint8_t)data[i];
    return 1;
}

/* PAGE members: lower memory, then upper pages 00h, 01h, 02h, 03h, 10h, 11h. */
int page_number(int32_t page_enum)
{
    static const int pages[] = {PAGE_LOWER, 0x00, 0x01, 0x02, 0x03, 0x10, 0x11};
    if (page_enum < 0 || page_enum >= (int32_t)(sizeof pages / sizeof pages[0]))
        return -2;
    return pages[page_enum];
}

/* 128 bytes of each listed page (bank 0), in the order listed. */
API b1_t CALL mltxvr_GetMSAValues(void *inst, const int32_t *pages, uint16_t *values, uint8_t numberOfPages)
{
    board_t *b = module(inst);
    int i, k;
    if (b == NULL || pages == NULL || values == NULL || numberOfPages == 0)
        return 0;
    live_readings(b);
    for (i = 0; i < numberOfPages; i++) {
        int page = page_number(pages[i]);
        if (page == -2)
            return 0;
        for (k = 0; k < 128; k++)
            values[128 * i + k] = page == PAGE_LOWER ? b->txvr_lower[k] : b->txvr_mem[0][page][128 + k];
    }
    return 1;
}

#define LANE_FLAG(name, field)                                                                    \
    API b1_t CALL name(void *inst, int32_t channel, b4_t status)                                  \
    {                                                                                             \
        board_t *b = module(inst);                                                                \
        if (b == NULL || !valid_channel(b, channel))                                              \
            return 0;                                                                             \
        b->txvr.field[channel] = status != 0;                                                     \
        return 1;                                                                                 \
    }

LANE_FLAG(mltxvr_SetTXOutputDisable, tx_output_disable)
LANE_FLAG(mltxvr_SetTXDataPathDeInit, tx_datapath_deinit)
LANE_FLAG(mltxvr_SetTXForceSquelch, tx_force_squelch)
LANE_FLAG(mltxvr_SetTXSquelchDisable, tx_squelch_disable)
LANE_FLAG(mltxvr_SetTXPolarityFlip, tx_polarity_flip)
LANE_FLAG(mltxvr_SetRXPolarityFlip, rx_polarity_flip)
LANE_FLAG(mltxvr_SetRXSquelchDisable, rx_squelch_disable)
LANE_FLAG(mltxvr_SetRXOutputDisable, rx_output_disable)

#define LANE_VALUE(name, field, lo, hi)                                                           \
    API b1_t CALL name(void *inst, int32_t channel, int32_t value)                                \
    {                                                                                             \
        board_t *b = module(inst);                                                                \
        if (b == NULL || !valid_channel(b, channel) || value < (lo) || value > (hi))              \
            return 0;                                                                             \
        b->txvr.field[channel] = value;                                                           \
        return 1;                                                                                 \
    }

/* Module lane settings are 4-bit codes. */
LANE_VALUE(mltxvr_SetTXInputEqualization, tx_equalization, 0, 15)
LANE_VALUE(mltxvr_SetRXPreCursor, rx_pre_cursor, 0, 15)
LANE_VALUE(mltxvr_SetRXPostCursor, rx_post_cursor, 0, 15)
LANE_VALUE(mltxvr_SetRXAmplitude, rx_amplitude, 0, RX_AMPLITUDE_COUNT - 1)
