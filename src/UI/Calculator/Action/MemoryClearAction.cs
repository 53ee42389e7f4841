namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Memory clear action
    /// </summary>
    public class MemoryClearAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public MemoryClearAction(Calculator calc)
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
        /// Execute memory clear action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // The empty string means no stored value. MemoryAddAction treats it as 0 and
            // MemoryRecallAction shows "0".
            _calc.MemoryNum = string.Empty;
            // Records "MC" so that replaying the macro also clears memory.
            _calc.Controller.SendCalculatorMacroContent(CalculatorCodes.MemoryClear);
            _calc.IsNeedRecord = false;
        }
    }
}
