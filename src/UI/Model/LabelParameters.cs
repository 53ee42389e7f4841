/*
 * Holds the row, column, length and text of a label, all writable, and gives its position as a
 * coordinate string.
 */
namespace Dorveren.SunSystems.V4.UI.Model
{
    public class LabelParameters
    {
        private const string COORDINATE_FORMAT = "{0:00}{1:00}";
        private int _row; 
        private int _col; 
        private int _length; 
        private string _text;

        public LabelParameters(int row, int col, int length, string text)
        {
            _row = row;
            _col = col;
            _length = length;
            _text = text;
        }

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public int Col
        {
            get { return _col; }
            set { _col = value; }
        }

        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }
    
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string Coordinate
        {
            get
            {
                // Each part is zero-padded to two digits, e.g. row 3, column 7 gives "0307".
                // Values over 99 widen the string, so row 100, column 5 gives "10005".
                return string.Format(COORDINATE_FORMAT,Row,Col);
            }
        }
    }

}
