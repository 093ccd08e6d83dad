/*
 * Stand-in for the pen SDK CPenCore.dll (PayPen wired and PayPen Wireless),
 * built as libCPenCore.so so that Mono resolves DllImport("CPenCore.dll") in
 * WelleTro.ZaldaNix/src/CPenSDK/CPenCoreWrapper.cs to it.  There is no pen
 * here: scans come from a folder, the pen's state from control files.
 *
 * Scans
 *  - The scan folder is $CPEN_SCANS, default $HOME/ZaldaNixPenScans (created
 *    with done/ and control/ by InitializeCPenCore).  One file is one scan:
 *      <name>.txt      the pen reads the text on its first line (UTF-8)
 *      <name>.barcode  the pen reads a barcode; its first line is the value
 *      <name>.fail     a scan the pen could not read (scan error)
 *    The oldest file goes first (mtime, then name); a file is taken once it is
 *    0.2 s old and is moved to done/ before it is delivered.  Names starting
 *    with '.' are ignored, so a scan can be written as .x.txt and renamed.
 *  - A scan is delivered only while a pen is connected (see IsPenPresent
 *    below) and once the program has finished its set-up: InitializeCPenCore,
 *    the scan start/stop/image callbacks and SetScanSettings done, and no
 *    set-up call for 3 s (the wait is needed once per InitializeCPenCore; it
 *    covers the splash pauses in CPenCoreWrapper.Initialize and the OCR
 *    initialisation that follows).  Files wait in the folder until then.
 *  - Delivery, on the stand-in's scan thread (polls every 200 ms): scan start
 *    callback (its return value is the scan id), then the scan image callback
 *    (image handle, id, 0) or the barcode callback (text, id, 0), then scan
 *    stop (id).  With barcode reading on (EnableBarCode + SetScanSettings) a
 *    .barcode file goes to the barcode callback and a .txt file gives the
 *    barcode callback with error 1 (no barcode found); with barcode reading
 *    off a .barcode file is an image of its value.  A .fail file gives the
 *    image callback (NULL, id, 1), or the barcode callback ("", id, 1).
 *  - The image handle answers GetScanImage*Size/Width/Height/ByteWidth/
 *    Resolution and WriteScanImageBitmap/WriteRawScanImage (which fail when
 *    the buffer is smaller than the size) until DestroyScanImage.  The bitmap
 *    is a BMP of the text, the raw image an 8-bit grey image; both carry the
 *    exact text for the OCR stand-ins (format in carrier.h).
 *
 * Pen state: control files in $CPEN_SCANS/control/, read every 200 ms (and by
 * IsPenPresent); a missing file means the default, an empty file or unknown
 * content keeps the previous value (so a file caught half-written is harmless).
 *   pen       wired | wireless | wireless-usb | none          (default wired)
 *             wired: a PayPen on USB; wireless: a PayPen Wireless in Bluetooth
 *             range; wireless-usb: a PayPen Wireless on its USB cable.
 *   bt        paired | unpaired | noreceiver                 (default paired)
 *             the PayPen Wireless pairing; noreceiver: no Bluetooth receiver.
 *             PairBTPen writes "paired", RemovePair "unpaired" into it.
 *   battery   0..100, the wireless pen's charge              (default 100)
 *   charging  0 | 1                    (default 1 for wireless-usb, else 0)
 *   button    created = one press of the pen's function button; the stand-in
 *             deletes it once it is 0.2 s old.  Content: the button number
 *             (default 2, the one the program acts on).  A press without a
 *             connected pen is lost.
 * Derived state:
 *   USB link        pen is wired or wireless-usb
 *   Bluetooth link  pen is wireless or wireless-usb, bt is paired, Bluetooth
 *                   support is initialised (InitializeBTPenSupport) and the
 *                   link was not dropped by DisconnectBTPen (until the next
 *                   InitializeBTPenSupport or pairing)
 *   IsPenPresent    259 wired; 513 wireless-usb, or wireless with the
 *                   Bluetooth link; otherwise 0 (no pen)
 * Changes raise callbacks on the stand-in's status thread: media change
 * 0/1 USB connect/disconnect and 2/3 Bluetooth connect/disconnect (the latter
 * followed by pen connect 0 complete / 1 disconnect); the state at
 * SetMediaChangeCallbackFunc is the baseline, as the wrapper expects.  The
 * battery callback (charge, charging) is raised for a connected wireless pen
 * when it connects and whenever battery or charging change.  A button press
 * gives the button callback (n, 0) then (n, 1).
 * Bluetooth: InitializeBTPenSupport fails with bt=noreceiver; GetPenBTStatus
 * gives 1 (unplugged) with noreceiver, else 0.  PerformInquiry(authenticated)
 * finds 1 pen when a wireless pen is in range and (authenticated) paired,
 * else 0; GetBTPenAddress(0) then gives 0x00078012A4C1.  PairBTPen(address or
 * 0 for a pen on the USB cable) pairs a wireless pen in range; RemovePair
 * unpairs it.
 * Everything else (log level, scan settings, version, serial, PIN, power
 * settings, free calls) answers OK (0); errors are FAIL (1), the values of
 * CPenCoreAPIStatus.  The coordinate callback is never called.
 * Set CPEN_DEBUG=1 to trace calls and callbacks on stderr.
 *
 * C types follow the C# declarations for 64-bit Linux Mono: C# int = int,
 * long = int64_t, byte and [MarshalAs(I1)] bool = uint8_t, plain bool
 * (callback argument, PerformInquiry) = 4-byte int, string (Ansi, LPTStr) =
 * UTF-8 char*, IntPtr = void*, ref/out X = X*, ref StringBuilder = char**.
 */
