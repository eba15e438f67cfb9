/*
 * Hosts popup user controls stacked in one panel that fills the form, and treats the front-most
 * one as current. mCurrentCtrlKey names that current control and mUserControls records the name of
 * each control added. AddUserControl either brings an already hosted control forward or adds a new
 * one and grows the form to fit it. RemoveUserControl drops only the current control, then makes
 * the next top control current or sends the panel back when none are left. Load applies the shared
 * branding icon and title.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Gartelix.Client.UI.Configuration
{
    public class AdvancedConfigurationForm : Form
    {

        /// <summary>
        /// Name of the control now in front, used as the key by ContainsKey and RemoveByKey; empty
        /// when nothing is hosted.
        /// </summary>
        private String mCurrentCtrlKey = String.Empty;
        /// <summary>
        /// Holds control names (strings), not controls; its Count decides whether a removal leaves
        /// the panel empty.
        /// </summary>
        private ArrayList mUserControls = new ArrayList();

        public AdvancedConfigurationForm()
        {
            InitializeComponent();
        }

        #region Property and Methods to add and remove a specific popup controls.
        /// <summary>
        /// A control already hosted is only brought to the front and its name becomes the current
        /// key. A new control is renamed to ctrlKey, and that name becomes the key for ContainsKey,
        /// RemoveByKey and mUserControls.
        /// </summary>
        public void AddUserControl (UserControl ctrl, string ctrlKey)
        {                   
            // True only when ctrl is already a direct child of the panel, so a re-added control is
            // not added twice.
            if (mUserControlPanel.Contains(ctrl))
            {
                Control[] cCtrl = mUserControlPanel.Controls.Find(ctrl.Name, false);
                if (cCtrl != null)
                {
                    cCtrl[0].BringToFront();
                    mCurrentCtrlKey = cCtrl[0].Name;
                    mUserControlPanel.BringToFront();
                    return;
                }
            }


            mUserControlPanel.SuspendLayout();
            // The name must be set before Controls.Add so the later key lookups in
            // RemoveUserControl find this control under ctrlKey.
            ctrl.Name = mCurrentCtrlKey = ctrlKey;
            ctrl.Dock = DockStyle.Fill;
            mUserControlPanel.Controls.Add(ctrl);
            ctrl.Parent = mUserControlPanel;
            mUserControls.Add(ctrl.Name);
            ctrl.BringToFront();

            // The form grows by the size difference, and the panel grows with it because it is
            // docked to fill. Example: panel 264 high, control 300 high, so the form grows by 36.
            if (ctrl.Size.Height > mUserControlPanel.Size.Height)
            {
                this.Size = new Size(this.Size.Width, this.Size.Height + (ctrl.Size.Height - mUserControlPanel.Size.Height));
            } 
            if (ctrl.Size.Width > mUserControlPanel.Size.Width)
            {
                this.Size = new Size(this.Size.Width + (ctrl.Size.Width - mUserControlPanel.Size.Width), this.Size.Height);
            }

            // Raises the panel within the form so the hosted control shows above anything else
            // there.
            mUserControlPanel.BringToFront();
            mUserControlPanel.ResumeLayout();
        }
    
        // only remove the current child control
        public void RemoveUserControl()
        {
            // Does nothing when the key is not present, for example after the last control was
            // removed and the key was reset to empty.
            if (mUserControlPanel.Controls.ContainsKey(mCurrentCtrlKey))
            {
                mUserControlPanel.SuspendLayout();
                mUserControlPanel.Controls.RemoveByKey(mCurrentCtrlKey);
                // ArrayList.Remove drops only the first entry equal to the key.
                mUserControls.Remove(mCurrentCtrlKey);
                if (mUserControls.Count == 0)
                {
                    mCurrentCtrlKey = String.Empty;
                    mUserControlPanel.SendToBack();
                }
                else
                {
                    // Index 0 of a Controls collection is the top of the z-order, so the control
                    // that was in front before the removed one becomes current.
                    Control ctrl = mUserControlPanel.Controls[0];
                    mCurrentCtrlKey = ctrl.Name;
                    ctrl.BringToFront();
                    mUserControlPanel.BringToFront();
                }
                mUserControlPanel.ResumeLayout();
            }
        }

        private void AdvancedConfigurationForm_CancelClicked()
        {
            this.RemoveUserControl();   
            
        }

        private void AdvancedConfigurationForm_CloseScreenControl()
        {
            this.RemoveUserControl();   
        }
        #endregion

        private void AdvancedConfigurationForm_Load(object sender, EventArgs e)
        {
            this.DoBranding();
        }

        /// <summary>
        /// Takes the window icon and the title text from the shared Branding instance.
        /// </summary>
        private void DoBranding()
        {
            Tanagra.Utility.Branding branding = Tanagra.Utility.Branding.Instance;
            branding.SetWindowIcon(this);

            string title = branding.GetName(Tanagra.Utility.Branding.NameType.AdvancedConfig);
            this.Text = title;
        }

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mUserControlPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mUserControlPanel
            // 
            this.mUserControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mUserControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mUserControlPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mUserControlPanel.Name = "mUserControlPanel";
            this.mUserControlPanel.Size = new System.Drawing.Size(284, 264);
            this.mUserControlPanel.TabIndex = 6;
            // 
            // AdvancedConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Controls.Add(this.mUserControlPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedConfigurationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.AdvancedConfigurationForm_Load);
            this.ResumeLayout(false);

        }

        private Panel mUserControlPanel;
        #endregion
    }
}
