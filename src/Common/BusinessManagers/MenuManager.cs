using System;
using System.Collections.Generic;
using System.Xml;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using LansaRio.Common.Util.Error;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.V4.Common.BusinessManagers
{
    /// <summary>
    /// Reads the system menus from the Menus data file: System elements (attributes code,
    /// defaultCode, name, systemName; superUser="true" puts the system on the super user's menu;
    /// serialModule names the licensed module the system needs) holding Category elements (code,
    /// name, systemName) holding Function elements (code, defaultCode, name, systemName, icon = a
    /// MenuIconType name; program items also executable, arguments, workingDir).
    /// The serial modules are the licensed modules the back end reports when it opens; a system
    /// that needs one is left out of the menus until it is reported.
    /// </summary>
    public static class MenuManager
    {
        private static readonly object _lock = new object();
        private static readonly List<string> _serialModules = new List<string>();
        private static XmlDocument _document;

        /// <summary>
        /// The menu of an ordinary user: every licensed system.
        /// </summary>
        public static RootMenu GetFullMenu(ISecurityService security)
        {
            ArgumentHelper.CheckNotNull("security", security);
            return ReadMenu(false);
        }

        /// <summary>
        /// The menu of a super user: the licensed systems marked for the super user.
        /// </summary>
        public static RootMenu GetSuperUserMenu(ISecurityService security)
        {
            ArgumentHelper.CheckNotNull("security", security);
            return ReadMenu(true);
        }

        /// <summary>
        /// True once the back end has reported a serial module.
        /// </summary>
        public static bool IsSerialModulesLoaded()
        {
            lock (_lock)
            {
                return _serialModules.Count > 0;
            }
        }

        public static void AddSerialModule(string moduleCode)
        {
            lock (_lock)
            {
                if (!_serialModules.Contains(moduleCode))
                {
                    _serialModules.Add(moduleCode);
                }
            }
        }

        /// <summary>
        /// Ends a report of serial modules: the menu file is read again on the next request, so
        /// the menus follow the modules reported.
        /// </summary>
        public static void CompleteLoadSerialModules()
        {
            lock (_lock)
            {
                _document = null;
            }
        }

        private static RootMenu ReadMenu(bool superUserMenu)
        {
            RootMenu rootMenu = new RootMenu();
            XmlDocument document;
            List<string> serialModules;
            lock (_lock)
            {
                if (_document == null)
                {
                    _document = Sun4DataStore.Load(Sun4DataStore.MENUS_FILE);
                }
                document = _document;
                serialModules = new List<string>(_serialModules);
            }

            foreach (XmlElement system in document.DocumentElement.SelectNodes("System"))
            {
                string serialModule = system.GetAttribute("serialModule");
                if (!String.IsNullOrEmpty(serialModule) && !serialModules.Contains(serialModule))
                {
                    continue;
                }
                if (superUserMenu && !"true".Equals(system.GetAttribute("superUser")))
                {
                    continue;
                }
                SystemMenu systemMenu = new SystemMenu(system.GetAttribute("code"), system.GetAttribute("defaultCode"),
                    system.GetAttribute("name"), system.GetAttribute("systemName"));
                foreach (XmlElement category in system.SelectNodes("Category"))
                {
                    CategoryMenu categoryMenu = new CategoryMenu(category.GetAttribute("code"),
                        category.GetAttribute("name"), category.GetAttribute("systemName"));
                    foreach (XmlElement function in category.SelectNodes("Function"))
                    {
                        categoryMenu.Add(ReadFunction(function));
                    }
                    systemMenu.Add(categoryMenu);
                }
                rootMenu.SystemMenus.Add(systemMenu);
            }
            return rootMenu;
        }

        private static FunctionMenu ReadFunction(XmlElement function)
        {
            string icon = function.GetAttribute("icon");
            MenuIconType iconType = String.IsNullOrEmpty(icon)
                ? MenuIconType.Function
                : (MenuIconType)Enum.Parse(typeof(MenuIconType), icon);
            FunctionMenu functionMenu = new FunctionMenu(function.GetAttribute("code"), function.GetAttribute("defaultCode"),
                function.GetAttribute("name"), function.GetAttribute("systemName"), iconType);
            functionMenu.ExecutableName = function.GetAttribute("executable");
            functionMenu.CmdLineArg = function.GetAttribute("arguments");
            functionMenu.WorkingDir = function.GetAttribute("workingDir");
            return functionMenu;
        }
    }
}
