/*
 * Describes one favourites entry. Category, GUID and icon index are fixed by the constructor,
 * while the icon type, function code, program fields, link and resources are filled in afterwards
 * through setters or by adding to Resources. UserFavMenu keeps these items in an ordered list.
 */
using System;
using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// One saved favourites item. A menu function is saved by FunctionCode (system code plus
    /// function code); a shortcut is saved with its program, link and per-language Resources.
    /// </summary>
    public class NavigatorMenuItem
    {
        private readonly int _categoryId;
        private readonly Guid _menuItemGuid;
        private readonly short _iconIndex;
        /// <summary>
        /// Settable, unlike the icon index, so an item's icon type may change after it is created.
        /// </summary>
        private short _iconType;
        private string _functionCode;
        private string _executableName;
        private string _commandLine;
        private string _workingDirectory;
        private string _uri;
        /// <summary>
        /// Created empty with the item and exposed only by reference. Callers add or remove
        /// resources through Resources, but the list itself can never be replaced.
        /// </summary>
        private readonly IList<MenuResource> _resources = new List<MenuResource>();

        /// <summary>
        /// Only the identity values are taken here. Every string field starts null and the icon
        /// type starts at 0.
        /// </summary>
        public NavigatorMenuItem(int categoryId, Guid menuItemGuid, short iconIndex)
        {
            _categoryId = categoryId;
            _menuItemGuid = menuItemGuid;
            _iconIndex = iconIndex;
        }

        public int CategoryId
        {
            get { return _categoryId; }
        }

        public Guid MenuItemGuid
        {
            get { return _menuItemGuid; }
        }

        public short IconIndex
        {
            get { return _iconIndex; }
        }

        public short IconType
        {
            get { return _iconType; }
            set { _iconType = value; }
        }

        public string FunctionCode
        {
            get { return _functionCode; }
            set { _functionCode = value; }
        }

        public string ExecutableName
        {
            get { return _executableName; }
            set { _executableName = value; }
        }

        public string CommandLine
        {
            get { return _commandLine; }
            set { _commandLine = value; }
        }

        public string WorkingDirectory
        {
            get { return _workingDirectory; }
            set { _workingDirectory = value; }
        }

        public string Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        public IList<MenuResource> Resources
        {
            get { return _resources; }
        }
    }
}
