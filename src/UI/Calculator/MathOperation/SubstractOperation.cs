namespace Dorveren.SunSystems.V4.UI.Calculator.MathOperation
{
    /// <summary>
    /// Substract operation
    /// </summary>
    public class SubstractOperation : IMathOperation
    {
        /// <summary>
        /// Do substract operation
        /// </summary>
        /// <param name="firstNum"></param>
        /// <param name="secondNum"></param>
        /// <returns></returns>
        public double Operate(double firstNum, double secondNum)
        {
            // firstNum is the earlier operand, so 10 followed by 4 gives 6.
            return firstNum - secondNum;
        }
    }
}
