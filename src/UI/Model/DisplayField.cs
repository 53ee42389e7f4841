/*
 * Shows a screen field either through a hint control, where most members defer to the base class,
 * or, with no hint control, as plain text that the field paints itself. In painted mode Display
 * stores one string per screen row in _lines and queues a layout. The layout reads
 * GetElementWidth, GetElementHeight and AdjustRowHeights, and PaintSelf splits each stored row
 * into runs and draws them with GDI+. CreateControl must run first, since it records the panel and
 * the encoding that the width and paint code use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI.Model
{
    public class DisplayField : ScreenField
    {
        /// <summary>
        /// Entry i holds the text for screen row Line + i. A null entry means nothing was displayed
        /// on that row, and such rows are skipped when heights are adjusted and when painting.
        /// </summary>
        private List<String> _lines = new List<String>(1);

        /// <summary>
        /// Column positions and widths are counted in bytes of this encoding, not in characters.
        /// </summary>
        private Encoding _encoding;

        public DisplayField(int fieldNum, FieldParameters parameters) : base(fieldNum, parameters) { }

        public override Control CreateControl(DynamicScreenPanel container)
        {
            if (HasHintControl)
            {
                // The hint control is sized to Length characters at the nominal width;
                // CreateHintControl may change w through ref before the control is laid out.
                int charWidth = SetCharWidth(container);
                int w = Length * charWidth;
                Control control = CreateHintControl(container, ref w);
                control.Enabled = false;
                InitializeControl(container, control, w);
                Control = control;
                container.AddControl(this, control);
                return control;
            }
            else
            {
                // Painted mode creates no control: only the panel and its instance's encoding are
                // kept, and null is returned.
                _panel = container;
                if (_panel != null)
                {
                    _encoding = _panel.ScreenModel.SunSystemsInstance.Encoding;
                }
                SetCharWidth(container);
                return null;
            }
        }

        public override Boolean IsControlCreated
        {
            get
            {
                if (HasHintControl)
                {
                    return base.IsControlCreated;
                }
                else
                {
                    // In painted mode the field counts as created once CreateControl has received
                    // a non-null panel.
                    return _panel != null;
                }
            }
        }

        protected override int SetCharWidth(DynamicScreenPanel container)
        {
            if (HasHintControl)
            {
                _charWidth = container.NominalCharWidth;
            }
            else
            {
                // Painted text uses the fixed-pitch width when the overlay is 'M'; hint controls
                // always use the nominal width.
                _charWidth = Parameters.IsFixedPitch ? container.NominalFixedCharWidth : container.NominalCharWidth;
            }
            return _charWidth;
        }

        public override int GetElementWidth()
        {
            if (HasHintControl)
            {
                return base.GetElementWidth();
            }
            else
            {
                // Width is the byte length of the longest line times the char width, plus 6
                // pixels. For example, "ABC" at 7 pixels gives 3 * 7 + 6 = 27; empty text gives
                // just 6.
                string text = GetText();
                if (String.IsNullOrEmpty(text))
                {
                    return 6;
                }
                byte[] bytes = _encoding.GetBytes(text);
                return (bytes.Length * _charWidth) + 6; 
            }
        }

        public override int GetElementHeight()
        {
            if (HasHintControl)
            {
                    return base.GetElementHeight();
            }
            else
            {
                // Height is one line of the panel's fixed or normal font; it is 0 before a panel
                // is set or when Length is 0.
                if (_panel != null)
                {
                    if (Length == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        if (Parameters.IsFixedPitch)
                        {
                            return _panel.FixedFont.Height;
                        }
                        else
                        {
                            return _panel.Font.Height;
                        }
                    }

                }
                else
                {
                    return 0;
                }
            }
        }

        public override void AdjustRowHeights(IList<int> rows)
        {
            if (HasHintControl)
            {
                base.AdjustRowHeights(rows);
            }
            else
            {
                // Each row that holds a non-null line is raised to at least this field's height;
                // rows must have an entry up to Line + _lines.Count - 1.
                int height = GetElementHeight();

                for (int i = 0; i < _lines.Count; i++)
                {
                    if (_lines[i] != null)
                    {
                        int l = Line + i;
                        if (height > rows[l]) rows[l] = height;
                    }
                }                
            }
        }

        public override void PaintSelf(Graphics graphics, DynamicScreenPanel panel)
        {
            if (IsVisible && !HasHintControl && _panel != null)
            {
                for (int i = 0; i < _lines.Count; i++)
                {
                    // Rows whose position is not above 0 are not painted.
                    float y = _panel.GetRowPosition(Line + i);
                    if (y > 0)
                    {
                        string s = _lines[i];
                        if (s != null)
                        {
                            IDictionary<int, string> values = ParseValues(s, _encoding);
                            DoPaint(values, y, graphics);
                        }
                    }
                }
            }
        }

        private void DoPaint(IDictionary<int, string> values, float y, Graphics graphics)
        {
            float x = ControlLocation.X;
            Font font = Parameters.IsFixedPitch ? _panel.FixedFont : _panel.NominalFont;
            Brush brush = SystemBrushes.WindowText;
            // A one-pixel nudge added to left-aligned runs, except a proportional run at position
            // 0.
            int fixPosNum = 1;
            // Drawing coordinates are panel coordinates shifted back by the current scroll
            // offsets.
            x -= _panel.HorizontalScroll.Value;
            y -= _panel.VerticalScroll.Value;

            // right alignment
            if (Type == '9' || Justification == 'R')
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Far;
                // Starts at the right edge of the field. With StringAlignment.Far each run is
                // drawn ending at screenX, and the runs are walked from right to left.
                float screenX = Length * _charWidth + x;
                int[] keys = new int[values.Count];
                values.Keys.CopyTo(keys, 0);
                for (int i = keys.Length - 1; i >= 0; i--)
                {
                    int pos = keys[i];
                    if (i + 1 < keys.Length)
                    {
                        int next = keys[i + 1];
                        // keys[i + 1] is taken as the run to the right, matching the ascending
                        // order in which ParseValues adds positions. screenX moves left by
                        // ScaleWidth times next - pos plus this run's length; e.g. runs at 0
                        // ("AB") and 10 give 10 - 0 + 2 = 12 steps.
                        int chrs = next - pos + values[pos].Length;
                        // A very sick hack follows.  Due to rounding errors - caused by GDI+ implementation
                        // apparently - the text displayed on the .NET client would shift progressively if we 
                        // always calculated the next character position relative to the first (screenX).  So
                        // what we do here is to use the character position relative to the previous character
                        // that we displayed.  I hope the reader's stomach is OK befor hurling his/her more 
                        // considered unpleasantries for this inelegent little fix.
                        screenX -= _panel.ScaleWidth * chrs;
                    }
                    graphics.DrawString(values[pos], font, brush, screenX, y, format);
                }
            }
            else // left alignment
            {
                foreach (int pos in values.Keys)
                {
                    float screenX;
                    if (Parameters.IsFixedPitch)
                    {
                        // Fixed pitch: the offset is the measured width of pos spaces in this
                        // font, plus the one-pixel nudge.
                        screenX = GetSpaceWidth(graphics, pos, font) + x;
                        graphics.DrawString(values[pos], font, brush, screenX + fixPosNum, y);
                    }
                    else
                    {
                        // Proportional: pos character widths plus ScaleWidth per position and the
                        // nudge, e.g. pos 4 with 7-pixel chars gives x + 28 + 4 * ScaleWidth + 1.
                        screenX = pos * _charWidth + x;
                        if (pos != 0)
                        {
                            screenX += _panel.ScaleWidth * pos + fixPosNum;
                        }
                        graphics.DrawString(values[pos], font, brush, screenX, y);
                    }
                }
            }
        }

        /// <summary>
        /// Splits a line into runs separated by two consecutive spaces, keys each run by the byte
        /// offset where it starts, and trims its spaces. E.g. "A   B" gives "A" at 0; the third
        /// space then opens the final run, which is moved on one byte so "B" is keyed at 4 rather
        /// than 3.
        /// </summary>
        private static IDictionary<int, string> ParseValues(string value, Encoding encoding)
        {
            IDictionary<int, string> result = new Dictionary<int, string>();

            int numSpaces = 0;
            int strFrom = 0;

            byte[] bytes = encoding.GetBytes(value);
            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] == ' ')
                {
                    numSpaces++;
                    if (numSpaces == 2)
                    {
                        // Two spaces right at the start of a run produce no entry; only the start
                        // offset moves on.
                        if (i > strFrom + 1)
                        {
                            if (bytes[strFrom] == ' ')
                            {
                                strFrom++;
                            }                            
                            result[strFrom] = encoding.GetString(bytes, strFrom, i - strFrom).Trim();
                        }
                        strFrom = i + 1;
                        numSpaces = 0;
                    }
                }
                else
                {
                    numSpaces = 0;
                }
            }

            // Text after the last double space forms the final run, which is kept only if it is
            // not blank.
            if (strFrom < bytes.Length)
            {
                string last = encoding.GetString(bytes, strFrom, bytes.Length - strFrom).Trim();
                if (!String.IsNullOrEmpty(last))
                {
                    if (bytes[strFrom] == ' ')
                    {
                        strFrom++;
                    }
                    result[strFrom] = last;
                }
            }

            return result;
        }

        private float GetSpaceWidth(Graphics graphics, int spaceNum, Font font)
        {
            string space = new String(' ', spaceNum);
            StringFormat format = new StringFormat(StringFormat.GenericDefault);
            // MeasureString leaves out trailing spaces without this flag, so a string made only of
            // spaces would not measure its real width.
            format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
            return graphics.MeasureString(space, font, Int32.MaxValue, format).Width;
        }

        public override void Display(int line, string text)
        {         
            if (HasHintControl)
            {
                // Hint mode: the text is cut to Length and trailing white space is removed (an
                // empty char array trims white space) before it is formatted into the control. A
                // null text, or a control without IFieldValues, changes nothing.
                if(text != null && text.Length > Length)
                {
                    text = text.Substring(0, Length).TrimEnd(new char[0]);
                }
                if(Control != null)
                {
                    IFieldValues declineHintControl = Control as IFieldValues;
                    if (declineHintControl != null && text != null)
                    {
                        declineHintControl.FieldValue = FormatRawValue(text.TrimEnd(new char[0]));
                        return;
                    }
                }                
            }
            else
            {
                if (text != null && text.Length > Length)
                {
                    text = text.Substring(0, Length);
                }
                // Pads with null rows so that index line exists; rows skipped over stay null and
                // are not painted.
                while (line >= _lines.Count)
                {
                    _lines.Add(null);
                }
                _lines[line] = text;
                // A layout is queued only once a panel is set; before that the text is only
                // stored.
                if (_panel != null)
                {
                    _panel.QueueLayout();
                }
            }
        }

        public override void PreDisplay(int line, string text)
        {
            Display(line, text);            
        }

        /// <summary>
        /// Returns the longest non-empty line by character count, the first one on ties; it is
        /// always empty in hint mode.
        /// </summary>
        public String GetText()
        {
            string text = String.Empty;
            if (!HasHintControl && _lines.Count > 0)
            {                
                foreach (string s in _lines)
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        if (s.Length > text.Length)
                        {
                            text = s;
                        }
                    }
                }
            }
            return text;
        }

        public List<String> Lines
        {
            get
            {
                // Returns the list itself, so changes made through it show up in later layout and
                // painting.
                return _lines;
            }
        }

        public override Boolean ChangeLength(int newLength, DynamicScreenPanel container)
        {
            if (HasHintControl)
            {
                return base.ChangeLength(newLength, container);
            }
            else
            {
                // Painted mode has no control to resize: only Length changes, which caps text
                // stored by later Display calls, and the result reports whether CreateControl has
                // run.
                Length = newLength;
                return IsControlCreated;
            }
        }

        protected override void StoreFocusStatus()
        {            
        }

        protected override void RestoreFocusStatus()
        {
        }
    }
}
