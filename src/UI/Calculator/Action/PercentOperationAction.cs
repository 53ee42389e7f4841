/*
 * Replaces the output with that percentage of FirstNum, and records the number and the percent
 * code for macro replay.
 */
using Dorveren.SunSystems.V4.UI.Calculator.MathOperation;

namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Percent operation action
    /// </summary>
    public class PercentOperationAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public PercentOperationAction(Calculator calc)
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
        /// Execute percent operation action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // code must map to a registered operation after upper-casing. Otherwise the lookup
            // throws.
            IMathOperation op = _calc.GetMathOperation(code);
            // The typed number is recorded before the output is overwritten by the result.
            _calc.Controller.SendCalculatorMacroContent(_calc.OutputNum);
            // Example: FirstNum 200 and output "15" give 200 * 15 / 100 = 30, so the output
            // becomes "30".
            double value = op.Operate(_calc.FirstNum, double.Parse(_calc.OutputNum, _calc.Controller.NumberFormatInfo));
            _calc.OutputNum = value.ToString(_calc.Controller.NumberFormatInfo);
            _calc.IsNeedRecord = false;
            _calc.Controller.SendCalculatorMacroContent(CalculatorCodes.Percent);
        }
    }
}
