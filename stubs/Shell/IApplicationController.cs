// Stand-in for the host navigator shell's contracts with an application (Dorveren.SunSystems.App):
// the application controller, the key handler of the search box and frame, and the view modes of
// the item property controls.
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.Util.CommandLine;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.App
{
    /// <summary>
    /// An application the navigator runs. The shell calls AddCommandLineArguments, PreInitialize
    /// and Initialize before the frame exists, then OnFrameCreated, AmendBaseActionModel and
    /// InitializeNavGroup for each new group, and IsOkToExit before the frame closes.
    /// </summary>
    public interface IApplicationController
    {
        bool PreInitialize(ApplicationContext context);
        bool Initialize(ApplicationContext context);
        Locale UserPreferredLocale { get; }
        Locale DefaultLocale { get; }
        void AmendBaseActionModel(ActionModel actionModel);
        void AmendSelectabeActionModelMenu(ActionModelMenu actionModelMenu, ISelectable target);
        bool IsOkToExit();
        NavigationNode InitializeNavGroup(NavigationGroup navGroup);
        void OnFrameCreated(INavigationFrame frame);
        string GetHelpFile();
        MenuModel GetCurrentUserMenu();
        HostData[] GetHostAliases();
        void AddCommandLineArguments(CommandLine cmdLine);
    }

    /// <summary>
    /// Handles the keys of the search box and the frame. Input is the text typed in the search box
    /// when the key comes; the handler may change it.
    /// </summary>
    public interface IKeyHandler
    {
        void Handle(KeyEventArgs keyArgs);
        string Input { get; set; }
        int AcceptedKeysLength { get; }
        MenuItem BuildMenuItem(string text);
    }

    /// <summary>
    /// How a property control shows a navigator item.
    /// </summary>
    public enum ViewMode
    {
        ReadOnly,
        New,
        Design,
        Detail,
        Browse,
        MaintainFromFavourite
    }
}
