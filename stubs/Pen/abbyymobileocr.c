/*
 * Stand-in for the OCR engine AbbyyMobileOcr.dll, built as
 * libAbbyyMobileOcr.so so that Mono resolves DllImport("AbbyyMobileOcr.dll")
 * in WelleTro.ZaldaNix/src/CPenSDK/AbbyyMobileOcrWrapper.cs to it.
 *
 * It recognises exactly the text the CPenCore stand-in (cpencore.c) carried in
 * the scan image (format in carrier.h):
 *  - WAbbyyMobileRecognizeImage (UTF-16 path) / AbbyyMobileRecognizeImage
 *    (UTF-8 path): the BMP file the program wrote from the pen's bitmap
 *    (btPayPen.bmp).  A BMP without carried text reads as "" (OK); a missing
 *    or non-BMP file is FAIL.
 *  - AbbyyMobileRecognizeImageData: the pen's raw 8-bit image (buffer, width,
 *    height, byte width).  A buffer without carried text reads as "" (OK).
 * The result is a malloc'd NUL-terminated UTF-16 string (the wrapper reads it
 * with PtrToStringUni) that AbbyyMobileReleaseString frees and zeroes.  The
 * reading language (InitializeAbbyyMobileOcr, SetOcrReadingLanguage, e.g.
 * "Digits") is kept but does not change the result.  Recognition before
 * InitializeAbbyyMobileOcr (or after UnInitializeAbbyyMobileOcr) answers 3
 * (NOTINITIALIZED); every other call answers OK (0).  Status values are those
 * of AbbyyMobileOcrAPIStatus: 0 OK, 1 FAIL, 2 NOPEN, 3 NOTINITIALIZED,
 * 4 VERSION_ERR.  Strings: Ansi = UTF-8 char*, Unicode = UTF-16 uint16_t*;
 * byte[] = uint8_t*; ref IntPtr = void**.
 */
#include "carrier.h"

#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define API __attribute__((visibility("default")))

#define ABBYYOCR_API_OK             0
#define ABBYYOCR_API_FAIL           1
#define ABBYYOCR_API_NOTINITIALIZED 3

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialized;
static char language[128];

static void set_language(const char *lang)
{
    snprintf(language, sizeof language, "%s", lang ? lang : "");
}

static int is_initialized(void)
{
    pthread_mutex_lock(&lock);
    int v = initialized;
    pthread_mutex_unlock(&lock);
    return v;
}

/* Hands the text out as UTF-16; takes ownership of text. */
static int give_result(char *text, void **result)
{
    uint16_t *w = utf8_to_utf16(text ? text : "");
    free(text);
    if (w == NULL)
        return ABBYYOCR_API_FAIL;
    *result = w;
    return ABBYYOCR_API_OK;
}

static int recognize_file(const char *path, void **result)
{
    if (path == NULL || result == NULL)
        return ABBYYOCR_API_FAIL;
    if (!is_initialized())
        return ABBYYOCR_API_NOTINITIALIZED;
    int how;
    char *text = carrier_from_bmp_file(path, &how);
    if (how == CARRIER_BAD)
        return ABBYYOCR_API_FAIL;
    return give_result(text, result);
}

API int InitializeAbbyyMobileOcr(const char *dllVersion, const char *readingLanguage)
{
    (void)dllVersion;
    pthread_mutex_lock(&lock);
    initialized = 1;
    set_language(readingLanguage);
    pthread_mutex_unlock(&lock);
    return ABBYYOCR_API_OK;
}

API int UnInitializeAbbyyMobileOcr(void)
{
    pthread_mutex_lock(&lock);
    initialized = 0;
    pthread_mutex_unlock(&lock);
    return ABBYYOCR_API_OK;
}

API int SetOcrReadingLanguage(const char *lang)
{
    pthread_mutex_lock(&lock);
    set_language(lang);
    pthread_mutex_unlock(&lock);
    return ABBYYOCR_API_OK;
}

API int SetAbbyyMobileOcrAPILogLevel(int logLevel)
{
    (void)logLevel;
    return ABBYYOCR_API_OK;
}

API int WAbbyyMobileRecognizeImage(const uint16_t *filePath, void **result)
{
    if (filePath == NULL)
        return ABBYYOCR_API_FAIL;
    char *path = utf16_to_utf8(filePath);
    if (path == NULL)
        return ABBYYOCR_API_FAIL;
    int rc = recognize_file(path, result);
    free(path);
    return rc;
}

API int AbbyyMobileRecognizeImage(const char *filePath, void **result)
{
    return recognize_file(filePath, result);
}

API int AbbyyMobileRecognizeImageData(const uint8_t *imageData, int imageWidth, int imageHeight,
                                      int imageByteWidth, void **result)
{
    if (result == NULL)
        return ABBYYOCR_API_FAIL;
    if (!is_initialized())
        return ABBYYOCR_API_NOTINITIALIZED;
    int how;
    char *text = carrier_from_raw(imageData, imageWidth, imageHeight, imageByteWidth, &how);
    if (how == CARRIER_BAD)
        return ABBYYOCR_API_FAIL;
    return give_result(text, result);
}

API int AbbyyMobileReleaseString(void **result)
{
    if (result == NULL)
        return ABBYYOCR_API_FAIL;
    free(*result);
    *result = NULL;
    return ABBYYOCR_API_OK;
}
