// Stand-in for the Gma.UserActivityMonitor library (a global keyboard hook). The program uses
// only HookManager.KeyDown. Here it is raised for the key presses the application itself sees:
// a message filter added to the application when the first handler subscribes catches
// WM_KEYDOWN and WM_SYSKEYDOWN before they reach the focused control. Keys pressed while another
// program has the focus are not seen.
using System;
using System.Windows.Forms;

namespace Gma.UserActivityMonitor
{
    /// <summary>
    /// Raises keyboard events for key presses the application receives.
    /// </summary>
    public static class HookManager
    {
        private static readonly object sync = new object();
        private static KeyEventHandler keyDown;
        private static KeyDownFilter filter;

        /// <summary>
        /// Raised on the UI thread for every key pressed in a window of the application. Setting
        /// Handled keeps the key from the focused control.
        /// The arguments carry the key code alone. Mono's KeyEventArgs.KeyValue includes the
        /// modifier bits of KeyData (the .NET Framework's does not), and the program compares
        /// KeyValue with a bare key code, so F5 pressed with Shift must still read as F5. Shift,
        /// Control and Alt are raised as keys of their own (ShiftKey, ControlKey, Menu).
        /// </summary>
        public static event KeyEventHandler KeyDown
        {
            add
            {
                lock (sync)
                {
                    if (filter == null)
                    {
                        filter = new KeyDownFilter();
                        Application.AddMessageFilter(filter);
                    }
                    keyDown += value;
                }
            }
            remove
            {
                lock (sync)
                {
                    keyDown -= value;
                    if (keyDown == null && filter != null)
                    {
                        Application.RemoveMessageFilter(filter);
                        filter = null;
                    }
                }
            }
        }

        private static bool OnKeyDown(Keys keyCode)
        {
            KeyEventHandler handler;
            lock (sync)
            {
                handler = keyDown;
            }
            if (handler == null)
            {
                return false;
            }
            KeyEventArgs e = new KeyEventArgs(keyCode);
            handler(null, e);
            return e.Handled;
        }

        private sealed class KeyDownFilter : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x0100;
            private const int WM_SYSKEYDOWN = 0x0104;

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                {
                    Keys keyCode = (Keys)((long)m.WParam & (long)Keys.KeyCode);
                    return OnKeyDown(keyCode);
                }
                return false;
            }
        }
    }
}
