using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.UI.Model
{
	public class DisplayModel
	{
		#region private members
		private const string FieldKeyFormat = "{0}-{1}";
		private const int DefaultFieldLineNumber = 0;
		private readonly Dorveren.SunSystems.V4.App.Resources.Template _template;
		private Dorveren.SunSystems.V4.App.Resources.Window _window;

		/// <summary>
		/// keep track of the window fields to quickly retrieve fields by group
		/// and by id
		/// </summary>
		private readonly Dictionary<int, Dictionary<string, ScreenField>> _fieldsByGroup = new Dictionary<int, Dictionary<string, ScreenField>>();
		private readonly Dictionary<string, ScreenField> _fieldsById = new Dictionary<string, ScreenField>();

		/// <summary>
		/// keep track of window elements in column order. This should help us identify the
		/// fields visible on the same line, as well as the next element on the line
		/// </summary>
		private readonly List<ScreenElement> _allElements = new List<ScreenElement>();
		/// <summary>
		/// Only adds to and removes from _allElements run under this lock; the column lists are not
		/// locked.
		/// </summary>
		public object Elements_Lock = new object();
		/// <summary>
		/// Indexed by element Start, so every Start must be 0..99; any other value throws in
		/// RecordElementColumn.
		/// </summary>
		private List<ScreenElement>[] _elementsByColumn = new List<ScreenElement>[100];
		private List<ScreenLabel> _labels = new List<ScreenLabel>();

		/// <summary>
		/// cache the value and query parameters of the screen fields so as to
		/// restore them in "actual" mode
		/// </summary>
		private readonly Dictionary<string, string> _queryDataCacheByField = new Dictionary<string, string>();
		private readonly Dictionary<string, string> _fieldValueCacheByField = new Dictionary<string, string>();

		#endregion

		public DisplayModel(Dorveren.SunSystems.V4.App.Resources.Template template, Dorveren.SunSystems.V4.App.Resources.Window window)
		{
			this._template = template;
			this._window = window;

		}

		public void LoadScreenByWindow()
		{
			if (this._window.WindowNr == 0)
			{
				//We dont load the ScreenFields hidden in TEMPLATE, 
				//as we need the Length, Start, Line Values from the Template
				//also for WindowNr 0 we dont create labels for optional fileds.
				//These Labels are comming from Template

				//from the hashtable - table id or file is used as the key
				for (int fk = 1; fk < 80; fk++)
				{
					ScreenField field = this.GetField(fk);   // this is the TablePrimaryKey, (or other file key)

					if (field == null)
						break;

					// Group 999 itself is neither optional here nor hidden by GetField.
					bool isOptionalField = (field.Length > 0) && (field.Group < 999) && (field.DisplayMode != 'Y');
					if (isOptionalField)
					{
						//Get columns in the same line
						foreach (ScreenElement element in this.GetElementsInColumn(field.Start))
						{

							// Labels are added only after this loop, so it hides fields alone,
							// never labels.
							if (element.FieldNumber != fk && element.Line == field.Line)
							{
								element.IsVisible = false;
							}
						}
						field.IsVisible = true;
					}
				}
			}

			foreach (LabelParameters labelParameters in this._window.GetAllLabelParameters())
			{
				ScreenLabel screenLabel = ScreenElementFactory.CreateLabel(labelParameters);
				this.AddLabel(screenLabel);
			}
		}

		public ICollection<ScreenLabel> GetAllLabels()
		{
			return this._labels;
		}
		private void AddLabel(ScreenLabel label)
		{
			this._labels.Add(label);
			this.AddElement(label);
		}

		public ICollection<ScreenField> GetAllFields()
		{
			return this._fieldsById.Values;
		}

		/// <summary>
		/// Returns the field constructed from the custom parameters, if any, and
		/// the line number in parameter. The field is created from the "standard"
		/// field of the window if the line number is 0 or if there are no custom
		/// parameters.
		/// The element returned is read-only and extremely temporary, as it serves
		/// only to determine the character set matching filter to use on the value
		/// of the parameter card
		/// </summary>
		/// <param name="fieldNumber"></param>
		/// <param name="paramLineNumber"></param>
		/// <returns></returns>
		public ScreenField GetField(int fieldNumber, int paramLineNumber)
		{
			ScreenField field;
			ScreenField standardField = this.GetField(fieldNumber);
			if (standardField != null
				&& paramLineNumber > 0
				&& !standardField.IsDisplayField) // paramLineNumber can be 0 for new param cards
			{
				string key = string.Format(FieldKeyFormat, fieldNumber, paramLineNumber);
				if (this._fieldsById.ContainsKey(key))
				{
					// fetch from cache
					field = this._fieldsById[key];
				}
				else
				{
					// build off standard field and parameter card
					int line = standardField.Line + paramLineNumber;
					FieldParameters parameters = new FieldParameters(standardField.Parameters.Record);
					parameters.Line = line;
					parameters.Sequence += line; // to avoid duplicate sequences?
					parameters.ComboChoices = standardField.ComboChoices;
					parameters.ComboReference = standardField.ComboReferenceValue;
					parameters.CheckboxInfo = standardField.CheckboxInfo;
					parameters.CalendarInfo = standardField.CalendarInfo;

					// build new field
					field = ScreenElementFactory.CreateField(standardField.FieldNum, parameters, this._template);
					field.Line = line;
					field.Length = standardField.Length;
					// Assumes both the standard field and the new field are QueryField whenever
					// the parameters are queryable.
					if (parameters.IsQueryable)
					{
						((QueryField)field).QueryData = ((QueryField)standardField).QueryData;
					}

					// add to display modei
					this.AddField(field, paramLineNumber);
				}
			}
			else
			{
				field = standardField;
			}

			return field;
		}

		public ScreenField GetField(int fieldNumber)
		{
			ScreenField field;

			string key = string.Format(FieldKeyFormat, fieldNumber, DefaultFieldLineNumber);
			// Standard fields are built on first request and cached, so later calls return the
			// same instance.
			if (!this._fieldsById.TryGetValue(key, out field))
			{
				field = ScreenElementFactory.CreateField(fieldNumber, this._window, this._template);
				if (field != null)
				{
					this.AddField(field, DefaultFieldLineNumber);
					// Fields with zero length or a group above 999 are kept in the model but start
					// hidden.
					if (field.Length == 0)
					{
						field.IsVisible = false;
					}
					if (field.Group > 999)
					{
						field.IsVisible = false;
					}
				}
			}

			return field;
		}

		/// <summary>
		/// Re-adding an existing key replaces both dictionary entries but appends the element again
		/// to its column list and to _allElements.
		/// </summary>
		public void AddField(ScreenField field, int paramLineNumber)
		{
			string key = string.Format(FieldKeyFormat, field.FieldNum, paramLineNumber);
			this._fieldsById[key] = field;

			int groupNumber = field.Group;
			if (this._fieldsByGroup.ContainsKey(groupNumber))
			{
				Dictionary<string, ScreenField> fieldsByLine = this._fieldsByGroup[groupNumber];
				fieldsByLine[key] = field;
			}
			else
			{
				Dictionary<string, ScreenField> fieldsByLine = new Dictionary<string, ScreenField>();
				fieldsByLine[key] = field;
				this._fieldsByGroup[groupNumber] = fieldsByLine;
			}

			this.AddElement(field);
		}

		/// <summary>
		/// The element stays in its column list; only the flat list and the dictionaries drop it.
		/// </summary>
		public void RemoveField(ScreenField screenField, int paramLineNumber)
		{
			string key = string.Format(FieldKeyFormat, screenField.FieldNum, paramLineNumber);
			this._fieldsById.Remove(key);
			if (this._fieldsByGroup.ContainsKey(screenField.Group))
			{
				Dictionary<string, ScreenField> fieldsByLine = this._fieldsByGroup[screenField.Group];
				fieldsByLine.Remove(key);
			}

			this.RemoveElement(screenField);
		}

		public ICollection<ScreenElement> GetAllElements()
		{
			return this._allElements;
		}
		public void AddElement(ScreenElement element)
		{
			this.RecordElementColumn(element);

			lock (this.Elements_Lock)
			{
				this._allElements.Add(element);
			}
		}

		private void RemoveElement(ScreenElement element)
		{
			lock (this.Elements_Lock)
			{
				this._allElements.Remove(element);
			}
		}

		private void RecordElementColumn(ScreenElement element)
		{
			if (this._elementsByColumn[element.Start] == null)
			{
				this._elementsByColumn[element.Start] = new List<ScreenElement>();
			}
			this._elementsByColumn[element.Start].Add(element);
		}

		/// <summary>
		/// Returns the list of elements located in the same column of the given field
		/// Those elements belong to the same line as the given field
		/// </summary>
		/// <param name="column"></param>
		/// <returns></returns>
		public IList<ScreenElement> GetElementsInColumn(int column)
		{
			// Returns null both past the last column and for a column with no recorded elements.
			if (column >= this._elementsByColumn.Length)
			{
				return null;
			}
			return this._elementsByColumn[column];
		}

		public Dorveren.SunSystems.V4.App.Resources.Template Template
		{
			get
			{
				return this._template;
			}
		}

		/// <summary>
		/// Returns the first/last visible, data-bearing field of the group,
		/// based on the sequence number. Note that the window number does NOT
		/// discriminate by screen: the field of the lowest line is returned if
		/// there is no decisive sequence
		/// </summary>
		/// <param name="groupNum"></param>
		/// <returns></returns>
		public ScreenField GetFirstFieldByGroupNum(int groupNum)
		{
			ScreenField firstField = null;
			if (this._fieldsByGroup.ContainsKey(groupNum))
			{
				foreach (ScreenField fieldOnScreen in this._fieldsByGroup[groupNum].Values)
				{
					if (fieldOnScreen.IsVisible && fieldOnScreen.Length > 0 && !fieldOnScreen.IsDisplayField)
					{
						if (firstField == null)
						{
							firstField = fieldOnScreen;
						}

						// A field with sequence 0 or less replaces the pick only on an equal
						// sequence and a lower line. So with sequences 0 then 3 the 0 field stays,
						// and with 3 then 0 the 3 field stays.
						if ((fieldOnScreen.Sequence > 0 && fieldOnScreen.Sequence < firstField.Sequence)
							|| (fieldOnScreen.Sequence == firstField.Sequence && fieldOnScreen.Line < firstField.Line))
						{
							firstField = fieldOnScreen;
						}
					}
				}
			}
			return firstField;
		}
		public ScreenField GetLastFieldByGroupNum(int groupNum)
		{
			ScreenField lastField = null;
			if (this._fieldsByGroup.ContainsKey(groupNum))
			{
				foreach (ScreenField fieldOnScreen in this._fieldsByGroup[groupNum].Values)
				{
					if (fieldOnScreen.IsVisible && fieldOnScreen.Length > 0 && !fieldOnScreen.IsDisplayField)
					{
						if (lastField == null)
						{
							lastField = fieldOnScreen;
						}

						// Highest sequence wins, and ties go to the higher line.
						if (fieldOnScreen.Sequence > lastField.Sequence ||
							fieldOnScreen.Sequence == lastField.Sequence && fieldOnScreen.Line > lastField.Line)
						{
							lastField = fieldOnScreen;
						}
					}
				}
			}
			return lastField;
		}

		/// <summary>
		/// store and unstore the query information of a screen field
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		public void StoreQueryData(QueryField field)
		{
			string key = string.Format(FieldKeyFormat, field.FieldNumber, field.Line);
			this._queryDataCacheByField[key] = field.QueryData;
		}
		public void RestoreQueryData(QueryField field)
		{
			string key = string.Format(FieldKeyFormat, field.FieldNumber, field.Line);
			// Each stored entry is used up by one restore; with no entry the field is left
			// unchanged.
			if (this._queryDataCacheByField.ContainsKey(key))
			{
				field.QueryData = this._queryDataCacheByField[key];
				this._queryDataCacheByField.Remove(key);
			}
		}

		/// <summary>
		/// store/restore field value
		/// </summary>
		/// <param name="field"></param>
		public void StoreFieldValue(ScreenField field)
		{
			string key = string.Format(FieldKeyFormat, field.FieldNumber, field.Line);
			this._fieldValueCacheByField[key] = field.GetValue();
		}

		public bool ContainsStoredFieldValue(ScreenField field)
		{
			string key = string.Format(FieldKeyFormat, field.FieldNumber, field.Line);
			return this._fieldValueCacheByField.ContainsKey(key);
		}

		public void RestoreFieldValue(ScreenField field)
		{
			// Same rule as query data: a value is restored at most once, through UpdateDisplay.
			string key = string.Format(FieldKeyFormat, field.FieldNumber, field.Line);
			if (this._fieldValueCacheByField.ContainsKey(key))
			{
				field.UpdateDisplay(this._fieldValueCacheByField[key]);
				this._fieldValueCacheByField.Remove(key);
			}
		}
	}
}
