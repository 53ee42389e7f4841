/*
 * Sits between the back end's screen-handler calls and the windows on screen. Calls such as
 * Template, Display, OpenWindow, SelectWindow and CloseWindow pick and update the active window.
 * Windows are kept in _windows by window number, with the main form under key 98. Accept hands one
 * field to that window, then blocks on an AutoResetEvent until a user action, a special mark, a
 * query or a running macro calls Complete. After that it adjusts the field number and status and
 * records the keystroke while a macro is being recorded. Macro playback reads commands, applies
 * them to the accept data and pauses a macro that keeps re-entering the same field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using LansaRio.Common.Util.Logging;
using Dorveren.SunSystems.V4.Common;

namespace Dorveren.SunSystems.V4.UI.Model
{
    public class InteractiveScreenModel : ScreenModel
    {
        /// <summary>
        /// Entry in the dictionary built by GetActionStrings, keyed by Code: a single postfix for a
        /// main action, or postfix plus sub postfix for a sub action. Slot keeps the unconverted
        /// action code and FullCode the digit string that ValidateSelection parses. ActionCodes is
        /// null for sub actions, which are also listed in their main action's SubAction.
        /// </summary>
        private class TemplateAction
        {
            public int Slot;
            public string Code;
            public string FullCode;
            public Template.ActionCodes ActionCodes;
            public IList<TemplateAction> SubAction = new List<TemplateAction>();

            public TemplateAction(int slot, string code, string fullCode, Template.ActionCodes actionCodes)
            {
                Slot = slot;
                Code = code;
                FullCode = fullCode;
                this.ActionCodes = actionCodes;
            }
        }

        public const int SELECTION_FIELD_GROUP = 10000;
        /// <summary>
        /// Field number of the selection field in Accept, macro handling and recording. It is also
        /// the pad width used when query text is placed ahead of query data in PerformQuery and
        /// PerformQueryOnSelectionField.
        /// </summary>
        public const int SELECTION_FIELD_NUM = 80;

        private const string ZERO = "0";
        /// <summary>
        /// One-character statuses that IsSpecialMark recognises and HandleSpecialMarks dispatches:
        /// cancel, duplicate, duplicate to next, duplicate to end and query.
        /// </summary>
        private static string SPECIAL_MARKS = "!.=:&";
        
        /// <summary>
        /// Captured by Accept together with _fieldParams and _initialValue. These are the buffers
        /// that the completion paths (special marks, queries, macros, AddResponses) write into
        /// before calling Complete.
        /// </summary>
        private Dorveren.SunSystems.V4.App.Interface.ScreenHandlerData _acceptData;
        private bool _isCompleted;
        /// <summary>
        /// Set by Complete and cleared by ResetCompleteEvent and WaitForCompletion. Accept checks
        /// it so macro input is skipped when a completion has already arrived for this accept.
        /// </summary>
        private bool _isAcceptCompleted;
        /// <summary>
        /// Cleared when Template's PerformTemplate fails, so the next Display on a non-zero field
        /// retries the template before painting.
        /// </summary>
        private bool _templateProcessed = true;
        private string _queryReturnStatus;
        private bool _isQueryProcessed;
        private bool _isQueryReady;
        private string _status;

        private IList<IScreenHandlerWindow> _queryForms = new List<IScreenHandlerWindow>();

        /// <summary>
        /// -1 means no group; Template and AbortAccept put it back to -1.
        /// </summary>
        public  int _activeGroup = -1;
        /// <summary>
        /// Windows by window number. 98 is the main form set by SetForm; OpenWindow adds embedded,
        /// secondary child and overlay windows under their own numbers.
        /// </summary>
        protected Dictionary<int, IScreenHandlerWindow> _windows = new Dictionary<int, IScreenHandlerWindow>();
        /// <summary>
        /// Maps an embedded query window number to the number of the QueryEembeddedForm that hosts
        /// its control, so SelectWindow can reactivate that host.
        /// </summary>
        protected Dictionary<int, int> _subWindows = new Dictionary<int, int>();

        private bool _isPerformingOk;

        private ScreenPanel _form;
        public string _selectionCode;
        /// <summary>
        /// Static, so every model in the process shares it. While it is true, ActiveWindow returns
        /// the main form instead of _activeWindow.
        /// </summary>
        private static bool _isWindowToggled = false;

        public string _templateID;
        /// <summary>
        /// Auto-reset: one Set releases one WaitOne in WaitForCompletion and then resets itself.
        /// _asyncResult carries Complete's argument back as the wait's return value.
        /// </summary>
        private AutoResetEvent _asynCompletionEvent = new AutoResetEvent(false);
        private int _asyncResult;
        /// <summary>
        /// Serialises Accept, so only one accept cycle, including its blocking wait, runs at a
        /// time.
        /// </summary>
        private object _AcceptLocker = new object();

        private string _initialValue;
        private Dorveren.SunSystems.V4.App.Interface.FieldScreenHandlerParameters _fieldParams;

        /// <summary>
        /// Second reference to the accept parameters. The byte overload of CompleteAccept consumes
        /// it once and sets it to null, so a repeat call does nothing until the next Accept.
        /// </summary>
        private Dorveren.SunSystems.V4.App.Interface.FieldScreenHandlerParameters _tempParams;
        protected QueryField _queryField;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Collapsed)]
        protected IScreenHandlerWindow _activeWindow;

        /// <summary>
        /// _lastFieldNumber, _lastFieldLineNumber and _isEmptyParameters detect macro loops.
        /// ExecuteMacroCommand stores the field and line it fed, Accept compares them with the next
        /// accept, and ResetMacroStatus clears them.
        /// </summary>
        private int _lastFieldNumber;
        private int _lastFieldLineNumber;
        private bool _isEmptyParameters;

        /// <summary>
        /// True from the start of Accept until WaitForCompletion starts waiting, and again once the
        /// byte CompleteAccept has handled a completion. That overload ignores calls while this is
        /// true.
        /// </summary>
        private bool _isAccepting;
        protected SunSystemsInstance _sunSystemsInstance;
        private static ISSLog Log = new SSLog(typeof(InteractiveScreenModel));

        /// <summary>
        /// The instance supplies templates, windows, messages, authorisation and the macro manager
        /// used throughout the model.
        /// </summary>
        public InteractiveScreenModel(SunSystemsInstance sunSystemsInstance)
            : base(0)  
        {
            _sunSystemsInstance = sunSystemsInstance;
        }

        /// <summary>
        /// Many paths read _form, so this must be called before window and accept calls. It
        /// registers the form as window 98 and makes it the active window.
        /// </summary>
        public void SetForm(ScreenPanel form)
        {
            _form = form;
            _windows[98] = form;
            _activeWindow = form;
        }

        public Template GetActiveTemplate()
        {
            return _sunSystemsInstance.ActiveTemplate;
        }
        
        public SunSystemsInstance SunSystemsInstance
        {
            get { return _sunSystemsInstance; }
        }

        /// <summary>
        /// Records the selection code, clears the OK-in-progress flag and clears macro loop
        /// detection; always returns 0.
        /// </summary>
        public override int Open(OpenScreenHandlerParameters paras, ScreenHandlerData data)
        {
            _selectionCode = paras.SelectionCode;
            if (IsPerformingOk)
            {
                IsPerformingOk = false;
            }

            ResetMacroStatus();
            return 0;
        }

        /// <summary>
        /// Clears loop detection only while a macro runs, so the first accept after an open or a
        /// window change is not taken for a repeat of the previous one.
        /// </summary>
        private void ResetMacroStatus() 
        {
            if (_sunSystemsInstance.MacroManager.IsMacroRunning)
            {
                _lastFieldLineNumber = 0;
                _lastFieldNumber = 0;
                _isEmptyParameters = false;
            }
        }

        /**
         * Templates tell us where to place the cursor when the template is accessed.
         * They also indicate where query fields are to be created.
         */
        public override int Template(TemplateScreenHandlerParameters pars, ScreenHandlerData data)
        {
            // Returns 1 when there is no active window or its template succeeds, and 0 when it
            // fails. The field counter and active group are reset for the new template.
            _templateID = pars.TemplateID;
            _lastFieldNumber = 0;
            _activeGroup = -1;
            
            if (_sunSystemsInstance.ScreenNode != null)
            {
                // Builds the navigator panel for this screen, when a screen node exists, before
                // the window applies the template.
                _sunSystemsInstance.ScreenNode.CreatePanel();
            }            
            if (ActiveWindow != null) 
            {
                bool templateSuccessed = ActiveWindow.PerformTemplate(this);
                if (!templateSuccessed)
                {
                    _templateProcessed = false;
                }
                return templateSuccessed ? 1 : 0;
            }
   
            return 1;
        }

        /// <summary>
        /// Paints one field value and advances pars.FieldNumber by one, so consecutive calls fill
        /// consecutive fields. A call for field 3 leaves FieldNumber at 4 and the status blank.
        /// </summary>
        public override int Display(FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            int fldNr = pars.FieldNumber;
            string value = data.Data.TrimEnd(' ');

            // Field 0, or having no window to paint into, means the value is a message. The
            // trimmed text goes to the status bar, and the macro manager is told the current
            // command is not a field command.
            if (fldNr == 0 || ActiveWindow == null)
            {
                try
                {
                    _sunSystemsInstance.MacroManager.IsVaildFieldCommand = false;
                    _sunSystemsInstance.UpdateStatusBarMessage(value);
                }
                catch (NullReferenceException)
                {
                    System.Console.Out.WriteLine("Frame has vanished.  This shouldn't be possible, should it?");
                }
            }
            else
            {
                if (!_templateProcessed)
                {
                    ActiveWindow.PerformTemplate(this);
                    _templateProcessed = true;
                }

                if (ActiveWindow != null && ActiveWindow is QueryStyleForm)
                {
                    WindowScreenParameters windowParams = new WindowScreenParameters(pars.SHParamPtr);
                    // A fixed-position ("P") display on a query style form replaces that form with
                    // an overlay built from the template's window definition under the same window
                    // number. The overlay takes the old form's previous window and title. The old
                    // form is closed, and the overlay becomes active before it paints.
                    if ("P".Equals(windowParams.IsFixedPosition))
                    {
                        QueryStyleForm queryForm = (ActiveWindow as QueryStyleForm);
                        WindowScreenParameters overlayWindowParams = queryForm.WindowParams;
                        Template template = GetActiveTemplate();
                        Window window = GetWindow(template.Code, overlayWindowParams.WindowNumber);
                        SetWindowPosition(window, overlayWindowParams);

                        OverlayForm form = CreateOverlayForm(window, overlayWindowParams, data);

                        _windows[overlayWindowParams.WindowNumber] = form;
                        form.PreviousWindow = _activeWindow.PreviousWindow;
                        form.Text = queryForm.Text;
                        _activeWindow.PerformClose(this);

                        _activeWindow = form;
                        _activeWindow.PerformDisplay(this, pars, data);
                    }
                    else
                    {
                        // Any other display on a query style form is painted by the first
                        // non-query-style window found in _windows.
                        IScreenHandlerWindow parentForm = GetNonQueryStyleForm();
                        if (parentForm != null)
                        {
                            parentForm.PerformDisplay(this, pars, data);
                        }
                    }
                }
                else
                {
                    ActiveWindow.PerformDisplay(this, pars, data);
                }
            }

            //inc. field number
            pars.FieldNumber = fldNr + 1;
            pars.Status = " ";

            // Lets the content panel sync its copy of the parameters after the counter advance,
            // using the last accept data.
            if (ActiveWindow != null && ActiveWindow.ContentPanel != null)
            {
                ActiveWindow.ContentPanel.UpdateParameters(pars, _acceptData, false);
            }
            return 0;
        }

        /// <summary>
        /// Returns the first registered window that is not a QueryStyleForm, or null when every
        /// entry is null or a query style form.
        /// </summary>
        private IScreenHandlerWindow GetNonQueryStyleForm()
        {
            foreach (KeyValuePair<int, IScreenHandlerWindow> entry in _windows)
            {
                if (entry.Value != null && (!(entry.Value is QueryStyleForm)))
                {
                    return entry.Value;
                }
            }

            return null;
        }

        /**
         * This method outlines the Screen Handler model for time of an ST:Accept
         * Function for the 4GL.  It takes the ScreenPanel form model and sends
         * the current set of buttons to display in that form.
         * It also tells the front-end what the next field to be painted is.  It
         * computes this from the current field number completed.
         * 
         * It then waits for the front-end to complete its own computations and
         * then processes what completed status has been received, updates the 
         * 4GL's data structures, and finally sends the FieldScreenHandlerParameters
         * and the ScreenHandlerData back for usage in execution of the STAccept
         * code.
         */
        public override int Accept(Dorveren.SunSystems.V4.App.Interface.FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            // The lock keeps a second Accept from overwriting the shared status, data and
            // parameter buffers while this thread waits for the completion paths to fill them.
            lock (_AcceptLocker)
            {
                _isAccepting = true;
                Status = pars.Status;  
                
                _acceptData = data;
                _fieldParams = pars;
                _tempParams = _fieldParams;

                /**
                 * Explicitly set the status to be the default OK value as
                 * field specific items need it for other functionality, and if
                 * it's set to inappropriate values it could cause the controller
                 * to miss out on important data.
                 */
                _fieldParams.Status = " ";
                // Kept so duplicate to next, duplicate to end and an empty macro carriage return
                // can restore the value the field held when the accept began.
                _initialValue = data.Data;
                int fieldNumber = pars.FieldNumber;
                // The first accept on a window paints it and builds its controls once;
                // IsScreenCreated stops this repeating on later accepts.
                if (!ActiveWindow.IsScreenCreated)
                {
                    ActiveWindow.PerformDisplay(this, pars, data);

                    ActiveWindow.CreateScreen();
                    ActiveWindow.IsScreenCreated = true;
                }

                LayoutWindows();

                // Drops any earlier signal before the window starts accepting, so the wait below
                // wakes only for a Complete made during this accept.
                ResetCompleteEvent();
                // A query style form does not take input itself. The accept is passed to the first
                // non-query-style window, and when that is the main form the toggle makes
                // ActiveWindow return it for the rest of the cycle.
                if (ActiveWindow != null && ActiveWindow is QueryStyleForm)
                {
                    IScreenHandlerWindow parentForm = GetNonQueryStyleForm();                    
                    if (parentForm != null)
                    {
                        parentForm.PerformAccept(this, pars, data);
                        if (parentForm == _form)
                        {
                            _isWindowToggled = true;
                        }
                    }
                }
                else
                {
                    ActiveWindow.PerformAccept(this, pars, data);
                }

                // During playback the macro supplies the input, unless it is paused by error or a
                // completion already arrived. If the main form asks again for the same field and
                // line the macro just fed, the macro is taken to be looping and is paused by
                // error. That check skips the selection field and zero-length placeholders.
                // Otherwise RunMacro enters the next command.
                if (_sunSystemsInstance.MacroManager.IsMacroRunning && !_sunSystemsInstance.MacroManager.IsMacroErrorPaused
                    && (!_isAcceptCompleted))
                {
                    bool isAcceptLoop = (ActiveWindow == _form)
                            && _lastFieldNumber == pars.FieldNumber
                            && _lastFieldLineNumber == pars.FieldLineNumber
                            && pars.FieldNumber != SELECTION_FIELD_NUM
                            && !_isEmptyParameters;
                    bool isNextAccept;
                    if (isAcceptLoop)
                    {
                        RemoveWindowButtons();
                        _sunSystemsInstance.MacroManager.PauseMacroByError();
                        isNextAccept = false;
                    }
                    else
                    {
                        isNextAccept = RunMacro(data, pars);
                    }

                    // False means the macro did not supply a finished input (paused, looping or
                    // ended), so the panel is enabled and the thread waits for the user.
                    if (!isNextAccept)
                    {
                        ChangeContentPanelStatus(true);
                        WaitForCompletion();
                    }
                }
                else
                {
                    // Here the user completes the accept. If a macro is paused by error, the
                    // status bar shows how to resume; with no macro running, the macro log is
                    // written and the panel enabled.
                    if (_sunSystemsInstance.MacroManager.IsMacroRunning) 
                    {
                        if (_sunSystemsInstance.MacroManager.IsMacroErrorPaused) 
                        {
                            _sunSystemsInstance.MacroManager.UpdateStatusBarMessage(_sunSystemsInstance.MacroManager.ResumeMacroMessage);
                        }
                    }
                    else 
                    {
                        _sunSystemsInstance.MacroManager.WriteMacroLog();
                        ChangeContentPanelStatus(true);
                    }

                    WaitForCompletion();
                }

                // Moves the field number for the back end. "B" steps back one field but never
                // below 1, ":" and "&" stay on the current field, and every other status steps
                // forward. Field 5 with status " " becomes 6; field 1 with "B" stays 1.
                if (_fieldParams.Status.Equals("B"))
                {
                    if (_fieldParams.FieldNumber > 1)
                    {
                        _fieldParams.FieldNumber -= 1;
                    }
                }
                else
                {
                    if (!_fieldParams.Status.Equals(":") && !_fieldParams.Status.Equals("&"))
                    {
                        _fieldParams.FieldNumber += 1;
                    }

                    // For an ordinary completion with blank text, a field whose IsZero is false
                    // gets LastFieldValid "S". The lookup uses fieldNumber, the number before the
                    // adjustment above.
                    if (!IsSpecialMark(_fieldParams.Status) && string.IsNullOrEmpty(_acceptData.TextValue.Trim()))
                    {
                        if ((ActiveWindow.ContentPanel != null) && (ActiveWindow.ContentPanel.DisplayModel != null))
                        {
                            ScreenField currentScreenField = ActiveWindow.ContentPanel.DisplayModel.GetField(fieldNumber, _fieldParams.FieldLineNumber);
                            if (currentScreenField != null && !currentScreenField.IsZero)
                            {
                                _fieldParams.LastFieldValid = "S";
                            }
                        }
                    }
                }

                // Clears the status bar, then records the keystroke against the field number the
                // accept started with. After that the content panel syncs the adjusted parameters.
                UpdateStatusBarMessage(string.Empty);
                RecordMacroCommand(fieldNumber, _fieldParams.FieldLineNumber, _fieldParams.Status, data);

                UpdateParameters(_fieldParams, false);

                return 0;
            }
        }

        private void ChangeContentPanelStatus(bool isEnabled) 
        {
            if (ActiveWindow != null && ActiveWindow.ContentPanel != null)
            {
                ActiveWindow.ContentPanel.EnbleDynamicScreenPanel(isEnabled);
            }
        }

        /// <summary>
        /// Asks the content panel of each registered window to lay itself out if needed.
        /// </summary>
        public void LayoutWindows()
        {
            foreach (IScreenHandlerWindow window in _windows.Values)
            {
                window.ContentPanel.LayoutIfNeeded();
            }
        }


        public override int SetupAdjustableFieldParameters(FieldScreenHandlerParameters fieldParams) 
        {
            ActiveWindow.ContentPanel.SetupAdjustableFieldParameters(fieldParams);
            return 0;
        }

        /// <summary>
        /// Replaces the accept data. For a current accept field of type 'X' with justification '0',
        /// the buffer is cleared first, so the new value does not sit on old content. Nothing
        /// happens before the first Accept has supplied _acceptData.
        /// </summary>
        public override void UpdateAcceptData(string value, int length)
        {
            if (_acceptData != null)
            {
                if ((ActiveWindow != null) && (ActiveWindow.ContentPanel != null))
                {
                    ScreenField fld = ActiveWindow.ContentPanel.AcceptField;

                    if ((fld != null) && (fld.Type == 'X') && (fld.Justification == '0'))
                    {
                        _acceptData.ClearData();
                    }
                }
                    
                _acceptData.Data = value;
            }
        }

        public void UpdateAcceptData(string value)
        {
            UpdateAcceptData(value, 0);
        }

        /// <summary>
        /// Stores a numeric form of the value alongside the text; ignored before any accept.
        /// </summary>
        public void UpdateNumericAcceptData(string value)
        {
            if (_acceptData != null)
            {
                _acceptData.SetNumericValue(value);
            }

        }

        /// <summary>
        /// Clears the field and line range on the active window once a main form is set. param gets
        /// success when the content panel accepted the update. It gets "C" when it did not, which
        /// includes an active window that is neither a ScreenPanel nor an OverlayForm.
        /// </summary>
        public override int Clear(FieldScreenHandlerParameters param, ScreenHandlerData data)
        {
            int fieldFrom = param.FieldNumber;
            int fieldTo = param.FieldTo;
            int fieldLineFrom = param.FieldLineNumberFrom;
            int fieldLineTo = param.FieldLineNumberTo;

            if (_form != null)
            {
                ActiveWindow.PerformClear(this, fieldFrom, fieldTo, fieldLineFrom, fieldLineTo);
            }

            bool updateSuccessFlag = UpdateParameters(param, false);

            if (updateSuccessFlag)
            {
                param.SetSuccessStatus();
            }
            else
            {
            param.Status = "C";
            }

            return 0;
        }

        public override void DisplayFieldValue(int fieldNr, string msg)
        {
            if (ActiveWindow != null)
            {
                ActiveWindow.DisplayFieldValue(this, fieldNr, 0, msg, false);
            }
        }

        /// <summary>
        /// Removes an action or menu from the active template and reports success or error on
        /// param. A longer code splits into its first character and the rest. "A0" with main action
        /// "A" listed and MenuItem not "Y" removes menu "A"; "A3" removes that action when listed.
        /// A one-character code is removed only for a top-level action.
        /// </summary>
        public override int DeleteAction(ScreenHandlerParams param)
        {
            Template template = _sunSystemsInstance.ActiveTemplate;
            bool removeSucceed = false;
            string actionCode = param.SelectionCode;
            if (template != null)
            {
                if (!template.IsActionRemoved(actionCode))
                {
                    // Includes removed entries so any code can be looked up; the IsActionRemoved
                    // check above decides whether removal is still allowed.
                    IDictionary<string, TemplateAction> strings = GetActionStrings(template, true);
                    TemplateAction action;
                    if (actionCode.Length > 1)
                    {
                        String subPrefix = actionCode.Substring(0, 1);
                        String subPosfix = actionCode.Substring(1);
                        int slotNumber;
                        if (strings.TryGetValue(subPrefix, out action)
                            && int.TryParse(subPosfix, out slotNumber)
                            && slotNumber == 0 && !"Y".Equals(param.MenuItem))
                        {
                            // An attempt to remove a menu: the whole menu is removed
                            Template.ActionCodes actionCodes = action.ActionCodes;
                            if (actionCodes.subActions != null && (slotNumber == 0) 
                                && !template.isMenuRemoved(subPrefix))
                            {
                                template.RemoveMenu(subPrefix);
                                removeSucceed = true;
                            }
                        }
                        else if (strings.TryGetValue(actionCode, out action))
                        {
                            template.RemoveAction(actionCode);
                            removeSucceed = true;
                        }
                    }
                    else if (strings.TryGetValue(actionCode, out action) && action.ActionCodes.isTopLevel)
                    {
                        template.RemoveAction(actionCode);
                        removeSucceed = true;
                    }
                }

                // The main response code is handled apart from the dictionary and counts as
                // removed only the first time.
                if (BaseResponseTable.Main.Equals(actionCode) && !template.IsMActionRemoved)
                {
                    removeSucceed = true;
                    template.IsMActionRemoved = true;
                }
            }
            
            if (removeSucceed)
            {
                param.SetSuccessStatus();
            }
            else
            {
                param.SetErrorStatus();
            }

            return 0;
        }

        public override int Scroll(ScrollScreenHandlerParams scrollParams)
        {
            return ActiveWindow.ScrollWindow(scrollParams);
        }

        /**
        * Returns a dictionary containing the available actions in the given template
        */
        private IDictionary<string, TemplateAction> GetActionStrings(Template template, bool includeRemoved)
        {
            // Builds entries from each action code the template lists; the instance resolves each
            // to text and postfix, and codes that do not resolve are skipped. A top-level code
            // gets a main entry whose FullCode is its converted code followed by "0000". A sub
            // action is keyed postfix plus sub postfix, with the converted sub code padded to four
            // digits: main 12 and sub 3 give "120003". Removed entries are left out unless
            // includeRemoved is true.
            IDictionary<string, TemplateAction> actions = new Dictionary<string, TemplateAction>();
            if (template != null)
            {
                ICollection<Template.ActionCodes> actionCodes = template.GetActionCodes();
                foreach (Template.ActionCodes actionCode in actionCodes)
                {
                    int code = actionCode.first;
                    int convertedCode = ConvertFullActionCode(code);

                    string text;
                    string postfix;
                    if (_sunSystemsInstance.GetActionStrings(code, out text, out postfix))
                    {
                        TemplateAction mainAction = null;
                        if (actionCode.isTopLevel)
                        {
                            if (!template.IsActionRemoved(postfix) || includeRemoved)
                            {
                                string fullCode = convertedCode + "0000";
                                mainAction = new TemplateAction(actionCode.first, postfix, fullCode, actionCode);
                                actions[postfix] = mainAction;
                            }
                        }
                        
                        if (actionCode.subActions != null)
                        {
                            if (!template.IsActionRemoved(postfix) || includeRemoved)
                            { 
                                foreach (int subActionCode in actionCode.subActions)
                                {
                                    string subText, subPostfix;
                                    if (_sunSystemsInstance.GetActionStrings(subActionCode, out subText, out subPostfix))
                                    {
                                        String subActionStr = postfix + subPostfix;
                                        
                                        if (!template.IsActionRemoved(subActionStr) || includeRemoved)
                                        {
                                            // Only when there is sub display the main is meaningful
                                            int subCode = ConvertFullActionCode(subActionCode);
                                            string fullCode = convertedCode + subCode.ToString(CultureInfo.InvariantCulture).PadLeft(4, '0');
                                            TemplateAction subAction = new TemplateAction(subActionCode, subActionStr, fullCode, null);
                                            actions[subActionStr] = subAction;
                                            // A code that is not top-level gets a main entry only
                                            // once it has a visible sub action, and that entry
                                            // takes the first such sub action's FullCode.
                                            if (mainAction == null)
                                            {
                                                mainAction = new TemplateAction(actionCode.first, postfix, fullCode, actionCode);
                                                actions[postfix] = mainAction;
                                            }

                                            if (mainAction != null)
                                            {
                                                mainAction.SubAction.Add(subAction);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return actions;
        }

        /// <summary>
        /// Subtracts 500 when the code exceeds 500, then 250 when the result exceeds 250. 760 gives
        /// 260 and then 10, 300 gives 50, 500 gives 250, and 250 stays 250.
        /// </summary>
        private int ConvertFullActionCode(int actionCode)
        {
            int convertedCode = actionCode;
            if (convertedCode > 500)
            {
                convertedCode -= 500;
            }
            if (convertedCode > 250)
            {
                convertedCode -= 250;
            }
            return convertedCode;
        }

        /// <summary>
        /// Checks a code typed into the selection field and always returns 0, putting the outcome
        /// in param.Status. "S" means the open report or a template action accepted it. "R" means
        /// it selected a function whose 19-character selection string goes back in shData. Anything
        /// else gets an error status and message.
        /// </summary>
        public override int ValidateSelection(ScreenHandlerData shData, ScreenHandlerParams param)
        {
            string selCode = param.SelectionCode.ToUpper();
            ScreenPanel panel = ActiveWindow as ScreenPanel;
            // An open report gets the first chance to handle the code as a report command.
            if (panel != null && panel.ContentPanel.ViewReport != null)
            {
                bool succeeded = panel.ContentPanel.ViewReport.ProcessActionCommand(selCode);
                if (succeeded)
                {
                    param.Status = "S";
                    return 0;
                }
            }

            if (string.IsNullOrEmpty(selCode))
            {
                SetSelectionErrorStatus(param);
                return 0;
            }

            Template template = GetActiveTemplate();
            
            string currenrBackendSystem = _sunSystemsInstance.CurrentBackendSystem;
            string templateFunction;
            // Authorisation uses the function mapped to the template's name, falling back to the
            // current function.
            if (!_sunSystemsInstance.TemplateFunctions.TryGetValue(template.TemplateName, out templateFunction))
            {
                templateFunction = _sunSystemsInstance.CurrentFunction;
            }

            IDictionary<string, TemplateAction> strings = GetActionStrings(template, true);
            foreach (TemplateAction action in strings.Values)
            {
                // For menu items only top level actions are valid
                bool isValid = true;
                string actionPostfix = action.Code;
                // A one-character code that is not a top-level action names a menu without an
                // action of its own, so it cannot be selected directly.
                if (actionPostfix != null && actionPostfix.Length == 1 && !action.ActionCodes.isTopLevel)
                {
                    isValid = false;
                }

                if (isValid && selCode.Equals(actionPostfix) && !template.IsActionRemoved(actionPostfix))
                {
                    // FullCode is all digits, so "120003" becomes 120003 for the authorisation
                    // check.
                    int action_code = int.Parse(action.FullCode);
                    
                    if (_sunSystemsInstance.IsActionAuthorized(
                            Sun4SystemCodeMapper.GetForeModuleCode(currenrBackendSystem), 
                            templateFunction, 
                            action_code))
                    {
                        param.Status = "S";
                    }
                    else
                    {
                        SetSelectionErrorStatus(param);
                    }
                    return 0;
                }
            }

            // Codes that are not template actions are tried as operations in the current system's
            // main menu template (system code plus "MM01"). The two characters from index 7 of the
            // selection string are an attribute. A super user may select only entries whose
            // attribute is "SS"; other users may select any.
            if (_sunSystemsInstance.IsOperationAuthorized(
                Sun4SystemCodeMapper.GetForeModuleCode(currenrBackendSystem),
                selCode))
            {
                string templateID = currenrBackendSystem + "MM01";
                Template windowTemplate = _sunSystemsInstance.GetTemplate(templateID);
                string value = windowTemplate.GetSelection(selCode);
                
                Console.Out.WriteLine(String.Format("SelCode[{0}] Tempate[{1}] Selection[{2}]", selCode, templateID, value));

                if (!string.IsNullOrEmpty(value))
                {
                    string templateAttribute = value.Substring(7, 2);
                    if (!_sunSystemsInstance.Controller.IsSuperUser || templateAttribute == "SS")
                    {
                        _sunSystemsInstance.CurrentFunction = selCode;
                        value = value.Substring(0, 19);
                        shData.Data = value;
                        param.Status = "R";
                        return 0;
                    }
                }
            }
            
            SetSelectionErrorStatus(param);
            return 0;
        }

        /// <summary>
        /// Shows message 6 of system "SS" on the status bar and marks param as an error.
        /// </summary>
        private void SetSelectionErrorStatus(ScreenHandlerParams param)
        {
            string errorMessage = _sunSystemsInstance.GetMessage("SS", "6");
            _sunSystemsInstance.UpdateStatusBarMessage(errorMessage);
            param.SetErrorStatus();
        }

        public override string GetMessage(string system, int number)
        {
            string message = _sunSystemsInstance.GetMessage(system, number.ToString());
            return message;
        }

        /// <summary>
        /// Creates or reuses a window for the back end's number and makes it active, linking the
        /// old active window as its PreviousWindow so CloseWindow can return to it. The main form's
        /// screen is built and its pending fields written first, so they are not lost behind the
        /// new window. Window 99 gets no template window definition; other numbers use the active
        /// template's, resized by SetWindowPosition.
        /// </summary>
        public override int OpenWindow(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            if (_form != null)
            {
                EnsureScreenCreated(_form);
                _form.ContentPanel.PopulatePendingFields();
            }
            
            int windowNumber = windowParams.WindowNumber;
            Template template = GetActiveTemplate();            
            if (IsPerformingOk)
            {
                IsPerformingOk = false;
            }

            Dorveren.SunSystems.V4.App.Resources.Window window = null;
            bool formWithScrollbars = windowParams.IsHorzBarRequired && windowParams.IsVertBarRequired;
            if (windowParams.WindowNumber != 99)
            {
                window = GetWindow(template.Code, windowNumber);
                SetWindowPosition(window, windowParams);
            }

            IScreenHandlerWindow previousWindow = _activeWindow;

            // The first matching case wins: standard query popup; query style form (window 99 or
            // fixed "P"); embedded window (fixed "Y" with no border or heading); query control
            // inside the current embedded matrix; then a secondary child or overlay when a
            // template window exists. If none applies, the active window is unchanged.
            if (windowParams.IsStandardQuery)
            {
                QueryPopupForm queryPopup = _activeWindow.ContentPanel.CreateQueryPopup(this, _queryField, windowParams, data);
                _activeWindow = queryPopup;
            }
            else if (windowNumber == 99 || windowParams.IsFixedPosition == "P")
            {
                QueryStyleForm queryStyle = _form.ContentPanel.CreateQueryStyleForm(this, windowParams, data);
                _activeWindow = queryStyle;
                // _queryForms lists open query style forms so CloseWindow and SelectWindow can
                // find them.
                _queryForms.Add(queryStyle);
            }
            else if (windowParams.IsFixedPosition == "Y" && windowParams.IsNoBorder && windowParams.IsNoHeading)
            {
                //Temp Embedded Window creation (For Menu bug fix)
                IScreenHandlerWindow embeddedForm = _form.CreateEmbeddedWindow(this, window);
                _activeWindow = embeddedForm;
                if (_windows.ContainsKey(windowNumber))
                {
                    _windows[windowNumber] = embeddedForm;
                }
                else
                {
                    _windows.Add(windowNumber, embeddedForm);
                }
            }
            else if (windowParams.IsQueryStyle && windowParams.IsNoHeading && windowParams.IsProgrammed) 
            {
                QueryEembeddedForm editableMatrix = (_activeWindow as QueryEembeddedForm);
                if (editableMatrix != null)
                {
                    editableMatrix.CreateQueryControl(this, windowParams);
                    // Records which embedded matrix owns this window number; an existing mapping
                    // is kept.
                    if (!_subWindows.ContainsKey(windowParams.WindowNumber))
                    {
                        _subWindows.Add(windowNumber, editableMatrix.WindowNumber);
                    }
                }
            }
            else if (window != null)
            {
                if (formWithScrollbars)
                {
                    IScreenHandlerWindow secondaryChildWindow = _form.CreateSecondaryChildWindow(window);
                    _windows[windowNumber] = secondaryChildWindow;
                    _activeWindow = secondaryChildWindow;

                    _form._formContainer.ActivateElements(false); // It seems any of those windows that have scrollbars do not have any input resource, hance disable all form navigation buttons
                }
                else
                { 
                    OverlayForm form = CreateOverlayForm(window, windowParams, data);

                    _windows[windowNumber] = form;
                    _activeWindow = form;
                }
            }

            // Only a newly activated window is linked back; linking the same window would make it
            // its own predecessor.
            if (_activeWindow != previousWindow)
            {
                _activeWindow.PreviousWindow = previousWindow;
            }
            // A window with both scrollbars is not marked active; its content panel stops
            // buffering instead, and the main form's navigation was switched off above.
            if (!formWithScrollbars)
            {
                _activeWindow.IsActive = true;
                if (previousWindow != null && previousWindow != _activeWindow)
                {
                    previousWindow.IsActive = false;
                }
            }
            else
            {
                _activeWindow.ContentPanel.StopBuffering();
            }
            // Drops the toggle so ActiveWindow returns the window just opened rather than the main
            // form.
            _isWindowToggled = false;

            ResetMacroStatus();
            return 0;
        }

        /// <summary>
        /// Keeps the template window's left and top, and replaces width and depth only with
        /// positive requested values. A request of width 40 and depth 0 over a 60 by 10 window
        /// gives 40 by 10. The window definition object itself is changed.
        /// </summary>
        private static void SetWindowPosition(Dorveren.SunSystems.V4.App.Resources.Window window, WindowScreenParameters windowParams)
        {
            int width;
            if (windowParams.WindowWidth > 0)
            {
                width = windowParams.WindowWidth;
            }
            else
            {
                width = window.Position.Width;
            }

            int depth;
            if (windowParams.WindowDepth > 0)
            {
                depth = windowParams.WindowDepth;
            }
            else
            {
                depth = window.Position.Height;
            }

            Rectangle position = new Rectangle(window.Position.Left, window.Position.Top, width, depth);
            window.Position = position;
        }

        /// <summary>
        /// Virtual so a subclass can supply a different overlay; by default the main form builds a
        /// secondary popup.
        /// </summary>
        protected virtual OverlayForm CreateOverlayForm(Dorveren.SunSystems.V4.App.Resources.Window window, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            return _form.CreateSecondaryPopupWindow(window, windowParams, data);
        }

        public override int BlankWindow(WindowScreenParameters param)
        {
            if (ActiveWindow != null)
            {
                ActiveWindow.WinBlank(param);
            }
            return 0;
        }

        public override int RemoveWindowButtons()
        {
            IScreenHandlerWindow window = ActiveWindow;
            if (window != null)
            {
                window.ShowWindowButtons(false);
            }
            return 0;
        }

        /// <summary>
        /// Picks the window to close. An active query popup comes first. Next is the window
        /// registered under the number if its screen was built; otherwise the active window is
        /// used.
        /// </summary>
        public override int CloseWindow(WindowScreenParameters param)
        {
            IScreenHandlerWindow window;
            if (ActiveWindow is QueryPopupForm)
            {
                window = ActiveWindow;
            }
            else if (_windows.TryGetValue(param.WindowNumber, out window))
            {
                if (!window.IsScreenCreated)
                {
                    window = ActiveWindow;
                }
            }
            else
            {
                window = ActiveWindow;
            }

            if (window != null)
            {
                // For the main form, the first listed query style form is closed and removed. The
                // method returns straight away, so the list is not enumerated again after the
                // change. If none is open, the window registered under the number is closed, and
                // the main form stays active.
                if (window is ScreenPanel)
                {
                    foreach (IScreenHandlerWindow queryForm in _queryForms)
                    {
                        if (queryForm != null)
                        {
                            queryForm.PerformClose(this);
                            _queryForms.Remove(queryForm);
                            return 0;
                        }
                    }

                    IScreenHandlerWindow form;
                    if (_windows.TryGetValue(param.WindowNumber, out form))
                    {
                        form.PerformClose(this);
                        return 0;
                    }
                }
                else if (window is QueryEembeddedForm)
                {
                    // An embedded matrix closes itself. The toggle is set when the window before
                    // it is the main form, so ActiveWindow points there.
                    QueryEembeddedForm matrixForm = (_activeWindow as QueryEembeddedForm);
                    if (matrixForm != null)
                    {
                        IScreenHandlerWindow previousWindow = GetPreviousWindow(matrixForm);
                        _isWindowToggled = (previousWindow == _form);
                        matrixForm.PerformClose(this);
                    }
                }
                else
                {
                    // Any other window leaves the query list. The nearest earlier window whose
                    // screen exists becomes active before this one closes.
                    if (_queryForms.Contains(window))
                    {
                        _queryForms.Remove(window);
                    }

                    _activeWindow = GetPreviousWindow(window);
                    if (_activeWindow != null)
                    {
                        _activeWindow.IsActive = true;
                        _isWindowToggled = (_activeWindow == _form);
                    }

                    window.PerformClose(this);
                }
            }

            if (IsPerformingOk)
            {
                IsPerformingOk = false;
            }
            ResetMacroStatus();
            return 0;
        }

        /// <summary>
        /// Walks PreviousWindow links past windows whose screen was never created. If C's previous
        /// is B (not created) and B's previous is A (created), C gives A. Returns null for null
        /// input or when the chain runs out.
        /// </summary>
        private IScreenHandlerWindow GetPreviousWindow(IScreenHandlerWindow window)
        {
            IScreenHandlerWindow previousWindow = null;
            if (window != null)
            {
                previousWindow = window.PreviousWindow;
                while (previousWindow != null && !previousWindow.IsScreenCreated)
                {
                    previousWindow = previousWindow.PreviousWindow;
                }
            }
            return previousWindow;
        }

        public override int HighlightWindow(WindowScreenParameters parameters)
        {
            QueryEembeddedForm editableMatrix = (_activeWindow as QueryEembeddedForm);            
            if (editableMatrix != null)
            {
                editableMatrix.HighlightWindow(parameters);
            }
            return 0;
        }

        public override int BellWindow(WindowScreenParameters parameters, ScreenHandlerData data)
        {
            QueryPopupForm queryForm = (_activeWindow as QueryPopupForm);
            if (queryForm != null)
            {
                queryForm.Bell(this, parameters, data);
            }
            return 0;
        }

        /// <summary>
        /// Makes the numbered window active. An active embedded matrix first tries to select the
        /// window inside itself and, on success, its own number is used. Otherwise a mapped sub
        /// window reactivates its host matrix.
        /// </summary>
        public int SelectWindow(WindowScreenParameters param)
        {
            int windowNumber = param.WindowNumber;

            QueryEembeddedForm editableMatrix = (_activeWindow as QueryEembeddedForm);
            if (editableMatrix != null) 
            {
                if (editableMatrix.SelectWindow(param)) 
                {
                    windowNumber = editableMatrix.WindowNumber;
                }
            }
            else if (_subWindows.ContainsKey(windowNumber))
            {
                int overlayWindowNumber = _subWindows[windowNumber];
                if (_windows.ContainsKey(overlayWindowNumber))
                {
                    QueryEembeddedForm overlayWindow = (_windows[overlayWindowNumber] as QueryEembeddedForm);
                    if (overlayWindow != null)
                    {
                        overlayWindow.SelectWindow(param);
                        _activeWindow = overlayWindow;
                    }
                }
            }

            // 0 stands for the main form, registered under 98 by SetForm.
            if (windowNumber == 0)
            {
                windowNumber = 98;
            }

            if (_windows.ContainsKey(windowNumber))
            {
                IScreenHandlerWindow window = _windows[windowNumber];

                if (window != null)
                {
                    window.IsActive = true;
                    // Before leaving a window, its screen is built and its pending field values
                    // written, so switching does not drop what was typed into it.
                    if (_activeWindow != window)
                    {
                        if (_activeWindow != null && _activeWindow.ContentPanel != null)
                        {
                            EnsureScreenCreated(_activeWindow);
                            _activeWindow.ContentPanel.PopulatePendingFields();
                        }
                        _activeWindow = window;
                    }
                }
            }

            // Window 99 has no entry in _windows; when exactly one query style form is open, that
            // form becomes active.
            if (windowNumber == 99 && _queryForms.Count == 1)
            {
                _activeWindow = _queryForms[0];
            }
            // The toggle ends up true exactly when the main form is active, so ActiveWindow agrees
            // with _activeWindow.
            _isWindowToggled = (_activeWindow == _form);
            
            ResetMacroStatus();
            return 0;
        }

        private void EnsureScreenCreated(IScreenHandlerWindow window)
        {
            if (window != null && !window.IsScreenCreated)
            {
                window.CreateScreen();
                window.IsScreenCreated = true;
            }
        }

        /// <summary>
        /// Closes the main form and marks the active window's screen as not created, so the next
        /// Accept builds it again. The navigator history is then refreshed.
        /// </summary>
        public override void Close()
        {
            if (_form != null)
            {
                _form.PerformClose(this);
            }
            
            if (ActiveWindow != null)
            {
                ActiveWindow.IsScreenCreated = false;
            }

            _sunSystemsInstance.UpdateNavigatorHistoryBar();
            ResetMacroStatus();
        }

        public override void Reset()
        {
            if (_form != null)
            {
                _form.Reset();
            }   
        }

        /// <summary>
        /// Lets the main form run its exit handling; always returns 1.
        /// </summary>
        public override int Exit()
        {
            if (_form != null)
            {
                _form.PerformExit(this);
            }
            return 1;
        }

        /// <summary>
        /// Releases the Accept, WinAccept or WinAcceptFunction call blocked in WaitForCompletion
        /// and hands it result. IsActionInProgress is set before the signal, so user actions that
        /// arrive while the back end processes are ignored.
        /// </summary>
        public override void Complete(int result)
        {
            _asyncResult = result;
            SunSystemsInstance.IsActionInProgress = true;
            _asynCompletionEvent.Set();
            _isCompleted = true;
            _isAcceptCompleted = true;
        }
        
        /// <summary>
        /// Blocks the calling thread until Complete signals. Unless an OK is being performed, the
        /// wait cursor and IsActionInProgress are cleared first so the user can act. After waking,
        /// IsActionInProgress is set again and Complete's result is returned.
        /// </summary>
        public override int WaitForCompletion()
        {
            _isCompleted = false;
            _isAccepting = false;
            if (!IsPerformingOk)
            {
                _sunSystemsInstance.UserWaitCursor = false;
                Log.Debug("SunSystems switches IsActionInProgress as false");
                SunSystemsInstance.IsActionInProgress = false;
            }
            _asynCompletionEvent.WaitOne();
            Log.Debug("SunSystems switches IsActionInProgress as true");
            SunSystemsInstance.IsActionInProgress = true;
            _isAcceptCompleted = false;
            return _asyncResult;
        }

        private void ResetCompleteEvent() 
        {
            _isAcceptCompleted = false;
            _asynCompletionEvent.Reset();
        }

        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
        }

        /// <summary>
        /// Ends the current accept as if the main response had been entered, with result 1. Ignored
        /// while an action is already being processed.
        /// </summary>
        public override void AbortAccept()
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }
            _fieldParams.Status = " ";
            if (_acceptData != null)
            {
                _acceptData.Data = BaseResponseTable.Main;
            }
            _activeGroup = -1; 
            Complete(1);
        }

        /// <summary>
        /// For a child window, completes the accept with status "w" and LastFieldValid "S", and
        /// turns off the navigator search. Does nothing for other windows or before the first
        /// accept.
        /// </summary>
        public void PerformClick()
        {
            if ((_fieldParams != null) && (_activeWindow is ChildWindow))
            {
                _fieldParams.LastFieldValid = "S";
                _fieldParams.Status = "w";
                _sunSystemsInstance.ScreenNode.SearchEnabled = false;
                Complete(0);
            }
        }

        /// <summary>
        /// Returns true when the OK was handled here: a child window reports its switch status, or
        /// the accept field is a large field. Returns false while an action is in progress or for
        /// any other field.
        /// </summary>
        public bool PerformOK()
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return false;
            }
            if (_activeWindow is ChildWindow)
            {
                ChildWindow childWindow = (ChildWindow)_activeWindow;
                childWindow.ReportSwitchStatus();
                return true;
            }
            if (ActiveWindow.ContentPanel.AcceptField is LargeScreenField)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decides like PerformOK, except that for an ordinary field the accept is cancelled
        /// through Cancel before false is returned.
        /// </summary>
        public bool PerformCancel()
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return false;
            }
            if (_activeWindow is ChildWindow)
            {
                ChildWindow childWindow = (ChildWindow)_activeWindow;
                childWindow.ReportSwitchStatus();
                return true;
            }
            if (ActiveWindow.ContentPanel.AcceptField is LargeScreenField)
            {
                return true;
            }
            Cancel();
            return false;
        }

        /// <summary>
        /// Completes the accept with the escape status "!"; nothing is completed before any accept
        /// has run.
        /// </summary>
        public void Cancel()
        {
            IsPerformingOk = false;
            if (_fieldParams != null)
            {
                _fieldParams.Status = "!";
                Complete(0);
            }
        }

        public MacroManager MacroManager
        {
            get { return _sunSystemsInstance.MacroManager; }
        }

        /// <summary>
        /// Shows text through a message reporter with severity "W", number "3" and a blank system.
        /// </summary>
        public void ShowMessage(string text)
        {
           string system = " ";
           string severity = "W";
           string msgNo = "3";

            MessageReporter reporter = new MessageReporter(_sunSystemsInstance, text, severity, msgNo, system);
            reporter.ShowMessage();
        }

        public void HandleMacroRequest(int fieldLength) 
        {
           _sunSystemsInstance.MacroManager.HandleMacroRequest(fieldLength);
        }

        public void HandleContextInfoRequest()
        {
            // Shown modally, so this call returns only when the context form closes.
            ContextInformationForm queryForm = new ContextInformationForm(_sunSystemsInstance.Controller);
            queryForm.ShowDialog();
        }

        /// <summary>
        /// Status "." leaves the entered data as it is and completes.
        /// </summary>
        private void Duplicate() 
        {
            _fieldParams.Status = ".";
            Complete(0);
        }

        /// <summary>
        /// Status "=" restores and redisplays the value the field had when the accept started. On
        /// template "RD39" the entered data is left as it is.
        /// </summary>
        private void DuplicatetoNext(int fieldNum)
        {
            _fieldParams.Status = "=";

            if(!"RD39".Equals(_templateID))
            {
                _acceptData.Data = _initialValue;
                DisplayFieldValue(fieldNum, _initialValue);
            }

            Complete(0);
        }

        /// <summary>
        /// Status ":" always restores and redisplays the starting value; Accept then keeps the
        /// field number unchanged for this status.
        /// </summary>
        private void DuplicateToEnd(int fieldNum)
        {
            _fieldParams.Status = ":";
            _acceptData.Data = _initialValue;

            DisplayFieldValue(fieldNum, _initialValue);

            Complete(0);
        }

        /// <summary>
        /// Completion from a key code. It acts only while Accept is waiting and at most once per
        /// wait, because _isAccepting is set on entry. A running macro may take the value as a
        /// resume command. Otherwise the status becomes the byte's character (66 gives "B"), a
        /// non-null value replaces the data, and a non-negative cursorTo moves the cursor.
        /// </summary>
        public void CompleteAccept(byte status, string value, int cursorTo)
        {
            if (_isAccepting)
            {
                return;
            }
            _isAccepting = true;
            if (MacroCompleteAccept(value))
            {
                return;
            }

            if (_tempParams != null)
            {
                FieldScreenHandlerParameters acceptParams = _tempParams;
                _tempParams = null;
                acceptParams.Status = ((char)status).ToString();

                if (value != null)
                {
                    _acceptData.Data = value;
                }

                if (cursorTo >= 0)
                {
                    acceptParams.Cursor = cursorTo;
                }

                Complete(0);
            }
        }

        /// <summary>
        /// Tells whether value is the macro resume command and, while a macro runs, resumes it.
        /// After an error pause the panel is disabled again because the macro will supply input;
        /// after an ordinary pause playback continues.
        /// </summary>
        private bool IsMacroResume(string value) 
        {
            bool isMacroResume = _sunSystemsInstance.MacroManager.IsMacroResumeCommand(value);
            if (_sunSystemsInstance.MacroManager.IsMacroRunning)
            {
                if (isMacroResume)
                {
                    if (_sunSystemsInstance.MacroManager.IsMacroErrorPaused)
                    {
                       _sunSystemsInstance.MacroManager.IsVaildFieldCommand = true;
                       _sunSystemsInstance.MacroManager.ResumeMacroFromErrorPause();
                       ChangeContentPanelStatus(false);
                    }
                    
                    if (_sunSystemsInstance.MacroManager.IsMacroPaused)
                    {
                        _sunSystemsInstance.MacroManager.ResumeMacro();
                    }
                }
            }

            return isMacroResume;
        }

        /// <summary>
        /// Returns true when a running macro consumes the completion. That happens when the value,
        /// or the current accept text if no value is given, is the resume command; the next macro
        /// command is then entered and the accept completed. Any other value resumes a paused
        /// macro, and false lets the normal completion proceed.
        /// </summary>
        private bool MacroCompleteAccept(string value) 
        {
            if (_sunSystemsInstance.MacroManager.IsMacroRunning)
            {
                string fieldValue;
                if (string.IsNullOrEmpty(value))
                {
                    fieldValue = _acceptData.TextValue.Trim();
                }
                else
                {
                    fieldValue = value.Trim();
                }

                if (IsMacroResume(fieldValue))
                {
                    RunMacro(_acceptData, _fieldParams);
                    Complete(0);
                    return true;
                }
                else 
                {
                    if (_sunSystemsInstance.MacroManager.IsMacroPaused)
                    {
                        _sunSystemsInstance.MacroManager.ResumeMacro();
                    }
                }
            }

            return false;
        }

        public void SetData(string data)
        {
            if (data != null)
            {
                _acceptData.Data = data;
            }
        }

        /// <summary>
        /// Completion from the UI with a status string. A special-mark value goes to
        /// HandleSpecialMarks, which completes the accept itself; in the selection field the view
        /// action key opens the selection query. In every other case, or when those handlers
        /// decline, the accept completes with result 0.
        /// </summary>
        public override void CompleteAccept(string status, string value, int cursorTo)
        {
            if (MacroCompleteAccept(value)) 
            {
                return;
            }

            _fieldParams.Status = status;
            int fieldNum = _fieldParams.FieldNumber;
            if (value != null)
            {
                _acceptData.Data = value;
                if (IsSpecialMark(value))
                {
                    // The mark test above uses the untrimmed value, so only a bare one-character
                    // mark reaches this byte conversion.
                    byte acceptedValue = (byte)value.Trim()[0];
                    if (HandleSpecialMarks(acceptedValue))
                    {
                        return;
                    }
                }
                else if (fieldNum == SELECTION_FIELD_NUM && HandleViewAction(value))
                {
                    return;
                }
            }

            Complete(0);
        }

        /// <summary>
        /// True only for a one-character value found in SPECIAL_MARKS: "=" counts, "==" and " =" do
        /// not.
        /// </summary>
        public bool IsSpecialMark(string value)
        {
            return ((value.Length == 1) && SPECIAL_MARKS.IndexOf(value) != -1);
        }

        /// <summary>
        /// Applies a special mark to the current accept and returns true once it has completed it.
        /// The accept field is used when it is not the selection field, and its focus is cleared;
        /// otherwise field 80 is used. Unknown marks, or no accept yet, return false.
        /// </summary>
        public bool HandleSpecialMarks(byte value)
        {
            if (_fieldParams != null)
            {
                ScreenField acceptedField = null;
                if (ActiveWindow.ContentPanel != null)
                {
                    acceptedField = ActiveWindow.ContentPanel.AcceptField;
                }
                int fieldNum;

                bool isInRegularField = acceptedField != null && acceptedField.FieldNum != SELECTION_FIELD_NUM;
                if (isInRegularField)
                {
                    fieldNum = acceptedField.FieldNum;
                    if (ActiveWindow != null && ActiveWindow.ContentPanel != null)
                    {
                        ActiveWindow.ContentPanel.FocusedField = null;
                    }
                }
                else
                {
                    fieldNum = SELECTION_FIELD_NUM;
                }

                switch (value) 
                {
                    // '!' shows the field's raw value again before cancelling.
                    case (byte)'!':
                        if (isInRegularField)
                        {
                            acceptedField.DisplayRawValue();
                        }
                        Cancel();
                        return true;
                    case (byte)'.':
                        Duplicate();
                        return true;
                    case (byte)':':
                        DuplicateToEnd(fieldNum);
                        return true;
                    case (byte)'=':
                        DuplicatetoNext(fieldNum);
                        return true;
                    // '&' queries the field, or else the selection field, which returns false only
                    // when no template is active.
                    case (byte)'&':
                        if (isInRegularField)
                        {
                            PerformQuery(acceptedField);
                            return true;
                        }
                        else 
                        {
                            return PerformQueryOnSelectionField();
                        }
                }
            }
            return false;
        }
       
        /// <summary>
        /// A value equal to the template action menu's view action keys, ignoring case, starts the
        /// selection-field query; anything else returns false.
        /// </summary>
        private bool HandleViewAction(string value)
        {

            if (_form != null && _form.TemplateActionMenu != null)
            {
                String viewActionKeys = _form.TemplateActionMenu.ViewActionKeys;
                if (!string.IsNullOrEmpty(viewActionKeys))
                {
                    if (viewActionKeys.Equals(value, StringComparison.InvariantCultureIgnoreCase)) 
                    {  
                        return PerformQueryOnSelectionField();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sets status "&amp;" and completes, even when there is no query data. When the template
        /// has query data for field 80, the data sent is 80 spaces followed by it, so the query
        /// data starts at index 80. Returns false only without an active template.
        /// </summary>
        private bool PerformQueryOnSelectionField()
        {
            Template template = _sunSystemsInstance.ActiveTemplate;
            if (template != null)
            {
                _fieldParams.Status = "&";
                string response = template.GetQueryData(InteractiveScreenModel.SELECTION_FIELD_NUM);
                if (!string.IsNullOrEmpty(response))
                {
                    response = String.Empty.PadRight(InteractiveScreenModel.SELECTION_FIELD_NUM) + response;
                    _acceptData.Data = response;
                }
                Complete(0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Feeds the first response as the field's input. During playback it goes through the same
        /// entry as a macro line; otherwise it becomes the accept data and is painted. The accept
        /// then completes with the current status and a cursor one past the current field.
        /// </summary>
        public override void AddResponses(IList<string> responses) 
        {
            string fieldValue = responses[0];

            if (_sunSystemsInstance.MacroManager.IsMacroRunning)
            {
                ScreenField sField = ActiveWindow.ContentPanel.DisplayModel.GetField(_fieldParams.FieldNumber, _fieldParams.FieldLineNumber);
                EnterCommand(fieldValue, sField, _fieldParams, _acceptData);
                RefreshUIByMacro(fieldValue, _acceptData, _fieldParams);
            }
            else
            {
                _acceptData.Data = fieldValue;
                ActiveWindow.PerformDisplay(this, _fieldParams, _acceptData);
            }

            CompleteAccept(_fieldParams.Status, fieldValue, (_fieldParams.FieldNumber+1));
        }

        public string QueryReturnStatus
        {
            get
            {
                return _queryReturnStatus;
            }
            set
            {
                _queryReturnStatus = value;
            }
        }

        public bool IsQueryProcessed
        {
            get
            {
                return _isQueryProcessed;
            }
        }

        /// <summary>
        /// Clears the query flag and query field set by PerformQuery once the query result has been
        /// handled.
        /// </summary>
        public void CompleteQueryPostProcess()
        {
            _isQueryProcessed = false;
            _queryField = null;
        }

        public QueryField QueryField
        {
            get
            {
                return _queryField;
            }
            set
            {
                _queryField = value;
            }
        }

        public bool IsQueryReady
        {
            get
            {
                return _isQueryReady;
            }
            set
            {
                _isQueryReady = value;
            }
        }

        public override void AmendQuery(ScreenHandlerQueryParams param, ScreenHandlerData data)
        {
            ActiveWindow.ContentPanel.AmendQuery(param, data);                                                
        }

        /// <summary>
        /// Starts a field query and completes the accept with status "&amp;"; ignored while an
        /// action is in progress. For an enabled query field with a queriable control, the data
        /// sent is the field number when there is no query data, else the field text padded to 80
        /// characters followed by the query data. A large field describes itself in the parameters
        /// instead, with length 80 and LastFieldValid blank.
        /// </summary>
        public void PerformQuery(ScreenField screenField) 
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }

            QueryField queryField = (screenField as QueryField);
            if (queryField != null && queryField.QueryEnabled)
            {
                queryField.IsQueried = true;
                ActiveWindow.ContentPanel.CheckSkipField(queryField);

                if (queryField.Control is QueriableEntryControl)
                {                   
                    // The resolution code query of template SSRU01 is served by the macro query form
                    if (GetActiveTemplate().Code == "SSRU01" && queryField.FieldNum >= 4) 
                    {
                        MacroQueryForm macroQueryForm = new MacroQueryForm();
                        macroQueryForm.Initialize(_sunSystemsInstance);
                        // The accept is not completed on this path; a chosen result is typed into
                        // the accept field and focus returns to it.
                        if (macroQueryForm.ShowDialog() == DialogResult.OK)
                        {
                            ActiveWindow.ContentPanel.AcceptField.SetText(macroQueryForm.Result);
                            ActiveWindow.ContentPanel.AcceptField.Focus();
                        }

                        return;
                    }

                    string queryData = queryField.QueryData;
                    _queryField = queryField;

                    string responseData;
                    if (string.IsNullOrEmpty(queryData))
                    {
                        // A field numbered 12 with no query data sends "12".
                        responseData = queryField.FieldNumber.ToString();
                    }
                    else
                    {
                        responseData = queryField.Text.PadRight(InteractiveScreenModel.SELECTION_FIELD_NUM) + queryData;
                    }

                    _acceptData.Data = responseData;
                }
                _fieldParams.Status = "&";
                _isQueryProcessed = true;
                QueryField = queryField;
                Complete(0);
            }
            else if (screenField is LargeScreenField)
            {
                _fieldParams.Status = "&";
                _fieldParams.FieldLength = SELECTION_FIELD_NUM;
                _fieldParams.FieldType = screenField.Type.ToString();
                _fieldParams.Justification = screenField.Justification.ToString();
                _fieldParams.FieldDisplay = screenField.DisplayMode.ToString();
                _fieldParams.LastFieldValid = " ";
                _isQueryProcessed = true;
                Complete(0);
            }
        }

        /// <summary>
        /// Window 0 with Select "Y" makes ActiveWindow return the main form. Window 0 otherwise
        /// drops the toggle only when the current window's screen exists, and any other number
        /// always drops it.
        /// </summary>
        public override int ToggleWindow(Dorveren.SunSystems.V4.App.Interface.WindowScreenParameters windowParams)
        {
            if (windowParams.WindowNumber == 0) 
            {
                if (windowParams.Select == "Y")
                {
                    _isWindowToggled = true;
                }
                else if (_activeWindow != null && _activeWindow.IsScreenCreated)
                {
                    _isWindowToggled = false;
                }
            }
            else 
            {
                _isWindowToggled = false;
            }

            return 0;
        }
        /// <summary>
        /// The window most calls act on: the main form while toggled, otherwise _activeWindow. Code
        /// that reads _activeWindow directly, such as OpenWindow, WinAccept and HighlightWindow,
        /// ignores the toggle.
        /// </summary>
        public IScreenHandlerWindow ActiveWindow
        {
            get
            {
                if (_isWindowToggled)
                {
                    return _form;
                }
                return _activeWindow;
            }
        }

        public override int WinDisplay(WindowScreenParameters windowParams, ScreenHandlerData data)
        {            
             IScreenHandlerWindow window = ActiveWindow;
             if (window != null)
            {
                window.DisplayFieldValue(this, windowParams.FieldNumber, windowParams.LineNumber, data.Data, windowParams.IsHighlight);
            }

            return 0;
        }

        public override int WinScrollBar(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            IScreenHandlerWindow window = ActiveWindow;
            if (window != null)
            {
                window.SetScrollPosition(windowParams.Pointer, windowParams.LastRec, windowParams.IsVertBarRequired);
            }

            return 0;
        }

        /// <summary>
        /// Lays out the windows and updates the main form's action menu for the field. It waits for
        /// completion only when the active window reports that it has started accepting a function
        /// key.
        /// </summary>
        public override int WinAcceptFunction(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            LayoutWindows();
            if (_form != null)
            {
                _form.UpdateActionMenuStatus(windowParams.FieldNumber);
            }
            
            if (_activeWindow.AcceptFunctionKey(this, windowParams, data))
            {
                WaitForCompletion();
            }

            QueryStyleForm queryForm = (_activeWindow as QueryStyleForm);
            if (queryForm != null)
            {
                /*
                 * Fixed bugs:
                 * 1. Menu with Window navigaiton has navigaion icon remaining selected.
                 * 2. Programmed fields in some ss menus aren't cleared off when window is closed wtih ESC.
                 */
                if ("S".Equals(windowParams.Highlight))
                {
                    // On a query style form, a highlight of "S" is reset to blank, and an escape
                    // status is written as "!" while a macro is being recorded.
                    windowParams.Highlight = " ";
                }

                if (this.MacroManager.IsMacroRecording && ("!".Equals(windowParams.WinStatus)))
                {
                    this.MacroManager.RecordMacroCommand("!");
                }
            }

            return 0;
        }

        public override int UpdateWindowTitle(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            // The title is changed only when the active window has the number the back end named.
            if (_activeWindow != null && _activeWindow.WindowNumber == windowParams.WindowNumber)
            {
                _activeWindow.UpdateWindowTitle(data.Data.Trim());
            }

            return 0;
        }

        public override int WinAccept(WindowScreenParameters windowParams, WindowScreenHandlerData data)
        {
            // Waits only when the active window reports that it has started a window accept.
            if (_activeWindow.WinAccept(this, windowParams, data))
            {
                WaitForCompletion();
            }

            return 0;
        }
 
        /// <summary>
        /// Acts only on an overlay: shows its background, hides its buttons and builds its screen
        /// if that has not happened yet.
        /// </summary>
        public override int ShowWindow()
        {
            IScreenHandlerWindow window = ActiveWindow;
            if (window != null && window is OverlayForm)
            {
                window.ContentPanel.ShowBackground();
                window.ShowWindowButtons(false);
                EnsureScreenCreated(window);
            }
            return 0;
        }

        /// <summary>
        /// Disables the panel and hides the window buttons while the macro types, then enters the
        /// macro's command for the field being accepted. Returns true when a command was entered
        /// and Accept need not wait.
        /// </summary>
        private bool RunMacro(ScreenHandlerData data, FieldScreenHandlerParameters pars)
        {
            ChangeContentPanelStatus(false);
            RemoveWindowButtons();

            ScreenField sField = ActiveWindow.ContentPanel.DisplayModel.GetField(pars.FieldNumber, pars.FieldLineNumber);

            return ExecuteMacroCommand(data, pars, sField);
        }

        /// <summary>
        /// Records which field the macro is about to feed, for loop detection. A selection field
        /// clears that record and, if the macro is paused, hands input to the user. A zero-length
        /// field whose type, justification and display are all "0" is flagged as empty, so repeated
        /// accepts on it are not taken for a loop.
        /// </summary>
        private bool ExecuteMacroCommand(ScreenHandlerData data, FieldScreenHandlerParameters pars, ScreenField field) 
        {
            if (pars.IsSelectionField) 
            {
                _lastFieldNumber = SELECTION_FIELD_NUM;
                _lastFieldLineNumber = 0;
                _isEmptyParameters = false;

                if (_sunSystemsInstance.MacroManager.IsMacroPaused) 
                {
                    ChangeContentPanelStatus(true);
                    return false;
                }
            }
            else
            {
                _lastFieldNumber = pars.FieldNumber;
                _lastFieldLineNumber = pars.FieldLineNumber;
                _isEmptyParameters = (pars.FieldLength == 0)
                                && (pars.FieldType == ZERO)
                                && (pars.Justification == ZERO)
                                && (pars.FieldDisplay == ZERO);
            }

           _sunSystemsInstance.MacroManager.IsVaildFieldCommand = true;
            // A pending calc copy-out first consumes one command value and moves past that line.
            if (_sunSystemsInstance.MacroManager.IsCalcCopyout)
            {
                _sunSystemsInstance.MacroManager.IsCalcCopyout = false;

                _sunSystemsInstance.MacroManager.GetCommandValue(pars.IsSelectionField);
                _sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
            }

            string command = GetCommand(field, pars);
            if (_sunSystemsInstance.MacroManager.IsMacroRunning) 
            {
                // A pause command moves past itself, pauses playback, shows the resume hint and
                // leaves input to the user.
                if (Macro.IsPauseCommand(command))
                {
                    _sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
                    _sunSystemsInstance.MacroManager.PauseMacro();
                    _sunSystemsInstance.MacroManager.UpdateStatusBarMessage(_sunSystemsInstance.MacroManager.ResumeMacroMessage);
                    
                    ChangeContentPanelStatus(true);
                    return false;
                }

                command = EnterCommand(command, field, pars, data);
                RefreshUIByMacro(command, data, pars);

                _sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
            }
            else 
            {
                // Playback has stopped: the search control (selection field) or the panel is
                // enabled for the user, and false makes Accept wait.
                if (pars.FieldNumber == SELECTION_FIELD_NUM)
                {
                    _sunSystemsInstance.MacroManager.EnableSearchControl(true);
                }
                else 
                {
                    ChangeContentPanelStatus(true);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies commands until one is accepted. When AcceptMacroCommand rejects one (a numeric
        /// value that failed validation), the line is skipped and the field shows the text it
        /// handed back. The next line's command is then tried.
        /// </summary>
        private string EnterCommand(string command, ScreenField field, FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            while (!AcceptMacroCommand(ref command, data, field))
            {
                _sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
                if (field != null)
                {
                    field.RawValue = command;
                    field.UpdateDisplay(command);
                }
                command = GetCommand(field, pars);
            }

            return command;
        }

        /// <summary>
        /// Reads the next command for the field. Without a screen field, a selection command is
        /// passed through SubstringCommand with 2 and uppercased. For a numeric field, a leading
        /// value before the first space is kept when it parses, so "125 rent" gives "125". With a
        /// field, trailing spaces are removed.
        /// </summary>
        private string GetCommand(ScreenField field, FieldScreenHandlerParameters pars) 
        {
            string command = _sunSystemsInstance.MacroManager.GetCommandValue(pars.IsSelectionField);
            if (field == null)
            {
                if (pars.IsSelectionField)
                {
                    command = _sunSystemsInstance.MacroManager.SubstringCommand(command, 2).ToUpper();
                }
            }
            else
            {
                if (field.IsNumericalValue)
                {
                    int index = command.IndexOf(" ");
                    if (index > 0)
                    {
                        string tmpCmd = command.Substring(0, index);
                        decimal temp;
                        if (field.TryParseNumericalValue(tmpCmd, out temp))
                        {
                            command = tmpCmd;
                        }
                    } 
                }

                command = command.TrimEnd();
            }
            return command;
        }

        /// <summary>
        /// In the selection field, any command other than a carriage return is mirrored in
        /// uppercase in the navigator's search box, with searching turned off. The window then
        /// repaints the field.
        /// </summary>
        private void RefreshUIByMacro(string command, ScreenHandlerData data, FieldScreenHandlerParameters pars) 
        {
            if ((pars.FieldNumber == SELECTION_FIELD_NUM)
                && !Macro.IsCarriageReturn(command) 
                && _sunSystemsInstance.ScreenNode != null)
            {
                _sunSystemsInstance.ScreenNode.SearchEnabled = false;
                _sunSystemsInstance.ScreenNode.ParentContainer.Frame.CurrentNavContainer.SearchControl.UpdateSearchValue(command.ToUpper());
            }
            ActiveWindow.PerformDisplay(this, pars, data);
        }

        /// <summary>
        /// Turns one macro command into the accept's status and data. The checks run in order and
        /// the first match wins. Returns false only when a numeric value fails validation; the
        /// error status is then set and command holds the text to show.
        /// </summary>
        private bool AcceptMacroCommand(ref string command, ScreenHandlerData data, ScreenField field) 
        {
            // Only the pattern checks use the shortened command; later branches work on the full
            // command.
            string filteredCommand = FilterOutComment(command, field);

            // specia macro commands
            if (Macro.ALT_B_REGEX.IsMatch(filteredCommand))
            {
                _fieldParams.Status = "B";
            }
            else if (Macro.ESCAPE_REGEX.IsMatch(filteredCommand))
            {
                _fieldParams.Status = "!";
            }
            else if (Macro.HYPHEN_REGEX.IsMatch(filteredCommand))
            {
                // A hyphen blanks the field. A convertible numeric field keeps its display text
                // but gets numeric 0; any other field has its data cleared.
                if (field != null && field.IsNumericalValue && field.IsConvertibleNumeric)
                {
                    data.Data = field.GetValue();
                    data.SetNumericValue(ZERO);
                }
                else
                {
                    data.ClearData();
                }
            }
            else if (Macro.DUP_TO_END_REGEX.IsMatch(filteredCommand))
            {
                _fieldParams.Status = ":";
            }
            else if (Macro.DUPLICATE_REGEX.IsMatch(filteredCommand))
            {
                _fieldParams.Status = ".";
            }
            else if (Macro.DUP_TO_NEXT_REGEX.IsMatch(filteredCommand))
            {
                _fieldParams.Status = "=";
            }
            else if (Macro.IsCarriageReturn(filteredCommand) || filteredCommand == "")
            {
                // A carriage return or empty command keeps the current value: the starting value
                // without a field, or the field's raw value. For a numeric field that raw value is
                // validated, formatted and stored as a number, using 0 when it is zero or does not
                // parse.
                _fieldParams.Status = "\0";
                if (field == null)
                {
                    _acceptData.Data = _initialValue;
                }
                else 
                {
                    if (field.IsNumericalValue) 
                    {
                        string text = field.RawValue;
                        string status = "";
                        if (!ValidateNumericValue(field, ref text, ref status))
                        {
                            _fieldParams.Status = status;
                            command = text;
                            return false;
                        }

                        text = field.FormatRawValue(text);

                        if (field.IsConvertibleNumeric)
                        {
                            decimal numericValue;
                            if (field.TryParseNumericalValue(text, out numericValue))
                            {
                                if (numericValue == 0)
                                {
                                    UpdateNumericAcceptData(ZERO);
                                }
                                else
                                {
                                    string normalizeText = field.NormalizeValue(text);
                                    UpdateNumericAcceptData(normalizeText);
                                }
                            }
                            else
                            {
                                UpdateNumericAcceptData(ZERO);
                            }
                        }
                    }
                    UpdateAcceptData(field.RawValue);
                }
            }
            else if ((field != null) && field.IsNumericalValue && (field.Justification == 'B') && field.IsTransactionChar(command))
            {
                _fieldParams.Status = command.ToUpper();
            }
            else if (!string.IsNullOrEmpty(command) && command.Length != 0) 
            {
                if (field == null)
                {
                    UpdateAcceptData(command.ToUpper());
                }
                else 
                {
                    // A lone "T" surrounded by spaces is trimmed to "T".
                    if ("T".Equals(command.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        command = command.Trim();
                    }

                    if (field.IsNumericalValue) 
                    {
                        string status = "";
                        string text = FilterOutComment(command, field);
                        if (!ValidateNumericValue(field, ref text, ref status))
                        {
                            _fieldParams.Status = status;
                            return false;
                        }

                        if (field.IsConvertibleNumeric)
                        {
                            string normalizeCommand = field.NormalizeValue(command);

                            UpdateNumericAcceptData(normalizeCommand); //Fix: 409
                        }
                    }

                    command = field.FormatRawValue(command);

                    if (field.IsUppercase)
                    {
                        command = command.ToUpper();
                    }

                    // Recording stores a typed "-" as "_" and a blank as "-". So an underscore
                    // command puts back a literal "-" (numeric 0 for numeric fields), while the
                    // hyphen command above blanks the field.
                    if (Macro.UNDERSCORE_REGEX.IsMatch(command.Trim()))
                    {
                        command = "-";
                        if (field.IsNumericalValue)
                        {
                            UpdateNumericAcceptData(ZERO);
                        }
                    }

                    UpdateAcceptData(command, field.Length);
                }
            }

            return true;
        }

        /// <summary>
        /// Cuts a command longer than the field's length (at least 2) and trims its end, so text
        /// after the value is ignored when matching. With a 5-character field "ABCDE rest" gives
        /// "ABCDE"; with no field "AB rest" gives "AB". Shorter commands are returned as they are.
        /// </summary>
        private string FilterOutComment(string command, ScreenField field) 
        {
            string filteredCommand = command;                        

            int maxLength = 2;
            if (field != null && field.Length > maxLength)
            {
                maxLength = field.Length;
            }

            if (!string.IsNullOrEmpty(filteredCommand) && filteredCommand.Length > maxLength)
            {
                filteredCommand = filteredCommand.Substring(0, maxLength).TrimEnd();
            }



            return filteredCommand;
        }

        /// <summary>
        /// While recording, writes what the user did at this accept as a macro line. The selection
        /// field records the first three characters of the data. An input field with status " "
        /// records its text cut to the field length and trimmed, storing a blank as "-" and a
        /// literal "-" as "_". Display fields are not recorded.
        /// </summary>
        private void RecordMacroCommand(int fieldNumber, int lineNumber, string status, ScreenHandlerData data)
        {
            if (_sunSystemsInstance.MacroManager.IsMacroRecording)
            {
                if (fieldNumber == SELECTION_FIELD_NUM)
                {
                    string macroCmd = data.Data.Substring(0, 3);
                    _sunSystemsInstance.MacroManager.RecordMacroCommand(macroCmd);
                }
                else
                {
                    ScreenField field = ActiveWindow.ContentPanel.DisplayModel.GetField(fieldNumber, lineNumber);
                    if (field != null && !field.IsDisplayField)
                    {
                        if (status.Equals(" "))
                        {
                            string macroCmd = data.TextValue.Substring(0, field.Length).Trim();
                            if (string.IsNullOrEmpty(macroCmd))
                            {
                                _sunSystemsInstance.MacroManager.RecordMacroCommand("-");
                            }
                            else if (macroCmd.Equals("-"))
                            {
                                _sunSystemsInstance.MacroManager.RecordMacroCommand("_");
                            }
                            else 
                            {
                                _sunSystemsInstance.MacroManager.RecordMacroCommand(macroCmd);
                            }
                        }
                        else
                        {
                            // record transaction string
                            if (field.IsNumericalValue && (field.Justification == 'B'))
                            {
                                if (status.Equals("J"))
                                {
                                    _sunSystemsInstance.MacroManager.RecordMacroCommand("J");
                                    return;
                                }
                                else if (status.Equals("P"))
                                {
                                    _sunSystemsInstance.MacroManager.RecordMacroCommand("P");
                                    return;
                                }
                                else if (status.Equals("T"))
                                {
                                    _sunSystemsInstance.MacroManager.RecordMacroCommand("T");
                                    return;
                                }
                                else if (status.Equals("U"))
                                {
                                    _sunSystemsInstance.MacroManager.RecordMacroCommand("U");
                                    return;
                                }
                            }

                            // A back step is stored as "^" and a carriage return status "\0" as
                            // "<>". A query is not recorded, and any other status is stored as
                            // itself.
                            if (status.Equals("B"))
                            {
                                _sunSystemsInstance.MacroManager.RecordMacroCommand("^");
                            }
                            else if (status.Equals("&"))
                            {
                                return;
                            }
                            else if (status.Equals("\0"))
                            {
                                _sunSystemsInstance.MacroManager.RecordMacroCommand("<>");
                            }
                            else 
                            {
                                _sunSystemsInstance.MacroManager.RecordMacroCommand(status);
                            }
                        }
                    }
                }
            }
        }

        public Dorveren.SunSystems.V4.App.Resources.Window GetWindow(string templateName, int windowNr)
        {
            return _sunSystemsInstance.GetWindow(templateName, windowNr);
        }

        /// <summary>
        /// Returns false unless the effective window is a ScreenPanel or an OverlayForm with a
        /// content panel; only then does that panel update param from the accept data.
        /// </summary>
        public bool UpdateParameters(FieldScreenHandlerParameters param, bool useAcceptingField)
        {
            bool updateProcessed = false;
            bool shouldUpdate = (ActiveWindow != null)
                && ((ActiveWindow is ScreenPanel) || (ActiveWindow is OverlayForm))
                && (ActiveWindow.ContentPanel != null);

            if (shouldUpdate)
            {
                updateProcessed = ActiveWindow.ContentPanel.UpdateParameters(param, _acceptData, useAcceptingField);
            }
            
            return updateProcessed;
        }

        public void UpdateStatusBarMessage(string msg)
        {
            _sunSystemsInstance.UpdateStatusBarMessage(msg);
        }

        public override int ViewReport(ScreenHandlerReportParams param, ScreenHandlerData data)
        {
            ActiveWindow.ContentPanel.PerformViewReport(param, data);
            return 0;
        }

        public override int WindowsPrint(ScreenHandlerReportParams param, ScreenHandlerData data)
        {
            ActiveWindow.ContentPanel.PerformWindowsPrint(param, data, SunSystemsInstance);
            return 0;
        }

        public int LastFieldNumber
        {
            get 
            {
                return _lastFieldNumber; 
            }
            set 
            {
                _lastFieldNumber = value; 
            }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public void ResetIsEmptyParameters()
        {
            _isEmptyParameters = false;
        }

        /// <summary>
        /// Checks only numeric fields with a justification; other fields return true untouched.
        /// Whitespace-only text is checked as "0", and an empty string stays empty. A positive
        /// error number shows that message and returns false. Error -1 turns the value into a
        /// status, "j" giving status "J" with empty text, and returns true. A valid value clears
        /// the status bar and redisplays the text.
        /// </summary>
        public bool ValidateNumericValue(ScreenField field, ref string text, ref string status) 
        {
            if ((field != null) && field.IsNumericalValue && !field.IsEmptyJustification)
            {
                string fieldValue;
                if (text.Length > 0 && text.Trim().Length == 0)
                {
                    fieldValue = ZERO;
                }
                else 
                {
                    fieldValue = text.Trim();
                }

                int errorNum;
                bool isValid = field.ValidateNumericNumber(fieldValue, out errorNum);
                if (!isValid)
                {
                    if (errorNum > 0)
                    {
                        string errorMessage = GetMessage("SS", errorNum);
                        UpdateStatusBarMessage(errorMessage);
                        return false;
                    }
                    else if (errorNum == -1) 
                    {
                        status = fieldValue.ToUpper();
                        text = "";
                    }
                }
                else 
                {
                    UpdateStatusBarMessage("");
                    field.UpdateDisplay(text);
                }
            }
            return true;
        }

        public bool IsPerformingOk
        {
            get { return _isPerformingOk; }
            set { _isPerformingOk = value; }
        }

    }
}    
