namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Close calculator action
    /// </summary>
    public class CloseAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public CloseAction(Calculator calc)
        {
            _calc = calc;
        }

        /// <summary>
        /// Calculator
        /// </summary>
        public Calculator Calculator
        {
            get
            {
                return _calc;
            }
        }

        /// <summary>
        /// Close calculator
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // Does nothing when no exit handler is assigned. ExitCode is set before the call so
            // the handler can read which key closed the calculator.
            if (_calc.Controller.ExitAction != null)
            {
                // "!" marks closing without copying, as opposed to the "." used by close-and-copy.
                _calc.Controller.ExitCode = CalculatorCodes.Exclamation;
                _calc.Controller.ExitAction();
            }
        }
    }
}
