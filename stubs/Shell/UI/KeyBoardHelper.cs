// Stand-in for the host navigator shell's keyboard helper (Dorveren.SunSystems.App.UI): tells
// whether a key is held down, from the key-down and key-up messages the application's message loop
// sees (the frame starts watching them).
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dorveren.SunSystems.App.UI
{
    /// <summary>
    /// Virtual-key codes.
    /// </summary>
    public enum VirtualKeys
    {
        ENTER = 0x0D,
        ESCAPE = 0x1B
    }

    public static class KeyBoardHelper
    {
        private static readonly KeyStateFilter s_filter = new KeyStateFilter();

        /// <summary>
        /// Starts watching the keys on the calling (UI) thread's message loop.
        /// </summary>
        internal static void Start()
        {
            Application.AddMessageFilter(s_filter);
        }

        public static bool IsKeyPressed(VirtualKeys key)
        {
            return s_filter.IsDown((int)key);
        }

        private class KeyStateFilter : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x0100;
            private const int WM_KEYUP = 0x0101;
            private const int WM_SYSKEYDOWN = 0x0104;
            private const int WM_SYSKEYUP = 0x0105;
            private readonly HashSet<int> _down = new HashSet<int>();

            public bool PreFilterMessage(ref Message m)
            {
                int key = (int)((long)m.WParam & 0xFF);
                lock (_down)
                {
                    if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                    {
                        _down.Add(key);
                    }
                    else if (m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP)
                    {
                        _down.Remove(key);
                    }
                }
                return false;
            }

            internal bool IsDown(int key)
            {
                lock (_down)
                {
                    return _down.Contains(key);
                }
            }
        }
    }
}
