using System;
using System.Windows.Forms;
using LansaRio.Common.GUI;

namespace Dorveren.SunSystems.V4.App.Interface
{
	/// <summary>
	/// Mapping to the window screen parameters.
	/// </summary>
	public class WindowScreenParameters : ScreenHandlerParams
	{
		
		/// <summary>
		/// Each record is declared against the one passed as its first argument, with the second
		/// giving its width, so the order and widths here fix every later offset. Changing a width
		/// or inserting a record shifts every record chained after it.
		/// </summary>
		public static readonly CobolRecord SH_WN_STATUS				= new CobolRecord(ScreenHandlerParams.SH_SCREEN_PARAMETERS ,1);
		public static readonly CobolRecord SH_WN_WINDOW_NO			= new CobolRecord(WindowScreenParameters.SH_WN_STATUS,2);
		public static readonly CobolRecord SH_WN_FIELD_NO			= new CobolRecord(WindowScreenParameters.SH_WN_WINDOW_NO,3);
		public static readonly CobolRecord SH_WN_LINE_NO			= new CobolRecord(WindowScreenParameters.SH_WN_FIELD_NO,2);
		public static readonly CobolRecord SH_WN_COL_NO				= new CobolRecord(WindowScreenParameters.SH_WN_LINE_NO,2);
		public static readonly CobolRecord SH_WN_WIDTH				= new CobolRecord(WindowScreenParameters.SH_WN_COL_NO,3);
		public static readonly CobolRecord SH_WN_DEPTH				= new CobolRecord(WindowScreenParameters.SH_WN_WIDTH,2);
		public static readonly CobolRecord SH_WN_HIGHLIGHT			= new CobolRecord(WindowScreenParameters.SH_WN_DEPTH,1);
		public static readonly CobolRecord SH_WN_COUNT				= new CobolRecord(WindowScreenParameters.SH_WN_HIGHLIGHT ,2);
		public static readonly CobolRecord SH_WN_VERT_BAR			= new CobolRecord(WindowScreenParameters.SH_WN_COUNT,1);
		public static readonly CobolRecord SH_WN_HORZ_BAR			= new CobolRecord(WindowScreenParameters.SH_WN_VERT_BAR,1);
		/// <summary>
		/// Unused placeholder that keeps SH_WN_SYSMENU and everything after it at their offsets;
		/// removing it moves those fields by one byte.
		/// </summary>
		public static readonly CobolRecord SH_WN_filler1			= new CobolRecord(WindowScreenParameters.SH_WN_HORZ_BAR,1);
		public static readonly CobolRecord SH_WN_SYSMENU			= new CobolRecord(WindowScreenParameters.SH_WN_filler1,1);
		public static readonly CobolRecord SH_WN_SELECT				= new CobolRecord(WindowScreenParameters.SH_WN_SYSMENU,1);
		public static readonly CobolRecord SH_WN_FIXED_POSN			= new CobolRecord(WindowScreenParameters.SH_WN_SELECT,1);
		public static readonly CobolRecord SH_WN_PROGRAMMED_WINDOW	= new CobolRecord(WindowScreenParameters.SH_WN_FIXED_POSN,1);
		public static readonly CobolRecord SH_WN_QUERY_STYLE		= new CobolRecord(WindowScreenParameters.SH_WN_PROGRAMMED_WINDOW,1);
		public static readonly CobolRecord SH_WN_NO_HEADING			= new CobolRecord(WindowScreenParameters.SH_WN_QUERY_STYLE,1);
		public static readonly CobolRecord SH_WN_NO_BORDER			= new CobolRecord(WindowScreenParameters.SH_WN_NO_HEADING,1);
		public static readonly CobolRecord SH_WN_STANDARD_QUERY		= new CobolRecord(WindowScreenParameters.SH_WN_NO_BORDER,1);
		public static readonly CobolRecord SH_WN_NO_SHRINK			= new CobolRecord(WindowScreenParameters.SH_WN_STANDARD_QUERY,1);
		public static readonly CobolRecord SH_WN_QRY_IND			= new CobolRecord(WindowScreenParameters.SH_WN_NO_SHRINK,1);		
        public static readonly CobolRecord SH_WN_NO_BUTTONS			= new CobolRecord(WindowScreenParameters.SH_WN_QRY_IND,1);
        public static readonly CobolRecord SH_WN_WINDOW_ACTIVE		= new CobolRecord(WindowScreenParameters.SH_WN_NO_BUTTONS,1);
        public static readonly CobolRecord SH_WN_IGNORE_LINE_SELECT	= new CobolRecord(WindowScreenParameters.SH_WN_WINDOW_ACTIVE,1);
		/// <summary>
		/// Anchored on SH_WN_WINDOW_NO rather than on the record above, so adding flags after
		/// SH_WN_IGNORE_LINE_SELECT does not move POINTER, LAST_REC or ORIENTATION.
		/// </summary>
		public static readonly CobolRecord SH_WN_POINTER			= new CobolRecord(WindowScreenParameters.SH_WN_WINDOW_NO,6);
		public static readonly CobolRecord SH_WN_LAST_REC			= new CobolRecord(WindowScreenParameters.SH_WN_POINTER,6);
		public static readonly CobolRecord SH_WN_ORIENTATION		= new CobolRecord(WindowScreenParameters.SH_WN_LAST_REC,1);
		
