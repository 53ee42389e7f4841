// Stand-in for the maker's LansaRio I18N library (LansaRio.Common.Util.I18N): NamespaceResources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace LansaRio.Common.Util.I18N
{
    /// <summary>
    /// Texts and objects kept per namespace: the resources of a type are read from the
    /// "&lt;type's namespace&gt;.Messages" resource set of the type's assembly, under the key
    /// "&lt;type name&gt;.&lt;id&gt;" (or "&lt;type name&gt;_&lt;id&gt;", the other form those sets use).
    /// </summary>
    public static class NamespaceResources
    {
        private static readonly Dictionary<string, ResourceManager> s_managers = new Dictionary<string, ResourceManager>();

        public static string GetText(Type type, string id)
        {
            return GetText(type, id, id);
        }

        public static string GetText(Type type, string id, string defaultText)
        {
            return GetText(type, id, defaultText, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// The text, or defaultText when the resource set or the key is absent.
        /// </summary>
        public static string GetText(Type type, string id, string defaultText, CultureInfo culture)
        {
            string text = Find(type, id, culture) as string;
            return text ?? defaultText;
        }

        /// <summary>
        /// The object (e.g. an image), or null when absent.
        /// </summary>
        public static object GetObject(Type type, string id)
        {
            return Find(type, id, CultureInfo.CurrentUICulture);
        }

        private static object Find(Type type, string id, CultureInfo culture)
        {
            ResourceManager manager = GetManager(type);
            try
            {
                return manager.GetObject(type.Name + "." + id, culture)
                    ?? manager.GetObject(type.Name + "_" + id, culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        private static ResourceManager GetManager(Type type)
        {
            string baseName = type.Namespace + ".Messages";
            string key = type.Assembly.FullName + "|" + baseName;
            lock (s_managers)
            {
                ResourceManager manager;
                if (!s_managers.TryGetValue(key, out manager))
                {
                    manager = new ResourceManager(baseName, type.Assembly);
                    s_managers.Add(key, manager);
                }
                return manager;
            }
        }
    }
}
