/* Stand-in for the CP2112 interface library SLABHIDtoSMBus, the CP2112 itself and the chips on its
 * I2C bus, used on Linux (built as libSLABHIDtoSMBus.so); on Windows the real DLL is used.
 *
 * The bus is read from the file named by the environment variable CP2112_BUS when the device is
 * counted or opened and the name differs from the one loaded last (what is written to the chips
 * stays while the same file is in use). No variable or no readable file: no CP2112 attached.
 * Bus file: hex numbers, '#' starts a comment, blank lines skipped; AA = 8-bit address (bit 0 = 0):
 *   AA mem INDEX BYTES...  memory chip (256 bytes, unset FF), BYTES stored from offset INDEX;
 *                          a write's first byte sets the pointer, reads and writes advance it
 *   AA reg INDEX BYTES...  register chip, register INDEX holds BYTES (up to 32); a write's first
 *                          byte selects a register, the rest replace its bytes; reads give them, then FF
 *   AA port PINS           port chip, pins pulled to PINS from outside; a write sets the output
 *                          latch (starts FF), a read gives latch AND pins
 *   gpio LL                levels on the CP2112's own GPIO pins (default FF)
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned int DWORD; typedef unsigned short WORD; typedef unsigned char BYTE; typedef int BOOL;

enum { SUCCESS = 0x00, DEVICE_NOT_FOUND = 0x01, INVALID_HANDLE = 0x02, INVALID_PARAMETER = 0x04,
       INVALID_REQUEST_LENGTH = 0x05, READ_TIMED_OUT = 0x12 };
enum { S0_IDLE, S0_BUSY, S0_COMPLETE, S0_ERROR };
enum { MEM, REG, PORT };
enum { VID = 0x10C4, PID = 0xEA90, MAX_CHIPS = 128, REG_SIZE = 32, MAX_READ = 512, MAX_WRITE = 61, MAX_RESPONSE = 61 };

typedef struct {
    BYTE addr, kind, ptr, latch, pins;   /* ptr: memory pointer or selected register */
    BYTE mem[256];
    BYTE len[256], reg[256][REG_SIZE];
} Chip;

static Chip chips[MAX_CHIPS];
static int nchips;
static char loaded[4096];                /* CP2112_BUS value of the bus in memory, "" = none */
static BYTE gpio, direction, latch;
static struct { int open; } device;      /* the one CP2112; its address is the handle */
static BYTE s0, pending[MAX_READ];
static int npending, taken, bytesRead;

static Chip *find(BYTE addr)
{
    for (int i = 0; i < nchips; i++)
        if (chips[i].addr == addr) return &chips[i];
    return NULL;
}

static Chip *add(BYTE addr, int kind)
{
    Chip *c = find(addr);
    if (c || nchips == MAX_CHIPS) return c;
    c = &chips[nchips++];
    memset(c, 0, sizeof *c);
    memset(c->mem, 0xFF, sizeof c->mem);
    c->addr = addr; c->kind = kind; c->latch = c->pins = 0xFF;
    return c;
}

/* Loads the bus named by CP2112_BUS unless it is already loaded; returns whether a CP2112 is attached. */
static int load(void)
{
    const char *path = getenv("CP2112_BUS");
    if (!path || !*path) return 0;
    if (strcmp(path, loaded) == 0) return 1;
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    snprintf(loaded, sizeof loaded, "%s", path);
    nchips = 0; gpio = 0xFF; direction = 0; latch = 0xFF; s0 = S0_IDLE; npending = taken = bytesRead = 0;
    char line[4096];
    while (fgets(line, sizeof line, f)) {
        char *hash = strchr(line, '#'), *tok, *kind;
        if (hash) *hash = 0;
        if (!(tok = strtok(line, " \t\r\n"))) continue;
        if (strcmp(tok, "gpio") == 0) {
            if ((tok = strtok(NULL, " \t\r\n"))) gpio = (BYTE)strtoul(tok, NULL, 16);
            continue;
        }
        BYTE addr = (BYTE)strtoul(tok, NULL, 16);
        if (!(kind = strtok(NULL, " \t\r\n"))) continue;
        int k = !strcmp(kind, "mem") ? MEM : !strcmp(kind, "reg") ? REG : !strcmp(kind, "port") ? PORT : -1;
        Chip *c = k < 0 ? NULL : add(addr, k);
        if (!c) continue;
        if (!(tok = strtok(NULL, " \t\r\n"))) continue;
        BYTE index = (BYTE)strtoul(tok, NULL, 16);
        if (c->kind == PORT) { c->pins = index; continue; }
        if (c->kind == REG) c->len[index] = 0;
        for (int n = 0; (tok = strtok(NULL, " \t\r\n")); n++) {
            BYTE b = (BYTE)strtoul(tok, NULL, 16);
            if (c->kind == MEM) c->mem[(BYTE)(index + n)] = b;
            else if (n < REG_SIZE) c->reg[index][c->len[index]++] = b;
        }
    }
    fclose(f);
    return 1;
}

