/*
 * Holds one function entry of a menu category: the identity and icon are fixed by the constructor,
 * while the three program fields are settable and are filled in afterwards. MenuManager builds
 * each entry this way from a Function element of the Menus data file and adds it to its
 * CategoryMenu.
 */
namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// A function of a menu category. Code may be renamed per installation; DefaultCode is the
    /// code the product ships with. Program items carry an executable, its arguments and its
    /// working directory.
    /// </summary>
    public class FunctionMenu
    {
        private readonly string _code;
        private readonly string _defaultCode;
        private readonly string _name;
        private readonly string _systemName;
        private readonly MenuIconType _menuIconType;
        /// <summary>
        /// The program fields stay null until set. MenuManager always sets them from attributes
        /// that XmlElement.GetAttribute returns as empty strings when missing, so items read from
        /// the menu file carry empty strings, not null.
        /// </summary>
        private string _executableName;
        private string _cmdLineArg;
        private string _workingDir;

        public FunctionMenu(string code, string defaultCode, string name, string systemName, MenuIconType menuIconType)
        {
            _code = code;
            _defaultCode = defaultCode;
            _name = name;
            _systemName = systemName;
            _menuIconType = menuIconType;
        }

        public string Code
        {
            get { return _code; }
        }

        public string DefaultCode
        {
            get { return _defaultCode; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string SystemName
        {
            get { return _systemName; }
        }

        /// <summary>
        /// Several MenuIconType names share one value, so compare values rather than the names
        /// ToString returns.
        /// </summary>
        public MenuIconType MenuIconType
        {
            get { return _menuIconType; }
        }

        public string ExecutableName
        {
            get { return _executableName; }
            set { _executableName = value; }
        }

        public string CmdLineArg
        {
            get { return _cmdLineArg; }
            set { _cmdLineArg = value; }
        }

        public string WorkingDir
        {
            get { return _workingDir; }
            set { _workingDir = value; }
        }
    }
}
