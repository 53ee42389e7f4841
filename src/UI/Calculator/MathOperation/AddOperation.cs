namespace Dorveren.SunSystems.V4.UI.Calculator.MathOperation
{
    /// <summary>
    /// Add operation
    /// </summary>
    public class AddOperation : IMathOperation
    {
        /// <summary>
        /// Do add operation
        /// </summary>
        /// <param name="firstNum"></param>
        /// <param name="secondNum"></param>
        /// <returns></returns>
        public double Operate(double firstNum, double secondNum)
        {
            // Plain double addition with no rounding, so 0.1 + 0.2 gives 0.30000000000000004.
            return firstNum + secondNum;
        }
    }
}
