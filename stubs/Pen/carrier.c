/*
 * Part of the pen stand-ins in stubs/Pen (CPenCore.dll, AbbyyMobileOcr.dll,
 * AbbyyOcr.dll, CPenOcrB.dll): builds the scan image the CPenCore stand-in
 * hands out and reads the scanned text back for the OCR stand-ins.  The format
 * is described in carrier.h.
 */
#include "carrier.h"
#include "font.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MARGIN 6

static uint32_t fnv1a(const unsigned char *p, size_t n)
{
    uint32_t h = 2166136261u;
    while (n--) {
        h ^= *p++;
        h *= 16777619u;
    }
    return h;
}

static void put_u16(unsigned char *p, uint32_t v) { p[0] = v; p[1] = v >> 8; }
static void put_u32(unsigned char *p, uint32_t v)
{
    p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24;
}
static uint32_t get_u32(const unsigned char *p)
{
    return p[0] | (uint32_t)p[1] << 8 | (uint32_t)p[2] << 16 | (uint32_t)p[3] << 24;
}

/* Next code point of a UTF-8 string; malformed input gives U+FFFD. */
static uint32_t utf8_next(const unsigned char **ps)
{
    const unsigned char *s = *ps;
    uint32_t c = *s++;
    int more = 0;
    uint32_t min = 0;

    if (c < 0x80) { *ps = s; return c; }
    if ((c & 0xE0) == 0xC0) { c &= 0x1F; more = 1; min = 0x80; }
    else if ((c & 0xF0) == 0xE0) { c &= 0x0F; more = 2; min = 0x800; }
    else if ((c & 0xF8) == 0xF0) { c &= 0x07; more = 3; min = 0x10000; }
    else { *ps = s; return 0xFFFD; }
    while (more--) {
        if ((*s & 0xC0) != 0x80) { *ps = s; return 0xFFFD; }
        c = (c << 6) | (*s++ & 0x3F);
    }
    *ps = s;
    if (c < min || c > 0x10FFFF || (c >= 0xD800 && c <= 0xDFFF))
        return 0xFFFD;
    return c;
}

/* The glyph row table of a code point: printable ASCII as itself, anything
 * else as '?'. */
static const unsigned short *glyph_of(uint32_t c)
{
    if (c == '\t')
        c = ' ';
    if (c < FONT_FIRST || c > FONT_LAST)
        c = '?';
    return font_glyphs[c - FONT_FIRST];
}

/* Draws the text into a grey picture (0 black, 255 white) of w x h, top row
 * first, rows of `stride` bytes. */
static void draw_text(unsigned char *pix, int stride, const uint32_t *cps, size_t n)
{
    for (size_t i = 0; i < n; i++) {
        const unsigned short *g = glyph_of(cps[i]);
        int x0 = MARGIN + (int)i * FONT_W;
        for (int y = 0; y < FONT_H; y++)
            for (int x = 0; x < FONT_W; x++)
                if (g[y] & (1u << (FONT_W - 1 - x)))
                    pix[(size_t)(MARGIN + y) * stride + x0 + x] = 0;
    }
}

int pen_image_make(pen_image *img, const char *text)
{
    size_t len = strlen(text);
    uint32_t *cps = NULL;
    unsigned char *pic = NULL;
    size_t n = 0;

    memset(img, 0, sizeof *img);
    if (len > CARRIER_MAX_TEXT)
        len = CARRIER_MAX_TEXT;

    cps = malloc((len + 1) * sizeof *cps);
    if (cps == NULL)
        return -1;
    for (const unsigned char *s = (const unsigned char *)text;
         s < (const unsigned char *)text + len && *s; )
        cps[n++] = utf8_next(&s);

    int w = 2 * MARGIN + (int)(n ? n : 1) * FONT_W;
    int h = 2 * MARGIN + FONT_H;
    pic = malloc((size_t)w * h);
    if (pic == NULL)
        goto fail;
    memset(pic, 255, (size_t)w * h);
    draw_text(pic, w, cps, n);

    uint32_t hash = fnv1a((const unsigned char *)text, len);

    /* Bitmap: BITMAPFILEHEADER + BITMAPINFOHEADER + 24-bit rows bottom-up,
     * then the carrier. */
    size_t row = ((size_t)w * 3 + 3) & ~(size_t)3;
    size_t picture = 54 + row * h;
    img->bmp_size = picture + CARRIER_HDR_LEN + len;
    img->bmp = calloc(1, img->bmp_size);
    if (img->bmp == NULL)
        goto fail;
    unsigned char *b = img->bmp;
    b[0] = 'B'; b[1] = 'M';
    put_u32(b + 2, (uint32_t)img->bmp_size);
    put_u32(b + 10, 54);
    put_u32(b + 14, 40);
    put_u32(b + 18, (uint32_t)w);
    put_u32(b + 22, (uint32_t)h);
    put_u16(b + 26, 1);
    put_u16(b + 28, 24);
    put_u32(b + 30, 0);
    put_u32(b + 34, (uint32_t)(row * h));
    put_u32(b + 38, (uint32_t)(PEN_RESOLUTION * 10000 / 254));
    put_u32(b + 42, (uint32_t)(PEN_RESOLUTION * 10000 / 254));
    for (int y = 0; y < h; y++) {
        unsigned char *dst = b + 54 + row * (size_t)(h - 1 - y);
        for (int x = 0; x < w; x++)
            dst[3 * x] = dst[3 * x + 1] = dst[3 * x + 2] = pic[(size_t)y * w + x];
    }
    unsigned char *t = b + picture;
    memcpy(t, CARRIER_MAGIC, CARRIER_MAGIC_LEN);
    put_u32(t + 8, (uint32_t)len);
    put_u32(t + 12, hash);
    memcpy(t + CARRIER_HDR_LEN, text, len);

    /* Raw: data band, then the picture. */
    int bw = (w + 3) & ~3;
    int band = (int)((CARRIER_HDR_LEN + len + bw - 1) / bw);
    img->width = w;
    img->height = band + h;
    img->byte_width = bw;
    img->resolution = PEN_RESOLUTION;
    img->raw_size = (size_t)bw * img->height;
    img->raw = malloc(img->raw_size);
    if (img->raw == NULL)
        goto fail;
    memset(img->raw, 255, img->raw_size);
    memcpy(img->raw, t, CARRIER_HDR_LEN + len);
    for (int y = 0; y < h; y++)
        memcpy(img->raw + (size_t)(band + y) * bw, pic + (size_t)y * w, w);

    free(pic);
    free(cps);
    return 0;

fail:
    free(pic);
    free(cps);
    pen_image_free(img);
    return -1;
}

