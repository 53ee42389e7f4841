namespace Dorveren.SunSystems.V4.UI.Calculator
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    using Dorveren.SunSystems.V4.Common;

    using LansaRio.Common.Util.Generic;

    /// <summary>
    /// Represents Sun Systems calculator form.
    /// </summary>
    public partial class CalculatorForm : Form
    {
        #region Fields
        /// <summary>
        /// Represents calculator controller.
        /// </summary>
        private CalculatorController _controller;

        /// <summary>
        /// Represents input field.
        /// </summary>
        private Control _inputField;

        /// <summary>
        /// Represents the context in the input field.
        /// </summary>
        private string _inputNum;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatorForm"/> class.
        /// </summary>
        /// <param name="controller">Represents calculator controller.</param>
        public CalculatorForm(CalculatorController controller)
        {
            // The controller must not be null, because OnShown, the update methods and every key
            // path use it. It is stored before InitializeComponent, which does not touch it.
            _controller = controller;

            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets input field.
        /// </summary>
        public Control InputField
        {
            get { return _inputField; }

            set { _inputField = value; }
        }

        /// <summary>
        /// Gets or sets the context in the input field.
        /// </summary>
        public string InputNum
        {
            // OnShown reads this text. Null or empty leaves the result as the "C" reset left it,
            // and text that will not parse shows as zero.
            get { return _inputNum; }

            set { _inputNum = value; }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Called when [shown].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnShown(object sender, EventArgs e)
        {
            // The caption follows the controller's culture, for example "," for a comma culture.
            // The button still always sends ".", so the controller sees one decimal code whatever
            // the caption shows.
            _pointbtn.Text = _controller.NumberFormatInfo.NumberDecimalSeparator;

            // reset controller
            EnterCode("C");

            // get the number in the input field and update the calculator result
            if (!string.IsNullOrEmpty(_inputNum))
            {
                // Zero is the fallback. If parsing fails for any reason, including text too large
                // for a double, d stays 0 and the finally block writes "0".
                double d = 0;

                try
                {
                    // Parsing uses the controller's format, and double.Parse with only a provider
                    // also allows group separators. For example, with "," as decimal and "." as
                    // group separator, "1.234,5" becomes 1234.5.
                    d = double.Parse(_inputNum, _controller.NumberFormatInfo);
                }
                catch
                {
                    // do nothing here.
                }
                finally
                {
                    // This runs after the "C" reset above, so the reset cannot wipe the seeded
                    // value. The round trip drops group separators, so 1234.5 comes back as
                    // "1234,5", not "1.234,5".
                    _controller.Calculator.OutputNum =
                        d.ToString(_controller.NumberFormatInfo);
                }
            }

            // This is raised last, so a handler already sees the seeded value. The null check lets
            // the controller leave the callback unset.
            if (_controller.CalcShown != null)
            {
                _controller.CalcShown();
            }
        }

        /// <summary>
        /// Called when [form closed].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosedEventArgs"/> instance containing the event data.</param>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing through the window frame and through CloseCalculator both end here, so the
            // exit code is sent once.
            _controller.SendExitCode();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Closes the calculator.
        /// </summary>
        public void CloseCalculator()
        {
            // Ending the modal dialog through DialogResult hides the form without disposing it, so
            // the same instance can be shown again, and raises FormClosed, which sends the exit
            // code. (Hide alone ends ShowDialog but leaves the frame disabled under Mono.) A form
            // not on screen raises no FormClosed, so the exit code is sent here.
            if (Modal)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                _controller.SendExitCode();
            }
        }

        /// <summary>
        /// Updates the memory content.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ValueChangedEventArgs"/> instance containing the event data.</param>
        public void UpdateMemoryContent(object sender, ValueChangedEventArgs e)
        {
            // The controller may raise this off the UI thread. Invoke runs this method again on
            // the UI thread and blocks the caller until it returns.
            if (_memoryLabel.InvokeRequired)
            {
                Delegate<object, ValueChangedEventArgs> method =
                    new Delegate<object, ValueChangedEventArgs>(UpdateMemoryContent);

                // Both labels were created in InitializeComponent on the same thread, so invoking
                // through _textResult reaches the thread that owns _memoryLabel.
                _textResult.Invoke(method, sender, e);

                return;
            }

            // Memory of zero hides the M indicator. Only the exact text that integer 0 formats to
            // with the controller's format matches, so a zero written with decimals still shows M.
            if (string.IsNullOrEmpty(e.Value) ||
                e.Value == 0.ToString(_controller.NumberFormatInfo))
            {
                _memoryLabel.Text = string.Empty;
                _memoryContext.Text = string.Empty;
                return;
            }

            _memoryLabel.Text = "M";
            _memoryContext.Text = e.Value;
        }

        /// <summary>
        /// Updates the display result.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ValueChangedEventArgs"/> instance containing the event data.</param>
        public void UpdateDisplayResult(object sender, ValueChangedEventArgs e)
        {
            // This uses the same marshalling as UpdateMemoryContent: the call re-enters on the UI
            // thread and the caller waits.
            if (_textResult.InvokeRequired)
            {
                Delegate<object, ValueChangedEventArgs> method =
                    new Delegate<object, ValueChangedEventArgs>(UpdateDisplayResult);

                _textResult.Invoke(method, sender, e);

                return;
            }

            // The value is shown exactly as given, with no parsing or formatting here.
            _textResult.Text = e.Value;
        }

        /// <summary>
        /// Enters the code.
        /// </summary>
        /// <param name="textChar">The text char.</param>
        private void EnterCode(string textChar)
        {
            // Every button and key path ends in this call, so these strings are the whole set of
            // codes the form sends: the digits, ".", "+", "-", "*", "/", "%", "=", "!", "C", "M",
            // "M+", "M-", "MC", "MR" and "ENTER".
            _controller.Handle(textChar);

            // make the display control to be the first one which 
            // can receive focus
            _lcdPanel.Select();
        }

        /// <summary>
        /// Handles the KeyDown event of the Calculator control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void Calculator_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees keys before the focused control. Order matters:
            // Shift combinations are tested before plain keys with the same key code, because
            // Shift+5 reports D5 and would otherwise enter "5".
            if (e.KeyCode == Keys.F3)
            {
                _controller.CopyResultOut();
            }
            else if (e.Shift && (e.KeyCode == Keys.Escape))
            {
                // This must stay ahead of the plain Escape branch, which would hide the form
                // instead of copying the result out.
                _controller.CopyResultOut();
            }
            else if (e.Shift && (e.KeyCode == Keys.D5))
            {
                // The test is on key code, not on the typed character, so it follows the key's
                // position on any layout.
                EnterCode("%");
            }
            else if (e.Shift && (e.KeyCode == Keys.OemMinus))
            {
                EnterCode("-");
            }
            else if (e.Shift && (e.KeyCode == Keys.Oemplus))
            {
                // Shift+Oemplus is "+", while plain Oemplus, tested further down, is "=".
                EnterCode("+");
            }
            else if (e.Shift && (e.KeyCode == Keys.D8))
            {
                EnterCode("*");
            }
            else if (e.Shift && (e.KeyCode == Keys.D1))
            {
                // Shift+1 sends "!" before the plain D1 branch can take it as "1".
                EnterCode("!");
            }
            else if (e.KeyCode == Keys.NumPad0 || e.KeyCode == Keys.D0)
            {
                EnterCode("0");
            }
            else if (e.KeyCode == Keys.NumPad1 || e.KeyCode == Keys.D1)
            {
                EnterCode("1");
            }
            else if (e.KeyCode == Keys.NumPad2 || e.KeyCode == Keys.D2)
            {
                EnterCode("2");
            }
            else if (e.KeyCode == Keys.NumPad3 || e.KeyCode == Keys.D3)
            {
                EnterCode("3");
            }
            else if (e.KeyCode == Keys.NumPad4 || e.KeyCode == Keys.D4)
            {
                EnterCode("4");
            }
            else if (e.KeyCode == Keys.NumPad5 || e.KeyCode == Keys.D5)
            {
                EnterCode("5");
            }
            else if (e.KeyCode == Keys.NumPad6 || e.KeyCode == Keys.D6)
            {
                EnterCode("6");
            }
            else if (e.KeyCode == Keys.NumPad7 || e.KeyCode == Keys.D7)
            {
                EnterCode("7");
            }
            else if (e.KeyCode == Keys.NumPad8 || e.KeyCode == Keys.D8)
            {
                EnterCode("8");
            }
            else if (e.KeyCode == Keys.NumPad9 || e.KeyCode == Keys.D9)
            {
                EnterCode("9");
            }
            else if (e.KeyCode == Keys.C)
            {
                // C clears with or without Shift, since Shift is not checked here.
                EnterCode("C");
            }
            else if (e.KeyCode == Keys.Add)
            {
                EnterCode("+");
            }
            else if (e.KeyCode == Keys.Subtract)
            {
                EnterCode("-");
            }
            else if (e.KeyCode == Keys.Multiply)
            {
                EnterCode("*");
            }
            else if (e.KeyCode == Keys.X)
            {
                EnterCode("*");
                // Only this branch marks the key as handled, so X does not also reach the focused
                // control's own KeyDown.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Divide)
            {
                EnterCode("/");
            }
            else if (e.KeyCode == Keys.OemQuestion)
            {
                // The slash key sends "/" whether or not Shift is down.
                EnterCode("/");
            }
            else if (e.KeyCode == Keys.M)
            {
                // Plain M sends "M", a code that no button sends; the memory buttons use "M+",
                // "M-", "MC" and "MR".
                EnterCode("M");
            }
            else if (e.KeyCode == Keys.R)
            {
                EnterCode("MR");
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Return sends "ENTER", a different code from the "=" sent by the equals button
                // and plain Oemplus.
                EnterCode("ENTER");
            }
            else if (e.KeyCode == Keys.Oemplus)
            {
                EnterCode("=");
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Plain Escape hides the form here; Shift+Escape was taken earlier to copy the
                // result out.
                CloseCalculator();
            }
            else if (e.Shift && e.KeyCode == Keys.Oemcomma)
            {
                // Only Shift+comma reaches here. A plain comma falls through to
                // Calculator_KeyPress, where it counts as the decimal key when the separator is
                // ",".
                _controller.ResumeMacro();
            }
        }

        /// <summary>
        /// Holds calculator KeyPress event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void Calculator_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This compares the typed character, so it honours the culture: with "," as separator,
            // ',' enters "." and '.' does nothing here. A separator longer than one character
            // never equals a single KeyChar.
            if (_controller.NumberFormatInfo.NumberDecimalSeparator
                .Equals(e.KeyChar.ToString(CultureInfo.InvariantCulture)))
            {
                EnterCode(".");
            }
        }

        /// <summary>
        /// Occurs when [1 BTN click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _1Btn_Click(object sender, EventArgs e)
        {
            EnterCode("1");
        }

        /// <summary>
        /// Occurs when [2btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _2btn_Click(object sender, EventArgs e)
        {
            EnterCode("2");
        }

        /// <summary>
        /// Occurs when [3btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _3btn_Click(object sender, EventArgs e)
        {
            EnterCode("3");
        }

        /// <summary>
        /// Occurs when [4btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _4btn_Click(object sender, EventArgs e)
        {
            EnterCode("4");
        }

        /// <summary>
        /// Occurs when [5btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _5btn_Click(object sender, EventArgs e)
        {
            EnterCode("5");
        }

        /// <summary>
        /// Occurs when [6btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _6btn_Click(object sender, EventArgs e)
        {
            EnterCode("6");
        }

        /// <summary>
        /// Occurs when [7btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _7btn_Click(object sender, EventArgs e)
        {
            EnterCode("7");
        }

        /// <summary>
        /// Occurs when [8btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _8btn_Click(object sender, EventArgs e)
        {
            EnterCode("8");
        }

        /// <summary>
        /// Occurs when [9btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _9btn_Click(object sender, EventArgs e)
        {
            EnterCode("9");
        }

        /// <summary>
        /// Occurs when [0btn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _0btn_Click(object sender, EventArgs e)
        {
            EnterCode("0");
        }

        /// <summary>
        /// Occurs when [pointbtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _pointbtn_Click(object sender, EventArgs e)
        {
            EnterCode(".");
        }

        /// <summary>
        /// Occurs when [equalBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _equalBtn_Click(object sender, EventArgs e)
        {
            EnterCode("=");
        }

        /// <summary>
        /// Occurs when [plusBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _plusBtn_Click(object sender, EventArgs e)
        {
            EnterCode("+");
        }

        /// <summary>
        /// Occurs when [subtractBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _subtractBtn_Click(object sender, EventArgs e)
        {
            EnterCode("-");
        }

        /// <summary>
        /// Occurs when [multiplyBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _multiplyBtn_Click(object sender, EventArgs e)
        {
            EnterCode("*");
        }

        /// <summary>
        /// Occurs when [divideBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _divideBtn_Click(object sender, EventArgs e)
        {
            EnterCode("/");
        }

        /// <summary>
        /// Occurs when [percentButton click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _percentButton_Click(object sender, EventArgs e)
        {
            EnterCode("%");
        }

        /// <summary>
        /// Occurs when [mAddBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _mAddBtn_Click(object sender, EventArgs e)
        {
            EnterCode("M+");
        }

        /// <summary>
        /// Occurs when [mSubstractButton click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _mSubstractButton_Click(object sender, EventArgs e)
        {
            EnterCode("M-");
        }

        /// <summary>
        /// Occurs when [mClearBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _mClearBtn_Click(object sender, EventArgs e)
        {
            EnterCode("MC");
        }

        /// <summary>
        /// Occurs when [mrBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _mrBtn_Click(object sender, EventArgs e)
        {
            EnterCode("MR");
        }

        /// <summary>
        /// Occurs when [ClearBtn click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _ClearBtn_Click(object sender, EventArgs e)
        {
            EnterCode("C");
        }
        #endregion
    }
}
