/*
 * Represents one field of a fixed-grid character screen, built from its FieldParameters, and
 * creates, fills and reads the Windows Forms control that edits it. CreateControl picks a combo
 * box, check box or date control when hint data is set, a NumericControl for type '9', or a
 * TextBox otherwise, then places it on a 16-pixel grid and registers it with the panel. Text for
 * the screen goes through the RawValue setter, which cuts it to Length and formats it via
 * FormatRawValue and PaddingValue, and then through UpdateDisplay into the control; GetValue reads
 * it back and pads it by justification. Numeric parsing, formatting and range checks share one
 * NumberFormatInfo whose decimal digits ResetDecimalPlaces sets from the panel, the justification
 * code or the settings. Display uses the panel stored by CreateControl for focus bookkeeping, so
 * CreateControl must run first. LargeScreenField swaps in a fixed-pitch overwrite text box whose
 * text is kept at exactly Length characters with no formatting.
 */
#define TRACE

using System;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.App.Interface;

using LansaRio.Common.Util.Generic;

using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections.Generic;


namespace Dorveren.SunSystems.V4.UI.Model
{
    /// <summary>
    /// A screen field whose position, size and type codes come from FieldParameters; the
    /// single-character codes for display mode, justification and type decide both which control is
    /// built and how values are formatted.
    /// </summary>
    public class ScreenField : ScreenElement
    {
        /// <summary>
        /// Set by FormatRawValue when the parsed value is zero; exposed through IsZero.
        /// </summary>
        private bool _isZero = false;
        /// <summary>
        /// Holds whether this field had the panel's focus between a StoreFocusStatus and
        /// RestoreFocusStatus pair.
        /// </summary>
        private bool _isFocusedField = false;
        private bool _focusStatus = false;
        /// <summary>
        /// Holds the same number the constructor assigns to the base FieldNumber.
        /// </summary>
        public int FieldNum = 0;
       
        /// <summary>
        /// The formatted value last given through RawValue or LargeScreenField.Display;
        /// IsDefaultValue compares the control's text against it.
        /// </summary>
        protected string _rawValue = string.Empty;

        private FieldParameters _parameters;

        /// <summary>
        /// Display mode code; 'D', 'T' and 'M' mark a display-only field (see IsDisplayField).
        /// </summary>
        private char _displayMode;
        /// <summary>
        /// Justification code: 'L' and 'R' pad left or right, 'Z' zero-fills, ' ' leaves text as
        /// is, '1'-'9' fix the decimal places and 'A'-'C' select grouped formatting.
        /// </summary>
        private char _justification;
        private char _type;

        /// <summary>
        /// Pixel width of one character, chosen by SetCharWidth and multiplied by Length to size
        /// the control.
        /// </summary>
        protected int _charWidth;



        /// <summary>
        /// Panel set by CreateControl; StoreFocusStatus, RestoreFocusStatus and ResetDecimalPlaces
        /// read it.
        /// </summary>
        protected DynamicScreenPanel _panel;

        /// <summary>
        /// When ComboChoices, CheckboxInfo or CalendarInfo is non-null, HasHintControl is true and
        /// CreateControl builds a hint control instead of a text or numeric box.
        /// </summary>
        public IList<string> ComboChoices;

        private string _comboRefValue;

        public string CheckboxInfo;

        public string CalendarInfo;

        /// <summary>
        /// Characters to be trimmed before displaying controls and converting to int/decimal
        /// It always contains a Space chararacter, and an optional DECIMAL_SEPARATOR
        /// </summary>
        private char[] _trimChars;

        /// <summary>
        /// Created by the Type setter whenever the type becomes '9', so it exists for every numeric
        /// field; its NumberDecimalDigits is changed in place by ResetDecimalPlaces and then used
        /// by every parse and format call.
        /// </summary>
        private NumberFormatInfo _numberFormatInfo;

        /// <summary>
        /// Matches a single letter from C to Z in either case; ValidateNumericNumber uses it for
        /// one-character entries in 'B' justified fields.
        /// </summary>
        private Regex NUMERIC_CHAR_REGEX = new Regex("[C-Zc-z]", RegexOptions.Compiled);

        /// <summary>
        /// Copies position, size and codes from the parameters; the field starts invisible until
        /// Display gets non-blank text.
        /// </summary>
        public ScreenField(int fieldNum, FieldParameters parameters)
        {
            _parameters = parameters;
            FieldNumber = fieldNum;
            FieldNum = fieldNum;
            this.IsVisible = false;
            Start = _parameters.StartColumn;
            Length = _parameters.Size;
            Line = _parameters.Line;
            _displayMode = _parameters.DisplayMode;
            _justification = _parameters.Justification;
            // Assigned through the property rather than the field so that a numeric type '9' sets
            // up the number format at once.
            Type = _parameters.Type;
            // Keeps the starting column and line in the base class's template position fields.
            _templateStart = Start;
            _templateLine = Line;

            // Builds the trim set from the configured decimal separator, e.g. "," gives { ' ', ','
            // }; an empty or multi-character setting falls back to { ' ', '.' }.
            if (string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_SEPARATOR.ValueString))
            {
                _trimChars = new Char[] { ' ', '.' };
            }
            else
            {
                char[] ds = SunSystems4Settings.DECIMAL_SEPARATOR.ValueString.ToCharArray();
                if (ds.Length == 1)
                {
                    _trimChars = new char[] { ' ', ds[0] };
                }
                else
                {
                    _trimChars = new Char[] { ' ', '.' };
                }
            }
        }

