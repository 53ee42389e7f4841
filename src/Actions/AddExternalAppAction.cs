/*
 * Adds an external application link to the Favourites group. The base action finds or creates the
 * application-links category and then calls CreateShorcut. This override builds a blank menu item
 * marked as an external application link owned by the application, and opens a detail form for the
 * user to fill it in. Returning null when the form is not confirmed tells the base ExecuteAction
 * to add nothing.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.Common.Model.Menu;

namespace Dorveren.SunSystems.V4.Actions
{
    public class AddExternalAppAction : BaseAddShortcutAction
    {
        public AddExternalAppAction(MenuPanelNode node, SunSystems4Controller controller)
            : base(node, controller)
        {
        }

        protected override CategoryTypes CategoryType
        {
            get { return CategoryTypes.ApplicationLinks; }
        }

        protected override SunSystems4MenuItem CreateShorcut()
        {
            SunSystems4MenuItem shortcut = new SunSystems4MenuItem(Controller,
                            null, "External Application Link", null, MenuIconType.GeneralApplicationLink);

            shortcut.Function.MenuItemType = (short)MenuItemTypes.ExternalApplicationLink;
            shortcut.Function.Owner = SunSystems4Controller.APPLICATION_OWNER;
            shortcut.Function.Internal = 1;

            shortcut.IconIndex = (short)MenuIconType.GeneralApplicationLink;

            // _category was set by the base ExecuteAction just before this call, so the form sees
            // the item's final parent.
            shortcut.Parent = _category;

            MenuItemDetailForm form = new MenuItemDetailForm(Controller, shortcut, ViewMode.New);

            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
                return shortcut;

            return null;
        }
    }
}
