/*
 * Exception wrapping an underlying error when memory runs out; its only constructor takes the
 * cause, and its user text reuses the detail text.
 */
using System;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;

namespace Dorveren.SunSystems.V4.Exceptions {

	[Serializable()] 
	public class MemoryExhastedException : SSException {
		internal const string EXCEPTION_ID = "996-1";
		private const string __SSRES__USER = __SSRES__DETAIL;
		private const string __SSRES__DETAIL = "Insufficient memory to continue the execution of current operation.";

		public MemoryExhastedException(Exception ex) : base(ex) { }

	}
	
}
