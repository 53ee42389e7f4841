using System;
using System.ComponentModel;
using System.Windows.Forms;
using LansaRio.Common.Util.Error;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.App.Model;
using LansaRio.Common.GUI.Controls;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.V4.UI
{
	/// <summary>
	/// Summary description for FunctionPickupForm.
	/// </summary>
	public class FunctionPickupForm : BaseModalDialog
	{
		private static readonly string s_help_topic = "Adding_Functions_to_Your_Favorites_Menu_Tab.htm";

		#region fields
		private SunSystems4Controller _sunSystems4Controller;
		private readonly MenuItem[] _allMenuItems;
		private System.ComponentModel.IContainer components;
		private FunctionPickupControl functionPickupControl1;
		#endregion

		#region public methods

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FunctionPickupForm"/> class.
		/// </summary>
		/// <param name="v4Controller">The v4 controller.</param>
		/// <param name="allMenuItems">All menu items.</param>
		public FunctionPickupForm(SunSystems4Controller v4Controller, MenuItem[] allMenuItems)
			: this()
		{
			// The parameterless constructor is private and only calls InitializeComponent, so this
			// overload is the only way to supply the data.
			ArgumentHelper.CheckNotNull("v4Controller", v4Controller);
			ArgumentHelper.CheckNotNull("allMenuItems", allMenuItems);
			this._sunSystems4Controller = v4Controller;
			this._allMenuItems = allMenuItems;
			// Each selection change re-evaluates the OK button.
			this.functionPickupControl1.MenuItemSelected += functionPickupControl1_MenuItemSelected;
		}

		#endregion

		#region protected Methods
		
		/// <summary>
		/// Initializes a new instance of the <see cref="T:FunctionPickupForm"></see>
		/// </summary>
		private FunctionPickupForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// Gets the selected functions.
		/// </summary>
		/// <returns></returns>
		public MenuItem[] GetSelectedFunctions()
		{
			// Each call returns a new array of the rows selected at that moment.
			return this.functionPickupControl1.SelectedMenuItems;
		}

		/// <summary>
		/// Raises the <see cref="E:Load"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The list is filled on load rather than in the constructor. This fill raises
			// MenuItemSelected with nothing selected.
			this.functionPickupControl1.Initialize(_sunSystems4Controller, _allMenuItems);
			// Called after Initialize so OK always starts disabled, whatever the fill raised.
			EnableOKButton(false);
		}

		private void functionPickupControl1_MenuItemSelected(object sender, EventArgs e)
		{
			MenuItem[] mItems = this.functionPickupControl1.SelectedMenuItems;
			// OK is enabled only while at least one menu item is selected.
			bool enableOkButton = mItems != null && mItems.Length > 0;

			EnableOKButton(enableOkButton);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form"></see> and optionally releases the managed resources.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionPickupForm));
			this.functionPickupControl1 = new Dorveren.SunSystems.V4.UI.FunctionPickupControl();
			this.SuspendLayout();
			// 
			// functionPickupControl1
			// 
			resources.ApplyResources(this.functionPickupControl1, "functionPickupControl1");
			this.functionPickupControl1.MinimumSize = new System.Drawing.Size(510, 100);
			this.functionPickupControl1.Name = "functionPickupControl1";
			// 
			// FunctionPickupForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = true;
			this.Controls.Add(this.functionPickupControl1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FunctionPickupForm";
			this.ShowIcon = false;
			this.Controls.SetChildIndex(this.functionPickupControl1, 0);
			this.ResumeLayout(false);
		}
	}
}
