using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI
{
	/// <summary>
	/// Represents a ComboBox managed by Screen Handlers
	/// </summary>
	/// <remarks>Inherits from <see cref="System.Windows.Forms.ComboBox"/> but overrides the Text property 
	/// so it is possible to cache text entered using the keyboard</remarks>
	public class ChoiceComboBox : ComboBox, Model.IFieldValues
	{
		/// <summary>
		/// Upper bound on how many typed characters are combined into one lookup text; a choice key
		/// is at most three characters.
		/// </summary>
		private const int MAX_KEY_CACHE_LENGTH = 3;
		/// <summary>
		/// Milliseconds allowed between key presses before typing starts a new lookup text.
		/// </summary>
		private const int KEY_DELAY_PERIOD = 750;
		private const int BUTTON_WIDTH = 15;
		private const int MIN_CHOICE_WIDTH = 20;

		private ChoiceComboBoxItem _selectedChoice;
		private List<ChoiceComboBoxItem> _choices = new List<ChoiceComboBoxItem>();
		private string _cachedValue = string.Empty;
		private Stopwatch watch = new Stopwatch();
		private int _keyCacheLength = MAX_KEY_CACHE_LENGTH;
		private string _reference;
		private string _templateName;
		private int _windowNr;
		private int _fieldNr;

		public ChoiceComboBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Specialised Constructor - sets the Metadata for the ComboBox
		/// </summary>
		public ChoiceComboBox(string templateName, int windowNr, int fieldNr, string reference, int length)
			: this()
		{
			_templateName = templateName;
			_windowNr = windowNr;
			_fieldNr = fieldNr;
			_reference = reference;

			// set the key cache length but if it is greater than the maximum it should always be the maximum
			if ((length > 0) && (length < MAX_KEY_CACHE_LENGTH))
			{
				_keyCacheLength = length;
			}
		}

		/// <summary>
		/// Adds the choices to the Combo box.
		/// </summary>
		/// <param name="choices">The choices.</param>
		/// <remarks>The method also calculates the width of the ComboBox</remarks>
		public void AddChoices(IList<string> choices)
		{
			// Width floor: with no measurable choices the box is still 20 + 15 = 35 pixels wide.
			int maxWidth = MIN_CHOICE_WIDTH;

			if (choices.Count > 0)
			{
				foreach (string choice in choices)
				{
					// Null entries are skipped; the rest must be at least three characters long or
					// ChoiceComboBoxItem throws.
					if (choice != null)
					{
						ChoiceComboBoxItem acc = new ChoiceComboBoxItem(choice);
						// Choices go only into _choices here; Items is filled from it on first
						// focus in OnEnter.
						_choices.Add(acc);

						// find out the maximum width necessary to render the values, will display *key*-*text* or 
						// just *text* based on setting in ChoiceComboBoxItem._showKeyPrompt
						Size s = TextRenderer.MeasureText(acc.ToString(), this.Font);
						if (s.Width > maxWidth)
						{
							maxWidth = s.Width;
						}
					}
				}
			}

			// Example: a widest text of 80 pixels gives a width of 95, leaving room for the
			// drop-down button.
			this.Width = maxWidth + BUTTON_WIDTH;
		}

		/// <summary>
		/// Gets or sets the field value.
		/// </summary>
		/// <value>The field value.</value>
		public string FieldValue
		{
			get
			{
				// if we stored the value then assume the user choose from dropdown under duress (ScreenHandler like behaviour)
				// unchanged.
				if (_selectedChoice != null)
				{
					return _selectedChoice.Key;
				}

				// assume the user has typed a value directly in rather than chosen from the dropdown
				return this.Text;
			}
			set
			{
				if (value == null)
				{
					// clear the value, used when user has pressed Esc
					this.SelectedIndex = -1;
					_selectedChoice = null;
					this.Text = string.Empty;
				}
				else
				{
					// try to find the value in the choices, value is a single key (not the Text stored in the combobox)
					string key = value.Trim();
					// Keys are stored upper-cased and compared exactly here, so the value must
					// already be upper case to match.
					ChoiceComboBoxItem choice = null;

					foreach (ChoiceComboBoxItem c in _choices)
					{
						if (c.Key.Equals(key))
						{
							choice = c;
							break;
						}
					}

					// Assigning SelectedItem and Text raises the change handlers, which can reset
					// _selectedChoice; the assignment after this block restores the found choice,
					// or null.
					if (choice != null)
					{
						// set the value if it is found				
						SelectedItem = choice;
						this.Text = choice.ToString();
					}
					else
					{
						// error if not found
						this.SelectedIndex = -1;
						_selectedChoice = null;
						this.Text = key;

						// An empty or blank key only clears the box; nothing is reported.
						if (!string.IsNullOrEmpty(key))
						{
							string message = string.Format("Invalid Code '{0}' supplied by application", key);
							string logMessage = string.Format("The code supplied is not recognised by ComboBox Reference {0}", Reference);

							HintErrorReporter.ShowHintErrorDialog(TemplateName, WindowNumber, FieldNumber, message, logMessage);
						}
					}

					// record the chosen value
					_selectedChoice = choice;
				}
			}
		}

		#region Format 1 Metadata returned by ChoiceComboBoxes
		/// <summary>
		/// Gets the reference.
		/// </summary>
		/// <value>The reference.</value>
		/// <remarks>
		/// Format 1 metadata
		/// </remarks>
		public string Reference
		{
			get { return _reference; }
		}

		/// <summary>
		/// Gets the name of the template.
		/// </summary>
		/// <value>The name of the template.</value>
		/// <remarks>
		/// Format 1 metadata
		/// </remarks>
		public string TemplateName
		{
			get { return _templateName; }
		}

		/// <summary>
		/// Gets the window number.
		/// </summary>
		/// <value>The window nr.</value>
		/// <remarks>
		/// Format 1 metadata
		/// </remarks>
		public int WindowNumber
		{
			get { return _windowNr; }
		}

		/// <summary>
		/// Gets the field number.
		/// </summary>
		/// <value>The field nr.</value>
		/// <remarks>
		/// Format 1 metadata
		/// </remarks>
		public int FieldNumber
		{
			get { return _fieldNr; }
		}
		#endregion

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.ComboBox.TextChanged"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		/// <remarks>each time the text changes, e.x. a key is pressed, looks for a match for the entered text and
		/// selects the first match</remarks>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			// the selectedItem could be null; also if the selectedItem and the text content are out of sync
			// either by a programmed change to the text or a key press, the choices are searched for a key
			// matching the text and the first match is selected and cached
			if ((SelectedItem == null) || (!SelectedItem.ToString().Equals(Text)))
			{
				// The trimmed, upper-cased text is compared with each key, so typing "ab " selects
				// key "AB". The first match wins, so a duplicate key resolves to the earlier
				// choice.
				foreach (ChoiceComboBoxItem item in _choices)
				{
					if (item.Key.Equals(Text.ToUpperInvariant().Trim()))
					{
						SelectedItem = item;
						_selectedChoice = item;
						// Setting Text re-enters this handler; with SelectedItem already matching,
						// the nested call skips the search.
						Text = item.ToString();

						// A programmatic change on an unfocused box leaves its text selection
						// alone.
						if (Focused)
						{
							SelectAll();
						}
						return;
					}
				}

				_selectedChoice = null; // the selected item is not matching the text
			}

			// Unless a choice was just matched, the caret goes to the end of the text with nothing
			// selected.
			Select(this.Text.Length, 0);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// ChoiceComboBox
			//
			this.Enter += new System.EventHandler(OnEnter);
			this.SelectedValueChanged += new System.EventHandler(OnSelectedValueChanged);
			this.ResumeLayout(false);

		}

		//Added as the process in the Account Control programs is to type in a field then use the down/up
		//arrow keys to select the Account Number. We need to be able to overwrite the last value we got from
		//the dropdown box (if they need to simply amend the selected value).
		private void OnSelectedValueChanged(object sender, EventArgs e)
		{
			// Any selection from the list, including by arrow keys, becomes the stored choice;
			// SelectedIndex = -1 sets it to null.
			_selectedChoice = SelectedItem as ChoiceComboBoxItem;
		}

		private bool isIgnoreKey;
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.ComboBox.KeyDown"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"></see> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// we don't want this activity to occur if the Return key is pressed
			// or a modifier key (Control, Alt) is pressed
			isIgnoreKey = e.Control || e.Alt || e.KeyData == Keys.Return;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.ComboBox.KeyPress"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs"></see> that contains the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (!isIgnoreKey)
			{
				// unset the current selection, now the user is keying stuff in
				_selectedChoice = null;

				// Clearing SelectedIndex also nulls _selectedChoice through
				// OnSelectedValueChanged.
				if (e.KeyChar == 27) // escape pressed - clear keyboard values and selected Items
				{
					_cachedValue = string.Empty;
					this.SelectedIndex = -1;
					this.Text = _cachedValue;

					e.Handled = true;
				}
				else if (e.KeyChar == 8) // back space
				{
					// remove the last letter from cached value if it is more than 1 character
					if (_cachedValue.Length > 1)
					{
						_cachedValue = _cachedValue.Substring(0, _cachedValue.Length - 1);
					}
					else
					{
						_cachedValue = string.Empty;
					}

					// Backspace works on the cache, not at the caret: "ABC" becomes "AB" wherever
					// the caret is.
					this.Text = _cachedValue;
					e.Handled = true;
				}
				else
				{
					watch.Stop(); // stop the watch to measure the time since the previous key press

					// if the time elapsed between key presses is greater than the KEY_DELAY_PERIOD (750 milliseconds) then
					// effectively treat this as the beginning of a new cache
					if (watch.ElapsedMilliseconds > KEY_DELAY_PERIOD)
					{
						_cachedValue = e.KeyChar.ToString();
					}
					else if (_cachedValue.Length < _keyCacheLength) // if the cache is not yet the maximum permitted length then add the character to the cache
					{
						_cachedValue += e.KeyChar;
					}
					else // if the cache is already the maximum permitted length then the next character replaces the last character
					{
						// Example with a cache of 3: "A", "B", "C" typed quickly give "ABC", then
						// "D" gives "ABD"; after a pause over 750 ms, "X" gives "X".
						_cachedValue = _cachedValue.Substring(0, _keyCacheLength - 1) + e.KeyChar;
					}

					// Setting Text raises OnTextChanged, which selects the first choice whose key
					// matches the cache.
					this.Text = _cachedValue;

					// Marking the key handled keeps the ComboBox from inserting the character
					// itself, so the box text always comes from the cache.
					e.Handled = true;

					// restart the stopwatch
					watch.Reset();
					watch.Start();
				}
			}
		}

		/// <summary>
		/// Adds the choice values to the combo box when the OnEnter event is called
		/// </summary>
		private void OnEnter(object sender, EventArgs e)
		{
			// Items are filled once, on first focus; choices added after that never reach the
			// drop-down list.
			if (Items.Count == 0)
			{
				Items.AddRange(_choices.ToArray());
			}
		}
	}
	
	/// <summary>
	/// Class that holds the key and label of the ChoiceComboBox 
	/// </summary>
	public class ChoiceComboBoxItem
	{
		private const string BLANK = "";
		private const string UNDERLINE = "_";
		private const string SPACE = " ";

		private string _key;
		private string _label;

		/// <summary>
		/// Indicator whether key prompt should be included when
		/// ToString() is called.
		/// </summary>
		public static bool _showKeyPrompt = false;

		/// <summary>
		/// Constructor - parses the choice text into the Key and Label
		/// </summary>
		/// <param name="choice">The ChoiceSTring.</param>
		public ChoiceComboBoxItem(string choice)
		{
			// The first three characters form the key and must exist. Example: "AB Cash_Book"
			// gives key "AB" and label "Cash Book".
			string keyStr = choice.Substring(0, 3).TrimEnd();
			// A key of "_" stands for the blank key.
			if (UNDERLINE.Equals(keyStr))
			{
				keyStr = BLANK;
			}
			_key = keyStr.ToUpperInvariant();
			_label = choice.Substring(3).TrimEnd();
			_label = _label.Replace(UNDERLINE, SPACE);
			// The display text is fixed here, so changing _showKeyPrompt later affects only items
			// created afterwards; with the prompt on, the example shows "AB-Cash Book".
			_text = _showKeyPrompt ? string.Format("{0}-{1}", _key, _label) : _label;
		}

		private string _text;
		/// <summary>
		/// Overriden ToString() Method
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return _text;
		}		

		/// <summary>
		/// The key part of the choice
		/// </summary>
		/// <value></value>
		public string Key
		{
			get { return _key; }
		}

		/// <summary>
		/// The meaning part (label) of the choice
		/// </summary>
		/// <value></value>
		public string Label
		{
			get { return _label; }
		}
	}
}
