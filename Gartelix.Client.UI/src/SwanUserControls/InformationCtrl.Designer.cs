namespace Gartelix.Client.UI.SwanUserControls
{
    partial class InformationCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InformationCtrl));
            this.mDescLabel = new System.Windows.Forms.Label();
            this.mBackBtn = new Tanagra.Utility.CustomButton();
            this.SuspendLayout();
            // 
            // mDescLabel
            // 
            resources.ApplyResources(this.mDescLabel, "mDescLabel");
            this.mDescLabel.ForeColor = System.Drawing.Color.White;
            this.mDescLabel.Name = "mDescLabel";
            // 
            // mBackBtn
            // 
            this.mBackBtn.BackColor = System.Drawing.Color.Transparent;
            this.mBackBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mBackBtn.ClickImage")));
            this.mBackBtn.CornerRadius = 0;
            this.mBackBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mBackBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mBackBtn.DisableImage")));
            resources.ApplyResources(this.mBackBtn, "mBackBtn");
            this.mBackBtn.ForeColor = System.Drawing.Color.Black;
            this.mBackBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mBackBtn.HoverImage")));
            this.mBackBtn.Name = "mBackBtn";
            this.mBackBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mBackBtn.NormalImage")));
            this.mBackBtn.ShieldIcon = false;
            this.mBackBtn.Click += new System.EventHandler(this.mBackBtn_Click);
            // 
            // InformationCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = FormStrings.bluescreen;
            this.Controls.Add(this.mDescLabel);
            this.Controls.Add(this.mBackBtn);
            this.DoubleBuffered = true;
            this.Name = "InformationCtrl";
            this.ResumeLayout(false);

        }

        #endregion

        private Tanagra.Utility.CustomButton mBackBtn;
        private System.Windows.Forms.Label mDescLabel;
    }
}
