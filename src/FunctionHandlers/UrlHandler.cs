/*
 * Serves URL-link menu items. The constructor registers the handler with the node factory for the
 * URL-link URI scheme. CreateNode looks up the menu item for the target URI, points the target at
 * the item's UrlLink and returns a WebNavigationNode, or null when no menu item is found.
 */
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.FunctionHandlers
{
    public class UrlHandler : BaseMenuItemHandler
    {
        private SunSystems4Controller _sunSystems4Controller;


        private UrlHandler(ApplicationContext context, SunSystems4Controller sunSystems4Controller)
            :
                base(context, sunSystems4Controller)
        {
            _sunSystems4Controller = sunSystems4Controller;

            var nodefactory = context.Nodefactory;
            nodefactory.RegisterNodeCreator(SunSystems4Controller.SUNSYSTEMS_URLLINK_URI_SCHEME, this);
        }

        public static INavigationNodeCreator Initialize(ApplicationContext context, SunSystems4Controller controller)
        {
            return new UrlHandler(context, controller);
        }

        public override NavigationNode CreateNode(NavigationGroup containerGroup, NavigationTarget target)
        {
            var menuItem = _sunSystems4Controller.FindMenuItem(target.Uri);
            if (menuItem == null)
                return null;

            // The target passed in is changed in place, so it carries the web link from here on.
            target.Uri = menuItem.Function.UrlLink;
            return new WebNavigationNode(containerGroup, target);
        }
    }
}
