/*
 * Records and replays macros. Recording appends each trimmed command to a new active macro, and
 * EndRecording saves it to the macro file. Playback starts with RunMacro, which queues the first
 * command as a screen response; callers then pull later lines through GetNextCommandValue or
 * GetCommandValue. Each fetched line goes through parameter and sub-macro substitution, optional
 * logging, and delay, break and calculator handling. In debug mode the line comes from a modal
 * dialog shown on the UI thread instead. All state hangs on the single active macro, which a
 * sub-macro call replaces.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using LansaRio.Common.Util;
using Dorveren.SunSystems.V4.App;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.UI.Calculator;

using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace Dorveren.SunSystems.V4
{
    public class MacroManager
    {
        /// <summary>
        /// The one macro being recorded or run. Every status property and command method reads it,
        /// and a sub-macro call in FilterCommand replaces it.
        /// </summary>
        private Macro _activeMacro;
        /// <summary>
        /// Starts interactive; IsBackgroundMode is true only when this is set to
        /// MacroMode.Background.
        /// </summary>
        private MacroMode _mode = MacroMode.Interactive;
        /// <summary>
        /// Defaults to true and is only stored and returned here.
        /// </summary>
        private bool _isVaildFieldCommand = true;

        /// <summary>
        /// Turned on by callers and turned off again by WriteMacroLog once the log has been
        /// written.
        /// </summary>
        private bool _isLogging;
        private bool _isCommandLineStart = false;

        private FreeFormatDebugDialog _freeFormatDebugDialog;
        private FreeFormatDialog _freeFormatDialog;
        private MacroLog _log;
        private SunSystems4Controller _controller;

        /// <summary>
        /// Created unsignalled, so WaitBackgroundExecution blocks until CompleteBackgroundExecution
        /// sets it. As a manual-reset event that is never reset here, every wait after the first
        /// Set returns at once.
        /// </summary>
        private ManualResetEvent _backgoundEvent = new ManualResetEvent(false);

        public MacroManager(SunSystems4Controller controller)
        {
            // The macro file is taken from the controller once, so later list, get, delete and
            // reload calls all work on that same instance.
            _controller = controller;
            _macroFile = _controller.SunSystemsFiles.MacroFile;
            _calcMacroHandler = new CalculatorMacroHandler(this);
        }

        private MacroFile _macroFile;

        #region Properties
        public Macro ActiveMacro
        {
            get { return _activeMacro; }
            set { _activeMacro = value; }
        }

        public MacroLog ActiveLog
        {
            get { return _log; }
        }

        public bool IsLogging
        {
            get { return _isLogging; }
            set { _isLogging = value; }
        }

        public MacroMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public bool IsBackgroundMode
        {
            get { return MacroMode.Background.Equals(_mode); }
        }

        /// <summary>
        /// These status flags read false when no macro is active rather than throwing.
        /// </summary>
        public bool IsMacroRunning
        {
            get { return (ActiveMacro != null) && ActiveMacro.IsRunning; }
        }

        public bool IsMacroRecording
        {
            get { return (ActiveMacro != null) && ActiveMacro.IsRecording; }
        }

        public bool IsMacroErrorPaused
        {
            get { return (ActiveMacro != null) && ActiveMacro.IsErrorPaused; }
        }

        public bool IsMacroPaused
        {
            get { return (ActiveMacro != null) && ActiveMacro.IsPaused; }
        }

        public bool IsCommandLineStart
        {
            get { return _isCommandLineStart; }
            set { _isCommandLineStart = value; }
        }
        #endregion

        #region Methods
        public IList<Macro> GetMacrosList()
        {
            return _macroFile.GetMacrosList();
        }

        public Macro GetMacro(string name)
        {
            return _macroFile.GetMacro(name);
        }

        public bool ExistsMacro(string name)
        {
            return GetMacro(name) != null;
        }

        public void DeleteMacro(string name)
        {
            _macroFile.DeleteMacro(name);
        }

        public bool LoadMacroFile()
        {
            return _macroFile.Reload();
        }

        /// <summary>
        /// Normal pause and error pause are separate flags on the macro. Each resume method clears
        /// only its own flag and does nothing when that flag isn't set.
        /// </summary>
        public void ResumeMacro()
        {
            if (ActiveMacro != null && ActiveMacro.IsPaused)
            {
                ActiveMacro.IsPaused = false;
            }
        }

        public void ResumeMacroFromErrorPause()
        {
            if (ActiveMacro != null && ActiveMacro.IsErrorPaused)
            {
                ActiveMacro.IsErrorPaused = false;
            }
        }

        public void PauseMacroByError()
        {
            if (ActiveMacro != null)
            {
                ActiveMacro.IsErrorPaused = true;
            }
        }

        /// <summary>
        /// In zoom mode a pause also switches the macro to debugging, so the following lines are
        /// taken from the debug dialog instead of the macro text.
        /// </summary>
        public void PauseMacro()
        {
            if (ActiveMacro != null)
            {
                ActiveMacro.IsPaused = true;
                if (ActiveMacro.IsZoom)
                {
                    ActiveMacro.IsDebugging = true;
                }
            }
            
        }

        /// <summary>
        /// Resolves one macro line. A parameter reference becomes the parameter's value, or empty
        /// when there is none. A sub-macro command makes the named macro active and resolves its
        /// first line instead. Any other text comes back unchanged. Requires an active macro.
        /// </summary>
        public String FilterCommand(String value)
        {
            Match m = Macro.PARAM_REGEX.Match(value);
            if (m.Success)
            {
                String paraName = m.Groups["name"].Value;
                // The whole line is replaced by the parameter's value, so any text around the
                // reference is dropped.
                value = _activeMacro.GetParamValue(paraName);

                if (value == null)
                {
                    value = string.Empty;
                }

                return value;
            }

            m = Macro.COMMAND_REGEX.Match(value);
            if(m.Success) 
            {
                String macroName = m.Groups["name"].Value;
                Macro subMacro = _macroFile.GetMacro(macroName);
                if (subMacro != null)
                {
                    // The sub-macro inherits the caller's debug, running and zoom flags and
                    // restarts from its first line. The calling macro is no longer referenced
                    // here, so later lines come from the sub-macro.
                    subMacro.IsDebugging = ActiveMacro.IsDebugging;
                    subMacro.IsRunning = ActiveMacro.IsRunning;
                    subMacro.IsZoom = ActiveMacro.IsZoom;
                    ActiveMacro = subMacro;
                    ActiveMacro.ResetLineIndex();
                    UpdateStatusBarMessage(ExecutingStartMessage);

                    if (IsLogging)
                    {
                        _log.AddMacroLog(ActiveMacro.LineIndex, subMacro.Name);
                    }
                    value = ActiveMacro.CurrentLine;
                    // The recursion resolves, in one call, a sub-macro whose first line is itself
                    // a parameter or another sub-macro call.
                    return FilterCommand(value);
                }
                else
                {
                    // An unknown macro name stops the active macro, but the command text itself
                    // is still returned.
                    ActiveMacro.IsRunning = false;
                }
            }
           
            return value;
        }

        /// <summary>
        /// Works like GetCommandValue, except that break lines and calculator commands are not
        /// handled on this first line. A delay line is handled, and the line after it then goes
        /// through full handling.
        /// </summary>
        public String GetFirstCommand()
        {
            String value = "";
            if (_activeMacro.IsDebugging)
            {
                ShowFreeFormatDebugDiaglog();

                value = _activeMacro.DebugLineValue;
            }
            else
            {
                value = FilterCommand(_activeMacro.CurrentLine);
            }

            if (IsLogging)
            {
                // The log gets the line number one above LineIndex together with the resolved
                // value, not the raw line.
                ActiveLog.AddMacroLog(ActiveMacro.LineIndex + 1, value);
            }

            CheckDelayCommand(ref value);
            
            return value;
        }

        /// <summary>
        /// Fetches the current line without advancing: from the debug dialog when debugging,
        /// otherwise through FilterCommand. It then logs the line and lets the delay, break and
        /// calculator handlers replace it. The delay and break handlers advance and call back here,
        /// so a run of such lines is consumed recursively until an ordinary line is reached.
        /// </summary>
        private String GetCommandValue()
        {
            String value = "";
            if (_activeMacro.IsDebugging)
            {
                ShowFreeFormatDebugDiaglog();

                value = _activeMacro.DebugLineValue;
            }
            else
            {
                value = FilterCommand(_activeMacro.CurrentLine);
            }

            if (IsLogging)
            {
                ActiveLog.AddMacroLog(ActiveMacro.LineIndex + 1, value);
            }

            CheckDelayCommand(ref value);
            CheckBreakCommand(ref value);
            // The calculator handler may rewrite the value in place through the ref argument.
            _calcMacroHandler.Run(ref value);

            return value;
        }

        /// <summary>
        /// For selection fields, lines whose first two characters are blank are logged and skipped
        /// before the next real command is read.
        /// </summary>
        public String GetCommandValue(bool isSelectionField)
        {
            if (isSelectionField)
            {
                while (IsCommentValue(_activeMacro.CurrentLine))
                {
                    if (IsLogging)
                    {
                        ActiveLog.AddMacroLog(ActiveMacro.LineIndex + 1, _activeMacro.CurrentLine);
                    }
                    ActiveMacro.NextLine();
                }
            }
            return GetCommandValue();
        }

        /// <summary>
        /// A line is a comment when it has a non-blank character and its first two characters are
        /// blank. "  X" is one; " X" is not, because its first two characters trim to "X".
        /// All-blank lines and lines shorter than two characters are never comments.
        /// </summary>
        private bool IsCommentValue(string value)
        {
            bool isCommentOut = false;
            if(!String.IsNullOrEmpty(value) && value.Trim().Length > 0 && value.Length >= 2)
            {
                isCommentOut = String.IsNullOrEmpty(value.Substring(0, 2).Trim());
            }

            return isCommentOut;
        }

        /// <summary>
        /// A break line is never returned: the macro moves past it and the next line is fetched. In
        /// zoom mode debugging is turned on first, so that next line comes from the debug dialog.
        /// </summary>
        private void CheckBreakCommand(ref string value)
        {
            if (Macro.IsBreakCommand(value))
            {
                if (ActiveMacro.IsZoom)
                {
                    ActiveMacro.IsDebugging = true;
                    ActiveMacro.NextLine();
                    value = GetCommandValue();
                }
                else
                {
                    ActiveMacro.NextLine();
                    value = GetCommandValue();
                }
            }
        }

        /// <summary>
        /// A delay line blocks the calling thread for the captured number of seconds, so "5" sleeps
        /// 5000 ms, and is then replaced by the following line. The seconds group is parsed with
        /// int.Parse, which throws if the group isn't a whole number in Int32 range.
        /// </summary>
        private void CheckDelayCommand(ref string value)
        {
            Match m = Macro.DELAY_REGEX.Match(value);
            if (m.Success)
            {
                string seconds = m.Groups["seconds"].Value;
                int second = int.Parse(seconds);
                System.Threading.Thread.Sleep(second * 1000);
                
                ActiveMacro.NextLine();
                value = GetCommandValue();
            }
        }

        /// <summary>
        /// Advances first, so the caller gets the line after the one last consumed.
        /// </summary>
        public String GetNextCommandValue()
        {
            ActiveMacro.NextLine();
            return GetCommandValue();
        }

        /// <summary>
        /// Send runs the dialog on the UI thread and blocks this thread until the modal dialog
        /// closes, so DebugLineValue is read only after the user has answered.
        /// </summary>
        private void ShowFreeFormatDebugDiaglog()
        {
            Control parent = _controller.SunSystemsInstance.MainFrame;
            SendOrPostCallback invokeMethod = delegate(object state) {
                ShowDebugDiaglog(parent);
            };
            _controller.SunSystemsInstance.UISyncContext.Send(invokeMethod, null);
        }

        /// <summary>
        /// A new dialog is built on each call, given the user's nominal font and placed before it
        /// is shown.
        /// </summary>
        private void ShowDebugDiaglog(Control parent) 
        {
            _freeFormatDebugDialog = new FreeFormatDebugDialog(this);
            _freeFormatDebugDialog.Font = _controller.UserPreference.NominalFont;
            SetFreeFormatDebugDialogLocation(parent);
            _freeFormatDebugDialog.ShowDialog(parent);
        }

        /// <summary>
        /// Places the dialog 40 pixels in from the frame's left edge, with its bottom 50 pixels
        /// above the frame's bottom. A frame at (100, 100) that is 800 high and a dialog 200 high
        /// give (140, 650).
        /// </summary>
        private void SetFreeFormatDebugDialogLocation(Control parent)
        {
            Point parentLocation = parent.Location;
            int x = parentLocation.X + 40;
            int y = parentLocation.Y + parent.Size.Height - _freeFormatDebugDialog.Size.Height - 50;
            _freeFormatDebugDialog.Location = new Point(x, y);
        }

        /// <summary>
        /// Records only while a macro is recording. After a calculator copy-out, the next call
        /// records "&lt;&gt;" in place of the given data and clears the copy-out flag, so only that
        /// one line is replaced.
        /// </summary>
        public void RecordMacroCommand(string data)
        {
            if (IsMacroRecording)
            {
                if (IsCalcCopyout)
                {
                    _activeMacro.AddLine("<>");
                    IsCalcCopyout = false;
                }
                else
                {
                    _activeMacro.AddLine(data.Trim());
                }
            }
        }

        /// <summary>
        /// The macro is saved and the stop message is built before ActiveMacro is cleared, because
        /// LearningStopMesssage reads the active macro's name.
        /// </summary>
        public void EndRecording()
        {
            if (IsMacroRecording)
            {
                _macroFile.AddMacro(_activeMacro, _controller.SunSystemsInstance.IsMultiLingual);
                ActiveMacro.IsRecording = false;
                UpdateStatusBarMessage(LearningStopMesssage);
                ActiveMacro = null;
            }
        }

        /// <summary>
        /// Writing the log here also turns logging off, so each run's log is written once.
        /// </summary>
        public void EndRunning()
        {
            if (IsMacroRunning)
            {
                ActiveMacro.IsRunning = false;
                UpdateStatusBarMessage(ExecutingStopMessage);
                WriteMacroLog();
            }
        }

        /// <summary>
        /// Starts playback. It makes the macro active (even when null), sets it running, opens a
        /// fresh log if logging is on, and handles the first line. That line is cut to fieldLength;
        /// then a pause line pauses the macro, a lone "@" runs the calculator on a thread-pool
        /// thread, and anything else is queued as a screen response.
        /// </summary>
        public void RunMacro(Macro macro, int fieldLength)
        {
            ActiveMacro = macro;
            if (macro != null)
            {
                macro.IsRunning = true;
                if (IsLogging)
                {
                    // The log must exist before GetFirstCommand runs, because that method writes
                    // the first line to it.
                    InitializeMacroLog(_controller.InstallDirectory, ActiveMacro);
                }

                String firstLineValue = GetFirstCommand();
                firstLineValue = SubstringCommand(firstLineValue, fieldLength);
                // FilterCommand stops the macro when the first line names an unknown sub-macro,
                // and nothing is executed in that case.
                if (ActiveMacro.IsRunning)
                {
                    if (Macro.IsPauseCommand(firstLineValue))
                    {
                        // The pause line itself is skipped, so resuming continues with the line
                        // after it.
                        ActiveMacro.NextLine();
                        PauseMacro();
                        UpdateStatusBarMessage(ResumeMacroMessage);
                    }
                    else if ("@".Equals(firstLineValue.Trim()))
                    {
                        // fieldLength travels boxed as the work item's state and is unboxed again
                        // in RunCalc.
                        ThreadPool.QueueUserWorkItem(RunCalc, fieldLength);
                    }
                    else
                    {
                        ExecuteFirstCommand(firstLineValue);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates ordinary commands to the field length; reserved commands, and a length of zero
        /// or less, leave the command untouched. For example, "ABCDE" with fieldLength 3 becomes
        /// "ABC".
        /// </summary>
        public String SubstringCommand(String command, int fieldLength)
        {
            if (!IsReservedCommand(command) && fieldLength > 0 && command.Length > fieldLength)
            {
                command = command.Substring(0, fieldLength);
            }
            return command;
        }

        /// <summary>
        /// A reserved command is a carriage return, pause, break, delay or resume line, as judged
        /// by the Macro helpers.
        /// </summary>
        private bool IsReservedCommand(String command)
        {
            bool isRerverdCommand = false;
            if (Macro.IsCarriageReturn(command) || Macro.IsPauseCommand(command) || Macro.IsBreakCommand(command) || Macro.IsDelayCommand(command) || Macro.IsResumeCommand(command))
            {
                isRerverdCommand = true;
            }
            return isRerverdCommand;
        }

        /// <summary>
        /// Each call replaces the log with a new one. Its first entry is the macro's name at the
        /// current line index.
        /// </summary>
        public void InitializeMacroLog(String installPath, Macro activeMacro)
        {
            _log = new MacroLog(installPath, activeMacro.Name);
            _log.AddMacroLog(activeMacro.LineIndex, activeMacro.Name);
        }

        /// <summary>
        /// Runs on a thread-pool thread. The handler rewrites the "@" command; unless the handler
        /// turned copy-out on, the result is cut to the field length before being queued like any
        /// first command.
        /// </summary>
        private void RunCalc(Object obj)
        {
            int fieldLength = (int)obj;
            string calcCommand = "@";
            _calcMacroHandler.Run(ref calcCommand);
            if (!IsCalcCopyout)
            {
                calcCommand = SubstringCommand(calcCommand, fieldLength);
            }

            ExecuteFirstCommand(calcCommand);
        }

        /// <summary>
        /// Queues the value as the single response to the active screen, then advances past the
        /// first line.
        /// </summary>
        private void ExecuteFirstCommand(String value) 
        {
            IList<String> cmds = new List<String>();
            cmds.Add(value);
            _controller.SunSystemsInstance.ActiveScreenModel.AddResponses(cmds);
            ActiveMacro.NextLine();
        }

        /// <summary>
        /// A macro with parameters is not run at once but routed through the free-format dialog
        /// with field length 0. An unknown name shows a warning message.
        /// </summary>
        public void RunMacro(string macroName)
        {
            if (ExistsMacro(macroName))
            {
                Macro macro = GetMacro(macroName);
                if (macro.GetParamList().Count > 0)
                {
                    HandleMacroRequest(0, macroName);
                }
                else
                {
                    RunMacro(macro, 0);
                }
            }
            else
            {
                ShowMessageDialog(Messages.MacroManager_Command_Not_Found, "W", "3");
            }
        }

        public void StartRecording(string text)
        {
            ActiveMacro = new Macro(text);
            ActiveMacro.IsRecording = true;
        }

        public void HandleMacroRequest(int fieldLength)
        {
            HandleMacroRequest(fieldLength, string.Empty);
        }

        /// <summary>
        /// Post queues the dialog on the UI thread and returns at once, unlike the Send used for
        /// the debug dialog.
        /// </summary>
        public void HandleMacroRequest(int fieldLength, string macroName)
        {
            Control parent = _controller.SunSystemsInstance.MainFrame;
            SendOrPostCallback invokeMethod = delegate(object state)
            {
                ShowFreeFormatDialog(fieldLength, macroName, parent);
            };  
            _controller.SunSystemsInstance.UISyncContext.Post(invokeMethod, null);
        }

        /// <summary>
        /// While recording, the dialog created by an earlier call is reused and only moved, so a
        /// recording session needs a prior non-recording call to have created it. Otherwise a new
        /// dialog is built for the given field length and macro name.
        /// </summary>
        private void ShowFreeFormatDialog(int fieldLength, string macroName, Control parent)
        {
            if (IsMacroRecording)
            {
                SetFreeFormatDialogLocation(parent);
                _freeFormatDialog.ShowDialog(parent);
            }
            else
            {
                _freeFormatDialog = new FreeFormatDialog(this, fieldLength, macroName);
                _freeFormatDialog.Font = _controller.UserPreference.NominalFont;
                SetFreeFormatDialogLocation(parent);
                _freeFormatDialog.ShowDialog(parent);
            }
        }

        /// <summary>
        /// Places the dialog 50 pixels right of and below the main frame's top-left corner.
        /// </summary>
        private void SetFreeFormatDialogLocation(Control parent)
        {
            Point parentLocation = parent.Location;
            int x = parentLocation.X + 50;
            int y = parentLocation.Y + 50;
            _freeFormatDialog.Location = new Point(x, y);
        }

        /// <summary>
        /// Does nothing when the controller or its running instance is missing.
        /// </summary>
        public void UpdateStatusBarMessage(string msg)
        {
            if (_controller != null && _controller.SunSystemsInstance != null)
            {
                _controller.SunSystemsInstance.UpdateStatusBarMessage(msg);
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread, which owns the search control.
        /// </summary>
        public void EnableSearchControl(bool isEnabled)
        {
            SendOrPostCallback invokeMethod = delegate(object state)
            {
                ((Control)_controller.SunSystemsInstance.MainFrame.CurrentNavContainer.SearchControl).Enabled = isEnabled;
            };
            
            _controller.SunSystemsInstance.UISyncContext.Send(invokeMethod, null);
        }

        /// <summary>
        /// Writes only while logging is on and then turns logging off, so a second call does
        /// nothing.
        /// </summary>
        public void WriteMacroLog()
        {
            if (IsLogging)
            {
                _log.WriteLogs();
                IsLogging = false;
            }
        }

        /// <summary>
        /// In a multilingual instance the macro's language code must equal the controller's,
        /// ignoring case, so "EN" matches "en". Otherwise a macro with no language code is accepted
        /// everywhere, and one with a code must still match.
        /// </summary>
        public bool CheckMacroLanguageCode(Macro macro)
        {
            bool isValidLangCode;
            if (_controller.SunSystemsInstance.IsMultiLingual)
            {
                isValidLangCode = macro.LanguageCode.Equals(_controller.LanguageCode, StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                if (String.IsNullOrEmpty(macro.LanguageCode))
                {
                    isValidLangCode = true;
                }
                else
                {
                    isValidLangCode = macro.LanguageCode.Equals(_controller.LanguageCode, StringComparison.InvariantCultureIgnoreCase);
                }
            }
            return isValidLangCode;
        }

        /// <summary>
        /// Only the first character is tested, without trimming. For "X123" the check sees "X"; for
        /// " X" it sees a space.
        /// </summary>
        public bool IsMacroResumeCommand(string value)
        {
            bool isMacroResumeCommand = false;
            if (!String.IsNullOrEmpty(value) && value.Trim().Length > 0)
            {
                value = value.Substring(0, 1);
                if (Macro.IsResumeCommand(value))
                {
                    isMacroResumeCommand = true;
                }
            }

            return isMacroResumeCommand;
        }

        public string ShowMessageDialog(string msg, string severityChar, string responses)
        {
            return _controller.SunSystemsInstance.ShowMessageDialog(msg, severityChar, responses, string.Empty);
        }
        
        #endregion

        #region Message Methods
        /// <summary>
        /// Every message property here except ExecutingStopMessage reads ActiveMacro.Name, so each
        /// needs an active macro.
        /// </summary>
        public String LearningStartMessage
        {
            get
            {
                return String.Format(Messages.MacroManager_Learning_Start_Format, ActiveMacro.Name);
            }
        }

        public String LearningStopMesssage
        {
            get
            {
                return String.Format(Messages.MacroManager_Learning_Stop, ActiveMacro.Name);
            }
        }

        public String ExecutingStartMessage
        {
            get
            {
                return String.Format(Messages.MacroManager_Executing_Start_Format, ActiveMacro.Name);
            }
        }
        public String ExecutingStopMessage
        {
            get
            {
                return Messages.MacroManager_Executing_Stop;
            }
        }

        public String GetLanguageCodeErrorMessage(string languageCode)
        {
            return String.Format(Messages.MacroManager_LangCode_Error_Format, languageCode);
        }
        public string ResumeMacroMessage
        {
            get 
            {
                return String.Format(Messages.MacroManager_Resume_Macro_Format, ActiveMacro.Name);
            }
        }
        #endregion

        #region Calculator Processing
        /// <summary>
        /// Created in the constructor with this manager. Its copy-out flag is shared between
        /// RunCalc and RecordMacroCommand through IsCalcCopyout.
        /// </summary>
        private CalculatorMacroHandler _calcMacroHandler;

        public bool IsCalcCopyout
        {
            get { return _calcMacroHandler.IsCopyout; }
            set { _calcMacroHandler.IsCopyout = value; }
        }
        #endregion

        #region Background process for FreeFormat
        public void WaitBackgroundExecution()
        {
            _backgoundEvent.WaitOne();
        }

        public void CompleteBackgroundExecution()
        {
            _backgoundEvent.Set();
        }

        public bool IsVaildFieldCommand
        {
            get { return _isVaildFieldCommand; }
            set { _isVaildFieldCommand = value; }
        }
        #endregion

        #region Wait Cursor
        /// <summary>
        /// Write-only; the value goes straight to the running instance.
        /// </summary>
        public bool UserWaitCursor
        {
            set
            {
                _controller.SunSystemsInstance.UserWaitCursor = value;
            }
        }
        #endregion
    }

}
