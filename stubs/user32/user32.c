/*
 * Stand-in for user32.dll, only the entry SendInput that
 * WelleTro.ZaldaNix/src/OutputToCursor.cs calls.
 *
 * Built as libuser32.so beside ZaldaNix.exe; Mono resolves DllImport("user32.dll")
 * to it. Keyboard inputs are replayed into the X window that has the focus through
 * libxdo (one xdo_t, opened on first use, DISPLAY from the environment):
 *  - a key-down with KEYEVENTF_UNICODE types the UTF-16 unit wScan as text, so
 *    shifted characters such as > + _ arrive as they are;
 *  - a modifier (Shift, Control, Alt) is held on its key-down and let go on its
 *    key-up, so the keys between them are sent with it;
 *  - any other key-down maps the virtual key wVk to an X keysym and presses it;
 *    its key-up does nothing (the key-down already pressed and released the key).
 * Returns the number of inputs handled, 0 if the display cannot be opened.
 *
 * INPUT layout (64-bit): int type at 0, union at 8; KEYBDINPUT at 8:
 * ushort wVk, ushort wScan, uint dwFlags, uint time, pointer dwExtraInfo.
 * Entries are cbSize bytes apart (40 on Windows x64; OutputToCursor.cs passes the
 * Marshal.SizeOf of its own declaration), so any cbSize >= 32 is accepted.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <xdo.h>

#define INPUT_KEYBOARD     1
#define KEYEVENTF_KEYUP    0x0002
#define KEYEVENTF_UNICODE  0x0004

#define TYPE_DELAY_US 12000

typedef struct {
    uint16_t wVk;
    uint16_t wScan;
    uint32_t dwFlags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} KEYBDINPUT;

#define KI_OFFSET 8
#define MIN_INPUT_SIZE (KI_OFFSET + (int)sizeof(KEYBDINPUT))   /* 32 */

static xdo_t *xdo;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static uint16_t pending_high;   /* high surrogate waiting for its low half */

static const char *vk_name(uint16_t vk, char *buf, size_t len)
{
    switch (vk) {
    case 0x10: case 0xA0: return "Shift_L";
    case 0xA1: return "Shift_R";
    case 0x11: case 0xA2: return "Control_L";
    case 0xA3: return "Control_R";
    case 0x12: case 0xA4: return "Alt_L";
    case 0xA5: return "Alt_R";
    case 0x08: return "BackSpace";
    case 0x09: return "Tab";
    case 0x0D: return "Return";
    case 0x1B: return "Escape";
    case 0x20: return "space";
    case 0x21: return "Prior";
    case 0x22: return "Next";
    case 0x23: return "End";
    case 0x24: return "Home";
    case 0x25: return "Left";
    case 0x26: return "Up";
    case 0x27: return "Right";
    case 0x28: return "Down";
    case 0x2D: return "Insert";
    case 0x2E: return "Delete";
    }
    if (vk >= 0x30 && vk <= 0x39) {             /* digits */
        snprintf(buf, len, "%c", vk);
        return buf;
    }
    if (vk >= 0x41 && vk <= 0x5A) {             /* letters: the unshifted key */
        snprintf(buf, len, "%c", vk + ('a' - 'A'));
        return buf;
    }
    if (vk >= 0x70 && vk <= 0x7B) {             /* F1 .. F12 */
        snprintf(buf, len, "F%d", vk - 0x70 + 1);
        return buf;
    }
    return NULL;
}

static int is_modifier(uint16_t vk)
{
    return vk == 0x10 || vk == 0x11 || vk == 0x12 || (vk >= 0xA0 && vk <= 0xA5);
}

/* Code point to UTF-8 in buf (at least 5 bytes). */
static void put_utf8(uint32_t c, char *out)
{
    int o = 0;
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
    out[o] = '\0';
}

/* Types one UTF-16 unit; surrogate pairs are typed when the low half arrives.
 * Returns 1 when the unit was taken. The caller holds the lock. */
static int type_unit(uint16_t u)
{
    char text[8];
    uint32_t c = u;

    if (u >= 0xD800 && u <= 0xDBFF) {
        pending_high = u;
        return 1;
    }
    if (u >= 0xDC00 && u <= 0xDFFF) {
        if (pending_high == 0)
            return 0;
        c = 0x10000 + ((uint32_t)(pending_high - 0xD800) << 10) + (u - 0xDC00);
    }
    pending_high = 0;
    if (c == 0)
        return 0;
    put_utf8(c, text);
    return xdo_enter_text_window(xdo, CURRENTWINDOW, text, TYPE_DELAY_US) == 0;
}

unsigned int SendInput(unsigned int nInputs, const void *pInputs, int cbSize)
{
    const unsigned char *base = pInputs;
    unsigned int i, handled = 0;

    if (pInputs == NULL || cbSize < MIN_INPUT_SIZE)
        return 0;

    pthread_mutex_lock(&lock);
    if (xdo == NULL)
        xdo = xdo_new(NULL);
    if (xdo == NULL) {
        pthread_mutex_unlock(&lock);
        return 0;
    }
    for (i = 0; i < nInputs; i++) {
        const unsigned char *entry = base + (size_t)i * (size_t)cbSize;
        int32_t type;
        KEYBDINPUT ki;
        char buf[8];
        const char *name;

        memcpy(&type, entry, sizeof type);
        if (type != INPUT_KEYBOARD)
            continue;
        memcpy(&ki, entry + KI_OFFSET, sizeof ki);
        if (is_modifier(ki.wVk) && !(ki.dwFlags & KEYEVENTF_UNICODE)) {
            name = vk_name(ki.wVk, buf, sizeof buf);
            if ((ki.dwFlags & KEYEVENTF_KEYUP)
                    ? xdo_send_keysequence_window_up(xdo, CURRENTWINDOW, name, 0) == 0
                    : xdo_send_keysequence_window_down(xdo, CURRENTWINDOW, name, 0) == 0)
                handled++;
            continue;
        }
        if (ki.dwFlags & KEYEVENTF_KEYUP) {
            handled++;
            continue;
        }
        if (ki.dwFlags & KEYEVENTF_UNICODE) {
            handled += type_unit(ki.wScan);
            continue;
        }
        name = vk_name(ki.wVk, buf, sizeof buf);
        if (name != NULL
            && xdo_send_keysequence_window(xdo, CURRENTWINDOW, name, 0) == 0)
            handled++;
    }
    pthread_mutex_unlock(&lock);
    return handled;
}
