/*
 * Shows an overlay window for the active screen template on top of a parent screen panel. The
 * constructor stores the model, sets up the embedded DynamicScreenPanel through InitializePanel,
 * then picks the caption, font and button visibility. Display, accept, scroll, reset and close
 * calls are passed to that panel and moved onto the UI thread with Invoke, BeginInvoke or the
 * instance's UISyncContext. The OK and Cancel buttons, the Escape key and the window's system
 * close command go to the screen model or the panel, and are ignored while an action is in
 * progress. A zero-number mode (window number 0 plus one of two listed template codes) hides the
 * buttons and control box, widens the form by 20 and makes Escape complete instead of cancel.
 */
namespace Dorveren.SunSystems.V4.UI {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using Dorveren.SunSystems.App.UI;
    using LansaRio.Common.Util.Generic;
    using System.Windows.Forms;
    using Dorveren.SunSystems.V4.App.Interface;
    using Dorveren.SunSystems.V4.App.Resources;
    using Dorveren.SunSystems.V4.UI.Model;
    using LansaRio.Common.Util.Logging;
    
    /// <summary>
    /// Overlay Form.
    /// </summary>
    public class OverlayForm : Form, IScreenHandlerWindow {       
        #region Constants, Enums

        /// <summary>
        /// The window's Caption is inserted at {0}; this format is used only when Caption is
        /// non-empty.
        /// </summary>
        private const string CaptionFormat = "SunSystems - {0}";
        /// <summary>
        /// These template codes are added to _zeroWindowNumTemplates by the private constructor and
        /// matched against the active template's Code.
        /// </summary>
        private const string SOSQ_TEMP = "SOSQ24";
        private const string SPPQ_TEMP = "SPPQ56";    
        #endregion

        #region Fields (8) 

        private IScreenHandlerWindow _previousWindow;
        private int _windowNumber;

        /// <summary>
        /// List.Contains uses ordinal, case-sensitive string equality, so a code matches only if it
        /// is exactly equal to one listed here.
        /// </summary>
        private readonly List<string> _zeroWindowNumTemplates = new List<string>();
        private InteractiveScreenModel _screenModel;
        private WindowScreenParameters _windowParams;
        private Window _window;
        private ScreenPanel _parentWindow;
        /// <summary>
        /// Field number from the most recent PerformAccept; WndProc reads it to choose between
        /// completing a selection and cancelling when the window is closed.
        /// </summary>
        private int _fieldNr;
        private static ISSLog log = new SSLog(typeof(OverlayForm));
        #endregion Fields 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the OverlayForm class.
        /// </summary>
        private OverlayForm()
        {
            // Must run first, because every later step uses the designer-created controls.
            InitializeComponent();
            this._zeroWindowNumTemplates.Add(OverlayForm.SOSQ_TEMP);
            this._zeroWindowNumTemplates.Add(OverlayForm.SPPQ_TEMP);
        }

