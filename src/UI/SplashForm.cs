/*
 * A borderless, centred splash window with no control box and no taskbar entry. CloseForm may be
 * called from any thread, because it marshals the Close call onto the form's own thread through
 * Invoke.
 */
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI
{
    public class SplashForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        public SplashForm()
        {
            InitializeComponent();
        }

        public void CloseForm()
        {
            // Form.Close must run on the thread that created the form, so a call from another
            // thread is re-sent to that thread before returning.
            if (InvokeRequired)
            {
                LansaRio.Common.Util.Generic.VoidDelegate del = new LansaRio.Common.Util.Generic.VoidDelegate(CloseForm);

                Invoke(del);
                return;
            }
            Close();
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(649, 372);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
