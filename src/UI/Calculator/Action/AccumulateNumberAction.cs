/*
 * Builds up the number being typed by appending each key to OutputNum. The decimal point is added
 * at most once, using the controller's culture separator.
 */
namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Accumulate number action
    /// </summary>
    public class AccumulateNumberAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public AccumulateNumberAction(Calculator calc)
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
        /// Accumulate number with output
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            if(code.Equals(CalculatorCodes.Point))
            {
                // Example: "12" followed by Point becomes "12." (or "12," under a comma culture).
                // A second Point leaves it unchanged.
                if(!Calculator.OutputNum.Contains(_calc.Controller.NumberFormatInfo.NumberDecimalSeparator))
                {
                    Calculator.OutputNum += _calc.Controller.NumberFormatInfo.NumberDecimalSeparator;
                }
            }
            else
            {
                // Digits are appended as given, so "12" then "3" makes "123". Each assignment
                // fires the output changed event.
                Calculator.OutputNum += code;
            }
        }
    }
}
