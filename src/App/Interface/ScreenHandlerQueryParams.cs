/*
 * Exposes the query-parameter block that follows SH_SCREEN_PARAMETERS as properties over the base
 * class's field helpers. The records chain from that anchor with widths adding up to 100, and the
 * three filler records have no property. Numeric fields such as the field number, key offset and
 * lengths keep strings in their backing fields and convert through GetIntField and SetIntField,
 * while the one-character fields use the string helpers. The public static strings hold
 * single-letter codes declared alongside the block.
 */
using System;
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.App.Interface {

	/// <summary>
	/// Encapuslates the SH-SCREEN-PARAMETER fileds
	/// </summary>
	public class ScreenHandlerQueryParams : ScreenHandlerParams {
		/// <summary>
		/// The field number and key offset get three characters each, the key and data lengths two
		/// each.
		/// </summary>
		public static readonly CobolRecord SH_QRY_FIELD_NO = new CobolRecord(SH_SCREEN_PARAMETERS, 3);
		public static readonly CobolRecord SH_QRY_IND = new CobolRecord(SH_QRY_FIELD_NO, 1);
		public static readonly CobolRecord SH_QRY_KEY = new CobolRecord(SH_QRY_IND, 1);
		public static readonly CobolRecord SH_QRY_KEYOFFSET = new CobolRecord(SH_QRY_KEY, 3);
		public static readonly CobolRecord SH_QRY_KEYLENGTH = new CobolRecord(SH_QRY_KEYOFFSET, 2);
		public static readonly CobolRecord SH_QRY_DTALENGTH = new CobolRecord(SH_QRY_KEYLENGTH, 2);
		public static readonly CobolRecord FILLER1 = new CobolRecord(SH_QRY_DTALENGTH, 8);
		public static readonly CobolRecord SH_QRY_SELECTION = new CobolRecord(FILLER1, 1);
		public static readonly CobolRecord FILLER2 = new CobolRecord(SH_QRY_SELECTION, 3);
		public static readonly CobolRecord FILLER3 = new CobolRecord(FILLER2, 76);
 
		/// <summary>
		/// These are plain public static fields, not const or readonly, so any code can reassign
		/// them at run time and every later reader sees the new value.
		/// </summary>
		public static string QueryEnabled = "Y";
		public static string QueryDisabled = "N";
		public static string QueryByCode = "P";
		public static string QueryLookUp = "L";
		public static string QueryData2 = "D";

		private string _ind;
		private string _fieldNr;
		private string _key;
		private String _dtaLength;
		private String _keyLength;
		private String _keyOffset;
		private string _selection;

		public ScreenHandlerQueryParams(System.IntPtr ptr) : base(ptr) {
		}

		/// <summary>
		/// Read and written as an integer, but backed by a string field passed to the int helpers
		/// by reference.
		/// </summary>
		public int FieldNumber {
			get {
				return GetIntField(ref _fieldNr, SH_QRY_FIELD_NO);
			}
			set {
				SetIntField(ref _fieldNr, value, SH_QRY_FIELD_NO);
			}
		}

		public string Ind {
			get {
				return GetStringField(ref _ind, SH_QRY_IND);
			}
			set {
				SetStringField(ref _ind, value, SH_QRY_IND);
			}
		}

		public string Key {
			get {
				return GetStringField(ref _key, SH_QRY_KEY);
			}
			set {
				SetStringField(ref _key, value, SH_QRY_KEY);
			}
		}

		public int KeyOffset {
			get {
				return GetIntField(ref _keyOffset, SH_QRY_KEYOFFSET);
			}
			set {
				SetIntField(ref _keyOffset, value, SH_QRY_KEYOFFSET);
			}
		}

		public int KeyLength {
			get {
				return GetIntField(ref _keyLength, SH_QRY_KEYLENGTH);
			}
			set {
				SetIntField(ref _keyLength, value, SH_QRY_KEYLENGTH);
			}
		}

		public int DataLength {
			get {
				return GetIntField(ref _dtaLength, SH_QRY_DTALENGTH);
			}
			set {
				SetIntField(ref _dtaLength, value, SH_QRY_DTALENGTH);
			}
		}

		public string Selection {
			get {
				return GetStringField(ref _selection, SH_QRY_SELECTION);
			}
			set {
				SetStringField(ref _selection, value, SH_QRY_SELECTION);
			}
		}
	}
}
