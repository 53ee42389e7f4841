/*
 * Shows a report that arrives as a stream of records, paging and searching it in a read-only text
 * box with a separate scroll bar. A producer thread calls InsertToQueue, which enqueues each
 * record under a lock and wakes the worker thread that Initialize starts; that worker runs
 * ParseData, which sorts records into report start, text blocks, page breaks and completion.
 * Assembled lines go into _lines, and pages are stored as line ranges in _pages. The text box only
 * ever holds the window of _lineCaptivity lines that begins at the scroll bar value, and UpdateUI
 * rebuilds that window on the UI thread. Keyboard navigation, find, and the print, clear,
 * page-select and find actions all work on those ranges. Initialize must run before any other
 * member, because it supplies the model and builds the action dictionary.
 */
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Actions;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Exceptions;
using Dorveren.SunSystems.V4.UI.Model;
using LansaRio.Common.GUI.Action;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.Util.Generic;
using LansaRio.Common.Util.Logging;
using LansaRio.Security.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI
{
    public class ViewReport : UserControl
    {
        #region private members

        /// <summary>
        /// Joins lines both on screen and in page strings; SearchText counts each separator as two
        /// characters, so its offsets depend on this value.
        /// </summary>
        private static string CARRIAGE_RETURN = "\r\n";
        /// <summary>
        /// A run of spaces that serves two purposes: AssembleLine inserts one per skipped block,
        /// and OnResize measures it to get the height of a line.
        /// </summary>
        private static string BLANK_BLOCK = "                                                                                                                                                                ";
        /// <summary>
        /// Logs exceptions before ProcessExceptionDelegate rethrows them.
        /// </summary>
        private static ISSLog log = new SSLog(typeof(ViewReport));

        /// <summary>
        /// Where a match is, as an index into _lines plus a character offset within that line;
        /// DoSearch sets both to -1 when nothing matches.
        /// </summary>
        private struct SearchResult
        {
            public int Line;
            public int Index;
        }

        /// <summary>
        /// Cancel sets this and nothing in this class clears it, so from then on every
        /// InsertToQueue call marks its record's status "!" and empties the queue.
        /// </summary>
        private bool _isCanceled;
        /// <summary>
        /// Set by PerformClose and tested by the ParseData loop.
        /// </summary>
        private bool _shouldStop;
        /// <summary>
        /// Text of the line being assembled; blocks are appended until a record for a later line
        /// arrives or a page is stored.
        /// </summary>
        private string _lineStr;
        /// <summary>
        /// The last search text and options, kept so F3 can repeat the search.
        /// </summary>
        private string _textToFind;
        private bool _matchCase;
        private bool _downDirection;
        /// <summary>
        /// Parsed from the start record, 66 when that yields nothing positive; exposed through
        /// LinesPerPage.
        /// </summary>
        private int _linesPerPage;
        /// <summary>
        /// Index in _lines where the next stored page will begin.
        /// </summary>
        private int _pageStartIndex;
        /// <summary>
        /// How many text lines fit in the text box, set by OnResize; while it is zero, UpdateUI
        /// shows nothing and the line movement checks behave as if the window were empty.
        /// </summary>
        private int _lineCaptivity;
        private string _defaultPrinter;

        private InteractiveScreenModel _model;
        /// <summary>
        /// Makes HandleContentsDisplayGotFocusEvent activate the open find dialog only once per
        /// dialog.
        /// </summary>
        private bool _findDialogFocused;
        /// <summary>
        /// Shared by the producer thread and the ParseData worker; enqueue, dequeue and clear take
        /// lock (_queue).
        /// </summary>
        private Queue<ReportData> _queue = new Queue<ReportData>();
        /// <summary>
        /// Auto-reset, so each Set releases one WaitOne in ParseData; InsertToQueue sets it when
        /// the queue holds one record, and PerformClose sets it to end the loop.
        /// </summary>
        private AutoResetEvent _asynCompletionEvent = new AutoResetEvent(false);

        // Member variables and classes
        private int _currentLine = 2;
        private int _currentBlock = 1;
        /// <summary>
        /// Each page is a range of _lines, in the order the pages were stored.
        /// </summary>
        private IList<PageData> _pages = new List<PageData>();
        /// <summary>
        /// Every assembled line of the report; the scroll bar Maximum follows its count.
        /// </summary>
        private IList<string> _lines = new List<string>();

        // Help information for action
        private string _clearReportCommand;
        /// <summary>
        /// Command strings sent back through the model by ClearReport and PrintReport.
        /// </summary>
        private string _printReportCommand;

        /// <summary>
        /// The open find dialog, or null when none is open.
        /// </summary>
        private ViewReportFindDialog _findDialog;

        /// <summary>
        /// Maps each command string from the parameters to the action that ProcessActionCommand
        /// performs.
        /// </summary>
        private IDictionary<string, AbstractAction> _actionDictionary;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds only the visible window of lines, not the whole report.
        /// </summary>
        private TextBox _contentsDisplay;
        /// <summary>
        /// Its Value is the index in _lines of the top visible line.
        /// </summary>
        private VScrollBar _vScrollBar;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the child controls only; Initialize must be called before data arrives or any
        /// action is used.
        /// </summary>
        public ViewReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the font to the control and the text box, keeps the model and command strings,
        /// builds the actions, and then starts the worker thread. That thread is not marked as
        /// background, so it keeps running until PerformClose sets the stop flag and wakes it.
        /// </summary>
        public void Initialize(InteractiveScreenModel model, ScreenHandlerReportParams param, Font font)
        {
            Font = font;
            _contentsDisplay.Font = font;
            _model = model;

            _clearReportCommand = param.ClearReportAction;
            _printReportCommand = param.PrintReportAction;
            InitActions(param);

            Thread thread = new Thread(new ThreadStart(ParseData));
            thread.Start();
        }

        #endregion

        /// <summary>
        /// Switches to the UI thread when needed and performs the action registered for the command
        /// there; returns false, doing nothing, for a command with no registered action.
        /// </summary>
        public bool ProcessActionCommand(string command) 
        {
            if (InvokeRequired)
            {
                RetDelegate<bool, string> del = new RetDelegate<bool, string>(ProcessActionCommand);
                return (bool)Invoke(del, new object[] { command });
            }

            bool isCommandProcessed = false;

            if (_actionDictionary.Keys.Contains(command)) 
            {
                _actionDictionary[command].Perform();
                isCommandProcessed = true;
            }
            return isCommandProcessed;
        }

        /// <summary>
        /// Rebuilds the menu from its existing first and last items with this control's actions in
        /// between, in dictionary order; it expects the menu to hold at least one item.
        /// </summary>
        public void BuildActions(ActionModelMenu menu)
        {
            if (menu != null)
            {
                ActionModelMenuItem first = menu.MenuItems[0];
                ActionModelMenuItem last = menu.MenuItems[menu.MenuItems.Length-1];
                menu.RemoveAll();
                menu.Add(first);
                foreach (AbstractAction action in _actionDictionary.Values)
                {
                    menu.Add(action);
                }
                menu.Add(last);
            }
        }

        /// <summary>
        /// Dictionary.Add throws if two of the four command strings are equal or one is null, so
        /// the parameters must supply distinct, non-null commands.
        /// </summary>
        private void InitActions(ScreenHandlerReportParams param) 
        {
            _actionDictionary = new Dictionary<string, AbstractAction>();

            _actionDictionary.Add(param.PrintReportAction, new ViewReportPrintAction(_model.SunSystemsInstance.MainFrame, this));
            _actionDictionary.Add(param.ClearReportAction, new ViewReportClearAction(_model.SunSystemsInstance.MainFrame, this));
            _actionDictionary.Add(param.PageSelectionAction, new ViewReportPageSelectAction(_model.SunSystemsInstance.MainFrame, this));
            _actionDictionary.Add(param.ReportFindAction, new ViewReportFindAction(_model.SunSystemsInstance.MainFrame, this));
        }

        /// <summary>
        /// Repaints the window starting at the scroll bar's new Value.
        /// </summary>
        private void _vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateUI();
        }
        
        /// <summary>
        /// Reads the scroll bar directly, without switching threads, so callers must already be on
        /// the UI thread.
        /// </summary>
        private int GetCurrentLineIndex()
        {
            return _vScrollBar.Value;
        }

        /// <summary>
        /// Switches to the UI thread, moves the top line and repaints; a value outside the scroll
        /// bar's Minimum to Maximum range makes the scroll bar throw.
        /// </summary>
        private void SetCurrentLineIndex(int index)
        {
            if (InvokeRequired)
            {
                Delegate<int> d = new Delegate<int>(SetCurrentLineIndex);
                Invoke(d, new object[] { index });
                return;
            }

            _vScrollBar.Value = index;
            UpdateUI();
        }

        /// <summary>
        /// Each line is counted as the measured text height plus one pixel, and the integer
        /// division drops any partial line; for example, a 403-pixel box with 15-pixel text fits
        /// 403 / 16 = 25 lines.
        /// </summary>
        protected override void OnResize(EventArgs e) 
        {
            base.OnResize(e);
            Size size = TextRenderer.MeasureText(BLANK_BLOCK, _contentsDisplay.Font);
            _lineCaptivity = _contentsDisplay.Height / (size.Height + 1);
        }

        /// <summary>
        /// Runs on the worker thread until _shouldStop is set. It dequeues one record per pass and
        /// skips any record whose Data is null, which includes the empty record
        /// RetrieveDataFromQueue returns after a cancel.
        /// </summary>
        public void ParseData()
        {
            while (!_shouldStop)
            {
                if (_queue.Count <= 0)
                {
                    // Blocks until a record or a close wakes it; the count is checked again
                    // afterwards because a close wake-up brings no record.
                    _asynCompletionEvent.WaitOne();
                }
                if (_queue.Count > 0)
                {
                    ReportData reportData = RetrieveDataFromQueue();
                    if (reportData.Data != null)
                    {
                        int line = reportData.Line;
                        int block = reportData.Block;
                        string text = reportData.Data;

                        // The start and completion tests come before the "/" test, so a start
                        // record whose text begins with "/" is not read as a page break.
                        if (line == 0 && block == 0)
                        {
                            DataRetrieveCompleted(text);
                        }
                        else if (line == 1 && block == 1)
                        {
                            DataRetrieveStart(text);
                        }
                        else if (!text.StartsWith("/")) 
                        {
                            AssembleLine(block, line, text);
                        }
                        else
                        {   // text.StartsWith("/")
                            // Any other text beginning with "/" ends the current page.
                            AssemblePage();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the line counter on by one for the break record and closes the page; StorePage
        /// flushes any pending text itself.
        /// </summary>
        private void AssemblePage()
        {
            _currentLine++;
            StorePage();
            // The first page is painted as soon as it is complete, so the user sees content before
            // the rest of the report arrives.
            if (_pages.Count == 1)
            {   // if it's the first page, update UI
                UpdateUI();
            }
        }

        private void AssembleLine(int block, int line, string text)
        {
            try
            {
                while (_currentLine < line)
                {   // next line
                    if (!String.IsNullOrEmpty(_lineStr))
                    {   // current line is not empty
                        AddLine(_lineStr.TrimEnd());
                        _lineStr = string.Empty;
                    }
                    else
                    {   // current line is empty, line feed for printing
                        AddLine(string.Empty);
                    }
                    _currentLine++;
                    _currentBlock = 1;
                }
                while (_currentBlock < block)
                {   // space before it
                    _lineStr += BLANK_BLOCK;
                    _currentBlock++;
                }
                _lineStr += text;
                _currentBlock++;
            }
            catch (OutOfMemoryException ex)
            {
                // Hands the failure to the UI thread and leaves this method.
                ProcessException(new MemoryExhastedException(ex));
            }
        }

        /// <summary>
        /// Runs on the UI thread; keeps the scroll bar Maximum equal to the line count and enables
        /// the bar when the first line arrives.
        /// </summary>
        private void AddLine(string data)
        {
            if (InvokeRequired)
            {
                Delegate<string> del = new Delegate<string>(AddLine);
                Invoke(del, new object[]{data});
                return;
            }

            _lines.Add(data);
            _vScrollBar.Maximum = _lines.Count;
            if (_vScrollBar.Enabled == false)
            {
                EnableVScrollBar(true);
            }
        }

        /// <summary>
        /// Switches to the scroll bar's thread if needed and enables the bar.
        /// </summary>
        private void EnableVScrollBar(bool enabled)
        {
            if (_vScrollBar.InvokeRequired)
            {
                Delegate<bool> del = new Delegate<bool>(EnableVScrollBar);
                _vScrollBar.Invoke(del, new object[] { enabled });
                return;
            }
            _vScrollBar.Enabled = true;
        }

        private void ClearLines()
        {
            // Runs on the UI thread, which reads the lines and the scroll bar while it paints.
            if (InvokeRequired)
            {
                Invoke(new VoidDelegate(ClearLines));
                return;
            }
            // Page ranges are dropped too, so page navigation sees no pages until the new report
            // stores its first page.
            _lines.Clear();
            _pages.Clear();
            _vScrollBar.Enabled = false;
        }

        /// <summary>
        /// Takes the text between the first and second "/" as the lines per page, e.g. "/60" gives
        /// 60. TryParse leaves zero when the text does not parse, and any value that is not
        /// positive falls back to 66. All assembly state is then reset for the new report.
        /// </summary>
        private void DataRetrieveStart(string text)
        {
            // "/-nn" means indicates the end of a page, nn is the number of lines on the page 
            string[] words = text.Split('/');
            if (words.Length > 1)
            {
                int.TryParse(words[1], out _linesPerPage);
            }
            if (_linesPerPage <= 0)
            {
                _linesPerPage = 66;
            }

            ClearLines();
            _currentLine = 2;
            _currentBlock = 1;
            _lineStr = string.Empty;
            _pageStartIndex = 0;

            // Focuses the control without waiting for the UI thread.
            SetFocus();
        }

        private void SetFocus()
        {
            if (InvokeRequired)
            {
                VoidDelegate del = new VoidDelegate(SetFocus);
                BeginInvoke(del);
                return;
            }

            Focus();
        }

        /// <summary>
        /// Stores the last page and repaints, then keeps the record's trimmed text as the default
        /// printer; ParseData has already skipped records with null text.
        /// </summary>
        private void DataRetrieveCompleted(string defaultPrinter)
        {
            StorePage();
            UpdateUI();
            _pageStartIndex = 0;
            _defaultPrinter = defaultPrinter.Trim();
        }

        /// <summary>
        /// Dequeues under the same lock that InsertToQueue and SetParamStatus take.
        /// </summary>
        private ReportData RetrieveDataFromQueue()
        {
            lock (_queue)
            {
                // The queue may have been cleared on cancel since ParseData saw a record; the
                // empty record that is returned then carries no data and is skipped.
                return _queue.Count > 0 ? _queue.Dequeue() : new ReportData();
            }
        }

        /// <summary>
        /// Runs on the UI thread and replaces the text box contents with lines from the top index
        /// up to _lineCaptivity lines or the end of _lines, whichever comes first.
        /// </summary>
        private void UpdateUI()
        {
            if (InvokeRequired)
            {
                VoidDelegate del = new VoidDelegate(UpdateUI);
                Invoke(del);
                return;
            }

            int currentLineIndex = GetCurrentLineIndex();
            try
            {
                StringBuilder content = new StringBuilder();
                for (int i = 0; i < _lineCaptivity && i + currentLineIndex < _lines.Count; i++)
                {
                    // Only paint the contens in a display area
                    if (i > 0)
                    {
                        content.Append(CARRIAGE_RETURN);
                    }
                    content.Append(_lines[currentLineIndex + i]);
                }
                // The caret offset is restored after the text is replaced, so line navigation with
                // the arrow keys continues from the same place.
                int selectionStart = _contentsDisplay.SelectionStart;
                _contentsDisplay.Clear();
                _contentsDisplay.Text = content.ToString();
                _contentsDisplay.SelectionStart = selectionStart;
            }
            catch (OutOfMemoryException ex)
            {
                ProcessException(new MemoryExhastedException(ex));
            }
        }

        /// <summary>
        /// Flushes the pending line, then records a page from _pageStartIndex up to the current
        /// line count; for example, with 0 and 66 lines the page is {0, 66} and the next page
        /// starts at 66. A page can be empty if no line was added since the last one.
        /// </summary>
        private void StorePage()
        {
            try
            {
                if (!String.IsNullOrEmpty(_lineStr))
                {       // current line is not empty
                    AddLine(_lineStr.TrimEnd());
                    _lineStr = string.Empty;
                }
                PageData page = new PageData();
                page.FirstLineNum = _pageStartIndex;
                page.LineCount = _lines.Count - _pageStartIndex;
                _pageStartIndex = _lines.Count;
                _pages.Add(page);
            }
            catch (OutOfMemoryException ex)
            {
                ProcessException(new MemoryExhastedException(ex));
            }
        }

        /// <summary>
        /// Posts the exception to the UI thread without waiting, so the calling thread goes on; the
        /// posted call needs the control's handle to exist.
        /// </summary>
        private void ProcessException(Exception exception)
        {
            Delegate<Exception> del = new Delegate<Exception>(ProcessExceptionDelegate);
            BeginInvoke(del, new object[] { exception });
        }

        /// <summary>
        /// On the UI thread, cancels the report, takes focus, logs the exception and rethrows it
        /// there, so it surfaces through the UI message loop rather than on the worker thread.
        /// </summary>
        private void ProcessExceptionDelegate(Exception exception)
        {
            Cancel();
            Focus();
            log.Error(exception);
            throw exception;
        }

        #region Events

        /// <summary>
        /// Handles keys on the text box. The arrow and page keys set Handled only when they scroll
        /// the window, so otherwise the text box moves its caret itself.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) // ESC
            {
                Cancel();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.F3)
            {
                // F3 repeats the last search with highlighting, and does nothing until some search
                // has run.
                if (!String.IsNullOrEmpty(_textToFind))
                {
                    SearchText(_textToFind, true, _matchCase, _downDirection);
                }
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.F)  // ctrl + F
            {
                Find();
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.Home)   // ctrl + Home
            {
                e.Handled = MoveToHome();
            }
            else if (e.Control && e.KeyCode == Keys.End)   // ctrl + End
            {
                e.Handled = MoveToEnd();
            }
            else if (e.KeyCode == Keys.Down)
            {
                e.Handled = MoveToNextLine();
            }
            else if (e.KeyCode == Keys.Up)
            {
                e.Handled = MoveToPreviousLine();
            }
            else if (e.KeyCode == Keys.Next)
            {
                e.Handled = MoveToNextPage();
            }
            else if (e.KeyCode == Keys.Prior)
            {
                e.Handled = MoveToPreviousPage();
            }
        }

        /// <summary>
        /// Swallows the key press while Enter is held down.
        /// </summary>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyBoardHelper.IsKeyPressed(VirtualKeys.ENTER))
            {
                e.Handled = true;   // not allow input
            }
        }

        /// <summary>
        /// Finds the first page starting at or after the top line and steps back one. With pages at
        /// 0, 66 and 132, a top line of 70 goes to 66 and a top line of 66 goes to 0; a top line
        /// past every page start goes to the last page.
        /// </summary>
        private bool MoveToPreviousPage()
        {
            int pages = _pages.Count;
            if (pages > 0 && GetCurrentLineIndex() > 0)
            {
                int index = 0;
                while (index < pages && GetCurrentLineIndex() > _pages[index].FirstLineNum)
                {
                    index++;
                }
                index--;
                if (index < 0)
                {
                    index = 0;
                }

                SelectPage(index); // goto previous page
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only while the top line is before the start of the last page.
        /// </summary>
        private bool MoveToNextPage()
        {
            int pages = _pages.Count;
            if (pages > 0 && GetCurrentLineIndex() < _pages[pages - 1].FirstLineNum)
            {
                int index = 0;
                // Stops at the last page starting at or before the top line, then steps on one.
                // With pages at 0, 66 and 132, a top line of 0 or 70 goes to 66.
                while (index < pages - 1 && GetCurrentLineIndex() >= _pages[index + 1].FirstLineNum)
                {
                    index++;
                }
                index++;
                if (index >= pages)
                {
                    index = pages - 1;
                }

                SelectPage(index); // goto next page
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scrolls up one line only when the caret is on the first visible line and lines above the
        /// window remain.
        /// </summary>
        private bool MoveToPreviousLine()
        {
            int selectionStart = _contentsDisplay.SelectionStart;
            int currentLine = _contentsDisplay.GetLineFromCharIndex(selectionStart);
            if (currentLine == 0 && GetCurrentLineIndex() > 0)
            {   // End of the display area, but not end of display data
                SetCurrentLineIndex(GetCurrentLineIndex() - 1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scrolls down one line only when the caret is on the last visible line and more than a
        /// window's worth of lines remains from the top.
        /// </summary>
        private bool MoveToNextLine()
        {
            int selectionStart = _contentsDisplay.SelectionStart;
            int currentLine = _contentsDisplay.GetLineFromCharIndex(selectionStart);
            if (currentLine >= _lineCaptivity - 1 && (_lines.Count - GetCurrentLineIndex()) > _lineCaptivity)
            {   // Last line of the display area, but not End of display data
                SetCurrentLineIndex(GetCurrentLineIndex() + 1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the top at half a window from the end, e.g. 200 lines with 25 fitting gives 200 -
        /// 12 = 188, and then moves the caret to the end of the shown text.
        /// </summary>
        private bool MoveToEnd()
        {
            if (_pages.Count > 0 && _lines.Count - GetCurrentLineIndex() > _lineCaptivity)
            {   // Not already at the end
                int length = _lines.Count - (_lineCaptivity / 2);
                if (length > 0)
                {   // Not too short, don't move the visible text
                    SetCurrentLineIndex(length);
                }
                _contentsDisplay.SelectionStart = _contentsDisplay.Text.Length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scrolls to the first line and puts the caret at the start of the text.
        /// </summary>
        private bool MoveToHome()
        {
            if (_pages.Count > 0 && GetCurrentLineIndex() > 0)
            {   // Not already at the start
                SetCurrentLineIndex(0);
                _contentsDisplay.SelectionStart = 0;
                return true;
            }
            return false;
        }

        #endregion

        #region Operations

        /// <summary>
        /// Turns searching back on for the screen node and sets the flag that InsertToQueue checks
        /// after each record.
        /// </summary>
        public void Cancel()
        {
            _model.SunSystemsInstance.ScreenNode.SearchEnabled = true;
            _isCanceled = true;
        }

        // Called from the eventhandler of the 'Clear' Action, from SunSystems thread
        public void ClearReport()
        {
            // Sends the stored clear command through the model's CompleteAccept.
            _model.CompleteAccept(" ", _clearReportCommand, 81);
        }

        // Called from the eventhandler of the 'Page' Action, from SunSystems thread
        public void SelectPage(int page)
        {
            // Select the relevant page - this calls UpdateUI
            if (page < 0)
            {
                page = 0;
            }
            else if (page >= _pages.Count)
            {
                page = _pages.Count -1;
            }

            SetCurrentLineIndex(_pages[page].FirstLineNum);
        }

        /// <summary>
        /// Opens a modeless find dialog seeded with the last search text; turning HideSelection off
        /// keeps the highlight visible while the dialog has focus.
        /// </summary>
        public void Find()
        {
            _findDialog = new ViewReportFindDialog(this, _textToFind);
            _findDialog.Show(this);
            _contentsDisplay.HideSelection = false;
            _findDialog.Closed += HandleFindDialogCloseEvent;
            _contentsDisplay.GotFocus += HandleContentsDisplayGotFocusEvent;
        }

        /// <summary>
        /// When the text box regains focus while the dialog is open, the dialog is brought forward
        /// once.
        /// </summary>
        private void HandleContentsDisplayGotFocusEvent(object sender, EventArgs args)
        {
            if (_findDialog != null && !_findDialogFocused)
            {
                _findDialogFocused = true;
                _findDialog.Activate();
            }
        }

        /// <summary>
        /// Resets the dialog state when the dialog closes.
        /// </summary>
        private void HandleFindDialogCloseEvent(object sender, EventArgs args)
        {
            _findDialogFocused = false;
            _findDialog = null;
        }

        /// <summary>
        /// Runs on the UI thread and saves the options for F3. A match outside the window scrolls
        /// its line to the top, so its offset in the text box is just the offset within that line.
        /// For a match inside the window, the lengths of the visible lines above it are added
        /// first.
        /// </summary>
        public void SearchText(string textToFind, bool highlightText, bool matchCase, bool isForward)
        {
            if (InvokeRequired)
            {
                Delegate<string, bool, bool, bool> del = new Delegate<string, bool, bool, bool>(SearchText);
                Invoke(del, new object[] { textToFind, highlightText, matchCase, isForward });
                return;
            }

            _textToFind = textToFind;
            _matchCase = matchCase;
            _downDirection = isForward;

            SearchResult result = DoSearch(textToFind, matchCase, isForward);

            if (result.Line >= 0)
            {
                int index = result.Index;
                int currentLineIndex = GetCurrentLineIndex();

                int line = result.Line - currentLineIndex;

                if (line >= _lineCaptivity || line < 0)
                {   // the line number is out of range in screen.
                    SetCurrentLineIndex(result.Line);

                }
                else
                {
                    for (int i = 0; i < line; i++)
                    {
                        index += _lines[currentLineIndex + i].Length + 2; // content length + CR length
                    }
                }

                if (highlightText)
                {
                    _contentsDisplay.Focus();
                    _contentsDisplay.SelectionStart = index;
                    _contentsDisplay.SelectionLength = textToFind.Length;
                    _contentsDisplay.ScrollToCaret();
                }
            }
            else
            {
                // No match was found in the searched direction; the search does not wrap around.
                string caption = Messages.ViewReportFindDialog_search_not_find_caption;
                string message = string.Format(Messages.ViewReportFindDialog_search_not_find_text, textToFind);
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Searches the caret's line from the caret position, then each following or preceding
        /// whole line, and returns the first match; Line and Index stay at -1 when there is none.
        /// </summary>
        private SearchResult DoSearch(string textToFind, bool matchCase, bool isForward)
        {
            SearchResult result;
            result.Line = -1;
            result.Index = -1;

            StringComparison comparison;
            if (matchCase)
            {
                comparison = StringComparison.CurrentCulture;
            }
            else
            {
                comparison = StringComparison.CurrentCultureIgnoreCase;
            }

            // Retrieve the selection
            int selStart = _contentsDisplay.SelectionStart;
            // Check if there is an identical text already highlighted. If so, find the next matching text otherwise we'll end up in an infinite loop
            if (textToFind.Equals(_contentsDisplay.SelectedText, comparison))
            {
                // move to the end of selection
                if (isForward)
                {
                    selStart += textToFind.Length;
                }
            }

            // Determine zero based starting position taking into account multiple row window
            int firstLineSelStart = _contentsDisplay.GetFirstCharIndexOfCurrentLine();
            // The caret offset within its own visible line, used as the start position in that
            // line's text.
            int startPosition = selStart - firstLineSelStart;

            // Get the selected row number
            int rowNum = _contentsDisplay.GetLineFromCharIndex(selStart) + GetCurrentLineIndex();

            int pos;
            // The visible line number plus the top index gives the line's index in _lines.
            string text = _lines[rowNum];
            // Search from start/end position
            if (isForward)
            {
                pos = text.IndexOf(textToFind, startPosition, comparison);
            }
            else
            {
                // Searching backward ends at the caret, so a match that ends after the caret is
                // not found on this line.
                pos = text.LastIndexOf(textToFind, startPosition, comparison);
            }

            if (pos >= 0)
            {
                result.Line = rowNum;
                result.Index = pos;
            }
            else
            { 
                rowNum = GetNextLineToSearch(isForward, rowNum);
                while (rowNum >= 0 && rowNum < _lines.Count)
                {
                    // Get content
                    text = _lines[rowNum];

                    if (isForward)
                    {
                        pos = text.IndexOf(textToFind, 0, comparison);
                    }
                    else
                    {
                        // Every line after the first is searched in full.
                        pos = text.LastIndexOf(textToFind, text.Length, comparison);
                    }

                    // Search from start/end position
                    if (pos >= 0)
                    {
                        break;
                    }

                    rowNum = GetNextLineToSearch(isForward, rowNum);
                }

                if (pos >= 0)
                {
                    result.Line = rowNum;
                    result.Index = pos;
                }
            }

            return result;
        }

        /// <summary>
        /// Gives the neighbouring line in the search direction; the caller stops once the result
        /// leaves the range of _lines.
        /// </summary>
        private int GetNextLineToSearch(bool isForward, int lineNum)
        {
            if (isForward)
            {
                return ++lineNum;
            }
            return --lineNum;
        }

        /// <summary>
        /// Called on a background thread
        /// </summary>
        public void InsertToQueue(ScreenHandlerReportParams param, ScreenHandlerData data)
        {
            try
            {
                // Keeps only the line number, block number and text of the record.
                ReportData reportData = new ReportData(param.LineNumber, param.BlockNumber, data.Data);
                lock (_queue)
                {
                    _queue.Enqueue(reportData);
                }
            }
            catch (OutOfMemoryException ex)
            {
                ProcessException(new MemoryExhastedException(ex));
            }

            // The worker is woken only when the queue holds exactly one record; while more are
            // queued, ParseData keeps looping without waiting.
            if (_queue.Count == 1)
            {
                _asynCompletionEvent.Set();
            }

            // The cancel flag is checked after every record is queued.
            SetParamStatus(param);
        }

        /// <summary>
        /// After a cancel, marks the record's status "!" and empties the queue, so the worker has
        /// nothing left to assemble.
        /// </summary>
        private void SetParamStatus(ScreenHandlerReportParams param)
        {
            if (_isCanceled)
            {
                param.Status = "!";

                // Clear the rest of report therefore UI thread can perform instantly.
                lock (_queue)
                {
                    _queue.Clear();
                }
            }
        }

        /// <summary>
        /// Sets the stop flag before waking the worker, so after at most one more record the loop
        /// sees the flag and ends.
        /// </summary>
        public void PerformClose()
        {
            this._shouldStop = true;
            this._asynCompletionEvent.Set();
        }

        public void PrintReport()
        {
            // Sends the stored print command through the model's CompleteAccept.
            _model.CompleteAccept(" ", _printReportCommand, 81);
        }

        public bool IsCanceled
        {
            get { return _isCanceled; }
        }

        public int LinesPerPage
        {
            get { return _linesPerPage; }
        }

        public string DefaultPrinter
        {
            get { return _defaultPrinter; }
        }

        public SunSystemsInstance SunSystemsInstance
        {
            get { return _model.SunSystemsInstance; }
        }

        /// <summary>
        /// Builds a new list with one string per stored page; each page's text is joined once and
        /// then reused from PageData.Lines, except that an empty page is rebuilt on each call.
        /// </summary>
        public IList<string> Pages
        {
            get
            {
                IList<string> stringOutput = new List<string>();
                foreach (PageData page in _pages)
                {
                    if (String.IsNullOrEmpty(page.Lines))
                    {
                         BuildPageString(page);
                    }
                    stringOutput.Add(page.Lines);
                }
                return stringOutput;
            }
        }

        /// <summary>
        /// Joins the page's lines from _lines with CARRIAGE_RETURN and stores the result in the
        /// page.
        /// </summary>
        private void BuildPageString(PageData page)
        {
            StringBuilder lines = new StringBuilder();
            for (int i = 0; i < page.LineCount; i++)
            {
                if (i > 0)
                {
                    lines.Append(CARRIAGE_RETURN);
                }
                lines.Append(_lines[page.FirstLineNum + i]);
            }
            page.Lines = lines.ToString();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer components along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is multiline, read-only, does not wrap words and scrolls only horizontally;
        /// vertical movement goes through the separate scroll bar, which starts disabled until
        /// AddLine adds a line.
        /// </summary>
        private void InitializeComponent()
        {
            this._contentsDisplay = new TextBox();
            this._vScrollBar = new VScrollBar();
            this.SuspendLayout();
            // 
            // _contentsDisplay
            // 
            this._contentsDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._contentsDisplay.BackColor = SystemColors.Window;
            this._contentsDisplay.ForeColor = SystemColors.WindowText;
            this._contentsDisplay.Location = new Point(0, 0);
            this._contentsDisplay.Multiline = true;
            this._contentsDisplay.Name = "_contentsDisplay";
            this._contentsDisplay.ReadOnly = true;
            this._contentsDisplay.ScrollBars = ScrollBars.Horizontal;
            this._contentsDisplay.Size = new Size(530, 403);
            this._contentsDisplay.TabIndex = 0;
            this._contentsDisplay.WordWrap = false;
            this._contentsDisplay.KeyDown += new KeyEventHandler(this.OnKeyDown);
            this._contentsDisplay.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            // 
            // _vScrollBar
            // 
            this._vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this._vScrollBar.Enabled = false;
            this._vScrollBar.Location = new Point(530, 0);
            this._vScrollBar.Name = "_vScrollBar";
            this._vScrollBar.Size = new Size(17, 385);
            this._vScrollBar.TabIndex = 1;
            this._vScrollBar.Scroll += new ScrollEventHandler(this._vScrollBar_Scroll);
            // 
            // ViewReport
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this._vScrollBar);
            this.Controls.Add(this._contentsDisplay);
            this.Name = "ViewReport";
            this.Size = new Size(548, 403);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

    #region member classes

    /// <summary>
    /// One queued record, with its line and block numbers and its text; a default value has null
    /// Data, and ParseData skips it.
    /// </summary>
    internal struct ReportData
    {
        public int Line;
        public int Block;
        public string Data;

        public ReportData(int line, int block, string data)
        {
            Line = line;
            Block = block;
            Data = data;
        }
    }

    /// <summary>
    /// A page as a range of _lines, plus its joined text once BuildPageString has built it.
    /// </summary>
    internal class PageData
    {
        public int FirstLineNum;
        public int LineCount;
        public string Lines;
    }

    #endregion
}
