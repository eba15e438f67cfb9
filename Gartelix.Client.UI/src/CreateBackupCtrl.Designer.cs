namespace Gartelix.Client.UI
{
    partial class CreateBackupCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateBackupCtrl));
            this.mStartBackupBtn = new Tanagra.Utility.CustomButton();
            this.mAdvancedOptionButton = new Tanagra.Utility.CustomButton();
            this.mCancelBtn = new Tanagra.Utility.CustomButton();
            this.mLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.mCreateDestinationInfoCtrl = new DestinationInfoCtrl();
            this.OnlinePlusChartCtrl = new Gartelix.Client.UI.OnlinePlusControls.OnlinePlusChartCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mStartBackupBtn
            // 
            this.mStartBackupBtn.BackColor = System.Drawing.Color.Transparent;
            this.mStartBackupBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupBtn.ClickImage")));
            this.mStartBackupBtn.CornerRadius = 0;
            this.mStartBackupBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mStartBackupBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupBtn.DisableImage")));
            resources.ApplyResources(this.mStartBackupBtn, "mStartBackupBtn");
            this.mStartBackupBtn.ForeColor = System.Drawing.Color.Black;
            this.mStartBackupBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupBtn.HoverImage")));
            this.mStartBackupBtn.Name = "mStartBackupBtn";
            this.mStartBackupBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupBtn.NormalImage")));
            this.mStartBackupBtn.ShieldIcon = false;
            this.mStartBackupBtn.Click += new System.EventHandler(this.mStartBackupBtn_Click);
            // 
            // mAdvancedOptionButton
            // 
            this.mAdvancedOptionButton.BackColor = System.Drawing.Color.Transparent;
            this.mAdvancedOptionButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionButton.ClickImage")));
            this.mAdvancedOptionButton.CornerRadius = 0;
            this.mAdvancedOptionButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mAdvancedOptionButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionButton.DisableImage")));
            resources.ApplyResources(this.mAdvancedOptionButton, "mAdvancedOptionButton");
            this.mAdvancedOptionButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.mAdvancedOptionButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionButton.HoverImage")));
            this.mAdvancedOptionButton.Name = "mAdvancedOptionButton";
            this.mAdvancedOptionButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionButton.NormalImage")));
            this.mAdvancedOptionButton.ShieldIcon = false;
            this.mAdvancedOptionButton.Click += new System.EventHandler(this.mAdvancedOptionButton_Click);
            // 
            // mCancelBtn
            // 
            this.mCancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.mCancelBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.ClickImage")));
            this.mCancelBtn.CornerRadius = 0;
            this.mCancelBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mCancelBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.DisableImage")));
            resources.ApplyResources(this.mCancelBtn, "mCancelBtn");
            this.mCancelBtn.ForeColor = System.Drawing.Color.Black;
            this.mCancelBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.HoverImage")));
            this.mCancelBtn.Name = "mCancelBtn";
            this.mCancelBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mCancelBtn.NormalImage")));
            this.mCancelBtn.ShieldIcon = false;
            this.mCancelBtn.Click += new System.EventHandler(this.mCancelBtn_Click);
            // 
            // mLogoPictureBox
            // 
            this.mLogoPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mLogoPictureBox, "mLogoPictureBox");
            this.mLogoPictureBox.Image = global::Gartelix.Client.UI.FormStrings.OnlinePlusLogo_217x114;
            this.mLogoPictureBox.Name = "mLogoPictureBox";
            this.mLogoPictureBox.TabStop = false;
            // 
            // mCreateDestinationInfoCtrl
            // 
            resources.ApplyResources(this.mCreateDestinationInfoCtrl, "mCreateDestinationInfoCtrl");
            this.mCreateDestinationInfoCtrl.Name = "mCreateDestinationInfoCtrl";
            this.mCreateDestinationInfoCtrl.SelectedDriveFreeSpace = ((ulong)(0uL));
            this.mCreateDestinationInfoCtrl.SelectedDriveItem = null;
            // 
            // OnlinePlusChartCtrl
            // 
            resources.ApplyResources(this.OnlinePlusChartCtrl, "OnlinePlusChartCtrl");
            this.OnlinePlusChartCtrl.ChartMaxValue = 100;
            this.OnlinePlusChartCtrl.FileTallyHT = null;
            this.OnlinePlusChartCtrl.ItemSpace = 50;
            this.OnlinePlusChartCtrl.LeftPadding = 20;
            this.OnlinePlusChartCtrl.MaxDiskSpace = 0D;
            this.OnlinePlusChartCtrl.MaxWidth = 450;
            this.OnlinePlusChartCtrl.Name = "OnlinePlusChartCtrl";
            this.OnlinePlusChartCtrl.RightPadding = 20;
            this.OnlinePlusChartCtrl.SmallStatusText = null;
            this.OnlinePlusChartCtrl.StatusText = null;
            this.OnlinePlusChartCtrl.TopPadding = 200;
            this.OnlinePlusChartCtrl.UsedDiskSpace = 0D;
            // 
            // CreateBackupCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::Gartelix.Client.UI.FormStrings.swan_bg3;
            this.Controls.Add(this.mLogoPictureBox);
            this.Controls.Add(this.mCancelBtn);
            this.Controls.Add(this.mCreateDestinationInfoCtrl);
            this.Controls.Add(this.OnlinePlusChartCtrl);
            this.Controls.Add(this.mAdvancedOptionButton);
            this.Controls.Add(this.mStartBackupBtn);
            this.Name = "CreateBackupCtrl";
            this.Enter += new System.EventHandler(this.CreateBackupCtrl_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Tanagra.Utility.CustomButton mStartBackupBtn;
        private Tanagra.Utility.CustomButton mAdvancedOptionButton;
        public OnlinePlusControls.OnlinePlusChartCtrl OnlinePlusChartCtrl;
        private DestinationInfoCtrl mCreateDestinationInfoCtrl;
        private Tanagra.Utility.CustomButton mCancelBtn;
        private System.Windows.Forms.PictureBox mLogoPictureBox;

    }
}
