/*
 * Holds the outcome of a logon date prompt: the chosen date as a string, empty by default, and a
 * success flag, false by default.
 */
namespace Dorveren.SunSystems.V4.UI
{
	/// <summary>
	/// Summary description for LogonDateResult.
	/// </summary>
	public class LogonDateResult
	{
		public LogonDateResult()
		{
		}

		private string _selectedDate = string.Empty;
		public string SelectedDate
		{
			get
			{
				return _selectedDate;
			}
			set
			{
				_selectedDate = value;
			}
		}

		private bool _isSuccess = false;
		public bool IsSuccess
		{
			get
			{
				return _isSuccess;
			}
			set
			{
				_isSuccess = value;
			}
		}
	}
}