#define _GNU_SOURCE   /* pthread_timedjoin_np */
#include "carrier.h"

#include <dirent.h>
#include <errno.h>
#include <limits.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))

#define CPENCORE_API_OK   0
#define CPENCORE_API_FAIL 1

#define SCAN_NOERROR 0
#define SCAN_ERROR   1

#define CONNECT_COMPLETE 0
#define DISCONNECT       1

#define MEDIA_USB_CONNECT    0
#define MEDIA_USB_DISCONNECT 1
#define MEDIA_BT_CONNECT     2
#define MEDIA_BT_DISCONNECT  3

#define BT_PLUG   0
#define BT_UNPLUG 1

#define PRESENT_WIRED    259
#define PRESENT_WIRELESS 513

#define PEN_BT_ADDRESS 0x00078012A4C1LL

#define POLL_US        200000
#define SETTLE_SECONDS 3.0
#define FILE_AGE       0.2

typedef int  (*scan_start_fn)(void);
typedef void (*scan_stop_fn)(int scan_id);
typedef void (*scan_image_fn)(void *image, int scan_id, int error);
typedef void (*button_fn)(uint8_t button, uint8_t up);
typedef void (*pen_connect_fn)(int message);
typedef void (*coord_fn)(uint32_t x, uint32_t y, uint32_t xfrac, uint32_t yfrac);
typedef void (*media_change_fn)(int message);
typedef void (*battery_fn)(uint32_t capacity, int charging);
typedef void (*barcode_fn)(const char *barcode, uint32_t scan_id, int error);

enum { PEN_NONE, PEN_WIRED, PEN_WIRELESS, PEN_WIRELESS_USB };
enum { BTS_PAIRED, BTS_UNPAIRED, BTS_NORECEIVER };

typedef struct scan_settings {
    struct scan_settings *next;
    uint8_t line_extraction, barcode, raster_filter, deskew_asian, thickness;
} scan_settings;

typedef struct scan_image {
    struct scan_image *next;
    pen_image img;
} scan_image;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Callbacks. */
static scan_start_fn   cb_scan_start;
static scan_stop_fn    cb_scan_stop;
static scan_image_fn   cb_scan_image;
static button_fn       cb_button;
static pen_connect_fn  cb_pen_connect;
static coord_fn        cb_coord;
static media_change_fn cb_media;
static battery_fn      cb_battery;
static barcode_fn      cb_barcode;

/* Session. */
static int core_init;
static unsigned generation;
static pthread_t scan_thread, status_thread;
static int threads_started;
static int settings_pushed;
static int settled;
static double last_setup;
static scan_settings active;
static scan_settings *settings_list;
static scan_image *image_list;
static int debug;

/* Folders. */
static char scan_dir[PATH_MAX - 16];
static char done_dir[PATH_MAX];
static char control_dir[PATH_MAX];

/* Pen state from the control files. */
static int pen_kind = PEN_WIRED;
static int bt_state = BTS_PAIRED;
static int battery = 100;
static int charging_file = -1;       /* -1: no file */
static int bt_support;
static int bt_dropped;
static int inquiry_count;

/* What the callbacks have reported. */
static int media_baseline;           /* media change callback registered */
static int rep_usb, rep_bt;
static int rep_battery_valid, rep_battery, rep_charging;

static void trace(const char *fmt, ...)
{
    if (!debug)
        return;
    va_list ap;
    va_start(ap, fmt);
    fputs("[CPenCore stand-in] ", stderr);
    vfprintf(stderr, fmt, ap);
    fputc('\n', stderr);
    va_end(ap);
}

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

/* ---- folders and control files ------------------------------------------ */

static void make_dirs(void)
{
    const char *env = getenv("CPEN_SCANS");
    if (env != NULL && *env) {
        snprintf(scan_dir, sizeof scan_dir, "%s", env);
    } else {
        const char *home = getenv("HOME");
        snprintf(scan_dir, sizeof scan_dir, "%s/ZaldaNixPenScans", home ? home : ".");
    }
    snprintf(done_dir, sizeof done_dir, "%s/done", scan_dir);
    snprintf(control_dir, sizeof control_dir, "%s/control", scan_dir);
    mkdir(scan_dir, 0777);
    mkdir(done_dir, 0777);
    mkdir(control_dir, 0777);
}

