/*
 * Stand-in for the board's native library BertAcquisitionManagerLib.dll, which cannot be had here.
 * Written from the callers (the DllImports of IXROREL.BERT2) only.
 *
 * This file: instances, the connection, board identity and information, firmware options and the
 * licence entry points (which always refuse).
 *
 * The board answering is chosen by the environment variable BERT_STUB_BOARD_ID (a device ID the
 * program knows, e.g. 4279); unset or unknown, it is 4279. BERT_STUB_ALB_TYPE (1-4, the ALB types
 * the program tells apart) makes it an ALB adapter board of that type; unset or other, it is none.
 */
#include "board.h"
#include "marshal.h"

#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <time.h>

/* Device IDs the program's tab view knows, with their channel counts and whether the board sits
 * behind a module adapter. */
static const struct {
    uint16_t id;
    uint8_t nch;
    uint8_t adapter;
} known_boards[] = {
    {4124, 4, 0}, {4244, 4, 0}, {4179, 8, 0}, {4079, 8, 0}, {4145, 4, 0}, {4644, 4, 0},
    {4044, 8, 1}, {4279, 8, 0}, {4639, 4, 0}, {4555, 8, 1}, {4454, 8, 1}, {1749, 4, 0},
    {4749, 4, 0}, {5749, 4, 0}, {6749, 4, 0}, {4739, 8, 0}, {4839, 16, 1},
};
#define DEFAULT_BOARD 4279

double now_seconds(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (double)ts.tv_sec + (double)ts.tv_nsec * 1e-9;
}

board_t *board_of(void *handle)
{
    board_t *b = (board_t *)handle;
    if (b == NULL || b->magic != BOARD_MAGIC)
        return NULL;
    return b;
}

board_t *connected(void *handle)
{
    board_t *b = board_of(handle);
    return (b != NULL && b->connected) ? b : NULL;
}

int valid_channel(const board_t *b, int channel)
{
    return channel >= 0 && channel < b->nch;
}

static void select_board(board_t *b)
{
    const char *env = getenv("BERT_STUB_BOARD_ID");
    long want = env != NULL ? strtol(env, NULL, 10) : DEFAULT_BOARD;
    size_t i, pick = 0;
    for (i = 0; i < sizeof known_boards / sizeof known_boards[0]; i++) {
        if (known_boards[i].id == DEFAULT_BOARD)
            pick = i;
    }
    for (i = 0; i < sizeof known_boards / sizeof known_boards[0]; i++) {
        if (known_boards[i].id == want) {
            pick = i;
            break;
        }
    }
    b->board_id = known_boards[pick].id;
    b->nch = known_boards[pick].nch;
    env = getenv("BERT_STUB_ALB_TYPE");
    b->alb_type = env != NULL ? (int)strtol(env, NULL, 10) : 0;
    if (b->alb_type < 1 || b->alb_type > 4)
        b->alb_type = 0;
    b->adapter_board = known_boards[pick].adapter || b->alb_type != 0;
}

API void *CALL mlbertmgr_createInstance(void)
{
    board_t *b = (board_t *)calloc(1, sizeof *b);
    if (b == NULL)
        return NULL;
    b->txvr_mem = calloc(TXVR_BANKS, sizeof *b->txvr_mem);
    if (b->txvr_mem == NULL) {
        free(b);
        return NULL;
    }
    b->magic = BOARD_MAGIC;
    select_board(b);
    config_defaults(b);
    txvr_defaults(b);
    return b;
}

API void CALL mlbertmgr_destroyInstance(void *mem)
{
    board_t *b = board_of(mem);
    if (b == NULL)
        return;
    b->magic = 0;
    free(b->txvr_mem);
    free(b);
}

/* Strict dotted quad: four decimal numbers 0..255, nothing else but surrounding blanks. */
static int parse_ipv4(const char *text, uint32_t *out)
{
    uint32_t ip = 0;
    int part;
    const char *p = text;
    if (p == NULL)
        return 0;
    while (*p == ' ' || *p == '\t')
        p++;
    for (part = 0; part < 4; part++) {
        unsigned value = 0;
        int digits = 0;
        while (isdigit((unsigned char)*p)) {
            value = value * 10 + (unsigned)(*p - '0');
            if (++digits > 3)
                return 0;
            p++;
        }
        if (digits == 0 || value > 255)
            return 0;
        ip = (ip << 8) | value;
        if (part < 3) {
            if (*p != '.')
                return 0;
            p++;
        }
    }
    while (*p == ' ' || *p == '\t')
        p++;
    if (*p != '\0')
        return 0;
    /* No host answers at 0.x.x.x, multicast or the limited broadcast address. */
    if ((ip >> 24) == 0 || (ip >> 24) >= 224)
        return 0;
    *out = ip;
    return 1;
}

