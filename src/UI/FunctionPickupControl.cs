/*
 * Lists menu items of five icon types in a sortable list, filtered by a type combo box and a
 * case-insensitive text search, and reports selection changes through MenuItemSelected. Initialize
 * must run first. It keeps only the SunSystems4MenuItem entries whose type is allowed, then fills
 * the combo with an "any" entry followed by one localized entry per type. Setting SelectedIndex to
 * 0 fires the first ResetFunctionList. ResetFunctionList rebuilds the list from _allMenuItems on
 * every filter change or search, then raises MenuItemSelected. SelectedMenuItems reads the menu
 * items back from each row's Tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.Menu.Model;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.Util.I18N;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.V4.UI
{
	/// <summary>
	/// Summary description for FunctionPickupControl.
	/// </summary>
	public class FunctionPickupControl : UserControl
	{
		/// <summary>
		/// Pairs an icon type with its display text; ToString supplies the text the combo box
		/// shows.
		/// </summary>
		private class FilterTypeItem
		{
			public FilterTypeItem(MenuIconType tag, string text)
			{
				this._tag = tag;
				this._text = text;
			}

			public MenuIconType Tag
			{
				get { return _tag; }
			}

			#region overrides
			/// <summary>
			/// Retrieves a custom text representation of this instance of the <see cref="T:System.Object"></see> class.
			/// </summary>
			/// <returns>
			/// A <see cref="T:System.String"></see> that represents the control.
			/// </returns>
			public override string ToString()
			{
				return this._text;
			}

			#endregion

			MenuIconType _tag;
			string _text;
		}

		/// <summary>
		/// A SortableListView despite its name; InitializeSort runs the column-click handling for
		/// the first column as if its header were clicked.
		/// </summary>
		private class FilterTypesComboBox : SortableListView
		{
			public FilterTypesComboBox()
			{
			}

			public void InitializeSort()
			{
				this.OnColumnClick(new ColumnClickEventArgs(0));
			}
		}

		/// <summary>
		/// Backing delegate for the custom event accessors; it is null while nothing is subscribed.
		/// </summary>
		private EventHandler _menuItemSelected;

		#region fields
		private List<FilterTypeItem> _filterTypeItems;
		private SunSystems4Controller _sunSystems4Controller;
		private Locale _preferredLocale;
		private Locale _defaultLocale;
		/// <summary>
		/// Filtered subset built by Initialize and null until then; ResetFunctionList iterates it,
		/// so it relies on Initialize having run.
		/// </summary>
		private MenuItem[] _allMenuItems;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label _searchLabel;
		private System.Windows.Forms.Label _typeLabel;
		private System.Windows.Forms.TextBox _searchTbx;
		private System.Windows.Forms.ComboBox _filterTypeComboBox;
		private System.Windows.Forms.Button _buttonSearch;
		private FilterTypesComboBox _functionsList;
		private System.Windows.Forms.ColumnHeader nameCol;
		private System.Windows.Forms.ColumnHeader codeCol;
		private System.Windows.Forms.ColumnHeader typeCol;
		private System.Windows.Forms.ColumnHeader catCol;
		private System.Windows.Forms.ColumnHeader appTypeCol;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FunctionPickupControl"></see>
		/// </summary>
		public FunctionPickupControl()
		{
			// This call is required by the designer.
			InitializeComponent();

			this._filterTypeComboBox.SelectedIndexChanged += new System.EventHandler(this._filterTypeComboBox_SelectedIndexChanged);
			this._functionsList.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			_searchTbx.GotFocus += _searchTbx_GotFocus;
			_searchTbx.LostFocus += _searchTbx_LostFocus;

            this._functionsList.InitializeSort();
		}

		/// <summary>SelectionChanged.</summary>
		public event EventHandler MenuItemSelected
		{
			// Combining with a null delegate yields just the added handler, and removing the last
			// handler sets the field back to null.
			add { _menuItemSelected = (EventHandler)Delegate.Combine(_menuItemSelected, value); }
			remove { _menuItemSelected = (EventHandler)Delegate.Remove(_menuItemSelected, value); }
		}

		/// <summary>
		/// Gets the selected menu items.
		/// </summary>
		/// <value>The selected menu items.</value>
		public MenuItem[] SelectedMenuItems
		{
			get
			{
				List<MenuItem> items = new List<MenuItem>();
				// Rows whose Tag is not a MenuItem are skipped; the order follows the list's
				// selection order.
				foreach (ListViewItem item in _functionsList.SelectedItems)
				{
					MenuItem menuItem = item.Tag as MenuItem;
					
					if (menuItem != null)
					{
						items.Add(menuItem);
					}
				}
				return items.ToArray();
			}
		}

		/// <summary>
		/// Initializes the specified v4 controller.
		/// </summary>
		/// <param name="v4Controller">The v4 controller.</param>
		/// <param name="allMenuItems">All menu items.</param>
		public void Initialize(SunSystems4Controller v4Controller, MenuItem[] allMenuItems)
		{
			List<MenuItem> fMenuItems = new List<MenuItem>();
			// Used as a set: each allowed type maps to its own boxed value, so a lookup returns
			// null only for types outside s_allowedTypes.
			Hashtable ht = new Hashtable();
			
			foreach (var iconType in s_allowedTypes)
			{
				ht[iconType] = iconType;
			}

			foreach (MenuItem mItem in allMenuItems)
			{
				// Items that are not SunSystems4MenuItem are dropped here and never listed.
				SunSystems4MenuItem mItem4 = mItem as SunSystems4MenuItem;
				
				if (mItem4 != null)
				{
					MenuIconType iconType = mItem4.IconType;

					if (ht[iconType] != null)
					{
						fMenuItems.Add(mItem);
					}
				}
			}

			this._allMenuItems = fMenuItems.ToArray();

			this._sunSystems4Controller = v4Controller;
			this._preferredLocale = v4Controller.UserPreferredLocale;
			this._defaultLocale = v4Controller.DefaultLocale;

			this._filterTypeItems = new List<FilterTypeItem>();
			foreach (var t in s_allowedTypes)
			{
				string text = 
					NamespaceResources.GetText(typeof(MenuIconType), t.ToString(), t.ToString().ToUpper());
				FilterTypeItem iItem = new FilterTypeItem(t, text);

				this._filterTypeItems.Add(iItem);
			}

			this._filterTypeComboBox.Items.Clear();
			// The "any" entry is a plain string, so in ResetFunctionList the cast to
			// FilterTypeItem gives null and no type filter applies.
			this._filterTypeComboBox.Items.Add(s_menuIconTypeAll);
			this._filterTypeComboBox.Items.AddRange(this._filterTypeItems.ToArray());
			// The index is -1 after Items.Clear, so setting it to 0 raises SelectedIndexChanged
			// and fills the list.
			this._filterTypeComboBox.SelectedIndex = 0;

			this._functionsList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
		}

		/// <summary>
		/// Raises the <see cref="E:MenuItemSelected"/> event.
		/// </summary>
		protected void OnMenuItemSelected()
		{
			// Copied to a local first so that a handler removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler handler = _menuItemSelected;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Creates the list view item.
		/// </summary>
		/// <param name="mItem">The m item.</param>
		/// <param name="text">The text.</param>
		/// <returns></returns>
		private ListViewItem CreateListViewItem(SunSystems4MenuItem mItem, string text)
		{
			ListViewItem lItem = new ListViewItem();
			lItem.Text = text;
			string code = mItem.Code;

			// The system code is prefixed when present; for example, SystemCode "AB" and Code
			// "123" give "AB 123".
			if (!string.IsNullOrEmpty(mItem.SystemCode))
			{
				code = string.Format("{0} {1}", mItem.SystemCode, mItem.Code);
			}

			string type = NamespaceResources.GetText(typeof(MenuIconType),
				mItem.IconType.ToString(), mItem.IconType.ToString().ToUpper());

			// Needs both Parent and Parent.Parent to be set; the application column falls back to
			// SysName when the grandparent's Name is empty.
			string category = mItem.Parent.Name;
			string application = 
				string.IsNullOrEmpty(mItem.Parent.Parent.Name) ? 
				mItem.Parent.Parent.SysName : mItem.Parent.Parent.Name;
			// The order of the sub-items matches the code, type, category and application columns
			// that follow the name column.
			lItem.SubItems.AddRange(new string[] { code, type, category, application });
			lItem.Tag = mItem;

			return lItem;
		}

		private readonly string s_menuIconTypeAll = NamespaceResources.GetText(
			typeof(FunctionPickupControl), "menu_icon_type_all", "ANY");

		private void textBox1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Pressing Return in the search box runs the same search as clicking the button.
			if (e.KeyData == Keys.Return)
			{
				this._buttonSearch.PerformClick();
			}
		}

		private void _filterTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ResetFunctionList();
		}

		void _searchTbx_LostFocus(object sender, EventArgs e)
		{
			_searchTbx.DeselectAll();
		}

		void _searchTbx_GotFocus(object sender, EventArgs e)
		{
			_searchTbx.SelectAll();
		}
		
        private void _buttonSearch_Click(object sender, EventArgs e)
		{
			this._buttonSearch.Focus();
            // The button is disabled while the list is rebuilt. Focus then returns to the search
            // box, whose GotFocus handler selects all its text, so the next keystrokes replace the
            // old search.
            this._buttonSearch.Enabled = false;
            ResetFunctionList();
            this._buttonSearch.Enabled = true;
            _searchTbx.Focus();
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnMenuItemSelected();
		}

		private void ResetFunctionList()
		{
			FilterTypeItem fType = this._filterTypeComboBox.SelectedItem as FilterTypeItem;
			// Both sides are lowercased with the invariant culture; for example, "led" matches
			// "General Ledger". An empty search keeps every item of the chosen type.
			string sText = this._searchTbx.Text.ToLower(
				CultureInfo.InvariantCulture);

			// Clearing the list drops the current selection, so MenuItemSelected is raised at the
			// end to let listeners see the new, empty selection.
			this._functionsList.Items.Clear();
			foreach (MenuItem mItem in this._allMenuItems)
			{
				SunSystems4MenuItem mItem4 = mItem as SunSystems4MenuItem;
				
				if (mItem4 != null)
				{
					if (fType == null || (mItem4.IconType == fType.Tag))
					{
						string text = mItem4.GetDisplayName();
						
						if (string.IsNullOrEmpty(sText) ||
							(text.ToLower(CultureInfo.InvariantCulture).Contains(sText)))
						{
							this._functionsList.Items.Add(CreateListViewItem(mItem4, text));
						}
					}
				}
			}

			OnMenuItemSelected();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"></see> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null) 
					this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionPickupControl));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._searchLabel = new System.Windows.Forms.Label();
			this._typeLabel = new System.Windows.Forms.Label();
			this._searchTbx = new System.Windows.Forms.TextBox();
			this._filterTypeComboBox = new System.Windows.Forms.ComboBox();
			this._buttonSearch = new System.Windows.Forms.Button();
			this._functionsList = new FilterTypesComboBox();
			this.nameCol = new System.Windows.Forms.ColumnHeader();
			this.codeCol = new System.Windows.Forms.ColumnHeader();
			this.typeCol = new System.Windows.Forms.ColumnHeader();
			this.catCol = new System.Windows.Forms.ColumnHeader();
			this.appTypeCol = new System.Windows.Forms.ColumnHeader();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this._searchLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this._typeLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this._searchTbx, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this._filterTypeComboBox, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this._buttonSearch, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this._functionsList, 0, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// _searchLabel
			// 
			resources.ApplyResources(this._searchLabel, "_searchLabel");
			this._searchLabel.Name = "_searchLabel";
			// 
			// _typeLabel
			// 
			resources.ApplyResources(this._typeLabel, "_typeLabel");
			this._typeLabel.Name = "_typeLabel";
			// 
			// _searchTbx
			// 
			resources.ApplyResources(this._searchTbx, "_searchTbx");
			this._searchTbx.Name = "_searchTbx";
			this._searchTbx.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBox1_PreviewKeyDown);
			// 
			// _filterTypeComboBox
			// 
			resources.ApplyResources(this._filterTypeComboBox, "_filterTypeComboBox");
			this._filterTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._filterTypeComboBox.FormattingEnabled = true;
			this._filterTypeComboBox.Name = "_filterTypeComboBox";
			// 
			// _buttonSearch
			// 
			resources.ApplyResources(this._buttonSearch, "_buttonSearch");
			this._buttonSearch.Name = "_buttonSearch";
			this._buttonSearch.Click += new System.EventHandler(this._buttonSearch_Click);
			// 
			// _functionsList
			// 
			this._functionsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._functionsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.nameCol,
				this.codeCol,
				this.typeCol,
				this.catCol,
				this.appTypeCol});
			this.tableLayoutPanel1.SetColumnSpan(this._functionsList, 3);
			resources.ApplyResources(this._functionsList, "_functionsList");
			this._functionsList.FullRowSelect = true;
			this._functionsList.HideSelection = false;
			this._functionsList.Name = "_functionsList";
			this._functionsList.UseCompatibleStateImageBehavior = false;
			this._functionsList.View = System.Windows.Forms.View.Details;
			// 
			// nameCol
			// 
			resources.ApplyResources(this.nameCol, "nameCol");
			// 
			// codeCol
			// 
			resources.ApplyResources(this.codeCol, "codeCol");
			// 
			// typeCol
			// 
			resources.ApplyResources(this.typeCol, "typeCol");
			// 
			// catCol
			// 
			resources.ApplyResources(this.catCol, "catCol");
			// 
			// appTypeCol
			// 
			resources.ApplyResources(this.appTypeCol, "appTypeCol");
			// 
			// FunctionPickupControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "FunctionPickupControl";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The order here sets the order of the type entries in the combo box after the "any"
		/// entry.
		/// </summary>
		private static readonly MenuIconType[] s_allowedTypes = new MenuIconType[] 
		{
			MenuIconType.Function,
			MenuIconType.Panel,
			MenuIconType.Macro,
			MenuIconType.Report,
			MenuIconType.Browser
		};
	}
}
