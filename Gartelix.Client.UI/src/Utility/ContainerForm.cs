/*
 * Borderless form, hidden from the taskbar, that applies branding to its icon and caption on load
 * and pushes itself to the foreground when first shown. It does not act on losing activation or on
 * Alt+F4 itself; it turns both into events. Deactivation raises OnLoseFocus unless AllowDeactivate
 * is true. Alt+F4 is marked handled and raises OnAltF4. Each event is raised only when something
 * has subscribed.
 */
using System;

namespace Gartelix.Client.UI.Utility
{
    public class ContainerForm : System.Windows.Forms.Form
    {
        public delegate void ContainerFormLostFocusDelegate();
        public event ContainerFormLostFocusDelegate OnLoseFocus;

        public delegate void ContainerFormAltF4Delegate();
        public event ContainerFormAltF4Delegate OnAltF4;

        /// <summary>
        /// While false, every deactivation raises OnLoseFocus; set it true so the form can lose
        /// activation without raising the event.
        /// </summary>
        public bool AllowDeactivate = false;

        private System.ComponentModel.IContainer components = null;

        // Members
        private string mCurrentCtrlKey = string.Empty;
        private System.Collections.ArrayList mUserControls = new System.Collections.ArrayList();

        public ContainerForm()
        {
            InitializeComponent();

            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, false);
        }

        #region Form Handlers

        private void ContainerForm_Load(object sender, System.EventArgs e)
        {
            this.DoBranding();
        }
        #endregion

        #region Branding
        private void DoBranding()
        {
            // Apply Branding, just in case we missed it
            Tanagra.Utility.Branding branding = Tanagra.Utility.Branding.Instance;
            branding.SetWindowIcon(this);

            // Set the caption
            string caption = branding.GetName(Tanagra.Utility.Branding.NameType.WITH_C);
            this.Text = caption;
        }
        #endregion

        private void ContainerForm_Deactivate(object sender, System.EventArgs e)
        {
            if (false == AllowDeactivate && this.OnLoseFocus != null)
            {
                // Send out Hide Event
                this.OnLoseFocus();
            }
        }

        private void ContainerForm_Shown(object sender, System.EventArgs e)
        {
            // Turning TopMost on and then off lifts the window to the top of the z-order without
            // leaving it pinned above other windows; SetForegroundWindow then gives it input
            // focus.
            this.TopMost = true;
            this.TopMost = false;
            Tanagra.Interop.User32.SetForegroundWindow(this.Handle.ToInt32());
        }

        private void ContainerForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so this check runs even when a child
            // control has focus.
            if (e.Alt && e.KeyCode == System.Windows.Forms.Keys.F4)
            {
                e.Handled = true;

                if (this.OnAltF4 != null)
                {
                    // Send out Event
                    this.OnAltF4();
                }
            }
        }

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
            // ContainerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(100, 100);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "ContainerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LightBoxForm";
            this.Deactivate += new System.EventHandler(this.ContainerForm_Deactivate);
            this.Load += new System.EventHandler(this.ContainerForm_Load);
            this.Shown += new System.EventHandler(this.ContainerForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ContainerForm_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