void pen_image_free(pen_image *img)
{
    free(img->bmp);
    free(img->raw);
    memset(img, 0, sizeof *img);
}

/* The carrier at p (avail bytes there), or NULL. */
static char *carrier_at(const unsigned char *p, size_t avail)
{
    if (avail < CARRIER_HDR_LEN || memcmp(p, CARRIER_MAGIC, CARRIER_MAGIC_LEN) != 0)
        return NULL;
    uint32_t len = get_u32(p + 8);
    if (len > CARRIER_MAX_TEXT || len > avail - CARRIER_HDR_LEN)
        return NULL;
    if (fnv1a(p + CARRIER_HDR_LEN, len) != get_u32(p + 12))
        return NULL;
    char *text = malloc((size_t)len + 1);
    if (text == NULL)
        return NULL;
    memcpy(text, p + CARRIER_HDR_LEN, len);
    text[len] = '\0';
    return text;
}

char *carrier_from_bmp_file(const char *path, int *result)
{
    *result = CARRIER_BAD;
    FILE *f = fopen(path, "rb");
    if (f == NULL)
        return NULL;

    unsigned char head[54];
    char *text = NULL;
    if (fread(head, 1, 54, f) == 54 && head[0] == 'B' && head[1] == 'M') {
        *result = CARRIER_NO_TEXT;
        /* The carrier follows the pixel array: bfOffBits + biSizeImage. */
        uint32_t picture = get_u32(head + 10) + get_u32(head + 34);
        unsigned char hdr[CARRIER_HDR_LEN];
        if (get_u32(head + 34) != 0
            && fseek(f, (long)picture, SEEK_SET) == 0
            && fread(hdr, 1, CARRIER_HDR_LEN, f) == CARRIER_HDR_LEN
            && memcmp(hdr, CARRIER_MAGIC, CARRIER_MAGIC_LEN) == 0) {
            uint32_t len = get_u32(hdr + 8);
            if (len <= CARRIER_MAX_TEXT) {
                unsigned char *buf = malloc(CARRIER_HDR_LEN + (size_t)len);
                if (buf != NULL) {
                    memcpy(buf, hdr, CARRIER_HDR_LEN);
                    if (fread(buf + CARRIER_HDR_LEN, 1, len, f) == len)
                        text = carrier_at(buf, CARRIER_HDR_LEN + (size_t)len);
                    free(buf);
                }
            }
        }
    }
    fclose(f);
    if (text != NULL)
        *result = CARRIER_FOUND;
    return text;
}

char *carrier_from_raw(const unsigned char *data, int width, int height,
                       int byte_width, int *result)
{
    *result = CARRIER_BAD;
    if (data == NULL || width <= 0 || height <= 0 || byte_width < width)
        return NULL;
    *result = CARRIER_NO_TEXT;
    char *text = carrier_at(data, (size_t)byte_width * (size_t)height);
    if (text != NULL)
        *result = CARRIER_FOUND;
    return text;
}

uint16_t *utf8_to_utf16(const char *s)
{
    size_t len = strlen(s);
    uint16_t *out = malloc((2 * len + 1) * sizeof *out);
    size_t n = 0;
    if (out == NULL)
        return NULL;
    for (const unsigned char *p = (const unsigned char *)s; *p; ) {
        uint32_t c = utf8_next(&p);
        if (c >= 0x10000) {
            c -= 0x10000;
            out[n++] = (uint16_t)(0xD800 | (c >> 10));
            out[n++] = (uint16_t)(0xDC00 | (c & 0x3FF));
        } else {
            out[n++] = (uint16_t)c;
        }
    }
    out[n] = 0;
    return out;
}

char *utf16_to_utf8(const uint16_t *s)
{
    size_t len = 0;
    while (s[len])
        len++;
    char *out = malloc(3 * len + 1);
    size_t n = 0;
    if (out == NULL)
        return NULL;
    for (size_t i = 0; i < len; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c <= 0xDBFF && i + 1 < len
            && s[i + 1] >= 0xDC00 && s[i + 1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        } else if (c >= 0xD800 && c <= 0xDFFF) {
            c = 0xFFFD;
        }
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | (c >> 18));
            out[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = '\0';
    return out;
}
