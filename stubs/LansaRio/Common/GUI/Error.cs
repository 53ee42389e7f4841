// Stand-in for the maker's LansaRio GUI error library (LansaRio.Common.GUI.Error): ErrorReporter.
using System;
using System.Windows.Forms;
using LansaRio.Common.Util.Logging;

namespace LansaRio.Common.GUI.Error
{
    /// <summary>
    /// Reports an unexpected error to the user, with the messages of its inner exceptions, and
    /// logs it.
    /// </summary>
    public static class ErrorReporter
    {
        private static readonly ISSLog log = new SSLog(typeof(ErrorReporter));

        public static void ShowError(Exception e)
        {
            log.Error(e);
            string message = e.Message;
            for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
            {
                message += System.Environment.NewLine + inner.Message;
            }
            MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
