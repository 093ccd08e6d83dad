/*
 * Stand-in for the scanner SDK LsApi.dll (Giromat G130, G130IP, G515, G40,
 * G150 readers), built as libLsApi.so so that Mono resolves
 * DllImport("LsApi.dll") in FENDATOR/LsAPIWarpper.cs to it.  There is no
 * scanner here: this file lets the program's own reading code run.
 *
 * How it works
 *  - The feeder is a folder: $LSAPI_FEEDER, default $HOME/ZaldaNixFeeder
 *    (created on connect).  A document is <name>.txt holding its code line
 *    (first line, as printed on the slip) and, optionally, its front image
 *    <name>.jpg / <name>.jpeg / <name>.bmp.  Without an image the document
 *    gets a plain white 800x400 image.  Names starting with '.' are ignored,
 *    so a slip can be written as .x.txt and renamed into place.
 *  - The next document is the oldest <name>.txt (mtime, then name).
 *  - LSPeripheralStatus sets bit 0 of the sensor status byte while a document
 *    waits.
 *  - LSDocHandle with Feeder 0 feeds the next document: it reads the code line
 *    and image into memory and moves its files to $LSAPI_FEEDER/done.  With
 *    Feeder != 0 (the wrapper's DocHandleSort) it sorts the document last fed
 *    into the pocket the Sorter argument names: its files move to
 *    $LSAPI_FEEDER/pocket<Sorter> (Sorter 0: done).  It may be sorted again;
 *    the last call wins.
 *  - LSReadImage hands out an opaque handle to an in-memory RGB copy of the
 *    front image that also carries the code line.  LSCodelineReadFromBitmap
 *    returns that code line with one extra leading character, because the
 *    wrapper drops the first character the SDK returns.
 *  - LSSaveJPEG (libjpeg), LSSaveDIB (24-bit BMP written here), LSSaveTIFF
 *    (libtiff) write real files.  LSFreeImage frees and zeroes the handle.
 *  - LSConnect always succeeds; LSConnectWithIPAddress succeeds only for an
 *    address on this machine (127.0.0.0/8, ::1, "localhost").  No network
 *    connection is ever opened.
 *  - Unplugging: while a file $LSAPI_FEEDER/unplugged exists, both connect
 *    calls answer 999 and LSPeripheralStatus 13, as for a reader pulled off.
 *  - Reply codes are those of the ReplyCode enum in LsAPIWarpper.cs: 0 LS_OK,
 *    -1 LS_NOT_OK (feeder empty, no document, file not written), -9
 *    LS_INV_INPUT (unknown image handle), 13 LS_NOT_CONNECTED (no connection),
 *    999 LS_PERIPHERAL_NOT_FOUND (address not on this machine).
 *  - Entry points declared but not used by the program (LSDocHandleAndGetData,
 *    LSAutoDocHandle, LSReadBarcodeFromBitmap, LSIdentifyEx) answer OK and do
 *    nothing.
 * All entry points take one lock, so the reader thread and the UI thread may
 * call concurrently.  Argument types follow the C# declarations for 64-bit
 * Linux Mono: C# short = short, int = int, uint = unsigned int, char (ANSI) =
 * char, IntPtr = void*, string/char[]/StringBuilder = char*, ref X = X*.
 */
#include <dirent.h>
#include <limits.h>
#include <pthread.h>
#include <setjmp.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <arpa/inet.h>
#include <jpeglib.h>
#include <tiffio.h>

#define LSAPI __attribute__((visibility("default")))

#define LS_OK                     0
#define LS_NOT_OK                -1
#define LS_INV_INPUT             -9
#define LS_NOT_CONNECTED         13
#define LS_PERIPHERAL_NOT_FOUND 999

#define LEAD_CHAR   '#'  /* dropped again by LsAPIWarpper.CodelineReadFromBitmap */
#define CODELINE_MAX 256
#define HCONNECT     1
#define FEEDERBUF    4096   /* the feeder folder */
#define FOLDERBUF    4352   /* the feeder or one of its subfolders */
#define PATHBUF      8192   /* a folder plus a file name */
#define WHITE_W      800
#define WHITE_H      400

typedef void *HWND;

