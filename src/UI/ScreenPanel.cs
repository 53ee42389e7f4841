/*
 * Hosts one interactive SunSystems screen as a WinForms panel and acts as the IScreenHandlerWindow
 * that the InteractiveScreenModel calls back into. Initialize registers the panel with the model.
 * CreateScreen then reads the active template and its window 0 to set titles, build the action
 * menu and buttons, and hand the window to the embedded DynamicScreenPanel, which does most
 * display, accept, clear and scroll work. Action buttons, OK and Cancel route back to the node or
 * the screen model. Several entry points re-run themselves on the UI thread through Invoke before
 * touching controls, and the next PerformAccept consumes the IsExitFunction flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.UI.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.App.Resources;
using LansaRio.Common.Util;
using LansaRio.Common.Util.Generic;
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.UI
{
    public class ScreenPanel : Dorveren.SunSystems.App.UI.BasePanel, IScreenHandlerWindow
    {
        /// <summary>
        /// Single-character response codes that ShowMessageBox looks for with Contains, so one
        /// responses string can carry several, for example "124" holds the Yes, No and Cancel
        /// codes.
        /// </summary>
        private const string YesResponse = "1";
        private const string NoResponse = "2";
        private const string OkResponse = "3";
        private const string CancelResponse = "4";
        private const string EnterResponse = "5";
        /// <summary>
        /// Set from outside through IsExitFunction; the next PerformAccept clears it and submits a
        /// CompleteAccept instead of passing the accept to the form container.
        /// </summary>
        private bool _isExitFunction = false;
        /// <summary>
        /// Only stored and returned through PreviousWindow; nothing in this class reads it
        /// otherwise.
        /// </summary>
        private IScreenHandlerWindow _previousWindow;

        private int _windowNumber;
        private SunSystemsInstance _sunSystemsInstance;
        private SunSystems4Controller _controller;
        private ScreenNavigationNode _screenNode;
        private TemplateActionMenu _templateActionMenu;
        /// <summary>
        /// Field number that marks the selection area. When the accept field has this number, the
        /// search box is updated, the action buttons are enabled, and Escape may end a running
        /// macro.
        /// </summary>
        private static int SELECTION_FIELD_NUMBER = 80;

        #region Construction
        /// <summary>
        /// Public constructor. 
        /// PRE: controller is not null.
        /// </summary>
        /// <param name="controller">The application controller, not null.</param>
        public ScreenPanel(SunSystems4Controller controller, ScreenNavigationNode screenNode)
        : base(controller.Context, screenNode)
        {
            // The fields are assigned before InitializeComponent, and _sunSystemsInstance is taken
            // from the controller, so every later lookup goes through that one instance.
            _screenNode = screenNode;
            _controller = controller;
            _sunSystemsInstance = _controller.SunSystemsInstance;

            InitializeComponent();

            // Applied after InitializeComponent so the user's font overrides the designer font;
            // with no preference, the resource font stays.
            if (controller.UserPreference.NominalFont != null)
            {
                this.Font = controller.UserPreference.NominalFont;
            }
        }

        /// <summary>
        /// Builds only the controls; the controller, instance and node fields stay null, so methods
        /// that read them need the public constructor.
        /// </summary>
        private ScreenPanel()
        {
            InitializeComponent();
        }

        private void ScreenPanel_Load(object sender, EventArgs e)
        {

            // set the panel to dock fill, since navigator does not set it itself
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Points the instance's InteractiveScreenModel at this panel so that the model's
        /// screen-handler callbacks (display, accept, clear, message boxes) reach it.
        /// </summary>
        public override void Initialize()
        {
            // define what the interactive screen should be acting on
            _sunSystemsInstance.InteractiveScreenModel.SetForm(this);
        }

        public void CreateScreen()
        {
            // If called from a worker thread, re-invokes itself synchronously on the UI thread and
            // returns, so the rest always runs where controls can be touched.
            if (this.InvokeRequired)
            {
                LansaRio.Common.Util.Generic.VoidDelegate del = new LansaRio.Common.Util.Generic.VoidDelegate(CreateScreen);
                this.Invoke(del);
                return;
            }

            // Always uses window 0 of the active template for the caption, which becomes both the
            // navigator node title and the banner text.
            Template template = _sunSystemsInstance.ActiveTemplate;
            Window window = _sunSystemsInstance.GetWindow(template.Code, 0);
            _screenNode.NodeTitle = window.Caption;
            _banner.Text = window.Caption;

            // get actions menu and associated toolbar
            LansaRio.Common.GUI.Action.Model.ActionModelMenu actionMenu = _screenNode.GetActionsMenu();
            // When the node supplies no actions menu, no TemplateActionMenu is built and the
            // TemplateActionMenu property stays null.
            if (actionMenu != null)
            {
                _templateActionMenu = new TemplateActionMenu(_sunSystemsInstance, actionMenu);
                _templateActionMenu.Populate(_screenNode, template);
                // Re-reads the panel action model after Populate so that the frame's toolbar
                // reflects the entries just added.
                _screenNode.ParentContainer.Frame.ActionModel = _screenNode.GetPanelActionModel();
            }

            // The buttons are set up from the same template, so their visibility matches the
            // actions that template defines.
            InitializeActionButtons(template);

            InteractiveScreenModel model = _sunSystemsInstance.InteractiveScreenModel;
            // The container must be initialised with the model, window and template before
            // ShowInitialContents can render them.
            _formContainer.Initialize(model, window, template);
            _formContainer.ShowInitialContents();
        }

        /// <summary>
        /// Null until CreateScreen finds an actions menu on the node.
        /// </summary>
        public TemplateActionMenu TemplateActionMenu
        {
            get
            {
                return _templateActionMenu;
            }
        }

        public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            _formContainer.PerformDisplay(model, fieldParams, data);
            ScreenField field = _formContainer.DisplayModel.GetField(fieldParams.FieldNumber, fieldParams.FieldLineNumber);
            if (field != null)
            {
                if (field.Line == 1)
                {                    // Use line 1 to write to the node
                    _screenNode.NodeTitle = data.Data.Trim();
                }
            }
        }

        public void DisplayFieldValue(InteractiveScreenModel model, int fieldNr, int lineNr, string value, bool isHighlit)
        {

            Template template = model.GetActiveTemplate();
            ScreenField field = _formContainer.DisplayModel.GetField(fieldNr, lineNr);
            if (field != null)
            {
                if (field.Line == 1)
                {
                    Window window = model.GetWindow(template.Code, 0);
                    window.Caption = value;
                    this.SetText(value);
                    _screenNode.NodeTitle = value;
                    return;
                }
                _formContainer.PerformDisplay(model, field, 0, value);
            }
        }

        /// <summary>
        /// Marshals to the UI thread; the string[] is accepted as Invoke's argument array through
        /// array covariance, so text arrives as the single argument.
        /// </summary>
        public void SetText(string text)
        {
            if (this.InvokeRequired)
            {
                LansaRio.Common.Util.Generic.Delegate<string> del = new LansaRio.Common.Util.Generic.Delegate<string>(SetText);
                this.Invoke(del, new[] { text });
                return;
            }
            _banner.Text = text;

        }

        /// <summary>
        /// Changes only the banner. Unlike a line-1 field in DisplayFieldValue, it leaves the node
        /// title and window caption as they are.
        /// </summary>
        public void UpdateWindowTitle(string title)
        {
            SetText(title);
        }

        public bool IsScreenCreated
        {
            get
            {
                return _formContainer.IsScreenCreated;
            }
            set
            {
                _formContainer.IsScreenCreated = value;
            }
        }

        /// <summary>
        /// Runs on the UI thread and updates the search box and the menus for the field now
        /// accepting input. It then either consumes the exit flag or passes the accept on to the
        /// form container.
        /// </summary>
        public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            if (this.InvokeRequired)
            {
                LansaRio.Common.Util.Generic.Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData> del = new LansaRio.Common.Util.Generic.Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData>(PerformAccept);
                this.Invoke(del, new object[] { model, fieldParams, data });
                return;
            }

            int fieldNr = fieldParams.FieldNumber;
            // Runs before the view-report check, so with a report showing, the search value is
            // still written and the search control is then disabled.
            if (fieldNr == SELECTION_FIELD_NUMBER)
            {
                _screenNode.SearchEnabled = true;
                _screenNode.ParentContainer.Frame.CurrentNavContainer.SearchControl.UpdateSearchValue(data.Data.Trim());
            }

            // While a view report is showing, the actions menu is rebuilt from the report's own
            // actions instead of the template's.
            if (_formContainer.ViewReport != null)
            {
                _screenNode.ParentContainer.Frame.CurrentNavContainer.SearchControl.Enabled = false;
                LansaRio.Common.GUI.Action.Model.ActionModelMenu actionMenu = _screenNode.GetActionsMenu();
                if (actionMenu != null)
                {
                    _formContainer.ViewReport.BuildActions(actionMenu);
                    _screenNode.ParentContainer.Frame.ActionModel = _screenNode.GetPanelActionModel();
                }
            }
            else
            {
                UpdateActionMenuStatus(fieldNr);
            }

            // The flag is cleared before CompleteAccept, so only this one accept is diverted and
            // later accepts reach the container normally.
            if (this.IsExitFunction)
            {
                this.IsExitFunction = false;
                _sunSystemsInstance.InteractiveScreenModel.CompleteAccept(" ",
                                                                    BaseResponseTable.Main,
                                                                    81);
                return;
            }

            _formContainer.PerformAccept(model, fieldParams, data);
        }

        /// <summary>
        /// Applies to the menu and toolbar through the instance, and to the panel's own buttons.
        /// The menu treats the selection field as active only when no view report is shown, but the
        /// buttons look at the field number alone. For field 80 with a report showing, the menu
        /// gets false and the buttons get true.
        /// </summary>
        public void UpdateActionMenuStatus(int fieldNr)
        {
            if (this.InvokeRequired)
            {
                LansaRio.Common.Util.Generic.Delegate<int> del = new LansaRio.Common.Util.Generic.Delegate<int>(UpdateActionMenuStatus);
                this.Invoke(del, new object[] { fieldNr });
                return;
            }
            // Update the menu and toolbar status
            bool isSelectionFieldActive = ((fieldNr == SELECTION_FIELD_NUMBER) && (_formContainer.ViewReport == null));
            _sunSystemsInstance.ResetScreenNodeMenu(isSelectionFieldActive);

            EnableActionButtons(fieldNr == SELECTION_FIELD_NUMBER);
        }

        /// <summary>
        /// Forwards the field and line range to the container unchanged.
        /// </summary>
        public void PerformClear(InteractiveScreenModel model, int fieldNr, int fieldTo, int lineNoFrom, int lineNoTo)
        {
            _formContainer.PerformClear(model, fieldNr, fieldTo, lineNoFrom, lineNoTo);
        }

        /// <summary>
        /// Resets the container before closing the node. PerformExit closes the node without the
        /// reset.
        /// </summary>
        public void PerformClose(InteractiveScreenModel model)
        {
            _formContainer.Reset();
            this.NavNode.Close();
        }

        /// <summary>
        /// Clears the container and hides all seven buttons. They reappear only when
        /// InitializeActionButtons runs again through CreateScreen.
        /// </summary>
        public void Reset()
        {
            _formContainer.Reset();
            this.ResetButtons();
        }

        private void ResetButtons()
        {
            if (this.InvokeRequired)
            {
                LansaRio.Common.Util.Generic.VoidDelegate del = new LansaRio.Common.Util.Generic.VoidDelegate(ResetButtons);
                this.Invoke(del);
                return;
            }
            _nextButton.Visible = false;
            _examineButton.Visible = false;
            _deleteButton.Visible = false;
            _amendButton.Visible = false;
            _createButton.Visible = false;
            _okButton.Visible = false;
            _cancelButton.Visible = false;
        }

        /// <summary>
        /// Always reports success; the work is done by Template on the UI thread.
        /// </summary>
        public bool PerformTemplate(InteractiveScreenModel model)
        {
            this.Template(model);
            return true;
        }

        /// <summary>
        /// Reloads the container for the active template. The node title is changed only when
        /// window 0 has a non-empty caption that differs from the current title. The status message
        /// is cleared even when there is no active template.
        /// </summary>
        private void Template(InteractiveScreenModel model)
        {
            if (this.InvokeRequired)
            {
                LansaRio.Common.Util.Generic.Delegate<InteractiveScreenModel> del = new LansaRio.Common.Util.Generic.Delegate<InteractiveScreenModel>(Template);
                this.Invoke(del, new object[] { model });
                return;
            }
            Template template = _sunSystemsInstance.ActiveTemplate;
            if (template != null)
            {
                Window window = _sunSystemsInstance.GetWindow(template.Code, 0);
                if (model.SunSystemsInstance.ScreenNode != null && window != null && !string.IsNullOrEmpty(window.Caption))
                {
                    if (!window.Caption.Equals(model.SunSystemsInstance.ScreenNode.NodeTitle))
                    {
                        model.SunSystemsInstance.ScreenNode.NodeTitle = window.Caption;
                    }
                }
                _formContainer.Initialize(model, window, template);
                _formContainer.SetTemplate(template, true);
            }
            ShowStatusMessage(string.Empty);
        }

        public void ExecuteActionString(string code)
        {
            // The in-progress flag is static, so an action running on any instance blocks this
            // call.
            if (V4.App.Interface.SunSystemsInstance.IsActionInProgress)
            {
                return;
            }
            // Shows the action string in the search box with search disabled, then submits it as
            // accept data with function key 81 and " " as the first argument, the same key the
            // exit path in PerformAccept uses.
            ScreenModel model = _sunSystemsInstance.ActiveScreenModel;
            if (model != null)
            {
                int fnKey = 81;
                _screenNode.SearchEnabled = false;
                _screenNode.ParentContainer.Frame.CurrentNavContainer.SearchControl.UpdateSearchValue(code.Trim());
                model.CompleteAccept(" ",
                                            code,
                                            fnKey);
            }
        }

        /// <summary>
        /// While an action is in progress the click is ignored. With a view report showing, OK
        /// cancels the report just as Cancel does. Otherwise the container handles OK only when
        /// there is no interactive model or the model's PerformOK returns false.
        /// </summary>
        private void HandleOKClicked(object sender, EventArgs e)
        {
            if (V4.App.Interface.SunSystemsInstance.IsActionInProgress)
            {
                return;
            }
            if (_formContainer.ViewReport != null)
            {
                _formContainer.ViewReport.Cancel();
                return;
            }

            InteractiveScreenModel model = _sunSystemsInstance.ActiveScreenModel as InteractiveScreenModel;
            if (model != null && model.PerformOK())
            {
                return;
            }
            _formContainer.PerformOK();
        }

        /// <summary>
        /// Unlike OK, this does not check whether an action is in progress. With no view report and
        /// no interactive model, the click does nothing.
        /// </summary>
        private void HandleCancelClicked(object sender, EventArgs e)
        {
            if (_formContainer.ViewReport != null)
            {
                _formContainer.ViewReport.Cancel();
                return;
            }
            InteractiveScreenModel model = _sunSystemsInstance.ActiveScreenModel as InteractiveScreenModel;
            if (model != null)
            {
                model.PerformCancel();
            }
        }

        /// <summary>
        /// Has no Invoke guard and writes straight to the hosting frame's status bar.
        /// </summary>
        public void ShowStatusMessage(string msg)
        {
            this.Frame.StatusBar.StatusMessage = msg;
        }

        /// <summary>
        /// Marshals to the UI thread and returns the user's DialogResult. Severity "W" gives a
        /// warning icon, "C" an error icon, and anything else an information icon. The buttons are
        /// chosen from the response codes below.
        /// </summary>
        public DialogResult ShowMessageBox(string msg, string severity, string responses)
        {
            if (InvokeRequired)
            {
                RetDelegate<DialogResult, string, string, string> del = new RetDelegate<DialogResult, string, string, string>(ShowMessageBox);
                return (DialogResult)Invoke(del, new[] { msg, severity, responses });
            }

            MessageBoxIcon boxIcon;
            switch (severity)
            {
                case "W":
                    boxIcon = MessageBoxIcon.Warning;
                    break;
                case "C":
                    boxIcon = MessageBoxIcon.Error;
                    break;
                default:
                    boxIcon = MessageBoxIcon.Information;
                    break;
            }

            // OKCancel is the fallback. It stays when no branch applies, for example "4" alone, or
            // "123" where both Yes/No and OK are present.
            MessageBoxButtons boxButtons = MessageBoxButtons.OKCancel;
            // Yes and No without OK or Enter give YesNo, or YesNoCancel when Cancel is also
            // present: "12" gives YesNo and "124" gives YesNoCancel.
            if (responses.Contains(YesResponse) && responses.Contains(NoResponse))
            {
                if (!responses.Contains(OkResponse) && !responses.Contains(EnterResponse))
                {
                    if (responses.Contains(CancelResponse))
                    {
                        boxButtons = MessageBoxButtons.YesNoCancel;
                    }
                    else
                    {
                        boxButtons = MessageBoxButtons.YesNo;
                    }
                }
            }
            else if (responses.Contains(OkResponse) || responses.Contains(EnterResponse))
            {
                // selection window
                if (!responses.Contains(YesResponse) && !responses.Contains(NoResponse))
                {
                    // OK or Enter without Yes or No: "35" gives OK alone, "34" gives OKCancel, and
                    // "13" has Yes, so it stays OKCancel.
                    if (responses.Contains(CancelResponse))
                    {
                        boxButtons = MessageBoxButtons.OKCancel;
                    }
                    else
                    {
                        boxButtons = MessageBoxButtons.OK;
                    }
                }
            }

            DialogResult dialogResult = MessageBox.Show(this, msg, "SunSystems", boxButtons, boxIcon);
            return dialogResult;
        }

        /// <summary>
        /// Always returns 0; the container does the scrolling.
        /// </summary>
        public int ScrollWindow(ScrollScreenHandlerParams scrollParams)
        {
            _formContainer.ScrollWindow(scrollParams);
            return 0;
        }

        /// <summary>
        /// Places a popup over the screen by converting the window's 1-based character-cell
        /// position into pixels.
        /// </summary>
        public OverlayForm CreateSecondaryPopupWindow(Window window, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            if (InvokeRequired)
            {
                RetDelegate<IScreenHandlerWindow, Window, WindowScreenParameters, ScreenHandlerData> del = new RetDelegate<IScreenHandlerWindow, Window, WindowScreenParameters, ScreenHandlerData>(CreateSecondaryPopupWindow);
                return (OverlayForm)Invoke(del, new object[] { window, windowParams, data });
            }

            // NOTE: Magic number origins.  These numbers originate from the underlying SunSystems terminal
            // which has a screen composed of 870(w) by 540(h) size comprised of 80(w) by 24(h) characters.

            int top = 540 * (window.Position.Top - 1) / 24;      // 540 pixels high
            // Each value is computed at the fixed 870x540 scale and at the panel's current size,
            // and the larger is kept. For Top 5, Height 6 and a panel 450 high: top =
            // max(540*4/24, 450*4/24) = max(90, 75) = 90 and height = max(135, 112) = 135.
            // Multiplying before dividing keeps the integer result from truncating to 0 too early.
            int height = 540 * window.Position.Height / 24;      // 540 pixels high
            int left = 870 * (window.Position.Left - 1) / 80;       // 870 pixels wide
            int width = 870 * window.Position.Width / 80;           // 870 pixels wide
            int topA = this.Height * (window.Position.Top - 1) / 24;       // 540 pixels high
            int heightA = this.Height * window.Position.Height / 24;       // 540 pixels high
            int leftA = this.Width * (window.Position.Left - 1) / 80;        // 870 pixels wide
            int widthA = this.Width * window.Position.Width / 80;            // 870 pixels wide
            top = top > topA ? top : topA;
            height = height > heightA ? height : heightA;
            left = left > leftA ? left : leftA;
            width = width > widthA ? width : widthA;
            int topB = _formContainer.GetRowPosition(1);
            // Moves the popup down by the distance between row 1 and the requested line. If row 1
            // is at y 10 and that line at y 50, a top of 90 becomes 130.
            int topC = _formContainer.GetRowPosition(windowParams.LineNumber);
            top = top + topC - topB;

            Rectangle rect = new Rectangle(left, top, width, height);
            // Adds the Location of the container and of each ancestor up to the top-level control,
            // so the rectangle is no longer relative to the container.
            for (Control ctrl = _formContainer; ctrl != null; ctrl = ctrl.Parent)
            {
                rect.Offset(ctrl.Location);
            }

            OverlayForm panel = new OverlayForm(this, _sunSystemsInstance.InteractiveScreenModel, window, windowParams, data, rect);
            // Shown with this panel as owner, so the popup stays above it.
            panel.Show(this);
            return panel;
        }

        /// <summary>
        /// Marshals to the UI thread. It adds a query form docked to fill this panel and brings it
        /// to the front so it covers the existing content, then returns that form as the new
        /// handler window.
        /// </summary>
        public IScreenHandlerWindow CreateEmbeddedWindow(InteractiveScreenModel model, Window window)
        {
            if (InvokeRequired) 
            {
                RetDelegate<IScreenHandlerWindow, InteractiveScreenModel, Window> del = new RetDelegate<IScreenHandlerWindow, InteractiveScreenModel, Window>(CreateEmbeddedWindow);
                return (IScreenHandlerWindow)Invoke(del, new object[] { model, window });
            }

            QueryEembeddedForm queryEembeddedForm = new QueryEembeddedForm();
            queryEembeddedForm.Initialize(model, window, _screenNode);
            queryEembeddedForm.Dock = DockStyle.Fill;
            queryEembeddedForm.Parent = this;

            Controls.Add(queryEembeddedForm);
            queryEembeddedForm.BringToFront();

            return queryEembeddedForm;
        }

        /// <summary>
        /// Child windows are created inside the form container, not on this panel.
        /// </summary>
        public IScreenHandlerWindow CreateSecondaryChildWindow(Window window)
        {
            return _formContainer.CreateSecondaryChildWindow(window);
        }

        /// <summary>
        /// Closes the node without resetting the container, unlike PerformClose.
        /// </summary>
        public void PerformExit(InteractiveScreenModel model)
        {
            this.NavNode.Close();
        }

        public DynamicScreenPanel ContentPanel
        {
            get
            {
                return _formContainer;
            }
        }

        #endregion

        #region IScreenHandlerWindow Members

        /// <summary>
        /// Has no effect.
        /// </summary>
        public void ShowWindowButtons(bool visible)
        {
            // No buttons yet
        }

        #endregion
        #region IWindowHandlerWindow Members

        /// <summary>
        /// All four window-handler members do nothing here: the boolean ones return false and
        /// SetScrollPosition ignores its arguments.
        /// </summary>
        public bool AcceptFunctionKey(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            return false;
        }

        public void SetScrollPosition(int pointer, int lastRec, bool isVertical)
        {
        }

        public bool WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, WindowScreenHandlerData data)
        {
            return false;
        }

        public bool WinBlank(WindowScreenParameters param)
        {
            return false;
        }

        #endregion
        #region Overloaded event Handlers

        /// <summary>
        /// Reacts only to Escape while a macro is running, and does not call the base handler. With
        /// no accept field, or the selection field accepting, the macro ends even if paused.
        /// Elsewhere it ends only when neither paused nor error-paused, so Escape in a paused
        /// macro's field leaves it running.
        /// </summary>
        public override void OnHotKeyPressed(Keys keys)
        {
            if (keys == Keys.Escape && _sunSystemsInstance.MacroManager.IsMacroRunning)
            {
                //Check if macro is in the authorisation dialog and the user hits Escape
                bool isOverallFormActive = _formContainer.AcceptField == null || _formContainer.AcceptField.FieldNumber == SELECTION_FIELD_NUMBER;
                bool isMacroErrorPaused = _sunSystemsInstance.MacroManager.IsMacroErrorPaused;
                bool isMacroPaused = _sunSystemsInstance.MacroManager.IsMacroPaused;
                if (isOverallFormActive)
                {
                    _sunSystemsInstance.MacroManager.EndRunning();
                }
                //Check if macro is in paused mode
                else if (!isMacroErrorPaused && !isMacroPaused)
                {
                    _sunSystemsInstance.MacroManager.EndRunning();
                }
            }
        }
        #endregion

        #region Action Buttons

        /// <summary>
        /// OK and Cancel are always made visible here, whatever the template defines; only the five
        /// action buttons depend on it.
        /// </summary>
        private void InitializeActionButtons(Template template)
        {
            InitializeActionButton(ref _nextButton, ActionCodes.Next, template);
            InitializeActionButton(ref _examineButton, ActionCodes.Examine, template);
            InitializeActionButton(ref _deleteButton, ActionCodes.Delete, template);
            InitializeActionButton(ref _amendButton, ActionCodes.Amend, template);
            InitializeActionButton(ref _createButton, ActionCodes.Create, template);

            _okButton.Visible = true;
            _cancelButton.Visible = true;
        }

        /// <summary>
        /// A button is visible when the template defines its code, or the code plus 250 or plus
        /// 500: Delete (23) checks 23, 273 and 523. The label and action string always come from
        /// the base code. A failed lookup hides the button, and a removed action string hides it
        /// while still setting its Text and Tag.
        /// </summary>
        private void InitializeActionButton(ref Button button, int code, Template template)
        {
            // Check hidden codes as well
            bool isVisible = template.IsActionDefined(code);
            if (!isVisible)
            {
                isVisible = template.IsActionDefined(code + 250);
                if (!isVisible)
                {
                    isVisible = template.IsActionDefined(code + 500);
                }
            }
            if (isVisible)
            {
                string sCode;
                string name;
                if (_sunSystemsInstance.GetActionStrings(code, out name, out sCode))
                {
                    if (template.IsActionRemoved(sCode))
                    {
                        isVisible = false;
                    }
                    button.Text = name;
                    // Tag carries the action string that HandleClickActionButton submits.
                    button.Tag = sCode;
                }
                else
                {
                    isVisible = false;
                }
            }
            button.Visible = isVisible;
        }

        /// <summary>
        /// A button whose Tag is not a string, such as one whose lookup failed, is ignored.
        /// Otherwise the string goes to the navigator node's ExecuteActionString.
        /// </summary>
        private void HandleClickActionButton(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                string code = button.Tag as string;
                if (code != null)
                {
                    _screenNode.ExecuteActionString(code);
                }
            }
        }

        /// <summary>
        /// Changes only Enabled, never Visible, and leaves OK and Cancel untouched.
        /// </summary>
        private void EnableActionButtons(bool isSelectionFieldActive)
        {
            // Is the 'Selection or Overall' active area?
            _nextButton.Enabled = isSelectionFieldActive;
            _examineButton.Enabled = isSelectionFieldActive;
            _deleteButton.Enabled = isSelectionFieldActive;
            _amendButton.Enabled = isSelectionFieldActive;
            _createButton.Enabled = isSelectionFieldActive;
        }

        #endregion

        #region Internal Properties
        /// <summary>
        /// Property IsExitFunction
        /// </summary>
        public bool IsExitFunction
        {
            get
            {
                return _isExitFunction;
            }
            set
            {
                _isExitFunction = value;
            }
        }

        public IScreenHandlerWindow PreviousWindow
        {
            get
            {
                return _previousWindow;
            }
            set
            {
                _previousWindow = value;
            }
        }

        /// <summary>
        /// Starts true; the IsActive setter calls EnablePanel only on a real change, so setting the
        /// same value again does nothing.
        /// </summary>
        private bool _isActive = true;
        /// <summary>
        /// Property IsActive
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (_isActive != value) // if a change is required
                {
                    _isActive = value;
                    EnablePanel(_isActive);
                }
            }
        }

        /// <summary>
        /// Only stored and returned here.
        /// </summary>
        public int WindowNumber
        {
            get
            {
                return _windowNumber;
            }
            set
            {
                _windowNumber = value;
            }
        }
        #endregion // Internal Properties

        #region Internal methods
        /// <summary>
        /// Marshals to the UI thread, then writes Enabled only when it differs from the current
        /// value.
        /// </summary>
        private void EnablePanel(bool isEnable)
        {
            if (InvokeRequired)
            {
                LansaRio.Common.Util.Generic.Delegate<bool> del = new LansaRio.Common.Util.Generic.Delegate<bool>(EnablePanel);
                Invoke(del, new object[] { isEnable });
                return;
            }
            if (isEnable != Enabled)
            {
                Enabled = isEnable;
            }
        }

        /// <summary>
        /// Raised only for clicks on the panel's own surface, not on the child controls covering
        /// it.
        /// </summary>
        private void ScreenPanel_MouseDown(object sender, MouseEventArgs e)
        {
            InteractiveScreenModel model = _sunSystemsInstance.ActiveScreenModel as InteractiveScreenModel;
            if (model != null)
            {
                model.PerformClick(); // exit edit mode
            }
        }

        /// <summary>
        /// Layout events that arrive while the body panel's client size is empty are ignored, so
        /// the container lays out its elements only against a real area.
        /// </summary>
        private void _bodyPanel_Layout(object sender, LayoutEventArgs e)
        {
            if (_bodyPanel.ClientSize != Size.Empty)
            {
                _formContainer.PerformLayoutElements();
            }
        }
        #endregion // Internal methods

        #region Disposal methods
        /// <summary>
        /// Disposes of resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed here; the child controls are left
            // to the base Dispose.
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion // Disposal methods

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenPanel));
            this._banner = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._actionButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._nextButton = new System.Windows.Forms.Button();
            this._examineButton = new System.Windows.Forms.Button();
            this._deleteButton = new System.Windows.Forms.Button();
            this._amendButton = new System.Windows.Forms.Button();
            this._createButton = new System.Windows.Forms.Button();
            this._contentTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._boderTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._bodyPanel = new System.Windows.Forms.Panel();
            this._formContainer = new Dorveren.SunSystems.V4.UI.DynamicScreenPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this._actionButtonPanel.SuspendLayout();
            this._contentTableLayoutPanel.SuspendLayout();
            this._boderTableLayoutPanel.SuspendLayout();
            this._bodyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _banner
            // 
            resources.ApplyResources(this._banner, "_banner");
            this._banner.Name = "_banner";
            this._banner.UseMnemonic = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Dorveren.SunSystems.V4.Properties.Resources.text_tree;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.TabStop = false;
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.HandleCancelClicked);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.TabStop = false;
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.HandleOKClicked);
            // 
            // _actionButtonPanel
            // 
            resources.ApplyResources(this._actionButtonPanel, "_actionButtonPanel");
            this._actionButtonPanel.Controls.Add(this._nextButton);
            this._actionButtonPanel.Controls.Add(this._examineButton);
            this._actionButtonPanel.Controls.Add(this._deleteButton);
            this._actionButtonPanel.Controls.Add(this._amendButton);
            this._actionButtonPanel.Controls.Add(this._createButton);
            this._actionButtonPanel.Name = "_actionButtonPanel";
            // 
            // _nextButton
            // 
            resources.ApplyResources(this._nextButton, "_nextButton");
            this._nextButton.Name = "_nextButton";
            this._nextButton.UseVisualStyleBackColor = true;
            this._nextButton.Click += new System.EventHandler(this.HandleClickActionButton);
            // 
            // _examineButton
            // 
            resources.ApplyResources(this._examineButton, "_examineButton");
            this._examineButton.Name = "_examineButton";
            this._examineButton.UseVisualStyleBackColor = true;
            this._examineButton.Click += new System.EventHandler(this.HandleClickActionButton);
            // 
            // _deleteButton
            // 
            resources.ApplyResources(this._deleteButton, "_deleteButton");
            this._deleteButton.Name = "_deleteButton";
            this._deleteButton.UseVisualStyleBackColor = true;
            this._deleteButton.Click += new System.EventHandler(this.HandleClickActionButton);
            // 
            // _amendButton
            // 
            resources.ApplyResources(this._amendButton, "_amendButton");
            this._amendButton.Name = "_amendButton";
            this._amendButton.UseVisualStyleBackColor = true;
            this._amendButton.Click += new System.EventHandler(this.HandleClickActionButton);
            // 
            // _createButton
            // 
            resources.ApplyResources(this._createButton, "_createButton");
            this._createButton.Name = "_createButton";
            this._createButton.UseVisualStyleBackColor = true;
            this._createButton.Click += new System.EventHandler(this.HandleClickActionButton);
            // 
            // _contentTableLayoutPanel
            // 
            resources.ApplyResources(this._contentTableLayoutPanel, "_contentTableLayoutPanel");
            this._contentTableLayoutPanel.Controls.Add(this._boderTableLayoutPanel, 0, 0);
            this._contentTableLayoutPanel.Controls.Add(this._cancelButton, 1, 1);
            this._contentTableLayoutPanel.Controls.Add(this._okButton, 0, 1);
            this._contentTableLayoutPanel.Controls.Add(this._actionButtonPanel, 2, 1);
            this._contentTableLayoutPanel.Name = "_contentTableLayoutPanel";
            // 
            // _boderTableLayoutPanel
            // 
            this._boderTableLayoutPanel.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this._boderTableLayoutPanel, "_boderTableLayoutPanel");
            this._contentTableLayoutPanel.SetColumnSpan(this._boderTableLayoutPanel, 3);
            this._boderTableLayoutPanel.Controls.Add(this._bodyPanel, 1, 1);
            this._boderTableLayoutPanel.Name = "_boderTableLayoutPanel";
            // 
            // _bodyPanel
            // 
            resources.ApplyResources(this._bodyPanel, "_bodyPanel");
            this._bodyPanel.BackColor = System.Drawing.SystemColors.Window;
            this._bodyPanel.Controls.Add(this._formContainer);
            this._bodyPanel.Name = "_bodyPanel";
            this._bodyPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this._bodyPanel_Layout);
            // 
            // _formContainer
            // 
            this._formContainer.BackColor = System.Drawing.SystemColors.Window;
            this._formContainer.LineHeight = 0;
            this._formContainer.IsLayoutExternal = false;
            this._formContainer.FocusedField = null;
            this._formContainer.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._formContainer, "_formContainer");
            this._formContainer.Name = "_formContainer";
            this._formContainer.ViewReport = null;
            this._formContainer.CompleteFocusedField = false;
            this._formContainer.IsScreenCreated = false;
            // 
            // ScreenPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this._contentTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Name = "ScreenPanel";
            this.Load += new System.EventHandler(this.ScreenPanel_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScreenPanel_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this._actionButtonPanel.ResumeLayout(false);
            this._contentTableLayoutPanel.ResumeLayout(false);
            this._boderTableLayoutPanel.ResumeLayout(false);
            this._boderTableLayoutPanel.PerformLayout();
            this._bodyPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion // Component Designer generated code
        

        /// <summary>
        /// Public, so other code can reach the banner and the form container directly;
        /// _formContainer is also exposed through ContentPanel. The banner has UseMnemonic off, so
        /// an ampersand in a caption shows literally.
        /// </summary>
        public Label _banner;
        public DynamicScreenPanel _formContainer;
        private Button _cancelButton;
        private Button _okButton;
        private FlowLayoutPanel _actionButtonPanel;
        /// <summary>
        /// These five buttons sit in _actionButtonPanel, take their text and Tag from
        /// InitializeActionButton, and share the HandleClickActionButton click handler.
        /// </summary>
        private Button _nextButton;
        private Button _examineButton;
        private Button _deleteButton;
        private Button _amendButton;
        private Button _createButton;
        private TableLayoutPanel _contentTableLayoutPanel;
        private Panel _bodyPanel;
        private TableLayoutPanel _boderTableLayoutPanel;
        private PictureBox pictureBox1;

    }
}
