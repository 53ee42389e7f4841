namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// Category ids with a fixed meaning. Menu data categories use other numbers; MenuResources
    /// holds the names and images of these members.
    /// </summary>
    public enum Sun4Categories
    {
        Applications = 1,
        ChartsOfAccounts = 40,
        APPSHORTCUTS = 90,
        RIAFAVORITE = 91,
    }
}
