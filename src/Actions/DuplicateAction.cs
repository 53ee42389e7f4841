/*
 * An action that is enabled from construction and asks the attached SunSystems instance to handle
 * the COPY special-mark request. It does nothing when no instance is attached.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.Actions
{
    public class DuplicateAction : LansaRio.Common.GUI.Action.AbstractAction
    {
        private SunSystems4Controller _controller;

        public DuplicateAction(Control control, SunSystems4Controller controller)
            : base(control)
        {
            _controller = controller;

            Enabled = true;
        }

        protected override void ExecuteAction()
        {
            if (_controller.SunSystemsInstance != null)
                _controller.SunSystemsInstance.HandleSpecialMarks((int)CustomDialogRequest.COPY);
        }
    }
}
