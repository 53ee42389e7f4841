/*
 * Builds an in-memory model of one template from its fixed-width lines, in which bytes 6-7 hold a
 * window number, byte 8 a line type and the data starts at byte 9. The constructor makes two
 * passes over the lines. The first pass parses hint lines into field hints, label hints and combo
 * choices. The second pass fills the Window objects, kept per window number, with captions,
 * labels, fields and positions, and fills the query, action, local-action and selection lookups.
 * AddHintField and AddHintLabel then apply the collected hints to those windows, so they only work
 * after both passes. The removed-action and removed-menu lists, together with the populated flag,
 * let a menu builder filter its entries and decide when to rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using Dorveren.SunSystems.V4.UI.Model;
using LansaRio.Common.Util;
using LansaRio.Common.Util.Logging;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI;

namespace Dorveren.SunSystems.V4.App.Resources
{
	/// <summary>
	/// This class works as the model containing the content of a Sun Template
	/// </summary>
	public class Template
	{
		/// <summary>
		/// Used to record exceptions raised while parsing individual field hint entries.
		/// </summary>
		private static readonly ISSLog _log = new SSLog(typeof(Template));
        /// <summary>
        /// Query field number that TemplateActionMenu looks up with GetQueryData; non-empty query
        /// data for it causes the View action to be added.
        /// </summary>
        public const int SELECTION_FIELD_NR = 80;
        private String _templateName;

		/// <summary>
		/// Contains information about actions being defined in a template
		/// </summary>
		public class ActionCodes
		{
			/// <summary>
			/// Action code used as the key in _actionCodes.
			/// </summary>
			public int first;
			/// <summary>
			/// Set when a record for this code has a blank sub-level, or when the data ends exactly
			/// after the 4-byte code.
			/// </summary>
			public bool isTopLevel;
			/// <summary>
			/// Stays null until a later record for an already-known code brings a non-zero
			/// sub-level.
			/// </summary>
			public IList<int> subActions;
		}
        /// <summary>
        /// One menu-key local action parsed from a "D" line: a sequential code plus trimmed text
        /// and keys.
        /// </summary>
        public class LocalAction
        {

            public LocalAction(int code, String text, String keys)
            {
                _code = code;
                _text = text;
                _keys = keys;
            }

            private int _code;
            /// <summary>
            /// Action Code. This can be from 201 to 249. 
            /// See Template.IsLocalAction for details of why the actionCode is checked in the first parameter.
            /// </summary>
            public int Code
            {
                get { return _code; }
                set { _code = value; }
            }

            private String _text;
            /// <summary>
            /// Action Text to be displayed in the navigation menu
            /// </summary>
            public String Text
            {
                get { return _text; }
                set { _text = value; }
            }

            private String _keys;
            /// <summary>
            /// Key combination to access the navigation menu, eg 'A'
            /// </summary>
            public string Keys
            {
                get { return _keys; }
                set { _keys = value; }
            }
        }

        /// <summary>
        /// Set only through IsMActionRemoved and reset by ClearRemovedActions; nothing in this
        /// class reads it otherwise.
        /// </summary>
        private bool _isMActionRemoved;
		private String _code;
		/// <summary>
		/// Every conversion between bytes and strings, and therefore every byte offset used below,
		/// goes through this encoding.
		/// </summary>
		private System.Text.Encoding _encoding;
        /// <summary>
        /// Cleared whenever an action or menu is removed, so that TemplateActionMenu.Populate does
        /// not skip the rebuild.
        /// </summary>
        private bool _actionsPopluated;

        private IList<LocalAction> _localActions = new List<LocalAction>();
        /// <summary>
        /// Keyed by the 3-digit number at the start of each "Q" line.
        /// </summary>
        private Dictionary<int, String> _queryData = new Dictionary<int, string>();
        /// <summary>
        /// Keyed by the raw 2-character selection key, so lookups must use the same padding (see
        /// GetSelection).
        /// </summary>
        private Dictionary<String, String> _selctions = new Dictionary<string, String>();
        /// <summary>
        /// Filled lazily by GetWindowContents, so any window number mentioned by a line or hint
        /// gets a Window.
        /// </summary>
        private Dictionary<int, Window> _windowContents = new Dictionary<int, Window>();
        /// <summary>
        /// Keyed by action code; entries can be removed again while later records are parsed (see
        /// ProcessActions).
        /// </summary>
        private Dictionary<int, ActionCodes> _actionCodes = new Dictionary<int, ActionCodes>();
        private List<String> _removedActions = new List<String>();
        private List<String> _removedMenus = new List<String>();
        private List<HintFieldInfo> _hintFields = new List<HintFieldInfo>();
        /// <summary>
        /// Maps a trimmed 4-character combo code to its non-blank choices; a list is only created
        /// once it has at least one choice.
        /// </summary>
        private Dictionary<String, List<String>> _comboxSettings = new Dictionary<string, List<string>>();
        private List<HintLabelInfo> _hintLabels = new List<HintLabelInfo>();
        
		/// <summary>
		/// Creates all the templates objects for a given template name.
		/// </summary>
		/// <param name="templateName">
		/// The name of the Sun Template to be loaded, eg. "100"
		/// </param>
		/// <param name="files"></param>
		/// <param name="languageCode"></param>
		/// <param name="encoding"></param>
		public Template(SunSystemsFiles files, String templateName, String languageCode, System.Text.Encoding encoding)
		{
            _templateName  = templateName;
			_encoding = encoding;
			// If no lines come back, the template keeps a null Code and empty collections.
			IList<byte[]> lines = files.TemplateFile.GetTemplate(templateName, languageCode, encoding);

			if (lines == null || lines.Count <= 0)
                return;

		    // The template code comes from the first 6 bytes of the first line only.
		    _code = _encoding.GetString(lines[0], 0, 6);

		    bool cont = true;
		    
            // Handle the H data first as the WindowContent object will then have the information 
		    // ready for wehn it derives hints during its population
		    int windowNr = 0;
		    String lineType;
		    byte[] data;
		    // First pass: only "H" lines are parsed, so combo choices from any line order are
		    // known before AddHintField needs them.
		    foreach (byte[] line in lines)
		    {
                lineType = PrepareForParse(line, out windowNr);
                if (lineType == "H")
                {
                    data = GetData(line);
                    ParseHint(windowNr, data);
                }
		    }
		    
            // Second pass: "H" lines and unknown line types match no case and are skipped here.
            foreach (byte[] line in lines)
            {

                lineType = PrepareForParse(line, out windowNr);
                data = GetData(line);

                switch (lineType) 
                {
                    case "T":
                        ProcessText(windowNr, data);
                        break;
                    case "P":
                        // If this returns false, the remaining lines are not processed.
                        cont = ProcessFieldParams(windowNr, data);
                        break;
                    case "Q":
                        ProcessQuery(data);
                        break;
                    case "W":
                        ProcessWindow(data);
                        break;
                    case "A":
                        ProcessActions(data);
                        break;
                    case "D":
                        ProcessLocalActions(data);
                        break;
                    case "S":
                        ProcessSelections(data);
                        break;
                }
                if (!cont)
                    break;
            }

            // Field hints must be applied before label hints only insofar as both need the windows
            // filled by the second pass.
            AddHintField();
            AddHintLabel();
        }

        /// <summary>
        /// Drops the 9-byte prefix (line data up to byte 8). A line shorter than 9 bytes gives a
        /// negative length and the allocation throws, so every line must be at least 9 bytes long.
        /// </summary>
        private static byte[] GetData(byte[] lineBytes)
        {
            int dataLength = lineBytes.Length - 9;
            byte[] data = new byte[dataLength];
            Array.Copy(lineBytes, 9, data, 0, dataLength);
            return data;
        }

        /// <summary>
        /// Reads the window number from bytes 6-7 and returns the 1-character line type from byte
        /// 8. A blank or non-numeric window number leaves windowNr at 0; for example " 3" gives 3
        /// and "  " gives 0.
        /// </summary>
        private String PrepareForParse(byte[] lineBytes, out int windowNr)
        {
            var windowNumber = _encoding.GetString(lineBytes, 6, 2);
            windowNr = 0;
            windowNumber = windowNumber.Trim();
            if (windowNumber.Length > 0)
                int.TryParse(windowNumber, out windowNr);
            return _encoding.GetString(lineBytes, 8, 1);
        }

		public String Code
		{
			get { return _code; }
		}

        
        /// <summary>
        /// Returns the live list; AddLocalAction appends through this property.
        /// </summary>
        public IList<LocalAction> LocalActions
        {
            get { return _localActions; }
        }

        /// <summary>
        /// The validation of the menu keys might be different for local menus, hence it must be validated separately
        /// </summary>
        /// <param name="actionCode"></param>
        /// <returns></returns>
        public bool IsLocalAction(int actionCode)
        {
            // Codes above 230 are shifted down by 230 before matching, so local codes numbered
            // from the "D" line's start number can be looked up either way. For example, with
            // local actions 1 and 2, both IsLocalAction(2) and IsLocalAction(232) return true.
            if (actionCode > 230)
                actionCode = actionCode - 230;
            foreach (LocalAction action in _localActions)
                if (action.Code == actionCode)
                    return true;
            return false;
        }

        /// <summary>
        /// The key is the first 3 bytes parsed as an int, which throws when they are not numeric.
        /// The stored value is the whole data string including those 3 digits, and a later line
        /// with the same key replaces the earlier one.
        /// </summary>
        private void ProcessQuery(byte[] data)
        {
            int qrfleg = int.Parse(_encoding.GetString(data, 0, 3));
            String qryfld = _encoding.GetString(data);
            
            _queryData[qrfleg] = qryfld;
            return;
        }

        /// <summary>
        /// Returns null when no query line had this number.
        /// </summary>
        public String GetQueryData(int fieldNum)
        {
            String queryData = null;
            _queryData.TryGetValue(fieldNum, out queryData);
            return queryData;
        }

        /// <summary>
        /// Inserts the value or replaces the existing one for the field number.
        /// </summary>
        public void SetQuery(int fieldNum, String data)
        {
            if (_queryData.ContainsKey(fieldNum))
            {
                _queryData[fieldNum] = data;
            }
            else
            {
                _queryData.Add(fieldNum, data);
            }
        }
        
        /// <summary>
        /// The 2-byte start number becomes the code of the first record and increases by one per
        /// record. For example, "05" followed by two full 20-byte records and a 9-byte tail gives
        /// codes 5, 6 and 7. A non-numeric start number makes the whole line ignored.
        /// </summary>
        private void ProcessLocalActions(byte[] data)
        {
            // Each menu key local action is 20 bytes long
            // starting with the menu key (2 bytes)
            // followed by text (18 bytes)
            // First 2 bytes of data are the initial menu key number
            const int length = 20;
            int index = 2;
            int menuNr;

            if (int.TryParse(_encoding.GetString(data, 0, 2), out menuNr))
            {
                for (; data.Length >= index + length; index += length)
                {
                    String record = _encoding.GetString(data, index, length);
                    AddLocalAction(menuNr, record);
                    menuNr++;
                }
                // The tail shorter than 20 bytes is still treated as a record; it must hold at
                // least the 2 key characters, or Substring in AddLocalAction throws.
                if (index < data.Length)
                {
                    String record = _encoding.GetString(data, index, data.Length - index);
                    AddLocalAction(menuNr, record);
                }
            }
        }

        /// <summary>
        /// The key is not trimmed before the empty check, so a blank 2-character key with non-blank
        /// text is still added, with an empty Keys value. Records with blank text are dropped.
        /// </summary>
        private void AddLocalAction(int actionCode, String record)
        {
            // Key takes up 2 bytes
            String key = record.Substring(0, 2);
            // Text takes up 18 bytes
            String content = record.Substring(2).Trim();

            if (!String.IsNullOrEmpty(key) && !String.IsNullOrEmpty(content))
            {
                LocalAction action = new LocalAction(actionCode, content.Trim(), key.Trim());
                LocalActions.Add(action);
            }
        }


		/// <summary>
		/// After 2 leading bytes, the data is read in 8-byte steps as a 4-digit action code
		/// followed by a 4-digit sub-level. Non-numeric codes are skipped. The first record for a
		/// code must have a blank or zero sub-level, because a first record with a non-zero
		/// sub-level removes the entry again. For example, "xx" + "0010    " + "00100005" +
		/// "00100007" gives code 10 as top level with sub-actions 5 and 7.
		/// </summary>
		private void ProcessActions(byte[] data)
		{
            for (int index = 2; data.Length >= index + 4; index += 8)
			{
                String lev = _encoding.GetString(data, index, 4);
                int ilev;

                if (int.TryParse(lev, out ilev))
				{
					bool record;
					ActionCodes aRec;
					if (_actionCodes.ContainsKey(ilev))
					{
						aRec = _actionCodes[ilev];
						record = true;
					}
					else
					{
						aRec = new ActionCodes();
						aRec.first = ilev;
                        _actionCodes[ilev] = aRec;
						record = false;
					}

					// A full 8-byte record is present; its sub-level decides between marking the
					// code top level and adding a sub-action.
					if (data.Length >= index + 8)
					{
                        String sublev = _encoding.GetString(data, index + 4, 4);
						if (string.IsNullOrEmpty(sublev.Trim()))
						{
							aRec.isTopLevel = true;
						}
						else
						{
							int isublev;
							// A sub-level that is non-numeric, or "0000", parses to 0, which keeps
							// the entry without setting isTopLevel.
							int.TryParse(sublev, out isublev);
							if (isublev != 0)
							{
								if (record)
								{
									if (aRec.subActions == null)
										aRec.subActions = new List<int>();
									aRec.subActions.Add(isublev);
								}
								else
								{
									_actionCodes.Remove(ilev);									
								}
							}
						}
					}
					else if (data.Length == index + 4)
					{
						aRec.isTopLevel = true;
					}
					else
					{
						// A trailing fragment of 5 to 7 bytes removes the code, including an entry
						// that earlier records had built up.
						_actionCodes.Remove(ilev);
					}
				}
			}
		}

        /// <summary>
        /// Returns the dictionary's live value collection, in the order in which the Dictionary
        /// enumerates it.
        /// </summary>
        public ICollection<ActionCodes> GetActionCodes()
		{
		    return _actionCodes.Values;
		}

		public bool IsActionDefined(int code)
		{
			return _actionCodes.ContainsKey(code);
		}

		/// <summary>
		/// Codes are stored and compared trimmed, so "A " and "A" match.
		/// </summary>
		public void RemoveAction(String code)
		{
			_removedActions.Add(code.Trim());
			_actionsPopluated = false;
		}

		public bool IsActionRemoved(String code)
		{
			return _removedActions.Contains(code.Trim());
		}

		public void RemoveMenu(String code)
		{
			_removedMenus.Add(code.Trim());
			_actionsPopluated = false;
		}

		public bool isMenuRemoved(String code)
		{
			return _removedMenus.Contains(code.Trim());
		}

		/// <summary>
		/// Resets all removals and both flags so that the next Populate rebuilds the full menu.
		/// </summary>
		public void ClearRemovedActions()
		{
			_removedActions.Clear();
			_removedMenus.Clear();
		    _actionsPopluated = false;
		    _isMActionRemoved = false;
		}

		public bool IsActionsPopulated
		{
			get { return _actionsPopluated; }
			set { _actionsPopluated = value; }
		}

		/// <summary>
		/// The first data byte selects the hint kind: "C" for combo choices, "S" for label hints,
		/// and anything else for field hints, whose first 3 bytes must then be numeric.
		/// </summary>
		private void ParseHint(int windowNr, byte[] bytes)
        {
            String hintType = _encoding.GetString(bytes, 0, 1);
            switch (hintType)
            {
                case "C":
                    ParseComboxSettings(bytes);
                    break;
                case "S":
                    ParseLabel(windowNr, bytes);
                    break;
                default:
                    ParseHintField(windowNr, bytes);
                    break;
            }
        }

        /// <summary>
        /// After a 3-byte coordinate, entries of 11 bytes follow: a 4-byte field number, a 1-byte
        /// type and up to 6 reference bytes. The coordinate is parsed outside the try, so a
        /// non-numeric header propagates out of the constructor. The coordinate goes up by one per
        /// entry. For example, 25 bytes give entries at offsets 3 and 14, with coordinates c and
        /// c+1.
        /// </summary>
        private void ParseHintField(int windowNr, byte[] bytes)
        {
            String strCoord = _encoding.GetString(bytes, 0, 3).Trim();
            
            int coord = Int32.Parse(strCoord);      // Row and Col of master template that will always be 1 atm
            int actualPos = 3;
            int hintDataLength = 11;
            while (actualPos < bytes.Length)
            {
                try
                {
                    String fieldNumber = _encoding.GetString(bytes, actualPos, 4);

                    // The reference is shortened for a last entry that is too short. For example,
                    // 9 bytes left after actualPos give 4 reference bytes. Fewer than 5 bytes left
                    // give a negative size, and GetString throws into the catch below.
                    int refStringSize = (bytes.Length - actualPos - 5) < 6 ? (bytes.Length - actualPos - 5) : 6;
                    String content = _encoding.GetString(bytes, actualPos + 5, refStringSize).Trim();
                    String type = _encoding.GetString(bytes, actualPos + 4, 1);

                    char ct = Char.Parse(type);
                    // Type characters outside '0'-'3' are skipped without any message.
                    if (ct >= '0' && ct <= '3')
                    { // hint field type is 0-3 and no longer 0-2
                        FieldType fieldType = (FieldType) Enum.Parse(typeof (FieldType), type);

                        // A Coordinate can be like '999' which signifies that the original position of the field is used for the hint
                        // In the case of ' 0799' it means that the 1st two characters are made blank!!

                        HintFieldInfo fieldInfo = new HintFieldInfo(windowNr, coord, fieldNumber, fieldType, content);

                        // The hint is kept when its type is valid and it either uses the default
                        // coordinate or has a positive row and column; otherwise the user is shown
                        // an error dialog.
                        bool isValid = fieldInfo.IsValidHintType && (fieldInfo.IsDefaultCoordinate || (fieldInfo.Row > 0 && fieldInfo.RawColumn > 0));
                        if (isValid)
                        {
                            // Fields with invalid hint are not to be added, as they get applied in AddHintField()
                            _hintFields.Add(fieldInfo);
                        }
                        else
                        {
                            // Raise Error Information to user
                            HintErrorReporter.ShowHintErrorDialog(_templateName, windowNr, coord,
                                "Invalid UI Field Hint", String.Format("Hint : '{0}', field hint ignored", fieldInfo.ContentString));
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any failure is confined to its entry: it is logged, and the loop still moves
                    // on to the next 11-byte entry.
                    _log.Error("Hint field length is too small, it should be more than 5");
                    _log.Error(exc.ToString());
                }
                actualPos += hintDataLength;
                coord++;
            }
        }

        /// <summary>
        /// Bytes 1-4, 5-6 and 7-10 go into HintLabelInfo as the existing coordinate, new text and
        /// new coordinate, and the label text starts at byte 11. The label length is found by
        /// scanning from byte 0 up to the first two consecutive spaces. For example, 11 header
        /// bytes without a double space followed by "ABC" and two spaces stop at count 16, which
        /// gives 16 - 11 - 2 = 3. A double space inside the first 11 bytes gives length 0.
        /// </summary>
        private void ParseLabel(int windowNr, byte[] bytes)
        {
            // Existing Text 4 bytes
            var existingLabel = _encoding.GetString(bytes, 1, 4);

            // New Text 
            String newText = _encoding.GetString(bytes, 5, 2);

            // New Co-ordinate
            String newCoord = _encoding.GetString(bytes, 7, 4);

            // Working out the length of the new label text
            int hintDataLength = 11;
            int count = 0;
            int spaceCount = 0;
            foreach (byte oneByte in bytes)
            {
                count++;
                if (oneByte == ' ')
                {
                    spaceCount++;
                    if (spaceCount == 2)
                        break;
                }
                else
                    spaceCount = 0;
            }

            int newLabelLength = (count > hintDataLength) ? (count - hintDataLength - spaceCount) : 0;

            string newLabel = _encoding.GetString(bytes, hintDataLength, newLabelLength);

            HintLabelInfo textInfo = new HintLabelInfo(windowNr, existingLabel, newText, newCoord, newLabel, newLabelLength);
            // Only the final branch stores the hint for AddHintLabel; both dialog branches leave
            // it out of _hintLabels.
            if (!textInfo.IsValid)
            {
                string message = string.Format("Hint detail: '{0}'", textInfo.ContentString);
                HintErrorReporter.ShowHintErrorDialog(_templateName, textInfo.WindowNumber, HintErrorReporter.LABEL_FIELD_NUM, "Invalid UI text string hint", message);
            }
            else if (textInfo.NewText.StartsWith(" "))
            {
                // should probably already have been trapped in above validation cehck, but just in case pop user warning
                string message = string.Format("Erroneous existing text string co-ordinate '{0}'", textInfo.Coordinate);
                HintErrorReporter.ShowHintErrorDialog(_templateName, textInfo.WindowNumber, HintErrorReporter.LABEL_FIELD_NUM, message, "The first byte of the specified text string is blank; UI Text string hint applied regardless");
            }
            else
                _hintLabels.Add(textInfo);
        }        

        /// <summary>
        /// Choices are read in 35-byte slots starting at byte 7, so bytes 5-6 are not read. A short
        /// last slot is read as it is, blank slots are skipped, and later "C" lines with the same
        /// code append to the existing list. For example, 7 + 35 + 10 bytes give two choices.
        /// </summary>
        private void ParseComboxSettings(byte[] bytes)
        {
            // XETCXOPT contains '10' for comboxes based on SCHLST - IE. FQIDs
            // This templateScreen does handle these combos - wherever these Fieldnumbers exist, a value lookup would occur during a paint event

            string comboCode = _encoding.GetString(bytes, 1, 4).Trim();
            int actualPos = 7;
            const int COMBO_CHOICE_LENGTH = 35;
            int dataLength = bytes.Length;

            while (actualPos < dataLength)
            {
                int valueLength = ((dataLength - actualPos) < COMBO_CHOICE_LENGTH) ? (dataLength - actualPos) : COMBO_CHOICE_LENGTH;

                string content = _encoding.GetString(bytes, actualPos, valueLength).Trim();
                if (!string.IsNullOrEmpty(content))
                {
                    if (_comboxSettings.ContainsKey(comboCode))
                    {
                        _comboxSettings[comboCode].Add(content);
                    }
                    else
                    {
                        var comboboxValues = new List<String> { content };
                        _comboxSettings.Add(comboCode, comboboxValues);
                    }
                }
                actualPos = actualPos + COMBO_CHOICE_LENGTH;
            }
        }

        /// <summary>
        /// The first 3 bytes give the starting window number. Each following 8-byte record is row,
        /// column, height and width as 2-digit values, and applies to the next window number. For
        /// example, "001" + "02030510" places window 1 at x=3, y=2 with width 10 and height 5. A
        /// trailing record shorter than 8 bytes is ignored.
        /// </summary>
        private void ProcessWindow(byte[] data)
        {
            var currentWindowNr = int.Parse(_encoding.GetString(data, 0, 3));
            int currentPosInData = 3;
			
            while (data.Length >= currentPosInData + 8)
            {
                String record = _encoding.GetString(data, currentPosInData, 8);

                currentPosInData += 8;
                // Bug #25158 Do not raise error on blank records.
                if (String.IsNullOrEmpty(record.Trim()))
                {
                    // A blank record still uses up a window number, so the records after it keep
                    // their positions in the sequence.
                    currentWindowNr++;
                    continue;
                }

                int y = int.Parse(record.Substring(0, 2));
                int x = int.Parse(record.Substring(2, 2));
                int height = int.Parse(record.Substring(4, 2));
                int width = int.Parse(record.Substring(6, 2));

                var windowDim = new Rectangle(x, y, width, height);
                Window window = GetWindowContents(currentWindowNr);
                window.Position = windowDim;

                currentWindowNr++;
            }
        }

        private bool ProcessFieldParams(int windowNr, byte[] data)
        {
            Window window = GetWindowContents(windowNr);
            String strLineNo = _encoding.GetString(data, 0, 3).Trim();
            int lineno = int.Parse(strLineNo);
            const int valueLength = 18;

            for (var actualPos = 3; data.Length > actualPos; actualPos += valueLength, lineno++)
            {
                string value;
                if (data.Length >= actualPos + valueLength)
                {
                    value = _encoding.GetString(data, actualPos, valueLength);
                }
                else
                {
                    // Handle a record which contains less than 18 characters
                    value = _encoding.GetString(data, actualPos, data.Length - actualPos).PadRight(valueLength);
                }
               
                // If value has no content, then no fields are on this line
                if (String.IsNullOrEmpty(value.Trim()))
                    continue;

                var fieldParams = new FieldParameters(value);

                // do not show trashed field record as exception in SunSystems UI writes corrupted parameter
                if (fieldParams.StartColumn < 0)
                {
                    Console.Out.WriteLine("Trashed field record {0}" , value);
                    continue;
                }

                // Only these display modes are added to the window; any other mode is written to
                // the console and the field is dropped.
                if (fieldParams.DisplayMode == ' ' || fieldParams.DisplayMode == 'S' ||
                    fieldParams.DisplayMode == 'T' || fieldParams.DisplayMode == 'M' ||
                    fieldParams.DisplayMode == 'D' || fieldParams.DisplayMode == 'A' ||
                    fieldParams.DisplayMode == 'Y')
                    window.AddField(lineno, fieldParams);
                else
                    Console.Out.WriteLine("Invalid display mode {1} on line {0}", lineno, fieldParams.DisplayMode);
            }
            return true;
        }

        /// <summary>
        /// Row 1 becomes the window caption. Other rows are split into labels at byte offsets. A
        /// label starts at the first character that is not a space, '|' or '*', and ends at two
        /// consecutive spaces, at '|', or at '*' directly after exactly one space. For example, "AB
        /// CD|" gives "AB" at 0 with length 2 and "CD" at 4 with length 2.
        /// </summary>
        private void ProcessText(int windowNr, byte[] data)
        {
            Window window = GetWindowContents(windowNr); 
            int row = int.Parse(_encoding.GetString(data, 0, 2));

            int dataLength = data.Length - 2;
            byte[] bytes = new byte[dataLength];
            Array.Copy(data, 2, bytes, 0, dataLength);

            String line = _encoding.GetString(data, 2, dataLength);

            if (row == 1)
            {
                window.Caption = _encoding.GetString(data, 2, data.Length - 2).Trim();
                return;
            }

            int start = -1;
            int spaceCount = 0;
            int bytePos = 0;
            foreach (char c in line)
            {
                if (c == ' ')
                {
                    spaceCount++;
                    if (spaceCount == 2 && start >= 0)
                    {
                        // bytePos points at the second space, so for "AB  " this is 3 - 0 - 2 + 1
                        // = 2.
                        int length = bytePos - start - spaceCount + 1;
                        AddLabelElement(window, bytes, start, length, row);
                        start = -1;
                    }
                }
                else if (c == '|')
                {
                    if (start >= 0)
                    {
                        int length = bytePos - start;
                        AddLabelElement(window, bytes, start, length, row);
                        start = -1;
                    }
                }
				else if (c == '*')
					// only works for spaces not special characters
					  { 
						  if (spaceCount == 1 && start >= 0)
						  { 
							  int length = bytePos - start - spaceCount; 
							  AddLabelElement(window, bytes, start, length, row); 
							  start = -1; 
						  }
					  }
                else
                {
                    spaceCount = 0;
                    if (start < 0)
                        start = bytePos;

                }
                // Positions advance by the encoded byte length of each character, so the offsets
                // still index the byte array correctly when characters take more than one byte.
                bytePos += _encoding.GetBytes(c.ToString()).Length;

            }
            // A label still open at the end of the row runs to the last byte.
            if (start >= 0)
            {
                int length = bytes.Length - start;
                AddLabelElement(window, bytes, start, length, row);
            }
        }
        /// <summary>
        /// The byte offset within the row is used as the label's column.
        /// </summary>
        private void AddLabelElement(Window winContents, byte[] line, int start, int length, int row)
        {
            string content = _encoding.GetString(line, start, length);
            var labelParams = new LabelParameters(row, start, length, content);
            winContents.AddLabel(labelParams);
        }

        /// <summary>
        /// Each collected field hint is matched to a field by its field number in its window.
        /// Calendar hints store their reference on the field. Combo hints need choices from a "C"
        /// line under the same reference. Checkbox hints need a reference of at least 2 non-blank
        /// characters. Other types stay valid without changes. A valid hint that does not use the
        /// default coordinate also moves the field to its row and column.
        /// </summary>
        private void AddHintField()
        {
            foreach (HintFieldInfo fieldInfo in _hintFields)
            {
                // This creates an empty window when the hint names an unknown window, and the
                // field lookup then fails into the error dialog.
                Window window = GetWindowContents(fieldInfo.WindowNumber);

                FieldParameters fieldParams;
                if (window.TryGetFieldParams(fieldInfo.FieldNumber, out fieldParams))
                {
                    bool isValid = true;
                    switch (fieldInfo.FieldType)
                    {
                        case FieldType.Calendar:
                            fieldParams.CalendarInfo = fieldInfo.Reference;
                            break;
                        case FieldType.ComboBox:
                            // Retrieve the field content
                            isValid = _comboxSettings.TryGetValue(fieldInfo.Reference, out var comboChoices);
                            if (isValid)
                            {
                                // Handling the combo key when the list of choices are empty, an acceptable scenario for a template screen, eg ProcessFromPayroll
                                if (comboChoices != null && comboChoices.Count > 0)
                                {
                                    fieldParams.ComboChoices = comboChoices;
                                    fieldParams.ComboReference = fieldInfo.Reference;
                                }
                            }
                            else
                            {
                                string title = string.Format("Invalid ComboBox reference '{0}'", fieldInfo.Reference);
                                string message = string.Format("ComboBox content was not supplied for ComboBox reference {0}; hint ignored/control removed", fieldInfo.Reference);
                                HintErrorReporter.ShowHintErrorDialog(_templateName, fieldInfo.WindowNumber, fieldInfo.FieldNumber, title, message);
                            }
                            break;
                        case FieldType.CheckBox:
                            // expect 4 checkbox settings - 2 display pairs values i.e. CHECKED/UNCHECKED
                            // but only supply values for CHECK value to be returned
                            isValid = !string.IsNullOrEmpty(fieldInfo.Reference) && ((fieldInfo.Reference.Trim().Length >= 2));
                            if (isValid)
                            {
                                fieldParams.CheckboxInfo = fieldInfo.Reference;
                            }
                            else
                            {
                                string message = string.Format("Invalid CheckBox hint string '{0}'", fieldInfo.Reference);
                                HintErrorReporter.ShowHintErrorDialog(_templateName, fieldInfo.WindowNumber, fieldInfo.FieldNumber, message, "CheckBox hint has not supplied the required 2 return values; hint ignored/control removed");
                            }
                            break;
                    }
                    if (isValid && (!fieldInfo.IsDefaultCoordinate))
                    {
                        fieldParams.Line = fieldInfo.Row;
                        fieldParams.StartColumn = fieldInfo.Column;
                    }
                }
                else
                {
                    HintErrorReporter.ShowHintErrorDialog(_templateName, fieldInfo.WindowNumber, fieldInfo.FieldNumber,
                        "Invalid UI Field Hint", String.Format("Hint : '{0}', field hint ignored", fieldInfo.FieldNumber.ToString()));
                }
            }
        }

        /// <summary>
        /// New-label hints add a label. Other hints look up an existing label at UICoordinate. With
        /// the default new coordinate the label's text is replaced, and a blank new text empties it
        /// with length 0. With any other coordinate the label is moved and its text is replaced
        /// only when new text is given. A coordinate that matches no label shows a dialog.
        /// </summary>
        private void AddHintLabel()
        {
            if (_hintLabels.Count > 0)
            {
                foreach (HintLabelInfo labelInfo in _hintLabels)
                {
                    Window window = GetWindowContents(labelInfo.WindowNumber);
                     
                    if (labelInfo.IsNewLabel)
                    {
                        LabelParameters label = new LabelParameters(labelInfo.NewRow, labelInfo.NewColumn, labelInfo.NewLength, labelInfo.NewText);
                        window.AddLabel(label);
                    }
                    else
                    {
                        LabelParameters labelParams;
                        if (window.TryGetLabelByCoordinate(labelInfo.UICoordinate, out labelParams))
                        {
                            if (labelInfo.IsDefaultNewCoordinate)
                            {
                                // this means that the hintCoordinate is default, need to replace the text
                                if (String.IsNullOrEmpty(labelInfo.NewText))
                                {
                                    labelParams.Text = string.Empty;
                                    labelParams.Length = 0;
                                }
                                else
                                {
                                    labelParams.Text = labelInfo.NewText;
                                    labelParams.Length = labelInfo.NewLength;
                                }
                            }
                            else
                            {
                                labelParams.Row = labelInfo.NewRow;
                                labelParams.Col = labelInfo.NewColumn;

                                // if new text is supplied then it is swapped out too
                                if(!String.IsNullOrEmpty(labelInfo.NewText))
                                {
                                    labelParams.Text = labelInfo.NewText;
                                    labelParams.Length = labelInfo.NewLength;
                                }
                           }
                        }
                        else
                        {
                            string message = string.Format("Erroneous existing text string co-ordinate '{0}'", labelInfo.Coordinate);
                            HintErrorReporter.ShowHintErrorDialog(_templateName, labelInfo.WindowNumber,
                                HintErrorReporter.LABEL_FIELD_NUM, message, "Co-ordinate does not match 1st byte of a text string/label; UI Text string hint ignored");
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Gets the window or creates and registers it. Every call on an existing window resets its
		/// ActualSize to Size.Empty, including the calls made while parsing and applying hints.
		/// </summary>
		public Window GetWindowContents(int windowNr)
		{
			Window window;
			if (_windowContents.ContainsKey(windowNr))
			{
				window = _windowContents[windowNr];
				window.ActualSize = Size.Empty;
			}
			else
			{
				window = new Window(this, windowNr);
				AddWindow(window);
			}
			return window;
		}

		/// <summary>
		/// A window with the same number replaces the stored one.
		/// </summary>
		public void AddWindow(Window window)
		{
			_windowContents[window.WindowNr] = window;
		}

        /// <summary>
        /// The key is the first 2 bytes and the value is the rest of the line; a later line with
        /// the same key replaces the earlier one.
        /// </summary>
        private void ProcessSelections(byte[] data)
        {
            int keyLength = 2;
            string selKey = _encoding.GetString(data, 0, keyLength);
            string selValObj = _encoding.GetString(data, keyLength, (data.Length - keyLength));
            _selctions[selKey] = selValObj;
        }

        public String GetSelection(String selectionCode)
        {
            // Padding to 2 characters lets "A" match a stored "A " key; codes longer than 2
            // characters are not shortened and so do not match.
            selectionCode = selectionCode.PadRight(2);
            String selValues = null;
            _selctions.TryGetValue(selectionCode, out selValues);
            return selValues;
        }

        public bool IsMActionRemoved
        {
            get { return _isMActionRemoved; }
            set { _isMActionRemoved = value; }
        }

        public String TemplateName
        {
            get { return _templateName; }
        }
    }
}
