namespace Dorveren.SunSystems.V4.UI.Calculator.MathOperation
{
    /// <summary>
    /// Percent operation
    /// </summary>
    public class PercentOperation : IMathOperation
    {
        /// <summary>
        /// Do percent operation
        /// </summary>
        /// <param name="firstNum"></param>
        /// <param name="secondNum"></param>
        /// <returns></returns>
        public double Operate(double firstNum, double secondNum)
        {
            // Returns secondNum percent of firstNum, for example 200 and 15 give 30.
            return firstNum * secondNum / 100;
        }
    }
}
