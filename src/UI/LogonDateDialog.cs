/*
 * Prompts for one date through a date entry control whose display and value cultures copy the
 * current cultures but use the caller's short date pattern and the separator from the settings.
 * The constructor seeds the control with a default date and keeps the controller. On load, the
 * controller's wait cursor is switched off and focus goes into the text box. SelectedDate reads
 * the entered value back as a string.
 */
using System;
using System.Windows.Forms;
using LansaRio.Common.GUI.Controls;
using Dorveren.SunSystems.V4.Model;
using System.Globalization;

namespace Dorveren.SunSystems.V4.UI
{
	/// <summary>
	/// Summary description for LogonDateDialog.
	/// </summary>
	public class LogonDateDialog : BaseModalDialog
	{
		#region Private fields

		private string _dateFormat;
		private SunSystems4Controller _controller;
		private System.ComponentModel.IContainer components = null;
		private DateEntryControl _dateEntryControl;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label _dateLabel;

		#endregion

		#region Constructors

		public LogonDateDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public LogonDateDialog(string dateFormat, string defaultDate, SunSystems4Controller controller): this()
		{
			_dateFormat = dateFormat;
			// set the cultures of the date entry control, using the format specified.
			System.Globalization.CultureInfo cutletureUI = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentUICulture.Name);
			cutletureUI.DateTimeFormat.ShortDatePattern = dateFormat;
			cutletureUI.DateTimeFormat.DateSeparator = SunSystems4Settings.DATE_SEPARATOR.ValueString;
			_dateEntryControl.DateUICultureInfo = cutletureUI;
			// The value culture is built the same way but from CurrentCulture, which can differ
			// from CurrentUICulture.
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);
			culture.DateTimeFormat.ShortDatePattern = dateFormat;
			culture.DateTimeFormat.DateSeparator = SunSystems4Settings.DATE_SEPARATOR.ValueString;
			_dateEntryControl.DateValueCultureInfo = culture;
			
			_dateEntryControl.Date = defaultDate;
			_controller = controller;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Returns the control's FieldValue string, not a parsed DateTime.
		/// </summary>
		public string SelectedDate
		{
			get
			{
				return _dateEntryControl.FieldValue;
			}
		}

		#endregion

		#region Event handlers
		
		private static readonly int WM_SHOWWINDOW = 0x00000018;

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Turns the shared wait cursor off so the user is not shown a busy state while the
			// dialog waits for input.
			_controller.SunSystemsInstance.UserWaitCursor = false;
			_dateEntryControl.InputTextBox.Focus();
		}

		/// <summary>
		/// WM_SHOWWINDOW (0x18) arrives when the window is shown or hidden; wParam is not checked,
		/// so either case activates the dialog before normal processing continues.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_SHOWWINDOW)
			{
				Activate();
			}
			base.WndProc (ref m);
		}

	 #endregion

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogonDateDialog));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._dateLabel = new System.Windows.Forms.Label();
			this._dateEntryControl = new DateEntryControl();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this._dateEntryControl, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this._dateLabel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// _dateLabel
			// 
			resources.ApplyResources(this._dateLabel, "_dateLabel");
			this._dateLabel.Name = "_dateLabel";
			// 
			// _dateEntryControl
			// 
			resources.ApplyResources(this._dateEntryControl, "_dateEntryControl");
			this._dateEntryControl.CalendarDate = new System.DateTime(2009, 11, 6, 0, 0, 0, 0);
			this._dateEntryControl.Date = "06/11/2009";
			this._dateEntryControl.DateType = DateType.Absolute;
			this._dateEntryControl.FieldValue = "06/11/2009";
			this._dateEntryControl.MinimumSize = new System.Drawing.Size(0, 20);
			this._dateEntryControl.Name = "_dateEntryControl";
			this._dateEntryControl.RelativeDateDelta = 0;
			// 
			// LogonDateDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = true;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LogonDateDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.OnLoad);
			this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private static DateTime DEMO_DATE = new DateTime(1991, 12, 31);

	}
}
