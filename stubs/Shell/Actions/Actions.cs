// Stand-in for the host navigator shell's actions (Dorveren.SunSystems.App.Actions): the bases of
// actions on the frame and on a navigation node, the frame's navigation and exit actions, and the
// actions that delete favourites items or move them up or down.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;
using LansaRio.Common.GUI.Action;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.App.Actions
{
    /// <summary>
    /// An action on the main frame.
    /// </summary>
    public abstract class FrameBasedAction : AbstractAction
    {
        private readonly MainFrame _frame;

        protected FrameBasedAction(MainFrame frame)
            : base(frame)
        {
            _frame = frame;
        }

        protected FrameBasedAction(MainFrame frame, string name, Shortcut shortcut)
            : base(name, null, shortcut, null, frame)
        {
            _frame = frame;
        }

        protected MainFrame Frame
        {
            get { return _frame; }
        }
    }

    /// <summary>
    /// An action on a navigation node, run on the thread of the node's panel.
    /// </summary>
    public abstract class NodeBasedAction<T> : AbstractAction where T : NavigationNode
    {
        private readonly T _node;

        protected NodeBasedAction(T node)
            : base(node.Panel == null ? null : node.Panel.Control)
        {
            _node = node;
        }

        protected NodeBasedAction(T node, string name, Shortcut shortcut)
            : base(name, null, shortcut, null, node.Panel == null ? null : node.Panel.Control)
        {
            _node = node;
        }

        protected T Node
        {
            get { return _node; }
        }
    }

    /// <summary>
    /// Closes the frame.
    /// </summary>
    internal class ExitAction : FrameBasedAction
    {
        internal ExitAction(MainFrame frame)
            : base(frame, "E&xit", Shortcut.None)
        {
        }

        protected override void ExecuteAction()
        {
            Frame.Close();
        }
    }

    /// <summary>
    /// Moves within the active group's nodes: to the first, the previous or the next.
    /// </summary>
    internal class HistoryAction : FrameBasedAction
    {
        internal const int Home = 0;
        internal const int Back = 1;
        internal const int Forward = 2;
        private readonly int _kind;

        internal HistoryAction(MainFrame frame, string name, Shortcut shortcut, int kind)
            : base(frame, name, shortcut)
        {
            _kind = kind;
        }

        protected override void ExecuteAction()
        {
            NavigationGroup group = Frame.Context.NavigationContext.ActiveGroup;
            if (group == null)
            {
                return;
            }
            if (_kind == Home)
            {
                group.GoTo(0);
            }
            else if (_kind == Back)
            {
                group.GoTo(group.CurrentIndex - 1);
            }
            else
            {
                group.GoTo(group.CurrentIndex + 1);
            }
        }
    }

    /// <summary>
    /// Opens a new group, closes the active one, or activates the next or previous one.
    /// </summary>
    internal class TabAction : FrameBasedAction
    {
        internal const int New = 0;
        internal const int Close = 1;
        internal const int Next = 2;
        internal const int Previous = 3;
        private readonly int _kind;

        internal TabAction(MainFrame frame, string name, Shortcut shortcut, int kind)
            : base(frame, name, shortcut)
        {
            _kind = kind;
        }

        protected override void ExecuteAction()
        {
            NavigationContext context = Frame.Context.NavigationContext;
            IList<NavigationGroup> groups = context.Groups;
            int index = groups.IndexOf(context.ActiveGroup);
            if (_kind == New)
            {
                context.NewGroup();
            }
            else if (_kind == Close && context.ActiveGroup != null)
            {
                context.RemoveGroup(context.ActiveGroup);
                Frame.CheckBlankTabNeeded();
            }
            else if (groups.Count > 1 && index >= 0)
            {
                int step = _kind == Next ? 1 : groups.Count - 1;
                context.ActivateGroup(groups[(index + step) % groups.Count]);
            }
        }
    }

    /// <summary>
    /// Base of the actions on the items selected in a favourites group of a menu panel.
    /// </summary>
    public abstract class MenuPanelItemAction : NodeBasedAction<MenuPanelNode>
    {
        protected MenuPanelItemAction(MenuPanelNode node, string name, Shortcut shortcut)
            : base(node, name, shortcut)
        {
            Enabled = false;
            node.SelectionChanged += delegate { Enabled = IsEnabled(SelectedItems()); };
        }

        /// <summary>
        /// The selected items, when the selected group is a favourites group.
        /// </summary>
        protected List<MenuItem> SelectedItems()
        {
            List<MenuItem> items = new List<MenuItem>();
            MenuGroup group = Node.Menu.SelectedMenuGroup;
            if (group != null && group.GroupType == GroupType.Favourites)
            {
                foreach (ISelectable selected in Node.SelectedItems)
                {
                    MenuItem item = selected as MenuItem;
                    if (item != null && item.Parent != null)
                    {
                        items.Add(item);
                    }
                }
            }
            return items;
        }

        protected abstract bool IsEnabled(List<MenuItem> items);
    }

    /// <summary>
    /// Removes the selected favourites items; a category left empty goes too.
    /// </summary>
    public class DeleteItemAction : MenuPanelItemAction
    {
        public DeleteItemAction(MenuPanelNode node)
            : base(node, "&Delete", Shortcut.Del)
        {
        }

        protected override bool IsEnabled(List<MenuItem> items)
        {
            return items.Count > 0;
        }

        protected override void ExecuteAction()
        {
            foreach (MenuItem item in SelectedItems())
            {
                MenuCategory category = item.Parent;
                category.Remove(item);
                if (category.Children.Count == 0 && category.Parent != null)
                {
                    category.Parent.Remove(category);
                }
            }
        }
    }

    /// <summary>
    /// Moves the selected favourites item one place up or down within its category.
    /// </summary>
    public abstract class MoveMenuItemAction : MenuPanelItemAction
    {
        private readonly int _step;

        protected MoveMenuItemAction(MenuPanelNode node, string name, int step)
            : base(node, name, Shortcut.None)
        {
            _step = step;
        }

        protected override bool IsEnabled(List<MenuItem> items)
        {
            if (items.Count != 1)
            {
                return false;
            }
            int index = items[0].Parent.Children.IndexOf(items[0]) + _step;
            return index >= 0 && index < items[0].Parent.Children.Count;
        }

        protected override void ExecuteAction()
        {
            List<MenuItem> selected = SelectedItems();
            if (!IsEnabled(selected))
            {
                return;
            }
            MenuItem item = selected[0];
            List<MenuItem> children = new List<MenuItem>(item.Parent.Children);
            int index = children.IndexOf(item);
            children.RemoveAt(index);
            children.Insert(index + _step, item);
            item.Parent.Reset(children);
            Node.MenuPanel.SelectMenuItem(item, true);
        }
    }

    public class MoveMenuItemUpAction : MoveMenuItemAction
    {
        public MoveMenuItemUpAction(MenuPanelNode node)
            : base(node, "Move &Up", -1)
        {
        }
    }

    public class MoveMenuItemDownAction : MoveMenuItemAction
    {
        public MoveMenuItemDownAction(MenuPanelNode node)
            : base(node, "Move Do&wn", 1)
        {
        }
    }
}
