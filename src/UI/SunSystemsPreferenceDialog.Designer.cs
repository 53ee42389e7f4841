namespace Dorveren.SunSystems.V4.UI
{
    partial class SunSystemsPreferenceDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SunSystemsPreferenceDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._restoreDefaultsButton = new System.Windows.Forms.Button();
            this._categoryColumnsCtrol = new System.Windows.Forms.NumericUpDown();
            this._operatorButtonsCtrol = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._categoryColumnsCtrol)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._restoreDefaultsButton, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this._categoryColumnsCtrol, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this._operatorButtonsCtrol, 2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _restoreDefaultsButton
            // 
            resources.ApplyResources(this._restoreDefaultsButton, "_restoreDefaultsButton");
            this._restoreDefaultsButton.Name = "_restoreDefaultsButton";
            this._restoreDefaultsButton.UseVisualStyleBackColor = true;
            this._restoreDefaultsButton.Click += new System.EventHandler(this.RestoreDefaultsButton_Click);
            // 
            // _categoryColumnsCtrol
            // 
            resources.ApplyResources(this._categoryColumnsCtrol, "_categoryColumnsCtrol");
            this._categoryColumnsCtrol.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this._categoryColumnsCtrol.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._categoryColumnsCtrol.Name = "_categoryColumnsCtrol";
            this._categoryColumnsCtrol.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _operatorButtonsCtrol
            // 
            resources.ApplyResources(this._operatorButtonsCtrol, "_operatorButtonsCtrol");
            this._operatorButtonsCtrol.Name = "_operatorButtonsCtrol";
            this._operatorButtonsCtrol.UseVisualStyleBackColor = true;
            // 
            // SunSystemsPreferenceDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SunSystemsPreferenceDialog";
            this.ShowIcon = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnF1Press);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._categoryColumnsCtrol)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button _restoreDefaultsButton;
        private System.Windows.Forms.NumericUpDown _categoryColumnsCtrol;
        private System.Windows.Forms.CheckBox _operatorButtonsCtrol;

    }
}
