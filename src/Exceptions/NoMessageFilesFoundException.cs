/*
 * Exception for a language with no message files; its constructors are internal, so only this
 * assembly creates it, passing the language text as the additional message with or without a
 * cause.
 */
using System;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;

namespace Dorveren.SunSystems.V4.Exceptions {
	[Serializable()]
	public class NoMessageFilesFoundException : SSException {
		internal const string EXCEPTION_ID = "996-3";

		static internal readonly string __SSRES__USER = "NO MESSAGE FILES FOUND FOR LANGUAGE : {0}";
		static internal readonly string __SSRES__DETAIL = "NO MESSAGE FILES FOUND FOR LANGUAGE : {0}";

		internal NoMessageFilesFoundException(string additionalMessage)
			: base(additionalMessage) {}

		internal NoMessageFilesFoundException(Exception exception, string additionalMessage) : base(exception, additionalMessage) { }
	}
}
