/*
 * Adds a URL link to the Favourites group. The base action supplies the URL-links category and
 * calls CreateShorcut. Here a new item is marked as a URL link owned by the application, with
 * Internal set to 1, and a detail form is opened. The item is returned only when the form closes
 * with OK; null makes the base action add nothing.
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
    public class AddUrlLinkAction : BaseAddShortcutAction
    {
        public AddUrlLinkAction(MenuPanelNode node, SunSystems4Controller controller)
            : base(node, controller)
        {
        }

        protected override CategoryTypes CategoryType { get { return CategoryTypes.UrlLinks; } }

        protected override SunSystems4MenuItem CreateShorcut()
        {
            SunSystems4MenuItem shortcut = new SunSystems4MenuItem(Controller,
                            null, "URL Link", null, MenuIconType.URLLink);

            shortcut.Function.MenuItemType = (short)MenuItemTypes.UrlLink;
            shortcut.Function.Owner = SunSystems4Controller.APPLICATION_OWNER;
            shortcut.Function.Internal = 1;

            shortcut.IconIndex = (short)MenuIconType.URLLink;
            // _category is assigned by the base ExecuteAction before it calls this method.
            shortcut.Parent = _category;

            MenuItemDetailForm form = new MenuItemDetailForm(Controller, shortcut, ViewMode.New);

            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
                return shortcut;

            return null;
        }
    }
}
