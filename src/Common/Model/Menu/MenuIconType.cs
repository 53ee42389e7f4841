namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// Icon type of a navigator menu item, stored as a short in Function.IconType. Values 0 to 9
    /// double as the MenuItemImages index. The three shortcut kinds are known by several names
    /// (the name the add actions create, the property control factory, the property controls and
    /// IsShortcut use), so each kind's names share one value.
    /// </summary>
    public enum MenuIconType : short
    {
        Function = 0,
        SCREEN = Function,
        Panel = 1,
        Macro = 2,

        // URL link shortcut
        URLLink = 3,
        URLIcon = URLLink,
        CustomBitmap = URLLink,
        UrlShortcut = URLLink,

        // File link shortcut; an executable is opened as a file
        ExternalFile = 4,
        FileIcon = ExternalFile,
        FileLink = ExternalFile,
        FileShortcut = ExternalFile,
        Exe = ExternalFile,

        // Application link shortcut
        Application = 5,
        GeneralApplicationLink = Application,
        FunctionIcon = Application,
        ApplicationBar = Application,
        DesktopApplicationShortcut = Application,

        Report = 6,
        ReportShortcut = 7,
        Browser = 8,
        System = 9,
        Wiz = 10,
        Ria = 11,
        MDM_Extensions = 12,
    }
}
