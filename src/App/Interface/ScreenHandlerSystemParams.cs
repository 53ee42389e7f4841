/*
 * Gives read-only access to the system formatting parameters: decimal, thousand and date-time
 * separators as strings, plus two decimal-place counts. The counts are read with GetExactIntField
 * and turned into text by ValidateDecimalPlaceValue.
 */
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.App.Interface {

	/// <summary>
	/// Encapsulates the access to SH_SYS_PARMS
	/// </summary>
	public class ScreenHandlerSystemParams : ScreenHandlerParams {
		private string _decimalPlaces;
		private string _decimalSeparator;
		private string _thousandSeparator;
		private string _sbDecimalPlaces;
		private string _dateTimeSeparator;

		public ScreenHandlerSystemParams(System.IntPtr ptr) : base(ptr) {
		}

		public string DecimalSeparator {
			get {
				return GetStringField(ref _decimalSeparator, SYS_DECIMAL_SPEARATOR);
			}
		}

		public string ThousandSeparator {
			get {
				return GetStringField(ref _thousandSeparator, SYS_THOUSAND_SPEARATOR);
			}
		}

		public string DecimalPlaces {
			get {
				int num = GetExactIntField(ref _decimalPlaces, SYS_DECIMAL_PLACES);
				return ValidateDecimalPlaceValue(num);
			}
		}

		public string SBDecimalPlaces {
			get {
				int num = GetExactIntField(ref _sbDecimalPlaces, SYS_SB_DECIMAL_PLACES);
				return ValidateDecimalPlaceValue(num);
			}
		}

		public string DateTimeSeparator {
			get {
				return GetStringField(ref _dateTimeSeparator, SYS_TIME_SEPERATOR);
			}
		}

		/// <summary>
		/// Maps a negative count to an empty string and any other to its decimal text: -1 gives an
		/// empty string, 0 gives "0", 2 gives "2".
		/// </summary>
		private string ValidateDecimalPlaceValue(int num) {
			if (num < 0) {
				return System.String.Empty;
			}
			return num.ToString();
		}
	}
}
