/*
 * Shows the settings of one menu item's function in a two-column grid of labels and text boxes
 * and, outside designer mode, its category icon. The constructor rejects shortcut items before any
 * control is built. FillContents copies the function's fields into text boxes that
 * InitializeComponent makes read-only. SetControlsStatus then locks the name and code boxes and,
 * depending on IsDesignerMode and IsReadonly, shows or hides controls and rearranges the grid.
 * PerformValidation adds this panel's checks to the base list, and SaveContents hands the image
 * combo box to UpdateComboBoxImage after the base save. The text properties trim on set and return
 * the raw box text on get.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.App.Model;
using LansaRio.Common.Util;
using LansaRio.Common.Util.Logging;
using LansaRio.Common.GUI.FormValidation;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Property panel for a non-shortcut menu item; every override below runs its base
    /// implementation first where it calls one.
    /// </summary>
    public class FunctionPropertyControl : BaseMenuItemPropertyControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label12;
        /// <summary>
        /// These function-detail boxes (_exeNameTbx through _paramsTbx) are made ReadOnly in
        /// InitializeComponent and receive text only in FillContents.
        /// </summary>
        private System.Windows.Forms.TextBox _exeNameTbx;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox _cmdArgsTbx;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox _funcIdTbx;
        private System.Windows.Forms.TextBox _formNameTbx;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox _actualBudgtTbx;
        private System.Windows.Forms.TextBox _buTbx;
        private System.Windows.Forms.TextBox _workingDirTbx;
        private System.Windows.Forms.TextBox _urlLinkTbx;
        private System.Windows.Forms.TextBox _paramsTbx;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        protected System.Windows.Forms.Button _chgPicBtn;
        protected System.Windows.Forms.PictureBox _iconBox;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox _nameTbx;
        protected System.Windows.Forms.TextBox _sysLangNameTbx;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        protected System.Windows.Forms.TextBox _typeTbx;
        /// <summary>
        /// Visible only in designer mode, where it takes over the grid cell of _categoryIconBox.
        /// </summary>
        protected ImageComboBox imageComboBox1;
        protected System.Windows.Forms.PictureBox _categoryIconBox;
        /// <summary>
        /// Prefix boxes force upper case and are read-only from InitializeComponent; the suffix
        /// boxes also force upper case but get ReadOnly only in SetControlsStatus.
        /// </summary>
        protected System.Windows.Forms.TextBox _prefixTbx;
        protected System.Windows.Forms.TextBox _suffixTbx;
        protected System.Windows.Forms.TextBox _sysLangPrefixTbx;
        protected System.Windows.Forms.TextBox _sysLangSuffixTbx;

        /// <summary>
        /// The shortcut check runs after the base constructor but before InitializeComponent, so a
        /// shortcut item raises NotSupportedException without any child controls being created.
        /// </summary>
        public FunctionPropertyControl(Dorveren.SunSystems.V4.Menu.Model.SunSystems4MenuItem sunSystems4MenuItem, Locale preferredLocale, Locale defaultLocale, Dorveren.SunSystems.V4.Model.SunSystems4Controller sunSystems4Controller, ViewMode viewMode) : base(sunSystems4MenuItem, preferredLocale, defaultLocale, sunSystems4Controller, viewMode)
        {
            if (Dorveren.SunSystems.V4.Menu.Model.SunSystems4MenuItem.IsShortcut(sunSystems4MenuItem))
                throw new NotSupportedException();
            
            InitializeComponent();
        }

        /// <summary>
        /// The icon properties read and write the picture boxes directly, so the displayed image is
        /// the only copy this class keeps.
        /// </summary>
        protected override Image IconImage
        {
            set { _iconBox.Image = value; }
            get { return _iconBox.Image; }
        }
        protected override Image CategoryIconImage
        {
            set { _categoryIconBox.Image = value; }
            get { return _categoryIconBox.Image; }    
        }
        /// <summary>
        /// Setters call Trim on the value, so callers must not pass null; getters return the box
        /// text untrimmed.
        /// </summary>
        protected override string PrefixText
        {
            set { this._prefixTbx.Text = value.Trim(); }
            get { return this._prefixTbx.Text; }
        }
        protected override string SuffixText
        {
            set { this._suffixTbx.Text = value.Trim(); }
            get { return this._suffixTbx.Text; }
        }
        protected override string SysLangPrefixText
        {
            set { _sysLangPrefixTbx.Text = value.Trim(); }
            get { return this._sysLangPrefixTbx.Text; }
        }
        protected override string SysLangSuffixText  
        {
            set { _sysLangSuffixTbx.Text = value.Trim(); }
            get { return this._sysLangSuffixTbx.Text; }
        }
        protected override string TypeText
        {
            set { this._typeTbx.Text = value.Trim(); }
            get { return this._typeTbx.Text; }
        }

        protected override string ItemName
        {
            set { _nameTbx.Text = value.Trim(); }
            get { return _nameTbx.Text; }
        }

        protected override string SysName
        {
            set { _sysLangNameTbx.Text = value.Trim(); }
            get { return _sysLangNameTbx.Text; }
        }
                              
        /// <summary>
        /// Any selection change, including one made by code, is reported as a state change with the
        /// combo box as the source.
        /// </summary>
        private void imageComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            FireStateChangedEvent(sender as Control);
        }

        /// <summary>
        /// A null result from GetIconImage leaves the current icon and raises no state-changed
        /// event.
        /// </summary>
        private void _chgPicBtn_Click(object sender, EventArgs e)
        {
            Image iconImage = GetIconImage();
            if (iconImage != null)
            {
                _iconBox.Image = iconImage;
                FireStateChangedEvent(_iconBox);
            }
        }

        /// <summary>
        /// SetImageItems runs after the base fill so the combo box is populated before the function
        /// fields are shown.
        /// </summary>
        protected override void FillContents()
        {
            base.FillContents();

            SetImageItems(imageComboBox1);
            _funcIdTbx.Text = SunSystems4MenuItem.Function.MenuItemId;
            _formNameTbx.Text = SunSystems4MenuItem.Function.FormName;
            _actualBudgtTbx.Text = SunSystems4MenuItem.Function.ActualBudget;
            _buTbx.Text = SunSystems4MenuItem.Function.BusinessUnit;
            _exeNameTbx.Text = SunSystems4MenuItem.Function.ExecutableName;
            _cmdArgsTbx.Text = SunSystems4MenuItem.Function.CmdLineArg;
            _workingDirTbx.Text = SunSystems4MenuItem.Function.WorkingDir;
            // UrlLink is converted with ToString only when present; a null link leaves the box
            // with null text.
            _urlLinkTbx.Text = SunSystems4MenuItem.Function.UrlLink == null ? null : SunSystems4MenuItem.Function.UrlLink.ToString();
            string paramsTxt = string.Empty;
            _paramsTbx.Text = paramsTxt;
        }

        /// <summary>
        /// The name, type, prefix and suffix boxes are forced read-only whatever the view mode,
        /// after the base settings, so nothing in the base can re-enable them here.
        /// </summary>
        protected override void SetControlsStatus()
        {
            base.SetControlsStatus();
            
            _typeTbx.ReadOnly = true;
            _prefixTbx.ReadOnly = true;
            _sysLangPrefixTbx.ReadOnly = true;
            _nameTbx.ReadOnly = true;
            _sysLangNameTbx.ReadOnly = true;

            _suffixTbx.ReadOnly = true;
            _sysLangSuffixTbx.ReadOnly = true;

            this._chgPicBtn.Visible = !IsReadonly;
            // Category icon and image combo box are mutually exclusive: the icon outside designer
            // mode, the combo box inside it.
            this._categoryIconBox.Visible = !IsDesignerMode;
            this.imageComboBox1.Visible = IsDesignerMode;

            // In designer mode the combo box moves from its designer cell (column 2, row 3) into
            // the icon's cell (column 1, row 3) and spans two columns. The icon box is removed
            // from the grid rather than only hidden, so that cell is free for the move.
            if (IsDesignerMode)
            {
                TableLayoutPanelCellPosition tableLayoutPanelCellPosition = tableLayoutPanel1.GetCellPosition(_categoryIconBox);
                tableLayoutPanel1.Controls.Remove(_categoryIconBox);
                tableLayoutPanel1.SetCellPosition(imageComboBox1, tableLayoutPanelCellPosition);
                tableLayoutPanel1.SetColumnSpan(imageComboBox1, 2);
            }
            
            // The system-language rows (label7 with its prefix and suffix, label2 with the name)
            // appear only in designer mode.
            label7.Visible = IsDesignerMode;
            _sysLangPrefixTbx.Visible = IsDesignerMode;
            _sysLangSuffixTbx.Visible = IsDesignerMode;

            label2.Visible = IsDesignerMode;
            _sysLangNameTbx.Visible = IsDesignerMode;

            // The name boxes and the preferred suffix are always monitored; the system-language
            // suffix only when it is visible.
            MonitorForValidation(_nameTbx);
            MonitorForValidation(_sysLangNameTbx);
            MonitorForValidation(_suffixTbx);

            if (IsDesignerMode)
                MonitorForValidation(_sysLangSuffixTbx);
        }

        /// <summary>
        /// Extends and returns the same list the base produced, so base errors come first.
        /// </summary>
        protected override List<ValidationError> PerformValidation()
        {
            List<ValidationError> validationErrorList = base.PerformValidation();

            // Both name boxes go to one ValidateEmptyError call, in system-language then preferred
            // order.
            ValidateEmptyError(validationErrorList, _sysLangNameTbx, _nameTbx);
            if (Dorveren.SunSystems.V4.Menu.Model.SunSystems4MenuItem.IsShortcut(SunSystems4MenuItem))
                ValidateEmptyError(validationErrorList, _sysLangSuffixTbx, _suffixTbx);
            // The preferred prefix and suffix are checked against PrefferredLocale; the
            // system-language pair, shown only in designer mode, against DefaultLocale.
            ValidateDuplicatedCodeError(validationErrorList,
                                        _prefixTbx,
                                        _suffixTbx,
                                        PrefferredLocale);
            if (IsDesignerMode)
                ValidateDuplicatedCodeError(validationErrorList,
                                            _sysLangPrefixTbx,
                                            _sysLangSuffixTbx,
                                            DefaultLocale);
            return validationErrorList;
        }

        /// <summary>
        /// The base save runs first, then the combo box selection is passed to UpdateComboBoxImage.
        /// </summary>
        public override void SaveContents()
        {
            base.SaveContents();
            UpdateComboBoxImage(imageComboBox1);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when disposing from code and when it was assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dorveren.SunSystems.V4.UI.FunctionPropertyControl));
            this.label17 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this._exeNameTbx = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this._cmdArgsTbx = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this._funcIdTbx = new System.Windows.Forms.TextBox();
            this._formNameTbx = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this._actualBudgtTbx = new System.Windows.Forms.TextBox();
            this._buTbx = new System.Windows.Forms.TextBox();
            this._workingDirTbx = new System.Windows.Forms.TextBox();
            this._urlLinkTbx = new System.Windows.Forms.TextBox();
            this._paramsTbx = new System.Windows.Forms.TextBox();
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
            this.imageComboBox1 = new Dorveren.SunSystems.V4.UI.ImageComboBox();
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
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.AutoEllipsis = true;
            this.label17.Name = "label17";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.AutoEllipsis = true;
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.AutoEllipsis = true;
            this.label14.Name = "label14";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.AutoEllipsis = true;
            this.label12.Name = "label12";
            // 
            // _exeNameTbx
            // 
            this._exeNameTbx.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this._exeNameTbx, 2);
            resources.ApplyResources(this._exeNameTbx, "_exeNameTbx");
            this._exeNameTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._exeNameTbx.Name = "_exeNameTbx";
            this._exeNameTbx.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.AutoEllipsis = true;
            this.label13.Name = "label13";
            // 
            // _cmdArgsTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._cmdArgsTbx, 2);
            resources.ApplyResources(this._cmdArgsTbx, "_cmdArgsTbx");
            this._cmdArgsTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._cmdArgsTbx.Name = "_cmdArgsTbx";
            this._cmdArgsTbx.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.AutoEllipsis = true;
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.AutoEllipsis = true;
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.AutoEllipsis = true;
            this.label9.Name = "label9";
            // 
            // _funcIdTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._funcIdTbx, 2);
            resources.ApplyResources(this._funcIdTbx, "_funcIdTbx");
            this._funcIdTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._funcIdTbx.Name = "_funcIdTbx";
            this._funcIdTbx.ReadOnly = true;
            // 
            // _formNameTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._formNameTbx, 2);
            resources.ApplyResources(this._formNameTbx, "_formNameTbx");
            this._formNameTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._formNameTbx.Name = "_formNameTbx";
            this._formNameTbx.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.AutoEllipsis = true;
            this.label10.Name = "label10";
            // 
            // _actualBudgtTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._actualBudgtTbx, 2);
            resources.ApplyResources(this._actualBudgtTbx, "_actualBudgtTbx");
            this._actualBudgtTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._actualBudgtTbx.Name = "_actualBudgtTbx";
            this._actualBudgtTbx.ReadOnly = true;
            // 
            // _buTbx
            // 
            this._buTbx.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this._buTbx, 2);
            resources.ApplyResources(this._buTbx, "_buTbx");
            this._buTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._buTbx.Name = "_buTbx";
            this._buTbx.ReadOnly = true;
            // 
            // _workingDirTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._workingDirTbx, 2);
            resources.ApplyResources(this._workingDirTbx, "_workingDirTbx");
            this._workingDirTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._workingDirTbx.Name = "_workingDirTbx";
            this._workingDirTbx.ReadOnly = true;
            // 
            // _urlLinkTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._urlLinkTbx, 2);
            resources.ApplyResources(this._urlLinkTbx, "_urlLinkTbx");
            this._urlLinkTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._urlLinkTbx.Name = "_urlLinkTbx";
            this._urlLinkTbx.ReadOnly = true;
            // 
            // _paramsTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._paramsTbx, 2);
            resources.ApplyResources(this._paramsTbx, "_paramsTbx");
            this._paramsTbx.MinimumSize = new System.Drawing.Size(140, 0);
            this._paramsTbx.Name = "_paramsTbx";
            this._paramsTbx.ReadOnly = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._chgPicBtn, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.label11, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.label12, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.label10, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this._formNameTbx, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this._buTbx, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this._actualBudgtTbx, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.label14, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.label13, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.label15, 0, 14);
            this.tableLayoutPanel1.Controls.Add(this.label17, 0, 15);
            this.tableLayoutPanel1.Controls.Add(this._exeNameTbx, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this._iconBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._cmdArgsTbx, 1, 12);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._nameTbx, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._sysLangNameTbx, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this._workingDirTbx, 1, 13);
            this.tableLayoutPanel1.Controls.Add(this._funcIdTbx, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this._urlLinkTbx, 1, 14);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this._typeTbx, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._paramsTbx, 1, 15);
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
            this.tableLayoutPanel1.SetColumnSpan(this._nameTbx, 2);
            resources.ApplyResources(this._nameTbx, "_nameTbx");
            this._nameTbx.MinimumSize = new System.Drawing.Size(140, 4);
            this._nameTbx.Name = "_nameTbx";
            // 
            // _sysLangNameTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._sysLangNameTbx, 2);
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
            this.tableLayoutPanel1.SetColumnSpan(this._typeTbx, 2);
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
            resources.ApplyResources(this._sysLangSuffixTbx, "_sysLangSuffixTbx");
            this._sysLangSuffixTbx.MinimumSize = new System.Drawing.Size(86, 4);
            this._sysLangSuffixTbx.Name = "_sysLangSuffixTbx";
            // 
            // FunctionPropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FunctionPropertyControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._iconBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._categoryIconBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