static void chip_write(Chip *c, const BYTE *b, int n)
{
    if (c->kind == PORT) { c->latch = b[n - 1]; return; }
    c->ptr = b[0];
    if (c->kind == MEM) {
        for (int i = 1; i < n; i++) c->mem[c->ptr++] = b[i];
    } else if (n > 1) {
        c->len[c->ptr] = n - 1 > REG_SIZE ? REG_SIZE : n - 1;
        memcpy(c->reg[c->ptr], b + 1, c->len[c->ptr]);
    }
}

static void chip_read(Chip *c, BYTE *b, int n)
{
    for (int i = 0; i < n; i++)
        b[i] = c->kind == PORT ? c->latch & c->pins
             : c->kind == MEM  ? c->mem[c->ptr++]
             : i < c->len[c->ptr] ? c->reg[c->ptr][i] : 0xFF;
}

/* Does a whole transfer at once: nw bytes written, then nr bytes read into the pending buffer. */
static int transfer(BYTE addr, const BYTE *w, int nw, int nr)
{
    Chip *c = find(addr);
    npending = taken = bytesRead = 0;
    if (!c) { s0 = S0_ERROR; return SUCCESS; }
    if (nw) chip_write(c, w, nw);
    if (nr) chip_read(c, pending, nr);
    npending = bytesRead = nr;
    s0 = S0_COMPLETE;
    return SUCCESS;
}

#define CHECK_HANDLE(d) if ((d) != (void *)&device || !device.open) return INVALID_HANDLE
#define BAD_ADDRESS(a) (((a) & 1) || (a) < 0x02)

int HidSmbus_GetNumDevices(DWORD *numDevices, WORD vid, WORD pid)
{
    if (!numDevices) return INVALID_PARAMETER;
    *numDevices = load() && vid == VID && pid == PID;
    return SUCCESS;
}

int HidSmbus_Open(void **dev, DWORD deviceNum, WORD vid, WORD pid)
{
    if (!dev) return INVALID_PARAMETER;
    if (!load() || vid != VID || pid != PID || deviceNum != 0) return DEVICE_NOT_FOUND;
    device.open = 1;
    *dev = &device;
    return SUCCESS;
}

int HidSmbus_Close(void *dev)
{
    CHECK_HANDLE(dev);
    device.open = 0;
    return SUCCESS;
}

int HidSmbus_GetPartNumber(void *dev, BYTE *partNumber, BYTE *version)
{
    CHECK_HANDLE(dev);
    if (!partNumber || !version) return INVALID_PARAMETER;
    *partNumber = 0x0C; *version = 1;
    return SUCCESS;
}

int HidSmbus_SetSmbusConfig(void *dev, DWORD bitRate, BYTE address, BOOL autoReadRespond,
                            WORD writeTimeout, WORD readTimeout, BOOL sclLowTimeout, WORD transferRetries)
{
    CHECK_HANDLE(dev);
    (void)autoReadRespond; (void)sclLowTimeout; (void)transferRetries;
    if (bitRate == 0 || writeTimeout > 1000 || readTimeout > 1000 || BAD_ADDRESS(address)) return INVALID_PARAMETER;
    return SUCCESS;
}

