/*
 * Shows the included backup rules as rows with a running size and file count, alongside a
 * backup-encryption checkbox and an available-space bar, and reports user actions to its owner
 * through events. The owner adds and removes rows with AddToIncludedRules and
 * RemoveFromIncludedRules. Each row's Tag holds either a ProcessingRuleTallyThread or a tag
 * string, and hashtables index the rows by rule id, folder path and tag. Tally threads report
 * progress through TallyNotify, which moves the work onto the UI thread and calls UpdateInfo to
 * rewrite a row. A one-second timer sums the rule tallies into the space bar. OK and Cancel set
 * OkClicked and then raise ExitClicked, and disposal cancels the rule tallies.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Gartelix.KeyPassDB;
using Gartelix.Client.UI.Utility;
using Tanagra.Utility;
using XMLSettings;

namespace Gartelix.Client.UI.Configuration
{
	public class AdvancedConfigurationCtrlLite : System.Windows.Forms.UserControl, IAdvancedConfigurationCtrl
    {
        /// <summary>
        /// Static, so all instances share it. Each constructor overwrites it with the Name of the
        /// instance just built, which InitializeComponent has already set.
        /// </summary>
        public static string CtrlKey = String.Empty;

        /// <summary>
        /// Each public event below uses explicit add/remove accessors over a private delegate
        /// field, so the control can null-check and invoke that field directly when raising it.
        /// </summary>
        private DisplayAddBackupRuleCtrlHandler mDisplayAddBackupRuleCtrl;  // Declare an event

        public event DisplayAddBackupRuleCtrlHandler OnDisplayAddBackupRuleCtrlHandler
        {
            add { mDisplayAddBackupRuleCtrl += value; }
            remove { mDisplayAddBackupRuleCtrl -= value; }
        }
        
        private AddPathToRulesActionHandler mAddPathRulesAction;  // Declare an event

        public event AddPathToRulesActionHandler OnAddPathRulesAction
        {
            add { mAddPathRulesAction += value; }
            remove { mAddPathRulesAction -= value; }
        }

        private RemoveFromRulesActionHandler mRemoveRulesAction;  // Declare an event

        public event RemoveFromRulesActionHandler OnRemoveRulesAction
        {
            add { mRemoveRulesAction += value; }
            remove { mRemoveRulesAction -= value; }
        }

        private RemoveTagFromRulesActionHandler mRemoveTagRulesAction;  // Declare an event

        public event RemoveTagFromRulesActionHandler OnRemoveTagRulesAction
        {
            add { mRemoveTagRulesAction += value; }
            remove { mRemoveTagRulesAction -= value; }
        }

        private AddToRulesActionHandler mAddRulesAction;  // Declare an event

        public event AddToRulesActionHandler OnAddRulesAction
        {
            add { mAddRulesAction += value; }
            remove { mAddRulesAction -= value; }
        }

        /// <summary>
        /// Optional predicate consulted by AddToIncludedRules. When it is null, no rule counts as
        /// default and every icon comes from the local-drive check.
        /// </summary>
        public IsDefaultRuleDelegate IsDefaultRuleHandler = null;
        
        /// <summary>
        /// Carries only the values stored by the constructor or the setters below. Whether OK or
        /// Cancel was pressed is read from OkClicked, not from these arguments.
        /// </summary>
        public delegate void AdvancedConfigurationCtrlExitHandler(bool saveSettings, bool createBackup, Guid providerId);
        private AdvancedConfigurationCtrlExitHandler mExitClicked;
		public event AdvancedConfigurationCtrlExitHandler ExitClicked
		{
			add{mExitClicked += value;}
			remove{mExitClicked -= value;}
		}

        /// <summary>
        /// Write-only; the value is read only by Exit, which passes it to ExitClicked subscribers.
        /// </summary>
        private bool mSaveSettings = false;
        public bool SaveSettings 
	    {
		    set{ mSaveSettings = value;}
	    }

        private bool mCreateBackup = false;
        public bool CreateBackup 
        {
            set { mCreateBackup = value; }
        }

        private Guid mProviderId = Guid.Empty;
        public Guid ProviderId 
        {
            set { mProviderId = value; }
        }

        /// <summary>
        /// Never assigned by this class. It is passed as-is into DisplayAddBackupRuleCtrlEventArgs
        /// when the add-rule request is raised.
        /// </summary>
        public ProcessingRules ProcessingRules;
        /// <summary>
        /// True after OK and false after Cancel; both set it before ExitClicked fires, so exit
        /// handlers see the current choice.
        /// </summary>
        private bool mOkClicked = false;
        public bool OkClicked
        {
            get { return mOkClicked; }
        }

        /// <summary>
        /// Maps each rule id from GetId to its row, for every category added through the rule
        /// overload. Removal stores null instead of deleting the key, so a null lookup means
        /// "absent" in both cases.
        /// </summary>
        private Hashtable mConfigTallyItems = new Hashtable();
        /// <summary>
        /// Maps a folder rule's first path to its row, so a second folder rule for the same first
        /// path is skipped even if its id differs.
        /// </summary>
        private Hashtable mConfigTallyFolderItems = new Hashtable();
        /// <summary>
        /// Maps a tag string to its single row; several folders can feed tallies into that one row.
        /// </summary>
        private Hashtable mConfigTallyTagItems = new Hashtable();
        private Hashtable mConfigExcludedItems = new Hashtable();
        /// <summary>
        /// For each tag, a Hashtable from each reporting sender to its latest FSTally2Info. The tag
        /// row shows the sum of these entries.
        /// </summary>
        private Hashtable mTagTallyInfo = new Hashtable();
        
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox mLogoPictureBox;
        private DoubleBufferPanel panel1;
        private Tanagra.Utility.CustomButton mRemoveSelectedFilesButton;
        /// <summary>
        /// One-shot flag that makes mEncryptBackup_CheckedChanged ignore the CheckedChanged raised
        /// while the constructor checks the box, so no password dialog opens during construction.
        /// </summary>
        private bool mInitializingEncryptionSettings = false;
        private System.Windows.Forms.CheckBox mEncryptBackup;
        private System.Windows.Forms.Label mEncryptNote;
        private Tanagra.DataClad.UI.GradientPanel mGradientPanel;
        private Tanagra.DataClad.UI.GradientPanel gradientPanel1;
        private System.Windows.Forms.Label mOptionalLabel;
        private Tanagra.Utility.CustomButton mOkButton;
        private Tanagra.Utility.CustomButton mCancelButton;
        private Vista.Api.FolderBrowserDialog mFolderBrowserDialog;
        private System.Windows.Forms.Label mAvailableSpaceLabel;
        private System.Windows.Forms.Label mRequiredSpaceLabel;
        private AvailableSpaceProgressBar mAvailableSpaceProgressBar;
        private System.Windows.Forms.Timer mUpdateTimer;
        private DoubleBufferPanel mSpacePanel;
        private ListViewNF mIncludedFilesListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private DoubleBufferPanel panel2;
        private DragAndDropCtrl mDragAndDropCtrl;
        private System.Windows.Forms.Label mTitleLabel;
        /// <summary>
        /// Filled from the password dialog when the user turns encryption on, and cleared when it
        /// is turned off. It stays empty when the constructor starts with encryption on, because
        /// that first change is ignored.
        /// </summary>
        private string mPassword = String.Empty;

        public string Password 
        {
            get { return mPassword; }
        }


        /// <summary>
        /// Setting true on an unchecked, enabled box runs the CheckedChanged handler and so opens
        /// the password dialog.
        /// </summary>
        public bool EncryptBackup 
        {
            get { return mEncryptBackup.Checked; }
            set { mEncryptBackup.Checked = value; }
        }
        
        /// <summary>
        /// Designer-friendly default: no save, no backup, empty provider, encryption off, space
        /// panel hidden with an available space of 0.
        /// </summary>
        public AdvancedConfigurationCtrlLite() : this(false, false, Guid.Empty, false, false, 0) { }
        public AdvancedConfigurationCtrlLite(bool saveSettings, bool createBackup, Guid providerId, bool encrypted, bool showAvailable, ulong availableSpace)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which assigns Name.
            CtrlKey = this.Name.ToString();
                        
            mSaveSettings = saveSettings;
            mCreateBackup = createBackup;
            mProviderId = providerId;

            // When no backup is created the checkbox is disabled, and the CheckedChanged handler
            // ignores a disabled box, so no password is requested.
            if (!createBackup)
            {
                mEncryptBackup.Enabled = false;
            }

            //need to suppress the events that get fired when the backup encryption setting is check
            //while the window is being initialized
            if (encrypted)
            {
                // The flag is raised only when encrypted is true. Setting Checked to false on an
                // unchecked box raises no event, and a flag left raised would swallow the user's
                // first real click instead.
                mInitializingEncryptionSettings = true;
            }

            mEncryptBackup.Checked = encrypted;

            // Runs after the checkbox setup. It only touches the space panel and the bar.
            ShowAvailableSpace(showAvailable, availableSpace);

            // Shared rule icon list. The imageIndex values chosen in both AddToIncludedRules
            // overloads index into this list.
            mIncludedFilesListView.SmallImageList = IconImageHelper.Instance.ImageIconRule();
        }

        /// <summary>
        /// When hidden, the panel is hidden if it is showing. When shown, the bar range becomes
        /// 0..availableSpace, and mUpdateTimer_Tick later writes the summed rule bytes into the
        /// bar's Value.
        /// </summary>
        public void ShowAvailableSpace(bool showAvailable, ulong availableSpace)
        {
            if (!showAvailable)
            {
                if (mSpacePanel.Visible)
                {
                    mSpacePanel.Visible = false;
                }			
            }
            else
            {				
                mSpacePanel.Visible = true;
			
                mAvailableSpaceProgressBar.SetMinimum(0);
				
                mAvailableSpaceProgressBar.SetMaximum(availableSpace);
            }
        }

        /// <summary>
        /// The duplicate test parses as Backup-and-new-id OR Folder-and-new-first-path OR SmartTag,
        /// because &amp;&amp; binds tighter than ||. A Backup rule with an id already listed is
        /// skipped, a Folder rule whose PathList[0] is already listed is skipped, and SmartTag
        /// rules are always added. Folder rules therefore need at least one path. A rule in any
        /// other category is never added.
        /// </summary>
        public void AddToIncludedRules(ProcessingRuleTallyThread item)
        {
            //check for duplicates
            if ((item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Backup && 
                 mConfigTallyItems[item.GetId()] == null) ||
                (item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Folder && mConfigTallyFolderItems[(string)item.PathList[0]] == null 
                 || item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.SmartTag))
            {
                // Default rules take their icon from the helper by id. Any other rule gets one of
                // two fixed indexes, depending on whether any of its paths passes IsLocalDrive;
                // the loop stops at the first match.
                int imageIndex = 0;
                if (IsDefaultRuleHandler != null && IsDefaultRuleHandler(item.GetId()))
                {
                    imageIndex = IconImageHelper.Instance.GetRuleIndex(item.GetId());
                }
                else
                {
                    bool foundDrive = false;

                    foreach (string path in item.PathList)
                    {
                        if (IconImageHelper.Instance.IsLocalDrive(path))
                        {
                            foundDrive = true;
                            break;
                        }
                    }

                    if (foundDrive)
                    {
                        imageIndex = 15;
                    }
                    else
                    {
                        imageIndex = 13;
                    }
                }


                //need this to match the columns created below
                ListViewItem lvi = new ListViewItem(new string[] { item.GetName(), "--", "--" }, imageIndex);
                // Later lookups (UpdateInfo, the tally loops, removal) find this row by its Tag
                // holding the thread.
                lvi.Tag = item;
				
                // The progress callback is attached before BeginTally, so reports from the start
                // of the tally reach TallyNotify.
                item.SetNotify(new FSTally2Thread.Tally2ProgressEventHandler(TallyNotify));
                item.BeginTally();


                // Off the UI thread, the row is queued with BeginInvoke, but the hashtables below
                // are filled at once. A lookup can therefore find a row that is not yet in the
                // list.
                if (this.InvokeRequired)
                {
                    try
                    {
                        MethodInvoker m = new MethodInvoker(delegate() { mIncludedFilesListView.Items.Add(lvi); });
                        this.BeginInvoke(m);

                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::AddToIncludedRules - Couldn't add item to list - " + lvi.Text);
                    }
                }
                else
                {
                    mIncludedFilesListView.Items.Add(lvi);
                }
                // Written for every category added here, including SmartTag, so a later add
                // replaces the id entry but leaves any earlier row in the list.
                mConfigTallyItems[item.GetId()] = lvi;

                if (item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Folder)
                {
                    mConfigTallyFolderItems[(string)item.PathList[0]] = lvi;
                }
            }
        }

        /// <summary>
        /// The first call for a tag creates its row, with the tag string as Tag. Later calls for
        /// the same tag only register another folder's progress callback with the manager and start
        /// its tally, so one row aggregates several folders.
        /// </summary>
        public void AddToIncludedRules(string tag, string folder, TallyTagThreadManager tallyTagThreadManager)
        {
            if (mConfigTallyTagItems[tag] == null)
            {
                // Every tag row uses the icon registered under this fixed rule id.
                int imageIndex = IconImageHelper.Instance.GetRuleIndex("22F9C564-21B7-420F-9876-D514C00CDD00");

                //need this to match the columns created below
                ListViewItem lvi = new ListViewItem(new string[] { tag, "--", "--" }, imageIndex);
                lvi.Tag = tag;

                tallyTagThreadManager.AddNotify(new FSTally2TagThread.TagTallyProgressEventHandler(TallyNotify), folder);
                tallyTagThreadManager.BeginTally();

                if (this.InvokeRequired)
                {
                    try
                    {
                        MethodInvoker m = new MethodInvoker(delegate() { mIncludedFilesListView.Items.Add(lvi); });
                        this.BeginInvoke(m);
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::AddToIncludedRules - Couldn't add item to list - " + lvi.Text);
                    }
                }
                else
                {
                    mIncludedFilesListView.Items.Add(lvi);
                }

                // From here on, calls for this tag take the else branch.
                mConfigTallyTagItems[tag] = lvi;
            }
            else
            {
                tallyTagThreadManager.AddNotify(new FSTally2TagThread.TagTallyProgressEventHandler(TallyNotify), folder);
                tallyTagThreadManager.BeginTally();
            }
        }

        /// <summary>
        /// SmartTag removals are looked up by tag string in the tag index. Every other category is
        /// removed by rule id through the single-argument overload.
        /// </summary>
        public void RemoveFromIncludedRules(string item, ProcessingRuleTallyThread.RuleCategory category)
        {
            if(category == ProcessingRuleTallyThread.RuleCategory.SmartTag)
            {
                ListViewItem lvi = (ListViewItem)mConfigTallyTagItems[item];
                if (this.InvokeRequired)
                {
                    try
                    {
                        MethodInvoker m = new MethodInvoker(delegate() { mIncludedFilesListView.Items.Remove(lvi); });
                        this.BeginInvoke(m);
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::RemoveFromIncludedRules - Couldn't remove item from list - " + lvi.Text);
                    }
                }
                else
                {
                    mIncludedFilesListView.Items.Remove(lvi);
                }
                // The entry is nulled rather than deleted, so the next AddToIncludedRules for this
                // tag creates a fresh row.
                mConfigTallyTagItems[item] = null;
            }
            else
            {
                RemoveFromIncludedRules(item);
            }
        }

        /// <summary>
        /// Removes by rule id. The row's tally thread is asked to stop through CancelRequested. For
        /// folder rules the folder index entry is cleared as well, so the same folder can be added
        /// again. An unknown id does nothing.
        /// </summary>
        public void RemoveFromIncludedRules(string item)
        {
            ListViewItem lvi = (ListViewItem)mConfigTallyItems[item];
            
            bool foundFolder = false;
            string folderPath = String.Empty;

            if (lvi != null)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;
                    prtt.TallyThread.CancelRequested = true;

                    if (prtt.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Folder)
                    {
                        foundFolder = true;
                        // Captured before the row is removed, because the folder index entry is
                        // cleared only after the id entry.
                        folderPath = prtt.PathList[0];
                    }
                }

                if (this.InvokeRequired)
                {
                    try
                    {
                        MethodInvoker m = new MethodInvoker(delegate() { mIncludedFilesListView.Items.Remove(lvi); });
                        this.BeginInvoke(m);
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::RemoveFromIncludedRules - Couldn't remove item from list - " + lvi.Text);
                    }
                }
                else
                {
                    mIncludedFilesListView.Items.Remove(lvi);
                }

                mConfigTallyItems[item] = null;

                if (foundFolder)
                {
                    mConfigTallyFolderItems[folderPath] = null;
                }
            }
        }

        public void AddToExcludedRules(ProcessingRuleTallyThread item)
        {
            // No Excluded items
        }

        public void RemoveFromExcludedRules(string item, ProcessingRuleTallyThread.RuleCategory category)
        {
            // No Excluded items
        }

        /// <summary>
        /// Like the three loops after it, this acts only on rows whose Tag is a rule thread. Tag
        /// rows are skipped; their tallies belong to the TallyTagThreadManager.
        /// </summary>
        public void SuspendTallies()
        {
            foreach (ListViewItem lvi in mIncludedFilesListView.Items)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;
					
                    prtt.SuspendTally();
                }
            }
        }

        public void ResumeTallies()
        {
            foreach (ListViewItem lvi in mIncludedFilesListView.Items)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;
					
                    prtt.ResumeTally();
                }
            }
        }

        public void CancelTallies()
        {
            foreach (ListViewItem lvi in mIncludedFilesListView.Items)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;
					
                    prtt.CancelTally();
                }
            }
        }

        /// <summary>
        /// Calls BeginTally again on every rule row, including rows whose tally was started when
        /// they were added.
        /// </summary>
        public void StartTallies()
        {
            foreach (ListViewItem lvi in mIncludedFilesListView.Items)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;
					
                    prtt.BeginTally();
                }
            }
        }
		
        /// <summary>
        /// Finds the row whose thread's TallyThread is the sender (a reference comparison), writes
        /// the formatted byte total and the file count, and stops at the first match. The manual
        /// enumerator is disposed in finally, as a foreach would do.
        /// </summary>
        private void UpdateInfo(object sender, FSTally2Command.Tally2ProgressEventArgs args)
        {
            IEnumerator items = mIncludedFilesListView.Items.GetEnumerator();
            try
            {
                while (items.MoveNext())
                {
                    ListViewItem lvi = (ListViewItem)items.Current;
                    
                    if (lvi.Tag is ProcessingRuleTallyThread)
                    {
                        ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)(lvi.Tag);
                        if (sender == prtt.TallyThread)
                        {
                            // Usually false, because TallyNotify has already moved this call to
                            // the UI thread; this branch covers direct calls from other threads.
                            if (this.InvokeRequired)
                            {
                                try
                                {
                                    MethodInvoker m = new MethodInvoker(delegate()
                                    {
                                        lvi.SubItems[1].Text = Formatter.Instance.BytesToKBMBGB((ulong)args.Tally.TotalBytes);
                                        lvi.SubItems[2].Text = args.Tally.TotalFiles.ToString();
                                    });
                                    this.BeginInvoke(m);
                                }
                                catch (Exception)
                                {
                                    DBG.VERBOSE("AdvancedConfigurationCtrl::UpdateInfo - Couldn't update item - " + lvi.Text);
                                }
                            }
                            else
                            {
                                lvi.SubItems[1].Text = Formatter.Instance.BytesToKBMBGB((ulong)args.Tally.TotalBytes);
                                lvi.SubItems[2].Text = args.Tally.TotalFiles.ToString();
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = items as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Keeps only the latest tally per sender under the tag and re-sums them on every report,
        /// so repeated reports from one folder replace rather than add. Example: folder A at 10
        /// files / 1 MB and folder B at 5 files / 2 MB give a row of 15 files and 3 MB.
        /// </summary>
        private void UpdateInfo(object sender, FSTally2TagThread.FSTally2TagProgressEventArgs args)
        {
            if (mTagTallyInfo[args.TagItem] == null)
            {
                mTagTallyInfo[args.TagItem] = new Hashtable();
            }

            ((Hashtable)mTagTallyInfo[args.TagItem])[sender] = args.Tally;

            FSTally2Info tallyInfo = new FSTally2Info();

            Hashtable tally = (Hashtable)mTagTallyInfo[args.TagItem];
            foreach (object key in tally.Keys)
            {
                tallyInfo.Add(((FSTally2Info)tally[key]).TotalFiles, ((FSTally2Info)tally[key]).TotalBytes);
            }

            // Rule rows are skipped by the string-Tag test; only the row whose Tag equals the
            // reported tag is updated.
            IEnumerator items = mIncludedFilesListView.Items.GetEnumerator();
            try
            {
                while (items.MoveNext())
                {
                    ListViewItem lvi = (ListViewItem)items.Current;

                    if (lvi.Tag is string)
                    {
                        if ((string)lvi.Tag == args.TagItem)
                        {
                            if (this.InvokeRequired)
                            {
                                try
                                {
                                    MethodInvoker m = new MethodInvoker(delegate()
                                    {
                                        lvi.SubItems[1].Text = Formatter.Instance.BytesToKBMBGB((ulong)tallyInfo.TotalBytes);
                                        lvi.SubItems[2].Text = tallyInfo.TotalFiles.ToString();
                                    });
                                    this.BeginInvoke(m);
                                }
                                catch (Exception)
                                {
                                    DBG.VERBOSE("AdvancedConfigurationCtrl::UpdateInfo - Couldn't update item - " + lvi.Text);
                                }
                            }
                            else
                            {
                                lvi.SubItems[1].Text = Formatter.Instance.BytesToKBMBGB((ulong)tallyInfo.TotalBytes);
                                lvi.SubItems[2].Text = tallyInfo.TotalFiles.ToString();
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = items as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Called on tally threads. It returns early once the control is disposed; otherwise it
        /// queues UpdateInfo on the UI thread, or runs it directly when already there.
        /// </summary>
        private void TallyNotify(object sender, FSTally2Command.Tally2ProgressEventArgs args)
        {
            MethodInvoker m;

            // We have to avoid possible race conditions where this form has been disposed before
            // we got a notification, causing a crash.
            if (IsDisposed)
                return;

            if (this.InvokeRequired)
            {
                try
                {
                    m = new MethodInvoker(delegate() { UpdateInfo(sender, args); });
                    this.BeginInvoke(m);
                }
                catch (Exception)
                {
                    DBG.VERBOSE("AdvancedConfigurationCtrl::TallyNotify - Couldn't update item - " + args.Path);
                }
            }
            else
            {
                UpdateInfo(sender, args);
            }
        }

        /// <summary>
        /// Same marshalling for tag tallies. The lock serializes concurrent callbacks from several
        /// folder threads while each one queues its update.
        /// </summary>
        private void TallyNotify(object sender, FSTally2TagThread.FSTally2TagProgressEventArgs args)
        {
            MethodInvoker m;

            lock (this)
            {
                if (this.InvokeRequired)
                {
                    try
                    {
                        m = new MethodInvoker(delegate() { UpdateInfo(sender, args); });
                        this.BeginInvoke(m);
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::TallyNotify - Couldn't update item - " + args.Path);
                    }
                }
                else
                {
                    UpdateInfo(sender, args);
                }
            }
        }

        /// <summary>
        /// Raises the add-rule request with the current ProcessingRules; it does nothing when there
        /// are no subscribers.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            if (mDisplayAddBackupRuleCtrl != null)
            {
                DisplayAddBackupRuleCtrlEventArgs daaa = new DisplayAddBackupRuleCtrlEventArgs(ProcessingRules);
                mDisplayAddBackupRuleCtrl(this, daaa);
            }
        }

        /// <summary>
        /// Raises one remove event per selected row: rule rows through OnRemoveRulesAction with the
        /// rule row and category, tag rows through OnRemoveTagRulesAction with the tag. Rows are
        /// not removed here; they leave the list through RemoveFromIncludedRules.
        /// </summary>
        private void mRemoveSelectedFiles_Click(object sender, System.EventArgs e)
        {
            foreach (ListViewItem lvi in mIncludedFilesListView.SelectedItems)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    if (mRemoveRulesAction != null)
                    {
                        ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;
                        ProcessingRules.ProcessingRuleRow ruleRow = prtt.ProcessingRuleRow;

                        RemoveRuleActionEventArgs args = new RemoveRuleActionEventArgs(RulesAction.Include, ruleRow, prtt.ProcessingRuleCategory);
                        mRemoveRulesAction(this, args);
                    }
                }
                else if (lvi.Tag is string)
                {
                    if (mRemoveTagRulesAction != null)
                    {
                        RemoveTagRuleActionEventArgs args = new RemoveTagRuleActionEventArgs(RulesAction.Include, (string)lvi.Tag);
                        mRemoveTagRulesAction(this, args);
                    }
                }
            }

            // Disabled after the request, even if the selection itself has not changed yet.
            mRemoveSelectedFilesButton.Enabled = false;
        }

        private void mOkButton_Click(object sender, System.EventArgs e)
        {
            mOkClicked = true;

            Exit();
        }

        /// <summary>
        /// The only place ExitClicked is raised, for both OK and Cancel.
        /// </summary>
        private void Exit()
        {
            if (mExitClicked != null)
            {
                mExitClicked(mSaveSettings, mCreateBackup, mProviderId);
            }
        }

        private void mCancelButton_Click(object sender, System.EventArgs e)
        {
            mOkClicked = false;

            Exit();
        }

        /// <summary>
        /// The first event after construction is swallowed and the flag cleared, and a disabled box
        /// is ignored. Checking the box opens SetPasswordDialog; OK keeps the password, and any
        /// other result unchecks the box. Unchecking raises this handler again, which clears the
        /// password.
        /// </summary>
        private void mEncryptBackup_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!mInitializingEncryptionSettings)
            {
                if (mEncryptBackup.Enabled)
                {
                    if (mEncryptBackup.Checked)
                    {
                        Tanagra.DataClad.UI.SetPasswordDialog spd = new Tanagra.DataClad.UI.SetPasswordDialog();
                        DialogResult result = spd.ShowDialog();

                        if (result == DialogResult.OK)
                        {
                            mPassword = spd.Password.Text;
                        }
                        else
                        {
                            // Re-enters this handler with Checked false, which resets mPassword to
                            // empty.
                            mEncryptBackup.Checked = false;
                        }
                    }
                    else
                    {
                        mPassword = String.Empty;
                    }                    
                }
            }
            else
            {
                mInitializingEncryptionSettings = false;
            }
        }

        /// <summary>
        /// Branding runs at Load rather than in the constructor, so it sees the fully built
        /// control.
        /// </summary>
        private void AdvancedConfigurationCtrl_Load(object sender, EventArgs e)
        {
            DoBranding();
        }

        private void DoBranding()
        {
            Branding b = Branding.Instance;

            b.SetFont(this);

            b.SetAppLogo(mLogoPictureBox, Branding.ImageType.LoginBanner);

            Color formColor = b.GetColor(Branding.ColorType.AdvancedConfigurationFormColor);

            // The bar keeps its designer colour unless branding returns a colour for this form.
            if (formColor != Color.Empty)
            {
                mAvailableSpaceProgressBar.ProgressBarColorValue = formColor;
            }

            mRemoveSelectedFilesButton.SetButtonStyle(CustomButton.ButtonStyle.Mini);
            mCancelButton.SetButtonStyle(CustomButton.ButtonStyle.Mini);
            mOkButton.SetButtonStyle(CustomButton.ButtonStyle.Default);

            // The note's resource text is a format string; the branded short name fills its
            // placeholder.
            mEncryptNote.Text = string.Format(mEncryptNote.Text, b.GetName(Branding.NameType.ShortCompanyContractedName));

            Branding.Instance.SetAppLogo(mLogoPictureBox, Branding.ImageType.LoginBanner);
        }

        /// <summary>
        /// Runs every 1000 ms (set in InitializeComponent). It sums TotalBytes of the rule rows
        /// only, so tag rows do not count. Example: rules at 300 and 500 bytes set Value to 800.
        /// Value is written only when it changes.
        /// </summary>
        private void mUpdateTimer_Tick(object sender, EventArgs e)
        {
            ulong totalSize = 0;

            foreach (ListViewItem lvi in mIncludedFilesListView.Items)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;

                    totalSize += (ulong) prtt.TallyThread.TallyInfo.TotalBytes;
                }
            }

            if (mAvailableSpaceProgressBar.Value != totalSize)
            {
                mAvailableSpaceProgressBar.Value = totalSize;
            }
        }

        /// <summary>
        /// Enables the remove button while at least one row is selected and disables it when none
        /// is.
        /// </summary>
        private void mIncludedFilesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (mIncludedFilesListView.SelectedItems.Count > 0)
            {
                if (!mRemoveSelectedFilesButton.Enabled)
                {
                    mRemoveSelectedFilesButton.Enabled = true;
                }
            }else if (mIncludedFilesListView.SelectedItems.Count <= 0)
            {
                if (mRemoveSelectedFilesButton.Enabled)
                {
                    mRemoveSelectedFilesButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Wired to the list view in InitializeComponent; it applies the same enable rule as the
        /// ItemChecked handler.
        /// </summary>
        private void mIncludedFilesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            //this listener is replaced the item checked one.  Since higher framework version use "check box" but not we
            //get the required functionlity by adding the follow code in selectindexchanged method
            if (mIncludedFilesListView.SelectedItems.Count > 0)
            {
                if (!mRemoveSelectedFilesButton.Enabled)
                {
                    mRemoveSelectedFilesButton.Enabled = true;
                }
            }
            else if (mIncludedFilesListView.SelectedItems.Count <= 0)
            {
                if (mRemoveSelectedFilesButton.Enabled)
                {
                    mRemoveSelectedFilesButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Each dropped folder raises OnAddPathRulesAction as an Include rule with an empty string
        /// array. The original sender is forwarded, so it may be the list view or the drag-and-drop
        /// control. Dropped files are never added; if any are present, one warning box is shown, so
        /// a mixed drop adds the folders and warns.
        /// </summary>
        private void mIncludedFilesListView_DragDrop(object sender, DragEventArgs e)
        {
            string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
            ArrayList arrFolders = DragDropHelper.FilterFolders(paths);

            if (arrFolders.Count > 0)
            {
                if (mAddPathRulesAction != null)
                {
                    foreach (string folder in arrFolders)
                    {
                        AddPathRuleActionEventArgs args = new AddPathRuleActionEventArgs(RulesAction.Include, folder, new string[0]);
                        mAddPathRulesAction(sender, args);
                    }
                }
            }

            ArrayList arrFiles = DragDropHelper.FilterFiles(paths);

            if (arrFiles.Count > 0)
            {
                MsgBox.ShowMsg(this, FormStrings.FileDroppedTitle_Text, FormStrings.FileDropped_Text, MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
            }
        }

        /// <summary>
        /// Only file-drop data gets an effect; any other data leaves Effect unchanged.
        /// </summary>
        private void mIncludedFilesListView_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// CancelTallies runs whether or not disposing is true, before the components and base
        /// disposal, so rule tally threads are told to stop. TallyNotify also checks IsDisposed for
        /// reports that arrive late.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            CancelTallies();

            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer-built layout. The update timer is created enabled with a 1000 ms interval, so
        /// it ticks from construction on. The list view and the drag-and-drop control both route
        /// DragEnter and DragDrop to the same two handlers.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedConfigurationCtrlLite));
			this.mLogoPictureBox = new System.Windows.Forms.PictureBox();
			this.panel1 = new Tanagra.Utility.DoubleBufferPanel();
			this.gradientPanel1 = new Tanagra.DataClad.UI.GradientPanel();
			this.mOptionalLabel = new System.Windows.Forms.Label();
			this.mEncryptNote = new System.Windows.Forms.Label();
			this.mEncryptBackup = new System.Windows.Forms.CheckBox();
			this.mFolderBrowserDialog = new Vista.Api.FolderBrowserDialog();
			this.mUpdateTimer = new System.Windows.Forms.Timer(this.components);
			this.mRemoveSelectedFilesButton = new Tanagra.Utility.CustomButton();
			this.mGradientPanel = new Tanagra.DataClad.UI.GradientPanel();
			this.mTitleLabel = new System.Windows.Forms.Label();
			this.panel2 = new Tanagra.Utility.DoubleBufferPanel();
			this.mDragAndDropCtrl = new Gartelix.Client.UI.Configuration.DragAndDropCtrl();
			this.mIncludedFilesListView = new Tanagra.Utility.ListViewNF();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.mSpacePanel = new Tanagra.Utility.DoubleBufferPanel();
			this.mRequiredSpaceLabel = new System.Windows.Forms.Label();
			this.mAvailableSpaceProgressBar = new Gartelix.Client.UI.Utility.AvailableSpaceProgressBar();
			this.mAvailableSpaceLabel = new System.Windows.Forms.Label();
			this.mOkButton = new Tanagra.Utility.CustomButton();
			this.mCancelButton = new Tanagra.Utility.CustomButton();
			((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).BeginInit();
			this.panel1.SuspendLayout();
			this.gradientPanel1.SuspendLayout();
			this.mGradientPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.mSpacePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mLogoPictureBox
			// 
			resources.ApplyResources(this.mLogoPictureBox, "mLogoPictureBox");
			this.mLogoPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.mLogoPictureBox.Image = FormStrings.onlineplus_logo140x58;
			this.mLogoPictureBox.Name = "mLogoPictureBox";
			this.mLogoPictureBox.TabStop = false;
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.gradientPanel1);
			this.panel1.Controls.Add(this.mEncryptNote);
			this.panel1.Controls.Add(this.mEncryptBackup);
			this.panel1.Name = "panel1";
			// 
			// gradientPanel1
			// 
			this.gradientPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.gradientPanel1.Color1 = System.Drawing.Color.White;
			this.gradientPanel1.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.gradientPanel1.Controls.Add(this.mOptionalLabel);
			this.gradientPanel1.GradientDir = Tanagra.DataClad.UI.GradientPanel.GRADIENTDIR.BottomRight;
			resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
			this.gradientPanel1.Name = "gradientPanel1";
			// 
			// mOptionalLabel
			// 
			this.mOptionalLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mOptionalLabel, "mOptionalLabel");
			this.mOptionalLabel.Name = "mOptionalLabel";
			// 
			// mEncryptNote
			// 
			resources.ApplyResources(this.mEncryptNote, "mEncryptNote");
			this.mEncryptNote.ForeColor = System.Drawing.Color.DarkGray;
			this.mEncryptNote.Name = "mEncryptNote";
			// 
			// mEncryptBackup
			// 
			resources.ApplyResources(this.mEncryptBackup, "mEncryptBackup");
			this.mEncryptBackup.Name = "mEncryptBackup";
			this.mEncryptBackup.UseVisualStyleBackColor = true;
			this.mEncryptBackup.CheckedChanged += new System.EventHandler(this.mEncryptBackup_CheckedChanged);
			// 
			// mUpdateTimer
			// 
			this.mUpdateTimer.Enabled = true;
			this.mUpdateTimer.Interval = 1000;
			this.mUpdateTimer.Tick += new System.EventHandler(this.mUpdateTimer_Tick);
			// 
			// mRemoveSelectedFilesButton
			// 
			this.mRemoveSelectedFilesButton.BackColor = System.Drawing.Color.Transparent;
			this.mRemoveSelectedFilesButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRemoveSelectedFilesButton.ClickImage")));
			this.mRemoveSelectedFilesButton.CornerRadius = 0;
			this.mRemoveSelectedFilesButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mRemoveSelectedFilesButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRemoveSelectedFilesButton.DisableImage")));
			resources.ApplyResources(this.mRemoveSelectedFilesButton, "mRemoveSelectedFilesButton");
			this.mRemoveSelectedFilesButton.ForeColor = System.Drawing.Color.Black;
			this.mRemoveSelectedFilesButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRemoveSelectedFilesButton.HoverImage")));
			this.mRemoveSelectedFilesButton.Name = "mRemoveSelectedFilesButton";
			this.mRemoveSelectedFilesButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRemoveSelectedFilesButton.NormalImage")));
			this.mRemoveSelectedFilesButton.ShieldIcon = false;
			this.mRemoveSelectedFilesButton.Click += new System.EventHandler(this.mRemoveSelectedFiles_Click);
			// 
			// mGradientPanel
			// 
			this.mGradientPanel.Color1 = System.Drawing.Color.White;
			this.mGradientPanel.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
			this.mGradientPanel.Controls.Add(this.mTitleLabel);
			this.mGradientPanel.Controls.Add(this.panel2);
			this.mGradientPanel.Controls.Add(this.mRemoveSelectedFilesButton);
			this.mGradientPanel.Controls.Add(this.mSpacePanel);
			this.mGradientPanel.Controls.Add(this.mOkButton);
			this.mGradientPanel.Controls.Add(this.mCancelButton);
			resources.ApplyResources(this.mGradientPanel, "mGradientPanel");
			this.mGradientPanel.GradientDir = Tanagra.DataClad.UI.GradientPanel.GRADIENTDIR.BottomRight;
			this.mGradientPanel.Name = "mGradientPanel";
			// 
			// mTitleLabel
			// 
			this.mTitleLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mTitleLabel, "mTitleLabel");
			this.mTitleLabel.Name = "mTitleLabel";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.mDragAndDropCtrl);
			this.panel2.Controls.Add(this.mIncludedFilesListView);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// mDragAndDropCtrl
			// 
			this.mDragAndDropCtrl.AllowDrop = true;
			this.mDragAndDropCtrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
			this.mDragAndDropCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.mDragAndDropCtrl, "mDragAndDropCtrl");
			this.mDragAndDropCtrl.Name = "mDragAndDropCtrl";
			this.mDragAndDropCtrl.DragDrop += new System.Windows.Forms.DragEventHandler(this.mIncludedFilesListView_DragDrop);
			this.mDragAndDropCtrl.DragEnter += new System.Windows.Forms.DragEventHandler(this.mIncludedFilesListView_DragEnter);
			// 
			// mIncludedFilesListView
			// 
			this.mIncludedFilesListView.AllowDrop = true;
			this.mIncludedFilesListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mIncludedFilesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			resources.ApplyResources(this.mIncludedFilesListView, "mIncludedFilesListView");
			this.mIncludedFilesListView.FullRowSelect = true;
			this.mIncludedFilesListView.GridLines = true;
			this.mIncludedFilesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mIncludedFilesListView.HideSelection = false;
			this.mIncludedFilesListView.Name = "mIncludedFilesListView";
			this.mIncludedFilesListView.UseCompatibleStateImageBehavior = false;
			this.mIncludedFilesListView.View = System.Windows.Forms.View.Details;
			this.mIncludedFilesListView.SelectedIndexChanged += new System.EventHandler(this.mIncludedFilesListView_SelectedIndexChanged);
			this.mIncludedFilesListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.mIncludedFilesListView_DragDrop);
			this.mIncludedFilesListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.mIncludedFilesListView_DragEnter);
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
			// mSpacePanel
			// 
			resources.ApplyResources(this.mSpacePanel, "mSpacePanel");
			this.mSpacePanel.BackColor = System.Drawing.Color.Transparent;
			this.mSpacePanel.Controls.Add(this.mRequiredSpaceLabel);
			this.mSpacePanel.Controls.Add(this.mAvailableSpaceProgressBar);
			this.mSpacePanel.Controls.Add(this.mAvailableSpaceLabel);
			this.mSpacePanel.Name = "mSpacePanel";
			// 
			// mRequiredSpaceLabel
			// 
			this.mRequiredSpaceLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mRequiredSpaceLabel, "mRequiredSpaceLabel");
			this.mRequiredSpaceLabel.Name = "mRequiredSpaceLabel";
			// 
			// mAvailableSpaceProgressBar
			// 
			resources.ApplyResources(this.mAvailableSpaceProgressBar, "mAvailableSpaceProgressBar");
			this.mAvailableSpaceProgressBar.BackColor = System.Drawing.Color.Transparent;
			this.mAvailableSpaceProgressBar.DrawBorders = true;
			this.mAvailableSpaceProgressBar.DrawOutline = false;
			this.mAvailableSpaceProgressBar.Maximum = ((ulong)(0ul));
			this.mAvailableSpaceProgressBar.Minimum = ((ulong)(0ul));
			this.mAvailableSpaceProgressBar.Name = "mAvailableSpaceProgressBar";
			this.mAvailableSpaceProgressBar.ProgressBarColorUsed = System.Drawing.Color.Blue;
			this.mAvailableSpaceProgressBar.ProgressBarColorValue = System.Drawing.Color.LightBlue;
			this.mAvailableSpaceProgressBar.ProgressBarColorValueError = System.Drawing.Color.Red;
			this.mAvailableSpaceProgressBar.Used = ((ulong)(0ul));
			this.mAvailableSpaceProgressBar.Value = ((ulong)(0ul));
			// 
			// mAvailableSpaceLabel
			// 
			this.mAvailableSpaceLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mAvailableSpaceLabel, "mAvailableSpaceLabel");
			this.mAvailableSpaceLabel.Name = "mAvailableSpaceLabel";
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
			// AdvancedConfigurationCtrlLite
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.mLogoPictureBox);
			this.Controls.Add(this.mGradientPanel);
			this.Name = "AdvancedConfigurationCtrlLite";
			this.Load += new System.EventHandler(this.AdvancedConfigurationCtrl_Load);
			((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.gradientPanel1.ResumeLayout(false);
			this.mGradientPanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.mSpacePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