/* LsAPIWarpper.ReadOption, passed by ref */
typedef struct {
    int PutBlanks;
    unsigned char TypeRead;
} READOPTIONS;

typedef struct image {
    struct image *next;         /* list of handles given out */
    int w, h;
    unsigned char *rgb;         /* w*h*3, top row first */
    char codeline[CODELINE_MAX];
} image;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int connected;
static short peripheral;
static image *handles;

/* the document last fed */
static int doc_number;
static int doc_present;
static char doc_name[NAME_MAX + 1];
static char doc_dir[FOLDERBUF];         /* folder holding its files now */
static char doc_imgext[8];              /* "" when it has no image file */
static image doc_img;

static const char *image_exts[] = { "jpg", "jpeg", "bmp", "JPG", "JPEG", "BMP" };

/* ---------------------------------------------------------------- folders */

static const char *feeder_dir(void)
{
    static char buf[FEEDERBUF];
    const char *f = getenv("LSAPI_FEEDER");
    const char *home = getenv("HOME");
    if (f && *f)
        snprintf(buf, sizeof buf, "%s", f);
    else
        snprintf(buf, sizeof buf, "%s/ZaldaNixFeeder", home ? home : ".");
    return buf;
}

static void sub_dir(char *out, size_t n, const char *sub)
{
    snprintf(out, n, "%s/%s", feeder_dir(), sub);
    mkdir(out, 0777);
}

static int is_file(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISREG(st.st_mode);
}

/* name (without .txt) of the oldest document in the feeder, or 0 */
static int oldest_document(char name[NAME_MAX + 1])
{
    DIR *d = opendir(feeder_dir());
    struct dirent *e;
    struct timespec best = { 0, 0 };
    char path[PATHBUF], base[NAME_MAX + 1];
    int found = 0;

    if (!d)
        return 0;
    while ((e = readdir(d)) != NULL) {
        size_t len = strlen(e->d_name);
        struct stat st;
        if (e->d_name[0] == '.' || len <= 4 || strcmp(e->d_name + len - 4, ".txt") != 0)
            continue;
        snprintf(path, sizeof path, "%s/%s", feeder_dir(), e->d_name);
        if (stat(path, &st) != 0 || !S_ISREG(st.st_mode))
            continue;
        memcpy(base, e->d_name, len - 4);
        base[len - 4] = '\0';
        if (found && (st.st_mtim.tv_sec != best.tv_sec ? st.st_mtim.tv_sec > best.tv_sec
                      : st.st_mtim.tv_nsec != best.tv_nsec ? st.st_mtim.tv_nsec > best.tv_nsec
                      : strcmp(base, name) > 0))
            continue;
        best = st.st_mtim;
        strcpy(name, base);
        found = 1;
    }
    closedir(d);
    return found;
}

/* move the current document's files from doc_dir into the folder `to` */
static int move_document(const char *to)
{
    char from_path[PATHBUF], to_path[PATHBUF];

    if (strcmp(to, doc_dir) == 0)
        return 0;
    snprintf(from_path, sizeof from_path, "%s/%s.txt", doc_dir, doc_name);
    snprintf(to_path, sizeof to_path, "%s/%s.txt", to, doc_name);
    if (rename(from_path, to_path) != 0)
        return -1;
    if (doc_imgext[0]) {
        snprintf(from_path, sizeof from_path, "%s/%s.%s", doc_dir, doc_name, doc_imgext);
        snprintf(to_path, sizeof to_path, "%s/%s.%s", to, doc_name, doc_imgext);
        rename(from_path, to_path);
    }
    snprintf(doc_dir, sizeof doc_dir, "%s", to);
    return 0;
}

/* ---------------------------------------------------------------- images */

static void make_white(image *im)
{
    im->w = WHITE_W;
    im->h = WHITE_H;
    im->rgb = malloc((size_t)WHITE_W * WHITE_H * 3);
    if (im->rgb)
        memset(im->rgb, 0xff, (size_t)WHITE_W * WHITE_H * 3);
}

struct jerr {
    struct jpeg_error_mgr mgr;
    jmp_buf jb;
};

static void jerr_exit(j_common_ptr c)
{
    longjmp(((struct jerr *)c->err)->jb, 1);   /* never let libjpeg exit() */
}

