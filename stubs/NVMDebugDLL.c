/*
 * Stand-in for NVMDebugDLL.dll, the native virtual CAN and virtual COM of the controller's PC
 * simulator (Windows, not available here): the 10 functions TVCanDriver imports. One simulated
 * controller node sits on the virtual CAN. It answers the expedited SDO reads (0x40) and writes
 * (0x23) of Modbus registers (index 0x5500 + reg / 256, sub-index reg % 256), aborts for an
 * object it does not hold and sends its heartbeat 0x700 + node every second.
 * Its node id and registers come from the text file named by NVMDEBUG_REGFILE, one
 * "name=value" a line: "node=1", then "5001=1234" (register 0-based as on the bus, value a 32-bit
 * integer). A write is saved back to that file. No virtual COM port is attached.
 * Built by stubs/Stubs.csproj with gcc into libNVMDebugDLL.so, which Mono loads for
 * DllImport("NVMDebugDLL.dll").
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define QUEUE_LEN 64
#define ABORT_NO_OBJECT 0x06020000
#define ABORT_BAD_COMMAND 0x05040001

typedef struct
{
    uint32_t cob;
    uint8_t ext, len, data[8];
} frame_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static frame_t queue[QUEUE_LEN];
static int q_head, q_count;
static int running, echo;
static double last_heartbeat;

static double now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

static void push(uint32_t cob, uint8_t ext, uint8_t len, const uint8_t *data)
{
    if (q_count == QUEUE_LEN)
        return;
    frame_t *f = &queue[(q_head + q_count++) % QUEUE_LEN];
    f->cob = cob;
    f->ext = ext;
    f->len = len;
    memset(f->data, 0, 8);
    memcpy(f->data, data, len > 8 ? 8 : len);
}

/* Reads the register file; returns it whole (to be freed) or NULL. */
static char *read_file(void)
{
    const char *path = getenv("NVMDEBUG_REGFILE");
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = calloc(1, size + 1);
    if (fread(text, 1, size, f) != (size_t)size)
        size = 0;
    text[size] = 0;
    fclose(f);
    return text;
}

/* Finds the line "name=value"; returns the start of the value or NULL. */
static char *find(char *text, const char *name)
{
    size_t n = strlen(name);
    for (char *line = text; line && *line; line = strchr(line, '\n') ? strchr(line, '\n') + 1 : NULL)
    {
        while (*line == ' ' || *line == '\t')
            line++;
        if (strncmp(line, name, n) == 0)
        {
            char *p = line + n;
            while (*p == ' ' || *p == '\t')
                p++;
            if (*p == '=')
                return p + 1;
        }
    }
    return NULL;
}

/* Node id of the simulated controller; -1 without a file or a node line. */
static int node_id(char *text)
{
    char *v = text ? find(text, "node") : NULL;
    return v ? (int)strtol(v, NULL, 10) : -1;
}

/* Replaces the value of the line of register reg and writes the file back. */
static void save(char *text, char *value, int32_t v)
{
    const char *path = getenv("NVMDEBUG_REGFILE");
    FILE *f = fopen(path, "wb");
    if (!f)
        return;
    char *end = value + strcspn(value, "\r\n");
    fwrite(text, 1, value - text, f);
    fprintf(f, "%d", v);
    fputs(end, f);
    fclose(f);
}

static void answer(uint32_t cob, const uint8_t *req, uint8_t cmd, uint32_t v)
{
    uint8_t d[8] = { cmd, req[1], req[2], req[3], (uint8_t)v, (uint8_t)(v >> 8), (uint8_t)(v >> 16), (uint8_t)(v >> 24) };
    push(cob, 1, 8, d);
}

/* An SDO request to the node: 0x4000 | (node << 7) | source; the reply goes on
   0x8000 | (source << 7) | node. */
static void handle_request(uint32_t cob, uint8_t len, const uint8_t *data)
{
    char *text = read_file();
    int node = node_id(text);
    if (node >= 0 && len == 8 && (cob & 0xFFFFFF80) == (uint32_t)(0x4000 | (node << 7)))
    {
        uint32_t reply = 0x8000 | ((cob & 0x7F) << 7) | node;
        int index = data[1] | (data[2] << 8);
        char name[16];
        snprintf(name, sizeof name, "%d", ((index & 0xFF) << 8) | data[3]);
        char *value = (index >> 8) == 0x55 ? find(text, name) : NULL;
        if (data[0] != 0x40 && data[0] != 0x23)
            answer(reply, data, 0x80, ABORT_BAD_COMMAND);
        else if (!value)
            answer(reply, data, 0x80, ABORT_NO_OBJECT);
        else if (data[0] == 0x40)
            answer(reply, data, 0x43, (uint32_t)strtoll(value, NULL, 10));
        else
        {
            int32_t v = (int32_t)(data[4] | (data[5] << 8) | (data[6] << 16) | ((uint32_t)data[7] << 24));
            save(text, value, v);
            answer(reply, data, 0x60, 0);
        }
    }
    free(text);
}

int GetBiosVer(void)
{
    return 540;
}

/* bCommOnly bit 1 set: every frame written is also read back (echo). */
void Init(int callbackForUpdateAppStatus, int iSessionID, uint8_t bCommOnly)
{
    pthread_mutex_lock(&lock);
    q_head = q_count = 0;
    echo = (bCommOnly & 0x02) != 0;
    running = 1;
    last_heartbeat = 0;
    pthread_mutex_unlock(&lock);
}

void SetLog(int callbackForLogWrite, const char *LogFile, short iDetailsLevel)
{
}

void Reset(void)
{
    pthread_mutex_lock(&lock);
    q_head = q_count = 0;
    pthread_mutex_unlock(&lock);
}

void Done(void)
{
    pthread_mutex_lock(&lock);
    running = 0;
    q_head = q_count = 0;
    pthread_mutex_unlock(&lock);
}

int ReadFromVCAN(uint32_t *iCobID, uint8_t *Ext, uint8_t *Len, uint8_t *buff)
{
    int result = 0;
    pthread_mutex_lock(&lock);
    if (running && now_ms() - last_heartbeat >= 1000)
    {
        char *text = read_file();
        int node = node_id(text);
        free(text);
        uint8_t state = 0x05; /* operational */
        if (node >= 0)
            push(0x700 + node, 0, 1, &state);
        last_heartbeat = now_ms();
    }
    if (q_count > 0)
    {
        frame_t *f = &queue[q_head];
        *iCobID = f->cob;
        *Ext = f->ext;
        *Len = f->len;
        memcpy(buff, f->data, 8);
        q_head = (q_head + 1) % QUEUE_LEN;
        q_count--;
        result = 1;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int WriteToVCAN(uint32_t iCobID, uint8_t Ext, uint8_t Len, const uint8_t *buff)
{
    pthread_mutex_lock(&lock);
    if (!running)
    {
        pthread_mutex_unlock(&lock);
        return -1;
    }
    if (echo)
        push(iCobID, Ext, Len, buff);
    handle_request(iCobID, Len, buff);
    pthread_mutex_unlock(&lock);
    return 0;
}

int ReadFromVCom(uint8_t iPort, int MaxLen, uint8_t *buff)
{
    return 0;
}

int WriteToVCom(uint8_t iPort, int Len, const uint8_t *buff)
{
    return -1;
}

void SetVComSpeed(uint8_t iPort, uint32_t iBaoud, uint32_t iFlags)
{
}
