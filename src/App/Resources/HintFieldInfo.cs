namespace Dorveren.SunSystems.V4.App.Resources
{
	/// <summary>
	/// This class to store hint field information include: windows number, field number, 
	/// coordinate, field type and reference.
	/// </summary>
    public class HintFieldInfo
    {
        /// <summary>
        /// The coordinate is "RRCC": two row digits, then two one-based column digits. "0512" gives
        /// Row 5, RawColumn 12 and Column 11. Any other length leaves all three at 0, and a null
        /// coordinate throws.
        /// </summary>
        public HintFieldInfo(int windowNum, int fieldNum, string coordinate, FieldType fieldType, string reference)
        {
            this._windowNum = windowNum;
            this._fieldNum = fieldNum;
            this._coordinate = coordinate;
            this._fieldType = fieldType;
            this._reference = reference;

            if (this._coordinate.Length == 4)
            {
                int.TryParse(this._coordinate.Substring(0, 2), out this._row);
                // A raw column of 0, or one that is not numeric, leaves Column at 0 rather than
                // -1.
                if (int.TryParse(this._coordinate.Substring(2, 2), out this._rawColumn) && this._rawColumn > 0)
                    this._column = this._rawColumn -1;
            }
        }

        /// <summary>
        /// Windows number of hint field.
        /// </summary>
        public int WindowNumber
        {
            get { return this._windowNum; }
        }

        /// <summary>
        /// Field number of hint field. In one window, all hint fields are sorted by number from small to big, and start with 1.
        /// </summary>
        public int FieldNumber
        {
            get { return this._fieldNum; }
        }

        /// <summary>
        /// Coordinate string, include row and column information of hint field.
        /// </summary>
        public string Coordinate
        {
            get { return this._coordinate; }
        }

        /// <summary>
        /// The row value of hint field.
        /// </summary>
        public int Row
        {
            get { return this._row; }
        }

        /// <summary>
        /// The column value of hint field.
        /// </summary>
        public int Column
        {
            get { return this._column; }
        }

        /// <summary>
        /// Check whether the coordinate is default.
        /// </summary>
        public bool IsDefaultCoordinate
        {
            // Only the exact string "0000" counts as the default.
            get { return ZERO_COORDINATE.Equals(this._coordinate); }
        }

        /// <summary>
        /// Field type of hint field.
        /// </summary>
        public FieldType FieldType
        {
            get { return this._fieldType; }
        }

        /// <summary>
        /// Reference of hint field.
        /// </summary>
        public string Reference
        {
            get { return this._reference; }
        }

        /// <summary>
        /// Content of hint field.
        /// </summary>
        public string ContentString
        {
            // The field type is appended between the coordinate and the reference as its numeric
            // value, not its name.
            get { return this._coordinate + (short)this.FieldType + this.Reference; }
        }

        /// <summary>
        /// check if is valid hint type.
        /// </summary>
        public bool IsValidHintType
        {
            get
            {
                // && binds before ||, so a Default field needs a non-default coordinate. ComboBox,
                // CheckBox and Calendar fields are valid at any coordinate, and every other type
                // is invalid.
                return this._fieldType.Equals(FieldType.Default) && (!this.IsDefaultCoordinate)
                    || this._fieldType.Equals(FieldType.ComboBox)
                    || this._fieldType.Equals(FieldType.CheckBox)
                    || this._fieldType.Equals(FieldType.Calendar);
            }
        }

        /// <summary>
        /// Bug fix 34574: Calendar not being highlighted. This is what jni is passing to us for Columns
        /// </summary>
        public int RawColumn
        {
            // This is the one-based column as given in the coordinate, before one is subtracted.
            get { return this._rawColumn; }
        }

        /// <summary>
        /// Windows number of hint field.
        /// </summary>
        private int _windowNum;

        /// <summary>
        /// Field number of hint field.
        /// </summary>
        private int _fieldNum;

        /// <summary>
        /// Coordinate string, include row and column information of hint field.
        /// </summary>
        private string _coordinate;

        /// <summary>
        /// Field type of hint field.
        /// </summary>
        private FieldType _fieldType;

        /// <summary>
        /// Reference of hint field.
        /// </summary>
        private string _reference;

        /// <summary>
        /// The row of hint field.
        /// </summary>
        private int _row;

        /// <summary>
        /// The column value of hint field.
        /// </summary>
        private int _column;

        /// <summary>
        /// resembles the zero coordinate.
        /// </summary>
        private const string ZERO_COORDINATE = "0000";

        /// <summary>
        /// Bug fix 34574: Calendar not being highlighted. This is what jni is passing to us for Columns
        /// </summary>
        private int _rawColumn;
    }
}
