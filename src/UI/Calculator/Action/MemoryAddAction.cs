namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Memory add action
    /// </summary>
    public class MemoryAddAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public MemoryAddAction(Calculator calc)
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
        /// Execute memory add action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            double memoryDouble = 0;
            // An empty memory counts as 0. Example: memory "10" and output "2.5" give "12.5". Text
            // that does not parse in the controller's format throws FormatException.
            if (!string.IsNullOrEmpty(_calc.MemoryNum))
            {
                memoryDouble = double.Parse(_calc.MemoryNum, _calc.Controller.NumberFormatInfo);
            }
            double output = double.Parse(_calc.OutputNum, _calc.Controller.NumberFormatInfo);
            memoryDouble += output;
            _calc.MemoryNum = memoryDouble.ToString(_calc.Controller.NumberFormatInfo);
            // A typed number not yet recorded is recorded first, so replay adds the same value.
            if (_calc.IsNeedRecord)
            {
                _calc.Controller.SendCalculatorMacroContent(_calc.OutputNum);
            }
            _calc.Controller.SendCalculatorMacroContent(CalculatorCodes.MemoryAdd);
            _calc.IsNeedRecord = false;
        }
    }
}
