/*
 * Internal exception for a failed load of server data, built from a message alone or from a
 * causing exception plus a message; the user and detail templates hold the same text.
 */
using System;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;

namespace Dorveren.SunSystems.V4.Exceptions {

	[Serializable()]
	class LoadingDataException : SSException {
		internal const string EXCEPTION_ID = "996-2";

		static internal readonly string __SSRES__USER = "Failed to load the data from the server.\n{0}";
		static internal readonly string __SSRES__DETAIL = "Failed to load the data from the server.\n{0}";

		internal LoadingDataException(string additionalMessage)
			: base(additionalMessage) {}

		internal LoadingDataException(Exception exception, string additionalMessage) : base(exception, additionalMessage) { }
	}
}
