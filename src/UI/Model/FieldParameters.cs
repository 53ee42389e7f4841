/*
 * Parses one fixed-width field definition record into the position, size, kind and display
 * settings of a screen field. The constructor reads everything from the record. Combo, checkbox
 * and calendar details and the combo reference are set afterwards through properties, and Line,
 * StartColumn, DisplayMode and Sequence can be changed later without touching the stored record.
 */
using System;
using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.UI.Model
{
    public class FieldParameters
    {
        private string _record;
        private int _size;
        private int _line;
        private int _col;
        private char _type;
        private char _justification;
        private char _displayMode;
        private char _overlay;
        private int _group;      
        private int _sequence;
        private IList<string> _comboChoices;
        private string _checkboxInfo;
        private string _calendarInfo;
        private string _comboRef;

        /// <summary>
        /// Layout by offset: 0-1 size, 2-3 line, 4-5 column, 6 type, 7 justification, 8 display
        /// mode, 9 overlay, 10-12 group, 13-17 sequence. The record must be at least 18 characters
        /// long, or Substring throws.
        /// </summary>
        public FieldParameters(string record)
        {
            _record = record;

            // A non-numeric size or line leaves 0, since TryParse sets its out value to 0 on
            // failure.
            int.TryParse(record.Substring(0, 2), out _size);
            int.TryParse(record.Substring(2, 2), out _line);
            if (int.TryParse(record.Substring(4, 2), out _col))
            {
                // The record's column counts from 1 and is stored counting from 0, e.g. "12"
                // becomes 11; an unreadable column stays 0 and is not decremented.
                _col--;
            }
            _type = record[6];
            _justification = record[7];
            _displayMode = record[8];
            _overlay = record[9];
            string group = record.Substring(10, 3);
            // A blank group or sequence leaves 0; non-blank text that is not a number makes
            // int.Parse throw FormatException.
            if(!string.IsNullOrEmpty(group.Trim()))
            {
                _group = int.Parse(group);
            }
            string sequence = record.Substring(13,5);
            if(!string.IsNullOrEmpty(sequence.Trim()))
            {
                _sequence = int.Parse(sequence);
            }
        }        
                
        public bool IsDisplayField
        {
            get { return DisplayMode == 'D' || DisplayMode == 'T' || DisplayMode == 'M'; }
        }

        /// <summary>
        /// StartColumn and Col share _col, so setting StartColumn also changes Col.
        /// </summary>
        public int StartColumn
        {
            get
            {
                return _col;
            }
            set
            {
                _col = value;
            }
        }

        public int Size
        {
            get
            {
                return _size;
            }
        }

        public int Line
        {
            get
            {
                return _line;
            }
            set
            {
                _line = value;
            }
        }

        public int Col
        {
            get
            {
                return _col;
            }
        }

        public char Type
        {
            get
            {
                return _type;
            }
        }

        public char Justification
        {
            get
            {
                return _justification;
            }
        }

        public char DisplayMode
        {
            get
            {
                return _displayMode;
            }
            set
            {
                _displayMode = value;
            }
        }

        public char Overlay
        {
            get
            {
                return _overlay;
            }
        }
              
        /// <summary>
        /// IsQueryable and IsFixedPitch both read the overlay character, so a field is never both.
        /// </summary>
        public bool IsQueryable
        {
            get
            {
                return _overlay == '&';
            }
        }

        public bool IsFixedPitch
        {  
            get 
            { 
                return _overlay == 'M'; 
            }
        }
        
        public int Group
        {
            get
            {
                return _group;
            }
        }
         
        public int Sequence
        {
            get
            {
                return _sequence;
            }
            set 
            {
                _sequence = value;
            }
        }

        public IList<string> ComboChoices
        {
            get
            {
                return _comboChoices;
            }
            set
            {
                _comboChoices = value;
            }
        }
        
        public string CheckboxInfo
        {
            get
            {
                return _checkboxInfo;
            }
            set
            {
                _checkboxInfo = value;
            }
        }

        public string CalendarInfo
        {
            get
            {
                return _calendarInfo;
            }
            set
            {
                _calendarInfo = value;
            }
        }

        /// <summary>
        /// Holds the text given to the constructor. The setters above do not update it, so it can
        /// disagree with Line, StartColumn, DisplayMode or Sequence after they change.
        /// </summary>
        public string Record
        {
            get
            {
                return _record;
            }
        }

        public string ComboReference
        {
            get
            {
                return _comboRef;
            }
            set
            {
                _comboRef = value;
            }
        }
    }
}