/* First line of a file, trimmed of surrounding blanks when `trim`; NULL when
 * the file cannot be read.  At most `max` bytes are read. */
static char *read_first_line(const char *path, int trim, size_t max)
{
    FILE *f = fopen(path, "rb");
    if (f == NULL)
        return NULL;
    char *buf = malloc(max + 1);
    if (buf == NULL) {
        fclose(f);
        return NULL;
    }
    size_t n = fread(buf, 1, max, f);
    fclose(f);
    buf[n] = '\0';
    buf[strcspn(buf, "\r\n")] = '\0';
    if (trim) {
        char *s = buf;
        while (*s == ' ' || *s == '\t')
            s++;
        size_t l = strlen(s);
        while (l > 0 && (s[l - 1] == ' ' || s[l - 1] == '\t'))
            l--;
        memmove(buf, s, l);
        buf[l] = '\0';
    }
    return buf;
}

static char *read_control(const char *name)
{
    char path[PATH_MAX + 64];
    snprintf(path, sizeof path, "%s/%s", control_dir, name);
    char *v = read_first_line(path, 1, 256);
    if (v != NULL)
        for (char *p = v; *p; p++)
            if (*p >= 'A' && *p <= 'Z')
                *p += 'a' - 'A';
    return v;
}

/* Writes a control file through a temporary name; caller holds the lock. */
static void write_control(const char *name, const char *value)
{
    char tmp[PATH_MAX + 64], path[PATH_MAX + 64];
    snprintf(tmp, sizeof tmp, "%s/.%s.tmp", control_dir, name);
    snprintf(path, sizeof path, "%s/%s", control_dir, name);
    FILE *f = fopen(tmp, "w");
    if (f == NULL)
        return;
    fprintf(f, "%s\n", value);
    fclose(f);
    rename(tmp, path);
}

/* Reads pen, bt, battery and charging; caller holds the lock.  A missing file
 * means the default; a file that is empty or holds something unknown (e.g.
 * caught while being rewritten) leaves the value as it was. */
static void read_state(void)
{
    char *v;

    if (!scan_dir[0])
        make_dirs();

    int kind = pen_kind;
    if ((v = read_control("pen")) == NULL) {
        kind = PEN_WIRED;
    } else {
        if (!strcmp(v, "wired")) kind = PEN_WIRED;
        else if (!strcmp(v, "wireless")) kind = PEN_WIRELESS;
        else if (!strcmp(v, "wireless-usb")) kind = PEN_WIRELESS_USB;
        else if (!strcmp(v, "none")) kind = PEN_NONE;
        free(v);
    }
    int bts = bt_state;
    if ((v = read_control("bt")) == NULL) {
        bts = BTS_PAIRED;
    } else {
        if (!strcmp(v, "paired")) bts = BTS_PAIRED;
        else if (!strcmp(v, "unpaired")) bts = BTS_UNPAIRED;
        else if (!strcmp(v, "noreceiver")) bts = BTS_NORECEIVER;
        free(v);
    }
    int bat = battery;
    if ((v = read_control("battery")) == NULL) {
        bat = 100;
    } else {
        char *end;
        long n = strtol(v, &end, 10);
        if (end != v && *end == '\0' && n >= 0 && n <= 100)
            bat = (int)n;
        free(v);
    }
    int chg = charging_file;
    if ((v = read_control("charging")) == NULL) {
        chg = -1;
    } else {
        if (!strcmp(v, "0")) chg = 0;
        else if (!strcmp(v, "1")) chg = 1;
        free(v);
    }

    if (kind != pen_kind || bts != bt_state)
        bt_dropped = 0;
    pen_kind = kind;
    bt_state = bts;
    battery = bat;
    charging_file = chg;
    if (bt_state == BTS_NORECEIVER)
        bt_support = 0;
}

static int is_wireless(void)
{
    return pen_kind == PEN_WIRELESS || pen_kind == PEN_WIRELESS_USB;
}

static int usb_link(void)
{
    return pen_kind == PEN_WIRED || pen_kind == PEN_WIRELESS_USB;
}

static int bt_link(void)
{
    return is_wireless() && bt_state == BTS_PAIRED && bt_support && !bt_dropped;
}

static int present_code(void)
{
    switch (pen_kind) {
    case PEN_WIRED:        return PRESENT_WIRED;
    case PEN_WIRELESS_USB: return PRESENT_WIRELESS;
    case PEN_WIRELESS:     return bt_link() ? PRESENT_WIRELESS : 0;
    default:               return 0;
    }
}

static int charging_now(void)
{
    return charging_file >= 0 ? charging_file : pen_kind == PEN_WIRELESS_USB;
}

