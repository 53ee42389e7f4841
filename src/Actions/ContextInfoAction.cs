/*
 * An action that is enabled from construction and opens a modal ContextInformationForm built from
 * the controller each time it runs; the dialog result is not used.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;

namespace Dorveren.SunSystems.V4.Actions
{
    public class ContextInfoAction : LansaRio.Common.GUI.Action.AbstractAction
    {
        private SunSystems4Controller _controller;
        public ContextInfoAction(Control control, SunSystems4Controller controller)
            : base(control)
        {
            _controller = controller;

            Enabled = true;
        }

        protected override void ExecuteAction()
        {
            ContextInformationForm form = new ContextInformationForm(_controller);
            form.ShowDialog();
        }
    }
}
