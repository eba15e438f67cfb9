namespace Gartelix.Client.UI.Restore
{
    partial class RestoreSelectionCtrl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreSelectionCtrl));
            this.mTipLabel = new System.Windows.Forms.Label();
            this.mRestoreQuestionPanel = new System.Windows.Forms.Panel();
            this.mRestoreQuestionLabel = new System.Windows.Forms.Label();
            this.mYesRadioButton = new System.Windows.Forms.RadioButton();
            this.mNoRadioButton = new System.Windows.Forms.RadioButton();
            this.mSelectRestoreLocPanel = new System.Windows.Forms.Panel();
            this.mRestorePathLabel = new System.Windows.Forms.Label();
            this.mBrowseButton = new Tanagra.Utility.CustomButton();
            this.mSelectRestoreLocLabel = new System.Windows.Forms.Label();
            this.mLeftButton = new Tanagra.Utility.CustomButton();
            this.mRightButton = new Tanagra.Utility.CustomButton();
            this.mBoldLabel = new System.Windows.Forms.Label();
            this.mRestoreQuestionPanel.SuspendLayout();
            this.mSelectRestoreLocPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTipLabel
            // 
            resources.ApplyResources(this.mTipLabel, "mTipLabel");
            this.mTipLabel.Name = "mTipLabel";
            // 
            // mRestoreQuestionPanel
            // 
            resources.ApplyResources(this.mRestoreQuestionPanel, "mRestoreQuestionPanel");
            this.mRestoreQuestionPanel.Controls.Add(this.mRestoreQuestionLabel);
            this.mRestoreQuestionPanel.Controls.Add(this.mYesRadioButton);
            this.mRestoreQuestionPanel.Controls.Add(this.mNoRadioButton);
            this.mRestoreQuestionPanel.Name = "mRestoreQuestionPanel";
            // 
            // mRestoreQuestionLabel
            // 
            resources.ApplyResources(this.mRestoreQuestionLabel, "mRestoreQuestionLabel");
            this.mRestoreQuestionLabel.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.mRestoreQuestionLabel.Name = "mRestoreQuestionLabel";
            // 
            // mYesRadioButton
            // 
            resources.ApplyResources(this.mYesRadioButton, "mYesRadioButton");
            this.mYesRadioButton.Checked = true;
            this.mYesRadioButton.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.mYesRadioButton.Name = "mYesRadioButton";
            this.mYesRadioButton.TabStop = true;
            this.mYesRadioButton.UseVisualStyleBackColor = true;
            this.mYesRadioButton.CheckedChanged += new System.EventHandler(this.mYesRadioButton_CheckedChanged);
            // 
            // mNoRadioButton
            // 
            resources.ApplyResources(this.mNoRadioButton, "mNoRadioButton");
            this.mNoRadioButton.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.mNoRadioButton.Name = "mNoRadioButton";
            this.mNoRadioButton.UseVisualStyleBackColor = true;
            this.mNoRadioButton.CheckedChanged += new System.EventHandler(this.mNoRadioButton_CheckedChanged);
            // 
            // mSelectRestoreLocPanel
            // 
            resources.ApplyResources(this.mSelectRestoreLocPanel, "mSelectRestoreLocPanel");
            this.mSelectRestoreLocPanel.Controls.Add(this.mRestorePathLabel);
            this.mSelectRestoreLocPanel.Controls.Add(this.mBrowseButton);
            this.mSelectRestoreLocPanel.Controls.Add(this.mSelectRestoreLocLabel);
            this.mSelectRestoreLocPanel.Name = "mSelectRestoreLocPanel";
            // 
            // mRestorePathLabel
            // 
            resources.ApplyResources(this.mRestorePathLabel, "mRestorePathLabel");
            this.mRestorePathLabel.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.mRestorePathLabel.Name = "mRestorePathLabel";
            // 
            // mBrowseButton
            // 
            resources.ApplyResources(this.mBrowseButton, "mBrowseButton");
            this.mBrowseButton.BackColor = System.Drawing.Color.Transparent;
            this.mBrowseButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.ClickImage")));
            this.mBrowseButton.CornerRadius = 0;
            this.mBrowseButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mBrowseButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.DisableImage")));
            this.mBrowseButton.ForeColor = System.Drawing.Color.Black;
            this.mBrowseButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.HoverImage")));
            this.mBrowseButton.Name = "mBrowseButton";
            this.mBrowseButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.NormalImage")));
            this.mBrowseButton.ShieldIcon = false;
            this.mBrowseButton.Click += new System.EventHandler(this.mBrowseButton_Click);
            // 
            // mSelectRestoreLocLabel
            // 
            resources.ApplyResources(this.mSelectRestoreLocLabel, "mSelectRestoreLocLabel");
            this.mSelectRestoreLocLabel.Name = "mSelectRestoreLocLabel";
            // 
            // mLeftButton
            // 
            resources.ApplyResources(this.mLeftButton, "mLeftButton");
            this.mLeftButton.BackColor = System.Drawing.Color.Transparent;
            this.mLeftButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.ClickImage")));
            this.mLeftButton.CornerRadius = 0;
            this.mLeftButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mLeftButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.DisableImage")));
            this.mLeftButton.ForeColor = System.Drawing.Color.Black;
            this.mLeftButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.HoverImage")));
            this.mLeftButton.Name = "mLeftButton";
            this.mLeftButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.NormalImage")));
            this.mLeftButton.ShieldIcon = false;
            this.mLeftButton.Click += new System.EventHandler(this.mLeftButton_Click);
            // 
            // mRightButton
            // 
            resources.ApplyResources(this.mRightButton, "mRightButton");
            this.mRightButton.BackColor = System.Drawing.Color.Transparent;
            this.mRightButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.ClickImage")));
            this.mRightButton.CornerRadius = 0;
            this.mRightButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mRightButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.DisableImage")));
            this.mRightButton.ForeColor = System.Drawing.Color.Black;
            this.mRightButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.HoverImage")));
            this.mRightButton.Name = "mRightButton";
            this.mRightButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.NormalImage")));
            this.mRightButton.ShieldIcon = false;
            this.mRightButton.Click += new System.EventHandler(this.mRightButton_Click);
            // 
            // mBoldLabel
            // 
            resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
            this.mBoldLabel.Name = "mBoldLabel";
            // 
            // RestoreSelectionCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mTipLabel);
            this.Controls.Add(this.mRestoreQuestionPanel);
            this.Controls.Add(this.mSelectRestoreLocPanel);
            this.Controls.Add(this.mLeftButton);
            this.Controls.Add(this.mRightButton);
            this.Controls.Add(this.mBoldLabel);
            this.DoubleBuffered = true;
            this.Name = "RestoreSelectionCtrl";
            this.mRestoreQuestionPanel.ResumeLayout(false);
            this.mSelectRestoreLocPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label mTipLabel;
        private System.Windows.Forms.Panel mRestoreQuestionPanel;
        private System.Windows.Forms.Label mRestoreQuestionLabel;
        private System.Windows.Forms.RadioButton mYesRadioButton;
        private System.Windows.Forms.RadioButton mNoRadioButton;
        private System.Windows.Forms.Panel mSelectRestoreLocPanel;
        private System.Windows.Forms.Label mRestorePathLabel;
        private Tanagra.Utility.CustomButton mBrowseButton;
        private System.Windows.Forms.Label mSelectRestoreLocLabel;
        private Tanagra.Utility.CustomButton mLeftButton;
        private Tanagra.Utility.CustomButton mRightButton;
        private System.Windows.Forms.Label mBoldLabel;
    }
}
