/*
 * Connects a native screen-handler library to the .NET user interface. Start runs the library on
 * its own thread after registering Callback, and each request the library makes arrives in
 * Callback as an action code plus pointers to a parameter block and a data buffer. Callback wraps
 * those pointers, dispatches on the code to a Handle method, and most handlers pass the work to
 * the active screen model: menu, date/time or interactive, as chosen mainly by HandleTemplateCall.
 * Handlers write their results back into the native block and buffer, and the field parameters of
 * the last display, accept or clear are cached so that later calls can put them back. Shared state
 * includes the active and secondary templates, a template cache keyed by system-prefixed ID, the
 * closedown state driven by Close and the native close call, and the language and separator values
 * that every open call copies into the global settings.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Common.BusinessManagers;
using Dorveren.SunSystems.V4.Common.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.UI.Model;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.GUI.Error;
using LansaRio.Common.Util.Logging;
using Dorveren.SunSystems.V4.UI.Calculator;

namespace Dorveren.SunSystems.V4.App.Interface
{
	public class SunSystemsInstance
	{
		private static ISSLog log = new SSLog(typeof(SunSystemsInstance));

		/// <summary>
		/// Pads a language number to two digits for message lookups in GetMessage, so 3 becomes
		/// "03".
		/// </summary>
		private const string LANGUAGE_CODE_FORMAT = "{0:00}";

		private static readonly int DEFAULT_WINDOW_NUMBER = 98;
        /// <summary>
        /// Static, so every instance shares it. Callback sets it on entry, and Close reads it to
        /// decide whether to return at once and leave the running callback to act on the closedown
        /// state. Close clears it only when the application fails to close within 30 seconds.
        /// </summary>
        public static bool IsActionInProgress = false;

        private WindowsPrint _windowsPrint;

			/// <summary>
			/// Set on the first open call, so the macro language check in HandleOpenCall runs once
			/// per instance.
			/// </summary>
			private bool _isLoaded = false;
		/// <summary>
		/// Set once SetBaseLanguage has waited for locale initialisation. Until then HandleOpenCall
		/// leaves the calculator's number format alone.
		/// </summary>
		private bool _isLocaleInitialized = false;

		private int _currentBaseLanguage = 0;   //Value: 0 (base language not loaded) or > 0 (base language):
		private int _currentOpLanguage = 0;		 //Value: 0 (op language not loaded) or > 0 (op language)

		/// <summary>
		/// Mirrors the multi-lingual flag of the latest open call and is read through
		/// IsMultiLingual.
		/// </summary>
		private bool _isMultiLingual = false;
		private int _lastFieldLen = 0;
		private EventHandler _templateChanged;
		/// <summary>
		/// Number from the most recent message call, kept even when it is 0, and read through
		/// LastMessageNum.
		/// </summary>
		private int _lastMessageNum = 0;

		/// <summary>
		/// Signature of the function the native library calls back into. It must match what
		/// SetCallback expects, and Callback implements it.
		/// </summary>
		private delegate int ShCallbaclProc(IntPtr actionPtr, IntPtr shParamPtr, IntPtr dataPtr);
		/// <summary>
		/// Holds the delegate handed to native code, so the garbage collector cannot reclaim it
		/// while the library still holds its function pointer.
		/// </summary>
		private ShCallbaclProc _callbackDelegate;
		/// <summary>
		/// Created once by Start. RunSunSystems runs on it, and SetCulture changes its culture.
		/// </summary>
		private Thread _sunSystemsThread;
		private InteractiveScreenModel _interactiveScreenModel;
		private bool _isHandlingDefaultDatabase = false;
		private readonly MenuScreenModel _menuScreenModel;
		private readonly DateTimeScreenModel _dateTimeScreenModel;

		/// <summary>
		/// Template set by the last template call. ActiveTemplate returns it only while
		/// _secondaryTemplate is null.
		/// </summary>
		private Template _activeTemplate = null;
		/// <summary>
		/// Template loaded by a display-template or load-parameters call. It overrides
		/// _activeTemplate in ActiveTemplate, and each template call clears it.
		/// </summary>
		private Template _secondaryTemplate = null;
		/// <summary>
		/// Screen model that receives most handler calls: the menu, date/time or interactive model,
		/// switched mainly by HandleTemplateCall, HandleNoLoginCall and ActivateMenuScreenModel.
		/// </summary>
		private ScreenModel _activeScreenModel = null;

		// The following fields are public for performance reasons only.
		public ScreenHandlerData _activeData;
		/// <summary>
		/// Wraps the action pointer of the callback in progress. Like _activeData, it is set at the
		/// start of Callback and set to null before Callback returns.
		/// </summary>
		private ScreenHandlerAction _activeAction;

		/// <summary>
		/// Field number of the latest accept call. Close and HandleAcceptInCloseMode compare it
		/// with the selection field number, and 0 means no field is being accepted.
		/// </summary>
		private int _acceptField = 0;
		private string _voucher;

		private SunSystemsFiles _files;

		/// <summary>
		/// Defaults to '.', and InitNumericSeparator falls back to '.' when the open call's data
		/// has a blank decimal separator.
		/// </summary>
		private char _decimalSeparator = '.';
		/// <summary>
		/// Cached field parameters, written by BackupFieldParameters and put back by
		/// RestoreFieldParameters. The starting values equal the "0" codes SetNextFieldParameters
		/// writes for an unknown field, except the field number, which starts at 1.
		/// </summary>
		private string _lastType = "0";
		private string _lastJust = "0";
		private string _lastDisplay = "0";
		private int _lastFieldNum = 1;

		/// <summary>
		/// Parameter block of the latest accept call. GetTemplate writes each newly built
		/// template's local actions into it, and HandleAcceptInCloseMode sets its status.
		/// </summary>
		private FieldScreenHandlerParameters _activeAcceptParams;

		/// <summary>
		/// Function recorded in TemplateFunctions against each template when it is first cached.
		/// </summary>
		private string _currentFunction = "SS";
		private Dictionary<string, string> _templateFunctions = new Dictionary<string, string>();

		/// <summary>
		/// True while the menu screen model is in use. HandleTemplateCall changes it, and Execute
		/// and Shutdown read it.
		/// </summary>
		private bool _isMenuActive = true;
		private ScreenNavigationNode _screenNode;
		private MacroManager _macroManager;

		private Dorveren.SunSystems.V4.Model.SunSystems4Controller _controller;

		/// <summary>
		/// Back-end system code set by each open call. It prefixes template IDs and selects the
		/// message file for messages numbered 200 or more that are not marked as system "S".
		/// </summary>
		private string _currentBackendSystem = "SS";

		/// <summary>
		/// Starts as Closed. HandleOpenCall moves it to Open, Close moves it to CloseFunction or
		/// CloseApplication, accept and template calls move it back to Open, and the native close
		/// call returns it to Closed.
		/// </summary>
		private ClosedownState _closedownState = ClosedownState.Closed;

		/// <summary>
		/// Signalled by HandleCloseCall, and Close waits on it for up to 30 seconds when closing
		/// the application. As a ManualResetEvent it stays signalled once set.
		/// </summary>
		private ManualResetEvent _sunSystemsClosedEvent = new ManualResetEvent(false);

		/// <summary>
		/// False when the open call's data carries a blank thousands separator. FormatNumericValue
		/// then formats without grouping.
		/// </summary>
		private bool _isThousandSeparator = true;

		private bool _isMessageShown = false;

		/// <summary>
		/// Cache of templates by system-prefixed ID, for example "SSMM01". GetTemplate stores only
		/// templates with a non-empty code.
		/// </summary>
		private IDictionary<string, Template> _templates =
			new Dictionary<string, Template>();

        /// <summary>
        /// Encoding used to turn native buffers and message-file bytes into strings and back again.
        /// </summary>
        private Encoding _encoding = Encoding.Default;

		/// <summary>
		/// Takes the message files and macro manager from the controller and builds the three
		/// screen models and the print helper. They exist before Start can register the callback,
		/// so every handler can reach them.
		/// </summary>
		public SunSystemsInstance(Dorveren.SunSystems.V4.Model.SunSystems4Controller controller, string voucher)
		{
			this._controller = controller;
			this._voucher = voucher;

			// Fills the static date-format map. Each new instance writes the same three entries,
			// so constructing again only overwrites them.
			InitDateFormatDictionary();
			_files = _controller.SunSystemsFiles;
			_macroManager = _controller.MacroManager;

			_interactiveScreenModel = new InteractiveScreenModel(this);
			_menuScreenModel = new MenuScreenModel(this);
			_dateTimeScreenModel = new DateTimeScreenModel(this);

			_windowsPrint = new WindowsPrint(this);
		}

		/// <summary>
		/// Maps the one-letter date format code of an open call to a .NET format pattern. A code
		/// not in the map leaves the database date format setting as it was.
		/// </summary>
		private static IDictionary<string, string> _dateFormatDictionary = new Dictionary<string, string>();

		private void InitDateFormatDictionary()
		{
			_dateFormatDictionary["A"]= "MM/dd/yyyy";
			_dateFormatDictionary["B"] = "dd/MM/yyyy";
			_dateFormatDictionary["C"] = "yyyy/MM/dd";
		}

		public MacroManager MacroManager
		{
			get { return _macroManager; }
			set { _macroManager = value; }
		}

		public SunSystems4Controller Controller
		{
			get { return _controller; }
		}

		public string CurrentFunction
		{
			get { return _currentFunction; }
			set { _currentFunction = value;  }
		}

		public Dictionary<string, string> TemplateFunctions
		{
			get { return _templateFunctions; }
		}

		public WindowsPrint WindowsPrint
		{
			get { return _windowsPrint; }
		}

		/// <summary>
		/// Starts the native application on a new thread only on the first call; later calls do
		/// nothing and return 0. In background macro mode the call blocks until that thread ends
		/// and then returns 1.
		/// </summary>
		public int Start()
		{
			if (_sunSystemsThread == null)
			{
				_sunSystemsThread = new Thread(() => RunSunSystems());
				_sunSystemsThread.Name = "SunSystems Application";
				_sunSystemsThread.Start();

				if (MacroManager.IsBackgroundMode)
				{
					_sunSystemsThread.Join();
					return 1;
				}
			}
  
			return 0;
		}

		/// <summary>
		/// Sets both cultures on the thread that Start creates, so it must be called after Start.
		/// </summary>
		public void SetCulture(System.Globalization.CultureInfo cultureInfo)
		{
			_sunSystemsThread.CurrentCulture = cultureInfo;
			_sunSystemsThread.CurrentUICulture = cultureInfo;
		}

		[DllImport("ScreenHandler", CharSet = CharSet.Ansi)]
		private static extern int StartSunSystems(string voucher, int isClient);

		/// <summary>
		/// Thread body. The working directory is set and the callback registered before the native
		/// start call, which returns when the application run ends.
		/// </summary>
		private void RunSunSystems()
		{
			log.Debug("Starting SunSystems application thread in {0}", _controller.InstallDirectory);

			// This changes the directory for the whole process: relative paths used after this
			// point resolve against the install directory.
			Environment.CurrentDirectory = _controller.InstallDirectory;	
			_callbackDelegate = new ShCallbaclProc(Callback);
			SetCallback(_callbackDelegate);
			// The flag is inverted: isClient is passed as 0 in client mode and as 1 otherwise.
			StartSunSystems(_voucher, _controller.isClientMode ? 0 : 1);

			log.Debug("SunSystems application completed");
		}

		[DllImport("ScreenHandler", CharSet = CharSet.Ansi)]
		private static extern int StopSunSystems();

		/// <summary>
		/// Acts only while the menu is active. Interactive screens are closed through Close
		/// instead.
		/// </summary>
		public void Shutdown()
		{
			if (IsMenuActive && _activeScreenModel != null)
			{
				_activeScreenModel.Exit();
			}
		}

		[DllImport("ScreenHandler", CharSet=CharSet.Ansi)]
		private static extern int SetCallback(ShCallbaclProc callback);

		/// <summary>
		/// Entry point for every native request. It wraps the three pointers, syncs the
		/// current-system setting, dispatches on the action code, and keeps asking the active
		/// screen model while the result is 100. It then turns on the wait cursor and drops the
		/// per-call wrappers. An unknown code is written to the console and returns the starting
		/// status of 1.
		/// </summary>
		private int Callback(IntPtr actionPtr, IntPtr shParamPtr, IntPtr dataPtr)
		{
            IsActionInProgress = true;
            int returnStatus = 1;

			_activeAction = new ScreenHandlerAction(actionPtr);
			_activeData = new ScreenHandlerData(dataPtr, _encoding);
			ScreenHandlerParams commonParam = new ScreenHandlerParams(shParamPtr);
			
			// A blank system ID leaves the current-system setting unchanged. Otherwise the
			// back-end module is mapped to a system code, and the setting is written only when
			// that code differs.
			if (!string.IsNullOrEmpty(commonParam.SystemId))
			{
				string systemCode = Sun4SystemCodeMapper.GetSystemCodeByBackendModule(commonParam.SystemId);
				if (!systemCode.Equals(SunSystems4Settings.CURRENT_SYSTEM.ValueString))
				{
					SunSystems4Settings.CURRENT_SYSTEM.ValueObject = systemCode;
				}
			}

			Trace(_activeAction, commonParam, _activeData, true);

			// The action code can be one or two characters, and each case reads its own parameter
			// layout from the same block pointer.
			switch(_activeAction.Code)
			{
				case "O":  // open
					returnStatus = HandleOpenCall(shParamPtr);
					break;
				case "R":  // read message
					returnStatus = HandleReadMessageCall(shParamPtr);
					break;
				case "T":  // template
					returnStatus = HandleTemplateCall(shParamPtr);
					break;
				case "E":  // display template
					returnStatus = HandleDisplayTemplateCall(shParamPtr);
					break;
				case "Z":  // load parameters
					returnStatus = HandleLoadParamsCall(shParamPtr);
					break;
				case "D":  // display
					returnStatus = HandleDisplayCall(shParamPtr);
					break;
				case "A":  // accept
					returnStatus = HandleAcceptCall(shParamPtr);
					break;
				case "P":  // get parameters
					returnStatus = HandleParametersCall(shParamPtr);
					break;
				case "C":  // clear
					returnStatus = HandleClearCall(shParamPtr);
					break;
				case "M":  // message
					returnStatus = HandleMessageCall(shParamPtr);
					break;
				case "S":  // selection
					returnStatus = HandleSelectionCall(shParamPtr);
					break;
				case "F":  // format
					returnStatus = HandleFormatCall(shParamPtr);
					break;
				case "X":  // close
					returnStatus = HandleCloseCall(shParamPtr);
					break;
				case "Q":  // amend query
					returnStatus = HandleAmendQueryCall(shParamPtr);
					break;
				case "U":  // delete
					returnStatus = HandleDeleteActionCall(shParamPtr);
					break;
				case "1":  // scroll
					returnStatus = HandleScrollCall(shParamPtr);
					break;
				case "V":  // hold message
					returnStatus = HandleHoldMessageCall(shParamPtr);
					break;
				case "Y":  // keyB hold message
					returnStatus = HandleKeyBMessageCall(shParamPtr);
					break;
				case "OW":  // open window
					returnStatus = HandleWinOpenCall(shParamPtr);
					break;
				case "WW":  // blank window
					returnStatus = HandleWinBlankCall(shParamPtr);
					break;
				case "RW":  // Remove Window button
					returnStatus = HandleWinRemoveButtons(shParamPtr);
					break;
				case "XW":  // close window
					returnStatus = HandleWinCloseCall(shParamPtr);
					break;
				case "CW":  // select window
					returnStatus = HandleSelectWindowCall(shParamPtr);
					break;
				// ZW needs no work on this side and reports 0.
				case "ZW":  // window handler
					returnStatus = 0;
					break;
				case "EW":  // window title
					returnStatus = HandleWinTitleCall(shParamPtr, dataPtr);
					break;
				case "AW":  // accept window data
					returnStatus = HandleWnAcceptCall(shParamPtr, dataPtr);
					break;
				case "FW":  // accept function call
					returnStatus = HandleWinAcceptFunctionCall(shParamPtr);
					break;
				case "DW":  // display window data
					returnStatus = HandleWinDisplayCall(shParamPtr);
					break;
				case "SW":  // window scroll bar
					returnStatus = HandleWinScrollBar(shParamPtr);
					break;
				case "TW":  // toggle window
					returnStatus = HandleWinToggleCall(shParamPtr);
					break;
				case "PW":  // show window
					returnStatus = HandleWinShowWindowCall(shParamPtr);
					break;
				case "NL":  // no login
					returnStatus = HandleNoLoginCall(shParamPtr);
					break;
				case "2":  // create button bar
					returnStatus = HandleCreateButtonBarCall(shParamPtr);
					break;
				case "3":  // remove button bar
					returnStatus = HandleRemoveButtonBarCall(shParamPtr);
					break;
                case "4":  // add button
                    returnStatus = HandleAddButton(shParamPtr, dataPtr);
					break;
				case "N":  // handle Alt keys
					returnStatus = HandleAcceptKYBD(shParamPtr);
					break;
				case "HW":  // highlight window
					returnStatus = HandleHightlightWindow(shParamPtr);
					break;
				case "BW":  // window bell
					returnStatus = HandleWindowBell(shParamPtr);
					break;
				case "VR":  // view Report call
					returnStatus = HandleViewReportCall(shParamPtr);
					break;
				case "WP":  // windows print call
					returnStatus = HandleWindowsPrintCall(shParamPtr);
					break;
				case "RX":  // returns and exchanges call
					returnStatus = HandleReturnsExchangesCall(shParamPtr);
					break;
				default:
					Console.Out.WriteLine("{0} [not processed]", _activeAction);
					break;
			}

			// Status 100 means the screen model has not finished. WaitForCompletion is called
			// again until it returns some other value, and that value becomes the return code.
			while (returnStatus == 100)  // please ask again
			{
				returnStatus = _activeScreenModel.WaitForCompletion();
			}

			// The wait cursor goes on as control returns to the native side. Setting it to false
			// also posts a cursor reset to the main frame.
			UserWaitCursor = true;
			Trace(_activeAction, commonParam, _activeData, false);

			// Cleared so that no later code reuses wrappers around native pointers that belong to
			// a finished call.
			_activeData = null;
			_activeAction = null;
			return returnStatus;
		}

		/// <summary>
		/// Starts an external program named in the data buffer. The first two characters are a
		/// code. From position 2 comes either an executable or batch file name followed by its
		/// argument, or just an argument that is passed to ssshlnk.exe. Unless the code is "09",
		/// the callback blocks until the process exits.
		/// </summary>
		private int HandleReturnsExchangesCall(IntPtr shParamPtr)
		{
			ScreenHandlerParams param = new ScreenHandlerParams(shParamPtr);
			string tmpData = _activeData.Data;
			string fileName;
            string exeFile;

            bool containsExeOrBat = (tmpData.Contains(".exe") 
				|| tmpData.Contains(".EXE") || tmpData.Contains(".bat") || tmpData.Contains(".BAT"));

            if (containsExeOrBat)
            {
                // The length is the dot position plus 2, which from start index 2 covers the name
                // and its extension. For "01run.exe x" the dot is at 5, so 7 characters give
                // "run.exe", and the argument is read from index 9.
                exeFile = tmpData.Substring(2, tmpData.IndexOf('.')+2);
                fileName = tmpData.Substring(2 + exeFile.Length, 119).TrimEnd();
            }
            else
            {
                //if file name is not with exe extension, then system use file ssshlnk.
                exeFile = "ssshlnk.exe";
                fileName = tmpData.Substring(2, 107).TrimEnd();
            }

            Process exeProcess = new Process();
            exeProcess.StartInfo.Arguments = fileName;
            exeProcess.StartInfo.FileName = exeFile;

            bool returnsValue = exeProcess.Start();

            // With code "09" the program is left running and the call returns at once.
            if (returnsValue && !"09".Equals(tmpData.Substring(0, 2)))
            {
                exeProcess.WaitForExit();
            }

			// The status is set to blank whatever the process returned.
			param.Status = " ";
			return 0;
		}

		/// <summary>
		/// Both report handlers pass the report block and the data buffer to the active model and
		/// return 0.
		/// </summary>
		private int HandleViewReportCall(IntPtr shParamPtr)
		{
			ScreenHandlerReportParams reportParam = new ScreenHandlerReportParams(shParamPtr);
			_activeScreenModel.ViewReport(reportParam, _activeData);
			return 0;
		}

		private int HandleWindowsPrintCall(IntPtr shParamPtr)
		{
			ScreenHandlerReportParams reportParam = new ScreenHandlerReportParams(shParamPtr);
			_activeScreenModel.WindowsPrint(reportParam, _activeData);
			return 0;
		}

		/// <summary>
		/// An Alt-key request only gets the default success response and a cleared buffer.
		/// </summary>
		private int HandleAcceptKYBD(IntPtr shParamPtr)
		{
			ScreenHandlerParams param = new ScreenHandlerParams(shParamPtr);
			SetDefaultReponse(param, _activeData);
			return 0;
		}

		private int HandleHightlightWindow(IntPtr shParamPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(shParamPtr);
			_activeScreenModel.HighlightWindow(param);
			return 0;
		}

		private int HandleWindowBell(IntPtr shParamPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(shParamPtr);
			_activeScreenModel.BellWindow(param, _activeData);

			return 0;
		}

		/// <summary>
		/// Copies the period, date, date format and fixed rate from the open call's block into the
		/// global settings. The period and date are written only when they differ, a blank date is
		/// skipped, and the rate is written on every call.
		/// </summary>
		private void HandleLinkDatePeriodParam(IntPtr ptr)
		{
			ScreenHandlerDatePeriodParams param = new ScreenHandlerDatePeriodParams(ptr);

			if (!string.Equals(param.CurrentAP, SunSystems4Settings.SYSTEM_PERIOD.ValueString))
			{
				SunSystems4Settings.SYSTEM_PERIOD.ValueObject = param.CurrentAP;
			}

			if (!string.IsNullOrEmpty(param.TodaysDate.Trim())
				&& !string.Equals(param.TodaysDate, SunSystems4Settings.CURRENT_DATE.ValueString))
			{
				SunSystems4Settings.CURRENT_DATE.ValueObject = param.TodaysDate;
			}

            if (_dateFormatDictionary.ContainsKey(param.DateFormat))
			{
			    SunSystems4Settings.DB_DATE_FORMAT.ValueObject = _dateFormatDictionary[param.DateFormat];
			}
            
			SunSystems4Settings.EUR_RATE.ValueObject = param.FixedEurRate;
		}

		/// <summary>
		/// Copies the login fields of the open call into the settings, writing each one only when
		/// it differs from the stored value.
		/// </summary>
		private void HandleLinkLoginParam(IntPtr ptr)
		{
			ScreenHandlerLoginParams loginInfo = new ScreenHandlerLoginParams(ptr);

			if (!string.Equals(loginInfo.DatabaseCode, SunSystems4Settings.DATABASE_CODE.ValueString))
			{
				SunSystems4Settings.DATABASE_CODE.ValueObject = loginInfo.DatabaseCode;
			}

			if (!string.Equals(loginInfo.ABMarker, SunSystems4Settings.BUDGET_CODE.ValueString))
			{
				SunSystems4Settings.BUDGET_CODE.ValueObject = loginInfo.ABMarker;
			}

			if (!string.Equals(loginInfo.SystemId, SunSystems4Settings.SYSTEM_ID.ValueString))
			{
				SunSystems4Settings.SYSTEM_ID.ValueObject = loginInfo.SystemId;
			}

			if (!string.Equals(loginInfo.ABName, SunSystems4Settings.LEDGER_NAME.ValueString))
			{
				SunSystems4Settings.LEDGER_NAME.ValueObject = loginInfo.ABName;
			}
		}

		/// <summary>
		/// Copies the printer code and name into the settings, but only when they change.
		/// </summary>
		private void HandlePrinterParam(IntPtr ptr)
		{
			ScreenHandlerPrinterParams printerParam = new ScreenHandlerPrinterParams(ptr);
			if (!string.Equals(printerParam.PrinterCode, SunSystems4Settings.PRINTER_CODE.ValueString))
			{
				SunSystems4Settings.PRINTER_CODE.ValueObject = printerParam.PrinterCode;
			}
			if (!string.Equals(printerParam.PrinterName, SunSystems4Settings.PRINTER_NAME.ValueString))
			{
				SunSystems4Settings.PRINTER_NAME.ValueObject = printerParam.PrinterName;
			}
		}

		/// <summary>
		/// Copies the decimal places, the separators and the SB decimal places into the settings.
		/// FormatNumericValue and HandleOpenCall later read these values.
		/// </summary>
		private void HandleSystemParam(IntPtr ptr)
		{
			ScreenHandlerSystemParams systemParam = new ScreenHandlerSystemParams(ptr);
			if (!string.Equals(systemParam.DecimalPlaces, SunSystems4Settings.DECIMAL_PLACES.ValueString))
			{
				SunSystems4Settings.DECIMAL_PLACES.ValueObject = systemParam.DecimalPlaces;
			}
			if (!string.Equals(systemParam.DecimalSeparator, SunSystems4Settings.DECIMAL_SEPARATOR.ValueString))
			{
				SunSystems4Settings.DECIMAL_SEPARATOR.ValueObject = systemParam.DecimalSeparator;
			}
            if (!string.Equals(systemParam.ThousandSeparator, SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString))
            {
                SunSystems4Settings.THOUDSAND_SEPARATOR.ValueObject = systemParam.ThousandSeparator;
            }
            if (!string.Equals(systemParam.SBDecimalPlaces, SunSystems4Settings.SB_DECIMAL_PLACES.ValueString))
            {
                SunSystems4Settings.SB_DECIMAL_PLACES.ValueObject = systemParam.SBDecimalPlaces;
            }
		}

		/// <summary>
		/// Writes the controller's super-user flag into the native block, so data flows back to the
		/// native side here.
		/// </summary>
		private void HandleLinkPermissionParam(IntPtr ptr)
		{
			ScreenHandlerPermissionParams param = new ScreenHandlerPermissionParams(ptr);
			param.IsSuperUser = _controller.IsSuperUser;
		}

		/// <summary>
		/// Logs the action, the parameter block and the trimmed data both before and after each
		/// callback, but only when verbose logging is on.
		/// </summary>
		private void Trace(ScreenHandlerAction action, ScreenHandlerParams param, ScreenHandlerData data, bool isBegin)
		{
			if (log.IsVerboseEnabled)
			{
				if (isBegin)
				{
					log.Verbose("Before screen handler");
				}
				else
				{
					log.Verbose("After screen handler");
				}
				
				log.Verbose("SH-ACTION: " + action.Code);
				log.Verbose("SH-SCREEN-PARAMETERS: " + param);
				log.Verbose("SH-DATA: " + data.Data.TrimEnd(' '));
			}
			
		}

		/// <summary>
		/// Compiled only in DEBUG builds; in other builds the calls to it are removed.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void TraceToConsole(ScreenHandlerAction action, ScreenHandlerParams param, ScreenHandlerData data, bool isBegin)
		{
			if (isBegin)
			{
				Console.WriteLine("Before screen handler");
			}
			else
			{
				Console.WriteLine("After screen handler");
			}

			Console.WriteLine("SH-ACTION: " + action.Code);
			Console.WriteLine("SH-SCREEN-PARAMETERS: " + param);
			Console.WriteLine("SH-DATA: " + data.Data.TrimEnd(' '));
		}

		/// <summary>
		/// Handles the native open call. It reads the separators from the data, switches the
		/// back-end system, reloads the active template for that system and lets the interactive
		/// model open. It then copies the login, date, printer, system, module and permission
		/// parameters into the settings. The base language is set on the first open that carries
		/// one, message texts are reloaded when the base language changes, and the calculator
		/// format follows the separator settings once the locale is ready.
		/// </summary>
		private int HandleOpenCall(IntPtr paramPtr)
		{
			OpenScreenHandlerParameters param = new OpenScreenHandlerParameters(paramPtr);
			InitNumericSeparator();
			// A macro started from the command line takes this branch only on the first open,
			// because the flag is cleared here.
			if (_macroManager.IsMacroRunning && _macroManager.IsCommandLineStart )
			{
				_macroManager.IsCommandLineStart = false;
				// Clear the "OP" from Data to avoid choosing OP instead of SS.
				_activeData.ClearData();
			}

			// A Closed state becomes Open. A close that is already pending is kept, so the next
			// accept can act on it.
			if (_closedownState == ClosedownState.Closed)
			{
				_closedownState = ClosedownState.Open;
			}

			CurrentBackendSystem = param.SelectionCode;
            // The fore-module setting changes only for systems other than "SS". The menu template
            // call sets it back to "SS".
            if (CurrentBackendSystem != "SS")
            {
				SunSystems4Settings.CURRENT_FORE_MODULE.ValueObject
					= Sun4SystemCodeMapper.GetForeModuleCode(CurrentBackendSystem);
            }

            // A template whose code does not contain the new system code is replaced by the same
            // template under the new prefix: "SSAB12" with system "SF" becomes "SFAB12".
            bool needReloadActiveTemplate = (_activeTemplate != null &&
                _activeTemplate.Code != null &&
                !_activeTemplate.Code.Contains(_currentBackendSystem));
            if (needReloadActiveTemplate)
            {
                string templateCode = _currentBackendSystem + _activeTemplate.Code.Substring(2);
                Template t = GetTemplate(templateCode);
                _activeTemplate = t;
            }

            int returnStatus =_interactiveScreenModel.Open(param, _activeData);

            // The buffer is cleared after the interactive model's open. The link helpers that
            // follow read only the parameter block.
            SetDefaultReponse(param, _activeData);
            HandleLinkLoginParam(paramPtr);
            HandleLinkDatePeriodParam(paramPtr);
            HandlePrinterParam(paramPtr);
            HandleSystemParam(paramPtr);
            HandleLinkSystemTable(param);
            HandleLinkPermissionParam(paramPtr);
			
            if (_isMultiLingual != param.LinkMultiLingual)
            {
                _isMultiLingual = param.LinkMultiLingual;
            }

			// Base language code = 0
            if (_currentBaseLanguage == 0 && param.LinkBaseLanguage > 0)
			{
				// First open that carries a base language: it is stored and passed to the
				// controller, the language messages are loaded, and the response table is reloaded
				// when the operator language differs from the one already loaded.
				_currentBaseLanguage = param.LinkBaseLanguage;

                SetBaseLanguage(_currentBaseLanguage);

				LoadMessageFilesByLanguage(param);

				if (_currentOpLanguage != _controller.OperatorLanguageCode)
				{
					_currentOpLanguage = _controller.OperatorLanguageCode;

					LoadResponseTable(_currentOpLanguage);
				}
			}
			//The given base language code is not the same as the loaded one.
			else if (_currentBaseLanguage != param.LinkBaseLanguage)
			{
				// A later open with a different base language reloads only the message texts;
				// _currentBaseLanguage keeps its first value.
				LoadMessageFilesByLanguage(param);
			}

			// Until the locale is initialised, the calculator's format is left unchanged.
			if (_isLocaleInitialized)
			{
                NumberFormatInfo nuInfo = CalculatorController.GetInstance().NumberFormatInfo;

                // The format is rebuilt from the current UI culture only when a calculator
                // separator differs from the settings. A setting that is empty keeps the culture's
                // own separator.
                if (nuInfo.NumberDecimalSeparator != SunSystems4Settings.DECIMAL_SEPARATOR.ValueString
                    || nuInfo.NumberGroupSeparator != SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString)
                {
                    string cultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
                    System.Globalization.CultureInfo settingsCultureInfo = new System.Globalization.CultureInfo(cultureName);
                    bool isNeedUpdate = false;

                    if (string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_SEPARATOR.ValueString))
                    {
                        log.Debug("The NumberDecimalSeparator is null or empty.");
                    }
                    else
                    {
                        log.Debug("Update NumberDecimalSeparator as " + SunSystems4Settings.DECIMAL_SEPARATOR.ValueString);
                        settingsCultureInfo.NumberFormat.NumberDecimalSeparator = SunSystems4Settings.DECIMAL_SEPARATOR.ValueString;
                        isNeedUpdate = true;
                    }

                    if (string.IsNullOrEmpty(SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString))
                    {
                        log.Debug("The NumberGroupSeparator is null or empty.");
                    }
                    else
                    {
                        log.Debug("Update NumberGroupSeparator as " + SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString);
                        
                        NumberFormatInfo nf = settingsCultureInfo.NumberFormat;

                        // The group separator is set through the shared converter rather than by
                        // direct assignment, just as in FormatNumericValue.
                        NumericFormatter.ConvertNumberGroupSeparator(ref nf, SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString);

                        isNeedUpdate = true;
                    }

                    if (isNeedUpdate)
                    {
                        CalculatorController.GetInstance().NumberFormatInfo = settingsCultureInfo.NumberFormat;
                    }
                    else
                    {
                        log.Debug("Not update number format info for calculator");
                    }

                }
			}
			// Runs once per instance, on the first open call.
			if (!_isLoaded)
			{
				_isLoaded = true;

				// init some settings for macro running
				if (_macroManager.IsMacroRunning)
				{
					// If the macro's language code fails the check, the macro is stopped and a
					// warning is shown without blocking this thread.
					bool isSuccessful = _macroManager.CheckMacroLanguageCode(_macroManager.ActiveMacro);

					if (!isSuccessful)
					{
						//Stop macro running.
						_macroManager.ActiveMacro.IsRunning = false; 

						string msg = _macroManager.GetLanguageCodeErrorMessage(_macroManager.ActiveMacro.LanguageCode);

						MessageReporter msgReporter = new MessageReporter(this, msg, "W", "3", "");
						msgReporter.ShowAsyncMessage();
					}
				}
			}

			return returnStatus;
		}

		/// <summary>
		/// Registers licensed modules from the open call's status fields, but only until the menu
		/// manager reports the modules as loaded, after which it returns at once. The SB module
		/// string must be exactly 5 characters: characters 0–1, 2 and 3–4 each enable a module when
		/// non-blank, so "AB C " adds SO and PO but not IC.
		/// </summary>
		private void HandleLinkSystemTable(OpenScreenHandlerParameters param)
		{
			if (MenuManager.IsSerialModulesLoaded())
			{
				return;
			}

			if (!string.IsNullOrEmpty(param.LinkSAStatus.Trim()) && !string.IsNullOrEmpty(param.LinkSAModules.Trim()))
			{
				MenuManager.AddSerialModule("LA");
			}

			if (!string.IsNullOrEmpty(param.LinkSFStatus.Trim()))
			{
				MenuManager.AddSerialModule("AR");
			}

			if (!string.IsNullOrEmpty(param.LinkSCStatus.Trim()))
			{
				MenuManager.AddSerialModule("CO");
			}

			if (!string.IsNullOrEmpty(param.LinkMMStatus.Trim()))
			{
				MenuManager.AddSerialModule("MM");
			}

			if (!string.IsNullOrEmpty(param.LinkSBStatus.Trim()) && param.LinkSBModules.Length == 5)
			{
				string soCode = param.LinkSBModules.Substring(0, 2);
				if (!string.IsNullOrEmpty(soCode.Trim()))
				{
					MenuManager.AddSerialModule("SO");
				}

				string icCode = param.LinkSBModules.Substring(2, 1);
				if (!string.IsNullOrEmpty(icCode.Trim()))
				{
					MenuManager.AddSerialModule("IC");
				}

				string poCode = param.LinkSBModules.Substring(3, 2);
				if (!string.IsNullOrEmpty(poCode.Trim()))
				{
					MenuManager.AddSerialModule("PO");
				}
			}

			if (MenuManager.IsSerialModulesLoaded())
			{
				MenuManager.CompleteLoadSerialModules();
			}
		}

		/// <summary>
		/// Reads nine messages in the base language into the open call's response fields. It then
		/// reads message 57 in the operator language, or in the base language when the operator
		/// code is "0", and uses it for the date separator.
		/// </summary>
		private void LoadMessageFilesByLanguage(OpenScreenHandlerParameters param)
		{
			byte[] messageData;

			//messaqge 56.
			_files.MessageFile.GetFullMessage("SS", "56",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses56 = _encoding.GetString(messageData);

			//message 57.
			_files.MessageFile.GetFullMessage("SS", "57", 
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses57 = _encoding.GetString(messageData);

			//message 449.
			_files.MessageFile.GetFullMessage("SS", "449",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses449 = _encoding.GetString(messageData);

			//message 664.
			_files.MessageFile.GetFullMessage("SS", "664",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses664 = _encoding.GetString(messageData);

			//message 394.
			_files.MessageFile.GetFullMessage("SS", "394",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses394 = _encoding.GetString(messageData);

			//message 665.
			_files.MessageFile.GetFullMessage("SS", "665",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses665 = _encoding.GetString(messageData);

			//message 679.
			_files.MessageFile.GetFullMessage("SS", "679",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses679 = _encoding.GetString(messageData);

			//message 1030.
			_files.MessageFile.GetFullMessage("SS", "1030",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses1030 = _encoding.GetString(messageData);

			//message 1069.
			_files.MessageFile.GetFullMessage("SS", "1069",
				param.LinkBaseLanguage.ToString(), false, _encoding,
				out messageData);
			param.LinkBaseResponses1069 = _encoding.GetString(messageData);


            // language code.
            string langCode = param.LinkOpLanguage.ToString();
            if (langCode.Equals("0"))
            {
                langCode = param.LinkBaseLanguage.ToString();
            }
            _files.MessageFile.GetFullMessage("SS", "57",
                langCode, false, _encoding, out messageData);

            // date separator.
            string dateFormat = _encoding.GetString(messageData).Substring(9, 1);
            if (!string.Equals(dateFormat, SunSystems4Settings.DATE_SEPARATOR.ValueString))
            {
                SunSystems4Settings.DATE_SEPARATOR.ValueObject = dateFormat;
            }
		}

		/// <summary>
		/// Only the first base language reaches the controller; once the controller's code is
		/// non-zero, later calls do nothing. The call blocks in WaitLocaleInitial before marking
		/// the locale ready.
		/// </summary>
		private void SetBaseLanguage(int currentBaseLanguage)
		{
			if (currentBaseLanguage > 0 && _controller.BaseLanguageCode == 0)
			{
				_controller.BaseLanguageCode = (short)currentBaseLanguage;
				_controller.CompleteBaseLanguageRetrievement();	
				_controller.WaitLocaleInitial();
				_isLocaleInitialized = true;
			}
		}

		/// <summary>
		/// A blank separator in the data means no thousands grouping, and '.' as the decimal
		/// separator.
		/// </summary>
		private void InitNumericSeparator()
		{
			if (_activeData.ThousandSeparator == ' ')
			{
				_isThousandSeparator = false;
			}
			else
			{
				_isThousandSeparator = true;
			}

			if (_activeData.DecimalSeparator == ' ')
			{
				DecimalSeparator = '.';
			}
			else
			{
				DecimalSeparator = _activeData.DecimalSeparator;
			}
		}

		/// <summary>
		/// Loads one-character responses from fixed positions. Bytes 0, 1, 52 and 53 of message 56
		/// give yes, no, main and exit, and byte 20 of messages 587 and 605 gives page down and
		/// page up. A language code of 0 or less loads nothing.
		/// </summary>
		private void LoadResponseTable(int langCode)
		{
			if (langCode > 0)
			{
				byte[] message56;//the application responses to each host system message.
				_files.MessageFile.GetFullMessage("SS", "56", langCode.ToString(), false, 
					_encoding, out message56);

				byte[] message587;//message 587: user prompts common to a majority of screens.

				byte[] message605;//message 605: standard definitions.

				BaseResponseTable.Yes = _encoding.GetString(message56, 0, 1);
				BaseResponseTable.No = _encoding.GetString(message56, 1, 1);
				BaseResponseTable.Main = _encoding.GetString(message56, 52, 1);
				BaseResponseTable.Exit = _encoding.GetString(message56, 53, 1);

				_files.MessageFile.GetFullMessage("SS", "587", langCode.ToString(), false, 
					_encoding, out message587);
                ResponsesTable.PageDown = message587[20];

				_files.MessageFile.GetFullMessage("SS", "605", langCode.ToString(), false,
                    _encoding, out message605);
                ResponsesTable.PageUp = message605[20];
			}
		}

		public bool IsMultiLingual 
		{
			get {	return _isMultiLingual;	}
		}

		/// <summary>
		/// Handles the native close. It finishes macro recording and logging, exits the active
		/// screen model, and then signals the event that Close waits on.
		/// </summary>
		private int HandleCloseCall(IntPtr paramPtr)
		{
			OpenScreenHandlerParameters param = new OpenScreenHandlerParameters(paramPtr);
			_macroManager.EndRecording();
			_macroManager.WriteMacroLog();
			int returnStatus = _activeScreenModel.Exit();

			_sunSystemsClosedEvent.Set();

			// When Close asked for the whole application, the frame is already closing. Otherwise
			// the frame's exit is posted to the UI thread.
			if (_closedownState != ClosedownState.CloseApplication)
			{
				_controller.UISyncContext.Post((a) => ((LansaRio.Common.GUI.Application.AbstractApplicationForm)MainFrame).Exit(), null);
			}

        	_closedownState = ClosedownState.Closed;

			//block at exit point so that one thread runs at a time
			MainFrame.WaitForExit();
			return returnStatus;
		}

		private int HandleSelectWindowCall(IntPtr shParamPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(shParamPtr);
			int rc = _interactiveScreenModel.SelectWindow(param);
			return rc;
		}

		private int HandleAmendQueryCall(IntPtr paramPtr)
		{
			ScreenHandlerQueryParams param = new ScreenHandlerQueryParams(paramPtr);
			_activeScreenModel.AmendQuery(param, _activeData);
			return 0;
		}

		/// <summary>
		/// Caches the field parameters last written to a native block, so they can be put back
		/// after calls that reuse that block.
		/// </summary>
		private void BackupFieldParameters(FieldScreenHandlerParameters fp)
		{
			_lastDisplay = fp.FieldDisplay;
			_lastFieldNum = fp.FieldNumber;
			_lastFieldLen = fp.FieldLength;
			_lastType = fp.FieldType;
			_lastJust = fp.Justification;
		}

		private void RestoreFieldParameters(FieldScreenHandlerParameters fp)
		{
			fp.FieldDisplay = _lastDisplay;
			fp.FieldNumber = _lastFieldNum;
			fp.FieldLength = _lastFieldLen;
			fp.FieldType = _lastType;
			fp.Justification = _lastJust;
		}

		/// <summary>
		/// Reads a message's text into the data buffer. The buffer is cleared first, so a failed
		/// lookup leaves it empty. For every message except 2021, the cached field parameters are
		/// written back into the block.
		/// </summary>
		private int HandleReadMessageCall(IntPtr paramPtr)
		{
			MessageScreenHandlerParameters msgParams = new MessageScreenHandlerParameters(paramPtr);

			string msg = GetMessage(msgParams);

			//There was one issue with C39 SD#: F135445. The core team updated
			//the data because message 2021 is an ask user message. It's better
			//to clear data in advance, or else the value may not be updated.
			_activeData.ClearData();

			if (msg != null)
			{
				_activeData.Data = msg;
				_interactiveScreenModel.UpdateParameters(msgParams, true);
				msgParams.SetSuccessStatus();
			}

			if (msgParams.MessageNumber != 2021)
			{
				RestoreFieldParameters(msgParams);
			}
			return 0;
		}

		/// <summary>
		/// Message system "S", or a number below 200, reads from the "SS" file; anything else reads
		/// from the active back end. The language is the operator language, else the base language,
		/// else "01", padded to two digits, so 3 gives "03". A failed lookup sets error status and
		/// field number 0.
		/// </summary>
		private string GetMessage(MessageScreenHandlerParameters param)
		{
			string system;

			if (param.MessageSystem.Equals("S") || param.MessageNumber < 200)
				system = "SS";
			else
				system = _currentBackendSystem;  //For message system == Blank, it could be SA, SF, SO, SB, SB or SB.
                                  // We should use the active one.
			param.MessageSystem = " ";

			string languageCode = "01";
			if (param.LinkOpLanguage > 0)
			{
				languageCode = String.Format(LANGUAGE_CODE_FORMAT, param.LinkOpLanguage);
			}
			else if (param.LinkBaseLanguage > 0)
			{
				languageCode = String.Format(LANGUAGE_CODE_FORMAT, param.LinkBaseLanguage);
			}
			byte[] bytes; 
			bool result = _files.MessageFile.GetFullMessage(system,
				param.MessageNumber.ToString(), languageCode, false, _encoding,
				out bytes);
			if (!result)
			{
				param.SetErrorStatus();
				param.MsgFieldNumber = 0;
			}

			string msg = _encoding.GetString(bytes);
			return msg;
		}

		/// <summary>
		/// Switches the screen model by template ID: "SG01" selects the date screen, "MM01" the
		/// menu, "000000" closes a function without loading any template, and any other ID selects
		/// the interactive model. The template is then loaded under the system prefix and the
		/// model's template call is made. Finally the data buffer is replaced by the full template
		/// ID.
		/// </summary>
		private int HandleTemplateCall(IntPtr paramPtr)
		{
			TemplateScreenHandlerParameters param = new TemplateScreenHandlerParameters(paramPtr);
			param.ClearCobolRecordData();
            string templateID = _currentBackendSystem + param.TemplateID;

			// When leaving a non-menu screen, its model is reset before another model is chosen.
			if (!_isMenuActive)
			{
				_activeScreenModel.Reset();
			}

			if (param.TemplateID.Equals("SG01"))    //date screen
			{
				_activeScreenModel = _dateTimeScreenModel;
				_isMenuActive = false;
			}
			else if (param.TemplateID.Equals("MM01"))     //menu screen
			{
				// This check must be right before _isMenuActive = true
                if ((!_isMenuActive && _activeScreenModel != null)
					|| _closedownState == ClosedownState.CloseFunction)
				{
					// Returning to the menu from a function, or with a function close pending,
					// closes the current model under the CloseFunction state and then sets the
					// state back to Open.
					_closedownState = ClosedownState.CloseFunction;
                    _activeScreenModel.Close();
					_closedownState = ClosedownState.Open;
				}

				_isMenuActive = true;
				_activeScreenModel = _menuScreenModel;

                if (this.CurrentBackendSystem == "SS")   //no log in, should reset the environment.
                {
					SunSystems4Settings.CURRENT_FORE_MODULE.ValueObject = "SS";
                }
			}
			else if (param.TemplateID.Equals("000000"))
			{
				// "000000" closes a non-menu screen and returns early, without raising
				// TemplateChanged or loading a template.
				if (!this.IsMenuActive)
				{
                    _activeScreenModel.Close();
					this.IsMenuActive = true;
				}
				return 0;
			}
			else
			{
				// While the application is closing, the interactive model is not selected again,
				// so the current model stays active.
				_isMenuActive = false;
				if (_closedownState != ClosedownState.CloseApplication)
				{
					_activeScreenModel = _interactiveScreenModel;
				}
			}

            if (_templateChanged != null)
			{
				_templateChanged(this, EventArgs.Empty);
			}		

			// The template is fetched through the cache and the secondary template is dropped, so
			// ActiveTemplate now returns this template.
			_activeTemplate = GetTemplate(templateID);
			_activeTemplate.ClearRemovedActions();

			_secondaryTemplate = null;

			int rc = _activeScreenModel.Template(param, _activeData);
			_activeData.ClearData();

			// The native side gets the system-prefixed ID back in the buffer, for example
			// "SSMM01".
			_activeData.Data = templateID;
			
			FieldScreenHandlerParameters fp = new FieldScreenHandlerParameters(paramPtr);
			// Fills the block from the last cached field number, looked up in window 0 of the new
			// template.
			SetNextFieldParameters(fp, _lastFieldNum);
			param.SetSuccessStatus();

			BackupFieldParameters(fp);
			return rc;
		}

		/// <summary>
		/// Looks up the field in window 0 of _activeTemplate, not the secondary template. If there
		/// is no template, window or field, it writes length 0 and "0" codes.
		/// </summary>
		public void SetNextFieldParameters(FieldScreenHandlerParameters fsp, int nextFieldNum)
		{
			fsp.FieldNumber = nextFieldNum;
			FieldParameters fp = null;
			if (_activeTemplate != null && _activeTemplate.GetWindowContents(0) != null)
			{
				Window window = _activeTemplate.GetWindowContents(0);
				fp = window.GetFieldParams(nextFieldNum);
			}

			if (fp != null)
			{
				fsp.FieldLength = fp.Size;
				fsp.FieldType = fp.Type.ToString();
				fsp.Justification = fp.Justification.ToString();
				fsp.FieldDisplay = fp.DisplayMode.ToString();
			}
			else
			{
				fsp.FieldLength = 0;
				fsp.FieldType = "0";
				fsp.Justification = "0";
				fsp.FieldDisplay = "0";
			}
		}

		/// <summary>
		/// Returns a cached template or builds a new one. A template with an empty code is not
		/// cached, so it is rebuilt on every request. Each newly built template writes its local
		/// actions into the latest accept block, at index code minus 1.
		/// </summary>
		public Template GetTemplate(string templateName)
		{
			Template template;
			if (!_templates.TryGetValue(templateName, out template))
			{
				template = new Template(_files, templateName, _controller.LanguageCode, System.Text.Encoding.Default);
				if ( !string.IsNullOrEmpty(template.Code) )
				{
					_templates[templateName] = template;

                    TemplateFunctions[templateName] = CurrentFunction;
				}

				if (_activeAcceptParams != null)
				{
					foreach (Template.LocalAction action in template.LocalActions)
					{
                        _activeAcceptParams.SetLocalActions(action.Code - 1, action.Keys);
					}
				}
			}

			return template;
		}

		/// <summary>
		/// For a window other than 0 that has no field parameters in an "SF" template, the same
		/// window is taken from the "SA" template with the same suffix and added to the SF
		/// template. For example, window 3 of "SFAB12" is read from "SAAB12".
		/// </summary>
		public Window GetWindow(string templateName, int windowNr)
		{
			Template template = GetTemplate(templateName);
			Window window = template.GetWindowContents(windowNr);
			if (!window.ContainsFieldParams && windowNr != 0)
			{
				string companyMarker = template.Code.Substring(0, 2);
				string templateSuffix = template.Code.Substring(2);
				if ("SF".Equals(companyMarker.ToUpper()))
				{
					string sAtemplateName = "SA" + templateSuffix;
					Template sATemplate = GetTemplate(sAtemplateName);
					window = sATemplate.GetWindowContents(windowNr);
					if (window != null)
					{
						template.AddWindow(window);
					}
				}
			}
			return window;
		}

		/// <summary>
		/// Add and remove are synchronized. HandleTemplateCall raises the event on the callback
		/// thread before it loads the new template.
		/// </summary>
		public event EventHandler TemplateChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_templateChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
					_templateChanged -= value;
			}
		}

		public bool IsMenuActive
		{
			get {	return _isMenuActive;	}
			set	{	_isMenuActive = value;	}
		}

		/// <summary>
		/// Loads a secondary template from the first four ID characters. It overrides the active
		/// template until the next template call.
		/// </summary>
		private int HandleDisplayTemplateCall(IntPtr paramPtr)
		{
			TemplateScreenHandlerParameters param = new TemplateScreenHandlerParameters(paramPtr);
            string templateID = _currentBackendSystem + param.TemplateID.Substring(0, 4);

			_secondaryTemplate = GetTemplate(templateID);

			int rc = _activeScreenModel.DisplayTemplate(param, _activeData);

			FieldScreenHandlerParameters fp = new FieldScreenHandlerParameters(paramPtr);
			SetNextFieldParameters(fp, _lastFieldNum);
		
			SetDefaultReponse(param, _activeData);
			BackupFieldParameters(fp);
			return rc;
		}

		/// <summary>
		/// Sets or clears the secondary template; a missing ID, or a template with an empty code,
		/// clears it. The cached field is pushed to the interactive model only for field numbers up
		/// to 150.
		/// </summary>
		private int HandleLoadParamsCall(IntPtr paramPtr)
		{
			TemplateScreenHandlerParameters tp = new TemplateScreenHandlerParameters(paramPtr);
			FieldScreenHandlerParameters fp = new FieldScreenHandlerParameters(paramPtr);

			string templateID = tp.TemplateID;
			Template templ = null;
			if (!string.IsNullOrEmpty(templateID))
			{
                templateID = _currentBackendSystem + templateID.Substring(0, 4);
				templ = GetTemplate(templateID);
				if (string.IsNullOrEmpty(templ.Code))
				{
					templ = null;
				}
				else
				{
					templ.ClearRemovedActions();
				}
			}
			_secondaryTemplate = templ;
			if (_lastFieldNum <= 150)
			{
				fp.FieldNumber = _lastFieldNum;
				_interactiveScreenModel.UpdateParameters(fp, false);
			}
			tp.SetSuccessStatus();
			
			return 0;
		}

		/// <summary>
		/// Field 0 means a status-bar message taken from the buffer. Any other field goes to the
		/// active model, and its parameters are cached.
		/// </summary>
		private int HandleDisplayCall(IntPtr paramPtr)
		{
			FieldScreenHandlerParameters param = new FieldScreenHandlerParameters(paramPtr);
			int rc = 0;
			if (param.FieldNumber == 0)
			{
				string msg = _activeData.Data.TrimEnd();

				IsMessageShown = true;
				UpdateStatusBarMessage(msg);
				if (_macroManager.IsLogging)
				{
					_macroManager.ActiveLog.AddMessageLog(msg, param.Status);
				}
				
				//GC# 38014,after we show dispaly number 0 message to screen,
            	//we should restore the field parameters,otherwise the param.FieldType's 
            	//original value will be 8,which may caused NULLPointerException in window interactivescreenmodel     
            	RestoreFieldParameters(new FieldScreenHandlerParameters(paramPtr));       		
			}
			else
			{
				rc = _activeScreenModel.Display(param, _activeData);
				BackupFieldParameters(param);
				param.LastFieldValid = " ";
			}
			param.SetSuccessStatus();
			return rc;
		}

		/// <summary>
		/// Records the accepted field and its block, then lets a pending closedown take effect. A
		/// closing screen node is cleared and turns a CloseFunction state back to Open. Any other
		/// state that is not Open answers the accept without asking the user. Any exception is
		/// shown and turned into error status with a return of 0.
		/// </summary>
		private int HandleAcceptCall(IntPtr paramPtr)
		{
			FieldScreenHandlerParameters param = new FieldScreenHandlerParameters(paramPtr);
			try
			{
				_acceptField = param.FieldNumber;

				_activeAcceptParams = param;
				if (ScreenNode != null && ScreenNode.IsClosing)
				{
					ScreenNode.IsClosing = false;
					if (_closedownState == ClosedownState.CloseFunction)
					{
						_closedownState = ClosedownState.Open;
					}
				}
				else if (_closedownState != ClosedownState.Open)
				{
					// The accept is answered from the close state; for example, the selection
					// field gets the main or exit response.
					HandleAcceptInCloseMode();
					return 0;
				}

				param.LastFieldValid = " ";
				int rc = _activeScreenModel.Accept(param, _activeData);
				BackupFieldParameters(param);
				return rc;
			}
			catch (Exception e)
			{
				ErrorReporter.ShowError(e);
				param.SetErrorStatus();
				return 0;
			}
		}		

		private int HandleParametersCall(IntPtr paramPtr)
		{
			FieldScreenHandlerParameters param = new FieldScreenHandlerParameters(paramPtr);
			return _activeScreenModel.SetupAdjustableFieldParameters(param);
		}

		private int HandleClearCall(IntPtr paramPtr)
		{
			FieldScreenHandlerParameters param = new FieldScreenHandlerParameters(paramPtr);
			int rc = _activeScreenModel.Clear(param, _activeData);
			BackupFieldParameters(param);
			return rc;
		}

		/// <summary>
		/// Looks up a message and shows it as a dialog, as status-bar text, or as a field value.
		/// Content longer than 10 bytes is split up: byte 4 is the severity, byte 6 the buttons
		/// flag, bytes 7–9 the buttons, and the text starts at byte 10. When both the severity and
		/// the buttons flag are non-blank, a dialog is shown and its answer becomes the status.
		/// </summary>
		private int HandleMessageCall(IntPtr paramPtr)
		{
			MessageScreenHandlerParameters param = new MessageScreenHandlerParameters(paramPtr);
			param.SetSuccessStatus();

			string msg;
			string msgSeverity = " ";
			string msgButtonsFlag = " ";
			string msgButtons = "   ";

			_lastMessageNum = param.MessageNumber;

			// Message 0 clears the message and resets the interactive model's last field number.
			if (param.MessageNumber == 0)
			{
				msg = string.Empty;
                _interactiveScreenModel.LastFieldNumber = 0;
			}
			else
			{
				string system = _currentBackendSystem;
				if (param.MessageSystem.Equals("S") || param.MessageNumber < 200)
					system = "SS";

				byte[] messageContent;
				bool result = _files.MessageFile.GetMessage(system, param.MessageNumber.ToString(),
					_controller.LanguageCode, true, _encoding, out messageContent);
				if (!result)
				{
					param.MsgFieldNumber = 0;
					param.SetErrorStatus();
				}

				msg = _encoding.GetString(messageContent);
				if (msg == null) //No message content found.
				{
					if (param.MsgFieldNumber == 0)
					{
						msg = string.Format("{0:0000}", param.MessageNumber);
					}
					else
					{
						msg = string.Empty;
					}
				} 
                else if (messageContent.Length > 10)
				{
					byte[] bytes = _encoding.GetBytes(msg);
					int msgLength = bytes.Length;
					msgSeverity = _encoding.GetString(bytes, 4, 1);
					_encoding.GetString(bytes, 5, 1);

					msgButtonsFlag = _encoding.GetString(bytes, 6, 1);
					msgButtons = _encoding.GetString(bytes, 7, 3);

					// The text is everything after the 10-byte header, with trailing spaces
					// trimmed; a 30-byte message gives 20 bytes of text.
					msg = _encoding.GetString(bytes, 10, (msgLength - 10)).TrimEnd();

					_interactiveScreenModel.ResetIsEmptyParameters();

					//To solve bug SG DOTNET-968, 
					//layout forcefully if needed when this window is created.

					if (_interactiveScreenModel.ActiveWindow != null
						&& _interactiveScreenModel.ActiveWindow.ContentPanel != null)
					{
						_interactiveScreenModel.ActiveWindow.ContentPanel.LayoutIfNeeded();
					}
				}
				param.MessageSystem = string.Empty;
			}

			if (msgSeverity != " " && msgButtonsFlag != " ")
			{
                //GC# 41831
                if (_interactiveScreenModel.ActiveWindow != null
                    && !_interactiveScreenModel.ActiveWindow.IsScreenCreated)
                {
                    _interactiveScreenModel.ActiveWindow.CreateScreen();
                    _interactiveScreenModel.ActiveWindow.IsScreenCreated = true;
                }

                string response = ShowMessageDialog(msg, msgButtonsFlag, msgButtons, msgSeverity);
				param.Status = response;
			}
			else
			{
				// With no target field, the text goes to the status bar. The exception is the date
				// screen once the date is set, where a non-empty message is shown as a dialog
				// instead.
				if (param.MsgFieldNumber == 0)
				{
					//Fix GC# 75325, on standard SunSystems system 'No Message to Report' should be displayed in the status bar instead of being under the menu.
					if (ActiveTemplate != null && "SSSG01".Equals(ActiveTemplate.Code)
						&& !string.IsNullOrEmpty(SunSystems4Settings.CURRENT_DATE.ValueString))
					{
						if (!string.IsNullOrEmpty(msg))
						{
							ShowMessageDialog(msg, "W", "5", "");
						}
					}
					else
					{
						if (string.IsNullOrEmpty(msg))
						{
							IsMessageShown = false;
						}
						else
						{
							IsMessageShown = true;
						}
						UpdateStatusBarMessage(msg);
					}
					
					if (_macroManager.IsMacroRunning)
					{
						// In order to let macro wait until field value is validated.
						_macroManager.IsVaildFieldCommand = false;
					}
				}
				else if (!string.IsNullOrEmpty(msg))
				{
					// With a target field, a non-empty message is written into that field.
					_interactiveScreenModel.DisplayFieldValue(param.FieldNumber, msg);
                    _interactiveScreenModel.LastFieldNumber = 0;
				}
			}

			if (_macroManager.IsLogging)
			{
				_macroManager.ActiveLog.AddMessageLog(msg, param.Status);
			}

			// Field parameters are put back into the block after every message call.
			RestoreFieldParameters(new FieldScreenHandlerParameters(paramPtr));
			return 0;
		}

		/// <summary>
		/// Shows a modal message and returns its result in upper case, or null when no result is
		/// set.
		/// </summary>
		public string ShowMessageDialog(string msg, string severityChar, string responses, string holdType)
		{
			MessageReporter messager = new MessageReporter(this, msg, severityChar, responses, holdType);
			messager.ShowMessage();
			string returnCode = messager.ResultStatus;

			//Exit function is not case sequence
			if (returnCode != null)
			{
				returnCode = returnCode.ToUpper();
			}

			return returnCode;
		}

		public int LastMessageNum 
		{
			get {	return _lastMessageNum;	}
		}

		public Dorveren.SunSystems.App.UI.MainFrame MainFrame
		{
			get { return _controller.MainFrame; }
		}

		// invoked by message reporting function to send change to GUI thread
		public void UpdateStatusBarMessage(string msg)
		{
			// Writes the text directly to the status bar, and does nothing when there is no frame
			// or status bar.
			if (MainFrame != null)
			{
				if (MainFrame.StatusBar != null)
				{
					MainFrame.StatusBar.StatusMessage = msg;
				}
			}
		}

		public SynchronizationContext UISyncContext
		{
			get { return _controller.UISyncContext; }
		}

		/// <summary>
		/// The active model validates the selection, and then the cached field parameters go back
		/// into the block.
		/// </summary>
		private int HandleSelectionCall(IntPtr paramPtr)
		{
			ScreenHandlerParams param = new ScreenHandlerParams(paramPtr);
			int rc = _activeScreenModel.ValidateSelection(_activeData, param);
			RestoreFieldParameters(new FieldScreenHandlerParameters(paramPtr));
			return rc;
		}

		/// <summary>
		/// Formats numeric fields (type "9") into the buffer and cuts them from the left to the
		/// field length; other types give an empty string. If any cut character is not blank, error
		/// status is set. For example, with length 6, "12345.67" loses "12" and becomes "345.67"
		/// with an error.
		/// </summary>
		private int HandleFormatCall(IntPtr paramPtr)
		{
			FieldScreenHandlerParameters param = new FieldScreenHandlerParameters(paramPtr);
			string formatedData = string.Empty;
		
			if (param.FieldType == "9")
			{
                formatedData = FormatNumericValue(param, _activeData);
			}

			param.SetSuccessStatus();

			if (formatedData.Length > param.FieldLength)
			{
				int leftpos = formatedData.Length - param.FieldLength;
				string sign = formatedData.Substring(0, leftpos);
				formatedData = formatedData.Substring(leftpos);
				if (!string.IsNullOrEmpty(sign.Trim()))
				{
					param.SetErrorStatus();
				}
			}

			_interactiveScreenModel.UpdateParameters(param, false);
			_activeData.Data = formatedData;

			return 0;
		}

		/// <summary>
		/// The active model deletes the action, and then the cached field parameters are restored.
		/// </summary>
		private int HandleDeleteActionCall(IntPtr paramPtr)
		{
			ScreenHandlerParams param = new ScreenHandlerParams(paramPtr);
			int rc = _activeScreenModel.DeleteAction(param);
			RestoreFieldParameters(new FieldScreenHandlerParameters(paramPtr));
			return rc;
		}

		private int HandleScrollCall(IntPtr paramPtr)
		{
			ScrollScreenHandlerParams param = new ScrollScreenHandlerParams(paramPtr);
			return _activeScreenModel.Scroll(param);
		}

		private int HandleKeyBMessageCall(IntPtr ptr)
		{
			MessageScreenHandlerParameters param = new MessageScreenHandlerParameters(ptr);
			HoldMessage newMsgData = new HoldMessage(_activeData.Data);
			newMsgData.MessageType = "K";
			ProcessHoldMessage(newMsgData, param);

			return 0;
		}

		/// <summary>
		/// A hold message is shown with type "H". Message 2021 is shown as "K", and its own type is
		/// set back on the message object afterwards.
		/// </summary>
		private int HandleHoldMessageCall(IntPtr ptr)
		{
			MessageScreenHandlerParameters param = new MessageScreenHandlerParameters(ptr);
			HoldMessage msgData = new HoldMessage(_activeData.Data);
			string savedHoldType = string.Empty;

			//Ask user messages are displayed as 'K' instead of 'H'.
            if (param.MessageNumber == 2021)
            {
                savedHoldType = msgData.MessageType;
                msgData.MessageType = "K";
            }
            else
            {
                msgData.MessageType = "H";
            }

			ProcessHoldMessage(msgData, param);

			if (param.MessageNumber == 2021)
			{
				msgData.MessageType = savedHoldType;
			}

			return 0;
		}

		/// <summary>
		/// Shows a hold message as a dialog and puts the answer into the block's status. A running
		/// macro is told to wait for field validation, and macro logging records the trimmed text.
		/// </summary>
		private void ProcessHoldMessage(HoldMessage msgData, MessageScreenHandlerParameters param)
		{
			//To solve bug SG DOTNET-968, 
			//layout forcefully if needed when this window is created.

			if (_interactiveScreenModel.ActiveWindow != null
				&& _interactiveScreenModel.ActiveWindow.IsScreenCreated
				&& _interactiveScreenModel.ActiveWindow.ContentPanel != null)
			{
				_interactiveScreenModel.ActiveWindow.ContentPanel.LayoutIfNeeded();
			}
			IsMessageShown = true;
			param.Status = ShowMessageDialog(msgData.Text, msgData.Severity, msgData.ButtonsValue, msgData.MessageType);

			if (_macroManager.IsMacroRunning)
			{
				// In order to let macro wait until field value is validated.
				_macroManager.IsVaildFieldCommand = false;
			}

			if (_macroManager.IsLogging)
			{
				_macroManager.ActiveLog.AddMessageLog(msgData.Text.Trim(), param.Status);
			}
		}

		/// <summary>
		/// Windows 0 and 99, and programmed windows, keep the model's own status and data; all
		/// other windows get the default response. The programmed flag is cleared in the block in
		/// every case.
		/// </summary>
		private int HandleWinOpenCall(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			int rc = _activeScreenModel.OpenWindow(param, _activeData);

			if (param.WindowNumber != 0 && param.WindowNumber != 99
				&& !param.IsProgrammed)
			{
				SetDefaultReponse(param, _activeData);
			}
			param.IsProgrammed = false;
			return rc;
		}

		private int HandleWinBlankCall(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			int rc = _activeScreenModel.BlankWindow(param);
			SetDefaultReponse(param, _activeData);
			return rc;
		}

		private int HandleWinRemoveButtons(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			_activeScreenModel.RemoveWindowButtons();
			SetDefaultReponse(param, _activeData);
			return 1;
		}

		/// <summary>
		/// The window status is blanked once the window is closed.
		/// </summary>
		private int HandleWinCloseCall(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			int rc = _activeScreenModel.CloseWindow(param);
			param.WinStatus = " ";
			return rc;
		}

		private int HandleWnAcceptCall(IntPtr paramPtr, IntPtr dataPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			WindowScreenHandlerData data = new WindowScreenHandlerData(dataPtr, _encoding);

			return _activeScreenModel.WinAccept(param, data);
		}

		private int HandleWinTitleCall(IntPtr paramPtr, IntPtr dataPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			WindowScreenHandlerData data = new WindowScreenHandlerData(dataPtr, _encoding);

			return _activeScreenModel.UpdateWindowTitle(param, data);
		}

		private int HandleWinAcceptFunctionCall(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			return _activeScreenModel.WinAcceptFunction(param, _activeData);
		}

		/// <summary>
		/// After the display, the status is blanked and the column is reset to 0.
		/// </summary>
		private int HandleWinDisplayCall(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			int rc = _activeScreenModel.WinDisplay(param, _activeData);
			param.WinStatus = " ";
			param.ColNumber = 0;
			return rc;
		}

		private int HandleWinScrollBar(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			int rc = _activeScreenModel.WinScrollBar(param, _activeData);
			param.WinStatus = " ";

			return rc;
		}

		private int HandleWinToggleCall(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			int rc =  _activeScreenModel.ToggleWindow(param);
			return rc;
		}

		private int HandleWinShowWindowCall(IntPtr paramPtr)
		{
			WindowScreenParameters param = new WindowScreenParameters(paramPtr);
			int rc = _activeScreenModel.ShowWindow();
			SetDefaultReponse(param, _activeData);
			return rc;
		}
		
		/// <summary>
		/// Selects the menu model and creates the screen node on first use.
		/// </summary>
		private int HandleNoLoginCall(IntPtr paramPtr)
		{
            ScreenHandlerParams param = new ScreenHandlerParams(paramPtr);
			_activeScreenModel = _menuScreenModel;

			if (ScreenNode == null)
			{
				InitializeScreenNode();
			}

			SetDefaultReponse(param, _activeData);

			return 0;
		}

		/// <summary>
		/// Resets the toolbar according to the operator-buttons preference.
		/// </summary>
		private int HandleCreateButtonBarCall(IntPtr paramPtr)
		{
			log.Debug("Enter Create Button call.");

			ScreenHandlerParams param = new ScreenHandlerParams(paramPtr);

			_controller.OperatorButtonManager.ResetToolbar(_controller.UserPreference.OperatorButtons);

			SetDefaultReponse(param, _activeData);

			return 0;
		}

		private int HandleRemoveButtonBarCall(IntPtr paramPtr)
		{
			ScreenHandlerParams param = new ScreenHandlerParams(paramPtr);

			_controller.OperatorButtonManager.ResetToolbar(false);

			SetDefaultReponse(param, _activeData);

			return 0;
		}

        /// <summary>
        /// Adds an operator button from the buffer only when that preference is on. No default
        /// response is written.
        /// </summary>
        private int HandleAddButton(IntPtr paramPtr, IntPtr dataPtr)
		{
			ScreenHandlerParams param = new ScreenHandlerParams(paramPtr);

			if (_controller.UserPreference.OperatorButtons)
            {
                OperatorButtonScreenHandlerData data = new OperatorButtonScreenHandlerData(dataPtr, _encoding);
                OperatorButton opBtn = new OperatorButton(data.ButtonName, data.MacroName);

                _controller.OperatorButtonManager.AddToolbarButton(opBtn);
			}

			return 0;
		}

		/// <summary>
		/// Sets success status and clears the buffer; used by handlers that have nothing to return.
		/// </summary>
		private void SetDefaultReponse(ScreenHandlerParams param, ScreenHandlerData activeData)
		{
			param.SetSuccessStatus();
			activeData.ClearData();
		}

		/// <summary>
		/// Reads a message in the controller's language and returns an empty string when it is not
		/// found.
		/// </summary>
		public string GetMessage(string system, string id)
		{
			byte[] bytes;
			bool result = _files.MessageFile.GetMessage(system, id,
				_controller.LanguageCode, _encoding, out bytes);
			if (result)
			{
				return _encoding.GetString(bytes);
			}

			return string.Empty;
		}

		public int Stop()
		{
			return StopSunSystems();
		}

		/// <summary>
		/// Loops on DoEvents until a navigation group is active, then deletes the group's last node
		/// if it has more than one: with 3 nodes, index 2 is removed; with 1 node, nothing changes.
		/// </summary>
		public void UpdateNavigatorHistoryBar()
		{
			//fix bug SG00003306/SG00003690.

			while (_controller.Context.NavigationContext.ActiveGroup == null)
			{
				Application.DoEvents();
			}

			NavigationGroup navigationGroup = _controller.Context.NavigationContext.ActiveGroup;

			int index = navigationGroup.Count - 1;
			if (index > 0)
			{
				NavigationNode deletedNode = navigationGroup[index];
				navigationGroup.DeleteNode(deletedNode);
			}
		}

		public void UpdateGroupStrip()
		{
			_controller.UpdateGroupStrip();
		}

		public void InitializeScreenNode()
		{
			_controller.InitializeScreenNode();
		}

		/// <summary>
		/// On the menu, the function URI is run; on any other screen, the last history node is
		/// removed instead.
		/// </summary>
		public void Execute(Uri uri)
		{
			if (IsMenuActive)
			{
				_menuScreenModel.ExecuteFunction(uri);
			}
			else
			{
                UpdateNavigatorHistoryBar();
			}	
		}

		public void AddResponse(params string[] responses)
		{
			_menuScreenModel.AddResponses(new List<string>(responses));
		}

		/// <summary>
		/// Requests a close to CloseFunction or CloseApplication; Open is rejected, and Closed
		/// returns true without doing anything. The state is stored and the screen node flagged. If
		/// a callback is running, the method returns at once; otherwise the pending accept is
		/// aborted or cancelled. For CloseApplication it then waits up to 30 seconds for the native
		/// close, and on timeout reverts to Open and returns false.
		/// </summary>
		public bool Close(ClosedownState closeTo)
		{
			if (closeTo == ClosedownState.Open)
				throw new ArgumentException("Cannot close to the open state");
			
			if (closeTo == ClosedownState.Closed)
				return true;
			
			_closedownState = closeTo;
			if (ScreenNode != null)
			{
				ScreenNode.IsClosing = true;
			}
			if (IsActionInProgress)
			{
				return true;
			}
			
			if (_acceptField > 0)
			{
				if (_acceptField == InteractiveScreenModel.SELECTION_FIELD_NUM)
				{
					_activeScreenModel.AbortAccept();
				}
				else
				{
					_interactiveScreenModel.Cancel();
				}
			}

			//After validation completed, wait until close done.

			if (closeTo == ClosedownState.CloseApplication)
			{
				bool result = _sunSystemsClosedEvent.WaitOne(30000, false);
				if (!result)
				{
					log.Info("Application has not responded in 30 seconds. It could be mannually force closed.");
					_closedownState = ClosedownState.Open;
					IsActionInProgress = false;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Answers the pending accept while closing. The selection field gets success plus the main
		/// response for CloseFunction, or the exit response otherwise, and any other field gets
		/// status "!". Nothing happens when the state is Closed or no accept has been recorded.
		/// </summary>
		public void HandleAcceptInCloseMode()
		{
			if (_closedownState != ClosedownState.Closed)
			{
				if (_activeAcceptParams != null)
				{
					//Accept Function screen : return XX when close from XX.
					if (_acceptField == InteractiveScreenModel.SELECTION_FIELD_NUM)
					{
						_activeAcceptParams.SetSuccessStatus();
						if (_closedownState == ClosedownState.CloseFunction)
						{
							_activeData.Data = BaseResponseTable.Main;
						}
						else
						{
							_activeData.Data = BaseResponseTable.Exit;
						}
					}
					else if (_acceptField > 0)
					{
						_activeAcceptParams.Status = "!";
					}
				}
			}
		}

		[DllImport("ScreenHandler", CharSet = CharSet.Ansi)]
		private static extern int ScreenHandler(string action, string sh_params, string sh_data);

		/// <summary>
		/// Calls the native handler directly with string blocks rather than pointers.
		/// </summary>
		public int CallScreenHandler(string action, string sh_params, string sh_data)
		{
			return ScreenHandler(action, sh_params, sh_data);
		}

		/// <summary>
		/// Maps an action code to menu text and a key string. Codes above 500 lose 500, and codes
		/// still above 250 then lose 250. Codes below 220 are read from message records that hold
		/// four 20-byte slots, with the record base at 581, 938 or 1263. Codes 231–249 come from
		/// the active template's local actions, and all other codes return false. The first two
		/// bytes of a slot are the key string, and the rest is the menu text.
		/// </summary>
		public bool GetActionStrings(int actionCode, out string menuText, out string actionString)
		{
			menuText = null;
			actionString = null;

			// we don't support defining a next screen action
			if (actionCode == 0 || actionCode == 797 || actionCode == 866)
			{
				return false;
			}
			
			if (actionCode > 500)
			{
				actionCode -= 500;
			}

			if (actionCode > 250)
			{
				actionCode -= 250;
			}

			int actionBase = 0;

			if (actionCode < 161)
			{
				actionBase = 581;
			}
			else if (actionCode < 201)
			{
				actionBase = 938;
			}
			else if (actionCode < 220)
			{
				actionBase = 1263;
			}
			else if (actionCode > 230 && actionCode < 250)
			{
				// Code 231 gives index 0, and code 249 gives index 18.
				int lsIndex = (actionCode - 230 - 1);
				if (lsIndex < ActiveTemplate.LocalActions.Count)
				{
					Template.LocalAction localAction 
						= ActiveTemplate.LocalActions[lsIndex];

					menuText = localAction.Text;
					actionString = localAction.Keys;
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
			
			byte[] actionStringBytes = null;
			// For example, code 755 becomes 255 and then 5; adj 4 selects slot 0 of record 581 + 1
			// = 582.
			int adj = actionCode - 1;
			int colRow = adj % 4;
			int recordNumber = (adj / 4) + actionBase;

			string actionEntry = GetMessage("SS", recordNumber.ToString());

			byte[] bytes = _encoding.GetBytes(actionEntry.Trim());
			if (!string.IsNullOrEmpty(actionEntry))
			{
				// The last slot runs to the end of the trimmed record rather than stopping at 20
				// bytes.
				if (colRow == 3)
				{
					int offset = 20 * colRow;
					int len =  bytes.Length-offset;
					if (len > 0)
					{
						actionStringBytes = new byte[len];
						Array.Copy(bytes, offset, actionStringBytes, 0, len);
					}
				}
				else
				{

					int offset = 20 * colRow;
					int len = 20;

					// A short record cuts the slot short. When the offset is past the end, len is
					// not positive and nothing is copied.
					if ((offset + len) > bytes.Length)
					{
						len = bytes.Length - offset; 
					}
					
					if (len > 0)
					{
						actionStringBytes = new byte[len];
						Array.Copy(bytes, offset, actionStringBytes, 0, len);
					}
				}
			}

			if (actionStringBytes != null)
			{
				try
				{
                    // A slot shorter than 2 bytes makes GetString throw; the exception is logged
                    // here and the method returns false.
                    menuText = _encoding.GetString(actionStringBytes, 2,
                        actionStringBytes.Length-2).Trim();
                    actionString = _encoding.GetString(actionStringBytes, 0, 2).Trim();
					return true;

				}
				catch (Exception e)
				{
					log.Error(e);
				}
			}
			return false;
		}
		public bool IsOperationAuthorized(string systemCode, string operationCode)
		{
			return _controller.IsOperationAuthorized(systemCode, operationCode);
		}

		public bool IsActionAuthorized(string systemCode, string functionCode,
			int actionCode)
		{
			return _controller.IsActionAuthorized(systemCode, functionCode, actionCode);
		}

		/// <summary>
		/// Only the interactive model handles special marks; the other models ignore them.
		/// </summary>
		public void HandleSpecialMarks(byte value)
		{
			InteractiveScreenModel model = ActiveScreenModel as InteractiveScreenModel;
			if (model != null)
			{
				model.HandleSpecialMarks(value);
			}
		}

		/// <summary>
		/// Runs the controller's logon-date call synchronously on the UI thread, then selects the
		/// menu model.
		/// </summary>
		public LogonDateResult SetLogonDate(string date)
		{
			LogonDateResult result = null;
			_controller.UISyncContext.Send(a => result = _controller.SetLogonDate(date), null);
			ActivateMenuScreenModel();

			return result;
		}

		public void ActivateMenuScreenModel()
		{
			_activeScreenModel = _menuScreenModel;
		}

		public InteractiveScreenModel InteractiveScreenModel
		{
			get { return _interactiveScreenModel; }
		}

		public bool IsHandlingDefaultDatabase
		{
			get { return _isHandlingDefaultDatabase;	}
			set	{ _isHandlingDefaultDatabase = value;	}
		}

		public Template ActiveTemplate 
		{
			get	{	return (_secondaryTemplate == null ? _activeTemplate : _secondaryTemplate);	}
		}

		public ScreenModel ActiveScreenModel 
		{
			get { return _activeScreenModel; }
		}

		public int AcceptField
		{
			get	{	return _acceptField;	}
		}
	
		public string CurrentBackendSystem
		{
			get { return _currentBackendSystem; }
			set
			{
				if (value != _currentBackendSystem)
				{
					_currentBackendSystem = value;
				}
			}
		}

		public ClosedownState ClosedownState
		{
			get { return _closedownState; }
		}
		
		public string LanguageCode
		{
			get { return _controller.LanguageCode; }
		}

		public char DecimalSeparator
		{
			get { return _decimalSeparator; }
			set { _decimalSeparator = value; }
		}

		public Encoding Encoding
		{
			get { return _encoding; }
		}

		public ScreenNavigationNode ScreenNode
		{
			get	{ return _screenNode; }
			set	{ _screenNode = value; }
		}

		/// <summary>
		/// Refills the action menu from the active template only when the selection field is
		/// active, and enables or disables the menu to match.
		/// </summary>
		public void ResetScreenNodeMenu(bool activeSelectionField)
		{
			if (ScreenNode != null && ActiveTemplate != null)
			{
				ActionModelMenu parameterMenu = ScreenNode.GetActionsMenu();
				if (parameterMenu != null)
				{
					if (activeSelectionField)
					{
						ScreenNode.PopulateActionMenu(this, ActiveTemplate);
					}
					ScreenNode.ParentContainer.Frame.EnableMenu(parameterMenu.Name, activeSelectionField);
				}
			}
		}

        /// <summary>
        /// Formats only justifications A, B and C; all others return an empty string. Decimal
        /// digits come from the field when it gives 0 or more; otherwise, for system "SB", from the
        /// SB setting (5 if it will not parse), and otherwise from the general setting (2 if it
        /// will not parse). The value is parsed with the configured separators and written with
        /// grouping if it fits, or without grouping if not, then padded on the left to the field
        /// length. A value that will not parse is returned as read.
        /// </summary>
        private string FormatNumericValue(FieldScreenHandlerParameters pars,
            ScreenHandlerData data)
        {
            string formatedData = "";
            if (pars.Justification == "A" || pars.Justification == "B" || pars.Justification == "C")
            {
                decimal d;
				CultureInfo cuInfo = new CultureInfo(CultureInfo.CurrentCulture.Name);
                NumberFormatInfo nu = cuInfo.NumberFormat;
                if (pars.DecimalPlaces >= 0)
                {
                    nu.NumberDecimalDigits = pars.DecimalPlaces;
                }
                else if ("SB".Equals(SunSystems4Settings.CURRENT_SYSTEM.ValueString))
                {
                    if (!string.IsNullOrEmpty(SunSystems4Settings.SB_DECIMAL_PLACES.ValueString))
                    {
						int decimalPlaces;
						if (Int32.TryParse(SunSystems4Settings.SB_DECIMAL_PLACES.ValueString, out decimalPlaces))
						{
							nu.NumberDecimalDigits = decimalPlaces;
						}
						else
						{
							nu.NumberDecimalDigits = 5;		//default value.
						}
                    }
                }
                else if (!string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_PLACES.ValueString))
                {
					int decimalPlaces;
					if (Int32.TryParse(SunSystems4Settings.DECIMAL_PLACES.ValueString, out decimalPlaces))
					{
						nu.NumberDecimalDigits = decimalPlaces;
					}
					else
					{
						nu.NumberDecimalDigits = 2;		//default value.
					}
                }

				if (!string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_SEPARATOR.ValueString))
                {
					nu.NumberDecimalSeparator = SunSystems4Settings.DECIMAL_SEPARATOR.ValueString;
                }

                if (!string.IsNullOrEmpty(SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString))
                {
                    NumericFormatter.ConvertNumberGroupSeparator(ref nu, SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString);
                }

                char tmpSeparator = '.';
                char.TryParse(nu.NumberDecimalSeparator, out tmpSeparator);

                formatedData = data.GetNumericValue(pars.DecimalPlaces, tmpSeparator);
                if (decimal.TryParse(formatedData.Trim(), System.Globalization.NumberStyles.AllowLeadingSign |
                    System.Globalization.NumberStyles.AllowDecimalPoint |
                    System.Globalization.NumberStyles.AllowThousands, nu, out d))
                {
                    if (_isThousandSeparator)
                    {
                        formatedData = d.ToString("N", nu);
                    }
                    // With 2 digits and length 10, 12345.5 gives "12,345.50" (9 characters),
                    // padded to " 12,345.50". With length 8, it falls back to "12345.50".
                    if (formatedData.Length > pars.FieldLength || !_isThousandSeparator)
                    {
                        formatedData = d.ToString("F", nu);
                    }
                    formatedData = formatedData.PadLeft(pars.FieldLength, ' ');
                }
			}
            return formatedData;
        }

		/// <summary>
		/// Write-only. True sets the application-wide wait cursor; false also posts a cursor reset
		/// to the main frame once the frame exists.
		/// </summary>
		public bool UserWaitCursor
		{
			set
			{
				System.Windows.Forms.Application.UseWaitCursor = value;
                if (_controller.IsFrameCreated && !value)
                {
                    UISyncContext.Post(a => MainFrame.ResetCursor(), null);
                }
			}
		}

		public bool IsMessageShown
		{
			get { return _isMessageShown;	}
			set	{ _isMessageShown = value;	}
		}
	}
}
