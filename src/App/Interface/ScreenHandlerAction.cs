/*
 * Wraps a screen handler action code read from native memory and turns it into a readable action
 * name. The constructor copies two ANSI characters from the pointer and trims them. ToString then
 * maps the result through a switch over one- and two-character codes. Some codes are exposed as
 * public constants, and the switch reuses them as case labels, so a label and its constant always
 * agree.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorveren.SunSystems.V4.App.Interface
{
	/// <summary>
	/// Enumerates the Screen Handler actions and their corrresponding action codes
	/// </summary>
	public class ScreenHandlerAction
	{
		/// <summary>
		/// This holds the trimmed code, set once in the constructor; ToString and Code only read
		/// it.
		/// </summary>
		private string _code;

		public ScreenHandlerAction(IntPtr actionPtr)
		{
			// PtrToStringAnsi with a length reads exactly MAX_CODE_LENGTH bytes. A one-letter code
			// stored with a trailing space, such as "O ", becomes "O" after Trim and can then
			// match the single-letter cases.
			_code = Marshal.PtrToStringAnsi(actionPtr, MAX_CODE_LENGTH).Trim();
		}
		public const int MAX_CODE_LENGTH = 2;

		public override string ToString()
		{
			// C# case labels must be constants, which is why the named codes below are const
			// strings rather than readonly fields.
			switch (_code)
			{
				case "O":
					return "SH-OPEN";
				case "T":
					return "SH-TEMPLATE";
				case "E":
					return "SH-DISPLAY-TEMPLATE";
				case "D":
					return "SH-DISPLAY";
				case LoadParamsCode:
					return "SH-LOAD-PARAMS";
				case "A":
					return "SH-ACCEPT";
				case "P":
					return "SH PARAMETERS";
				case "C":
					return "SH-CLEAR";
				case "M":
					return "SH-MESSAGE";
				case "R":
					return "SH-READ-MESSAGE";
				case "V":
					return "SH-HOLD-MESSAGE";
				case "Y":
					return "SH-KEYB-MESSAGE";
				case "S":
					return "SH-SELECTION";
				case "F":
					return "SH-FORMAT";
				case "X":
					return "SH-CLOSE";
				case "W":
					return "SH-SCREEN-WIDTH";
				case "L":
					return "SH-HYPHEN-LINE";
				case "Q":
					return "SH-AMEND-QUERY";
				case "I":
					return "SH-MACRO-INIT";
				case "J":
					return "SH-MACRO-CLOSE";
				case "G":
					return "SH-MACRO-COMMAND";
				case "N":
					return "SH-ACCEPT-KYBD";
				case "U":
					return "SH-DELETE-ACTION";
				case ScrollCode:
					return "SH-SCROLL";
				case CreateButtonBar:
					return "SH-CREATE-BUTTON-BAR";
				case RemoveButtonBar:
					return "SH-REMOVE-BUTTON-BAR";
				case AddButton:
					return "SH-ADD-BUTTON";
				case "CW":
					return "SH-SELECT-WINDOW";
				case NoLogin:
					return "SH-NO-LOGIN";
				case "OW":
					return "SH-WN-OPEN";
				case "RW":
					return "SH-WN-REMOVE-BUTTONS";
				case "WW":
					return "SH-WN-BLANK-WINDOW";
				case "XW":
					return "SH-WN-CLOSE";
				case WnBell:
					return "SH-WN-BELL";
				case WnAccept:
					return "SH-WN-ACCEPT";
				case WnAcceptFunction:
					return "SH-WN-ACCEPT-FUNCTION";
				case WnDisplay:
					return "SH-WN-DISPLAY";
				case WnScrollBar:
					return "SH-WN-SCROLL-BAR";
				case "GW":
					return "SH-WN-GET-WINDOW";
				case WnToggleWindow:
					return "SH-WN-TOGGLE-WINDOW";
				case "VW":
					return "SH-WN-DISPLAY-WINDOW";
				case WnTitle:
					return "SH-WN-WINDOW-TITLE";
				case WnShowWindow:
					return "SH-WN-SHOW-WINDOW";
				// Any code without a case, for example "HW" from WnHighlightWindow, is returned
				// unchanged.
				default:
					return Code;
			}
		}

		public string Code
		{
			get{ return _code; }
		}

		/// <summary>
		/// These codes serve both as case labels here and as public names, while codes used only in
		/// ToString stay as literals in the switch.
		/// </summary>
		public const string LoadParamsCode = "Z";
		public const string ScrollCode = "1";
		public const string WnAcceptFunction = "FW";
		public const string WnDisplay = "DW";
		public const string WnScrollBar = "SW";
		public const string WnToggleWindow = "TW"; 
		public const string WnShowWindow = "PW";
		public const string WnAccept = "AW";
		public const string WnTitle = "EW";
		public const string NoLogin = "NL";

		/// <summary>
		/// Screen handler action code for CREATE BUTTON BAR method
		/// </summary>
		/// <remarks>Added 4.0.2</remarks>
		public const string CreateButtonBar = "2";

		/// <summary>
		///     Screen handler action code for REMOVE BUTTON BAR method
		/// </summary>
		/// <remarks>Added 4.0.2</remarks>
		public const string RemoveButtonBar = "3";

		/// <summary>
		///     Screen handler action code for ADD BUTTON method
		/// </summary>
		/// <remarks>Added 4.0.2</remarks>
		public const string AddButton = "4";

		public const string WnHighlightWindow = "HW";
		public const string WnBell = "BW"; 

	}
}
