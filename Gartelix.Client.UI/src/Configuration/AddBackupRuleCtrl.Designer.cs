using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using XMLSettings;
using Tanagra.Utility;
using Gartelix.Client.UI.Configuration;

namespace Gartelix.Client.UI.Configuration
{
	public class AddBackupRuleCtrl : System.Windows.Forms.UserControl
	{
		// Name of this UserControl
		public static string CtrlKey = String.Empty;

		// User's xml file that contains the file extensions settings.
		private string mUserExtOptionFile = null;					

		// Interface that loads the file extension settings.
		private XMLSettings.Settings mFileTypeSettings = null;		

		// Current category selected in ListView
		private ListViewItem mCurrentFileCategorySelected = null;
		
		// A collection of rules
		private ProcessingRules mProcessingRules = null;


		// Handlers passed on to SmartPicksCtrl to check whether a rule is a default rule
		// or a location rule.
		public IsDefaultRuleDelegate IsDefaultRuleHandler;
		public IsLocationRuleDelegate IsLocationRuleHandler;

		public delegate void AddBackupRuleCtrlExitHandler();

		public event AddBackupRuleCtrlExitHandler ExitClicked;

		private bool mOkClicked = false;

		//imageList that holds icons used to display for the rule types
		private System.Windows.Forms.ImageList mRuleTypeImageList = new System.Windows.Forms.ImageList();
		
		//imageLIst that holds icons used to display for the Local Folder's file types
		private System.Windows.Forms.ImageList mFileTypeImageList = new System.Windows.Forms.ImageList();

		private System.ComponentModel.IContainer components;

        private TabItem mSmartPicksTab;

        private TabControlPanel mSmartPicksTabPanel;
        private SmartPicksCtrl mSmartPicksCtrl;

        private DevComponents.DotNetBar.TabControl mTabControl;

        private TabControlPanel mSmartTagsTabPanel;

        private TabItem mSmartTagsTab;

        private TabControlPanel mLocalFoldersTabPanel;

        private TabItem mLocalFoldersTab;

        private CustomButton mCancelButton;
        private CustomButton mOkButton;
        private LocalFolderCtrl mLocalFolderCtrl;
        private SmartTagCtrl mSmartTagCtrl;

		public bool OkClicked
		{
			get {return mOkClicked;}
		}
		
		#region Interface       

		public string UserExtOptionFile
		{
			set { mUserExtOptionFile = value; }
		}
		
		public ProcessingRules Rules 
		{
			set {mProcessingRules = value; }
		}        

		/// <summary>
		/// List of icons to use for the various rule types
		/// </summary>
		public ImageList RuleTypeImageList
		{
			set { mRuleTypeImageList = value; }
		}
		
		/// <summary>
		/// List of icons to use for the file types
		/// </summary>
		public ImageList FileTypeImageList
		{
			set {mFileTypeImageList = value;}
		}

		/// <summary> Returns a collection of Smart Picks that are checked </summary>
		public ProcessingRules.ProcessingRuleRow[] CheckedIncludeSmartPick
		{
			get { return mSmartPicksCtrl.CheckedIncludeSmartPick; }
		}

		public string[] CheckedIncludeLocalFolders
		{
			get { return mLocalFolderCtrl.CheckedLocalFolders; }
		}

		public string[] FileExtensions
		{
			get { return mLocalFolderCtrl.FileExtensions; }
		}

        public TagItem[] CheckedIncludeTagItems
        {
            get 
            {
                return mSmartTagCtrl.CheckedIncludeSmartTag;
            }
        }
		#endregion

		#region UI Event Handlers
        public void SaveSmartPickAdvancedSettings()
        {
            mSmartPicksCtrl.SaveAdvancedSettings();
        }
		#endregion

		public AddBackupRuleCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			CtrlKey = this.Name.ToString();
		}

		private void mCheckAllTagsCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void AddBackupRuleCtrl_Load(object sender, System.EventArgs e)
		{
			PopulateTabs();
		}

		private void mAdvancedOptionsButton_Click(object sender, System.EventArgs e)
		{
		}

		private void mAddButton_Click(object sender, System.EventArgs e)
		{
  		}	
		
