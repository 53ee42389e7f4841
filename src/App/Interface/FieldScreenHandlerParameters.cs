/*
 * Gives typed access to a screen handler FIELD parameter set held in memory behind a native
 * pointer that is passed to the base class. Each property keeps a string backing field and passes
 * it by reference, together with a record descriptor such as SH_FIELD_NO, to a base class getter
 * or setter, which converts the text to an int or string and back. ToString and IsSelectionField
 * both read FieldNumber, so both depend on the SH_FIELD_NO slot.
 */
using System;

namespace Dorveren.SunSystems.V4.App.Interface
{
	/// <summary>
	/// Encapsulates a FIELD Screen handler parameter set
	/// </summary>
	/// <remarks>All Screen Handler parameters are strings and they must be converted to their correct values when accessed.</remarks>
	public class FieldScreenHandlerParameters : ScreenHandlerParams
	{
		/// <summary>
		/// This is the FieldNumber value that IsSelectionField treats as the selection field.
		/// </summary>
		private const int SELECTION_FIELD_NUM = 80;

		// Common
		private string _fieldNumber;
		/// <summary>
		/// These are the backing strings for the properties below. Each is passed by reference, so
		/// the base helper it is handed to can read or replace it.
		/// </summary>
		private string _fieldLength;
		private string _fieldType;
		private string _fieldJustification;
		private string _fieldDisplay;
		private string _lastFieldValid;
		private string _fieldAmountDec;
		private string _fieldLineNo;
		private string _cursor;
		private string _allowPaging;
		private string _fieldAction;

		//SH_ACCEPT
		private string _fieldTo;

		//SH_SCREEN_DATA
		private string _fieldLineNumberFrom;
		private string _fieldLineNumberTo;

		public FieldScreenHandlerParameters(IntPtr ptr)
			: base(ptr)
		{
		}

		/// <summary>
		/// String representation of the parameters for debugging
		/// </summary>
		/// <remarks></remarks>
		public override string ToString()
		{
			return string.Format("Field {0}: {1}", FieldNumber, base.ToString());
		}

		#region Common field properties

		/// <summary>
		/// This reads through GetExactIntField, as DecimalPlaces and Cursor do, while FieldTo,
		/// FieldLength and the line numbers use GetIntField.
		/// </summary>
		public int FieldNumber
		{
			get { return GetExactIntField(ref _fieldNumber, SH_FIELD_NO); }
			set { SetIntField(ref _fieldNumber, value, SH_FIELD_NO); }
		}

		public int FieldTo
		{
			get { return GetIntField(ref _fieldTo, SH_FIELD_TO); }
		}

		public int FieldLength
		{
			get { return GetIntField(ref _fieldLength, SH_FIELD_LENGTH); }
			set { SetIntField(ref _fieldLength, value, SH_FIELD_LENGTH); }
		}

		public int DecimalPlaces
		{
			get { return GetExactIntField(ref _fieldAmountDec, SH_FIELD_AMOUNT_DEC); }
		}

		public string FieldType
		{
			get { return GetStringField(ref _fieldType, SH_FIELD_TYPE); }
			set { SetStringField(ref _fieldType, value, SH_FIELD_TYPE); }
		}

		public string Justification
		{
			// The getter reads through GetFullStringField while the setter uses SetStringField,
			// the same pairing as FieldDisplay.
			get { return GetFullStringField(ref _fieldJustification, SH_FIELD_JUST); }
			set { SetStringField(ref _fieldJustification, value, SH_FIELD_JUST); }
		}

		public string FieldDisplay
		{
			get { return GetFullStringField(ref _fieldDisplay, SH_FIELD_DISPLAY); }
			set { SetStringField(ref _fieldDisplay, value, SH_FIELD_DISPLAY); }
		}

		public int FieldLineNumber
		{
			get { return GetIntField(ref _fieldLineNo, SH_LINE_NO); }
			set { SetIntField(ref _fieldLineNo, value, SH_LINE_NO); }
		}

		public int FieldLineNumberFrom
		{
			get { return GetIntField(ref _fieldLineNumberFrom, SH_LINE_NO_FROM); }
			set { SetIntField(ref _fieldLineNumberFrom, value, SH_LINE_NO_FROM); }
		}

		public int FieldLineNumberTo
		{
			get { return GetIntField(ref _fieldLineNumberTo, SH_LINE_NO_TO); }
			set { SetIntField(ref _fieldLineNumberTo, value, SH_LINE_NO_TO); }
		}

		public string LastFieldValid
		{
			get { return GetStringField(ref _lastFieldValid, SH_LAST_FIELD_VALID); }
			set { SetStringField(ref _lastFieldValid, value, SH_LAST_FIELD_VALID); }
		}

		public int Cursor
		{
			get { return GetExactIntField(ref _cursor, SH_CURSOR); }
			set { SetIntField(ref _cursor, value, SH_CURSOR); }
		}

		/// <summary>
		/// This compares FieldNumber with SELECTION_FIELD_NUM: field 80 gives true and field 79
		/// gives false.
		/// </summary>
		public bool IsSelectionField
		{
			get { return FieldNumber == SELECTION_FIELD_NUM; }
		}
		#endregion
	}
}
