using System.Collections.Generic;
using System.Xml;
using Dorveren.SunSystems.V4.Common.Model;
using LansaRio.Common.Util.Error;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.V4.Common.BusinessManagers
{
    /// <summary>
    /// Reads the SunSystems 4 databases from the Databases data file (Database elements,
    /// attributes code, description and dateFormat).
    /// </summary>
    public static class DatabaseManager
    {
        /// <summary>
        /// Every database, in file order.
        /// </summary>
        public static IList<Sun4Database> RetrieveSun4DatabaseList(ISecurityService security)
        {
            ArgumentHelper.CheckNotNull("security", security);
            List<Sun4Database> databases = new List<Sun4Database>();
            XmlDocument document = Sun4DataStore.Load(Sun4DataStore.DATABASES_FILE);
            foreach (XmlElement database in document.DocumentElement.SelectNodes("Database"))
            {
                databases.Add(new Sun4Database(database.GetAttribute("code"),
                    database.GetAttribute("description"), database.GetAttribute("dateFormat")));
            }
            return databases;
        }
    }
}
