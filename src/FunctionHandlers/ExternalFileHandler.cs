/*
 * Starts an external file or program when a menu item of function type 4 is navigated to. The
 * constructor registers the handler with the context's node factory for the file-link URI scheme.
 * CreateNode finds the menu item for the target URI, passes its ExecutableName through
 * EnvironmentVariableParser.Parse and starts the result with StartProcess. It returns null in
 * every case, so no navigation node is created.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.Util;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.I18N;
using ApplicationContext = Dorveren.SunSystems.App.ApplicationContext;

namespace Dorveren.SunSystems.V4.FunctionHandlers
{
    public class ExternalFileHandler : BaseMenuItemHandler
    {
        /// <summary>
        /// The constructor is private, so Initialize is the way to create and register a handler.
        /// </summary>
        private ExternalFileHandler(ApplicationContext context, SunSystems4Controller sunSystems4Controller)
            :
                base(context, sunSystems4Controller)
        {
            var nodefactory = context.Nodefactory;
            nodefactory.RegisterNodeCreator(SunSystems4Controller.SUNSYSTEMS_FILELINK_URI_SCHEME, this);
        }

        public static INavigationNodeCreator Initialize(ApplicationContext context, SunSystems4Controller sunSystems5Controller)
        {
            return
                new ExternalFileHandler(context, sunSystems5Controller);
        }

        public override NavigationNode CreateNode(NavigationGroup containerGroup, NavigationTarget target)
        {
            var menuItem = SunSystems4Controller.FindMenuItem(target.Uri);
            if (menuItem != null && menuItem.Function.MenuItemType == 4)
            {
                var path = menuItem.Function.ExecutableName;
                var psi = new ProcessStartInfo(EnvironmentVariableParser.Parse(path));
                // When StartProcess reports failure, an error box shows the executable name
                // inserted into the localized message.
                if (!StartProcess(psi))
                    MessageBox.Show(string.Format(OPEN_FILE_ERROR, menuItem.Function.ExecutableName),
                        OPEN_FILE_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return null;
        }

        private static readonly string OPEN_FILE_ERROR = NamespaceResources.GetText(typeof(ExternalFileHandler),
            "open_file_fail", "CAN'T OPEN FILE");

        private static readonly string OPEN_FILE_CAPTION = NamespaceResources.GetText(typeof(ExternalFileHandler),
            "open_file_category", "FILE LINK");
    }
}