API b1_t CALL mlbertmgr_openConnection(void *instance, const char *address)
{
    board_t *b = board_of(instance);
    uint32_t ip;
    if (b == NULL || !parse_ipv4(address, &ip))
        return 0;
    b->ip = ip;
    b->connected = 1;
    b->ber_running = 0;
    txvr_identify(b);
    return 1;
}

API b1_t CALL mlbertmgr_closeConnection(void *instance)
{
    board_t *b = connected(instance);
    if (b == NULL)
        return 0;
    b->connected = 0;
    b->ber_running = 0;
    b->hist_captured = 0;
    return 1;
}

API b1_t CALL mlbertmgr_initializeInstance(void *instance, instance_params_t params)
{
    board_t *b = board_of(instance);
    (void)params;
    if (b == NULL)
        return 0;
    config_defaults(b);
    txvr_defaults(b);
    return 1;
}

API b1_t CALL mlbertmgr_boardIdReader(void *instance, uint16_t *bid)
{
    board_t *b = connected(instance);
    if (b == NULL || bid == NULL)
        return 0;
    *bid = b->board_id;
    return 1;
}

/* Subnet mask from the address class of the connected address. */
static uint32_t class_mask(uint32_t ip)
{
    uint32_t top = ip >> 24;
    if (top < 128)
        return 0xFF000000u;
    if (top < 192)
        return 0xFFFF0000u;
    return 0xFFFFFF00u;
}

static uint8_t bcd(unsigned v)
{
    return (uint8_t)(((v / 10) % 10) << 4 | (v % 10));
}

/* Adapter the board reports: its own for boards that work through one (of the kinds the
 * program's view of that board reads; an ALB adapter for the 4555 and for a board made an ALB
 * adapter board), a QSFP-DD cage once the external adapter mode is on, none otherwise. */
static int32_t adapter_type(const board_t *b)
{
    if (b->adapter_board) {
        switch (b->board_id) {
        case 4044:
            return ADAPTER_ML4054B_SMALL;     /* 8 lanes, as the board has */
        case 4839:
            return ADAPTER_ATV_QSFPDD;        /* a QSFP-DD module, with its Control tab */
        case 4454:
            return ADAPTER_QSFPDD;            /* its view counts lanes from this kind */
        default:
            return ADAPTER_ALB;
        }
    }
    return b->cfg.external_adapter ? ADAPTER_QDD : ADAPTER_UNDETECTED;
}

API b1_t CALL mlbertmgr_getInfo(void *instance, board_info_t *info)
{
    board_t *b = connected(instance);
    uint32_t crc = 0xFFFFFFFFu;
    int i, k;
    if (b == NULL || info == NULL)
        return 0;
    info->deviceID = b->board_id;
    /* Revisions: major from the product family (thousands of the ID), minor from the rest. */
    info->hardwareRev = (uint16_t)(((b->board_id / 1000) << 8) | (b->board_id % 10));
    info->firmwareRev = (uint16_t)(((b->board_id / 1000) << 8) | ((b->board_id / 10) % 100));
    info->silabRev = (uint16_t)((1 << 8) | (b->board_id % 7));
    info->ipAddress = b->ip;
    info->Mask = class_mask(b->ip);
    info->Gateway = (b->ip & info->Mask) | 1u;
    /* Locally administered MAC: 02, the device ID, the low three bytes of the address. */
    info->MAC = ((uint64_t)0x02 << 40) | ((uint64_t)b->board_id << 24) | (b->ip & 0xFFFFFFu);
    /* Serial number: device ID in BCD, the address, then a CRC-32 of those six bytes. */
    info->serialNumber[0] = bcd(b->board_id / 100);
    info->serialNumber[1] = bcd(b->board_id % 100);
    for (i = 0; i < 4; i++)
        info->serialNumber[2 + i] = (uint8_t)(b->ip >> (24 - 8 * i));
    for (i = 0; i < 6; i++) {
        crc ^= info->serialNumber[i];
        for (k = 0; k < 8; k++)
            crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
    }
    crc = ~crc;
    for (i = 0; i < 4; i++)
        info->serialNumber[6 + i] = (uint8_t)(crc >> (24 - 8 * i));
    info->bootloader_flag = 0;
    info->isAdapterMode = (uint8_t)(b->adapter_board || b->cfg.external_adapter);
    info->adapterType = adapter_type(b);
    info->daughterCardType = b->cfg.daughter_card;
    info->PropertyChanged = NULL;
    return 1;
}

API b1_t CALL mlbertmgr_DetectAdapter(void *inst, int32_t *type)
{
    board_t *b = connected(inst);
    if (b == NULL || type == NULL)
        return 0;
    *type = adapter_type(b);
    return 1;
}

