// Stand-in for the maker's LansaRio form validation library (LansaRio.Common.GUI.FormValidation):
// ValidationError and StateChangedEventArgs.
using System;
using System.Windows.Forms;

namespace LansaRio.Common.GUI.FormValidation
{
    /// <summary>
    /// A validation message for a control.
    /// </summary>
    public class ValidationError
    {
        private readonly Control _control;
        private readonly string _message;

        public ValidationError(Control control, string message)
        {
            _control = control;
            _message = message;
        }

        public Control Control
        {
            get { return _control; }
        }

        public string Message
        {
            get { return _message; }
        }
    }

    /// <summary>
    /// Data of an event telling that the state (content) of a control changed.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        private readonly Control _control;

        public StateChangedEventArgs(Control control)
        {
            _control = control;
        }

        /// <summary>
        /// The control whose state changed.
        /// </summary>
        public Control Control
        {
            get { return _control; }
        }
    }
}
