// Stand-in for the maker's LansaRio error library (LansaRio.Common.Util.Error): SSException,
// ArgumentHelper, NullArgumentException and ErrorDisplay.
using System;
using System.Windows.Forms;
using LansaRio.Common.Util.Logging;

namespace LansaRio.Common.Util.Error
{
    /// <summary>
    /// Base of the application's own exceptions.
    /// </summary>
    public class SSException : Exception
    {
        public SSException(string message)
            : base(message)
        {
        }

        public SSException(Exception inner)
            : base(inner == null ? null : inner.Message, inner)
        {
        }

        public SSException(Exception inner, string message)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown for a null argument.
    /// </summary>
    public class NullArgumentException : ArgumentNullException
    {
        public NullArgumentException(string argumentName)
            : base(argumentName)
        {
        }

        /// <summary>
        /// Throws when the value is null.
        /// </summary>
        public static void Check(string argumentName, object value)
        {
            if (value == null)
            {
                throw new NullArgumentException(argumentName);
            }
        }
    }

    /// <summary>
    /// Argument checks.
    /// </summary>
    public static class ArgumentHelper
    {
        public static void CheckNotNull(string argumentName, object value)
        {
            NullArgumentException.Check(argumentName, value);
        }

        public static void CheckNotNullOrEmpty(string argumentName, string value)
        {
            CheckNotNull(argumentName, value);
            if (value.Length == 0)
            {
                throw new ArgumentException("The argument is empty.", argumentName);
            }
        }
    }

    /// <summary>
    /// Shows an error to the user and logs it.
    /// </summary>
    public static class ErrorDisplay
    {
        private static readonly ISSLog log = new SSLog(typeof(ErrorDisplay));

        public static void ShowError(Exception e)
        {
            log.Error(e);
            MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
