/*
 * Copies existing functions from the other menu groups into the Favourites group. A selection
 * handler enables the action only while Favourites is the selected group. PreActionExecution
 * gathers every visible function from the non-favourite groups as candidates and snapshots the
 * group's current categories. ExecuteAction shows a picker, merges the picked functions into
 * copies of their categories while skipping ones already present, sorts everything, and resets the
 * group. ActionFailure shows the error and restores the snapshot.
 */
using System;
using System.Collections.Generic;
using Dorveren.SunSystems.App.Actions;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Actions
{
    public class AddFunctionAction : NodeBasedAction<MenuPanelNode>
    {
        private readonly SunSystems4Controller _controller;
        /// <summary>
        /// Set in PreActionExecution and then used by ExecuteAction and ActionFailure.
        /// </summary>
        private SunSystems4MenuGroup _favourtieGroup;
        private MenuItem[] _candidates;
        private MenuPanel _menuPanel;

        /// <summary>
        /// Snapshot of the favourite categories taken before any change; ActionFailure resets the
        /// group back to this list.
        /// </summary>
        private List<MenuCategory> _existingChildren;

        private readonly Dorveren.SunSystems.App.Model.Menu _menu;

        public AddFunctionAction(MenuPanelNode node, SunSystems4Controller controller)
            : base(node)
        {
            ArgumentHelper.CheckNotNull("controller", controller);

            // Stays disabled until a selection change shows that Favourites is the selected group.
            Enabled = false;
            _controller = controller;
            _menu = node.Menu;

            node.SelectionChanged += node_SelectionChanged;
        }

        void node_SelectionChanged(object sender, EventArgs e)
        {
            if (_menu != null && _menu.SelectedMenuGroup != null &&
               _menu.SelectedMenuGroup.GroupType == GroupType.Favourites)
            {
                Enabled = true;
                return;
            }
            Enabled = false;
        }

        /// <summary>
        /// Returning false cancels the action when there is no panel or when the selected group is
        /// not Favourites.
        /// </summary>
        protected override bool PreActionExecution()
        {
            _menuPanel = Node.MenuPanel;

            if (_menuPanel == null)
                return false;

            _existingChildren = new List<MenuCategory>();

            SunSystems4MenuGroup group = _menuPanel.Menu.SelectedMenuGroup as SunSystems4MenuGroup;
            if (group == null || group.GroupType != GroupType.Favourites)
                return false;

            _favourtieGroup = group;

            // The candidates come from the controller's current user menu, not from _menu.
            IList<MenuGroup> groups = _controller.GetCurrentUserMenu().GetMenuGroups();

            List<MenuItem> candidates = new List<MenuItem>();
            if (groups != null && groups.Count > 0)
            {
                foreach (MenuGroup temGroup in groups)
                {
                    if (temGroup.GroupType != GroupType.Favourites)
                    {
                        foreach (MenuCategory category in temGroup.Children)
                        {
                            foreach (MenuItem menuItem in category.Children)
                            {
                                SunSystems4MenuItem function = menuItem as SunSystems4MenuItem;
                                // Only SunSystems4MenuItem entries that are not hidden are
                                // offered, so items of other types never reach the picker.
                                if (function != null && function.IsHidden == false)
                                    candidates.Add(function);
                            }
                        }
                    }
                }
            }

            _candidates = candidates.ToArray();
            _existingChildren.AddRange(group.Children);

            return true;
        }

        protected override void ExecuteAction()
        {

            FunctionPickupForm form = new FunctionPickupForm(_controller, _candidates);
            System.Windows.Forms.DialogResult result = form.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                Dictionary<int, MenuCategory> categories = new Dictionary<int, MenuCategory>();
                // Holds the MenuItemGuid of every function already in Favourites and of each copy
                // added below; a picked function whose guid is already listed is skipped.
                List<Guid> existingFunctionIDs = new List<Guid>();

                MenuCategory myCategory;   
              
                foreach (MenuCategory category in _favourtieGroup.Children)
                {
                    myCategory = category.Clone();

                    foreach (SunSystems4MenuItem function in category.Children)
                    {
                        myCategory.Add(function.Clone());
                        existingFunctionIDs.Add(function.Function.MenuItemGuid);
                    }
                    // Keyed by category Id, so a picked function whose parent category already
                    // exists in Favourites joins that category instead of creating a second one.
                    categories[category.Id] = category;
                }

                MenuItem[] functions = form.GetSelectedFunctions();
                if (functions != null && functions.Length > 0)
                {
                    List<MenuItem> newFunctions = new List<MenuItem>();
                    // Model events are suspended while categories are rebuilt and reset, and are
                    // enabled again after the group reset.
                    _favourtieGroup.MenuModel.DisableEvents();
                    foreach (MenuItem item in functions)
                    {
                        SunSystems4MenuItem function = (SunSystems4MenuItem)item;
                        SunSystems4MenuItem copyFunction = function.Clone();
                        // Example: picking two new functions from category 5, which is not yet a
                        // favourite, creates one clone of category 5 holding both. Picking a
                        // function whose guid is already present adds nothing.
                        if (copyFunction != null && existingFunctionIDs.Contains(copyFunction.Function.MenuItemGuid) == false)
                        {
                            existingFunctionIDs.Add(copyFunction.Function.MenuItemGuid);
                            int catID = function.Parent.Id;
                            MenuCategory category;
                            if (categories.TryGetValue(catID, out category) == false)
                            {
                                MenuCategory copyCategory = function.Parent.Clone();
                                categories[catID] = copyCategory;
                                category = copyCategory;
                            }
                            category.Add(copyFunction);
                            newFunctions.Add(copyFunction);
                        }
                    }

                    List<MenuCategory> newCategories = new List<MenuCategory>(categories.Values);
                    // Categories are ordered with MenuCategory.Compare, and each category's items
                    // are ordered by name before being reset.
                    newCategories.Sort(MenuCategory.Compare);
                    foreach (MenuCategory category in newCategories)
                    {
                        List<MenuItem> children = new List<MenuItem>(category.Children);
                        children.Sort(MenuItemComparison);
                        category.Reset(children);
                    }

                    _favourtieGroup.Reset(newCategories);
                    _favourtieGroup.MenuModel.EnableEvents();

                    // The panel is first called with null and true, then once per newly added copy
                    // with false.
                    _menuPanel.SelectMenuItem(null, true);
                    foreach (MenuItem newFunction in newFunctions)
                        _menuPanel.SelectMenuItem(newFunction, false);
                }
            }
        }

        /// <summary>
        /// Orders items by Name with a culture-sensitive string.Compare; a null name sorts before
        /// any non-null name.
        /// </summary>
        private int MenuItemComparison(MenuItem x, MenuItem y)
        {
            return string.Compare(x.Name, y.Name);
        }
        protected override void ActionFailure(Exception e)
        {
            ErrorDisplay.ShowError(e);
            // Puts back the category list captured in PreActionExecution.
            _favourtieGroup.Reset(_existingChildren);
        }
    }
}
