/*
 * Copies memory into the output, or "0" when memory is empty. It records the received code for
 * macro replay. IsNeedRecord is cleared because the output now comes from memory and needs no
 * separate record.
 */
namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Memory recall action
    /// </summary>
    public class MemoryRecallAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public MemoryRecallAction(Calculator calc)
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
        /// Execute memory recall action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            if (string.IsNullOrEmpty(_calc.MemoryNum))
            {
                _calc.OutputNum = CalculatorCodes.Num0.ToString(_calc.Controller.NumberFormatInfo);
            }
            else
            {
                _calc.OutputNum = _calc.MemoryNum;
            }
            // The incoming code is recorded, not a fixed constant, so whichever code was routed
            // here is what gets replayed.
            _calc.Controller.SendCalculatorMacroContent(code);
            _calc.IsNeedRecord = false;
        }
    }
}
