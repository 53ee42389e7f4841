/*
 * Exception for a URL that could not be opened; the one-argument constructor chains to the
 * two-argument one with a null cause, which hands the URL to SSException.
 */
using System;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Exceptions {

	[Serializable()]
	public class URLLinkExecutionException : SSException {
		internal const string EXCEPTION_ID = "996-2";

		private static readonly String __SSRES__USER = "Cannot open the URL link : {0}.";
	    private static readonly String __SSRES__DETAIL = "Can not open the URL link : {0}.";

		public URLLinkExecutionException(string url): this(url, null) {
		}

		public URLLinkExecutionException(string url, Exception e) : base(e, url) {
		}
	}
}
