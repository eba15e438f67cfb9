namespace Gartelix.Client.UI.Configuration
{
    partial class SmartTagCtrl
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


            if (this.mTagScanThread != null && this.mTagScanThread.IsRunning)
            {
                mTagScanThread.Stop();
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartTagCtrl));
            this.label6 = new System.Windows.Forms.Label();
            this.mSelectedTagFolderListView = new System.Windows.Forms.ListView();
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.mCheckAllTagsCheckBox = new System.Windows.Forms.CheckBox();
            this.mPreviewGroupBox = new System.Windows.Forms.GroupBox();
            this.mThumbnailFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.mTagsListView = new System.Windows.Forms.ListView();
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.label4 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.mScanningPanel = new System.Windows.Forms.Panel();
            this.mAdvancedOptionsPanel = new System.Windows.Forms.Panel();
            this.mAddButton = new Tanagra.Utility.CustomButton();
            this.mRemoveButton = new Tanagra.Utility.CustomButton();
            this.mAdvancedOptionsButton = new Tanagra.Utility.CustomButton();
            this.mThumbnailToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mFolderBrowserDialog = new Vista.Api.FolderBrowserDialog();
            this.mScanningForTagsLabel = new System.Windows.Forms.Label();
            this.mPreviewGroupBox.SuspendLayout();
            this.panel3.SuspendLayout();
            this.mScanningPanel.SuspendLayout();
            this.mAdvancedOptionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // mSelectedTagFolderListView
            // 
            resources.ApplyResources(this.mSelectedTagFolderListView, "mSelectedTagFolderListView");
            this.mSelectedTagFolderListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mSelectedTagFolderListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            this.mSelectedTagFolderListView.FullRowSelect = true;
            this.mSelectedTagFolderListView.GridLines = true;
            this.mSelectedTagFolderListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.mSelectedTagFolderListView.HideSelection = false;
            this.mSelectedTagFolderListView.Name = "mSelectedTagFolderListView";
            this.mSelectedTagFolderListView.UseCompatibleStateImageBehavior = false;
            this.mSelectedTagFolderListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // mCheckAllTagsCheckBox
            // 
            resources.ApplyResources(this.mCheckAllTagsCheckBox, "mCheckAllTagsCheckBox");
            this.mCheckAllTagsCheckBox.Name = "mCheckAllTagsCheckBox";
            this.mCheckAllTagsCheckBox.UseVisualStyleBackColor = true;
            this.mCheckAllTagsCheckBox.CheckedChanged += new System.EventHandler(this.mCheckAllTagsCheckBox_CheckedChanged);
            // 
            // mPreviewGroupBox
            // 
            resources.ApplyResources(this.mPreviewGroupBox, "mPreviewGroupBox");
            this.mPreviewGroupBox.BackColor = System.Drawing.Color.White;
            this.mPreviewGroupBox.Controls.Add(this.mThumbnailFlowLayoutPanel);
            this.mPreviewGroupBox.Name = "mPreviewGroupBox";
            this.mPreviewGroupBox.TabStop = false;
            // 
            // mThumbnailFlowLayoutPanel
            // 
            resources.ApplyResources(this.mThumbnailFlowLayoutPanel, "mThumbnailFlowLayoutPanel");
            this.mThumbnailFlowLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.mThumbnailFlowLayoutPanel.Name = "mThumbnailFlowLayoutPanel";
            // 
            // mTagsListView
            // 
            resources.ApplyResources(this.mTagsListView, "mTagsListView");
            this.mTagsListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mTagsListView.CheckBoxes = true;
            this.mTagsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.mTagsListView.FullRowSelect = true;
            this.mTagsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.mTagsListView.MultiSelect = false;
            this.mTagsListView.Name = "mTagsListView";
            this.mTagsListView.UseCompatibleStateImageBehavior = false;
            this.mTagsListView.View = System.Windows.Forms.View.Details;
            this.mTagsListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.mTagsListView_ItemCheck);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panel3.Controls.Add(this.label5);
            this.panel3.Name = "panel3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // mScanningPanel
            // 
            resources.ApplyResources(this.mScanningPanel, "mScanningPanel");
            this.mScanningPanel.Controls.Add(this.mScanningForTagsLabel);
            this.mScanningPanel.Name = "mScanningPanel";
            // 
            // mAdvancedOptionsPanel
            // 
            resources.ApplyResources(this.mAdvancedOptionsPanel, "mAdvancedOptionsPanel");
            this.mAdvancedOptionsPanel.Controls.Add(this.mSelectedTagFolderListView);
            this.mAdvancedOptionsPanel.Controls.Add(this.label6);
            this.mAdvancedOptionsPanel.Controls.Add(this.mAddButton);
            this.mAdvancedOptionsPanel.Controls.Add(this.mRemoveButton);
            this.mAdvancedOptionsPanel.Name = "mAdvancedOptionsPanel";
            // 
            // mAddButton
            // 
            resources.ApplyResources(this.mAddButton, "mAddButton");
            this.mAddButton.BackColor = System.Drawing.Color.Transparent;
            this.mAddButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mAddButton.ClickImage")));
            this.mAddButton.CornerRadius = 0;
            this.mAddButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mAddButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mAddButton.DisableImage")));
            this.mAddButton.ForeColor = System.Drawing.Color.Black;
            this.mAddButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mAddButton.HoverImage")));
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mAddButton.NormalImage")));
            this.mAddButton.ShieldIcon = false;
            this.mAddButton.Click += new System.EventHandler(this.mAddButton_Click);
            // 
            // mRemoveButton
            // 
            resources.ApplyResources(this.mRemoveButton, "mRemoveButton");
            this.mRemoveButton.BackColor = System.Drawing.Color.Transparent;
            this.mRemoveButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRemoveButton.ClickImage")));
            this.mRemoveButton.CornerRadius = 0;
            this.mRemoveButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mRemoveButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRemoveButton.DisableImage")));
            this.mRemoveButton.ForeColor = System.Drawing.Color.Black;
            this.mRemoveButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRemoveButton.HoverImage")));
            this.mRemoveButton.Name = "mRemoveButton";
            this.mRemoveButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRemoveButton.NormalImage")));
            this.mRemoveButton.ShieldIcon = false;
            this.mRemoveButton.Click += new System.EventHandler(this.mRemoveButton_Click);
            // 
            // mAdvancedOptionsButton
            // 
            resources.ApplyResources(this.mAdvancedOptionsButton, "mAdvancedOptionsButton");
            this.mAdvancedOptionsButton.BackColor = System.Drawing.Color.Transparent;
            this.mAdvancedOptionsButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.ClickImage")));
            this.mAdvancedOptionsButton.CornerRadius = 0;
            this.mAdvancedOptionsButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mAdvancedOptionsButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.DisableImage")));
            this.mAdvancedOptionsButton.ForeColor = System.Drawing.Color.Black;
            this.mAdvancedOptionsButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.HoverImage")));
            this.mAdvancedOptionsButton.Name = "mAdvancedOptionsButton";
            this.mAdvancedOptionsButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.NormalImage")));
            this.mAdvancedOptionsButton.ShieldIcon = false;
            this.mAdvancedOptionsButton.Click += new System.EventHandler(this.mAdvancedOptionsButton_Click);
            // 
            // mScanningForTagsLabel
            // 
            this.mScanningForTagsLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mScanningForTagsLabel, "mScanningForTagsLabel");
            this.mScanningForTagsLabel.Name = "mScanningForTagsLabel";
            // 
            // SmartTagCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mAdvancedOptionsPanel);
            this.Controls.Add(this.mScanningPanel);
            this.Controls.Add(this.mAdvancedOptionsButton);
            this.Controls.Add(this.mCheckAllTagsCheckBox);
            this.Controls.Add(this.mPreviewGroupBox);
            this.Controls.Add(this.mTagsListView);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel3);
            this.Name = "SmartTagCtrl";
            this.Load += new System.EventHandler(this.SmartTagCtrl_Load);
            this.mPreviewGroupBox.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.mScanningPanel.ResumeLayout(false);
            this.mAdvancedOptionsPanel.ResumeLayout(false);
            this.mAdvancedOptionsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListView mSelectedTagFolderListView;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.CheckBox mCheckAllTagsCheckBox;
        private System.Windows.Forms.GroupBox mPreviewGroupBox;
        private System.Windows.Forms.ListView mTagsListView;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label5;
        private Tanagra.Utility.CustomButton mAdvancedOptionsButton;
        private Tanagra.Utility.CustomButton mAddButton;
        private Tanagra.Utility.CustomButton mRemoveButton;
        private System.Windows.Forms.Panel mScanningPanel;
        private System.Windows.Forms.Panel mAdvancedOptionsPanel;
        private System.Windows.Forms.FlowLayoutPanel mThumbnailFlowLayoutPanel;
        private System.Windows.Forms.ToolTip mThumbnailToolTip;
        private Vista.Api.FolderBrowserDialog mFolderBrowserDialog;
        private System.Windows.Forms.Label mScanningForTagsLabel;
    }
}
