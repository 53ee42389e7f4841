using System;

namespace Dorveren.SunSystems.V4.UI.Model
{
	/// <summary> Holds the information about the result of validation.
	/// The validator could set the validation info different ways
	/// - isValid is True if there are no such chars in Character Entity table 
	///   so all chars are valid in the text;
	/// - isValid is False if there is at least one 
	///   reserved char. 
	///   This flag "isReservedChar" is true in the case when
	///   the number contains ONLY ONE reserved char
	///   Info about the reserved Char is writen to resultStatus in a form like
	///   "(1)-> where:
	///   1 - position (number) of the reserved char 
	///       in a number (the first filled box is 0)
	///   -   - if there are some reserved chars in the field
	///   >   - other chars are inserted here depending on the char found
	///       > (max warning) - the char is too big
	///       < (min warning) - the char is too small
	///       = (zero error) - the char is zero 
	///       # (negative error) - the char is negative
	///   and the string contains info about those chars too
	///   
	/// </summary>
	public class NumericNumberValidationResult
	{
		/// <summary>
		/// Plain holder with no checks: a new result is invalid, not reserved and has an empty
		/// status until the validator sets them. Assigning null to ResultStatus is not prevented.
		/// </summary>
		private bool _isValid;
		private bool _isReservedChar;
		private string _resultStatus = string.Empty;

		public bool IsValid
		{
			get {return _isValid;}
			set {_isValid = value;}
		}
		public bool IsReservedChar
		{
			get{return _isReservedChar;}
			set{_isReservedChar = value;}
		}
		public string ResultStatus
		{
			get { return _resultStatus; }
			set { _resultStatus = value; }
		}
	}
}
