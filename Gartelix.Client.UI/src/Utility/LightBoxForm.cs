/*
 * Borderless black form at half opacity, kept out of the taskbar, that darkens whatever lies
 * beneath it. It has no behaviour of its own beyond raising OnGainFocus each time it is activated.
 * Subscribers can then react when the user clicks or switches to the shaded layer.
 */
using System;

namespace Gartelix.Client.UI.Utility
{
    public class LightBoxForm : System.Windows.Forms.Form
    {
        public delegate void LightBoxFormGainFocusDelegate();
        public event LightBoxFormGainFocusDelegate OnGainFocus;

        private System.ComponentModel.IContainer components = null;

        public LightBoxForm()
        {
            InitializeComponent();
            
            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, false);
        }

        #region Form Handlers
        private void LightBoxForm_Activated(object sender, System.EventArgs e)
        {
            // The event is raised only when a handler is attached, so activation with no
            // subscribers does nothing.
            if (this.OnGainFocus != null)
            {
                // Send out Gain Focus Event
                OnGainFocus();
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LightBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(966, 606);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LightBoxForm";
            this.Opacity = 0.5;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.Activated += new System.EventHandler(this.LightBoxForm_Activated);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
