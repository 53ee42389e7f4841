/*
 * Hosts one screen window as a DynamicScreenPanel, plus any pop-up query windows that are drawn
 * over it as BaseQueryControl children and are keyed by window number. Initialize must be called
 * first, because layout and every other call use the panel and window set there.
 * _activeWindowNumber decides where display, accept, scroll and blank calls go. When it equals
 * this form's own window number they go to the content panel; otherwise they go to the query
 * control registered under it, if one exists. CreateQueryControl and SelectWindow change the
 * active number, and PerformClose removes the active query control. PerformAccept and
 * AcceptFunctionKey store the current model, data and parameters. A click on a query control then
 * writes a window switch into those stored parameters and completes the model. Most public calls
 * marshal themselves onto the UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI.Model;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Generic;
using LansaRio.Common.Util.Logging;
using Window = Dorveren.SunSystems.V4.App.Resources.Window;

namespace Dorveren.SunSystems.V4.UI
{
    public class QueryEembeddedForm : UserControl, IScreenHandlerWindow
    {
        #region fields

        /// <summary>
        /// Set by Initialize; OnLayout reads its ActualSize to decide the panel width.
        /// </summary>
        private Window _window;
        private int _windowNumber;
        private bool _isActive;
        /// <summary>
        /// Only values that are ScreenPanel instances are kept; see the PreviousWindow setter.
        /// </summary>
        private IScreenHandlerWindow _previousWindow;
        private DynamicScreenPanel _contentPanel;
        /// <summary>
        /// Pop-up query windows keyed by window number. Entries are added by CreateQueryControl and
        /// removed by PerformClose; the control is also added to Controls so it draws over the
        /// content panel.
        /// </summary>
        private Dictionary<int, BaseQueryControl> _queryWindows = new Dictionary<int, BaseQueryControl>();
        private bool _isScreenCreated;
        /// <summary>
        /// The window that display, accept, scroll and blank calls are routed to. It starts as
        /// _windowNumber (the content panel) and is changed by CreateQueryControl and SelectWindow.
        /// </summary>
        private int _activeWindowNumber;
        private ScreenNavigationNode _screenNode;
        /// <summary>
        /// The context from the last AcceptFunctionKey or PerformAccept call, which
        /// OnQueryControlClick fills in with a window switch. At most one of _windowParameters and
        /// _fieldParameters is set by each of those calls.
        /// </summary>
        private WindowScreenParameters _windowParameters;
        private InteractiveScreenModel _model;
        private ScreenHandlerData _data;
        private FieldScreenHandlerParameters _fieldParameters;
        /// <summary>
        /// The log
        /// </summary>
        private static ISSLog _log = new SSLog(typeof(QueryEembeddedForm));
        SunSystemsInstance _sunSystemsInstance;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors

        public QueryEembeddedForm()
        {
            InitializeComponent();
        }
        #endregion

        public void Initialize(InteractiveScreenModel model, Window window, ScreenNavigationNode screenNode)
        {
            _window = window;
            _windowNumber = _window.WindowNr;
            _screenNode = screenNode;
            _activeWindowNumber = _windowNumber;
            _sunSystemsInstance = model.SunSystemsInstance;

            _contentPanel = new DynamicScreenPanel();

            // The panel starts as wide as this form; OnLayout then widens it if the window needs
            // more room.
            _contentPanel.Width = this.Width;

            _contentPanel.BackColor = SystemColors.Window;
            _contentPanel.ForeColor = SystemColors.ControlText;
            _contentPanel.IsScreenCreated = false;
            _contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            var template = _sunSystemsInstance.ActiveTemplate;

            _contentPanel.Initialize(model, window, template);
            _contentPanel.SetTemplate(template, true);
            // A fixed font keeps each field on a character grid, which the positions in
            // CreateQueryControl rely on.
            _contentPanel.Font = ContentPanel.FixedFont;

            Controls.Add(_contentPanel);
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            _contentPanel.PerformLayout();

            int width;
            // The panel takes the larger of the form width and the window's own width. For a
            // 646-wide form showing an 800-wide window the panel is 800, and the form's AutoScroll
            // then lets the user scroll sideways. Query controls follow the same width.
            if (Width >= _window.ActualSize.Width)
            {
                width = Width;
            }
            else
            {
                width = _window.ActualSize.Width;
            }
            _contentPanel.Width = width;

            foreach (BaseQueryControl queryControl in _queryWindows.Values)
            {
                SetQueryControlWidth(queryControl, width);
            }
        }

        #region Implementation of IScreenHandlerWindow

        public IScreenHandlerWindow PreviousWindow
        {
            set
            {
                // Any value that is not a ScreenPanel is ignored, leaving the previously stored
                // window in place.
                if (value is ScreenPanel)
                    _previousWindow = value;
            }
            get { return _previousWindow; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public int WindowNumber
        {
            get { return _windowNumber; }
            set { _windowNumber = value; }
        }

        public int WindowCount
        {
            get { return _queryWindows.Count; }
        }

        public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            if (_activeWindowNumber == _windowNumber)
            {
                _contentPanel.PerformDisplay(model, fieldParams, data);
            }
            else
            {
                // When a query window is active, the field is still looked up in the content
                // panel, because its Start column and Line give the position the query control
                // needs. If the field or the query control is missing, nothing is shown.
                ScreenField field = _contentPanel.DisplayModel.GetField(fieldParams.FieldNumber, fieldParams.FieldLineNumber);

                if (field != null && _queryWindows.ContainsKey(_activeWindowNumber))
                {
                    _queryWindows[_activeWindowNumber].PerformDisplay(model, fieldParams, data, field.Start, field.Line);
                }
            }
        }

        public void DisplayFieldValue(InteractiveScreenModel model, int fieldNr, int lineNr, string value, bool isHighlit)
        {
            if (_queryWindows.ContainsKey(_activeWindowNumber))//bug#45122 Sun4 didn't always show results in windows other than window 1 based on PA settings
            {
                _queryWindows[_activeWindowNumber].DisplayFieldValue(model, fieldNr, lineNr, value, isHighlit);
            }
            else
            {
                var field = _contentPanel.DisplayModel.GetField(fieldNr, lineNr);
                if (field != null && field.FieldNum == 1 && lineNr == 2)
                {
                    _screenNode.NodeTitle = value.Trim();
                    return;
                }
                _contentPanel.PerformDisplay(model, field, lineNr, value);
            }
        }

        public void CreateScreen()
        {
            if (InvokeRequired)
            {
                VoidDelegate del = new VoidDelegate(CreateScreen);
                Invoke(del);
                return;
            }

            _contentPanel.ShowInitialContents();
        }

        public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            if (InvokeRequired)
            {
                Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData> del
                    = new Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData>(PerformAccept);
                Invoke(del, new object[] { model, fieldParams, data });
                return;
            }

            try
            {
                if (_activeWindowNumber == _windowNumber)
                {
                    int fieldNo = fieldParams.FieldNumber;
                    // An accept on the selection field is treated as the second-window hotkey:
                    // search is enabled on the node and the search box receives the trimmed data.
                    bool window2Hotkey = fieldNo == InteractiveScreenModel.SELECTION_FIELD_NUM;
                    if (window2Hotkey)
                    {
                        _screenNode.SearchEnabled = true;
                        _screenNode.ParentContainer.Frame.CurrentNavContainer.SearchControl.UpdateSearchValue(data.Data.Trim());
                    }
                    _sunSystemsInstance.ResetScreenNodeMenu(window2Hotkey);

                    _contentPanel.PerformAccept(model, fieldParams, data);
                    // Re-enables the parent, this form and the node. AcceptFunctionKey disables
                    // the node while a query window has the input, so it must be enabled again
                    // once the main window accepts.
                    if (Parent != null)
                    {
                        Parent.Enabled = true;
                    }
                    Enabled = true;
                    _screenNode.Enabled = true;

                    // Keeps the field context and clears the window context, so a later click on a
                    // query control reports the switch through the field parameters.
                    _model = model;
                    _data = data;
                    _fieldParameters = fieldParams;
                    _windowParameters = null;
                }
                else
                {
                    if (_queryWindows.ContainsKey(_activeWindowNumber))
                    {
                        _queryWindows[_activeWindowNumber].PerformAccept(model, fieldParams, data);

                        // Vertex7: Reason for widget filled with previous data was because Sun4 UI RawValue was not being set
                        ScreenField field = _contentPanel.DisplayModel.GetField(fieldParams.FieldNumber, fieldParams.FieldLineNumber);
                        if (field != null)
                        {
                            // Only trailing spaces are removed, so leading spaces that position
                            // the value in the field are kept.
                            field.RawValue = data.TextValue.TrimEnd();
                        }
                    }
                }
            }
            catch(Exception e)
            {
                _log.Error(e);
                // Logs the exception and rethrows it with its original stack trace, so callers
                // still see the failure.
                throw;
            }
        }

        public void PerformClear(InteractiveScreenModel model, int fieldNr, int fieldTo, int lineNoFrom, int lineNoTo)
        {
            throw new NotSupportedException();
        }


        public void PerformClose(InteractiveScreenModel model)
        {
            if (InvokeRequired)
            {
                Delegate<InteractiveScreenModel> del = new Delegate<InteractiveScreenModel>(PerformClose);
                Invoke(del, new object[] { model });
                return;
            }

            // If a query window is active, only that pop-up is closed and removed from the
            // dictionary. Otherwise the whole form is removed from its parent.
            IsActive = false;
            if (_queryWindows.ContainsKey(_activeWindowNumber))
            {
                if (Controls.Contains(_queryWindows[_activeWindowNumber]))
                {
                    Controls.Remove(_queryWindows[_activeWindowNumber]);
                }

                _queryWindows.Remove(_activeWindowNumber);
            }
            else
            {
                if (Parent != null)
                {
                    Parent.Controls.Remove(this);
                }
            }
        }

        public bool PerformTemplate(InteractiveScreenModel model)
        {
            throw new NotSupportedException();
        }

        public bool IsScreenCreated
        {
            get { return _isScreenCreated; }
            set
            {
                _isScreenCreated = value; 
            }
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Gets the content panel.
        /// </summary>
        /// <value>The content panel.</value>
        public DynamicScreenPanel ContentPanel
        {
            get { return _contentPanel; }
        }

        public void UpdateWindowTitle(string title)
        {
        }

        public int ScrollWindow(ScrollScreenHandlerParams scrollParams)
        {
            if (InvokeRequired)
            {
                RetDelegate<int, ScrollScreenHandlerParams> del
                    = new RetDelegate<int, ScrollScreenHandlerParams>(ScrollWindow);
                // The result of the query control's scroll is not passed back; this method returns
                // 0 in both the direct and the invoked path.
                return (int)Invoke(del, new object[] { scrollParams });
            }

            if (_queryWindows.ContainsKey(_activeWindowNumber))
            {
                _queryWindows[_activeWindowNumber].ScrollWindow(scrollParams);
            }

            return 0;
        }

        public void ShowWindowButtons(bool visible)
        {
        }

        public bool AcceptFunctionKey(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            if (InvokeRequired)
            {
                RetDelegate<bool, InteractiveScreenModel, WindowScreenParameters, ScreenHandlerData> del
                    = new RetDelegate<bool, InteractiveScreenModel, WindowScreenParameters, ScreenHandlerData>(AcceptFunctionKey);
                return (bool)Invoke(del, new object[] { model, windowParams, data });
            }
            // After the function key reaches the active query control, that control takes focus so
            // the next keys go to it.
            if (_queryWindows.ContainsKey(_activeWindowNumber))
            {
                _queryWindows[_activeWindowNumber].AcceptFunctionKey(model, windowParams, data);
                _queryWindows[_activeWindowNumber].SetFocus();
            }
            // Keeps the window context and clears the field context, so OnQueryControlClick will
            // report a window switch through these parameters.
            _windowParameters = windowParams;
            _model = model;
            _data = data;
            _fieldParameters = null;


            // While the query window has the input, search, the navigation node and its actions
            // menu are disabled. PerformAccept on the main window turns the node back on.
            _screenNode.SearchEnabled = false;
            _screenNode.Enabled = false;
            ActionModelMenu actionModelMenu = _screenNode.GetActionsMenu();
            if (actionModelMenu != null)
            {
                _screenNode.ParentContainer.Frame.EnableMenu(actionModelMenu.Name, false);
            }

            return true;
        }

        public void SetScrollPosition(int pointer, int lastRec, bool isVertical)
        {
            if (InvokeRequired)
            {
                Delegate<int, int, bool> del
                    = new Delegate<int, int, bool>(SetScrollPosition);
                Invoke(del, new object[] { pointer, lastRec, isVertical});
                return;
            }

            if (_queryWindows.ContainsKey(_activeWindowNumber))
            {
                _queryWindows[_activeWindowNumber].SetScrollPosition(pointer, lastRec, isVertical);
            }
        }

        public bool WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, WindowScreenHandlerData data)
        {
            throw new NotSupportedException();
        }

        public bool WinBlank(WindowScreenParameters param)
        {
            if (InvokeRequired)
            {
                RetDelegate<bool, WindowScreenParameters> del
                    = new RetDelegate<bool, WindowScreenParameters>(WinBlank);
                return (bool)Invoke(del, new object[] { param});
            }

            if (_queryWindows.ContainsKey(_activeWindowNumber))
            {
                _queryWindows[_activeWindowNumber].WinBlank(param);
            }

            return true;
        }

        public Control CreateQueryControl(InteractiveScreenModel model, WindowScreenParameters paramters)
        {
            if (InvokeRequired)
            {
                RetDelegate<Control, InteractiveScreenModel, WindowScreenParameters> del
                    = new RetDelegate<Control, InteractiveScreenModel, WindowScreenParameters>(CreateQueryControl);
                return (Control)Invoke(del, new object[] { model, paramters });
            }

            BaseQueryControl queryControl = new BaseQueryControl();
            queryControl.AutoScaleMode = AutoScaleMode.None;
            queryControl.Initialize(model, paramters);
            queryControl.BorderStyle = BorderStyle.FixedSingle;
            // Dictionary.Add throws if a query control with this window number already exists, so
            // a window number must be closed before it is created again.
            _queryWindows.Add(paramters.WindowNumber, queryControl);
            _activeWindowNumber = paramters.WindowNumber;

            queryControl.Left = (paramters.ColNumber) * queryControl.LineHeight - 1;
            queryControl.Top = (paramters.LineNumber + 1) * queryControl.LineHeight;
            SetQueryControlWidth(queryControl, Width);
            queryControl.Height = queryControl.LineHeight*paramters.WindowDepth;
            queryControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // The window number is kept in Tag so OnQueryControlClick can tell which window was
            // clicked.
            queryControl.Tag = paramters.WindowNumber;

            queryControl.ControlClick += OnQueryControlClick;

            queryControl.Parent = this;
            // The new control starts inactive; HighlightWindow sets IsActive later when asked.
            queryControl.IsActive = false;
            Controls.Add(queryControl);
            queryControl.BringToFront();

            return queryControl;
        }

        private void SetQueryControlWidth(BaseQueryControl queryControl, int width)
        {
            // For example, a 646-pixel width with an 8-pixel nominal character width gives a query
            // control 622 wide.
            queryControl.Width = width - (_contentPanel.NominalCharWidth * 3); // 3=Vertical scroll
        }

        public int HighlightWindow(WindowScreenParameters paramters)
        {
            if (InvokeRequired)
            {
                RetDelegate<int, WindowScreenParameters> del
                    = new RetDelegate<int, WindowScreenParameters>(HighlightWindow);
                return (int)Invoke(del, new object[] { paramters });
            }
            // Only known window numbers are changed; a number with no query control is ignored and
            // 0 is still returned.
            if (_queryWindows.ContainsKey(paramters.WindowNumber))
            {
                if (paramters.IsWindowActive)
                {
                    _queryWindows[paramters.WindowNumber].IsActive = true;
                }
                else
                {
                    _queryWindows[paramters.WindowNumber].IsActive = false;
                }
            }

            return 0;
        }

        public bool SelectWindow(WindowScreenParameters paramters)
        {
            if (InvokeRequired)
            {
                RetDelegate<bool, WindowScreenParameters> del
                    = new RetDelegate<bool, WindowScreenParameters>(SelectWindow);
                return (bool)Invoke(del, new object[] { paramters });
            }

            int windowNumber = paramters.WindowNumber;

            // For second window hotkey navigation (Bug#84900), in enhanced mode, WINDOW 98 sent as paramter so need to set actual windownumber
            if (windowNumber == 98 && IsActive)
            {
                windowNumber = _windowNumber;
            }
            // The active number is set even when no query control exists for it, which sends later
            // calls back to the content panel only when it equals _windowNumber. The result is
            // true exactly when the main window is now the target.
            _activeWindowNumber = windowNumber;
            if (_queryWindows.ContainsKey(windowNumber))
            {
                _queryWindows[windowNumber].Focus();
                _queryWindows[windowNumber].IsFocused = true;
            }
            return _activeWindowNumber == _windowNumber;
        }

        #region Private Methods

        private void OnQueryControlClick(object sender, EventArgs args)
        {
            BaseQueryControl control = sender as BaseQueryControl;
            if (control != null)
            {
                // A click only does something on a query control that is not already both focused
                // and active. It writes the clicked window number into whichever context was
                // stored last, marks the control focused, and completes the model with 0 so the
                // host processes the switch. Window parameters get their status byte set and the
                // window number; field parameters get their status set and the window number as
                // data text.
                if (!control.IsFocused || !control.IsActive)
                {
                    if (_windowParameters != null)
                    {
                        _windowParameters.SetWinStatusByte(119);
                        _windowParameters.WindowNumber = (int)control.Tag;
                    }
                    else if (_fieldParameters != null)
                    {
                        _fieldParameters.Status = 'w'.ToString();
                        _data.Data = ((int)control.Tag).ToString();
                    }

                    control.IsFocused = true;
                    _model.Complete(0);
                }
            }
        }
        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"></see> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QueryEembeddedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "QueryEembeddedForm";
            this.Size = new System.Drawing.Size(646, 436);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
