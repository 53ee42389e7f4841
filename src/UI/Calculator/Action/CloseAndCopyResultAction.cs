namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    /// <summary>
    /// Close calculator and copy result action
    /// </summary>
    public class CloseAndCopyResultAction : ICalculatorAction
    {
        private Calculator _calc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        public CloseAndCopyResultAction(Calculator calc)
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
        /// Execute close and copy result action
        /// </summary>
        /// <param name="code"></param>
        public void Execute(string code)
        {
            // Does nothing when no copy handler is assigned. ExitCode is set before the call so
            // the handler can read it.
            if (_calc.Controller.CopyOutAction != null)
            {
                // "." marks close-and-copy, as opposed to the "!" used by a plain close.
                _calc.Controller.ExitCode = CalculatorCodes.Point;
                _calc.Controller.CopyOutAction();
            }
        }
    }
}
