namespace Gartelix.Client.UI.SwanUserControls
{
    partial class DriveInfoCtrl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DriveInfoCtrl));
            this.mDriveComboBoxEx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.mDrivePic = new System.Windows.Forms.PictureBox();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mDestLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mDriveSmallPic = new System.Windows.Forms.PictureBox();
            this.mBackupProgressCtrl = new BackupProgressCtrl();
            this.mBackupBarCtrl = new BackupBarCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.mDrivePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDriveSmallPic)).BeginInit();
            this.SuspendLayout();
            // 
            // mDriveComboBoxEx
            // 
            this.mDriveComboBoxEx.DisplayMember = "Text";
            this.mDriveComboBoxEx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.mDriveComboBoxEx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mDriveComboBoxEx.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.mDriveComboBoxEx.FocusHighlightColor = System.Drawing.Color.Transparent;
            this.mDriveComboBoxEx.FormattingEnabled = true;
            resources.ApplyResources(this.mDriveComboBoxEx, "mDriveComboBoxEx");
            this.mDriveComboBoxEx.Name = "mDriveComboBoxEx";
            this.mDriveComboBoxEx.Sorted = true;
            this.mDriveComboBoxEx.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
            this.mDriveComboBoxEx.SelectedIndexChanged += new System.EventHandler(this.mDriveComboBoxEx_SelectedIndexChanged);
            // 
            // mDrivePic
            // 
            this.mDrivePic.BackColor = System.Drawing.Color.Transparent;
            this.mDrivePic.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.mDrivePic, "mDrivePic");
            this.mDrivePic.Name = "mDrivePic";
            this.mDrivePic.TabStop = false;
            this.mDrivePic.MouseLeave += new System.EventHandler(this.Destination_MouseLeave);
            this.mDrivePic.Click += new System.EventHandler(this.GoToDestination_Click);
            this.mDrivePic.MouseHover += new System.EventHandler(this.Destination_MouseHover);
            // 
            // mToolTip
            // 
            this.mToolTip.AutomaticDelay = 0;
            this.mToolTip.AutoPopDelay = 3000;
            this.mToolTip.InitialDelay = 0;
            this.mToolTip.ReshowDelay = 0;
            // 
            // mDestLinkLabel
            // 
            resources.ApplyResources(this.mDestLinkLabel, "mDestLinkLabel");
            this.mDestLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.mDestLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mDestLinkLabel.Name = "mDestLinkLabel";
            this.mDestLinkLabel.TabStop = true;
            this.mDestLinkLabel.UseCompatibleTextRendering = true;
            this.mDestLinkLabel.MouseLeave += new System.EventHandler(this.Destination_MouseLeave);
            this.mDestLinkLabel.Click += new System.EventHandler(this.GoToDestination_Click);
            this.mDestLinkLabel.MouseHover += new System.EventHandler(this.Destination_MouseHover);
            // 
            // mDriveSmallPic
            // 
            resources.ApplyResources(this.mDriveSmallPic, "mDriveSmallPic");
            this.mDriveSmallPic.BackColor = System.Drawing.Color.Transparent;
            this.mDriveSmallPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mDriveSmallPic.Name = "mDriveSmallPic";
            this.mDriveSmallPic.TabStop = false;
            this.mDriveSmallPic.MouseLeave += new System.EventHandler(this.Destination_MouseLeave);
            this.mDriveSmallPic.Click += new System.EventHandler(this.GoToDestination_Click);
            this.mDriveSmallPic.MouseHover += new System.EventHandler(this.Destination_MouseHover);
            // 
            // mBackupProgressCtrl
            // 
            resources.ApplyResources(this.mBackupProgressCtrl, "mBackupProgressCtrl");
            this.mBackupProgressCtrl.Name = "mBackupProgressCtrl";
            this.mBackupProgressCtrl.ProgressBarColor = BarColor.BackingUp;
            // 
            // mBackupBarCtrl
            // 
            this.mBackupBarCtrl.BackColor = System.Drawing.Color.Transparent;
            this.mBackupBarCtrl.BackupComplete = false;
            this.mBackupBarCtrl.BarMaxValue = 100;
            this.mBackupBarCtrl.ChartItemList = null;
            resources.ApplyResources(this.mBackupBarCtrl, "mBackupBarCtrl");
            this.mBackupBarCtrl.LeftPadding = 10;
            this.mBackupBarCtrl.MaxDiskSpace = 0D;
            this.mBackupBarCtrl.Name = "mBackupBarCtrl";
            this.mBackupBarCtrl.RightPadding = 10;
            this.mBackupBarCtrl.UsedDiskSpace = 0D;
            // 
            // DriveInfoCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mDriveSmallPic);
            this.Controls.Add(this.mDestLinkLabel);
            this.Controls.Add(this.mDriveComboBoxEx);
            this.Controls.Add(this.mDrivePic);
            this.Controls.Add(this.mBackupProgressCtrl);
            this.Controls.Add(this.mBackupBarCtrl);
            this.DoubleBuffered = true;
            this.Name = "DriveInfoCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.mDrivePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDriveSmallPic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.ComboBoxEx mDriveComboBoxEx;
        private System.Windows.Forms.PictureBox mDrivePic;
        private BackupBarCtrl mBackupBarCtrl;
        private System.Windows.Forms.ToolTip mToolTip;
        private BackupProgressCtrl mBackupProgressCtrl;
        private System.Windows.Forms.LinkLabel mDestLinkLabel;
        private System.Windows.Forms.PictureBox mDriveSmallPic;
    }
}
