namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Reset operation action
    /// </summary>
    public class ResetOperationAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public ResetOperationAction(Calculator calc)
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
        /// Execute reset action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // Only the first character counts as the operator. "+M" becomes "+". It must be a key
            // of the operation table, or GetMathOperation throws.
            code = code.Substring(0, 1);
            // Unlike SetOperationAction, no pending operation is applied and the output is not
            // recorded before it becomes the first operand.
            _calc.FirstNum = double.Parse(_calc.OutputNum, _calc.Controller.NumberFormatInfo);
            _calc.PendingMathOperation = _calc.GetMathOperation(code);
            _calc.Controller.SendCalculatorMacroContent(code);
        }
    }
}
