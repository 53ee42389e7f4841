/*
 * A text box that types over characters while the Insert key toggle stays in its starting state.
 * Backspace blanks the previous character instead of deleting it, so text length and positions are
 * kept. Enter keypresses are marked handled. Mouse clicks, context menu and paste messages are
 * swallowed before the base control sees them.
 */
using System;
using LansaRio.Common.GUI.Controls;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Class Sun4OverwritableTextBox.
    /// </summary>
    public class Sun4OverwritableTextBox : OverwritableTextBox
    {
        // Private data members.
        private bool _isOverwriteMode;

        /// <summary>
        /// Initializes a new instance of the Sun4OverwritableTextBox class.
        /// </summary>
        public Sun4OverwritableTextBox()
        {
            // Records the Insert lock state at construction; IsOverwriteMode compares later states
            // against it.
            _isOverwriteMode = !IsKeyLocked(System.Windows.Forms.Keys.Insert);
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.Control.TextChanged"/>
        /// </summary>
        /// <param name="e">e.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == (char)System.Windows.Forms.Keys.Back)
            {
                // Backspace blanks the character before the caret and leaves the caret on it. From
                // caret 5, the character at 4 becomes a space and the caret ends at 4. At position
                // 0 nothing changes, but the key is still marked handled.
                if (SelectionStart > 0)
                {
                    SelectionStart--;
                    Select(SelectionStart, 1);
                    SelectedText = " ";
                    SelectionStart--;
                }
                e.Handled = true;
            }

            if (Dorveren.SunSystems.App.UI.KeyBoardHelper.IsKeyPressed(Dorveren.SunSystems.App.UI.VirtualKeys.ENTER))
            {
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (IsOverwriteMode)
            {
                // Selecting one character after each key means the next typed character replaces
                // it, which gives the overwrite behaviour.
                SelectionLength = 1;
            }
            else
            {
                SelectionLength = 0;
            }
        }

        public override bool IsOverwriteMode
        {
            get
            {
                // The result is true while the Insert lock is in the same state as at
                // construction. Toggling Insert once switches to insert mode, and toggling it
                // again switches back.
                return _isOverwriteMode == !IsKeyLocked(System.Windows.Forms.Keys.Insert);
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case 0x7B: // WM_CONTEXTMENU
                case 0x201: // WM_LBUTTONDOWN
                case 0x202: // WM_LBUTTONUP
                case 0x203: // WM_LBUTTONDBLCLK
                case 0x204: // WM_RBUTTONDOWN
                case 0x205: // WM_RBUTTONUP
                case 0x206: // WM_RBUTTONDBLCLK
                case 0x302: // WM_PASTE
                    // A zero result with no call to the base class discards the message.
                    m.Result = System.IntPtr.Zero;
                    return;
            }

            base.WndProc(ref m);
        }
    }
}
