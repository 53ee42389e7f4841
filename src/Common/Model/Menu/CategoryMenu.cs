/*
 * Holds one menu category: code, name and system name are fixed at construction, and functions are
 * collected in the order Add is called.
 */
using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// A category of a system menu. Code is the numeric category id as text.
    /// </summary>
    public class CategoryMenu
    {
        private readonly string _code;
        private readonly string _name;
        private readonly string _systemName;
        private readonly List<FunctionMenu> _functionMenus = new List<FunctionMenu>();

        public CategoryMenu(string code, string name, string systemName)
        {
            _code = code;
            _name = name;
            _systemName = systemName;
        }

        public string Code
        {
            get { return _code; }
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
        public IEnumerable<FunctionMenu> FunctionMenus
        {
            // This returns the live list, so callers enumerating it also see functions added
            // later.
            get { return _functionMenus; }
        }

        /// <summary>
        /// Adds the function without checking for null or duplicates; the order of calls sets the
        /// menu order.
        /// </summary>
        public void Add(FunctionMenu functionMenu)
        {
            _functionMenus.Add(functionMenu);
        }
    }
}