/* Seconds since the file was last modified; -1 when it does not exist. */
static double file_age(const char *path)
{
    struct stat st;
    struct timespec wall;
    if (stat(path, &st) != 0)
        return -1;
    clock_gettime(CLOCK_REALTIME, &wall);
    return (wall.tv_sec - st.st_mtim.tv_sec) + (wall.tv_nsec - st.st_mtim.tv_nsec) / 1e9;
}

static void setup_call(void)
{
    last_setup = now();
}

/* ---- the status thread: control files -> callbacks ---------------------- */

static void status_tick(void)
{
    media_change_fn media = NULL;
    pen_connect_fn connect = NULL;
    battery_fn bat = NULL;
    button_fn button = NULL;
    int usb_msg = -1, bt_msg = -1, bat_cap = 0, bat_chg = 0, press = -1;

    pthread_mutex_lock(&lock);
    read_state();
    int usb = usb_link(), bt = bt_link();
    if (media_baseline && cb_media != NULL) {
        media = cb_media;
        if (usb != rep_usb)
            usb_msg = usb ? MEDIA_USB_CONNECT : MEDIA_USB_DISCONNECT;
        if (bt != rep_bt)
            bt_msg = bt ? MEDIA_BT_CONNECT : MEDIA_BT_DISCONNECT;
    }
    rep_usb = usb;
    rep_bt = bt;
    connect = cb_pen_connect;

    int connected = present_code() != 0;
    if (connected && is_wireless()) {
        if (cb_battery != NULL && (!rep_battery_valid || rep_battery != battery
                                   || rep_charging != charging_now())) {
            bat = cb_battery;
            bat_cap = battery;
            bat_chg = charging_now();
            rep_battery_valid = 1;
            rep_battery = bat_cap;
            rep_charging = bat_chg;
        }
    } else {
        rep_battery_valid = 0;
    }

    char path[PATH_MAX + 64];
    snprintf(path, sizeof path, "%s/button", control_dir);
    char *v = file_age(path) >= FILE_AGE ? read_first_line(path, 1, 64) : NULL;
    if (v != NULL) {
        unlink(path);
        int n = 2;
        if (*v) {
            char *end;
            long l = strtol(v, &end, 10);
            if (end != v && l >= 0 && l <= 255)
                n = (int)l;
        }
        free(v);
        if (connected && cb_button != NULL) {
            button = cb_button;
            press = n;
        } else {
            trace("button press with no pen connected: lost");
        }
    }
    pthread_mutex_unlock(&lock);

    if (usb_msg >= 0) {
        trace("media change %d (USB)", usb_msg);
        media(usb_msg);
    }
    if (bt_msg >= 0) {
        trace("media change %d (Bluetooth)", bt_msg);
        media(bt_msg);
        if (connect != NULL) {
            trace("pen connect %d", bt_msg == MEDIA_BT_CONNECT ? CONNECT_COMPLETE : DISCONNECT);
            connect(bt_msg == MEDIA_BT_CONNECT ? CONNECT_COMPLETE : DISCONNECT);
        }
    }
    if (bat != NULL) {
        trace("battery %d%%, charging %d", bat_cap, bat_chg);
        bat((uint32_t)bat_cap, bat_chg);
    }
    if (button != NULL) {
        trace("button %d down/up", press);
        button((uint8_t)press, 0);
        button((uint8_t)press, 1);
    }
}

/* ---- the scan thread: scan files -> callbacks --------------------------- */

enum { SCAN_TEXT, SCAN_BARCODE, SCAN_FAIL };

static int scan_kind_of(const char *name)
{
    const char *dot = strrchr(name, '.');
    if (dot == NULL || name[0] == '.')
        return -1;
    if (!strcmp(dot, ".txt")) return SCAN_TEXT;
    if (!strcmp(dot, ".barcode")) return SCAN_BARCODE;
    if (!strcmp(dot, ".fail")) return SCAN_FAIL;
    return -1;
}

/* The oldest scan file old enough to be complete; its name into `name`. */
static int oldest_scan(char *name, size_t size)
{
    DIR *d = opendir(scan_dir);
    if (d == NULL)
        return 0;
    struct dirent *e;
    struct timespec best = {0, 0};
    int found = 0;
    while ((e = readdir(d)) != NULL) {
        if (scan_kind_of(e->d_name) < 0)
            continue;
        char path[PATH_MAX + 256];
        struct stat st;
        snprintf(path, sizeof path, "%s/%s", scan_dir, e->d_name);
        if (stat(path, &st) != 0 || !S_ISREG(st.st_mode))
            continue;
        if (file_age(path) < FILE_AGE)
            continue;
        if (!found || st.st_mtim.tv_sec < best.tv_sec
            || (st.st_mtim.tv_sec == best.tv_sec && st.st_mtim.tv_nsec < best.tv_nsec)
            || (st.st_mtim.tv_sec == best.tv_sec && st.st_mtim.tv_nsec == best.tv_nsec
                && strcmp(e->d_name, name) < 0)) {
            best = st.st_mtim;
            snprintf(name, size, "%s", e->d_name);
            found = 1;
        }
    }
    closedir(d);
    return found;
}

