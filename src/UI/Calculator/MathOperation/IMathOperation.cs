/*
 * Contract for a binary operation on two doubles returning a double.
 */
namespace Dorveren.SunSystems.V4.UI.Calculator.MathOperation
{
    public interface IMathOperation
    {
        double Operate(double firstNum, double secondNum);
    }
}