static int load_jpeg(const char *path, image *im)
{
    struct jpeg_decompress_struct c;
    struct jerr err;
    unsigned char *volatile rgb = NULL;
    FILE *f = fopen(path, "rb");

    if (!f)
        return -1;
    c.err = jpeg_std_error(&err.mgr);
    err.mgr.error_exit = jerr_exit;
    if (setjmp(err.jb)) {
        jpeg_destroy_decompress(&c);
        fclose(f);
        free(rgb);
        return -1;
    }
    jpeg_create_decompress(&c);
    jpeg_stdio_src(&c, f);
    jpeg_read_header(&c, TRUE);
    c.out_color_space = JCS_RGB;
    jpeg_start_decompress(&c);
    if (c.output_components != 3)
        longjmp(err.jb, 1);
    rgb = malloc((size_t)c.output_width * c.output_height * 3);
    if (!rgb)
        longjmp(err.jb, 1);
    while (c.output_scanline < c.output_height) {
        JSAMPROW row = rgb + (size_t)c.output_scanline * c.output_width * 3;
        jpeg_read_scanlines(&c, &row, 1);
    }
    im->w = c.output_width;
    im->h = c.output_height;
    im->rgb = rgb;
    jpeg_finish_decompress(&c);
    jpeg_destroy_decompress(&c);
    fclose(f);
    return 0;
}

static unsigned le16(const unsigned char *p) { return p[0] | p[1] << 8; }
static unsigned le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (unsigned)p[3] << 24; }

/* uncompressed BMP, 1/4/8 bit with palette, 24 or 32 bit */
static int load_bmp(const char *path, image *im)
{
    FILE *f = fopen(path, "rb");
    unsigned char *b = NULL;
    long n;
    int rc = -1;

    if (!f)
        return -1;
    if (fseek(f, 0, SEEK_END) == 0 && (n = ftell(f)) > 54 && fseek(f, 0, SEEK_SET) == 0
        && (b = malloc(n)) != NULL && fread(b, 1, n, f) == (size_t)n
        && b[0] == 'B' && b[1] == 'M') {
        unsigned off = le32(b + 10), hsize = le32(b + 14);
        int w = (int)le32(b + 18), h = (int)le32(b + 22);
        unsigned bpp = le16(b + 28), comp = le32(b + 30), ncol = le32(b + 46);
        int topdown = h < 0;
        if (topdown)
            h = -h;
        long stride = (((long)w * bpp + 31) / 32) * 4;
        if (ncol == 0 && bpp <= 8)
            ncol = 1u << bpp;
        const unsigned char *pal = b + 14 + hsize;
        if (hsize >= 40 && w > 0 && h > 0 && w <= 30000 && h <= 30000
            && (comp == 0 || (comp == 3 && bpp == 32))
            && (bpp == 1 || bpp == 4 || bpp == 8 || bpp == 24 || bpp == 32)
            && (long)off + stride * h <= n
            && (bpp > 8 || 14 + hsize + 4L * ncol <= n)
            && (im->rgb = malloc((size_t)w * h * 3)) != NULL) {
            for (int y = 0; y < h; y++) {
                const unsigned char *row = b + off + stride * (topdown ? y : h - 1 - y);
                unsigned char *out = im->rgb + (size_t)y * w * 3;
                for (int x = 0; x < w; x++, out += 3) {
                    unsigned idx;
                    switch (bpp) {
                    case 24: case 32:
                        out[0] = row[x * (bpp / 8) + 2];
                        out[1] = row[x * (bpp / 8) + 1];
                        out[2] = row[x * (bpp / 8)];
                        continue;
                    case 8: idx = row[x]; break;
                    case 4: idx = (row[x / 2] >> (x % 2 ? 0 : 4)) & 15; break;
                    default: idx = (row[x / 8] >> (7 - x % 8)) & 1; break;
                    }
                    if (idx >= ncol)
                        idx = 0;
                    out[0] = pal[idx * 4 + 2];
                    out[1] = pal[idx * 4 + 1];
                    out[2] = pal[idx * 4];
                }
            }
            im->w = w;
            im->h = h;
            rc = 0;
        }
    }
    free(b);
    fclose(f);
    return rc;
}

static image *find_handle(void *h)
{
    for (image *im = handles; im && h; im = im->next)
        if (im == h)
            return im;
    return NULL;
}

