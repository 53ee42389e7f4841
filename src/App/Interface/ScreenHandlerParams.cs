/*
 * Gives typed read and write access to the fields of a native screen-handler parameter block that
 * callers pass in as an IntPtr, and adds a numeric display formatter and a table of response key
 * codes. Static CobolRecord fields describe the layout, each built from a preceding record and a
 * length, and ScreenHandlerParams reads and writes through them against the one pointer it holds.
 * Most properties cache their value in a private string on first read, so later reads return the
 * cache rather than the memory, while setters update both. The subclasses add permission, printer
 * and date-period fields over the same pointer, and NumericFormatter turns fixed-width amount
 * strings into display text.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Dorveren.SunSystems.V4.App.Interface
{
    /// <summary>
    /// Wraps the parameter block without allocating or freeing it and keeps only the pointer, so
    /// the block must stay valid for as long as an instance is used.
    /// </summary>
    public class ScreenHandlerParams
    {
        /// <summary>
        /// Root of the layout: every other record here is built from it, either directly or through
        /// records that are themselves built from it.
        /// </summary>
        public static readonly CobolRecord LINKAGE_START = new CobolRecord();

        /// <summary>
        /// The records from here to LINK_PERMISSIONS_AREA form one chain, each taking the record
        /// before it and its own length; LINK_OPERATOR_GROUP in ScreenHandlerPermissionParams is
        /// built from LINK_ZP_AREA.
        /// </summary>
        public static readonly CobolRecord LINK_ISSUE_AREA = new CobolRecord(LINKAGE_START, 70);

        public static readonly CobolRecord LINK_LOGIN_AREA = new CobolRecord(LINK_ISSUE_AREA, 260);

        public static readonly CobolRecord LINK_SYSTEM_PARM_AREA = new CobolRecord(LINK_LOGIN_AREA, 20);

        public static readonly CobolRecord LINK_LANGUAGE_AREA = new CobolRecord(LINK_SYSTEM_PARM_AREA, 816);

        public static readonly CobolRecord LINK_MISCELLANEOUS_AREA = new CobolRecord(LINK_LANGUAGE_AREA, 24);

        public static readonly CobolRecord LINK_ROUTING_AREA = new CobolRecord(LINK_MISCELLANEOUS_AREA, 30);

        public static readonly CobolRecord LINK_FILE_HANDLING_AREA = new CobolRecord(LINK_ROUTING_AREA, 230);

        public static readonly CobolRecord LINK_PRINTING_AREA = new CobolRecord(LINK_FILE_HANDLING_AREA, 260);

        public static readonly CobolRecord LINK_SQL_AREA = new CobolRecord(LINK_PRINTING_AREA, 100);

        public static readonly CobolRecord LINK_ZP_AREA = new CobolRecord(LINK_SQL_AREA, 10);

        public static readonly CobolRecord LINK_PERMISSIONS_AREA = new CobolRecord(LINK_ZP_AREA, 450);

        /// <summary>
        /// LINK_DATES_PERIODS_AREA, SH_SCREEN_PARAMETERS, LINK_ACTION_RESPONSE_AREA and
        /// LINK_SYSTEM_TABLE are each built straight from LINKAGE_START rather than from the record
        /// before them, so each starts a new chain instead of extending the one above.
        /// </summary>
        public static readonly CobolRecord LINK_DATES_PERIODS_AREA = new CobolRecord(LINKAGE_START, 2270);

        /// <summary>
        /// Several layouts are built from this record: the selection code and menu item below, and
        /// in the Params region the field, line range, scroll and VR groups, plus the 32-character
        /// SCREEN_PARAMS_AREA that ToString returns.
        /// </summary>
        public static readonly CobolRecord SH_SCREEN_PARAMETERS = new CobolRecord(LINKAGE_START, 4100);

        public static readonly CobolRecord SH_SELECTION_CODE = new CobolRecord(SH_SCREEN_PARAMETERS, 2);

        public static readonly CobolRecord _filler0 = new CobolRecord(SH_SELECTION_CODE, 21);

        public static readonly CobolRecord SH_MENU_ITEM = new CobolRecord(_filler0, 1);

        public static readonly CobolRecord LINK_ACTION_RESPONSE_AREA = new CobolRecord(LINKAGE_START, 3260);

        public static readonly CobolRecord LINK_LOCAL_ACTION_RESPONSE_AREA = new CobolRecord(LINK_ACTION_RESPONSE_AREA, 394);

        public static readonly CobolRecord LINK_SYSTEM_TABLE = new CobolRecord(LINKAGE_START, 12);

        public static readonly CobolRecord LINK_SA_STATUS = new CobolRecord(LINK_SYSTEM_TABLE, 1);

        public static readonly CobolRecord LINK_SA_MODULES = new CobolRecord(LINK_SA_STATUS, 3);

        public static readonly CobolRecord LINK_CONVERSION = new CobolRecord(LINK_SA_MODULES, 1);

        public static readonly CobolRecord LINK_ITF_MODULE = new CobolRecord(LINK_CONVERSION, 1);

        public static readonly CobolRecord LINK_SB_STATUS = new CobolRecord(LINK_ITF_MODULE, 1);

        public static readonly CobolRecord LINK_SB_MODULES = new CobolRecord(LINK_SB_STATUS, 5);

        public static readonly CobolRecord LINK_SF_STATUS = new CobolRecord(LINK_SB_MODULES, 1);

        public static readonly CobolRecord LINK_SF_FILLER = new CobolRecord(LINK_SF_STATUS, 5);

        public static readonly CobolRecord LINK_SW_STATUS = new CobolRecord(LINK_SF_FILLER, 1);

        public static readonly CobolRecord LINK_SW_FILLER = new CobolRecord(LINK_SW_STATUS, 5);

        public static readonly CobolRecord LINK_SC_STATUS = new CobolRecord(LINK_SW_FILLER, 1);

        public static readonly CobolRecord LINK_SC_FILLER = new CobolRecord(LINK_SC_STATUS, 5);

        public static readonly CobolRecord LINK_PM_STATUS = new CobolRecord(LINK_SC_FILLER, 1);

        public static readonly CobolRecord LINK_PM_FILLER = new CobolRecord(LINK_PM_STATUS, 5);

        public static readonly CobolRecord LINK_MM_STATUS = new CobolRecord(LINK_PM_FILLER, 1);

        public static readonly CobolRecord LINK_MM_FILLER = new CobolRecord(LINK_MM_STATUS, 5);

        public static readonly CobolRecord LINK_SYSTEM_TABLE_FILLER = new CobolRecord(LINK_MM_FILLER, 16);

        /// <summary>
        /// Built from LINK_SYSTEM_PARM_AREA, this chain holds the multilingual flag, two
        /// two-character language numbers and ten 80-character response records; LinkMultiLingual,
        /// LinkBaseLanguage, LinkOpLanguage and the LinkBaseResponses properties read them.
        /// </summary>
        public static readonly CobolRecord LINK_MULTI_LINGUAL = new CobolRecord(LINK_SYSTEM_PARM_AREA, 1);

        public static readonly CobolRecord LINK_BASE_LANGUAGE = new CobolRecord(LINK_MULTI_LINGUAL, 2);

        public static readonly CobolRecord LINK_OP_LANGUAGE = new CobolRecord(LINK_BASE_LANGUAGE, 2);

        public static readonly CobolRecord LINK_BASE_RESPONSES_56 = new CobolRecord(LINK_OP_LANGUAGE, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_57 = new CobolRecord(LINK_BASE_RESPONSES_56, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_449 = new CobolRecord(LINK_BASE_RESPONSES_57, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_664 = new CobolRecord(LINK_BASE_RESPONSES_449, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_1069 = new CobolRecord(LINK_BASE_RESPONSES_664, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_394 = new CobolRecord(LINK_BASE_RESPONSES_1069, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_665 = new CobolRecord(LINK_BASE_RESPONSES_394, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_1030 = new CobolRecord(LINK_BASE_RESPONSES_665, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_679 = new CobolRecord(LINK_BASE_RESPONSES_1030, 80);

        public static readonly CobolRecord LINK_BASE_RESPONSES_1093 = new CobolRecord(LINK_BASE_RESPONSES_679, 80);

        /// <summary>
        /// Backing caches for the properties below: null means not yet read, the first getter call
        /// fills the cache from memory, and setters overwrite it directly.
        /// </summary>
        private string _linkMultiLingual;

        private string _linkBaseLanguage;

        private string _linkOpLanguage;

        private string _linkBaseResponses56;

        private string _linkBaseResponses57;

        private string _linkBaseResponses449;

        private string _linkBaseResponses664;

        private string _linkBaseResponses1069;

        private string _linkBaseResponses394;

        private string _linkBaseResponses665;

        private string _linkBaseResponses1030;

        private string _linkBaseResponses679;

        private string _linkBaseResponses1093;

        /// <summary>
        /// Every record is read from and written to this block; subclasses also read it directly
        /// for fields that need byte-level access.
        /// </summary>
        protected IntPtr _ptr;

        /// <summary>
        /// Stores the pointer only; nothing is read until a property is first accessed.
        /// </summary>
        public ScreenHandlerParams(IntPtr ptr)
        {
            _ptr = ptr;
        }

        /// <summary>
        /// Reads the record once and caches the trimmed text in the given holder; while the holder
        /// is non-null, later calls return it unchanged, so a change that other code makes to the
        /// native memory after the first read is not seen by this instance.
        /// </summary>
        protected string GetStringField(ref string value, CobolRecord record)
        {
            if (value == null)
            {
                value = record.GetStringRecord(_ptr).Trim();
            }

            return value;
        }

        /// <summary>
        /// Caches in the same way as GetStringField but keeps leading and trailing blanks, for
        /// callers that need the full fixed width. It shares the holder rule, so if GetStringField
        /// filled the holder first, this returns that trimmed value.
        /// </summary>
        protected string GetFullStringField(ref string value, CobolRecord record)
        {
            if (value == null)
            {
                value = record.GetStringRecord(_ptr);
            }

            return value;
        }

        /// <summary>
        /// Updates the cache and the memory together, so a later getter returns exactly the value
        /// set, untrimmed; for example Status returns " " after SetSuccessStatus, not the empty
        /// string that a fresh trimmed read would give.
        /// </summary>
        protected void SetStringField(ref string holder, string value, CobolRecord record)
        {
            holder = value;
            record.SetStringRecord(_ptr, value);
        }

        /// <summary>
        /// Writes the raw bytes to the record and caches their ASCII decoding; bytes above 127
        /// appear as '?' in the cache because ASCII decoding replaces them, while the memory
        /// receives the original bytes.
        /// </summary>
        protected void SetStringFieldBytes(ref string holder, CobolRecord record, params byte[] bytes)
        {
            holder = Encoding.ASCII.GetString(bytes);
            record.SetStringRecordBytes(_ptr, bytes);
        }

        /// <summary>
        /// Parses the cached trimmed text as an integer. Blank text gives 0, and text that does not
        /// parse is logged to the console and also gives 0, because TryParse leaves its output at 0
        /// on failure. For example, " 07" trims to "07" and returns 7.
        /// </summary>
        protected int GetIntField(ref string value, CobolRecord record)
        {
            string value1 = GetStringField(ref value, record);

            if (string.IsNullOrEmpty(value1))
            {
                return 0;
            }

            int intValue;

            bool isValid = Int32.TryParse(value1, out intValue);

            if (!isValid)
            {
                Console.Out.WriteLine("Invalid integer{0}", value);
            }

            return intValue;
        }

        /// <summary>
        /// Works like GetIntField but returns -1 for blank text, so callers can tell an empty field
        /// from a stored zero; text that does not parse still returns 0 after logging.
        /// </summary>
        protected int GetExactIntField(ref string value, CobolRecord record)
        {
            string value1 = GetStringField(ref value, record);

            if (string.IsNullOrEmpty(value1))
            {
                return -1;
            }

            int intValue;

            bool isValid = Int32.TryParse(value1, out intValue);

            if (!isValid)
            {
                Console.Out.WriteLine("Invalid integer{0}", value1);
            }

            return intValue;
        }

        /// <summary>
        /// Writes the number left-filled with zeros to the record's length, so 7 in a two-character
        /// record becomes "07"; PadLeft never shortens, so a value with more digits than the record
        /// length is passed on at full length.
        /// </summary>
        protected void SetIntField(ref string field, int value, CobolRecord record)
        {
            string sValue = value.ToString().PadLeft(record.Length, '0');
            SetStringField(ref field, sValue, record);
        }

        /// <summary>
        /// Builds a two-section custom format of record.Length - 1 digits followed by a trailing
        /// sign position: a blank for zero and positives, '-' for negatives. For a four-character
        /// record the format is "{0:000 ;000-}", so 42 gives "042 " and -42 gives "042-"; the
        /// negative section prints the absolute value, which is why no leading minus appears.
        /// </summary>
        protected void SetSignedIntField(ref string field, int value, CobolRecord record)
        {
            string numLength = new string('0', record.Length - 1);
            string format = "{0:" + numLength + " ;" + numLength + "-}";

            string sValue = string.Format(format, value);
            
            SetStringField(ref field, sValue, record);
        }

        #region Params

        /// <summary>
        /// Returns the 32 raw characters of the screen parameters area straight from memory,
        /// untrimmed and bypassing every cache.
        /// </summary>
        public override string ToString()
        {
            return SCREEN_PARAMS_AREA.GetStringRecord(_ptr);
        }


        private static readonly CobolRecord SCREEN_PARAMS_AREA = new CobolRecord(SH_SCREEN_PARAMETERS, 32);

        /// <summary>
        /// This group lays out the field-level screen parameters from the start of
        /// SH_SCREEN_PARAMETERS; SH_FIELD_TO further down is another record built from SH_FIELD_NO.
        /// </summary>
        public static readonly CobolRecord SH_FIELD_NO = new CobolRecord(SH_SCREEN_PARAMETERS, 3);

        public static readonly CobolRecord SH_FIELD_LENGTH = new CobolRecord(SH_FIELD_NO, 2);

        public static readonly CobolRecord SH_FIELD_TYPE = new CobolRecord(SH_FIELD_LENGTH, 1);

        public static readonly CobolRecord SH_FIELD_JUST = new CobolRecord(SH_FIELD_TYPE, 1);

        public static readonly CobolRecord SH_FIELD_DISPLAY = new CobolRecord(SH_FIELD_JUST, 1);

        public static readonly CobolRecord SH_LAST_FIELD_VALID = new CobolRecord(SH_FIELD_DISPLAY, 1);

        public static readonly CobolRecord SH_FIELD_AMOUNT_DEC = new CobolRecord(SH_LAST_FIELD_VALID, 1);

        public static readonly CobolRecord SH_STATUS = new CobolRecord(SH_FIELD_AMOUNT_DEC, 1);

        public static readonly CobolRecord SH_LINE_NO = new CobolRecord(SH_STATUS, 2);

        public static readonly CobolRecord _filler1 = new CobolRecord(SH_LINE_NO, 5);

        public static readonly CobolRecord SH_CURSOR = new CobolRecord(_filler1, 2);

        public static readonly CobolRecord _filler2 = new CobolRecord(SH_CURSOR, 1);

        public static readonly CobolRecord SH_ALLOW_PAGING = new CobolRecord(_filler2, 1);

        public static readonly CobolRecord SH_FIELD_ACTION = new CobolRecord(SH_ALLOW_PAGING, 1);

        /// <summary>
        /// _filler3, SH_SCROLL_UP_DOWN and SH_VR_LINE_NUM are also built directly from
        /// SH_SCREEN_PARAMETERS, so each begins another chain over that area.
        /// </summary>
        public static readonly CobolRecord _filler3 = new CobolRecord(SH_SCREEN_PARAMETERS, 11);

        public static readonly CobolRecord SH_LINE_NO_FROM = new CobolRecord(_filler3, 2);

        public static readonly CobolRecord SH_LINE_NO_TO = new CobolRecord(SH_LINE_NO_FROM, 2);

        public static readonly CobolRecord SH_SCROLL_UP_DOWN = new CobolRecord(SH_SCREEN_PARAMETERS, 1);

        public static readonly CobolRecord SH_SCROLL_SCREEN_OR_WINDOW = new CobolRecord(SH_SCROLL_UP_DOWN, 1);

        public static readonly CobolRecord SH_SCROLL_LINE_NO = new CobolRecord(SH_SCROLL_SCREEN_OR_WINDOW, 2);

        public static readonly CobolRecord SH_SCROLL_COL_NO = new CobolRecord(SH_SCROLL_LINE_NO, 2);

        public static readonly CobolRecord SH_SCROLL_WIDTH = new CobolRecord(SH_SCROLL_COL_NO, 3);

        public static readonly CobolRecord SH_SCROLL_FILLER_1 = new CobolRecord(SH_SCROLL_WIDTH, 2);

        public static readonly CobolRecord SH_SCROLL_DEPTH = new CobolRecord(SH_SCROLL_FILLER_1, 2);

        public static readonly CobolRecord SH_SCROLL_NUMLINES = new CobolRecord(SH_SCROLL_DEPTH, 2);

        public static readonly CobolRecord SH_FIELD_TO = new CobolRecord(SH_FIELD_NO, 3);        

        /// <summary>
        /// The SYS_ records form a chain of one-character settings built from LINK_LOGIN_AREA.
        /// </summary>
        public static readonly CobolRecord SYS_DECIMAL_PLACES = new CobolRecord(LINK_LOGIN_AREA, 1);

        public static readonly CobolRecord SYS_DECIMAL_SPEARATOR = new CobolRecord(SYS_DECIMAL_PLACES, 1);

        public static readonly CobolRecord SYS_THOUSAND_SPEARATOR = new CobolRecord(SYS_DECIMAL_SPEARATOR, 1);

        public static readonly CobolRecord SYS_MULTI_VOLUME = new CobolRecord(SYS_THOUSAND_SPEARATOR, 1);

        public static readonly CobolRecord SYS_PURCHASE_COMMITMENT_LEDGER = new CobolRecord(SYS_MULTI_VOLUME, 1);

        public static readonly CobolRecord SYS_PRIMARY_BUDGET = new CobolRecord(SYS_PURCHASE_COMMITMENT_LEDGER, 1);

        public static readonly CobolRecord SYS_SB_DECIMAL_PLACES = new CobolRecord(SYS_PRIMARY_BUDGET, 1);

        public static readonly CobolRecord SYS_TIME_SEPERATOR = new CobolRecord(SYS_SB_DECIMAL_PLACES, 1);

        public static readonly CobolRecord SYS_TIME_FORMAT = new CobolRecord(SYS_TIME_SEPERATOR, 1);

        public static readonly CobolRecord SH_VR_LINE_NUM = new CobolRecord(SH_SCREEN_PARAMETERS, 9);

        public static readonly CobolRecord SH_VR_BLOCK_NUM = new CobolRecord(SH_VR_LINE_NUM, 1);

        /// <summary>
        /// The action records are two-character entries separated by fillers, chained from
        /// LINK_ACTION_RESPONSE_AREA.
        /// </summary>
        public static readonly CobolRecord ActionAmend = new CobolRecord(LINK_ACTION_RESPONSE_AREA, 2);

        public static readonly CobolRecord ActionAnalysis = new CobolRecord(ActionAmend, 2);

        public static readonly CobolRecord ActionAmendAllocate = new CobolRecord(ActionAnalysis, 2);

        public static readonly CobolRecord ActionFiller1 = new CobolRecord(ActionAmendAllocate, 28);

        public static readonly CobolRecord ActionClearReport = new CobolRecord(ActionFiller1, 2);

        public static readonly CobolRecord ActionFiller2 = new CobolRecord(ActionClearReport, 30);

        public static readonly CobolRecord ActionFind = new CobolRecord(ActionFiller2, 2);

        public static readonly CobolRecord ActionFiller3 = new CobolRecord(ActionFind, 54);

        public static readonly CobolRecord ActionPrint = new CobolRecord(ActionFiller3, 2);

        public static readonly CobolRecord ActionFiller4 = new CobolRecord(ActionPrint, 136);
        public static readonly CobolRecord ActionPageSelection = new CobolRecord(ActionFiller4, 2);

        /// <summary>
        /// Two-character system id built from LINK_ISSUE_AREA; SystemId reads and writes it.
        /// </summary>
        public static readonly CobolRecord LINK_SYSTEM_ID = new CobolRecord(LINK_ISSUE_AREA, 2);

        private string _systemId;

        private string _menuItem;

        private string _selectionCode;

        private string _fieldStatus;

        #endregion Params

        #region Proccessing

        /// <summary>
        /// Upper-cases the cached selection code on every read, while the cache keeps the text as
        /// it was read or set, so setting "ab" stores "ab" in memory and reads back as "AB".
        /// </summary>
        public string SelectionCode
        {
            get { return GetStringField(ref _selectionCode, SH_SELECTION_CODE).ToUpper(); }
            set { SetStringField(ref _selectionCode, value, SH_SELECTION_CODE); }
        }

        public string SystemId
        {
            get { return GetStringField(ref _systemId, LINK_SYSTEM_ID); }
            set { SetStringField(ref _systemId, value, LINK_SYSTEM_ID); }
        }

        /// <summary>
        /// Read-only, and upper-cased on each read like SelectionCode.
        /// </summary>
        public string MenuItem
        {
            get { return GetStringField(ref _menuItem, SH_MENU_ITEM).ToUpper(); }
        }

        /// <summary>
        /// Backing property for SetSuccessStatus and SetErrorStatus; it reads and writes the
        /// one-character SH_STATUS record.
        /// </summary>
        public string Status
        {
            get { return GetStringField(ref _fieldStatus, SH_STATUS); }
            set { SetStringField(ref _fieldStatus, value, SH_STATUS); }
        }

        /// <summary>
        /// True only when the flag is "Y" in either case; a blank or any other value gives false.
        /// </summary>
        public bool LinkMultiLingual
        {
            get { return "Y".Equals(GetStringField(ref _linkMultiLingual, LINK_MULTI_LINGUAL), StringComparison.InvariantCultureIgnoreCase); }
        }

        /// <summary>
        /// Stored as zero-filled digits through SetIntField, so setting 3 writes "03"; a blank
        /// field reads as 0.
        /// </summary>
        public int LinkBaseLanguage
        {
            get { return GetIntField(ref _linkBaseLanguage, LINK_BASE_LANGUAGE); }
            set { SetIntField(ref _linkBaseLanguage, value, LINK_BASE_LANGUAGE); }
        }

        public int LinkOpLanguage
        {
            get { return GetIntField(ref _linkOpLanguage, LINK_OP_LANGUAGE); }
            set { SetIntField(ref _linkOpLanguage, value, LINK_OP_LANGUAGE); }
        }

        public string LinkBaseResponses56
        {
            get { return GetStringField(ref _linkBaseResponses56, LINK_BASE_RESPONSES_56); }
            set { SetStringField(ref _linkBaseResponses56, value, LINK_BASE_RESPONSES_56); }
        }

        public string LinkBaseResponses57
        {
            get { return GetStringField(ref _linkBaseResponses57, LINK_BASE_RESPONSES_57); }
            set { SetStringField(ref _linkBaseResponses57, value, LINK_BASE_RESPONSES_57); }
        }

        public string LinkBaseResponses449
        {
            get { return GetStringField(ref _linkBaseResponses449, LINK_BASE_RESPONSES_449); }
            set { SetStringField(ref _linkBaseResponses449, value, LINK_BASE_RESPONSES_449); }
        }

        public string LinkBaseResponses664
        {
            get { return GetStringField(ref _linkBaseResponses664, LINK_BASE_RESPONSES_664); }
            set { SetStringField(ref _linkBaseResponses664, value, LINK_BASE_RESPONSES_664); }
        }

        public string LinkBaseResponses1069
        {
            get { return GetStringField(ref _linkBaseResponses1069, LINK_BASE_RESPONSES_1069); }
            set { SetStringField(ref _linkBaseResponses1069, value, LINK_BASE_RESPONSES_1069); }
        }

        public string LinkBaseResponses394
        {
            get { return GetStringField(ref _linkBaseResponses394, LINK_BASE_RESPONSES_394); }
            set { SetStringField(ref _linkBaseResponses394, value, LINK_BASE_RESPONSES_394); }
        }

        public string LinkBaseResponses665
        {
            get { return GetStringField(ref _linkBaseResponses665, LINK_BASE_RESPONSES_665); }
            set { SetStringField(ref _linkBaseResponses665, value, LINK_BASE_RESPONSES_665); }
        }

        public string LinkBaseResponses1030
        {
            get { return GetStringField(ref _linkBaseResponses1030, LINK_BASE_RESPONSES_1030); }
            set { SetStringField(ref _linkBaseResponses1030, value, LINK_BASE_RESPONSES_1030); }
        }

        public string LinkBaseResponses679
        {
            get { return GetStringField(ref _linkBaseResponses679, LINK_BASE_RESPONSES_679); }
            set { SetStringField(ref _linkBaseResponses679, value, LINK_BASE_RESPONSES_679); }
        }

        public string LinkBaseResponses1093
        {
            get { return GetStringField(ref _linkBaseResponses1093, LINK_BASE_RESPONSES_1093); }
            set { SetStringField(ref _linkBaseResponses1093, value, LINK_BASE_RESPONSES_1093); }
        }

        /// <summary>
        /// Writes a single blank as the status, and a later Status read returns " " from the cache.
        /// </summary>
        public void SetSuccessStatus()
        {
            Status = " ";
        }

        public void SetErrorStatus()
        {
            Status = "E";
        }

        /// <summary>
        /// Writes a two-character response into the slot at the given index, just past
        /// LINK_LOCAL_ACTION_RESPONSE_AREA. The response is converted to ASCII bytes: two bytes are
        /// written as given, one byte is followed by a blank, and a response of any other length
        /// writes nothing.
        /// </summary>
        public void SetLocalActions(int index, string response)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(response);
            // The slot offset is the end of the local action area plus two bytes per index, so
            // with index 3 the slot starts six bytes after the area ends. The offset is relative
            // to _ptr and the index is not range-checked, so the caller must keep it inside the
            // block.
            int offset = LINK_LOCAL_ACTION_RESPONSE_AREA.Offset + LINK_LOCAL_ACTION_RESPONSE_AREA.Length + index * 2;

            if (2 == bytes.Length)
            {
                Marshal.WriteByte(_ptr, offset, bytes[0]);
                Marshal.WriteByte(_ptr, offset + 1, bytes[1]);
            }
            else if (1 == bytes.Length)
            {
                Marshal.WriteByte(_ptr, offset, bytes[0]);
                Marshal.WriteByte(_ptr, offset + 1, (byte)' ');
            }            
        }

        /// <summary>
        /// Exposes the raw pointer so other code can pass the same block on.
        /// </summary>
        public IntPtr SHParamPtr
        {
            get
            {
                return _ptr;
            }
        }

        #endregion Proccessing
    }

    /// <summary>
    /// Adds the operator group and super-user flag, both chained from LINK_ZP_AREA.
    /// </summary>
    public class ScreenHandlerPermissionParams : ScreenHandlerParams
    {
        public static readonly CobolRecord LINK_OPERATOR_GROUP = new CobolRecord(ScreenHandlerParams.LINK_ZP_AREA, 5);

        public static readonly CobolRecord LINK_SUPER_USER = new CobolRecord(LINK_OPERATOR_GROUP, 1);

        private string _superUserMark;

        public ScreenHandlerPermissionParams(IntPtr ptr)
            : base(ptr)
        {
        }

        /// <summary>
        /// Only an exact upper-case "Y" counts as super user, unlike LinkMultiLingual, which
        /// ignores case. Setting false writes an empty string through SetStringField, and after
        /// either kind of set the getter answers from the cache.
        /// </summary>
        public bool IsSuperUser
        {
            get
            {
                _superUserMark = GetStringField(ref _superUserMark, LINK_SUPER_USER);
                return _superUserMark == "Y";
            }
            set
            {
                string value2 = value ? "Y" : "";
                SetStringField(ref _superUserMark, value2, LINK_SUPER_USER);
            }
        }
    }

    /// <summary>
    /// The printer code and printer name records both start from LINK_FILE_HANDLING_AREA, each
    /// behind its own filler of 45 and 224 characters.
    /// </summary>
    public class ScreenHandlerPrinterParams : ScreenHandlerParams
    {
        public static readonly CobolRecord LINK_FILLER = new CobolRecord(ScreenHandlerParams.LINK_FILE_HANDLING_AREA, 45);

        public static readonly CobolRecord LINK_PRINTER_CODE = new CobolRecord(LINK_FILLER, 5);

        public static readonly CobolRecord LINK_FILLER1 = new CobolRecord(ScreenHandlerParams.LINK_FILE_HANDLING_AREA, 224);

        public static readonly CobolRecord LINK_PRINTER_NAME = new CobolRecord(LINK_FILLER1, 25);

        private string _printerCode;

        private string _printerName;

        public ScreenHandlerPrinterParams(IntPtr ptr)
            : base(ptr)
        {
        }

        /// <summary>
        /// Read-only and cached on first read, like the base class getters.
        /// </summary>
        public string PrinterCode
        {
            get { return GetStringField(ref _printerCode, LINK_PRINTER_CODE); }
        }

        public string PrinterName
        {
            get { return GetStringField(ref _printerName, LINK_PRINTER_NAME); }
        }
    }

    /// <summary>
    /// Turns a fixed-width stored amount into display text. It splits the input into integer
    /// digits, decimal digits and a final sign-carrying character, fits the decimals to the set
    /// count, strips leading zeros, then applies the sign and the justification.
    /// </summary>
    public class NumericFormatter
    {
        /// <summary>
        /// Justification starts as a single blank, which Format treats as left-justified;
        /// zero-as-blank starts off and field length starts at 0, and none of the three is changed
        /// anywhere in this class, so padding adds nothing.
        /// </summary>
        public NumericFormatter(int decimalPlaces)
        {
            this._decimalPlaces = decimalPlaces;
            this._justificationMode = BlankString;
            this._displayZeroAsBlank = false;
            this._fieldLength = 0;
        }

        public int DecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }

            set
            {
                this._decimalPlaces = value;
            }
        }

        public string Format(string inputValue)
        {
            return this.Format(inputValue, false);
        }

        /// <summary>
        /// Any non-blank input must be at least 18 characters, because index 17 is always read;
        /// shorter input makes Substring throw ArgumentOutOfRangeException. The standard layout is
        /// 15 integer digits and 2 decimal digits, then one character holding the last decimal
        /// digit and the sign, giving three decimals. The SB layout is 13 integer digits, 4
        /// decimals and the same final character, giving five.
        /// </summary>
        public string Format(string inputValue, bool isSBFormat)
        {
            // Blank input returns "0" directly, with no decimal separator and no padding.
            if (inputValue.Trim().Length == 0)
            {
                return "0";
            }

            // Any character other than '0' or ' ', including the final sign-carrying one, marks
            // the value as non-zero.
            bool numIsZero = true;
            char c;
            foreach (char ch in inputValue)
            {
                c = ch;
                if (c != '0' && c != ' ')
                {
                    numIsZero = false;
                    break;
                }
            }

            if (numIsZero && _displayZeroAsBlank)
            {
                return new string(BLANK, _fieldLength);
            }

            string decimalPart, numericPart, sign = "";
            if (isSBFormat)
            {
                //SB amount is stored in diffrent format to other fields
                numericPart = inputValue.Substring(0, 13);
                decimalPart = inputValue.Substring(13, 4);
                char lastChar = Char.Parse(inputValue.Substring(17, 1));
                ParseSignDecimal(lastChar, ref decimalPart, ref sign);
            }
            else
            {
                // Worked example: "000000000012345" + "67" + "8" with two decimal places gives
                // integer "12345" and decimals "678", cut to "67", so the result is "12345.67"; a
                // last character of 0x78 instead of '8' carries the sign bit and gives
                // "-12345.67".
                numericPart = inputValue.Substring(0, 15);
                decimalPart = inputValue.Substring(15, 2);
                char lastChar = Char.Parse(inputValue.Substring(17, 1));
                ParseSignDecimal(lastChar, ref decimalPart, ref sign);
            }
            
            // Blanks inside the decimals count as zeros, so " 5" becomes "05".
            decimalPart = decimalPart.Replace(BLANK, ZERO);

            // Decimals are cut, not rounded: "678" at two places becomes "67", and "6" at three
            // places becomes "600". A negative DecimalPlaces keeps every decimal digit read, and
            // zero places empties the decimal part, so no separator is written.
            if (_decimalPlaces >= 0)
            {
                if (decimalPart.Length > _decimalPlaces)
                {
                    decimalPart = decimalPart.Substring(0, _decimalPlaces);
                }
                else
                {
                    decimalPart = decimalPart.PadRight(_decimalPlaces, ZERO);
                }
            }

            //The integer part is stored with leading blanks and zeros,
            //so need to remove these
            numericPart = numericPart.TrimStart(new char[] { BLANK, ZERO });
            // An all-zero integer part still shows as "0", so output such as ".5" never appears.
            if (numericPart.Length == 0)
            {
                numericPart = "0";
            }

            string displayValue;
            if (!string.IsNullOrEmpty(decimalPart))
            {
                displayValue = numericPart + _decimalPointChar + decimalPart;
            }
            else
            {
                displayValue = numericPart;
            }

            // Only a minus sign is shown; positive values get no prefix.
            if (sign.Equals("-"))
            {
                displayValue = sign + displayValue;
            }

            // "L" or the default blank pads on the right, "Z" pads on the left with zeros, and any
            // other mode pads on the left with blanks. The sign is already in place, so "Z" puts
            // zeros ahead of the minus: "-5" at width 4 becomes "00-5".
            if (_justificationMode.Equals("L") || _justificationMode.Equals(BlankString))
            {
                displayValue = displayValue.PadRight(_fieldLength);
            }
            else if (_justificationMode.Equals("Z"))
            {
                displayValue = displayValue.PadLeft(_fieldLength, ZERO);
            }
            else
            {
                displayValue = displayValue.PadLeft(_fieldLength);
            }

            return displayValue;
        }

        /// <summary>
        /// The last character holds the last decimal digit in its low bits;
        /// that digit is appended to the decimal part and, if the sign bit
        /// is set, the sign becomes "-".
        /// </summary>
        private void ParseSignDecimal(char lastChar, ref string decimalPart, ref string sign)
        {
            // The low six bits keep the digit: '8' is 0x38, 0x38 & 0x3F is 0x38, and 0x78 & 0x3F
            // is also 0x38. The 0x40 bit is then tested as the sign. Plain digits '0' to '9' (0x30
            // to 0x39) never have that bit set, so they read as positive.
            Byte andMask = 0x3F;
            char c = (char)(lastChar & andMask);
            decimalPart = decimalPart + c;
            Byte orMask = 0x40;
            if ((lastChar & orMask) != 0)
            {
                sign = "-";
            }
        }

        private const char BLANK = ' ';
        private const char ZERO = '0';

        /// <summary>
        /// Character placed between the integer and decimal parts; it defaults to '.'.
        /// </summary>
        public char DecimalSeparator
        {
            get
            {
                return _decimalPointChar;
            }

            set
            {
                _decimalPointChar = value;
            }
        }

        private const string BlankString = " ";
        private const string HyphenString = "-";
        private bool _displayZeroAsBlank;

        private int _decimalPlaces;

        private int _fieldLength;

        private string _justificationMode;

        private char _decimalPointChar = '.';

        /// <summary>
        /// This method convert number group separator to ‘ ‘ if "thoudsandSeperator" passed from colour as "-"
        /// </summary>
        /// <param name="numberFormatInfo">System.Globalization.NumberFormatInfo numberFormatInfo</param>
        /// <param name="thoudsandSeperator">"thoudsandSeperator" is colour user preference</param>
        public static void ConvertNumberGroupSeparator(ref System.Globalization.NumberFormatInfo numberFormatInfo,
                                                        string thoudsandSeperator)
        {
            // A "-" preference becomes a blank group separator, and any other string is used as
            // given. NumberFormatInfo throws InvalidOperationException when the instance is
            // read-only, so callers need a writable instance, such as one obtained from Clone.
            if ("-".Equals(thoudsandSeperator))
            {
                numberFormatInfo.NumberGroupSeparator = BlankString;
                return;
            }

            numberFormatInfo.NumberGroupSeparator = thoudsandSeperator;
        }
    }

    /// <summary>
    /// Byte codes for screen responses. Cancel 33 is '!', matching CancelStr; Return 32 is a blank,
    /// matching ReturnStr; and Query 0x26 is '&amp;', matching QueryStr. Some codes share a value:
    /// CursorLeft and LookupMode are both 0x4C, and Lookup and DuplicatedtoNext are both 0x3D.
    /// Neither pair can be told apart by value, and the two members of a pair cannot both appear as
    /// case labels in one switch.
    /// </summary>
    public static class ResponsesTable
    {
        /// <summary>
        /// Used for CANCEL
        /// </summary>
        public const byte Cancel = 33;
        public const string CancelStr = "!";
        /// <summary>
        /// Used for RETURN (enter)
        /// </summary>
        public const byte Return = 32;
        public const string ReturnStr = " ";
        /// <summary>
        /// Command :cursor down signal
        /// </summary>
        public const byte CursorDown = 0x0;
        /// <summary>
        /// Command :cursor up signal
        /// </summary>
        public const byte CursorUp = 0xff;
        /// <summary>
        /// can be either a pagedown or pageup though it is easier for the host to 
        /// treat it as a scroll. Pg up/pgdown mapped to Scroll in UI
        /// </summary>
        public const byte Scroll = 0x53;
        /// <summary>
        /// Horizontal Scroll
        /// </summary>
        public const byte HScroll = 0x2D;
        /// <summary>
        /// Command: cursor right signal
        /// </summary>
        public const byte CursorRight = 0x52;
        /// <summary>
        /// Command :cursor left signal
        /// </summary>
        public const byte CursorLeft = 0x4C;
        /// <summary>
        /// Used for SCROLL END
        /// </summary>
        public const byte ScrollEnd = 0x4e;
        /// <summary>
        /// Used for SCROLL HOME
        /// </summary>
        public const byte ScrollHome = 0x4f;
        /// <summary>
        /// Used for LOOKUP
        /// </summary>
        public const byte Lookup = 0x3d;
        /// <summary>
        /// Used for QUERY
        /// </summary>
        public const byte Query = 0x26;
        public const string QueryStr = "&";
        /// <summary>
        /// Used for LOOKUP TOGGLE ON
        /// </summary>
        public const byte LookupMode = 0x4C;
        /// <summary>
        /// Used for LOOKUP TOGGLE ON
        /// </summary>
        public const byte KeyMode = 75;
        /// <summary>
        /// Extended data validation requested
        /// </summary>
        public const byte Nothing = 42;
        /// <summary>
        /// Used for LOOKUP TOGGLE ON
        /// Sends RD and allows to open
        /// </summary>
        public const byte SwitchStatus = 0x77;
        /// <summary>
        /// No request: a key that maps to none of the codes above
        /// </summary>
        public const byte Else = 0x01;

        /// <summary>
        /// Used for RD commands
        /// </summary>
        public const byte RDUp = 0x42;
        /// <summary>
        /// Used for RD commands
        /// </summary>
        public const byte RDPageDown = 0x5D;
        /// <summary>
        /// Used for RD commands
        /// </summary>
        public const byte RDPageUp = 0x5B;
        /// <summary>
        /// Used for RD commands
        /// </summary>
        public const byte RDDelete = 0x64;
        /// <summary>
        /// Used for RD commands
        /// </summary>
        public const byte RDInsert = 0x69;

        /// <summary>
        /// Duplicate a record in multiline page.
        /// </summary>
        public const byte Duplicate = 0x2E;

        /// <summary>
        /// Duplicate a record and move to end of page.
        /// </summary>
        public const byte DuplicatetoEnd = 0x3A;

        /// <summary>
        /// Duplicate a record and move to first blank row.
        /// </summary>
        public const byte DuplicatedtoNext = 0x3D;

        /// <summary>
        /// PageDown and PageUp are static fields rather than constants, so they cannot be case
        /// labels and any code can reassign them.
        /// </summary>
        public static byte PageDown = 0x44;

        public static byte PageUp = 0x55;
    }

    /// <summary>
    /// Reads the dates and periods block built from LINK_DATES_PERIODS_AREA; every property except
    /// FixedEurRate goes through the cached, trimmed string accessors.
    /// </summary>
    public class ScreenHandlerDatePeriodParams : ScreenHandlerParams
    {
        #region Constructors

        public ScreenHandlerDatePeriodParams(IntPtr ptr)
            : base(ptr)
        {
        }

        #endregion

        /// <summary>
        /// The chain holds a one-character date format and a ten-character today's date, then
        /// eight-character open date bounds, current AP and open period bounds, a three-character
        /// period count and the fixed EUR rate.
        /// </summary>
        public static readonly CobolRecord LINK_DATE_FORMAT = new CobolRecord(LINK_DATES_PERIODS_AREA, 1);

        public static readonly CobolRecord LINK_TODAYS_DATE = new CobolRecord(LINK_DATE_FORMAT, 10);

        public static readonly CobolRecord LINK_OPEN_DATE_FROM = new CobolRecord(LINK_TODAYS_DATE, 8);

        public static readonly CobolRecord LINK_OPEN_DATE_TO = new CobolRecord(LINK_OPEN_DATE_FROM, 8);

        public static readonly CobolRecord LINK_CURRENT_AP = new CobolRecord(LINK_OPEN_DATE_TO, 8);

        public static readonly CobolRecord LINK_OPEN_PERIOD_FROM = new CobolRecord(LINK_CURRENT_AP, 8);

        public static readonly CobolRecord LINK_OPEN_PERIOD_TO = new CobolRecord(LINK_OPEN_PERIOD_FROM, 8);

        public static readonly CobolRecord LINK_MAX_PERIODS = new CobolRecord(LINK_OPEN_PERIOD_TO, 3);

        public static readonly CobolRecord LINK_FIXED_EUR_RATE = new CobolRecord(LINK_MAX_PERIODS, 9);

        public static readonly CobolRecord FILLER = new CobolRecord(LINK_FIXED_EUR_RATE, 6);

        private string _dateFormat;
        private string _todaysDate;
        private string _openDateFrom;
        private string _openDataTo;
        private string _currentAP;
        private string _openPeriodFrom;
        private string _openPeriodTo;
        private string _maxPeriods;
        private string _fixedEurRate;
        private string _filler;

        #region Methods

        public string DateFormat
        {
            get { return GetStringField(ref _dateFormat, LINK_DATE_FORMAT); }
            set { SetStringField(ref _dateFormat, value, LINK_DATE_FORMAT); }
        }

        public string TodaysDate
        {
            get { return GetStringField(ref _todaysDate, LINK_TODAYS_DATE); }
            set { SetStringField(ref _todaysDate, value, LINK_TODAYS_DATE); }
        }

        public string OpenDateFrom
        {
            get { return GetStringField(ref _openDateFrom, LINK_OPEN_DATE_FROM); }
            set { SetStringField(ref _openDateFrom, value, LINK_OPEN_DATE_FROM); }
        }

        public string OpenDataTo
        {
            get { return GetStringField(ref _openDataTo, LINK_OPEN_DATE_TO); }
            set { SetStringField(ref _openDataTo, value, LINK_OPEN_DATE_TO); }
        }

        public string CurrentAP
        {
            get { return GetStringField(ref _currentAP, LINK_CURRENT_AP); }
            set { SetStringField(ref _currentAP, value, LINK_CURRENT_AP); }
        }

        public string OpenPeriodFrom
        {
            get { return GetStringField(ref _openPeriodFrom, LINK_OPEN_PERIOD_FROM); }
            set { SetStringField(ref _openPeriodFrom, value, LINK_OPEN_PERIOD_FROM); }
        }

        public string OpenPeriodTo
        {
            get { return GetStringField(ref _openPeriodTo, LINK_OPEN_PERIOD_TO); }
            set { SetStringField(ref _openPeriodTo, value, LINK_OPEN_PERIOD_TO); }
        }

        public string MaxPeriods
        {
            get { return GetStringField(ref _maxPeriods, LINK_MAX_PERIODS); }
            set { SetStringField(ref _maxPeriods, value, LINK_MAX_PERIODS); }
        }

        /// <summary>
        /// Not cached: each read goes to memory. The first five bytes become ten hex digits that
        /// are parsed as a decimal integer, which strips leading zeros. The next five bytes give
        /// nine decimal digits and a final flag digit. The property returns "integer.decimals" only
        /// when the flag is F, and null otherwise; for example, bytes 00 00 00 00 01 then 23 45 67
        /// 89 0F give "1.234567890".
        /// </summary>
        public string FixedEurRate
        {
            get
            {
                //The fixed EUR rate is stored as packed bytes, so it is read byte by byte.
                string value = GetBytesNumber(_ptr, LINK_FIXED_EUR_RATE.Offset, 5);
                // Int32.Parse throws FormatException if any of the first five bytes has a nibble
                // from A to F, and OverflowException above 2147483647.
                value = Int32.Parse(value).ToString();
                string decimals = GetBytesNumber(_ptr, LINK_FIXED_EUR_RATE.Offset + 5, 5);
                // The tenth hex digit, the low nibble of the last byte, is the flag.
                string isFixed = decimals.Substring(9, 1);
                decimals = decimals.Substring(0, 9);
                if(isFixed.ToUpper() == "F")
                {
                    return value + "." + decimals;
                }
                else
                {
                    return null;
                }
            }
        }

        public string Filler
        {
            get { return GetStringField(ref _filler, FILLER); }
            set { SetStringField(ref _filler, value, FILLER); }
        }

        /// <summary>
        /// Concatenates each byte as two upper-case hex digits, so the bytes 01 2F give "012F". The
        /// "X" format writes a byte below 0x10 as one digit, and the padding step below restores
        /// its leading zero.
        /// </summary>
        private string GetBytesNumber(IntPtr basePtr, int offset, int length)
        {
            string value = "";
            while (length > 0)
            {
                byte byteValue = Marshal.ReadByte(basePtr, offset);
                string hexValue = byteValue.ToString("X");
                offset++;
                length--;
                if (hexValue.Length == 1)
                {
                    hexValue = "0" + hexValue;
                }
                value = value + hexValue;
            }
            return value;
        }



        #endregion
    }
}
