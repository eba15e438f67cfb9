namespace Gartelix.Client.UI.OnlineAccount
{
    partial class CreateUserCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateUserCtrl));
            this.mPasswordTextBoxEx = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.label1 = new System.Windows.Forms.Label();
            this.mCancelLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mLoginLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mEmailTextBoxEx = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mConfirmEmailTextBoxEx = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mConfirmPasswordTextBoxEx = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mErrorLabel = new System.Windows.Forms.Label();
            this.mUpdate = new System.Windows.Forms.CheckBox();
            this.mPrivacyLink = new System.Windows.Forms.LinkLabel();
            this.mSignupBtn = new Tanagra.Utility.CustomButton();
            this.SuspendLayout();
            // 
            // mPasswordTextBoxEx
            // 
            this.mPasswordTextBoxEx.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.mPasswordTextBoxEx, "mPasswordTextBoxEx");
            this.mPasswordTextBoxEx.Name = "mPasswordTextBoxEx";
            this.mPasswordTextBoxEx.TextChanged += new System.EventHandler(this.mPasswordTextBoxEx_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.label1.Name = "label1";
            // 
            // mCancelLinkLabel
            // 
            resources.ApplyResources(this.mCancelLinkLabel, "mCancelLinkLabel");
            this.mCancelLinkLabel.ForeColor = System.Drawing.Color.FromArgb(0, 102, 153);
            this.mCancelLinkLabel.Name = "mCancelLinkLabel";
            this.mCancelLinkLabel.TabStop = true;
            this.mCancelLinkLabel.UseCompatibleTextRendering = true;
            this.mCancelLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mCancelLinkLabel_LinkClicked);
            // 
            // mLoginLinkLabel
            // 
            resources.ApplyResources(this.mLoginLinkLabel, "mLoginLinkLabel");
            this.mLoginLinkLabel.ForeColor = System.Drawing.Color.Black;
            this.mLoginLinkLabel.Name = "mLoginLinkLabel";
            this.mLoginLinkLabel.TabStop = true;
            this.mLoginLinkLabel.UseCompatibleTextRendering = true;
            this.mLoginLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mLoginLinkLabel_LinkClicked);
            // 
            // mEmailTextBoxEx
            // 
            this.mEmailTextBoxEx.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.mEmailTextBoxEx, "mEmailTextBoxEx");
            this.mEmailTextBoxEx.Name = "mEmailTextBoxEx";
            this.mEmailTextBoxEx.Leave += new System.EventHandler(this.mEmailTextBoxEx_Leave);
            this.mEmailTextBoxEx.TextChanged += new System.EventHandler(this.mEmailTextBoxEx_TextChanged);
            // 
            // mConfirmEmailTextBoxEx
            // 
            this.mConfirmEmailTextBoxEx.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.mConfirmEmailTextBoxEx, "mConfirmEmailTextBoxEx");
            this.mConfirmEmailTextBoxEx.Name = "mConfirmEmailTextBoxEx";
            this.mConfirmEmailTextBoxEx.Leave += new System.EventHandler(this.mConfirmEmailTextBoxEx_Leave);
            this.mConfirmEmailTextBoxEx.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mConfirmEmailTextBoxEx_KeyUp);
            // 
            // mConfirmPasswordTextBoxEx
            // 
            this.mConfirmPasswordTextBoxEx.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.mConfirmPasswordTextBoxEx, "mConfirmPasswordTextBoxEx");
            this.mConfirmPasswordTextBoxEx.Name = "mConfirmPasswordTextBoxEx";
            this.mConfirmPasswordTextBoxEx.Leave += new System.EventHandler(this.mConfirmPasswordTextBoxEx_Leave);
            // 
            // mErrorLabel
            // 
            resources.ApplyResources(this.mErrorLabel, "mErrorLabel");
            this.mErrorLabel.ForeColor = System.Drawing.Color.FromArgb(224, 58, 58);
            this.mErrorLabel.Name = "mErrorLabel";
            // 
            // mUpdate
            // 
            resources.ApplyResources(this.mUpdate, "mUpdate");
            this.mUpdate.BackColor = System.Drawing.Color.Transparent;
            this.mUpdate.Checked = true;
            this.mUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mUpdate.Name = "mUpdate";
            this.mUpdate.UseVisualStyleBackColor = false;
            // 
            // mPrivacyLink
            // 
            resources.ApplyResources(this.mPrivacyLink, "mPrivacyLink");
            this.mPrivacyLink.BackColor = System.Drawing.Color.Transparent;
            this.mPrivacyLink.Name = "mPrivacyLink";
            this.mPrivacyLink.TabStop = true;
            this.mPrivacyLink.UseCompatibleTextRendering = true;
            this.mPrivacyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mPrivacyLink_LinkClicked);
            // 
            // mSignupBtn
            // 
            this.mSignupBtn.BackColor = System.Drawing.Color.Transparent;
            this.mSignupBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mSignupBtn.ClickImage")));
            this.mSignupBtn.CornerRadius = 0;
            this.mSignupBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mSignupBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mSignupBtn.DisableImage")));
            resources.ApplyResources(this.mSignupBtn, "mSignupBtn");
            this.mSignupBtn.ForeColor = System.Drawing.Color.Black;
            this.mSignupBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mSignupBtn.HoverImage")));
            this.mSignupBtn.Name = "mSignupBtn";
            this.mSignupBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mSignupBtn.NormalImage")));
            this.mSignupBtn.ShieldIcon = false;
            this.mSignupBtn.Click += new System.EventHandler(this.mSignupBtn_Click);
            // 
            // CreateUserCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mPrivacyLink);
            this.Controls.Add(this.mUpdate);
            this.Controls.Add(this.mErrorLabel);
            this.Controls.Add(this.mConfirmPasswordTextBoxEx);
            this.Controls.Add(this.mConfirmEmailTextBoxEx);
            this.Controls.Add(this.mEmailTextBoxEx);
            this.Controls.Add(this.mLoginLinkLabel);
            this.Controls.Add(this.mCancelLinkLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mSignupBtn);
            this.Controls.Add(this.mPasswordTextBoxEx);
            this.DoubleBuffered = true;
            this.Name = "CreateUserCtrl";
            this.Load += new System.EventHandler(this.CreateUserCtrl_Load);
            this.Enter += new System.EventHandler(this.CreateUserScreenCtrl_Enter);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.Controls.TextBoxX mPasswordTextBoxEx;
        private Tanagra.Utility.CustomButton mSignupBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel mCancelLinkLabel;
        private System.Windows.Forms.LinkLabel mLoginLinkLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX mEmailTextBoxEx;
        private DevComponents.DotNetBar.Controls.TextBoxX mConfirmEmailTextBoxEx;
        private DevComponents.DotNetBar.Controls.TextBoxX mConfirmPasswordTextBoxEx;
        private System.Windows.Forms.Label mErrorLabel;
        private System.Windows.Forms.CheckBox mUpdate;
        private System.Windows.Forms.LinkLabel mPrivacyLink;
    }
}
