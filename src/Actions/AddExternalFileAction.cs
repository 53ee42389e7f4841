/*
 * Adds an external file link to the Favourites group. The base action supplies the file-links
 * category and calls CreateShorcut. Here a new item is marked as an external file link owned by
 * the application, and a detail form is opened. The item is returned only when the form closes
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
    public class AddExternalFileAction : BaseAddShortcutAction
    {
        public AddExternalFileAction(MenuPanelNode node, SunSystems4Controller controller)
            : base(node, controller)
        {
        }

        protected override CategoryTypes CategoryType { get { return CategoryTypes.FileLinks; } }

        protected override SunSystems4MenuItem CreateShorcut()
        {
            SunSystems4MenuItem shortcut = new SunSystems4MenuItem(Controller,
                            null, "External File Link", null, MenuIconType.ExternalFile);

            // Unlike the application and URL link variants, Internal is not assigned here.
            shortcut.Function.MenuItemType = (short)MenuItemTypes.ExternalFileLink;
            shortcut.Function.Owner = SunSystems4Controller.APPLICATION_OWNER;

            shortcut.IconIndex = (short)MenuIconType.ExternalFile;
            shortcut.Parent = _category;

            MenuItemDetailForm form = new MenuItemDetailForm(Controller, shortcut, ViewMode.New);

            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
                return shortcut;

            return null;
        }
    }
}
