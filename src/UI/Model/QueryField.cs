/*
 * A screen field with a lookup button that carries a fixed-layout query descriptor string, updated
 * by character position. The descriptor comes from the template, and its character 11 decides
 * LookupEnabled at construction. SetInd rewrites that character and toggles query availability on
 * the control. CreateControl builds a QueriableEntryControl widened to fit the button, and
 * DoLookup marks the field queried and passes it to the owning screen model's PerformQuery.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.UI.Model
{
	public class QueryField : ScreenField
	{
		private bool _lookupEnabled;
		private string _queryData;
		private InteractiveScreenModel _screenModel;
		/// <summary>
		/// Set by DoLookup; once true, IsDefaultValue also checks the control's field value.
		/// </summary>
		private bool _isQueried;
		private bool _queryEnabled = true;

		public QueryField( int fieldNum, FieldParameters parameters )
			: base( fieldNum, parameters )
		{
		}

		/// <summary>
		/// A non-empty queryData must have at least 12 characters because index 11 is read; null or
		/// empty leaves QueryData null and lookup off.
		/// </summary>
		public QueryField( int fieldNum, FieldParameters parameters, string queryData ) : this( fieldNum, parameters )
		{
			if( !string.IsNullOrEmpty( queryData ) )
			{
				_queryData = queryData;
				_lookupEnabled = ( queryData[ 11 ] == 'Y' );
			}
		}

		#region Properties

		public string QueryData
		{
			get { return _queryData; }
			set { _queryData = value; }
		}

		public bool LookupEnabled
		{
			get { return _lookupEnabled; }
			set { _lookupEnabled = value; }
		}

		public bool IsQueried
		{
			get { return _isQueried; }
			set { _isQueried = value; }
		}

		public bool QueryEnabled
		{
			get { return _queryEnabled; }
			set { _queryEnabled = value; }
		}

		/// <summary>
		/// Writes the one-character indicator at offset 11. Only "N" disables querying; any other
		/// value enables it, on this field and on the control if one exists.
		/// </summary>
		public void SetInd( string value )
		{
			int offset = 11;
			int length = 1;
			SetData( offset, length, value );

			var qEntry = this.Control as QueriableEntryControl;

			if( "N".Equals( value ) )
			{
				this.QueryEnabled = false;
				if( qEntry != null )
				{ qEntry.QueryAvailable = false; }
			}
			else
			{
				this.QueryEnabled = true;
				if( qEntry != null )
				{ qEntry.QueryAvailable = true; }
			}
		}
		/// <summary>
		/// The descriptor slots written by these setters are 12–14 code offset, 15–16 code length,
		/// 17–19 lookup offset, 20–21 lookup length, 22–24 data offset and 25–26 data length.
		/// </summary>
		public void SetCodeOffset( string value )
		{
			int offset = 12;
			int length = 3;
			SetData( offset, length, value );
		}

		public void SetCodeLength( string value )
		{
			int offset = 15;
			int length = 2;
			SetData( offset, length, value );
		}

		public void SetLookupOffset( string value )
		{
			int offset = 17;
			int length = 3;
			SetData( offset, length, value );
		}

		public void SetLookupLenght( string value )
		{
			int offset = 20;
			int length = 2;
			SetData( offset, length, value );
		}

		public void SetDataOffset( string value )
		{
			int offset = 22;
			int length = 3;
			SetData( offset, length, value );
		}

		public void SetDataLength( string value )
		{
			int offset = 25;
			int length = 2;
			SetData( offset, length, value );
		}

		/// <summary>
		/// Needs QueryData to be set. The value should match length, or later columns shift.
		/// Nothing is written unless the data covers the whole slot: for a 27-character string,
		/// SetDataLength (25+2) is written.
		/// </summary>
		private void SetData( int offset, int length, string value )
		{
			// For example, SetCodeOffset("007") on a 30-character string keeps characters 0–11,
			// writes 007 and keeps characters 15 onward.
			if( _queryData.Length >= offset + length )
			{
				string beforeNeedle = _queryData.Substring( 0, offset );
				string afterNeedle = _queryData.Substring( offset + length );
				_queryData = beforeNeedle + value + afterNeedle;
			}
		}

		#endregion Properties

		#region Operations

		/// <summary>
		/// Keeps the panel and its screen model, which DoLookup needs later. The width is Length
		/// characters plus the lookup button: 10 characters at 7 pixels plus a 20-pixel button
		/// gives 90 before margins.
		/// </summary>
		public override Control CreateControl( DynamicScreenPanel container )
		{
			_panel = container;
			_screenModel = container.ScreenModel;

			int charWidth = SetCharWidth( container );
			int controlWidth = Length * charWidth;

			QueriableEntryControl queryField = new QueriableEntryControl( this );

			queryField.Font = container.NominalFont;
			queryField.MaxLength = Length;
			queryField.QueryAvailable = QueryEnabled;

			controlWidth += queryField.LookupButtonWidth;

			// control can never display more than Length characters...
			// -- however this is a query field with a query button, adjust
			//    its length to facilitate this

			InitializeControl( container, queryField, controlWidth );
			Control = queryField;
			Control.Visible = IsVisible;
			container.AddControl( this, queryField );

			return queryField;
		}

		/// <summary>
		/// Chooses the fixed-pitch width, the nominal width when there is a hint control, or
		/// otherwise the maximum character width, and caches the result in _charWidth.
		/// </summary>
		protected override int SetCharWidth( DynamicScreenPanel container )
		{
			if( this.Parameters.IsFixedPitch )
			{
				_charWidth = container.NominalFixedCharWidth;
			}
			else if( this.HasHintControl )
			{
				_charWidth = container.NominalCharWidth;
			}
			else
			{
				_charWidth = container.NominalMaxCharWidth;
			}
			return _charWidth;
		}

		/// <summary>
		/// Places the control on a 16-pixel grid, so column 5 gives Left 80. Tab order runs by
		/// group then sequence: group 2, sequence 7 gives TabIndex 20007.
		/// </summary>
		protected override void InitializeControl( DynamicScreenPanel container, System.Windows.Forms.Control control, int width )
		{
			control.Left = Start * 16;
			control.Top = Line * 16;
			control.Width = width + control.Margin.Horizontal;
			control.Height = container.NominalControlHeight;
			control.AutoSize = false;

			control.TabIndex = Group * 10000 + Sequence;

			if( this.Parameters.IsFixedPitch )
			{
				control.Font = container.FixedFont;
			}
		}

		/// <summary>
		/// Depends on CreateControl having run, since _screenModel is assigned only there.
		/// </summary>
		public void DoLookup()
		{
			IsQueried = true;
			_screenModel.PerformQuery( this );
		}

		#endregion Operations
		/// <summary>
		/// Passes only Length times the character width to the control's SetWidth; returns whether
		/// a control existed to update.
		/// </summary>
		public override bool ChangeLength( int newLength, DynamicScreenPanel container )
		{
			Length = newLength;

			if( IsControlCreated )
			{
				var queryControl = Control as QueriableEntryControl;
				if( queryControl != null )
				{
					queryControl.MaxLength = newLength;
					int charWidth = SetCharWidth( container );
					queryControl.SetWidth( Length * charWidth );
				}
			}

			return IsControlCreated;
		}

		/// <summary>
		/// After a lookup, the field counts as default only if the control exposes IFieldValues and
		/// both the raw value and that field value are empty; before any lookup the base rule
		/// applies.
		/// </summary>
		public override bool IsDefaultValue
		{
			get
			{
				if( IsQueried )
				{
					var fieldValues = Control as IFieldValues;
					return fieldValues != null &&
							string.IsNullOrEmpty( RawValue ) &&
							string.IsNullOrEmpty( fieldValues.FieldValue );
				}
				else
				{
					return base.IsDefaultValue;
				}
			}
		}
	}
}
