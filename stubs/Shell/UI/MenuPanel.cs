// Stand-in for the host navigator shell's menu panel (Dorveren.SunSystems.App.UI): shows a Menu -
// its visible groups as tabs, each with its categories laid out in columns and their items - with
// a search mode selector above. Activating an item (double click or Enter) executes it in the
// node's group; the categories have a context menu of actions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using LansaRio.Common.GUI.Action.Model;
using Menu = Dorveren.SunSystems.App.Model.Menu;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.App.UI
{
    public class MenuPanel : UserControl, INavigationPanel
    {
        private readonly MenuPanelNode _node;
        private readonly Menu _menu;
        private readonly TabControl _groupTabs = new TabControl();
        private readonly ComboBox _searchModeBox = new ComboBox();
        private readonly ContextMenuStrip _contextMenu = new ContextMenuStrip();
        private readonly List<ListView> _itemLists = new List<ListView>();
        private MenuModel _model;
        private MenuCategory _selectedCategory;
        private ActionModelMenu _categoriesActionModel;
        private int _categoryColumns = 4;
        private bool _updating;

        internal MenuPanel(MenuPanelNode node, Menu menu)
        {
            _node = node;
            _menu = menu;
            Dock = DockStyle.Fill;

            FlowLayoutPanel searchBar = new FlowLayoutPanel();
            searchBar.Dock = DockStyle.Top;
            searchBar.AutoSize = true;
            Label searchLabel = new Label();
            searchLabel.Text = "Search mode:";
            searchLabel.AutoSize = true;
            searchLabel.Anchor = AnchorStyles.Left;
            _searchModeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _searchModeBox.Width = 160;
            foreach (SearchMode mode in Enum.GetValues(typeof(SearchMode)))
            {
                _searchModeBox.Items.Add(mode);
            }
            _searchModeBox.SelectedItem = node.SelectedSearchMode;
            _searchModeBox.SelectedIndexChanged += delegate
            {
                if (_searchModeBox.SelectedItem != null)
                {
                    _node.SelectedSearchMode = (SearchMode)_searchModeBox.SelectedItem;
                }
            };
            searchBar.Controls.Add(searchLabel);
            searchBar.Controls.Add(_searchModeBox);

            _groupTabs.Dock = DockStyle.Fill;
            _groupTabs.SelectedIndexChanged += OnGroupTabChanged;
            _contextMenu.Opening += OnContextMenuOpening;

            Controls.Add(_groupTabs);
            Controls.Add(searchBar);

            _menu.MenuGroupSelectionChanged += OnMenuGroupSelectionChanged;
            ShowMenu();
        }

        public Control Control
        {
            get { return this; }
        }

        public Menu Menu
        {
            get { return _menu; }
        }

        /// <summary>
        /// The actions of the categories' context menu.
        /// </summary>
        public ActionModelMenu CategoriesActionModel
        {
            set { _categoriesActionModel = value; }
        }

        /// <summary>
        /// How many columns the categories of a group are laid out in.
        /// </summary>
        public int CategoryColumns
        {
            set
            {
                if (value > 0 && value != _categoryColumns)
                {
                    _categoryColumns = value;
                    ShowMenu();
                }
            }
        }

        /// <summary>
        /// Selects the item (and its group); clearSelection first clears the selection. A null
        /// item only clears.
        /// </summary>
        public void SelectMenuItem(MenuItem item, bool clearSelection)
        {
            _updating = true;
            try
            {
                if (clearSelection)
                {
                    _selectedCategory = null;
                    foreach (ListView list in _itemLists)
                    {
                        list.SelectedItems.Clear();
                    }
                }
                if (item != null && item.Parent != null && item.Parent.Parent != null)
                {
                    _menu.SelectedMenuGroup = item.Parent.Parent;
                    foreach (ListView list in _itemLists)
                    {
                        foreach (ListViewItem listItem in list.Items)
                        {
                            if (listItem.Tag == item)
                            {
                                listItem.Selected = true;
                                listItem.EnsureVisible();
                            }
                        }
                    }
                }
            }
            finally
            {
                _updating = false;
            }
            _node.OnSelectionChanged();
        }

        internal ISelectable[] GetSelectedItems()
        {
            List<ISelectable> selected = new List<ISelectable>();
            TabPage page = _groupTabs.SelectedTab;
            foreach (ListView list in _itemLists)
            {
                if (page != null && list.Parent != null && IsOnPage(list, page))
                {
                    foreach (ListViewItem listItem in list.SelectedItems)
                    {
                        selected.Add((ISelectable)listItem.Tag);
                    }
                    // A category is selected by a click on its box, outside its items.
                    if (list.Tag == _selectedCategory && selected.Count == 0)
                    {
                        selected.Add(_selectedCategory);
                    }
                }
            }
            return selected.ToArray();
        }

        private static bool IsOnPage(Control control, TabPage page)
        {
            for (Control c = control; c != null; c = c.Parent)
            {
                if (c == page)
                {
                    return true;
                }
            }
            return false;
        }

        internal void ShowSearchMode(SearchMode mode)
        {
            _searchModeBox.SelectedItem = mode;
        }

        /// <summary>
        /// Builds the tabs of the menu's visible groups afresh.
        /// </summary>
        internal void ShowMenu()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ShowMenu));
                return;
            }
            if (_model != _menu.Model)
            {
                if (_model != null)
                {
                    _model.ElementsChanged -= OnElementsChanged;
                }
                _model = _menu.Model;
                _model.ElementsChanged += OnElementsChanged;
            }
            _updating = true;
            try
            {
                // Pages are reused and only surplus ones removed: the tab control is never
                // emptied while it may be painting.
                List<MenuGroup> groups = new List<MenuGroup>();
                foreach (MenuGroup group in _menu.GetMenuGroups())
                {
                    if (!group.IsHidden)
                    {
                        groups.Add(group);
                    }
                }
                groups.Sort(delegate(MenuGroup x, MenuGroup y) { return x.Sequence.CompareTo(y.Sequence); });
                _groupTabs.SuspendLayout();
                _itemLists.Clear();
                for (int i = 0; i < groups.Count; i++)
                {
                    TabPage page;
                    if (i < _groupTabs.TabPages.Count)
                    {
                        page = _groupTabs.TabPages[i];
                    }
                    else
                    {
                        page = new TabPage();
                        _groupTabs.TabPages.Add(page);
                    }
                    page.Text = groups[i].DisplayName;
                    page.Tag = groups[i];
                    Control old = page.Controls.Count > 0 ? page.Controls[0] : null;
                    page.Controls.Add(CreateGroupView(groups[i]));
                    if (old != null)
                    {
                        page.Controls.Remove(old);
                        old.Dispose();
                    }
                }
                while (_groupTabs.TabPages.Count > groups.Count)
                {
                    if (_groupTabs.SelectedIndex >= groups.Count)
                    {
                        _groupTabs.SelectedIndex = 0;
                    }
                    TabPage surplus = _groupTabs.TabPages[_groupTabs.TabPages.Count - 1];
                    _groupTabs.TabPages.Remove(surplus);
                    surplus.Dispose();
                }
                int selected = groups.IndexOf(_menu.SelectedMenuGroup);
                if (selected >= 0)
                {
                    _groupTabs.SelectedIndex = selected;
                }
                _groupTabs.ResumeLayout();
            }
            finally
            {
                _updating = false;
            }
            // The views are new, so nothing is selected any more.
            _selectedCategory = null;
            _node.OnSelectionChanged();
        }

        private Control CreateGroupView(MenuGroup group)
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.AutoScroll = true;
            table.ColumnCount = _categoryColumns;
            for (int i = 0; i < _categoryColumns; i++)
            {
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / _categoryColumns));
            }
            int index = 0;
            foreach (MenuCategory category in group.Children)
            {
                if (category.IsHidden)
                {
                    continue;
                }
                GroupBox box = new GroupBox();
                box.Text = category.Name;
                box.Dock = DockStyle.Fill;
                box.Height = 180;
                box.ContextMenuStrip = _contextMenu;
                box.MouseDown += delegate { SelectCategory(category); };

                ListView list = new ListView();
                list.View = View.List;
                list.Dock = DockStyle.Fill;
                list.MultiSelect = true;
                list.HideSelection = false;
                list.ShowItemToolTips = true;
                list.ContextMenuStrip = _contextMenu;
                list.Tag = category;
                ImageList images = new ImageList();
                images.ImageSize = new Size(16, 16);
                list.SmallImageList = images;
                foreach (MenuItem item in category.Children)
                {
                    if (item.IsHidden)
                    {
                        continue;
                    }
                    ListViewItem listItem = new ListViewItem(item.GetDisplayName());
                    listItem.Tag = item;
                    listItem.ToolTipText = item.GetToolTip();
                    if (item.DisplayImage != null)
                    {
                        images.Images.Add(item.DisplayImage);
                        listItem.ImageIndex = images.Images.Count - 1;
                    }
                    list.Items.Add(listItem);
                }
                list.ItemActivate += OnItemActivate;
                list.MouseDown += OnItemListMouseDown;
                list.SelectedIndexChanged += OnItemSelectionChanged;
                box.Controls.Add(list);
                _itemLists.Add(list);
                table.Controls.Add(box, index % _categoryColumns, index / _categoryColumns);
                index++;
            }
            // The rows of categories keep their height; a last empty row takes the rest.
            table.RowCount = (index + _categoryColumns - 1) / _categoryColumns + 1;
            for (int i = 0; i < table.RowCount - 1; i++)
            {
                table.RowStyles.Add(new RowStyle(SizeType.Absolute, 180F));
            }
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            return table;
        }

        private void OnItemActivate(object sender, EventArgs e)
        {
            ListView list = (ListView)sender;
            if (list.SelectedItems.Count > 0)
            {
                MenuItem item = (MenuItem)list.SelectedItems[0].Tag;
                item.Execute(_node.Group);
            }
        }

        /// <summary>
        /// The categories share one selection: a click without Ctrl or Shift clears the other
        /// categories' selected items.
        /// </summary>
        private void OnItemListMouseDown(object sender, MouseEventArgs e)
        {
            _selectedCategory = null;
            if ((Control.ModifierKeys & (Keys.Control | Keys.Shift)) != 0)
            {
                return;
            }
            foreach (ListView list in _itemLists)
            {
                if (list != sender)
                {
                    list.SelectedItems.Clear();
                }
            }
        }

        /// <summary>
        /// Makes the category the selection, in place of any selected items.
        /// </summary>
        private void SelectCategory(MenuCategory category)
        {
            SelectMenuItem(null, true);
            _selectedCategory = category;
            _node.OnSelectionChanged();
        }

        private void OnItemSelectionChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                _node.OnSelectionChanged();
            }
        }

        private void OnGroupTabChanged(object sender, EventArgs e)
        {
            if (!_updating && _groupTabs.SelectedTab != null)
            {
                _menu.SelectedMenuGroup = (MenuGroup)_groupTabs.SelectedTab.Tag;
            }
        }

        private void OnMenuGroupSelectionChanged(object sender, MenuGroupChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<MenuGroupChangedEventArgs>(OnMenuGroupSelectionChanged), sender, e);
                return;
            }
            foreach (TabPage page in _groupTabs.TabPages)
            {
                if (page.Tag == e.SelectedMenuGroup && _groupTabs.SelectedTab != page)
                {
                    bool updating = _updating;
                    _updating = true;
                    _groupTabs.SelectedTab = page;
                    _updating = updating;
                }
            }
        }

        private int OnElementsChanged(object sender, MenuModelEventArgs e)
        {
            ShowMenu();
            return 0;
        }

        /// <summary>
        /// Fills the context menu from the categories' action model, after the controller has
        /// amended it for the selection.
        /// </summary>
        private void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ActionMenuBuilder.Clear(_contextMenu.Items);
            if (_categoriesActionModel == null)
            {
                e.Cancel = true;
                return;
            }
            ISelectable[] selected = GetSelectedItems();
            ISelectable target = selected.Length > 0 ? selected[0] : (ISelectable)_menu.SelectedMenuGroup;
            _node.Group.Context.ApplicationContext.Controller.AmendSelectabeActionModelMenu(_categoriesActionModel, target);
            ActionMenuBuilder.Fill(_contextMenu.Items, _categoriesActionModel);
            e.Cancel = _contextMenu.Items.Count == 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _model != null)
            {
                _model.ElementsChanged -= OnElementsChanged;
                _menu.MenuGroupSelectionChanged -= OnMenuGroupSelectionChanged;
            }
            base.Dispose(disposing);
        }
    }
}
