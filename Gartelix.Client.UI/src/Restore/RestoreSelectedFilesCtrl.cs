/*
 * Lets the user choose which folders, files and file versions of one backup to restore, then
 * passes the choice to whoever handles ContinueClicked. The tree on the left is built from the
 * backup's Include rules and from the provider's folder listing. Selecting a node fills the list
 * on the right with that folder's subfolders and file versions, or with the files that match a
 * rule's extensions. Checks in either view are recorded in four shared lists: whole folders,
 * folders excluded beneath them, single files and single excluded files. On Continue those lists
 * are walked against the provider again to produce RestoreItem objects. Searches by name or tag
 * replace the tree with a flat result list built inside a modal progress window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using System.Data;
using System.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.Threading;
using Tanagra.BMU;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.UI;
using Tanagra.Utility;
using Tanagra.Interop;
using Vista.Api;

namespace Gartelix.Client.UI.Restore
{
	/// <summary>
	/// Restore page control: the host subscribes to BackClicked and ContinueClicked and calls
	/// UpdateSelectedBackup to switch backups. File selections are strings split by mSplitChar:
	/// "instanceID&lt;path" names one version, and "*&lt;path" names every version. Flat-file rule
	/// nodes are tagged "*&lt;ruleID", and their extension children "*.ext&lt;ruleID". Setting
	/// Checked in code raises the same events as a user click, so bIgnoreNodeCheck and
	/// bIgnoreFileListCheck must be raised around every programmatic check change.
	/// </summary>
	public class RestoreSelectedFilesCtrl : UserControl
	{
        /// <summary>
        /// Receives CtrlKey so the host can tell which page asked to go back.
        /// </summary>
        public delegate void BackHandler(string ctrlKey);
        /// <summary>
        /// This control always raises it with isFirstPage false and RuleTask.Selective, plus the
        /// items built by FinalizeFilesToRestore.
        /// </summary>
        public delegate void ContinueHandler(bool isFirstPage, RuleTask ruleTask, RestoreItem[] restoreItems);

        /// <summary>
        /// Static, so it is shared by every instance; each constructor overwrites it with that
        /// instance's Name.
        /// </summary>
        public static string CtrlKey = String.Empty;
        public event BackHandler BackClicked;
        public event ContinueHandler ContinueClicked;

        /// <summary>
        /// Localized captions, messages and progress texts are all read from this resource set.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Built with user overrides off; it is applied to the UI thread before the designer runs,
        /// and it formats the Last Modified column.
        /// </summary>
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);
        private string mProductName;
        /// <summary>
        /// Replaced in the constructor by ConfigManager's value; RestoreSelectedFilesCtrl_Load
        /// switches on it to decide which optional controls stay visible.
        /// </summary>
        private string mProductLevel = "0";
        /// <summary>
        /// Branding option. When false, double-clicking a file row does not open its content, and
        /// ItemCheck does not undo the check toggle that the double-click causes.
        /// </summary>
        private bool bShowFileContent = true;
        private string mProviderType = String.Empty;
        private string mInstanceID = String.Empty;
        private string mBackupName = String.Empty;
        /// <summary>
        /// Detached from the list before bulk fills and re-attached afterwards, so each added item
        /// does not trigger a re-sort.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;

        private IEngineController mEngine;
        private IMessageSinkController mMSC; // Message sink controller of the backup being restored
        private IBackupProvider mProvider;
        /// <summary>
        /// Filled from BackupRules.xml in the constructor; it stays empty when that file is missing
        /// or unreadable.
        /// </summary>
        private ProcessingRules mRules = new ProcessingRules();
        /// <summary>
        /// Include rows of the current backup, selected in LoadRules and GetTags; TagsListForm
        /// receives them.
        /// </summary>
        private DataRow[] mRuleRows;

        /// <summary>
        /// Search text after wildcard trimming; it is matched as a substring by the name search and
        /// passed whole to the tag search.
        /// </summary>
        private string mSearchString = String.Empty;
        /// <summary>
        /// Keyed by backup name; the value lists one tag array for each rule that has tags. Having
        /// the key means the backup has tagged rules, which enables the tags button.
        /// </summary>
        private Hashtable mTagsHT = new Hashtable();
        /// <summary>
        /// Keyed by "backupName - tag", holding the tagged file paths that are in the provider's
        /// manifest. IsTagNode builds the same key from a node's text.
        /// </summary>
        private Hashtable mTagFilesHT = new Hashtable();

        private IProgressCallback progressCallback;
        private ProgressWindow progressWnd;

        /// <summary>
        /// Running progress counters for the search and extension listings. mFileCount grows as
        /// each folder or extension is enumerated, so the progress range is widened repeatedly
        /// during one search.
        /// </summary>
        private int mProgressCount;
        private int mFileCount;

        /// <summary>
        /// Maps a viewer process id to the temporary copy opened by ShowFileContent;
        /// mDisplayTimer_Tick deletes each copy once its process has exited.
        /// </summary>
        private Hashtable mDisplayFilesHT = new Hashtable();

        /// <summary>
        /// DoRestore reads the keys "restore_folder", "restore_item_list" and "provider" from this
        /// table.
        /// </summary>
        private Hashtable mSettingsHT = new Hashtable();
        /// <summary>
        /// Error and message notifications collected from the running RestoreCommand; mRestoreCount
        /// counts its Success notifications.
        /// </summary>
        private ArrayList mRestoreErrors = new ArrayList();
        private ArrayList mRestoreMsg = new ArrayList();
        private int mRestoreCount;
        /// <summary>
        /// Set by a left double-click in MouseDown. ItemCheck consumes it to undo the check toggle
        /// that a ListView with checkboxes performs on double-click.
        /// </summary>
        private bool mIsDoubleClick;

        /// <summary>
        /// Folder paths, or flat-rule tags, whose whole content is selected. GetRestoreItems later
        /// walks each entry recursively.
        /// </summary>
        private ArrayList mRestoreFolders = new ArrayList();
        /// <summary>
        /// Folder paths or extension tags that are excluded even though an enclosing entry is in
        /// mRestoreFolders.
        /// </summary>
        private ArrayList mRemoveFolders = new ArrayList();
        /// <summary>
        /// Single file selections as "instanceID&lt;path" or "*&lt;path".
        /// </summary>
        private ArrayList mRestoreFiles = new ArrayList();
        /// <summary>
        /// Single files excluded from a selected folder, in the same format. RemoveFromRestoreFiles
        /// records an entry here only while some folder is selected.
        /// </summary>
        private ArrayList mRemoveFiles = new ArrayList();
        /// <summary>
        /// Filled by FinalizeFilesToRestore just before ContinueClicked is raised.
        /// </summary>
        private ArrayList mRestoreItems = new ArrayList();
        /// <summary>
        /// Mirrors the Continue button's Enabled state so EnableRestoreButton touches the control
        /// only on a real change. It starts true, like the button.
        /// </summary>
        private bool bRestoreButtonEnabled = true;
        /// <summary>
        /// Upper-case extension to true, for the flat-file rule being listed or restored.
        /// GetFilters and AddRuleToTreeView clear and refill it.
        /// </summary>
        private Hashtable mhtExtension = new Hashtable();

        /// <summary>
        /// True while the tree pane is collapsed and the list shows search or tag results;
        /// HideTreeView and ShowTreeView switch it.
        /// </summary>
        private bool bSearchView = false;
        private bool bSearchByFileName = false;

        /// <summary>
        /// Count of leading images kept in mImageList. Per-file icons added beyond this count are
        /// removed on every tree selection.
        /// </summary>
        private int mImageListCount;
        /// <summary>
        /// Depth limit for AddFoldersToTreeView and AddDeletedSubFolders. A call with level 1 adds
        /// three generations below the start node: calls with 1, 2 and 3 each add children, and the
        /// call with 4 returns at once.
        /// </summary>
        private int mMaxFolderLevels = 3;

        /// <summary>
        /// Full path of the selected folder node, or "*" while a flat-file rule or extension node
        /// is selected.
        /// </summary>
        private string mSelectedNodePath;
        /// <summary>
        /// Extension of the selected extension child, for example "pdf"; null when a whole flat
        /// rule is selected.
        /// </summary>
        private string mSelectedExtension;

        /// <summary>
        /// True while AfterCheck propagates a node check. ItemCheck then does not add the checked
        /// folder rows to mRestoreFolders on their own.
        /// </summary>
        private bool bAutoCheck = false;        
        /// <summary>
        /// Raised while code changes node checks, so mBackedUpItemsTreeView_AfterCheck and
        /// AfterSelect return at once.
        /// </summary>
        private bool bIgnoreNodeCheck = false;
        /// <summary>
        /// Raised while code changes list item checks, so mFileListView_ItemCheck returns at once.
        /// </summary>
        private bool bIgnoreFileListCheck = false;
        private string mLastRestoreToText = String.Empty;
        private string mPreviousToolTipText = String.Empty;
        /// <summary>
        /// Separator between instance id (or "*") and path in selection strings, and between
        /// extension and rule id in node tags.
        /// </summary>
        private string mSplitChar = "<";
        private ProviderEventHandler mNotifyHandler;

        private System.Drawing.Color mLinkColorOnWhite = System.Drawing.Color.Blue;

        /// <summary>
        /// Created by DoRestore. The progress window is built before Run so that Complete and
        /// Cancelled notifications have a window to close.
        /// </summary>
        private RestoreCommand mRestoreCommand;
        private RestoreProgress mRestoreProgress;

        /// <summary>
        /// Created once in the constructor and queued with BeginInvoke while a modal ProgressWindow
        /// is shown.
        /// </summary>
        private DoProcDelegate mDoSearchByFileNameProc;
        private DoProcDelegate mDoSearchByTagProc;
        private DoProcDelegate mDoFileTypeFilesProc;

        /// <summary>
        /// Localized texts cached at construction. The select-all link compares its own Text with
        /// mSelectAllText to decide which action to take.
        /// </summary>
        private string mSelectAllText = String.Empty;
        private string mSelectNoneText = String.Empty;
        private string mByFileNameText = String.Empty;
        private string mByTagText = String.Empty;
        private string mSearchResultText = String.Empty;

        private System.ComponentModel.IContainer components;
        private Label mBoldLabel;
        private Panel mTopGroup;
        private Label mBackupNameLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX mSearchTextBox;
        private SplitContainer mFileSelectionSplitContainer;
        private Panel mBackedUpItemsPanel;
        private Panel mBackedUpItemsLabelPanel;
        private Panel mCurrentLocationInfoPanel;
        private Panel mFileListViewPanel;
        private ListView mFileListView;
        private ColumnHeader mNameColumn;
        private ColumnHeader mVersionColumn;
        private ColumnHeader mLocationColumn;
        private ColumnHeader mSizeColumn;
        private ColumnHeader mLastModifiedColumn;
        private Panel mCurrentLocationLabelPanel;
        private CheckBox mShowAllVersionsCheckBox;
        private CheckBox mShowDeletedFilesCheckBox;
        private Panel mOtherOptionsPanel;
        private LinkLabel mSelectAllLinkLabel;
        private CustomButton mEndSearchCustomButton;
        private Panel mBottomGroup;
        private Label mNumFilesSelectedLabel;
        private Label mBackedUpItemsLabel;
        private CustomButton mBackButton;
        private CustomButton mContinueButton;
        private DevComponents.DotNetBar.LabelX mCurrentLocationLabelX;
        private DevComponents.Editors.ComboItem mDontSeeBackupComboItem;
        private ImageList mImageList;
        /// <summary>
        /// Designer sets a 30 second interval; it polls viewer processes started for temporary file
        /// copies.
        /// </summary>
        private System.Windows.Forms.Timer mDisplayTimer;
        private ToolTip mToolTip;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private PictureBox mBackupDestPic;
        private PictureBox mCurrentLocationPic;
        private Panel mShowAsSmartPicksPanel;
        private CheckBox mShowSmartPicksCheckBox;
        private Panel mBackedUpItemsTreeViewPanel;
        /// <summary>
        /// Checkbox tree holding rule nodes, root folder nodes and their subfolders; every node's
        /// Tag holds its path or flat-rule tag as a string.
        /// </summary>
        private Vista.Api.TreeView mBackedUpItemsTreeView;
        private Label mNoBackupRulesFoundLabel;
        private Button mDisplayTagsButton;

        /// <summary>
        /// Signature of the procs run through BeginInvoke; the argument is the ProgressWindow, used
        /// as IProgressCallback.
        /// </summary>
        private delegate void DoProcDelegate(Object status);

		public RestoreSelectedFilesCtrl(IMessageSinkController msc)
		{
            // Set before InitializeComponent, because the designer's ApplyResources loads
            // localized resources for the current UI culture.
            Thread.CurrentThread.CurrentUICulture = ci;

			InitializeComponent();

            // Needed to access treeview.ImageList, among other things.
            Control.CheckForIllegalCrossThreadCalls = false;
            
            // Read after InitializeComponent, which assigns Name.
            CtrlKey = this.Name;

            DoBranding();

            mSelectAllText = resourcesFormStrings.GetString("SelectAll.Text");
            mSelectNoneText = resourcesFormStrings.GetString("SelectNone.Text");
            mByFileNameText = resourcesFormStrings.GetString("ByFileName.Text");
            mByTagText = resourcesFormStrings.GetString("ByTag.Text");
            mSearchResultText = resourcesFormStrings.GetString("SearchResult.Text");

            mProductLevel = ConfigManager.Instance.ProductLevel;
            // Base image count: the rule icon count plus two, the same offset GetImageIndex adds
            // to rule indices.
            mImageListCount = IconImageHelper.Instance.ImageIconRule().Images.Count + 2;

            lvwColumnSorter = new ListViewColumnSorter();

            try
            {
                // A missing rules file is only logged at info level. Any other failure is logged
                // as an error, and the control still builds a tree from the provider's root
                // folders.
                mRules.ReadXml(ConfigManager.Instance.AppDataPath("BackupRules.xml"));
            }
            catch (Exception ex)
            {
                if (ex is FileNotFoundException)
                {
                    DBG.INFO("RestoreSelectedFilesCtrl::RestoreSelectedFilesCtrl() - No backup rules found");
                }
                else
                {
                    DBG.ERROR("### RestoreSelectedFilesCtrl::RestoreSelectedFilesCtrl() - " + ex.ToString());
                }
            }

            // Bound once here so every search reuses the same delegate instances.
            mDoSearchByFileNameProc = new DoProcDelegate(DoSearchByFileNameProc);
            mDoSearchByTagProc = new DoProcDelegate(DoSearchByTagProc);
            mDoFileTypeFilesProc = new DoProcDelegate(DoFileTypeFilesProc);

            // Last step, because loading the backup needs the controls, branding texts and rules
            // set up above.
            UpdateSelectedBackup(msc);
		}

		/// <summary>
		/// Name search is the default mode and the tags button starts hidden; the product level
		/// then decides which extra controls stay visible.
		/// </summary>
		private void RestoreSelectedFilesCtrl_Load(object sender, EventArgs e)
		{
            mSearchTextBox.ButtonCustom2.Text = mByFileNameText;
            mDisplayTagsButton.Visible = false;
            bSearchByFileName = true;

            switch (mProductLevel)
            {
                // Level "0" keeps name search only, because the mode toggle button is hidden.
                case "0":
                    mSearchTextBox.ButtonCustom2.Visible = false;
                    return;
                // This level also hides the versions checkbox and gives the smart-picks panel zero
                // height.
                case "A55497FF-7EAF-47FB-A161-21436488E5D5":
                    mSearchTextBox.ButtonCustom2.Visible = false;
                    mShowAllVersionsCheckBox.Visible = false;
                    mShowAsSmartPicksPanel.Size = new Size(mShowAsSmartPicksPanel.Width, 0);
                    return;
                default:
                    mSearchTextBox.ButtonCustom2.Visible = true;
                    return;
            }
		}

        /// <summary>
        /// Resets all selection state. With bAll the tree, the list and the location header are
        /// emptied too; otherwise the tree is kept and only its top nodes are unchecked.
        /// </summary>
        private void Clear(bool bAll)
        {
            mRestoreItems.Clear();

            mRestoreFolders.Clear();
            mRemoveFolders.Clear();
            mRestoreFiles.Clear();
            mRemoveFiles.Clear();

            mRestoreErrors.Clear();
            mRestoreMsg.Clear();

            mhtExtension.Clear();

            mRestoreCount = 0;

            // No item is checked after a reset, so the link goes back to offering "select all".
            mSelectAllLinkLabel.Text = mSelectAllText;

            if (bAll)
            {
                ClearTreeView();
                ClearFileListView();

                mCurrentLocationLabelX.Text = String.Empty;
                mCurrentLocationPic.Image = null;

                mSelectedExtension = null;
            }
            else
            {
                UncheckNodes();
            }
            // Detached here; the next list fill attaches it again.
            mFileListView.ListViewItemSorter = null;
        }

        private void ClearIgnoreFlags()
        {
            bIgnoreNodeCheck = false;
            bIgnoreFileListCheck = false;
        }

        private void EnableVersionsAndDeleted(bool bEnabled)
        {
            // Both options change together: a search turns them on, and browsing tag results turns
            // them off.
            mShowAllVersionsCheckBox.Enabled = mShowDeletedFilesCheckBox.Enabled = bEnabled; 
        }

        private void SetBackupName(string backupName)
        {
            mBackupNameLabel.Text = mBackupName = backupName;
        }

        /// <summary>
        /// Chooses the destination icon from the provider type string; any type not listed keeps
        /// the Folder icon.
        /// </summary>
        private void SetBackupDestImage(string providerType)
        {
            MDriveType driveType = MDriveType.Folder;

            switch (providerType)
            {
                case "Gartelix.Server.Providers.BackupOnline":
                    driveType = MDriveType.Online;
                    break;
                case "Tanagra.FileCopy":
                    driveType = MDriveType.FileCopy;
                    break;
                case "Tanagra.RemovableStorage":
                    driveType = MDriveType.Removable;
                    break;
                case "Tanagra.iPod":
                    driveType = MDriveType.iPod;
                    break;
                case "Tanagra.SwapDrive":
                    driveType = MDriveType.Swap;
                    break;
                case "Tanagra.FTP":
                // Both FTP variants share one icon.
                case "Tanagra.FTPS":
                    driveType = MDriveType.FTP;
                    break;
                case "Tanagra.HardDisk":
                    driveType = MDriveType.HardDisk;
                    break;
            }

            mBackupDestPic.Image = DriveImageHelper.Instance.GetImage(driveType, DriveImageHelper.DriveImageSize.Size32);
        }

		/// <summary>
		/// Switches the control to another backup: everything is cleared, the backup's provider and
		/// identity are stored, and the tree is rebuilt. A null controller leaves an empty page.
		/// </summary>
		public void UpdateSelectedBackup(IMessageSinkController msc)
		{
            Clear(true);

            mMSC = msc;
            if (mMSC != null)
            {
                SetBackupName(mMSC.GetName());

                mProvider = (IBackupProvider)mMSC.GetProvider();
                // Upper-cased id; LoadRules and GetTags filter rule rows on it, and
                // ShowFileContent uses it to read provider settings.
                mInstanceID = mMSC.GetMessageSinkId().ToString().ToUpper();
                mProviderType = mMSC.GetProviderType();

                SetBackupDestImage(mProviderType);
            }
            
            // Returns without building anything when no controller is set.
            LoadRules();
		}

        /// <summary>
        /// Applies branding font, button styles and link colors, and reads the double-click option
        /// and product name used as progress window titles.
        /// </summary>
        private void DoBranding()
        {
            Branding branding = Branding.Instance;

            branding.SetFont(this);

            bShowFileContent = branding.GetValue(Branding.Config.ShowFileContentOnDoubleClick, true);
            mProductName = branding.GetName(Branding.NameType.Product);

            mEndSearchCustomButton.SetButtonStyle(CustomButton.ButtonStyle.Navigation);
            mBackButton.SetButtonStyle(CustomButton.ButtonStyle.Navigation);
            mContinueButton.SetButtonStyle(CustomButton.ButtonStyle.Continue);

            branding.SetLinkColor(mSelectAllLinkLabel, Branding.ColorType.LinkText1);
            mLinkColorOnWhite = branding.GetColor(Branding.ColorType.LinkText1);
        }

        /// <summary>
        /// Builds the final path of each item in the "restore_item_list" setting, then starts a
        /// RestoreCommand on the "provider" setting. It returns false only when the provider is not
        /// ready; progress and results arrive through mRestoreCommand_Notify.
        /// </summary>
        private bool DoRestore()
        {
            DBG.INFO("RestoreSelectedFilesCtrl::DoRestore() - Restore from = " + mBackupName);
            string destPath = (string)mSettingsHT["restore_folder"];
            RestoreItem[] restoreItemList = (RestoreItem[])mSettingsHT["restore_item_list"];
            IBackupProvider provider = (IBackupProvider)mSettingsHT["provider"];
            DBG.INFO("RestoreSelectedFilesCtrl::DoRestore() - Restore destination = " + destPath);
            DBG.INFO("RestoreSelectedFilesCtrl::DoRestore() - Number of files to restore = " + restoreItemList.Length);
            DBG.INFO("RestoreSelectedFilesCtrl::DoRestore() - Provider type = " + provider.GetInfo().Name);

            Hashtable htAllItems = new Hashtable();
            Hashtable htItems = new Hashtable();
            foreach (RestoreItem pItem in restoreItemList)
            {
                // Copies each item so the path changes below do not alter the items held in the
                // settings table.
                RestoreItem item = new RestoreItem(pItem.Provider, pItem.Path, pItem.Instance);
                string savePath = null;

                // An empty destination means restoring to the original locations, so paths stay as
                // they are.
                if (destPath == String.Empty)
                {
                    savePath = item.Path;
                }
                else
                {
                    // Otherwise the drive colon becomes an underscore so the path can nest under
                    // the destination, for example "C:\Docs\a.txt" becomes "C_\Docs\a.txt".
                    savePath = item.Path.Replace(":", "_");
                }

                // The first item with a given path keeps it unchanged.
                if (htItems[savePath] == null)
                {
                    item.Path = savePath;
                    htItems[item.Path] = item;
                    htAllItems[item.Path] = item;
                }
                else
                {
                    // A repeated path, for example a second version, gets its instance id inserted
                    // before the last dot. With ids 5 and 7 for "C_\Docs\a.txt", the second
                    // becomes "C_\Docs\a.7.txt". A path whose last dot is at position 0 or absent
                    // gets the id appended after a dot.
                    string prefix = savePath + ".";
                    string extension = "";
                    int pos = savePath.LastIndexOf(".");
                    if (pos > 0)
                    {
                        prefix = savePath.Substring(0, pos + 1);
                        extension = savePath.Substring(pos);
                    }
                    item.Path = prefix + item.Instance.InstanceID + extension;
                    htAllItems[item.Path] = item;
                    htItems[item.Path] = item;
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::DoRestore() - More than one version to restore, changed to " + item.Path);

                    // The first owner of the plain path is renamed the same way, so "a.txt"
                    // becomes "a.5.txt". htItems keeps the plain key, so a third copy also lands
                    // in this branch, but there is no plain entry left in htAllItems to rename.
                    if (htAllItems[savePath] != null)
                    {
                        RestoreItem prevItem = (RestoreItem)htAllItems[savePath];
                        htAllItems.Remove(savePath);
                        prevItem.Path = prefix + prevItem.Instance.InstanceID + extension;
                        htAllItems[prevItem.Path] = prevItem;
                        htItems[prevItem.Path] = prevItem;
                        DBG.VERBOSE("RestoreSelectedFilesCtrl::DoRestore() - Changed to " + prevItem.Path);
                    }
                }
            }

            // The destination prefix is added only after all renaming, so collisions are found on
            // relative paths.
            foreach (string key in htAllItems.Keys)
            {
                RestoreItem item = (RestoreItem)htAllItems[key];
                if (destPath.Length > 0)
                {
                    item.Path = destPath + "\\" + item.Path;
                    DBG.VERBOSE("RestoreSecletion4::DoRestore() - File: " + item.Path);
                }
            }

            // Checked before any work starts. The message gets "\n\n" formatted into its text.
            if (!provider.ReadyToProcess(true))
            {
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("UnavailableBackupDestinationWindowTitle.Text"), String.Format(resourcesFormStrings.GetString("UnavailableBackupDestination.Text"), "\n\n"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                DBG.ERROR("### RestoreSelectedFilesCtrl::DoRestore() - Could not connect to destination.  Restore not performed.");
                return false;
            }

            mRestoreCommand = new RestoreCommand(htAllItems.Values, provider);
            // Subscribed before Run, so no notification is missed.
            mRestoreCommand.Notify += new ProgressEventHandler(mRestoreCommand_Notify);

            mRestoreProgress = new RestoreProgress(mRestoreCommand);
            // The page sits two levels inside its form, so Parent.Parent is cast to Form as the
            // progress window owner.
            mRestoreProgress.Owner = (Form)this.Parent.Parent;

            mRestoreCommand.Run();

            return true;
        }

        /// <summary>
        /// Receives RestoreCommand notifications. Done and Cancel on the progress window are passed
        /// through Invoke so they run on this control's thread; errors and messages are queued for
        /// later display and successes are counted.
        /// </summary>
        private void mRestoreCommand_Notify(object sender, ProgressEventArgs args)
        {
            switch (args.Type)
            {
                case ProgressEventArgs.ProgressStatus.Complete:
                    this.Invoke(new MethodInvoker(mRestoreProgress.Done));
                    DBG.INFO("RestoreSelectedFilesCtrl::mRestoreCommand_Notify() - Restore done");
                    break;
                case ProgressEventArgs.ProgressStatus.Cancelled:
                    this.Invoke(new MethodInvoker(mRestoreProgress.Cancel));
                    DBG.INFO("RestoreSelectedFilesCtrl::mRestoreCommand_Notify() - Restore cancelled");
                    break;
                case ProgressEventArgs.ProgressStatus.Error:
                    mRestoreErrors.Add(args);
                    DBG.WARNING("*** RestoreSelectedFilesCtrl::mRestoreCommand_Notify() - Restore error = " + args.Message);
                    break;
                case ProgressEventArgs.ProgressStatus.Message:
                    mRestoreMsg.Add(args);
                    DBG.INFO("RestoreSelectedFilesCtrl::mRestoreCommand_Notify() - Restore message = " + args.Message);
                    break;
                case ProgressEventArgs.ProgressStatus.Success:
                    mRestoreCount++;
                    break;
            }
        }

        /// <summary>
        /// Changes the Continue button only when the requested state differs from the cached one.
        /// </summary>
        private void EnableRestoreButton(bool bEnable)
        {
            if (bEnable)
            {
                if (!bRestoreButtonEnabled)
                {
                    mContinueButton.Enabled = true;
                    bRestoreButtonEnabled = true;
                }
            }
            else
            {
                if (bRestoreButtonEnabled)
                {
                    mContinueButton.Enabled = false;
                    bRestoreButtonEnabled = false;
                }
            }
        }

        /// <summary>
        /// Drops a folder from both folder lists, together with every single-file entry under it.
        /// Failures are only logged.
        /// </summary>
        private void RemoveFromAll(string path)
        {
            if (path == null)
            {
                return;
            }

            try
            {
                mRestoreFolders.Remove(path);
                RemoveFolderFromRestoreFiles(path);

                mRemoveFolders.Remove(path);
                RemoveFolderFromRemoveFiles(path);
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::RemoveFromAll() - " + path + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Marks a folder as selected and clears any exclusion of it. A path already in
        /// mRestoreFolders changes nothing.
        /// </summary>
        private void AddToRestoreFolders(string path)
        {
            if (path == null)
            {
                return;
            }

            try
            {
                if (!mRestoreFolders.Contains(path))
                {
                    // An empty path stands for everything: each top-level folder is added instead,
                    // with a bare drive such as "C:" turned into "C:\".
                    if (path == String.Empty)
                    {
                        DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFolders() - Adding All Files to restore");

                        foreach (string item in mProvider.EnumerateFolders(path))
                        {
                            string newItem = item;

                            if (newItem.EndsWith(":"))
                            {
                                newItem += "\\";
                            }

                            if (!mRestoreFolders.Contains(newItem))
                            {
                                mRestoreFolders.Add(newItem);
                                DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFolders() - Added to RestoreFolders list: " + newItem);

                                mRemoveFolders.Remove(newItem);
                                DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFolders() - Removed from RemoveFolders list: " + newItem);
                            }
                            else
                            {
                                DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFolders() - " + newItem + " already in RestoreFolders list");
                            }
                        }
                    }
                    else
                    {
                        mRestoreFolders.Add(path);
                        DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFolders() - Added to RestoreFolders list: " + path);

                        mRemoveFolders.Remove(path);
                        DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFolders() - Removed from RemoveFolders list: " + path);

                        // Only the single-folder branch enables Continue here.
                        EnableRestoreButton(true);
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddToRestoreFolders() - " + path + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Deselects a folder. A path already excluded changes nothing. An empty path clears all
        /// top-level folders, a "*&lt;" tag removes a whole flat rule, and any other path is moved
        /// from the selected list to the excluded list.
        /// </summary>
        private void RemoveFromRestoreFolders(string path)
        {
            if (path == null)
            {
                return;
            }

            try
            {
                if (!mRemoveFolders.Contains(path))
                {
                    if (path == String.Empty)
                    {
                        DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - Removing All Files from restore");

                        foreach (string item in mProvider.EnumerateFolders(path))
                        {
                            string newItem = item;

                            if (newItem.EndsWith(":"))
                            {
                                newItem += "\\";
                            }

                            mRestoreFolders.Remove(newItem);
                            DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - Removed from RestoreFolders list " + item);

                            // Once no folder is left selected, the exclusions have nothing to
                            // refine, so they are dropped too; Continue is disabled only if no
                            // single files remain either.
                            if (mRestoreFolders.Count == 0)
                            {
                                mRemoveFolders.Clear();
                                DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - RemoveFolders list is cleared");
                                if (mRestoreFiles.Count == 0)
                                {
                                    EnableRestoreButton(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Flat rule tag "*<ruleID": every selected entry that contains the rule id
                        // is removed, which also covers its "*.ext<ruleID" children.
                        if (path.StartsWith("*<"))  // Flat files
                        {
                            DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - Removing File Types from restore");

                            string ruleID = ExtractRuleID(path);
                            // Iterates over a copy because entries are removed inside the loop.
                            foreach (string item in mRestoreFolders.ToArray(typeof(string)))
                            {
                                if (item.IndexOf(ruleID) > -1)
                                {
                                    mRestoreFolders.Remove(item);
                                    DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - Removed from RestoreFolders list: " + item);
                                }
                                if (mRemoveFolders.IndexOf(ruleID) > -1)
                                {
                                    mRemoveFolders.Remove(item);
                                    DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - Removed from RemoveFolders list: " + item);
                                }
                            }

                            if (mRestoreFolders.Count == 0 && mRestoreFiles.Count == 0)
                            {
                                EnableRestoreButton(false);
                            }
                        }
                        else
                        {
                            mRestoreFolders.Remove(path);
                            DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - Removed from RestoreFolders list: " + path);

                            // Recorded as an exclusion even if the folder was never selected
                            // itself, so that a selected ancestor skips it in GetRestoreItems.
                            mRemoveFolders.Add(path);
                            DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - Added to RemoveFolders list: " + path);

                            if (mRestoreFolders.Count == 0 && mRestoreFiles.Count == 0)
                            {
                                EnableRestoreButton(false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("RestoreSelectedFilesCtrl::RemoveFromRestoreFolders() - " + path + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Selects every manifest file carrying the tag: the latest instance when only latest
        /// versions are shown, otherwise every version through "*".
        /// </summary>
        private void AddTagFilesToRestoreFiles(string tag)
        {
            if (tag == null && tag == String.Empty)
            {
                return;
            }

            ArrayList tagFiles = GetTagFiles(tag);

            foreach (string filePath in tagFiles.ToArray(typeof(string)))
            {
                // Must check all versions because files can come from different locations
                if (!mShowAllVersionsCheckBox.Checked)
                {
                    AddToRestoreFiles(mProvider.GetLatestInstance(filePath).InstanceID.ToString() + mSplitChar + filePath);
                }
                else
                {
                    AddToRestoreFiles("*" + mSplitChar + filePath);
                }
            }
        }

        /// <summary>
        /// Mirror of AddTagFilesToRestoreFiles; the entries it builds must match exactly, so the
        /// versions checkbox has to be in the same state as when they were added.
        /// </summary>
        private void RemoveTagFilesFromRestoreFiles(string tag)
        {
            if (tag == null && tag == String.Empty)
            {
                return;
            }

            ArrayList tagFiles = GetTagFiles(tag);

            foreach (string filePath in tagFiles.ToArray(typeof(string)))
            {
                // Must check all versions because files can come from different locations
                if (!mShowAllVersionsCheckBox.Checked)
                {
                    RemoveFromRestoreFiles(mProvider.GetLatestInstance(filePath).InstanceID.ToString() + mSplitChar + filePath);
                }
                else
                {
                    RemoveFromRestoreFiles("*" + mSplitChar + filePath);
                }
            }
        }

        /// <summary>
        /// Adds a single file selection and cancels any exclusion of the same entry. Empty input
        /// and duplicates are ignored.
        /// </summary>
        private void AddToRestoreFiles(string fileInfo)
        {
            if (fileInfo == null || fileInfo == String.Empty)
            {
                return;
            }

            if (!mRestoreFiles.Contains(fileInfo))
            {
                mRestoreFiles.Add(fileInfo);
                DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFiles() - Added to RestoreFiles list: " + fileInfo);

                mRemoveFiles.Remove(fileInfo);
                DBG.VERBOSE("RestoreSelectedFilesCtrl::AddToRestoreFiles() - Removed from RemoveFiles list: " + fileInfo);

                EnableRestoreButton(true);
            }
        }

        /// <summary>
        /// Deselects a single file. An entry already excluded is ignored.
        /// </summary>
        private void RemoveFromRestoreFiles(string fileInfo)
        {
            if (fileInfo == null || fileInfo == String.Empty)
            {
                return;
            }

            if (!mRemoveFiles.Contains(fileInfo))
            {
                mRestoreFiles.Remove(fileInfo);
                DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFiles() - Removed from RestoreFiles list: " + fileInfo);

                // An exclusion matters only beneath a selected folder, so it is recorded only
                // while some folder is selected.
                if (mRestoreFolders.Count > 0)
                {
                    mRemoveFiles.Add(fileInfo);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFromRestoreFiles() - Added to RemoveFiles list: " + fileInfo);
                }

                if (mRestoreFolders.Count == 0 && mRestoreFiles.Count == 0)
                {
                    EnableRestoreButton(false);
                }
            }
        }

        /// <summary>
        /// Removes every single-file entry whose text contains the path as a substring.
        /// </summary>
        private void RemoveFolderFromRestoreFiles(string path)
        {
            if (path == null || path == String.Empty)
            {
                return;
            }

            for (int i = 0; i < mRestoreFiles.Count; i++)
            {
                string item = mRestoreFiles[i].ToString();
                if (item.IndexOf(path) > -1)
                {
                    mRestoreFiles.Remove(item);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFolderFromRestoreFiles() - Removed from RestoreFiles list: " + item);
                    // Steps back after a removal so the entry that moved into slot i is still
                    // examined.
                    i--;
                }
            }
        }

        private void RemoveFolderFromRemoveFiles(string path)
        {
            if (path == null || path == String.Empty)
            {
                return;
            }

            for (int i = 0; i < mRemoveFiles.Count; i++)
            {
                string item = mRemoveFiles[i].ToString();
                if (item.IndexOf(path) > -1)
                {
                    mRemoveFiles.Remove(item);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::RemoveFolderFromRemoveFiles() - Removed from RemoveFiles list: " + item);
                    i--;
                }
            }
        }

        /// <summary>
        /// True when any single-file entry contains the path as a substring. UncheckParentNodes
        /// uses it to keep a folder checked while files under it are still selected.
        /// </summary>
        private bool FolderInRestoreFiles(string path)
        {
            if (path == null || path == String.Empty)
            {
                return false;
            }

            foreach (string file in mRestoreFiles)
            {
                if (file.IndexOf(path) > -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Expands one mRestoreFolders entry into RestoreItems. Flat tags go through the extension
        /// filters; folders are walked recursively, honoring both exclusion lists. Provider errors
        /// are logged, and items gathered before the error are kept.
        /// </summary>
        private void GetRestoreItems(string restoreFolder)
        {
            if (restoreFolder == null || restoreFolder == String.Empty)
            {
                return;
            }

            if (restoreFolder.StartsWith("*"))  // Flat files
            {
                string ext = null;

                // "*.pdf<id" yields extension "pdf" and rule id "id"; "*<id" has no "*." and
                // yields only the rule id, with ext left null so every extension of the rule is
                // taken.
                int pos = restoreFolder.IndexOf("*.");
                string ruleID;
                if (pos < 0)
                {
                    ruleID = ExtractRuleID(restoreFolder);
                }
                else
                {
                    string[] extInfo = ExtractExtInfo(restoreFolder);
                    ext = extInfo[0];
                    ruleID = extInfo[1];
                }

                // Refreshes mhtExtension for the rule before the flat files are gathered.
                GetFilters(ruleID);

                AddFlatFilesToRestoreItems(ext);
            }
            else
            {
                if (restoreFolder.EndsWith(":"))
                {
                    restoreFolder += "\\";
                }

                try
                {
                    foreach (string file in mProvider.EnumerateFiles(restoreFolder))
                    {
                        bool bIgnore = false;
                        string path = Path.Combine(restoreFolder, file);
                        // Exclusions are compared on the path after the separator, ignoring case,
                        // so excluding any one version marks the file.
                        foreach (string ignore in mRemoveFiles)
                        {
                            string removeFile = ignore.Substring(ignore.IndexOf(mSplitChar) + 1);
                            if (String.Compare(path, removeFile, true) == 0)
                            {
                                bIgnore = true;
                                break;
                            }
                        }

                        if (!bIgnore)
                        {
                            // Not excluded: the latest version only, or every version through "*",
                            // following the versions checkbox.
                            if (!mShowAllVersionsCheckBox.Checked)
                            {
                                // Must use actual path for latest instance
                                AddRestoreFilesToRestoreItems(mProvider.GetLatestInstance(path).InstanceID.ToString() + mSplitChar + path);
                            }
                            else
                            {
                                AddRestoreFilesToRestoreItems("*" + mSplitChar + path);
                            }
                        }
                        else
                        {
                            // Excluded, but showing all versions: each version not excluded by its
                            // own id is still restored. With latest versions only, the excluded
                            // file is skipped completely.
                            if (mShowAllVersionsCheckBox.Checked)
                            {
                                FileInstance[] instances = (FileInstance[])mProvider.EnumerateInstances(path, false);
                                foreach (FileInstance thisInstance in instances)
                                {
                                    string fileLocationInfo = thisInstance.InstanceID.ToString() + mSplitChar + path;
                                    if (!mRemoveFiles.Contains(fileLocationInfo))
                                    {
                                        AddRestoreFilesToRestoreItems(fileLocationInfo);
                                    }
                                }
                            }
                        }
                    }

                    // Recurses into subfolders that are not excluded; each subfolder's own files
                    // are checked against mRemoveFiles again.
                    foreach (string folder in mProvider.EnumerateFolders(restoreFolder))
                    {
                        string newFolderdir = folder;
                        if (newFolderdir.EndsWith(":"))
                        {
                            newFolderdir += "\\";
                        }

                        string newFolder = Path.Combine(restoreFolder, newFolderdir);

                        if (!mRemoveFolders.Contains(newFolder))
                        {
                            GetRestoreItems(newFolder);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DBG.ERROR("### RestoreSelectedFilesCtrl::GetRestoreItems() - " + restoreFolder + " - " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Without a specific extension, extensions excluded through unchecked extension nodes are
        /// taken out of mhtExtension, and every remaining extension is added.
        /// </summary>
        private void AddFlatFilesToRestoreItems(string ext)
        {
            if (ext == null || ext == String.Empty)
            {
                foreach (string key in mRemoveFolders)
                {
                    // ExtractExtension returns "" for plain folder paths, so only extension tags
                    // affect the table.
                    string extension = ExtractExtension(key).ToUpper();
                    if (mhtExtension.Contains(extension))
                    {
                        mhtExtension.Remove(extension);
                    }
                }
                foreach (string extension in mhtExtension.Keys)
                {
                    AddFileExtensionToRestoreItems(extension);
                }
            }
            else
            {
                AddFileExtensionToRestoreItems(ext);
            }
        }


        /// <summary>
        /// Adds every instance of every file with the extension, whatever the versions checkbox
        /// says. Files excluded by id or lying in an excluded folder are skipped.
        /// </summary>
        private void AddFileExtensionToRestoreItems(string ext)
        {
            if (ext == null || ext == String.Empty)
            {
                return;
            }

            try
            {
                foreach (string item in mProvider.EnumerateFileExtension(ext))
                {
                    FileInstance[] instances = (FileInstance[])mProvider.EnumerateInstances(item, false);
                    foreach (FileInstance instance in instances)
                    {
                            string fileInfo = instance.InstanceID.ToString() + mSplitChar + item;
                            if (!mRemoveFiles.Contains(fileInfo) && !mRemoveFolders.Contains(Path.GetDirectoryName(item)))
                            {
                                AddRestoreFilesToRestoreItems(fileInfo);
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddFileExtensionToRestoreItems() - " + ext + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Turns one selection string into RestoreItems. "*" adds every instance; an id adds only
        /// the matching instance and then stops.
        /// </summary>
        private void AddRestoreFilesToRestoreItems(string restoreFile)
        {
            if (restoreFile == null || restoreFile == String.Empty)
            {
                return;
            }

            // "12<C:\Docs\a.txt" splits into "12" and "C:\Docs\a.txt"; input without a separator
            // is ignored.
            string[] fileInfo = restoreFile.Split(mSplitChar.ToCharArray());
            if (fileInfo.Length < 2)
            {
                return;
            }

            try
            {
                FileInstance[] instances = (FileInstance[])mProvider.EnumerateInstances(fileInfo[1], false);

                foreach (FileInstance instance in instances)
                { 
                    // Deleted instances are skipped unless deleted files are shown, even when
                    // their id was selected.
                    if (!mShowDeletedFilesCheckBox.Checked && instance.Deleted)
                    {
                        continue;
                    }

                    bool bAdd = fileInfo[0] == instance.InstanceID.ToString();
                    if (fileInfo[0] == "*" || bAdd)
                    {
                        // The instance name is replaced with the full path before the item is
                        // built, so the RestoreItem path is the full path.
                        instance.Name = fileInfo[1];
                        RestoreItem item = new RestoreItem(mProvider, instance.Name, instance);
                        mRestoreItems.Add(item);
                        DBG.VERBOSE("RestoreSelectedFilesCtrl::AddRestoreFilesToRestoreItems() - Added " + item.Path);
                    }

                    if (bAdd)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddRestoreFilesToRestoreItems() - " + restoreFile + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Builds mRestoreItems from the selection lists. Search results can only hold single
        /// files; browsing expands selected folders first and then adds single files.
        /// </summary>
        private void FinalizeFilesToRestore()
        {
            if (bSearchView)
            {
                foreach (string file in mRestoreFiles)
                {
                    AddRestoreFilesToRestoreItems(file);
                }
            }
            else
            {
                foreach (string folder in mRestoreFolders)
                {
                    GetRestoreItems(folder);
                }
                foreach (string file in mRestoreFiles)
                {
                    AddRestoreFilesToRestoreItems(file);
                }
            }
        }

        /// <summary>
        /// Enter runs the search in the current mode and is marked handled so the text box does not
        /// process it further.
        /// </summary>
        private void mSearchTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
            {
                if (bSearchByFileName)
                {
                    DoSearchByFileName();
                }
                else
                {
                    DoSearchByTag();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Search button: the sorter is detached during the search and re-attached afterwards.
        /// </summary>
        private void mSearchTextBox_ButtonCustomClick(object sender, EventArgs e)
        {
            ValidSearchString();

            mFileListView.ListViewItemSorter = null;
            
            if (bSearchByFileName)
            {
                DoSearchByFileName();
            }
            else
            {
                DoSearchByTag();
            }

            mFileListView.ListViewItemSorter = lvwColumnSorter;
        }

        /// <summary>
        /// Toggles between name and tag search; the button text itself records the current mode.
        /// Entering tag mode loads and caches the backup's tags and shows the tags button if any
        /// rule has tags.
        /// </summary>
        private void mSearchTextBox_ButtonCustom2Click(object sender, EventArgs e)
        {
            EnableVersionsAndDeleted(true);
            if (mSearchTextBox.ButtonCustom2.Text == mByFileNameText)
            {
                mSearchTextBox.ButtonCustom2.Text = mByTagText;
                bSearchByFileName = false;

                GetTags();
                CheckDisplayTagsButton();
            }
            else
            {
                mSearchTextBox.ButtonCustom2.Text = mByFileNameText;
                bSearchByFileName = true;

                mDisplayTagsButton.Visible = false;
            }
        }

        private void mDisplayTagsButton_Click(object sender, EventArgs e)
        {
            DisplayTags();
        }

        private void mEndSearchCustomButton_Click(object sender, EventArgs e)
        {
            ShowTreeView();
        }

        /// <summary>
        /// Shows a warning and returns false for empty search text.
        /// </summary>
        private bool ValidSearchString()
        {
            if (mSearchTextBox.Text == String.Empty)
            {
                MsgBox.ShowMsg(this.Parent, resourcesFormStrings.GetString("EmptySearchCaption.Text"), resourcesFormStrings.GetString("EmptySearchMessage.Text"), MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Name search across the whole backup; results replace the tree view. An empty result
        /// shows a message and brings the tree back.
        /// </summary>
        private void DoSearchByFileName()
        {
            if (!ValidSearchString())
            {
                return;
            }

            EnableVersionsAndDeleted(true);

            mSearchString = mSearchTextBox.Text;
            DBG.INFO("RestoreSelectedFilesCtrl::DoSearchByFileName() - User-entered search string = " + mSearchString);
            // Wildcards are trimmed so a plain substring match remains: "*report*" becomes
            // "report", "budget*.*" becomes "budget", and "*.txt" becomes ".txt".
            if (mSearchString.EndsWith("*.*"))
            {
                mSearchString = mSearchString.Remove(mSearchString.Length - 3, 3);
            }
            if (mSearchString.StartsWith("*"))
            {
                mSearchString = mSearchString.Substring(1);
            }
            if (mSearchString.EndsWith("*"))
            {
                mSearchString = mSearchString.Remove(mSearchString.Length - 1, 1);
            }

            mFileListView.BeginUpdate();

            progressWnd = new ProgressWindow();
            progressWnd.Text = mProductName;
            // The proc is queued on this thread and runs once ShowDialog starts its modal loop.
            // ShowDialog returns when the window closes; Close is still called afterwards.
            this.BeginInvoke(mDoSearchByFileNameProc, new object[] { progressWnd });
            progressWnd.ShowDialog();
            Thread.Sleep(1000);
            progressWnd.Close();

            // Passing this as the sender lets the resize handler find the form and size the
            // columns for the new result set.
            mFileListView_Resize(this, null);
            mFileListView.EndUpdate();

            if (mFileListView.Items.Count == 0)
            {
                MsgBox.ShowMsg(this.Parent, resourcesFormStrings.GetString("SearchNotFoundCaption.Text"), resourcesFormStrings.GetString("SearchNotFoundMessage.Text"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                ShowTreeView();
            }
        }

        /// <summary>
        /// Runs inside the progress window's modal loop. It clears the list, switches to search
        /// view and walks the backup from its root through the empty path.
        /// </summary>
        private void DoSearchByFileNameProc(Object status)
        {
            Thread.CurrentThread.CurrentUICulture = ci;

            progressCallback = status as IProgressCallback;
            ClearFileListView();

            progressCallback.Begin(0, 1);
            progressCallback.SetText(resourcesFormStrings.GetString("progressCallBackMessage1.Text"));

            HideTreeView();

            Cursor.Current = Cursors.WaitCursor;

            mFileCount = 0;
            mProgressCount = 0;

            AddSearchByFileNameResultToFileListView(String.Empty);
            
            Cursor.Current = Cursors.Default;

            if (progressCallback != null)
            {
                progressCallback.End();
            }
        }

        /// <summary>
        /// Depth-first walk of the provider's folders, adding files whose name contains
        /// mSearchString, ignoring case. It stops as soon as the progress window reports an abort.
        /// </summary>
        private void AddSearchByFileNameResultToFileListView(string searchFolder)
        {
            if (progressCallback.IsAborting)
            {
                return;
            }

            try
            {
                string[] filePaths = mProvider.EnumerateFiles(searchFolder);
                // The range grows folder by folder. With 10 files in the root and 5 in a
                // subfolder, it is first 0..10 and then 10..15 when the subfolder is entered.
                mFileCount += filePaths.Length;
                progressCallback.SetRange(mProgressCount, mFileCount);

                foreach (string filePath in filePaths)
                {
                    if (progressCallback != null)
                    {
                        progressCallback.SetText(String.Format(resourcesFormStrings.GetString("progressCallBackMessage2.Text"), ++mProgressCount, mFileCount));
                    }

                    if (mProgressCount <= mFileCount)
                    {
                        progressCallback.StepTo(mProgressCount);
                    }

                    if (progressCallback.IsAborting)
                    {
                        return;
                    }

                    // Each match adds one row per version through BuildListViewItems; the Location
                    // column shows the folder.
                    if (filePath.IndexOf(mSearchString, StringComparison.CurrentCultureIgnoreCase) > -1)
                    {
                        BuildListViewItems(searchFolder, filePath);
                    }
                }

                foreach (string folder in mProvider.EnumerateFolders(searchFolder))
                {
                    string newFolder = folder;
                    if (newFolder.EndsWith(":"))
                    {
                        newFolder += "\\";
                    }
                    // A bare drive name such as "C:" gets a backslash so Path.Combine builds
                    // "C:\..." and not a drive-relative path.
                    AddSearchByFileNameResultToFileListView(Path.Combine(searchFolder, newFolder));
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddSearchByFileNameResultToFileListView() - " + searchFolder + " - " + ex.ToString());
            }
        }

        private void DoSearchByTag()
        {
            if (!ValidSearchString())
            {
                return;
            }

            EnableVersionsAndDeleted(true);

            mSearchString = mSearchTextBox.Text;
            DBG.INFO("RestoreSelectedFilesCtrl::DoSearchByTag() - User-entered search string = " + mSearchString);
            // Tag search takes no wildcards; text containing "*" is reported as not found without
            // searching.
            if (mSearchString.Contains("*"))
            {
                MsgBox.ShowMsg(this.Parent, resourcesFormStrings.GetString("SearchNotFoundCaption.Text"), resourcesFormStrings.GetString("SearchNotFoundMessage.Text"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                return;
            }

            mFileListView.BeginUpdate();

            progressWnd = new ProgressWindow();
            progressWnd.Text = mProductName;
            this.BeginInvoke(mDoSearchByTagProc, new object[] { progressWnd });
            progressWnd.ShowDialog();
            Thread.Sleep(1000);
            progressWnd.Close();

            mFileListView_Resize(this, null);
            mFileListView.EndUpdate();

            if (mFileListView.Items.Count == 0)
            {
                MsgBox.ShowMsg(this.Parent, resourcesFormStrings.GetString("SearchNotFoundCaption.Text"), resourcesFormStrings.GetString("SearchNotFoundMessage.Text"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                ShowTreeView();
            }
        }

        /// <summary>
        /// Same flow as DoSearchByFileNameProc, but the results come from the tagging database.
        /// </summary>
        private void DoSearchByTagProc(Object status)
        {
            Thread.CurrentThread.CurrentUICulture = ci;

            progressCallback = status as IProgressCallback;
            ClearFileListView();

            progressCallback.Begin(0, 1);
            progressCallback.SetText(resourcesFormStrings.GetString("progressCallBackMessage1.Text"));

            HideTreeView();

            Cursor.Current = Cursors.WaitCursor;

            mFileCount = 0;
            mProgressCount = 0;
            AddSearchByTagResultToFileListView();

            Cursor.Current = Cursors.Default;

            if (progressCallback != null)
            {
                progressCallback.End();
            }
        }

        private void AddSearchByTagResultToFileListView()
        {
            if (progressCallback.IsAborting)
            {
                return;
            }

            try
            {
                // Files tagged with the exact search text in the "Keywords" field; only those in
                // this backup's manifest are listed.
                string[] filePaths = TaggingDB.Instance.GetTaggedFiles(mSearchString, "Keywords");
                mFileCount += filePaths.Length;
                progressCallback.SetRange(mProgressCount, mFileCount);

                foreach (string filePath in filePaths)
                {
                    if (progressCallback != null)
                    {
                        progressCallback.SetText(String.Format(resourcesFormStrings.GetString("progressCallBackMessage2.Text"), ++mProgressCount, mFileCount));
                    }

                    if (mProgressCount <= mFileCount)
                    {
                        progressCallback.StepTo(mProgressCount);
                    }

                    if (progressCallback.IsAborting)
                    {
                        return;
                    }

                    if (mProvider.IsFileInManifest(filePath))
                    {
                        BuildListViewItems(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddSearchByTagResultToFileListView() - " + ex.ToString());
            }
        }

        /// <summary>
        /// Lets the user pick tags in a dialog and lists the matching files as search results. A
        /// cancelled dialog changes nothing; an empty match restores the tree.
        /// </summary>
        private void DisplayTags()
        {
            TagsListForm tagsListForm = new TagsListForm(mProvider, mRuleRows);

            DialogResult ret = tagsListForm.ShowDialog(this);
            if (ret == DialogResult.OK)
            {
                if (tagsListForm.MatchedFiles.Count == 0)
                {
                    MsgBox.ShowMsg(this, resourcesFormStrings.GetString("SearchNotFoundCaption.Text"), resourcesFormStrings.GetString("SearchNotFoundMessage.Text"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                    ShowTreeView();
                    return;
                }

                ClearFileListView();

                HideTreeView();

                // Options are not pertinent
                EnableVersionsAndDeleted(false);

                // Each match is split into folder and name, so the Location column shows where it
                // came from.
                foreach (string item in tagsListForm.MatchedFiles.ToArray(typeof(string)))
                {
                    string path = Path.GetDirectoryName(item);
                    string file = Path.GetFileName(item);
                    BuildListViewItems(path, file);
                }
            }
        }

        /// <summary>
        /// The tags button is shown only when GetTags found tagged rules for this backup.
        /// </summary>
        private void CheckDisplayTagsButton()
        {
            if (mTagsHT.ContainsKey(mBackupName))
            {
                mDisplayTagsButton.Visible = true;
            }
            else
            {
                mDisplayTagsButton.Visible = false;
            }
        }

        /// <summary>
        /// A node counts as a tag node when its text, combined with the backup name, is a key
        /// already cached by GetTagFiles.
        /// </summary>
        private bool IsTagNode(TreeNode node)
        {
            string tagKey = mBackupName + " - " + node.Text;

            if (mTagFilesHT.ContainsKey(tagKey))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the top-level nodes are unchecked here; this raises AfterCheck for each of them.
        /// </summary>
        private void UncheckNodes()
        {
            foreach (TreeNode node in mBackedUpItemsTreeView.Nodes)
            {
                node.Checked = false;
            }
        }

        /// <summary>
        /// The selection is cleared before the nodes so no selection event refers to a removed
        /// node.
        /// </summary>
        private void ClearTreeView()
        {
            mBackedUpItemsTreeView.BeginUpdate();
            mBackedUpItemsTreeView.SelectedNode = null;
            mBackedUpItemsTreeView.Nodes.Clear();
            mBackedUpItemsTreeView.EndUpdate();
        }

        /// <summary>
        /// Switches to search view: the tree pane collapses, the Location column takes the label
        /// panel's width, and the end-search button appears. It does nothing when already
        /// collapsed.
        /// </summary>
        private void HideTreeView()
        {
            if (!mFileSelectionSplitContainer.Panel1Collapsed) 
            {
                bSearchView = true;

                mFileSelectionSplitContainer.Panel1Collapsed = true;

                mLocationColumn.Width = mBackedUpItemsLabelPanel.Width;

                mCurrentLocationLabelX.Text = mSearchResultText;
                mCurrentLocationPic.Image = null;

                mEndSearchCustomButton.Show();
            }
        }

        /// <summary>
        /// Leaves search view, hides the Location column, empties the list and reselects the top
        /// node. The selection is set to null first, so AfterSelect fires even if the top node was
        /// already selected, and the list is refilled.
        /// </summary>
        private void ShowTreeView()
        {
            mEndSearchCustomButton.Hide();

            if (mFileSelectionSplitContainer.Panel1Collapsed)
            {
                bSearchView = false;

                mLocationColumn.Width = 0;

                mFileSelectionSplitContainer.Panel1Collapsed = false;

                ClearFileListView();

                if (mBackedUpItemsTreeView.Nodes.Count > 0)
                {
                    mBackedUpItemsTreeView.SelectedNode = null;
                    mBackedUpItemsTreeView.SelectedNode = mBackedUpItemsTreeView.TopNode;
                    mSelectedNodePath = mBackedUpItemsTreeView.SelectedNode.Tag.ToString();
                    mBackedUpItemsTreeView.Focus();
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree: one node per Include rule of this backup, then the provider's root
        /// folders. Disabled rules appear, grayed, only when the smart-picks box is checked.
        /// </summary>
        private void LoadRules()
        {
            if (mRules == null || mMSC == null)
            {
                return;
            }

            ClearTreeView();

            // Rows are matched on provider id and action; the result is kept in mRuleRows for the
            // tags dialog.
            mRuleRows = mRules.ProcessingRule.Select("ProviderID = '" + mInstanceID + "' AND Action = 'Include'");
            foreach (ProcessingRules.ProcessingRuleRow row in mRuleRows)
            {
                if (row.ID == "07DE00DA-6918-44F5-9ECA-628A3B3A6F81" || row.ID == "1ABD4004-2F41-4A3D-93F9-62F56CA86BC7") // Exclude Media rules
                {
                    continue;
                }

                if (row.Enabled)
                {
                    AddRuleToTreeView(row);
                }
                else if (mShowSmartPicksCheckBox.Checked)
                {
                    AddRuleToTreeView(row);
                }
            }

            ShowRootFolders();
        }

        /// <summary>
        /// Adds one node per provider root folder, each ending in a directory separator, filled
        /// three levels deep, and selects the first one added, which raises AfterSelect.
        /// </summary>
        private void ShowRootFolders()
        {
            bool checkRoot = true;

            TreeNode firstNode = null;
            foreach (String item in mProvider.EnumerateFolders(null))
            {
                string path = item;
                if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    path += Path.DirectorySeparatorChar.ToString();
                }

                // Roots already present among the tree's top-level keys are skipped.
                if (AlreadyDisplayedInTreeView(path))
                {
                    continue;
                }


                TreeNode node = new TreeNode(path, mBackedUpItemsTreeView.ImageIndex, mBackedUpItemsTreeView.SelectedImageIndex);
                node.Tag = path;
                AddFoldersToTreeView(node, path, 1);

                mBackedUpItemsTreeView.Nodes.Add(node);                
                
                if (checkRoot)
                {
                    firstNode = node;
                    checkRoot = false;
                }
            }

            if (!checkRoot)
            {
                mBackedUpItemsTreeView.SelectedNode = firstNode;
            }
        }

        private bool AlreadyDisplayedInTreeView(string path)
        {
            if (mBackedUpItemsTreeView.Nodes.ContainsKey(path))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a rule node. Its tag is the rule's literal path; a whole-rule flat tag
        /// "*&lt;ruleID" is used when that path is "*". Rules with file-type filters get one child
        /// per extension, and rules with recursive real paths get folder children.
        /// </summary>
        private void AddRuleToTreeView(ProcessingRules.ProcessingRuleRow row)
        {
            int iImage = GetImageIndex(row);
            TreeNode node = new TreeNode(row.Description, iImage, iImage);
            if (!row.Enabled)
            {
                node.ForeColor = Color.Gray;
            }

            // The description is used as the path only when mTagsHT has it as a key; otherwise the
            // literal path comes from the rule row.
            string rulePath = row.Description;
            if (!mTagsHT.ContainsKey(rulePath))
            {
                rulePath = ProcessingRulesHelper.GetLiteralPathForRow(row);
            }
            if (rulePath != null && rulePath.EndsWith(":"))
            {
                rulePath += "\\";
            }

            node.Tag = rulePath;
            if (rulePath == "*")
            {
                node.Tag += mSplitChar + row.ID;
            }

            // The extension table is rebuilt from this rule, so after LoadRules it holds the
            // extensions of the last filtered rule added.
            if (UserRuleDefine.Instance.HasFileTypeFilter(row.ID))
            {
                mhtExtension.Clear();
                if (!row.IsApplicationIDNull())
                {
                    UserRuleDefine.Instance.GetFileTypeExtensions(row.ID, false);
                }
                else
                {
                    ProcessingRulesHelper.GetFilters(row);
                }

                Hashtable ht = UserRuleDefine.Instance.GetExtensions(row.ID);
                IDictionaryEnumerator enumerator = ht.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ExtType item = (ExtType)enumerator.Value;
                    string text = String.Format("{0} (*.{1})", item.Name, item.Extension);
                    // Fixed image index in mImageList used for every extension child.
                    int iImageIndex = 18;
                    TreeNode child = new TreeNode(text, iImageIndex, iImageIndex);
                    // For a "*" rule this gives "*.pdf<ruleID", the form that ExtractExtInfo and
                    // ExtractExtension parse.
                    child.Tag = rulePath + "." + item.Extension + mSplitChar + row.ID;

                    string ext = item.Extension.ToUpper();
                    if (!mhtExtension.ContainsKey(ext))
                    {
                        mhtExtension[item.Extension.ToUpper()] = true;
                    }

                    child.ForeColor = node.ForeColor;
                    node.Nodes.Add(child);
                }
            }

            // Only real, recursive paths get folder children; wildcard paths and non-recursive
            // paths add none.
            PathSpec[] paths = ProcessingRulesHelper.GetActualPathsForRule(row);
            foreach (PathSpec item in paths)
            {
                if (!item.Path.StartsWith("*") && item.SubFolders)
                {
                    AddFoldersToTreeView(node, item.Path, 1);
                }
            }

            mBackedUpItemsTreeView.Nodes.Add(node);
        }

        /// <summary>
        /// Adds subfolders of a path under currentNode up to mMaxFolderLevels generations, skipping
        /// deleted folders unless they are shown. Tag nodes never get folder children. A failure on
        /// one entry is logged and the walk goes on with the next.
        /// </summary>
        private void AddFoldersToTreeView(TreeNode currentNode, string path, int level)
        {
            if (IsTagNode(currentNode))
            {
                return;
            }

            if (level > mMaxFolderLevels)
            {
                return;
            }

            level++;

            try
            {
                foreach (string item in mProvider.EnumerateFolders(path))
                {
                    try
                    {
                        string newItem = item;
                        if (newItem.EndsWith(":"))
                        {
                            newItem += "\\";
                        }

                        string newPath = Path.Combine(path, newItem);

                        // Deleted folders shown in the tree are marked with SystemColors.GrayText,
                        // the color RemoveDeletedFoldersFromTreeView looks for.
                        bool bDeleted = mProvider.DirectoryDeleted(newPath);

                        if (!mShowDeletedFilesCheckBox.Checked)
                        {
                            if (bDeleted)
                            {
                                DBG.VERBOSE("RestoreSelectedFilesCtrl::AddFoldersToTreeView() - Do not show deleted folder: " + newPath);
                                continue;
                            }
                        }

                        TreeNode node = new TreeNode(newItem, mBackedUpItemsTreeView.ImageIndex, mBackedUpItemsTreeView.SelectedImageIndex);
                        node.Tag = newPath;

                        if (bDeleted)
                        {
                            node.ForeColor = SystemColors.GrayText;
                        }
                        else
                        {
                            // Other children inherit the parent's color, so folders under a
                            // disabled rule stay gray like the rule.
                            node.ForeColor = currentNode.ForeColor;
                        }

                        currentNode.Nodes.Add(node);

                        AddFoldersToTreeView(node, newPath, level);
                    }
                    catch (Exception ex)
                    {
                        DBG.ERROR("### RestoreSelectedFilesCtrl::AddFoldersToTreeView() - Error adding " + item + " to tree view - " + ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddFoldersToTreeView() - " + path + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Adds deleted subfolders under an existing node and then under its descendants, up to the
        /// depth limit.
        /// </summary>
        private void AddDeletedFoldersToTreeView(TreeNode currentNode, int level)
        {
            AddDeletedFolder(currentNode);

            AddDeletedSubFolders(currentNode, level);
        }

        private void AddDeletedSubFolders(TreeNode currentNode, int level)
        {
            if (level > mMaxFolderLevels)
            {
                return; 
            }

            level++;

            foreach (TreeNode node in currentNode.Nodes)
            {
                AddDeletedFolder(node);

                AddDeletedSubFolders(node, level);
            }
        }

        /// <summary>
        /// Adds a grayed child for each deleted subfolder the provider reports directly under the
        /// node's path.
        /// </summary>
        private void AddDeletedFolder(TreeNode node)
        {
            string path = node.Tag.ToString();

            try
            {
                foreach (string folder in mProvider.EnumerateFolders(path))
                {
                    string newFolder = folder;
                    if (newFolder.EndsWith(":"))
                    {
                        newFolder += "\\";
                    }

                    string newPath = Path.Combine(path, newFolder);

                    if (mProvider.DirectoryDeleted(newPath))
                    {
                        TreeNode newNode = new TreeNode(newFolder, mBackedUpItemsTreeView.ImageIndex, mBackedUpItemsTreeView.SelectedImageIndex);
                        newNode.Tag = newPath;
                        newNode.ForeColor = SystemColors.GrayText;

                        node.Nodes.Add(newNode);
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddDeletedFolder() - " + path + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Walks the children backwards so removing a node does not shift those not yet visited.
        /// Any selections under a removed deleted folder are dropped first.
        /// </summary>
        private void RemoveDeletedFoldersFromTreeView(TreeNode currentNode)
        {
            for (int i = currentNode.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode node = currentNode.Nodes[i];
                // Matches only SystemColors.GrayText, so disabled rules, which use Color.Gray, are
                // kept.
                if (node.ForeColor == SystemColors.GrayText)
                {
                    RemoveFromAll(node.Tag.ToString());
                    node.Remove();
                }

                RemoveDeletedFoldersFromTreeView(node);
            }
        }

        /// <summary>
        /// Picks the rule node icon: a default rule's own icon, the tag icon for rules with tags, a
        /// local-drive icon when any path is on a local drive, or the general fallback. The fixed
        /// numbers are indices into mImageList.
        /// </summary>
        private int GetImageIndex(ProcessingRules.ProcessingRuleRow row)
        {
            DataRow[] dataRules = ProcessingRulesHelper.GetDefaultRule(null);
            if (ProcessingRulesHelper.IsRuleItemExist(dataRules, row.ID))
            {
                return IconImageHelper.Instance.GetRuleIndex(row.ID) + 2;
            }
            else if (ProcessingRulesHelper.HasTags(row))
            {
                return IconImageHelper.Instance.GetRuleIndex("22F9C564-21B7-420F-9876-D514C00CDD00") + 2;
            }
            else
            {
                // check for local drive
                PathSpec[] paths = ProcessingRulesHelper.GetPathsForRule(row);
                foreach (PathSpec item in paths)
                {
                    if (IconImageHelper.Instance.IsLocalDrive(item.Path))
                    {
                        return 17;
                    }
                }
            }

            return 15;
        }

        /// <summary>
        /// Refreshes mhtExtension from the rule id in the selected node's tag.
        /// </summary>
        private void GetFilters()
        {
            string ruleID = ExtractRuleID(mBackedUpItemsTreeView.SelectedNode.Tag.ToString());
            GetFilters(ruleID);
        }

        /// <summary>
        /// Rebuilds the extension table only for rules that have a file-type filter; for any other
        /// rule the table is left as it was.
        /// </summary>
        private void GetFilters(string ruleID)
        {
            if (UserRuleDefine.Instance.HasFileTypeFilter(ruleID))
            {
                mhtExtension.Clear();
                Hashtable ht = UserRuleDefine.Instance.GetExtensions(ruleID);
                IDictionaryEnumerator enumerator = ht.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ExtType item = (ExtType)enumerator.Value;
                    string ext = item.Extension.ToUpper();
                    if (!mhtExtension.ContainsKey(ext))
                    {
                        mhtExtension[ext] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Parses "*.pdf&lt;id" into { "pdf", "id" }; text not starting with "*." gives two nulls.
        /// </summary>
        private string[] ExtractExtInfo(string line)
        {
            string[] extInfo = line.Split(mSplitChar.ToCharArray());
            if (extInfo.Length > 0 && extInfo[0].StartsWith("*."))
            {
                extInfo[0] = extInfo[0].Substring(2);
                if (extInfo.Length < 2)
                {
                    extInfo[1] = null;
                }
            }
            else
            {
                extInfo[0] = null;
                extInfo[1] = null;
            }
            DBG.VERBOSE("RestoreSelectedFilesCtrl::ExtractExtInfo() - extInfo = " + extInfo[0] + ", " + extInfo[1]);

            return extInfo;
        }

        /// <summary>
        /// Returns the extension of a tag such as "*.pdf&lt;id", or of a node text such as "PDF
        /// Document (*.pdf)" by taking the text between the last "*." and the last ")". Anything
        /// else gives "".
        /// </summary>
        private string ExtractExtension(string line)
        {
            string[] extInfo = line.Split(mSplitChar.ToCharArray());
            if (extInfo.Length <= 0 || !extInfo[0].StartsWith("*."))
            {
                int pos = line.LastIndexOf("*.");
                int pos2 = line.LastIndexOf(")");
                if (pos == -1 || pos2 == -1)
                {
                    return String.Empty;
                }
                extInfo[0] = line.Substring(pos, pos2 - pos);
            }
            DBG.VERBOSE("RestoreSelectedFilesCtrl::ExtractExtension() - ext = " + extInfo[0].Substring(2));
            return extInfo[0].Substring(2);
        }

        /// <summary>
        /// Returns the part after the separator, so "*&lt;abc" gives "abc".
        /// </summary>
        private string ExtractRuleID(string line)
        {
            string[] ruleInfo = line.Split(mSplitChar.ToCharArray());
            DBG.VERBOSE("RestoreSelectedFilesCtrl::ExtractRuleID() - ruleID = " + ruleInfo[1]);
            if (ruleInfo.Length > 1)
            {
                return ruleInfo[1];
            }

            return null;
        }

        /// <summary>
        /// Walks from the node up to the root and checks the first node whose path is a whole
        /// selected folder. Returns whether one was found.
        /// </summary>
        private bool UserSelectedFolder(TreeNode currentNode)
        {
            bool bFound = false;
            bIgnoreNodeCheck = true;

            for (TreeNode node = currentNode; node != null; node = node.Parent)
            {
                if (mRestoreFolders.Contains(node.Tag.ToString()))
                {
                    node.Checked = true;
                    bFound = true;
                    break;
                }
            }

            bIgnoreNodeCheck = false;
            return bFound;
        }

        /// <summary>
        /// Same walk for excluded folders, unchecking the first one found.
        /// </summary>
        private bool UserUnselectedFolder(TreeNode currentNode)
        {
            bool bFound = false;
            bIgnoreNodeCheck = true;

            for (TreeNode node = currentNode; node != null; node = node.Parent)
            {
                if (mRemoveFolders.Contains(node.Tag.ToString()))
                {
                    node.Checked = false;
                    bFound = true;
                    break;
                }
            }

            bIgnoreNodeCheck = false;
            return bFound;
        }
        
        /// <summary>
        /// Finds the selected node's child whose text matches, ignoring case, and can select it; it
        /// falls back to the selected node itself.
        /// </summary>
        private TreeNode GetNode(string folder, bool bSelect)
        {
            foreach (TreeNode node in mBackedUpItemsTreeView.SelectedNode.Nodes)
            {
                if (String.Compare(node.Text, folder, true) == 0)
                {
                    if (bSelect)
                    {
                        mBackedUpItemsTreeView.SelectedNode = node;
                    }

                    return node;
                }
            }

            return mBackedUpItemsTreeView.SelectedNode;
        }

        /// <summary>
        /// Checks the node and its ancestors until it reaches one already checked. When the first
        /// node's parent matches the list view's tag, the node's row in the list is synced once as
        /// well.
        /// </summary>
        private void CheckParentNodes(TreeNode node)
        {
            bool bFirst = true;
            while (node != null && !node.Checked)
            {
                node.Checked = true;
                
                if (bFirst && node.Parent != null && node.Parent.Tag.ToString().Equals(mFileListView.Tag.ToString()))
                {
                    CheckFileListViewFolder(node);
                    bFirst = false;
                }

                node = node.Parent;
            }
        }

        /// <summary>
        /// Unchecks the node and its ancestors while nothing under them stays selected: no checked
        /// child, no checked list row for the displayed node, and no single-file entry under the
        /// path.
        /// </summary>
        private void UncheckParentNodes(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            bIgnoreNodeCheck = true;

            bool bFirst = true;
            string path = node.Tag.ToString();
            try
            {
                while (node != null && !ChildChecked(node) && !FolderInRestoreFiles(path))
                {
                    if (mRestoreFolders.Contains(path))
                    {
                        // A flat tag has no files to inspect, so it is simply deselected.
                        if (path.StartsWith("*"))
                        {
                            mRestoreFolders.Remove(path);
                            DBG.VERBOSE("RestoreSelectedFilesCtrl::UncheckParentNodes() - Removed from RestoreFolders list: " + path);
                            node.Checked = false;
                        }
                        else
                        {
                            // Check last file selections
                            string[] files = mProvider.EnumerateFiles(path);
                            // A selected folder with no files of its own can be dropped safely.
                            if (files.Length == 0)
                            {
                                mRestoreFolders.Remove(path);
                                DBG.VERBOSE("RestoreSelectedFilesCtrl::UncheckParentNodes() - Removed from RestoreFolders list: " + path);
                                node.Checked = false;
                            }
                            else if (mBackedUpItemsTreeView.SelectedNode == node && mFileListView.CheckedItems.Count == 0)
                            {
                                mRestoreFolders.Remove(path);
                                DBG.VERBOSE("RestoreSelectedFilesCtrl::UncheckParentNodes() - Removed from RestoreFolders list: " + path);
                                RemoveFolderFromRestoreFiles(path);
                                node.Checked = false;
                            }
                            else
                            {
                                // Otherwise the folder's selection still covers files, so the walk
                                // stops here and the ancestors stay checked.
                                return;
                            }
                        }
                    }
                    else
                    {
                        node.Checked = false;
                    }

                    // The first node whose parent is on display has its row in the list synced.
                    if (bFirst && node.Parent != null && mBackedUpItemsTreeView.SelectedNode == node.Parent)
                    {
                        CheckFileListViewFolder(node);
                        bFirst = false;
                    }

                    node = node.Parent;
                    if (node != null)
                    {
                        path = node.Tag.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::UncheckParentNodes() - " + path + " - " + ex.ToString());
            }

            bIgnoreNodeCheck = false;
        }

        /// <summary>
        /// Sets one node's check and propagates it to the ancestors without raising AfterCheck.
        /// </summary>
        private void CheckNode(TreeNode currentNode, bool bChecked)
        {
            bIgnoreNodeCheck = true;

            currentNode.Checked = bChecked;
            TreeNode nodeParent = currentNode.Parent;

            if (bChecked)
            {
                CheckParentNodes(nodeParent);
            }
            else
            {
                UncheckParentNodes(nodeParent);
            }

            bIgnoreNodeCheck = false;
        }

        /// <summary>
        /// Copies the parent's check state to its descendants. With bRemove, each child's own
        /// entries in all four lists are dropped first, so the parent's state governs.
        /// </summary>
        private void CheckChildNodes(TreeNode currentNode, bool bRemove)
        {
            mFileListView.BeginUpdate();

            bIgnoreNodeCheck = true;

            foreach (TreeNode node in currentNode.Nodes)
            {
                string path = node.Tag.ToString();

                if (bRemove)
                {
                    mRemoveFolders.Remove(path);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::CheckChildNodes() - Removed from RemoveFolders list: " + path);

                    mRestoreFolders.Remove(path);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::CheckChildNodes() - Removed from RestoreFolders list: " + path);

                    RemoveFolderFromRemoveFiles(path);
                    RemoveFolderFromRestoreFiles(path);
                }

                // Excluded children keep their state, and so does their whole subtree.
                if (!mRemoveFolders.Contains(path))
                {
                    node.Checked = currentNode.Checked;
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::CheckChildNodes() - " + node.Text + ": " + node.Checked.ToString());
                    
                    TreeNode selectedNode = mBackedUpItemsTreeView.SelectedNode;
                    // If the child is the folder on display, its rows follow the new state too.
                    if (selectedNode != null && String.Compare(selectedNode.Tag.ToString(), path, true) == 0)
                    {
                        FileListViewCheckAll(node.Checked, false);
                    }

                    // Flat extension children have no subtree to walk.
                    if (!path.StartsWith("*"))
                    {
                        CheckChildNodes(node, bRemove);
                    }
                }
            }

            bIgnoreNodeCheck = false;

            mFileListView.EndUpdate();
        }

        /// <summary>
        /// True when any direct child is checked, or when this is the displayed node and some list
        /// row is checked.
        /// </summary>
        private bool ChildChecked(TreeNode currentNode)
        {
            foreach (TreeNode node in currentNode.Nodes)
            {
                if (node.Checked)
                {
                    return true;
                }
            }

            if (currentNode == mBackedUpItemsTreeView.SelectedNode && mFileListView.CheckedItems.Count > 0)
            {
                return true;   
            }

            return false;
        }

        /// <summary>
        /// Adds or removes the grayed deleted folders after the show-deleted option changes. Flat
        /// rule nodes have no folders.
        /// </summary>
        private void UpdateBackedUpItemsTreeView()
        {
            mBackedUpItemsTreeView.BeginUpdate();

            if (mShowDeletedFilesCheckBox.Checked)
            {
                foreach (TreeNode node in mBackedUpItemsTreeView.Nodes)
                {
                    if (!node.Tag.ToString().StartsWith("*"))
                    {
                        AddDeletedFoldersToTreeView(node, 1);
                    }
                }
            }
            else
            {
                foreach (TreeNode node in mBackedUpItemsTreeView.Nodes)
                {
                    RemoveDeletedFoldersFromTreeView(node);
                }
            }

            mBackedUpItemsTreeView.EndUpdate();
        }

        /// <summary>
        /// Clears the selection before the items so no selection state refers to removed items.
        /// </summary>
        private void ClearFileListView()
        {
            mFileListView.BeginUpdate();
            mFileListView.SelectedItems.Clear();
            mFileListView.Items.Clear();
            mFileListView.EndUpdate();
        }

        /// <summary>
        /// Builds a row's selection key. A folder row has its full path in Location, which ends
        /// with its name, so the path alone is returned. A file row gives
        /// "instanceID&lt;folder\name", for example "42&lt;C:\Docs\a.txt". ItemCheck tells the two
        /// apart by the separator.
        /// </summary>
        private string GetItemFullPath(ListViewItem item)
        {
            int iLocation = mFileListView.Columns.IndexOf(mLocationColumn);
            string itemPath = item.SubItems[iLocation].Text;

            string fullPath = Path.Combine(itemPath, item.Text);
            if (itemPath.EndsWith(item.Text))
            {
                fullPath = itemPath;
                return fullPath;
            }

            string fileLocationInfo = item.Tag.ToString() + mSplitChar + fullPath;

            return fileLocationInfo;
        }

        /// <summary>
        /// Checks or unchecks every row and records the change. Search and tag lists record single
        /// files; folder and flat lists record the displayed node as a whole. With bCheckNodes the
        /// tree is updated as well.
        /// </summary>
        private void FileListViewCheckAll(bool bChecked, bool bCheckNodes)
        {
            if (mFileListView.Items.Count == 0)
            {
                return;
            }

            bIgnoreFileListCheck = true;

            string path;

            // Checking all removes the rows' exclusions; unchecking all removes their selections.
            // Both happen while list events are suppressed.
            if (bChecked)
            {
                foreach (ListViewItem item in mFileListView.Items)
                {
                    item.Checked = bChecked;
                    item.UseItemStyleForSubItems = true;
                    path = GetItemFullPath(item);
                    mRemoveFiles.Remove(path);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::FileListViewCheckAll() - Removed from RemoveFiles list: " + path);
                    mRemoveFolders.Remove(path);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::FileListViewCheckAll() - Removed from RemoveFolders list: " + path);
                }
            }
            else
            {
                foreach (ListViewItem item in mFileListView.CheckedItems)
                {
                    item.Checked = false;
                    item.UseItemStyleForSubItems = true;
                    path = GetItemFullPath(item);
                    mRestoreFiles.Remove(path);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::FileListViewCheckAll() - Removed from RestoreFiles list: " + path);
                    mRestoreFolders.Remove(path);
                    DBG.VERBOSE("RestoreSelectedFilesCtrl::FileListViewCheckAll() - Removed from RestoreFolders list: " + path);
                }
            }

            bIgnoreFileListCheck = false;

            // The list tag holds the TreeNode it was filled from; a tag node is checked to match
            // its rows.
            TreeNode node = (TreeNode)mFileListView.Tag;
            if (IsTagNode(node))
            {
                bIgnoreNodeCheck = true;
                if (bChecked)
                {
                    node.Checked = true;
                }
                else
                {
                    node.Checked = false;
                }
                bIgnoreNodeCheck = false;
            }                    

            // Search results and tag files have no folder to select, so each row is added or
            // removed as a single file.
            if (bSearchView || IsTagNode(node))
            {
                foreach (ListViewItem item in mFileListView.Items)
                {
                    path = GetItemFullPath(item);
                    if (bChecked)
                    {
                        AddToRestoreFiles(path);
                    }
                    else
                    {
                        RemoveFromRestoreFiles(path);
                    }
                }
                return;
            }

            path = mBackedUpItemsTreeView.SelectedNode.Tag.ToString();
            if (bChecked)
            {
                AddToRestoreFolders(path);
            }
            else
            {
                RemoveFromRestoreFolders(path);
            }

            // For a flat rule, single-file entries under the tag are dropped because the
            // whole-rule entry now decides.
            if (mSelectedNodePath.StartsWith("*"))
            {
                RemoveFolderFromRestoreFiles(path);
                RemoveFolderFromRemoveFiles(path);
            }

            if (!bCheckNodes)
            {
                return;
            }

            mBackedUpItemsTreeView.BeginUpdate();
            bIgnoreNodeCheck = true;

            // A flat node applies its state to its extension children. A folder node propagates up
            // the tree for checks, unchecks its ancestors where nothing else is selected, and
            // pushes the state down to its subfolders.
            if (mSelectedNodePath.StartsWith("*"))
            {
                node.Checked = bChecked;
                CheckChildNodes(node, true);
            }
            else
            {
                if (bChecked)
                {
                    CheckParentNodes(node);
                }
                else
                {
                    node.Checked = false;
                    UncheckParentNodes(node);
                }
                CheckChildNodes(node, false);
            }

            bIgnoreNodeCheck = false;
            mBackedUpItemsTreeView.EndUpdate();
        }

        /// <summary>
        /// Syncs the list row whose name matches the node's text. A checked node checks the row
        /// unless the folder is excluded; an unchecked node clears a checked row.
        /// </summary>
        private void CheckFileListViewFolder(TreeNode node)
        {
            if (node == null)
                return;

            bIgnoreFileListCheck = true;
            foreach (ListViewItem item in mFileListView.Items)
            {
                if (String.Compare(node.Text, item.Text, true) == 0)
                {
                    // The row is changed at most once, at the first match that needs a change.
                    if ((node.Checked && !mRemoveFolders.Contains(node.Tag.ToString())) || (!node.Checked && item.Checked))
                    {
                        item.Checked = node.Checked;
                        break;
                    }
                }
            }

            bIgnoreFileListCheck = false;
        }

        /// <summary>
        /// Applies the recorded selections to the current rows: explicit file selections first,
        /// then exclusions, then the state inherited from a selected or excluded ancestor, limited
        /// to one extension when one is given. Returns the number of explicitly selected rows.
        /// </summary>
        private int CheckFileListViewFiles(TreeNode node, string extension)
        {
            if (node == null)
            {
                return 0;
            }

            bIgnoreFileListCheck = true;
            // Both walks may change ancestor checks, and the second one runs only if the first
            // found nothing.
            bool bSelectedUnselectedFolder = UserSelectedFolder(node) || UserUnselectedFolder(node);
            int checkedFiles = 0;

            string path;
            foreach (ListViewItem item in mFileListView.Items)
            {
                path = GetItemFullPath(item);
                if (mRestoreFiles.Contains(path))
                {
                    item.Checked = true;
                    checkedFiles ++;
                }
                else if (mRemoveFiles.Contains(path))
                {
                    item.Checked = false;
                }
                else if (bSelectedUnselectedFolder)
                {
                    if (extension == null)
                    {
                        item.Checked = node.Checked;
                    }
                    else if (item.Text.ToUpper().EndsWith(extension.ToUpper()))
                    {
                        item.Checked = node.Checked;
                    }
                }
            }

            bIgnoreFileListCheck = false;
            return checkedFiles;
        }

        /// <summary>
        /// Adds one row per version of the file, newest first. The newest row shows no version
        /// label; older rows are italic, numbered, and listed only when all versions are shown.
        /// Deleted versions are struck through and gray, or skipped when deleted files are hidden.
        /// </summary>
        private void BuildListViewItems(string path, string file)
        {
            int iVersion = 0;
            try
            {
                FileInstance[] instances = (FileInstance[])mProvider.EnumerateInstances(Path.Combine(path, file), false);
                DateComparer lastModifiedComparer = new DateComparer();

                // Newest first, so the first row added is the latest version.
                Array.Sort(instances, lastModifiedComparer);

                foreach (FileInstance instance in instances)
                {
                    // An icon is added for every instance, even skipped ones; each row uses the
                    // last icon added. These icons are trimmed on the next tree selection.
                    Icon icon = ExtractIcon.GetFileIcon(file, ExtractIcon.IconSize.Small, false);
                    mImageList.Images.Add(icon);

                    if (!mShowDeletedFilesCheckBox.Checked)
                    {
                        if (instance.Deleted)
                        {
                            DBG.VERBOSE("RestoreSelectedFilesCtrl::BuildListViewItems() - Do not show deleted file: " + instance.Name);
                            continue;
                        }
                    }

                    ListViewItem item = new ListViewItem(file, mImageList.Images.Count - 1);
                    item.Tag = instance.InstanceID;

                    // iVersion counts the rows already built. 0 gives an empty label, 1 uses the
                    // singular text and 2 or more the plural one; the same value is formatted into
                    // the label.
                    if (iVersion == 0)
                    {
                        item.SubItems.Add(String.Empty);
                    }
                    else
                    {
                        mVersionColumn.Width = 50;
                        if (iVersion > 1)
                        {
                            item.SubItems.Add(String.Format(resourcesFormStrings.GetString("fields1Text1.Text"), iVersion));
                        }
                        else
                        {
                            item.SubItems.Add(String.Format(resourcesFormStrings.GetString("fields1Text2.Text"), iVersion));
                        }
                    }
                    
                    item.SubItems.Add(path);
                    item.SubItems.Add(Formatter.Instance.BytesToKBMBGB((ulong)instance.Length));
                    item.SubItems.Add(instance.LastWriteTimeUtc.ToLocalTime().ToString(ci));

                    // Rows inherit the node's color, so files under a disabled rule look gray.
                    if (!bSearchView)
                    {
                        item.ForeColor = mBackedUpItemsTreeView.SelectedNode.ForeColor;
                    }

                    FontStyle fontStyle = FontStyle.Regular;
                    if (iVersion++ > 0)
                    {
                        fontStyle = FontStyle.Italic;
                    }

                    if (instance.Deleted)
                    {
                        fontStyle = fontStyle | FontStyle.Strikeout;
                        item.ForeColor = SystemColors.GrayText;
                    }

                    item.Font = new Font(item.Font, fontStyle);

                    // The first row is always added, and the loop stops there unless all versions
                    // are shown.
                    if (iVersion == 1)
                    {
                        mFileListView.Items.Add(item);

                        if (!mShowAllVersionsCheckBox.Checked)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (mShowAllVersionsCheckBox.Checked)
                        {
                            mFileListView.Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::BuildListViewItems() - path = " + path + ", file = " + file + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Fills the list for a folder node with its subfolder rows and file rows, then applies the
        /// recorded selections to them.
        /// </summary>
        private void GetFolderTypeFiles()
        {
            Cursor.Current = Cursors.WaitCursor;

            bIgnoreFileListCheck = true;

            ClearFileListView();

                // The Location column is hidden and its width given to the Name column.
                mNameColumn.Width += mLocationColumn.Width;
                mLocationColumn.Width = 0;

                    mFileListView.Tag = mBackedUpItemsTreeView.SelectedNode;

                    AddFoldersToFileListView();
                    AddFolderFilesToFileListView();

                    CheckFileListViewFolder(mBackedUpItemsTreeView.SelectedNode);
                    CheckFileListViewFiles(mBackedUpItemsTreeView.SelectedNode, null);

            bIgnoreFileListCheck = false;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Adds one row per subfolder of the selected path, leaving out tag nodes and hidden
        /// deleted folders. Rows under a selected ancestor start checked unless they are excluded.
        /// </summary>
        private void AddFoldersToFileListView()
        {
            if (mFileListView.Tag == null)
            {
                return;
            }
            
            TreeNode currentNode = (TreeNode)mFileListView.Tag;
            if (IsTagNode(currentNode))
            {
                return;
            }

            bIgnoreFileListCheck = true;

            bool bSelectedFolder = UserSelectedFolder(currentNode);

            try
            {
                foreach (string item in mProvider.EnumerateFolders(mSelectedNodePath))
                {
                    string newItem = item;
                    if (newItem.EndsWith(":"))
                    {
                        newItem += "\\";
                    }

                    string newPath = Path.Combine(mSelectedNodePath, newItem);

                    bool bDeleted = mProvider.DirectoryDeleted(newPath);

                    if (!mShowDeletedFilesCheckBox.Checked)
                    {
                        if (bDeleted)
                        {
                            DBG.VERBOSE("RestoreSelectedFilesCtrl::AddFoldersToFileListView() - Do not show deleted folder: " + newPath);
                            continue;
                        }
                    }

                    ListViewItem lvItem = new ListViewItem(newItem, mBackedUpItemsTreeView.ImageIndex);

                    // Version, size and date are blank for folder rows; Location holds the full
                    // path, which marks the row as a folder for GetItemFullPath.
                    lvItem.SubItems.Add(String.Empty);
                    lvItem.SubItems.Add(newPath);
                    lvItem.SubItems.Add(String.Empty);
                    lvItem.SubItems.Add(String.Empty);

                    FontStyle fontStyle = FontStyle.Regular;

                    if (bDeleted)
                    {
                        fontStyle = fontStyle | FontStyle.Strikeout;
                        lvItem.ForeColor = SystemColors.GrayText;
                    }

                    lvItem.Font = new Font(lvItem.Font, fontStyle);
                    
                    mFileListView.Items.Add(lvItem);

                    if (bSelectedFolder)
                    {
                        if (!mRemoveFolders.Contains(newPath))
                        {
                            lvItem.Checked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddFoldersToFileListView() - " + currentNode.Tag.ToString() + " - " + ex.ToString());
            }

            bIgnoreFileListCheck = false;
        }

        /// <summary>
        /// Adds the file rows of the selected folder, or the tagged files of a tag node with a
        /// narrow Location column so their origin is visible.
        /// </summary>
        private void AddFolderFilesToFileListView()
        {
            if (mBackedUpItemsTreeView.SelectedNode == null)
            {
                return;
            }

            bIgnoreFileListCheck = true;

            Cursor.Current = Cursors.WaitCursor;

            // The Version column is hidden at the start of each fill; BuildListViewItems widens it
            // again when it adds an older version.
            if (mVersionColumn.Width != 0)
            {
                mNameColumn.Width += mVersionColumn.Width;
                mVersionColumn.Width = 0;
            }

            try
            {
                TreeNode node = mBackedUpItemsTreeView.SelectedNode;
                if (IsTagNode(node))
                {
                    mLocationColumn.Width = 50;
                    ArrayList tagFiles = GetTagFiles(node.Text);
                    foreach (string filePath in tagFiles.ToArray(typeof(string)))
                    {
                        string fileName = Path.GetFileName(filePath);
                        BuildListViewItems(Path.GetDirectoryName(filePath), fileName);
                    }

                    Cursor.Current = Cursors.Default;

                    bIgnoreFileListCheck = false;
                    return;
                }

                string[] filePaths = mProvider.EnumerateFiles(mSelectedNodePath);
                foreach (string file in filePaths)
                {
                    BuildListViewItems(mSelectedNodePath, file);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddFolderFilesToFileListView() - " + mSelectedNodePath.ToString() + " - " + ex.ToString());
            }

            Cursor.Current = Cursors.Default;

            bIgnoreFileListCheck = false;
        }

        /// <summary>
        /// Loads and caches the tags of this backup's rules once per backup name, and warms the tag
        /// file cache for each tag.
        /// </summary>
        private void GetTags()
        {
            if (mTagsHT.ContainsKey(mBackupName))
            {
                return;
            }

            mRuleRows = mRules.ProcessingRule.Select("ProviderID = '" + mInstanceID + "' AND Action = 'Include'");
            ArrayList rulesWithTagsList = new ArrayList();

            foreach (ProcessingRules.ProcessingRuleRow item in mRuleRows)
            {
                string[] tags = ProcessingRulesHelper.GetTags(item);
                if (tags.Length > 0)
                {
                    foreach (string tag in tags)
                    {
                        GetTagFiles(tag);
                    }
                    rulesWithTagsList.Add(tags);
                }
            }

            if (rulesWithTagsList.Count > 0)
            {
                mTagsHT.Add(mBackupName, rulesWithTagsList);
            }
        }

        /// <summary>
        /// Returns the tagged manifest files for a tag, cached per backup so the tagging database
        /// is queried only once per tag.
        /// </summary>
        private ArrayList GetTagFiles(string tag)
        {
            string tagKey = mBackupName + " - " + tag;
            if (mTagFilesHT.ContainsKey(tagKey))
            {
                return (ArrayList)mTagFilesHT[tagKey];
            }

            string[] files = TaggingDB.Instance.GetTaggedFiles(tag, "Keywords");
            ArrayList filesList = new ArrayList();
            foreach (string file in files)
            {
                if (mProvider.IsFileInManifest(file))
                {
                    filesList.Add(file);
                }
            }

            if (!mTagFilesHT.ContainsKey(tagKey))
            {
                mTagFilesHT.Add(tagKey, filesList);
            }

            return filesList;
        }

        /// <summary>
        /// Lists the files of a flat rule or extension node behind a modal progress window; see
        /// DoSearchByFileName for the queueing pattern.
        /// </summary>
        private void GetFileTypeFiles()
        {
            progressWnd = new ProgressWindow();
            progressWnd.Text = mProductName;
            this.BeginInvoke(mDoFileTypeFilesProc, new object[] { progressWnd });
            progressWnd.ShowDialog();
            Thread.Sleep(1000);
            progressWnd.Close();
        }

        /// <summary>
        /// Lists the matching files, applies the recorded selections to them and then syncs the
        /// node checks with the result.
        /// </summary>
        private void DoFileTypeFilesProc(Object status)
        {
            Thread.CurrentThread.CurrentUICulture = ci;

            progressCallback = status as IProgressCallback;
            ClearFileListView();

            progressCallback.Begin(0, 1);
            progressCallback.SetText(resourcesFormStrings.GetString("progressCallBackMessage1.Text"));
            
            // The list is tagged with the node and the Location column made narrow, because flat
            // rules mix files from many folders.
            mFileListView.Tag = mBackedUpItemsTreeView.SelectedNode;
            mVersionColumn.Width = 0;
            mLocationColumn.Width = 50;

            mFileCount = 0;
            mProgressCount = 0;

            Cursor.Current = Cursors.WaitCursor;

            GetFilters();
            AddFlatFilesToFileListView(mSelectedExtension);

            Cursor.Current = Cursors.Default;

            if (progressCallback != null)
            {
                progressCallback.End();
            }

            TreeNode node = mBackedUpItemsTreeView.SelectedNode;
            CheckFileListViewFiles(node, mSelectedExtension);
            bIgnoreNodeCheck = true;

            // A node with no children, such as an extension child, is checked when any row is
            // checked and unchecked when rows exist but none are checked.
            if (node.Nodes.Count == 0)
            {
                if (mFileListView.CheckedItems.Count > 0)
                {
                    CheckNode(node, true);
                }
                else if (mFileListView.Items.Count > 0)
                {
                    CheckNode(node, false);
                }
            }
            else if (!node.Checked)
            {
                if (mFileListView.CheckedItems.Count > 0)
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        string extension = ExtractExtension(child.Tag.ToString());

                        foreach (ListViewItem item in mFileListView.CheckedItems)
                        {
                            if (item.Text.ToUpper().EndsWith(extension.ToUpper()) && !child.Checked)
                            {
                                child.Checked = true;
                                if (child.Parent == null || child.Parent.Checked)
                                {
                                    break;
                                }
                                child.Parent.Checked = true;
                                break;
                            }
                        }
                    }
                }
                else if (mFileListView.Items.Count > 0)
                {
                    CheckNode(node, false);
                    foreach (TreeNode child in node.Nodes)
                    {
                        child.Checked = false;
                    }
                }
            }

            bIgnoreNodeCheck = false;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Adds rows for one extension, or for every extension in mhtExtension when none is given.
        /// </summary>
        private void AddFlatFilesToFileListView(string ext)
        {
            try
            {
                bIgnoreFileListCheck = true;
                Cursor.Current = Cursors.WaitCursor;
                if (ext == null || ext == String.Empty)
                {
                    foreach (string item in mhtExtension.Keys)
                    {
                        AddFileExtensionToFileListView(item);
                    }
                }
                else
                {
                    AddFileExtensionToFileListView(ext);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddFlatFielsToFileListView() - " + ext + " - " + ex.ToString());
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                bIgnoreFileListCheck = false;
            }
        }

        /// <summary>
        /// Adds a row for every file with the extension, widening the progress range as it goes; it
        /// stops as soon as the progress window reports an abort.
        /// </summary>
        private void AddFileExtensionToFileListView(string ext)
        {
            if (progressCallback.IsAborting)
            {
                return;
            }

            try
            {
                string[] filePaths = mProvider.EnumerateFileExtension(ext);
                mFileCount += filePaths.Length;
                progressCallback.SetRange(mProgressCount, mFileCount);

                foreach (string filePath in filePaths)
                {
                    if (progressCallback != null)
                    {
                        progressCallback.SetText(String.Format(resourcesFormStrings.GetString("progressCallBackMessage2.Text"), mProgressCount++, mFileCount));
                    }

                    if (mProgressCount <= mFileCount)
                    {
                        progressCallback.StepTo(mProgressCount);
                    }

                    if (progressCallback.IsAborting)
                    {
                        return;
                    }

                        BuildListViewItems(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RestoreSelectedFilesCtrl::AddFileExtensionToFileListView() - " + ext + " - " + ex.ToString());
            }
        }

        /// <summary>
        /// Refills the list for the current view after an option change: the search is repeated,
        /// the flat node re-listed, or the folder refilled.
        /// </summary>
        private void UpdateFileListView()
        {
            if (mFileListView == null)
            {
                return;
            }

            mFileListView.BeginUpdate();
            mFileListView.ListViewItemSorter = null;

            if (bSearchView)
            {
                if (bSearchByFileName)
                {
                    DoSearchByFileName();
                }
                else
                {
                    DoSearchByTag();
                }
            }
            else if (mSelectedNodePath == "*")
            {
                mSelectedExtension = null;
                if (mBackedUpItemsTreeView.SelectedNode.Tag.ToString().LastIndexOf("*.") > -1)
                {
                    mSelectedExtension = ExtractExtension(mBackedUpItemsTreeView.SelectedNode.Tag.ToString());
                }
                GetFileTypeFiles();
            }
            else
            {
                GetFolderTypeFiles();
            }

            mFileListView.ListViewItemSorter = lvwColumnSorter;

            mFileListView_Resize(this, null);
            mFileListView.EndUpdate();
        }

        /// <summary>
        /// Handles node check changes. Only mouse and keyboard changes update the selection lists;
        /// all changes are then pushed to the list, the child nodes and the ancestors, with both
        /// event kinds suppressed.
        /// </summary>
        private void mBackedUpItemsTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (bIgnoreNodeCheck)
            {
                return;
            }

            mFileListView.BeginUpdate();

            if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
            {
                bool bTag = IsTagNode(e.Node);
                string path = e.Node.Tag.ToString();
                if (e.Node.Checked)
                {
                    if (bTag)
                    {
                        // Tag nodes select their tagged files one by one; other nodes select their
                        // path as a whole.
                        AddTagFilesToRestoreFiles(e.Node.Text);
                    }
                    else
                    {
                        AddToRestoreFolders(path);
                    }
                }
                else
                {
                    if (bTag)
                    {
                        RemoveTagFilesFromRestoreFiles(e.Node.Text);
                    }
                    else
                    {
                        RemoveFromRestoreFolders(path);
                    }
                }
            }

            bAutoCheck = true;
            bIgnoreFileListCheck = true;
            string filePath = e.Node.Tag.ToString();
            // An extension child such as "*.pdf<id" only checks or unchecks the rows ending in
            // ".pdf".
            if (filePath.StartsWith("*."))  // Flat file extension selected
            {
                filePath = ExtractExtension(filePath);
                CheckFileListViewFiles(e.Node, filePath);
            }
            else if (filePath.StartsWith("*"))
            {
                CheckChildNodes(e.Node, true);
                    if (e.Node == mBackedUpItemsTreeView.SelectedNode)
                    {
                        FileListViewCheckAll(e.Node.Checked, false);
                    }
            }
            else
            {
                // A folder clears its descendants' own entries so its new state covers them. Its
                // rows follow if it is on display; otherwise its row in the displayed parent's
                // list is synced.
                bool bRemove = true;
                CheckChildNodes(e.Node, bRemove);

                if (e.Node == mBackedUpItemsTreeView.SelectedNode)
                {
                    FileListViewCheckAll(e.Node.Checked, false);
                }
                else if (e.Node.Parent == mBackedUpItemsTreeView.SelectedNode)
                {
                    CheckFileListViewFolder(e.Node);
                }
            }

            bIgnoreNodeCheck = true;
            if (e.Node.Checked)
            {
                CheckParentNodes(e.Node.Parent);
            }
            else
            {
                UncheckParentNodes(e.Node.Parent);
            }
            bIgnoreNodeCheck = false;

            bIgnoreFileListCheck = false;
            bAutoCheck = false;

            mFileListView.EndUpdate();
        }

        /// <summary>
        /// Shows the selected node's files. The location header and icon change, stale per-file
        /// icons are dropped, and the list is rebuilt in flat or folder mode. The node's check is
        /// then aligned with the rows, and the select-all link is set to match.
        /// </summary>
        private void mBackedUpItemsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            // Selections made by code while checks are suppressed do not refill the list.
            if (bIgnoreNodeCheck)
            {
                return;
            }

            mCurrentLocationLabelX.Text = e.Node.Text;
            mCurrentLocationPic.Image = mImageList.Images[e.Node.ImageIndex];
            mFileListView.BeginUpdate();
            mBackedUpItemsTreeView.BeginUpdate();
            mFileListView.ListViewItemSorter = null;

            // Removes icons added by BuildListViewItems for the previous listing, keeping the base
            // images.
            for (int i = mImageList.Images.Count - 1; i >= mImageListCount; i--)
            {
                mImageList.Images.RemoveAt(i);
            }

            e.Node.Expand();
            // A node's full path contains a drive colon only under a root folder node. Under a
            // rule node the path is read from the tag instead, which always holds the real folder
            // path.
            string path = e.Node.FullPath;
            if (path.IndexOf(":") < 0)
            {
                path = e.Node.Tag.ToString();
            }
            if (path.StartsWith("*"))
            {
                mSelectedNodePath = "*";
                mSelectedExtension = null;
                if (path.StartsWith("*."))
                {
                    mSelectedExtension = ExtractExtension(path);
                }
                GetFileTypeFiles();
            }
            else
            {
                mSelectedNodePath = path;

                GetFolderTypeFiles();

                CheckFileListViewFiles(e.Node, null);
                foreach (TreeNode childNode in e.Node.Nodes)
                {
                    CheckFileListViewFolder(childNode);
                }

                // A folder with checked rows gets checked; one whose rows are all unchecked gets
                // unchecked. An empty folder keeps its state.
                bIgnoreNodeCheck = true;
                if (mFileListView.CheckedItems.Count > 0)
                {
                    if (!e.Node.Checked)
                    {
                        CheckNode(e.Node, true);
                    }
                }
                else if (mFileListView.Items.Count > 0)
                {
                    CheckNode(e.Node, false);
                }
                bIgnoreNodeCheck = false;
            }
            mFileListView.ListViewItemSorter = lvwColumnSorter;
            mFileListView_Resize(this, null);
            mBackedUpItemsTreeView.EndUpdate();
            mFileListView.EndUpdate();

            // The link offers "select none" only when the list is not empty and every row is
            // checked.
            if (mFileListView.Items.Count > 0 && mFileListView.Items.Count == mFileListView.CheckedItems.Count)
            {
                mSelectAllLinkLabel.Text = mSelectNoneText;
            }
            else
            {
                mSelectAllLinkLabel.Text = mSelectAllText;
            }
        }     

        /// <summary>
        /// Before a non-root node expands, its children that have no subfolders yet are filled
        /// three more levels deep, and children under a selected parent are checked unless
        /// excluded. This lets the tree load deeper levels on demand.
        /// </summary>
        private void mBackedUpItemsTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Parent != null)
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    string path = node.FullPath;
                    string subFolder = path;
                    string foldersAndFiles = String.Empty;
                    // For children of rule nodes the full path has no drive, so the path is
                    // rebuilt from the parent's tag and the child's text.
                    if (path.IndexOf(":") < 0)
                    {
                        subFolder = e.Node.Tag.ToString();
                        foldersAndFiles = node.Text;
                    }

                    path = Path.Combine(subFolder, foldersAndFiles);

                    if (node.Nodes.Count == 0)
                    {
                        AddFoldersToTreeView(node, path, 1);
                        CheckChildNodes(node, false);
                    }

                    if (node.Parent.Checked && UserSelectedFolder(node) && !mRemoveFolders.Contains(path))
                    {
                        bIgnoreNodeCheck = true;
                        node.Checked = true;
                        CheckChildNodes(node, false);
                        bIgnoreNodeCheck = false;
                    }
                }
            }
        }

        /// <summary>
        /// Showing or hiding disabled rules needs a full rebuild, so all selections are cleared
        /// with it.
        /// </summary>
        private void mShowAsSmartPicksCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Clear(true);
            LoadRules();
            ShowTreeView();
        }

        /// <summary>
        /// Re-lists the rows for the new version setting; the selection lists are left as they are.
        /// </summary>
        private void mShowAllVersionsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mBackedUpItemsTreeView.Nodes.Count > 0)
            {
                UpdateFileListView();
            }
        }

        /// <summary>
        /// Both the rows and the tree change, because deleted folders appear in both places.
        /// </summary>
        private void mShowDeletedFilesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mBackedUpItemsTreeView.Nodes.Count > 0)
            {
                UpdateFileListView();
                UpdateBackedUpItemsTreeView();
            }
        }

        /// <summary>
        /// Selects or clears every row and the matching nodes; the link text records which action
        /// is offered next.
        /// </summary>
        private void mSelectAllLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (mSelectAllLinkLabel.Text == mSelectAllText)
            {
                mFileListView.BeginUpdate();
                FileListViewCheckAll(true, true);
                mFileListView.EndUpdate();

                // After select-all the link switches only when something was actually checked, so
                // an empty list keeps offering "select all".
                if (mFileListView.CheckedItems.Count > 0)
                {
                    mSelectAllLinkLabel.Text = mSelectNoneText;
                }
            }
            else
            {
                mFileListView.BeginUpdate();
                FileListViewCheckAll(false, true);
                mFileListView.EndUpdate();

                mSelectAllLinkLabel.Text = mSelectAllText;
            }
        }

        private void mFileListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView list = (ListView)sender;

            // Determine if the clicked column is already the column that is 
            // being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            list.Sort();
        }

        /// <summary>
        /// Double-clicking a file row opens its stored content, except for the listed remote
        /// provider types. Double-clicking a folder row selects the matching child node, expanding
        /// the parent first.
        /// </summary>
        private void mFileListView_DoubleClick(object sender, EventArgs e)
        {
            if (mFileListView.SelectedItems.Count == 0)
            {
                return;
            }

            ListViewItem item = mFileListView.SelectedItems[0];
            // Only file rows carry an instance id in Tag; folder rows have none.
            if (item.Tag != null)
            {
                switch (mProviderType)
                {
                    case Constants.PROVIDER_ONLINE:
                    case "Tanagra.FTP":
                    case "Tanagra.FTPS":
                    case "Tanagra.SwapDrive":
                    case "Tanagra.Shutterfly":
                        return;
                    default:
                        if (bShowFileContent)
                        {
                            ShowFileContent(item);
                        }
                        return;
                }
            }

            bIgnoreFileListCheck = true;
            if (mBackedUpItemsTreeView.SelectedNode.Nodes.Count > 0 && !mBackedUpItemsTreeView.SelectedNode.IsExpanded)
            {
                mBackedUpItemsTreeView.SelectedNode.Expand();
            }
            // Selecting the child raises AfterSelect, which refills the list with that folder.
            GetNode(item.Text, true);
            bIgnoreFileListCheck = false;
            mFileListView.Refresh();
        }

        /// <summary>
        /// Resolves "instanceID&lt;path" to the stored file's details under destPath. It returns
        /// null for input without a separator, for an unknown id, or on any error.
        /// </summary>
        private StoreFileInstance GetFileInstance(string destPath, string filePath)
        {
            try
            {
                string[] itemInfo = filePath.Split(mSplitChar.ToCharArray());
                if (itemInfo.Length < 2)
                {
                    return null;
                }

                FileInstance[] instances = (FileInstance[])mProvider.EnumerateInstances(itemInfo[1], false);
                foreach (FileInstance instance in instances)
                {
                    if (itemInfo[0] == instance.InstanceID.ToString())
                    {
                        instance.Name = itemInfo[1];
                        FSFileStore2 fsStore = new FSFileStore2(destPath, mBackupName, mInstanceID);
                        StoreFileInstance retInstance = fsStore.GetInstanceInfo(instance);

                        return retInstance;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The store location holds a "&lt;UserDir&gt;" placeholder that is replaced by
        /// dest\Gartelix\backup name.
        /// </summary>
        private void ShowFileContent(ListViewItem item)
        {
            // Destination root from the backup's provider settings; the store location is resolved
            // under it.
            string destPath = InstanceManager.Instance.GetSettingStr(mInstanceID, "ProviderSettings", "dest", string.Empty);
            string retPath = GetItemFullPath(item); 
            StoreFileInstance fileInstance = GetFileInstance(destPath, retPath);
            
            if (fileInstance == null)
            {
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("UnavailableBackupDestinationWindowTitle.Text"), String.Format(resourcesFormStrings.GetString("UnavailableBackupDestination.Text"), "\n\n"), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                return;
            }

            // Encrypted files are not opened; the user gets an error naming the file.
            if (fileInstance.Encrypted)
            {
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("FileOpenErrorCaption.Text"), String.Format(resourcesFormStrings.GetString("EncryptedFileOpenErrorMsg.Text"), item.Text), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                return;
            }

            string userDir = Path.Combine(destPath, "Gartelix");
            userDir = Path.Combine(userDir, mBackupName);
            string filePath = fileInstance.StoreLocation.Replace("<UserDir>", userDir);

            try
            {
                // A stored file ending in ".ptl" is copied to the temp folder without that suffix
                // and opened from there. The viewer's process id is tracked so the copy can be
                // deleted once the viewer exits.
                if (filePath.EndsWith(".ptl"))
                {
                    string item1 = filePath.Substring(0, filePath.Length - ".ptl".Length);
                    item1 = Path.GetFileName(item1);
                    string tempPath = Path.GetTempPath();
                    item1 = Path.Combine(tempPath, item1);
                    File.Copy(filePath, item1, true);
                    Process p = Process.Start(item1);
                    if (p != null)
                    {
                        int pid = p.Id;
                        mDisplayFilesHT.Add(pid, item1);
                        if (mDisplayTimer != null)
                        {
                            mDisplayTimer.Start();
                        }
                    }
                }
                else
                {
                    // Other stored files are opened in place.
                    Process.Start(filePath);
                }
                DBG.INFO("RestoreSelectedFilesCtrl::ShowFileContent() - Displaying file content for file: " + fileInstance.Name + "stored at " + filePath);
            }
            catch (Exception ex)
            {
                DBG.WARNING("*** RestoreSelectedFilesCtrl::mFileListView_DoubleClick() - Error trying to open file - " + filePath + " - " + ex.ToString());
                string exceptionMsg = ex.Message;
                // A period is added if missing so the message reads as a sentence.
                if (!exceptionMsg.EndsWith("."))
                {
                    exceptionMsg += ".";
                }
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("FileOpenErrorCaption.Text"), String.Format(resourcesFormStrings.GetString("FileOpenErrorMsg.Text"), item.Text, "\n\n", exceptionMsg), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }
        }

        /// <summary>
        /// Records a row's check change before the state actually changes. Search rows act as
        /// single files. Folder rows select or exclude the folder and update the tree. File rows
        /// select or exclude one version, and for flat rules also keep the extension child nodes in
        /// step.
        /// </summary>
        private void mFileListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (bIgnoreFileListCheck)
            {
                return;
            }

            bIgnoreNodeCheck = true;

            TreeNode node = mBackedUpItemsTreeView.SelectedNode;
            ListViewItem item = mFileListView.Items[e.Index];
            string path = GetItemFullPath(item);

            // Search results have no tree to sync, so only the file lists are updated.
            if (bSearchView)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    AddToRestoreFiles(path);
                }
                else
                {
                    RemoveFromRestoreFiles(path);
                }
                return;
            }

            // No separator in the key means a folder row.
            if (path.IndexOf(mSplitChar) == -1)
            {
                // A double-click toggles the checkbox; the previous value is kept instead.
                if (mIsDoubleClick)
                {
                    e.NewValue = e.CurrentValue;
                    mIsDoubleClick = false;
                }

                node = GetNode(item.Text, false);                

                if (e.NewValue == CheckState.Checked)
                {
                    // During AfterCheck propagation the ancestor's entry already covers the
                    // folder, so it is not added separately.
                    if (!bAutoCheck)
                    {
                        AddToRestoreFolders(path);
                    }
                    CheckParentNodes(node);
                }
                else
                {
                    RemoveFromRestoreFolders(path);

                    bIgnoreFileListCheck = true;
                    item.Checked = false;
                    bIgnoreFileListCheck = false;
                    node.Checked = false;

                    if (mFileListView.CheckedItems.Count == 0)
                    {
                        UncheckParentNodes(node.Parent);
                    }
                }
                CheckChildNodes(node, false);
            }
            else
            {
                    // The double-click toggle of a file row is undone only when double-click opens
                    // file content.
                    if (bShowFileContent && mIsDoubleClick)
                    {
                        e.NewValue = e.CurrentValue;
                        mIsDoubleClick = false;

                        bIgnoreNodeCheck = false;
                        return;
                    }
                    if (node.Tag.ToString().StartsWith("*"))
                    {
                            TreeNode nodeChild;
                            // Extension with its dot, for example ".PDF" from "report.PDF"; a row
                            // name without a dot would make Substring fail here.
                            string extension = item.Text.Substring(item.Text.LastIndexOf("."));
                            if ((int)e.NewValue == (int)CheckState.Unchecked)
                            {
                                int checkedExtension = 0;
                                foreach (ListViewItem checkItem in mFileListView.CheckedItems)
                                {
                                    if (checkItem.Text.ToUpper().EndsWith(extension.ToUpper()))
                                    {
                                        checkedExtension ++;
                                    }

                                    if (checkedExtension > 1)
                                    {
                                        break;
                                    }
                                }

                                // CheckedItems still holds the row being unchecked because
                                // ItemCheck fires before the change. A count of one therefore
                                // means it is the last checked row of that extension, and its
                                // extension node is unchecked.
                                if (checkedExtension == 1)
                                {
                                    foreach (TreeNode child in node.Nodes)
                                    {
                                        if (child.Text.ToUpper().IndexOf(extension.ToUpper()) > -1)
                                        {
                                            nodeChild = child;
                                            nodeChild.Checked = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (TreeNode child in node.Nodes)
                                {
                                    if (child.Text.ToUpper().IndexOf(extension.ToUpper()) > -1)
                                    {
                                        nodeChild = child;
                                        nodeChild.Checked = true;
                                        break;
                                    }
                                }
                            }
                    }

                    // Unchecking the last checked row also releases the node's ancestors; checking
                    // a row checks them.
                    if ((int)e.NewValue == (int)CheckState.Unchecked)
                    {
                        RemoveFromRestoreFiles(path);

                        bIgnoreFileListCheck = true;
                        item.Checked = false;
                        bIgnoreFileListCheck = false;

                        if (mFileListView.CheckedItems.Count == 0)
                        {
                            UncheckParentNodes(node);
                        }
                    }
                    else
                    {                    
                        AddToRestoreFiles(path);
                        CheckParentNodes(node);
                    }
            }

            bIgnoreNodeCheck = false;
        }

        /// <summary>
        /// Only left double-clicks are recorded; ItemCheck clears the flag after using it.
        /// </summary>
        private void mFileListView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Clicks >= 2)
                {
                    mIsDoubleClick = true;
                }
            }
        }

        /// <summary>
        /// Sizes the columns to the list width; code calls it directly after each fill. Maximized
        /// forms autosize each visible column to its header, and zero-width columns stay hidden.
        /// </summary>
        private void mFileListView_Resize(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            if (control == null)
            {
                return;
            }

            Form form = control.FindForm();
            if (form == null)
            {
                return;
            }

            if (form.WindowState == FormWindowState.Minimized)
            {
                return;
            }

            if (form.WindowState == FormWindowState.Maximized)
            {
                for (int i = 0; i < mFileListView.Columns.Count; i++)
                {
                    if(mFileListView.Columns[i].Width > 0)
                    {
                        mFileListView.Columns[i].Width = -2;
                    }
                }
                return;
            }

            // Hidden columns have width zero, so only the visible ones are counted.
            int iColumnCount = 0;
            for (int i = 0; i < mFileListView.Columns.Count; i++) 
            {
                if(mFileListView.Columns[i].Width > 0)
                {
                    iColumnCount ++;
                }
            }

            int available = mFileListView.Width;
            // Shares by number of visible columns. For a 1000 pixel list with four columns and
            // Version hidden: Name 400, Location 250, Size 150, and Last Modified takes the rest.
            switch (iColumnCount)
            {
                case 3:
                    mNameColumn.Width = (int)(available * 0.50);
                    mSizeColumn.Width = (int)(available * 0.25);
                    mLastModifiedColumn.Width = -2;
                    break;
                case 4:
                    mNameColumn.Width = (int)(available * 0.40);
                    if (mVersionColumn.Width > 0)
                    {
                        mVersionColumn.Width = (int)(available * 0.25);
                    }
                    else
                    {
                        mLocationColumn.Width = (int)(available * 0.25);
                    }
                    mSizeColumn.Width = (int)(available * 0.15);
                    mLastModifiedColumn.Width = -2;
                    break;
                case 5:
                    mNameColumn.Width = (int)(available * 0.35);
                    mVersionColumn.Width = (int)(available * 0.15);
                    mLocationColumn.Width = (int)(available * 0.30);
                    mSizeColumn.Width = (int)(available * 0.10);
                    mLastModifiedColumn.Width = -2;
                    break;
                default:
                    for (int i = 0; i < mFileListView.Columns.Count; i++)
                    {
                        if (mFileListView.Columns[i].Width > 0)
                        {
                            mFileListView.Columns[i].Width = -2;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the text of the cell under the mouse as a tooltip, wrapped roughly every 50
        /// characters. Nothing is redrawn while the pointer stays over the same text.
        /// </summary>
        private void mFileListView_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = mFileListView.GetItemAt(e.X, e.Y);
            string toolTipText = null;
            int nLeft = 0;
            int nRight = 0;

            if (item != null)
            {
                // Finds the column by adding up the widths from the left edge; hidden columns have
                // zero width and never match.
                for (int i = 0; i < mFileListView.Columns.Count; i++)
                {
                    nRight = nLeft + mFileListView.Columns[i].Width;
                    
                    if (e.X > nLeft && e.X < nRight)
                    {
                        toolTipText = item.SubItems[i].Text;
                        break;
                    }
                    
                    nLeft = nRight;
                }
            }
            
            if (toolTipText == null)
            {
                // Showing empty text clears any tooltip that is up when the pointer leaves the
                // rows.
                mToolTip.Show(String.Empty, mFileListView);
                return;
            }

            if (!String.IsNullOrEmpty(mPreviousToolTipText) && String.Compare(toolTipText, mPreviousToolTipText, true) == 0)
            {
                return;
            }

            try
            {
                string newToolTipText = toolTipText;
                // The loop bound uses the unwrapped text while inserts grow the copy, so a 120
                // character text gets a break after about 50 and 100 characters.
                for (int i = 50; i < newToolTipText.Length; i += 50)
                {
                    toolTipText = toolTipText.Insert(i + 1, "\r");
                }

                mToolTip.IsBalloon = false;
                mToolTip.Show(toolTipText, mFileListView, e.X, item.Position.Y + (item.Bounds.Height * 2));
                mPreviousToolTipText = newToolTipText;
            }
            catch
            {
            }
        }

        private void mFileListView_MouseLeave(object sender, EventArgs e)
        {
            mToolTip.Hide(mFileListView);
        }

        /// <summary>
        /// GetProcessById throws once a process has exited, which is how a finished viewer is
        /// detected and its temp copy deleted.
        /// </summary>
        private void mDisplayTimer_Tick(object sender, EventArgs e)
        {
            // Tick event fires after the interval has elapsed once. (so it's fired once per start())

            if (mDisplayTimer == null)
            {
                return;
            }
         
            mDisplayTimer.Stop();

            ArrayList delKey = new ArrayList();

            // Remove the views from the array which has closed
            foreach (int pidKey in mDisplayFilesHT.Keys)
            {
                try
                {
                    Process.GetProcessById(pidKey);
                }
                catch
                {
                    string filePath = mDisplayFilesHT[pidKey].ToString();
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    delKey.Add(pidKey);
                    DBG.INFO("RestoreSelectedFilesCtrl::mDisplayTimer_Tick() - User is done viewing file, deleted temp file " + filePath);
                    continue;
                }
            }

            // Keys are removed after the loop because the table cannot change while it is being
            // enumerated.
            foreach (int pidKeyDel in delKey)
            {
                mDisplayFilesHT.Remove(pidKeyDel);
            }
            delKey.Clear();

            //If Array has even a single pid, start timer as well
            if (mDisplayFilesHT.Count > 0)
            {
                mDisplayTimer.Start();
            }
        }

        /// <summary>
        /// Raised only when a handler is attached.
        /// </summary>
        private void mBackButton_Click(object sender, EventArgs e)
        {
            if (BackClicked != null)
            {
                BackClicked(CtrlKey);
            }
        }

        /// <summary>
        /// The provider must be reachable. The selections are then turned into RestoreItems, and at
        /// least one item is required before ContinueClicked is raised.
        /// </summary>
        private void mContinueButton_Click(object sender, EventArgs e)
        {
            if (!mProvider.ReadyToProcess(false))
            {
                DBG.INFO("RestoreSelectedFilesCtrl::mContinueButton_Click() - Backup destination not connected for " + mBackupName);
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("UnavailableBackupDestinationWindowTitle.Text"), String.Format(resourcesFormStrings.GetString("UnavailableBackupDestination.Text"), "\r\n\r\n"), MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                return;
            }

            if (ContinueClicked != null)
            {
                // Rebuilt on every press, so earlier attempts leave no stale items.
                mRestoreItems.Clear();
                FinalizeFilesToRestore();

                if (mRestoreItems.Count == 0)
                {
                    MsgBox.ShowMsg(this, resourcesFormStrings.GetString("NoFilesSelectedCaption.Text"), resourcesFormStrings.GetString("NoFilesSelected.Text"), MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                    return;
                }
                else
                {
                    DBG.INFO("RestoreSelectedFilesCtrl::mContinueButton_Click() - Restoring " + mRestoreItems.Count + " files");
                }

                RestoreItem[] restoreItems = (RestoreItem[])mRestoreItems.ToArray(typeof(RestoreItem));
                ContinueClicked(false, RuleTask.Selective, restoreItems);
            }
        }

        /// <summary>
        /// Disposes the designer components, which include the image list, timer and tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: builds the split view with the tree on the left and the list with its
        /// five columns on the right, the search bar on top, navigation buttons below, and the
        /// event wiring that drives the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreSelectedFilesCtrl));
            this.mFileSelectionSplitContainer = new SplitContainer();
            this.mBackedUpItemsPanel = new Panel();
            this.mBackedUpItemsTreeViewPanel = new Panel();
            this.mImageList = new ImageList(this.components);
            this.mNoBackupRulesFoundLabel = new Label();
            this.mShowAsSmartPicksPanel = new Panel();
            this.mShowSmartPicksCheckBox = new CheckBox();
            this.mBackedUpItemsLabelPanel = new Panel();
            this.mBackedUpItemsLabel = new Label();
            this.mCurrentLocationInfoPanel = new Panel();
            this.mFileListViewPanel = new Panel();
            this.mFileListView = new ListView();
            this.mNameColumn = new ColumnHeader();
            this.mVersionColumn = new ColumnHeader();
            this.mLocationColumn = new ColumnHeader();
            this.mSizeColumn = new ColumnHeader();
            this.mLastModifiedColumn = new ColumnHeader();
            this.mCurrentLocationLabelPanel = new Panel();
            this.mCurrentLocationPic = new PictureBox();
            this.mCurrentLocationLabelX = new DevComponents.DotNetBar.LabelX();
            this.mOtherOptionsPanel = new Panel();
            this.mShowAllVersionsCheckBox = new CheckBox();
            this.mSelectAllLinkLabel = new LinkLabel();
            this.mShowDeletedFilesCheckBox = new CheckBox();
            this.mBoldLabel = new Label();
            this.mTopGroup = new Panel();
            this.mDisplayTagsButton = new Button();
            this.mBackupDestPic = new PictureBox();
            this.mSearchTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mBackupNameLabel = new Label();
            this.mDontSeeBackupComboItem = new DevComponents.Editors.ComboItem();
            this.mBottomGroup = new Panel();
            this.mNumFilesSelectedLabel = new Label();
            this.mDisplayTimer = new System.Windows.Forms.Timer(this.components);
            this.mToolTip = new ToolTip(this.components);
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.mBackedUpItemsTreeView = new Vista.Api.TreeView();
            this.mBackButton = new CustomButton();
            this.mEndSearchCustomButton = new CustomButton();
            this.mContinueButton = new CustomButton();
            this.mFileSelectionSplitContainer.Panel1.SuspendLayout();
            this.mFileSelectionSplitContainer.Panel2.SuspendLayout();
            this.mFileSelectionSplitContainer.SuspendLayout();
            this.mBackedUpItemsPanel.SuspendLayout();
            this.mBackedUpItemsTreeViewPanel.SuspendLayout();
            this.mShowAsSmartPicksPanel.SuspendLayout();
            this.mBackedUpItemsLabelPanel.SuspendLayout();
            this.mCurrentLocationInfoPanel.SuspendLayout();
            this.mFileListViewPanel.SuspendLayout();
            this.mCurrentLocationLabelPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mCurrentLocationPic)).BeginInit();
            this.mOtherOptionsPanel.SuspendLayout();
            this.mTopGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBackupDestPic)).BeginInit();
            this.mBottomGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // mFileSelectionSplitContainer
            // 
            resources.ApplyResources(this.mFileSelectionSplitContainer, "mFileSelectionSplitContainer");
            this.mFileSelectionSplitContainer.Name = "mFileSelectionSplitContainer";
            // 
            // mFileSelectionSplitContainer.Panel1
            // 
            resources.ApplyResources(this.mFileSelectionSplitContainer.Panel1, "mFileSelectionSplitContainer.Panel1");
            this.mFileSelectionSplitContainer.Panel1.Controls.Add(this.mBackedUpItemsPanel);
            // 
            // mFileSelectionSplitContainer.Panel2
            // 
            resources.ApplyResources(this.mFileSelectionSplitContainer.Panel2, "mFileSelectionSplitContainer.Panel2");
            this.mFileSelectionSplitContainer.Panel2.Controls.Add(this.mCurrentLocationInfoPanel);
            // 
            // mBackedUpItemsPanel
            // 
            resources.ApplyResources(this.mBackedUpItemsPanel, "mBackedUpItemsPanel");
            this.mBackedUpItemsPanel.BackColor = Color.White;
            this.mBackedUpItemsPanel.Controls.Add(this.mBackedUpItemsTreeViewPanel);
            this.mBackedUpItemsPanel.Controls.Add(this.mShowAsSmartPicksPanel);
            this.mBackedUpItemsPanel.Controls.Add(this.mBackedUpItemsLabelPanel);
            this.mBackedUpItemsPanel.Name = "mBackedUpItemsPanel";
            // 
            // mBackedUpItemsTreeViewPanel
            // 
            this.mBackedUpItemsTreeViewPanel.Controls.Add(this.mBackedUpItemsTreeView);
            this.mBackedUpItemsTreeViewPanel.Controls.Add(this.mNoBackupRulesFoundLabel);
            resources.ApplyResources(this.mBackedUpItemsTreeViewPanel, "mBackedUpItemsTreeViewPanel");
            this.mBackedUpItemsTreeViewPanel.Name = "mBackedUpItemsTreeViewPanel";
            // 
            // mImageList
            // 
            this.mImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("mImageList.ImageStream")));
            this.mImageList.TransparentColor = Color.Transparent;
            this.mImageList.Images.SetKeyName(0, "FolderClosed.ico");
            this.mImageList.Images.SetKeyName(1, "FolderOpen.ico");
            this.mImageList.Images.SetKeyName(2, "");
            this.mImageList.Images.SetKeyName(3, "");
            this.mImageList.Images.SetKeyName(4, "");
            this.mImageList.Images.SetKeyName(5, "");
            this.mImageList.Images.SetKeyName(6, "");
            this.mImageList.Images.SetKeyName(7, "IExplorer.ico");
            this.mImageList.Images.SetKeyName(8, "");
            this.mImageList.Images.SetKeyName(9, "");
            this.mImageList.Images.SetKeyName(10, "");
            this.mImageList.Images.SetKeyName(11, "");
            this.mImageList.Images.SetKeyName(12, "");
            this.mImageList.Images.SetKeyName(13, "");
            this.mImageList.Images.SetKeyName(14, "");
            this.mImageList.Images.SetKeyName(15, "");
            this.mImageList.Images.SetKeyName(16, "");
            this.mImageList.Images.SetKeyName(17, "");
            this.mImageList.Images.SetKeyName(18, "");
            this.mImageList.Images.SetKeyName(19, "");
            this.mImageList.Images.SetKeyName(20, "PicturesDoc.ico");
            this.mImageList.Images.SetKeyName(21, "");
            this.mImageList.Images.SetKeyName(22, "");
            this.mImageList.Images.SetKeyName(23, "");
            this.mImageList.Images.SetKeyName(24, "");
            this.mImageList.Images.SetKeyName(25, "tag_blue.png");
            // 
            // mNoBackupRulesFoundLabel
            // 
            resources.ApplyResources(this.mNoBackupRulesFoundLabel, "mNoBackupRulesFoundLabel");
            this.mNoBackupRulesFoundLabel.Name = "mNoBackupRulesFoundLabel";
            // 
            // mShowAsSmartPicksPanel
            // 
            this.mShowAsSmartPicksPanel.BackColor = Color.Transparent;
            this.mShowAsSmartPicksPanel.Controls.Add(this.mShowSmartPicksCheckBox);
            resources.ApplyResources(this.mShowAsSmartPicksPanel, "mShowAsSmartPicksPanel");
            this.mShowAsSmartPicksPanel.Name = "mShowAsSmartPicksPanel";
            // 
            // mShowSmartPicksCheckBox
            // 
            this.mShowSmartPicksCheckBox.BackColor = Color.Transparent;
            resources.ApplyResources(this.mShowSmartPicksCheckBox, "mShowSmartPicksCheckBox");
            this.mShowSmartPicksCheckBox.ForeColor = SystemColors.WindowText;
            this.mShowSmartPicksCheckBox.Name = "mShowSmartPicksCheckBox";
            this.mShowSmartPicksCheckBox.UseVisualStyleBackColor = false;
            this.mShowSmartPicksCheckBox.CheckedChanged += new EventHandler(this.mShowAsSmartPicksCheckBox_CheckedChanged);
            // 
            // mBackedUpItemsLabelPanel
            // 
            this.mBackedUpItemsLabelPanel.BackColor = Color.Transparent;
            this.mBackedUpItemsLabelPanel.Controls.Add(this.mBackedUpItemsLabel);
            resources.ApplyResources(this.mBackedUpItemsLabelPanel, "mBackedUpItemsLabelPanel");
            this.mBackedUpItemsLabelPanel.Name = "mBackedUpItemsLabelPanel";
            // 
            // mBackedUpItemsLabel
            // 
            this.mBackedUpItemsLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.mBackedUpItemsLabel, "mBackedUpItemsLabel");
            this.mBackedUpItemsLabel.ForeColor = SystemColors.WindowText;
            this.mBackedUpItemsLabel.Name = "mBackedUpItemsLabel";
            // 
            // mCurrentLocationInfoPanel
            // 
            resources.ApplyResources(this.mCurrentLocationInfoPanel, "mCurrentLocationInfoPanel");
            this.mCurrentLocationInfoPanel.BackColor = Color.White;
            this.mCurrentLocationInfoPanel.Controls.Add(this.mFileListViewPanel);
            this.mCurrentLocationInfoPanel.Controls.Add(this.mCurrentLocationLabelPanel);
            this.mCurrentLocationInfoPanel.Controls.Add(this.mOtherOptionsPanel);
            this.mCurrentLocationInfoPanel.ForeColor = SystemColors.WindowText;
            this.mCurrentLocationInfoPanel.Name = "mCurrentLocationInfoPanel";
            // 
            // mFileListViewPanel
            // 
            this.mFileListViewPanel.BackColor = Color.Transparent;
            this.mFileListViewPanel.Controls.Add(this.mFileListView);
            resources.ApplyResources(this.mFileListViewPanel, "mFileListViewPanel");
            this.mFileListViewPanel.ForeColor = SystemColors.WindowText;
            this.mFileListViewPanel.Name = "mFileListViewPanel";
            // 
            // mFileListView
            // 
            resources.ApplyResources(this.mFileListView, "mFileListView");
            this.mFileListView.AutoArrange = false;
            this.mFileListView.CheckBoxes = true;
            this.mFileListView.Columns.AddRange(new ColumnHeader[] {
            this.mNameColumn,
            this.mVersionColumn,
            this.mLocationColumn,
            this.mSizeColumn,
            this.mLastModifiedColumn});
            this.mFileListView.FullRowSelect = true;
            this.mFileListView.HideSelection = false;
            this.mFileListView.MultiSelect = false;
            this.mFileListView.Name = "mFileListView";
            this.mFileListView.SmallImageList = this.mImageList;
            this.mFileListView.Sorting = SortOrder.Ascending;
            this.mFileListView.UseCompatibleStateImageBehavior = false;
            this.mFileListView.View = View.Details;
            this.mFileListView.Resize += new EventHandler(this.mFileListView_Resize);
            this.mFileListView.DoubleClick += new EventHandler(this.mFileListView_DoubleClick);
            this.mFileListView.ItemCheck += new ItemCheckEventHandler(this.mFileListView_ItemCheck);
            this.mFileListView.ColumnClick += new ColumnClickEventHandler(this.mFileListView_ColumnClick);
            this.mFileListView.MouseMove += new MouseEventHandler(this.mFileListView_MouseMove);
            this.mFileListView.MouseDown += new MouseEventHandler(this.mFileListView_MouseDown);
            this.mFileListView.MouseLeave += new EventHandler(this.mFileListView_MouseLeave);
            // 
            // mNameColumn
            // 
            resources.ApplyResources(this.mNameColumn, "mNameColumn");
            // 
            // mVersionColumn
            // 
            resources.ApplyResources(this.mVersionColumn, "mVersionColumn");
            // 
            // mLocationColumn
            // 
            resources.ApplyResources(this.mLocationColumn, "mLocationColumn");
            // 
            // mSizeColumn
            // 
            resources.ApplyResources(this.mSizeColumn, "mSizeColumn");
            // 
            // mLastModifiedColumn
            // 
            resources.ApplyResources(this.mLastModifiedColumn, "mLastModifiedColumn");
            // 
            // mCurrentLocationLabelPanel
            // 
            this.mCurrentLocationLabelPanel.BackColor = Color.Transparent;
            this.mCurrentLocationLabelPanel.Controls.Add(this.mCurrentLocationPic);
            this.mCurrentLocationLabelPanel.Controls.Add(this.mEndSearchCustomButton);
            this.mCurrentLocationLabelPanel.Controls.Add(this.mCurrentLocationLabelX);
            resources.ApplyResources(this.mCurrentLocationLabelPanel, "mCurrentLocationLabelPanel");
            this.mCurrentLocationLabelPanel.ForeColor = SystemColors.WindowText;
            this.mCurrentLocationLabelPanel.Name = "mCurrentLocationLabelPanel";
            // 
            // mCurrentLocationPic
            // 
            resources.ApplyResources(this.mCurrentLocationPic, "mCurrentLocationPic");
            this.mCurrentLocationPic.Name = "mCurrentLocationPic";
            this.mCurrentLocationPic.TabStop = false;
            // 
            // mCurrentLocationLabelX
            // 
            resources.ApplyResources(this.mCurrentLocationLabelX, "mCurrentLocationLabelX");
            this.mCurrentLocationLabelX.ForeColor = Color.Black;
            this.mCurrentLocationLabelX.Name = "mCurrentLocationLabelX";
            // 
            // mOtherOptionsPanel
            // 
            this.mOtherOptionsPanel.Controls.Add(this.mShowAllVersionsCheckBox);
            this.mOtherOptionsPanel.Controls.Add(this.mSelectAllLinkLabel);
            this.mOtherOptionsPanel.Controls.Add(this.mShowDeletedFilesCheckBox);
            resources.ApplyResources(this.mOtherOptionsPanel, "mOtherOptionsPanel");
            this.mOtherOptionsPanel.Name = "mOtherOptionsPanel";
            // 
            // mShowAllVersionsCheckBox
            // 
            this.mShowAllVersionsCheckBox.BackColor = Color.Transparent;
            resources.ApplyResources(this.mShowAllVersionsCheckBox, "mShowAllVersionsCheckBox");
            this.mShowAllVersionsCheckBox.ForeColor = SystemColors.WindowText;
            this.mShowAllVersionsCheckBox.Name = "mShowAllVersionsCheckBox";
            this.mShowAllVersionsCheckBox.UseVisualStyleBackColor = false;
            this.mShowAllVersionsCheckBox.CheckedChanged += new EventHandler(this.mShowAllVersionsCheckBox_CheckedChanged);
            // 
            // mSelectAllLinkLabel
            // 
            this.mSelectAllLinkLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.mSelectAllLinkLabel, "mSelectAllLinkLabel");
            this.mSelectAllLinkLabel.ForeColor = SystemColors.WindowText;
            this.mSelectAllLinkLabel.Name = "mSelectAllLinkLabel";
            this.mSelectAllLinkLabel.TabStop = true;
            this.mSelectAllLinkLabel.UseCompatibleTextRendering = true;
            this.mSelectAllLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.mSelectAllLinkLabel_LinkClicked);
            // 
            // mShowDeletedFilesCheckBox
            // 
            this.mShowDeletedFilesCheckBox.BackColor = Color.Transparent;
            resources.ApplyResources(this.mShowDeletedFilesCheckBox, "mShowDeletedFilesCheckBox");
            this.mShowDeletedFilesCheckBox.ForeColor = SystemColors.WindowText;
            this.mShowDeletedFilesCheckBox.Name = "mShowDeletedFilesCheckBox";
            this.mShowDeletedFilesCheckBox.UseVisualStyleBackColor = false;
            this.mShowDeletedFilesCheckBox.CheckedChanged += new EventHandler(this.mShowDeletedFilesCheckBox_CheckedChanged);
            // 
            // mBoldLabel
            // 
            resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
            this.mBoldLabel.Name = "mBoldLabel";
            // 
            // mTopGroup
            // 
            resources.ApplyResources(this.mTopGroup, "mTopGroup");
            this.mTopGroup.BackColor = Color.WhiteSmoke;
            this.mTopGroup.Controls.Add(this.mDisplayTagsButton);
            this.mTopGroup.Controls.Add(this.mBackupDestPic);
            this.mTopGroup.Controls.Add(this.mSearchTextBox);
            this.mTopGroup.Controls.Add(this.mBackupNameLabel);
            this.mTopGroup.Name = "mTopGroup";
            // 
            // mDisplayTagsButton
            // 
            this.mDisplayTagsButton.Cursor = Cursors.Hand;
            resources.ApplyResources(this.mDisplayTagsButton, "mDisplayTagsButton");
            this.mDisplayTagsButton.Name = "mDisplayTagsButton";
            this.mToolTip.SetToolTip(this.mDisplayTagsButton, resources.GetString("mDisplayTagsButton.ToolTip"));
            this.mDisplayTagsButton.Click += new EventHandler(this.mDisplayTagsButton_Click);
            // 
            // mBackupDestPic
            // 
            resources.ApplyResources(this.mBackupDestPic, "mBackupDestPic");
            this.mBackupDestPic.Name = "mBackupDestPic";
            this.mBackupDestPic.TabStop = false;
            // 
            // mSearchTextBox
            // 
            this.mSearchTextBox.Border.Class = "TextBoxBorder";
            this.mSearchTextBox.ButtonCustom.Image = ((Image)(resources.GetObject("mSearchTextBox.ButtonCustom.Image")));
            this.mSearchTextBox.ButtonCustom.Visible = true;
            this.mSearchTextBox.ButtonCustom2.Text = resources.GetString("mSearchTextBox.ButtonCustom2.Text");
            this.mSearchTextBox.ButtonCustom2.Visible = true;
            this.mSearchTextBox.ForeColor = Color.Black;
            resources.ApplyResources(this.mSearchTextBox, "mSearchTextBox");
            this.mSearchTextBox.Name = "mSearchTextBox";
            this.mSearchTextBox.ButtonCustom2Click += new EventHandler(this.mSearchTextBox_ButtonCustom2Click);
            this.mSearchTextBox.KeyPress += new KeyPressEventHandler(this.mSearchTextBox_KeyPress);
            this.mSearchTextBox.ButtonCustomClick += new EventHandler(this.mSearchTextBox_ButtonCustomClick);
            // 
            // mBackupNameLabel
            // 
            resources.ApplyResources(this.mBackupNameLabel, "mBackupNameLabel");
            this.mBackupNameLabel.ForeColor = Color.Black;
            this.mBackupNameLabel.Name = "mBackupNameLabel";
            // 
            // mDontSeeBackupComboItem
            // 
            resources.ApplyResources(this.mDontSeeBackupComboItem, "mDontSeeBackupComboItem");
            // 
            // mBottomGroup
            // 
            resources.ApplyResources(this.mBottomGroup, "mBottomGroup");
            this.mBottomGroup.BackColor = Color.WhiteSmoke;
            this.mBottomGroup.Controls.Add(this.mNumFilesSelectedLabel);
            this.mBottomGroup.Name = "mBottomGroup";
            // 
            // mNumFilesSelectedLabel
            // 
            resources.ApplyResources(this.mNumFilesSelectedLabel, "mNumFilesSelectedLabel");
            this.mNumFilesSelectedLabel.ForeColor = Color.FromArgb(68, 68, 68);
            this.mNumFilesSelectedLabel.Name = "mNumFilesSelectedLabel";
            // 
            // mDisplayTimer
            // 
            this.mDisplayTimer.Interval = 30000;
            this.mDisplayTimer.Tick += new EventHandler(this.mDisplayTimer_Tick);
            // 
            // mToolTip
            // 
            this.mToolTip.AutomaticDelay = 0;
            this.mToolTip.AutoPopDelay = 5000;
            this.mToolTip.InitialDelay = 0;
            this.mToolTip.ReshowDelay = 0;
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.AutoArrange = false;
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Sorting = SortOrder.Ascending;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // mBackedUpItemsTreeView
            // 
            this.mBackedUpItemsTreeView.BackColor = SystemColors.Window;
            this.mBackedUpItemsTreeView.CheckBoxes = true;
            resources.ApplyResources(this.mBackedUpItemsTreeView, "mBackedUpItemsTreeView");
            this.mBackedUpItemsTreeView.HideSelection = false;
            this.mBackedUpItemsTreeView.HotTracking = true;
            this.mBackedUpItemsTreeView.ImageList = this.mImageList;
            this.mBackedUpItemsTreeView.ItemHeight = 16;
            this.mBackedUpItemsTreeView.Name = "mBackedUpItemsTreeView";
            this.mBackedUpItemsTreeView.ShowNodeToolTips = true;
            this.mBackedUpItemsTreeView.Sorted = true;
            this.mBackedUpItemsTreeView.AfterCheck += new TreeViewEventHandler(this.mBackedUpItemsTreeView_AfterCheck);
            this.mBackedUpItemsTreeView.BeforeExpand += new TreeViewCancelEventHandler(this.mBackedUpItemsTreeView_BeforeExpand);
            this.mBackedUpItemsTreeView.AfterSelect += new TreeViewEventHandler(this.mBackedUpItemsTreeView_AfterSelect);
            // 
            // mBackButton
            // 
            resources.ApplyResources(this.mBackButton, "mBackButton");
            this.mBackButton.BackColor = Color.Transparent;
            this.mBackButton.ClickImage = ((Image)(resources.GetObject("mBackButton.ClickImage")));
            this.mBackButton.CornerRadius = 0;
            this.mBackButton.Cursor = Cursors.Hand;
            this.mBackButton.DisableImage = ((Image)(resources.GetObject("mBackButton.DisableImage")));
            this.mBackButton.ForeColor = Color.Black;
            this.mBackButton.HoverImage = ((Image)(resources.GetObject("mBackButton.HoverImage")));
            this.mBackButton.Name = "mBackButton";
            this.mBackButton.NormalImage = ((Image)(resources.GetObject("mBackButton.NormalImage")));
            this.mBackButton.ShieldIcon = false;
            this.mBackButton.Click += new EventHandler(this.mBackButton_Click);
            // 
            // mEndSearchCustomButton
            // 
            resources.ApplyResources(this.mEndSearchCustomButton, "mEndSearchCustomButton");
            this.mEndSearchCustomButton.BackColor = Color.Transparent;
            this.mEndSearchCustomButton.ClickImage = ((Image)(resources.GetObject("mEndSearchCustomButton.ClickImage")));
            this.mEndSearchCustomButton.CornerRadius = 0;
            this.mEndSearchCustomButton.Cursor = Cursors.Hand;
            this.mEndSearchCustomButton.DisableImage = ((Image)(resources.GetObject("mEndSearchCustomButton.DisableImage")));
            this.mEndSearchCustomButton.ForeColor = Color.Black;
            this.mEndSearchCustomButton.HoverImage = ((Image)(resources.GetObject("mEndSearchCustomButton.HoverImage")));
            this.mEndSearchCustomButton.Name = "mEndSearchCustomButton";
            this.mEndSearchCustomButton.NormalImage = ((Image)(resources.GetObject("mEndSearchCustomButton.NormalImage")));
            this.mEndSearchCustomButton.ShieldIcon = false;
            this.mEndSearchCustomButton.Click += new EventHandler(this.mEndSearchCustomButton_Click);
            // 
            // mContinueButton
            // 
            resources.ApplyResources(this.mContinueButton, "mContinueButton");
            this.mContinueButton.BackColor = Color.Transparent;
            this.mContinueButton.ClickImage = ((Image)(resources.GetObject("mContinueButton.ClickImage")));
            this.mContinueButton.CornerRadius = 0;
            this.mContinueButton.Cursor = Cursors.Hand;
            this.mContinueButton.DisableImage = ((Image)(resources.GetObject("mContinueButton.DisableImage")));
            this.mContinueButton.ForeColor = Color.Black;
            this.mContinueButton.HoverImage = ((Image)(resources.GetObject("mContinueButton.HoverImage")));
            this.mContinueButton.Name = "mContinueButton";
            this.mContinueButton.NormalImage = ((Image)(resources.GetObject("mContinueButton.NormalImage")));
            this.mContinueButton.ShieldIcon = false;
            this.mContinueButton.Click += new EventHandler(this.mContinueButton_Click);
            // 
            // RestoreSelectedFilesCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.mBackButton);
            this.Controls.Add(this.mContinueButton);
            this.Controls.Add(this.mBottomGroup);
            this.Controls.Add(this.mFileSelectionSplitContainer);
            this.Controls.Add(this.mTopGroup);
            this.Controls.Add(this.mBoldLabel);
            this.Name = "RestoreSelectedFilesCtrl";
            this.Load += new EventHandler(this.RestoreSelectedFilesCtrl_Load);
            this.mFileSelectionSplitContainer.Panel1.ResumeLayout(false);
            this.mFileSelectionSplitContainer.Panel2.ResumeLayout(false);
            this.mFileSelectionSplitContainer.ResumeLayout(false);
            this.mBackedUpItemsPanel.ResumeLayout(false);
            this.mBackedUpItemsTreeViewPanel.ResumeLayout(false);
            this.mShowAsSmartPicksPanel.ResumeLayout(false);
            this.mBackedUpItemsLabelPanel.ResumeLayout(false);
            this.mCurrentLocationInfoPanel.ResumeLayout(false);
            this.mFileListViewPanel.ResumeLayout(false);
            this.mCurrentLocationLabelPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mCurrentLocationPic)).EndInit();
            this.mOtherOptionsPanel.ResumeLayout(false);
            this.mTopGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mBackupDestPic)).EndInit();
            this.mBottomGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

	    /// <summary>
	    /// Orders file instances by last write time, newest first.
	    /// </summary>
	    private class DateComparer : IComparer 
	    {
		    public int Compare(Object obj1, Object obj2) 
            {
                FileInstance instance1 = (FileInstance)obj1;
                FileInstance instance2 = (FileInstance)obj2;

                // The arguments are compared in reverse order, which puts the newest instance
                // first.
                return DateTime.Compare(instance2.LastWriteTimeUtc, instance1.LastWriteTimeUtc);
		    }
	    }
    }
}
