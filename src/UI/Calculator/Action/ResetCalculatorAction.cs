/*
 * Clears the running calculation: FirstNum, the output, any pending operation and the record flag.
 * MemoryNum is kept. The Clear code is recorded so replay resets too.
 */
namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Reset calculator action
    /// </summary>
    public class ResetCalculatorAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public ResetCalculatorAction(Calculator calc)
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
        /// Reset calculator
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            _calc.FirstNum = 0;
            // Writing OutputNum fires the output changed event, so listeners show "0".
            _calc.OutputNum = CalculatorCodes.Num0.ToString(_calc.Controller.NumberFormatInfo);
            _calc.IsNeedRecord = false;
            _calc.PendingMathOperation = null;
            _calc.Controller.SendCalculatorMacroContent(CalculatorCodes.Clear);
        }
    }
}
