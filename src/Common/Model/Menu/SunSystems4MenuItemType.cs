namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// Function.MenuItemType of program items. Exe is started by the application-link handler
    /// (type 5) and CppExe is opened by the file-link handler (type 4).
    /// </summary>
    public enum SunSystems4MenuItemType : short
    {
        CppExe = 4,
        Exe = 5,
        Tool = 7,
        Vba = 8,
    }
}
