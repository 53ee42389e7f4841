/*
 * Shows a details dialog for whatever is selected in a menu panel: a group, a category or a menu
 * item. The constructor subscribes to the node's SelectionChanged event so that the Target field
 * follows the selection, and PostActionExecution clears it after each run. For a menu item, a
 * clone is edited in place of the original, and an accepted edit swaps the clone into the parent
 * category. ActionFailure reports the error and tries to put the original item back.
 */
using System;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Actions;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Actions
{
	public class ViewPropertyAction : NodeBasedAction<MenuPanelNode>
	{
		#region Private Variables

		private readonly SunSystems4Controller _controller;
		private SunSystems4MenuItem _oldItem;
		private SunSystems4MenuItem _updatedItem;
		private SunSystems4MenuGroup _favourtieGroup;
		private MenuCategory _category;
		private ISelectable _target;
		private readonly Dorveren.SunSystems.App.Model.Menu _menu;

		#endregion

		#region Constructors

		public ViewPropertyAction(MenuPanelNode node, SunSystems4Controller controller)
			: base(node)
		{
			ArgumentHelper.CheckNotNull("controller", controller);

			Enabled = true;
			_menu = node.Menu;
			_controller = controller;
			node.SelectionChanged += node_SelectionChanged;
		}

		#endregion

		#region Public Properties

		public ISelectable Target
		{
			get { return _target; }
			set { _target = value; }
		}

		#endregion

		#region Protected Methods

		protected override void ExecuteAction()
		{
			// A caller may set Target beforehand; otherwise the current selection (or, with none,
			// the selected group) is shown.
			if (_target == null)
			{
				node_SelectionChanged(this, EventArgs.Empty);
			}

			if (_target is MenuGroup)
			{
				var groupItemDetailForm = new GroupItemDetailForm((MenuGroup) _target);
				groupItemDetailForm.ShowDialog();
				return;
			}

			if (_target is MenuCategory)
			{
				var catForm = new CategoryItemDetailForm(_controller, (MenuCategory) _target);
				catForm.ShowDialog();
				return;
			}

			ViewMode viewMode = ViewMode.ReadOnly;

			var item = _target as SunSystems4MenuItem;

			if (item != null)
			{
				_oldItem = item;
				_updatedItem = _oldItem.Clone();
				_updatedItem.Function.MenuItemGuid = _oldItem.Function.MenuItemGuid;
				_updatedItem.Parent = _oldItem.Parent;

				// The item counts as a favourite only when its category's parent is a group of
				// type Favourites; any other item opens read-only.
				_favourtieGroup = item.Parent.Parent as SunSystems4MenuGroup;

				if (_favourtieGroup != null && _favourtieGroup.GroupType == GroupType.Favourites)
				{
					viewMode = ViewMode.MaintainFromFavourite;
				}

				_category = item.Parent;
			}


			var mpf = new MenuItemDetailForm(_controller, _updatedItem, viewMode);
			var result = mpf.ShowDialog();

			// The clone replaces the original only when the form was editable, closed with OK and
			// reports changes.
			if (
				!(viewMode == ViewMode.ReadOnly || mpf == null || result != System.Windows.Forms.DialogResult.OK || !mpf.IsDirty))
			{
				var items = new System.Collections.Generic.List<MenuItem>(_category.Children);

				// The clone takes the original's slot, so order is kept: with children [A, B, C]
				// and B edited, index 1 is found, B is removed and B' is inserted there, giving
				// [A, B', C].
				int index = items.IndexOf(_oldItem);
				items.Remove(_oldItem);
				items.Insert(index, _updatedItem);
				_category.Reset(items);
				// Clearing _oldItem stops ActionFailure from undoing a swap that has already
				// finished.
				_oldItem = null;
			}
		}

		protected override void PostActionExecution()
		{
			_target = null;
		}

		protected override void ActionFailure(Exception e)
		{
			ErrorDisplay.ShowError(e);

			if (_oldItem == null || _updatedItem == null)
				return;

			var items = new System.Collections.Generic.List<MenuItem>(_category.Children);

			// The original is restored only if the clone is still among the category's children.
			int index = items.IndexOf(_updatedItem);
			if (index < 0)
				return;
			items.Remove(_updatedItem);
			items.Insert(index, _oldItem);

			_category.Reset(items);
		}

		#endregion

		#region Private Methods

		private void node_SelectionChanged(object sender, EventArgs e)
		{
			var selectedItems = Node.SelectedItems;

			// When nothing is selected, the menu's selected group becomes the target.
			if (selectedItems == null || selectedItems.Length == 0)
			{
				_target = _menu.SelectedMenuGroup;
				return;
			}

			_target = selectedItems[0];
		}

		#endregion
	}
}
