/*
 * Exception for a failed registry access, passing the cause and entry name to SSException; its
 * user text reuses the detail const declared after it, which constants allow.
 */
using System;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.App.V4.Exceptions {

	[Serializable()] 
	public class UserPreferenceAccessException : SSException {
		internal const string EXCEPTION_ID = "996-5";

		private const string __SSRES__USER = __SSRES__DETAIL;
		private const string __SSRES__DETAIL =	"Failed to access the registry for '{0}'.";

		public UserPreferenceAccessException(Exception cause, string entry) : base (cause, entry) {}
	}
}
