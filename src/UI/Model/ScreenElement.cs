using Dorveren.SunSystems.V4.App.Resources;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using LansaRio.Common.Util.Generic;

namespace Dorveren.SunSystems.V4.UI.Model
{
	/// <summary>
	/// A field or child window on a dynamic form, placed by column (Start), row (Line), width in
	/// characters (Length) and rows (Height).
	/// </summary>
	public abstract class ScreenElement {
		public int Start;
		public int Length;
		public int Line;
		public int Height = 1;
		public int FieldNumber;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Control Control;
		
		protected int _templateStart;
		protected int _templateLine;
		
		public bool _isVisible = true;
		
		// Note: Both "window number needed to bind a screen element to a child window and the "ControlLocation"
        // are a hack that should be change to ealier (eg. in  the BuilderConditions conditions argument lists,
        // where instances of this class initially created) to improve the class cohesion,
        // Also _attachedWindowNr added here bind it only for ComBox actually.
		private int _attachedWindowNr = -1;
		private Point _controlLocation;
		
		public abstract Control CreateControl(DynamicScreenPanel container);
		
		public virtual void ClearControls() {
			this.Control = null;
		}
		
		public virtual void PaintSelf(Graphics graphics, DynamicScreenPanel panel)
		{
		}
		
		public virtual int GetElementHeight()
		{
			// Hidden or not-yet-created controls count as zero, so they never widen a row.
			if (Control != null && Control.Visible)
				return Control.Height;
			else
				return 0;
		}
		
        /// <summary>
        /// Gets width of element
        /// </summary>
		public virtual int GetElementWidth()
		{
			if (Control != null && Control.Visible)
				return Control.Width;
			else
				return 0;
		}
		
        /// <summary>
        /// Adjusts height of rows depending on height of element
        /// </summary>
		public virtual void AdjustRowHeights(IList<int> rows)
		{
			int height = GetElementHeight();
			int row = Line;

			// Rows only grow, never shrink. Line must be a valid index into rows.
			if (height > rows[row]) rows[row] = height;
		}
		
		public virtual void Activate(bool active)
		{
		}
		
		public bool IsVisible
		{
			get { 
				return _isVisible; 
			}
			set { 
				_isVisible = value;
				
				ShowControl(value);
			}
		}
		
		protected virtual void StoreFocusStatus()
		{
		}
		
		protected virtual void RestoreFocusStatus()
		{	
		}
		
		private void ShowControl(bool isVisible)
		{
			if (this.Control != null) {
				// Controls may be touched only on their creating thread. Calls from other threads
				// are sent there by a blocking Invoke that re-enters this method.
				if (Control.InvokeRequired) {
					Delegate<bool> ctrlDel = new Delegate<bool>(ShowControl);
					Control.Invoke(ctrlDel, new object[] { isVisible });
				} else {
					// Focus is saved and restored around the Visible change; subclasses decide
					// what is kept.
					StoreFocusStatus();
					this.Control.Visible = isVisible;
					RestoreFocusStatus();
				}
			}
		}
		
		public int TemplateStart
		{
			get { return _templateStart; }
		}

		public int TemplateLine
		{
			get { return _templateLine; }
			set { _templateLine=value; }
		}


		public string Text
		{
			get {
				if(Control==null)
					return "";
				else
					return Control.Text;
				
			}
		}
		
		/// <summary>
		/// Built so that changing the UI does not happen in a thread.
		/// </summary>
		public void SetText(string value)
		{
			if(Control != null) {
				if (Control.InvokeRequired) {
					Delegate<string> ctrlDel = new Delegate<string>(SetText);
					Control.Invoke(ctrlDel, new object[] { value });
				} else {
					Control.Text = value;
				}
			}
		}

		public int AttachedWindowNr {
			get { return _attachedWindowNr; }
			set { 
				// -1 means unattached. Moving to another window only logs, and the new value still
				// wins.
				if(_attachedWindowNr != -1 && _attachedWindowNr != value) {
					System.Console.Out.WriteLine("Reassigning an element...");
				}
				_attachedWindowNr = value; 
			}
		}
		
		public Point ControlLocation {
			get { return _controlLocation; }
			set { _controlLocation = value; }
		}
		
		/// <summary>
		/// Called at the end of paint so it runs on the UI thread.
		/// </summary>
		public void SetControlLocation()
		{
			if( Control != null ) {
				Point loc = Control.Location;
				// Assigns only when the position differs, so repeated paints do not move the
				// control.
				if( loc.X != _controlLocation.X || Control.Location.Y != _controlLocation.Y)
					Control.Location = _controlLocation;
			}
		}
	}
	
	/// <summary>
	///  A Screen element that represents a child window
	/// 
	///   Start, Line, Length are set to the widths and lengths of the window as if it were child window
	/// </summary>
	public class ChildWindowElement : ScreenElement {
		Rectangle _position; 
		private DynamicScreenPanel _panel;
		private int _charWidth;
		private Window _window;
		
		public override Control CreateControl(DynamicScreenPanel container)
		{
			return CreateChildWindow(container);
		}	
		
		public ChildWindowElement(Window window)
		{
			int top, height;
			// Skips the window's top and bottom border rows, e.g. top 5 and height 10 give inner
			// rows from 6 with height 8.
			top = window.Position.Top+1;
			height = window.Position.Height-2;		
			
			// position is the width and height of the window that will act like a user area on the screen.
			// Each user area has 80 chars width.
			_position = new Rectangle (1, top ,80,height);
			
			Start = this._position.X;
			Line = this._position.Y;
			Length = this._position.Width;
			Height = this._position.Height;
			
			_window = window;
		}
		

		public ChildWindow CreateChildWindow( DynamicScreenPanel container )
		{
			_panel = container;
            
			
			//Calculate dimensions
			int height;
			using (Graphics graphics = _panel.CreateGraphics()) {
				// Uses the height of "|" times rows plus one, e.g. 15 px and 8 rows give 135 px.
				height = (int)( graphics.MeasureString( "|" , _panel.FixedFont ).Height  * ( _position.Height+1 ));
			}
			int fixedW = container.NominalFixedCharWidth;
			// Adds two border columns and 6 px, e.g. 80 chars at 8 px give 82 * 8 + 6 = 662 px.
			int width = (Length+2)*fixedW+6;
			_charWidth = fixedW;
			
			ChildWindow window = new ChildWindow();
			Control = window;
			window.Font = container.NominalFont;
			window.TabStop = true;
            window.WindowNumber = _window.WindowNr;
            
			// set dynamicScreenPanel specific properties
			window.ContentPanel.InterRowGap = 1;
			// Adds one inter-row gap per row.
			height += window.ContentPanel.InterRowGap * this.Height;
			int margin = 16;
			int extra = 0; 
			window.Width = width + window.Margin.Horizontal + margin + extra ;
			window.Height = height + window.Margin.Vertical + margin + extra ;
			
			container.AddControl(this , window);
			return window;
		}
		
		public override void Activate(bool active)
		{
		}
		
		public override void AdjustRowHeights(IList<int> rows)
		{
			// Requires CreateChildWindow to have set _panel. Rows from Top through Bottom, which
			// is Top + Height, are raised to at least one font line; rows past the list are
			// skipped.
			int lineHeight = _panel.FixedFont.Height;
			for( int line=_position.Top; line<=_position.Bottom; ++line )
				if( line < rows.Count && rows[line] < lineHeight )
					rows[line] = lineHeight;
		}
	}
}
