/* Stand-in for the drive vendor's adapter library SeagateAdapter.dll: device data, LED, capacity LED, sleep timeout and self-test of this host's removable disks. */
#define _GNU_SOURCE
#include <limits.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* A device is named by its mount point; the adapter accepts a mount under /media or /run/media
   (the USB disks of the WMI stand-in) while it is mounted. */
typedef struct {
    char cDriveLetter[101];
    char cProductID[17];
    char cSerialNo[21];
    char cRevision[7];
    unsigned char bPowerSupported, bLedSupported, bCapacityLedSupported, bSMARTSupported;
    unsigned char bSAT, bMini, bRaid0Supported, bRaid01Supported;
    short PID, VID;
    unsigned char bVSPID;
} DEVICE_INFO;

#define MAX_DEVICES 32
#define DEFAULT_SLEEP 900 /* seconds: sleep after 15 minutes idle */
#define SELF_TEST_MS 8000

/* What the service set on each device, kept while the library is loaded. */
static struct device {
    char name[101];
    int led, capacityLed, percentFilled, sleepSeconds;
} devices[MAX_DEVICES];
static int deviceCount;
static struct device *selected;
static struct timespec testStart;
static int testRunning;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The mount's major:minor ("8:17") when name is a mounted removable disk; 0 otherwise. */
static int find_mount(const char *name, char *majorMinor, size_t size)
{
    char line[4096], mountPoint[PATH_MAX], numbers[32];
    int found = 0;
    FILE *f;
    if (!name || (strncmp(name, "/media/", 7) && strncmp(name, "/run/media/", 11)) || !(f = fopen("/proc/self/mountinfo", "r")))
        return 0;
    while (fgets(line, sizeof line, f))
        if (sscanf(line, "%*s %*s %31s %*s %4095s", numbers, mountPoint) == 2 && !strcmp(mountPoint, name)) {
            snprintf(majorMinor, size, "%s", numbers);
            found = 1;
        }
    fclose(f);
    return found;
}

static void read_line(const char *dir, const char *file, char *out, size_t size)
{
    char path[PATH_MAX];
    FILE *f;
    snprintf(path, sizeof path, "%s/%s", dir, file);
    if ((f = fopen(path, "r")) && fgets(out, size, f))
        for (size = strlen(out); size > 0 && (out[size - 1] == '\n' || out[size - 1] == ' '); size--)
            out[size - 1] = 0;
    if (f)
        fclose(f);
}

/* The device's state, added on first use; NULL when the device is not accepted. */
static struct device *get_device(const char *name)
{
    char majorMinor[32];
    struct device *d = NULL;
    int i;
    if (!find_mount(name, majorMinor, sizeof majorMinor))
        return NULL;
    pthread_mutex_lock(&lock);
    for (i = 0; i < deviceCount && !d; i++)
        if (!strcmp(devices[i].name, name))
            d = &devices[i];
    if (!d && deviceCount < MAX_DEVICES) {
        d = &devices[deviceCount++];
        snprintf(d->name, sizeof d->name, "%s", name);
        d->sleepSeconds = DEFAULT_SLEEP;
    }
    pthread_mutex_unlock(&lock);
    return d;
}

/* Product, revision, serial and USB ids from sysfs: the block device's directory and its parents. */
int GetDeviceData(const char *cDevice, unsigned char *bIsValid, DEVICE_INFO *info)
{
    char majorMinor[32], path[PATH_MAX], dir[PATH_MAX], text[64] = "";
    char *slash;
    *bIsValid = 0;
    if (!find_mount(cDevice, majorMinor, sizeof majorMinor))
        return 1;
    memset(info, 0, sizeof *info);
    snprintf(info->cDriveLetter, sizeof info->cDriveLetter, "%s", cDevice);
    snprintf(path, sizeof path, "/sys/dev/block/%s", majorMinor);
    if (realpath(path, dir)) {
        snprintf(info->cProductID, sizeof info->cProductID, "%s", strrchr(dir, '/') + 1);
        for (; strlen(dir) > 4 && (slash = strrchr(dir, '/')); *slash = 0) {
            read_line(dir, "device/model", info->cProductID, sizeof info->cProductID);
            read_line(dir, "device/rev", info->cRevision, sizeof info->cRevision);
            read_line(dir, "serial", info->cSerialNo, sizeof info->cSerialNo);
            text[0] = 0;
            read_line(dir, "idVendor", text, sizeof text);
            if (text[0]) {
                info->VID = (short)strtol(text, NULL, 16);
                read_line(dir, "idProduct", text, sizeof text);
                info->PID = (short)strtol(text, NULL, 16);
                break;
            }
        }
    }
    info->bPowerSupported = info->bLedSupported = info->bCapacityLedSupported = 1;
    *bIsValid = 1;
    return 0;
}

int SetSelDevice(const char *cDevice)
{
    struct device *d = get_device(cDevice);
    if (!d)
        return 1;
    selected = d;
    return 0;
}

int SetLed(int bLedOn)
{
    if (!selected)
        return 1;
    selected->led = bLedOn != 0;
    return 0;
}

int GetLed(int *bLedOn)
{
    if (!selected)
        return 1;
    *bLedOn = selected->led;
    return 0;
}

int SetCapacityLed(int bLedOn, int nPercentFilled)
{
    if (!selected)
        return 1;
    selected->capacityLed = bLedOn != 0;
    selected->percentFilled = nPercentFilled;
    return 0;
}

int GetCapacityLed(int *bLedOn)
{
    if (!selected)
        return 1;
    *bLedOn = selected->capacityLed;
    return 0;
}

int RefreshCapacityLed(const char *cDevice, int nPercentFilled)
{
    struct device *d = get_device(cDevice);
    if (!d)
        return 1;
    d->capacityLed = 1;
    d->percentFilled = nPercentFilled;
    return 0;
}

int GetPowerByDeviceName(const char *cDevice, int *seconds, int bGetDefaultValue)
{
    struct device *d = get_device(cDevice);
    if (!d)
        return 1;
    *seconds = bGetDefaultValue ? DEFAULT_SLEEP : d->sleepSeconds;
    return 0;
}

int SetPower(int seconds)
{
    if (!selected || (seconds != 0 && seconds != 900 && seconds != 1800 && seconds != 64800))
        return 1;
    selected->sleepSeconds = seconds;
    return 0;
}

/* The self-test of the selected device runs SELF_TEST_MS; its progress is the share of that time gone. */
int SendDiagnostic(unsigned char isSAT, unsigned char isMini, unsigned char isRaid0Supported, unsigned char isRaid01Supported)
{
    if (!selected)
        return 1;
    clock_gettime(CLOCK_MONOTONIC, &testStart);
    testRunning = 1;
    return 0;
}

int PullDiagnosticStatus(int *nPercent, int *nStatus, unsigned char isSAT, unsigned char isRaid0Supported, unsigned char isRaid01Supported)
{
    struct timespec now;
    long ms;
    if (!testRunning)
        return 1;
    clock_gettime(CLOCK_MONOTONIC, &now);
    ms = (now.tv_sec - testStart.tv_sec) * 1000 + (now.tv_nsec - testStart.tv_nsec) / 1000000;
    *nPercent = ms >= SELF_TEST_MS ? 100 : (int)(ms * 100 / SELF_TEST_MS);
    *nStatus = 0;
    testRunning = *nPercent < 100;
    return 0;
}
