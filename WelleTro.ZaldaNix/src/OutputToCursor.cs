using System;
using System.Runtime.InteropServices;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Types characters and keys into the window that has the focus, through user32's SendInput.
    /// </summary>
    public static class OutputToCursor
    {
        /// <summary>
        /// Keys the program sends. The low byte is the Windows virtual key code; PRESS marks a
        /// modifier that is only pressed (held for the keys that follow), RELEASE one that is
        /// only released. The script commands pair them: CONTROL_DOWN sends LCTRL and CONTROL_UP
        /// CONTROL, SHIFT_DOWN LSHIFT and SHIFT_UP LSHIFTDOWN, ALT_DOWN LALT and ALT_UP ALT.
        /// </summary>
        public enum VK : ushort
        {
            BACK = 0x08,
            TAB = 0x09,
            RETURN = 0x0D,
            ESCAPE = 0x1B,
            SPACE = 0x20,
            PAGEUP = 0x21,
            PAGEDOWN = 0x22,
            END = 0x23,
            HOME = 0x24,
            LEFT = 0x25,
            UP = 0x26,
            RIGHT = 0x27,
            DOWN = 0x28,
            INSERT = 0x2D,
            DELETE = 0x2E,
            F1 = 0x70,
            F2 = 0x71,
            F3 = 0x72,
            F4 = 0x73,
            F5 = 0x74,
            F6 = 0x75,
            F7 = 0x76,
            F8 = 0x77,
            F9 = 0x78,
            F10 = 0x79,
            F11 = 0x7A,
            F12 = 0x7B,
            LCONTROL = 0xA2,
            RCONTROL = 0xA3,
            VK_F6 = F6,
            VK_F8 = F8,
            SHIFTTAB = TAB,
            SHIFT = PRESS | 0x10,
            LSHIFT = PRESS | 0xA0,
            LCTRL = PRESS | 0xA2,
            LALT = PRESS | 0xA4,
            LSHIFTDOWN = RELEASE | 0xA0,
            CONTROL = RELEASE | 0x11,
            ALT = RELEASE | 0x12,
            PRESS = 0x100,
            RELEASE = 0x200
        }

        private const int INPUT_KEYBOARD = 1;
        private const uint KEYEVENTF_KEYUP = 0x0002;
        private const uint KEYEVENTF_UNICODE = 0x0004;

        [StructLayout(LayoutKind.Sequential)]
        private struct KEYBDINPUT
        {
            public ushort wVk;
            public ushort wScan;
            public uint dwFlags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        [StructLayout(LayoutKind.Explicit)]
        private struct InputUnion
        {
            // MOUSEINPUT, the largest member, sets the size of the union.
            [FieldOffset(0)] public KEYBDINPUT ki;
            [FieldOffset(0)] private long mouseData0;
            [FieldOffset(8)] private long mouseData1;
            [FieldOffset(16)] private long mouseData2;
            [FieldOffset(24)] private long mouseData3;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct INPUT
        {
            public int type;
            public InputUnion u;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

        /// <summary>
        /// Types one character, whatever the keyboard layout.
        /// </summary>
        public static void SendKey(char character)
        {
            Send(0, character, KEYEVENTF_UNICODE);
        }

        /// <summary>
        /// Presses and releases one key, or only presses or only releases a modifier.
        /// </summary>
        public static void SendKey(VK key)
        {
            ushort vk = (ushort)((ushort)key & 0xFF);
            if ((key & VK.PRESS) == VK.PRESS)
            {
                SendInput(1, new INPUT[] { KeyInput(vk, 0, 0) }, Marshal.SizeOf(typeof(INPUT)));
            }
            else if ((key & VK.RELEASE) == VK.RELEASE)
            {
                SendInput(1, new INPUT[] { KeyInput(vk, 0, KEYEVENTF_KEYUP) }, Marshal.SizeOf(typeof(INPUT)));
            }
            else
            {
                Send(vk, 0, 0);
            }
        }

        private static INPUT KeyInput(ushort vk, ushort scan, uint flags)
        {
            INPUT input = new INPUT();
            input.type = INPUT_KEYBOARD;
            input.u.ki.wVk = vk;
            input.u.ki.wScan = scan;
            input.u.ki.dwFlags = flags;
            return input;
        }

        private static void Send(ushort vk, ushort scan, uint flags)
        {
            INPUT[] inputs = { KeyInput(vk, scan, flags), KeyInput(vk, scan, flags | KEYEVENTF_KEYUP) };
            SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(typeof(INPUT)));
        }
    }
}
