/*
 * Chooses which property-editing control to build for a menu item from its icon type, passing the
 * item, both locales, the controller and the view mode to that control unchanged.
 */
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.UI
{
    public class MenuItemDetailControlFactory
    {
        /// <summary>
        /// The four reference arguments must be non-null, or ArgumentHelper rejects them before any
        /// control is built.
        /// </summary>
        public static BaseMenuItemPropertyControl CreateControl(SunSystems4MenuItem SunSystems4MenuItem, Locale preferredLocale, Locale defaultLocale, SunSystems4Controller sunSystems4Controller, ViewMode viewMode)
        {
            ArgumentHelper.CheckNotNull("SunSystems4MenuItem", SunSystems4MenuItem);
            ArgumentHelper.CheckNotNull("preferredLocale", preferredLocale);
            ArgumentHelper.CheckNotNull("defaultLocale", defaultLocale);
            ArgumentHelper.CheckNotNull("sunSystems4Controller", sunSystems4Controller);
            MenuIconType menuIconType = SunSystems4MenuItem.IconType;
            // FunctionIcon maps to AppLinkPropertyControl; FunctionPropertyControl is used only
            // for icon types other than file, function and URL.
            switch (menuIconType)
            {
                case MenuIconType.FileIcon:
                    return new FileLinkPropertyControl(SunSystems4MenuItem, preferredLocale, defaultLocale, sunSystems4Controller, viewMode);

                case MenuIconType.FunctionIcon:
                    return new AppLinkPropertyControl(SunSystems4MenuItem, preferredLocale, defaultLocale, sunSystems4Controller, viewMode);

                case MenuIconType.URLIcon:
                    return new URLLinkPropertyControl(SunSystems4MenuItem, preferredLocale, defaultLocale, sunSystems4Controller, viewMode);

                default:
                    return new FunctionPropertyControl(SunSystems4MenuItem, preferredLocale, defaultLocale, sunSystems4Controller, viewMode);
            }
        }
    }
}
