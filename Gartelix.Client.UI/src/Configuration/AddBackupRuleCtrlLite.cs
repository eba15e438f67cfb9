using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.AccessControl;

using Tanagra.Utility;

using XMLSettings;

namespace Gartelix.Client.UI.Configuration
{
    #region Delegates
//    public delegate void IsDefaultRuleDelegate();
//    public delegate void IsLocationRuleDelegate();
    #endregion

    #region Class AddBackupRuleCtrlLite
    /// <summary>
    /// This user controller lists all the available TreeView structures that allow any combination of folders to be selected by the user.  
    /// </summary>
    public class AddBackupRuleCtrlLite : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// CtrlKey is static and every new instance overwrites it with its Name. All instances
        /// therefore share the same key.
        /// </summary>
        public static string CtrlKey = String.Empty;

        #region Constructor
        public AddBackupRuleCtrlLite()
        {
            InitializeComponent();
            // This runs after InitializeComponent because the designer code sets Name.
            AddBackupRuleCtrlLite.CtrlKey = this.Name.ToString();

		}

        #endregion

        #region Private member variables including ImageList's for TreeViews
        private string mUserExtOptionFile;
        private XMLSettings.Settings mFileTypeSettings;
        private ListViewItem mCurrentFileCategorySelected;
        private ProcessingRules mProcessingRules;
        private bool mOkClicked = false;

        private ImageList mRuleTypeImageList = new System.Windows.Forms.ImageList();
        private ImageList mFileTypeImageList = new System.Windows.Forms.ImageList();

        #endregion

        #region Public Property assignment

        public IsDefaultRuleDelegate IsDefaultRuleHandler;
        public IsLocationRuleDelegate IsLocationRuleHandler;

        /// <summary>
        /// Used to signal the Controller is no longer needed.  
        /// </summary>
        /// 
        public event AddBackupRuleCtrlExitHandler ExitClicked;
        /// <summary>
        /// ExitClicked is raised for both OK and Cancel; read OkClicked to tell them apart.
        /// </summary>
        public delegate void AddBackupRuleCtrlExitHandler();

        /// <summary>
        /// Indicates if the user clicks the Ok button to create a new rule.
        /// </summary>
        public bool OkClicked
        {
            get
            {
                return mOkClicked;
            }
        }

        /// <summary>
        /// Initializes the configuration filename where user defined extensions are stored.
        /// </summary>
        /// 
        public string UserExtOptionFile
        {
            set
            {
                mUserExtOptionFile = value;
            }
        }

        /// <summary>
        /// Initializes the default, fixed and load rules.
        /// </summary>
        /// <returns>
        /// default, fixed and local rules type collection.
        /// </returns>
        public ProcessingRules Rules
        {
            set
            {
                mProcessingRules = value;
            }
        }


        public ImageList RuleTypeImageList
        {
            set
            {
                mRuleTypeImageList = value;
            }
        }

        public ImageList FileTypeImageList
        {
            set
            {
                mFileTypeImageList = value;
            }
        }

     

		/// <summary>
        /// Gets the list of user selected fixed drive folders. 
        /// Method valid if and only if user clicked on Ok button.
        /// </summary>
        /// <returns>
        /// List of locally selected folder path(s).
        /// </returns>
        public string[] CheckedIncludeLocalFolders
        {
            get
            {
                // This reflects the tree's check state when read, so it is meaningful only after
                // OK was accepted.
                return mLocalFolderCtrl.CheckedLocalFolders;
				
            }
        }

        public string[] FileExtensions
        {
            // The result is empty unless the include box is checked. Otherwise it holds the
            // patterns from the last successful ValidateExtension call.
            get { return mLocalFolderCtrl.FileExtensions; }
        }

        #endregion

        #region Events
        /// <summary>
        /// Kicks in when the user controller reloaded to the parent controller.  
        /// The parent controller invokes this method prior to rendering this controller.
        /// </summary>
        /// 
        private void AddBackupRuleCtrl_Load(object sender, EventArgs e)
        {
            // This rebuilds the folder tree on every load, so earlier checks are cleared.
            PopulateTabs();
            this.DoBranding();
        }