		/// <summary>
		/// Each backing string is handed by ref to the base accessors with its record; Highlight
		/// and IsHighlight share _highlight and the same record.
		/// </summary>
		private String _status;			/* Win main field     				*/
		private String _windowNr;
		private String _fieldNumber;	/* Cursor position					*/
		private String _lineNumber;
		private String _colNumber;
		private String _windowWidth;	/* Size of window					*/
		private String _windowDepth;
		private String _highlight;		/* Highlight the size within border	*/
		private String _vertBar;		/* Vertical scroll bar flag			*/
		private String _horzBar;		/* Horizontal scroll bar flag		*/
		private String _fixedPosn;		/* Fixed position window			*/
		private String _programmedWindow; /* Programmed window				*/
		private String _queryStyle;		/* Query style window				*/
		private String _noHeading;		/* No header row required			*/
		private String _noBorder;		/* No border required				*/
		private String _standardQuery;	/* std_qry_all flag					*/
		private String _noShrink;		/* QRY_CRITERIA_WINDOW not to shrink */
		private String _count;
		private String _windowActive;	/* used only for CROSSWINDOW_WINDOW	*/
		private String _noButtons;
		private String _sysMenu;		/* Y - Default syatem menu,N- no system menu else program name of menu*/
		private String _select;			/* says which screen is next		*/
		private String _program;
		private String _style;
		private String _queryIndicator;	/* st_qry_ind						*/
										/* Y = Programmed Query Style Win	*/
										/* with standard Query Buttons		*/										
		private String _pointer;		/* Set zero on fields pointer		*/
		private String _lastRec;		/* ss-lastrec	*/

		
		public WindowScreenParameters(IntPtr ptr):base(ptr)
		{
			
		}
		
		public override string ToString ()
		{
			return String.Format("Window {1} Field {4} Line {2} Col {3} {5} : {0}",base.ToString (), this.WindowNumber, this.LineNumber, this.ColNumber, this.FieldNumber, IsHighlight ? "Hilit":"Norm");
		}
		
		/// <summary>
		/// Window main field
		/// </summary>
		public String WinStatus
		{
			get{return GetStringField(ref _status, SH_WN_STATUS);}
			set{SetStringField(ref _status,value,SH_WN_STATUS);}
		}
		
		/// <summary>
		/// Sets the window status field with the supplied byte value.  This value
		/// replaces, not adds to, the byte value already held.  The value can be supplied
		/// by combining one or more byte values, effectively setting individual bits
		/// within the existing win_status byte, e.g.
		/// SetWinStatusByte (WIN_STATUS_BIT_ON | WIN_STATUS_BIT_CLEAR_SCREEN) will have the
		/// effect of setting the window in an active state and to clear the window contents
		/// after closure.
		/// 
		/// The window UI framework acts on the settings thus supplied 
		/// 
		/// N.B.	Use of this method is preferred, as opposed to supplying byte values to the 
		///			WinStatus property; by using the this method the value set bypass the necessary
		///			byte conversion required by the UI framework, i.e. utf-8 (encoding of C#) to
		///			utf-16 (the encoding preferred by Cobol)
		/// </summary>
		/// <param name="value">The window status, denoted by byte value.  This value
		/// replaces (but is commonly derived from) the current status</param> 
		public void SetWinStatusByte (byte value)
		{
			// SH_WN_STATUS is one wide, so exactly one byte is written and every bit of the
			// previous status is replaced.
			SetStringFieldBytes(ref _status, SH_WN_STATUS, new byte[] {value});
		}
		
