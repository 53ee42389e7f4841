// Stand-in for the maker's LansaRio action model library (LansaRio.Common.GUI.Action.Model): the
// menus and toolbars a frame shows.
using System.Collections.Generic;
using LansaRio.Common.Util.Error;

namespace LansaRio.Common.GUI.Action.Model
{
    /// <summary>
    /// The frame's standard menus.
    /// </summary>
    public enum MenuId
    {
        VIEW,
        DATA
    }

    /// <summary>
    /// The menus (in order) and toolbars of a frame or panel.
    /// </summary>
    public class ActionModel
    {
        private readonly List<ActionModelMenu> _menus = new List<ActionModelMenu>();
        private readonly Dictionary<MenuId, ActionModelMenu> _standardMenus = new Dictionary<MenuId, ActionModelMenu>();
        private readonly List<ActionModelToolbar> _toolbars = new List<ActionModelToolbar>();

        public ActionModelMenu[] Menus
        {
            get { return _menus.ToArray(); }
        }

        public ActionModelToolbar[] Toolbars
        {
            get { return _toolbars.ToArray(); }
        }

        public void Add(ActionModelMenu menu)
        {
            ArgumentHelper.CheckNotNull("menu", menu);
            _menus.Add(menu);
        }

        public void Add(ActionModelToolbar toolbar)
        {
            ArgumentHelper.CheckNotNull("toolbar", toolbar);
            _toolbars.Add(toolbar);
        }

        /// <summary>
        /// The standard menu of that id; made ("&amp;View", "&amp;Data") and added on first use.
        /// </summary>
        public ActionModelMenu GetMenu(MenuId id)
        {
            ActionModelMenu menu;
            if (!_standardMenus.TryGetValue(id, out menu))
            {
                string name = id.ToString();
                menu = new ActionModelMenu("&" + name.Substring(0, 1) + name.Substring(1).ToLowerInvariant());
                _standardMenus.Add(id, menu);
                Add(menu);
            }
            return menu;
        }

        /// <summary>
        /// The toolbar of that name, or null.
        /// </summary>
        public ActionModelToolbar GetToolbar(string name)
        {
            return _toolbars.Find(toolbar => toolbar.Name == name);
        }
    }

    /// <summary>
    /// An entry of a menu or toolbar: an action, a submenu or a separator.
    /// </summary>
    public class ActionModelMenuItem
    {
        private readonly AbstractAction _action;
        private readonly ActionModelMenu _menu;
        private readonly bool _showText;

        internal ActionModelMenuItem(AbstractAction action, ActionModelMenu menu, bool showText)
        {
            _action = action;
            _menu = menu;
            _showText = showText;
        }

        /// <summary>
        /// The action, or null.
        /// </summary>
        public AbstractAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// The submenu, or null.
        /// </summary>
        public ActionModelMenu Menu
        {
            get { return _menu; }
        }

        public bool IsSeparator
        {
            get { return _action == null && _menu == null; }
        }

        /// <summary>
        /// On a toolbar: the button shows the action's text beside (or without) its image.
        /// </summary>
        public bool ShowText
        {
            get { return _showText; }
        }
    }

    /// <summary>
    /// A named menu of actions, submenus and separators.
    /// </summary>
    public class ActionModelMenu
    {
        private readonly string _name;
        private readonly List<ActionModelMenuItem> _items = new List<ActionModelMenuItem>();

        public ActionModelMenu(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The menu's name, shown as its text.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        public ActionModelMenuItem[] MenuItems
        {
            get { return _items.ToArray(); }
        }

        public void Add(AbstractAction action)
        {
            ArgumentHelper.CheckNotNull("action", action);
            _items.Add(new ActionModelMenuItem(action, null, false));
        }

        public void Add(ActionModelMenu menu)
        {
            ArgumentHelper.CheckNotNull("menu", menu);
            _items.Add(new ActionModelMenuItem(null, menu, false));
        }

        public void Add(ActionModelMenuItem item)
        {
            ArgumentHelper.CheckNotNull("item", item);
            _items.Add(item);
        }

        public void AddSeparator()
        {
            _items.Add(new ActionModelMenuItem(null, null, false));
        }

        public void Remove(AbstractAction action)
        {
            _items.RemoveAll(item => item.Action == action);
        }

        public void RemoveAll()
        {
            _items.Clear();
        }

        public bool IsEmpty()
        {
            return _items.Count == 0;
        }
    }

    /// <summary>
    /// A named toolbar of action buttons.
    /// </summary>
    public class ActionModelToolbar
    {
        private readonly string _name;
        private readonly List<ActionModelMenuItem> _items = new List<ActionModelMenuItem>();
        private bool _visible = true;

        public ActionModelToolbar(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public ActionModelMenuItem[] Items
        {
            get { return _items.ToArray(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// The toolbar is listed among the frame's toolbars (which the user can show or hide).
        /// </summary>
        public bool FrameButtons { get; set; }

        public void Add(AbstractAction action)
        {
            Add(action, false);
        }

        /// <summary>
        /// Adds a button; showText makes it show the action's text.
        /// </summary>
        public void Add(AbstractAction action, bool showText)
        {
            ArgumentHelper.CheckNotNull("action", action);
            _items.Add(new ActionModelMenuItem(action, null, showText));
        }

        public void Remove(AbstractAction action)
        {
            _items.RemoveAll(item => item.Action == action);
        }

        public void RemoveAll()
        {
            _items.Clear();
        }
    }
}
