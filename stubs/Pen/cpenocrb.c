/*
 * Stand-in for the OCR-B code line engine CPenOcrB.dll, built as
 * libCPenOcrB.so so that Mono resolves DllImport("CPenOcrB.dll") in
 * WelleTro.ZaldaNix/src/CPenSDK/CPenOcrBWrapper.cs to it.
 *
 * OcrBRecognizeImageData reads exactly the text the CPenCore stand-in
 * (cpencore.c) carried in the raw scan image (buffer, width, height, byte
 * width; format in carrier.h) and returns it as a malloc'd NUL-terminated
 * UTF-16 string, freed and zeroed by CPenOcrBReleaseString.  A buffer that
 * carries no text, or an empty text, is FAIL (no code line found); the
 * wrapper then falls back to AbbyyMobileOcr with "Digits".  The text is not
 * checked as a code line: the program's ESR check does that.  Recognition
 * before InitializeCPenOcrB (or after UninitializeCPenOcrB) is FAIL too;
 * every other call answers OK.  Status values are those of CPenOcrBAPIStatus:
 * 0 OK, 1 FAIL.  Strings: Ansi = UTF-8 char*; byte[] = uint8_t*;
 * ref IntPtr = void**.
 */
#include "carrier.h"

#include <pthread.h>
#include <stdlib.h>

#define API __attribute__((visibility("default")))

#define CPENOCRB_STATUS_OK   0
#define CPENOCRB_STATUS_FAIL 1

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialized;

API int InitializeCPenOcrB(const char *dllVersion)
{
    (void)dllVersion;
    pthread_mutex_lock(&lock);
    initialized = 1;
    pthread_mutex_unlock(&lock);
    return CPENOCRB_STATUS_OK;
}

API int UninitializeCPenOcrB(void)
{
    pthread_mutex_lock(&lock);
    initialized = 0;
    pthread_mutex_unlock(&lock);
    return CPENOCRB_STATUS_OK;
}

API int SetCPenOcrBAPILogLevel(int newLogLevel)
{
    (void)newLogLevel;
    return CPENOCRB_STATUS_OK;
}

API int OcrBRecognizeImageData(const uint8_t *imageData, int imageWidth, int imageHeight,
                               int imageByteWidth, int resolution, void **result)
{
    (void)resolution;
    if (result == NULL)
        return CPENOCRB_STATUS_FAIL;
    pthread_mutex_lock(&lock);
    int init = initialized;
    pthread_mutex_unlock(&lock);
    if (!init)
        return CPENOCRB_STATUS_FAIL;
    int how;
    char *text = carrier_from_raw(imageData, imageWidth, imageHeight, imageByteWidth, &how);
    if (how != CARRIER_FOUND || text == NULL || text[0] == '\0') {
        free(text);
        return CPENOCRB_STATUS_FAIL;
    }
    uint16_t *w = utf8_to_utf16(text);
    free(text);
    if (w == NULL)
        return CPENOCRB_STATUS_FAIL;
    *result = w;
    return CPENOCRB_STATUS_OK;
}

API int CPenOcrBReleaseString(void **result)
{
    if (result == NULL)
        return CPENOCRB_STATUS_FAIL;
    free(*result);
    *result = NULL;
    return CPENOCRB_STATUS_OK;
}