static void scan_tick(void)
{
    pthread_mutex_lock(&lock);
    read_state();
    int ready = core_init && cb_scan_start && cb_scan_stop && cb_scan_image
                && settings_pushed && present_code() != 0;
    if (ready && !settled) {
        if (now() - last_setup >= SETTLE_SECONDS) {
            settled = 1;
            trace("set-up complete: scans are delivered from now on");
        } else {
            ready = 0;
        }
    }
    char name[NAME_MAX + 1] = "";
    if (!ready || !oldest_scan(name, sizeof name)) {
        pthread_mutex_unlock(&lock);
        return;
    }

    int kind = scan_kind_of(name);
    char path[PATH_MAX + 256], done[PATH_MAX + 256];
    snprintf(path, sizeof path, "%s/%s", scan_dir, name);
    snprintf(done, sizeof done, "%s/%s", done_dir, name);
    char *text = read_first_line(path, 0, 65536);
    if (rename(path, done) != 0) {
        trace("cannot move %s to done/: %s", name, strerror(errno));
        unlink(path);
    }
    if (text == NULL)
        text = strdup("");

    scan_start_fn start = cb_scan_start;
    scan_stop_fn stop = cb_scan_stop;
    scan_image_fn image_cb = cb_scan_image;
    barcode_fn barcode_cb = cb_barcode;
    int barcode_mode = active.barcode && barcode_cb != NULL;
    scan_image *si = NULL;
    if (!barcode_mode && kind != SCAN_FAIL && text != NULL) {
        si = calloc(1, sizeof *si);
        if (si != NULL && pen_image_make(&si->img, text) == 0) {
            si->next = image_list;
            image_list = si;
        } else {
            free(si);
            si = NULL;
        }
    }
    pthread_mutex_unlock(&lock);

    trace("scan %s (%s mode): \"%s\"", name, barcode_mode ? "barcode" : "image",
          text ? text : "");
    int id = start();
    if (barcode_mode) {
        if (kind == SCAN_BARCODE)
            barcode_cb(text ? text : "", (uint32_t)id, SCAN_NOERROR);
        else
            barcode_cb("", (uint32_t)id, SCAN_ERROR);
    } else if (si != NULL) {
        image_cb(si, id, SCAN_NOERROR);
    } else {
        image_cb(NULL, id, SCAN_ERROR);
    }
    stop(id);
    trace("scan %d done", id);
    free(text);
}

static void *status_main(void *arg)
{
    unsigned gen = (unsigned)(uintptr_t)arg;
    for (;;) {
        pthread_mutex_lock(&lock);
        int run = core_init && generation == gen;
        pthread_mutex_unlock(&lock);
        if (!run)
            break;
        status_tick();
        usleep(POLL_US);
    }
    return NULL;
}

static void *scan_main(void *arg)
{
    unsigned gen = (unsigned)(uintptr_t)arg;
    for (;;) {
        pthread_mutex_lock(&lock);
        int run = core_init && generation == gen;
        pthread_mutex_unlock(&lock);
        if (!run)
            break;
        scan_tick();
        usleep(POLL_US);
    }
    return NULL;
}

/* ---- handles ------------------------------------------------------------ */

static scan_image *find_image(void *h)
{
    for (scan_image *p = image_list; p; p = p->next)
        if (p == h)
            return p;
    return NULL;
}

static scan_settings *find_settings(void *h)
{
    for (scan_settings *p = settings_list; p; p = p->next)
        if (p == h)
            return p;
    return NULL;
}

/* ---- core --------------------------------------------------------------- */

API int InitializeCPenCore(const char *dllVersion, const char *usingApp, char **errorText)
{
    (void)errorText;
    pthread_mutex_lock(&lock);
    debug = getenv("CPEN_DEBUG") != NULL && strcmp(getenv("CPEN_DEBUG"), "0") != 0;
    trace("InitializeCPenCore(%s, %s)", dllVersion ? dllVersion : "", usingApp ? usingApp : "");
    make_dirs();
    read_state();
    setup_call();
    if (!core_init) {
        core_init = 1;
        generation++;
        settings_pushed = 0;
        settled = 0;
        media_baseline = 0;
        rep_battery_valid = 0;
        rep_usb = usb_link();
        rep_bt = bt_link();
        if (pthread_create(&status_thread, NULL, status_main, (void *)(uintptr_t)generation) == 0) {
            if (pthread_create(&scan_thread, NULL, scan_main, (void *)(uintptr_t)generation) == 0) {
                threads_started = 2;
            } else {
                threads_started = 1;
            }
        }
    }
    pthread_mutex_unlock(&lock);
    return CPENCORE_API_OK;
}

