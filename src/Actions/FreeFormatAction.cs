/*
 * An action that is enabled from construction and sends a FREE_FORMAT_QUERY macro request to the
 * macro manager of the attached SunSystems instance. It does nothing when no instance is attached.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Common.Macro;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.Actions
{
    public class FreeFormatAction : LansaRio.Common.GUI.Action.AbstractAction
    {
        private SunSystems4Controller _controller;

        public FreeFormatAction(Control control, SunSystems4Controller controller)
            : base(control)
        {
            _controller = controller;

            Enabled = true;
        }

        protected override void ExecuteAction()
        {
            if (_controller.SunSystemsInstance != null)
                _controller.SunSystemsInstance.MacroManager.HandleMacroRequest((int)MacroType.FREE_FORMAT_QUERY);
        }
    }
}
