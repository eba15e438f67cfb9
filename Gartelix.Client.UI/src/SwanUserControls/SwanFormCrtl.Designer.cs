namespace Gartelix.Client.UI.SwanUserControls
{
   partial class SwanFormCrtl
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwanFormCrtl));
         this.mArrowPictureBox = new System.Windows.Forms.PictureBox();
         this.mLogoPictureBox = new System.Windows.Forms.PictureBox();
         this.mTickCounter = new System.Windows.Forms.Timer(this.components);
         this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
         this.mViewBackupInfoOnlineLinkLabel = new System.Windows.Forms.LinkLabel();
         this.mDriveInfoCtrl = new DriveInfoCtrl();
         this.mBackupChartCtrl = new BackupChartCtrl();
         this.mAdvancedOptionsButton = new Tanagra.Utility.CustomButton();
         this.mDestMsgPanel = new Tanagra.Utility.DoubleBufferPanel();
         this.mDestMsgLabel = new System.Windows.Forms.Label();
         this.mViewInfoOnlineButton = new Tanagra.Utility.CustomButton();
         this.mStartBackupButton = new Tanagra.Utility.CustomButton();
         this.mRestoreButton = new Tanagra.Utility.CustomButton();
         ((System.ComponentModel.ISupportInitialize)(this.mArrowPictureBox)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).BeginInit();
         this.mDestMsgPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // mArrowPictureBox
         // 
         this.mArrowPictureBox.BackColor = System.Drawing.Color.Transparent;
         this.mArrowPictureBox.Image = FormStrings.normal_arrow;
         resources.ApplyResources(this.mArrowPictureBox, "mArrowPictureBox");
         this.mArrowPictureBox.Name = "mArrowPictureBox";
         this.mArrowPictureBox.TabStop = false;
         // 
         // mLogoPictureBox
         // 
         this.mLogoPictureBox.BackColor = System.Drawing.Color.Transparent;
         resources.ApplyResources(this.mLogoPictureBox, "mLogoPictureBox");
         this.mLogoPictureBox.Name = "mLogoPictureBox";
         this.mLogoPictureBox.TabStop = false;
         // 
         // mTickCounter
         // 
         this.mTickCounter.Interval = 1000;
         this.mTickCounter.Tick += new System.EventHandler(this.mTickCounter_Tick);
         // 
         // mToolTip
         // 
         this.mToolTip.AutomaticDelay = 0;
         this.mToolTip.AutoPopDelay = 3000;
         this.mToolTip.InitialDelay = 0;
         this.mToolTip.ReshowDelay = 0;
         // 
         // mViewBackupInfoOnlineLinkLabel
         // 
         resources.ApplyResources(this.mViewBackupInfoOnlineLinkLabel, "mViewBackupInfoOnlineLinkLabel");
         this.mViewBackupInfoOnlineLinkLabel.Name = "mViewBackupInfoOnlineLinkLabel";
         this.mViewBackupInfoOnlineLinkLabel.TabStop = true;
         this.mViewBackupInfoOnlineLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mViewBackupInfoOnlineLinkLabel_LinkClicked);
         // 
         // mDriveInfoCtrl
         // 
         this.mDriveInfoCtrl.BackupComplete = false;
         this.mDriveInfoCtrl.BarChartItemList = null;
         this.mDriveInfoCtrl.BarMaxDiskSpace = 0D;
         this.mDriveInfoCtrl.BarMaxValue = 100;
         this.mDriveInfoCtrl.BarUsedDiskSpace = 0D;
         this.mDriveInfoCtrl.DestinationFolder = string.Empty;
         resources.ApplyResources(this.mDriveInfoCtrl, "mDriveInfoCtrl");
         this.mDriveInfoCtrl.Name = "mDriveInfoCtrl";
         this.mDriveInfoCtrl.SelectedDrive = null;
         this.mDriveInfoCtrl.SelectedDriveIndex = -1;
         // 
         // mBackupChartCtrl
         // 
         resources.ApplyResources(this.mBackupChartCtrl, "mBackupChartCtrl");
         this.mBackupChartCtrl.BackColor = System.Drawing.Color.Transparent;
         this.mBackupChartCtrl.ChartItemList = null;
         this.mBackupChartCtrl.ChartMaxValue = 100;
         this.mBackupChartCtrl.FileTypes = null;
         this.mBackupChartCtrl.ItemSpace = 50;
         this.mBackupChartCtrl.LeftPadding = 20;
         this.mBackupChartCtrl.MaxDiskSpace = 0D;
         this.mBackupChartCtrl.MaxWidth = 450;
         this.mBackupChartCtrl.Name = "mBackupChartCtrl";
         this.mBackupChartCtrl.RightPadding = 20;
         this.mBackupChartCtrl.SmallStatusText = null;
         this.mBackupChartCtrl.StatusText = null;
         this.mBackupChartCtrl.TopPadding = 200;
         this.mBackupChartCtrl.UsedDiskSpace = 0D;
         // 
         // mAdvancedOptionsButton
         // 
         resources.ApplyResources(this.mAdvancedOptionsButton, "mAdvancedOptionsButton");
         this.mAdvancedOptionsButton.BackColor = System.Drawing.Color.Transparent;
         this.mAdvancedOptionsButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.ClickImage")));
         this.mAdvancedOptionsButton.CornerRadius = 0;
         this.mAdvancedOptionsButton.Cursor = System.Windows.Forms.Cursors.Hand;
         this.mAdvancedOptionsButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.DisableImage")));
         this.mAdvancedOptionsButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
         this.mAdvancedOptionsButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.HoverImage")));
         this.mAdvancedOptionsButton.Name = "mAdvancedOptionsButton";
         this.mAdvancedOptionsButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mAdvancedOptionsButton.NormalImage")));
         this.mAdvancedOptionsButton.ShieldIcon = false;
         this.mAdvancedOptionsButton.Click += new System.EventHandler(this.mAdvancedOptionsButton_Click);
         // 
         // mDestMsgPanel
         // 
         this.mDestMsgPanel.BackColor = System.Drawing.Color.Transparent;
         resources.ApplyResources(this.mDestMsgPanel, "mDestMsgPanel");
         this.mDestMsgPanel.Controls.Add(this.mDestMsgLabel);
         this.mDestMsgPanel.Name = "mDestMsgPanel";
         // 
         // mDestMsgLabel
         // 
         this.mDestMsgLabel.BackColor = System.Drawing.Color.Transparent;
         resources.ApplyResources(this.mDestMsgLabel, "mDestMsgLabel");
         this.mDestMsgLabel.ForeColor = System.Drawing.Color.White;
         this.mDestMsgLabel.Name = "mDestMsgLabel";
         // 
         // mViewInfoOnlineButton
         // 
         resources.ApplyResources(this.mViewInfoOnlineButton, "mViewInfoOnlineButton");
         this.mViewInfoOnlineButton.BackColor = System.Drawing.Color.Transparent;
         this.mViewInfoOnlineButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mViewInfoOnlineButton.ClickImage")));
         this.mViewInfoOnlineButton.CornerRadius = 0;
         this.mViewInfoOnlineButton.Cursor = System.Windows.Forms.Cursors.Hand;
         this.mViewInfoOnlineButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mViewInfoOnlineButton.DisableImage")));
         this.mViewInfoOnlineButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
         this.mViewInfoOnlineButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mViewInfoOnlineButton.HoverImage")));
         this.mViewInfoOnlineButton.Name = "mViewInfoOnlineButton";
         this.mViewInfoOnlineButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mViewInfoOnlineButton.NormalImage")));
         this.mViewInfoOnlineButton.ShieldIcon = false;
         this.mViewInfoOnlineButton.Click += new System.EventHandler(this.mViewInfoOnlineBtn_Click);
         // 
         // mStartBackupButton
         // 
         this.mStartBackupButton.BackColor = System.Drawing.Color.Transparent;
         this.mStartBackupButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupButton.ClickImage")));
         this.mStartBackupButton.CornerRadius = 0;
         this.mStartBackupButton.Cursor = System.Windows.Forms.Cursors.Hand;
         this.mStartBackupButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupButton.DisableImage")));
         resources.ApplyResources(this.mStartBackupButton, "mStartBackupButton");
         this.mStartBackupButton.ForeColor = System.Drawing.Color.Black;
         this.mStartBackupButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupButton.HoverImage")));
         this.mStartBackupButton.Name = "mStartBackupButton";
         this.mStartBackupButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mStartBackupButton.NormalImage")));
         this.mStartBackupButton.ShieldIcon = false;
         this.mStartBackupButton.Click += new System.EventHandler(this.mStartBackupBtn_Click);
         // 
         // mRestoreButton
         // 
         this.mRestoreButton.BackColor = System.Drawing.Color.Transparent;
         this.mRestoreButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRestoreButton.ClickImage")));
         this.mRestoreButton.CornerRadius = 0;
         this.mRestoreButton.Cursor = System.Windows.Forms.Cursors.Hand;
         this.mRestoreButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRestoreButton.DisableImage")));
         resources.ApplyResources(this.mRestoreButton, "mRestoreButton");
         this.mRestoreButton.ForeColor = System.Drawing.Color.Black;
         this.mRestoreButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRestoreButton.HoverImage")));
         this.mRestoreButton.Name = "mRestoreButton";
         this.mRestoreButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRestoreButton.NormalImage")));
         this.mRestoreButton.ShieldIcon = false;
         this.mRestoreButton.Click += new System.EventHandler(this.mRestoreButton_Click);
         // 
         // SwanFormCrtl
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         resources.ApplyResources(this, "$this");
         this.BackColor = System.Drawing.Color.Transparent;
         this.BackgroundImage = FormStrings.swan_bg3;
         this.Controls.Add(this.mAdvancedOptionsButton);
         this.Controls.Add(this.mViewBackupInfoOnlineLinkLabel);
         this.Controls.Add(this.mRestoreButton);
         this.Controls.Add(this.mDestMsgPanel);
         this.Controls.Add(this.mViewInfoOnlineButton);
         this.Controls.Add(this.mBackupChartCtrl);
         this.Controls.Add(this.mStartBackupButton);
         this.Controls.Add(this.mLogoPictureBox);
         this.Controls.Add(this.mArrowPictureBox);
         this.Controls.Add(this.mDriveInfoCtrl);
         this.DoubleBuffered = true;
         this.Name = "SwanFormCrtl";
         this.Load += new System.EventHandler(this.SwanFormCrtl_Load);
         this.Enter += new System.EventHandler(this.SwanFormCrtl_Enter);
         ((System.ComponentModel.ISupportInitialize)(this.mArrowPictureBox)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).EndInit();
         this.mDestMsgPanel.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.PictureBox mArrowPictureBox;
      private System.Windows.Forms.PictureBox mLogoPictureBox;
      private Tanagra.Utility.CustomButton mStartBackupButton;
      private System.Windows.Forms.Timer mTickCounter;
      private BackupChartCtrl mBackupChartCtrl;
      private Tanagra.Utility.DoubleBufferPanel mDestMsgPanel;
      private Tanagra.Utility.CustomButton mViewInfoOnlineButton;
      private System.Windows.Forms.Label mDestMsgLabel;
      private DriveInfoCtrl mDriveInfoCtrl;
      private System.Windows.Forms.ToolTip mToolTip;
      private System.Windows.Forms.LinkLabel mViewBackupInfoOnlineLinkLabel;
      private Tanagra.Utility.CustomButton mRestoreButton;
      private Tanagra.Utility.CustomButton mAdvancedOptionsButton;
   }
}
