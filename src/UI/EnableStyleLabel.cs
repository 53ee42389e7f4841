/*
 * Paints a disabled label in its own ForeColor and BackColor on one unclipped line, instead of
 * leaving disabled painting to the base Label.
 */
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI
{
    public class EnableStyleLabel : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Enabled)
                base.OnPaint(e);
            else
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, BackColor, TextFormatFlags.SingleLine | TextFormatFlags.NoClipping);
            }
        }

    }
}
