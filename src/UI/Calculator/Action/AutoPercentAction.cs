using Dorveren.SunSystems.V4.UI.Calculator.MathOperation;
using System;

namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Auto percent action
    /// </summary>
    public class AutoPercentAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public AutoPercentAction(Calculator calc)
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
        /// Execute action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // Splits on the first character of the Percent code.
            String[] str = code.Split(CalculatorCodes.Percent.ToCharArray()[0]);
            // The body runs when a number comes before the first '%': "15%" puts 15 in the output
            // and replaces it with 15 percent of FirstNum.
            if (!string.IsNullOrEmpty(str[0]))
            {
                Calculator.OutputNum = str[0];
                IMathOperation op = Calculator.GetMathOperation(CalculatorCodes.Percent);
                double value = op.Operate(Calculator.FirstNum, 
                    Double.Parse(Calculator.OutputNum, _calc.Controller.NumberFormatInfo));
                // The result is formatted with the controller's NumberFormatInfo so that later
                // parsing accepts it.
                Calculator.OutputNum = value.ToString(_calc.Controller.NumberFormatInfo);
            }
        }
    }
}
