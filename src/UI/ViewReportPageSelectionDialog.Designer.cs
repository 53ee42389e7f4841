namespace Dorveren.SunSystems.V4.UI
{
    partial class ViewReportPageSelectionDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewReportPageSelectionDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._pageNumberLabel = new System.Windows.Forms.Label();
            this._pageNumberTextbox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._pageNumberLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._pageNumberTextbox, 3, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _pageNumberLabel
            // 
            resources.ApplyResources(this._pageNumberLabel, "_pageNumberLabel");
            this._pageNumberLabel.Name = "_pageNumberLabel";
            // 
            // _pageNumberTextbox
            // 
            this._pageNumberTextbox.AcceptsReturn = true;
            resources.ApplyResources(this._pageNumberTextbox, "_pageNumberTextbox");
            this._pageNumberTextbox.Name = "_pageNumberTextbox";
            // 
            // ViewReportPageSelectionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ViewReportPageSelectionDialog";
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label _pageNumberLabel;
        private System.Windows.Forms.TextBox _pageNumberTextbox;


    }
}
