/*
 * Renders a query window as a WinForms control and turns the user's navigation into status
 * requests for the interactive screen model. Rows are labels keyed by screen line and placed
 * relative to a start line, input fields are one-character text boxes keyed by field number, and a
 * vertical scroll bar shows the record pointer. Initialize must run first, because it sets the
 * model, font, query type and page size that every later call uses. AcceptFunctionKey stores a
 * pending window request, and the next key, scroll or click consumes it once through SendRequest.
 * PerformDisplay creates a field's text box, and PerformAccept then focuses it so that its key
 * handlers can complete the model. Public entry points marshal onto the UI thread with Invoke
 * before they touch any control.
 */
namespace Dorveren.SunSystems.V4.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Dorveren.SunSystems.V4.App.Interface;
    using Dorveren.SunSystems.V4.UI.Model;
    using LansaRio.Common.Util.Generic;

	public class BaseQueryControl: UserControl
	{
		/// <summary>
		/// Static, so one lock is shared by every instance; it guards _vsPos and the scroll bar
		/// values in SetScrollPosition and SendRequest(status, step).
		/// </summary>
		private static readonly object _vsMutex = new object();
        /// <summary>
        /// Static, so every instance shares the row height that the latest Initialize computes; 16
        /// applies only until that first call.
        /// </summary>
        private static int _lineHeight = 16;
        private bool _isFocused = true;
        private bool _isActive;
        private bool _isPerformQuery;
        private Size _currentSize;
        private float _charWidth;
        /// <summary>
        /// Row labels keyed by screen line number. DisplayFieldValue adds them on first use and
        /// this class does not remove them.
        /// </summary>
        private Dictionary<int, Label> _labels = new Dictionary<int, Label>();
        /// <summary>
        /// Input text boxes keyed by field number, filled by CreateTextBox.
        /// </summary>
        private Dictionary<int, TextBox> _tbs = new Dictionary<int, TextBox>();
        private Font _font = new Font(FontFamily.GenericMonospace, 8.25f);
        private WindowScreenParameters _windowsFieldParams;
        private ScreenHandlerData _shData;
        private InteractiveScreenModel _model;
        /// <summary>
        /// Window origin line set by WinBlank; label tops are computed relative to it and the
        /// header is the line just after it.
        /// </summary>
        private int _startLine;
        /// <summary>
        /// Net change of the scroll bar value accumulated between EndScroll events.
        /// </summary>
        private int _vstep;
        /// <summary>
        /// Record pointer last reported by SetScrollPosition, moved on by SendRequest(status,
        /// step).
        /// </summary>
        private int _vsPos;
        /// <summary>
        /// Highest line that has a label, used by SetScrollPosition to size the control.
        /// </summary>
        private int _maxLineNr;
        /// <summary>
        /// Line most recently drawn highlighted; OnLabelClick measures click distances from it.
        /// </summary>
        private int _selectedLine;
        private int _pageSize;
        private int _windowNumber;
        private Label _headerLabel;
        private QueryType _queryType;
        private FieldScreenHandlerParameters _fieldParameters;
        private ScreenHandlerData _data;
        /// <summary>
        /// Field in accept mode; DisplayTextBox shows only its box and OnEnter sends focus back to
        /// it.
        /// </summary>
        private int _acceptFieldNumber;
        /// <summary>
        /// Set by ScrollWindow so that DisplayTextBox shows every box; SetScrollPosition and
        /// AcceptFunctionKey clear it.
        /// </summary>
        private bool _isScrollWindow;
        private IContainer components;
        private VScrollBar vScrollBar1;

        /// <summary>
        /// Five-argument delegate used to marshal DisplayFieldValue and PerformDisplay through
        /// Invoke.
        /// </summary>
        private delegate void Delegate5<T1, T2, T3, T4, T5>(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        /// <summary>
        /// Chosen once in Initialize; it decides the page size, whether a header line exists, the
        /// row offset in CreateLabel, scroll bar visibility and which labels react to clicks.
        /// </summary>
        private enum QueryType
        {
            StandardQuery = 0,
            NormalStyleQuery = 1,
            ReportQuery = 2,
            EmbeddedQuery = 3,
        }

        /// <summary>
        /// Builds only the scroll bar; the control cannot be used until Initialize has been called.
        /// </summary>
        public BaseQueryControl()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Raised on embedded-query label clicks and on scroll attempts while the control is not
        /// focused.
        /// </summary>
        public event EventHandler ControlClick;

        /// <summary>
        /// Initialize instance
        /// </summary>
        /// <param name="model">Instance of the interactive screen model</param>
        /// <param name="windowParams">Instance of <see cref="WindowScreenParameters"/></param>
        public void Initialize(InteractiveScreenModel model, WindowScreenParameters windowParams)
        {
            // Must be assigned before GetFixedFont, which reads the font preference through the
            // model.
            _model = model;
            _font = GetFixedFont();
            // Two extra pixels between rows; for example, a font height of 13 gives rows 15 pixels
            // apart.
            _lineHeight = _font.Height + 2;
            this.BackColor = SystemColors.Window;

            _windowNumber = windowParams.WindowNumber;
            // The standard-query flag takes precedence, so a standard query with window number 99,
            // 21 or 22 is still treated as standard.
            if (windowParams.IsStandardQuery)
            {
                _queryType = QueryType.StandardQuery;
            }
            else if (_windowNumber == 99)
            {
                _queryType = QueryType.NormalStyleQuery;
            }
            else if (_windowNumber == 21 || _windowNumber == 22)
            {
                _queryType = QueryType.EmbeddedQuery;
            }
            else
            {
                _queryType = QueryType.ReportQuery;
            }

            // Window 99 keeps three lines of its depth for other content, so a depth of 18 gives
            // 15 rows; a depth of 3 or less falls through to the full depth.
            if (_windowNumber == 99 && (windowParams.WindowDepth - 3) > 0)
            {
                _pageSize = (windowParams.WindowDepth - 3);
            }
            else if (_queryType == QueryType.ReportQuery)
            {
                _pageSize = 15;
            }
            else
            {
                _pageSize = windowParams.WindowDepth;
            }

            // The control and the scroll bar both feed the same key mapping, so navigation works
            // whichever of them has focus.
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(OnPreview_KeyDown);
            this.MouseClick += new MouseEventHandler(OnMouseClick);

            vScrollBar1.PreviewKeyDown += new PreviewKeyDownEventHandler(OnPreview_KeyDown);
            vScrollBar1.TabStop = false;
            vScrollBar1.Scroll += new ScrollEventHandler(OnScroll);
            // LargeChange equals the page size, and SetScrollPosition also uses it to compute
            // Maximum.
            vScrollBar1.LargeChange = _pageSize;
            vScrollBar1.Enabled = true;
            // Stays hidden until SetScrollPosition decides whether there are enough records to
            // scroll.
            vScrollBar1.Visible = false;
        }

        /// <summary>
        /// Lets a host push a key through the same status mapping as a real key press.
        /// </summary>
        public void HandleSpecialKey(Keys keyData)
        {
            OnPreview_KeyDown(this, new PreviewKeyDownEventArgs(keyData));
        }

        public int LineHeight
        {
            get { return _lineHeight; }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Keeps the scroll bar against the right edge, with a one-pixel gap, after every
            // layout.
            vScrollBar1.Left = this.Width - vScrollBar1.Width - 1;
        }

        /// <summary>
        /// The IsActive property.
        /// </summary>
        /// <value>The IsActive property gets or sets the state of the control.</value>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }

            // The header label is not in _labels, so SetBackColor leaves its color unchanged.
            set
            {
                _isActive = value;

                if (value == true)
                {
                    SetBackColor(SystemColors.Window);
                    vScrollBar1.Enabled = true;
                }
                else
                {
                    SetBackColor(Color.Silver);
                    vScrollBar1.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The IsFocused property.
        /// </summary>
        /// <value>The IsFocused property gets or sets the focused state of the control.</value>
        public bool IsFocused
        {
            get { return _isFocused; }
            set { _isFocused = value; }
        }

        /// <summary>
        /// The IsPerformQuery property.
        /// </summary>
        /// <value>The IsPerformQuery property gets or sets the flag of the F5 key pressed.</value>
        public bool IsPerformQuery
        {
            get { return _isPerformQuery; }
            set { _isPerformQuery = value; }
        }

        /// <summary>
        /// Shows one line of text. The header line goes to a single shared header label, and any
        /// other line gets its own label created on first use.
        /// </summary>
        public void DisplayFieldValue(InteractiveScreenModel model, int fieldNr, int lineNr, string value, bool isHighlit)
        {
            if (this.InvokeRequired)
            {
                Delegate5<InteractiveScreenModel, int, int, string, bool> caller = new Delegate5<InteractiveScreenModel, int, int, string, bool>(DisplayFieldValue);

                this.Invoke(caller, model, fieldNr, lineNr, value, isHighlit);

                return;
            }

            // Doubles ampersands so the Label shows a literal & instead of treating it as a
            // mnemonic prefix.
            value = value.Replace("&", "&&");

            bool isHeaderLine = IsHeaderLine(lineNr);
            if (isHeaderLine == true)
            {
                // A blank header in a standard query leaves the current header, or no header, in
                // place.
                if (_queryType == QueryType.StandardQuery && value.Trim() == "")
                {
                    return;
                }

                if (_headerLabel == null)
                {
                    _headerLabel = CreateLabel(lineNr);
                    this.Controls.Add(_headerLabel);
                }

                _headerLabel.BackColor = SystemColors.Control;
                _headerLabel.ForeColor = SystemColors.ControlText;
                _headerLabel.Text = value;

                return;
            }

            Label label;
            if (_labels.ContainsKey(lineNr))
            {
                label = _labels[lineNr];
            }
            else
            {
                // Keeps _maxLineNr at the highest line seen, which SetScrollPosition uses to find
                // the last visible row.
                if (lineNr > _maxLineNr)
                {
                    _maxLineNr = lineNr;
                }

                label = CreateLabel(lineNr);
                _labels.Add(lineNr, label);
                this.Controls.Add(label);
            }

            label.Text = value;
            if (isHighlit == true)
            {
                label.BackColor = SystemColors.Highlight;
                label.ForeColor = SystemColors.HighlightText;
                // Only a highlighted line updates _selectedLine; drawing a line unhighlighted
                // leaves the value unchanged.
                _selectedLine = lineNr;
            }
            else
            {
                label.BackColor = SystemColors.Window;
                label.ForeColor = SystemColors.ControlText;
            }
        }

        private bool IsHeaderLine(int lineNr)
        {
            if (_queryType == QueryType.EmbeddedQuery)
            {
                return false;
            }

            return lineNr == (_startLine + 1);
        }

        /// <summary>
        /// Display scroll position.
        /// </summary>
        public void SetScrollPosition(int pointer, int lastRec, bool isVertical)
        {
            // Moves the scroll thumb to a 1-based record pointer and recomputes CurrentSize from
            // the row labels.
            if (this.InvokeRequired)
            {
                Delegate<int, int, bool> caller = new Delegate<int, int, bool>(SetScrollPosition);
                this.Invoke(caller, pointer, lastRec, isVertical);
                return;
            }

            if (_queryType == QueryType.ReportQuery)
            {
                // Hide the vertical scroll bar
                vScrollBar1.Visible = false;
            }
            else
            {
                lock (_vsMutex)
                {
                    // The scroll bar's reachable top value is Maximum - LargeChange + 1, so this
                    // maps the last thumb position to lastRec. For example, lastRec 100 and
                    // LargeChange 15 give Maximum 113, a top value of 99 and pointer 100.
                    vScrollBar1.Maximum = lastRec + vScrollBar1.LargeChange - 2;
                    _vsPos = pointer;
                    // Value is zero-based while the pointer is 1-based, and an out-of-range Value
                    // would throw ArgumentOutOfRangeException, so such a pointer only updates
                    // _vsPos.
                    if ((pointer - 1) >= vScrollBar1.Minimum && (pointer - 1) <= vScrollBar1.Maximum)
                    {
                        vScrollBar1.Value = pointer - 1;
                    }

                    // Hide the vertical scroll bar when the total number of records is less than the page size.
                    if (lastRec < _pageSize)
                    {
                        vScrollBar1.Visible = false;
                    }
                    else
                    {
                        vScrollBar1.Visible = true;
                    }
                }
            }

            int line = _startLine + _pageSize + 1;
            if ((_maxLineNr - _startLine) < (_pageSize + 1))
            {
                line = _maxLineNr;
            }

            Label lastLabel;
            int height;
            if (_labels.TryGetValue(line, out lastLabel))
            {
                // The height reaches the bottom edge of that row's label.
                height = lastLabel.Top + _lineHeight;
            }
            else
            {
                // No label on that row yet, so the height follows the row position CreateLabel uses.
                int offset = (_queryType == QueryType.EmbeddedQuery) ? 0 : 1;
                height = Math.Max(0, _lineHeight * (line - _startLine - offset) + _lineHeight);
            }

            _currentSize = new Size(this.ClientSize.Width, height);
            if (vScrollBar1.Height > this.Height)
            {
                vScrollBar1.Height = this.Height;
            }

            // Clears the scroll-window mode, so later DisplayTextBox calls show only the accept
            // field's box.
            _isScrollWindow = false;
        }

        public Size CurrentSize
        { 
            get { return _currentSize; }
        }

        /// <summary>
        /// Stores the pending window request that the next SendRequest fills in and consumes. The
        /// method always returns true.
        /// </summary>
        public bool AcceptFunctionKey(
            InteractiveScreenModel model,
            WindowScreenParameters windowParams,
            ScreenHandlerData data)
        {
            _shData = data;
            _model = model;
            _windowsFieldParams = windowParams;
            _isScrollWindow = false;

            return true; // indicating that this control knows how to handle the window
        }

        public void SetFocus()
        {
            if (this.InvokeRequired)
            {
                // Marshals Control.Focus onto the UI thread; the bool result is discarded.
                RetDelegate<bool> caller = new RetDelegate<bool>(this.Focus);
                this.Invoke(caller);
            }
            else
            {
                this.Focus();
            }
        }

        public bool WinBlank(WindowScreenParameters param)
        {
            if (param.LineNumber >= _maxLineNr)
            {
                _startLine = param.LineNumber;
                _maxLineNr = param.LineNumber;
            }

            return true;
        }

        /// <summary>
        /// Shifts label text by NumLines within LineNumber..LineNumber+Depth without moving any
        /// control; a missing label on either side skips that copy, and the method always returns
        /// 0.
        /// </summary>
        public int ScrollWindow(ScrollScreenHandlerParams scrollParams)
        {
            if (this.InvokeRequired)
            {
                RetDelegate<int, ScrollScreenHandlerParams> caller = new RetDelegate<int, ScrollScreenHandlerParams>(ScrollWindow);
                return (int)this.Invoke(caller, scrollParams);
            }

            int step = scrollParams.NumLines;
            int endLine = scrollParams.LineNumber + scrollParams.Depth;
            int startLine = scrollParams.LineNumber;

            if (scrollParams.IsDown) // scroll down
            {
                // Scrolling down copies line i into line i+step, starting one line above
                // LineNumber and walking upward from the bottom so each source is read before it
                // is overwritten. For example, LineNumber 5, Depth 10 and step 1 copy 14→15 down
                // to 4→5.
                startLine = startLine - 1;
                for (int i = endLine - step; i >= startLine; i--)
                {
                    Label labelTo, labelFrom;
                    _labels.TryGetValue(i + step, out labelFrom);
                    _labels.TryGetValue(i, out labelTo);
                    if (labelFrom != null && labelTo != null)
                    {
                        labelFrom.Text = labelTo.Text;
                    }
                }
            }
            else  // scroll up
            {
                // Scrolling up copies line i into line i-step in ascending order, so each source
                // is read before it is overwritten.
                for (int i = startLine; i <= endLine; i++)
                {
                    Label labelTo, labelFrom;
                    _labels.TryGetValue(i - step, out labelTo);
                    _labels.TryGetValue(i, out labelFrom);
                    if (labelFrom != null && labelTo != null)
                    {
                        labelTo.Text = labelFrom.Text;
                    }
                }
            }

            // Until the next SetScrollPosition or AcceptFunctionKey, DisplayTextBox keeps every
            // text box visible.
            _isScrollWindow = true;
            return 0;
        }

        /// <summary>
        /// Creates a field's box at character column left and 1-based row top. For example, left 10
        /// with a character width of 7 gives x 70, and CreateTextBox adds 3 more; the row is not
        /// offset by _startLine.
        /// </summary>
        public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data, int left, int top)
        {
            if (this.InvokeRequired)
            {
                Delegate5<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData, int, int> caller = new Delegate5<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData, int, int>(PerformDisplay);
                this.Invoke(caller, model, fieldParams, data, left, top);
                return;
            }

            TextBox tb;
            if (_tbs.ContainsKey(fieldParams.FieldNumber))
            {
                tb = _tbs[fieldParams.FieldNumber];
            }
            else
            {
                int x = (int)(left * CharWidth);
                int y = (top - 1) * _lineHeight;

                tb = CreateTextBox(fieldParams, x, y);
                this.Controls.Add(tb);
            }

            DisplayTextBox(fieldParams, tb, data.Data.TrimEnd());
        }

        /// <summary>
        /// Stores the field context before marshalling so the key handlers can see it. If
        /// PerformDisplay has not created this field's box yet, the call does nothing, so display
        /// must come before accept.
        /// </summary>
        public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            _fieldParameters = fieldParams;
            _data = data;
            _model = model;

            if (this.InvokeRequired)
            {
                Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData> caller = new Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData>(PerformAccept);

                this.Invoke(caller, model, fieldParams, data);
                return;
            }

            TextBox tb = null;
            if (_tbs.ContainsKey(fieldParams.FieldNumber))
            {
                tb = _tbs[fieldParams.FieldNumber];
            }
            else
            {
                return;
            }

            tb.Visible = true;
            // Must be set before DisplayTextBox, whose visibility test compares against it.
            _acceptFieldNumber = fieldParams.FieldNumber;
            tb.Focus();
            DisplayTextBox(fieldParams, tb, data.Data.TrimEnd());
        }

        private void DisplayTextBox(FieldScreenHandlerParameters fieldParams, TextBox tb, string data)
        {
            tb.Text = data;
            // && binds tighter than ||, so the box is shown either for the accept field whose
            // status is neither empty nor "!" and whose display flag is D or S, or for any field
            // while in scroll-window mode.
            if ((fieldParams.Status != string.Empty && 
                fieldParams.Status != "!") && 
                (fieldParams.FieldDisplay == "D" || fieldParams.FieldDisplay == "S") && (_acceptFieldNumber == fieldParams.FieldNumber) ||
                _isScrollWindow == true)
            {
                tb.Visible = true;
                // One character wide, matching MaxLength 1.
                tb.Width = (int)(CharWidth + tb.Margin.Horizontal);
            }
            else
            {
                tb.Visible = false;
            }
        }

        /// <summary>
        /// Row tops are relative to _startLine. Outside embedded queries, the header line
        /// _startLine+1 sits at top 0 and each following line one row lower; in embedded queries,
        /// line _startLine itself sits at top 0.
        /// </summary>
        private Label CreateLabel(int lineNr)
        {
            Label label = new EnableStyleLabel();
            label.Font = _font;
            label.Size = new Size(this.Width, _lineHeight);
            label.Left = 0;

            int top;

            if (_queryType == QueryType.EmbeddedQuery)
            {
                top = _lineHeight * (lineNr - _startLine);
            }
            else
            {
                top = _lineHeight * (lineNr - _startLine - 1);
            }

            label.Top = top;
            // Tag holds the line number that OnLabelClick reads back.
            label.Tag = lineNr;

            // Window 99 reacts to both click and double-click, embedded queries react to click
            // only, and other windows' labels ignore the mouse.
            if (_windowNumber == 99)
            {
                label.Click += new EventHandler(OnLabelClick);
                label.DoubleClick += new EventHandler(OnDoubleClick);
            }
            else if (_queryType == QueryType.EmbeddedQuery)
            {
                label.Click += new EventHandler(OnLabelClick);
            }

            // Labels span the full width, so the scroll bar is raised above each new label to stay
            // visible.
            vScrollBar1.BringToFront();

            return label;
        }

        /// <summary>
        /// Creates a single-character, borderless box and registers it in _tbs, replacing any
        /// earlier box for that field number.
        /// </summary>
        private TextBox CreateTextBox(FieldScreenHandlerParameters fieldParams, int left, int top)
        {
            TextBox tb = new TextBox();
            tb.BorderStyle = BorderStyle.None;
            tb.Margin = new Padding(tb.Margin.Left, tb.Margin.Right, 0, 0);
            tb.Font = _font;

            int width = (int)(CharWidth + tb.Margin.Horizontal);
            int height = _font.Height + tb.Margin.Vertical;
            tb.Size = new Size(width, height);
            tb.Left = left + 3;
            tb.Top = top;
            tb.MaxLength = 1;
            tb.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
            tb.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);
            tb.Enter += new EventHandler(OnEnter);

            _tbs[fieldParams.FieldNumber] = tb;

            return tb;
        }

        /// <summary>
        /// While an accept is pending, entering any other field's box sends focus back to the
        /// accept field's box.
        /// </summary>
        private void OnEnter(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb == null || _fieldParameters == null)
            {
                return;
            }

            // update the accept field textbox to receive focus instead.
            if (_tbs.ContainsValue(tb))
            {
                foreach (KeyValuePair<int, TextBox> pair in _tbs)
                {
                    if (pair.Value == tb)
                    {
                        if (_acceptFieldNumber == pair.Key) 
                        {
                            break;
                        }

                        if (_tbs.ContainsKey(_acceptFieldNumber) == false)
                        {
                            break;
                        }

                        TextBox acceptFieldTextBox = _tbs[_acceptFieldNumber];
                        acceptFieldTextBox.Focus();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while an action is in progress. Escape sets status "!", Return or Down stores
        /// the text with status " ", and Up stores it with "B"; each then completes the model. Left
        /// and Right are swallowed.
        /// </summary>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs args)
        {
            TextBox tb = sender as TextBox;

            if (SunSystemsInstance.IsActionInProgress == true)
            {
                return;
            }

            if (tb != null && _fieldParameters != null)
            {
                if (args.KeyCode == Keys.Escape)
                {
                    _fieldParameters.Status = "!";
                    _model.Complete(0);
                    args.Handled = true;
                }
                else if (args.KeyCode == Keys.Return || args.KeyCode == Keys.Down)
                {
                    _data.Data = ((TextBox)sender).Text.TrimEnd();
                    _fieldParameters.Status = " ";
                    _model.Complete(0);
                    args.Handled = true;
                }
                else if (args.KeyCode == Keys.Up)
                {
                    _data.Data = ((TextBox)sender).Text.TrimEnd();
                    _fieldParameters.Status = "B";
                    _model.Complete(0);
                    args.Handled = true;
                }
                else if (args.KeyCode == Keys.Left || args.KeyCode == Keys.Right)
                {
                    args.Handled = true;
                }
            }
        }

        /// <summary>
        /// A printable ASCII character (32 to 126) replaces the content in upper case, and other
        /// characters are dropped. Handled stops the default insertion, and the caret stays at
        /// position 0.
        /// </summary>
        private void OnTextBoxKeyPress(object sender, KeyPressEventArgs args)
        {
            TextBox tb = sender as TextBox;

            if (tb != null)
            {
                if (IsInputKey(args.KeyChar))
                {
                    tb.Text = args.KeyChar.ToString().ToUpper();
                }

                tb.SelectionStart = 0;

                args.Handled = true;
            }
        }

        private bool IsInputKey(char keyChar)
        {
            return keyChar > 31 && keyChar < 127;
        }

        /// <summary>
        /// Fills in and consumes the pending request from AcceptFunctionKey, and does nothing if
        /// none is pending. A count of 0 and a pointer of -1 leave those values unchanged.
        /// </summary>
        private void SendRequest(byte status, int count, int pointer)
        {
            if (_windowsFieldParams != null)
            {
                WindowScreenParameters param = _windowsFieldParams;
                ScreenHandlerData data = _shData;

                // Cleared before completing, so further keys are ignored until the next
                // AcceptFunctionKey.
                _windowsFieldParams = null;
                _shData = null;

                data.ClearData();
                if (count != 0)
                {
                    param.Count = count;
                }

                if (pointer != -1)
                {
                    param.Pointer = pointer;
                }

                param.SetWinStatusByte(status);

                // The model gets the status byte as a one-character string, alongside the byte
                // written into the window status.
                _model.QueryReturnStatus = ((char)status).ToString();
                _model.Complete(0);
            }
        }

        /// <summary>
        /// Advances the remembered pointer by step and sends it as the new pointer; a step of 0
        /// sends nothing. The pointer moves even when no request is pending.
        /// </summary>
        private void SendRequest(byte status, int step)
        {
            if (step != 0)
            {
                lock (_vsMutex)
                {
                    _vsPos = _vsPos + step;
                }

                SendRequest(status, 0, _vsPos);
            }
        }

        /// <summary>
        /// Sends a status without changing the count or the pointer.
        /// </summary>
        public void SendRequest(byte status)
        {
            SendRequest(status, 0, -1);
        }

        private void SetBackColor(Color color)
        {
            this.BackColor = color;

            foreach (KeyValuePair<int, Label> pair in _labels)
            {
                pair.Value.BackColor = color;
            }
        }

        /// <summary>
        /// Adds up value changes until EndScroll, then sends one request. A net +1 maps to 0, -1 to
        /// 255, and any larger move to 83 with the whole delta. When the control is unfocused, the
        /// move is undone and ControlClick is raised.
        /// </summary>
        private void OnScroll(object sender, ScrollEventArgs e)
        {
            if (IsFocused == true)
            {
                if (e.Type == ScrollEventType.EndScroll)
                {
                    byte status;
                    if (_vstep == 1)
                    {
                        status = 0;
                    }
                    else if (_vstep == -1)
                    {
                        status = 255;
                    }
                    else
                    {
                        status = 83;
                    }

                    if (_vstep != 0)
                    {
                        SendRequest(status, _vstep);
                        _vstep = 0;
                    }
                }
                else
                {
                    _vstep = _vstep + (e.NewValue - e.OldValue);
                }
            }
            else
            {
                e.NewValue = e.OldValue;
                OnMouseClick(this, e);
            }
        }

        private void OnPreview_KeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // 42 means no request; any key left with that value sends nothing.
            byte status = 42;
            int step = 0;

            switch (e.KeyCode)
            {
                case Keys.Escape:
                    status = 33;
                    step = 0;
                    break;
                case Keys.Return:
                    status = 32;
                    step = 0;
                    break;
                case Keys.Up:
                    status = 255;
                    step = -1;
                    this.Focus();
                    break;
                case Keys.Down:
                    status = 0;
                    step = 1;
                    this.Focus();
                    break;
                case Keys.PageDown:
                    status = ResponsesTable.PageDown;
                    // A page moves the pointer by 21 records in either direction, independent of
                    // _pageSize.
                    step = 21;
                    this.Focus();
                    break;
                case Keys.PageUp:
                    status = ResponsesTable.PageUp;
                    step = -21;
                    this.Focus();
                    break;
                // End and Home send a status without a step, so the pointer is not changed here.
                case Keys.End:
                    status = 78;
                    this.Focus();
                    break;
                case Keys.Home:
                    status = 79;
                    this.Focus();
                    break;
                case Keys.F5:
                    step = 0;
                    status = 38;
                    _isPerformQuery = true;
                    break;
                case Keys.Left:
                // Left and Right are marked as input keys but send nothing.
                case Keys.Right:
                    e.IsInputKey = true;
                    break;
            }

            if (status != 42)
            {
                if (step == 0)
                {
                    SendRequest(status);
                }
                else
                {
                    SendRequest(status, step);
                }

                // Marks each key that sent a request as an input key.
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Sends the same status as the Return key.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            SendRequest((byte)32);
        }

        /// <summary>
        /// An embedded query only raises ControlClick. Otherwise the click sends the distance from
        /// the highlighted line: with the highlight on 7, clicking 10 gives step 3, which sends
        /// status 0 with count 2; clicking the highlighted line sends nothing.
        /// </summary>
        private void OnLabelClick(object sender, EventArgs e)
        {
            Label label = (Label)sender;

            if (_queryType == QueryType.EmbeddedQuery)
            {
                OnMouseClick(this, e);
                return;
            }

            if (label != null)
            {
                int lineNr = (int)label.Tag;
                int step = lineNr - _selectedLine;

                if (step > 0)
                {
                    // A count of 0 is not written into the request, so a click on an adjacent line
                    // leaves Count unchanged.
                    SendRequest((byte)0, (step - 1), -1);
                }
                else if (step < 0)
                {
                    SendRequest((byte)255, (Math.Abs(step) - 1), -1);
                }
            }
        }

        private void OnMouseClick(object sender, EventArgs e)
        {
            if (ControlClick != null)
            {
                ControlClick(this, e);
            }
        }

        /// <summary>
        /// Uses the user's preferred fixed font when set; otherwise it falls back to an 8.25-point
        /// generic monospace font.
        /// </summary>
        private Font GetFixedFont()
        {
            Font font;
            if (_model.SunSystemsInstance.Controller.UserPreference.NominalFixedFont != null)
            {
                font = _model.SunSystemsInstance.Controller.UserPreference.NominalFixedFont;
            }
            else
            {
                font = new Font(FontFamily.GenericMonospace, 8.25f);
            }

            return font;
        }

        /// <summary>
        /// Measured once from a run of 20 characters and then cached. Integer division truncates,
        /// so a width of 141 gives 7. A result of 0 would be measured again on the next call.
        /// </summary>
        private float CharWidth
        {
            get
            {
                if (_charWidth == 0)
                {
                    string textTest = "XXXXXXXXXXXXXXXXXXXX";

                    Size maxSize = new Size(int.MaxValue, int.MaxValue); 
                    Size size = TextRenderer.MeasureText(textTest, _font, maxSize, TextFormatFlags.NoPadding);
                    _charWidth = size.Width / textTest.Length;
                }

                return _charWidth;
            }
        }

        /// <summary>
        /// Stretches the header and row labels to the new width; text boxes keep their size.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            if (_headerLabel != null)
            {
                _headerLabel.Width = this.Width;
            }

            foreach (Label label in _labels.Values)
            {
                if (label != null)
                {
                    label.Width = this.Width;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the scroll bar from the control's resources and hooks SizeChanged; Initialize
        /// adds the remaining handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseQueryControl));
            this.vScrollBar1 = new VScrollBar();
            this.SuspendLayout();

            resources.ApplyResources(this.vScrollBar1, "vScrollBar1");
            this.vScrollBar1.Name = "vScrollBar1";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vScrollBar1);
            this.Name = "BaseQueryControl";
            this.SizeChanged += new EventHandler(OnSizeChanged);
            this.ResumeLayout(false);
        }
	}
}
