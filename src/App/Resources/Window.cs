using System.Collections.Generic;
using Dorveren.SunSystems.V4.UI.Model;
using System.Drawing;
using LansaRio.Common.Util;

namespace Dorveren.SunSystems.V4.App.Resources
{
    /// <summary>
    /// represents a window definition that may contains several labels and field for each window of template 
    /// </summary>
    public class Window
    {
        /// <summary>
        /// corresponds the window's configuration section
        /// </summary>
        private Template _template;

        /// <summary>
        /// window's number in window's configuration section
        /// </summary>
        private readonly int _windowNr;

        /// <summary>
        /// parameters for field displayed on the window
        /// </summary>
        private Dictionary<int, FieldParameters> _fieldParamsById = new Dictionary<int, FieldParameters>();

        /// <summary>
        /// static labels displayed on the window
        /// </summary>
        private Dictionary<string, LabelParameters> _labelParamsByCoordinate = new Dictionary<string, LabelParameters>();

        /// <summary>
        /// elements organized by their start column
        /// </summary>
        private List<ScreenElement>[] _elementsByColumn = new List<ScreenElement>[100];

        /// <summary>
        /// window size calculated using the size of its contents
        /// </summary>
        private Size _actualSize = Size.Empty;

        /// <summary>
        /// caption in window's manager setting
        /// </summary>
        private string _caption;

        private Rectangle _position;

        /// <summary>
        /// The template and window number are fixed at construction; labels and fields are added
        /// afterwards.
        /// </summary>
        public Window(Template template, int windowNr)
        {
            _template = template;
            _windowNr = windowNr;
        }

        /// <summary>
        /// gets whether this window contains at least 1 label or 1 field
        /// </summary>
        public bool ContainsFieldParams
        {
            // True after the first label or field is added. No member shown here removes entries,
            // so once true it stays true.
            get { return _labelParamsByCoordinate.Count > 0 || _fieldParamsById.Count > 0; }
        }

        /// <summary>
        /// gets a collection of field parameters on the window
        /// </summary>
        /// <returns>a collection of field parameters on the window</returns>
        public ICollection<FieldParameters> GetAllFields()
        {
            // Returns the dictionary's live value collection, so later AddField calls show up in
            // it. Adding a field while enumerating it throws InvalidOperationException.
            return _fieldParamsById.Values;
        }

        public void Clear()
        {
        }

        /// <summary>
        /// adds a label to the screen model
        /// </summary>
        /// <param name="parameters">the label parameters</param>
        public void AddLabel(LabelParameters parameters)
        {
            // add a new label if the screen model doesn't contain a label at the coordinate or overwrite
            if (_labelParamsByCoordinate.ContainsKey(parameters.Coordinate))
            {
                // There is one label per coordinate string, and a later label at the same
                // coordinate replaces the earlier one. A null coordinate throws
                // ArgumentNullException from the dictionary.
                _labelParamsByCoordinate[parameters.Coordinate] = parameters;
            }
            else
            {
                _labelParamsByCoordinate.Add(parameters.Coordinate, parameters);
            }
        }

        /// <summary>
        /// gets whether a label is at the coordinate
        /// </summary>
        /// <param name="coordinate">the coordinate</param>
        /// <returns>whether a label is at the coordinate</returns>
        public bool ContainsLabelByCoordinate(string coordinate)
        {
            return _labelParamsByCoordinate.ContainsKey(coordinate);
        }

        /// <summary>
        /// gets the label parameters of the label at the coordinate
        /// </summary>
        /// <param name="coordinate">the coordinate</param>
        /// <returns>whether a label is at the coordinate</returns>
        public bool TryGetLabelByCoordinate(string coordinate, out LabelParameters label)
        {
            // When no label is at the coordinate, this returns false and label is null.
            return _labelParamsByCoordinate.TryGetValue(coordinate, out label);
        }

        /// <summary>
        /// gets a label parameters by the label's coordinate
        /// </summary>
        /// <param name="coordinate">the coordinate</param>
        /// <returns>the label parameters of the label at the coordinate</returns>
        public LabelParameters GetLabelByCoordinate(string coordinate)
        {
            // Returns null, not an exception, when no label is at the coordinate.
            if (_labelParamsByCoordinate.ContainsKey(coordinate))
            {
                return _labelParamsByCoordinate[coordinate];
            }
            return null;
        }

        /// <summary>
        /// adds a field with the specified control number and parameters to the screen model
        /// </summary>
        /// <param name="fieldNum">the control number of the field to be added</param>
        /// <param name="parameters">the parameters of the field to be added</param>
        public void AddField(int fieldNum, FieldParameters parameters)
        {
            // Field numbers are unique keys, and the last parameters added for a number win.
            if (_fieldParamsById.ContainsKey(fieldNum))
            {
                _fieldParamsById[fieldNum] = parameters;
            }
            else
            {
                _fieldParamsById.Add(fieldNum, parameters);
            }
        }

        /// <summary>
        /// gets all parsed label parameters
        /// </summary>
        /// <returns>a collection of the all parsed label parameters</returns>
        public ICollection<LabelParameters> GetAllLabelParameters()
        {
            return _labelParamsByCoordinate.Values;
        }

        /// <summary>
        /// gets the field parameters by the specified control number 
        /// </summary>
        /// <param name="fieldNumber">the field control number to be found</param>
        /// <returns>the parameters of the found field</returns>
        public FieldParameters GetFieldParams(int fieldNumber)
        {
            FieldParameters parameters;
            // A missing field number leaves parameters at null, which is returned.
            _fieldParamsById.TryGetValue(fieldNumber, out parameters);
            return parameters;
        }

        /// <summary>
        /// gets the field parameters by the specified control number 
        /// </summary>
        /// <param name="fieldNumber">the field control number to be found</param>
        /// <returns>the parameters of the found field</returns>
        public bool TryGetFieldParams(int fieldNumber, out FieldParameters parameters)
        {
            return _fieldParamsById.TryGetValue(fieldNumber, out parameters);
        }

        /// <summary>
        /// gets whether the screen model contains a field with the specified control number
        /// </summary>
        /// <param name="fieldNumber">the field control number</param>
        /// <returns>ture if a field with the field control number exists, otherwise false</returns>
        public bool ContainsFieldParamsByFieldNum(int fieldNumber)
        {
            return _fieldParamsById.ContainsKey(fieldNumber);
        }

        /// <summary>
        /// Elements are grouped by start column in a fixed array of 100 slots, so Start must be 0
        /// to 99 or the index throws IndexOutOfRangeException. A column's list is created when its
        /// first element arrives. The same element added twice is stored twice.
        /// </summary>
        private void RecordElementColumn(ScreenElement element)
        {
            if (this._elementsByColumn[element.Start] == null)
            {
                this._elementsByColumn[element.Start] = new List<ScreenElement>();
            }

            this._elementsByColumn[element.Start].Add(element);

        }

        /// <summary>
        /// Position is stored as given and is independent of ActualSize. ActualSize stays
        /// Size.Empty until it is set.
        /// </summary>
        public Rectangle Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public string Caption { get { return _caption; } set { _caption = value;  } }

        /// <summary>
        /// gets the window's parent template
        /// </summary>
        public Template Template { get { return _template; } }

        /// <summary>
        /// gets the window's number in window's configuration section
        /// </summary>
        public int WindowNr { get { return _windowNr; } }

        /// <summary>
        /// gets the window size calculated using the size of its contents
        /// </summary>
        public Size ActualSize { get { return _actualSize; } set { _actualSize = value; } }
    }
}
