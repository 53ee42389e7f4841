/*
 * Lets the user edit preferences in a dialog and applies the result to the controller. The dialog
 * works on a clone, so cancelling leaves the live preferences untouched. On OK, selected fields
 * are copied back and the controller saves them.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.App.Actions;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Actions
{
    public class ManageUserPreferenceAction : FrameBasedAction
    {
        private readonly SunSystems4Controller _controller;

        public ManageUserPreferenceAction(SunSystems4Controller controller, MainFrame form)
            : base(form)
        {
            ArgumentHelper.CheckNotNull("controller", controller);
            Enabled = true;
            _controller = controller;
        }

        protected override void ExecuteAction()
        {
            UserPreference userPreference = _controller.UserPreference.Clone();
            SunSystemsPreferenceDialog form = new SunSystemsPreferenceDialog(userPreference);       
            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                UpdateUserPreference(userPreference);
                // Saving happens only after the chosen fields have been copied into the
                // controller's own preference object.
                _controller.SaveUserPreference();
            }
        }

        /// <summary>
        /// Copies exactly four fields: InitialPanel, MaxSessions, CategoryColums and
        /// OperatorButtons. Anything else changed on the clone is discarded.
        /// </summary>
        private void UpdateUserPreference(UserPreference userPreference)
        {
            _controller.UserPreference.InitialPanel = userPreference.InitialPanel;
            _controller.UserPreference.MaxSessions = userPreference.MaxSessions;
            _controller.UserPreference.CategoryColums = userPreference.CategoryColums;
            _controller.UserPreference.OperatorButtons = userPreference.OperatorButtons;
        }
    }
}
