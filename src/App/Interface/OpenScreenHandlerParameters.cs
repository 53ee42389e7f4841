/*
 * Gives read-only typed access to the parameters of the open, template and selection actions, held
 * over the same native pointer as the base parameter set. The abandon, duplicate, query, lookup
 * and colour settings are described by CobolRecord descriptors chained onto the base
 * SH_SELECTION_CODE record. The link status and module properties use LINK_ descriptors from the
 * base class. Each getter passes its string backing field by reference, with a descriptor, to a
 * base helper, and the class declares no setters.
 */
using System;

namespace Dorveren.SunSystems.V4.App.Interface
{
	/// <summary>
	/// Encapsulates a specialisation of a VOID ScreenHandler Parameter set
	/// </summary>
	/// <remarks>This is a specialisation of the base record and includes the Open/Template/Selection
	/// ScreenHandler actions parameters</remarks>
	public class OpenScreenHandlerParameters : ScreenHandlerParams
	{
		/// <summary>
		/// Each descriptor is built from the one before it, so the chain depends on order. Static
		/// initializers run in declaration order, so a descriptor must be declared after the one it
		/// is built from, or it would receive null.
		/// </summary>
		public static readonly CobolRecord SH_FIELD_ABANDON = new CobolRecord(SH_SELECTION_CODE, 1);
		public static readonly CobolRecord SH_FIELD_DUPLICATE = new CobolRecord(SH_FIELD_ABANDON, 1);
		public static readonly CobolRecord SH_FIELD_QUERY = new CobolRecord(SH_FIELD_DUPLICATE, 1);
		public static readonly CobolRecord SH_FIELD_LOOKUP = new CobolRecord(SH_FIELD_QUERY, 1);
		public static readonly CobolRecord SH_FIELD_COLOUR = new CobolRecord(SH_FIELD_LOOKUP, 1);
		
		/// <summary>
		/// _filler1 appears here only as the record that SH_MENU_ITEM is built from.
		/// </summary>
		public static readonly CobolRecord _filler1 = new CobolRecord(SH_FIELD_COLOUR, 13);
		public static readonly CobolRecord SH_MENU_ITEM = new CobolRecord(_filler1, 1);

		private string _abandonChar;
		private string _duplicateChar;
		private string _queryChar;
		private string _lookupChar;
		private string _colour;
		private string _linkSAStatus;
		private string _linkSAModules;
		private string _linkConversion;
		private string _linkSBStatus;
		private string _linkSBModules;
		private string _linkSFStatus;
		private string _linkSCStatus;
		private string _linkSWStatus;
		private string _linkSHStatus;
		private string _linkPMStatus;
		private string _linkMMStatus;

		public OpenScreenHandlerParameters(IntPtr ptr) : base(ptr)
		{
		}

		/// <summary>
		/// String representation of the object used for debugging
		/// </summary>
		/// <remarks></remarks>
		public override string ToString()
		{
			// SelectionCode comes from the base class and is used as the system code label in the
			// debug text.
			return string.Format("System Code {0}: {1}", SelectionCode, base.ToString());
		}

		public string AbandonChar
		{
			get { return GetStringField(ref _abandonChar, SH_FIELD_ABANDON); }
		}

		public string DuplicateChar
		{
			get { return GetStringField(ref _duplicateChar, SH_FIELD_DUPLICATE); }
		}

		public string QueryChar
		{
			get { return GetStringField(ref _queryChar, SH_FIELD_QUERY); }
		}

		public string LookupChar
		{
			get { return GetStringField(ref _lookupChar, SH_FIELD_LOOKUP); }
		}

		public string Colour
		{
			get {return GetStringField(ref _colour, SH_FIELD_COLOUR); }
		}

		public string LinkSAStatus
		{
			get { return GetStringField(ref _linkSAStatus, LINK_SA_STATUS); }
		}

		/// <summary>
		/// The two module lists read through GetFullStringField, and every other property here uses
		/// GetStringField.
		/// </summary>
		public string LinkSAModules
		{
			get { return GetFullStringField(ref _linkSAModules, LINK_SA_MODULES); }
		}

		public string LinkConversion
		{
			get { return GetStringField(ref _linkConversion, LINK_CONVERSION); }
		}

		public string LinkSBStatus
		{
			get { return GetStringField(ref _linkSBStatus, LINK_SB_STATUS); }
		}

		public string LinkSBModules
		{
			get { return GetFullStringField(ref _linkSBModules, LINK_SB_MODULES); }
		}

		public string LinkSFStatus
		{
			get { return GetStringField(ref _linkSFStatus, LINK_SF_STATUS); }
		}

		public string LinkSCStatus
		{
			get { return GetStringField(ref _linkSCStatus, LINK_SC_STATUS); }
		}

		public string LinkSWStatus
		{
			get { return GetStringField(ref _linkSWStatus, LINK_SW_STATUS); }
		}

		public string LinkPMStatus
		{
			get { return GetStringField(ref _linkPMStatus, LINK_PM_STATUS); }
		}

		public string LinkMMStatus
		{
			get { return GetStringField(ref _linkMMStatus, LINK_MM_STATUS); }
		}
	}
}