       /// <summary>
       /// Initializes a new instance of the OverlayForm class.
       /// </summary>
       /// <param name="parentWindow">Overlay Parent window</param>
       /// <param name="screenModel">Interactive Screen model</param>
       /// <param name="window">Window configuration data</param>
       /// <param name="windowParams">Window screen parameters</param>
       /// <param name="data">Screen handler data</param>
       /// <param name="pos">Rectangle Screen window position</param>
        public OverlayForm(ScreenPanel parentWindow, InteractiveScreenModel screenModel, Window window, WindowScreenParameters windowParams, ScreenHandlerData data, Rectangle pos) : this()
        {
            this._parentWindow = parentWindow;
            this._screenModel = screenModel;
            this._windowParams = windowParams;
            this.WindowNumber = windowParams.WindowNumber;

            // With layout marked external, the container's ExternalLayoutNeed event is wired to
            // ForceLayout, so the form's own OnLayout sizing runs when the container raises it.
            _formContainer.IsLayoutExternal = true;
            if (_parentWindow != null && _parentWindow.ContentPanel != null)
            {
                // Copied only when both the parent and its content panel exist; otherwise the
                // designer value of 0 stays.
                _formContainer.LineHeight = _parentWindow.ContentPanel.LineHeight;
            }
            this._formContainer.ExternalLayoutNeed += this.ForceLayout;
            // Needs _screenModel, which is assigned above, because it calls GetActiveTemplate; it
            // also assigns _window, which OnLayout dereferences.
            this.InitializePanel(pos, window);

            // Caption precedence: a non-empty window.Caption is formatted through CaptionFormat,
            // otherwise the trimmed data.TextValue is used, otherwise the resource text stays;
            // data.TextValue must be non-null when Caption is empty.
            if (!string.IsNullOrEmpty(window.Caption))
            {
                this.Text = string.Format(OverlayForm.CaptionFormat, window.Caption);
            }
            else if (!string.IsNullOrEmpty(data.TextValue.Trim()))
            {
                this.Text = data.TextValue.Trim();
            }

            // The user's preferred font replaces the resource font only when one is set.
            if (screenModel.SunSystemsInstance.Controller.UserPreference.NominalFont != null)
            {
                this.Font = screenModel.SunSystemsInstance.Controller.UserPreference.NominalFont;
            }

            // IsZeroNumberOverlayForm depends on the WindowNumber set by InitializePanel; when it
            // is true it overrides HasButtons and also removes the title-bar control box.
            this._buttonsPanel.Visible = windowParams.HasButtons;

            if (IsZeroNumberOverlayForm) {
                this._buttonsPanel.Visible = false;
                this.ControlBox = false;
            }
        }
        #endregion Constructors 

        #region Public properties
       
        /// <summary>
        /// Gets the dynamic screen panel. 
        /// </summary>
        public DynamicScreenPanel ContentPanel {
            get { return this._formContainer; }
        }

        /// <summary>
        /// Updates the window title.
        /// </summary>
        /// <param name="title">Title string.</param>
        public void UpdateWindowTitle(string title)
        {
            // BeginInvoke queues the update and returns without waiting; a null or empty title
            // leaves the caption unchanged.
            if (this.InvokeRequired)
            {
                Delegate<string> d = new Delegate<string>(this.UpdateWindowTitle);
                this.BeginInvoke(d, title);
            }
            else
            {
                if (!string.IsNullOrEmpty(title))
                {
                    this.Text = title;
                }
            }
        }

        public bool IsScreenCreated
        {
            get {
                return this._formContainer.IsScreenCreated;
            }

            set {
                this._formContainer.IsScreenCreated = value;
            }
        }

        public void ShowWindowButtons(bool visible)
        {
            // Invoke blocks the calling thread until the UI thread has applied the visibility
            // change.
            if (this.InvokeRequired)
            {
                Delegate<bool> d = new Delegate<bool>(this.ShowWindowButtons);
                this.Invoke(d, visible);
            }
            else
            {
                _okButton.Visible = visible;
                _cancelButton.Visible = visible;
                _buttonsPanel.Visible = visible;

                // changing visibility of panel doen not trigger layout event, needed to fit panel size
                this.PerformLayout();
            }
        }

        public bool AcceptFunctionKey(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            bool functionAccepted = true;
            return functionAccepted;
        }

        public void SetScrollPosition(int pointer, int lastRec, bool isVertical)
        {
        }

        #endregion        

        #region IScreenHandlerWindow Members

