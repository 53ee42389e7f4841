/*
 * Displays a read-only two-column list of the current session's context: operator, database,
 * printer, date, period, euro rate, ledger, version, serial number and registered usage. The
 * public constructor requires a controller and chains to the designer constructor, which builds
 * the list view. The rows are filled when the form loads, from the controller's current user and
 * database map and from the shared SunSystems4Settings values. Escape or F9 closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.Common;
using LansaRio.Common.Util.Error;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.GUI.Util;

namespace Dorveren.SunSystems.V4.UI
{
	public class ContextInformationForm : Form
	{
		SunSystems4Controller _controller;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView _listView;
		private System.Windows.Forms.ColumnHeader _propertyColumn;
		private System.Windows.Forms.ColumnHeader _valueColumn;

		public ContextInformationForm(SunSystems4Controller controller)
			: this()
		{
			ArgumentHelper.CheckNotNull("controller", controller);
			this._controller = controller;
		}

		/// <summary>
		/// Runs InitializeComponent before the public constructor stores the controller, so
		/// _listView exists by the time OnLoad fills it.
		/// </summary>
		private ContextInformationForm()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs args)
		{
			base.OnLoad(args);
			// The list is filled at load rather than in the constructor, so it reflects the
			// settings as they are when the form is shown.
			InitialiseList();
		}

		private void InitialiseList()
		{
			this.CenterToParent();

			// Clearing first means a repeated call rebuilds the rows instead of appending
			// duplicates.
			this._listView.Items.Clear();
			// With no SunSystems instance the list stays empty. Otherwise every row below is added
			// even when its setting is unset, with an empty value, so the row order never changes.
			if (this._controller.SunSystemsInstance != null)
			{
				string name;
				string value;

				name = Messages.ContextInformationForm_OperatorId;
				value = "";
				if (this._controller.CurrentUser != null)
				{
					value = this._controller.CurrentUser.OperatorCode;
				}
				AddItem(name, value);

				name = Messages.ContextInformationForm_OperatorName;
				value = "";
				if (this._controller.CurrentUser != null)
				{
					value = this._controller.CurrentUser.FullName;
				}
				AddItem(name, value);

				name = Messages.ContextInformationForm_DatabaseCode;
				value = "";
				if (SunSystems4Settings.DATABASE_CODE.ValueObject != null)
				{
					value = SunSystems4Settings.DATABASE_CODE.ValueString;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_DataBaseName;
				// The description is read only when the code is set and the controller's Databases
				// map holds it; otherwise the value stays empty rather than the indexer throwing.
				if (SunSystems4Settings.DATABASE_CODE.ValueObject != null &&
					this._controller.Databases.ContainsKey(SunSystems4Settings.DATABASE_CODE.ValueString))
				{
					value = this._controller.Databases[SunSystems4Settings.DATABASE_CODE.ValueString].Description;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_PrinterCode;
				if (SunSystems4Settings.PRINTER_CODE.ValueObject != null)
				{
					value = SunSystems4Settings.PRINTER_CODE.ValueString;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_PrinterName;
				if (SunSystems4Settings.PRINTER_NAME.ValueObject != null)
				{
					value = SunSystems4Settings.PRINTER_NAME.ValueString;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_Date;
				if (SunSystems4Settings.CURRENT_DATE.ValueObject != null)
				{
					value = SunSystems4Settings.CURRENT_DATE.ValueString;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_CurrentPeriod;
				if (SunSystems4Settings.SYSTEM_PERIOD.ValueObject != null)
				{
					value = SunSystems4Settings.SYSTEM_PERIOD.ValueString;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_BaseEuroRate;
				if (SunSystems4Settings.EUR_RATE.ValueObject != null)
				{
					value = SunSystems4Settings.EUR_RATE.ValueString;
				}
				AddItem(name, value);

				// The ledger row puts its text in the name column with an empty value. For system
				// code "SB" both cells are empty. Without a ledger name it falls back to message
				// SS/0580.
				value = "";
				string systemCode = "";
				if (SunSystems4Settings.SYSTEM_ID.ValueObject != null)
				{
					systemCode = Sun4SystemCodeMapper.GetSystemCodeByBackendModule(SunSystems4Settings.SYSTEM_ID.ValueString);
				}
				if (systemCode == "SB")
				{
					name = "";
				}
				else if (string.IsNullOrEmpty(SunSystems4Settings.LEDGER_NAME.ValueString))
				{
					name = this._controller.SunSystemsInstance.GetMessage("SS", "0580"); // Application/ Programme Ledger
				}
				else
				{
					name = SunSystems4Settings.LEDGER_NAME.ValueString;
				}
				AddItem(name, "");

				value = "";
				name = Messages.ContextInformationForm_Version;
				if (SunSystems4Settings.VERSION.ValueObject != null)
				{
					value = SunSystems4Settings.VERSION.ValueString;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_SerialNumber;
				if (SunSystems4Settings.SERIAL_NUMBER.ValueObject != null)
				{
					value = SunSystems4Settings.SERIAL_NUMBER.ValueString;
				}
				AddItem(name, value);

				value = "";
				name = Messages.ContextInformationForm_RegisteredUsage;
				if (SunSystems4Settings.REGISTERED_USAGE.ValueObject != null)
				{
					value = SunSystems4Settings.REGISTERED_USAGE.ValueString;
				}
				AddItem(name, value);

			}
		}

		private void AddItem(string name, string value)
		{
			// The first array element becomes the item text in the property column, and the second
			// becomes the subitem in the value column.
			string[] arr = new string[] { name, value };
			ListViewItem item = new ListViewItem(arr);
			this._listView.Items.Add(item);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// ProcessCmdKey sees the key before the focused list view does. Returning true marks
			// Escape or F9 as handled after closing; every other key goes to the base handling.
			if (keyData == Keys.Escape || keyData == Keys.F9)
			{
				base.Close();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContextInformationForm));
			this._listView = new System.Windows.Forms.ListView();
			this._propertyColumn = new System.Windows.Forms.ColumnHeader();
			this._valueColumn = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// _listView
			// 
			this._listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._propertyColumn,
            this._valueColumn});
			resources.ApplyResources(this._listView, "_listView");
			this._listView.GridLines = true;
			this._listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._listView.Name = "_listView";
			this._listView.UseCompatibleStateImageBehavior = false;
			this._listView.View = System.Windows.Forms.View.Details;
			// 
			// _propertyColumn
			// 
			resources.ApplyResources(this._propertyColumn, "_propertyColumn");
			// 
			// _valueColumn
			// 
			resources.ApplyResources(this._valueColumn, "_valueColumn");
			// 
			// ContextInformationForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._listView);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ContextInformationForm";
			this.ShowIcon = false;
			this.ResumeLayout(false);

		}
	}
}
