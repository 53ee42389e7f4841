namespace Dorveren.SunSystems.V4.UI
{
    partial class HintErrorDialog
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._tempIdLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._okButton = new System.Windows.Forms.Button();
            this._fieldNoLabel = new System.Windows.Forms.Label();
            this._conflictLabel = new System.Windows.Forms.Label();
            this._descLabel = new System.Windows.Forms.Label();
            this._fieldNoTextBox = new System.Windows.Forms.TextBox();
            this._conflictTextBox = new System.Windows.Forms.TextBox();
            this._descTextBox = new System.Windows.Forms.TextBox();
            this._tempIdTextBox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tempIdLabel
            // 
            this._tempIdLabel.AutoSize = true;
            this._tempIdLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this._tempIdLabel.Location = new System.Drawing.Point(40, 10);
            this._tempIdLabel.Name = "_tempIdLabel";
            this._tempIdLabel.Size = new System.Drawing.Size(69, 30);
            this._tempIdLabel.TabIndex = 0;
            this._tempIdLabel.Text = "Template Id :";
            this._tempIdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.tableLayoutPanel1.Controls.Add(this._okButton, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this._tempIdLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._fieldNoLabel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._conflictLabel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._descLabel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this._fieldNoTextBox, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this._conflictTextBox, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this._descTextBox, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this._tempIdTextBox, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(363, 278);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _okButton
            // 
            this._okButton.Dock = System.Windows.Forms.DockStyle.Right;
            this._okButton.Location = new System.Drawing.Point(272, 241);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 0;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _fieldNoLabel
            // 
            this._fieldNoLabel.AutoSize = true;
            this._fieldNoLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this._fieldNoLabel.Location = new System.Drawing.Point(37, 40);
            this._fieldNoLabel.Name = "_fieldNoLabel";
            this._fieldNoLabel.Size = new System.Drawing.Size(72, 30);
            this._fieldNoLabel.TabIndex = 2;
            this._fieldNoLabel.Text = "Field Number:";
            this._fieldNoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _conflictLabel
            // 
            this._conflictLabel.AutoSize = true;
            this._conflictLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this._conflictLabel.Location = new System.Drawing.Point(64, 70);
            this._conflictLabel.Name = "_conflictLabel";
            this._conflictLabel.Size = new System.Drawing.Size(45, 59);
            this._conflictLabel.TabIndex = 4;
            this._conflictLabel.Text = "Conflict:";
            this._conflictLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _descLabel
            // 
            this._descLabel.AutoSize = true;
            this._descLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this._descLabel.Location = new System.Drawing.Point(22, 129);
            this._descLabel.Name = "_descLabel";
            this._descLabel.Size = new System.Drawing.Size(87, 89);
            this._descLabel.TabIndex = 5;
            this._descLabel.Text = "Brief Description:";
            this._descLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _fieldNoTextBox
            // 
            this._fieldNoTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fieldNoTextBox.Location = new System.Drawing.Point(115, 43);
            this._fieldNoTextBox.Name = "_fieldNoTextBox";
            this._fieldNoTextBox.ReadOnly = true;
            this._fieldNoTextBox.Size = new System.Drawing.Size(232, 20);
            this._fieldNoTextBox.TabIndex = 7;
            this._fieldNoTextBox.TabStop = false;
            this._fieldNoTextBox.Text = "024";
            // 
            // _conflictTextBox
            // 
            this._conflictTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._conflictTextBox.Location = new System.Drawing.Point(115, 73);
            this._conflictTextBox.Multiline = true;
            this._conflictTextBox.Name = "_conflictTextBox";
            this._conflictTextBox.ReadOnly = true;
            this._conflictTextBox.Size = new System.Drawing.Size(232, 53);
            this._conflictTextBox.TabIndex = 8;
            this._conflictTextBox.TabStop = false;
            this._conflictTextBox.Text = "Value/Code/Reference XXXX";
            // 
            // _descTextBox
            // 
            this._descTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._descTextBox.Location = new System.Drawing.Point(115, 132);
            this._descTextBox.Multiline = true;
            this._descTextBox.Name = "_descTextBox";
            this._descTextBox.ReadOnly = true;
            this._descTextBox.Size = new System.Drawing.Size(232, 83);
            this._descTextBox.TabIndex = 9;
            this._descTextBox.TabStop = false;
            // 
            // _tempIdTextBox
            // 
            this._tempIdTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tempIdTextBox.Location = new System.Drawing.Point(115, 13);
            this._tempIdTextBox.Name = "_tempIdTextBox";
            this._tempIdTextBox.ReadOnly = true;
            this._tempIdTextBox.Size = new System.Drawing.Size(232, 20);
            this._tempIdTextBox.TabIndex = 6;
            this._tempIdTextBox.TabStop = false;
            this._tempIdTextBox.Text = "SURA21";
            // 
            // HintErrorDialog
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(363, 278);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HintErrorDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SunSystems UI Hint Error";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OnLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _tempIdLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Label _fieldNoLabel;
        private System.Windows.Forms.Label _conflictLabel;
        private System.Windows.Forms.Label _descLabel;
        private System.Windows.Forms.TextBox _fieldNoTextBox;
        private System.Windows.Forms.TextBox _conflictTextBox;
        private System.Windows.Forms.TextBox _descTextBox;
        private System.Windows.Forms.TextBox _tempIdTextBox;
    }
}