        //-------------------------------------------------------------------
        #region ScreenField Members

        public override Control CreateControl(DynamicScreenPanel container)
        {
            // Stores the panel first because ResetDecimalPlaces, called below for numeric fields,
            // reads its FieldParameters.
            _panel = container;

            // Width in pixels is Length times the character width, e.g. 10 characters at 7 pixels
            // give 70 before margins.
            int charWidth = SetCharWidth(container);

            int size = Length * charWidth;

            Control ctl;

            // Hint controls take precedence over the numeric and text choices; CreateHintControl
            // may change size through the ref parameter.
            if (HasHintControl)
            {
                ctl = CreateHintControl(container, ref size);
            }
            else if (IsNumericalValue)
            {
                NumericControl tb = new NumericControl(this);
                tb.Font = container.NominalFont;
                ctl = tb;
                // Applies the default decimal places now that the panel is known, since the
                // panel's FieldParameters can override them.
                ResetDecimalPlaces();

                tb.MaxLength = Length;
            }
            else
            {
                TextBox ctlt = new TextBox();
                ctlt.Font = container.NominalFont;
                ctl = ctlt;

                ctlt.MaxLength = Length;
                // Keeps the text within Length bytes of the system default encoding, not Length
                // characters: it drops characters from the end until the byte count fits. For
                // instance, with Length 4 and an encoding that uses two bytes per Chinese
                // character, "ab" followed by two such characters is 6 bytes, so the last one is
                // dropped, leaving 4 bytes.
                ctlt.TextChanged += (a, b) =>
                                        {
                                            String s = ctlt.Text;
                                            byte[] ss = System.Text.Encoding.Default.GetBytes(s);
                                            int bReduceBytes = 0;
                                            int j = s.Length - 1;
                                            while (ss.Length - bReduceBytes > Length)
                                            {
                                                bReduceBytes += System.Text.Encoding.Default.GetByteCount(new char[] { s[j] });
                                                j--;
                                            }
                                            if (bReduceBytes > 0)
                                            {
                                                // Rebuilds the text from the kept leading bytes; the
                                                // caret is then moved to the end because replacing
                                                // Text resets it.
                                                ctlt.Text = System.Text.Encoding.Default.GetString(ss, 0, ss.Length - bReduceBytes);
                                                // The left arrow changes the cursor position instead of updating the field content when the chinese is displayed in the field.
                                                ctlt.Select(ctlt.Text.Length, 0);
                                            }
                                        };
                // Upper-case type 'U' wins over password type 'P'; other types keep normal casing.
                if (IsUppercase)
                {
                    ctlt.CharacterCasing = CharacterCasing.Upper;
                }
                else if (Type == 'P')
                {
                    ctlt.UseSystemPasswordChar = true;
                }
            }
            // Layout is applied after the control is built so the fixed-pitch font override in
            // InitializeControl replaces the nominal font set above.
            InitializeControl(container, ctl, size);
            Control = ctl;
            container.AddControl(this, ctl);
            return ctl;
        }

        /// <summary>
        /// Picks the character width in this order: fixed pitch, then hint controls, then short
        /// fields of 5 or fewer characters using the widest character width so short codes fit,
        /// else the nominal width.
        /// </summary>
        protected virtual int SetCharWidth(DynamicScreenPanel container)
        {
            if (Parameters.IsFixedPitch)
            {
                _charWidth = container.NominalFixedCharWidth;
            }
            else if (HasHintControl)
            {
                _charWidth = container.NominalCharWidth;
            }
            else if (Length <= 5)
            {
                _charWidth = container.NominalMaxCharWidth;
            }
            else
            {
                _charWidth = container.NominalCharWidth;
            }
            return _charWidth;
        }

        protected virtual void InitializeControl(DynamicScreenPanel container, Control control, int width)
        {
            control.Left = Start * 16;
            control.Top = Line * 16;
            // MinimumSize is set to the same size so that autosizing cannot shrink the control
            // below its field width.
            control.Width = width + control.Margin.Horizontal;
            control.Height = container.NominalControlHeight;
            control.MinimumSize = new System.Drawing.Size(control.Width, control.Height);
            control.AutoSize = false;
            // Orders tabbing by group then sequence, e.g. group 2, sequence 15 gives 20015, which
            // sorts correctly while sequences stay below 10000.
            control.TabIndex = Group * 10000 + Sequence;

            if (Parameters.IsFixedPitch)
            {
                control.Font = container.FixedFont;
            }
        }

        /// <summary>
        /// Enables or disables the control for input; display-only fields are left unchanged, and
        /// focus is saved and restored because disabling a control can move focus away.
        /// </summary>
        public override void Activate(bool active)
        {
            if (Control != null && !IsDisplayField)
            {
                StoreFocusStatus();
                Control.Enabled = active;
                RestoreFocusStatus();
            }
        }

        /// <summary>
        /// Sets the formatted raw value and shows it; blank text or a zero Length hides the control
        /// only for display-only modes, while input fields stay visible even when empty.
        /// </summary>
        public virtual void Display(int line, string text)
        {
            // Needs _panel, so CreateControl must have run before Display is called.
            StoreFocusStatus();
            RawValue = text;
            if (Control != null)
            {
                UpdateDisplay(RawValue);
                if (text.Trim().Length > 0 && Length > 0)
                {
                    IsVisible = true;
                }
                else
                {
                    if (DisplayMode == 'D' || DisplayMode == 'T' || DisplayMode == 'M')
                    {
                        // Notice: for hidden fields, the start and length are also 0, use the visible property to check if we are hidding fields or not
                        Control.Visible = false;
                        IsVisible = false;
                    }
                }
            }
            RestoreFocusStatus();
        }

