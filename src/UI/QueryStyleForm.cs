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
    /// Provide user interface for a normal window screen which perform query using the Query Control.
    /// </summary>
    public class QueryStyleForm : Form, IScreenHandlerWindow
    {
        /// <summary>
        /// WM_SYSCOMMAND and its SC_CLOSE parameter, intercepted in WndProc.
        /// </summary>
        private const int WmSysCommand = 0x0112;
        private const int ScClose = 0xF060;

        private static ISSLog log = new SSLog(typeof(QueryStyleForm));
        private BaseQueryControl _queryControl;
        private IScreenHandlerWindow _previousWindow;
        private bool _isActive = false;
        private int _windowNumber;
        private Control _owner;
        private InteractiveScreenModel _model;
        private WindowScreenParameters _windowParams;

        private int _windowLineNumber = 1;

        private IContainer components = null;

        /// <summary>
        /// Delegate taking five parameters.
        /// </summary>
        public delegate void Delegate5<T1, T2, T3, T4, T5>(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">Screen model.</param>
        /// <param name="windowParams">Window object which contains the properties of a window screen.</param>
        /// <param name="data">Object which contains window screen text and its link parameters.</param>
        /// <param name="owner">Parent control of the query window screen.</param>
        public QueryStyleForm(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data, Control owner)
        {
            InitializeComponent();
            _owner = owner;
            _model = model;
            _windowParams = windowParams;
            string text = data.Data.Trim();
            if (!String.IsNullOrEmpty(text))
            {
                Text = text;
            }
            ControlBox = windowParams.SysMenu;
            StartPosition = FormStartPosition.Manual;
            WindowNumber = windowParams.WindowNumber;

            // _owner must be set before this point because SetSize reads it.
            SetSize(windowParams);
            _queryControl.Initialize(model, windowParams);
        }

        private void SetSize(WindowScreenParameters windowParams)
        {
            if (InvokeRequired)
            {
                Delegate<WindowScreenParameters> d = SetSize;
                Invoke(d, new object[] { windowParams });
            }
            else
            {
                // If there is more data then the query window can display then cut it down.
                if (windowParams.LineNumber <= 20)
                {
                    _windowLineNumber = windowParams.LineNumber;
                }

                // Calculate the form size and position
                int top = _owner.Height * (_windowLineNumber + _windowLineNumber/6 - 1) /24;
                // This height is fixed at 12/26 of the owner's height, for example 221 for 480,
                // and is not applied to the form. SetScrollPosition sets the height from the rows.
                int height = _owner.Height * 12/26;
                // On a 640-pixel-wide owner, column 41 gives 640 * 40 / 80 = 320, and a window
                // width of 40 gives 320.
                int left = (_owner.Width * (windowParams.ColNumber - 1))/80;
                int width = (_owner.Width * windowParams.WindowWidth) / 80;

                if (width == 0)
                {
                    // A zero width falls back to 20 columns, for example 160 on a 640-pixel-wide
                    // owner.
                    width = _owner.Width * 20 / 80;
                }

                Rectangle pos = new Rectangle(left, top, width, height);
                // Size and position are applied only when the width differs from the current one.
                // A new position with the same width is not applied.
                if (IsWidthChanged(pos))
                {
                    // Adjust the width of the form and the query control.
                    Width = pos.Width;
                    _queryControl.Width = pos.Width;
                    SetLocation(pos);
                }
            }
        }

        private bool IsWidthChanged(Rectangle pos)
        {
            return Width != pos.Width;
        }

        private void SetLocation(Rectangle pos)
        {
            Control parent = _owner;

            // Need to offset this window to parent's absolute coordinate
            while (parent != null)
            {
                pos.Offset(parent.Location);
                parent = parent.Parent;
            }

            Left = pos.Left;
            Top = pos.Top;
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
            if (InvokeRequired)
            {
                // Marshalled synchronously. Delegate5 exists because this call takes five
                // arguments.
                Delegate5<InteractiveScreenModel, int, int, string, bool> d = DisplayFieldValue;
                Invoke(d, new object[] { model, fieldNr, lineNr, value, isHighlit });
            }
            else
            {
                _queryControl.DisplayFieldValue(model, fieldNr, lineNr, value, isHighlit);
            }
        }

        /// <summary>
        /// Called from the <c>QueryViewer</c> to set the selected row and the first row displayed.
        /// </summary>
        /// <param name="pointer">selected row.</param>
        /// <param name="lastRec">first row displayed.</param>
        /// <param name="isVertical">is vertical or horizontal</param>
        public void SetScrollPosition(int pointer, int lastRec, bool isVertical)
        {
            if (InvokeRequired)
            {
                Delegate<int, int, bool> d = SetScrollPosition;
                Invoke(d, new object[] { pointer, lastRec, isVertical });
            }
            else
            {
                _queryControl.SetScrollPosition(pointer, lastRec, isVertical);
                // The client height fits the rows plus one extra line height. The width is left
                // unchanged.
                ClientSize = new Size(ClientSize.Width, _queryControl.CurrentSize.Height + _queryControl.LineHeight);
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
            // continue to process key events only when the window position is not changed.
            if (WindowNumber == windowParams.WindowNumber)
            {
                SetSize(windowParams);
            }

            bool handled = _queryControl.AcceptFunctionKey(model, windowParams, data);
            _queryControl.SetFocus();

            // During macro playback, a "!" or "<>" line is consumed here. The window status is
            // set, the macro advances, and false is returned even if the query control handled the
            // key.
            if(_model.MacroManager.IsMacroRunning)
            {
                // ActiveMacro must not be null while a macro is running.
                string currentMacroLine = _model.MacroManager.ActiveMacro.CurrentLine.TrimEnd();
                if ("!".Equals(currentMacroLine))
                {
                    windowParams.WinStatus = currentMacroLine;
                    _model.MacroManager.ActiveMacro.NextLine();
                    handled = false;
                }
                else if ("<>".Equals(currentMacroLine))
                {
                    windowParams.WinStatus = " ";
                    _model.MacroManager.ActiveMacro.NextLine();
                    handled = false;
                }
            }
            
            return handled;
        }

        public bool WinBlank(WindowScreenParameters param)
        {
            return _queryControl.WinBlank(param);
        }

        /// <summary>
        /// Called from the <c>InteractiveScreenModel</c> to control actions relating to the window.
        /// </summary>
        /// <param name="model">The screen model.</param>
        /// <param name="windowParams">The window params.</param>
        /// <param name="data">Details window data.</param>
        /// <returns><c>false</c> as  when running  windows style screen, Escape is not recognized until a valid response has been entered.</returns>
        public bool WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, WindowScreenHandlerData data)
        {
            return false;
        }

        /// <summary>
        /// Called from the <c>InteractiveScreenModel</c> to close and free down the window and its resources.
        /// </summary>
        /// <param name="model">The screen model.</param>
        public void PerformClose(InteractiveScreenModel model)
        {
            // Post-processing runs on the calling thread before the form is closed on the UI
            // context. Send waits for the close to finish.
            model.CompleteQueryPostProcess();
            
            SendOrPostCallback callback = delegate(Object o)
            {
                CloseForm();
            };
            model.SunSystemsInstance.UISyncContext.Send(callback, null);
        }

        private void CloseForm()
        {
            Close();
        }
        
        public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {

        }

        public void CreateScreen()
        {
        }

        public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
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
        /// Gets a value indicating whether the screen has been created.
        /// </summary>
        /// <value>
        /// Always <c>true</c>.
        /// </value>
        public bool IsScreenCreated
        {
            get
            {
                // Always true, and the setter ignores its value.
                return true;
            }

            set
            {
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
            if (InvokeRequired)
            {
                Delegate<string> d = UpdateWindowTitle;
                BeginInvoke(d, new object[] { title }); // use async call to avoid the resulted error
            }
            else
            {
                if (!string.IsNullOrEmpty(title))
                {
                    Text = title;
                }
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

        /// <summary>
        /// Process Windows Message.
        /// </summary>
        /// <param name="msg">The Windows Message to process. </param>
        protected override void WndProc(ref Message msg)
        {
            // This class passed up a close because the caller should decide how to close their stuff.
            if (msg.Msg == WmSysCommand)
            {
                // The form is not closed here. The close is sent as a request through the query
                // control, and the model answers with PerformClose.
                if ((int)msg.WParam == ScClose)
                {
                    _queryControl.SendRequest((byte)33);
                    return;
                }
            }
            base.WndProc(ref msg);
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
        /// Gets or sets a value indicating whether the window is active or not.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Performance of disable/enable call. 
                // Because of the change might be propagate to whole glient window...
                if (_isActive != value)
                {
                    _isActive = value;
                    SetEnableStatus(value);
                }
            }
        }

        private void SetEnableStatus(bool value)
        {
            if (InvokeRequired)
            {
                // Marshalled synchronously because the model may set IsActive from another thread.
                Delegate<bool> d = SetEnableStatus;
                Invoke(d, new object[] { value });
            }
            else
            {
                Enabled = value;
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

        /// <summary>
        /// Gets the window parameters.
        /// </summary>
        public WindowScreenParameters WindowParams
        {
            get
            {
                return _windowParams;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only unmodified F2 and F7 count. KeyPreview is on, so the form sees them before the
            // query control. Each sets the window status and then completes the model's request.
            if (e.KeyCode == Keys.F2 && !e.Alt && !e.Control && !e.Shift)
            {
                _windowParams.WinStatus = "=";

                // Send F2 to model with completion
                _model.Complete(0);
                e.Handled = true;
            }

            if (e.KeyCode == Keys.F7 && !e.Alt && !e.Control && !e.Shift)
            {
                _windowParams.WinStatus = ":";

                // Send F7 to model with completion
                _model.Complete(0);
                e.Handled = true;
            }
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Decides from KeyBoardHelper.IsKeyPressed rather than from e.KeyChar. The KeyPress
            // character is suppressed while Escape or Enter is reported as pressed.
            if (KeyBoardHelper.IsKeyPressed(VirtualKeys.ESCAPE))
            {
                e.Handled = true;
            }

            if (KeyBoardHelper.IsKeyPressed(VirtualKeys.ENTER))
            {
                e.Handled = true;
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
            this._queryControl = new BaseQueryControl();
            this.SuspendLayout();
            // 
            // _queryControl
            // 
            this._queryControl.AutoSize = true;
            this._queryControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._queryControl.BackColor = Color.Silver;
            this._queryControl.BorderStyle = BorderStyle.FixedSingle;
            this._queryControl.Dock = DockStyle.Fill;
            this._queryControl.IsActive = false;
            this._queryControl.IsFocused = true;
            this._queryControl.IsPerformQuery = false;
            this._queryControl.Location = new Point(0, 0);
            this._queryControl.Name = "_queryControl";
            this._queryControl.Size = new Size(478, 235);
            this._queryControl.TabIndex = 0;
            // 
            // QueryStyleForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(478, 235);
            this.Controls.Add(this._queryControl);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryStyleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SunSystems";
            this.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            this.KeyDown += new KeyEventHandler(this.OnKeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
