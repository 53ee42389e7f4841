using System;
using System.IO;
using System.Xml;

namespace Dorveren.SunSystems.V4.Common
{
    /// <summary>
    /// The plain data files the business managers read and write: XML files in the Data folder
    /// of the install directory (the folder of the running assemblies).
    /// </summary>
    internal static class Sun4DataStore
    {
        public static readonly string DATA_FOLDER = "Data";
        public static readonly string MENUS_FILE = "Menus.xml";
        public static readonly string DATABASES_FILE = "Databases.xml";
        public static readonly string RESTRICTIONS_FILE = "Restrictions.xml";
        public static readonly string LANGUAGES_FILE = "Languages.xml";
        public static readonly string FAVOURITES_FOLDER = "Favourites";

        /// <summary>
        /// Full path of a file in the Data folder; folder parts are separate arguments.
        /// </summary>
        public static string GetPath(params string[] parts)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DATA_FOLDER);
            foreach (string part in parts)
            {
                path = Path.Combine(path, part);
            }
            return path;
        }

        /// <summary>
        /// Loads a data file. A missing file throws FileNotFoundException.
        /// </summary>
        public static XmlDocument Load(params string[] parts)
        {
            XmlDocument document = new XmlDocument();
            document.Load(GetPath(parts));
            return document;
        }
    }
}
