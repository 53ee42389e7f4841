/*
 * Keeps two lookup tables whose keys are a default system code and a code joined as "system.code",
 * and turns a system or function code into its default code. AddDefaultSystemCode writes a pair
 * into the system table and then, through AddDefaultFunctionCode, into the function table too, so
 * GetDefaultFunctionCode also resolves system codes. Adding a key that is already present replaces
 * its value, so the last call wins. Loaded is only a flag that callers set once filling is done.
 */
using System.Collections.Generic;



namespace Dorveren.SunSystems.V4.Menu

{
    public class FunctionCodeMapper
    {
        private Dictionary<string, string> _funCodes = new Dictionary<string, string>();
        private Dictionary<string, string> _sysCodes = new Dictionary<string, string>();
        private const string KEY_FORMAT = "{0}.{1}";
        private bool _loaded;
        public bool Loaded
        {
            get { return _loaded; }
            set { _loaded = value; }
        }
        public string GetDefaultFunctionCode(string defaultSystemCode, string functionCode)
        {
            // Example: after AddDefaultFunctionCode("SS", "AB", "XY") the key is "SS.AB", so
            // asking for ("SS", "AB") gives "XY", while ("SS", "QQ") has no entry and returns "QQ"
            // unchanged.
            string key = string.Format(KEY_FORMAT, defaultSystemCode, functionCode);
            string defaultFunctionCode = functionCode;
            if (_funCodes.ContainsKey(key))
            {
                defaultFunctionCode = _funCodes[key];
            }
            return defaultFunctionCode;
        }
        public void AddDefaultFunctionCode(string defaultSystemCode, string functionCode, string defaultFunctionCode)
        {
            string key = string.Format(KEY_FORMAT, defaultSystemCode, functionCode);
            if (_funCodes.ContainsKey(key))
            {
                _funCodes[key] = defaultFunctionCode;
            }
            else
            {
                _funCodes.Add(key, defaultFunctionCode);
            }

        }
        public void AddDefaultSystemCode(string defaultSystemCode, string sysCode, string defaultSysCode)
        {
            string key = string.Format(KEY_FORMAT, defaultSystemCode, sysCode);
            if (_sysCodes.ContainsKey(key))
            {
                _sysCodes[key] = defaultSysCode;
            }
            else
            {
                _sysCodes.Add(key, defaultSysCode);
            }
            AddDefaultFunctionCode(defaultSystemCode, sysCode, defaultSysCode);
        }
        public bool IsSystemCode(string systemCode)
        {
            // Only keys stored under "SS" are checked, so a code added with any other default
            // system code is not reported here.
            string key = string.Format(KEY_FORMAT, "SS", systemCode);
            return _sysCodes.ContainsKey(key);
        }
    }
}
