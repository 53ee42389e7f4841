using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI.Model;

using LansaRio.Common.Util.Generic;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Provide user interface for a pop-up window screen which perform query using the Query Control.
    /// </summary>
    public class QueryPopupForm : Form, IScreenHandlerWindow
    {
        /// <summary>
        /// WM_SYSCOMMAND and its SC_CLOSE parameter. WndProc intercepts them so a close from the
        /// title bar or system menu is routed through HandleCancel instead of closing the form.
        /// </summary>
        private const int WmSysCommand = 0x0112;
        private const int ScClose = 0xF060;

        /// <summary>
        /// Set when a search-mode change had to be sent as a new request because no model request
        /// was pending. WinAccept reports the mode and criteria once and clears it.
        /// </summary>
        private bool _isInSearchModeSwitch = false;
        private BaseQueryControl _queryControl;
        private IScreenHandlerWindow _previousWindow;
        private bool _isActive = false;
        private int _windowNumber;

        private WindowScreenParameters _activeWinParams;
        private WindowScreenHandlerData _activeWinData;
        /// <summary>
        /// This is non-null only while a WinAccept request from the model is pending. Return clears
        /// it. The button handlers check it to choose between answering that request and sending a
        /// new one through the query control.
        /// </summary>
        private InteractiveScreenModel _model = null;

        /// <summary>
        /// Null when the pop-up was not opened for a field. In that case SetScrollPosition never
        /// moves the form above a field.
        /// </summary>
        private QueryField _queryField = null;
        /// <summary>
        /// Each mode keeps its own keyword, so switching the radio buttons brings back what was
        /// last typed for that mode.
        /// </summary>
        private string _lookupModeKeyword = string.Empty;
        private string _keyModeKeyword = string.Empty;

        private bool _isScreenCreated;

        private IContainer components = null;
        private Button _lookupButton;
        private Button _cancelButton;
        private Button _okButton;
        private TextBox _KeyText;
        private RadioButton _lookupRadio;
        private RadioButton _keyRadio;
        private PictureBox pictureBox1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">Screen model.</param>
        /// <param name="windowParams">Window object which contains the properties of a window screen.</param>
        /// <param name="data">Object which contains window screen text and its link parameters.</param>
        /// <param name="queryField">Field which has the query that needs to wired to the query pop-up window screen.</param>
        public QueryPopupForm(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data, QueryField queryField)
        {
            InitializeComponent();

            // Manual start position, so the form is placed where its Location says rather than
            // where Windows would place it.
            StartPosition = FormStartPosition.Manual;

            // set initial selection on search mode
            if (queryField != null)
            {
                // A field's own setting takes precedence over the template. With neither, the
                // lookup radio keeps its designer state.
                _lookupRadio.Enabled = queryField.LookupEnabled;
            }
            else if (model.GetActiveTemplate() != null)
            {
                Dorveren.SunSystems.V4.App.Resources.Template twwindow = model.GetActiveTemplate();
                string qdef = twwindow.GetQueryData(80);
                // Set the search mode radio button
                if (qdef != null && qdef.Length > 11)
                {
                    _lookupRadio.Enabled = qdef[11] == 'Y';// Format from QueryControl.cs
                }
            }

            // data.Data must not be null. A blank title keeps the designer text.
            string text = data.Data.Trim();
            if (!String.IsNullOrEmpty(text))
            {
                Text = text;
            }
            _windowNumber = windowParams.WindowNumber;
            _queryControl.Initialize(model, windowParams);
            _queryField = queryField;

            #region Set nominal font for UI controls
            if (model.SunSystemsInstance.Controller.UserPreference.NominalFont != null)
            {
                Font = model.SunSystemsInstance.Controller.UserPreference.NominalFont;
            }
            #endregion
        }

        /// <summary>
        /// Event handler for the OnLoad event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Initial focus goes to the query control rather than to the first tab stop.
            _queryControl.Select();
        }

        /// <summary>
        /// Event handler for the OnLayout event
        /// </summary>
        /// <param name="levent">A LayoutEventArgs that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // Synchronize height of lookup mode with others
            _lookupButton.Height = _KeyText.Height;
        }

        #region Form control event handlers

        /// <summary>
        /// Event handler for the Click event of the Cancel Button control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void HandleCancel(object sender, EventArgs e)
        {
            if (_model != null)
            {
                // With a request pending, cancel is its answer. Otherwise the same status is sent
                // as a new request through the query control.
                Return(33, "");
            }
            else
            {
                _queryControl.SendRequest((byte) 33);
            }
        }

        /// <summary>
        /// Event handler for the Click event of the Ok Button control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void HandleOk(object sender, EventArgs e)
        {
            if (_model != null)
            {
                // Same pattern as cancel, with the OK status.
                Return(32, "");
            }
            else
            {
                _queryControl.SendRequest((byte) 32);
            }
        }

        /// <summary>
        /// Event handler for the TextChanged event of the Key Text control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void _KeyText_TextChanged(object sender, EventArgs e)
        {
            // Text is stored under the mode that is selected when the change happens, so each mode
            // keeps its own keyword.
            if (SearchMode == (byte) Keys.K)
            {
                _keyModeKeyword = _KeyText.Text;
            }
            else
            {
                _lookupModeKeyword = _KeyText.Text;
            }
        }

        /// <summary>
        ///  Event handler for the GotFocus event for the KeyText control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void _KeyText_GotFocus(object sender, EventArgs e)
        {
            // User press Enter == > Perform lookup
            AcceptButton = _lookupButton;
        }

        /// <summary>
        /// Event handler for the Click event of the Lookup Radio Button control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void _lookupRadio_Click(object sender, EventArgs e)
        {
            _KeyText.Focus();
        }

        /// <summary>
        /// Event handler for the Click event of the Key Radio Button control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void _keyRadio_Click(object sender, EventArgs e)
        {
            _KeyText.Focus();
        }

        /// <summary>
        /// Event handler for the Click event of the Lookup Button control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void _lookupButton_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only key skips the query, but Enter and focus still move to
            // OK.
            if (!String.IsNullOrEmpty(_KeyText.Text.Trim()))
            {
                PerformLookup();
            }
            // After a lookup, Enter confirms the selection instead of repeating the lookup.
            AcceptButton = _okButton;
            _okButton.Focus();
        }

        /// <summary>
        /// Event handler for the CheckChanged event of the Key Radio Button control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void _keyRadio_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button being unchecked and the one being checked.
            // Only the newly checked button acts, so one switch queries once.
            if (_keyRadio.Checked)
            {
                // Key mode keeps the case as typed, while lookup mode forces upper case. The
                // keyword last typed in this mode is restored, and the query runs even when it is
                // empty, unlike the lookup button.
                _KeyText.CharacterCasing = CharacterCasing.Normal;
                _KeyText.Text = _keyModeKeyword;
                PerformLookup();
            }
        }

        /// <summary>
        /// Event handler for the CheckChanged event of the Lookup Radio Button control 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void _lookupRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_lookupRadio.Checked)
            {
                _KeyText.CharacterCasing = CharacterCasing.Upper;
                _KeyText.Text = _lookupModeKeyword;
                PerformLookup();
            }
        }
        #endregion

        /// <summary>
        /// Initiate new query once switch the search mode
        /// </summary>
        private void PerformLookup()
        {
            // With a model request pending, the mode and criteria are returned as its answer.
            // Otherwise a request is sent through the query control, and the flag makes WinAccept
            // return the mode and criteria when the model calls back.
            if (_model != null)
            {
                _isInSearchModeSwitch = false;
                Return(SearchMode, QueryCriteria);
            }
            else
            {
                _isInSearchModeSwitch = true;
                _queryControl.SendRequest((byte) 61);
            }
        }

        #region Query window implementation methods.

        /// <summary>
        /// Called from the <c>InteractiveScreenModel</c> to display lines marked <c>LLNO := QLNO.</c>
        /// </summary>
        /// <param name="model">The screen model.</param>
        /// <param name="fieldNr">The field number.</param>
        /// <param name="lineNr">The line number.</param>
        /// <param name="value">The value.</param>
        /// <param name="isHighlit">must be highlighted.</param>
        public void DisplayFieldValue(InteractiveScreenModel model, int fieldNr, int lineNr, string value, bool isHighlit)
        {
            _queryControl.DisplayFieldValue(model, fieldNr, lineNr, value, isHighlit);
        }

        /// <summary>
        /// Called from the <c>QueryViewer</c> to set the selected row and the first row displayed.
        /// </summary>
        /// <param name="pointer">selected row.</param>
        /// <param name="lastRec">first row displayed.</param>
        /// <param name="isVertical">is vertical or horizontal</param>
        public void SetScrollPosition(int pointer, int lastRec, bool isVertical)
        {
            // May be called off the UI thread. The call is marshalled synchronously, so the resize
            // is done before this returns.
            if (InvokeRequired)
            {
                Delegate<int, int, bool> d = SetScrollPosition;
                Invoke(d, new object[] { pointer, lastRec, isVertical });
            }
            else
            {
                _queryControl.SetScrollPosition(pointer, lastRec, isVertical);
                // This is the gap between the control's client area and the size its rows need.
                // For example, a client height of 300 with content of 240 gives 60, so the form
                // shrinks by 60 and the control is fitted to its content. A negative gap grows the
                // form.
                Size sizeBottomMargin = _queryControl.ClientSize - _queryControl.CurrentSize;
                Height -= sizeBottomMargin.Height;
                _queryControl.ClientSize = _queryControl.CurrentSize;

                if (_queryField != null)
                {
                    // Reorder Y position form the popup window to avoid its bottom fall outside of the screen
                    if (Bottom > Screen.PrimaryScreen.Bounds.Bottom)
                    {
                        // Flips the pop-up above its field. The new top is the old top minus the
                        // form height minus the field height. Only the primary screen's bounds are
                        // compared.
                        Top = Top - Height - _queryField.Control.Height;
                    }
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Called from the <c>InteractiveScreenModel</c> to control actions relating to the window function keys.
        /// </summary>
        /// <param name="model">The screen model.</param>
        /// <param name="windowParams">The window params.</param>
        /// <param name="data">The window screen handler data.</param>
        /// <returns>
        /// <b>True</b> if  this window is the previous, current or next query window,
        /// <b>false</b> if  this window is not the previous, current or next query window.
        /// </returns>
        public bool AcceptFunctionKey(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            return _queryControl.AcceptFunctionKey(model, windowParams, data);
        }

        /// <summary>
        /// Called from the <c>InteractiveScreenModel</c> to control actions relating to the window.
        /// </summary>
        /// <param name="model">The screen model.</param>
        /// <param name="windowParams">The window params.</param>
        /// <param name="data">Details window data.</param>
        /// <returns>
        ///  <b>true</b> if window event was handled.
        /// </returns>
        public bool WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, WindowScreenHandlerData data)
        {
            #region Close this window
            // Stored so that OK, Cancel, a lookup or the flags below can answer this request later
            // through Return.
            _model = model;
            _activeWinData = data;
            _activeWinParams = windowParams;

            // set the search mode if user has change it
            if (_isInSearchModeSwitch)
            {
                _isInSearchModeSwitch = false;
                Return(SearchMode, QueryCriteria);
            }

            // perform query as normal
            if (_queryControl.IsPerformQuery)
            {
                _queryControl.IsPerformQuery = false;
                Return(38, string.Empty);
            }
            #endregion

            // When neither flag was set, the request stays pending until OK, Cancel or a lookup
            // answers it through Return.
            FocusKeyTextControl();
            return true;
        }

        /// <summary>
        /// Called from the <c>InteractiveScreenModel</c> sound warning notification.
        /// </summary>
        /// <param name="model">The screen model.</param>
        /// <param name="parameters">Field screen parameters.</param>
        /// <param name="data">Field screen handler data.</param>
        public void Bell(InteractiveScreenModel model, WindowScreenParameters parameters, ScreenHandlerData data)
        {
            // data.Data must not be null. Blank messages are ignored without a sound or message.
            string message = data.Data.Trim();
            if (String.IsNullOrEmpty(message))
            {
                return;
            }
            if (InvokeRequired)
            {
                Delegate<InteractiveScreenModel, string> d = BellMessage;
                Invoke(d, new object[] { model, message });
            }
            else
            {
                BellMessage(model, message);
            }
        }

        private void BellMessage(InteractiveScreenModel model, string msg)
        {
            if (!String.IsNullOrEmpty(msg))
            {
                model.ShowMessage(msg);
                FocusKeyTextControl();
            }
        }

        private void FocusKeyTextControl()
        {
            // Marshalled synchronously because WinAccept and Bell can run outside the UI thread.
            if (InvokeRequired)
            {
                VoidDelegate d = FocusKeyTextControl;
                Invoke(d);
            }
            else
            {
                _KeyText.Focus();
            }
        }

        public bool WinBlank(WindowScreenParameters param)
        {
            return _queryControl.WinBlank(param);
        }

        /// <summary>
        /// Get the search mode
        /// </summary>
        public byte SearchMode
        {
            get { return _keyRadio.Checked ? (byte) Keys.K : (byte) Keys.L; }
        }

        /// <summary>
        /// Get the query criteria
        /// </summary>
        public string QueryCriteria
        {
            get { return _KeyText.Text; }
        }

        /// <summary>
        /// Return value to caller and complete the model request.
        /// </summary>
        /// <param name="status">The status byte.</param>
        /// <param name="retValue">The value to return.</param>
        private void Return(byte status, string retValue)
        {
            // This does nothing when no model request is pending, so a second answer to the same
            // request, such as a double click on OK, is dropped.
            if (_activeWinParams != null)
            {
                // The pending request is copied to locals and cleared before Complete is called.
                // Any request the model stores on this form from within Complete is therefore not
                // erased afterwards.
                InteractiveScreenModel model = _model;
                WindowScreenParameters param = _activeWinParams;
                WindowScreenHandlerData data = _activeWinData;
                _model = null;
                _activeWinData = null;
                _activeWinParams = null;

                data.SetReturnValue(status, retValue);
                // The window status byte is the same for every answer. The chosen status travels
                // in the return value and in QueryIndicator. For a search-mode answer the
                // indicator is "K" or "L", because the Keys.K and Keys.L values are the character
                // codes of those letters.
                param.SetWinStatusByte((byte) 32);
                param.QueryIndicator = ((char) status).ToString();
                model.Complete(0);
            }
        }

        /// <summary>
        /// Called from the <c>InteractiveScreenModel</c> to close and free down the window and its resources.
        /// </summary>
        /// <param name="model">The screen model.</param>
        public void PerformClose(InteractiveScreenModel model)
        {
            SendOrPostCallback callback = delegate(Object o)
                                              {
                                                  CloseForm();
                                              };
            // Send runs the callback synchronously on the UI context, so the form is closed before
            // PerformClose returns.
            model.SunSystemsInstance.UISyncContext.Send(callback, null);
        }

        private void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Process Windows Message.
        /// </summary>
        /// <param name="msg">The Windows Message to process. </param>
        protected override void WndProc(ref Message msg)
        {
            // For some reason the SYSCOMMAND events on systems other than Win Xp OS do not raise the 
            // DialogResult.Cancel, so to make the system behave consistently can't rely on the DialogResult.
            // So it is Wndproc to decide CANCEL.
            if (msg.Msg == WmSysCommand)
            {
                // The message is swallowed and the form stays open. The cancel goes to the model,
                // which decides whether to close it.
                if ((int) msg.WParam == ScClose)
                {
                    HandleCancel(this, null);
                    return;
                }
            }
            base.WndProc(ref msg);
        }

        #endregion

        #region Not used methods

        public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {

        }

        public void CreateScreen()
        {

        }

        public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams,
                                  ScreenHandlerData data)
        {

        }

        public void PerformClear(InteractiveScreenModel model, int fieldNr, int fieldTo, int lineNoFrom, int lineNoTo)
        {

        }

        public bool PerformTemplate(InteractiveScreenModel model)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether is the screen has been created.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is screen created]; otherwise, <c>false</c>.
        /// </value>
        public bool IsScreenCreated
        {
            get
            {
                return _isScreenCreated;
            }

            set
            {
                _isScreenCreated = value;
            }
        }

        public void Reset()
        {

        }

        public int ScrollWindow(ScrollScreenHandlerParams scrollParams)
        {
            return _queryControl.ScrollWindow(scrollParams);
        }

        public DynamicScreenPanel ContentPanel
        {
            get { return null; }
        }

        /// <summary>
        /// Changes the title of the window.
        /// </summary>
        /// <param name="title">
        /// The new title of the window
        /// </param>
        public void UpdateWindowTitle(string title)
        {
            if (!string.IsNullOrEmpty(title))
            {
                Text = title;
            }
        }
        
        /// <summary>
        /// Shows the window buttons.
        /// </summary>
        /// <param name="visible">
        /// if set to <c>true</c> [visible].
        /// </param>
        public void ShowWindowButtons(bool visible)
        {
            return;
        }

        #endregion

        #region Key process

        /// <summary>
        /// Process shortcut keys. The method processes command keys in the arrow keys situation.
        /// If this method's processing of a keystroke succeeds, it returns true. 
        /// If it fails, the method returns false. 
        /// </summary>
        /// <param name="msg">The Windows message to process.</param>
        /// <param name="keyData">The <see cref="Keys"/> to test.</param>
        /// <returns>
        /// <b>true</b> if the character was processed by the control; otherwise, <b>false</b>.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Handle function completion key
            if (keyData == Keys.F2)
            {
                // F2 toggles the search mode only when lookup is enabled, but the key is consumed
                // either way. Setting Checked raises CheckedChanged, which also sets the casing
                // and runs a lookup.
                if (_lookupRadio.Enabled)
                {
                    if (_lookupRadio.Checked)
                    {
                        _keyRadio.Checked = true;
                        _KeyText.CharacterCasing = CharacterCasing.Normal;

                    }
                    else
                    {
                        _lookupRadio.Checked = true;
                        _KeyText.CharacterCasing = CharacterCasing.Upper;
                    }
                    _KeyText.Focus();
                }
                return true;
            }

            // F5 marks a query as pending before sending the request, so WinAccept answers it when
            // the model calls back. The key still goes on to the base handling.
            if (keyData == Keys.F5)
            {
                _queryControl.IsPerformQuery = true;
                _queryControl.SendRequest((byte) 38);
            }
            else if (keyData != Keys.Enter)
            {
                _queryControl.HandleSpecialKey(keyData);
                if (keyData == Keys.Up || keyData == Keys.Down)
                {
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region IScreenHandlerWindow Members

        /// <summary>
        /// Get or set the window previous on the stack.
        /// </summary>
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
        /// Gets or set a value indicating whether the window is active or not.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
            }
        }

        /// <summary>
        /// Gets the current window number.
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

        #endregion

        #region Class Dispose method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><b>true</b> if managed resources should be disposed; <b>false</b> otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QueryPopupForm));
            this._lookupButton = new Button();
            this._cancelButton = new Button();
            this._okButton = new Button();
            this._KeyText = new TextBox();
            this._lookupRadio = new RadioButton();
            this._keyRadio = new RadioButton();
            this.pictureBox1 = new PictureBox();
            this._queryControl = new BaseQueryControl();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // _lookupButton
            // 
            resources.ApplyResources(this._lookupButton, "_lookupButton");
            this._lookupButton.Name = "_lookupButton";
            this._lookupButton.UseVisualStyleBackColor = true;
            this._lookupButton.Click += new EventHandler(this._lookupButton_Click);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new EventHandler(this.HandleCancel);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new EventHandler(this.HandleOk);
            // 
            // _KeyText
            // 
            resources.ApplyResources(this._KeyText, "_KeyText");
            this._KeyText.Name = "_KeyText";
            this._KeyText.TextChanged += new EventHandler(this._KeyText_TextChanged);
            this._KeyText.GotFocus += new EventHandler(this._KeyText_GotFocus);
            // 
            // _lookupRadio
            // 
            resources.ApplyResources(this._lookupRadio, "_lookupRadio");
            this._lookupRadio.Name = "_lookupRadio";
            this._lookupRadio.UseVisualStyleBackColor = true;
            this._lookupRadio.Click += new EventHandler(this._lookupRadio_Click);
            this._lookupRadio.CheckedChanged += new EventHandler(this._lookupRadio_CheckedChanged);
            // 
            // _keyRadio
            // 
            resources.ApplyResources(this._keyRadio, "_keyRadio");
            this._keyRadio.Checked = true;
            this._keyRadio.Name = "_keyRadio";
            this._keyRadio.TabStop = true;
            this._keyRadio.UseVisualStyleBackColor = true;
            this._keyRadio.Click += new EventHandler(this._keyRadio_Click);
            this._keyRadio.CheckedChanged += new EventHandler(this._keyRadio_CheckedChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = ((Image)(Properties.Resources.table_sql_view));
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // _queryControl
            // 
            resources.ApplyResources(this._queryControl, "_queryControl");
            this._queryControl.BackColor = Color.Silver;
            this._queryControl.BorderStyle = BorderStyle.FixedSingle;
            this._queryControl.IsActive = false;
            this._queryControl.IsFocused = true;
            this._queryControl.IsPerformQuery = false;
            this._queryControl.Name = "_queryControl";
            // 
            // QueryPopupForm
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this._queryControl);
            this.Controls.Add(this._lookupButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._KeyText);
            this.Controls.Add(this._lookupRadio);
            this.Controls.Add(this._keyRadio);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryPopupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
