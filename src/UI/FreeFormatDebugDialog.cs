/*
 * Shows the macro line being debugged in a top-most form, lets the user edit it, and hands the
 * edited text and a continue-or-stop choice back to the MacroManager. OnLoad fills the text box
 * with the filtered current line, and fills the labels with the macro name and a six-digit line
 * number. OnKeyDown turns Return, F7 and Escape into the two flags and closes the form.
 * OnFormClosing then writes the flags and the text into the active macro. Every handler
 * dereferences _macroManager, so the form must be built through the constructor that takes one.
 */
using System.Windows.Forms;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.UI
{
	/// <summary>
	/// Summary description for FreeFormatDebugDialog.
	/// </summary>
	public class FreeFormatDebugDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FreeFormatDebugDialog"/> class.
		/// </summary>
		public FreeFormatDebugDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FreeFormatDebugDialog"/> class.
		/// </summary>
		/// <param name="macroManager">MacroManager.</param>
		public FreeFormatDebugDialog(MacroManager macroManager) : this()
		{
			ArgumentHelper.CheckNotNull("macroManager", macroManager);

			this._macroManager = macroManager;
		}

		/// <summary>
		/// onformclosing.
		/// </summary>
		/// <param name="sender">source.</param>
		/// <param name="e">eventData.</param>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Only Return sets _needDebugging, so closing with F7, Escape or the window's close
			// box switches debugging off.
			_macroManager.ActiveMacro.IsDebugging = this._needDebugging;

			// Return and F7 set _needRunning; any other way of closing ends the macro run.
			if (!this._needRunning)
			{
				_macroManager.EndRunning();
			}

			// The text is written again here, so the edited value reaches the macro on every close
			// path, Escape included.
			_macroManager.ActiveMacro.DebugLineValue = _fieldValueTextBox.Text;
		}

		/// <summary>onload.</summary>
		/// <param name="sender">source.</param>
		/// <param name="e">eventData.</param>
		private void OnLoad(object sender, System.EventArgs e)
		{
			_fieldValueTextBox.Text = this._macroManager.FilterCommand(_macroManager.ActiveMacro.CurrentLine);

			string macroName = string.Format(Messages.FreeFormatDebugDialog_MacroNameFormat, _macroManager.ActiveMacro.Name);

			this._marcoNameLabel.Text = macroName;

			// LineIndex is zero-based; for example, index 4 is shown as "000005".
			string fieldNumber = string.Format("{0:000000}", (_macroManager.ActiveMacro.LineIndex + 1));

			this._fieldNumberLabel.Text = fieldNumber;

			this._macroManager.UserWaitCursor = false;
		}

		/// <summary>onkeydown.</summary>
		/// <param name="sender">source.</param>
		/// <param name="e">eventData.</param>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is true, so the form gets Return and F7 even while the text box has
			// focus.
			if (e.KeyData == System.Windows.Forms.Keys.Return)
			{
				_needDebugging = true;

				_needRunning = true;

				_macroManager.ActiveMacro.DebugLineValue = _fieldValueTextBox.Text;

				this.Close();
			}
			else if (e.KeyData == System.Windows.Forms.Keys.F7)
			{
				// F7 keeps the run going without debugging and sets IsZoom on the macro.
				_needRunning = true;

				_macroManager.ActiveMacro.DebugLineValue = _fieldValueTextBox.Text;

				_macroManager.ActiveMacro.IsZoom = true;

				this.Close();
			}
			else if (e.KeyData == System.Windows.Forms.Keys.Escape)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeFormatDebugDialog));
			this._marcoNameLabel = new System.Windows.Forms.Label();
			this._keyLabel = new System.Windows.Forms.Label();
			this._fieldNumberLabel = new System.Windows.Forms.Label();
			this._fieldValueTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _marcoNameLabel
			// 
			resources.ApplyResources(this._marcoNameLabel, "_marcoNameLabel");
			this._marcoNameLabel.Name = "_marcoNameLabel";
			// 
			// _keyLabel
			// 
			resources.ApplyResources(this._keyLabel, "_keyLabel");
			this._keyLabel.Name = "_keyLabel";
			// 
			// _fieldNumberLabel
			// 
			resources.ApplyResources(this._fieldNumberLabel, "_fieldNumberLabel");
			this._fieldNumberLabel.Name = "_fieldNumberLabel";
			// 
			// _fieldValueTextBox
			// 
			resources.ApplyResources(this._fieldValueTextBox, "_fieldValueTextBox");
			this._fieldValueTextBox.Name = "_fieldValueTextBox";
			// 
			// FreeFormatDebugDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._fieldValueTextBox);
			this.Controls.Add(this._fieldNumberLabel);
			this.Controls.Add(this._keyLabel);
			this.Controls.Add(this._marcoNameLabel);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FreeFormatDebugDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.OnLoad);
			this.FormClosing +=new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.KeyDown +=new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}


		#region fields

		private MacroManager _macroManager;

		private bool _needDebugging;

		private bool _needRunning;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label _marcoNameLabel;
		private System.Windows.Forms.Label _keyLabel;
		private System.Windows.Forms.Label _fieldNumberLabel;
		private System.Windows.Forms.TextBox _fieldValueTextBox;

		#endregion
	}
}