static void join_or_detach(pthread_t t)
{
    struct timespec until;
    clock_gettime(CLOCK_REALTIME, &until);
    until.tv_sec += 3;
    if (pthread_timedjoin_np(t, NULL, &until) != 0)
        pthread_detach(t);   /* stuck in a callback: it ends after returning */
}

API int UnInitializeCPenCore(void)
{
    pthread_mutex_lock(&lock);
    trace("UnInitializeCPenCore");
    int started = core_init ? threads_started : 0;
    pthread_t st = status_thread, sc = scan_thread;
    core_init = 0;
    generation++;
    threads_started = 0;
    cb_scan_start = NULL; cb_scan_stop = NULL; cb_scan_image = NULL;
    cb_button = NULL; cb_pen_connect = NULL; cb_coord = NULL;
    cb_media = NULL; cb_battery = NULL; cb_barcode = NULL;
    media_baseline = 0;
    bt_support = 0;
    pthread_mutex_unlock(&lock);

    pthread_t self = pthread_self();
    if (started >= 1 && !pthread_equal(st, self))
        join_or_detach(st);
    if (started >= 2 && !pthread_equal(sc, self))
        join_or_detach(sc);
    return CPENCORE_API_OK;
}

API int IsPenPresent(int *present)
{
    if (present == NULL)
        return CPENCORE_API_FAIL;
    pthread_mutex_lock(&lock);
    read_state();
    *present = present_code();
    pthread_mutex_unlock(&lock);
    return CPENCORE_API_OK;
}

API int SetCPenCoreAPILogLevel(int level)
{
    trace("SetCPenCoreAPILogLevel(%d)", level);
    return CPENCORE_API_OK;
}

/* ---- scan images -------------------------------------------------------- */

enum { Q_BMP_SIZE, Q_RAW_SIZE, Q_BYTE_WIDTH, Q_WIDTH, Q_HEIGHT, Q_RESOLUTION };

