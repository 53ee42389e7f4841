using System;
using System.Xml;
using Dorveren.SunSystems.V4.Common.Model.Restriction;
using LansaRio.Common.Util.Error;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.V4.Common.BusinessManagers
{
    /// <summary>
    /// Reads the menu restrictions of a user group in a database from the Restrictions data
    /// file: Restriction elements (attributes group and database) holding System elements
    /// (code, enabled), which hold Function elements (code, state = an EnableState name), which
    /// hold Action elements (code, enabled).
    /// </summary>
    public static class MenuRestrictionManager
    {
        private static readonly object _lock = new object();
        private static XmlDocument _document;

        /// <summary>
        /// Never null: a group with nothing stored for the database gets empty restrictions.
        /// With reload the data file is read again instead of the copy read first.
        /// </summary>
        public static Sun4MenuRestrictions GetMenuRestrictions(ISecurityService security, string groupCode, string databaseCode, bool reload)
        {
            ArgumentHelper.CheckNotNull("security", security);
            Sun4MenuRestrictions restrictions = new Sun4MenuRestrictions();
            foreach (XmlElement restriction in GetDocument(reload).DocumentElement.SelectNodes("Restriction"))
            {
                if (IsCode(restriction.GetAttribute("group"), groupCode) && IsCode(restriction.GetAttribute("database"), databaseCode))
                {
                    foreach (XmlElement system in restriction.SelectNodes("System"))
                    {
                        restrictions.Add(ReadSystem(system));
                    }
                }
            }
            return restrictions;
        }

        private static SystemRestriction ReadSystem(XmlElement system)
        {
            SystemRestriction systemRestriction = new SystemRestriction(system.GetAttribute("code"));
            systemRestriction.IsEnabled = !"false".Equals(system.GetAttribute("enabled"));
            foreach (XmlElement function in system.SelectNodes("Function"))
            {
                FunctionRestriction functionRestriction = systemRestriction.GetFunctionRestriction(function.GetAttribute("code"), true);
                string state = function.GetAttribute("state");
                if (!String.IsNullOrEmpty(state))
                {
                    functionRestriction.EnableState = (EnableState)Enum.Parse(typeof(EnableState), state);
                }
                foreach (XmlElement action in function.SelectNodes("Action"))
                {
                    int actionCode = Int32.Parse(action.GetAttribute("code"));
                    functionRestriction.GetActionRestriction(actionCode, true).Enabled = !"false".Equals(action.GetAttribute("enabled"));
                }
            }
            return systemRestriction;
        }

        /// <summary>
        /// Codes are compared with surrounding blanks removed.
        /// </summary>
        private static bool IsCode(string stored, string code)
        {
            return stored.Trim().Equals((code ?? String.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static XmlDocument GetDocument(bool reload)
        {
            lock (_lock)
            {
                if (_document == null || reload)
                {
                    _document = Sun4DataStore.Load(Sun4DataStore.RESTRICTIONS_FILE);
                }
                return _document;
            }
        }
    }
}
