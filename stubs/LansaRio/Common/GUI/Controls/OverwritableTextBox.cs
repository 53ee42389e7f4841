// Stand-in for the maker's LansaRio overwritable text box (LansaRio.Common.GUI.Controls.OverwritableTextBox).
using System.Windows.Forms;

namespace LansaRio.Common.GUI.Controls
{
    /// <summary>
    /// A text box with insert and overwrite modes; the Insert key toggles the mode. In
    /// overwrite mode a typed character replaces the one after the caret.
    /// </summary>
    public class OverwritableTextBox : TextBox
    {
        private static bool s_insertLocked;
        private bool _overwriteMode;

        public OverwritableTextBox()
        {
        }

        public virtual bool IsOverwriteMode
        {
            get { return _overwriteMode; }
        }

        /// <summary>
        /// Control.IsKeyLocked, except that the Insert toggle is the one these text boxes keep
        /// themselves (not every platform reports it).
        /// </summary>
        protected new static bool IsKeyLocked(Keys keyVal)
        {
            return keyVal == Keys.Insert ? s_insertLocked : Control.IsKeyLocked(keyVal);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert && e.Modifiers == Keys.None)
            {
                _overwriteMode = !_overwriteMode;
                s_insertLocked = !s_insertLocked;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (IsOverwriteMode && !char.IsControl(e.KeyChar) && SelectionLength == 0 && SelectionStart < TextLength)
            {
                SelectionLength = 1;
            }
            base.OnKeyPress(e);
        }
    }
}
