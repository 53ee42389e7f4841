namespace Dorveren.SunSystems.V4.App.Resources
{
    /// <summary>
    /// This class to store hint label information include: window number, start coordinate, end coordinate
    /// and label text.
    /// </summary>
    public class HintLabelInfo
    {
        /// <summary>
        /// Constructor function.
        /// </summary>
        /// <param name="windowNr">window number of text label.</param>
        /// <param name="coordinate">label coordinate</param>
        /// <param name="length">label length for replaced text.</param>
        /// <param name="newCoodinate">the new coordinates for an text label.</param>
        /// <param name="newText">the replaced text for a text label, or the an new text label text.</param>
        /// <param name="newLength">The length of the newText.</param>
        public HintLabelInfo(int windowNr, string coordinate, string length, string newCoodinate, string newText, int newLength)
        {
            // Unlike HintFieldInfo, there is no length check here. Both coordinates need at least
            // four characters, or Substring throws ArgumentOutOfRangeException, and null throws as
            // well. newLength is stored as given and is not checked against newText.
            this._windowNr = windowNr;
            this._coordinate = coordinate;
            this._newCoordinate = newCoodinate;
            this._newText = newText;
            this._newLength = newLength;

            // This follows the same "RRCC" rule as hint fields: "0512" gives Row 5, RawColumn 12
            // and Column 11. A raw column of 0 leaves Column at 0.
            int.TryParse(coordinate.Substring(0, 2), out this._row);
            if (int.TryParse(coordinate.Substring(2, 2), out this._rawColumn) && this._rawColumn > 0)
                this._column = this._rawColumn - 1;
            this._lengthString = length;
            // A length that is not numeric parses to 0, which makes a replaced label invalid. The
            // original text is kept for ContentString.
            int.TryParse(length, out this._length);

            int.TryParse(newCoodinate.Substring(0, 2), out this._newRow);
            if (int.TryParse(newCoodinate.Substring(2, 2), out this._rawNewColumn) && this._rawNewColumn > 0)
                this._newColumn = this._rawNewColumn - 1;
        }

        /// <summary>
        /// Windows number of hint label.
        /// </summary>
        public int WindowNumber
        {
            get { return this._windowNr; }
        }

        /// <summary>
        /// Check whether the current hint label is new text label.
        /// </summary>
        public bool IsNewLabel
        {
            // A label is new only when it has no original position ("0000") but does have a target
            // position.
            get { return ZERO_COORDINATE.Equals(this._coordinate) && !ZERO_COORDINATE.Equals(this._newCoordinate); }
        }

        /// <summary>
        /// Check whether the coordinate of a text label is default coordinate.
        /// </summary>
        public bool IsDefaultCoordinate
        {
            get { return ZERO_COORDINATE.Equals(this._coordinate); }
        }

        /// <summary>
        /// Check whether the new coordinate of a text label is default coordinate.
        /// </summary>
        public bool IsDefaultNewCoordinate
        {
            get { return ZERO_COORDINATE.Equals(this._newCoordinate); }
        }

        /// <summary>
        /// Coordinate string. 
        /// </summary>
        public string Coordinate
        {
            get { return this._coordinate; }
            
        }

        /// <summary>
        /// Coordinate string, in UI format.
        /// </summary>
        public string UICoordinate
        {
            // This writes the zero-based column, so the coordinate "0512" comes out as "0511".
            get { return string.Format(UI_COORDINATE_FORMAT, this._row, this._column); }
        }

        /// <summary>
        /// New coordinate string of a text label.
        /// </summary>
        public string NewCoordinate
        {
            get { return this._newCoordinate; }
        }

        /// <summary>
        /// New coordinate string of a text label, in UI format.
        /// </summary>
        public string UINewCoordinate
        {
            get { return string.Format(UI_COORDINATE_FORMAT, this._newRow, this._newColumn); }
        }

        /// <summary>
        /// The row value of hint label.
        /// </summary>
        public int Row
        {
            get { return this._row; }
        }

        /// <summary>
        /// The column value of hint label.
        /// </summary>
        public int Column
        {
            get { return this._column;}
        }

        /// <summary>
        /// The new row value of hint label.
        /// </summary>
        public int NewRow
        {
            get { return this._newRow; }
        }

        /// <summary>
        /// The new column value of hint label.
        /// </summary>
        public int NewColumn
        {
            get { return this._newColumn; }
        }
        /// <summary>
        /// label length for replaced text
        /// </summary>
        public int Length
        {
            get { return this._length; }
        }

        /// <summary>
        /// The new Text lenth of a text label.
        /// </summary>
        public int NewLength
        {
            get { return this._newLength; }
        }

        /// <summary>
        /// The replaced text for a text label.
        /// </summary>
        public string NewText
        {
            get { return this._newText; }
        }

        /// <summary>
        /// Content of hint label.
        /// </summary>
        public string ContentString
        {
            // The text is rebuilt from the parts as received, with the length in its original
            // form. NewLength is not part of it.
            get { return this._coordinate + this._lengthString + this._newCoordinate + this._newText; }
        }

        /// <summary>
        /// Bug fix 34574: Calendar not being highlighted. This is what jni is passing to us for Columns
        /// </summary>
        public int RawColumn
        {
            get { return this._rawColumn; }
        }

        /// <summary>
        /// Bug fix 34574: Calendar not being highlighted. This is what jni is passing to us for Columns
        /// </summary>
        public int RawNewColumn
        {
            get { return this._rawNewColumn; }
        }

        /// <summary>
        /// Returns true if either
        /// 1. NewLabel and newLength > 0. or
        /// 2. replace Label where Length > 0. and
        /// 3. all the coordinates indicate non default values.
        /// </summary>
        public bool IsValid
        {
            // Example: coordinate "0000", new coordinate "0310" and NewLength 5 make a valid new
            // label. A replaced label at "0500" is invalid because its raw column is 0. One at
            // "0005" is invalid because its row is 0.
            get 
            {
                bool isValidLabel = false;

                if (this.IsNewLabel)
                {
                    if (this.NewLength > 0)
                        isValidLabel = true;
                }
                else
                {
                    if (this.Length > 0)
                        isValidLabel = true;
                }

                if (isValidLabel)
                {
                    // && binds before ||, so each coordinate must either be "0000" or have both
                    // its row and its raw column above zero.
                    if (this.IsDefaultCoordinate || this.RawColumn > 0 && this.Row > 0)
                        return this.IsDefaultNewCoordinate || this.RawNewColumn > 0 && this.NewRow > 0;
                }

                return false;
            }
        }

        /// <summary>
        /// Windows number of hint label.
        /// </summary>
        private int _windowNr;

        /// <summary>
        /// Coordinate string, include row and column information of hint label.
        /// </summary>
        private string _coordinate;

        /// <summary>
        /// Coordinate string, include row and column information of hint label.
        /// </summary>
        private string _newCoordinate;
        /// <summary>
        /// This is the text of a new label, or the text that replaces an existing one.
        /// </summary>
        private string _newText;
        /// <summary>
        /// Row value of a text label.
        /// </summary>
        private int _row;
        /// <summary>
        /// column value of a text label.
        /// </summary>
        private int _column;

        /// <summary>
        /// This is the one-based column before one is subtracted, and it is what IsValid tests.
        /// </summary>
        private int _rawColumn;

        // new text label coordinates.
        /// <summary>
        /// The new row value of a text label.
        /// </summary>
        private int _newRow;
        /// <summary>
        /// The new column value of a text label.
        /// </summary>
        private int _newColumn;
        private int _rawNewColumn;

        /// <summary>
        /// The new Text lenth of a text label.
        /// </summary>
        private int _newLength;

        /// <summary>
        /// label length for replaced text
        /// </summary>
        private int _length;
        /// <summary>
        /// The length is kept verbatim so that ContentString reproduces it: "05" stays "05", where
        /// Length reads 5.
        /// </summary>
        private string _lengthString;
        /// <summary>
        /// The match is an exact string comparison, so "000" or " 000" does not count as the
        /// default.
        /// </summary>
        private const string ZERO_COORDINATE = "0000";

        /// <summary>
        /// to format UI string coordinates.
        /// </summary>
        private const string UI_COORDINATE_FORMAT = "{0:00}{1:00}";
    }
}