static int save_jpeg(const image *im, int quality, const char *path)
{
    struct jpeg_compress_struct c;
    struct jerr err;
    FILE *volatile f = fopen(path, "wb");

    if (!f)
        return LS_NOT_OK;
    c.err = jpeg_std_error(&err.mgr);
    err.mgr.error_exit = jerr_exit;
    if (setjmp(err.jb)) {
        jpeg_destroy_compress(&c);
        fclose(f);
        return LS_NOT_OK;
    }
    jpeg_create_compress(&c);
    jpeg_stdio_dest(&c, f);
    c.image_width = im->w;
    c.image_height = im->h;
    c.input_components = 3;
    c.in_color_space = JCS_RGB;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, quality < 1 ? 1 : quality > 100 ? 100 : quality, TRUE);
    jpeg_start_compress(&c, TRUE);
    while (c.next_scanline < c.image_height) {
        JSAMPROW row = im->rgb + (size_t)c.next_scanline * im->w * 3;
        jpeg_write_scanlines(&c, &row, 1);
    }
    jpeg_finish_compress(&c);
    jpeg_destroy_compress(&c);
    return fclose(f) == 0 ? LS_OK : LS_NOT_OK;
}

static void put16(unsigned char *p, unsigned v) { p[0] = v; p[1] = v >> 8; }
static void put32(unsigned char *p, unsigned v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

static int save_bmp(const image *im, const char *path)
{
    size_t stride = ((size_t)im->w * 3 + 3) & ~(size_t)3;
    unsigned char hdr[54] = { 'B', 'M' }, *row;
    FILE *f;
    int ok = 1;

    put32(hdr + 2, (unsigned)(54 + stride * im->h));
    put32(hdr + 10, 54);
    put32(hdr + 14, 40);
    put32(hdr + 18, im->w);
    put32(hdr + 22, im->h);             /* bottom-up */
    put16(hdr + 26, 1);
    put16(hdr + 28, 24);
    put32(hdr + 34, (unsigned)(stride * im->h));
    put32(hdr + 38, 7874);              /* 200 dpi */
    put32(hdr + 42, 7874);
    if ((row = calloc(1, stride)) == NULL)
        return LS_NOT_OK;
    if ((f = fopen(path, "wb")) == NULL) {
        free(row);
        return LS_NOT_OK;
    }
    ok = fwrite(hdr, 1, 54, f) == 54;
    for (int y = im->h - 1; ok && y >= 0; y--) {
        const unsigned char *src = im->rgb + (size_t)y * im->w * 3;
        for (int x = 0; x < im->w; x++) {
            row[x * 3] = src[x * 3 + 2];
            row[x * 3 + 1] = src[x * 3 + 1];
            row[x * 3 + 2] = src[x * 3];
        }
        ok = fwrite(row, 1, stride, f) == stride;
    }
    free(row);
    return (fclose(f) == 0 && ok) ? LS_OK : LS_NOT_OK;
}

static int save_tiff(const image *im, const char *path)
{
    TIFF *t = TIFFOpen(path, "w");
    int ok = 1;

    if (!t)
        return LS_NOT_OK;
    TIFFSetField(t, TIFFTAG_IMAGEWIDTH, (uint32_t)im->w);
    TIFFSetField(t, TIFFTAG_IMAGELENGTH, (uint32_t)im->h);
    TIFFSetField(t, TIFFTAG_SAMPLESPERPIXEL, 3);
    TIFFSetField(t, TIFFTAG_BITSPERSAMPLE, 8);
    TIFFSetField(t, TIFFTAG_PHOTOMETRIC, PHOTOMETRIC_RGB);
    TIFFSetField(t, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
    TIFFSetField(t, TIFFTAG_ORIENTATION, ORIENTATION_TOPLEFT);
    TIFFSetField(t, TIFFTAG_COMPRESSION, COMPRESSION_LZW);
    TIFFSetField(t, TIFFTAG_ROWSPERSTRIP, TIFFDefaultStripSize(t, 0));
    TIFFSetField(t, TIFFTAG_RESOLUTIONUNIT, RESUNIT_INCH);
    TIFFSetField(t, TIFFTAG_XRESOLUTION, 200.0f);
    TIFFSetField(t, TIFFTAG_YRESOLUTION, 200.0f);
    for (int y = 0; ok && y < im->h; y++)
        ok = TIFFWriteScanline(t, im->rgb + (size_t)y * im->w * 3, y, 0) == 1;
    TIFFClose(t);
    return ok ? LS_OK : LS_NOT_OK;
}

/* ---------------------------------------------------------------- documents */

/* take the oldest document out of the feeder into `done` */
static int feed_document(void)
{
    char name[NAME_MAX + 1], path[PATHBUF], done[FOLDERBUF];
    FILE *f;

    if (!oldest_document(name))
        return LS_NOT_OK;

    free(doc_img.rgb);
    memset(&doc_img, 0, sizeof doc_img);
    doc_present = 0;
    snprintf(doc_name, sizeof doc_name, "%s", name);
    snprintf(doc_dir, sizeof doc_dir, "%s", feeder_dir());

    snprintf(path, sizeof path, "%s/%s.txt", doc_dir, name);
    if ((f = fopen(path, "r")) == NULL)
        return LS_NOT_OK;
    doc_img.codeline[0] = LEAD_CHAR;
    if (!fgets(doc_img.codeline + 1, CODELINE_MAX - 1, f))
        doc_img.codeline[1] = '\0';
    fclose(f);
    if (memcmp(doc_img.codeline + 1, "\xEF\xBB\xBF", 3) == 0)   /* UTF-8 BOM */
        memmove(doc_img.codeline + 1, doc_img.codeline + 4, strlen(doc_img.codeline + 4) + 1);
    for (size_t n = strlen(doc_img.codeline); n > 1 && strchr(" \t\r\n", doc_img.codeline[n - 1]); n--)
        doc_img.codeline[n - 1] = '\0';

    doc_imgext[0] = '\0';
    for (size_t i = 0; i < sizeof image_exts / sizeof *image_exts; i++) {
        snprintf(path, sizeof path, "%s/%s.%s", doc_dir, name, image_exts[i]);
        if (is_file(path)) {
            snprintf(doc_imgext, sizeof doc_imgext, "%s", image_exts[i]);
            if ((i % 3 == 2 ? load_bmp(path, &doc_img) : load_jpeg(path, &doc_img)) != 0)
                fprintf(stderr, "LsApi stand-in: cannot decode %s, using a white image\n", path);
            break;
        }
    }
    if (!doc_img.rgb)
        make_white(&doc_img);
    if (!doc_img.rgb)
        return LS_NOT_OK;

    sub_dir(done, sizeof done, "done");
    if (move_document(done) != 0)
        return LS_NOT_OK;         /* someone else took it */
    doc_present = 1;
    doc_number++;
    return LS_OK;
}

/* ---------------------------------------------------------------- connect */

static int is_local_address(const char *ip)
{
    char s[64];
    size_t n = 0;
    unsigned a, b, c, d;
    char end;
    unsigned char v6[16];

    /* the wrapper passes a char[] without terminator: take the address
       characters only, at most 63 */
    while (n < sizeof s - 1 && ip[n] && strchr("0123456789abcdefABCDEFhlost.:", ip[n]))
        s[n] = ip[n], n++;
    s[n] = '\0';
    if (strcmp(s, "localhost") == 0)
        return 1;
    if (sscanf(s, "%u.%u.%u.%u%c", &a, &b, &c, &d, &end) == 4)
        return a == 127 && b <= 255 && c <= 255 && d <= 255;
    if (inet_pton(AF_INET6, s, v6) == 1) {
        static const unsigned char loop[16] = { [15] = 1 };
        return memcmp(v6, loop, 16) == 0;
    }
    return 0;
}

static int unplugged(void)
{
    char path[PATHBUF];
    snprintf(path, sizeof path, "%s/unplugged", feeder_dir());
    return is_file(path);
}

static int connect_reader(short Peripheral, short *hConnect)
{
    char dir[FOLDERBUF];
    if (unplugged())
        return LS_PERIPHERAL_NOT_FOUND;
    if (hConnect)
        *hConnect = HCONNECT;
    connected = 1;
    peripheral = Peripheral;
    mkdir(feeder_dir(), 0777);
    sub_dir(dir, sizeof dir, "done");
    return LS_OK;
}

LSAPI int LSConnect(HWND hwnd, int Hinst, short Peripheral, short *hConnect)
{
    (void)hwnd; (void)Hinst;
    pthread_mutex_lock(&lock);
    int rc = connect_reader(Peripheral, hConnect);
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSConnectWithIPAddress(HWND hWnd, int hInst, short Peripheral, const char *IpAddress,
                                 short NetPort, short *hConnect)
{
    (void)hWnd; (void)hInst; (void)NetPort;
    if (!IpAddress || !is_local_address(IpAddress))
        return LS_PERIPHERAL_NOT_FOUND;
    pthread_mutex_lock(&lock);
    int rc = connect_reader(Peripheral, hConnect);
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSDisconnect(short hConnect, HWND hwnd)
{
    (void)hConnect; (void)hwnd;
    pthread_mutex_lock(&lock);
    connected = 0;
    pthread_mutex_unlock(&lock);
    return LS_OK;
}

/* SensorStatus is one byte on the C# side (ref byte): write exactly one */
LSAPI int LSPeripheralStatus(short hConnect, HWND hwnd, unsigned char *SenseKey, unsigned char *SensorStatus)
{
    char name[NAME_MAX + 1];
    int rc = LS_OK;
    (void)hwnd;
    pthread_mutex_lock(&lock);
    if (!connected || hConnect != HCONNECT || unplugged()) {
        rc = LS_NOT_CONNECTED;
    } else {
        if (SenseKey)
            *SenseKey = 0;
        if (SensorStatus)
            *SensorStatus = oldest_document(name) ? 1 : 0;
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

/* StringBuilders of default capacity (16): at most 15 characters each */
LSAPI int LSUnitIdentify(short hConnect, HWND hWnd, unsigned char *pLsCfg, char *LsModel,
                         char *Fw_Version, char *Fw_Date, char *PeripheralID, char *BoardVersion,
                         char *DecoderExpVersion, char *InkJetVersion, char *FeederVersion,
                         char *SorterVersion, char *MotorVersion, char *Reserved1, char *Reserved2)
{
    char *fields[] = { LsModel, Fw_Version, Fw_Date, PeripheralID, BoardVersion, DecoderExpVersion,
                       InkJetVersion, FeederVersion, SorterVersion, MotorVersion };
    char periph[16];
    int rc = LS_OK;
    (void)hWnd; (void)pLsCfg; (void)Reserved1; (void)Reserved2;

    pthread_mutex_lock(&lock);
    if (!connected || hConnect != HCONNECT) {
        rc = LS_NOT_CONNECTED;
    } else {
        snprintf(periph, sizeof periph, "stand-in %d", peripheral);
        const char *values[] = { "LsApi stand-in", "stand-in 1.0", "no device", periph, "stand-in",
                                 "stand-in", "stand-in", "stand-in", "stand-in", "stand-in" };
        for (size_t i = 0; i < sizeof fields / sizeof *fields; i++)
            if (fields[i])
                snprintf(fields[i], 16, "%s", values[i]);
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSIdentifyEx(short hConnect, int hWnd, unsigned char *pLsCfg, void *VendorModel,
                       void *ProductVersion, void *DecoderExpVersion, void *InkJetVersion,
                       void *SorterVersion, void *MotorVersion, void *Reserved1, void *PeripheralID,
                       void *Reserved2)
{
    (void)hConnect; (void)hWnd; (void)pLsCfg; (void)VendorModel; (void)ProductVersion;
    (void)DecoderExpVersion; (void)InkJetVersion; (void)SorterVersion; (void)MotorVersion;
    (void)Reserved1; (void)PeripheralID; (void)Reserved2;
    return LS_OK;     /* buffer sizes unknown: nothing written */
}

/* ---------------------------------------------------------------- scanning */

LSAPI int LSDocHandle(short hConnect, HWND hwnd, short Stamp, short Validate, short CodeLine,
                      char Side, short ScanMode, short Feeder, short Sorter, short WaitTimeout,
                      short Beep, int *NrDoc, short Reserved1, int Reserved2)
{
    char pocket[32], dir[FOLDERBUF];
    int rc;
    (void)hwnd; (void)Stamp; (void)Validate; (void)CodeLine; (void)Side; (void)ScanMode;
    (void)WaitTimeout; (void)Beep; (void)Reserved1; (void)Reserved2;

    pthread_mutex_lock(&lock);
    if (!connected || hConnect != HCONNECT) {
        rc = LS_NOT_CONNECTED;
    } else if (Feeder == 0) {
        rc = feed_document();
    } else if (!doc_present) {
        rc = LS_NOT_OK;
    } else {
        if (Sorter > 0)
            snprintf(pocket, sizeof pocket, "pocket%d", Sorter);
        else
            snprintf(pocket, sizeof pocket, "done");
        sub_dir(dir, sizeof dir, pocket);
        rc = move_document(dir) == 0 ? LS_OK : LS_NOT_OK;
    }
    if (NrDoc && rc == LS_OK)
        *NrDoc = doc_number;
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSDocHandleAndGetData(short hConnect, HWND hWnd, short Stamp, short Validate,
    short CodeLine, short Feeder, short Sorter, short ScanMode, short ClearBlack, char Side,
    short ReadMode, short SaveImage, const char *DirectoryFile, const char *BaseFilename,
    int pos_x, int pos_y, int sizeW, int sizeH, short OcrImageSide, int Quality, short FileFormat,
    short WaitTimeout, short Beep, int SaveMode, int PageNumber, short Reserved1, short Reserved2,
    int *NrDoc, const char *FilenameFront, const char *FilenameBack, const char *Reserved3,
    const char *Reserved4, const char *FrontImage, const char *BackImage, void *Reserved5,
    void *Reserved6, const char *CodelineSW, const char *CodelineHW, const char *BarCode,
    const char *CodelinesOptical, const char *Reserved7, const char *Reserved8)
{
    (void)hConnect; (void)hWnd; (void)Stamp; (void)Validate; (void)CodeLine; (void)Feeder;
    (void)Sorter; (void)ScanMode; (void)ClearBlack; (void)Side; (void)ReadMode; (void)SaveImage;
    (void)DirectoryFile; (void)BaseFilename; (void)pos_x; (void)pos_y; (void)sizeW; (void)sizeH;
    (void)OcrImageSide; (void)Quality; (void)FileFormat; (void)WaitTimeout; (void)Beep;
    (void)SaveMode; (void)PageNumber; (void)Reserved1; (void)Reserved2; (void)FilenameFront;
    (void)FilenameBack; (void)Reserved3; (void)Reserved4; (void)FrontImage; (void)BackImage;
    (void)Reserved5; (void)Reserved6; (void)CodelineSW; (void)CodelineHW; (void)BarCode;
    (void)CodelinesOptical; (void)Reserved7; (void)Reserved8;
    if (NrDoc)
        *NrDoc = 0;
    return LS_OK;
}

LSAPI int LSAutoDocHandle(short hConnect, HWND hWnd, short Stamp, short Validate, short CodeLine,
    short ScanMode, short Feeder, short Sorter, short NumDocument, short ClearBlack, char Side,
    short ReadMode, short SaveImage, const char *DirectoryFile, const char *BaseFilename,
    float pos_x, float pos_y, float sizeW, float sizeH, short OriginMeasureDoc, short OcrImageSide,
    short FileFormat, int Quality, int SaveMode, int PageNumber, short WaitTimeout, short Beep,
    void **userFunct, short Reserved1, short Reserved2)
{
    (void)hConnect; (void)hWnd; (void)Stamp; (void)Validate; (void)CodeLine; (void)ScanMode;
    (void)Feeder; (void)Sorter; (void)NumDocument; (void)ClearBlack; (void)Side; (void)ReadMode;
    (void)SaveImage; (void)DirectoryFile; (void)BaseFilename; (void)pos_x; (void)pos_y;
    (void)sizeW; (void)sizeH; (void)OriginMeasureDoc; (void)OcrImageSide; (void)FileFormat;
    (void)Quality; (void)SaveMode; (void)PageNumber; (void)WaitTimeout; (void)Beep;
    (void)userFunct; (void)Reserved1; (void)Reserved2;
    return LS_OK;
}

/* ---------------------------------------------------------------- images */

LSAPI int LSReadImage(short hConnect, HWND hWnd, short ClearBlack, char Side, short ReadMode,
                      unsigned int NrDoc, void **FrontImage, void **BackImage, void **Reserved1,
                      void **Reserved2)
{
    int rc = LS_OK;
    image *im;
    (void)hWnd; (void)ClearBlack; (void)Side; (void)ReadMode; (void)NrDoc;

    pthread_mutex_lock(&lock);
    if (BackImage) *BackImage = NULL;
    if (Reserved1) *Reserved1 = NULL;
    if (Reserved2) *Reserved2 = NULL;
    if (!connected || hConnect != HCONNECT) {
        rc = LS_NOT_CONNECTED;
    } else if (!doc_present) {
        rc = LS_NOT_OK;
    } else if (!FrontImage) {
        rc = LS_INV_INPUT;
    } else {
        size_t bytes = (size_t)doc_img.w * doc_img.h * 3;
        im = malloc(sizeof *im);
        if (im)
            *im = doc_img;
        if (!im || (im->rgb = malloc(bytes)) == NULL) {
            free(im);
            rc = LS_NOT_OK;
        } else {
            memcpy(im->rgb, doc_img.rgb, bytes);
            im->next = handles;
            handles = im;
            *FrontImage = im;
        }
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSFreeImage(HWND hWnd, void **hImage)
{
    (void)hWnd;
    pthread_mutex_lock(&lock);
    if (hImage && *hImage) {
        for (image **p = &handles; *p; p = &(*p)->next) {
            if (*p == *hImage) {
                image *im = *p;
                *p = im->next;
                free(im->rgb);
                free(im);
                break;
            }
        }
        *hImage = NULL;
    }
    pthread_mutex_unlock(&lock);
    return LS_OK;
}

LSAPI int LSSaveJPEG(HWND hWnd, void *hImage, int quality, const char *filename)
{
    image *im;
    int rc;
    (void)hWnd;
    pthread_mutex_lock(&lock);
    rc = (im = find_handle(hImage)) && filename ? save_jpeg(im, quality, filename) : LS_INV_INPUT;
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSSaveDIB(HWND hWnd, void *hImage, const char *filename)
{
    image *im;
    int rc;
    (void)hWnd;
    pthread_mutex_lock(&lock);
    rc = (im = find_handle(hImage)) && filename ? save_bmp(im, filename) : LS_INV_INPUT;
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSSaveTIFF(HWND hWnd, void *hImage, const char *filename, int Type, int SaveMode,
                     int PageNumber)
{
    image *im;
    int rc;
    (void)hWnd; (void)Type; (void)SaveMode; (void)PageNumber;
    pthread_mutex_lock(&lock);
    rc = (im = find_handle(hImage)) && filename ? save_tiff(im, filename) : LS_INV_INPUT;
    pthread_mutex_unlock(&lock);
    return rc;
}

/* ---------------------------------------------------------------- code lines */

/* Length: buffer size in (0: the caller's 256), characters written out */
LSAPI int LSCodelineReadFromBitmap(HWND hWnd, void *hImage, const char *CodelineType,
                                   short UnitMeasure, float x, float y, float sizeW, float sizeH,
                                   READOPTIONS *Option, char *Codeline, int *Length)
{
    image *im;
    int rc = LS_OK;
    (void)hWnd; (void)CodelineType; (void)UnitMeasure; (void)x; (void)y; (void)sizeW;
    (void)sizeH; (void)Option;

    pthread_mutex_lock(&lock);
    if ((im = find_handle(hImage)) == NULL || !Codeline) {
        rc = LS_INV_INPUT;
    } else {
        int size = (Length && *Length > 0 && *Length < CODELINE_MAX) ? *Length : CODELINE_MAX;
        snprintf(Codeline, size, "%s", im->codeline);
        if (Length)
            *Length = (int)strlen(Codeline);
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

LSAPI int LSReadBarcodeFromBitmap(HWND hWnd, void *hImage, char BarcodeType, int x, int y,
                                  int sizeW, int sizeH, char *Codeline, int *Length)
{
    (void)hWnd; (void)hImage; (void)BarcodeType; (void)x; (void)y; (void)sizeW; (void)sizeH;
    if (Codeline)
        Codeline[0] = '\0';
    if (Length)
        *Length = 0;
    return LS_OK;
}
