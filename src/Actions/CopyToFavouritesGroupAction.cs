/*
 * Copies the menu items selected in a Standard group into the Favourites group. The selection
 * handler enables the action only when every selected item is a MenuItem, and it caches that
 * selection. PreActionExecution locates the Favourites group. ExecuteAction rebuilds the group
 * from clones of its current categories, adds clones of the selected functions that are not
 * already present, and resets the group with the sorted categories.
 */
using System;
using System.Collections.Generic;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Actions;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Actions
{
    public class CopyToFavouritesGroupAction : NodeBasedAction<MenuPanelNode>
    {
        private readonly SunSystems4Controller _controller;
        private SunSystems4MenuGroup _favourtieGroup;
        /// <summary>
        /// Selection captured by the last qualifying selection change; ExecuteAction copies from
        /// this array.
        /// </summary>
        private ISelectable[] _targets;
        private readonly Dorveren.SunSystems.App.Model.Menu _menu;
        public CopyToFavouritesGroupAction(MenuPanelNode node, SunSystems4Controller controller)
            : base(node)
        {
            ArgumentHelper.CheckNotNull("controller", controller);

            Enabled = false;
            _menu = node.Menu;
            _controller = controller;

            node.SelectionChanged += node_SelectionChanged;
        }

        protected override bool PreActionExecution()
        {
            // Takes the first group that is both a SunSystems4MenuGroup and of type Favourites;
            // returning false cancels the action when there is none.
            foreach (MenuGroup group in _menu.GetMenuGroups())
            {
                if (group is SunSystems4MenuGroup && group.GroupType == GroupType.Favourites)
                {
                    _favourtieGroup = group as SunSystems4MenuGroup;
                    break;
                }
            }

            if (_favourtieGroup == null)
                return false;

            return true;
        }

        protected override void ExecuteAction()
        {
            // Every existing favourite category is cloned and filled with clones of its items, so
            // the group is reset with new objects rather than its current children.
            SortedDictionary<int, MenuCategory> categories = new SortedDictionary<int,MenuCategory>();
            List<string> existingFunctionUniqueId = new List<string>();

            MenuCategory myCategory;
            foreach (MenuCategory category in _favourtieGroup.Children)
            {
                myCategory = category.Clone();
                categories[myCategory.Id] = myCategory;
                
                foreach (SunSystems4MenuItem function in category.Children)
                {
                   myCategory.Add(function.Clone());
                   // A function is identified by SystemCode followed by Code, for example "GL" and
                   // "01" give "GL01"; this key decides what counts as a duplicate.
                   existingFunctionUniqueId.Add(function.SystemCode + function.Code); 
                }
            }

            SunSystems4MenuItem copyFunction; MenuCategory category1;SunSystems4MenuItem newFunction;
            foreach (ISelectable target in _targets)
            {
                copyFunction = target as SunSystems4MenuItem;
                // Selected items that are not SunSystems4MenuItem, or whose key is already
                // present, are skipped. Because each added key is recorded, selecting the same
                // function twice copies it once.
                if (copyFunction != null && existingFunctionUniqueId.Contains(copyFunction.SystemCode + copyFunction.Code) == false)
                {
                    category1 = null;
                    // A function whose source category has no favourite counterpart gets a clone
                    // of that category, keyed by the same Id.
                    if (categories.TryGetValue(copyFunction.Parent.Id, out category1) == false)
                    {
                        category1 = copyFunction.Parent.Clone();
                        categories[category1.Id] = category1;
                    }
                    
                    newFunction = copyFunction.Clone();
                    category1.Add(copyFunction.Clone());
                    existingFunctionUniqueId.Add(newFunction.SystemCode + newFunction.Code);
                }
            }

            List<MenuCategory> newCategories = new List<MenuCategory>(categories.Values);
            // The dictionary is already ordered by Id, but the final order comes from
            // MenuCategory.Compare.
            newCategories.Sort(MenuCategory.Compare);
            _favourtieGroup.Reset(newCategories);
        }

        void node_SelectionChanged(object sender, EventArgs e)
        {
            // Enabled only when a Standard group is selected and the selection is non-empty with
            // every item a MenuItem. In all other cases the action is disabled and _targets keeps
            // its previous value.
            if (_menu != null && _menu.SelectedMenuGroup != null &&
               _menu.SelectedMenuGroup.GroupType == GroupType.Standard)
            {
                ISelectable[] items = Node.SelectedItems;
                if(items != null && items.Length > 0)
                {
                    bool allPassed = true;
                    foreach (ISelectable item in items)
                    {
                        if(item is MenuItem == false)
                        {
                            allPassed = false;
                            break;
                        }
                    }

                    if(allPassed)
                    {
                        Enabled = true;
                        _targets = items;
                        return;
                    }

                }
            }
            Enabled = false;
        }
    }
}
