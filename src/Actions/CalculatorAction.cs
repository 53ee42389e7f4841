/*
 * An action that is enabled from construction and opens the shared calculator through the
 * CalculatorController instance each time it runs.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI.Calculator;

namespace Dorveren.SunSystems.V4.Actions
{
    public class CalculatorAction : LansaRio.Common.GUI.Action.AbstractAction
    {
         private SunSystems4Controller _controller;

        public CalculatorAction(Control control, SunSystems4Controller controller)
            :base(control) 
        {
            _controller = controller;

            Enabled = true;
        }

        protected override void ExecuteAction()
        {
            CalculatorController.GetInstance().ShowCalculator();
        }
    }
}
