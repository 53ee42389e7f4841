using System.Drawing;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI.Model
{
	/// <summary>
	/// This class is used to force the "visual" height of the container panel
	/// calculations. The empty control returns forces the panel to maintain a height since
	/// it never returns a control to the form to use for calculations...
	/// </summary>
	public class ScreenRulerElement : ScreenLabel
	{
		public ScreenRulerElement( int row, int col )
			: base( row, col )
		{

		}

		/// <summary>
		/// No control is made. The bar is drawn by PaintSelf instead.
		/// </summary>
		public override Control CreateControl( DynamicScreenPanel container )
		{
			return null;
		}
		const int HEIGHT = 4;
		const int BOTTOM_MARGIN = 2;
		const int TOP_MARGIN = 2;

		/// <summary>
		/// Takes 8 px: a 4 px bar with 2 px above and 2 px below.
		/// </summary>
		public override int GetElementHeight()
		{
			return HEIGHT + BOTTOM_MARGIN + TOP_MARGIN;
		}

		public override void PaintSelf( Graphics graphics, DynamicScreenPanel panel )
		{
			Point location = ControlLocation;
			// Scroll is subtracted so the bar follows scrolled content. It spans the full panel
			// width.
			int y = location.Y + TOP_MARGIN - panel.VerticalScroll.Value;

			graphics.FillRectangle( SystemBrushes.ButtonFace, 0, y, panel.Width, HEIGHT );
		}
	}
}