		private void mRemoveButton_Click(object sender, System.EventArgs e)
		{
		}

		private void mOkButton_Click(object sender, System.EventArgs e)
		{
            if ( LocalFolderExtensionVerification())
            {
                mOkClicked = true;
                Exit();
            }                
		}

		private bool LocalFolderExtensionVerification()
		{
            bool flag = true;
			if (!mLocalFolderCtrl.ValidateExtension())
			{
				string msg					= String.Format(FormStrings.ExtensionText_Text, "\n");
				string caption				= FormStrings.ExtensionCaption_Text;
                MsgBox.ShowMsg(this, caption, msg, MsgBox.MsgIcons.EXCLAMATION, MsgBox.MsgButtons.OK);
                mTabControl.SelectedTab = mLocalFoldersTab;
                mLocalFolderCtrl.FocusExtensionsTextBox();
				flag = false;
			}
            return flag;
		}

		private void mCancelButton_Click(object sender, System.EventArgs e)
		{
			mOkClicked = false;
			Exit();
		}

		private void Exit()
		{
			if( ExitClicked != null )
			{
				ExitClicked();
			}
		}
		
		/// <summary>
		/// Passes the rules and settings to the Smart Picks tab and loads
		/// the Smart Picks and the local folders.
		/// </summary>
        public void PopulateTabs()
		{

            mSmartPicksCtrl.Rules = mProcessingRules;
           
            mSmartPicksCtrl.IsDefaultRuleHandler = IsDefaultRuleHandler;
            mSmartPicksCtrl.IsLocationRuleHandler = IsLocationRuleHandler;

			mSmartPicksCtrl.UserExtOptionFile = mUserExtOptionFile;

			mSmartPicksCtrl.RuleTypeImageList = mRuleTypeImageList;
			mSmartPicksCtrl.FileTypeImageList = mFileTypeImageList;

			mSmartPicksCtrl.LoadSmartPick();

            mLocalFolderCtrl.PopulateLocalFoldersTreeView();

		}

