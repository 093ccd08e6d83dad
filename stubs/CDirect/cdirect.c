/*
 * Stand-in for CDirect.dll, the native library that types text at the cursor
 * (declared in WelleTro.ZaldaNix/src/CPenSDK/CDirectWrapper.cs).
 *
 * Built as libCDirect.so beside ZaldaNix.exe; Mono resolves DllImport("CDirect.dll")
 * to it. Text is typed into the X window that has the focus through libxdo
 * (DISPLAY from the environment).
 *
 * Status values (the CDirectAPIStatus enum on the C# side):
 *   0  CDIRECT_API_OK
 *   1  CDIRECT_API_FAIL: the X display cannot be opened, libxdo failed to type
 *      the text, or a NULL argument was passed
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <xdo.h>

#define CDIRECT_API_OK    0
#define CDIRECT_API_FAIL  1

/* Microseconds between characters, as xdotool type uses by default. */
#define TYPE_DELAY_US 12000

static xdo_t *xdo;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Opens the display once; the caller holds the lock. */
static xdo_t *get_xdo(void)
{
    if (xdo == NULL)
        xdo = xdo_new(NULL);
    return xdo;
}

/* UTF-16 (NUL-terminated) to a newly allocated UTF-8 string. A lone surrogate
 * becomes U+FFFD. */
static char *utf16_to_utf8(const uint16_t *s)
{
    size_t n = 0, i, o = 0;
    char *out;

    while (s[n] != 0)
        n++;
    out = malloc(n * 3 + 1);    /* at most 3 bytes per UTF-16 unit */
    if (out == NULL)
        return NULL;
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c <= 0xDBFF && i + 1 < n
            && s[i + 1] >= 0xDC00 && s[i + 1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        } else if (c >= 0xD800 && c <= 0xDFFF) {
            c = 0xFFFD;
        }
        if (c < 0x80) {
            out[o++] = (char)c;
        } else if (c < 0x800) {
            out[o++] = (char)(0xC0 | (c >> 6));
            out[o++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[o++] = (char)(0xE0 | (c >> 12));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[o++] = (char)(0xF0 | (c >> 18));
            out[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[o] = '\0';
    return out;
}

/* InitializeCDirect(string dllVersion): cdecl, ANSI. Any version is accepted. */
int InitializeCDirect(const char *dllVersion)
{
    (void)dllVersion;
    return CDIRECT_API_OK;
}

/* WSendTextToCursor(string text): cdecl, UTF-16. Types the text into the
 * focused window. */
int WSendTextToCursor(const uint16_t *text)
{
    char *utf8;
    int status = CDIRECT_API_OK;

    if (text == NULL)
        return CDIRECT_API_FAIL;
    utf8 = utf16_to_utf8(text);
    if (utf8 == NULL)
        return CDIRECT_API_FAIL;

    pthread_mutex_lock(&lock);
    if (get_xdo() == NULL)
        status = CDIRECT_API_FAIL;
    else if (utf8[0] != '\0'
             && xdo_enter_text_window(xdo, CURRENTWINDOW, utf8, TYPE_DELAY_US) != 0)
        status = CDIRECT_API_FAIL;
    pthread_mutex_unlock(&lock);

    free(utf8);
    return status;
}
