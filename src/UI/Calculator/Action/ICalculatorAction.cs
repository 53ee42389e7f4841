/*
 * Contract for an action that runs a code string against its Calculator.
 */
using System;

namespace Dorveren.SunSystems.V4.UI.Calculator.Action
{
    public interface ICalculatorAction
    {
        Calculator Calculator
        {
            get;
        }

        void Execute(string code);
    }
}
