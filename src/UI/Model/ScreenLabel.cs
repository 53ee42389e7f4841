/*
 * Static text on the screen grid, created as an auto-sized WinForms Label placed at 16 pixels per
 * column and per row.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI.Model
{
	public class ScreenLabel : ScreenElement
	{
		private string _labelText;

		public ScreenLabel( int row, int col )
		{
			this.Start = col;
			this.Line = row;
			// The template position is kept alongside the current one.
			this._templateStart = col;
			this._templateLine = row;
		}

		public override Control CreateControl( DynamicScreenPanel container )
		{
			string text = LabelText;
			Label l = new Label();
			l.Font = container.NominalFont;
			l.Text = text;
			l.AutoSize = true;
			l.TextAlign = ContentAlignment.MiddleLeft;
			l.UseMnemonic = false;

			l.Left = Start * 16;
			l.Top = Line * 16;
			l.Visible = IsVisible;

			// Sized from the measured text plus 10 pixels of width; UseMnemonic false shows
			// ampersands literally.
			Size ts = TextRenderer.MeasureText( l.Text, l.Font );
			ts.Width += 10;
			l.Size = ts;

			Control = l;
			container.AddControl( this, l );

			return l;
		}

		public string LabelText
		{
			get { return _labelText; }
			set
			{
				// Changing the text after creation also updates the existing control.
				_labelText = value;
				if( Control != null )
				{
					Control.Text = _labelText;
				}
			}
		}

		/// <summary>
		/// Labels have no active state.
		/// </summary>
		public override void Activate( bool active ) { }
	}
}
