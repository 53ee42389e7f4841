// Stand-in for the host navigator shell's navigation targets and menu panel node
// (Dorveren.SunSystems.App.Model): the node that shows the controller's menu model in a menu panel,
// with its selection, search mode and action model; the search provider contract; status items.
using System;
using System.Collections.Generic;
using System.Drawing;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;
using LansaRio.Common.GUI.Action.Model;

namespace Dorveren.SunSystems.App.Model
{
    /// <summary>
    /// Where to navigate: a titled address in a group.
    /// </summary>
    public class NavigationTarget
    {
        private readonly string _title;

        public NavigationTarget(NavigationGroup group, string title, Uri uri)
        {
            _title = title;
            Uri = uri;
        }

        internal string Title
        {
            get { return _title; }
        }

        public Uri Uri { get; set; }
    }

    public enum SearchMode
    {
        FunctionAndLookup,
        MENUITEMID
    }

    /// <summary>
    /// The outcome of a search.
    /// </summary>
    public class SearchResult
    {
    }

    /// <summary>
    /// Searches an application's menu for the navigator's search box.
    /// </summary>
    public interface ISearchProvider
    {
        event EventHandler DataSourceChanged;
        SearchResult Search(SearchMode searchMode, string condition);
        IList<MenuGroup> GetDataSource();
        void ClearSearchResult();
        void Execute(MenuItem menuItem);
    }

    /// <summary>
    /// An entry of the frame's status bar: icon, text and value, ordered by sequence.
    /// </summary>
    public class StatusItem
    {
        private readonly string _text;
        private readonly Image _icon;
        private readonly int _sequence;
        private readonly string _tooltip;
        private string _value;

        internal event EventHandler ValueChanged;

        public StatusItem(string text, Image icon, int sequence, string tooltip, string value)
        {
            _text = text;
            _icon = icon;
            _sequence = sequence;
            _tooltip = tooltip;
            _value = value;
        }

        internal string Text
        {
            get { return _text; }
        }

        internal Image Icon
        {
            get { return _icon; }
        }

        internal int Sequence
        {
            get { return _sequence; }
        }

        internal string ToolTip
        {
            get { return _tooltip; }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                EventHandler handler = ValueChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// The node that shows the controller's menu (MenuModel) in a menu panel: the groups as tabs,
    /// their categories and items. Activating an item executes it in the node's group.
    /// </summary>
    public class MenuPanelNode : NavigationNode
    {
        private readonly Menu _menu;
        private readonly MenuPanel _menuPanel;
        private ActionModel _actionModel = new ActionModel();
        private SearchMode _selectedSearchMode;
        private bool _isMenuDirty;

        public event EventHandler SelectionChanged;
        public event EventHandler SearchModeChanged;

        public MenuPanelNode(NavigationGroup group, NavigationTarget target)
            : base(group, target)
        {
            _actionModel.GetMenu(MenuId.DATA);
            _menu = new Menu(group.Context.ApplicationContext.Controller.GetCurrentUserMenu());
            _menu.MenuGroupSelectionChanged += delegate { OnSelectionChanged(); };
            _menuPanel = new MenuPanel(this, _menu);
            Panel = _menuPanel;
        }

        public Menu Menu
        {
            get { return _menu; }
        }

        public MenuPanel MenuPanel
        {
            get { return _menuPanel; }
        }

        /// <summary>
        /// The items selected in the panel (none when only a group is shown).
        /// </summary>
        public ISelectable[] SelectedItems
        {
            get { return _menuPanel.GetSelectedItems(); }
        }

        /// <summary>
        /// The node's menus (a Data menu to begin with); the frame shows them while the node is on
        /// screen.
        /// </summary>
        public ActionModel ActionModel
        {
            get { return _actionModel; }
            set
            {
                _actionModel = value;
                MainFrame frame = Group.Context.Frame;
                if (frame != null && IsActive)
                {
                    frame.ActionModel = value;
                }
            }
        }

        public SearchMode SelectedSearchMode
        {
            get { return _selectedSearchMode; }
            set
            {
                if (_selectedSearchMode != value)
                {
                    _selectedSearchMode = value;
                    _menuPanel.ShowSearchMode(value);
                    EventHandler handler = SearchModeChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the menu for a reload the next time the node comes on screen.
        /// </summary>
        public bool IsMenuDirty
        {
            get { return _isMenuDirty; }
            set { _isMenuDirty = value; }
        }

        /// <summary>
        /// Shows the controller's current menu model again.
        /// </summary>
        public void ReloadMenu()
        {
            _isMenuDirty = false;
            _menu.SetModel(Group.Context.ApplicationContext.Controller.GetCurrentUserMenu());
            _menuPanel.ShowMenu();
            OnSelectionChanged();
        }

        internal void OnSelectionChanged()
        {
            EventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
