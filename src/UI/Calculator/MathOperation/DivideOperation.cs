namespace Dorveren.SunSystems.V4.UI.Calculator.MathOperation
{
    /// <summary>
    /// Divide operation
    /// </summary>
    public class DivideOperation : IMathOperation
    {
        /// <summary>
        /// Do divide operation
        /// </summary>
        /// <param name="firstNum"></param>
        /// <param name="secondNum"></param>
        /// <returns></returns>
        public double Operate(double firstNum, double secondNum)
        {
            // Dividing by zero gives Infinity or NaN, as doubles do, instead of throwing.
            return firstNum / secondNum;
        }
    }
}
