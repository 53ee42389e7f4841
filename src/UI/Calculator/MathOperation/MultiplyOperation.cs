namespace Dorveren.SunSystems.V4.UI.Calculator.MathOperation
{
    /// <summary>
    /// Multiply operation
    /// </summary>
    public class MultiplyOperation : IMathOperation
    {
        /// <summary>
        /// Do multiply operation
        /// </summary>
        /// <param name="firstNum"></param>
        /// <param name="secondNum"></param>
        /// <returns></returns>
        public double Operate(double firstNum, double secondNum)
        {
            // Also registered under the "X" code, so "X" and "*" behave the same.
            return firstNum * secondNum;
        }
    }
}
