namespace Dorveren.SunSystems.V4.UI
{
    partial class ViewReportFindDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewReportFindDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.findWhatLabel = new System.Windows.Forms.Label();
            this.matchCaseCheckbox = new System.Windows.Forms.CheckBox();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.findNextButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.directionGroupBox = new System.Windows.Forms.GroupBox();
            this.downRadioButton = new System.Windows.Forms.RadioButton();
            this.UpradioButton = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.directionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.findWhatLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.matchCaseCheckbox, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.searchTextBox, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.findNextButton, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.cancelButton, 6, 3);
            this.tableLayoutPanel1.Controls.Add(this.directionGroupBox, 3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // findWhatLabel
            // 
            resources.ApplyResources(this.findWhatLabel, "findWhatLabel");
            this.findWhatLabel.Name = "findWhatLabel";
            // 
            // matchCaseCheckbox
            // 
            resources.ApplyResources(this.matchCaseCheckbox, "matchCaseCheckbox");
            this.matchCaseCheckbox.Name = "matchCaseCheckbox";
            this.matchCaseCheckbox.UseVisualStyleBackColor = true;
            // 
            // searchTextBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.searchTextBox, 2);
            resources.ApplyResources(this.searchTextBox, "searchTextBox");
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
            this.searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.searchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPress);
            // 
            // findNextButton
            // 
            resources.ApplyResources(this.findNextButton, "findNextButton");
            this.findNextButton.Name = "findNextButton";
            this.findNextButton.UseVisualStyleBackColor = true;
            this.findNextButton.Click += new System.EventHandler(this.findNextButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // directionGroupBox
            // 
            resources.ApplyResources(this.directionGroupBox, "directionGroupBox");
            this.tableLayoutPanel1.SetColumnSpan(this.directionGroupBox, 2);
            this.directionGroupBox.Controls.Add(this.downRadioButton);
            this.directionGroupBox.Controls.Add(this.UpradioButton);
            this.directionGroupBox.Name = "directionGroupBox";
            this.tableLayoutPanel1.SetRowSpan(this.directionGroupBox, 3);
            this.directionGroupBox.TabStop = false;
            // 
            // downRadioButton
            // 
            resources.ApplyResources(this.downRadioButton, "downRadioButton");
            this.downRadioButton.Checked = true;
            this.downRadioButton.Name = "downRadioButton";
            this.downRadioButton.TabStop = true;
            this.downRadioButton.UseVisualStyleBackColor = true;
            // 
            // UpradioButton
            // 
            resources.ApplyResources(this.UpradioButton, "UpradioButton");
            this.UpradioButton.Name = "UpradioButton";
            this.UpradioButton.UseVisualStyleBackColor = true;
            // 
            // ViewReportFindDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ViewReportFindDialog";
            this.Load += new System.EventHandler(this.ViewReportFindDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.directionGroupBox.ResumeLayout(false);
            this.directionGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label findWhatLabel;
        private System.Windows.Forms.CheckBox matchCaseCheckbox;
        private System.Windows.Forms.TextBox searchTextBox;
        private System.Windows.Forms.Button findNextButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.GroupBox directionGroupBox;
        private System.Windows.Forms.RadioButton downRadioButton;
        private System.Windows.Forms.RadioButton UpradioButton;
    }
}
