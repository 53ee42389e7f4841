using System;

namespace Dorveren.SunSystems.V4.App.Interface
{
	/// <summary>
	/// Encapsulates a specialisation of a Field ScreenHandlerParameter set
	/// </summary>
	/// <remarks>The parameter set includes the SH_MESSAGE Screen Handler action parameters</remarks>
	public class MessageScreenHandlerParameters : FieldScreenHandlerParameters
	{
		// Extra
		public static readonly CobolRecord SH_MSSG_FIELD_NO = new CobolRecord(ScreenHandlerParams.SH_SCREEN_PARAMETERS, 3);
		/// <summary>
		/// Static fields initialise in textual order, so each record must be declared after the one
		/// it is built from, or it would receive null. Widths: field number 3, message number 4,
		/// filler 8, system code 1.
		/// </summary>
		public static readonly CobolRecord SH_MSSG_NO = new CobolRecord(SH_MSSG_FIELD_NO, 4);
		public static readonly CobolRecord _filler1m = new CobolRecord(SH_MSSG_NO, 8);
		public static readonly CobolRecord SH_MESSAGE_SYSTEM = new CobolRecord(_filler1m, 1);
		private string _fieldNr;
		private string _messageNr;

		/// <summary>
		/// The System Code of the message. Added in 4.2.0
		/// </summary>
		private string _messageSystem;

		public MessageScreenHandlerParameters(IntPtr ptr) : base(ptr) {}

		public int MsgFieldNumber
		{
			get { return GetIntField(ref _fieldNr, SH_MSSG_FIELD_NO); }
			set { SetIntField(ref _fieldNr, value, SH_MSSG_FIELD_NO); }
		}

		public int MessageNumber
		{
			// The message number has no setter.
			get { return GetIntField(ref _messageNr, SH_MSSG_NO); }
		}

		/// <summary>
		/// New in 4.2.0 - System code of the message we are intented to render. By default this is not
		/// set to any value because if it is not offerred then the SDC objects implicitly work out the
		/// message can be rendered by first looking for a message file for the system and then looking
		/// in the Common System.
		/// </summary>
		/// <value>The message system.</value>
		public string MessageSystem
		{
			// The system code is a single character, the width of SH_MESSAGE_SYSTEM.
			get { return GetStringField(ref _messageSystem, SH_MESSAGE_SYSTEM); }
			set { SetStringField(ref _messageSystem, value, SH_MESSAGE_SYSTEM); }
		}

		/// <summary>
		/// Stringizes this instance.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("Field: {0}, Message: {1}, System: {2}", MsgFieldNumber, MessageNumber, MessageSystem);
		}
	}
}
