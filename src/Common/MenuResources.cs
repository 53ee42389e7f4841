using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Dorveren.SunSystems.V4.Common
{
    /// <summary>
    /// Names and images of the menu categories, from MenuResources.resx. Keys are the
    /// Sun4Categories member names; a category without its own image ("&lt;id&gt;.img") gets the
    /// common one ("Category.img").
    /// </summary>
    public static class MenuResources
    {
        private static readonly ResourceManager _resourceManager =
            new ResourceManager("Dorveren.SunSystems.V4.Common.MenuResources", typeof(MenuResources).Assembly);

        /// <summary>
        /// The text in the current UI culture; the id itself when there is none.
        /// </summary>
        public static string GetString(string id)
        {
            string text = _resourceManager.GetString(id, Thread.CurrentThread.CurrentUICulture);
            return text ?? id;
        }

        public static Image GetCategoryImage(string id)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            Image image = _resourceManager.GetObject(id + ".img", culture) as Image;
            return image ?? _resourceManager.GetObject("Category.img", culture) as Image;
        }
    }
}