        #region Interface methods
        /// <summary>
        /// Initializes the panel.
        /// </summary>
        /// <param name="pos">Rectangle Position.</param>
        /// <param name="window">Window Configuration data</param>
        public void InitializePanel(Rectangle pos, Window window)
        {
            // Assigned before the container is initialized, so any layout the container triggers
            // finds _window set.
            this._window = window;

            this._formContainer.Initialize(this._screenModel, window, this._screenModel.GetActiveTemplate());
            // The second SetTemplate argument is true only for window numbers above 0; window 0
            // and any negative number pass false.
            if (window.WindowNr > 0)
            {
                this._formContainer.SetTemplate(this._screenModel.GetActiveTemplate(), true);
            }
            else
            {
                this._formContainer.SetTemplate(this._screenModel.GetActiveTemplate(), false);
            }
            // Only the position is taken from pos; the size is computed in OnLayout.
            Top = pos.Top;
            Left = pos.Left;
            WindowNumber = window.WindowNr;
            Invalidate();
        }
       
        /// <summary>
        /// Performs the display.
        /// </summary>
        /// <param name="model">Interactive Screen model</param>
        /// <param name="fieldParams">Field Screen Handler parameters</param>
        /// <param name="data">Screen Handler data</param>
        public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {           
            this._formContainer.PerformDisplay(model, fieldParams, data);
        }

        public void DisplayFieldValue(InteractiveScreenModel model, int fieldNr, int lineNr, string value, bool isHighlit)
        {
            // Looks up the field by field and line number; when none exists, nothing is displayed.
            ScreenField field = this._formContainer.DisplayModel.GetField(fieldNr, lineNr);
            if (field != null)
            {
                this._formContainer.PerformDisplay(model, field, 0, value);
            }
        }

        /// <summary>
        /// Performs the close.
        /// </summary>
        /// <param name="model">Interactive Screen model</param>
        public void PerformClose(InteractiveScreenModel model)
        {
            // Send runs the callback synchronously on the UI context, so the caller waits until
            // the container and form are closed.
            SendOrPostCallback d = a =>
            {
                this.CloseForm(model);
            };

            this._screenModel.SunSystemsInstance.UISyncContext.Send(d, null);       
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        /// <param name="model">Interactive Screen model</param>
        private void CloseForm(InteractiveScreenModel model)
        {
            // The container is closed first, while the form and its controls still exist.
            this._formContainer.PerformClose(model);
            this.Close();
        }

        /// <summary>
        /// Performs the template.
        /// </summary>
        /// <param name="model">Interactive Screen model</param>
        /// <returns>True, If template changed</returns>
        public bool PerformTemplate(InteractiveScreenModel model)
        {
            bool changed = false;
            return changed;
        }

        /// <summary>
        /// Creates the screen.
        /// </summary>
        public void CreateScreen() {
            // After the overlay's initial contents are shown, the parent screen is created too if
            // it was not created already.
            if (this.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(CreateScreen);
                this.Invoke(d);
            }
            else
            {
                this._formContainer.ShowInitialContents();

                if (_parentWindow != null && !_parentWindow.IsScreenCreated) {
                    _parentWindow.CreateScreen();
                }
            }
        }

        /// <summary>
        /// Performs the accept.
        /// </summary>
        /// <param name="model">Interactive Screen model</param>
        /// <param name="fieldParams">Field Screen Handler parameters</param>
        /// <param name="data">Screen Handler data</param>
        public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            // Stored for WndProc, which decides how a system close is handled for the selection
            // field.
            this._fieldNr = fieldParams.FieldNumber;
            if (this._fieldNr == InteractiveScreenModel.SELECTION_FIELD_NUM)
            {
                // navNode is null when there is no parent or its NavNode is not a
                // ScreenNavigationNode; in that case search is left untouched.
                var navNode = this._parentWindow != null ? this._parentWindow.NavNode as ScreenNavigationNode : null;

                if (navNode != null)
                {
                    navNode.SearchEnabled = true;
                    // Pushes the trimmed accepted data into the current search control; data.Data
                    // must be non-null here.
                    this._parentWindow.NavNode.ParentContainer.Frame.CurrentNavContainer.SearchControl.UpdateSearchValue(data.Data.Trim());
                }
            }

            // The container receives the accept in every case, after any search update.
            this._formContainer.PerformAccept(model, fieldParams, data);
        }
        public void PerformClear(InteractiveScreenModel model, int fieldNr, int fieldTo, int lineNoFrom, int lineNoTo)
        {
        }
        #endregion
        
