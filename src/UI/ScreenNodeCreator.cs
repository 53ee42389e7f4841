using System.Threading;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Creates the screen node for "ss4" addresses (menu items "ss4://./SYS/FN", typed function
    /// codes, system items) and hands the address to the back end. The address is executed only
    /// after the host has added the node to its group, so that while a function is running
    /// SunSystemsInstance.Execute can take the new node off the group again.
    /// </summary>
    public class ScreenNodeCreator : INavigationNodeCreator
    {
        private readonly SunSystems4Controller _controller;

        public ScreenNodeCreator(SunSystems4Controller controller)
        {
            _controller = controller;
            _controller.Context.Nodefactory.RegisterNodeCreator(SunSystems4Controller.SUN4_THEME, this);
        }

        public NavigationNode CreateNode(NavigationGroup group, NavigationTarget target)
        {
            ScreenNavigationNode node = new ScreenNavigationNode(_controller, group, target);
            SendOrPostCallback execute = delegate
            {
                _controller.SunSystemsInstance.Execute(target.Uri);
            };
            _controller.UISyncContext.Post(execute, null);
            return node;
        }
    }
}
