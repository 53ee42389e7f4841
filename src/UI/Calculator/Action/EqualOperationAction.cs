namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Equal operation action
    /// </summary>
    public class EqualOperationAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public EqualOperationAction(Calculator calc)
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
        /// Execute equal operation action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // Does nothing when no operation is pending. The flags are still cleared, so a number
            // followed by "=" with no operator is never recorded.
            _calc.DoPendingOperation();
            _calc.IsNeedRecord = false;
            _calc.PendingMathOperation = null;
        }
    }
}
