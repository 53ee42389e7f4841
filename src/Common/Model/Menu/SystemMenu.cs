using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// The menu of one system (fore module). DefaultCode is the code the product ships with;
    /// "SS" marks the base system.
    /// </summary>
    public class SystemMenu
    {
        private readonly string _code;
        private readonly string _defaultCode;
        private readonly string _name;
        private readonly string _systemName;
        private readonly List<CategoryMenu> _categoryMenus = new List<CategoryMenu>();

        public SystemMenu(string code, string defaultCode, string name, string systemName)
        {
            _code = code;
            _defaultCode = defaultCode;
            _name = name;
            _systemName = systemName;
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
        /// In menu order.
        /// </summary>
        public IEnumerable<CategoryMenu> CategoryMenus
        {
            get { return _categoryMenus; }
        }

        public void Add(CategoryMenu categoryMenu)
        {
            _categoryMenus.Add(categoryMenu);
        }
    }
}
