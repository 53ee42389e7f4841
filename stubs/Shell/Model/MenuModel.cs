// Stand-in for the host navigator's menu model (Dorveren.SunSystems.App.Model): a model of menu
// groups, each with categories of menu items, that tells its listeners when its elements change,
// and the Menu view over it that the menu panel shows.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Dorveren.SunSystems.App.Navigation.Model;

namespace Dorveren.SunSystems.App.Model
{
    /// <summary>
    /// Anything the user can select in a menu panel: a group, a category or an item.
    /// </summary>
    public interface ISelectable
    {
    }

    public enum GroupType
    {
        Standard,
        Favourites,
        Personalised
    }

    /// <summary>
    /// The set of buttons a group shows in the navigator.
    /// </summary>
    public enum ButtonSet
    {
        Navigation
    }

    public class Locale
    {
        private readonly short _langCode;
        private readonly CultureInfo _culture;
        private readonly string _name;

        public Locale(short langCode, CultureInfo culture, string name)
        {
            _langCode = langCode;
            _culture = culture;
            _name = name;
        }

        public short LangCode
        {
            get { return _langCode; }
        }

        public CultureInfo Culture
        {
            get { return _culture; }
        }
    }

    public delegate int MenuModelEvent(object sender, MenuModelEventArgs e);

    public class MenuModelEventArgs : EventArgs
    {
        private readonly IEnumerable<MenuGroup> _groups;

        public MenuModelEventArgs(IEnumerable<MenuGroup> groups)
        {
            _groups = groups;
        }

        /// <summary>
        /// The groups whose elements changed.
        /// </summary>
        public IEnumerable<MenuGroup> Groups
        {
            get { return _groups; }
        }
    }

    /// <summary>
    /// The menu groups of one user. A change anywhere below a group raises ElementsChanged with
    /// that group; between DisableEvents and EnableEvents the changed groups are collected and
    /// reported once.
    /// </summary>
    public class MenuModel
    {
        private readonly List<MenuGroup> _groups = new List<MenuGroup>();
        private readonly List<MenuGroup> _pending = new List<MenuGroup>();
        private int _disabled;

        public event MenuModelEvent ElementsChanged;

        /// <summary>
        /// Asked whether an item may be found by the navigator's search.
        /// </summary>
        public event Predicate<MenuItem> IsSearchableMenuItem;

        public void Add(MenuGroup[] groups)
        {
            if (groups == null)
            {
                return;
            }
            foreach (MenuGroup group in groups)
            {
                group.MenuModel = this;
                _groups.Add(group);
            }
            OnElementsChanged(groups);
        }

        public IList<MenuGroup> GetMenuGroups()
        {
            return _groups.AsReadOnly();
        }

        public void DisableEvents()
        {
            _disabled++;
        }

        public void EnableEvents()
        {
            if (_disabled > 0 && --_disabled == 0 && _pending.Count > 0)
            {
                MenuGroup[] changed = _pending.ToArray();
                _pending.Clear();
                OnElementsChanged(changed);
            }
        }

        internal void OnGroupChanged(MenuGroup group)
        {
            OnElementsChanged(new MenuGroup[] { group });
        }

        private void OnElementsChanged(MenuGroup[] groups)
        {
            if (_disabled > 0)
            {
                foreach (MenuGroup group in groups)
                {
                    if (!_pending.Contains(group))
                    {
                        _pending.Add(group);
                    }
                }
                return;
            }
            MenuModelEvent handler = ElementsChanged;
            if (handler != null)
            {
                handler(this, new MenuModelEventArgs(groups));
            }
        }
    }

    public class MenuGroup : ISelectable
    {
        private readonly string _name;
        private readonly string _sysName;
        private readonly List<MenuCategory> _children = new List<MenuCategory>();

        public MenuGroup(string name, string sysName)
        {
            _name = name;
            _sysName = sysName;
        }

        public string Name
        {
            get { return _name; }
        }

        public string SysName
        {
            get { return _sysName; }
        }

        public virtual string SystemCode
        {
            get { return null; }
        }

        public IList<MenuCategory> Children
        {
            get { return _children.AsReadOnly(); }
        }

        public GroupType GroupType { get; set; }

        public bool IsHidden { get; set; }

        public int Sequence { get; set; }

        public int ButtonSet { get; set; }

        public MenuModel MenuModel { get; internal set; }

        /// <summary>
        /// The name shown on the group's tab.
        /// </summary>
        internal string DisplayName
        {
            get { return _name ?? _sysName ?? String.Empty; }
        }

        public void Add(MenuCategory category)
        {
            category.Parent = this;
            _children.Add(category);
            NotifyChanged();
        }

        public void Remove(MenuCategory category)
        {
            if (_children.Remove(category))
            {
                category.Parent = null;
                NotifyChanged();
            }
        }

        public void Reset(IList<MenuCategory> categories)
        {
            _children.Clear();
            foreach (MenuCategory category in categories)
            {
                category.Parent = this;
                _children.Add(category);
            }
            NotifyChanged();
        }

        internal void NotifyChanged()
        {
            if (MenuModel != null)
            {
                MenuModel.OnGroupChanged(this);
            }
        }
    }

    public class MenuCategory : ISelectable
    {
        private readonly int _id;
        private readonly string _name;
        private readonly string _sysName;
        private readonly int _imageIndex;
        private readonly Image _image;
        private readonly List<MenuItem> _children = new List<MenuItem>();

