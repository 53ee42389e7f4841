// Stand-in for the host navigator shell's navigation model (Dorveren.SunSystems.App.Navigation.Model):
// a navigation group (one tab of the frame) holding the nodes navigated to in it, the navigation
// node with its panel, and the web node that shows a link's address.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.UI;

namespace Dorveren.SunSystems.App.Navigation.Model
{
    /// <summary>
    /// The nodes of one tab, in the order they were navigated to. The current node is the one the
    /// tab shows: the newest, unless the user went back.
    /// </summary>
    public class NavigationGroup
    {
        private readonly NavigationContext _context;
        private readonly List<NavigationNode> _nodes = new List<NavigationNode>();
        private int _current = -1;

        internal NavigationGroup(NavigationContext context)
        {
            _context = context;
        }

        internal NavigationContext Context
        {
            get { return _context; }
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public NavigationNode this[int index]
        {
            get { return _nodes[index]; }
        }

        public IEnumerable<NavigationNode> Nodes()
        {
            return _nodes.ToArray();
        }

        internal int IndexOf(NavigationNode node)
        {
            return _nodes.IndexOf(node);
        }

        /// <summary>
        /// The node the group shows, or null when it has none.
        /// </summary>
        internal NavigationNode CurrentNode
        {
            get { return _current >= 0 && _current < _nodes.Count ? _nodes[_current] : null; }
        }

        /// <summary>
        /// Asks the node factory for the target's node and navigates to it. Nothing happens when
        /// the factory gives none.
        /// </summary>
        public void NavigateNew(NavigationTarget target)
        {
            NavigationNode node = _context.ApplicationContext.Nodefactory.CreateNode(this, target);
            if (node != null)
            {
                NavigateNew(node);
            }
        }

        /// <summary>
        /// Adds the node at the end of the group and makes it the current one.
        /// </summary>
        public void NavigateNew(NavigationNode node)
        {
            _context.Invoke(delegate
            {
                _nodes.Add(node);
                _context.OnNodeAdded(node);
                _current = _nodes.Count - 1;
                _context.OnNavigated(this, node);
            });
        }

        /// <summary>
        /// Removes the node; when it was the current one, the node before it becomes current.
        /// </summary>
        public void DeleteNode(NavigationNode node)
        {
            _context.Invoke(delegate
            {
                int index = _nodes.IndexOf(node);
                if (index < 0)
                {
                    return;
                }
                bool wasCurrent = index == _current;
                _nodes.RemoveAt(index);
                if (index <= _current)
                {
                    _current = Math.Max(_current - 1, _nodes.Count == 0 ? -1 : 0);
                }
                node.OnDeleted();
                if (wasCurrent)
                {
                    _context.OnNavigated(this, CurrentNode);
                }
            });
        }

        /// <summary>
        /// Makes the node at the index current (back, forward and home of the frame).
        /// </summary>
        internal void GoTo(int index)
        {
            _context.Invoke(delegate
            {
                if (index >= 0 && index < _nodes.Count && index != _current)
                {
                    _current = index;
                    _context.OnNavigated(this, CurrentNode);
                }
            });
        }

        internal int CurrentIndex
        {
            get { return _current; }
        }
    }

    /// <summary>
    /// A place navigated to in a group, shown by its panel.
    /// </summary>
    public class NavigationNode
    {
        private readonly NavigationGroup _group;
        private INavigationPanel _panel;
        private string _nodeTitle;
        private bool _searchEnabled = true;

        protected NavigationNode(NavigationGroup group, NavigationTarget target)
        {
            _group = group;
            _nodeTitle = target == null ? null : target.Title;
        }

        public NavigationGroup Group
        {
            get { return _group; }
        }

        /// <summary>
        /// The panel the frame shows for the node. Setting it shows the new panel if the node is
        /// the one on screen.
        /// </summary>
        public INavigationPanel Panel
        {
            get { return _panel; }
            protected set
            {
                _group.Context.Invoke(delegate
                {
                    _panel = value;
                    MainFrame frame = _group.Context.Frame;
                    if (frame != null && IsActive)
                    {
                        frame.ShowNode(this);
                    }
                });
            }
        }

        public int Index
        {
            get { return _group.IndexOf(this); }
        }

        /// <summary>
        /// True while the node is the one on screen: the current node of the active group.
        /// </summary>
        public bool IsActive
        {
            get { return _group.Context.ActiveGroup == _group && _group.CurrentNode == this; }
        }

        public NavigationContainer ParentContainer
        {
            get
            {
                MainFrame frame = _group.Context.Frame;
                return frame == null ? null : frame.NavContainer;
            }
        }

        /// <summary>
        /// The node's title, shown on its group's tab.
        /// </summary>
        public string NodeTitle
        {
            get { return _nodeTitle; }
            set
            {
                _nodeTitle = value;
                MainFrame frame = _group.Context.Frame;
                if (frame != null)
                {
                    _group.Context.Invoke(delegate { frame.NavContainer.UpdateGroupTab(_group); });
                }
            }
        }

        /// <summary>
        /// The provider the frame's search box goes through while the node is on screen; null
        /// when the node has none (the typed text is then executed as a menu item).
        /// </summary>
        public virtual ISearchProvider SearchProvider
        {
            get { return null; }
        }

        /// <summary>
        /// Whether the frame's search box takes input while the node is on screen.
        /// </summary>
        public bool SearchEnabled
        {
            get { return _searchEnabled; }
            set
            {
                _searchEnabled = value;
                MainFrame frame = _group.Context.Frame;
                if (frame != null && IsActive)
                {
                    _group.Context.Invoke(delegate { frame.NavContainer.SearchControl.Enabled = value; });
                }
            }
        }

        /// <summary>
        /// Enables or disables the node's panel.
        /// </summary>
        public bool Enabled
        {
            set
            {
                if (_panel != null)
                {
                    _group.Context.Invoke(delegate { _panel.Control.Enabled = value; });
                }
            }
        }

        /// <summary>
        /// Removes the node from its group.
        /// </summary>
        public void Close()
        {
            _group.DeleteNode(this);
        }

        /// <summary>
        /// The node has left its group: its panel is disposed.
        /// </summary>
        internal void OnDeleted()
        {
            if (_panel != null)
            {
                Control control = _panel.Control;
                if (control.Parent != null)
                {
                    control.Parent.Controls.Remove(control);
                }
                control.Dispose();
            }
        }
    }

    /// <summary>
    /// A node showing a web address.
    /// </summary>
    public class WebNavigationNode : NavigationNode
    {
        public WebNavigationNode(NavigationGroup group, NavigationTarget target)
            : base(group, target)
        {
            Panel = new WebPanel(this, target.Uri);
        }
    }
}
