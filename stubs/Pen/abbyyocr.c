/*
 * Stand-in for the OCR engine AbbyyOcr.dll, built as libAbbyyOcr.so so that
 * Mono resolves DllImport("AbbyyOcr.dll") in
 * WelleTro.ZaldaNix/src/CPenSDK/AbbyyOcrWrapper.cs to it.
 *
 * It recognises exactly the text the CPenCore stand-in (cpencore.c) carried in
 * the scan image (format in carrier.h): WAbbyyRecognizeImage (UTF-16 path) and
 * AbbyyRecognizeImage (UTF-8 path) read the BMP file the program wrote from the
 * pen's bitmap.  A BMP without carried text reads as "" (OK); a missing or
 * non-BMP file is FAIL.  The result is a malloc'd NUL-terminated UTF-16 string
 * that AbbyyReleaseString frees and zeroes.  The reading language is kept but
 * does not change the result.  Recognition before InitializeAbbyyOcr (or after
 * UnInitializeAbbyyOcr) answers 3 (NOTINITIALIZED); every other call answers
 * OK (0).  Status values are those of AbbyyOcrAPIStatus: 0 OK, 1 FAIL,
 * 2 NOPEN, 3 NOTINITIALIZED, 4 VERSION_ERR.  Strings: Ansi = UTF-8 char*,
 * Unicode = UTF-16 uint16_t*; ref IntPtr = void**.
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

static int recognize_file(const char *path, void **result)
{
    if (path == NULL || result == NULL)
        return ABBYYOCR_API_FAIL;
    pthread_mutex_lock(&lock);
    int init = initialized;
    pthread_mutex_unlock(&lock);
    if (!init)
        return ABBYYOCR_API_NOTINITIALIZED;
    int how;
    char *text = carrier_from_bmp_file(path, &how);
    if (how == CARRIER_BAD)
        return ABBYYOCR_API_FAIL;
    uint16_t *w = utf8_to_utf16(text ? text : "");
    free(text);
    if (w == NULL)
        return ABBYYOCR_API_FAIL;
    *result = w;
    return ABBYYOCR_API_OK;
}

API int InitializeAbbyyOcr(const char *dllVersion)
{
    (void)dllVersion;
    pthread_mutex_lock(&lock);
    initialized = 1;
    pthread_mutex_unlock(&lock);
    return ABBYYOCR_API_OK;
}

API int UnInitializeAbbyyOcr(void)
{
    pthread_mutex_lock(&lock);
    initialized = 0;
    pthread_mutex_unlock(&lock);
    return ABBYYOCR_API_OK;
}

API int SetOcrReadingLanguage(const char *lang)
{
    pthread_mutex_lock(&lock);
    snprintf(language, sizeof language, "%s", lang ? lang : "");
    pthread_mutex_unlock(&lock);
    return ABBYYOCR_API_OK;
}

API int SetAbbyyOcrAPILogLevel(int logLevel)
{
    (void)logLevel;
    return ABBYYOCR_API_OK;
}

API int WAbbyyRecognizeImage(const uint16_t *filePath, void **result)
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

API int AbbyyRecognizeImage(const char *filePath, void **result)
{
    return recognize_file(filePath, result);
}

API int AbbyyReleaseString(void **result)
{
    if (result == NULL)
        return ABBYYOCR_API_FAIL;
    free(*result);
    *result = NULL;
    return ABBYYOCR_API_OK;
}
