/*
 * Edits a menu item whose icon type is ApplicationBar. A base menu-item property control supplies
 * the load, status, validation and save steps, and this class overrides each one, always calling
 * the base version first. The overrides add an executable path, command-line arguments and a
 * working directory, all held on the item's Function. FillContents copies those three values into
 * text boxes and SaveContents writes them back. SetControlsStatus sets read-only state and shows
 * the system-language fields and the image combo only in designer mode, while PerformValidation
 * adds required-field and duplicate-code checks to the base errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dorveren.SunSystems.App.Model;
using LansaRio.Common.GUI;
using LansaRio.Common.GUI.FormValidation;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.App;
using LansaRio.Common.Util.Error;
using Dorveren.SunSystems.V4.Properties;

namespace Dorveren.SunSystems.V4.UI
{
	public class AppLinkPropertyControl : BaseMenuItemPropertyControl
	{
		#region Fields

		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructors and Destructors

		public AppLinkPropertyControl(SunSystems4MenuItem sunSystems4MenuItem,
										Locale preferredLocale,
										Locale defaultLocale,
										SunSystems4Controller sunSystems4Controller,
										ViewMode viewMode)
			: base(sunSystems4MenuItem, preferredLocale, defaultLocale, sunSystems4Controller, viewMode)
		{
			// The check runs before InitializeComponent, so an unsupported item fails without
			// building any child controls.
			if (sunSystems4MenuItem.IconType != MenuIconType.ApplicationBar)
			{
				throw new NotSupportedException();
			}
			InitializeComponent();
		}

		#endregion

		#region Properties

		protected override System.Drawing.Image IconImage
		{
			get { return _iconBox.Image; }
			set { _iconBox.Image = value; }
		}

		protected override Image CategoryIconImage
		{
			get
			{
				return _categoryIconBox.Image;
			}
			set
			{
				_categoryIconBox.Image = value;
			}
		}

		/// <summary>
		/// These overrides map the base class's abstract text values onto the text boxes. Each
		/// setter trims surrounding whitespace, so " ABC " is stored as "ABC".
		/// </summary>
		protected override string PrefixText
		{
			get { return _prefixTbx.Text; }
			set { _prefixTbx.Text = value.Trim(); }
		}

		protected override string SuffixText
		{
			get { return _suffixTbx.Text; }
			set { _suffixTbx.Text = value.Trim(); }
		}

		protected override string SysLangPrefixText
		{
			get { return _sysLangPrefixTbx.Text; }
			set { _sysLangPrefixTbx.Text = value.Trim(); }
		}

		protected override string SysLangSuffixText
		{
			get { return _sysLangSuffixTbx.Text; }
			set { _sysLangSuffixTbx.Text = value.Trim(); }
		}

		protected override string TypeText
		{
			get { return _typeTbx.Text; }
			set { _typeTbx.Text = value.Trim(); }
		}

		protected override string ItemName
		{
			get { return _nameTbx.Text; }
			set { _nameTbx.Text = value.Trim(); }
		}

		protected override string SysName
		{
			get { return _sysLangNameTbx.Text; }
			set { _sysLangNameTbx.Text = value.Trim(); }
		}

		#endregion

		#region Methods

		private void imageComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{

			this.FireStateChangedEvent(sender as Control);
		}

		/// <summary>
		/// GetIconImage comes from the base class. A null result leaves the current icon in place
		/// and raises no state change.
		/// </summary>
		private void _chgPicBtn_Click(object sender, EventArgs e)
		{
			var image = this.GetIconImage();
			if (image != null)
			{
				_iconBox.Image = image;
				FireStateChangedEvent(_iconBox);
			}
		}

		public override void SaveContents()
		{
			base.SaveContents();
			UpdateComboBoxImage(imageComboBox1);
			// The three Function values are copied as typed, without the trimming that the
			// overridden text properties apply.
			this.SunSystems4MenuItem.Function.ExecutableName = _appPathTbx.Text;
			this.SunSystems4MenuItem.Function.CmdLineArg = _cmdLineArgsTbx.Text;
			this.SunSystems4MenuItem.Function.WorkingDir = _workingDirTbx.Text;
		}

		protected override void FillContents()
		{
			base.FillContents();
			SetImageItems(imageComboBox1);
			// Only new items get a default prefix, and only when the base fill left the box empty,
			// so an existing prefix is kept.
			if (this.ViewMode == ViewMode.New && String.IsNullOrEmpty(this._prefixTbx.Text))
			{
				this._prefixTbx.Text = SunSystems4MenuItem.APP_SHORTCUT_CODE_PREFIX;
			}
			if (this.ViewMode == ViewMode.New && String.IsNullOrEmpty(this._sysLangPrefixTbx.Text))
			{
				this._sysLangPrefixTbx.Text = SunSystems4MenuItem.APP_SHORTCUT_CODE_PREFIX;
			}
			// Mirrors SaveContents, so loading and then saving without edits writes the same three
			// values back.
			_appPathTbx.Text = SunSystems4MenuItem.Function.ExecutableName;
			_cmdLineArgsTbx.Text = SunSystems4MenuItem.Function.CmdLineArg;
			_workingDirTbx.Text = SunSystems4MenuItem.Function.WorkingDir;
		}

		protected override void SetControlsStatus()
		{
			base.SetControlsStatus();
			_nameTbx.ReadOnly = IsReadonly;
			_sysLangNameTbx.ReadOnly = IsReadonly;
			_suffixTbx.ReadOnly = IsReadonly;
			_sysLangSuffixTbx.ReadOnly = IsReadonly;

			_chgPicBtn.Visible = !IsReadonly;

			_appPathTbx.ReadOnly = IsReadonly;
			_cmdLineArgsTbx.ReadOnly = IsReadonly;
			_workingDirTbx.ReadOnly = IsReadonly;

			_pickFileBtn.Visible = !IsReadonly;
			_pickDirBtn.Visible = !IsReadonly;

			// Focus goes to the name box only when it is editable; a read-only view leaves focus
			// where it was.
			if (!_nameTbx.ReadOnly)
			{
				_nameTbx.Focus();
			}

            _categoryIconBox.Visible = !IsDesignerMode;
            imageComboBox1.Visible = IsDesignerMode;

            // In designer mode the category picture box is taken out of the table and the combo
            // box moves into its cell, spanning four columns, so the two never occupy the layout
            // together.
            if (IsDesignerMode) 
            {
                // swap the categoryIconBox with the imageComboBox1
                var imageComboBoxCellPosition = this.tableLayoutPanel1.GetCellPosition(_categoryIconBox);
                this.tableLayoutPanel1.Controls.Remove(_categoryIconBox);
                this.tableLayoutPanel1.SetCellPosition(imageComboBox1, imageComboBoxCellPosition);
                this.tableLayoutPanel1.SetColumnSpan(imageComboBox1, 4);
            }

			label7.Visible = IsDesignerMode;
			_sysLangPrefixTbx.Visible = IsDesignerMode;
			_sysLangSuffixTbx.Visible = IsDesignerMode;

			label2.Visible = IsDesignerMode;
			_sysLangNameTbx.Visible = IsDesignerMode;

			MonitorForValidation(_nameTbx);
			MonitorForValidation(_sysLangNameTbx);
			MonitorForValidation(_suffixTbx);
			MonitorForValidation(_appPathTbx);
			MonitorForValidation(_cmdLineArgsTbx);
			MonitorForValidation(_workingDirTbx);
			// The system-language suffix is watched only in designer mode, since its box is hidden
			// otherwise.
			if (IsDesignerMode)
			{
				MonitorForValidation(_sysLangSuffixTbx);
			}

       
        }

		protected override List<ValidationError> PerformValidation()
		{
			var errors = base.PerformValidation();
			// The name pair and the application path are always required. The suffix pair becomes
			// required only when IsShortcut reports the item as a shortcut.
			ValidateEmptyError(errors, _sysLangNameTbx, _nameTbx);
			ValidateEmptyError(errors, _appPathTbx);
			if (SunSystems4MenuItem.IsShortcut(SunSystems4MenuItem))
			{
				ValidateEmptyError(errors, _sysLangSuffixTbx, _suffixTbx);
			}

			// Prefix plus suffix is checked for duplicates in the preferred locale. The
			// system-language pair is checked in the default locale only in designer mode,
			// matching which boxes are visible.
			ValidateDuplicatedCodeError(errors, _prefixTbx, _suffixTbx, PrefferredLocale);
			if (IsDesignerMode)
			{
				ValidateDuplicatedCodeError(errors, _sysLangPrefixTbx, _sysLangSuffixTbx, DefaultLocale);
			}
			return errors;
		}

		private void _pickDirBtn_Click(object sender, EventArgs e)
		{
			var pickedDir = String.Empty;
			// The working directory changes only when the dialog returns OK; cancelling keeps the
			// old text.
			if (this.PickDirectory(ref pickedDir))
			{
				_workingDirTbx.Text = pickedDir;
			}
		}

		private void _pickFileBtn_Click(object sender, EventArgs e)
		{
			var pickedFile = String.Empty;
			if (this.PickFile(ref pickedFile))
			{
				_appPathTbx.Text = pickedFile;
			}
		}

		/// <summary>
		/// Returns true only for DialogResult.OK and leaves the ref argument untouched otherwise.
		/// RestoreDirectory puts the process's current directory back after the dialog closes, and
		/// the finally block disposes the dialog even if showing it throws.
		/// </summary>
		private Boolean PickFile(ref String file)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			try
			{
				ofd.RestoreDirectory = true;
				DialogResult dr = ofd.ShowDialog(this);
				var ok = dr == DialogResult.OK;
				if (ok)
				{
					file = ofd.FileName;
				}
				return ok;
			}
			finally
			{
				ofd.Dispose();
			}
		}

		/// <summary>
		/// Same contract as PickFile, but for a folder: it returns true only on OK, with
		/// SelectedPath copied into the ref argument.
		/// </summary>
		private Boolean PickDirectory(ref String directory)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			DialogResult dr = fbd.ShowDialog(this);
			var ok = dr == DialogResult.OK;
			if (ok)
			{
				directory = fbd.SelectedPath;
			}
			fbd.Dispose();
			return ok;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Lays the controls out in a ten-row table. Rows 0 to 6 hold the name, system name, type,
		/// category, icon and the two prefix/suffix pairs. Rows 7 to 9 hold the executable,
		/// arguments and working directory, with pick buttons in column 4. The type box and both
		/// prefix boxes are created read-only, and all prefix and suffix boxes force upper case.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppLinkPropertyControl));
            this.label8 = new System.Windows.Forms.Label();
            this._appPathTbx = new System.Windows.Forms.TextBox();
            this._pickFileBtn = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this._cmdLineArgsTbx = new System.Windows.Forms.TextBox();
            this._pickDirBtn = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this._workingDirTbx = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._chgPicBtn = new System.Windows.Forms.Button();
            this._iconBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._nameTbx = new System.Windows.Forms.TextBox();
            this._sysLangNameTbx = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this._typeTbx = new System.Windows.Forms.TextBox();
            this.imageComboBox1 = new ImageComboBox();
            this._categoryIconBox = new System.Windows.Forms.PictureBox();
            this._prefixTbx = new System.Windows.Forms.TextBox();
            this._suffixTbx = new System.Windows.Forms.TextBox();
            this._sysLangPrefixTbx = new System.Windows.Forms.TextBox();
            this._sysLangSuffixTbx = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._iconBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._categoryIconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _appPathTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._appPathTbx, 2);
            resources.ApplyResources(this._appPathTbx, "_appPathTbx");
            this._appPathTbx.Name = "_appPathTbx";
            // 
            // _pickFileBtn
            // 
            resources.ApplyResources(this._pickFileBtn, "_pickFileBtn");
            this._pickFileBtn.Name = "_pickFileBtn";
            this._pickFileBtn.UseVisualStyleBackColor = true;
            this._pickFileBtn.Click += new System.EventHandler(this._pickFileBtn_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // _cmdLineArgsTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._cmdLineArgsTbx, 4);
            resources.ApplyResources(this._cmdLineArgsTbx, "_cmdLineArgsTbx");
            this._cmdLineArgsTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._cmdLineArgsTbx.Name = "_cmdLineArgsTbx";
            // 
            // _pickDirBtn
            // 
            resources.ApplyResources(this._pickDirBtn, "_pickDirBtn");
            this._pickDirBtn.Name = "_pickDirBtn";
            this._pickDirBtn.UseVisualStyleBackColor = true;
            this._pickDirBtn.Click += new System.EventHandler(this._pickDirBtn_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // _workingDirTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._workingDirTbx, 2);
            resources.ApplyResources(this._workingDirTbx, "_workingDirTbx");
            this._workingDirTbx.MinimumSize = new System.Drawing.Size(106, 0);
            this._workingDirTbx.Name = "_workingDirTbx";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._chgPicBtn, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this._cmdLineArgsTbx, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this._workingDirTbx, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this._iconBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this._pickFileBtn, 4, 7);
            this.tableLayoutPanel1.Controls.Add(this._appPathTbx, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this._pickDirBtn, 4, 9);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.label10, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._nameTbx, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._sysLangNameTbx, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this._typeTbx, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.imageComboBox1, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this._categoryIconBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._prefixTbx, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this._suffixTbx, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this._sysLangPrefixTbx, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this._sysLangSuffixTbx, 2, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _chgPicBtn
            // 
            resources.ApplyResources(this._chgPicBtn, "_chgPicBtn");
            this._chgPicBtn.Name = "_chgPicBtn";
            this._chgPicBtn.UseVisualStyleBackColor = true;
            this._chgPicBtn.Click += new System.EventHandler(this._chgPicBtn_Click);
            // 
            // _iconBox
            // 
            resources.ApplyResources(this._iconBox, "_iconBox");
            this._iconBox.Image = global::Dorveren.SunSystems.V4.Properties.Resources.Dorveren_24x24;
            this._iconBox.Name = "_iconBox";
            this._iconBox.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.AutoEllipsis = true;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.AutoEllipsis = true;
            this.label2.Name = "label2";
            // 
            // _nameTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._nameTbx, 4);
            resources.ApplyResources(this._nameTbx, "_nameTbx");
            this._nameTbx.MinimumSize = new System.Drawing.Size(140, 4);
            this._nameTbx.Name = "_nameTbx";
            // 
            // _sysLangNameTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._sysLangNameTbx, 4);
            resources.ApplyResources(this._sysLangNameTbx, "_sysLangNameTbx");
            this._sysLangNameTbx.MinimumSize = new System.Drawing.Size(140, 4);
            this._sysLangNameTbx.Name = "_sysLangNameTbx";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.AutoEllipsis = true;
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.AutoEllipsis = true;
            this.label4.Name = "label4";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.AutoEllipsis = true;
            this.label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.AutoEllipsis = true;
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.AutoEllipsis = true;
            this.label6.Name = "label6";
            // 
            // _typeTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._typeTbx, 4);
            resources.ApplyResources(this._typeTbx, "_typeTbx");
            this._typeTbx.MinimumSize = new System.Drawing.Size(140, 4);
            this._typeTbx.Name = "_typeTbx";
            this._typeTbx.ReadOnly = true;
            // 
            // imageComboBox1
            // 
            resources.ApplyResources(this.imageComboBox1, "imageComboBox1");
            this.imageComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.imageComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.imageComboBox1.FormattingEnabled = true;
            this.imageComboBox1.MinimumSize = new System.Drawing.Size(138, 0);
            this.imageComboBox1.Name = "imageComboBox1";
            this.imageComboBox1.SelectedIndexChanged += new System.EventHandler(this.imageComboBox1_SelectedIndexChanged);
            // 
            // _categoryIconBox
            // 
            resources.ApplyResources(this._categoryIconBox, "_categoryIconBox");
            this._categoryIconBox.Image = global::Dorveren.SunSystems.V4.Properties.Resources.Dorveren_24x24;
            this._categoryIconBox.Name = "_categoryIconBox";
            this._categoryIconBox.TabStop = false;
            // 
            // _prefixTbx
            // 
            resources.ApplyResources(this._prefixTbx, "_prefixTbx");
            this._prefixTbx.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this._prefixTbx.Name = "_prefixTbx";
            this._prefixTbx.ReadOnly = true;
            // 
            // _suffixTbx
            // 
            this._suffixTbx.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tableLayoutPanel1.SetColumnSpan(this._suffixTbx, 3);
            resources.ApplyResources(this._suffixTbx, "_suffixTbx");
            this._suffixTbx.MinimumSize = new System.Drawing.Size(86, 4);
            this._suffixTbx.Name = "_suffixTbx";
            // 
            // _sysLangPrefixTbx
            // 
            resources.ApplyResources(this._sysLangPrefixTbx, "_sysLangPrefixTbx");
            this._sysLangPrefixTbx.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this._sysLangPrefixTbx.Name = "_sysLangPrefixTbx";
            this._sysLangPrefixTbx.ReadOnly = true;
            // 
            // _sysLangSuffixTbx
            // 
            this._sysLangSuffixTbx.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tableLayoutPanel1.SetColumnSpan(this._sysLangSuffixTbx, 3);
            resources.ApplyResources(this._sysLangSuffixTbx, "_sysLangSuffixTbx");
            this._sysLangSuffixTbx.MinimumSize = new System.Drawing.Size(86, 4);
            this._sysLangSuffixTbx.Name = "_sysLangSuffixTbx";
            // 
            // AppLinkPropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AppLinkPropertyControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._iconBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._categoryIconBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		private Label label8;
		/// <summary>
		/// Bound to Function.ExecutableName through FillContents and SaveContents, and required by
		/// PerformValidation.
		/// </summary>
		private TextBox _appPathTbx;
		private Button _pickFileBtn;
		private Label label9;
		private TextBox _cmdLineArgsTbx;
		private Button _pickDirBtn;
		private Label label10;
		private TextBox _workingDirTbx;
		private TableLayoutPanel tableLayoutPanel1;
		protected Button _chgPicBtn;
		protected PictureBox _iconBox;
		protected Label label1;
		protected Label label2;
		protected TextBox _nameTbx;
		protected TextBox _sysLangNameTbx;
		private Label label3;
		private Label label4;
		private Label label7;
		private Label label5;
		private Label label6;
		protected TextBox _typeTbx;
		protected ImageComboBox imageComboBox1;
		protected PictureBox _categoryIconBox;
		protected TextBox _prefixTbx;
		protected TextBox _suffixTbx;
		protected TextBox _sysLangPrefixTbx;
		protected TextBox _sysLangSuffixTbx;

	}
}
