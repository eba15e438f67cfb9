namespace Gartelix.Client.UI.OnlineAccount
{
    partial class LoginUserCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginUserCtrl));
            this.mLoginBtn = new Tanagra.Utility.CustomButton();
            this.label1 = new System.Windows.Forms.Label();
            this.mCancelLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mPasswordTextBoxEx = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mCreateUserLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mEmailTextBoxEx = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mErrorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mLoginBtn
            // 
            this.mLoginBtn.BackColor = System.Drawing.Color.Transparent;
            this.mLoginBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mLoginBtn.ClickImage")));
            this.mLoginBtn.CornerRadius = 0;
            this.mLoginBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mLoginBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mLoginBtn.DisableImage")));
            resources.ApplyResources(this.mLoginBtn, "mLoginBtn");
            this.mLoginBtn.ForeColor = System.Drawing.Color.Black;
            this.mLoginBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mLoginBtn.HoverImage")));
            this.mLoginBtn.Name = "mLoginBtn";
            this.mLoginBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mLoginBtn.NormalImage")));
            this.mLoginBtn.ShieldIcon = false;
            this.mLoginBtn.Click += new System.EventHandler(this.mLoginBtn_Click);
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
            // mPasswordTextBoxEx
            // 
            this.mPasswordTextBoxEx.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.mPasswordTextBoxEx, "mPasswordTextBoxEx");
            this.mPasswordTextBoxEx.Name = "mPasswordTextBoxEx";
            this.mPasswordTextBoxEx.TextChanged += new System.EventHandler(this.mPasswordTextBoxEx_TextChanged);
            // 
            // mCreateUserLinkLabel
            // 
            resources.ApplyResources(this.mCreateUserLinkLabel, "mCreateUserLinkLabel");
            this.mCreateUserLinkLabel.ForeColor = System.Drawing.Color.Black;
            this.mCreateUserLinkLabel.Name = "mCreateUserLinkLabel";
            this.mCreateUserLinkLabel.TabStop = true;
            this.mCreateUserLinkLabel.UseCompatibleTextRendering = true;
            this.mCreateUserLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mCreateUserLinkLabel_LinkClicked);
            // 
            // mEmailTextBoxEx
            // 
            this.mEmailTextBoxEx.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.mEmailTextBoxEx, "mEmailTextBoxEx");
            this.mEmailTextBoxEx.Name = "mEmailTextBoxEx";
            this.mEmailTextBoxEx.Leave += new System.EventHandler(this.mEmailTextBoxEx_Leave);
            // 
            // mErrorLabel
            // 
            resources.ApplyResources(this.mErrorLabel, "mErrorLabel");
            this.mErrorLabel.ForeColor = System.Drawing.Color.FromArgb(224, 58, 58);
            this.mErrorLabel.Name = "mErrorLabel";
            // 
            // LoginUserCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mErrorLabel);
            this.Controls.Add(this.mEmailTextBoxEx);
            this.Controls.Add(this.mCreateUserLinkLabel);
            this.Controls.Add(this.mPasswordTextBoxEx);
            this.Controls.Add(this.mCancelLinkLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mLoginBtn);
            this.DoubleBuffered = true;
            this.Name = "LoginUserCtrl";
            this.Load += new System.EventHandler(this.LoginUserCtrl_Load);
            this.Enter += new System.EventHandler(this.LoginUserScreenCtrl_Enter);
            this.ResumeLayout(false);
        }

        private Tanagra.Utility.CustomButton mLoginBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel mCancelLinkLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX mPasswordTextBoxEx;
        private System.Windows.Forms.LinkLabel mCreateUserLinkLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX mEmailTextBoxEx;
        private System.Windows.Forms.Label mErrorLabel;
    }
}