        private void mCheckAllTagsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void mAdvancedOptionsButton_Click(object sender, EventArgs e)
        {
        }

        private void mAddButton_Click(object sender, EventArgs e)
        {

        }

        private void mRemoveButton_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// OK button is enabled when at least one local folder is selected.  
        /// To exit and create a new backup rule, the entered file extensions must be valid or else user gets an error message.
        /// </summary>
        /// 
        private void mOkButton_Click(object sender, EventArgs e)
        {
            // Verify if the user entered valid file extensions.  
            if (this.LocalFolderExtensionVerification())
            {
                // The flag is set before Exit so ExitClicked handlers already see true.
                mOkClicked = true;
                Exit();
            }
        }

        /// <summary>
        /// Verifies if local folder rule include file extensions are valid. If any extension is incorrect, notifies the user.
        /// </summary>
        /// <returns>
        /// A true or false Boolean value is returned.  True, if the user enters valid file extensions OR the checkbox to include file extensions 
        /// is not checked.  False is returned if the includes file extensions checkbox is checked and there is an error in the syntax of the user
        /// entered file extensions.  
        /// </returns>
        private bool LocalFolderExtensionVerification()
        {
            // On failure the control stays open and focus returns to the extensions box for
            // correction.
            bool isSuccessful = true;

			if (!mLocalFolderCtrl.ValidateExtension())
            {
                // Invalid file extensions entered by the user
                String text = String.Format(FormStrings.ExtensionText_Text, "\n");
                String caption = FormStrings.ExtensionCaption_Text;

                MsgBox.ShowMsg(this, caption, text, MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                mLocalFolderCtrl.FocusExtensionsTextBox();

                isSuccessful = false;
            }
			

            return isSuccessful;
		}

        private void mCancelButton_Click(object sender, EventArgs e)
        {
            // This resets the flag so a Cancel after an earlier OK reports false.
            this.mOkClicked = false;
            Exit();
        }

        private void Exit()
        {
            // With no subscriber, exiting does nothing and the control remains shown.
            if (ExitClicked != null)
                this.ExitClicked();            
        }
        #endregion

        #region Methods for Tags and TabPages

        /// <summary>
        /// Invokes initial population of the tab page to browse through the local folders and files.
        /// </summary>
        /// 
		public void PopulateTabs()
        {
            // This clears the tree and reloads the fixed drives.
            mLocalFolderCtrl.PopulateLocalFoldersTreeView();
           
		}

	

		#endregion
        
        #region Application UI wide branding method
        private void DoBranding()
        {
            Tanagra.Utility.Branding branding = Tanagra.Utility.Branding.Instance;
            branding.SetFont(this);

            mCancelButton.SetButtonStyle(CustomButton.ButtonStyle.WizardBackForward);
            mOkButton.SetButtonStyle(CustomButton.ButtonStyle.WizardNextFinish);
        }
        #endregion

        #region Generated Component Designer code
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddBackupRuleCtrlLite));
            this.mCancelButton = new Tanagra.Utility.CustomButton();
            this.mOkButton = new Tanagra.Utility.CustomButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mLocalFolderCtrl = new LocalFolderCtrl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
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
            // panel1
            // 
            this.panel1.Controls.Add(this.mCancelButton);
            this.panel1.Controls.Add(this.mOkButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // mLocalFolderCtrl
            // 
            this.mLocalFolderCtrl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mLocalFolderCtrl, "mLocalFolderCtrl");
            this.mLocalFolderCtrl.Name = "mLocalFolderCtrl";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.mLocalFolderCtrl);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // AddBackupRuleCtrlLite
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "AddBackupRuleCtrlLite";
            this.Load += new System.EventHandler(this.AddBackupRuleCtrl_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private CustomButton mCancelButton;
        private CustomButton mOkButton;
        private LocalFolderCtrl mLocalFolderCtrl;
        private Panel panel1;
        private Panel panel2;

        #endregion
    }
    #endregion


}
