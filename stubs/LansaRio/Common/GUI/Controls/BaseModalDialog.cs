// Stand-in for the maker's LansaRio dialog base (LansaRio.Common.GUI.Controls.BaseModalDialog).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LansaRio.Common.GUI.FormValidation;
using LansaRio.Common.GUI.Help;

namespace LansaRio.Common.GUI.Controls
{
    /// <summary>
    /// A modal dialog with a button strip at the bottom: OK, Cancel (in the OkCancel set) and
    /// Help (when there is a help topic). A subclass adds its content and brings it to the
    /// front of the control order, so it fills the space above the strip.
    /// OK calls OkPressed, which closes the dialog with DialogResult.OK; closing with OK asks
    /// OkToExitDialog (by default: ValidateContents gave no error), any other close asks
    /// OkToCancelDialog.
    /// </summary>
    public class BaseModalDialog : Form
    {
        /// <summary>
        /// Buttons beside OK.
        /// </summary>
        public enum ButtonSet
        {
            /// <summary>OK only.</summary>
            None,
            /// <summary>OK only.</summary>
            Ok,
            /// <summary>OK and Cancel.</summary>
            OkCancel
        }

        private readonly FlowLayoutPanel _buttonPanel = new FlowLayoutPanel();
        private readonly Button _okButton = new Button();
        private readonly Button _cancelButton = new Button();
        private readonly Button _helpButton = new Button();
        private readonly ErrorProvider _errorProvider = new ErrorProvider();

        public BaseModalDialog()
        {
            _okButton.Text = "OK";
            // OK closes a modal dialog even when OkPressed does not (as a read-only view's does);
            // the close is then refused while ValidateContents finds errors.
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Click += delegate { OkPressed(); };
            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _helpButton.Text = "Help";
            _helpButton.Click += delegate { ShowHelp(); };

            _buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.Height = 35;
            _buttonPanel.Padding = new Padding(3);
            _buttonPanel.Controls.Add(_helpButton);
            _buttonPanel.Controls.Add(_cancelButton);
            _buttonPanel.Controls.Add(_okButton);
            Controls.Add(_buttonPanel);

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            _errorProvider.ContainerControl = this;
        }

        protected override void OnLoad(EventArgs e)
        {
            ButtonSet set = GetButtonSet();
            _okButton.Text = GetOkButtonText();
            _cancelButton.Visible = set == ButtonSet.OkCancel;
            _helpButton.Visible = GetHelpTopic() != null;
            if (!_cancelButton.Visible)
            {
                CancelButton = null;
            }
            base.OnLoad(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DialogResult == DialogResult.OK ? !OkToExitDialog() : !OkToCancelDialog())
            {
                e.Cancel = true;
                DialogResult = DialogResult.None;
            }
        }

        protected virtual ButtonSet GetButtonSet()
        {
            return ButtonSet.OkCancel;
        }

        protected virtual string GetOkButtonText()
        {
            return "OK";
        }

        /// <summary>
        /// Closes the dialog with DialogResult.OK.
        /// </summary>
        protected virtual void OkPressed()
        {
            DialogResult = DialogResult.OK;
            if (!Modal)
            {
                Close();
            }
        }

        protected virtual bool OkToCancelDialog()
        {
            return true;
        }

        /// <summary>
        /// True when ValidateContents finds nothing; otherwise the errors are shown.
        /// </summary>
        protected virtual bool OkToExitDialog()
        {
            return ShowErrors(ValidateContents());
        }

        /// <summary>
        /// Topic shown by the Help button; null hides the button.
        /// </summary>
        protected virtual string GetHelpTopic()
        {
            return null;
        }

        protected virtual string GetHelpFile()
        {
            return ApplicationHelp.ApplicationHelpFile;
        }

        /// <summary>
        /// The errors of the dialog's content; null or empty when valid.
        /// </summary>
        public virtual ValidationError[] ValidateContents()
        {
            return null;
        }

        /// <summary>
        /// Validates the contents whenever the control or one of its children has been
        /// validated (left by the user), marking the controls in error; validateNow validates at
        /// once.
        /// </summary>
        protected void MonitorForValidation(Control control, bool validateNow)
        {
            control.Validated += delegate { MarkErrors(ValidateContents()); };
            foreach (Control child in control.Controls)
            {
                MonitorForValidation(child, false);
            }
            if (validateNow)
            {
                MarkErrors(ValidateContents());
            }
        }

        /// <summary>
        /// None of the button sets here has an Apply button, so there is nothing to enable.
        /// </summary>
        protected void EnableApplyButton(bool enabled)
        {
        }

        protected void EnableOKButton(bool enabled)
        {
            _okButton.Enabled = enabled;
        }

        private void MarkErrors(ValidationError[] errors)
        {
            _errorProvider.Clear();
            if (errors != null)
            {
                foreach (ValidationError error in errors)
                {
                    if (error.Control != null)
                    {
                        _errorProvider.SetError(error.Control, error.Message);
                    }
                }
            }
        }

        private bool ShowErrors(ValidationError[] errors)
        {
            MarkErrors(errors);
            if (errors == null || errors.Length == 0)
            {
                return true;
            }
            List<string> messages = new List<string>();
            foreach (ValidationError error in errors)
            {
                messages.Add(error.Message);
            }
            MessageBox.Show(this, string.Join(Environment.NewLine, messages.ToArray()), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            if (errors[0].Control != null)
            {
                errors[0].Control.Focus();
            }
            return false;
        }

        private void ShowHelp()
        {
            System.Windows.Forms.Help.ShowHelp(this, GetHelpFile(), HelpNavigator.Topic, GetHelpTopic());
        }
    }
}
