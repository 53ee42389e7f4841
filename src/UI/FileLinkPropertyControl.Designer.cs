namespace Dorveren.SunSystems.V4.UI
{
    partial class FileLinkPropertyControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox _filePathTbx;
        private System.Windows.Forms.Button _pickFileBtn;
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
        protected ImageComboBox imageComboBox1;
        protected System.Windows.Forms.PictureBox _categoryIconBox;
        protected System.Windows.Forms.TextBox _prefixTbx;
        protected System.Windows.Forms.TextBox _suffixTbx;
        protected System.Windows.Forms.TextBox _sysLangPrefixTbx;
        protected System.Windows.Forms.TextBox _sysLangSuffixTbx;



        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileLinkPropertyControl));
            this.label8 = new System.Windows.Forms.Label();
            this._filePathTbx = new System.Windows.Forms.TextBox();
            this._pickFileBtn = new System.Windows.Forms.Button();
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
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _filePathTbx
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._filePathTbx, 2);
            resources.ApplyResources(this._filePathTbx, "_filePathTbx");
            this._filePathTbx.MinimumSize = new System.Drawing.Size(105, 0);
            this._filePathTbx.Name = "_filePathTbx";
            // 
            // _pickFileBtn
            // 
            resources.ApplyResources(this._pickFileBtn, "_pickFileBtn");
            this._pickFileBtn.Name = "_pickFileBtn";
            this._pickFileBtn.UseVisualStyleBackColor = true;
            this._pickFileBtn.Click += new System.EventHandler(this._pickFileBtn_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._chgPicBtn, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this._iconBox, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 7);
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
            this.tableLayoutPanel1.Controls.Add(this._filePathTbx, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this._pickFileBtn, 4, 7);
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
            // FileLinkPropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FileLinkPropertyControl";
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
