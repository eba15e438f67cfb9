/*
 * Lets the user choose between restoring items to their original location and restoring them to a
 * folder picked in a browse dialog, then reports that choice to the host through events. The
 * constructor sets the thread UI culture before InitializeComponent, so ApplyResources loads the
 * localized text for the branded language. It then stores the items, and relabels the left button
 * when the control is not the first page. The Yes and No radio handlers switch between the tip
 * label and the folder panel. The right button raises RestoreClicked with the path, the Yes state
 * and the items. The left button raises CancelClicked or BackClicked, depending on the first-page
 * flag.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;

using Tanagra.Utility;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad.Providers;
using Vista.Api;
using System.Runtime.InteropServices;

namespace Gartelix.Client.UI.Restore
{
    public partial class RestoreSelectionCtrl : UserControl
    {
        #region Event delegates

        /// <summary>
        /// Static, so every instance shares it; each constructor overwrites it with this control's
        /// Name, which the designer sets to "RestoreSelectionCtrl", and BackClicked passes it on.
        /// </summary>
        public static string CtrlKey = string.Empty;
        public delegate void BackHandler(string ctrlKey);
        public event BackHandler BackClicked;

        public delegate void CancelHandler();
        public event CancelHandler CancelClicked;

        /// <summary>
        /// Handlers get the chosen folder (empty when restoring to the original location), the Yes
        /// radio state, and the items given to the constructor.
        /// </summary>
        public delegate void RestoreHandler(string restorePath, bool restoreToOriginalLoc, RestoreItem[] restoreItems);
        public event RestoreHandler RestoreClicked;
        
        #endregion

        /// <summary>
        /// Looks up localized strings such as "Back.Text" in the assembly's FormStrings resources
        /// for the current UI culture.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Built from Branding.Instance.Language during field initialization, which runs before the
        /// constructor body assigns it to the thread.
        /// </summary>
        CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);

        private bool mIsFirstPage = true;

        string mProductName = string.Empty;
        string mBackupDestPath = string.Empty;
        string mJobID = string.Empty;
        RuleTask mRuleTask = RuleTask.Backup;
        /// <summary>
        /// Mirrors mRestorePathLabel.Text; it is set only by a confirmed browse and is reset to
        /// empty whenever Yes becomes checked.
        /// </summary>
        private string mRestorePath = string.Empty;
        private RestoreItem[] mRestoreItems;

        public string RestorePath
        {
            get { return mRestorePath; }
        }
        /// <summary>
        /// The designer checks Yes by default, so this starts true until the user picks No.
        /// </summary>
        public bool RestoreToOriginalLoc
        {
            get { return mYesRadioButton.Checked; }
        }

        /// <summary>
        /// isFirstPage decides whether the left button cancels or goes back; restoreItems is kept
        /// as given and passed unchanged to RestoreClicked.
        /// </summary>
        public RestoreSelectionCtrl(bool isFirstPage, RuleTask task, RestoreItem[] restoreItems)
        {
            // Set the current UI culture to the current language setting
            Thread.CurrentThread.CurrentUICulture = ci;
            InitializeComponent();
            CtrlKey = this.Name;
            mIsFirstPage = isFirstPage;

            if (!mIsFirstPage)
            {
                // On the first page the left button keeps its designer text; only later pages get
                // the localized back text.
                mLeftButton.Text = resourcesFormStrings.GetString("Back.Text");
            }

            mRestoreItems = restoreItems;

            DoBranding();
        }

        private void DoBranding()
        {
            Branding branding = Branding.Instance;

            //Set the language font
            branding.SetFont(this);

            
            mBrowseButton.SetButtonStyle(CustomButton.ButtonStyle.Style_OKCancel_Cancel);
            mLeftButton.SetButtonStyle(CustomButton.ButtonStyle.Style_OKCancel_Cancel);
            mRightButton.SetButtonStyle(CustomButton.ButtonStyle.Style_OK);
        }

        /// <summary>
        /// Both radios raise CheckedChanged when the selection flips, so one click runs this
        /// handler and the No handler.
        /// </summary>
        private void mYesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            DBG.INFO("RestoreSelectionCtrl::mYesRadioButton_CheckedChanged() - Yes check changed - Checked = " + mYesRadioButton.Checked);

            mTipLabel.Visible = mYesRadioButton.Checked;
            mSelectRestoreLocPanel.Visible = !mYesRadioButton.Checked;
            if (!mSelectRestoreLocPanel.Visible)
            {
                DBG.INFO("RestoreSelectionCtrl::mYesRadioButton_CheckedChanged() - Restoring to original location selected");
                // Clearing both the field and the label means switching to Yes and back to No
                // starts with no folder, and a restore to the original location carries an empty
                // path.
                mRestorePath = mRestorePathLabel.Text = string.Empty; 
            }
        }

        private void mNoRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            DBG.INFO("RestoreSelectionCtrl::mNoRadioButton_CheckedChanged() - No check changed - Checked = " + mNoRadioButton.Checked);

            mSelectRestoreLocPanel.Visible = mNoRadioButton.Checked;
            if (mSelectRestoreLocLabel.Visible)
            {
                DBG.INFO("RestoreSelectionCtrl::mNoRadioButton_CheckedChanged() - Display Browse button to select Restore location");
            }            
        }

        private void mBrowseButton_Click(object sender, EventArgs e)
        {
            DBG.INFO("RestoreSelectionCtrl::mBrowseButton_Click() - Browse button clicked");
            DoSelectFolder();
        }

        /// <summary>
        /// Opens a folder picker rooted at the desktop and pre-selected to the folder in the label.
        /// On OK it stores the choice in both the field and the label; Cancel keeps the previous
        /// choice.
        /// </summary>
        private void DoSelectFolder()
        {
            try
            {
                //Creates an instance of FolderBrowserDialog and sets its basic properties.
                Vista.Api.FolderBrowserDialog SelectFolder = new Vista.Api.FolderBrowserDialog();
                SelectFolder.RootFolder = Environment.SpecialFolder.Desktop;
                if (mRestorePathLabel.Text != null)
                    SelectFolder.SelectedPath = mRestorePathLabel.Text;
                DialogResult FSDresult = SelectFolder.ShowDialog(this);

                if (FSDresult == DialogResult.OK)
                {
                    mRestorePath = mRestorePathLabel.Text = SelectFolder.SelectedPath;
                }

                DBG.INFO("RestoreSelectionCtrl::DoSelectFolder() - Selected restore location = " + mRestorePath);
            }
            catch (SEHException seEx)
            {
                // An SEHException from the dialog is logged and answered with a message box naming
                // the application and offering a help link; it is not rethrown.
                DBG.ERROR("### RestoreScreenCtrl::DoSelectFolder() - " + seEx.ToString());
  
                string sHere = resourcesFormStrings.GetString("Here.Text");
                string linkURL = "http://support.microsoft.com/kb/941132";
                string sAppName = Branding.Instance.GetName(Branding.NameType.Application);
                MsgBox InstallHotFixBtn = new MsgBox(resourcesFormStrings.GetString("InstallHotFixTitle.Text"), String.Format(resourcesFormStrings.GetString("InstallHotFix.Text"), sAppName, sHere), sHere, linkURL, (Bitmap)null);
                InstallHotFixBtn.ShowMsg(this.Parent);
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreScreenCtrl::DoSelectFolder() - " + ex.ToString());
                // Any other exception is logged and rethrown with its stack intact, out of the
                // Browse click handler.
                throw;
            }
        }

        private void mRightButton_Click(object sender, EventArgs e)
        {
            DBG.INFO("RestoreSelectionCtrl::mRightButton_Click() - Restore button clicked");

            if (RestoreClicked != null)
            {
                // When Yes is checked, mRestorePath is empty here, because the Yes handler cleared
                // it.
                RestoreClicked(mRestorePath, RestoreToOriginalLoc, mRestoreItems);
            }
        }

        private void mLeftButton_Click(object sender, EventArgs e)
        {
            // The flag fixed in the constructor picks the event; with no subscriber, nothing
            // happens.
            if (mIsFirstPage)
            {
                DBG.INFO("RestoreSelectionCtrl::mLeftButton_Click() - Cancel button clicked");

                if (CancelClicked != null)
                {
                    CancelClicked();
                }
            }
            else
            {
                DBG.INFO("RestoreSelectionCtrl::mLeftButton_Click() - Back button clicked");

                if (BackClicked != null)
                {
                    BackClicked(CtrlKey);
                }
            }
        }
    }
}