int HidSmbus_SetGpioConfig(void *dev, BYTE dir, BYTE mode, BYTE function, BYTE clkDiv)
{
    CHECK_HANDLE(dev);
    (void)mode; (void)function; (void)clkDiv;
    direction = dir;
    return SUCCESS;
}

int HidSmbus_ReadLatch(void *dev, BYTE *latchValue)
{
    CHECK_HANDLE(dev);
    if (!latchValue) return INVALID_PARAMETER;
    *latchValue = (latch & direction) | (gpio & ~direction);
    return SUCCESS;
}

int HidSmbus_WriteLatch(void *dev, BYTE latchValue, BYTE latchMask)
{
    CHECK_HANDLE(dev);
    latch = (latch & ~latchMask) | (latchValue & latchMask);
    return SUCCESS;
}

int HidSmbus_WriteRequest(void *dev, BYTE slaveAddress, BYTE *buffer, BYTE numBytesToWrite)
{
    CHECK_HANDLE(dev);
    if (BAD_ADDRESS(slaveAddress) || !buffer) return INVALID_PARAMETER;
    if (numBytesToWrite < 1 || numBytesToWrite > MAX_WRITE) return INVALID_REQUEST_LENGTH;
    return transfer(slaveAddress, buffer, numBytesToWrite, 0);
}

int HidSmbus_ReadRequest(void *dev, BYTE slaveAddress, WORD numBytesToRead)
{
    CHECK_HANDLE(dev);
    if (BAD_ADDRESS(slaveAddress)) return INVALID_PARAMETER;
    if (numBytesToRead < 1 || numBytesToRead > MAX_READ) return INVALID_REQUEST_LENGTH;
    return transfer(slaveAddress, NULL, 0, numBytesToRead);
}

int HidSmbus_AddressReadRequest(void *dev, BYTE slaveAddress, WORD numBytesToRead,
                                BYTE targetAddressSize, BYTE *targetAddress)
{
    CHECK_HANDLE(dev);
    if (BAD_ADDRESS(slaveAddress) || !targetAddress) return INVALID_PARAMETER;
    if (numBytesToRead < 1 || numBytesToRead > MAX_READ || targetAddressSize < 1 || targetAddressSize > 16)
        return INVALID_REQUEST_LENGTH;
    return transfer(slaveAddress, targetAddress, targetAddressSize, numBytesToRead);
}

int HidSmbus_TransferStatusRequest(void *dev)
{
    CHECK_HANDLE(dev);
    return SUCCESS;
}

int HidSmbus_GetTransferStatusResponse(void *dev, BYTE *status0, BYTE *status1, WORD *numRetries, WORD *nRead)
{
    CHECK_HANDLE(dev);
    if (!status0 || !status1 || !numRetries || !nRead) return INVALID_PARAMETER;
    *status0 = s0; *status1 = 0;   /* S1 is 0 (TIMEOUT_NACK) for the only error there is */
    *numRetries = 0; *nRead = (WORD)bytesRead;
    return SUCCESS;
}

int HidSmbus_ForceReadResponse(void *dev, WORD numBytesToRead)
{
    CHECK_HANDLE(dev);
    return numBytesToRead < 1 || numBytesToRead > MAX_READ ? INVALID_REQUEST_LENGTH : SUCCESS;
}

int HidSmbus_GetReadResponse(void *dev, BYTE *status0, BYTE *buffer, BYTE bufferSize, BYTE *numBytesRead)
{
    CHECK_HANDLE(dev);
    if (!status0 || !buffer || !numBytesRead) return INVALID_PARAMETER;
    int n = npending - taken;
    if (n == 0) return READ_TIMED_OUT;
    if (n > MAX_RESPONSE) n = MAX_RESPONSE;
    if (n > bufferSize) n = bufferSize;
    memcpy(buffer, pending + taken, n);
    taken += n;
    *numBytesRead = (BYTE)n; *status0 = S0_COMPLETE;
    return SUCCESS;
}
