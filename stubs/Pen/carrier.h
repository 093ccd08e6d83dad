/*
 * Part of the pen stand-ins in stubs/Pen (CPenCore.dll, AbbyyMobileOcr.dll,
 * AbbyyOcr.dll, CPenOcrB.dll): the scan image the CPenCore stand-in hands
 * out, and how the OCR stand-ins read the scanned text back from it.  Compiled
 * into each of the four libraries with hidden visibility.
 *
 * A scan image exists in two forms, both carrying the exact text of the scan:
 *  - bitmap: a 24-bit bottom-up BMP file image of the text drawn in black on
 *    white; bfSize is the whole file.  Right after the pixel array (at file
 *    offset bfOffBits + biSizeImage) follows the carrier:
 *        "ZNPENTXT"  u32 LE length  u32 LE FNV-1a hash of the text  text (UTF-8)
 *    BMP readers ignore the bytes after the pixel array.  The program writes this
 *    image to btPayPen.bmp and passes the path to AbbyyMobileOcr/AbbyyOcr.
 *  - raw: an 8-bit grey image (0 black, 255 white), rows of byte_width bytes.
 *    Its first rows are a data band that starts with the same carrier
 *    ("ZNPENTXT", length, hash, text; the rest of the band is 255), then the
 *    picture rows follow; height counts both.  The program passes this buffer
 *    with width, height and byte width to CPenOcrB and AbbyyMobileOcr.
 */
#ifndef PEN_CARRIER_H
#define PEN_CARRIER_H

#include <stddef.h>
#include <stdint.h>

#define CARRIER_MAGIC     "ZNPENTXT"
#define CARRIER_MAGIC_LEN 8
#define CARRIER_HDR_LEN   16           /* magic + length + hash */
#define CARRIER_MAX_TEXT  (1u << 20)

#define PEN_RESOLUTION    200          /* dots per inch reported for scans */

/* Results of the carrier readers. */
#define CARRIER_FOUND     0   /* the text was found */
#define CARRIER_NO_TEXT   1   /* a readable image that carries no text */
#define CARRIER_BAD       2   /* no such file, or not an image */

typedef struct {
    unsigned char *bmp;       /* BMP file image plus carrier trailer */
    size_t bmp_size;
    unsigned char *raw;       /* data band + picture, byte_width * height */
    size_t raw_size;
    int width, height, byte_width, resolution;  /* of the raw image */
} pen_image;

/* Draws text (UTF-8) and fills img; 0 on success, -1 when out of memory. */
int pen_image_make(pen_image *img, const char *text);
void pen_image_free(pen_image *img);

/* The text carried by a BMP file (path in UTF-8) or a raw buffer.  Returns a
 * malloc'd UTF-8 string when *result is CARRIER_FOUND, otherwise NULL. */
char *carrier_from_bmp_file(const char *path, int *result);
char *carrier_from_raw(const unsigned char *data, int width, int height,
                       int byte_width, int *result);

/* Conversions between UTF-8 and NUL-terminated UTF-16 (the wide strings the
 * OCR wrappers pass with CharSet.Unicode and read with PtrToStringUni). Both
 * return malloc'd strings, NULL when out of memory. */
uint16_t *utf8_to_utf16(const char *s);
char *utf16_to_utf8(const uint16_t *s);

#endif