        private void mSmartTagsTab_Click(object sender, EventArgs e)
        {
            mSmartTagCtrl.InitSmartTags();
 
        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddBackupRuleCtrl));
            this.mSmartPicksTab = new DevComponents.DotNetBar.TabItem(this.components);
            this.mSmartPicksTabPanel = new DevComponents.DotNetBar.TabControlPanel();
            this.mSmartPicksCtrl = new Gartelix.Client.UI.Configuration.SmartPicksCtrl();
            this.mTabControl = new DevComponents.DotNetBar.TabControl();
            this.mLocalFoldersTabPanel = new DevComponents.DotNetBar.TabControlPanel();
            this.mLocalFolderCtrl = new Gartelix.Client.UI.Configuration.LocalFolderCtrl();
            this.mLocalFoldersTab = new DevComponents.DotNetBar.TabItem(this.components);
            this.mSmartTagsTabPanel = new DevComponents.DotNetBar.TabControlPanel();
            this.mSmartTagCtrl = new Gartelix.Client.UI.Configuration.SmartTagCtrl();
            this.mSmartTagsTab = new DevComponents.DotNetBar.TabItem(this.components);
            this.mCancelButton = new Tanagra.Utility.CustomButton();
            this.mOkButton = new Tanagra.Utility.CustomButton();
            this.mSmartPicksTabPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).BeginInit();
            this.mTabControl.SuspendLayout();
            this.mLocalFoldersTabPanel.SuspendLayout();
            this.mSmartTagsTabPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSmartPicksTab
            // 
            this.mSmartPicksTab.AttachedControl = this.mSmartPicksTabPanel;
            this.mSmartPicksTab.BackColor = System.Drawing.Color.White;
            this.mSmartPicksTab.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mSmartPicksTab.Name = "mSmartPicksTab";
            
            resources.ApplyResources(this.mSmartPicksTab, "mSmartPicksTab");
            // 
            // mSmartPicksTabPanel
            // 
            this.mSmartPicksTabPanel.Controls.Add(this.mSmartPicksCtrl);
            resources.ApplyResources(this.mSmartPicksTabPanel, "mSmartPicksTabPanel");
            this.mSmartPicksTabPanel.Name = "mSmartPicksTabPanel";
            this.mSmartPicksTabPanel.Style.BackColor1.Color = System.Drawing.Color.White;
            this.mSmartPicksTabPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mSmartPicksTabPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.mSmartPicksTabPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.mSmartPicksTabPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.mSmartPicksTabPanel.Style.GradientAngle = -90;
            this.mSmartPicksTabPanel.TabItem = this.mSmartPicksTab;
            // 
            // mSmartPicksCtrl
            // 
            resources.ApplyResources(this.mSmartPicksCtrl, "mSmartPicksCtrl");
            this.mSmartPicksCtrl.BackColor = System.Drawing.Color.White;
            this.mSmartPicksCtrl.Name = "mSmartPicksCtrl";
            // 
            // mTabControl
            // 
            resources.ApplyResources(this.mTabControl, "mTabControl");
            this.mTabControl.BackColor = System.Drawing.Color.White;
            this.mTabControl.CanReorderTabs = true;
            // 
            // 
            // 
            this.mTabControl.ColorScheme.TabBackground = System.Drawing.Color.White;
            this.mTabControl.ColorScheme.TabBackground2 = System.Drawing.Color.White;
            this.mTabControl.ColorScheme.TabItemBackground = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mTabControl.ColorScheme.TabItemBackground2 = System.Drawing.Color.Gray;
            this.mTabControl.ColorScheme.TabItemBackgroundColorBlend.AddRange(new DevComponents.DotNetBar.BackgroundColorBlend[] {
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224))))), 0F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224))))), 0.45F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224))))), 0.45F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224))))), 1F)});
            this.mTabControl.ColorScheme.TabItemBorder = System.Drawing.Color.Silver;
            this.mTabControl.ColorScheme.TabItemHotBackgroundColorBlend.AddRange(new DevComponents.DotNetBar.BackgroundColorBlend[] {
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(253)))), ((int)(((byte)(235))))), 0F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(168))))), 0.45F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(218)))), ((int)(((byte)(89))))), 0.45F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(230)))), ((int)(((byte)(141))))), 1F)});
            this.mTabControl.ColorScheme.TabItemHotText = System.Drawing.Color.Black;
            this.mTabControl.ColorScheme.TabItemSelectedBackgroundColorBlend.AddRange(new DevComponents.DotNetBar.BackgroundColorBlend[] {
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.White, 0F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254))))), 0.45F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254))))), 0.45F),
                        new DevComponents.DotNetBar.BackgroundColorBlend(System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254))))), 1F)});
            this.mTabControl.ColorScheme.TabItemSelectedText = System.Drawing.Color.Black;
            this.mTabControl.ColorScheme.TabItemText = System.Drawing.Color.Black;
            this.mTabControl.ColorScheme.TabPanelBackground2 = System.Drawing.Color.Silver;
            this.mTabControl.Controls.Add(this.mLocalFoldersTabPanel);
            this.mTabControl.Controls.Add(this.mSmartTagsTabPanel);
            this.mTabControl.Controls.Add(this.mSmartPicksTabPanel);
            this.mTabControl.FixedTabSize = new System.Drawing.Size(200, 30);
           
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedTabFont = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mTabControl.SelectedTabIndex = 0;
            this.mTabControl.Style = DevComponents.DotNetBar.eTabStripStyle.Metro;
            this.mTabControl.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.mTabControl.Tabs.Add(this.mSmartPicksTab);
            this.mTabControl.Tabs.Add(this.mLocalFoldersTab);
            this.mTabControl.Tabs.Add(this.mSmartTagsTab);
            this.mTabControl.TabScrollRepeatInterval = 500;
            // 
            // mLocalFoldersTabPanel
            // 
            this.mLocalFoldersTabPanel.Controls.Add(this.mLocalFolderCtrl);
            resources.ApplyResources(this.mLocalFoldersTabPanel, "mLocalFoldersTabPanel");
            this.mLocalFoldersTabPanel.Name = "mLocalFoldersTabPanel";
            this.mLocalFoldersTabPanel.Style.BackColor1.Color = System.Drawing.Color.White;
            this.mLocalFoldersTabPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mLocalFoldersTabPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.mLocalFoldersTabPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199))))); 
            this.mLocalFoldersTabPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.mLocalFoldersTabPanel.Style.GradientAngle = -90;
            this.mLocalFoldersTabPanel.StyleMouseOver.BorderWidth = 10;
            this.mLocalFoldersTabPanel.TabItem = this.mLocalFoldersTab;
            // 
            // mLocalFolderCtrl
            // 
            resources.ApplyResources(this.mLocalFolderCtrl, "mLocalFolderCtrl");
            this.mLocalFolderCtrl.BackColor = System.Drawing.Color.White;
            this.mLocalFolderCtrl.Name = "mLocalFolderCtrl";
            // 
            // mLocalFoldersTab
            // 
            this.mLocalFoldersTab.AttachedControl = this.mLocalFoldersTabPanel;
            this.mLocalFoldersTab.BackColor = System.Drawing.Color.White;
            this.mLocalFoldersTab.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mLocalFoldersTab.Name = "mLocalFoldersTab";
            
            resources.ApplyResources(this.mLocalFoldersTab, "mLocalFoldersTab");
            // 
            // mSmartTagsTabPanel
            // 
            this.mSmartTagsTabPanel.Controls.Add(this.mSmartTagCtrl);
            resources.ApplyResources(this.mSmartTagsTabPanel, "mSmartTagsTabPanel");
            this.mSmartTagsTabPanel.Name = "mSmartTagsTabPanel";
            this.mSmartTagsTabPanel.Style.BackColor1.Color = System.Drawing.Color.White;
            this.mSmartTagsTabPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mSmartTagsTabPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.mSmartTagsTabPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.mSmartTagsTabPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.mSmartTagsTabPanel.Style.GradientAngle = -90;
            this.mSmartTagsTabPanel.TabItem = this.mSmartTagsTab;
            // 
            // mSmartTagCtrl
            // 
            resources.ApplyResources(this.mSmartTagCtrl, "mSmartTagCtrl");
            this.mSmartTagCtrl.BackColor = System.Drawing.Color.White;
            this.mSmartTagCtrl.Name = "mSmartTagCtrl";
            // 
            // mSmartTagsTab
            // 
            this.mSmartTagsTab.AttachedControl = this.mSmartTagsTabPanel;
            this.mSmartTagsTab.BackColor = System.Drawing.Color.White;
            this.mSmartTagsTab.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mSmartTagsTab.Name = "mSmartTagsTab";
            resources.ApplyResources(this.mSmartTagsTab, "mSmartTagsTab");
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.BackColor = System.Drawing.Color.Transparent;
            this.mCancelButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.ClickImage")));
            this.mCancelButton.CornerRadius = 0;
            this.mCancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mCancelButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.DisableImage")));
            this.mCancelButton.ForeColor = System.Drawing.Color.Black;
            this.mCancelButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.HoverImage")));
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.NormalImage")));
            this.mCancelButton.ShieldIcon = false;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // mOkButton
            // 
            resources.ApplyResources(this.mOkButton, "mOkButton");
            this.mOkButton.BackColor = System.Drawing.Color.LightGray;
            this.mOkButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mOkButton.ClickImage")));
            this.mOkButton.CornerRadius = 0;
            this.mOkButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mOkButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mOkButton.DisableImage")));
            this.mOkButton.ForeColor = System.Drawing.Color.Black;
            this.mOkButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mOkButton.HoverImage")));
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mOkButton.NormalImage")));
            this.mOkButton.ShieldIcon = false;
            this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
            // 
            // AddBackupRuleCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mTabControl);
            this.Name = "AddBackupRuleCtrl";
            this.Load += new System.EventHandler(this.AddBackupRuleCtrl_Load);
            this.mSmartPicksTabPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mTabControl)).EndInit();
            this.mTabControl.ResumeLayout(false);
            this.mLocalFoldersTabPanel.ResumeLayout(false);
            this.mSmartTagsTabPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
    }
}
