using System;
using System.Collections.Generic;
using System.Xml;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.Common
{
    /// <summary>
    /// Maps the codes of a system: the fore module (the code the menu and the user see), the
    /// back-end module that runs it (the engine's system id, prefix of its templates and
    /// messages) and the system the back-end module belongs to (CURRENT_SYSTEM). Several fore
    /// modules may share one back-end module; the first one listed is its default. Codes the
    /// system list does not know map to themselves. The list is the System elements of the menu
    /// data file (attributes code, backendModule, systemCode).
    /// </summary>
    public static class Sun4SystemCodeMapper
    {
        private static readonly object _lock = new object();
        private static Dictionary<string, string> _backendByForeModule;
        private static Dictionary<string, string> _defaultForeModuleByBackend;
        private static Dictionary<string, string> _systemByBackend;

        /// <summary>
        /// (Re)reads the system list. The mapper also loads it on first use, since the engine may
        /// ask for codes before the controller calls this.
        /// </summary>
        public static void LoadSystemCodes()
        {
            Dictionary<string, string> backendByForeModule = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> defaultForeModuleByBackend = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> systemByBackend = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            XmlDocument document = Sun4DataStore.Load(Sun4DataStore.MENUS_FILE);
            foreach (XmlElement system in document.DocumentElement.SelectNodes("System"))
            {
                string foreModule = system.GetAttribute("code");
                string backendModule = system.GetAttribute("backendModule");
                string systemCode = system.GetAttribute("systemCode");
                if (String.IsNullOrEmpty(backendModule))
                {
                    backendModule = foreModule;
                }
                if (String.IsNullOrEmpty(systemCode))
                {
                    systemCode = backendModule;
                }
                backendByForeModule[foreModule] = backendModule;
                if (!defaultForeModuleByBackend.ContainsKey(backendModule))
                {
                    defaultForeModuleByBackend[backendModule] = foreModule;
                }
                systemByBackend[backendModule] = systemCode;
            }

            lock (_lock)
            {
                _backendByForeModule = backendByForeModule;
                _defaultForeModuleByBackend = defaultForeModuleByBackend;
                _systemByBackend = systemByBackend;
            }
        }

        /// <summary>
        /// The back-end module of a fore module, e.g. the fore module itself for a system with
        /// its own back end.
        /// </summary>
        public static string GetBackendModuleCode(string foreModuleCode)
        {
            return Lookup(BackendByForeModule, foreModuleCode);
        }

        /// <summary>
        /// The fore module listed first for a back-end module.
        /// </summary>
        public static string GetDefaultForeModuleCode(string backendModuleCode)
        {
            return Lookup(DefaultForeModuleByBackend, backendModuleCode);
        }

        /// <summary>
        /// The fore module the back end is running: the current fore module when it belongs to
        /// this back-end module, otherwise the back-end module's default fore module.
        /// </summary>
        public static string GetForeModuleCode(string backendSystemCode)
        {
            string currentForeModule = SunSystems4Settings.CURRENT_FORE_MODULE.ValueString;
            if (!String.IsNullOrEmpty(currentForeModule) && !String.IsNullOrEmpty(backendSystemCode)
                && backendSystemCode.Equals(GetBackendModuleCode(currentForeModule), StringComparison.OrdinalIgnoreCase))
            {
                return currentForeModule;
            }
            return GetDefaultForeModuleCode(backendSystemCode);
        }

        /// <summary>
        /// The system a back-end module belongs to.
        /// </summary>
        public static string GetSystemCodeByBackendModule(string backendModuleCode)
        {
            return Lookup(SystemByBackend, backendModuleCode);
        }

        public static bool IsForeModuleCode(string code)
        {
            return code != null && BackendByForeModule.ContainsKey(code);
        }

        private static string Lookup(Dictionary<string, string> map, string code)
        {
            string value;
            if (code != null && map.TryGetValue(code, out value))
            {
                return value;
            }
            return code;
        }

        private static Dictionary<string, string> BackendByForeModule
        {
            get
            {
                EnsureLoaded();
                return _backendByForeModule;
            }
        }

        private static Dictionary<string, string> DefaultForeModuleByBackend
        {
            get
            {
                EnsureLoaded();
                return _defaultForeModuleByBackend;
            }
        }

        private static Dictionary<string, string> SystemByBackend
        {
            get
            {
                EnsureLoaded();
                return _systemByBackend;
            }
        }

        private static void EnsureLoaded()
        {
            lock (_lock)
            {
                if (_backendByForeModule != null)
                {
                    return;
                }
            }
            LoadSystemCodes();
        }
    }
}
