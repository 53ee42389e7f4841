/*
 * A WinForms user control that shows an 80-column, 27-row character screen as positioned child
 * controls and drives input on it. Display, accept, clear, scroll, query and report calls can
 * arrive on other threads, and most re-run themselves on the UI thread through Invoke before
 * touching controls. Before the first accept, values for fields of the accepting window are
 * buffered in _pendingDisplayFields; PerformAccept draws them, picks the field to edit, activates
 * its group and either completes at once or places the caret. The key handlers then send a status
 * and value back to the screen model through CompleteAccept. Layout measures rows and columns,
 * turns them into pixel positions, scales them to the parent and places each element, and it runs
 * only when queued or forced. Initialize has to be called before SetTemplate, and SetTemplate
 * before ShowInitialContents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.UI.Calculator;
using Dorveren.SunSystems.V4.UI.Model;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Generic;
using LansaRio.Common.Util.Logging;


namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Provides an interactive panel which mimics display of 80x27 character
    /// text screen.
    /// </summary>
    public partial class DynamicScreenPanel : UserControl
    {
        /// <summary>
        /// Changes whether the panel is enabled
        /// </summary>
        /// <param name="isEnable"> Specify the panel is enable or not</param>
        public delegate void EnbleScreenPanel(bool isEnable);

        #region Fields

        /// <summary>
        /// Number of rows of the screen (Screen Z and Screen Y)
        /// </summary>
        private const int OrignialRowNum = 27;
        /// <summary>
        /// Number of characters of each row of the screen (Screen Z and Screen Y) 
        /// </summary>
        private const int OrignialColumnNum = 80;
        /// <summary>
        /// When set, TrackCurrentInput writes this text into the accept field on a confirmed
        /// completion and then resets it to null.
        /// </summary>
        private string _queryValue;
        /// <summary>
        /// Parameters of the latest display or accept call. The large-field key and mouse handlers
        /// move its Cursor, so an accept must have set it before such a field receives keys.
        /// </summary>
        private FieldScreenHandlerParameters _fieldParams;

        /// <summary>
        /// This flag is used to determine whether the user has confirmed the focused field.
        /// </summary>
        private bool _completeFocusedField = false;

        /// <summary>
        /// If TRUE then the controls added to the panel are cached, and added
        /// when ResumeAddControls called.
        /// </summary>
        private bool _isAddingSuspended = false;

        /// <summary>
        /// Static fields, so a font cached by one panel is returned by every panel. A
        /// user-preference font is returned by the getters without being stored here.
        /// </summary>
        private static Font _fixedFont = null;
        private static Font _nominalFont = null;

        /// <summary>
        /// Extra pixels added per column index in ScaleColumnsRows. Once it is positive, external
        /// layouts reuse it instead of recomputing it.
        /// </summary>
        private int _scaleWidth = 0;
        /// <summary>
        /// Largest gap between consecutive row positions after an internal layout. Under external
        /// layout only the LineHeight setter changes it.
        /// </summary>
        private int _lineHeight = 0;

        private static readonly ISSLog Log = new SSLog(typeof(DynamicScreenPanel));

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent wires the Layout event to LayoutElements. No fields can be shown
        /// until Initialize and SetTemplate have been called.
        /// </summary>
        public DynamicScreenPanel()
        {

            InitializeComponent();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing delegate for ExternalLayoutNeed. FireExternalLayout raises it instead of
        /// PerformLayout when IsLayoutExternal is set.
        /// </summary>
        private EventHandler LayoutWithoutCreate;
        /// <summary>
        /// Pixel Y position of each row from the last layout. It starts as 100 zeros and is
        /// replaced by the array MeasureRowHeights returns, which the later conversion and scaling
        /// steps change in place. GetRowPosition and UpdateViewReportFormSize read it.
        /// </summary>
        private int[] _rows = new int[100];
        /// <summary>
        /// Copied from the instance busy flag on every key down. While it is true, key presses are
        /// swallowed.
        /// </summary>
        private bool _isActionInProgress = false;
        /// <summary>
        /// CheckSkipField sets this when focus moves to a query field other than the accept field.
        /// PerformAccept consumes it once, refocusing the accept field when that query field is
        /// accepted.
        /// </summary>
        private bool _isSkipToQueryField = false;
        /// <summary>
        /// True from construction, Initialize or Reset until PopulatePendingFields or
        /// StopBuffering. While it is true, displays to the accepting window only buffer their
        /// line-0 value.
        /// </summary>
        private bool _isBeforeAccept = true;
        // The resulting view report.
        private ViewReport _viewReport = null;
        /// <summary>
        /// Cached text measurements, where zero means not yet measured. Reset zeroes them so the
        /// next read remeasures with the current font.
        /// </summary>
        private int _nominalCharWidth;
        private int _nominalMaxCharWidth;
        private int _nominalControlHeight;
        private int _nominalFixedCharWidth;
        private bool _isScreenCreated = false;
        /// <summary>
        /// Focused field remembered on mouse leave or on Enter. PerformAccept gives focus back to
        /// it when the same field becomes visible, and Alt+B or OK clears it.
        /// </summary>
        private ScreenField _storedFocusField = null;
        /// <summary>
        /// Set when the user's key-down field differs from the accept field. While it is set,
        /// confirming sends "B", so the host keeps stepping back. It clears when the accept reaches
        /// field 1 or the first field of the group.
        /// </summary>
        private bool _isAutoBackRequired = false;
        /// <summary>
        /// Active group before the most recent ProcessGroup call. TrackCurrentInput compares it
        /// with _activeGroup to see whether the group just changed.
        /// </summary>
        private int _lastGroup = 0;
        private bool _isShowBackground;
        /// <summary>
        /// Field the host is currently accepting input for. Every CompleteAccept overload reads its
        /// value, length and number, so they need it to be non-null.
        /// </summary>
        private ScreenField _acceptField;
        private InteractiveScreenModel _screenModel;
        /// <summary>
        /// Field the user last moved to or confirmed. When it differs from _acceptField, that
        /// difference drives forward skipping and automatic back stepping.
        /// </summary>
        private ScreenField _focusedField;

        /// <summary>
        /// Maps a field number to the line-0 value it received before the first accept. A later
        /// display of the same field overwrites the earlier value, and PopulatePendingFields draws
        /// the entries and empties the map.
        /// </summary>
        private Dictionary<int, string> _pendingDisplayFields = new Dictionary<int, string>();
        /// <summary>
        /// Lowest and highest Sequence of fields whose controls have received focus, updated by
        /// EnterScreenControl.
        /// </summary>
        private ScreenField _lowestVisitedField = null;
        private ScreenField _highestVisitedField = null;
        private ScreenField _acceptFieldLastTime = null;
        /// <summary>
        /// -1 means no group is active, so the first ProcessGroup always activates fields.
        /// </summary>
        private int _activeGroup = -1;
        private Window _window;
        private Template _template;
        private DisplayModel _displayModel;
        /// <summary>
        /// Set by QueueLayout and cleared by PerformAccept or LayoutIfNeeded when they lay out.
        /// </summary>
        private bool _layoutNeeded;
        /// <summary>
        /// When true, positioning is left to ExternalLayoutNeed subscribers and the LineHeight
        /// setter takes effect.
        /// </summary>
        private bool _layoutExternal;

        /// <summary>
        /// Field number recorded by SetupAdjustableFieldParameters, together with its group. When
        /// nonzero, the next display or accept of a field in that group applies the changed length,
        /// type, justification or display mode, and both values then go back to zero.
        /// </summary>
        private int _adjustableFieldNum = 0;
        private int _adjustableFieldGroup = 0;
        
        /// <summary>
        /// Zero means unset, and the InterRowGap getter then computes a fifth of
        /// NominalControlHeight. CreateSecondaryChildWindow sets 2.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private int _interRowGap;
        /// <summary>
        /// Status from F2, F3 or F7 pressed on a field other than the accept field. The next
        /// completion in PerformSkippingFieldsAccept or TrackCurrentInput sends it instead of the
        /// usual status and then clears it.
        /// </summary>
        private string _storedStatus = null;
        private string _storedFieldVal = null;

        

        
     
        #endregion
        /// <summary>
        /// Remembers the focused field when the mouse leaves the panel
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Without a display model there is no field to remember.
            if (_displayModel != null)
            {
                _storedFocusField = FocusedField;
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// This must be called after the constructor, with the InteractiveScreenModel that
        /// will be the governor for the display.
        /// </summary>
        /// <param name="model"></param>
        internal void Initialize(InteractiveScreenModel model, Window window, Template template)
        {
            // Only the model and window are checked; the template is stored as given.
            NullArgumentException.Check("model", model);
            NullArgumentException.Check("window", window);

            _screenModel = model;
            _window = window;
            _template = template;
            // A new model starts buffering again, so displays that arrive before its first accept
            // go to the pending map.
            _isBeforeAccept = true;
           
            // Ensure we don't use the old view report, and stop its parser thread.
            if (_viewReport != null)
                _viewReport.PerformClose();
            _viewReport = null;
        }

        internal void SetTemplate(Template template, bool isMainScreen)
        {

            // Looks the window up by template code and this panel's window number, so Initialize
            // must have set _screenModel and _window first.
            Window window1 = this._screenModel.GetWindow(template.Code, this._window.WindowNr);
            _displayModel = new DisplayModel(template, window1);

            if (isMainScreen)
            {
                // Child windows pass false and skip loading the screen from the window.
                _displayModel.LoadScreenByWindow();
            }
        }

        /// <summary>
        /// Double-buffered, so that the painting is not quite so flickery. This causes
        /// child controls to become double buffered also - which is normally undesirable
        /// but in this case is fine in all cases.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }


        /// <summary>
        /// Iterators over all fields to be displayed, adding them to the
        /// current view via AddControl.
        /// </summary>
        internal void ShowInitialContents()
        {
            try
            {
                // Layout stays suspended while many controls are created, so the panel is laid out
                // once, in the finally block.
                SuspendLayout();

                if (this._displayModel != null)
                {
                    // Hiding the panel and caching new controls avoids showing each control as it
                    // is created.
                    Visible = false;
                    SuspendAddControls();

                    // Create the controls
                    foreach (ScreenField field in this._displayModel.GetAllFields())
                    {
                        // A field gets a control if it is visible or if a buffered value is
                        // waiting for it, so pending displays have somewhere to land.
                        if (field.IsVisible || _pendingDisplayFields.ContainsKey(field.FieldNumber))
                        {
                            // The IsControlCreated check stops a second call from creating
                            // duplicate controls.
                            if (field.Length != 0 && !field.IsControlCreated)
                            {
                                // Do not create control for field with length is 0
                                CreateElementControl(field);
                            }
                        }
                    }

                    // Create the labels        
                    foreach (ScreenLabel label in _displayModel.GetAllLabels())
                    {
                        if (label.Length != 0)
                        {
                            // Do not create control for field with length is 0
                            CreateElementControl(label);
                        }
                    }

                    // Adds the cached controls in one batch and gives each its element's
                    // visibility.
                    ResumeAddControls();
                    Visible = true;
                }

                // Clearing accept state and setting the group to -1 makes the next accept
                // reactivate its group from scratch.
                _acceptField = null;
                _acceptFieldLastTime = null;
                _activeGroup = -1;
            }
            finally
            {
                // Runs even if control creation throws, so layout is not left suspended.
                this.ResumeLayout();
                Invalidate();
            }
        }

       

        /// <summary>
        /// Builds a field's text from handler data. A field of type '9' or a display field that
        /// converts to numeric is formatted with the given decimal places, right-aligned to the
        /// field length and written back to data.Data. Other such fields take a slice of the field
        /// length with trailing spaces removed. Any other case uses data.Data with trailing spaces
        /// removed.
        /// </summary>
        private string GetValue(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            string value = null;

            Template template = model.GetActiveTemplate();
            if (template != null)
            {
                int fieldNumber = fieldParams.FieldNumber;
                ScreenField field = _displayModel.GetField(fieldNumber, fieldParams.FieldLineNumber);

                if (field != null && (field.Type == '9' || field.IsDisplayField))
                {
                    if (field.IsConvertibleNumeric)
                    {
                        value = data.GetNumericValue(fieldParams.DecimalPlaces, _screenModel.SunSystemsInstance.DecimalSeparator);
                        value = field.FormatRawValue(value, fieldParams.DecimalPlaces);
                        // PadLeft right-aligns the number, so "12.34" in an 8-wide field becomes "
                        // 12.34".
                        value = value.PadLeft(field.Length);
                        // The padded text replaces data.Data, so later readers of the data see the
                        // formatted value.
                        data.Data = value;
                    }
                    else
                    {
                        value = data.GetDataString(field.Length).TrimEnd(' ');
                    }
                }
            }

            // Fallback when there is no active template or no matching field, or the field is of
            // another kind.
            if (value == null)
                value = data.Data.TrimEnd(' ');

            return value;
        }

        /// <summary>
        /// Entry for a display call with field parameters. Field numbers of zero or below are
        /// ignored. Otherwise it records the parameters, applies any pending parameter change,
        /// converts the data to text and passes it to the field-level PerformDisplay with the line
        /// number.
        /// </summary>
        public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            int fieldNumber = fieldParams.FieldNumber;
            this._fieldParams = fieldParams;

            if (fieldNumber > 0)
            {
                if (this._displayModel != null)
                {
                    ScreenField field = this._displayModel.GetField(fieldNumber);
                    // An unknown field number only queues a layout. The second lookup below then
                    // also returns null and nothing is drawn.
                    if (field == null)
                        QueueLayout();
                }

                // Runs before the field lookup below, because ProcessChangedFieldParameters can
                // replace the field object in the model.
                this.UpdateFieldParameters(fieldParams);

                ScreenField element = null;

                if (this._displayModel != null)
                {
                    element = this._displayModel.GetField(fieldNumber);
                }

                if (element != null)
                {
                    string value = this.GetValue(model, fieldParams, data);
                    // Each '|' becomes one space and each "//" two spaces, so the text keeps its
                    // length: "A//B" becomes "A  B".
                    if (value.Contains("|"))
                        value = value.Replace('|', ' ');
                    if (value.Contains("//"))
                        value = value.Replace("//", "  ");

                    int line = fieldParams.FieldLineNumber;
                    PerformDisplay(model, element, line, value);
                }
            }
        }

        /// <summary>
        /// Copies length, type, justification and display mode from the addressed field, or from
        /// the accept field when useAcceptingField is set, into the parameters. Returns whether a
        /// field was found. With no field, every value becomes 0 or "0".
        /// </summary>
        public bool UpdateParameters(FieldScreenHandlerParameters fieldParams, ScreenHandlerData acceptData, bool useAcceptingField)
        {
            ScreenField field = null;
            bool hasFound = true;

            if (!useAcceptingField)
            {
                if (this._displayModel != null)
                {
                    field = this._displayModel.GetField(fieldParams.FieldNumber, fieldParams.FieldLineNumber);
                }
            }
            else
            {
                field = this._acceptField;
            }
            
            if (field != null)
            {
                fieldParams.FieldLength = field.Length;
                fieldParams.FieldType = field.Type.ToString();
                fieldParams.Justification = field.Justification.ToString();
                fieldParams.FieldDisplay = field.DisplayMode.ToString();
            }
            else
            {
                fieldParams.FieldLength = 0;
                fieldParams.FieldType = "0";
                fieldParams.Justification = "0";
                fieldParams.FieldDisplay = "0";
                hasFound = false;
            }

            return hasFound;
        }

        /// <summary>
        /// Hides other visible elements that start inside the given field's span on the same line,
        /// so they are not drawn under the newly shown field.
        /// </summary>
        public void HideOverlaps(ScreenField field, int line, string value)
        {
            // May be called from handler threads; it re-runs itself on the UI thread through
            // Invoke and returns.
            if (this.InvokeRequired == true)
            {
                Delegate<ScreenField, int, string> handler = new Delegate<ScreenField, int, string>(this.HideOverlaps);
                this.Invoke(handler, field, line, value);
                return;
            }

            int fieldNumber = field.FieldNumber;
            // Exclusive end column: a field at Start 10 with Length 5 covers columns 10 to 14.
            int endTemplatePoint = field.Start + field.Length;           
            foreach (ScreenElement element in _displayModel.GetAllElements())
            {
                ScreenField e = element as ScreenField;
                // Elements with the same field number are skipped, so other lines of the same
                // field are never hidden.
                if (e == null || e.FieldNum != fieldNumber)
                {
                    int endEleTemplatePoint = element.TemplateStart + element.Length;
                    // A display field spans several lines, so the line index is added to its
                    // template line; other elements use the template line alone.
                    int currentTemplateLine = field is DisplayField ? field.TemplateLine + line : field.TemplateLine;
                    int nextTemplateLine = element is DisplayField ? element.TemplateLine + line : element.TemplateLine;
                    // Overlap means the same line and either a start inside [Start, Start +
                    // Length) or the same start and end. For a field at 10 with Length 5, an
                    // element starting at 12 overlaps and one starting at 15 does not.
                    bool isOverlap = nextTemplateLine == currentTemplateLine && ((element.TemplateStart >= field.Start && element.TemplateStart < endTemplatePoint) || (element.TemplateStart == field.Start && endEleTemplatePoint == endTemplatePoint));

                    // Changes are made only when the field being shown is a display field; for
                    // other fields the loop changes nothing.
                    if (isOverlap && element.IsVisible)
                    {
                        DisplayField dFieldNext = element as DisplayField;
                        DisplayField dField = field as DisplayField;
                        // Saved here and put back after the hiding steps, so those steps cannot
                        // leave the confirmation flag changed.
                        bool completeFocusedFieldTemp = _completeFocusedField;
                        if (dField != null)
                        {                          
                            if (dFieldNext != null)
                            {
                                // Another display field only loses its text on the same line
                                // index. It is hidden entirely only when it has a single line.
                                if (line < dFieldNext.Lines.Count)
                                {
                                    dFieldNext.Lines[line] = "";
                                    if (dFieldNext.Lines.Count == 1)
                                    {
                                        dFieldNext.IsVisible = false;
                                    }
                                }
                            }
                            else
                            {
                              // A non-display element is hidden only when its Line equals the
                              // computed template line.
                              if (element.Line == currentTemplateLine)
                                {
                                    element.IsVisible = false;
                                }
                            }
                        }
                        _completeFocusedField = completeFocusedFieldTemp;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a value on one line of a field. Before the first accept, a field with no attached
        /// window (-1) gets its control and visibility at once and its line-0 value buffered. A
        /// field attached to this window only has its line-0 value buffered. After the first accept
        /// every call creates the control if needed, sets visibility from Length, and lays out at
        /// once in background mode. The value is then drawn unless a non-display field already
        /// holds a stored value.
        /// </summary>
        public void PerformDisplay(InteractiveScreenModel model, ScreenField field, int line, string value)
        {
            if (this.InvokeRequired == true)
            {
                Delegate<InteractiveScreenModel, ScreenField, int, string> handler = new Delegate<InteractiveScreenModel, ScreenField, int, string>(this.PerformDisplay);
                this.Invoke(handler, model, field, line, value);
                return;
            }

            if (field != null)
            {
                ScreenField temp;
                // Switches to the model's object for the requested line of the same field number,
                // copying the parameters so that line keeps any changed settings.
                temp = this.GetFieldDiffLine(field, line);
                if (temp != null)
                {
                    temp.Parameters = field.Parameters;
                    field = temp;
                }

                if (_isBeforeAccept)
                {
                    int fieldNumber = field.FieldNum;
                    if (field.AttachedWindowNr == -1)
                    {
                        // we only pending field which attach to accepting window
                        if (line == 0)
                        {
                            _pendingDisplayFields[fieldNumber] = value;
                        }
                        
                        if (!field.IsControlCreated)
                        {
                            this.CreateElementControl(field);
                            QueueLayout();
                        }

                        // A zero-length field has nothing to show, so it stays hidden.
                        if (field.Length > 0)
                        {
                            field.IsVisible = true;
                        }
                        else
                        {
                            field.IsVisible = false;
                        }
                    }
                    else if (field.AttachedWindowNr == _window.WindowNr && line == 0)
                    {
                        _pendingDisplayFields[fieldNumber] = value;   
                    }
                }
                else
                {
                    if (!field.IsControlCreated)
                    {
                        this.CreateElementControl(field);
                        QueueLayout();
                    }
                    if (field.Length > 0)
                    {
                        field.IsVisible = true;
                    }
                    else
                    {
                        field.IsVisible = false;
                    }
                    // In background mode layout happens on each display instead of waiting for the
                    // next accept.
                    if (this._isShowBackground)
                    {
                         this.LayoutIfNeeded();
                    }
                }
                // Fields of the active group are enabled as they appear; others stay disabled as
                // CreateElementControl left them.
                if (field.IsVisible && field.Group == _activeGroup)
                {
                    field.Activate(true);
                }

                // Store default value
                if (!this.DisplayModel.ContainsStoredFieldValue(field) || field.IsDisplayField)
                {
                    // During automatic back stepping the current value is stored before being
                    // overwritten, so RestoreFieldValue can bring it back at the next accept.
                    if (this._isAutoBackRequired)
                    {
                        this.DisplayModel.StoreFieldValue(field);
                    }

                    field.Display(line, value);
                    this.HideOverlaps(field, line, value);
                }
            }
        }

        /// <summary>
        /// Returns the model's field for the same number on the requested line, or null if there is
        /// none. On first use it creates and shows that line's control and queues a layout.
        /// </summary>
        private ScreenField GetFieldDiffLine(ScreenField field, int line)
        {
            ScreenField fieldNext = _displayModel.GetField(field.FieldNumber, line);
            
            if (fieldNext != null && !fieldNext.IsControlCreated)
            {
                this.CreateElementControl(fieldNext); 
                fieldNext.IsVisible = true;
                QueueLayout();
            }
                    
            return fieldNext;
        }

        /// <summary>
        /// Handles the host asking for input on a field. It picks and shows the accept field,
        /// switches the active group, draws buffered displays, does any queued layout, then either
        /// completes at once or puts the caret in the field. Immediate completion covers auto back,
        /// skipping to a focused field, OK, display-only or zero-length fields, and a query moving
        /// on. Field number OrignialColumnNum gets no accept field work: it selects group 10000 and
        /// clears the focused field.
        /// </summary>
        public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
        {
            if (this.InvokeRequired == true)
            {
                Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData> handler = new Delegate<InteractiveScreenModel, FieldScreenHandlerParameters, ScreenHandlerData>(this.PerformAccept);
                this.Invoke(handler, model, fieldParams, data);
                return;
            }

            try
            {
                int fieldNumber = fieldParams.FieldNumber;
                _fieldParams = fieldParams;
                this.UpdateFieldParameters(fieldParams);

                // A message shown since the last accept clears the user's focused field and any
                // pending OK.
                if (_screenModel.SunSystemsInstance.IsMessageShown)
                {
                    FocusedField = null;
                    _screenModel.SunSystemsInstance.IsMessageShown = false;
                    if (_screenModel.IsPerformingOk)
                        _screenModel.IsPerformingOk = false;
                }

                // Remembered before reassigning, so the code below can tell whether the host asked
                // for the same field again.
                _acceptFieldLastTime = _acceptField;             

                if (this._displayModel != null)
                {
                    _acceptField = this._displayModel.GetField(fieldNumber, fieldParams.FieldLineNumber);
                }
                // Field number OrignialColumnNum (80) is never given a control or visibility here.
                if (_acceptField != null && fieldNumber != OrignialColumnNum)
                {
                    // Creates the control directly rather than through CreateElementControl, so
                    // the field is not deactivated here; ProcessGroup sets its state.
                    if (_acceptField.Control == null)
                    {
                        _acceptField.CreateControl(this);
                        QueueLayout();
                    }

                    if (_acceptField.Length > 0)
                    {
                        if (!_acceptField.IsVisible)
                        {
                            _acceptField.IsVisible = true;
                            // If this was the field focused when the mouse left, focus goes back
                            // to it now that it is shown.
                            if (IsSameField(_storedFocusField, _acceptField))
                            {
                                FocusedField = _acceptField;
                                _storedFocusField = null;
                            }                                                                                  
                            HideOverlaps(_acceptField, _acceptField.Line, string.Empty);
                            QueueLayout();
                        }
                    }
                    else
                    {
                        _acceptField.IsVisible = false;
                        QueueLayout();
                    }
                }

                // Group switching happens only for a non-empty accept field or for field number
                // OrignialColumnNum.
                if (fieldNumber == OrignialColumnNum || ( _acceptField != null && _acceptField.Length > 0))
                {
                    this.ProcessGroup(fieldNumber);
                }

                // The first accept draws everything buffered by earlier display calls and ends
                // buffering.
                if (_isBeforeAccept)
                {
                    this.PopulatePendingFields();
                }

                // Layout queued above is done now, before focus moves, so the field already has
                // its final position.
                if (_layoutNeeded)
                {
                    _layoutNeeded = false;
                    this.ForceLayout();
                }

                ScreenField transferField = AcceptField; // data transfer to this field
                ScreenField focusedField = FocusedField;

                // Skip logic applies only to editable accept fields and is bypassed while a macro
                // runs.
                if (_acceptField != null && !_acceptField.IsDisplayField)
                {
                    // Despite the names, lastField holds the first field of the group and
                    // confirmedField the last. The group is the focused field's when one exists,
                    // otherwise the accept field's.
                    ScreenField lastField = focusedField == null ? _displayModel.GetFirstFieldByGroupNum(_acceptField.Group) : _displayModel.GetFirstFieldByGroupNum(focusedField.Group);
                    ScreenField confirmedField = focusedField == null ? _displayModel.GetLastFieldByGroupNum(_acceptField.Group) : _displayModel.GetLastFieldByGroupNum(focusedField.Group);
                    if (!model.MacroManager.IsMacroRunning)
                    {
                        // True when the user has not moved away or has moved within the accept
                        // field's group.
                        bool haveFocusedField = focusedField == null || focusedField.Group == _acceptField.Group;
                        // A pending OK is dropped when the user focused a visible field in another
                        // group.
                        if (_screenModel.IsPerformingOk && !haveFocusedField && _acceptField.IsVisible)
                        {
                            _screenModel.IsPerformingOk = false;
                            FocusedField = null;
                        }

                        bool isSameAcceptFieldLastTime = _acceptFieldLastTime != null && (IsSameField(_acceptFieldLastTime, _acceptField));
                        // After a query returns to the focused query field, the returned value is
                        // shown there and that field becomes the transfer target.
                        if (IsSameField(focusedField, _screenModel.QueryField) && _screenModel.IsQueryProcessed && _screenModel.QueryField != null)
                        {
                            transferField = _screenModel.QueryField;
                            string str = GetValue(model, fieldParams, data);
                            transferField.Display(0, str);
                            _acceptFieldLastTime = transferField;
                            _screenModel.QueryField = null;
                        }
                        
                        // Reaching field 1 or the first field of the group ends automatic back
                        // stepping.
                        if (_acceptField.FieldNum == 1 || IsSameField(_acceptField, lastField))
                        {
                            _isAutoBackRequired = false;
                        }
                        // Each auto-back accept answers "B" at once, so the host steps back field
                        // by field until the check above clears the flag.
                        if (_isAutoBackRequired)
                        {
                            CompleteAccept("B");
                            return;
                        }

                        // Puts back a value stored before the host redisplayed this field.
                        DisplayModel.RestoreFieldValue(_acceptField);
                        
                        // Skipping happens only when the host moved to a different field; a
                        // repeated accept of the same field waits for input.
                        if (!isSameAcceptFieldLastTime)
                        {
                            if (haveFocusedField)
                            {
                                // During OK every field is completed without waiting, until
                                // PerformLastField reaches the group's last field.
                                if (_screenModel.IsPerformingOk)
                                {
                                    PerformSkippingFieldsAccept(data, confirmedField, focusedField);
                                    return;
                                }
                                // The user jumped forward (same or later sequence and line), so
                                // the accept field is completed with its current value and the
                                // host moves on towards the focused field.
                                if (focusedField != null && focusedField.Sequence >= _acceptField.Sequence && focusedField.Line >= _acceptField.Line)
                                {
                                    // Arriving at a focused query field finishes query
                                    // post-processing. If the jump was to this very query field,
                                    // it takes focus and the accept stays open for input.
                                    if (focusedField is QueryField)
                                    {
                                        model.CompleteQueryPostProcess();
                                        if (IsSameField(focusedField, _acceptField) && _isSkipToQueryField)
                                        {
                                            _isSkipToQueryField = false;
                                            _acceptField.Focus();
                                            return;
                                        }
                                    }
                                    
                                    PerformSkippingFieldsAccept(data, confirmedField, focusedField);
                                    return;
                                }
                            }
                        }
                    }
                }
                if (fieldNumber != OrignialColumnNum)
                {
                     string value = GetValue(model, fieldParams, data);
                    // Only the accept field itself takes the host value here; a query field chosen
                    // as transfer target was filled above.
                    if (_acceptField != null && _acceptField == transferField && value != null)
                    {
                        // On a back status the value is assigned to RawValue instead of being
                        // drawn with Display.
                        if ("B".Equals(model.Status))
                        {
                            _acceptField.RawValue = value;
                        }
                        else
                        {
                            _acceptField.Display(0, value);
                        }
                    }

                    if (_acceptField != null)
                    {
                        // Display-only or zero-length fields cannot take input, so the accept
                        // completes at once with the host's own data.
                        if (_acceptField.IsDisplayField || _acceptField.Length == 0)
                        {
                            CompleteAccept(model.Status, data.Data);
                            return;
                        }
                    }

                    // After a query, if the next input field lies in another group, the accept
                    // completes with a blank status instead of waiting.
                    if (model.IsQueryProcessed)
                    {
                        model.CompleteQueryPostProcess();
                        // Needs a queryable accept field, a blank query return status and a value
                        // other than "&". The return status is cleared either way.
                        bool isQueryable = _acceptField != null && _acceptField.IsQueryable && " ".Equals(_screenModel.QueryReturnStatus) && value != "&";
                        _screenModel.QueryReturnStatus = null;
                        if (isQueryable)
                        {
                            // The next field is the next line of the same field number or, if
                            // there is none, the next field number that is not display-only.
                            ScreenField nextField = _displayModel.GetField(fieldParams.FieldNumber, fieldParams.FieldLineNumber + 1);
                            if (nextField == null)
                            {
                                nextField = _displayModel.GetField(_acceptField.FieldNumber + 1);
                                while (nextField != null && nextField.IsDisplayField)
                                {
                                    nextField = _displayModel.GetField(nextField.FieldNumber + 1);
                                }
                            }

                            if (nextField != null && nextField.Group != _activeGroup)
                            {
                                CompleteAccept(" ");
                                return; 
                            }
                        }
                    }

                    if (transferField != null)
                    {
                        // Cursor positions are 1-based; DoPaging treats 0 as before the field.
                        if (fieldParams.Cursor == 0)
                        {
                            fieldParams.Cursor = 1; // in the case that SunSystems server doesn't specify the cursor parked position
                        }

                        // Layout has to happen before HideOverlaps and focusing, so the control
                        // has a position first.
                        if (!transferField.IsVisible)
                        {
                            transferField.IsVisible = true;
                            ForceLayout();
                            HideOverlaps(transferField, transferField.Line, string.Empty);
                        }

                        // Scroll offsets are captured so that a scroll caused by focusing can
                        // trigger a relayout.
                        int horizontalScroll = this.HorizontalScroll.Value;
                        int verticalScroll = this.VerticalScroll.Value;
                        // A control left disabled by another group's activation is enabled so it
                        // can take focus.
                        if (!transferField.Control.Enabled && transferField.IsVisible)
                        {
                            transferField.Activate(true);
                        }
                        transferField.Focus(fieldParams.Cursor);
                        _screenModel.IsPerformingOk = false;
                        if (horizontalScroll != this.HorizontalScroll.Value || verticalScroll != this.VerticalScroll.Value)
                        {
                            ForceLayout();
                        }
                    }
                    else
                    {
                        // Without a transfer field the accept completes with a blank status and
                        // the next field number.
                        _screenModel.CompleteAccept(" ", null, fieldNumber + 1);
                        return;
                    }
                }
                else
                {
                    // The OrignialColumnNum case has no field to edit, so focus and OK are simply
                    // cleared.
                    FocusedField = null;
                    _screenModel.IsPerformingOk = false;
                }
            }
            catch (Exception e)
            {
                // Logged and rethrown, so the exception still reaches the caller through Invoke.
                Log.Error(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Completes the current accept for the user while skipping forward or during OK. Callers
        /// pass the group's last field as lastField and the focused field as confirmedField. It
        /// restores any stored value, then sends the stored key status, or a blank status with the
        /// raw data for display or hidden fields, or the usual status. Reaching lastField ends the
        /// sequence.
        /// </summary>
        private void PerformSkippingFieldsAccept(ScreenHandlerData data, ScreenField lastField, ScreenField confirmedField)
        {
            // Reaching the field the user confirmed consumes the Enter confirmation.
            if (confirmedField != null && IsSameField(confirmedField, this._acceptField) && _completeFocusedField)
            {
                _completeFocusedField = false;
            }

            if (DisplayModel.ContainsStoredFieldValue(_acceptField))
            {
                DisplayModel.RestoreFieldValue(_acceptField);
            }

            if (_storedStatus != null)
            {
                CompleteAccept(_storedStatus);
                _storedStatus = null;
            }
            else if (_acceptField.IsDisplayField || !_acceptField.IsVisible)
            {
                CompleteAccept(" ", data.Data);
            }
            else
            {
                CompleteAccept();
            }

            PerformLastField(lastField);
        }

        /// <summary>
        /// Clears focus and any OK in progress once the accept field is the given field, ending a
        /// skip or OK sequence.
        /// </summary>
        private void PerformLastField(ScreenField lastField)
        {
            if (IsSameField(_acceptField, lastField))
            {
                FocusedField = null;

                if (_screenModel.IsPerformingOk)
                    _screenModel.IsPerformingOk = false;
            }
        }

        /// <summary>
        /// Applies changes prepared by SetupAdjustableFieldParameters. The incoming type must be
        /// one non-"0" character, the field number must not be OrignialColumnNum, and the field
        /// must be in the recorded group.
        /// </summary>
        private void UpdateFieldParameters(FieldScreenHandlerParameters fieldParams)
        {
             ScreenField field = DisplayModel.GetField(fieldParams.FieldNumber, fieldParams.FieldLineNumber);
            
                if (_adjustableFieldNum > 0 && fieldParams.FieldNumber != OrignialColumnNum
                    && fieldParams.FieldType.Length == 1 && !"0".Equals(fieldParams.FieldType) && field != null && _adjustableFieldGroup == field.Group)
                {
                    ProcessChangedFieldParameters(fieldParams);
                }
            
        }

        /// <summary>
        /// Lays out the screen, externally or by this panel, and repaints it.
        /// </summary>
        private void ForceLayout()
        {
            // External layout raises ExternalLayoutNeed for subscribers; otherwise PerformLayout
            // raises the Layout event, which runs LayoutElements.
            if (this.IsLayoutExternal)
            {
                this.FireExternalLayout();
            }
            else
            {
                this.PerformLayout();
            }
            
            this.Invalidate();
        }

        public FieldScreenHandlerParameters FieldParameters
        {
            get { return _fieldParams; }
        }

        public bool CompleteFocusedField
        {
            get { return _completeFocusedField; }
            set { _completeFocusedField = value; }
        }

        /// <summary>
        /// Track a modification of the in progress field.
        /// </summary>
        private bool TrackCurrentInput(ScreenHandlerData data, ScreenField field)
        {
            bool hasCatchFocus = false;
            // Only an editable field in the accept field's group counts, and only when it is the
            // focused field.
            bool isSameAcceptGroup = field != null && !field.IsDisplayField && field.Group == _acceptField.Group;
            bool isNotMouse = IsSameField(field, FocusedField);
            if (isSameAcceptGroup && isNotMouse)
            {
                // Just after a group change, a field before the accept field only gives focus back
                // to the accept field.
                if (_lastGroup != _activeGroup)
                {
                    if (field.Sequence < _acceptField.Sequence)
                    {
                        _acceptField.Focus();
                    }
                }
                else
                {
                    if (field.Sequence < _acceptField.Sequence)
                    {
                        Console.Out.WriteLine("Need to backtab field {0} is {1} not {2}", field.FieldNum, field.Text, field.Text);
                        // Moving back past the previous accept field sends "B".
                        if (field.Sequence < _acceptFieldLastTime.Sequence)
                        {
                            CompleteAccept("B");
                            hasCatchFocus = true;
                        }
                    }
                    else
                    {
                        Console.Out.WriteLine("Need to forwardtab field {0} is {1} not {2}", field.FieldNum, field.Text, field.Text);
                        // On the accept field itself, completion needs the Enter confirmation;
                        // without it the method returns false and sends nothing.
                        if (field.Sequence == _acceptField.Sequence)
                        {
                            if (_completeFocusedField)
                            {
                                FocusedField = null;
                                _completeFocusedField = false;
                                // If the field number differs from the accept field's, or equals
                                // the previous accept field's, nothing is sent.
                                bool isSameFieldNum = ((field.FieldNumber != _acceptField.FieldNumber)) ||
                                        field.FieldNumber == _acceptFieldLastTime.FieldNumber;

                                if (isSameFieldNum)
                                {
                                    return false;
                                }
                                if (_queryValue != null)
                                {
                                    _acceptField.Display(0, _queryValue);
                                    _queryValue = null;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // Same status order as PerformSkippingFieldsAccept: stored key status,
                        // then raw data for display fields, then the usual status.
                        if (_storedStatus != null)
                        {
                            CompleteAccept(_storedStatus);
                            _storedStatus = null;
                        }
                        else if (_acceptField.IsDisplayField)
                        {
                            CompleteAccept(" ", data.Data);
                        }
                        else
                        {
                            CompleteAccept();
                        }
                        hasCatchFocus = true;
                    }                  
                }
            }
            return hasCatchFocus;
        }

        /// <summary>
        /// A field still holding its default value answers "\0", which makes the two-argument
        /// overload send the raw value; otherwise a blank status is sent.
        /// </summary>
        private void CompleteAccept()
        {
            if (_acceptField.IsDefaultValue)
            {
                CompleteAccept("\0");
            }
            else
            {
                CompleteAccept(" ");
            }
        }

        /// <summary>
        /// Activates the accept field's group, enabling its fields and disabling all others, but
        /// only when the group changes. For example, active group 2 and an accept in group 3 enable
        /// group 3, disable the rest and leave _lastGroup at 2. Field number OrignialColumnNum
        /// selects group 10000. The focused field read at the start is assigned back at the end.
        /// </summary>
        private void ProcessGroup(int fieldNr)
        {
            ScreenField lastFocused = FocusedField;
            int newGroup = _acceptField == null ? _activeGroup : _acceptField.Group;

            if (fieldNr == OrignialColumnNum)
            {
                newGroup = 10000;
            }
            // Updated even when the group is unchanged, so _lastGroup equals _activeGroup unless a
            // switch just happened.
            _lastGroup = _activeGroup;
            if (_activeGroup != newGroup)
            {
                _activeGroup = newGroup;

                foreach (ScreenElement element in _displayModel.GetAllElements())
                {
                    ScreenField field = element as ScreenField;
                    if (field != null)
                    {
                        bool isActive = field.Group == _activeGroup;
                        field.Activate(isActive);
                    }
                }
            }
            FocusedField = lastFocused;

        }

        /// <summary>
        /// We hold off field painting until the first accept.
        /// Once the first accept is done, fields should be painted
        /// immediately.
        /// </summary>
        public void PopulatePendingFields()
        {
            // Uses BeginInvoke, so a call from another thread returns before the fields are drawn.
            if (this.InvokeRequired)
            {
                VoidDelegate d = this.PopulatePendingFields;
                this.BeginInvoke(d);
                return;
            }

            try
            {
                this.SuspendLayout();
                foreach (KeyValuePair<int, string> keyValue in _pendingDisplayFields)
                {
                    int fieldNumber = keyValue.Key;
                    ScreenField field = _displayModel.GetField(fieldNumber);
                    if (field != null)
                    {
                        // Only fields without a control are created and drawn here. Those created
                        // earlier keep what their display call drew and only queue a layout.
                        if (!field.IsControlCreated)
                        {
                            this.CreateElementControl(field);
                            string value = keyValue.Value;
                            field.Display(0, value);
                        }
                        QueueLayout();
                    }
                }
            }
            finally
            {
                this.ResumeLayout();
            }

            // External hosts are asked to lay out the newly created controls.
            if (this.IsLayoutExternal)
            {
                FireExternalLayout();
            }
            // Buffering ends and the map is emptied even for entries with no matching field.
            _isBeforeAccept = false;
            _pendingDisplayFields.Clear();
        }

        public void PerformClear(InteractiveScreenModel model, int fieldNr, int fieldTo, int lineNoFrom, int lineNoTo)
        {
            if (this.InvokeRequired == true)
            {
                Delegate<InteractiveScreenModel, int, int, int, int> handler = new Delegate<InteractiveScreenModel, int, int, int, int>(this.PerformClear);
                this.Invoke(handler, model, fieldNr, fieldTo, lineNoFrom, lineNoTo);
                return;
            }

            try
            {
                Template template = model.GetActiveTemplate();
                if (template != null)
                {
                    for (int fieldNumber = fieldNr; fieldNumber <= fieldTo; fieldNumber++)
                    {
                        ScreenField field = _displayModel.GetField(fieldNumber);
                        if (field != null && field.Length > 0 && field.IsVisible)
                        {
                            for (int line = lineNoFrom; line <= lineNoTo; line++)
                            {
                                this.PerformDisplay(model, field, line, string.Empty);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are written to the console and not rethrown, so a failed clear does not
                // stop the caller.
                Console.Out.WriteLine(e);
            }
        }

        public void PerformClose(InteractiveScreenModel model)
        {
            this.Reset();
        }

        /// <summary>
        /// Returns the panel to its state before Initialize. It releases each element's controls
        /// and removes every child control. It also clears accept, group, buffering and layout
        /// state, zeroes cached measurements, detaches the model and window, and closes any report
        /// view.
        /// </summary>
        public void Reset()
        {
            if (this.InvokeRequired == true)
            {
                VoidDelegate handler = new VoidDelegate(this.Reset);
                this.Invoke(handler);
                return;
            }

            // Elements are found through the Tag set in AddControl, so this must run before the
            // collection is cleared.
            foreach (Control control in this.Controls)
            {
                ScreenElement element = control.Tag as ScreenElement;
                if (element != null)
                {
                    element.ClearControls();
                }
            }

            this.Controls.Clear();
            IsScreenCreated = false;
            _acceptField = null;
            _activeGroup = -1;
            _adjustableFieldNum = 0;
            _adjustableFieldGroup = 0;
            _acceptFieldLastTime = null;
            _displayModel = null;
            _highestVisitedField = null;
            _interRowGap = 0;
            _isBeforeAccept = true;
            _isShowBackground = false;
            _lastGroup = 0;
            _layoutNeeded = false;
            _lowestVisitedField = null;
            _nominalCharWidth = 0;
            _nominalMaxCharWidth = 0;
            _nominalControlHeight = 0;
            _nominalFixedCharWidth = 0;
            _pendingDisplayFields = new Dictionary<int, string>();
            // The row array shrinks to OrignialRowNum entries until the next layout replaces it.
            _rows = new int[OrignialRowNum];

            if (_screenModel != null)
                _screenModel.IsPerformingOk = false;

            _screenModel = null;
            _window = null;

            // The report is closed, but the reference stays until Initialize or a new report
            // replaces it.
            if (this._viewReport != null)
                this._viewReport.PerformClose();
        }

        /// <summary>
        /// Creates a control for a label or field.
        /// </summary>
        /// <param name="element"></param>
        private void CreateElementControl(ScreenElement element)
        {
            // New controls start disabled; ProcessGroup or Activate later enables those of the
            // active group.
            element.CreateControl(this);
            element.Activate(false);
        }

        /// <summary>
        /// Applies query settings from the handler to a query field. It sets the indicator, then,
        /// when the query is enabled, writes the key offset and length for the code, lookup or data
        /// part; otherwise it disables the query. When DataLength is nonzero, the quoted data
        /// inside QueryData is replaced by the first DataLength characters of the handler data.
        /// </summary>
        public void AmendQuery(ScreenHandlerQueryParams param, ScreenHandlerData data)
        {
            QueryField queryField = _displayModel.GetField(param.FieldNumber) as QueryField;
            if (queryField != null)
            {
                queryField.SetInd(param.Ind);

                if (param.Ind == ScreenHandlerQueryParams.QueryEnabled)
                {
                    if (param.Key == ScreenHandlerQueryParams.QueryByCode)
                    {
                        if (param.KeyOffset > 0)
                        {
                            // Offsets are padded to three digits and lengths to two, so offset 7
                            // gives "007" and length 5 gives "05"; zero values are not written.
                            queryField.SetCodeOffset(param.KeyOffset.ToString().PadLeft(3, '0'));
                        }
                        if (param.KeyLength > 0)
                        {
                            queryField.SetCodeLength(param.KeyLength.ToString().PadLeft(2, '0'));
                        }
                    }
                    else if (param.Key == ScreenHandlerQueryParams.QueryLookUp)
                    {
                        queryField.LookupEnabled = true;
                        if (param.KeyOffset > 0)
                        {
                            queryField.SetLookupOffset(param.KeyOffset.ToString().PadLeft(3, '0'));
                        }
                        if (param.KeyLength > 0)
                        {
                            queryField.SetLookupLenght(param.KeyLength.ToString().PadLeft(2, '0'));
                        }
                    }
                    else if (param.Key == ScreenHandlerQueryParams.QueryData2)
                    {
                        if (param.KeyOffset > 0)
                        {
                            queryField.SetDataOffset(param.KeyOffset.ToString().PadLeft(3, '0'));
                        }
                        if (param.KeyLength > 0)
                        {
                            queryField.SetDataLength(param.KeyLength.ToString().PadLeft(2, '0'));
                        }
                    }
                }
                else
                {
                    queryField.QueryEnabled = false;
                }

                if (param.DataLength != 0 && !string.IsNullOrEmpty(queryField.QueryData))
                {
                    // Replace the quoted data part of the query with the new data.
                    int firstQuote = queryField.QueryData.IndexOf("'");
                    string prefix = queryField.QueryData.Substring(0, firstQuote);
                    string rest = queryField.QueryData.Substring(firstQuote + 1);
                    int nextQuote = rest.IndexOf("'");
                    // QueryData needs at least two quotes, and data.Data at least DataLength
                    // characters. For "X'abc''yz'", the prefix is "X", rest is "abc''yz'",
                    // nextQuote is 3 and the suffix is "yz". New data "NEW" then gives
                    // "X'NEW''yz'".
                    string suffix = rest.Substring(nextQuote + 2, rest.Length - nextQuote - 3);
                    string newData = data.Data.Substring(0, param.DataLength);
                    queryField.QueryData = prefix + "'" + newData + "''" + suffix + "'";
                }
            }
        }

        #region Layout management

        /// <summary>
        /// Measure the required height for each row based on the
        /// elements that are present in each row.
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        private IList<int> MeasureRowHeights(ICollection<ScreenElement> elements)
        {
            // Positions may be 1-100 because of the PS_LAYOUT3 definition.
            int maxLines = 100;

            // Each element raises the required heights of the rows it occupies.
            int[] requiredHeights = new int[maxLines];
            int maxLinesUsed = 0;

            foreach (ScreenElement element in elements)
            {
                element.AdjustRowHeights(requiredHeights);

                if (element.Line > maxLinesUsed)
                {
                    maxLinesUsed = element.Line;
                }

                DisplayField field = element as DisplayField;
                if (field != null)
                {
                    int lastLine = field.Line + field.Lines.Count - 1;
                    if (lastLine > maxLinesUsed)
                    {
                        maxLinesUsed = lastLine;
                    }
                }
            }

            int neededLines = maxLinesUsed + 1;
            if (neededLines < OrignialRowNum)
            {
                neededLines = OrignialRowNum;
            }

            // _rows is replaced and returned, so the caller's in-place conversion to positions
            // also updates _rows.
            _rows = new int[neededLines];

            // Rows 0 and 1 keep their measured height, even zero; rows from 2 on are raised to at
            // least NominalControlHeight.
            _rows[0] = requiredHeights[0];
            _rows[1] = requiredHeights[1];
            for (int i = 2; i < neededLines; i++)
            {
                _rows[i] = requiredHeights[i];
                if (_rows[i] < NominalControlHeight)
                {
                    _rows[i] = NominalControlHeight;
                }
            }

            return _rows;
        }

        /// <summary>
        /// Turns heights into top positions in place. It starts at 12 and adds the height plus
        /// InterRowGap after each non-empty row. Heights 0, 0, 20, 20 with a gap of 4 give
        /// positions 12, 12, 12, 36.
        /// </summary>
        private void ConvertRowHeightsToPositions(IList<int> rows)
        {
            int nextPosition = 12;
            for (int i = 0; i < rows.Count; i++)
            {
                int nextHeight = rows[i];
                if (nextHeight == 0 && i > 1)
                {
                    // This is a "dummy" row created to allow overlapping
                    // elements.
                    nextHeight = NominalControlHeight;
                }
                rows[i] = nextPosition;
                if (nextHeight > 0)
                {
                    nextPosition += nextHeight;
                    // Row spacing.
                    nextPosition += InterRowGap;
                }
            }
        }

        /// <summary>
        /// Gives every column the same NominalCharWidth. The count is the largest element Start
        /// plus one, and at least OrignialColumnNum, so a Start of 95 gives 96 columns.
        /// </summary>
        private IList<int> MeasureColumnWidths(ICollection<ScreenElement> elements)
        {
            int charWidth = NominalCharWidth;

            int maxStart = 0;

            foreach (ScreenElement element in elements)
            {
                if (element.Start > maxStart)
                {
                    maxStart = element.Start;
                }
            }

            int columnsUsed = maxStart + 1;
            if (columnsUsed < OrignialColumnNum)
            {
                columnsUsed = OrignialColumnNum;
            }

            int[] widths = new int[columnsUsed];

            for (int i = 0; i < widths.Length; i++)
            {
                // Don't bother differentiating these yet.
                widths[i] = charWidth;
            }

            return widths;
        }

        /// <summary>
        /// Turns widths into left positions in place, starting at 12. Widths 7, 7, 0 give 12, 19,
        /// 26, and a column after them would start at 34.
        /// </summary>
        void ConvertColumnWidthsToPositions(IList<int> cols)
        {
          int nextPosition = 12;
          int pre_width = 0;

          for (int i = 0; i < cols.Count; ++i)
          {
            int num = cols[i];
            int num2 = num;
            if (num == 0)
            {
              num = pre_width;
            }
            cols[i] = nextPosition;
            if (num > 0)
            {
              nextPosition += num;
            }
            // A zero-width column borrows 8 pixels only when it follows a column with width, so a
            // second zero column in a row adds nothing.
            pre_width = (num2 == 0) ? 0 : 8;
          }
        }

        /// <summary>
        /// Spreads leftover parent space across columns and rows. The space right of the last
        /// column, or below the last row, is divided by the count, and entry i moves by i times
        /// that share. Parent width 800 with the last column at 600 and 80 columns gives 200 / 80 =
        /// 2, so column 10 moves 20 pixels.
        /// </summary>
        private void ScaleColumnsRows(IList<int> cols, IList<int> rows)
        {
            int preferedWidth = 0;
            int preferedHeight = 0;
            
            int minWidth = 0;
            int minHeight = 0;

            Size initialSize = Parent.ClientSize;

            minWidth = initialSize.Width - cols[cols.Count - 1];
            minHeight = Parent.ClientSize.Height - rows[rows.Count - 1];


            if (IsLayoutExternal)
            {
                // External layouts reuse the previous column share once one exists.
                preferedWidth = _scaleWidth > 0 ? _scaleWidth : minWidth / cols.Count;
            }
            else
            {
                preferedWidth = minWidth / cols.Count;
            }

            preferedHeight = minHeight / rows.Count;

            if (IsLayoutExternal)
            {
                // External layouts take the row share from LineHeight minus the control height and
                // gap, for example 30 - 20 - 4 = 6 extra pixels per row index.
                preferedHeight = _lineHeight - NominalControlHeight - InterRowGap;
            }

            // A share of zero or less, as when content exceeds the parent, leaves positions
            // unchanged, and _scaleWidth keeps its last value.
            if (preferedWidth > 0)
            {
                _scaleWidth = preferedWidth;

                for (int i = 0; i < cols.Count; i++)
                {
                    // After conversion every position is at least 12, so each entry is shifted.
                    if (cols[i] > 0)
                    {
                        cols[i] += preferedWidth * i;
                    }
                }
            }

            if (preferedHeight > 0)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (rows[i] > 0)
                    {
                        rows[i] += preferedHeight * i;
                    }
                }
            }
        }

        public int ScaleWidth
        {
            get { return _scaleWidth; }
        }

        /// <summary>
        /// The setter only takes effect under external layout; internal layouts set _lineHeight in
        /// SetLineHeight.
        /// </summary>
        public int LineHeight
        {
            get { return _lineHeight; }
            set 
            {

                if (IsLayoutExternal)
                {
                    _lineHeight = value;
                }
            }
        }

        /// <summary>
        /// Returns the Y position of a row from the last layout, or -1 for row 0 or an index
        /// outside the array.
        /// </summary>
        public int GetRowPosition(int row)
        {
            int result = -1;

            if (row > 0 && row < _rows.Length)
            {
                result = _rows[row];
            }

            return result;
        }

        /// <summary>
        /// Marks the screen as needing a layout.
        /// </summary>
        public void QueueLayout()
        {
            this._layoutNeeded = true;
        }

        public bool IsLayoutExternal
        {
            get { return _layoutExternal; }
            set { _layoutExternal = value; }
        }

        public event EventHandler ExternalLayoutNeed
        {
            // Subscriptions lock on the panel so concurrent add and remove calls do not lose
            // handlers.
            add { lock (this) LayoutWithoutCreate += value; }
            remove { lock (this) LayoutWithoutCreate -= value; }
        }

        private void FireExternalLayout()
        {
            // The delegate is copied first so a handler removed between the check and the call
            // cannot leave it null.
            EventHandler handler = LayoutWithoutCreate;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lays out the screen if a layout has been queued.
        /// </summary>
        public void LayoutIfNeeded()
        {
            if (_layoutNeeded)
            {
                if (this.InvokeRequired)
                {
                    // We are in a secondary thread.
                    // Thread-safe callsection.
                    VoidDelegate handler = new VoidDelegate(this.LayoutIfNeeded);
                    this.Invoke(handler);
                    return;
                }

                // The flag is cleared before laying out, so a layout queued during this one runs
                // on a later call.
                _layoutNeeded = false;
                this.ForceLayout();
            }
        }

        /// <summary>
        /// Handler for the panel's Layout event. Under external layout it does nothing and
        /// positioning waits for PerformLayoutElements.
        /// </summary>
        private void LayoutElements(object sender, LayoutEventArgs e)
        {
            if (!this.IsLayoutExternal)
            {
                this.PerformLayoutElements();
            }
        }

        /// <summary>
        /// You can call this from external code in order to trigger a layout.
        /// </summary>
        public void PerformLayoutElements()
        {
            // Runs the full layout. It measures rows and columns, converts them to positions and
            // adds the scaling share. Each element is placed at its line's Y and its start
            // column's X, overlaps are pushed apart, and the window and panel are sized before the
            // controls move. It returns early without a screen model, an active template or
            // elements.
            if (this._screenModel == null)
                return;

            Template template = this._screenModel.GetActiveTemplate();
            if (template == null)
                return;

            ICollection<ScreenElement> allElements = this._displayModel.GetAllElements();
            if (allElements == null || allElements.Count == 0)
                return;

            IList<int> lines = this.MeasureRowHeights(allElements);
            this.ConvertRowHeightsToPositions(lines);
            
            IList<int> cols = this.MeasureColumnWidths(allElements);

            this.ConvertColumnWidthsToPositions(cols);

            this.ScaleColumnsRows(cols, lines);

            Point screenSize = new Point();

            foreach (ScreenElement element in allElements)
            {
                // Line and Start index arrays that MeasureRowHeights and MeasureColumnWidths sized
                // to cover every element.
                int height = lines[element.Line];
                int width = cols[element.Start];

                Point location = new Point(width, height);
                element.ControlLocation = location;
            }

            // Changes only ControlLocation; the controls themselves move in SetLayoutPosition.
            this.AdjustLayoutPosition(allElements);

            foreach (ScreenElement element in allElements)
            {
                Point controlLocation = element.ControlLocation;
                if (controlLocation.Y + element.GetElementHeight() > screenSize.Y)
                {
                    screenSize.Y = element.ControlLocation.Y + element.GetElementHeight();
                }

                controlLocation = element.ControlLocation;
                if (controlLocation.X + element.GetElementWidth() > screenSize.X)
                {
                    screenSize.X = element.ControlLocation.X + element.GetElementWidth();
                }

                DisplayField dField = element as DisplayField;
                if (dField != null)
                {
                    // Multi-line display field, check vertical size.
                    int lastLine = dField.Line + dField.Lines.Count - 1;
                    // A display field whose last line falls outside the rows is logged and skipped
                    // rather than read past the array.
                    if (lastLine >= 0 && lastLine < lines.Count)
                    {
                        int lastLineHeight = lines[lastLine];
                        if (lastLineHeight + element.GetElementHeight() > screenSize.Y)
                        {
                            screenSize.Y = lastLineHeight + element.GetElementHeight();
                        }   
                    }
                    else
                    {
                        Log.Error("Line number '{0}' is out of range, rows count: {1}", lastLine, lines.Count);
                    }
                }
            }

            // External layouts add two character widths and two control heights of margin;
            // internal ones add one control height below.
            if (IsLayoutExternal)
            {
                screenSize.X += NominalCharWidth * 2;
                screenSize.Y += NominalControlHeight * 2;
            }
            else
            {
                screenSize.Y += NominalControlHeight;
            }

            // The window records the content extent, which also feeds the sizing below.
            this._window.ActualSize = new Size(screenSize);

            Panel parent = this.Parent as Panel;

            if (parent != null)
            {
                int scrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
                int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
                // Content taller than the parent, less the horizontal scroll bar, brings in the
                // vertical scroll bar, so its width is taken off the usable width.
                int formW = _window.ActualSize.Height - scrollBarHeight > parent.Size.Height
                    ? parent.Size.Width - scrollBarWidth
                    : parent.Size.Width;
                // The panel is at least as large as the parent's usable area and as the content.
                // Content of 900 by 500 in a 700 by 600 parent gives 900 by 600.
                int totalW = formW > _window.ActualSize.Width ? formW : _window.ActualSize.Width;
                int formH = this.Parent.ClientSize.Height;
                int totalH = formH > _window.ActualSize.Height ? formH : _window.ActualSize.Height;
                this.SetSize(totalW, totalH);
            }

            // Controls move only now, after the panel size is set.
            this.SetLayoutPosition(allElements);
            this.SetLineHeight(lines);

            if (IsLayoutExternal)
            {
                this.Invalidate();
            }
        }

        private void SetSize(int width, int height)
        {
            if (this.InvokeRequired == true)
            {
                Delegate<int,int> handler = new Delegate<int, int>(this.SetSize);
                this.Invoke(handler, width, height);
                return;
            }
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Under internal layout, stores the largest difference between consecutive row positions;
        /// positions 12, 12, 36, 60 give 24.
        /// </summary>
        private void SetLineHeight(IList<int> rows)
        {
            if (rows != null && !IsLayoutExternal)
            {
                int lineHeight = 0;
                for (int i = 1; i < rows.Count; i++)
                {
                    int h = rows[i] - rows[i - 1];
                    if (h > lineHeight)
                    {
                        lineHeight = h;
                    }
                }
                _lineHeight = lineHeight;
            }
        }

        private void SetLayoutPosition(ICollection<ScreenElement> allElements)
        {
            foreach (ScreenElement element in allElements)
            {
                element.SetControlLocation();
            }
        }

        /// <summary>
        /// Resolves horizontal overlaps on each line. Elements sorted by FieldSequenceComparer are
        /// each compared with every other visible, non-empty element on the same Line that has a
        /// control or usable text. An element that starts inside another is moved either just left
        /// of it or to its right edge.
        /// </summary>
        private void AdjustLayoutPosition(ICollection<ScreenElement> allElements)
        {
            FieldSequenceComparer comparer = new FieldSequenceComparer();

            List<ScreenElement> elements = new List<ScreenElement>(allElements);
            // Sorting a copy leaves the model's collection in its own order.
            elements.Sort(comparer);

            foreach (ScreenElement elementScreen in elements)
            {
                if (elementScreen != null && elementScreen.IsVisible && elementScreen.Length > 0)
                {
                    foreach (ScreenElement elementCompare in elements)
                    {
                        DisplayField compareField = elementCompare as DisplayField;
                        QueryField compareQField = elementCompare as QueryField;
                        // Text counts only when the trimmed text is non-empty and contains no
                        // double space.
                        bool textExists = compareField != null && compareField.GetText() != null && !string.IsNullOrEmpty(compareField.GetText().Trim()) && compareField.GetText().Trim().IndexOf("  ") == -1;

                        if (elementCompare != null && (elementCompare.Control != null || textExists) && elementScreen.FieldNumber != elementCompare.FieldNumber)
                        {
                            if (elementScreen.Line == elementCompare.Line && elementCompare.Length > 0 && elementCompare.IsVisible)
                            {
                                if (elementScreen.ControlLocation.X >= elementCompare.ControlLocation.X)
                                {
                                    // x1 is this element's right edge plus 10 pixels of slack. x2
                                    // is the other's right edge, plus 5 for a query field.
                                    int x1 = elementScreen.ControlLocation.X + elementScreen.GetElementWidth()+ 10;
                                    int x2 = elementCompare.ControlLocation.X + elementCompare.GetElementWidth();
                                    if (compareQField != null)
                                        x2 += 5;  // for decoration of list view of reference

                                    if (elementScreen.ControlLocation.X < x2)
                                    {
                                        int y = elementScreen.ControlLocation.Y;
                                        // Moves left when this element would end before the other
                                        // ends and starts at a lower column. At X 100 with width
                                        // 20 (x1 130), against another at 95 with width 50 (x2
                                        // 145), it goes to 95 - 20 + 5 = 80.
                                        if (x1 < x2 && elementScreen.Start < elementCompare.Start)
                                        {
                                            //move the x of element-screen to the left of element-compare
                                            int x = elementCompare.ControlLocation.X - elementScreen.GetElementWidth() + 5;
                                            elementScreen.ControlLocation = new Point(x, y);
                                        }
                                        else if (x1 > x2 || elementScreen.IsVisible)
                                        {
                                            //move the x of element-screen to the right of element-compare
                                            int x = x2;
                                            // Otherwise the element starts at the other element's
                                            // right edge.
                                            elementScreen.ControlLocation = new Point(x, y);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
        #endregion

        #region Paint Handling

        /// <summary>
        /// Each element paints itself. The list is copied under the model's element lock, so the
        /// drawing loop runs on a snapshot outside the lock.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this._displayModel != null)
            {
                ScreenElement[] elements;
                ICollection<ScreenElement> _collection;
                lock (this._displayModel.Elements_Lock)                    
                {
                    _collection = this._displayModel.GetAllElements();
                    elements = new ScreenElement[_collection.Count];
                    _collection.CopyTo(elements, 0);
                }

                foreach (ScreenElement element in elements)
                {
                    element.PaintSelf(e.Graphics, this);
                }
            }
        }

        #endregion

        #region Event Handling
        
        /// <summary>
        /// Tracks the lowest and highest Sequence of any field whose control receives focus.
        /// </summary>
        private void EnterScreenControl(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                ScreenField screenField = control.Tag as ScreenField;
                if (screenField != null)
                {
                    if (_lowestVisitedField == null || _lowestVisitedField.Sequence > screenField.Sequence)
                    {
                        _lowestVisitedField = screenField;
                    }

                    if (_highestVisitedField == null || _highestVisitedField.Sequence < screenField.Sequence)
                    {
                        _highestVisitedField = screenField;
                    }
                }
            }
        }

        /// <summary>
        /// Handles typed characters and ignores them while an action is in progress. For a large
        /// accept field, each printable key builds the new value, sends it and pages at the edges;
        /// backspace sends the edited value. For other fields, Enter confirms: "\" starts a macro
        /// and "@" opens the calculator. Otherwise the field becomes focused and the accept
        /// completes, with "B" first if a back step is pending.
        /// </summary>
        private void KeyPressActiveControl(object sender, KeyPressEventArgs e)
        {
            if (_isActionInProgress)
            {
                Log.Debug("Ignore key press event: " + e.KeyChar.ToString(CultureInfo.InvariantCulture));
                e.Handled = true;
                return;
            }
            Log.Debug("Do key press event: " + e.KeyChar.ToString(CultureInfo.InvariantCulture));
            if (_acceptField != null && _screenModel != null && !_screenModel.IsCompleted)
            {
                Control ctrl = sender as Control;
                LargeScreenField largeField = _acceptField as LargeScreenField;
                
                if (largeField != null)
                {
                    Sun4OverwritableTextBox textBox = ctrl as Sun4OverwritableTextBox;
                    // IsInputKey accepts codes 32 to 126.
                    if (IsInputKey(e.KeyChar))
                    {
                        // The cursor advances before paging, so typing past the end reaches Length
                        // + 1, which DoPaging treats as the edge.
                        _fieldParams.Cursor = _fieldParams.Cursor + 1;
                        string value = GetLatestValue(e.KeyChar, textBox);
                        _screenModel.SetData(value);
                        if (textBox != null && !textBox.IsOverwriteMode)
                        {
                            // Insert mode completes every key at once with status 'i'; overwrite
                            // mode completes only when DoPaging reaches an edge.
                            _screenModel.CompleteAccept((byte)'i', value, _fieldParams.Cursor);
                            e.Handled = true;
                            // handle Paging
                            DoPaging(largeField, value);
                        }
                        else
                        {
                            e.Handled = DoPaging(largeField, value);
                        }
                    }
                    else if (e.KeyChar == 0x08)
                    {
                        // backspace key
                        string value = this.GetLatestValue(e.KeyChar, textBox);
                        _screenModel.SetData(value);
                        e.Handled = true;
                    }
                }
                else if (e.KeyChar == '\r')
                {
                    ScreenField field = null;
                    if (ctrl != null)
                    {
                        field = ctrl.Tag as ScreenField;
                        if (field != null)
                        {
                            string value = ctrl.Text.Trim();
                            if (!_screenModel.MacroManager.IsMacroRunning && (!string.IsNullOrEmpty(value) && value.Equals("\\")))
                            {
                                _screenModel.HandleMacroRequest(field.Length);
                                return;
                            }
                            if (!string.IsNullOrEmpty(value) && value.Equals("@"))
                            {
                                CalculatorController.GetInstance().ShowCalculator(ctrl, false);
                                return;
                            }
                            FocusedField = field;
                            _storedFocusField = field;
                            _isSkipToQueryField = false;
                        }
                    }
                                               
                    // Set before completing, so skip and confirmation logic in later accepts sees
                    // that the user pressed Enter.
                    _completeFocusedField = true;
                    // On a back step the field's value is stored so it survives the host
                    // redisplaying it, and then "B" is sent.
                    if (CheckGoBack(field))
                    {
                        _screenModel.IsPerformingOk = false;
                        this.DisplayModel.StoreFieldValue(field);
                        this.CompleteAccept("B");
                    }
                    else
                    {
                        this.CompleteAccept();
                    }
                    Console.WriteLine("status sent to server from keypress method");                    
                    e.Handled = true;
                }
            }

            // Checked on every key press, after the handling above, even when it returned early.
            if (KeyBoardHelper.IsKeyPressed(VirtualKeys.ESCAPE))
            {
                e.Handled = true;  // Swallow the key press while the escape key is down
            }
        }

        /// <summary>
        /// Returns true only when a field was confirmed, the accept field number is above 1, the
        /// accept field is not the first of that field's group, and auto back is pending. Reaching
        /// the group's first field clears auto back instead.
        /// </summary>
        private bool CheckGoBack(ScreenField confirmedField)
        {
            bool goBack = false;
            if (confirmedField != null && _acceptField.FieldNum > 1)
            {
                ScreenField firstField = _displayModel.GetFirstFieldByGroupNum(confirmedField.Group);
                if (IsSameField(_acceptField, firstField))
                {
                    _isAutoBackRequired = false;
                }
                else
                {
                    goBack = _isAutoBackRequired;
                }
            }
            return goBack;
        }

        /// <summary>
        /// this method return true if both of two fields are the same
        /// </summary>
        /// <param name="one"></param>
        /// <param name="two"></param>
        /// <returns></returns>
        public bool IsSameField(ScreenField one, ScreenField two)
        {
            // Fields match by group, sequence, field number and line rather than by reference, so
            // replacement objects at the same position compare equal. Null on either side gives
            // false.
            bool result = false;
            if (one != null && two != null)
            {
                result = one.Group == two.Group && one.Sequence == two.Sequence && one.FieldNumber == two.FieldNumber && one.Line == two.Line;
            }

            return result;
        }

        /// <summary>
        /// Focuses a query field. If it is not the accept field, auto back and the skip flag are
        /// set, so the host steps back and the query field takes the caret when it is accepted.
        /// </summary>
        public void CheckSkipField(QueryField field)
        {
            this.FocusedField = field;
            if (!IsSameField(field, _acceptField))
            {
                _isAutoBackRequired = true;
                _isSkipToQueryField = true;
            }
        }

        /// <summary>
        /// Handles function keys. Each key down refreshes the busy flag and records the focused
        /// field. F2, F3 and F7 on another field store a status and complete the current accept; on
        /// the accept field they go straight to the model. F5 queries, Alt+F7 is OK, Alt+B steps
        /// back, Escape cancels, F8 and Shift+F8 open calculators, F4 handles macros and F9 context
        /// info. Other keys go to HandleRDKeyDownEvent.
        /// </summary>
        private void KeyDownActiveControl(object sender, KeyEventArgs e)
        {
            // Copied here because key down fires before key press, so KeyPressActiveControl sees
            // the same value.
            _isActionInProgress = SunSystemsInstance.IsActionInProgress;
            if (_isActionInProgress)
            {
                Log.Debug("Ignore key down event: " + e.KeyData);                
                e.Handled = true;
                return;
            }

            Log.Debug("Do key down event: " + e.KeyData);
            Control ctrl = sender as Control;
            ScreenField field = null;
            if (ctrl != null)
            {
                field = ctrl.Tag as ScreenField;
                FocusedField = field;
                
                // Once set, auto back stays set until an accept or Alt+B clears it.
                if (!_isAutoBackRequired)
                    _isAutoBackRequired = !IsSameField(field, _acceptField);
            }

            if (e.KeyCode == Keys.F3)
            {
                if (field != null && field.FieldNumber != _acceptField.FieldNumber)
                {
                    // The stored status is sent by the next skipping completion instead of the
                    // usual one.
                    _storedStatus = '.'.ToString();
                    CompleteAccept();
                }
                else
                {
                    _screenModel.HandleSpecialMarks((byte)'.');
                }
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.F2)
            {
                if (field != null && field.FieldNumber != _acceptField.FieldNumber)
                {
                    _storedStatus = '='.ToString();
                    CompleteAccept();
                }
                else
                {
                    _screenModel.HandleSpecialMarks((byte)'=');
                }
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.F5)
            {
                if (field == null)
                {
                    _screenModel.PerformQuery(_acceptField);
                }
                else
                {
                    _screenModel.PerformQuery(field);
                }
                e.Handled = true;
                return;
            }
            // Alt+F7 is tested before plain F7 below, which would otherwise match it too.
            if (e.Alt && e.KeyCode == Keys.F7)
            {
                PerformOK();
                e.SuppressKeyPress = true; // prevent ding sound
                e.Handled = true;
                return;
            }
            if (e.Alt && e.KeyCode == Keys.B)
            {
                _screenModel.IsPerformingOk = false;
                _storedFocusField = null;
                e.SuppressKeyPress = true; // prevent ding sound
                e.Handled = true;
                FocusedField = null;
                _isAutoBackRequired = false;
                CompleteAccept("B");
                return;
            }
            if (e.KeyCode == Keys.F7)
            {
                if (field != null && field.FieldNumber != _acceptField.FieldNumber)
                {
                    _storedStatus = ':'.ToString();
                    CompleteAccept();
                }
                else
                {
                    _screenModel.HandleSpecialMarks((byte)':');
                }
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Escape)
            {
                _screenModel.Cancel();
                e.Handled = true;
                return;
            }
            // Shift+F8 is tested before plain F8 for the same reason.
            if (e.Shift && e.KeyCode == Keys.F8)
            {
                //Show Extended calculator
                CalculatorController.GetInstance().ShowCalculator(ctrl, true);
                return;
            }
            if (e.KeyCode == Keys.F8)
            {
                //Show Simple calculator
                CalculatorController.GetInstance().ShowCalculator(ctrl, false);
                return;
            }
            if (e.KeyCode == Keys.F4)
            {
                // macro facility
                if (field == null)
                {
                    _screenModel.HandleMacroRequest(0);
                }
                else
                {
                    _screenModel.HandleMacroRequest(field.Length);
                }

                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.F9)
            {
                // ContextInfo facility
                _screenModel.HandleContextInfoRequest();
                return;
            }
            HandleRDKeyDownEvent(e);
        }

        /// <summary>
        /// Keyboard handling for a large accept field; other fields are left alone. Alt or Control
        /// combinations, and Shift with navigation keys, are swallowed. Return, Down, Up, PageDown,
        /// PageUp and Delete complete with ' ', '\0', 'B', ']', '[' and 'd' and cursor -1. Left,
        /// Right and Backspace move the cursor and page at the edges, and Home and End refocus at
        /// position 1 or Length.
        /// </summary>
        private void HandleRDKeyDownEvent(KeyEventArgs e)
        {
            LargeScreenField largeField = _acceptField as LargeScreenField;
            if (largeField != null)
            {
                string value = largeField.GetValue();
                if (e.Alt || e.Control)
                {
                    e.Handled = true;
                    return;
                }
                if (e.Shift)
                {
                    if (IsDirectionKey(e.KeyCode) || (e.KeyCode == Keys.ShiftKey))
                    {
                        e.Handled = true;
                        return;
                    }
                }

                if (e.KeyCode == Keys.Return)
                {
                    _screenModel.CompleteAccept((byte)' ', value, -1);
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Down)
                {
                    _screenModel.CompleteAccept((byte)'\0', value, -1);
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Up)
                {
                    _screenModel.CompleteAccept((byte)'B', value, -1);
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.PageDown)
                {
                    _screenModel.CompleteAccept((byte)']', value, -1); // next page
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.PageUp)
                {
                    _screenModel.CompleteAccept((byte)'[', value, -1); // up page
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Left)
                {
                    // Left moves the cursor back one; reaching 0 makes DoPaging complete towards
                    // the previous page.
                    _fieldParams.Cursor = _fieldParams.Cursor - 1;
                    e.Handled = DoPaging(largeField, value);
                    return;
                }
                if (e.KeyCode == Keys.Right)
                {
                    _fieldParams.Cursor = _fieldParams.Cursor + 1;
                    e.Handled = DoPaging(largeField, value);
                    return;
                }
                if (e.KeyCode == Keys.End)
                {
                    _fieldParams.Cursor = largeField.Length;
                    e.Handled = true;
                    //* winform problem - navigate the textbox by default to the front.
                    //* the only way to force a move to the end is changing the focus.
                    largeField.Focus(_fieldParams.Cursor);
                    return;
                }
                if (e.KeyCode == Keys.Home)
                {
                    _fieldParams.Cursor = 1;
                    e.Handled = true;
                    //* winform problem - navigate the textbox by default to the front.
                    //* the only way to force a move to the end is changing the focus.
                    largeField.Focus(_fieldParams.Cursor);
                    return;
                }
                if (e.KeyCode == Keys.Delete)
                {
                    _screenModel.CompleteAccept((byte)'d', null, -1);
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Back)
                {
                    _fieldParams.Cursor = _fieldParams.Cursor - 1;
                    e.Handled = DoPaging(largeField, value);
                    return;
                }
            }
        }

        /// <summary>
        /// Clamps the cursor to 0 through Length + 1. On either edge it completes with a blank
        /// status and returns true, so the key is consumed. With Length 40, cursor 42 is clamped to
        /// 41 and pages; cursor 20 returns false.
        /// </summary>
        private bool DoPaging(LargeScreenField field, string value)
        {
            // Paging
            if (_fieldParams.Cursor < 0)
            {
                _fieldParams.Cursor = 0;
            }
            else if (_fieldParams.Cursor > field.Length + 1)
            {
                _fieldParams.Cursor = field.Length + 1;
            }

            if (_fieldParams.Cursor == 0 || _fieldParams.Cursor == field.Length + 1)
            {
                _screenModel.CompleteAccept((byte)' ', value, _fieldParams.Cursor);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the text as it will read after the key; tb must not be null. The text splits at
        /// SelectionStart into a left part, the character at the caret and a right part. For "abcd"
        /// with the caret at 2 and key 'X', overwrite gives "abXd", insert gives "abXcd" and
        /// backspace gives "acd".
        /// </summary>
        private string GetLatestValue(int keyValue, Sun4OverwritableTextBox tb)
        {
            string curValue = "";
            if (tb.SelectionStart < tb.Text.Length)
                curValue = ((char)tb.Text.Substring(tb.SelectionStart, 1)[0]).ToString();

            string leftvalue = (tb.Text.Substring(0, tb.SelectionStart));
            string rightValue = "";

            if ((tb.SelectionStart + 1) < tb.Text.Length)
                rightValue = tb.Text.Substring(tb.SelectionStart + 1, tb.Text.Length - (tb.SelectionStart + 1));

            string rtStr;
            if (keyValue == 0x08)
            {
                // delete
                if (leftvalue.Length > 0)
                {
                    rtStr = leftvalue.Substring(0, leftvalue.Length - 1) + curValue + rightValue;
                }
                else
                {
                    rtStr = curValue + rightValue;
                }
            }
            else if(tb.IsOverwriteMode)
            {
                rtStr = leftvalue + ((char)keyValue).ToString() + rightValue;
            }
            else
            {
                rtStr = leftvalue + ((char)keyValue).ToString() + curValue + rightValue;
            }

            return rtStr;
        }

        private bool IsDirectionKey(Keys key)
        {
            return key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || key == Keys.PageDown || key == Keys.PageUp || key == Keys.Home || key == Keys.End;
        }

        private bool IsInputKey(char keyChar)
        {
            return keyChar > 31 && keyChar < 127;
        }

        /// <summary>
        /// Puts a large field's cursor at the clicked character: X divided by the fixed-font
        /// character width, plus one, capped at OrignialColumnNum. X 45 with width 7 gives 45 / 7 +
        /// 1 = 7.
        /// </summary>
        private void MouseClickControl(object sender, MouseEventArgs args)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                LargeScreenField field = ctrl.Tag as LargeScreenField;
                if (field != null)
                {
                    int ind = args.X / NominalFixedCharWidth + 1; //Cursor available travel one more space

                    if (ind > OrignialColumnNum)
                    {
                        ind = OrignialColumnNum;
                    }

                    _fieldParams.Cursor = ind;
                    field.Focus(_fieldParams.Cursor);
                }
            }
        }

        /// <summary>
        /// Sends the accept field's current value with a status. A special mark is handled by the
        /// model instead, unless the status is "B". A macro resume command during a running macro
        /// is passed through trimmed. Numeric fields are validated, and a failed validation sends
        /// nothing.
        /// </summary>
        private void CompleteAccept(string status)
        {
            string str = _acceptField.GetValue();
            if (str != null && _screenModel.IsSpecialMark(str.Trim()))
            {
                byte bufIn = (byte)str.Trim()[0];
                if (status != "B" && _screenModel.HandleSpecialMarks(bufIn))
                {
                    return;
                }
            }

            if (_screenModel.MacroManager.IsMacroRunning && _screenModel.MacroManager.IsMacroResumeCommand(str.Trim()))
            {
                _screenModel.UpdateAcceptData(str.Trim(), _acceptField.Length);
                // Completion points the model at the next field number, FieldNum + 1.
                _screenModel.CompleteAccept(status, null, _acceptField.FieldNum + 1);
                return;
            }

            if (_acceptField.IsNumericalValue && !(Macro.IsResumeCommand(str)))
            {
                // ValidateNumericValue can change both the text and the status through ref.
                if (!(_screenModel.ValidateNumericValue(_acceptField, ref str, ref status)))
                {
                    return;
                }
            }

            CompleteAccept(status, str);
        }

        /// <summary>
        /// Formats the text, redraws the field, writes the text into the accept data and completes
        /// with the next field number. Null text sends nothing.
        /// </summary>
        private void CompleteAccept(string status, string text)
        {
            if (text == null)
            {
               return;
            }

            text = _acceptField.FormatRawValue(text);
            _acceptField.UpdateDisplay(text);

            // Status "\0" sends the field's raw value rather than the formatted text.
            if (status == "\0")
            {
                _screenModel.UpdateAcceptData(_acceptField.RawValue, _acceptField.Length);
            }
            else
            {
                _screenModel.UpdateAcceptData(text, _acceptField.Length);
            }

            if (_acceptField.IsConvertibleNumeric)
            {
                string newValue = _acceptField.NormalizeValue(text.Trim());
                decimal dvalue;
                // The normalized number is also sent when the text parses or normalizes to empty,
                // so a cleared number is passed on too.
                if (_acceptField.TryParseNumericalValue(text.Trim(), out dvalue) || string.IsNullOrEmpty(newValue))
                {
                    _screenModel.UpdateNumericAcceptData(newValue);
                }
            }

            _screenModel.CompleteAccept(status, null, _acceptField.FieldNum + 1);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Marks OK in progress, so later accepts are completed one after another by
        /// PerformSkippingFieldsAccept until PerformLastField reaches the group's last field. With
        /// no focused field, the accept field is focused and completed at once. With one, a pending
        /// back step goes first.
        /// </summary>
        public void PerformOK()
        {
            _screenModel.IsPerformingOk = true;
            
            this.CompleteFocusedField = false;

            if (_acceptField != null)
            {
                ScreenField lastField = _displayModel.GetLastFieldByGroupNum(_acceptField.Group);
                if (FocusedField == null)
                {
                    FocusedField = _acceptField;
                    CompleteAccept();
                    PerformLastField(lastField);
                    return;
                }
                else
                {
                    if (CheckGoBack(FocusedField))
                    {
                        this.DisplayModel.StoreFieldValue(FocusedField);
                        CompleteAccept("B");
                    }
                    else
                    {
                        this.CompleteAccept();
                        PerformLastField(lastField);
                    }
                }
                _storedFocusField = null;
            }
        }
        #endregion

        #region Field Parameters

        /// <summary>
        /// Fills the parameters from the field's Parameters object rather than its current values.
        /// It also records the field number and group, so the next matching display or accept
        /// applies the host's changes.
        /// </summary>
        public void SetupAdjustableFieldParameters(FieldScreenHandlerParameters fieldParams)
        {
           ScreenField field = _displayModel.GetField(fieldParams.FieldNumber, fieldParams.FieldLineNumber);
            if (field != null)
            {
                fieldParams.FieldLength = field.Parameters.Size;
                fieldParams.FieldType = field.Parameters.Type.ToString();
                fieldParams.Justification = field.Parameters.Justification.ToString();
                fieldParams.FieldDisplay = field.Parameters.DisplayMode.ToString();
                _adjustableFieldNum = fieldParams.FieldNumber;
                _adjustableFieldGroup = field.Group;
                fieldParams.Status = " "; //set value in accept method
            }

        }

        /// <summary>
        /// Applies changed length, type, justification and display mode to the recorded field, then
        /// clears the record and queues a layout if anything changed. A switch between display-only
        /// and input replaces the field object with one from ScreenElementFactory. The replacement
        /// carries over parameters, type, length, stored value and focus.
        /// </summary>
        private void ProcessChangedFieldParameters(FieldScreenHandlerParameters fieldParams)
        {
            if (InvokeRequired == true)
            {
                Delegate<FieldScreenHandlerParameters> handler = new Delegate<FieldScreenHandlerParameters>(this.ProcessChangedFieldParameters);
                this.Invoke(handler, fieldParams);
                return;
            }

            bool hasChanged = false;

           ScreenField field = _displayModel.GetField(_adjustableFieldNum, fieldParams.FieldLineNumber);

            if (field != null)
            {
                if (field.Length != fieldParams.FieldLength)
                {
                    if (field.ChangeLength(fieldParams.FieldLength, this))
                    {
                        hasChanged = true;
                    }
                }

                if (field.Type.ToString() != fieldParams.FieldType)
                {
                    if (field.ChangeType(fieldParams.FieldType[0], this))
                    {
                        hasChanged = true;
                    }
                }

                if (field.Justification.ToString() != fieldParams.Justification)
                {
                    if (field.ChangeJustification(fieldParams.Justification[0]))
                    {
                        hasChanged = true;
                    }
                }

                if (field.DisplayMode.ToString() != fieldParams.FieldDisplay)
                {
                    // Display modes 'D', 'T' and 'M' count as display-only.
                    bool makeDisplayField =
                        fieldParams.FieldDisplay[0] == 'D' ||
                        fieldParams.FieldDisplay[0] == 'T' ||
                        fieldParams.FieldDisplay[0] == 'M';

                    // makeInteractiveField is true when an input field becomes display-only, and
                    // makeDisplayInstead when a display field becomes an input field.
                    bool makeInteractiveField = !field.IsDisplayField && makeDisplayField;
                    bool makeDisplayInstead = field.IsDisplayField && !makeDisplayField;

                    if (makeInteractiveField || makeDisplayInstead)
                    {
                        bool preserveFocus = IsSameField(field, FocusedField);

                        // The value, and query data for a query field, are stored before the old
                        // field is removed, so a replacement can take them back.
                        if (makeInteractiveField)
                        {
                            QueryField queryField = field as QueryField;
                            if (queryField != null)
                            {
                                this.DisplayModel.StoreQueryData(queryField);
                            }
                            this.DisplayModel.StoreFieldValue(field);
                        }

                        // The old control leaves the panel and the old field leaves the model
                        // before the replacement is added at the same line.
                        this.Controls.Remove(field.Control);
                        this.DisplayModel.RemoveField(field, fieldParams.FieldLineNumber);

                        // This is the hard part. We need to take the existing
                        // residual part of the field from which the parameters
                        // were extracted and place it in a new field which
                        // has the new display type.

                        // 1. Create new parameters object.
                       FieldParameters parameters = new FieldParameters(field.Parameters.Record);
                        parameters.DisplayMode = fieldParams.FieldDisplay[0];
                        parameters.CalendarInfo = field.Parameters.CalendarInfo;
                        parameters.CheckboxInfo = field.Parameters.CheckboxInfo;
                        parameters.ComboChoices = field.Parameters.ComboChoices;
                        parameters.ComboReference = field.Parameters.ComboReference;

                        // 2. Create new field element.
                        ScreenField newField = ScreenElementFactory.CreateField(field.FieldNum, parameters, DisplayModel.Template);

                        // 3. Copy parameters, type and length.
                        newField.Parameters = field.Parameters;
                        newField.Type = field.Type;
                        newField.Length = field.Length;

                        // 4. Add new field to model.
                        this.DisplayModel.AddField(newField, fieldParams.FieldLineNumber);

                        // A field that becomes an input field gets its control at once and takes
                        // back its stored query data and value. A display-only replacement gets
                        // its control from a later display or accept call.
                        if (makeDisplayInstead)
                        {
                            if (!newField.IsControlCreated)
                            {
                                this.CreateElementControl(newField);
                                if (newField.Length > 0)
                                {
                                    newField.IsVisible = true;
                                }
                                QueueLayout();
                            }
                            QueryField queryField = newField as QueryField;
                            if (queryField != null)
                            {
                                this.DisplayModel.RestoreQueryData(queryField);
                            }
                            this.DisplayModel.RestoreFieldValue(newField);
                        }

                        if (preserveFocus)
                        {
                            this.FocusedField = newField;
                        }
                        
                        hasChanged = true;
                    }
                    else
                    {
                        // Changes within the same category only update the display mode of the
                        // existing field.
                        field.ChangeDisplayMode(fieldParams.FieldDisplay[0]);
                    }
                }

                // The record is cleared even when nothing changed, so the adjustment applies once.
                this._adjustableFieldNum = 0;
                this._adjustableFieldGroup = 0;

                if (hasChanged)
                {
                    QueueLayout();
                }
            }
        }

        #endregion

        #region Child window
        /// <summary>
        /// Adds a child window element to this panel's model and returns the new child window. Its
        /// content panel uses the same screen model and template, skips loading a screen, and has a
        /// row gap of 2 and the fixed font.
        /// </summary>
        public IScreenHandlerWindow CreateSecondaryChildWindow(Window window)
        {
            if (this.InvokeRequired == true)
            {
                RetDelegate<IScreenHandlerWindow, Window> handler = this.CreateSecondaryChildWindow;
                return (IScreenHandlerWindow)this.Invoke(handler, window);
            }
            ChildWindowElement element = new ChildWindowElement(window);
            _displayModel.AddElement(element);
            ChildWindow childWindow = element.CreateChildWindow(this);
            childWindow.ContentPanel.Initialize(_screenModel, window, _displayModel.Template);
            childWindow.ContentPanel.SetTemplate(_displayModel.Template, false);
            childWindow.ContentPanel.InterRowGap = 2;
            childWindow.ContentPanel.Font = childWindow.ContentPanel.FixedFont;
            return childWindow;
        }
        #endregion

        #region ViewReport
        public ViewReport PerformViewReport(ScreenHandlerReportParams param, ScreenHandlerData data)
        {
            if (this.InvokeRequired == true)
            {
                RetDelegate<ViewReport, ScreenHandlerReportParams, ScreenHandlerData> handler = this.PerformViewReport;
                return (ViewReport)this.Invoke(handler, param, data);
            }
            if (_viewReport == null || (param.LineNumber == 1 && param.BlockNumber == 1))
            {
                if (_viewReport != null)
                {
                    _viewReport.PerformClose();
                    this.Controls.Remove(_viewReport);
                }
                _viewReport = new ViewReport();
                // Sized before it is added, using row 5's position from the last layout.
                UpdateViewReportFormSize();
                _viewReport.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
                _viewReport.Initialize(_screenModel, param, FixedFont);
                this.Controls.Add(_viewReport);
                _viewReport.Focus();
            }
            _viewReport.InsertToQueue(param, data);
            return this._viewReport;
        }

        /// <summary>
        /// Appends report data to the instance's print buffer using the fixed font.
        /// </summary>
        public void PerformWindowsPrint(ScreenHandlerReportParams param, ScreenHandlerData data, SunSystemsInstance instance)
        {
            instance.WindowsPrint.Font = FixedFont;
            instance.WindowsPrint.AppendText(param.LineNumber, param.BlockNumber, data.Data);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateViewReportFormSize();
        }

        private void UpdateViewReportFormSize()
        {
            if (this.InvokeRequired == true)
            {
                VoidDelegate handler = this.UpdateViewReportFormSize;
                this.Invoke(handler);
                return;
            }
            // The report starts at row 5's top and fills the panel's width and the rest of its
            // height.
            if (_viewReport != null)
            {
                _viewReport.Top = _rows[5]; // 5 * rowheight + 12 - 5th rows is the bottom of continue prompt
                _viewReport.Width = this.Width;
                _viewReport.Height = this.Height - _rows[5];
            }
        }

        public ViewReport ViewReport
        {
            get
            {
                return _viewReport;
            }
            set
            {
                _viewReport = value;
            }
        }
        #endregion

        #region   Query Popup

        /// <summary>
        /// create a query popup form according to the location of the querying field
        /// </summary>
        /// <param name="queryField"></param>
        /// <param name="model"></param>
        /// <param name="windowParams"></param>
        /// <param name="data"></param>
        /// <returns></returns>        
        public QueryPopupForm CreateQueryPopup(InteractiveScreenModel model, QueryField queryField, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            if (this.InvokeRequired == true)
            {
                RetDelegate<QueryPopupForm, InteractiveScreenModel, QueryField, WindowScreenParameters, ScreenHandlerData> handler = this.CreateQueryPopup;
                return (QueryPopupForm)this.Invoke(handler, model, queryField, windowParams, data);

            }
            QueryPopupForm popup = new QueryPopupForm(model, windowParams, data, queryField);

            int locX;
            int locY;
            Point newPt;
            if (queryField != null && queryField.Control != null)
            {
                // Starts just below the field's control in its parent's coordinates; newPt is that
                // point on screen, used for the edge checks.
                locX = queryField.Control.Left;
                locY = queryField.Control.Bottom;
                newPt = new Point(locX, locY);
                newPt = queryField.Control.Parent.PointToScreen(newPt);
                // A popup that would pass the screen's right or bottom edge is aligned to the
                // field's right edge or placed above the field. Negative values are clamped to the
                // screen's left or top.
                if (newPt.X + popup.Width > Screen.PrimaryScreen.Bounds.Right)
                {
                    locX = queryField.Control.Right - popup.Width;
                }

                if (locX < 0)
                {
                    locX = Screen.PrimaryScreen.Bounds.Left;
                }
                if (newPt.Y + popup.Height > Screen.PrimaryScreen.Bounds.Bottom)
                {
                    locY = queryField.Control.Top - popup.Height;
                }

                if (locY < 0)
                {
                    locY = Screen.PrimaryScreen.Bounds.Top;
                }
            }
            else
            {
                // Without a field control the popup is centred on the panel.
                locX = (this.Width - popup.Width) / 2;
                locY = (this.Height - popup.Height) / 2;
            }

            newPt = new Point(locX, locY);
            // The final point is converted with this panel's PointToScreen before the popup is
            // shown, owned by the panel.
            newPt = this.PointToScreen(newPt);
            popup.Location = newPt;
            popup.Show(this);
            popup.BringToFront();

            return popup;
        }

        /// <summary>
        /// create a query popup form for code display style
        /// </summary>
        /// <param name="model"></param>
        /// <param name="windowParams"></param>
        /// <param name="data"></param>
        /// <returns></returns>

        public QueryStyleForm CreateQueryStyleForm(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            if (this.InvokeRequired == true)
            {
                RetDelegate<QueryStyleForm, InteractiveScreenModel, WindowScreenParameters, ScreenHandlerData> handler = this.CreateQueryStyleForm;
                return (QueryStyleForm)this.Invoke(handler, model, windowParams, data);

            }
            // Shown owned by this panel without any positioning.
            QueryStyleForm popup = new QueryStyleForm(model, windowParams, data, this);
            popup.Show(this);
            return popup;
        }

        public ScreenField AcceptField
        {
            get
            {
                return _acceptField;
            }
        }
        #endregion

        #region Sizing

        /// <summary>
        /// Average width of 'X' in the panel font, measured once over 20 characters and cached; a
        /// 140-pixel run gives 7.
        /// </summary>
        public int NominalCharWidth
        {
            get
            {
                const string testString = "XXXXXXXXXXXXXXXXXXXX";

                if (_nominalCharWidth == 0)
                {
                    Size maximumSize = new Size(int.MaxValue, int.MaxValue);
                    Size resultSize = TextRenderer.MeasureText(testString, this.Font, maximumSize, TextFormatFlags.NoPadding);
                    _nominalCharWidth = resultSize.Width / testString.Length;
                }

                return _nominalCharWidth;
            }
        }

        /// <summary>
        /// Same measurement with 'W', giving the widest common character width.
        /// </summary>
        public int NominalMaxCharWidth
        {
            get
            {
                const string testString = "WWWWWWWWWWWWWWWWWWWW";

                if (_nominalMaxCharWidth == 0)
                {
                    Size maximumSize = new Size(int.MaxValue, int.MaxValue);
                    Size resultSize = TextRenderer.MeasureText(testString, this.Font, maximumSize, TextFormatFlags.NoPadding);
                    _nominalMaxCharWidth = resultSize.Width / testString.Length;
                }

                return _nominalMaxCharWidth;
            }
        }

        /// <summary>
        /// Height that a TextBox takes with NominalFont, cached after the first read.
        /// </summary>
        public int NominalControlHeight
        {
            get
            {
                if (_nominalControlHeight == 0)
                {
                    TextBox test = new TextBox();
                    test.Font = this.NominalFont;
                    test.Text = "X";
                    _nominalControlHeight = test.Height;
                }

                return _nominalControlHeight;
            }
        }

        /// <summary>
        /// A user-preference fixed font wins and is returned without caching. Otherwise a generic
        /// monospace 8.25-point font is created once and shared by all panels through the static
        /// field.
        /// </summary>
        public Font FixedFont
        {
            get
            {
                if (_fixedFont == null)
                {
                    if (ScreenModel.SunSystemsInstance.Controller.UserPreference.NominalFixedFont != null)
                    {
                        return ScreenModel.SunSystemsInstance.Controller.UserPreference.NominalFixedFont;
                    }
                    
                    _fixedFont = new Font(FontFamily.GenericMonospace, 8.25f);
                }

                return _fixedFont;
            }
        }

        /// <summary>
        /// Same pattern as FixedFont: the preference wins, otherwise the first panel's Font is
        /// cached for all panels.
        /// </summary>
        public Font NominalFont
        {
            get
            {
                if (_nominalFont == null)
                {
                    if (ScreenModel.SunSystemsInstance.Controller.UserPreference.NominalFont != null)
                    {
                        // Overriden by the user preferences class for font values.
                        return ScreenModel.SunSystemsInstance.Controller.UserPreference.NominalFont;
                    }

                    _nominalFont = this.Font;
                }

                return _nominalFont;
            }
        }

        /// <summary>
        /// Width of 'X' in FixedFont over 20 characters, used to turn mouse X positions into cursor
        /// columns.
        /// </summary>
        public int NominalFixedCharWidth
        {
            get
            {
                const string testString = "XXXXXXXXXXXXXXXXXXXX";

                if (_nominalFixedCharWidth == 0)
                {
                    Size maximumSize = new Size(int.MaxValue, int.MaxValue);
                    Size resultSize = TextRenderer.MeasureText(testString, FixedFont, maximumSize, TextFormatFlags.NoPadding);
                    _nominalFixedCharWidth = resultSize.Width / testString.Length;
                }

                return _nominalFixedCharWidth;
            }
        }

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




        #endregion

        #region Buffering
        /// <summary>
        /// stop buffering, all fields will be displayed
        /// </summary>
        public void StopBuffering()
        {
           // After this, display calls create and show fields at once instead of buffering them.
           _isBeforeAccept = false;
        }

        /// <summary>
        /// Shows fields immediately and stops buffering
        /// </summary>
        public void ShowBackground()
        {
            // Background mode also lays out on every display, as PerformDisplay checks this flag.
            this._isShowBackground = true;
            this.StopBuffering();
        }
        #endregion

        public InteractiveScreenModel ScreenModel
        {
            get { return this._screenModel; }
        }

        public DisplayModel DisplayModel
        {
            get
            {
                return this._displayModel;
            }
        }
        #region interRowGap and interColumnGap
        /// <summary>
        /// the vertical distance of two rows(used the optimial value and allow can be adjusted by user)
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int InterRowGap
        {
            get
            {
                // Zero means unset, so the gap defaults to a fifth of NominalControlHeight (20
                // gives 4) and is then kept.
                if (this._interRowGap == 0)
                {
                    this._interRowGap = (NominalControlHeight / 5);
                }
                return this._interRowGap;
            }
            set
            {
                this._interRowGap = value;
            }
        }
        #endregion

        #region Scroll window
        /// <summary>
        /// move the shown content of window
        /// </summary>
        /// <param name="scrollParams"></param>
        public void ScrollWindow(ScrollScreenHandlerParams scrollParams)
        {
            if (this.InvokeRequired == true)
            {
                Delegate<ScrollScreenHandlerParams> handler = this.ScrollWindow;
                this.Invoke(handler, scrollParams);
                return;
            }

            // Display fields are keyed by Line, and a later field on the same line replaces an
            // earlier one.
            Dictionary<int, DisplayField> dic = new Dictionary<int, DisplayField>();
            foreach (ScreenField element in this._displayModel.GetAllFields())
            {
                DisplayField display = element as DisplayField;
                if (display != null)
                {
                    dic[display.Line] = display;
                }
            }
            int disOffset = scrollParams.NumLines;
            int endLinePos = scrollParams.LineNumber + scrollParams.Depth;
            int i = scrollParams.LineNumber;

            // Moving down copies from the bottom up, so each source line is read before it is
            // overwritten. With LineNumber 5, Depth 4 and NumLines 1, it copies 8 to 9, 7 to 8 and
            // so on down to 4 to 5.
            if (scrollParams.IsDown)
            {
                i--;
                for (int j = endLinePos - disOffset; j >= i; j--)
                {
                    DisplayField toLine, fromLine;
                    dic.TryGetValue(j + disOffset, out toLine);
                    dic.TryGetValue(j, out fromLine);
                    // A missing source or target line is skipped.
                    if (fromLine != null && toLine != null)
                    {
                        toLine.Display(0, fromLine.GetText());
                    }
                }
            }
            else
            {
                // Moving up copies from the top down for the same reason; the same numbers copy 5
                // to 4, 6 to 5, 7 to 6 and 8 to 7.
                for (int j = i; j < endLinePos; j++)
                {
                    DisplayField fromLine, toLine;
                    dic.TryGetValue(j - disOffset, out toLine);
                    dic.TryGetValue(j, out fromLine);
                    if (fromLine != null && toLine != null)
                    {
                        toLine.Display(0, fromLine.GetText());
                    }
                }
            }
        }
        #endregion

        #region Enable Screen Panel
        /// <summary>
        /// Change the status of the panel (is enable or not)
        /// </summary>
        /// <param name="isEnable">if isEnable is true, the panel is enable</param>
        public void EnbleDynamicScreenPanel(Boolean isEnable)
        {
            if (this.InvokeRequired == true)
            {
                EnbleScreenPanel handler = new EnbleScreenPanel(this.EnbleDynamicScreenPanel);
                this.Invoke(handler, isEnable);
                return;
            }
            // Acts only when the state changes; re-enabling gives focus back to the accept field.
            if (this.Enabled != isEnable)
            {
                this.Enabled = isEnable;
                if (this.Enabled && this._acceptField != null)
                {
                    this._acceptField.Focus();
                }
            }           
        }

        /// <summary>
        /// Enables or disables every field element, whatever its group.
        /// </summary>
        public void ActivateElements(bool enabled)
        {
            if (this.InvokeRequired == true)
            {
                Delegate<bool> handler = this.ActivateElements;
                this.Invoke(handler, enabled);
                return;
            }

            ICollection<ScreenElement> allElements = this.DisplayModel.GetAllElements();
            foreach (ScreenElement element in allElements)
            {
                ScreenField field = element as ScreenField;
                if (field != null)
                {
                    field.Activate(enabled);
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads the template passed to Initialize.
        /// </summary>
        public String TemplateId 
        { 
            get 
            {
                return _template.Code;
            } 
        }

        public int WindowNumber
        {
            get
            {
                return _window.WindowNr;
            }
        }

        /// <summary>
        /// The user's current field, which can differ from AcceptField; the skip, OK and back-step
        /// logic compare the two.
        /// </summary>
        public ScreenField FocusedField 
        {
            get
            {
                return _focusedField;
            }

            set
            {
                _focusedField = value;
            }
        }

        #region Designer-generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DynamicScreenPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "DynamicScreenPanel";
            this.Size = new System.Drawing.Size(548, 281);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LayoutElements);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