        /// <summary>
        /// Scrolls the window.
        /// </summary>
        /// <param name="scrollParams">Scroll Parameters</param>
        /// <returns>An integer value.</returns>
        public int ScrollWindow(ScrollScreenHandlerParams scrollParams)
        {
            this._formContainer.ScrollWindow(scrollParams);
 
            return 0;
        }

        /// <summary>
        /// Wins the accept.
        /// </summary>
        /// <param name="model">Interactive screen model</param>
        /// <param name="windowParams">Screen Handler windows parameters</param>
        /// <param name="data">Screen Handler windows data</param>
        /// <returns>True, if window accepted.</returns>
        public bool WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, WindowScreenHandlerData data)
        {
            return false;
        }

        /// <summary>
        /// Wins the blank.
        /// </summary>
        /// <param name="param">Window screen parameters.</param>
        /// <returns>True, if the clear blanks the other Overlay windows</returns>
        public bool WinBlank(WindowScreenParameters param)
        {
            return false;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset() {
            this._formContainer.Reset();
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// Cancel button event handler.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">System event arguments</param>
        private void CancelClicked(object sender, System.EventArgs e)
        {
            // Clicks made while an action is running are dropped; Cancel is sent only when a model
            // exists.
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }

            if (this._screenModel != null)
            {
                this._screenModel.Cancel();
            }
        }

        /// <summary>
        /// Ok button event handler.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">System event arguments</param>
        private void OkClicked(object sender, System.EventArgs e)
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }

