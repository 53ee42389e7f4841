/*
 * Wraps the login area of the screen-handler block, reached through the pointer given to the base
 * class, as string properties. Each static CobolRecord is declared from the record before it plus
 * a width, starting after LINK_ISSUE_AREA, so the list reads as a fixed-width layout whose widths
 * add up to 260. Every property reads and writes through the base helpers GetStringField and
 * SetStringField, handing over its private backing string by reference together with the matching
 * record.
 */
namespace Dorveren.SunSystems.V4.App.Interface {

	/// <summary>
	/// This sublclass of <code>ScreenHandlerParams</code> encapsulates the access of the 
	/// special fields in the <code>SH-LOGIN-AREA</code>.
	/// </summary>
	public class ScreenHandlerLoginParams : ScreenHandlerParams {
		/// <summary>
		/// Static readonly fields are initialized in textual order, so each record can use the one
		/// declared above it; moving a line below a record that is built from it would hand that
		/// record a null predecessor. Each later record is built from this one, so its width
		/// matters to the whole chain.
		/// </summary>
		public static readonly CobolRecord LINK_SYSTEM_ID = new CobolRecord(LINK_ISSUE_AREA, 2);
		public static readonly CobolRecord LINK_DATABASE_CODE = new CobolRecord(LINK_SYSTEM_ID, 3);
		public static readonly CobolRecord LINK_AB_MARKER = new CobolRecord(LINK_DATABASE_CODE, 1);
		public static readonly CobolRecord LINK_OPERATOR_ID = new CobolRecord(LINK_AB_MARKER, 3);
		public static readonly CobolRecord LINK_OP_NAME = new CobolRecord(LINK_OPERATOR_ID, 25);
		public static readonly CobolRecord LINK_QUERY_LEVEL = new CobolRecord(LINK_OP_NAME, 1);
		public static readonly CobolRecord LINK_PROCESS_MODE = new CobolRecord(LINK_QUERY_LEVEL, 1);
		public static readonly CobolRecord LINK_LD_NAME = new CobolRecord(LINK_PROCESS_MODE, 30);
		public static readonly CobolRecord LINK_AB_NAME = new CobolRecord(LINK_LD_NAME, 21);
		/// <summary>
		/// The 160-character span is exposed as a single raw string through AnalLengths; nothing
		/// here splits it into parts.
		/// </summary>
		public static readonly CobolRecord LINK_ANAL_LENGTHS = new CobolRecord(LINK_AB_NAME, 160);
		/// <summary>
		/// The closing filler of the layout is still readable and writable through the Filler
		/// property.
		/// </summary>
		public static readonly CobolRecord LINK_LOGIN_AREA_FILLER = new CobolRecord(LINK_ANAL_LENGTHS, 13);
		private string _systemId;
		private string _databaseCode;
		private string _aBMarker;
		private string _operatorId;
		private string _oPName;
		private string _queryLevel;
		private string _processMode;
		private string _lDName;
		private string _aBName;
		private string _analLengths;
		private string _filler;


		public ScreenHandlerLoginParams(System.IntPtr ptr) : base(ptr) {
		}

		/// <summary>
		/// No property here checks length itself; the value, backing field and record go straight
		/// to SetStringField, and this record is 3 characters wide.
		/// </summary>
		public string DatabaseCode {
			get {
				return GetStringField(ref _databaseCode, LINK_DATABASE_CODE);
			}
			set {
				SetStringField(ref _databaseCode, value, LINK_DATABASE_CODE);
			}
		}

		public string ABMarker {
			get {
				return GetStringField(ref _aBMarker, LINK_AB_MARKER);
			}
			set {
				SetStringField(ref _aBMarker, value, LINK_AB_MARKER);
			}
		}

		public string OperatorId {
			get {
				return GetStringField(ref _operatorId, LINK_OPERATOR_ID);
			}
			set {
				SetStringField(ref _operatorId, value, LINK_OPERATOR_ID);
			}
		}

		public string OPName {
			get {
				return GetStringField(ref _oPName, LINK_OP_NAME);
			}
			set {
				SetStringField(ref _oPName, value, LINK_OP_NAME);
			}
		}

		public string QueryLevel {
			get {
				return GetStringField(ref _queryLevel, LINK_QUERY_LEVEL);
			}
			set {
				SetStringField(ref _queryLevel, value, LINK_QUERY_LEVEL);
			}
		}

		public string ProcessMode {
			get {
				return GetStringField(ref _processMode, LINK_PROCESS_MODE);
			}
			set {
				SetStringField(ref _processMode, value, LINK_PROCESS_MODE);
			}
		}

		public string LDName {
			get {
				return GetStringField(ref _lDName, LINK_LD_NAME);
			}
			set {
				SetStringField(ref _lDName, value, LINK_LD_NAME);
			}
		}

		public string ABName {
			get {
				return GetStringField(ref _aBName, LINK_AB_NAME);
			}
			set {
				SetStringField(ref _aBName, value, LINK_AB_NAME);
			}
		}

		public string AnalLengths {
			get {
				return GetStringField(ref _analLengths, LINK_ANAL_LENGTHS);
			}
			set {
				SetStringField(ref _analLengths, value, LINK_ANAL_LENGTHS);
			}
		}

		public string Filler {
			get {
				return GetStringField(ref _filler, LINK_LOGIN_AREA_FILLER);
			}
			set {
				SetStringField(ref _filler, value, LINK_LOGIN_AREA_FILLER);
			}
		}
	}
}