API b1_t CALL mlbertmgr_DetectDaughterCard(void *inst, int32_t *type)
{
    board_t *b = connected(inst);
    if (b == NULL || type == NULL)
        return 0;
    *type = b->cfg.daughter_card;
    return 1;
}

static uint64_t channel_mask(const board_t *b)
{
    return (b->nch >= 64) ? ~0ull : ((1ull << b->nch) - 1);
}

/* The 62 option words, built from the board chosen: see BertAcquisitionManager.ReadFWoption for
 * what each word means to the caller. */
API b4_t CALL mlbertmgr_ReadFWOptions(void *inst, uint64_t *options, b4_t applyConfig)
{
    board_t *b = connected(inst);
    uint64_t ch = 0;
    (void)applyConfig;
    if (b == NULL || options == NULL)
        return 0;
    ch = channel_mask(b);
    memset(options, 0, 62 * sizeof *options);
    options[0] = 0x02;                                  /* CTLE */
    options[1] = 0x0F;                                  /* SNR monitors */
    options[2] = 0;                                     /* licences applied (FEC, JTOL/ITOL, PCIE): none */
    options[3] = 0x10 | 0x08 | 0x02;                    /* NRZ, PAM4, gray coding */
    options[5] = 0xFFFF;                                /* DSP modes usable */
    options[6] = 0x01 | 0x02 | (b->nch > 4 ? 0x04 : 0) | 0x40;  /* REFCLK, monitor clocks, CDR */
    options[7] = 0x7F;                                  /* low-rate dividers 1..128 */
    options[8] = 0x0F;                                  /* high-rate dividers 1..16 */
    options[9] = 1;                                     /* external clock input */
    options[10] = ch;                                   /* histogram channels */
    options[11] = ch;                                   /* FFE taps channels */
    options[12] = 0;                                    /* FEC channels: FEC is not licensed */
    options[13] = 0xFF;                                 /* high-rate DSP modes */
    options[17] = ch;                                   /* BER channels */
    options[20] = (1ull << PATTERN_COUNT) - 1 - (1ull << PATTERN_AUTODETECT);  /* TX patterns */
    options[21] = (1ull << PATTERN_COUNT) - 1;         /* RX patterns, detection included */
    options[22] = ch;                                   /* TX invert */
    options[25] = ch;                                   /* RX invert */
    /* FEC modes: "no FEC" only, since no FEC licence is applied */
    options[31] = options[32] = options[33] = options[34] = FEC_BIT(FEC_NONE);
    options[35] = 0x0F;
    options[36] = 0x07;
    options[37] = 0xFC0;                                /* NRZ error insertions: the bit-wise ones */
    options[38] = (1ull << ERRORPATTERN_COUNT) - 1;     /* PAM4: all */
    options[39] = 1;                                    /* shallow loopback */
    options[40] = ch;                                   /* PAM4 on every channel */
    if (b->adapter_board) {
        options[41] = (uint64_t)((b->board_id % 100) / 10 + 1) << 8;  /* adapter FW revision */
        options[42] = 1 << 8;
        options[43] = 0x01;                             /* QSFP-DD adapter */
        options[44] = 0x07;
        options[45] = 0x0F;
        options[46] = 0x0F;
        options[47] = 1;
    }
    options[53] = 128;                                  /* module sequential read/write limits */
    options[54] = 8;
    options[55] = ch & 0xFF;                            /* CDR channel sources: RX1..RX8 at most */
    options[57] = 0x1E;                                 /* CDR dividers 1..4 */
    /* VGA (read as available when 1), none on ALB type 4, which the program reads no VGA gain of;
     * word 59 is the ALB type, whose own line rates the ALB view offers (word 60, rates fixed, is
     * 0); the gain is set per channel (word 61) on ALB types 2 and 3, the program's ALB2 family,
     * and only monitored on the ALB1 family (1, 4). */
    options[58] = b->adapter_board && b->alb_type != 4 ? 1 : 0;
    options[59] = (uint64_t)b->alb_type;
    options[61] = b->alb_type == 2 || b->alb_type == 3 ? ch : 0;
    return 1;
}

/* Licences stay in force: no key is accepted here, whatever it holds. The state buffer comes back
 * all zero ("nothing granted"). */
API void CALL mlbertmgr_UpdateLicenseKey(void *inst, const char *key, uint8_t *state)
{
    (void)inst;
    (void)key;
    if (state != NULL)
        memset(state, 0, 16);
}

API b1_t CALL mlbertmgr_ApplyLicense(void *inst, const uint8_t *data, const char *macAddress)
{
    (void)inst;
    (void)data;
    (void)macAddress;
    return 0;
}
