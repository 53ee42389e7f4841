using System;
using System.Threading;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI.Model;
using LansaRio.Common.GUI.Action.Model;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// The screen tab: the navigation node that shows the running back-end function in a
    /// ScreenPanel. The first screen node made while none is open becomes
    /// SunSystemsInstance.ScreenNode, and stops being it when it is closed or its panel is
    /// disposed. The panel is made when the back end sends the function's first template. The
    /// node has the Actions menu of the template's actions, and its search box goes to the
    /// screen's selection field through a SunSystems4SearchProvider.
    /// </summary>
    public class ScreenNavigationNode : NavigationNode
    {
        private readonly SunSystems4Controller _controller;
        private readonly ActionModelMenu _actionsMenu;
        private readonly ActionModel _panelActionModel = new ActionModel();
        private readonly SunSystems4SearchProvider _searchProvider;
        private ScreenPanel _screenPanel;
        private bool _isClosing;

        public ScreenNavigationNode(SunSystems4Controller controller, NavigationGroup group, NavigationTarget target)
            : base(group, target)
        {
            _controller = controller;
            _actionsMenu = new ActionModelMenu(Dorveren.SunSystems.V4.Model.Messages.SunSystems4Controller_menu_actions_title);
            _panelActionModel.Add(_actionsMenu);
            _searchProvider = new SunSystems4SearchProvider(controller);
            if (_controller.SunSystemsInstance.ScreenNode == null)
            {
                _controller.SunSystemsInstance.ScreenNode = this;
            }
        }

        /// <summary>
        /// Set while the function of the node is being closed.
        /// </summary>
        public bool IsClosing
        {
            get { return _isClosing; }
            set { _isClosing = value; }
        }

        /// <summary>
        /// The provider the node's search box goes through: the text typed is accepted in the
        /// screen's selection field.
        /// </summary>
        public override ISearchProvider SearchProvider
        {
            get { return _searchProvider; }
        }

        /// <summary>
        /// Makes the node's ScreenPanel, once, and registers it as the form the interactive
        /// screen model acts on. May be called from the back-end thread; the panel is made on
        /// the UI thread.
        /// </summary>
        public void CreatePanel()
        {
            if (_screenPanel != null)
            {
                return;
            }
            SendOrPostCallback create = delegate
            {
                ScreenPanel panel = new ScreenPanel(_controller, this);
                panel.Disposed += delegate { Detach(); };
                _screenPanel = panel;
                panel.Initialize();
                Panel = panel;
            };
            _controller.UISyncContext.Send(create, null);
        }

        /// <summary>
        /// Removes the node from its group; it is no longer the screen node.
        /// </summary>
        public new void Close()
        {
            Detach();
            base.Close();
        }

        /// <summary>
        /// Runs an action code (typed, a button's or a menu action's) in the screen.
        /// </summary>
        public void ExecuteActionString(string actionString)
        {
            if (_screenPanel != null)
            {
                _screenPanel.ExecuteActionString(actionString);
            }
        }

        /// <summary>
        /// The Actions menu, named as the frame's Actions menu so the frame shows it there.
        /// </summary>
        public ActionModelMenu GetActionsMenu()
        {
            return _actionsMenu;
        }

        /// <summary>
        /// The action model the frame shows while the node is on screen.
        /// </summary>
        public ActionModel GetPanelActionModel()
        {
            return _panelActionModel;
        }

        /// <summary>
        /// Fills the Actions menu with the template's actions.
        /// </summary>
        public void PopulateActionMenu(SunSystemsInstance instance, Template template)
        {
            TemplateActionMenu actionMenu = new TemplateActionMenu(instance, _actionsMenu);
            actionMenu.Populate(this, template);
            if (ParentContainer != null)
            {
                ParentContainer.Frame.ActionModel = _panelActionModel;
            }
        }

        private void Detach()
        {
            if (_controller.SunSystemsInstance.ScreenNode == this)
            {
                _controller.SunSystemsInstance.ScreenNode = null;
            }
        }
    }
}
