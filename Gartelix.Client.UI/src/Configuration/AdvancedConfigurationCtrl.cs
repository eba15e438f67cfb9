/*
 * A WinForms panel for advanced backup settings that lists included and excluded backup rules,
 * shows a live size and file count for each included rule, and collects a version count and an
 * encryption choice. User actions such as drag-drop, the add buttons and the remove buttons do not
 * change the lists directly. They raise events, and rows only appear or disappear when a caller
 * invokes the AddTo…Rules and RemoveFrom…Rules methods. Those methods keep the list views and four
 * Hashtables (keyed by rule id, folder path or tag) in step. Tally threads report progress through
 * TallyNotify from worker threads, which is marshalled with BeginInvoke to UpdateInfo on the UI
 * thread. A one-second timer sums path-rule bytes into the space bar, and OK and Cancel both end
 * in ExitClicked, with OkClicked telling them apart.
 */
#region Using Statements

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Gartelix.Client.UI.Utility;
using Tanagra.DataClad.UI;
using Tanagra.Utility;
using Vista.Api;

using FolderBrowserDialog = Vista.Api.FolderBrowserDialog;


#endregion

namespace Gartelix.Client.UI.Configuration
{
//    public delegate void DisplayAddBackupRuleCtrlHandler(object sender, DisplayAddBackupRuleCtrlEventArgs args);
//    public delegate void AddPathToRulesActionHandler(object sender, AddPathRuleActionEventArgs args);
//    public delegate void RemoveFromRulesActionHandler(object sender, RemoveRuleActionEventArgs args);
//    public delegate void RemoveTagFromRulesActionHandler(object sender, RemoveTagRuleActionEventArgs args);
//    public delegate void AddToRulesActionHandler(object sender, AddRuleActionEventArgs args);

    public class AdvancedConfigurationCtrl : UserControl, IAdvancedConfigurationCtrl
    {
        #region Constructors

        /// <summary>
        /// The defaults are: no settings save and no backup (so the encrypt box is disabled), an
        /// empty provider id, versioning off with a count of 1, no encryption, and a hidden space
        /// panel with zero available bytes.
        /// </summary>
        public AdvancedConfigurationCtrl() : this(false, false, Guid.Empty, false, 1, false, false, 0)
        {
        }

        /// <summary>
        /// Culture is set on the current thread before InitializeComponent, so resources are loaded
        /// for the branded language. If the culture is unknown, the exception is swallowed and the
        /// thread's culture is kept.
        /// </summary>
        public AdvancedConfigurationCtrl(bool saveSettings, bool createBackup, Guid providerId,
                                         bool revisionsEnabled, int revisions,
                                         bool encrypted,
										 bool showAvailable, ulong availableSpace)
        {
            //sets the culture information for the control
            try
            {
                // The false argument means the culture ignores user overrides from the system
                // settings. An unknown language name throws and lands in the empty catch.
                ci = new CultureInfo(Branding.Instance.Language, false);
                // Only the UI culture is replaced, so resource lookups follow the branded
                // language, while number formatting such as revisions.ToString below still follows
                // the thread's CurrentCulture.
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch { }

            // InitializeComponent creates every control touched below and wires their
            // CheckedChanged handlers, so the Checked assignments that follow can already run
            // those handlers.
            InitializeComponent();
			try
			{
				// Branding runs here and again in Load. Any failure is ignored so the panel still
				// appears.
				DoBranding();
			}
			catch{}//EMPTY CATCH, DO NOTHING

            // CtrlKey is static, so every instance overwrites it with its own Name.
            CtrlKey = this.Name.ToString();
            // mSaveSettings and mProviderId only travel back out through Exit. mCreateBackup is
            // also stored as given, while the createBackup argument itself decides below whether
            // encryption can be toggled.
            mSaveSettings = saveSettings;
            mCreateBackup = createBackup;
            mProviderId = providerId;

            //numversions
            mNumVersionsCheckBox.Checked = revisionsEnabled;
            // The count is written without a range check. The Leave validation runs only when
            // focus leaves the box, so a negative count passed in stays visible until then.
            mVersionCountTextBox.Text = revisions.ToString();

            //encrypted
            if (!createBackup)
            {
                // Without a backup, encryption cannot be toggled, and the handler below will not
                // prompt for a password.
                mEncryptBackup.Enabled = false;
            }
            // Setting Checked here raises CheckedChanged. When the box is enabled and encrypted is
            // true, this opens the password dialog during construction.
            mEncryptBackup.Checked = encrypted;

            // When hidden, the bar keeps the designer range of 0 to 0, yet the timer still writes
            // its Value every second.
            if (!showAvailable)
            {
				if(mSpacePanel.Visible)
				{
					mSpacePanel.Visible = false;
				}
            }
            else
            {
                mSpacePanel.Visible = true;
                
                // The bar's maximum is the available space in bytes; the timer below sets the
                // value to the required bytes.
                mAvailableSpaceProgressBar.SetMinimum(0);
                // Example: availableSpace of 10 GB and two path rules tallied at 3 GB and 1 GB
                // give a bar value of 4 GB against a 10 GB maximum.
                mAvailableSpaceProgressBar.SetMaximum(availableSpace);
            }

            // The image indexes chosen in AddToIncludedRules and AddToExcludedRules index into the
            // icon list returned by ImageIconRule.
            mIncludedFilesListView.SmallImageList = IconImageHelper.Instance.ImageIconRule();
            mExcludedFilesListView.SmallImageList = IconImageHelper.Instance.ImageIconRule();

        }

        #endregion

        #region events

        /// <summary>
        /// Each of these events is raised only when it has subscribers. With none, the triggering
        /// UI action does nothing beyond showing the folder dialog or resetting a button's Enabled
        /// state.
        /// </summary>
        public event DisplayAddBackupRuleCtrlHandler OnDisplayAddBackupRuleCtrlHandler;
        public event AddPathToRulesActionHandler OnAddPathRulesAction;
        public event RemoveFromRulesActionHandler OnRemoveRulesAction;
        public event RemoveTagFromRulesActionHandler OnRemoveTagRulesAction;
        public event AddToRulesActionHandler OnAddRulesAction;

        /// <summary>
        /// Subscribers receive the constructor's saveSettings, createBackup and providerId. The
        /// choices made in the panel are read separately through the public properties.
        /// </summary>
        public delegate void AdvancedConfigurationCtrlExitHandler(bool saveSettings, bool createBackup, Guid providerId);
        public event AdvancedConfigurationCtrlExitHandler ExitClicked;
        #endregion

        #region Properties

        /// <summary>
        /// The constructor reads Name right after InitializeComponent has set it to
        /// "AdvancedConfigurationCtrl", so that is the value stored here.
        /// </summary>
        public static string CtrlKey = string.Empty;
        public bool OkClicked
        {
            // This is false until OK is clicked, and Cancel sets it back to false. Both set it
            // before ExitClicked is raised, so a handler of that event can read it.
            get { return mOkClicked; }
        }
        public bool IsNumVersionsChecked
        {
            get { return mNumVersionsCheckBox.Checked; }
        }

        public string VersionCount
        {
            // This returns the raw text, not a parsed number. It is validated only when the box
            // loses focus, so a caller reading it earlier may get non-numeric or negative text.
            get { return mVersionCountTextBox.Text; }
        }

        public bool EncryptBackup
        {
            get { return mEncryptBackup.Checked; }
        }

        public string Password
        {
            // This holds the text from the last accepted password dialog and is emptied when the
            // box is unchecked while enabled. If the box was disabled at construction and
            // encrypted was true, EncryptBackup reports true while this stays empty.
            get { return mPassword; }
        }
        #endregion

        #region UI callbacks and handler functions

        /**************************/
        /** UI callback functions*/
        /**************************/
        private void button1_Click(object sender, EventArgs e)
        {
            // The rule table handed to the subscriber is the public ProcessingRules field as the
            // caller set it; it is null if never assigned.
            if (OnDisplayAddBackupRuleCtrlHandler != null)
            {
                DisplayAddBackupRuleCtrlEventArgs daec = new DisplayAddBackupRuleCtrlEventArgs(ProcessingRules);
                OnDisplayAddBackupRuleCtrlHandler(this, daec);
            }

        }



		private void mIncludedFilesListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enabled only flips when it disagrees with the selection, so the button tracks
			// whether at least one row is selected.
			if (mIncludedFilesListView.SelectedItems.Count > 0 && !mRemoveSelectedFilesButton.Enabled)
			{
				mRemoveSelectedFilesButton.Enabled = true;
			}
			else if (mIncludedFilesListView.SelectedItems.Count <= 0 && mRemoveSelectedFilesButton.Enabled)
			{
				mRemoveSelectedFilesButton.Enabled = false;
			}
		}

