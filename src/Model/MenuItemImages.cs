using System.Drawing;
using LansaRio.Common.Util.I18N;

namespace Dorveren.SunSystems.V4.Model
{
    public static class MenuItemImages
    {
        /// <summary> 
        /// gets menu item image by index </summary> 
        /// <param name="index">index belongs [0; 9]</param>
        /// <returns>image</returns>
        public static Image GetImage(short index)
        {
            return GetImage(index, false);
        }

        /// <summary> 
        /// gets menu item image by index </summary> 
        /// <param name="index">index belongs [0; 9]</param>
        /// <param name="bigVersion">big or small version of the image (ex. 0 or 0_big)</param>
        /// <returns>image</returns>
        public static Image GetImage(short index, bool bigVersion)
        {
            // The resource id is the decimal index plus an optional "_big" suffix. For example,
            // index 3 with bigVersion gives "3_big". An unknown id, or a resource that is not an
            // Image, yields null because of the as-cast.
            var resourceId = index + (bigVersion ? "_big" : string.Empty);
            Image image = NamespaceResources.GetObject(typeof(MenuItemImages), resourceId) as Image;
            return image;
        }

    }
}
