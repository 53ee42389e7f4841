/*
 * Subtracts the output from memory. This only happens when memory already holds a value: with
 * empty memory nothing changes and nothing is recorded.
 */
namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Memory substract action
    /// </summary>
    public class MemorySubstractAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public MemorySubstractAction(Calculator calc)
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
        /// Execute substract action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            if (!string.IsNullOrEmpty(_calc.MemoryNum))
            {
                double memoryDouble = double.Parse(_calc.MemoryNum, _calc.Controller.NumberFormatInfo);
                double output = double.Parse(_calc.OutputNum, _calc.Controller.NumberFormatInfo);
                // Example: memory "10" and output "3" give memory "7", parsed and formatted with
                // the controller's culture.
                memoryDouble -= output;
                _calc.MemoryNum = memoryDouble.ToString(_calc.Controller.NumberFormatInfo);
                // A typed number not yet recorded is sent before the M- code, so replay subtracts
                // the same value.
                if (_calc.IsNeedRecord)
                {
                    _calc.Controller.SendCalculatorMacroContent(_calc.OutputNum);
                }
                _calc.Controller.SendCalculatorMacroContent(CalculatorCodes.MemorySubstract);
                _calc.IsNeedRecord = false;
            }
        }
    }
}
