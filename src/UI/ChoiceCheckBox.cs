/*
 * A three-state check box that reads and writes a one-character code. The info string's first
 * character is the checked code and its second is the unchecked code, with "_" standing for blank.
 * Typed keys and values assigned through FieldValue both go through SetCheckStatus, which picks
 * the state, while CheckState changes from clicks rewrite the code. An assigned value that matches
 * neither code shows a hint error dialog naming the template, window and field.
 */
using System;
using System.Windows.Forms;
using LansaRio.Common.Util.Error;
using NamespaceResources = LansaRio.Common.Util.I18N.NamespaceResources;
using Dorveren.SunSystems.V4.UI.Model;

namespace Dorveren.SunSystems.V4.UI
{
	public class ChoiceCheckBox : CheckBox, IFieldValues
	{
		#region CONSTANTS
		
		private const string BLANK = "";
		private const string UNDER_LINE = "_";
		private const Int32 Esc_Char_Num = 27;

		#endregion
		
		#region FIELDS
		
		private string _yesValue;
		private string _noValue;
		private string _templateName;
		private int _windowNr;
		private int _fieldNr;
		private string _initialValue = BLANK;
		private string _text = String.Empty;

		#endregion
		
		#region CONSTRUCTORS

		public ChoiceCheckBox()
		{
			InitializeComponent();
		}
		
		public ChoiceCheckBox(string info) : this()
		{
			NullArgumentException.Check("info", info);
			
			// For info "Y_", the checked code is "Y" and the unchecked code is blank. Info shorter
			// than two characters makes Substring throw.
			_yesValue = info.Substring(0, 1).ToUpperInvariant();
			if (UNDER_LINE.Equals(_yesValue))
			{
				_yesValue = BLANK;
			}
			_noValue = info.Substring(1, 1).ToUpperInvariant();
			if (UNDER_LINE.Equals(_noValue))
			{
				_noValue = BLANK;
			}
			Padding = new Padding(2);
			TabStop = true;
		}
		
		public ChoiceCheckBox(string info, string templateName, int windowNr, int fieldNr) : this(info)
		{
			_templateName = templateName;
			_windowNr = windowNr;
			_fieldNr = fieldNr;
		}

		#endregion

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
		    // Enter and Esc (code 27) are passed on untouched. Any other key is upper-cased,
		    // trimmed and applied, so typing "y" with yes code "Y" checks the box, and a space
		    // becomes blank.
		    if (e.KeyChar != '\r' && e.KeyChar != ChoiceCheckBox.Esc_Char_Num)
		    {
		        string value = e.KeyChar.ToString().ToUpperInvariant().Trim();
		        SetCheckStatus(value);
		        e.Handled = true;
		    }
		    base.OnKeyPress(e);
		}
		
		/// <summary>
		/// Returns false only for a non-empty value that matches neither code. Blank input that
		/// matches no code, as with "YN", gives Indeterminate and still succeeds.
		/// </summary>
		private bool SetCheckStatus(string value)
		{
			bool success = true;
			if (_yesValue.Equals(value))
			{
				Checked = true;
				CheckState = CheckState.Checked;
			}
			else if (_noValue.Equals(value))
			{
				Checked = false;
				CheckState = CheckState.Unchecked;
			}
			else
			{
				CheckState = CheckState.Indeterminate;
				success = String.IsNullOrEmpty(value);
			}
			_text = value;

			return success;
		}
		
		protected override void OnKeyUp(KeyEventArgs kevent)
		{
			base.OnKeyUp(kevent);
			// Runs after the base key handling, so the final state after Space is the one for a
			// blank code.
			if (kevent.KeyCode == Keys.Space)
			{
				SetCheckStatus(BLANK);
				kevent.Handled = true;
			}
		}
		#region FIELDS - IFieldValues

		public string FieldValue
		{
			get
			{
				return _text;
			}
			set
			{
				_initialValue = value;
				_text = value;
				bool success = SetCheckStatus(value);
				if (!success)
				{
					string reason = string.Format("Invalid Code '{0}' supplied by application", value);
					// A blank unchecked code is shown as "_" in the help text, the same spelling
					// the info string uses.
					string noValueMessageString = _noValue;
					if (BLANK.Equals(noValueMessageString))
					{
						noValueMessageString = UNDER_LINE;	
					}
					string helpMessage = string.Format("The value supplied does not match CheckBox state values '{0}' (checked) or '{1}' (unchecked)", 
											_yesValue, noValueMessageString);
					HintErrorReporter.ShowHintErrorDialog(TemplateName, WindowNumber, FieldNumber, reason, helpMessage);	
				}
			}
		}
		
		#endregion
		
		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			if (Focused)
			{
				System.Drawing.Graphics g = pevent.Graphics;
				System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(
					System.Drawing.Drawing2D.HatchStyle.Percent50, System.Drawing.Color.Black, 
					System.Drawing.Color.White);
				System.Drawing.Pen pen = new System.Drawing.Pen(brush);
				// For a 24-pixel-high box, ycord is 24/2 - 9 = 3, so a 16 by 16 dotted square
				// marks focus at the left edge.
				int ycord = ClientSize.Height / 2 - 9;				
				g.DrawRectangle(pen, new System.Drawing.Rectangle(0, ycord , 16, 16));
			}
		}
		
		private void InitializeComponent()
		{
			SuspendLayout();
			MinimumSize = new System.Drawing.Size(24, 24);
			Size = new System.Drawing.Size(24, 24);
			ThreeState = true;
			CheckStateChanged += new EventHandler(OnCheckStateChanged);
			Click += new EventHandler(OnClick);
			ResumeLayout(false);		
		}
		
		/// <summary>
		/// Indeterminate leaves the code unchanged, so the text last applied stays in FieldValue.
		/// </summary>
		private void OnCheckStateChanged(object sender, EventArgs e)
		{
			if (CheckState == CheckState.Checked)
			{
				_text = _yesValue;
			}
			else if (CheckState == CheckState.Unchecked)
			{
				_text = _noValue;
			}
		}
		
		private void OnClick(object sender, EventArgs e)
		{
			// A click that leaves the box indeterminate moves it on to unchecked, so the mouse
			// never lands on the blank state.
			if (CheckState == CheckState.Indeterminate)
			{
				CheckState = CheckState.Unchecked;
			}
		}
		
		#region IMPLEMENTATION IFIELDVALUES
		public string TemplateName
		{
			get { return _templateName; }
		}
		
		public int WindowNumber
		{
			get { return _windowNr; }
		}
		
		public int FieldNumber
		{
			get { return _fieldNr; }
		}
		
		#endregion
	}
}
