namespace Gartelix.Client.UI.RegistrationInfo {
    partial class RegistrationInfoCtrl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationInfoCtrl));
            this.mEmail = new System.Windows.Forms.Label();
            this.mStorageInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.mUpgradeBtn = new Tanagra.Utility.CustomButton();
            this.mTotalSpaceLabel = new System.Windows.Forms.Label();
            this.mInUseLabel = new System.Windows.Forms.Label();
            this.mProductKeyLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mAccountLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mSpaceProgressBar = new System.Windows.Forms.ProgressBar();
            this.mUsername = new System.Windows.Forms.Label();
            this.mLogoPic = new System.Windows.Forms.PictureBox();
            this.mFirstName = new System.Windows.Forms.Label();
            this.mUserInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.mUsernameInfo = new System.Windows.Forms.Label();
            this.mLastNameTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mFirstNameTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mLastName = new System.Windows.Forms.Label();
            this.mEmailInfo = new System.Windows.Forms.Label();
            this.mNotAuthenticatedLabel = new System.Windows.Forms.Label();
            this.mCancelBtn = new Tanagra.Utility.CustomButton();
            this.mSaveBtn = new Tanagra.Utility.CustomButton();
            this.mStorageInfoGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).BeginInit();
            this.mUserInfoGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mEmail
            // 
            resources.ApplyResources(this.mEmail, "mEmail");
            this.mEmail.Name = "mEmail";
            // 
            // mStorageInfoGroupBox
            // 
            resources.ApplyResources(this.mStorageInfoGroupBox, "mStorageInfoGroupBox");
            this.mStorageInfoGroupBox.Controls.Add(this.mUpgradeBtn);
            this.mStorageInfoGroupBox.Controls.Add(this.mTotalSpaceLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mInUseLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mProductKeyLinkLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mAccountLinkLabel);
            this.mStorageInfoGroupBox.Controls.Add(this.mSpaceProgressBar);
            this.mStorageInfoGroupBox.Name = "mStorageInfoGroupBox";
            this.mStorageInfoGroupBox.TabStop = false;
            // 
            // mUpgradeBtn
            // 
            resources.ApplyResources(this.mUpgradeBtn, "mUpgradeBtn");
            this.mUpgradeBtn.BackColor = System.Drawing.Color.Transparent;
            this.mUpgradeBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mUpgradeBtn.ClickImage")));
            this.mUpgradeBtn.CornerRadius = 0;
            this.mUpgradeBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mUpgradeBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mUpgradeBtn.DisableImage")));
            this.mUpgradeBtn.ForeColor = System.Drawing.Color.Black;
            this.mUpgradeBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mUpgradeBtn.HoverImage")));
            this.mUpgradeBtn.Name = "mUpgradeBtn";
            this.mUpgradeBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mUpgradeBtn.NormalImage")));
            this.mUpgradeBtn.ShieldIcon = false;
            this.mUpgradeBtn.Click += new System.EventHandler(this.mUpgradeBtn_Click);
            // 
            // mTotalSpaceLabel
            // 
            resources.ApplyResources(this.mTotalSpaceLabel, "mTotalSpaceLabel");
            this.mTotalSpaceLabel.Name = "mTotalSpaceLabel";
            // 
            // mInUseLabel
            // 
            resources.ApplyResources(this.mInUseLabel, "mInUseLabel");
            this.mInUseLabel.Name = "mInUseLabel";
            // 
            // mProductKeyLinkLabel
            // 
            resources.ApplyResources(this.mProductKeyLinkLabel, "mProductKeyLinkLabel");
            this.mProductKeyLinkLabel.Name = "mProductKeyLinkLabel";
            this.mProductKeyLinkLabel.TabStop = true;
            this.mProductKeyLinkLabel.UseCompatibleTextRendering = true;
            this.mProductKeyLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mProductKeyLinkLabel_LinkClicked);
            // 
            // mAccountLinkLabel
            // 
            resources.ApplyResources(this.mAccountLinkLabel, "mAccountLinkLabel");
            this.mAccountLinkLabel.Name = "mAccountLinkLabel";
            this.mAccountLinkLabel.TabStop = true;
            this.mAccountLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mAccountLinkLabel_LinkClicked);
            // 
            // mSpaceProgressBar
            // 
            resources.ApplyResources(this.mSpaceProgressBar, "mSpaceProgressBar");
            this.mSpaceProgressBar.ForeColor = System.Drawing.Color.Red;
            this.mSpaceProgressBar.Name = "mSpaceProgressBar";
            this.mSpaceProgressBar.Value = 50;
            // 
            // mUsername
            // 
            resources.ApplyResources(this.mUsername, "mUsername");
            this.mUsername.Name = "mUsername";
            // 
            // mLogoPic
            // 
            this.mLogoPic.BackColor = System.Drawing.Color.Transparent;
            this.mLogoPic.ErrorImage = null;
            resources.ApplyResources(this.mLogoPic, "mLogoPic");
            this.mLogoPic.InitialImage = null;
            this.mLogoPic.Name = "mLogoPic";
            this.mLogoPic.TabStop = false;
            // 
            // mFirstName
            // 
            resources.ApplyResources(this.mFirstName, "mFirstName");
            this.mFirstName.Name = "mFirstName";
            // 
            // mUserInfoGroupBox
            // 
            resources.ApplyResources(this.mUserInfoGroupBox, "mUserInfoGroupBox");
            this.mUserInfoGroupBox.Controls.Add(this.mUsernameInfo);
            this.mUserInfoGroupBox.Controls.Add(this.mFirstName);
            this.mUserInfoGroupBox.Controls.Add(this.mUsername);
            this.mUserInfoGroupBox.Controls.Add(this.mLastNameTextBox);
            this.mUserInfoGroupBox.Controls.Add(this.mEmail);
            this.mUserInfoGroupBox.Controls.Add(this.mFirstNameTextBox);
            this.mUserInfoGroupBox.Controls.Add(this.mLastName);
            this.mUserInfoGroupBox.Controls.Add(this.mEmailInfo);
            this.mUserInfoGroupBox.Name = "mUserInfoGroupBox";
            this.mUserInfoGroupBox.TabStop = false;
            // 
            // mUsernameInfo
            // 
            resources.ApplyResources(this.mUsernameInfo, "mUsernameInfo");
            this.mUsernameInfo.Name = "mUsernameInfo";
            // 
            // mLastNameTextBox
            // 
            resources.ApplyResources(this.mLastNameTextBox, "mLastNameTextBox");
            // 
            // 
            // 
            this.mLastNameTextBox.Border.Class = "TextBoxBorder";
            this.mLastNameTextBox.Name = "mLastNameTextBox";
            this.mLastNameTextBox.Leave += new System.EventHandler(this.mLastNameTextBox_Leave);
            // 
            // mFirstNameTextBox
            // 
            resources.ApplyResources(this.mFirstNameTextBox, "mFirstNameTextBox");
            // 
            // 
            // 
            this.mFirstNameTextBox.Border.Class = "TextBoxBorder";
            this.mFirstNameTextBox.Name = "mFirstNameTextBox";
            this.mFirstNameTextBox.Leave += new System.EventHandler(this.mFirstNameTextBox_Leave);
            // 
            // mLastName
            // 
            resources.ApplyResources(this.mLastName, "mLastName");
            this.mLastName.Name = "mLastName";
            // 
            // mEmailInfo
            // 
            resources.ApplyResources(this.mEmailInfo, "mEmailInfo");
            this.mEmailInfo.Name = "mEmailInfo";
            // 
            // mNotAuthenticatedLabel
            // 
            resources.ApplyResources(this.mNotAuthenticatedLabel, "mNotAuthenticatedLabel");
            this.mNotAuthenticatedLabel.Name = "mNotAuthenticatedLabel";
            // 
            // mCancelBtn
            // 
            resources.ApplyResources(this.mCancelBtn, "mCancelBtn");
            this.mCancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.mCancelBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.ClickImage")));
            this.mCancelBtn.CornerRadius = 0;
            this.mCancelBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.DisableImage")));
            this.mCancelBtn.ForeColor = System.Drawing.Color.Black;
            this.mCancelBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.HoverImage")));
            this.mCancelBtn.Name = "mCancelBtn";
            this.mCancelBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.NormalImage")));
            this.mCancelBtn.ShieldIcon = false;
            this.mCancelBtn.Click += new System.EventHandler(this.mCancelBtn_Click);
            // 
            // mSaveBtn
            // 
            resources.ApplyResources(this.mSaveBtn, "mSaveBtn");
            this.mSaveBtn.BackColor = System.Drawing.Color.Transparent;
            this.mSaveBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mSaveBtn.ClickImage")));
            this.mSaveBtn.CornerRadius = 0;
            this.mSaveBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mSaveBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mSaveBtn.DisableImage")));
            this.mSaveBtn.ForeColor = System.Drawing.Color.Black;
            this.mSaveBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mSaveBtn.HoverImage")));
            this.mSaveBtn.Name = "mSaveBtn";
            this.mSaveBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mSaveBtn.NormalImage")));
            this.mSaveBtn.ShieldIcon = false;
            this.mSaveBtn.Click += new System.EventHandler(this.mSaveBtn_Click);
            // 
            // RegistrationInfoCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mStorageInfoGroupBox);
            this.Controls.Add(this.mCancelBtn);
            this.Controls.Add(this.mLogoPic);
            this.Controls.Add(this.mUserInfoGroupBox);
            this.Controls.Add(this.mSaveBtn);
            this.Controls.Add(this.mNotAuthenticatedLabel);
            this.DoubleBuffered = true;
            resources.ApplyResources(this, "$this");
            this.Name = "RegistrationInfoCtrl";
            this.Load += new System.EventHandler(this.RegistrationInfoCtrl_Load);
            this.mStorageInfoGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).EndInit();
            this.mUserInfoGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label mEmail;
        private System.Windows.Forms.GroupBox mStorageInfoGroupBox;
        private System.Windows.Forms.LinkLabel mProductKeyLinkLabel;
        private System.Windows.Forms.Label mTotalSpaceLabel;
        private System.Windows.Forms.Label mInUseLabel;
        private Tanagra.Utility.CustomButton mUpgradeBtn;
        private System.Windows.Forms.LinkLabel mAccountLinkLabel;
        private System.Windows.Forms.ProgressBar mSpaceProgressBar;
        private System.Windows.Forms.Label mUsername;
        private Tanagra.Utility.CustomButton mCancelBtn;
        private DevComponents.DotNetBar.Controls.TextBoxX mFirstNameTextBox;
        private System.Windows.Forms.PictureBox mLogoPic;
        private System.Windows.Forms.Label mFirstName;
        private DevComponents.DotNetBar.Controls.TextBoxX mLastNameTextBox;
        private System.Windows.Forms.GroupBox mUserInfoGroupBox;
        private System.Windows.Forms.Label mLastName;
        private System.Windows.Forms.Label mEmailInfo;
        private Tanagra.Utility.CustomButton mSaveBtn;
        private System.Windows.Forms.Label mUsernameInfo;
        private System.Windows.Forms.Label mNotAuthenticatedLabel;
    }
}
