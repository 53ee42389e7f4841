namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Set prefix code action
    /// </summary>
    public class SetPrefixCodeAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public SetPrefixCodeAction(Calculator calc)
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
        /// Execute prefix action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // CalculatorCombinedCodeRegexMatcher puts this prefix in front of each later input. It
            // stays set until the next assignment.
            this.Calculator.CombinedCodePrefix = code;
        }
    }
}