		private void mExcludedFilesListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mExcludedFilesListView.SelectedItems.Count > 0 && !mRemoveExclusionButton.Enabled)
			{
				mRemoveExclusionButton.Enabled = true;
			}
			else if (mExcludedFilesListView.SelectedItems.Count <= 0 && mRemoveExclusionButton.Enabled)
			{
				mRemoveExclusionButton.Enabled = false;
			}
		}

        /// <summary>
        /// Only folders from the drop are kept. Each folder raises its own Include event, and
        /// without a subscriber the drop does nothing.
        /// </summary>
        private void mIncludedFilesListView_DragDrop(object sender, DragEventArgs e)
        {
            // DragEnter sets an effect only for file-drop data, so drops of other kinds are
            // refused before they reach this handler.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);


            ArrayList folders = DragDropHelper.FilterFolders(files);
            if (folders.Count > 0)
            {
                if (OnAddPathRulesAction != null)
                {
                    foreach (string folder in folders)
                    {
                        AddPathRuleActionEventArgs datarea =
                            new AddPathRuleActionEventArgs(RulesAction.Include, folder, new string[] {});
                        // The sender passed on is the list view, not this control, unlike the
                        // remove and add-exclusion events, which pass this.
                        OnAddPathRulesAction(sender, datarea);
                    }
                }
            }
        }

        private void mIncludedFilesListView_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                // All permits copy, move and link alike, and the drop handlers treat every effect
                // the same way.
                e.Effect = DragDropEffects.All;
            }

        }

        /// <summary>
        /// This follows the same flow as the included-list drop, but each folder is raised as an
        /// Exclude rule.
        /// </summary>
        private void mExcludedFilesListView_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);


            ArrayList folders = DragDropHelper.FilterFolders(files);
            if (folders.Count > 0)
            {
                if (OnAddPathRulesAction != null)
                {
                    foreach (string folder in folders)
                    {
                        AddPathRuleActionEventArgs datarea =
                            new AddPathRuleActionEventArgs(RulesAction.Exclude, folder, new string[] {});
                        OnAddPathRulesAction(sender, datarea);
                    }
                }
            }
        }

        private void mExcludedFilesListView_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        // Selects and removes the selected backup rules
        private void mRemoveSelectedFiles_Click(object sender, EventArgs e)
        {
            // Path rows and tag rows are removed through different events. Rows are not removed
            // here; the handlers are expected to call back RemoveFromIncludedRules.
            foreach (ListViewItem item in mIncludedFilesListView.SelectedItems)
            {
                // Rows added by this control carry either their tally thread or their tag string
                // in Tag. That difference is the only thing that separates path rows from tag
                // rows.
                if (item.Tag is ProcessingRuleTallyThread)
                {
                    if (OnRemoveRulesAction != null)
                    {
                        ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)item.Tag;
                        // The event carries the rule row and its category.
                        // RemoveFromIncludedRules, by contrast, takes the id string used as the
                        // key in mConfigTallyItems.
                        ProcessingRules.ProcessingRuleRow prr = tallyThread.ProcessingRuleRow;

                        RemoveRuleActionEventArgs rrea =
                            new RemoveRuleActionEventArgs(RulesAction.Include, prr, tallyThread.ProcessingRuleCategory);
                        OnRemoveRulesAction(this, rrea);
                    }
                }
                else if (item.Tag is string)
                {
                    if (OnRemoveTagRulesAction != null)
                    {
                        RemoveTagRuleActionEventArgs rtrea =
                            new RemoveTagRuleActionEventArgs(RulesAction.Include, (string)item.Tag);
                        OnRemoveTagRulesAction(this, rtrea);
                    }
                }
            }

            //disable the remove button
            mRemoveSelectedFilesButton.Enabled = false;
        }

        /// <summary>
        /// Only Folder and SmartTag categories can pass the test below. A Folder rule is shown when
        /// either its id or its first path is not yet mapped, and a SmartTag rule passes on every
        /// call. Folder rules need at least one path, because PathList[0] is read. Example: a
        /// Folder rule with id X and path C:\Data, with neither key mapped, gets a row, starts its
        /// tally, and is stored under both X and C:\Data.
        /// </summary>
        public void AddToIncludedRules(ProcessingRuleTallyThread item)
        {
            // add to ui if it isn't there already
            if ((((item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Folder)
                  && mConfigTallyItems[item.GetId()] == null)
                 ||
                 ((item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Folder)
                  && mConfigTallyFolderItems[item.PathList[0]] == null)
                 ||
                 (item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.SmartTag)
                ))
            {
                // put icon here
                int imageIndex = 0;
                // check for default
                if (IsDefaultRuleHandler != null && IsDefaultRuleHandler(item.GetId()))
                {
                    // Default rules get an icon looked up by their id. Every other rule gets one
                    // of two fixed icons, depending on whether any of its paths is on a local
                    // drive.
                    imageIndex = IconImageHelper.Instance.GetRuleIndex(item.GetId());
                }
                else
                {
                    // One local path is enough. The loop stops at the first match, so a rule
                    // mixing local and other paths gets the local icon.
                    bool isLocalPath = false;
                    foreach (string path in item.PathList)
                    {
                        if (IconImageHelper.Instance.IsLocalDrive(path))
                        {
                            isLocalPath = true;
                            break;
                        }
                    }
                    if (isLocalPath)
                    {
                        imageIndex = 15; // HardDriveIconXP
                    }
                    else
                    {
                        imageIndex = 13; // FileAddIconXP
                    }
                }
                // The two "--" cells are the size and file-count columns; UpdateInfo overwrites
                // SubItems[1] and [2] as progress arrives.
                ListViewItem lvi = new ListViewItem(new string[] { item.GetName(), "--", "--"}, imageIndex);
                lvi.Tag = item;

                // The notify handler must be attached before BeginTally, or the first progress
                // reports would be lost.
                item.SetNotify(new FSTally2Thread.Tally2ProgressEventHandler(TallyNotify));
                item.BeginTally();

                // May be called from a non-UI thread. In that case the row is added
                // asynchronously, but the maps below are updated at once, so they can hold the row
                // before the list shows it.
                if (InvokeRequired)
                {
                    try
                    {
                        // BeginInvoke throws when the control has no window handle. The catch only
                        // logs, so the row is then never shown, while the maps below still record
                        // it.
                        BeginInvoke((MethodInvoker)delegate
                                                       {
                                                           mIncludedFilesListView.Items.Add(lvi);
                                                       });
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::AddToIncludedRules - Couldn't add item to list - " +
                                    lvi.Text);
                    }
                }
                else
                {
                    mIncludedFilesListView.Items.Add(lvi);
                }

                // mConfigTallyItems maps rule id to its row; RemoveFromIncludedRules looks rows up
                // by this key, and a null value marks "not shown".
                mConfigTallyItems[item.GetId()] = lvi;
                // A later Folder rule with a new id passes the id test above even if this path is
                // already mapped, and then overwrites this path entry with its own row.
                if (item.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Folder)
                {
                    mConfigTallyFolderItems[item.PathList[0]] = lvi;
                }
            }
        }

        /// <summary>
        /// A tag row is created once per tag. Later calls for the same tag only attach another
        /// folder's notify handler and restart the tally, so several folders feed one row.
        /// </summary>
        public void AddToIncludedRules(string tag, string folder, TallyTagThreadManager tallyTagThreadManager)
        {
            // add to ui if it isn't there already
            if (mConfigTallyTagItems[tag] == null)
            {
                // put icon here
                int imageIndex = IconImageHelper.Instance.GetRuleIndex("22F9C564-21B7-420F-9876-D514C00CDD00");
                // Tag rows hold the tag string in Tag. This is how removal, UpdateInfo and the
                // space timer tell them apart from path rows.
                ListViewItem lvi = new ListViewItem(new string[] { tag, "--", "--" }, imageIndex);
                lvi.Tag = tag;

                // The handler is the tag overload of TallyNotify, chosen by the delegate type. It
                // is registered against this folder on the shared manager.
                tallyTagThreadManager.AddNotify(new FSTally2TagThread.TagTallyProgressEventHandler(TallyNotify), folder);
                tallyTagThreadManager.BeginTally();

                if (InvokeRequired)
                {
                    try
                    {
                        BeginInvoke((MethodInvoker)delegate
                                                       {
                                                           mIncludedFilesListView.Items.Add(lvi);
                                                       });
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::AddToIncludedRules - Couldn't add item to list - " +
                                    lvi.Text);
                    }
                }
                else
                {
                    mIncludedFilesListView.Items.Add(lvi);
                }

                // The row is keyed by tag only, so the first folder's call creates it and later
                // folders for the same tag take the else branch.
                mConfigTallyTagItems[tag] = lvi;
            }
            else
            {
                // Each further folder adds a handler and calls BeginTally again. UpdateInfo keeps
                // one entry per sender, so each source's latest report is summed once rather than
                // piling up.
                tallyTagThreadManager.AddNotify(new FSTally2TagThread.TagTallyProgressEventHandler(TallyNotify), folder);
                tallyTagThreadManager.BeginTally();
            }
        }

        /// <summary>
        /// Only the SmartTag category is looked up by tag; every other category falls through to
        /// the id-based overload.
        /// </summary>
        public void RemoveFromIncludedRules(string item, ProcessingRuleTallyThread.RuleCategory category)
        {
            if (category == ProcessingRuleTallyThread.RuleCategory.SmartTag)
            {
                // The tag must already be in mConfigTallyTagItems; an unknown tag yields null
                // here.
                ListViewItem lvi = (ListViewItem)mConfigTallyTagItems[item];

                // No tally is cancelled on this path, and mTagTallyInfo is not cleared for the
                // tag.
                if (InvokeRequired)
                {
                    try
                    {
                        BeginInvoke((MethodInvoker)delegate
                                                   {
                                                       mIncludedFilesListView.Items.Remove(lvi);
                                                   });
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::RemoveFromIncludedRules - Couldn't remove item from list - " +
                                    lvi.Text);
                    }
                }
                else
                {
                    mIncludedFilesListView.Items.Remove(lvi);
                }

                // Set to null rather than removed, so AddToIncludedRules treats the tag as absent
                // again.
                mConfigTallyTagItems[item] = null;
            }
            else
            {
                RemoveFromIncludedRules(item);
            }
        }

        /// <summary>
        /// Cancellation is only requested through a flag on the tally thread. The row is removed
        /// without waiting for the thread to stop, and any later progress from it matches no row in
        /// UpdateInfo.
        /// </summary>
        public void RemoveFromIncludedRules(string item)
        {
            // The id must have been added through AddToIncludedRules; an unknown or already
            // removed id yields null, and reading lvi.Tag would then throw.
            ListViewItem lvi = (ListViewItem)mConfigTallyItems[item];
            bool folderCategory = false;
            string folderCatPath = string.Empty;
            if (lvi.Tag is ProcessingRuleTallyThread)
            {
                // request cancel on the tally thread
                ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)lvi.Tag;
                // request cancel
                tallyThread.TallyThread.CancelRequested = true;
                // if this is tally has a rulecategory folder, remove the path from the folders ui
                if (tallyThread.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Folder)
                {
                    folderCategory = true;
                    // Capture the folder key now, because the removal below may run later on the
                    // UI thread.
                    folderCatPath = tallyThread.PathList[0];
                }
            }

            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke((MethodInvoker)delegate
                                                   {
                                                       mIncludedFilesListView.Items.Remove(lvi);
                                                   });
                }
                catch (Exception)
                {
                    DBG.VERBOSE("AdvancedConfigurationCtrl::RemoveFromIncludedRules - Couldn't remove item from list - " +
                                lvi.Text);
                }
            }
            else
            {
                mIncludedFilesListView.Items.Remove(lvi);
            }

            // remove from included rules tally items
            mConfigTallyItems[item] = null;
            // if folder category remove it from folder tally items as well
            if (folderCategory)
            {
                // This entry is cleared only for Folder rules, using the path captured before the
                // row left the list.
                mConfigTallyFolderItems[folderCatPath] = null;
            }
        }

        /// <summary>
        /// Excluded rules are keyed only by id and get no notify handler and no tally, so their
        /// rows never show sizes and the space timer ignores them.
        /// </summary>
        public void AddToExcludedRules(ProcessingRuleTallyThread item)
        {
            // add to ui if it isn't there already
            if (mConfigExcludedItems[item.GetId()] == null)
            {
                // put icon here
                int imageIndex = 0;
                bool isLocalPath = false;
                foreach (string path in item.PathList)
                {
                    if (IconImageHelper.Instance.IsLocalDrive(path))
                    {
                        isLocalPath = true;
                        break;
                    }
                }
                if (isLocalPath)
                {
                    imageIndex = 15; // HardDriveIconXP
                }
                else
                {
                    imageIndex = 13; // FileAddIconXP
                }

                // The ListViewItem(text, imageIndex) form makes a single-cell row, matching the
                // excluded list's one column.
                ListViewItem lvi = new ListViewItem(item.GetName(), imageIndex);
                lvi.Tag = item;

                if (InvokeRequired)
                {
                    try
                    {
                        BeginInvoke((MethodInvoker)delegate
                                                       {
                                                           mExcludedFilesListView.Items.Add(lvi);
                                                       });
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("AdvancedConfigurationCtrl::AddToExcludedRules - Couldn't add item to list - " +
                                    lvi.Text);
                    }
                }
                else
                {
                    mExcludedFilesListView.Items.Add(lvi);
                }
                mConfigExcludedItems[item.GetId()] = lvi;
            }
        }

        public void RemoveFromExcludedRules(string item, ProcessingRuleTallyThread.RuleCategory category)
        {
            // The same null-for-unknown rule as on the included side; the category argument is not
            // used.
            ListViewItem lvi = (ListViewItem)mConfigExcludedItems[item];

            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke((MethodInvoker)delegate
                                                   {
                                                       mExcludedFilesListView.Items.Remove(lvi);
                                                   });
                }
                catch (Exception)
                {
                    DBG.VERBOSE("AdvancedConfigurationCtrl::RemoveFromExcludedRules - Couldn't remove item from list - " +
                                lvi.Text);
                }
            }
            else
            {
                mExcludedFilesListView.Items.Remove(lvi);
            }

            // The entry is nulled rather than removed, so a later AddToExcludedRules for the same
            // id passes its null test and adds the row again.
            mConfigExcludedItems[item] = null;
        }

        /// <summary>
        /// The next four methods touch only path rule rows. Tag rows hold a string Tag and are
        /// skipped, so tag tallies are never suspended, resumed, cancelled or restarted here.
        /// </summary>
        public void SuspendTallies()
        {
            // Only rows already in the list are visited. A row still waiting in a pending
            // BeginInvoke is skipped.
            foreach (ListViewItem item in mIncludedFilesListView.Items)
            {
                if (item.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)item.Tag;
                    tallyThread.SuspendTally();
                }
            }
        }

        public void ResumeTallies()
        {
            foreach (ListViewItem item in mIncludedFilesListView.Items)
            {
                if (item.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)item.Tag;
                    tallyThread.ResumeTally();
                }
            }
        }

        /// <summary>
        /// This is also called from Dispose, and CancelTally runs on every path row, including rows
        /// whose tally has already finished.
        /// </summary>
        public void CancelTallies()
        {
            foreach (ListViewItem item in mIncludedFilesListView.Items)
            {
                if (item.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)item.Tag;
                    tallyThread.CancelTally();
                }
            }
        }

        /// <summary>
        /// The tallies here were already started once in AddToIncludedRules. What a second
        /// BeginTally does is decided by ProcessingRuleTallyThread.
        /// </summary>
        public void StartTallies()
        {
            foreach (ListViewItem item in mIncludedFilesListView.Items)
            {
                if (item.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)item.Tag;
                    tallyThread.BeginTally();
                }
            }
        }

        private void mCancelButton_Click(object sender, EventArgs e)
        {
            // The flag is cleared before Exit, so a handler reading OkClicked after an earlier OK
            // sees the cancel.
            mOkClicked = false;
            Exit();
        }

        /// <summary>
        /// Called from the tally worker thread. The IsDisposed check avoids marshalling onto a
        /// control that no longer has a handle; a race after the check is absorbed by the catch
        /// around BeginInvoke.
        /// </summary>
        private void TallyNotify(object sender, FSTally2Command.Tally2ProgressEventArgs args)
        {
            if (IsDisposed)
            {
                // bail already, cowardly
                return;
            }

            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke((MethodInvoker)delegate
                                                   {
                                                       UpdateInfo(sender, args);
                                                   });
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
        /// The map has two levels: tag string to a Hashtable of sender to that sender's latest
        /// FSTally2Info. UpdateInfo adds entries and nothing removes them.
        /// </summary>
        private Hashtable mTagTallyInfo = new Hashtable();

        /// <summary>
        /// Tag progress can arrive from several tally threads at once; the lock serialises the
        /// marshalling step on this instance. UpdateInfo itself runs later on the UI thread via
        /// BeginInvoke.
        /// </summary>
        private void TallyNotify(object sender, FSTally2TagThread.FSTally2TagProgressEventArgs args)
        {
            // When InvokeRequired is false, UpdateInfo runs inside this lock on the calling
            // thread.
            lock (this)
            {
                if (InvokeRequired)
                {
                    try
                    {
                        BeginInvoke((MethodInvoker)delegate
                                            {
                                                UpdateInfo(sender, args);
                                            });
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

        private void UpdateInfo(object sender, FSTally2Command.Tally2ProgressEventArgs args)
        {
            // Linear scan over all included rows; the sender is matched by reference against each
            // row's TallyThread, and the loop stops at the first match. Progress from a thread
            // whose row was already removed updates nothing.
            foreach (ListViewItem lvi in mIncludedFilesListView.Items)
            {
                if (lvi.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread prtt = (ProcessingRuleTallyThread)lvi.Tag;
                    if (sender == prtt.TallyThread)
                    {
                        // TallyNotify is the only caller and it already marshals, so this check is
                        // normally false here; both branches write the same two cells.
                        if (InvokeRequired)
                        {
                            try
                            {
                                BeginInvoke((MethodInvoker)delegate
                                                        {
                                                            // Cell 1 gets the byte total formatted by
                                                            // BytesToKBMBGB, and cell 2 gets the file count.
                                                            lvi.SubItems[1].Text =
                                                                Formatter.Instance.BytesToKBMBGB((ulong)args.Tally.TotalBytes);
                                                            lvi.SubItems[2].Text = args.Tally.TotalFiles.ToString();
                                                        });
                            }
                            catch (Exception)
                            {
                                DBG.VERBOSE("AdvancedConfigurationCtrl::UpdateInfo - Couldn't update item - " +
                                            lvi.Text);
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

        /// <summary>
        /// Tag totals are summed over every tally source that has reported for the tag. Each sender
        /// keeps only its latest tally in mTagTallyInfo[tag][sender], so repeated reports replace
        /// rather than add. Example: sources A (10 files, 4 MB) and B (5 files, 1 MB) give 15 files
        /// and 5 MB on the row.
        /// </summary>
        private void UpdateInfo(object sender, FSTally2TagThread.FSTally2TagProgressEventArgs args)
        {
            // The tag's inner table is created on the first report for that tag.
            if (mTagTallyInfo[args.TagItem] == null)
            {
                mTagTallyInfo[args.TagItem] = new Hashtable();
            }

            ((Hashtable)mTagTallyInfo[args.TagItem])[sender] = args.Tally;
            // A fresh FSTally2Info accumulates every sender's latest tally through Add(files,
            // bytes).
            FSTally2Info tallyInfo = new FSTally2Info();
            Hashtable ht = (Hashtable)mTagTallyInfo[args.TagItem];
            foreach (object key in ht.Keys)
            {
                tallyInfo.Add(((FSTally2Info)ht[key]).TotalFiles, ((FSTally2Info)ht[key]).TotalBytes);
            }
            foreach (ListViewItem lvi in mIncludedFilesListView.Items)
            {
                // Tag is compared by string equality, so path rows, whose Tag is a tally thread,
                // are skipped, and only the first row with the tag is updated.
                if (lvi.Tag is string && (string)lvi.Tag == args.TagItem)
                {
                    if (InvokeRequired)
                    {
                        try
                        {
                            // The delegate captures tallyInfo, which is a new object on each call,
                            // so a later report cannot change the values this update writes.
                            BeginInvoke((MethodInvoker)delegate
                                                   {
                                                       lvi.SubItems[1].Text =
                                                           Formatter.Instance.BytesToKBMBGB((ulong)tallyInfo.TotalBytes);
                                                       lvi.SubItems[2].Text = tallyInfo.TotalFiles.ToString();
                                                   });
                        }
                        catch (Exception)
                        {
                            DBG.VERBOSE("AdvancedConfigurationCtrl::UpdateInfo - Couldn't update item - " +
                                        lvi.Text);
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

        private void mOkButton_Click(object sender, EventArgs e)
        {
            // The flag is set before Exit so the ExitClicked handler reads OkClicked as true.
            mOkClicked = true;
            Exit();
        }

        private void mRemoveExclusionButton2_Click(Object sender, EventArgs e)
        {
            // user click remove global fitler button
            if (OnRemoveRulesAction != null)
            {
                // This acts on selected rows. Rows in this list only ever carry a tally thread,
                // because AddToExcludedRules is the only way in.
                foreach (ListViewItem item in mExcludedFilesListView.SelectedItems)
                {
                    if (item.Tag is ProcessingRuleTallyThread)
                    {
                        ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)item.Tag;
                        ProcessingRules.ProcessingRuleRow prr = tallyThread.ProcessingRuleRow;

                        RemoveRuleActionEventArgs rrea = new
                            RemoveRuleActionEventArgs(RulesAction.Exclude, prr, tallyThread.ProcessingRuleCategory);
                        OnRemoveRulesAction(this, rrea);
                    }
                }
            }
			mRemoveExclusionButton.Enabled = false;
        }

        //main function to add a exclusion rule to included/excluded listview controls
        private void mAddExclusionButton_Click(object sender, EventArgs e)
        {
            // user clicks add exclusion rule button

            mFolderBrowserDialog.Description = resourcesFormStrings.GetString("SelectExcludeFolder.Text");
            // ShowDialog blocks until the picker closes. The description text comes from
            // FormStrings for the UI culture set in the constructor.
            DialogResult result = mFolderBrowserDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                // One folder is raised as an Exclude rule with an empty extra list, and this
                // control does not check whether it is already excluded.
                string selectedFolder = mFolderBrowserDialog.SelectedPath;

                if (OnAddPathRulesAction != null)
                {
                    AddPathRuleActionEventArgs dareae =
                        new AddPathRuleActionEventArgs(RulesAction.Exclude, selectedFolder, new string[] {});
                    OnAddPathRulesAction(this, dareae);
                }
            }
        }

        /// <summary>
        /// Text that is not an integer, or is negative, is reset to "1" and focus is returned to
        /// the box. Zero is accepted.
        /// </summary>
        private void mVersionCountTextBox_Leave(object sender, EventArgs e)
        {
            IsNumVersionsValid();
        }

        /// <summary>
        /// Convert.ToInt32 accepts surrounding white space and a sign. Empty or non-numeric text
        /// throws FormatException, and values beyond Int32 throw OverflowException. Example: " 3 "
        /// passes, while "-2", "" and "abc" all reset the box to 1.
        /// </summary>
        private bool IsNumVersionsValid()
        {
            bool ret = true;
            try
            {
                int tmp = Convert.ToInt32(mVersionCountTextBox.Text);
                if (tmp < 0)
                {
                    ret = false;
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            if (!ret)
            {
                // The message box is modal. After it closes, the text is reset and focus is pushed
                // back to the box.
                MsgBox.ShowMsg(this, FormStrings.InvalidVersionsWindowTitle_Text, FormStrings.InvalidVersions_Text,
                               MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                mVersionCountTextBox.Text = "1";
                mVersionCountTextBox.SelectAll();
                mVersionCountTextBox.Focus();
            }

            // The Leave handler ignores this result, so the reset to 1 is the only effect there.
            return ret;
        }

        private void mNumVersionsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Enabled follows Checked only. The text keeps its value while disabled, and
            // VersionCount still returns it.
            if (mNumVersionsCheckBox.Checked)
            {
                // checked
                mVersionCountTextBox.Enabled = true;
            }
            else
            {
                mVersionCountTextBox.Enabled = false;
            }
        }

        /// <summary>
        /// The Enabled check keeps the password dialog from opening while the box is disabled,
        /// which happens when no backup is being created.
        /// </summary>
        private void mEncryptBackup_CheckedChanged(object sender, EventArgs e)
        {
            if (mEncryptBackup.Enabled)
            {
                if (mEncryptBackup.Checked)
                {
                    SetPasswordDialog dlg = new SetPasswordDialog();
                    DialogResult result = dlg.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // The dialog's text is stored as given, with no length check here.
                        mPassword = dlg.Password.Text;
                    }
                    else
                    {
                        // Cancelling the dialog unchecks the box. That raises this handler again,
                        // and the else branch clears the password.
                        mEncryptBackup.Checked = false;
                    }
                }
                else
                {
                    // Unchecking always clears any stored password.
                    mPassword = String.Empty;
                }
            }
        }

        /// <summary>
        /// Passes back the flags and provider given to the constructor unchanged; OkClicked tells
        /// OK and Cancel apart.
        /// </summary>
        private void Exit()
        {
            if (ExitClicked != null)
            {
                ExitClicked(mSaveSettings, mCreateBackup, mProviderId);
            }
        }

        // for branding
        private void DoBranding()
        {
            Branding b = Branding.Instance;
            b.SetFont(this);

            //change the availablespace color
            Color c = b.GetColor(Branding.ColorType.ProgressBar);
            // Color.Empty means branding supplies no progress-bar colour, so the designer's
            // LightBlue stays.
            if (c != Color.Empty)
            {
                mAvailableSpaceProgressBar.ProgressBarColorValue = c;
            }

            // The remove-selected-files button gets no style call here and keeps its designer
            // images.
            mAddExclusionButton.SetButtonStyle(CustomButton.ButtonStyle.SecondaryButton);
            mAddBackupFilesButton.SetButtonStyle(CustomButton.ButtonStyle.SecondaryButton);
            mAddExclusionButton.SetButtonStyle(CustomButton.ButtonStyle.SecondaryButton);
            mRemoveExclusionButton.SetButtonStyle(CustomButton.ButtonStyle.SecondaryButton);
            mCancelButton.SetButtonStyle(CustomButton.ButtonStyle.SecondaryButton);
            mOkButton.SetButtonStyle(CustomButton.ButtonStyle.PrimaryButton);

			// mEncryptNote.Text is used as a format string. Because DoBranding runs twice, the
			// second call formats text that has already been filled in.
			mEncryptNote.Text = String.Format(mEncryptNote.Text, b.GetName(Branding.NameType.CompanyOemName));

			Branding.Instance.SetAppLogo(mLogoPictureBox, Branding.ImageType.AppImagePNG);
        }

        // for available space
        private void mUpdateTimer_Tick(object sender, EventArgs e)
        {
            // The tick runs every 1000 ms on the UI thread, so reading the list needs no
            // marshalling. Tag rows are not counted, so tag tallies never add to the required
            // space.
            ulong requiredSpace = 0;
            foreach (ListViewItem item in mIncludedFilesListView.Items)
            {
                if (item.Tag is ProcessingRuleTallyThread)
                {
                    ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread)item.Tag;
                    // TotalBytes is cast to ulong; a negative value would wrap to a very large
                    // number.
                    requiredSpace += (ulong)tallyThread.TallyThread.TallyInfo.TotalBytes;
                }
            }

            // The assignment is skipped when the total is unchanged, so an idle list causes no
            // Value write on each tick.
            if (mAvailableSpaceProgressBar.Value != requiredSpace)
            {
                mAvailableSpaceProgressBar.Value = requiredSpace;
            }
        }

		/// <summary>
		/// Mirrors the SelectedIndexChanged handler and uses the selection, not the checked items,
		/// to decide whether Remove is enabled.
		/// </summary>
		private void mIncludedFilesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (mIncludedFilesListView.SelectedItems.Count > 0 && !mRemoveSelectedFilesButton.Enabled)
			{
				mRemoveSelectedFilesButton.Enabled = true;
			}
			else if (mIncludedFilesListView.SelectedItems.Count <= 0 && mRemoveSelectedFilesButton.Enabled)
			{
				mRemoveSelectedFilesButton.Enabled = false;
			}
		}

		/// <summary>
		/// Unlike the included list, this handler uses checked items, while the remove click acts
		/// on selected items.
		/// </summary>
		private void mExcludedFilesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (mExcludedFilesListView.CheckedItems.Count > 0 && !mRemoveExclusionButton.Enabled)
			{
				mRemoveExclusionButton.Enabled = true;
			}
			else if (mExcludedFilesListView.CheckedItems.Count <= 0 && mRemoveExclusionButton.Enabled)
			{
				mRemoveExclusionButton.Enabled = false;
			}
		}

		
        /// <summary>
        /// Tallies must be cancelled before the list and its rows are torn down, so that worker
        /// threads stop posting progress to a dead control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //we have to cancel any active tally threads before hiding the form
            CancelTallies();

            // components owns the update timer, which was created with this container, so
            // disposing it stops the one-second ticks.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent
        /// <summary>
        /// This is the designer layout. It creates every control, applies resources for the UI
        /// culture already set, and wires the event handlers. The timer starts enabled, so ticks
        /// begin once messages are pumped, even before the panel is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedConfigurationCtrl));
            this.mLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mEncryptNote = new System.Windows.Forms.Label();
            this.mNumVersionsCheckBox = new System.Windows.Forms.CheckBox();
            this.mVersionCountTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.mEncryptBackup = new System.Windows.Forms.CheckBox();
            this.mFolderBrowserDialog = new FolderBrowserDialog();
            this.mUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.gradientPanel1 = new GradientPanel();
            this.mOptionalLabel = new System.Windows.Forms.Label();
            this.mGradientPanel = new GradientPanel();
			this.mRemoveSelectedFilesButton = new CustomButton();
            this.mExcludedFilesListView = new ListViewNF();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.mIncludedFilesListView = new ListViewNF();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.mAddBackupFilesButton = new CustomButton();
            this.mSpacePanel = new System.Windows.Forms.Panel();
            this.mRequiredSpaceLabel = new System.Windows.Forms.Label();
            this.mAvailableSpaceLabel = new System.Windows.Forms.Label();
			this.mAddExclusionButton = new CustomButton();
			this.mRemoveExclusionButton = new CustomButton();
			this.mOkButton = new CustomButton();
			this.mCancelButton = new CustomButton();
            this.mAvailableSpaceProgressBar = new AvailableSpaceProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.gradientPanel1.SuspendLayout();
            this.mGradientPanel.SuspendLayout();
            this.mSpacePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mLogoPictureBox
            // 
            this.mLogoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.mLogoPictureBox.Image = global::Gartelix.Client.UI.FormStrings.onlineplus_logo140x58;
            resources.ApplyResources(this.mLogoPictureBox, "mLogoPictureBox");
            this.mLogoPictureBox.Name = "mLogoPictureBox";
            this.mLogoPictureBox.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.gradientPanel1);
            this.panel1.Controls.Add(this.mEncryptNote);
            this.panel1.Controls.Add(this.mNumVersionsCheckBox);
            this.panel1.Controls.Add(this.mVersionCountTextBox);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.mEncryptBackup);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // mEncryptNote
            // 
            resources.ApplyResources(this.mEncryptNote, "mEncryptNote");
            this.mEncryptNote.ForeColor = System.Drawing.Color.DarkGray;
            this.mEncryptNote.Name = "mEncryptNote";
            // 
            // mNumVersionsCheckBox
            // 
            resources.ApplyResources(this.mNumVersionsCheckBox, "mNumVersionsCheckBox");
            this.mNumVersionsCheckBox.Name = "mNumVersionsCheckBox";
            this.mNumVersionsCheckBox.CheckedChanged += new System.EventHandler(this.mNumVersionsCheckBox_CheckedChanged);
            // 
            // mVersionCountTextBox
            // 
            resources.ApplyResources(this.mVersionCountTextBox, "mVersionCountTextBox");
            this.mVersionCountTextBox.Name = "mVersionCountTextBox";
            this.mVersionCountTextBox.Leave += new System.EventHandler(this.mVersionCountTextBox_Leave);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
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
            // gradientPanel1
            // 
            this.gradientPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gradientPanel1.Color1 = System.Drawing.Color.White;
            this.gradientPanel1.Color2 = System.Drawing.Color.FromArgb(240, 240, 240);
            this.gradientPanel1.Controls.Add(this.mOptionalLabel);
            this.gradientPanel1.GradientDir = GradientPanel.GRADIENTDIR.GRADIENT_TOP_DOWN;
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.Name = "gradientPanel1";
            // 
            // mOptionalLabel
            // 
            this.mOptionalLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mOptionalLabel, "mOptionalLabel");
            this.mOptionalLabel.Name = "mOptionalLabel";
            // 
            // mGradientPanel
            // 
            this.mGradientPanel.Color1 = System.Drawing.Color.White;
            this.mGradientPanel.Color2 = System.Drawing.Color.FromArgb(230, 230, 230);
            this.mGradientPanel.Controls.Add(this.mIncludedFilesListView);
            this.mGradientPanel.Controls.Add(this.mRemoveSelectedFilesButton);
            this.mGradientPanel.Controls.Add(this.mExcludedFilesListView);
            this.mGradientPanel.Controls.Add(this.mSpacePanel);
            this.mGradientPanel.Controls.Add(this.mAddBackupFilesButton);
            this.mGradientPanel.Controls.Add(this.mAddExclusionButton);
            this.mGradientPanel.Controls.Add(this.mRemoveExclusionButton);
            this.mGradientPanel.Controls.Add(this.mOkButton);
            this.mGradientPanel.Controls.Add(this.mCancelButton);
            resources.ApplyResources(this.mGradientPanel, "mGradientPanel");
            this.mGradientPanel.GradientDir = GradientPanel.GRADIENTDIR.GRADIENT_TOP_DOWN;
            this.mGradientPanel.Name = "mGradientPanel";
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
            // mExcludedFilesListView
            // 
            this.mExcludedFilesListView.AllowDrop = true;
            this.mExcludedFilesListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mExcludedFilesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            resources.ApplyResources(this.mExcludedFilesListView, "mExcludedFilesListView");
            this.mExcludedFilesListView.FullRowSelect = true;
            this.mExcludedFilesListView.GridLines = true;
            this.mExcludedFilesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mExcludedFilesListView.Name = "mExcludedFilesListView";
            this.mExcludedFilesListView.UseCompatibleStateImageBehavior = false;
            this.mExcludedFilesListView.View = System.Windows.Forms.View.Details;
			this.mExcludedFilesListView.SelectedIndexChanged += new System.EventHandler(this.mExcludedFilesListView_SelectedIndexChanged);
            this.mExcludedFilesListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.mExcludedFilesListView_DragDrop);
            this.mExcludedFilesListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.mExcludedFilesListView_DragEnter);
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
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
            // mAddBackupFilesButton
            // 
			this.mAddBackupFilesButton.BackColor = System.Drawing.Color.Transparent;
			this.mAddBackupFilesButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mAddBackupFilesButton.ClickImage")));
			this.mAddBackupFilesButton.CornerRadius = 0;
			this.mAddBackupFilesButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mAddBackupFilesButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mAddBackupFilesButton.DisableImage")));
            resources.ApplyResources(this.mAddBackupFilesButton, "mAddBackupFilesButton");
			this.mAddBackupFilesButton.ForeColor = System.Drawing.Color.Black;
			this.mAddBackupFilesButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mAddBackupFilesButton.HoverImage")));
            this.mAddBackupFilesButton.Name = "mAddBackupFilesButton";
			this.mAddBackupFilesButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mAddBackupFilesButton.NormalImage")));
			this.mAddBackupFilesButton.ShieldIcon = false;
            this.mAddBackupFilesButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // mSpacePanel
            // 
            this.mSpacePanel.BackColor = System.Drawing.Color.Transparent;
            this.mSpacePanel.Controls.Add(this.mRequiredSpaceLabel);
            this.mSpacePanel.Controls.Add(this.mAvailableSpaceProgressBar);
            this.mSpacePanel.Controls.Add(this.mAvailableSpaceLabel);
            resources.ApplyResources(this.mSpacePanel, "mSpacePanel");
            this.mSpacePanel.Name = "mSpacePanel";
            // 
            // mRequiredSpaceLabel
            // 
            this.mRequiredSpaceLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mRequiredSpaceLabel, "mRequiredSpaceLabel");
            this.mRequiredSpaceLabel.Name = "mRequiredSpaceLabel";
            // 
            // mAvailableSpaceLabel
            // 
            this.mAvailableSpaceLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mAvailableSpaceLabel, "mAvailableSpaceLabel");
            this.mAvailableSpaceLabel.Name = "mAvailableSpaceLabel";
            // 
            // mAddExclusionButton
            // 
			this.mAddExclusionButton.BackColor = System.Drawing.Color.Transparent;
			this.mAddExclusionButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mAddExclusionButton.ClickImage")));
			this.mAddExclusionButton.CornerRadius = 0;
			this.mAddExclusionButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mAddExclusionButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mAddExclusionButton.DisableImage")));
            resources.ApplyResources(this.mAddExclusionButton, "mAddExclusionButton");
			this.mAddExclusionButton.ForeColor = System.Drawing.Color.Black;
			this.mAddExclusionButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mAddExclusionButton.HoverImage")));
            this.mAddExclusionButton.Name = "mAddExclusionButton";
			this.mAddExclusionButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mAddExclusionButton.NormalImage")));
			this.mAddExclusionButton.ShieldIcon = false;
            this.mAddExclusionButton.Click += new System.EventHandler(this.mAddExclusionButton_Click);
            // 
            // mRemoveExclusionButton
            // 
			this.mRemoveExclusionButton.BackColor = System.Drawing.Color.Transparent;
			this.mRemoveExclusionButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRemoveExclusionButton.ClickImage")));
			this.mRemoveExclusionButton.CornerRadius = 0;
			this.mRemoveExclusionButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mRemoveExclusionButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRemoveExclusionButton.DisableImage")));
            resources.ApplyResources(this.mRemoveExclusionButton, "mRemoveExclusionButton");
			this.mRemoveExclusionButton.ForeColor = System.Drawing.Color.Black;
			this.mRemoveExclusionButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRemoveExclusionButton.HoverImage")));
            this.mRemoveExclusionButton.Name = "mRemoveExclusionButton";
			this.mRemoveExclusionButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRemoveExclusionButton.NormalImage")));
			this.mRemoveExclusionButton.ShieldIcon = false;
            this.mRemoveExclusionButton.Click += new System.EventHandler(this.mRemoveExclusionButton2_Click);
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
            // mAvailableSpaceProgressBar
            // 
            this.mAvailableSpaceProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.mAvailableSpaceProgressBar.DrawBorders = true;
            this.mAvailableSpaceProgressBar.DrawOutline = false;
            resources.ApplyResources(this.mAvailableSpaceProgressBar, "mAvailableSpaceProgressBar");
            this.mAvailableSpaceProgressBar.Maximum = ((ulong)(0ul));
            this.mAvailableSpaceProgressBar.Minimum = ((ulong)(0ul));
            this.mAvailableSpaceProgressBar.Name = "mAvailableSpaceProgressBar";
            this.mAvailableSpaceProgressBar.ProgressBarColorUsed = System.Drawing.Color.Blue;
            this.mAvailableSpaceProgressBar.ProgressBarColorValue = System.Drawing.Color.LightBlue;
            this.mAvailableSpaceProgressBar.ProgressBarColorValueError = System.Drawing.Color.Red;
            this.mAvailableSpaceProgressBar.Used = ((ulong)(0ul));
            this.mAvailableSpaceProgressBar.Value = ((ulong)(0ul));
            // 
            // AdvancedConfigurationCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mLogoPictureBox);
            this.Controls.Add(this.mGradientPanel);
            this.Name = "AdvancedConfigurationCtrl";
            this.Load += new System.EventHandler(this.AdvancedConfigurationCtrl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mLogoPictureBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gradientPanel1.ResumeLayout(false);
            this.mGradientPanel.ResumeLayout(false);
            this.mSpacePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void AdvancedConfigurationCtrl_Load(object sender, EventArgs e)
        {
			// Branding runs again here, after construction, once the control loads.
			DoBranding();
        }

        #endregion

        #region Variable declarations

        /// <summary>
        /// The culture is kept only for the constructor's assignment to the thread.
        /// </summary>
        private CultureInfo ci;

        /// <summary>
        /// This looks up FormStrings entries by name for the current UI culture and is used for the
        /// exclusion folder dialog's description.
        /// </summary>
        private readonly System.Resources.ResourceManager resourcesFormStrings
            = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings",
                                                   System.Reflection.Assembly.GetExecutingAssembly());

        private Guid mProviderId = Guid.Empty;

        /// <summary>
        /// Maps an included path rule's id to its list row. A null value means the rule is not
        /// shown; entries are nulled, never deleted.
        /// </summary>
        private Hashtable mConfigTallyItems = new Hashtable();
        /// <summary>
        /// Maps the first path of a Folder rule to its row, kept in step with mConfigTallyItems by
        /// the add and remove methods.
        /// </summary>
        private Hashtable mConfigTallyFolderItems = new Hashtable();
        /// <summary>
        /// Maps a tag string to its single row, which is shared by every folder reporting for that
        /// tag.
        /// </summary>
        private Hashtable mConfigTallyTagItems = new Hashtable();

        /// <summary>
        /// Maps an excluded rule's id to its row, with the same rule that null means absent.
        /// </summary>
        private Hashtable mConfigExcludedItems = new Hashtable();

        private bool mSaveSettings;
        private bool mCreateBackup;
        private string mPassword = string.Empty;

        /// <summary>
        /// This is optional. When null, every included rule gets a path-based icon instead of a
        /// default-rule icon.
        /// </summary>
        public IsDefaultRuleDelegate IsDefaultRuleHandler;

        /// <summary>
        /// This is passed as is to the add-rule display event; nothing else in this control reads
        /// or changes it.
        /// </summary>
        public ProcessingRules ProcessingRules;

        // UI variables
        private bool mOkClicked;
        private IContainer components;
        private ListViewNF mIncludedFilesListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private PictureBox mLogoPictureBox;
        private ListViewNF mExcludedFilesListView;
        private ColumnHeader columnHeader4;
        private Panel panel1;
        private CustomButton mAddBackupFilesButton;
        private CustomButton mRemoveSelectedFilesButton;
        private CheckBox mEncryptBackup;
        private CheckBox mNumVersionsCheckBox;
        private TextBox mVersionCountTextBox;
        private Label label2;
        private Label label4;
        private Label mEncryptNote;
        private GradientPanel mGradientPanel;
        private GradientPanel gradientPanel1;
        private Label mOptionalLabel;
        private CustomButton mOkButton;
        private CustomButton mCancelButton;
        private CustomButton mRemoveExclusionButton;
        private CustomButton mAddExclusionButton;
        private FolderBrowserDialog mFolderBrowserDialog;
        private Label mAvailableSpaceLabel;
        private Label mRequiredSpaceLabel;
        /// <summary>
        /// The constructor sets its range and the timer sets its Value.
        /// </summary>
        private AvailableSpaceProgressBar mAvailableSpaceProgressBar;
        private Timer mUpdateTimer;
        private Panel mSpacePanel;
        #endregion
    }
}
