// Stand-in for the maker's LansaRio GUI utilities (LansaRio.Common.GUI.Util): ButtonLayoutHelper.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LansaRio.Common.GUI.Util
{
    /// <summary>
    /// Lays out dialog buttons.
    /// </summary>
    public static class ButtonLayoutHelper
    {
        private const int Spacing = 6;

        /// <summary>
        /// A panel just big enough for the buttons, placed in a row (or a column when vertical)
        /// with equal sizes: at least 75 x 23 pixels, or the widest button's preferred size.
        /// </summary>
        public static Panel CreateButtonPanel(ArrayList buttons, bool vertical)
        {
            Size size = new Size(75, 23);
            foreach (Button button in buttons)
            {
                Size preferred = button.GetPreferredSize(Size.Empty);
                size = new Size(System.Math.Max(size.Width, preferred.Width), System.Math.Max(size.Height, preferred.Height));
            }

            Panel panel = new Panel();
            int offset = 0;
            foreach (Button button in buttons)
            {
                button.Size = size;
                button.Location = vertical ? new Point(0, offset) : new Point(offset, 0);
                offset += (vertical ? size.Height : size.Width) + Spacing;
                panel.Controls.Add(button);
            }
            offset = System.Math.Max(0, offset - Spacing);
            panel.Size = vertical ? new Size(size.Width, offset) : new Size(offset, size.Height);
            return panel;
        }
    }
}