            // OK is handled by the container's PerformOK and not sent to the model directly.
            this._formContainer.PerformOK();
        }

        /// <summary>
        /// Windows procedure override.
        /// </summary>
        /// <param name="msg">Message</param>
        protected override void WndProc(ref Message msg) 
        {
            // WM_SYSCOMMAND with SC_CLOSE is what the title-bar close button, the system menu's
            // Close and Alt+F4 send.
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_CLOSE = 0xF060;

            // This message is always swallowed by the return below, so the form never closes
            // itself here; it closes through the model, for example through PerformClose. With no
            // model or an action in progress, the close request does nothing.
            if (msg.Msg == WM_SYSCOMMAND && (int)msg.WParam == SC_CLOSE)
            {
                if (this._screenModel != null && !SunSystemsInstance.IsActionInProgress)
                {
                    // With no pending accept field and a ScreenPanel as the active window, the
                    // selection field completes an accept with a single blank, and any other field
                    // cancels and marks the active panel as an exit. Otherwise a plain Cancel is
                    // sent.
                    if (this._formContainer.AcceptField == null && this._screenModel.ActiveWindow is ScreenPanel)
                    {
                        if (this._fieldNr == InteractiveScreenModel.SELECTION_FIELD_NUM)
                        {
                            this._screenModel.CompleteAccept(" ", BaseResponseTable.Main, 81);
                        }
                        else
                        {
                            this._screenModel.Cancel();

                            // ActiveWindow is read again after Cancel, which has already run by
                            // this point.
                            ScreenPanel window = this._screenModel.ActiveWindow as ScreenPanel;
                            window.IsExitFunction = true;
                        }
                    }
                    else
                    {
                        this._screenModel.Cancel();
                    }
                }

                return;
            }

            base.WndProc(ref msg);
        }

        /// <summary>
        /// Selects the form.
        /// </summary>
        public void SelectForm()
        {
            if (this.InvokeRequired)
            {
                VoidDelegate d = new VoidDelegate(this.SelectForm);
                this.Invoke(d);
            }
            else
            {
                // ensure window shows itself
                this.Focus();
                this.BringToFront();
            }
        }
        
        /// <summary>
        /// The ForceLayout
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">System event arguments</param>
        private void ForceLayout(object sender, System.EventArgs e)
        {
            // Handler for the container's ExternalLayoutNeed event: it runs OnLayout again and
            // then repaints.
            PerformLayout();
            Invalidate();
        }

        /// <summary>
        /// OnLayout event override
        /// </summary>
        /// <param name="levent">Layout Event arguments</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The container lays out its elements before the window and button sizes are read
            // below.
            this._formContainer.PerformLayoutElements();

            // The span from the OK button's left edge to the Cancel button's right edge, plus 30;
            // for example OK at X 10 and Cancel at X 100 with width 75 gives 100 + 75 - 10 + 30 =
            // 195.
            int buttonWidth =
                this._cancelButton.Location.X + this._cancelButton.Width - this._okButton.Location.X + 30;

            // The client width is the larger of the window's ActualSize width and the button span,
            // so the buttons always fit; for example 150 against 195 gives 195.
            int windowWidth = _window.ActualSize.Width >= buttonWidth ? _window.ActualSize.Width : buttonWidth;
            int windowHeight = _window.ActualSize.Height;
            // For example, ActualSize height 200 with a 35-pixel button panel gives 235; with the
            // panel hidden and NominalControlHeight 20 it gives 180.
            if (this._buttonsPanel.Visible)
            {
                //add buttons panel to window height
                windowHeight += this._buttonsPanel.Height;
            }
            else
            {
                // remove blank line from window height, if button panel not visible
                windowHeight -= this._formContainer.NominalControlHeight;
            }

            // Zero-number windows get 20 extra pixels of width on top of the width chosen above.
            if (IsZeroNumberOverlayForm)
            {
                windowWidth += 20;
            }

            // Set before base.OnLayout so docked children are laid out in the new size.
            this.ClientSize = new Size(windowWidth, windowHeight);

            base.OnLayout(levent);
        }
       
        /// <summary>
        ///  key down event override
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">System event arguments</param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees keys before its controls; every key is ignored
            // while an action runs.
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }
            
            // F1 is matched on KeyData, so it fires only with no modifiers; Escape is matched on
            // KeyCode, so modifiers are allowed.
            if (e.KeyData == Keys.F1)
            {
                this.ShowHelp();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // In zero-number mode Escape sets WinStatus and completes the screen with 0
                // instead of cancelling it.
                if (this.IsZeroNumberOverlayForm) {
                    this._windowParams.WinStatus = "!";
                    this._screenModel.Complete(0);
                }
                else {
                    this._screenModel.Cancel();
                }
                    
                // Marks Escape as handled so controls do not process it further.
                e.Handled = true;
            }
        }

        /// <summary>
        /// On press key handler, disable system ESC key handling that leads to  "Receiving Program -> Cancel"
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">System event arguments</param>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        { 
            // Checks the live keyboard state through the helper rather than e.KeyChar and
            // suppresses the character while Escape is down.
            if (KeyBoardHelper.IsKeyPressed(VirtualKeys.ESCAPE))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows help for current screen.
        /// </summary>
        private void ShowHelp()
        {
            // The help keyword is the active template's code, read each time help is shown.
            string helpTopic = this._screenModel.GetActiveTemplate().Code;
            LansaRio.Common.GUI.Help.ApplicationHelp.ShowHelpKeywordIndex(this, LansaRio.Common.GUI.Help.ApplicationHelp.ApplicationHelpFile, helpTopic);
        }
        #endregion
        #region Properties (4) 

        /// <summary>
        /// Gets or sets the previous window.
        /// </summary>
        /// <value>The previous window.</value>
        public IScreenHandlerWindow PreviousWindow {
            get { return this._previousWindow; }
            set { this._previousWindow = value; }
        }

        /// <summary>
        /// Starts true, so the first assignment of false is a real change and disables the
        /// container.
        /// </summary>
        private bool _isActive = true;
        /// <summary>
        /// Gets or sets whether overlay form is active/inactive.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // EnablePanel runs only on an actual change, so setting the same value twice has
                // no effect.
                if (_isActive != value)
                {
                    _isActive = value;
                    EnablePanel(_isActive);
                }
            }
        }

        /// <summary>
        /// Gets or sets the window number.
        /// </summary>
        /// <value>The window number.</value>
        public int WindowNumber {
            get { return this._windowNumber; }
            set { this._windowNumber = value; }
        }

        /// <summary>
        /// Disables the panel.
        /// </summary>
        /// <param name="isEnable">True to enable panel.</param>
        private void EnablePanel(bool isEnable)
        {
            // Invoke blocks until the UI thread has applied the change; the container's Enabled is
            // written only when it differs.
            if (InvokeRequired)
            {
                Delegate<bool> d = new Delegate<bool>(EnablePanel);
                Invoke(d, isEnable);
            }
            else
            {
                if (isEnable != this._formContainer.Enabled)
                {
                    this._formContainer.Enabled = isEnable;
                }
            }
        }

        /// <summary>
        /// Returns the Window configuration stored by InitializePanel; before that it is null.
        /// </summary>
        public Window window {
            get { return this._window; }
        }

        private bool IsZeroNumberOverlayForm
        {
            get
            {
                bool isZero = false;
                // The active template is read on every call, so the result can change when the
                // template does; for example window 0 with code SOSQ24 gives true, and window 1
                // with the same code gives false.
                if (this.WindowNumber == 0 && this._zeroWindowNumTemplates.Contains(this._screenModel.GetActiveTemplate().Code))
                {
                    isZero = true;
                }

                return isZero;
            }
        }
        #endregion Properties (2) 

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hosts the screen fields; display, accept, close, scroll, reset and OK are all forwarded
        /// to this panel.
        /// </summary>
        private DynamicScreenPanel _formContainer;
        private TableLayoutPanel _buttonsPanel;
        private Button _cancelButton;
        private Button _okButton;
        private TableLayoutPanel _formTableLayoutPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverlayForm));
            this._formContainer = new DynamicScreenPanel();
            this._buttonsPanel = new TableLayoutPanel();
            this._cancelButton = new Button();
            this._okButton = new Button();
            this._formTableLayoutPanel = new TableLayoutPanel();
            this._buttonsPanel.SuspendLayout();
            this._formTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _formContainer
            // 
            resources.ApplyResources(this._formContainer, "_formContainer");
            this._formContainer.CompleteFocusedField = false;
            this._formContainer.FocusedField = null;
            this._formContainer.IsLayoutExternal = false;
            this._formContainer.IsScreenCreated = false;
            this._formContainer.LineHeight = 0;
            this._formContainer.Name = "_formContainer";
            this._formContainer.ViewReport = null;
            // 
            // _buttonsPanel
            // 
            resources.ApplyResources(this._buttonsPanel, "_buttonsPanel");
            this._buttonsPanel.Controls.Add(this._cancelButton, 3, 0);
            this._buttonsPanel.Controls.Add(this._okButton, 1, 0);
            this._buttonsPanel.Name = "_buttonsPanel";
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelClicked);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkClicked);
            // 
            // _formTableLayoutPanel
            // 
            resources.ApplyResources(this._formTableLayoutPanel, "_formTableLayoutPanel");
            this._formTableLayoutPanel.Controls.Add(this._formContainer, 0, 0);
            this._formTableLayoutPanel.Controls.Add(this._buttonsPanel, 0, 1);
            this._formTableLayoutPanel.Name = "_formTableLayoutPanel";
            // 
            // OverlayForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this._formTableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverlayForm";
            this.ShowIcon = false;
            this.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            this.KeyDown += new KeyEventHandler(this.OnKeyDown);
            this._buttonsPanel.ResumeLayout(false);
            this._formTableLayoutPanel.ResumeLayout(false);
            this._formTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
