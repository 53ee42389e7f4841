namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// Function.MenuItemType of the shortcuts a user adds to Favourites. The values are those of
    /// FunctionType: Url 3, File 4, Application 5; the link handlers test for 4 and 5.
    /// </summary>
    public enum MenuItemTypes : short
    {
        UrlLink = 3,
        ExternalFileLink = 4,
        ExternalApplicationLink = 5,
    }
}
