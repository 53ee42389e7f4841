/*
 * Keeps each user's favourites menu in a separate XML file: GetFavMenu parses that file into a
 * UserFavMenu, and SetFavMenu builds a new document from one and overwrites the file. Both methods
 * go through GetPath for the file name and share one static lock, so reads and writes in this
 * process do not overlap. Optional text attributes round-trip through SetAttribute and
 * GetAttribute, so null comes back null and an empty string comes back empty. Numbers are written
 * and parsed in the invariant culture, so the file reads the same under any regional setting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using LansaRio.Common.Util.Error;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.V4.Common.BusinessManagers
{
    /// <summary>
    /// Reads and writes a user's favourites: one file per user, Favourites/&lt;user id&gt;.xml in
    /// the Data folder. A UserFavMenu element holds MenuItem elements (attributes categoryId,
    /// menuItemGuid, iconIndex, iconType and, where set, functionCode, executableName,
    /// commandLine, workingDirectory, uri), each holding its Resource elements (languageCode,
    /// text, codePrefix, codeSuffix).
    /// </summary>
    public static class FavoriteMenuMenager
    {
        /// <summary>
        /// Held during every file read and save; SetFavMenu builds its document first and holds the
        /// lock only while saving.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// A user who has saved nothing gets an empty UserFavMenu.
        /// </summary>
        public static UserFavMenu GetFavMenu(ISecurityService security, Guid userId)
        {
            // security is checked for null here but not used further.
            ArgumentHelper.CheckNotNull("security", security);
            UserFavMenu favMenu = new UserFavMenu(userId);
            lock (_lock)
            {
                string path = GetPath(userId);
                // A user with no file gets the empty menu built above; a file that exists but
                // cannot be parsed makes Load throw.
                if (!File.Exists(path))
                {
                    return favMenu;
                }
                XmlDocument document = new XmlDocument();
                document.Load(path);
                foreach (XmlElement element in document.DocumentElement.SelectNodes("MenuItem"))
                {
                    // categoryId, menuItemGuid and iconIndex are required: when one is missing
                    // GetAttribute returns an empty string, and the parse or the Guid constructor
                    // throws.
                    NavigatorMenuItem item = new NavigatorMenuItem(
                        Int32.Parse(element.GetAttribute("categoryId"), CultureInfo.InvariantCulture),
                        new Guid(element.GetAttribute("menuItemGuid")),
                        Int16.Parse(element.GetAttribute("iconIndex"), CultureInfo.InvariantCulture));
                    item.IconType = Int16.Parse(element.GetAttribute("iconType"), CultureInfo.InvariantCulture);
                    // Each optional attribute that is absent leaves its property null, not an
                    // empty string.
                    item.FunctionCode = GetAttribute(element, "functionCode");
                    item.ExecutableName = GetAttribute(element, "executableName");
                    item.CommandLine = GetAttribute(element, "commandLine");
                    item.WorkingDirectory = GetAttribute(element, "workingDirectory");
                    item.Uri = GetAttribute(element, "uri");
                    foreach (XmlElement resourceElement in element.SelectNodes("Resource"))
                    {
                        MenuResource resource = new MenuResource(
                            Int16.Parse(resourceElement.GetAttribute("languageCode"), CultureInfo.InvariantCulture),
                            GetAttribute(resourceElement, "text"));
                        resource.CodePrefix = GetAttribute(resourceElement, "codePrefix");
                        resource.CodeSuffix = GetAttribute(resourceElement, "codeSuffix");
                        item.Resources.Add(resource);
                    }
                    // Items are added in file order, and SetFavMenu writes them in MenuItems
                    // order, so the order survives a save and a reload.
                    favMenu.MenuItems.Add(item);
                }
            }
            return favMenu;
        }

        /// <summary>
        /// Replaces the user's saved favourites with favMenu.
        /// </summary>
        public static void SetFavMenu(ISecurityService security, UserFavMenu favMenu)
        {
            ArgumentHelper.CheckNotNull("security", security);
            ArgumentHelper.CheckNotNull("favMenu", favMenu);
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("UserFavMenu");
            // The userId attribute is written, but GetFavMenu does not read it; on reading, the
            // user is identified by the file name.
            root.SetAttribute("userId", favMenu.UserId.ToString());
            document.AppendChild(root);
            foreach (NavigatorMenuItem item in favMenu.MenuItems)
            {
                XmlElement element = document.CreateElement("MenuItem");
                element.SetAttribute("categoryId", item.CategoryId.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("menuItemGuid", item.MenuItemGuid.ToString());
                element.SetAttribute("iconIndex", item.IconIndex.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("iconType", item.IconType.ToString(CultureInfo.InvariantCulture));
                SetAttribute(element, "functionCode", item.FunctionCode);
                SetAttribute(element, "executableName", item.ExecutableName);
                SetAttribute(element, "commandLine", item.CommandLine);
                SetAttribute(element, "workingDirectory", item.WorkingDirectory);
                SetAttribute(element, "uri", item.Uri);
                foreach (MenuResource resource in item.Resources)
                {
                    XmlElement resourceElement = document.CreateElement("Resource");
                    resourceElement.SetAttribute("languageCode", resource.LanguageCode.ToString(CultureInfo.InvariantCulture));
                    SetAttribute(resourceElement, "text", resource.Text);
                    SetAttribute(resourceElement, "codePrefix", resource.CodePrefix);
                    SetAttribute(resourceElement, "codeSuffix", resource.CodeSuffix);
                    element.AppendChild(resourceElement);
                }
                root.AppendChild(element);
            }
            lock (_lock)
            {
                string path = GetPath(favMenu.UserId);
                // This creates the Favourites folder on the first save and does nothing if it
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // The whole file is replaced, so items no longer in favMenu are gone after the
                // save.
                document.Save(path);
            }
        }

        private static string GetPath(Guid userId)
        {
            // The file name is the Guid in its default hyphenated form with ".xml" appended.
            return Sun4DataStore.GetPath(Sun4DataStore.FAVOURITES_FOLDER, userId.ToString() + ".xml");
        }

        /// <summary>
        /// Null values are left out, and a missing attribute reads back as null.
        /// </summary>
        private static void SetAttribute(XmlElement element, string name, string value)
        {
            // A null value leaves the attribute out entirely, while an empty string is written as
            // an empty value.
            if (value != null)
            {
                element.SetAttribute(name, value);
            }
        }

        private static string GetAttribute(XmlElement element, string name)
        {
            // HasAttribute tells a missing attribute from an empty one, which GetAttribute alone
            // cannot, because it returns an empty string for both.
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }
    }
}
