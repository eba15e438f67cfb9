using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

using Gartelix.Client.UI.Resx;
using Tanagra.Utility;

namespace Gartelix.Client.UI
{
    partial class PlansPanelCtrl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlansPanelCtrl));
        	this.mLogLabel = new System.Windows.Forms.Label();
        	this.mRemoveLabel = new System.Windows.Forms.Label();
        	this.mSettingsLabel = new System.Windows.Forms.Label();
        	this.mPauseLabel = new System.Windows.Forms.Label();
        	this.mVerifyLabel = new System.Windows.Forms.Label();
        	this.mRestoreLabel = new System.Windows.Forms.Label();
        	this.mAddLabel = new System.Windows.Forms.Label();
        	this.mControlsPanelEx = new DevComponents.DotNetBar.PanelEx();
        	this.mRestoreCustomButton = new Tanagra.Utility.CustomButton();
        	this.mLogCustomButton = new Tanagra.Utility.CustomButton();
        	this.mRemoveCustomButton = new Tanagra.Utility.CustomButton();
        	this.mSettingsCustomButton = new Tanagra.Utility.CustomButton();
        	this.mPauseCustomButton = new Tanagra.Utility.CustomButton();
        	this.mCreateCustomButton = new Tanagra.Utility.CustomButton();
        	this.mVerifyCustomButton = new Tanagra.Utility.CustomButton();
        	this.mExpandableListPanel = new DevComponents.DotNetBar.ExpandablePanel();
        	this.mPlansListBox = new Tanagra.DataClad.UI.PanelListBox();
        	this.mControlsPanelEx.SuspendLayout();
        	this.mExpandableListPanel.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// mLogLabel
        	// 
        	resources.ApplyResources(this.mLogLabel, "mLogLabel");
        	this.mLogLabel.Name = "mLogLabel";
        	// 
        	// mRemoveLabel
        	// 
        	resources.ApplyResources(this.mRemoveLabel, "mRemoveLabel");
        	this.mRemoveLabel.Name = "mRemoveLabel";
        	// 
        	// mSettingsLabel
        	// 
        	resources.ApplyResources(this.mSettingsLabel, "mSettingsLabel");
        	this.mSettingsLabel.Name = "mSettingsLabel";
        	// 
        	// mPauseLabel
        	// 
        	resources.ApplyResources(this.mPauseLabel, "mPauseLabel");
        	this.mPauseLabel.Name = "mPauseLabel";
        	// 
        	// mVerifyLabel
        	// 
        	resources.ApplyResources(this.mVerifyLabel, "mVerifyLabel");
        	this.mVerifyLabel.Name = "mVerifyLabel";
        	// 
        	// mRestoreLabel
        	// 
        	resources.ApplyResources(this.mRestoreLabel, "mRestoreLabel");
        	this.mRestoreLabel.Name = "mRestoreLabel";
        	// 
        	// mAddLabel
        	// 
        	resources.ApplyResources(this.mAddLabel, "mAddLabel");
        	this.mAddLabel.Name = "mAddLabel";
        	// 
        	// mControlsPanelEx
        	// 
        	this.mControlsPanelEx.CanvasColor = System.Drawing.Color.Transparent;
        	this.mControlsPanelEx.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        	this.mControlsPanelEx.Controls.Add(this.mRestoreCustomButton);
        	this.mControlsPanelEx.Controls.Add(this.mLogCustomButton);
        	this.mControlsPanelEx.Controls.Add(this.mRemoveCustomButton);
        	this.mControlsPanelEx.Controls.Add(this.mSettingsCustomButton);
        	this.mControlsPanelEx.Controls.Add(this.mPauseCustomButton);
        	this.mControlsPanelEx.Controls.Add(this.mCreateCustomButton);
        	this.mControlsPanelEx.Controls.Add(this.mVerifyCustomButton);
        	this.mControlsPanelEx.Controls.Add(this.mLogLabel);
        	this.mControlsPanelEx.Controls.Add(this.mRemoveLabel);
        	this.mControlsPanelEx.Controls.Add(this.mSettingsLabel);
        	this.mControlsPanelEx.Controls.Add(this.mPauseLabel);
        	this.mControlsPanelEx.Controls.Add(this.mVerifyLabel);
        	this.mControlsPanelEx.Controls.Add(this.mRestoreLabel);
        	this.mControlsPanelEx.Controls.Add(this.mAddLabel);
        	resources.ApplyResources(this.mControlsPanelEx, "mControlsPanelEx");
        	this.mControlsPanelEx.Name = "mControlsPanelEx";
        	this.mControlsPanelEx.Style.Alignment = System.Drawing.StringAlignment.Center;
        	this.mControlsPanelEx.Style.BackColor1.Color = System.Drawing.Color.White;
        	this.mControlsPanelEx.Style.BackColor2.Color = System.Drawing.Color.Silver;
        	this.mControlsPanelEx.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        	this.mControlsPanelEx.Style.BorderColor.Color = System.Drawing.Color.LightGray;
        	this.mControlsPanelEx.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        	this.mControlsPanelEx.Style.GradientAngle = 90;
        	// 
        	// mRestoreCustomButton
        	// 
        	this.mRestoreCustomButton.BackColor = System.Drawing.Color.Transparent;
        	this.mRestoreCustomButton.ClickImage = global::Gartelix.Client.UI.FormStrings.t_restore_click;
        	this.mRestoreCustomButton.CornerRadius = 0;
        	this.mRestoreCustomButton.Cursor = System.Windows.Forms.Cursors.Hand;
        	this.mRestoreCustomButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRestoreCustomButton.DisableImage")));
        	this.mRestoreCustomButton.ForeColor = System.Drawing.Color.Black;
        	this.mRestoreCustomButton.HoverImage = global::Gartelix.Client.UI.FormStrings.t_restore_hover;
        	resources.ApplyResources(this.mRestoreCustomButton, "mRestoreCustomButton");
        	this.mRestoreCustomButton.Name = "mRestoreCustomButton";
        	this.mRestoreCustomButton.NormalImage = global::Gartelix.Client.UI.FormStrings.t_restore_normal;
        	this.mRestoreCustomButton.ShieldIcon = false;
        	this.mRestoreCustomButton.Text = null;
        	this.mRestoreCustomButton.Click += new System.EventHandler(this.mRestoreButton_Click);
        	// 
        	// mLogCustomButton
        	// 
        	resources.ApplyResources(this.mLogCustomButton, "mLogCustomButton");
        	this.mLogCustomButton.BackColor = System.Drawing.Color.Transparent;
        	this.mLogCustomButton.ClickImage = global::Gartelix.Client.UI.FormStrings.t_log_click;
        	this.mLogCustomButton.CornerRadius = 0;
        	this.mLogCustomButton.Cursor = System.Windows.Forms.Cursors.Hand;
        	this.mLogCustomButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mLogCustomButton.DisableImage")));
        	this.mLogCustomButton.ForeColor = System.Drawing.Color.Black;
        	this.mLogCustomButton.HoverImage = global::Gartelix.Client.UI.FormStrings.t_log_hover;
        	this.mLogCustomButton.Name = "mLogCustomButton";
        	this.mLogCustomButton.NormalImage = global::Gartelix.Client.UI.FormStrings.t_log_normal;
        	this.mLogCustomButton.ShieldIcon = false;
        	this.mLogCustomButton.Text = null;
        	// 
        	// mRemoveCustomButton
        	// 
        	resources.ApplyResources(this.mRemoveCustomButton, "mRemoveCustomButton");
        	this.mRemoveCustomButton.BackColor = System.Drawing.Color.Transparent;
        	this.mRemoveCustomButton.ClickImage = global::Gartelix.Client.UI.FormStrings.t_remove_click;
        	this.mRemoveCustomButton.CornerRadius = 0;
        	this.mRemoveCustomButton.Cursor = System.Windows.Forms.Cursors.Hand;
        	this.mRemoveCustomButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRemoveCustomButton.DisableImage")));
        	this.mRemoveCustomButton.ForeColor = System.Drawing.Color.Black;
        	this.mRemoveCustomButton.HoverImage = global::Gartelix.Client.UI.FormStrings.t_remove_hover;
        	this.mRemoveCustomButton.Name = "mRemoveCustomButton";
        	this.mRemoveCustomButton.NormalImage = global::Gartelix.Client.UI.FormStrings.t_remove_normal;
        	this.mRemoveCustomButton.ShieldIcon = false;
        	this.mRemoveCustomButton.Text = null;
        	// 
        	// mSettingsCustomButton
        	// 
        	resources.ApplyResources(this.mSettingsCustomButton, "mSettingsCustomButton");
        	this.mSettingsCustomButton.BackColor = System.Drawing.Color.Transparent;
        	this.mSettingsCustomButton.ClickImage = global::Gartelix.Client.UI.FormStrings.t_settings_click;
        	this.mSettingsCustomButton.CornerRadius = 0;
        	this.mSettingsCustomButton.Cursor = System.Windows.Forms.Cursors.Hand;
        	this.mSettingsCustomButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mSettingsCustomButton.DisableImage")));
        	this.mSettingsCustomButton.ForeColor = System.Drawing.Color.Black;
        	this.mSettingsCustomButton.HoverImage = global::Gartelix.Client.UI.FormStrings.t_settings_hover;
        	this.mSettingsCustomButton.Name = "mSettingsCustomButton";
        	this.mSettingsCustomButton.NormalImage = global::Gartelix.Client.UI.FormStrings.t_settings_normal;
        	this.mSettingsCustomButton.ShieldIcon = false;
        	this.mSettingsCustomButton.Text = null;
        	this.mSettingsCustomButton.Click += new System.EventHandler(this.mSettingsCustomButton_Click);
        	// 
        	// mPauseCustomButton
        	// 
        	resources.ApplyResources(this.mPauseCustomButton, "mPauseCustomButton");
        	this.mPauseCustomButton.BackColor = System.Drawing.Color.Transparent;
        	this.mPauseCustomButton.ClickImage = global::Gartelix.Client.UI.FormStrings.t_pause_click;
        	this.mPauseCustomButton.CornerRadius = 0;
        	this.mPauseCustomButton.Cursor = System.Windows.Forms.Cursors.Hand;
        	this.mPauseCustomButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mPauseCustomButton.DisableImage")));
        	this.mPauseCustomButton.ForeColor = System.Drawing.Color.Black;
        	this.mPauseCustomButton.HoverImage = global::Gartelix.Client.UI.FormStrings.t_pause_hover;
        	this.mPauseCustomButton.Name = "mPauseCustomButton";
        	this.mPauseCustomButton.NormalImage = global::Gartelix.Client.UI.FormStrings.t_pause_normal;
        	this.mPauseCustomButton.ShieldIcon = false;
        	this.mPauseCustomButton.Text = null;
        	// 
        	// mCreateCustomButton
        	// 
        	this.mCreateCustomButton.BackColor = System.Drawing.Color.Transparent;
        	this.mCreateCustomButton.ClickImage = global::Gartelix.Client.UI.FormStrings.t_create_click;
        	this.mCreateCustomButton.CornerRadius = 0;
        	this.mCreateCustomButton.Cursor = System.Windows.Forms.Cursors.Hand;
        	this.mCreateCustomButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCreateCustomButton.DisableImage")));
        	this.mCreateCustomButton.ForeColor = System.Drawing.Color.Black;
        	this.mCreateCustomButton.HoverImage = global::Gartelix.Client.UI.FormStrings.t_create_hover;
        	resources.ApplyResources(this.mCreateCustomButton, "mCreateCustomButton");
        	this.mCreateCustomButton.Name = "mCreateCustomButton";
        	this.mCreateCustomButton.NormalImage = global::Gartelix.Client.UI.FormStrings.t_create_normal;
        	this.mCreateCustomButton.ShieldIcon = false;
        	this.mCreateCustomButton.Text = null;
        	// 
        	// mVerifyCustomButton
        	// 
        	resources.ApplyResources(this.mVerifyCustomButton, "mVerifyCustomButton");
        	this.mVerifyCustomButton.BackColor = System.Drawing.Color.Transparent;
        	this.mVerifyCustomButton.ClickImage = global::Gartelix.Client.UI.FormStrings.t_verify_click;
        	this.mVerifyCustomButton.CornerRadius = 0;
        	this.mVerifyCustomButton.Cursor = System.Windows.Forms.Cursors.Hand;
        	this.mVerifyCustomButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mVerifyCustomButton.DisableImage")));
        	this.mVerifyCustomButton.ForeColor = System.Drawing.Color.Black;
        	this.mVerifyCustomButton.HoverImage = global::Gartelix.Client.UI.FormStrings.t_verify_hover;
        	this.mVerifyCustomButton.Name = "mVerifyCustomButton";
        	this.mVerifyCustomButton.NormalImage = global::Gartelix.Client.UI.FormStrings.t_verify_normal;
        	this.mVerifyCustomButton.ShieldIcon = false;
        	this.mVerifyCustomButton.Text = null;
        	// 
        	// mExpandableListPanel
        	// 
        	resources.ApplyResources(this.mExpandableListPanel, "mExpandableListPanel");
        	this.mExpandableListPanel.CanvasColor = System.Drawing.Color.Transparent;
        	this.mExpandableListPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        	this.mExpandableListPanel.Controls.Add(this.mPlansListBox);
        	this.mExpandableListPanel.ExpandOnTitleClick = true;
        	this.mExpandableListPanel.Name = "mExpandableListPanel";
        	// 
        	// 
        	// 
        	this.mExpandableListPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
        	this.mExpandableListPanel.Style.BackColor1.Color = System.Drawing.Color.White;
        	this.mExpandableListPanel.Style.BackColor2.Color = System.Drawing.Color.White;
        	this.mExpandableListPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        	this.mExpandableListPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
        	this.mExpandableListPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
        	this.mExpandableListPanel.Style.GradientAngle = 90;
        	// 
        	// 
        	// 
        	this.mExpandableListPanel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
        	this.mExpandableListPanel.TitleStyle.BackColor1.Color = System.Drawing.Color.White;
        	this.mExpandableListPanel.TitleStyle.BackColor2.Color = System.Drawing.Color.Silver;
        	this.mExpandableListPanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
        	this.mExpandableListPanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        	this.mExpandableListPanel.TitleStyle.Font = new System.Drawing.Font("Tahoma", 9F);
        	this.mExpandableListPanel.TitleStyle.ForeColor.Color = System.Drawing.Color.Black;
        	this.mExpandableListPanel.TitleStyle.GradientAngle = 90;
        	this.mExpandableListPanel.ExpandedChanged += new DevComponents.DotNetBar.ExpandChangeEventHandler(this.mExpandableListPanel_ExpandedChanged);
        	// 
        	// mPlansListBox
        	// 
        	resources.ApplyResources(this.mPlansListBox, "mPlansListBox");
        	this.mPlansListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        	this.mPlansListBox.DrawBorder = true;
        	this.mPlansListBox.FillPanel = false;
        	this.mPlansListBox.Name = "mPlansListBox";
        	this.mPlansListBox.SelectColor = System.Drawing.Color.Black;
        	// 
        	// PlansPanelCtrl
        	// 
        	resources.ApplyResources(this, "$this");
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.BackColor = System.Drawing.Color.Transparent;
        	this.Controls.Add(this.mExpandableListPanel);
        	this.Controls.Add(this.mControlsPanelEx);
        	this.ForeColor = System.Drawing.Color.Black;
        	this.Name = "PlansPanelCtrl";
        	this.Load += new System.EventHandler(this.PlansPanelCtrl_Load);
        	this.mControlsPanelEx.ResumeLayout(false);
        	this.mExpandableListPanel.ResumeLayout(false);
        	this.ResumeLayout(false);
        }
        #endregion

        private Label mLogLabel;
        private Label mRemoveLabel;
        private Label mSettingsLabel;
        private Label mPauseLabel;
        private Label mVerifyLabel;
        private Label mRestoreLabel;
        private Label mAddLabel;
        private PanelEx mControlsPanelEx;
        private ExpandablePanel mExpandableListPanel;
        private Tanagra.DataClad.UI.PanelListBox mPlansListBox;
        private CustomButton mVerifyCustomButton;
        private CustomButton mCreateCustomButton;
        private CustomButton mPauseCustomButton;
        private CustomButton mLogCustomButton;
        private CustomButton mRemoveCustomButton;
        private CustomButton mSettingsCustomButton;
        private CustomButton mRestoreCustomButton;
    }
}
