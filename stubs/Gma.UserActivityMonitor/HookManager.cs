// Stand-in for the Gma.UserActivityMonitor library (a global keyboard hook). The program uses
// only HookManager.KeyDown. Here it is raised for the function keys F1 to F12 pressed anywhere on
// the X display, whichever window has the focus: when the first handler subscribes, a background
// thread opens two connections of its own to the display (DISPLAY) and records the key presses
// of all clients through the X RECORD extension (libXtst). The keys still reach the focused
// window. Without a display or the extension, nothing is raised.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Gma.UserActivityMonitor
{
    /// <summary>
    /// Raises keyboard events for key presses anywhere on the display.
    /// </summary>
    public static class HookManager
    {
        private static readonly object sync = new object();
        private static KeyEventHandler keyDown;
        private static SynchronizationContext context;
        private static Thread recorder;

        /// <summary>
        /// Raised for every press of F1 to F12 in any window of the display, on the thread that
        /// subscribed first when it has a synchronization context (the UI thread). The arguments
        /// carry the key code alone; modifiers are not reported. Handled has no effect: the key
        /// has already gone to the focused window.
        /// </summary>
        public static event KeyEventHandler KeyDown
        {
            add
            {
                lock (sync)
                {
                    keyDown += value;
                    if (recorder == null)
                    {
                        context = SynchronizationContext.Current;
                        recorder = new Thread(Record) { IsBackground = true, Name = "HookManager" };
                        recorder.Start();
                    }
                }
            }
            remove
            {
                lock (sync)
                {
                    keyDown -= value;
                }
            }
        }

        private static void OnKeyDown(Keys keyCode)
        {
            KeyEventHandler handler;
            lock (sync)
            {
                handler = keyDown;
            }
            if (handler == null)
            {
                return;
            }
            if (context != null)
            {
                context.Post(state => handler(null, new KeyEventArgs(keyCode)), null);
            }
            else
            {
                handler(null, new KeyEventArgs(keyCode));
            }
        }

        private const int KeyPress = 2;
        private const int XRecordFromServer = 0;
        private const ulong XRecordAllClients = 3;
        private const ulong XK_F1 = 0xFFBE;
        // Offset of XRecordRange.device_events (first, last: one byte each).
        private const int DeviceEventsOffset = 18;

        [StructLayout(LayoutKind.Sequential)]
        private struct XRecordInterceptData
        {
            public UIntPtr id_base;
            public UIntPtr server_time;
            public UIntPtr client_seq;
            public int category;
            public int client_swapped;
            public IntPtr data;
            public UIntPtr data_len;
        }

        private delegate void InterceptProc(IntPtr closure, IntPtr data);

        // Kept alive for as long as the recording runs.
        private static InterceptProc intercept;
        private static readonly Dictionary<byte, Keys> functionKeys = new Dictionary<byte, Keys>();

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libXtst.so.6")] private static extern int XRecordQueryVersion(IntPtr display, out int major, out int minor);
        [DllImport("libXtst.so.6")] private static extern IntPtr XRecordAllocRange();
        [DllImport("libXtst.so.6")] private static extern UIntPtr XRecordCreateContext(IntPtr display, int datumFlags, ref UIntPtr clients, int nclients, ref IntPtr ranges, int nranges);
        [DllImport("libXtst.so.6")] private static extern int XRecordEnableContextAsync(IntPtr display, UIntPtr context, InterceptProc callback, IntPtr closure);
        [DllImport("libXtst.so.6")] private static extern void XRecordProcessReplies(IntPtr display);
        [DllImport("libXtst.so.6")] private static extern void XRecordFreeData(IntPtr data);

        /// <summary>
        /// Records the key presses of all clients; runs until the process ends. The recorded
        /// events are fetched every 20 ms: a thread blocked in the X library would keep Mono from
        /// ending the process.
        /// </summary>
        private static void Record()
        {
            IntPtr control = XOpenDisplay(IntPtr.Zero);
            IntPtr data = XOpenDisplay(IntPtr.Zero);
            int major, minor;
            if (control == IntPtr.Zero || data == IntPtr.Zero || XRecordQueryVersion(control, out major, out minor) == 0)
            {
                return;
            }
            for (int i = 0; i < 12; i++)
            {
                functionKeys[XKeysymToKeycode(control, new UIntPtr(XK_F1 + (ulong)i))] = Keys.F1 + i;
            }
            IntPtr range = XRecordAllocRange();
            Marshal.WriteByte(range, DeviceEventsOffset, KeyPress);
            Marshal.WriteByte(range, DeviceEventsOffset + 1, KeyPress);
            UIntPtr clients = new UIntPtr(XRecordAllClients);
            UIntPtr recordContext = XRecordCreateContext(control, 0, ref clients, 1, ref range, 1);
            XSync(control, false);
            intercept = Intercept;
            if (XRecordEnableContextAsync(data, recordContext, intercept, IntPtr.Zero) == 0)
            {
                return;
            }
            while (true)
            {
                XRecordProcessReplies(data);
                Thread.Sleep(20);
            }
        }

        private static void Intercept(IntPtr closure, IntPtr recorded)
        {
            XRecordInterceptData d = (XRecordInterceptData)Marshal.PtrToStructure(recorded, typeof(XRecordInterceptData));
            Keys key;
            if (d.category == XRecordFromServer && d.data != IntPtr.Zero
                && (Marshal.ReadByte(d.data) & 0x7F) == KeyPress && functionKeys.TryGetValue(Marshal.ReadByte(d.data, 1), out key))
            {
                OnKeyDown(key);
            }
            XRecordFreeData(recorded);
        }
    }
}
