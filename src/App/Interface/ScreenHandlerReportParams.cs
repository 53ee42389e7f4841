/*
 * Reads the report-viewer response fields of the screen-handler block: line and block numbers as
 * integers, and four action codes. The records used here are declared in the base class. Each
 * action getter reads its field and, when the result is null or empty, returns a fixed one-letter
 * default instead, so callers get a non-empty code in that case.
 */
using System;
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.App.Interface {

	/// <summary>
	/// Encapsulates the access for SH-V-R-RESPONSE
	/// </summary>
	public class ScreenHandlerReportParams : ScreenHandlerParams {
		private string _lineNumber;
		private string _blockNumber;
		private string _clearReportAction, _reportFindAction, _printReportAction, _pageSelectionAction;
		
		private const string ClearReportActionDefautValue = "C"; 
		private const string ReportFindActionDefautValue = "F";
		private const string PrintReportActionDefautValue = "P";
		private const string PageSelectionActionDefautValue = "G";

		public ScreenHandlerReportParams(System.IntPtr ptr) : base(ptr) {
		}

		/// <summary>
		/// Line and block numbers can be read and written; the action codes below have getters
		/// only.
		/// </summary>
		public int LineNumber {
			get {
				return GetIntField(ref _lineNumber, SH_VR_LINE_NUM);
			}
			set {
				SetIntField(ref _lineNumber, value, SH_VR_LINE_NUM);
			}
		}

		public int BlockNumber {
			get {
				return GetIntField(ref _blockNumber, SH_VR_BLOCK_NUM);
			}
			set {
				SetIntField(ref _blockNumber, value, SH_VR_BLOCK_NUM);
			}
		}

		public string ClearReportAction {
			get
			{
				var action = GetStringField(ref _clearReportAction, (ActionClearReport ));
				// Only null or empty selects the default; string.IsNullOrEmpty does not count
				// whitespace as empty, so a value of spaces returned by GetStringField passes
				// through unchanged.
				if( string.IsNullOrEmpty( action ) )
				{
					action = ClearReportActionDefautValue;
				}
				return action;;
			}
		}

		public string ReportFindAction {
			get
			{
				var action = GetStringField(ref _reportFindAction, (ActionFind));
				if (string.IsNullOrEmpty(action))
				{
					action = ReportFindActionDefautValue;
				}
				return action; ;
			}
		}

		public string PrintReportAction {
			get
			{
				var action = GetStringField(ref _printReportAction, (ActionPrint));
				if (string.IsNullOrEmpty(action))
				{
					action = PrintReportActionDefautValue;
				}
				return action; ;
			}
		}

		public string PageSelectionAction {
			get
			{
				var action = GetStringField(ref _pageSelectionAction, (ActionPageSelection));
				if (string.IsNullOrEmpty(action))
				{
					action = PageSelectionActionDefautValue;
				}
				return action; ;
			}
		}
	}
}