        /// <summary>
        ///  Provides a hook before the normal display happens.
        ///  Allow logic to modify the "text" and/or "rawValue" values before 
        ///  the standard logic completes the screen display.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="text"></param>
        virtual public void PreDisplay(int line, string text)
        {
        }

        // Get the real value without the trimmed chars
        public virtual string GetValue()
        {
            // Pads the control text to Length for 'L' and 'R' justification, e.g. "AB" with Length
            // 5 becomes "AB   " or "   AB"; other justifications return the text unchanged.
            string result = GetControlText();
            if (Justification == 'L')
            {
                result = result.PadRight(Length);
            }
            else if (Justification == 'R')
            {
                result = result.PadLeft(Length);
            }
            return result;
        }

        /// <summary>
        /// Returns the control text, or the FieldValue of an IFieldValues control with null turned
        /// into an empty string; with no control it returns "".
        /// </summary>
        private string GetControlText()
        {
            string val = "";
            if (Control != null)
            {
                // When called from a worker thread, it re-runs itself on the control's UI thread
                // through Invoke and uses that result.
                if (Control.InvokeRequired) // run from 'Start my work' button
                {
                    RetDelegate<string> retDel = new RetDelegate<string>(GetControlText);
                    val = Control.Invoke(retDel) as string ?? "";
                }
                else
                {
                    //get value from number text boxes and converting to integers
                    if (Control is IFieldValues)
                    {
                        var ctrl = (Control as IFieldValues);
                        if (ctrl.FieldValue == null)
                        {
                            val = "";
                        }
                        else
                        {
                            val = ctrl.FieldValue;
                        }
                    }
                    else
                    {
                        val = Control.Text;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Number normalization
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string NormalizeValue(string value)
        {
            // Cuts a numeric value down to the configured decimal digits with Math.Floor and
            // returns it padded; non-numeric, ' ' justified or unparsable values come back
            // unchanged.
            decimal number;
            if (IsNumericalValue && !IsEmptyJustification && TryParseNumericalValue(value.Trim(),out number))
            {
                decimal cut; 
                // Decimal digits come from the shared format info, so the result follows the last
                // ResetDecimalPlaces call.
                double digital = _numberFormatInfo.NumberDecimalDigits;
                if (digital == 0.0f)
                {
                    number = System.Math.Floor(number);
                }
                else
                {
                    // Builds the scale factor 10^digits as a decimal, e.g. 2 digits gives 100.
                    string times = decimal.Parse(System.Math.Pow(10, digital).ToString()).ToString();
                    cut = decimal.Parse(times);
                    // With 2 digits, 12.345 becomes Floor(1234.5) / 100 = 12.34; as Floor rounds
                    // toward negative infinity, -12.345 becomes -12.35.
                    number = (System.Math.Floor(number * cut) / cut);
                }

                // The invariant culture always writes '.' as the decimal point, whatever separator
                // the settings use.
                value = number.ToString(CultureInfo.InvariantCulture);
                value = PaddingValue(value);
            }
            
            return value;
        }

        /// <summary>
        /// This function is useful to null padd the entered value of the field and fetch it.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string PaddingValue(string value)
        {

            // Null or empty values are returned unchanged; otherwise the value is fitted to Length
            // by justification and any overflow is appended again afterwards.
            if (!string.IsNullOrEmpty(value))
            {
                string _decimalSeparator;

                int actualValueLength = value.Length;
                string remainingValue = string.Empty;
                string val = string.Empty;
                // Splits off whatever is past Length, e.g. "1234567" with Length 5 keeps "12345"
                // to pad and holds "67" as the remainder.
                if (actualValueLength > Length && Length > 0)
                {
                    string sv = value;
                    val = sv.Substring(0, Length);
                    remainingValue = sv.Substring(Length, actualValueLength - Length);
                    value = val.TrimEnd();
                }
                // The separator appended for 'Z' and numeric '0' justification defaults to "."
                // unless the setting gives one.
                _decimalSeparator = ".";
                if (!string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_SEPARATOR.ValueString))
                {
                    _decimalSeparator = SunSystems4Settings.DECIMAL_SEPARATOR.ValueString;
                }

                // Zero fill then a trailing separator, e.g. "42" with Length 5 becomes "00042.".
                if (this.Justification == 'Z')
                {
                    value = value.PadLeft(this.Length, '0');
                    value = value + _decimalSeparator;
                }
                else if (this.Justification == '0')
                {

                    // Numeric input fields also get the trailing separator; display-only or
                    // non-numeric fields are only right-aligned.
                    if (IsNumericalValue && !IsDisplayField)
                    {
                        value = value.PadLeft(this.Length);
                        value = value + _decimalSeparator;
                    }
                    else
                    {
                        value = value.PadLeft(this.Length);
                    }

                }
                else
                    if (this.Justification == ' ')
                    {
                        // Blank justification keeps the text as given; when it was split, the
                        // untrimmed first Length characters are restored so that inner trailing
                        // spaces survive.
                        if (!String.IsNullOrEmpty(val))
                        {
                            value = val;
                        }
                    }
                    else if (this.Justification == 'L')
                    {
                        value = value.PadRight(this.Length);
                    }
                    else if (this.Justification == 'R')
                    {
                        value = value.PadLeft(this.Length);
                    }
                    else 
                    {
                        value = value.PadLeft(this.Length);
                    }

                // The remainder is appended after the padded part and the whole result is capped
                // at 80 characters.
                if (!string.IsNullOrEmpty(remainingValue))
                {
                    value += remainingValue;
                    if (value.Length > 80)
                    {
                        value = value.Substring(0, 80);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Pushes a value into the control, moving to the UI thread via Invoke when needed.
        /// </summary>
        public void UpdateDisplay(string value)
        {

            // For IFieldValues controls, numeric values lose trailing spaces and trailing
            // separators in _trimChars, e.g. "12." becomes "12"; other values only lose trailing
            // whitespace.
            if (Control != null)
            {
                if (Control.InvokeRequired) // run from 'Start my work' button
                {
                    Delegate<String> del = new Delegate<String>(this.UpdateDisplay);
                    Control.Invoke(del, new object[] { value });
                }
                else
                {
                    //update numeric values without leading and trailing blanks and dots
                    if (Control is IFieldValues)
                    {

                        (Control as IFieldValues).FieldValue = this.IsNumericalValue ? value.TrimEnd(_trimChars) : value.TrimEnd();
                    }
                    else
                    {
                        // Plain controls receive the text without trailing whitespace, so padding
                        // added by PaddingValue is not shown.
                        Control.Text = value.TrimEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the stored formatted value again, discarding whatever the user typed.
        /// </summary>
        public void DisplayRawValue()
        {
            UpdateDisplay(_rawValue);
        }

        /// <summary>
        /// A decimalPlaces of -1 means the decimal places are worked out again from the panel,
        /// justification and settings.
        /// </summary>
        public string FormatRawValue(string value)
        {
            return FormatRawValue(value, -1);
        }


        public string FormatRawValue(string value, int decimalPlaces)
        {
            // Updates the shared format info before parsing so both the parse and the output use
            // the same digit count.
            ResetDecimalPlaces(decimalPlaces);
            _isZero = false;
            // Only numeric fields with a numeric justification other than ' ' and 'Z' are
            // reformatted; everything else goes straight to padding.
            if (!String.IsNullOrEmpty(value) && IsNumericalValue && !IsEmptyJustification && Justification != 'Z')
            {
                decimal number;
                if (TryParseNumericalValue(value, out number))
                {
                    // A zero in an input field becomes blank unless it is 'L' or 'R' justified;
                    // e.g. "0.00" with justification '2' shows as empty. IsZero is set either way.
                    if (number == default(decimal) && !IsDisplayField)
                    {
                        if (this._justification != 'R'
                            && this._justification != 'L')
                        {
                            value = string.Empty;
                        }
                        _isZero = true;
                    }
                    else
                    {
                        // Truncates extra decimal digits first, e.g. "12.3456" with 2 digits
                        // becomes 12.34; if nothing is cut, the parsed number stays as is.
                        decimal cut;
                        if (TryTruncateDecimalByDigits(value, out cut))
                        {
                            number = cut;
                            value = number.ToString("F", this._numberFormatInfo);
                        }
                        // 'A'-'C' justification uses grouped "N" format, e.g. 1234567.5 with 2
                        // digits and a comma group separator gives "1,234,567.50"; if that is
                        // longer than Length, the ungrouped "F" form "1234567.50" is used.
                        if (IsConvertibleNumeric)
                        {
                            value = number.ToString("N", _numberFormatInfo);
                            if (value.Length > this.Length)
                            {
                                // Add decimals without thousand divider in order to fit the field
                                value = number.ToString("F", _numberFormatInfo);
                            }
                        }
                        else if (IsDecimalNumeric)
                        {
                            // '1'-'9' justification uses "F", which writes exactly the configured
                            // number of decimals without group separators.
                            value = number.ToString("F", _numberFormatInfo);
                        }
                    }
                }
            }
            value = PaddingValue(value);
            return value;
        }

        /// <summary>
        /// Truncates the decimal part of the value to the configured number of decimal digits
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool TryTruncateDecimalByDigits(string value, out decimal number)
        {
            // Returns true only when the value has a decimal separator after its first character
            // and more fractional digits than configured; it then parses the shortened text, e.g.
            // "12.3456" with 2 digits parses "12.34".
            bool status = false;
            number = new decimal();
            int separatorIndex = value.IndexOf(_numberFormatInfo.NumberDecimalSeparator);
            if (separatorIndex > 0)
            {
                string left = value.Substring(0, separatorIndex + 1);
                string right = value.Substring(separatorIndex + 1, value.Length - separatorIndex - 1);
                if (right.Length > _numberFormatInfo.NumberDecimalDigits)
                {
                    right = right.Substring(0, _numberFormatInfo.NumberDecimalDigits);
                    string valueInString = left + right;
                    status = TryParseNumericalValue(valueInString, out number);
                }
            }
            return status;
        }

      
        /// <summary>
        /// True when the last FormatRawValue call found a numeric zero.
        /// </summary>
        public bool IsZero
        {
            get { return _isZero; }
        }

        public bool IsEmptyJustification
        {
            get { return Justification == ' '; }
        }

        /// <summary>
        /// Works the decimal places out again with no explicit count.
        /// </summary>
        private void ResetDecimalPlaces()
        {
            ResetDecimalPlaces(-1);
        }

        /// <summary>
        /// An explicit count of 0 or more is used as is; a negative count is resolved in order from
        /// the panel's FieldParameters (unless it is the selection field), then a justification
        /// digit, then the settings for 'A'-'C', else 0.
        /// </summary>
        private void ResetDecimalPlaces(int decimalPlaces)
        {
            if (IsNumericalValue)
            {
                if (decimalPlaces < 0)
                {
                    decimalPlaces = 0;
                    // The panel's DecimalPlaces wins only when the panel has parameters, its field
                    // is not the selection field, and the value is not negative.
                    bool processCustomerDefinedDecimalPlaces = _panel != null
                        && _panel.FieldParameters != null && _panel.FieldParameters.FieldNumber != InteractiveScreenModel.SELECTION_FIELD_NUM
                        && _panel.FieldParameters.DecimalPlaces >= 0;
                    // For a justification digit, '3' gives 3 decimal places; '0' is not counted as
                    // a decimal justification and so gives 0.
                    if (processCustomerDefinedDecimalPlaces)
                    {
                        decimalPlaces = _panel.FieldParameters.DecimalPlaces;
                    }
                    else if (IsDecimalNumeric)
                    {
                        //['0'-'9'] for decimal justification , put a char to justification
                        decimalPlaces = _justification - '0';
                    }
                    else if (IsConvertibleNumeric)
                    {
                        // ['A'-'C'] , put char to justification.
                        if ("SB".Equals(SunSystems4Settings.CURRENT_SYSTEM.ValueString))
                        {
                            // For the "SB" system an empty setting uses the current culture's
                            // default digits and an unparsable one uses 5; other systems read
                            // DECIMAL_PLACES and use 2 when it cannot be parsed.
                            if (string.IsNullOrEmpty(SunSystems4Settings.SB_DECIMAL_PLACES.ValueString))
                            {
                                decimalPlaces = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits;
                            }
                            else if (!int.TryParse(SunSystems4Settings.SB_DECIMAL_PLACES.ValueString, out decimalPlaces))
                            {
                                // default and error value is 5.
                                decimalPlaces = 5;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_PLACES.ValueString))
                            {
                                decimalPlaces = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits;
                            }
                            else if (!int.TryParse(SunSystems4Settings.DECIMAL_PLACES.ValueString, out decimalPlaces))
                            {
                                // default and error value is 2.
                                decimalPlaces = 2;
                            }
                        }
                    }

                }
                // Writes the result into the shared format info, which every later parse and
                // format uses.
                if (_numberFormatInfo != null)
                {
                    _numberFormatInfo.NumberDecimalDigits = decimalPlaces;
                }
            }
        }

        /// <summary>
        /// Accepts a leading sign, decimal point and group separators in the configured style,
        /// after trimming spaces; exponents and trailing signs fail to parse.
        /// </summary>
        public bool TryParseNumericalValue(string value, out decimal number)
        {
            return decimal.TryParse(value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, _numberFormatInfo, out number);
        }

        /// <summary>
        /// Moves focus to the control, records it as the panel's focused field and selects all text
        /// in a TextBox; the column is not used here.
        /// </summary>
        public virtual void Focus(int column)
        {
            if (Control != null)
            {
                Control.Focus();

                // Added to ensure that an attempt to validate text data will
                // be carried out at the right time
                if (_panel != null)
                {
                    _panel.FocusedField = this;
                }

                TextBox textField = Control as TextBox;
                if (textField != null)
                {
                    textField.SelectAll();
                }
            }
        }
        public void Focus()
        {
            Focus(0);
        }

        /// <summary>
        /// Rebuilds the control when the type code actually changes; returns false and does nothing
        /// else when it is the same.
        /// </summary>
        public bool ChangeType(char newType, DynamicScreenPanel container)
        {
            Console.Out.WriteLine("Type tweaked from {0} to {1}", this.Type, newType);
            if (newType != this.Type)
            {
                // Setting Type to '9' creates the numeric format info again before the new control
                // is built.
                this.Type = newType;
                // Layout is suspended so that removing and re-adding the control causes only one
                // layout pass.
                container.SuspendLayout();
                RestoreFocusStatus();
                if (Control != null)
                {
                    container.Controls.Remove(Control);
                }
                CreateControl(container);
                RestoreFocusStatus();
                container.ResumeLayout();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resizes the existing control to the new Length and updates its MaxLength; Length changes
        /// even when no control exists, and the return value tells whether one did.
        /// </summary>
        public virtual bool ChangeLength(int newLength, DynamicScreenPanel container)
        {
            Length = newLength;
            int charWidth = SetCharWidth(container);
            if (IsControlCreated)
            {
                // The new width is Length times the character width plus margins, e.g. 8
                // characters at 7 pixels with a 6-pixel margin give 62.
                int size = Length * charWidth + Control.Margin.Horizontal;
                int height = Control.Height;
                Control.MinimumSize = new System.Drawing.Size(size, height);
                Control.Width = size;
                if (IsNumericalValue)
                {
                    var numericControl = Control as NumericControl;
                    if (numericControl != null)
                    {
                        numericControl.MaxLength = newLength;
                    }
                }
                else
                {
                    var textControl = Control as TextBox;
                    if (textControl != null)
                    {
                        textControl.MaxLength = newLength;
                    }
                }
            }
            return IsControlCreated;
        }

        /// <summary>
        /// Changes only the stored display mode; the control is not rebuilt and the return value is
        /// always true.
        /// </summary>
        public bool ChangeDisplayMode(char newMode)
        {
            Console.Out.WriteLine("Display changed entry mode from {0} to {1}", this.DisplayMode, newMode);
            this.DisplayMode = newMode;
            return true;
        }

        /// <summary>
        /// Stores the new justification and resets the decimal places from it; the return value is
        /// always false.
        /// </summary>
        public bool ChangeJustification(char newMode)
        {

            _justification = newMode;

            // Screens which are redisplayed would lose formatting, so always reset the formatting
            // In future values might need to be displayed with formatting turned off.
            //
            ResetDecimalPlaces();
            return false;
        }

        #endregion

        //-------------------------------------------------------------------

        #region ?? ScreenField Members

        public int StartColumn
        {
            get { return _parameters.StartColumn; }
        }

        public char Justification
        {
            get { return _justification; }
        }

        /// <summary>
        /// Setting the type to '9' creates a new number format info from the current culture and
        /// settings, which also resets its decimal digits to 0.
        /// </summary>
        public char Type
        {
            get { return _type; }
            set { _type = value; if (IsNumericalValue) InitializeNumberFormatInfo(); }
        }

        public char DisplayMode
        {
            get { return _displayMode; }
            set { _displayMode = value; }
        }

        public char Overlay
        {
            get { return _parameters.Overlay; }
        }

        public int Group
        {
            get { return _parameters.Group; }
        }

        public int Sequence
        {
            get { return _parameters.Sequence; }
        }

        public virtual bool IsControlCreated
        {
            get
            {
                return Control != null;
            }
        }

        /// <summary>
        /// Modes 'D', 'T' and 'M' are display-only: Activate skips them and FormatRawValue keeps
        /// their zeros visible.
        /// </summary>
        public bool IsDisplayField
        {
            get { return DisplayMode == 'D' || DisplayMode == 'T' || DisplayMode == 'M'; }
        }

        public bool IsQueryable
        {
            get { return Overlay == '&'; }
        }

        public bool IsUppercase
        {
            get { return Type == 'U'; }
        }

        public bool IsNumericalValue
        {
            get { return Type == '9'; }
        }

        /// <summary>
        /// Justification 'A', 'B' or 'C' selects grouped formatting with decimal places from the
        /// settings.
        /// </summary>
        public bool IsConvertibleNumeric
        {
            get { return _justification == 'A' || _justification == 'B' || _justification == 'C'; }
        }

        /// <summary>
        /// Only '1' to '9' count here; '0' has its own padding rule in PaddingValue.
        /// </summary>
        public bool IsDecimalNumeric
        {
            get { return '0' < _justification && _justification <= '9'; }
        }

        /// <summary>
        /// The field parameters defining the field.
        /// </summary>
        public FieldParameters Parameters
        {
            get { return _parameters; }
            set
            {
                _parameters = value;
            }
        }

        /// <summary>
        /// Starts from a writable copy of the current culture's number format, then applies the
        /// configured decimal and group separators; decimal digits start at 0 until
        /// ResetDecimalPlaces sets them.
        /// </summary>
        private void InitializeNumberFormatInfo()
        {
            CultureInfo cultureInfo = new CultureInfo(CultureInfo.CurrentCulture.Name);
            _numberFormatInfo = cultureInfo.NumberFormat;
            _numberFormatInfo.NumberDecimalDigits = 0;
            if (!string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_SEPARATOR.ValueString))
            {
                _numberFormatInfo.NumberDecimalSeparator = SunSystems4Settings.DECIMAL_SEPARATOR.ValueString;
            }
            if (!string.IsNullOrEmpty(SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString))
            {
                NumericFormatter.ConvertNumberGroupSeparator(ref _numberFormatInfo, SunSystems4Settings.THOUDSAND_SEPARATOR.ValueString);
            }
        }

        /// <summary>
        /// Checks if the field's control still shows the raw value of the field.
        /// </summary>
        public virtual bool IsDefaultValue
        {
            // For numeric fields the values are compared as numbers, so "12.50" and "12.5" match,
            // and an empty control matches a raw zero; if both are zero and the control is not
            // empty, the result stays false. Non-numeric raw values are compared as text.
            get
            {
                bool result = false;
                if (Control is IFieldValues && this.RawValue != null && (Control as IFieldValues).FieldValue != null)
                {
                    String cv = (Control as IFieldValues).FieldValue;

                    if (this.IsNumericalValue)
                    {
                        decimal rv;
                        // This decimal.TryParse overload uses the current culture, not the field's
                        // configured separators.
                        if (decimal.TryParse(this.RawValue, out rv)) // Only check if the data is numeric
                            if (string.IsNullOrEmpty(cv))
                                result = rv - 0 == 0;
                            else
                            {
                                decimal cvv;
                                if (decimal.TryParse(cv, out cvv) &&
                                    !(cvv - 0 == 0 && rv - 0 == 0)
                                    )
                                    result = rv - cvv == 0;
                            }
                        else
                            result = cv.Equals(this.RawValue);
                    }
                    else
                        result = cv.Equals(this.RawValue);
                }
                else if (Control != null)
                {
                    // Controls without IFieldValues are compared by their Text; with no control
                    // the result is false.
                    result = Control.Text.Equals(this.RawValue);
                }
                return result;
            }
        }

        /// <summary>
        /// Checks an entry for a numeric field; msgId is 0 when valid, 5 for unparsable or negative
        /// input, 4 for too many integer digits, and -1 for a single transaction letter.
        /// </summary>
        public bool ValidateNumericNumber(String value, out int msgId)
        {
            msgId = 0;
            // In 'B' justified fields one letter is handled apart: "A" or "B" is rejected with 5,
            // and C to Z with -1; both clear the control.
            if (value.Length == 1 && this.Justification == 'B')
            {

                if (String.IsNullOrEmpty(value)
                    || value.Equals("A", StringComparison.InvariantCultureIgnoreCase)
                    || value.Equals("B", StringComparison.InvariantCultureIgnoreCase))
                {
                    msgId = 5;
                    SetText("");
                    return false;
                }
                if (IsTransactionChar(value))
                {
                    msgId = -1;
                    SetText("");
                    return false;
                }
            }
            // Exit if value empty
            if (!String.IsNullOrEmpty(value))
            {
                decimal number;
                double doubleValue = 0;
                // Trailing spaces and separators are stripped before parsing, so "12." is accepted
                // as 12.
                if (!TryParseNumericalValue(value.TrimEnd(_trimChars), out number))
                {
                    // If the decimal parse fails, a double parse is tried without exponents; if
                    // that also fails, the entry is rejected and the control text is selected so
                    // the user can retype it.
                    if (value.IndexOf('e') >= 0 || value.IndexOf('E') >= 0 // Exponential double is not valid
                        || !double.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, _numberFormatInfo, out doubleValue))
                    {
                        msgId = 5;
                        var numericControl = Control as NumericControl;
                        if (numericControl != null)
                        {
                            var l = numericControl.Text.Length;
                            numericControl.SelectText(0, l);
                        }
                        var qc = Control as QueriableEntryControl;
                        if (qc != null)
                        {
                            qc.SelectAll();
                        }
                        return false;
                    }
                }

                // check if this fields is fixed length or the decimal places is defined
                if (this._numberFormatInfo.NumberDecimalDigits >= 0)
                {
                    // Counts integer digits that fit, e.g. Length 7 with 2 decimals: one position
                    // for the separator leaves 6, of which 4 are integer digits.
                    int digits = Length;
                    // if the decimal places > 0, reduce the .
                    if (_numberFormatInfo.NumberDecimalDigits > 0)
                    {
                        digits--;
                    }

                    int integerDigits = digits - _numberFormatInfo.NumberDecimalDigits;
                    // From 28 integer digits on, the table has no entry, so the double value is
                    // compared with 10^n instead; msgId stays 0 in that case.
                    if (integerDigits >= _powersOf10.Length)
                    {
                        double tenPow = Math.Pow(10, (double)integerDigits);
                        if (doubleValue > tenPow)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Negative numbers are rejected with message 5 in this range check.
                        if (number < 0)
                        {
                            msgId = 5;
                            return false;
                        }
                        // With 4 integer digits the limit is 10000, so 9999.99 passes and 10000
                        // gives message 4.
                        decimal tenPow = _powersOf10[integerDigits];
                        if (number >= tenPow)
                        {
                            msgId = 4;
                            return false;
                        }
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// True when the text contains a letter from C to Z in either case.
        /// </summary>
        public bool IsTransactionChar(string character)
        {
            // Find slot other than C, D...
            Match m = NUMERIC_CHAR_REGEX.Match(character);

            return m.Success;


        }
        /// <summary>
        /// Entry i holds 10^i for i from 0 to 27, so the range check can compare decimals without
        /// using doubles.
        /// </summary>
        private static decimal[] _powersOf10 = new decimal[]
        {
1m,
10m,
100m,
1000m,
10000m,
100000m,
1000000m,
10000000m,
100000000m,
1000000000m,
10000000000m,
100000000000m,
1000000000000m,
10000000000000m,
100000000000000m,
1000000000000000m,
10000000000000000m,
100000000000000000m,
1000000000000000000m,
10000000000000000000m,
100000000000000000000m,
1000000000000000000000m,
10000000000000000000000m,
100000000000000000000000m,
1000000000000000000000000m,
10000000000000000000000000m,
100000000000000000000000000m,
1000000000000000000000000000m
        };


        #endregion

        /// <summary>
        /// Records whether the panel currently has this field focused; needs _panel to be set.
        /// </summary>
        protected override void StoreFocusStatus()
        {
            _isFocusedField = _panel.IsSameField(this, _panel.FocusedField);
        }

        /// <summary>
        /// Gives the focus record back to the panel if this field had it, then clears the flag so
        /// the next pair starts fresh.
        /// </summary>
        protected override void RestoreFocusStatus()
        {
            if (_isFocusedField)
            {
                _panel.FocusedField = this;
            }
            _isFocusedField = false;
        }

        public string ComboReferenceValue
        {
            get { return _comboRefValue; }
            set { _comboRefValue = value; }
        }

        /// <summary>
        /// True when any hint data is set; CreateHintControl checks the combo choices first, then
        /// the check box, then the calendar.
        /// </summary>
        protected bool HasHintControl
        {
            get { return ComboChoices != null || CalendarInfo != null || CheckboxInfo != null; }
        }

        /// <summary>
        /// Builds the hint control and adjusts width: the combo box reports its own width, the
        /// check box takes the given width and the date control adds its popup button width.
        /// </summary>
        protected Control CreateHintControl(DynamicScreenPanel container, ref int width)
        {
            Control ctl = null;

            if (ComboChoices != null)
            {
                // The combo box gets the template, window and field numbers, the reference value
                // and Length, and is filled from ComboChoices.
                var combo = new ChoiceComboBox(container.TemplateId, container.WindowNumber, this.FieldNumber, this.ComboReferenceValue, Length);
                combo.Font = container.FixedFont;
                combo.AddChoices(ComboChoices);
                width = combo.Width;
                ctl = combo;
            }
            else if (CheckboxInfo != null)
            {
                ctl = new ChoiceCheckBox(CheckboxInfo, container.TemplateId, container.WindowNumber, this.FieldNumber)
                {
                    Font = container.NominalFont,
                    Width = width
                };
            }
            else if (CalendarInfo != null)
            {
                // The date pattern and separator from the settings are applied to copies of both
                // the current culture and the current UI culture, which are passed to the date
                // control.
                string dateFormat = SunSystems4Settings.DB_DATE_FORMAT.ValueString;
                string dateSeparator = SunSystems4Settings.CURRENT_DATE.ValueString;

                CultureInfo currentUiCultureInfo = new CultureInfo(CultureInfo.CurrentUICulture.Name);
                currentUiCultureInfo.DateTimeFormat.ShortDatePattern = dateFormat;
                currentUiCultureInfo.DateTimeFormat.DateSeparator = SunSystems4Settings.DATE_SEPARATOR.ValueString;

                var dec = new DateEntryControl(
                    new CultureInfo(CultureInfo.CurrentCulture.Name)
                        {
                            DateTimeFormat =
                                {
                                    ShortDatePattern = dateFormat,
                                    DateSeparator = SunSystems4Settings.DATE_SEPARATOR.ValueString
                                }
                        },
                        currentUiCultureInfo,
                        dateSeparator)
                {
                    Font = container.NominalFont
                };

                // An empty date format setting shows the default caption; otherwise the
                // CalendarInfo text is used as the popup text.
                if (string.IsNullOrEmpty(dateFormat))
                {
                    dec.PopupText = Messages.DateEntryControl_Default_Caption;
                }
                else
                {
                    dec.PopupText = CalendarInfo;
                }
                width = width + dec.PopupButtonWidth;
                ctl = dec;
            }

            return ctl;
        }

        /// <summary>
        /// Setting the value cuts it to Length, formats it and trims trailing spaces, so padding
        /// added on the right is dropped while left padding stays.
        /// </summary>
        public string RawValue
        {
            get { return _rawValue; }
            set
            {
                string v = value;
                // Cutting happens before formatting, e.g. Length 5 turns "123456" into "12345"
                // before FormatRawValue sees it.
                if (v.Length > Length)
                    v = v.Substring(0, Length).TrimEnd();
                _rawValue = FormatRawValue(v.TrimEnd()).TrimEnd();
            }
        }

    }

    /// <summary>
    /// A field shown in a fixed-pitch overwrite text box, with text kept at exactly Length
    /// characters and no numeric formatting or focus bookkeeping in Display.
    /// </summary>
    public class LargeScreenField : ScreenField
    {

        public LargeScreenField(int fieldNum, FieldParameters parameters)
            : base(fieldNum, parameters)
        {
        }

        /// <summary>
        /// Always uses the fixed-pitch width and font, with no hint or numeric control; MinimumSize
        /// fixes only the width.
        /// </summary>
        public override Control CreateControl(DynamicScreenPanel container)
        {

            _panel = container;
            int charWidth = container.NominalFixedCharWidth;

            int size = Length * charWidth;
            _charWidth = charWidth;

            Control ctl = new Sun4OverwritableTextBox() { Font = container.FixedFont };

            ctl.Left = Start * 16;
            ctl.Top = Line * 16;
            ctl.Width = size + ctl.Margin.Horizontal;
            ctl.MinimumSize = new System.Drawing.Size(ctl.Width, 0);
            ctl.AutoSize = false;
            ctl.TabIndex = Group * 10000 + Sequence;
            Control = ctl;

            container.AddControl(this, ctl);
            return ctl;
        }

        /// <summary>
        /// Pads with spaces or cuts to exactly Length, e.g. Length 5 turns "AB" into "AB   ", and
        /// stores the result directly, without the formatting done by the RawValue setter.
        /// </summary>
        public override void Display(int line, string text)
        {
            if (text.Length > Length)
            {
                text = text.Substring(0, Length);
            }
            else if (text.Length < Length)
            {
                text = text.PadRight(Length, ' ');
            }

            _rawValue = text;

            if (Control != null)
            {
                Control.Text = text;
            }
        }

        // Get the real value without the trimmed blanks
        public override string GetValue()
        {
            // Reads Text directly, so the control must exist, and pads it on the right to Length.
            string result = this.Control.Text;
            result = result.PadRight(Length);
            return result;
        }

        public static int DEFAULT_PAGE_SIZE = 80;

        /// <summary>
        /// The column is 1-based: 0 and 1 both put the caret at the start and column 4 puts it
        /// before the fourth character.
        /// </summary>
        public override void Focus(int column)
        {
            if (Control != null)
            {

                Sun4OverwritableTextBox ctl = Control as Sun4OverwritableTextBox;

                if (ctl != null)
                {
                    ctl.Focus();

                    // Added to ensure that an attempt to validate text data will
                    // be carried out at the right time
                    if (_panel != null)
                    {
                        _panel.FocusedField = this;
                    }

                    if (column == 0)
                    {
                        ctl.Select(0, 0);
                    }
                    else
                    {
                        ctl.Select(column - 1, 0);
                    }
                    // In overwrite mode one character is selected so that the next key typed
                    // replaces it.
                    if (ctl.IsOverwriteMode && ctl.SelectionLength != 1)
                    {
                        ctl.SelectionLength = 1;
                    }
                }
            }
        }
    }
}
