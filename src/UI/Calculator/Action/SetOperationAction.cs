/*
 * Starts a binary operation, completing any pending one first so chained keys accumulate left to
 * right.
 */
namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Set operateion action
    /// </summary>
    public class SetOperationAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public SetOperationAction(Calculator calc)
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
        /// Set operation action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // Example: 2, +, 3, then * runs the pending add. That gives 5, which becomes FirstNum,
            // and multiply is then pending.
            bool hasPendingOperation = _calc.HasPendingOperation();
            if (hasPendingOperation)
            {
                // DoPendingOperation records the typed number itself, which is why the else branch
                // only runs without a pending operation.
                _calc.DoPendingOperation();
            }
            else if (_calc.IsNeedRecord)
            {
                _calc.Controller.SendCalculatorMacroContent(_calc.OutputNum);
            }
            // The output, whether just computed or typed, becomes the left operand for the new
            // operation.
            _calc.FirstNum = double.Parse(_calc.OutputNum, _calc.Controller.NumberFormatInfo);
            _calc.PendingMathOperation = _calc.GetMathOperation(code);
            _calc.Controller.SendCalculatorMacroContent(code);
        }
    }
}