		/// <summary>
		/// Window number --
		/// assigned by AcceptScreen before subscreen is called by getting the
		/// information from WIN_CB;
		/// </summary>
		public int WindowNumber
		{
			get{return GetIntField(ref _windowNr, SH_WN_WINDOW_NO);}
			set{SetIntField(ref _windowNr,value,SH_WN_WINDOW_NO);}
		}
		
		public int FieldNumber
		{
			get{return GetIntField(ref _fieldNumber, SH_WN_FIELD_NO);}
			set{SetIntField(ref _fieldNumber,value,SH_WN_FIELD_NO);}
		}
		public int LineNumber
		{
			get{return GetIntField(ref _lineNumber, SH_WN_LINE_NO);}
			set{SetIntField(ref _lineNumber,value,SH_WN_LINE_NO);}
		}
		public int ColNumber
		{
			get{return GetIntField(ref _colNumber, SH_WN_COL_NO);}
			set{SetIntField(ref _colNumber,value,SH_WN_COL_NO);}
		}
		public int WindowWidth
		{
			get{return GetIntField(ref _windowWidth, SH_WN_WIDTH);}
			set{SetIntField(ref _windowWidth,value,SH_WN_WIDTH);}
		}
		public int WindowDepth
		{
			get{return GetIntField(ref _windowDepth, SH_WN_DEPTH);}
			set{SetIntField(ref _windowDepth,value,SH_WN_DEPTH);}
		}
		public bool IsHighlight
		{
			// Flags like this are true only for an exact upper-case "Y"; a blank, "N" or
			// lower-case "y" reads as false.
			get{return GetStringField(ref _highlight, SH_WN_HIGHLIGHT).Equals("Y");}
		}
		public bool IsVertBarRequired
		{
			get{return GetStringField(ref _vertBar, SH_WN_VERT_BAR).Equals("Y");}
		}
		public bool IsHorzBarRequired
		{
			get{return GetStringField(ref _horzBar, SH_WN_HORZ_BAR).Equals("Y");}
		}
		public bool IsNoHeading
		{
			get {return GetStringField(ref _noHeading, SH_WN_NO_HEADING).Equals("Y");}
		}
		public bool IsNoBorder
		{
			get {return GetStringField(ref _noBorder, SH_WN_NO_BORDER).Equals("Y");}
		}
		/// <summary>
		/// Returns the raw one-character value rather than a bool, so callers make their own
		/// comparison.
		/// </summary>
		public String IsFixedPosition
		{
			get{return GetStringField(ref _fixedPosn, SH_WN_FIXED_POSN);}
			set{SetStringField(ref _fixedPosn,value,SH_WN_FIXED_POSN);}
		}
		public bool IsProgrammed
		{
			get {return GetStringField (ref _programmedWindow, SH_WN_PROGRAMMED_WINDOW).Equals ("Y");}
			set
			{
				// Clearing writes a space, not "N"; anything other than "Y" reads back as false.
				if (value)
					SetStringField (ref _programmedWindow, "Y", SH_WN_PROGRAMMED_WINDOW);
				else
					SetStringField (ref _programmedWindow, " ", SH_WN_PROGRAMMED_WINDOW);					
			}
		}
		public bool IsQueryStyle
		{
			get{return GetStringField(ref _queryStyle, SH_WN_QUERY_STYLE).Equals("Y");}
		}
		public bool IsStandardQuery
		{
			get{return GetStringField(ref _standardQuery, SH_WN_STANDARD_QUERY).Equals("Y");}
		}
		public bool IsNoShrink
		{
			get {return GetStringField(ref _noShrink, SH_WN_NO_SHRINK).Equals("Y");}
		}
		
