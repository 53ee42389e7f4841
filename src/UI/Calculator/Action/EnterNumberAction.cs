namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Enter number action
    /// </summary>
    public class EnterNumberAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public EnterNumberAction(Calculator calc)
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
        /// Execute enter number action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // Starts a new number that replaces the output. A leading point becomes "0" plus the
            // local separator, for example "0,".
            if (code.Equals(CalculatorCodes.Point))
            {
                _calc.OutputNum = CalculatorCodes.Num0 + _calc.Controller.NumberFormatInfo.NumberDecimalSeparator;
            }
            else
            {
                _calc.OutputNum = code;
            }
            // Marks the typed number as not yet sent to the macro recorder. DoPendingOperation or
            // SetOperationAction sends it and clears the flag.
            _calc.IsNeedRecord = true;
        }
    }
}
