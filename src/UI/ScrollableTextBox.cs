using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Dorveren.SunSystems.V4.Exceptions;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Implements scrollable text box control.
    /// </summary>
    public class ScrollableTextBox : TextBox
    {
        // declaration of the win32 functions

        [DllImport("user32.dll")]
        private static extern bool GetScrollRange(IntPtr hWnd, int nBar, out int lpMinPos, out int lpMaxPos);

        private static readonly ISSLog log = new SSLog(typeof(ScrollableTextBox));

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, Int32 wMsg, Int32 wParam, Int32 lParam);

        [DllImport("user32", EntryPoint = "GetScrollPos")]
        private static extern int GetScrollPos(IntPtr hwnd, int nBar);

        [DllImport("user32.dll", EntryPoint = "SetScrollPos")]
        private static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

        /// <summary>
        /// For this message, lParam is a count of lines to scroll from the current top line.
        /// </summary>
        private const uint EM_LINESCROLL = 0x00B6;

        private EventHandler _scrolledEvent;
        private bool _refreshEnabled = true;
        private IContainer components;

        public ScrollableTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when VScrolled.
        /// </summary>
        public event EventHandler VScrolled
        {
            add { _scrolledEvent += value; }
            remove { _scrolledEvent -= value; }
        }

        /// <summary>
        /// Gets or sets the V scroll position.
        /// </summary>
        /// <value>The V scroll position.</value>
        public int VScrollPosition
        {
            get { return GetScrollPos(Handle, 1); }
            // Bar 1 is SB_VERT. The bar is moved without redraw, then the text is scrolled by the
            // difference from the previous position.
            set
            {
                int old = GetScrollPos(Handle, 1);
                SetScrollPos(Handle, 1, value, false);
                SendMessage(Handle, (int)EM_LINESCROLL, 0, value - old);
            }
        }

        /// <summary>
        /// Gets the V scroll range.
        /// </summary>
        /// <value>The V scroll range.</value>
        public int VScrollRange
        {
            get
            {
                // Only the maximum is returned; the minimum is discarded.
                int max, min;
                GetScrollRange(Handle, 1, out min, out max);
                return max;
            }
        }

        /// <summary>
        /// Suspends the refresh.
        /// </summary>
        public void SuspendRefresh()
        {
            _refreshEnabled = false;
        }

        /// <summary>
        /// Resumes the refresh.
        /// </summary>
        public void ResumeRefresh()
        {
            _refreshEnabled = true;
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
                // VScrolled is raised before the base handles the message, so handlers see the
                // position from before default processing.
                if (m.HWnd == Handle)
                {
                    if ((m.Msg == 0x0115) // WM_VSCROLL
                        && (m.WParam == (IntPtr) 8 || m.WParam == (IntPtr) 3)) // SB_ENDSCROLL, SB_PAGEDOWN
                    {
                        if (_scrolledEvent != null)
                            _scrolledEvent(this, new EventArgs());
                    }
                }

                base.WndProc(ref m);
            }
            catch (OutOfMemoryException e)
            {
                log.Error(e);
                throw new MemoryExhastedException(e);
            }
        }

        /// <summary>
        /// Suspend and resume calls are not counted, so one ResumeRefresh undoes any number of
        /// SuspendRefresh calls.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_refreshEnabled)
            {
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Gets the current scroll position.
        /// </summary>
        /// <returns></returns>
        public int GetScrollPos()
        {
            return GetScrollPos(Handle, 1);
        }

        /// <summary>
        /// Sets the current scroll position.
        /// </summary>
        /// <returns></returns>
        public void SetScrollPos(int pos)
        {
            int old = GetScrollPos(Handle, 1);
            SetScrollPos(Handle, 1, pos, false);
            SendMessage(Handle, (int)EM_LINESCROLL, 0, pos - old);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
