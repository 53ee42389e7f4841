/*
 * Shared flow for actions that add a user-defined shortcut to the Favourites group. A selection
 * handler caches the selected Favourites group and enables the action only while that group is
 * selected. ExecuteAction finds or creates the category matching the subclass's CategoryType, asks
 * the subclass to build the item, adds it, inserts the category into the group if it is new, and
 * selects the item. ActionFailure shows the error and undoes the addition.
 */
using System;
using System.Collections.Generic;
using Dorveren.SunSystems.App.Actions;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Actions
{
    public abstract class BaseAddShortcutAction : NodeBasedAction<MenuPanelNode>
    {
        /// <summary>
        /// The last shortcut created; ActionFailure uses it to roll back.
        /// </summary>
        private SunSystems4MenuItem _shortcut;
        private SunSystems4MenuGroup _favourtieGroup;
        /// <summary>
        /// Protected so subclasses can set the new item's Parent; it is only valid from the start
        /// of ExecuteAction onward.
        /// </summary>
        protected MenuCategory _category;

        protected abstract CategoryTypes CategoryType { get; }
        private SunSystems4Controller _controller;
        private readonly Dorveren.SunSystems.App.Model.Menu _menu;

        /// <summary>
        /// Implementations return the new item, or null to cancel without changing the group.
        /// </summary>
        protected abstract SunSystems4MenuItem CreateShorcut();

        protected BaseAddShortcutAction(MenuPanelNode node, SunSystems4Controller controller)
            : base(node)
        {
            ArgumentHelper.CheckNotNull("controller", controller);
            _controller = controller;
            Enabled = false;
            _menu = node.Menu;
            node.SelectionChanged += node_SelectionChanged;
        }

        protected SunSystems4Controller Controller
        {
            get { return _controller; }
        }

        protected MenuGroup FavourtieGroup
        {
            get { return _favourtieGroup; }
        }

        protected override void ExecuteAction()
        {
            // This must come before CreateShorcut, because subclasses read _category while
            // building the item.
            _category = GetParentCategory();

            _shortcut = CreateShorcut();

            if (_shortcut == null)
                return;

            _category.Add(_shortcut);

            // A newly created category is not yet a child of the group. The children are copied,
            // the category is appended, and the list is sorted with MenuCategory.Compare before
            // replacing the group's children.
            if (_favourtieGroup.Children.IndexOf(_category) == -1)
            {
                List<MenuCategory> categories =
                    new List<MenuCategory>(FavourtieGroup.Children);
                categories.Add(_category);
                categories.Sort(MenuCategory.Compare);
                FavourtieGroup.Reset(categories);
            }
            if (Node.MenuPanel != null)
                Node.MenuPanel.SelectMenuItem(_shortcut, true);
        }

        protected override void ActionFailure(Exception e)
        {
            ErrorDisplay.ShowError(e);

            // Removes the shortcut from its category, and also removes the category from its
            // parent when that leaves the category empty.
            if (_shortcut != null)
            {
                _shortcut.Parent.Remove(_shortcut);
                if (_shortcut.Parent.Children.Count == 0)
                {
                    _shortcut.Parent.Parent.Remove(_shortcut.Parent);
                }
            }
        }

        /// <summary>
        /// Returns the first favourite category whose Id equals CategoryType cast to short.
        /// Otherwise it returns a new, unattached category with that Id, which ExecuteAction later
        /// inserts into the group.
        /// </summary>
        protected MenuCategory GetParentCategory()
        {
            MenuCategory category = null;

            foreach (MenuCategory temCategory in FavourtieGroup.Children)
                if (temCategory != null && temCategory.Id == (short)CategoryType)
                {
                    category = temCategory;
                    break;
                }

            if (category == null)
                category = new MenuCategory((short)CategoryType);

            return category;
        }


        /// <summary>
        /// _favourtieGroup is only assigned here, so the action must see a selection change to a
        /// Favourites SunSystems4MenuGroup before it can run.
        /// </summary>
        void node_SelectionChanged(object sender, EventArgs e)
        {
            if (_menu != null && _menu.SelectedMenuGroup != null &&
               _menu.SelectedMenuGroup.GroupType == GroupType.Favourites &&
                _menu.SelectedMenuGroup is SunSystems4MenuGroup)
            {
                _favourtieGroup = _menu.SelectedMenuGroup as SunSystems4MenuGroup;
                Enabled = true;
                return;
            }
            Enabled = false;
        }
    }
}
