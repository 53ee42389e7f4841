// Stand-in for the host navigator shell's navigation (Dorveren.SunSystems.App.Navigation): the
// navigation context with its groups (one tab each in the frame), the node factory that maps a
// URI scheme to its node creator, and the event data of navigation.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;

namespace Dorveren.SunSystems.App.Navigation
{
    /// <summary>
    /// Makes the node for a navigation target.
    /// </summary>
    public interface INavigationNodeCreator
    {
        NavigationNode CreateNode(NavigationGroup group, NavigationTarget target);
    }

    /// <summary>
    /// Data for an alias the navigator gives a host when it classifies addresses.
    /// </summary>
    public class HostData
    {
    }

    public class NavigatedArgs : EventArgs
    {
        private readonly NavigationNode _node;

        public NavigatedArgs(NavigationNode node)
        {
            _node = node;
        }

        public NavigationNode Node
        {
            get { return _node; }
        }
    }

    public class GroupActivatedArgs : EventArgs
    {
        private readonly NavigationGroup _group;

        public GroupActivatedArgs(NavigationGroup group)
        {
            _group = group;
        }

        public NavigationGroup Group
        {
            get { return _group; }
        }
    }

    /// <summary>
    /// The shell's own creator of menu panel nodes.
    /// </summary>
    public class MenuPanelNodeCreator : INavigationNodeCreator
    {
        public static readonly string MENU_PANEL_URI_SCHEME = "menupanel";

        public NavigationNode CreateNode(NavigationGroup group, NavigationTarget target)
        {
            return new MenuPanelNode(group, target);
        }
    }

    /// <summary>
    /// Maps a URI scheme to the creator of nodes for addresses of that scheme.
    /// </summary>
    public class NodeFactory
    {
        private readonly Dictionary<string, INavigationNodeCreator> _creators =
            new Dictionary<string, INavigationNodeCreator>(StringComparer.OrdinalIgnoreCase);

        internal NodeFactory()
        {
            RegisterNodeCreator(MenuPanelNodeCreator.MENU_PANEL_URI_SCHEME, new MenuPanelNodeCreator());
        }

        public void RegisterNodeCreator(string uriScheme, INavigationNodeCreator creator)
        {
            lock (_creators)
            {
                _creators[uriScheme] = creator;
            }
        }

        /// <summary>
        /// The node the scheme's creator makes; null when no creator is registered for the scheme
        /// or the creator makes none (it may have done its work without a node).
        /// </summary>
        internal NavigationNode CreateNode(NavigationGroup group, NavigationTarget target)
        {
            INavigationNodeCreator creator;
            lock (_creators)
            {
                _creators.TryGetValue(target.Uri.Scheme, out creator);
            }
            return creator == null ? null : creator.CreateNode(group, target);
        }
    }

    /// <summary>
    /// The navigation groups of the frame (at most MaxGroups) and the one active. Changes are made
    /// on the frame's thread; the events are raised there.
    /// </summary>
    public class NavigationContext
    {
        private readonly ApplicationContext _context;
        private readonly List<NavigationGroup> _groups = new List<NavigationGroup>();
        private NavigationGroup _activeGroup;
        private MainFrame _frame;
        private int _maxGroups = 1;

        public event EventHandler<NavigatedArgs> Navigated;
        public event EventHandler<NavigatedArgs> NodeAdded;
        public event EventHandler<GroupActivatedArgs> GroupActivated;

        internal NavigationContext(ApplicationContext context)
        {
            _context = context;
        }

        internal ApplicationContext ApplicationContext
        {
            get { return _context; }
        }

        public int MaxGroups
        {
            get { return _maxGroups; }
            set { _maxGroups = value; }
        }

        public MainFrame Frame
        {
            get { return _frame; }
            internal set { _frame = value; }
        }

        public NavigationGroup ActiveGroup
        {
            get { return _activeGroup; }
        }

        public IList<NavigationGroup> Groups
        {
            get { return _groups.AsReadOnly(); }
        }

        /// <summary>
        /// Adds an empty group with its tab; null when MaxGroups are open already.
        /// </summary>
        public NavigationGroup AddGroup()
        {
            NavigationGroup group = null;
            Invoke(delegate
            {
                if (_groups.Count < _maxGroups)
                {
                    group = new NavigationGroup(this);
                    _groups.Add(group);
                    if (_frame != null)
                    {
                        _frame.NavContainer.AddGroupTab(group);
                    }
                }
            });
            return group;
        }

        /// <summary>
        /// Adds a group and lets the controller put its first node in it, then activates it.
        /// </summary>
        internal NavigationGroup NewGroup()
        {
            NavigationGroup group = AddGroup();
            if (group != null)
            {
                _context.Controller.InitializeNavGroup(group);
                ActivateGroup(group);
            }
            return group;
        }

        public void ActivateGroup(NavigationGroup group)
        {
            Invoke(delegate
            {
                NavigationGroup old = _activeGroup;
                _activeGroup = group;
                if (_frame != null)
                {
                    _frame.NavContainer.SelectGroupTab(group);
                    _frame.ShowNode(group == null ? null : group.CurrentNode);
                }
                if (group != null && group != old)
                {
                    EventHandler<GroupActivatedArgs> handler = GroupActivated;
                    if (handler != null)
                    {
                        handler(this, new GroupActivatedArgs(group));
                    }
                }
            });
        }

        internal void RemoveGroup(NavigationGroup group)
        {
            Invoke(delegate
            {
                int index = _groups.IndexOf(group);
                if (index < 0)
                {
                    return;
                }
                _groups.RemoveAt(index);
                if (_frame != null)
                {
                    _frame.NavContainer.RemoveGroupTab(group);
                }
                if (_activeGroup == group)
                {
                    _activeGroup = null;
                    if (_groups.Count > 0)
                    {
                        ActivateGroup(_groups[Math.Min(index, _groups.Count - 1)]);
                    }
                }
            });
        }

        internal void OnNodeAdded(NavigationNode node)
        {
            EventHandler<NavigatedArgs> handler = NodeAdded;
            if (handler != null)
            {
                handler(this, new NavigatedArgs(node));
            }
        }

        /// <summary>
        /// The group's current node changed: the frame shows it when the group is active.
        /// </summary>
        internal void OnNavigated(NavigationGroup group, NavigationNode node)
        {
            if (_frame != null)
            {
                _frame.NavContainer.UpdateGroupTab(group);
                if (group == _activeGroup)
                {
                    _frame.ShowNode(node);
                }
            }
            EventHandler<NavigatedArgs> handler = Navigated;
            if (handler != null && node != null)
            {
                handler(this, new NavigatedArgs(node));
            }
        }

        /// <summary>
        /// Runs the change on the frame's thread and waits for it.
        /// </summary>
        internal void Invoke(MethodInvoker change)
        {
            if (_frame != null && _frame.InvokeRequired)
            {
                _frame.Invoke(change);
            }
            else
            {
                change();
            }
        }
    }
}
