// Stand-in for the host navigator shell's main frame (Dorveren.SunSystems.App.UI): a form with menus
// and toolbars drawn from its action models (its own base model plus the model of the node on
// screen), a status bar, and the navigation container - a search box whose keys go to the
// application's key handler and a tab for each navigation group showing its current node's panel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Actions;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using LansaRio.Common.GUI.Action;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.GUI.Application;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.App.UI
{
    /// <summary>
    /// What an application sees of the frame when it is created.
    /// </summary>
    public interface INavigationFrame
    {
        /// <summary>
        /// Raised once the frame has been allowed to close.
        /// </summary>
        event EventHandler FrameClosing;
        void SetFonts(Font font);
        StatusBar StatusBar { get; }
    }

    /// <summary>
    /// What the frame shows for a navigation node.
    /// </summary>
    public interface INavigationPanel
    {
        Control Control { get; }
    }

    /// <summary>
    /// The frame's own navigation actions.
    /// </summary>
    public class FrameActions
    {
        private readonly AbstractAction _homeAction;
        private readonly AbstractAction _forwardAction;
        private readonly AbstractAction _backAction;
        private readonly AbstractAction _newTabAction;
        private readonly AbstractAction _closeTabAction;
        private readonly AbstractAction _forwardTabAction;
        private readonly AbstractAction _backwardTabAction;
        private readonly AbstractAction _exitAction;

        internal FrameActions(MainFrame frame)
        {
            _homeAction = new HistoryAction(frame, "&Home", Shortcut.None, HistoryAction.Home);
            _backAction = new HistoryAction(frame, "&Back", Shortcut.AltLeftArrow, HistoryAction.Back);
            _forwardAction = new HistoryAction(frame, "&Forward", Shortcut.AltRightArrow, HistoryAction.Forward);
            _newTabAction = new TabAction(frame, "&New Tab", Shortcut.CtrlT, TabAction.New);
            _closeTabAction = new TabAction(frame, "&Close Tab", Shortcut.CtrlW, TabAction.Close);
            _forwardTabAction = new TabAction(frame, "Ne&xt Tab", Shortcut.None, TabAction.Next);
            _backwardTabAction = new TabAction(frame, "&Previous Tab", Shortcut.None, TabAction.Previous);
            _exitAction = new ExitAction(frame);
        }

        public AbstractAction HomeAction { get { return _homeAction; } }
        public AbstractAction ForwardAction { get { return _forwardAction; } }
        public AbstractAction BackAction { get { return _backAction; } }
        public AbstractAction NewTabAction { get { return _newTabAction; } }
        public AbstractAction CloseTabAction { get { return _closeTabAction; } }
        public AbstractAction ForwardTabAction { get { return _forwardTabAction; } }
        public AbstractAction BackwardTabAction { get { return _backwardTabAction; } }
        internal AbstractAction ExitAction { get { return _exitAction; } }
    }

    public class MainFrame : AbstractApplicationForm, INavigationFrame
    {
        public const string NAVIGATOR_HELP_FILE = "Navigator.chm";
        private const string DEFAULT_TOOLBAR = "Standard";

        private readonly ApplicationContext _context;
        private readonly MenuStrip _menuStrip = new MenuStrip();
        private readonly Panel _toolbarPanel = new Panel();
        private readonly StatusBar _statusBar = new StatusBar();
        private readonly NavigationContainer _navContainer;
        private readonly FrameActions _actions;
        private readonly ActionModel _baseActionModel = new ActionModel();
        private readonly Dictionary<string, bool> _menuEnabled = new Dictionary<string, bool>();
        private readonly ManualResetEvent _exited = new ManualResetEvent(false);
        private ActionModel _actionModel;
        private NavigationNode _shownNode;
        private IKeyHandler _keyHandler;

        public event EventHandler FrameClosing;

        /// <summary>
        /// The frame of the context's navigation; its base action model holds a File menu (Exit),
        /// the View menu of the navigation actions and the Standard toolbar.
        /// </summary>
        public MainFrame(ApplicationContext context)
        {
            _context = context;
            _actions = new FrameActions(this);
            _navContainer = new NavigationContainer(this);

            Size = new Size(1100, 760);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;

            _toolbarPanel.Dock = DockStyle.Top;
            _toolbarPanel.AutoSize = true;
            _navContainer.Dock = DockStyle.Fill;
            Controls.Add(_navContainer);
            Controls.Add(_toolbarPanel);
            Controls.Add(_menuStrip);
            Controls.Add(_statusBar);
            MainMenuStrip = _menuStrip;

            ActionModelMenu fileMenu = new ActionModelMenu("&File");
            fileMenu.Add(_actions.ExitAction);
            _baseActionModel.Add(fileMenu);
            ActionModelMenu viewMenu = _baseActionModel.GetMenu(MenuId.VIEW);
            viewMenu.Add(_actions.HomeAction);
            viewMenu.Add(_actions.BackAction);
            viewMenu.Add(_actions.ForwardAction);
            viewMenu.AddSeparator();
            viewMenu.Add(_actions.NewTabAction);
            viewMenu.Add(_actions.CloseTabAction);
            viewMenu.Add(_actions.ForwardTabAction);
            viewMenu.Add(_actions.BackwardTabAction);
            ActionModelToolbar toolbar = new ActionModelToolbar(DEFAULT_TOOLBAR);
            toolbar.Add(_actions.HomeAction);
            toolbar.Add(_actions.BackAction);
            toolbar.Add(_actions.ForwardAction);
            _baseActionModel.Add(toolbar);

            KeyBoardHelper.Start();
            // The handle exists from here on, so other threads can post to the frame before it
            // is shown.
            CreateHandle();
            context.NavigationContext.Frame = this;
        }

        internal ApplicationContext Context
        {
            get { return _context; }
        }

        public StatusBar StatusBar
        {
            get { return _statusBar; }
        }

        public NavigationContainer CurrentNavContainer
        {
            get { return _navContainer; }
        }

        internal NavigationContainer NavContainer
        {
            get { return _navContainer; }
        }

        public FrameActions Actions
        {
            get { return _actions; }
        }

        public string DefaultToolbarName
        {
            get { return DEFAULT_TOOLBAR; }
        }

        /// <summary>
        /// The action model of the node on screen, shown after the frame's own menus.
        /// </summary>
        public ActionModel ActionModel
        {
            set
            {
                // A new action model shows its menus enabled until EnableMenu says otherwise.
                _actionModel = value;
                _menuEnabled.Clear();
                RefreshActions();
            }
        }

        public ActionModel BaseActionModel
        {
            get { return _baseActionModel; }
        }

        /// <summary>
        /// Shows the toolbar again after its buttons or visibility changed.
        /// </summary>
        public void UpdateToolBar(ActionModel model, ActionModelToolbar toolbar)
        {
            RefreshActions();
        }

        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Whether the tab actions (new, close, next, previous tab) are offered.
        /// </summary>
        public bool IsNeedTabActions
        {
            set
            {
                _actions.NewTabAction.Enabled = value;
                _actions.CloseTabAction.Enabled = value;
                _actions.ForwardTabAction.Enabled = value;
                _actions.BackwardTabAction.Enabled = value;
            }
        }

        /// <summary>
        /// The handler of keys typed in the frame outside an application panel.
        /// </summary>
        public IKeyHandler KeyHandler
        {
            set { _keyHandler = value; }
        }

        /// <summary>
        /// Opens a new group when none is left.
        /// </summary>
        public void CheckBlankTabNeeded()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(CheckBlankTabNeeded));
                return;
            }
            if (_context.NavigationContext.Groups.Count == 0)
            {
                _context.NavigationContext.NewGroup();
            }
        }

        /// <summary>
        /// Blocks the calling (non-UI) thread until the frame has closed.
        /// </summary>
        public void WaitForExit()
        {
            _exited.WaitOne();
        }

        public void ResetCursor()
        {
            UseWaitCursor = false;
            Cursor = Cursors.Default;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Enables or disables the top menu of that name.
        /// </summary>
        public void EnableMenu(string menuName, bool enabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { EnableMenu(menuName, enabled); }));
                return;
            }
            _menuEnabled[menuName] = enabled;
            foreach (ToolStripItem item in _menuStrip.Items)
            {
                if (menuName.Equals(item.Tag))
                {
                    item.Enabled = enabled;
                }
            }
        }

        public void SetFonts(Font font)
        {
            if (font != null)
            {
                Font = font;
            }
        }

        /// <summary>
        /// Shows the node in its group's tab; when it is a new node on screen, the frame takes its
        /// action model and search state (and a menu marked dirty is reloaded).
        /// </summary>
        internal void ShowNode(NavigationNode node)
        {
            if (node == null)
            {
                _shownNode = null;
                ActionModel = null;
                return;
            }
            _navContainer.UpdateGroupTab(node.Group);
            if (node == _shownNode)
            {
                return;
            }
            _shownNode = node;
            MenuPanelNode menuNode = node as MenuPanelNode;
            if (menuNode != null && menuNode.IsMenuDirty)
            {
                menuNode.ReloadMenu();
            }
            _navContainer.SearchControl.Enabled = node.SearchEnabled;
            ActionModel = menuNode == null ? null : menuNode.ActionModel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshActions();
            _navContainer.SearchControl.Focus();
        }

        /// <summary>
        /// Draws the menus and toolbars: the base model's, then the node's; a node menu with the
        /// name of a base menu is shown inside it.
        /// </summary>
        private void RefreshActions()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RefreshActions));
                return;
            }
            List<string> names = new List<string>();
            Dictionary<string, List<ActionModelMenu>> menus = new Dictionary<string, List<ActionModelMenu>>();
            foreach (ActionModel model in new ActionModel[] { _baseActionModel, _actionModel })
            {
                if (model == null)
                {
                    continue;
                }
                foreach (ActionModelMenu menu in model.Menus)
                {
                    if (!menus.ContainsKey(menu.Name))
                    {
                        if (model != _baseActionModel && menu.IsEmpty())
                        {
                            continue;
                        }
                        names.Add(menu.Name);
                        menus[menu.Name] = new List<ActionModelMenu>();
                    }
                    menus[menu.Name].Add(menu);
                }
            }

            _menuStrip.SuspendLayout();
            ActionMenuBuilder.Clear(_menuStrip.Items);
            foreach (string name in names)
            {
                List<ActionModelMenu> parts = menus[name];
                ToolStripMenuItem top = new ToolStripMenuItem(name);
                top.Tag = name;
                FillTopMenu(top, parts);
                top.DropDownOpening += delegate { FillTopMenu(top, parts); };
                bool enabled;
                if (_menuEnabled.TryGetValue(name, out enabled))
                {
                    top.Enabled = enabled;
                }
                _menuStrip.Items.Add(top);
            }
            _menuStrip.ResumeLayout();

            _toolbarPanel.SuspendLayout();
            foreach (Control old in new List<Control>(OfType<Control>(_toolbarPanel.Controls)))
            {
                ToolStrip strip = (ToolStrip)old;
                _toolbarPanel.Controls.Remove(strip);
                ActionMenuBuilder.Clear(strip.Items);
                strip.Dispose();
            }
            foreach (ActionModel model in new ActionModel[] { _actionModel, _baseActionModel })
            {
                if (model == null)
                {
                    continue;
                }
                foreach (ActionModelToolbar toolbar in model.Toolbars)
                {
                    if (!toolbar.Visible || toolbar.Items.Length == 0)
                    {
                        continue;
                    }
                    ToolStrip strip = new ToolStrip();
                    strip.Dock = DockStyle.Top;
                    strip.GripStyle = ToolStripGripStyle.Hidden;
                    foreach (ActionModelMenuItem entry in toolbar.Items)
                    {
                        strip.Items.Add(ActionMenuBuilder.CreateButton(entry));
                    }
                    _toolbarPanel.Controls.Add(strip);
                }
            }
            _toolbarPanel.ResumeLayout();
        }

        private static IEnumerable<T> OfType<T>(System.Collections.IEnumerable items)
        {
            foreach (object item in items)
            {
                if (item is T)
                {
                    yield return (T)item;
                }
            }
        }

        private static void FillTopMenu(ToolStripMenuItem top, List<ActionModelMenu> parts)
        {
            ActionMenuBuilder.Clear(top.DropDownItems);
            foreach (ActionModelMenu part in parts)
            {
                if (top.DropDownItems.Count > 0 && !part.IsEmpty())
                {
                    top.DropDownItems.Add(new ToolStripSeparator());
                }
                ActionMenuBuilder.Fill(top.DropDownItems, part);
            }
        }

        /// <summary>
        /// Keys typed outside the search box go to the panel on screen (its hot keys) or, outside
        /// an application panel, to the key handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            NavigationGroup group = _context.NavigationContext.ActiveGroup;
            NavigationNode node = group == null ? null : group.CurrentNode;
            BasePanel panel = node == null || node.Panel == null ? null : node.Panel.Control as BasePanel;
            if (panel != null)
            {
                panel.OnHotKeyPressed(e.KeyData);
            }
            else if (_keyHandler != null && !_navContainer.SearchControl.ContainsFocus)
            {
                _navContainer.SearchControl.HandleKey(_keyHandler, e);
            }
            base.OnKeyDown(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                EventHandler handler = FrameClosing;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            _exited.Set();
        }
    }

    /// <summary>
    /// The navigation area of the frame: the search box and a tab for each navigation group that
    /// shows the panel of the group's current node.
    /// </summary>
    public class NavigationContainer : Panel
    {
        private readonly MainFrame _frame;
        private readonly SearchControl _searchControl;
        private readonly TabControl _groupTabs = new TabControl();
        private bool _updating;

        internal NavigationContainer(MainFrame frame)
        {
            _frame = frame;
            _searchControl = new SearchControl(frame);
            _searchControl.Dock = DockStyle.Top;
            _groupTabs.Dock = DockStyle.Fill;
            _groupTabs.SelectedIndexChanged += delegate
            {
                if (!_updating && _groupTabs.SelectedTab != null)
                {
                    _frame.Context.NavigationContext.ActivateGroup((NavigationGroup)_groupTabs.SelectedTab.Tag);
                }
            };
            Controls.Add(_groupTabs);
            Controls.Add(_searchControl);
        }

        public MainFrame Frame
        {
            get { return _frame; }
        }

        public SearchControl SearchControl
        {
            get { return _searchControl; }
        }

        internal void AddGroupTab(NavigationGroup group)
        {
            TabPage page = new TabPage();
            page.Tag = group;
            _updating = true;
            _groupTabs.TabPages.Add(page);
            _updating = false;
            UpdateGroupTab(group);
        }

        internal void RemoveGroupTab(NavigationGroup group)
        {
            TabPage page = FindPage(group);
            if (page != null)
            {
                _updating = true;
                _groupTabs.TabPages.Remove(page);
                _updating = false;
                page.Dispose();
            }
        }

        internal void SelectGroupTab(NavigationGroup group)
        {
            TabPage page = FindPage(group);
            if (page != null && _groupTabs.SelectedTab != page)
            {
                _updating = true;
                _groupTabs.SelectedTab = page;
                _updating = false;
            }
        }

        /// <summary>
        /// Shows the group's current node: its title on the tab, its panel in the page (a base
        /// panel is initialized the first time it is shown).
        /// </summary>
        internal void UpdateGroupTab(NavigationGroup group)
        {
            TabPage page = FindPage(group);
            if (page == null)
            {
                return;
            }
            NavigationNode node = group.CurrentNode;
            page.Text = node == null ? String.Empty : (node.NodeTitle ?? String.Empty);
            Control content = node == null || node.Panel == null ? null : node.Panel.Control;
            if (page.Controls.Count == 1 && page.Controls[0] == content)
            {
                return;
            }
            page.SuspendLayout();
            page.Controls.Clear();
            if (content != null)
            {
                page.Controls.Add(content);
                BasePanel basePanel = content as BasePanel;
                if (basePanel != null && !basePanel.IsInitialized)
                {
                    basePanel.IsInitialized = true;
                    basePanel.Initialize();
                }
            }
            page.ResumeLayout();
        }

        private TabPage FindPage(NavigationGroup group)
        {
            foreach (TabPage page in _groupTabs.TabPages)
            {
                if (page.Tag == group)
                {
                    return page;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The navigator's search box. Its keys go to the key handler with the typed text as input;
    /// an Enter the handler leaves goes to the shown node's search provider, or else builds the
    /// handler's menu item from the text and executes it in the active group.
    /// </summary>
    public class SearchControl : UserControl
    {
        private readonly MainFrame _frame;
        private readonly TextBox _textBox = new TextBox();
        private IKeyHandler _keyHandler;

        internal SearchControl(MainFrame frame)
        {
            _frame = frame;
            Height = _textBox.PreferredHeight + 8;
            Label label = new Label();
            label.Text = "Search:";
            label.AutoSize = true;
            label.Location = new Point(4, 6);
            _textBox.Location = new Point(60, 3);
            _textBox.Width = 220;
            _textBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (_keyHandler != null)
                {
                    HandleKey(_keyHandler, e);
                }
            };
            Controls.Add(_textBox);
            Controls.Add(label);
        }

        public IKeyHandler KeyHandler
        {
            set { _keyHandler = value; }
        }

        public void UpdateSearchValue(string value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { UpdateSearchValue(value); }));
                return;
            }
            _textBox.Text = value;
            _textBox.SelectAll();
        }

        internal void HandleKey(IKeyHandler keyHandler, KeyEventArgs e)
        {
            string text = _textBox.Text.Trim();
            keyHandler.Input = text;
            keyHandler.Handle(e);
            if (e.Handled)
            {
                e.SuppressKeyPress = true;
                if (keyHandler.Input != text)
                {
                    _textBox.Text = keyHandler.Input ?? String.Empty;
                }
                return;
            }
            if (e.KeyCode == Keys.Enter && text.Length > 0)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                NavigationGroup group = _frame.Context.NavigationContext.ActiveGroup;
                NavigationNode node = group == null ? null : group.CurrentNode;
                if (node != null && node.SearchProvider != null)
                {
                    // The shown node searches the typed code itself (item codes, not names).
                    _textBox.Text = String.Empty;
                    node.SearchProvider.Search(SearchMode.MENUITEMID, text);
                    node.SearchProvider.Execute(null);
                }
                else if (group != null)
                {
                    MenuItem item = keyHandler.BuildMenuItem(text);
                    _textBox.Text = String.Empty;
                    item.Execute(group);
                }
            }
        }
    }
}
