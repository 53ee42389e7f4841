namespace Dorveren.SunSystems.V4.UI
{
    using System;
    using Dorveren.SunSystems.V4.Model;
    using Dorveren.SunSystems.V4.UI.Model;
    using System.Windows.Forms;
    using LansaRio.Common.Util.Generic;

    /// <summary>
    /// Numeric Control.
    /// </summary>
    public class NumericControl : TextBox, IFieldValues
    {
        private ScreenField _field;

        private string _initialNum = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericControl"/> class.
        /// </summary>
        /// <param name="field">The field.</param>
        public NumericControl(ScreenField field)
        {
            this._field = field;
        }

        /// <summary>
        /// Gets or sets the field value.
        /// </summary>
        /// <value>The field value.</value>
        public string FieldValue
        {
            get
            {
                string numberToReturn = this.Text;
                decimal parsedValue;

                // For fields with justification 'Z', a value that parses to zero is reported as
                // empty. For example, "0.00" or " 0 " becomes string.Empty. Any other text is
                // returned exactly as typed, without trimming.
                if (_field.Justification == 'Z' && _field.TryParseNumericalValue(numberToReturn.Trim(), out parsedValue) && parsedValue == 0)
                {
                    numberToReturn = string.Empty;
                }

                return numberToReturn;
            }

            set
            {
                var trimmedValue = value.Trim();

                // Only one trailing decimal separator is removed. For example, "12." becomes "12",
                // and "12.." becomes "12.". The check is skipped when no separator is configured.
                if (!string.IsNullOrEmpty(SunSystems4Settings.DECIMAL_SEPARATOR.ValueString) &&
                    trimmedValue.EndsWith(SunSystems4Settings.DECIMAL_SEPARATOR.ValueString))
                {
                    this.Text = trimmedValue.Substring(0, trimmedValue.Length - 1);
                }
                else
                {
                    this.Text = value.Trim();
                }
            }
        }

        /// <summary>
        /// Determines whether [is initial value] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if [is initial value] [the specified value]; otherwise, <c>false</c>.</returns>
        public bool IsInitialValue(string value)
        {
            bool isInitial = false;

            // The incoming value is trimmed and compared without regard to case.
            if (_initialNum.Equals(value.Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                isInitial = true;
            }

            return isInitial;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Enter"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            // The base method runs first, so Enter handlers see the text before it is selected.
            base.OnEnter(e);

            // force all text selected on enter
            this.Select(0, this.Text.Length);
        }

        /// <summary>
        /// Selects the text.
        /// </summary>
        /// <param name="selectionStart">The selection start.</param>
        /// <param name="selectionLength">Length of the selection.</param>
        public void SelectText(int selectionStart, int selectionLength)
        {
            // Invoke blocks the calling thread until the selection has been applied on the UI
            // thread.
            if (InvokeRequired)
            {
                Delegate<int, int> d = new Delegate<int, int>(SelectText);
                Invoke(d, selectionStart, selectionLength);
            }
            else
            {
                this.SelectionStart = selectionStart;
                this.SelectionLength = selectionLength;
            }
        }
    }
}