static int image_query(void *h, int64_t *out, int what)
{
    if (out == NULL)
        return CPENCORE_API_FAIL;
    pthread_mutex_lock(&lock);
    scan_image *si = find_image(h);
    int rc = CPENCORE_API_FAIL;
    if (si != NULL) {
        switch (what) {
        case Q_BMP_SIZE:   *out = (int64_t)si->img.bmp_size; break;
        case Q_RAW_SIZE:   *out = (int64_t)si->img.raw_size; break;
        case Q_BYTE_WIDTH: *out = si->img.byte_width; break;
        case Q_WIDTH:      *out = si->img.width; break;
        case Q_HEIGHT:     *out = si->img.height; break;
        default:           *out = si->img.resolution; break;
        }
        rc = CPENCORE_API_OK;
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

API int GetScanImageBitmapSize(void *image, int64_t *size) { return image_query(image, size, Q_BMP_SIZE); }
API int GetScanImageRawSize(void *image, int64_t *size) { return image_query(image, size, Q_RAW_SIZE); }
API int GetScanImageByteWidth(void *image, int64_t *byteWidth) { return image_query(image, byteWidth, Q_BYTE_WIDTH); }
API int GetScanImageWidth(void *image, int64_t *width) { return image_query(image, width, Q_WIDTH); }
API int GetScanImageHeight(void *image, int64_t *height) { return image_query(image, height, Q_HEIGHT); }
API int GetScanImageResolution(void *image, int64_t *resolution) { return image_query(image, resolution, Q_RESOLUTION); }

static int image_write(void *h, void *buffer, int64_t size, int raw)
{
    if (buffer == NULL || size < 0)
        return CPENCORE_API_FAIL;
    pthread_mutex_lock(&lock);
    scan_image *si = find_image(h);
    int rc = CPENCORE_API_FAIL;
    if (si != NULL) {
        const unsigned char *src = raw ? si->img.raw : si->img.bmp;
        size_t n = raw ? si->img.raw_size : si->img.bmp_size;
        if ((uint64_t)size >= n) {
            memcpy(buffer, src, n);
            rc = CPENCORE_API_OK;
        }
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

API int WriteScanImageBitmap(void *image, void *buffer, int64_t size) { return image_write(image, buffer, size, 0); }
API int WriteRawScanImage(void *image, void *buffer, int64_t size) { return image_write(image, buffer, size, 1); }

API int DestroyScanImage(void *image)
{
    pthread_mutex_lock(&lock);
    int rc = CPENCORE_API_FAIL;
    for (scan_image **pp = &image_list; *pp; pp = &(*pp)->next) {
        if (*pp == image) {
            scan_image *si = *pp;
            *pp = si->next;
            pen_image_free(&si->img);
            free(si);
            rc = CPENCORE_API_OK;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

/* ---- scan settings ------------------------------------------------------ */

API int CreateScanSettings(void **handle)
{
    if (handle == NULL)
        return CPENCORE_API_FAIL;
    scan_settings *s = calloc(1, sizeof *s);
    if (s == NULL)
        return CPENCORE_API_FAIL;
    s->line_extraction = 1;
    s->thickness = 0;
    pthread_mutex_lock(&lock);
    s->next = settings_list;
    settings_list = s;
    setup_call();
    pthread_mutex_unlock(&lock);
    *handle = s;
    return CPENCORE_API_OK;
}

API int DestroyScanSettings(void *handle)
{
    pthread_mutex_lock(&lock);
    int rc = CPENCORE_API_FAIL;
    for (scan_settings **pp = &settings_list; *pp; pp = &(*pp)->next) {
        if (*pp == handle) {
            scan_settings *s = *pp;
            *pp = s->next;
            free(s);
            rc = CPENCORE_API_OK;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

API int SetScanSettings(void *handle)
{
    pthread_mutex_lock(&lock);
    scan_settings *s = find_settings(handle);
    int rc = CPENCORE_API_FAIL;
    if (s != NULL) {
        active = *s;
        active.next = NULL;
        settings_pushed = 1;
        if (!settled)
            setup_call();
        rc = CPENCORE_API_OK;
        trace("SetScanSettings: barcode %s", active.barcode ? "on" : "off");
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

static int settings_flag(void *handle, size_t offset, uint8_t value)
{
    pthread_mutex_lock(&lock);
    scan_settings *s = find_settings(handle);
    if (s != NULL)
        ((uint8_t *)s)[offset] = value;
    pthread_mutex_unlock(&lock);
    return s != NULL ? CPENCORE_API_OK : CPENCORE_API_FAIL;
}

API int EnableAdjustDeskewForAsianCharacters(void *handle, uint8_t enable)
{
    return settings_flag(handle, offsetof(scan_settings, deskew_asian), enable != 0);
}

API int EnableLineExtraction(void *handle, uint8_t enable)
{
    return settings_flag(handle, offsetof(scan_settings, line_extraction), enable != 0);
}

API int EnableRasterFilter(void *handle, uint8_t enable)
{
    return settings_flag(handle, offsetof(scan_settings, raster_filter), enable != 0);
}

API int SetThickness(void *handle, uint8_t value)
{
    return settings_flag(handle, offsetof(scan_settings, thickness), value);
}

API int EnableBarCode(void *handle, uint8_t enable)
{
    return settings_flag(handle, offsetof(scan_settings, barcode), enable != 0);
}

API int GetLineExtraction(void **handle, uint8_t *enable)
{
    if (handle == NULL || enable == NULL)
        return CPENCORE_API_FAIL;
    pthread_mutex_lock(&lock);
    scan_settings *s = find_settings(*handle);
    if (s != NULL)
        *enable = s->line_extraction;
    pthread_mutex_unlock(&lock);
    return s != NULL ? CPENCORE_API_OK : CPENCORE_API_FAIL;
}

API int EnableInvertBackgroundAutoDetection(uint8_t enable)
{
    (void)enable;
    return CPENCORE_API_OK;
}

/* ---- pen information ---------------------------------------------------- */

static int give_string(char **out, const char *value)
{
    if (out == NULL)
        return CPENCORE_API_FAIL;
    *out = strdup(value);
    return *out != NULL ? CPENCORE_API_OK : CPENCORE_API_FAIL;
}

API int GetPenSerialNumber(char **serial)
{
    pthread_mutex_lock(&lock);
    const char *v = is_wireless() ? "PW20005678" : "PP10001234";
    setup_call();
    pthread_mutex_unlock(&lock);
    return give_string(serial, v);
}

API int GetPenVersion(char **version)
{
    pthread_mutex_lock(&lock);
    const char *v = is_wireless() ? "2.4.0 (stand-in)" : "1.9.2 (stand-in)";
    setup_call();
    pthread_mutex_unlock(&lock);
    return give_string(version, v);
}

API int CPenCoreReleaseString(char **s)
{
    if (s == NULL)
        return CPENCORE_API_FAIL;
    free(*s);
    *s = NULL;
    return CPENCORE_API_OK;
}

/* ---- callbacks ---------------------------------------------------------- */

#define SETTER(Name, var, type)                  \
    API int Name(void *receiver)                 \
    {                                            \
        pthread_mutex_lock(&lock);               \
        var = (type)receiver;                    \
        setup_call();                            \
        trace(#Name);                            \
        pthread_mutex_unlock(&lock);             \
        return CPENCORE_API_OK;                  \
    }

SETTER(SetScanStartCallbackFunc, cb_scan_start, scan_start_fn)
SETTER(SetScanStopCallbackFunc, cb_scan_stop, scan_stop_fn)
SETTER(SetScanImageCallbackFunc, cb_scan_image, scan_image_fn)
SETTER(SetButtonCallbackFunc, cb_button, button_fn)
SETTER(SetPenConnectCallbackFunc, cb_pen_connect, pen_connect_fn)
SETTER(SetScanImageCoordCallbackFunc, cb_coord, coord_fn)
SETTER(SetBatteryStatusCallbackFunc, cb_battery, battery_fn)
SETTER(SetBarCodeCallbackFunc, cb_barcode, barcode_fn)

API int SetMediaChangeCallbackFunc(void *receiver)
{
    pthread_mutex_lock(&lock);
    cb_media = (media_change_fn)receiver;
    read_state();
    /* Only changes after registration are reported. */
    rep_usb = usb_link();
    rep_bt = bt_link();
    media_baseline = receiver != NULL;
    setup_call();
    trace("SetMediaChangeCallbackFunc (baseline USB %d, Bluetooth %d)", rep_usb, rep_bt);
    pthread_mutex_unlock(&lock);
    return CPENCORE_API_OK;
}

/* ---- Bluetooth ---------------------------------------------------------- */

API int InitializeBTPenSupport(void)
{
    pthread_mutex_lock(&lock);
    read_state();
    if (!settled)
        setup_call();
    int rc = CPENCORE_API_FAIL;
    if (bt_state != BTS_NORECEIVER) {
        bt_support = 1;
        bt_dropped = 0;
        rc = CPENCORE_API_OK;
    }
    trace("InitializeBTPenSupport -> %d", rc);
    pthread_mutex_unlock(&lock);
    return rc;
}

API int UninitializeBTPenSupport(void)
{
    pthread_mutex_lock(&lock);
    bt_support = 0;
    trace("UninitializeBTPenSupport");
    pthread_mutex_unlock(&lock);
    return CPENCORE_API_OK;
}

API int DisconnectBTPen(void)
{
    pthread_mutex_lock(&lock);
    bt_dropped = 1;
    trace("DisconnectBTPen");
    pthread_mutex_unlock(&lock);
    return CPENCORE_API_OK;
}

API int PerformInquiry(int returnAuthenticated, int *numPens)
{
    if (numPens == NULL)
        return CPENCORE_API_FAIL;
    pthread_mutex_lock(&lock);
    read_state();
    if (!settled)
        setup_call();
    int rc = CPENCORE_API_FAIL;
    inquiry_count = 0;
    if (bt_support && bt_state != BTS_NORECEIVER) {
        int in_range = is_wireless();
        inquiry_count = returnAuthenticated ? (in_range && bt_state == BTS_PAIRED) : in_range;
        rc = CPENCORE_API_OK;
    }
    *numPens = inquiry_count;
    trace("PerformInquiry(%d) -> %d, %d pen(s)", returnAuthenticated, rc, inquiry_count);
    pthread_mutex_unlock(&lock);
    return rc;
}

API int GetBTPenAddress(int index, int64_t *address)
{
    if (address == NULL)
        return CPENCORE_API_FAIL;
    pthread_mutex_lock(&lock);
    int rc = CPENCORE_API_FAIL;
    if (index >= 0 && index < inquiry_count) {
        *address = PEN_BT_ADDRESS;
        rc = CPENCORE_API_OK;
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

API int PairBTPen(int64_t address, const char *pin)
{
    (void)pin;
    pthread_mutex_lock(&lock);
    read_state();
    if (!settled)
        setup_call();
    int rc = CPENCORE_API_FAIL;
    if (bt_support && bt_state != BTS_NORECEIVER) {
        int ok = address == 0 ? pen_kind == PEN_WIRELESS_USB
                              : address == PEN_BT_ADDRESS && is_wireless();
        if (ok) {
            bt_state = BTS_PAIRED;
            bt_dropped = 0;
            write_control("bt", "paired");
            rc = CPENCORE_API_OK;
        }
    }
    trace("PairBTPen(%llx) -> %d", (unsigned long long)address, rc);
    pthread_mutex_unlock(&lock);
    return rc;
}

API int RemovePair(int64_t address)
{
    pthread_mutex_lock(&lock);
    read_state();
    int rc = CPENCORE_API_FAIL;
    if (address == PEN_BT_ADDRESS && bt_state == BTS_PAIRED) {
        bt_state = BTS_UNPAIRED;
        write_control("bt", "unpaired");
        rc = CPENCORE_API_OK;
    }
    trace("RemovePair(%llx) -> %d", (unsigned long long)address, rc);
    pthread_mutex_unlock(&lock);
    return rc;
}

API int ChangeBTPIN(const char *newPin)
{
    (void)newPin;
    return CPENCORE_API_OK;
}

API int GetPenBTStatus(int *status)
{
    if (status == NULL)
        return CPENCORE_API_FAIL;
    pthread_mutex_lock(&lock);
    read_state();
    *status = bt_state == BTS_NORECEIVER ? BT_UNPLUG : BT_PLUG;
    pthread_mutex_unlock(&lock);
    return CPENCORE_API_OK;
}

API int ChangePowerDownSettings(int elpTime, int esdTimeNoBT, int esdTime)
{
    (void)elpTime; (void)esdTimeNoBT; (void)esdTime;
    return CPENCORE_API_OK;
}
