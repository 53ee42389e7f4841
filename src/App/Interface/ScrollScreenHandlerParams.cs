/*
 * Read-only view of the scroll request in the screen-handler block: direction, screen or window,
 * position, size and line count, with ToString giving a one-line summary of them.
 */
using System;

namespace Dorveren.SunSystems.V4.App.Interface {
	
	/// <summary>
	/// Encapsulates the access of SH-SCROLL-SCREEN-DATA.
	/// </summary>
	public class ScrollScreenHandlerParams : ScreenHandlerParams	{
		private string _upDownFlag;
		private string _screenWindowFlag;
		private string _lineNumber;
		private string _colNumber;
		private string _width;
		private string _depth;
		private string _numLines;

		public ScrollScreenHandlerParams (System.IntPtr ptr) : base (ptr) {
		}

		public override string ToString() {
			return System.String.Format("Scroll {0} {1} {2},{3} {4}x{5} {6} lines",
				                            IsScreen ? "screen" : "window",
				                            IsDown ? "down" : "up",
				                            ColNumber, LineNumber, 
				                            Width, Depth, NumLines);
		}

		/// <summary>
		/// Exact, case-sensitive match on "D"; any other value, lowercase or blank included, reads
		/// as up.
		/// </summary>
		public bool IsDown {
			get { 
				return GetStringField(ref _upDownFlag, SH_SCROLL_UP_DOWN).Equals("D");
			}
		}

		/// <summary>
		/// Likewise only "S" means screen; every other value is treated as window.
		/// </summary>
		public bool IsScreen {
			get { 
				return GetStringField(ref _screenWindowFlag, SH_SCROLL_SCREEN_OR_WINDOW).Equals("S");
			}
		}

		public int LineNumber {
			get { 
				return GetIntField(ref _lineNumber, SH_SCROLL_LINE_NO);
			}
		}

		public int ColNumber {
			get { return GetIntField(ref _colNumber, SH_SCROLL_COL_NO); }
		}

		public int Width {
			get { return GetIntField(ref _width, SH_SCROLL_WIDTH); }
		}

		public int Depth {
			get { return GetIntField(ref _depth, SH_SCROLL_DEPTH); }
		}

		public int NumLines {
			get { return GetIntField(ref _numLines, SH_SCROLL_NUMLINES); }
		}
	}
}