		public String Select
		{
			get{ return GetStringField(ref _select, SH_WN_SELECT);}
			set{ SetStringField(ref _select, value, SH_WN_SELECT);}
		}		
		
		public String Program
		{
			// Reads and writes the same one-wide record as IsProgrammed, so setting Program
			// changes what IsProgrammed reports.
			get{ return GetStringField(ref _program, SH_WN_PROGRAMMED_WINDOW);}
			set{SetStringField(ref _program, value, SH_WN_PROGRAMMED_WINDOW);}
		}
		/// <summary>
		/// Style of Query.  For internal use only.
		/// </summary>
		public String Style
		{
			// Shares SH_WN_QUERY_STYLE with IsQueryStyle; only the value "Y" makes IsQueryStyle
			// true.
			get{return GetStringField(ref _style, SH_WN_QUERY_STYLE);}
			set{SetStringField(ref _style,value,SH_WN_QUERY_STYLE);}
		}	
		
		/// <summary>
		/// For internal use only.
		/// </summary>
		public String QueryIndicator
		{
			get{return GetStringField(ref _queryIndicator, SH_WN_QRY_IND);}
			set{SetStringField(ref _queryIndicator, value, SH_WN_QRY_IND);}
		}			
		/// <summary>
		///  Number of rows
		/// </summary>
		public int Count
		{
			get{return GetIntField(ref _count, SH_WN_COUNT);}
			set{SetIntField(ref _count,value,SH_WN_COUNT);}
		}
		/// <summary>
		/// HAS_BUTTONS is set when screen is known (I.E. completed at new close, or read with clear)
		/// and window is known to have buttons.
		/// </summary>
		public bool HasButtons
		{
			get
			{
				// Inverted test: buttons are assumed unless the flag holds exactly "Y", so a blank
				// field means the window has buttons.
				return GetStringField(ref _noButtons, SH_WN_NO_BUTTONS) != "Y";
			}
		}
		/// <summary>
		/// If value is not 'Y' then the window created is flagged as a screen root
		/// </summary>
		public bool IsWindowActive
		{
			get{ return GetStringField(ref _windowActive, SH_WN_WINDOW_ACTIVE) == "Y";}
		}
		/// <summary>
		/// Highlight window Y for highlight; anything else not.
		/// </summary>
		public String Highlight
		{
			get{return GetStringField(ref _highlight, SH_WN_HIGHLIGHT);}
			set{SetStringField(ref _highlight, value, SH_WN_HIGHLIGHT);}
		}
		/// <summary>
		/// Indicates whether the sysmenu to be displayed
		/// </summary>
		public bool SysMenu
		{
			// Shown by default; only "N" hides it, so a blank or any other value counts as true.
			get{return GetStringField (ref _sysMenu, SH_WN_SYSMENU) != "N";}
		}
		/// <summary>
		/// Used in AW1-MCH to transmit the record position of the
		/// record currently be displayed on the screen at the cursor
		/// line.  It is used on PROGRAMMED_WINDOW windows only.  It
		/// is an unsigned pointer.
		/// </summary>
		public int Pointer
		{
			get {return GetIntField (ref _pointer, SH_WN_POINTER);}
			set {SetIntField(ref _pointer, value, SH_WN_POINTER);}
		}
		/// <summary>
		/// Set the pointer field to be a zero filled numeric value with a sign a the beginning
		/// Returns the sign number, if it exist, otherwise returns 0.
		/// </summary>
		public int PointerSigned 
		{
			// Reads exactly as Pointer does; only the setter differs, writing a signed zero-filled
			// value into the same six-wide record.
			get {return GetIntField (ref _pointer, SH_WN_POINTER);}
			set {SetSignedIntField (ref _pointer, value, SH_WN_POINTER);}
		}
		/// <summary>
		/// Returns the last rec value from the field.  The actual field is only 5 bytes long.
		/// So there is unsed space which cobgui keeps the the 6th byte.
		/// </summary>
		public int LastRec 
		{
			// Read-only; the record is declared six wide to take in the unused sixth byte
			// described above.
			get {return GetIntField (ref _lastRec, SH_WN_LAST_REC);}
		}
	}
}