        /// <summary>
        /// A category known only by its id: the shell names it as its shortcut (link) category.
        /// </summary>
        public MenuCategory(int id)
            : this(id, "Links", "Links", -1, null)
        {
        }

        public MenuCategory(int id, string name, string sysName, int imageIndex, Image image)
        {
            _id = id;
            _name = name;
            _sysName = sysName;
            _imageIndex = imageIndex;
            _image = image;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name ?? _sysName; }
        }

        public Image Image
        {
            get { return _image; }
        }

        public bool IsHidden { get; set; }

        public MenuGroup Parent { get; internal set; }

        public IList<MenuItem> Children
        {
            get { return _children.AsReadOnly(); }
        }

        public void Add(MenuItem item)
        {
            item.Parent = this;
            _children.Add(item);
            NotifyChanged();
        }

        public void Remove(MenuItem item)
        {
            if (_children.Remove(item))
            {
                NotifyChanged();
            }
        }

        public void Reset(IList<MenuItem> items)
        {
            _children.Clear();
            foreach (MenuItem item in items)
            {
                item.Parent = this;
                _children.Add(item);
            }
            NotifyChanged();
        }

        /// <summary>
        /// A copy with the same id, names, image and visibility, without items or parent.
        /// </summary>
        public MenuCategory Clone()
        {
            MenuCategory clone = new MenuCategory(_id, _name, _sysName, _imageIndex, _image);
            clone.IsHidden = IsHidden;
            return clone;
        }

        /// <summary>
        /// Orders categories by id.
        /// </summary>
        public static int Compare(MenuCategory x, MenuCategory y)
        {
            return x.Id.CompareTo(y.Id);
        }

        internal void NotifyChanged()
        {
            if (Parent != null)
            {
                Parent.NotifyChanged();
            }
        }
    }

    public class MenuItem : ISelectable
    {
        /// <summary>
        /// Label of the code line in an item's tool tip.
        /// </summary>
        protected static string s_menu_code_text = "Code";

        private string _code;
        private string _name;
        private string _sysName;
        private Image _displayImage;

        public MenuItem(string name, string sysName)
        {
            _name = name;
            _sysName = sysName;
        }

        public virtual string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public virtual string SysName
        {
            get { return _sysName; }
            set { _sysName = value; }
        }

        public virtual Image DisplayImage
        {
            get { return _displayImage; }
            set { _displayImage = value; }
        }

        public string Url { get; set; }

        public int Sequence { get; set; }

        public bool IsHidden { get; set; }

        public MenuCategory Parent { get; set; }

        /// <summary>
        /// Opens the item's address in the group.
        /// </summary>
        public virtual void Execute(NavigationGroup navigationGroup)
        {
            if (!String.IsNullOrEmpty(Url))
            {
                navigationGroup.NavigateNew(new NavigationTarget(navigationGroup, GetDisplayName(), new Uri(Url)));
            }
        }

        public virtual string GetToolTip()
        {
            return GetDisplayName();
        }

        public string GetDisplayName()
        {
            return Name ?? SysName ?? Code ?? String.Empty;
        }

        /// <summary>
        /// Tells the model that this item changed.
        /// </summary>
        protected void FireUpdated()
        {
            if (Parent != null)
            {
                Parent.NotifyChanged();
            }
        }
    }

    public class MenuGroupChangedEventArgs : EventArgs
    {
        private readonly MenuGroup _selectedMenuGroup;

        public MenuGroupChangedEventArgs(MenuGroup selectedMenuGroup)
        {
            _selectedMenuGroup = selectedMenuGroup;
        }

        public MenuGroup SelectedMenuGroup
        {
            get { return _selectedMenuGroup; }
        }
    }

    /// <summary>
    /// The menu a menu panel shows: the groups of a model and the one selected.
    /// </summary>
    public class Menu
    {
        private MenuModel _model;
        private MenuGroup _selectedMenuGroup;

        public event EventHandler<MenuGroupChangedEventArgs> MenuGroupSelectionChanged;

        internal Menu(MenuModel model)
        {
            _model = model;
        }

        internal MenuModel Model
        {
            get { return _model; }
        }

        public MenuGroup SelectedMenuGroup
        {
            get { return _selectedMenuGroup; }
            set
            {
                if (_selectedMenuGroup != value)
                {
                    _selectedMenuGroup = value;
                    EventHandler<MenuGroupChangedEventArgs> handler = MenuGroupSelectionChanged;
                    if (handler != null)
                    {
                        handler(this, new MenuGroupChangedEventArgs(value));
                    }
                }
            }
        }

        public IList<MenuGroup> GetMenuGroups()
        {
            return _model.GetMenuGroups();
        }

        /// <summary>
        /// Shows another model (after a reload); the selection moves to the group of the same
        /// system code and name, if there is one.
        /// </summary>
        internal void SetModel(MenuModel model)
        {
            MenuGroup old = _selectedMenuGroup;
            _model = model;
            _selectedMenuGroup = null;
            if (old != null)
            {
                foreach (MenuGroup group in model.GetMenuGroups())
                {
                    if (group.SystemCode == old.SystemCode && group.DisplayName == old.DisplayName && group.GroupType == old.GroupType)
                    {
                        SelectedMenuGroup = group;
                        return;
                    }
                }
            }
        }
    }
}
