/*
 * Shows the tags that a background scan finds in a set of folders as checkable items, and previews
 * thumbnails of the files carrying the checked tags. Folder changes feed TagScanThread and
 * per-folder file counts, while each ScannedForTag callback bumps the counts and marshals its tags
 * to the UI thread through mAddTagDelegate. Checking a tag changes the per-file reference counts
 * in mThumbnailHT, which decide which thumbnails are shown, up to MAX_COUNT. The counters are
 * shared with the scan thread under a lock on mScannedFilesCount. Removing a folder rebuilds the
 * whole tag list and preview from TaggingDB.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Collections.Generic;

using Tanagra.Utility;
using Tanagra.DataClad.UI;
using Gartelix.Client.UI;

namespace Gartelix.Client.UI.Configuration
{
    public partial class SmartTagCtrl : UserControl
    {
        #region PRIVATES
        /// <summary>
        /// Used only to look up the "hide advanced options" caption for the toggle button.
        /// </summary>
        private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        CultureInfo ci;
        ProcessingRules mProcessingRules = null;

        private string mAdvancedOptionButtonOriginalText = string.Empty;
        /// <summary>
        /// Folder path to the number of files already reported scanned in that folder; this object
        /// also serves as the lock for all scan counters.
        /// </summary>
        Hashtable mScannedFilesCount = new Hashtable();
        /// <summary>
        /// Folder path to the file count that GetTotalFiles found there, so that removing a folder
        /// can subtract exactly what adding it contributed.
        /// </summary>
        Hashtable mFilesToScanCount = new Hashtable();
        private int mTotalFilesToScanCount = 0;
        private int mTotalFilesScannedCount = 0;
        /// <summary>
        /// Caps the number of thumbnails shown at once; files beyond this are still counted in
        /// mThumbnailHT and reported in the group box caption.
        /// </summary>
        private readonly int MAX_COUNT = 25;
        /// <summary>
        /// File names whose thumbnails are currently in the flow panel, kept in step by AddImage
        /// and RemoveImage.
        /// </summary>
        ArrayList mThumbnailDisplay = new ArrayList();
        /// <summary>
        /// Lower-cased, trimmed tag text to state: 1 = listed and unchecked, 2 = listed and
        /// checked, -1 = was checked before a rebuild and not yet re-listed; no entry means not
        /// listed.
        /// </summary>
        Hashtable mTagHt = new Hashtable();
        /// <summary>
        /// File name to the number of checked tags that reference it; 0 marks a file that is known
        /// but not shown, or that is missing from disk.
        /// </summary>
        Hashtable mThumbnailHT = new Hashtable();
        /// <summary>
        /// Starts empty, so InitSmartTags falls back to TaggingHelper.GetDefaultFolders.
        /// </summary>
        string[] mFoldersToScan = new string[] {};
        TagScanThread mTagScanThread = null;
        /// <summary>
        /// Created once in the constructor so that tags from the scan thread can be posted to the
        /// UI thread with BeginInvoke.
        /// </summary>
        AddTagDelegate mAddTagDelegate = null;
        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Write-only; the value is only stored.
        /// </summary>
        public ProcessingRules Rules
        {
            set { mProcessingRules = value; }
        }

        /// <summary>
        /// Pairs every checked tag with every folder in the folder list, and returns an empty array
        /// when either list is empty.
        /// </summary>
        public TagItem[] CheckedIncludeSmartTag
        {
            get
            {
                ArrayList tagArr = new ArrayList();
                if (mSelectedTagFolderListView.Items.Count > 0 && mTagsListView.CheckedItems.Count > 0)
                {
                    // One folders array is built and the same instance is passed to every TagItem.
                    string[] folders = new string[mSelectedTagFolderListView.Items.Count];
                    for (int i = 0; i < folders.Length; i++)
                    {
                        folders[i] = mSelectedTagFolderListView.Items[i].Text;
                    }

                    foreach (ListViewItem item in mTagsListView.CheckedItems)
                    {
                        TagItem tag = new TagItem(item.Text, folders);
                        tagArr.Add(tag);
                    }
                }

                // The typed ToArray yields a TagItem[] rather than object[], which the cast
                // requires.
                return (TagItem[])tagArr.ToArray(typeof(TagItem)); ;
            }
        }
        #endregion

        private delegate void AddTagDelegate(string tag);

        /// <summary>
        /// Sets the UI culture before InitializeComponent, because
        /// ComponentResourceManager.ApplyResources reads the current UI culture to pick localized
        /// text and layout.
        /// </summary>
        public SmartTagCtrl()
        {
            try
            {
                ci = new CultureInfo(Branding.Instance.Language, false);
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch
            { }

            InitializeComponent();
            try
            {
                DoBranding();
            }
            catch
            {
            }


            // Captured after branding so that collapsing the advanced panel can restore the
            // button's original caption.
            mAdvancedOptionButtonOriginalText = mAdvancedOptionsButton.Text;
            mAddTagDelegate = new AddTagDelegate(AddTagToTagList);
        }

        private void DoBranding()
        {
            Branding branding = Branding.Instance;

            branding.SetFont(this);

            mAddButton.SetButtonStyle(CustomButton.ButtonStyle.FOLDER_BROWSE);
            mRemoveButton.SetButtonStyle(CustomButton.ButtonStyle.FOLDER_BROWSE);
            mAdvancedOptionsButton.SetButtonStyle(CustomButton.ButtonStyle.FOLDER_BROWSE);
        }

        /// <summary>
        /// Loading the control starts the first scan.
        /// </summary>
        private void SmartTagCtrl_Load(object sender, EventArgs e)
        {
            InitSmartTags();
        }

        /// <summary>
        /// Only the first call builds the scan thread and seeds the folder list and counters; later
        /// calls only refresh the scanning label, so repeated Load events do not add folders twice.
        /// </summary>
        public void InitSmartTags()
        {
            if (mTagScanThread == null)
            {
                mTagScanThread = new TagScanThread();
                mTotalFilesToScanCount = 0;


                //get folders to be scanned for tags
                if (mFoldersToScan.Length == 0)
                {
                    mFoldersToScan = TaggingHelper.GetDefaultFolders();
                }

                foreach (string folder in mFoldersToScan)
                {
                    // The key always ends in a backslash so that the add button's ContainsKey
                    // check finds it, while the displayed text stays exactly as given; the removal
                    // code later reads that text back as the counter key.
                    mSelectedTagFolderListView.Items.Add(folder.EndsWith("\\") ? folder : folder + "\\", folder, 0);
                    mScannedFilesCount[folder] = 0;
                    mTagScanThread.AddFolderToScan(folder);
                    // Counts files recursively on the calling thread, so a large default folder
                    // delays the first display.
                    int count = GetTotalFiles(folder);
                    mFilesToScanCount[folder] = count;
                    mTotalFilesToScanCount += count;
                }

                // The handler is attached before Start so that the first scan results reach
                // ScannedForTag.
                mTagScanThread.OnScannedForTagEvent += new ScannedForTagAction(ScannedForTag);

                mTagScanThread.Start();
            }

            // With no files to scan, the scanning panel stays as the designer left it.
            if(mTotalFilesToScanCount > 0)
            {
                mScanningForTagsLabel.Text = String.Format(FormStrings.CollectingTags_Text, 
                                            mTotalFilesScannedCount, 
                                            mTotalFilesToScanCount);
                mScanningPanel.Visible = true;
            }
        }

        /// <summary>
        /// Seeds the folder's scanned count at 0 before the scan thread can report on it, then adds
        /// its file total to the overall count. For example, with 100 files already queued, adding
        /// a 40-file folder makes the label read n of 140.
        /// </summary>
        private void AddFolderToTagScanThread(string folder)
        {
            lock (mScannedFilesCount)
            {
                mScannedFilesCount[folder] = 0;
            }
            mTagScanThread.AddFolderToScan(folder);

            // The recursive count runs outside the lock so that scan callbacks are not blocked
            // while the folder tree is walked.
            int count = GetTotalFiles(folder);
            lock (mScannedFilesCount)
            {
                mFilesToScanCount[folder] = count;
                mTotalFilesToScanCount += count;
            }

            if (mTotalFilesToScanCount > 0 && mTotalFilesScannedCount < mTotalFilesToScanCount)
            {
                if (this.InvokeRequired)
                {
                    try
                    {
                        this.BeginInvoke(new MethodInvoker(UpdateScanningForTagsLabel));
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("SmartTagCtrl::AddfolderToTagScanThread - Couldn't update scanning for tags label");
                    }
                }
                else
                {
                    UpdateScanningForTagsLabel();
                }
            }

            //if tag scanning thread has stopped, start it again
            if (mTagScanThread != null && !mTagScanThread.IsRunning)
            {
                mTagScanThread.Start();
            }
        }

        /// <summary>
        /// Raised once per scanned file, most likely on the scan thread, so every UI change goes
        /// through BeginInvoke when InvokeRequired is true. For example, with totals of 150, the
        /// 150th call finds stillScanning false and hides the panel.
        /// </summary>
        private void ScannedForTag(object sender, ScannedForTagActionEventArgs args)
        {
            bool stillScanning;
            lock (mScannedFilesCount)
            {
                // Relies on args.InitFolder already being a key seeded to 0 when the folder was
                // added; unboxing a missing entry would throw.
                mScannedFilesCount[args.InitFolder] = (int)mScannedFilesCount[args.InitFolder] + 1;
                mTotalFilesScannedCount++;
                // Taken inside the lock so that the show or hide decision matches the counts just
                // written.
                stillScanning = mTotalFilesScannedCount < mTotalFilesToScanCount;
            }

            if (args.TagList.Length > 0)
            {
                foreach (string tag in args.TagList)
                {
                    if (this.InvokeRequired)
                    {
                        try
                        {
                            // Posts each tag separately; AddTagToTagList then drops tags that are
                            // already listed.
                            this.BeginInvoke(mAddTagDelegate, new object[] { tag });
                        }
                        catch (Exception)
                        {
                            DBG.VERBOSE("SmartTagCtrl::AddfolderToTagScanThread - Couldn't add tag - " + tag);
                        }
                    }
                    else
                    {
                        mAddTagDelegate(tag);
                    }
                }
            }

            if (stillScanning)
            {
                if (this.InvokeRequired)
                {
                    try
                    {
                        this.BeginInvoke(new MethodInvoker(UpdateScanningForTagsLabel));
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("SmartTagCtrl::ScannedForTag - Couldn't update scanning for tags label");
                    }
                }
                else
                {
                    UpdateScanningForTagsLabel();
                }
            }
            else
            {
                if (this.InvokeRequired)
                {
                    try
                    {
                        this.BeginInvoke(new MethodInvoker(HideScanningForTagsLabel));
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("SmartTagCtrl::ScannedForTag - Couldn't hide scanning for tags label");
                    }
                }
                else
                {
                    HideScanningForTagsLabel();
                }
            }
        }

        /// <summary>
        /// Returns silently when called off the UI thread, so thumbnails are added only from
        /// UI-thread callers. Each thumbnail is a 32x32 ImageViewer whose tooltip shows the full
        /// path.
        /// </summary>
        private void AddImage(string imageFilename)
        {
            if (this.InvokeRequired)
            {
                return;
            }

            if (mThumbnailFlowLayoutPanel.Controls.Count < MAX_COUNT)
            {
                ImageViewer iv = new ImageViewer();
                iv.LoadImage(imageFilename, 32, 32);
                iv.Width = 32;
                iv.Height = 32;
                mThumbnailToolTip.SetToolTip(iv, imageFilename);

                mThumbnailFlowLayoutPanel.Controls.Add(iv);
                mThumbnailDisplay.Add(imageFilename);
            }
        }

        /// <summary>
        /// Finds the thumbnail by ImageLocation and removes at most one match; every control in the
        /// panel is assumed to be an ImageViewer.
        /// </summary>
        private void RemoveImage(string imageFilename)
        {
            if (this.InvokeRequired)
            {
                return;
            }

            ImageViewer removeIv = null;
            foreach (ImageViewer iv in mThumbnailFlowLayoutPanel.Controls)
            {
                if (iv.ImageLocation != null && iv.ImageLocation.Equals(imageFilename))
                {
                    removeIv = iv;
                    break;
                }
            }

            if (removeIv != null)
            {
                mThumbnailFlowLayoutPanel.Controls.Remove(removeIv);
            }


            if (mThumbnailDisplay.Contains(imageFilename))
            {
                mThumbnailDisplay.Remove(imageFilename);
            }
        }

        /// <summary>
        /// Fills free slots up to MAX_COUNT from files whose count is exactly 1 and that are not
        /// already displayed, stopping as soon as the panel is full.
        /// </summary>
        private void RefillImages()
        {
            if (mThumbnailFlowLayoutPanel.Controls.Count < MAX_COUNT)
            {
                foreach (DictionaryEntry value in mThumbnailHT)
                {
                    if (((int)value.Value == 1) && !mThumbnailDisplay.Contains(value.Key))
                    {
                        AddImage((string)value.Key);
                        if (mThumbnailFlowLayoutPanel.Controls.Count >= MAX_COUNT)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the files tagged with any currently checked tag (state 2) in a single folder,
        /// shows existing files not yet counted, and marks missing ones 0 and removes them.
        /// </summary>
        private void UpdateThumbnailDisplay(string folder)
        {
            ArrayList folders = new ArrayList();
            folders.Add(folder);

            ArrayList taggedFiles = new ArrayList();
            ArrayList checkedItems = new ArrayList();

            foreach (DictionaryEntry value in mTagHt)
            {
                if ((int)value.Value == 2)
                {
                    checkedItems.Add(value.Key);
                }
            }

            taggedFiles.AddRange(TaggingDB.Instance.GetTaggedFiles(checkedItems, "Keywords", folders));

            foreach (string filename in taggedFiles)
            {
                if (File.Exists(filename))
                {
                    // Only files that are new or at 0 are set to 1, so files already counted for
                    // several tags keep their counts.
                    if (mThumbnailHT[filename] == null || ((int)mThumbnailHT[filename]) == 0)
                    {
                        mThumbnailHT[filename] = 1;
                        this.AddImage(filename);
                    }
                }
                else
                {
                    mThumbnailHT[filename] = 0;
                    this.RemoveImage(filename);
                }
            }

            RefillImages();
            UpdateThumbnailCount();
        }

        /// <summary>
        /// Adjusts reference counts for one tag's files. A file shared by two checked tags has a
        /// count of 2, and unchecking one tag drops it to 1 while its thumbnail stays; only the
        /// move from 0 to 1 adds the thumbnail and only a fall to 0 removes it.
        /// </summary>
        private void AddFilesToThumbnailsGroup(string tagValue, bool checkedItem, ArrayList folders)
        {
            string[] arr = TaggingDB.Instance.GetTaggedFiles(tagValue, "Keywords", folders);

            foreach (string filename in arr)
            {
                if (File.Exists(filename))
                {
                    if (mThumbnailHT[filename] != null)
                    {
                        if (checkedItem)
                        {
                            mThumbnailHT[filename] = (int)mThumbnailHT[filename] + 1;
                            if (((int)mThumbnailHT[filename]) == 1)
                            {
                                this.AddImage(filename);
                            }
                        }
                        else if (!checkedItem && ((int)mThumbnailHT[filename]) > 0)
                        {
                            mThumbnailHT[filename] = (int)mThumbnailHT[filename] - 1;
                            if (((int)mThumbnailHT[filename]) <= 0)
                            {
                                this.RemoveImage(filename);
                            }
                        }
                    }
                    else
                    {
                        // A file first met on an uncheck is recorded at 0 and not shown.
                        if (checkedItem)
                        {
                            mThumbnailHT[filename] = 1;
                            this.AddImage(filename);
                        }
                        else
                        {
                            mThumbnailHT[filename] = 0;
                        }
                    }
                }
                else
                {
                    mThumbnailHT[filename] = 0;
                    this.RemoveImage(filename);
                }
            }

            RefillImages();
        }


        /// <summary>
        /// Counts every file referenced by at least one checked tag, including those beyond the
        /// display cap. With 40 such files the caption is formatted with 25 and 40; with 25 or
        /// fewer the plain preview caption is used.
        /// </summary>
        private void UpdateThumbnailCount()
        {
            int thumbnailCount = 0;
            // Iterates over a clone of the table.
            Hashtable clonedThumbnailHT = (Hashtable)mThumbnailHT.Clone();
            foreach (DictionaryEntry value in clonedThumbnailHT)
            {
                if ((int)value.Value > 0)
                {
                    thumbnailCount++;
                }
            }

            if (thumbnailCount > MAX_COUNT)
            {
                mPreviewGroupBox.Text = String.Format(FormStrings.ThumbnailForNameTagFiles_Text, MAX_COUNT, thumbnailCount);
            }
            else
            {
                mPreviewGroupBox.Text = FormStrings.ThumbnailPreview_Text;
            }
        }

        /// <summary>
        /// Lets the user pick a folder, refuses one already listed, then lists it with a trailing
        /// backslash and queues it for scanning.
        /// </summary>
        private void mAddButton_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    FolderBrowserDialogEx.SetRootFolder(mFolderBrowserDialog, FolderBrowserDialogEx.CsIdl.DRIVES);
                }
                catch
                {
                    //ignore failure to set the root folder
                }

                DialogResult result = mFolderBrowserDialog.ShowDialog();
                string selectedFolder = mFolderBrowserDialog.SelectedPath;

                // Duplicate folders are refused by comparing the dialog path with the trailing
                // backslash that is added below.
                if (result == DialogResult.OK && !mSelectedTagFolderListView.Items.ContainsKey(selectedFolder.EndsWith("\\") ? selectedFolder : selectedFolder + "\\"))
                {
                    string folder = selectedFolder;
                    if (!folder.EndsWith("\\"))
                    {
                        folder += "\\";
                    }

                    // Key and text are both the backslash-terminated path, and that text is later
                    // the key into the scan counters for this folder.
                    mSelectedTagFolderListView.Items.Add(folder, folder, 0);
                    mSelectedTagFolderListView.Items[mSelectedTagFolderListView.Items.Count - 1].ToolTipText = folder;

                    AddFolderToTagScanThread(folder);
                    

                    if (this.InvokeRequired)
                    {
                        try
                        {
                            this.BeginInvoke(new MethodInvoker(UpdateScanningForTagsLabel));
                        }
                        catch (Exception)
                        {
                            DBG.VERBOSE("SmartTagCtrl::mAddButton_Click() - couldn't update scanning for tag label");
                        }
                    }
                    else
                    {
                        UpdateScanningForTagsLabel();
                    }
                }
            }
            catch (SEHException sehe)
            {
                DBG.ERROR("AddBackupRuleDlg::mAddFolderButton_Click - " + sehe.ToString()); 
                
                string linkText = FormStrings.Here_Text;
                string url = "http://support.microsoft.com/kb/941132";
                string brand = Branding.Instance.GetName(Branding.NameType.Short);

                string msg = string.Format(FormStrings.InstallHotFix_Text, brand, linkText);
                MsgBox dlg = new MsgBox(FormStrings.InstallHotFixTitle_Text, msg, linkText, url, MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK, MsgBox.MsgButtons.Help);
                dlg.ShowMsg(this);
            }
            catch (Exception ex)
            {
                DBG.ERROR("### AddBackupRuleDlg::mAddFolderButton_Click() - " + ex.ToString());
            }

            

        }

        /// <summary>
        /// Toggles the advanced panel and swaps the button caption between the localized hide text
        /// and the caption saved in the constructor.
        /// </summary>
        private void mAdvancedOptionsButton_Click(object sender, EventArgs e)
        {
            mAdvancedOptionsPanel.Visible = !mAdvancedOptionsPanel.Visible;

            if (mAdvancedOptionsPanel.Visible)
            {
                mAdvancedOptionsButton.Text = this.resourcesFormStrings.GetString("HideAdvancedOptions.Text");
            }
            else
            {
                mAdvancedOptionsButton.Text = mAdvancedOptionButtonOriginalText;
            }
        }

        /// <summary>
        /// Removes each selected folder from the list and the scan thread and subtracts its
        /// contributions from both totals. For example, with totals of 150, removing a 50-file
        /// folder of which 20 files were scanned leaves n-20 of 100.
        /// </summary>
        private void mRemoveButton_Click(object sender, EventArgs e)
        {
            if (mSelectedTagFolderListView.SelectedItems.Count > 0)
            {
                foreach (ListViewItem selected in mSelectedTagFolderListView.SelectedItems)
                {
                    mSelectedTagFolderListView.Items.Remove(selected);
                    mTagScanThread.RemoveFolder(selected.Text);

                    lock (mScannedFilesCount)
                    {
                        if (mScannedFilesCount[selected.Text] != null)
                        {
                            this.mTotalFilesScannedCount -= (int)mScannedFilesCount[selected.Text];
                        }

                        if (mFilesToScanCount[selected.Text] != null)
                        {
                            this.mTotalFilesToScanCount -= (int)mFilesToScanCount[selected.Text];
                        }
                    }
                }

                if (this.InvokeRequired)
                {
                    try
                    {
                        this.BeginInvoke(new MethodInvoker(RepopulateTagList));
                    }
                    catch (Exception)
                    {
                        DBG.VERBOSE("SmartTagCtrl::mRemoveButton_Click() - couldn't repopulate tags");
                    }
                }
                else
                {
                    RepopulateTagList();
                }
                

                // Once the remaining work is finished, or nothing is left, the scanning panel is
                // hidden.
                if (this.mTotalFilesScannedCount < this.mTotalFilesToScanCount)
                {
                    if (this.InvokeRequired)
                    {
                        try
                        {
                            this.BeginInvoke(new MethodInvoker(UpdateScanningForTagsLabel));
                        }
                        catch (Exception)
                        {
                            DBG.VERBOSE("SmartTagCtrl::mRemoveButton_Click() - couldn't update scanning for tag label");
                        }
                    }
                    else
                    {
                        UpdateScanningForTagsLabel();
                    }
                }
                else
                {
                    if (this.InvokeRequired)
                    {
                        try
                        {
                            this.BeginInvoke(new MethodInvoker(HideScanningForTagsLabel));
                        }
                        catch (Exception)
                        {
                            DBG.VERBOSE("SmartTagCtrl::mRemoveButton_Click() - couldn't hide scanning for tag label");
                        }
                    }
                    else
                    {
                        HideScanningForTagsLabel();
                    }
                }
            }
        }

        /// <summary>
        /// ItemCheck fires before the item's Checked state changes, so e.NewValue is used and
        /// CheckedItems does not yet reflect this click.
        /// </summary>
        private void mTagsListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListViewItem item = mTagsListView.Items[e.Index];

            if (item != null)
            {
                // Only real transitions update the tag state; a no-op event still recounts the
                // thumbnails below with its NewValue.
                if (e.NewValue == CheckState.Checked && e.NewValue != e.CurrentValue)
                {
                    this.mTagHt[item.Text.ToLower().Trim()] = 2;
                }
                else if (e.NewValue == CheckState.Unchecked && e.NewValue != e.CurrentValue)
                {
                    this.mTagHt[item.Text.ToLower().Trim()] = 1;
                }

                ArrayList folders = new ArrayList();

                foreach (ListViewItem path in mSelectedTagFolderListView.Items)
                {
                    folders.Add(path.Text);
                }

                // Applies the tag change across every listed folder; the folder texts here are the
                // same strings used as scan-counter keys.
                AddFilesToThumbnailsGroup(item.Text, e.NewValue == CheckState.Checked, folders);
                UpdateThumbnailCount();
            }
        }

        /// <summary>
        /// Counts files recursively and treats every entry that is not a directory as a file. A
        /// folder that cannot be listed adds 0; a subfolder that fails is caught in its own call,
        /// so its siblings are still counted.
        /// </summary>
        private int GetTotalFiles(string folder)
        {
            int totalFiles = 0;
            try
            {
                string[] arr = Directory.GetFileSystemEntries(folder);

                foreach (string item in arr)
                {
                    if (Directory.Exists(item))
                    {
                        totalFiles += GetTotalFiles(item);
                    }
                    else
                    {
                        totalFiles++;
                    }
                }
            }
            catch (UnauthorizedAccessException ue)
            {
                DBG.VERBOSE("AddBackupRuleDlg::GetTotalFiles() - " + ue.ToString());
            }
            catch (Exception ex)
            {
                DBG.ERROR("### AddBackupRuleDlg::GetTotalFiles() - Couldn't get total files for " + folder + " " + ex.ToString());
            }

            return totalFiles;
        }

        /// <summary>
        /// Adds a tag only when it is not listed or is marked -1, so repeated reports of the same
        /// tag in any case or spacing create one item. A -1 tag is re-added checked and set to 2; a
        /// new tag is added unchecked and set to 1.
        /// </summary>
        private void AddTagToTagList(string tag)
        {
            if (mTagHt[tag.ToLower().Trim()] == null || (int)mTagHt[tag.ToLower().Trim()] < 0)
            {
                // 25 is an image index into the list view's images.
                ListViewItem item = new ListViewItem(tag, 25);

                if (mTagHt[tag.ToLower().Trim()] != null && ((int)mTagHt[tag.ToLower().Trim()] == -1))
                {
                    mTagHt[tag.ToLower().Trim()] = 2;
                    item.Checked = true;
                }
                else
                {
                    mTagHt[tag.ToLower().Trim()] = 1;
                }

                mTagsListView.Items.Add(item);
            }
        }

        /// <summary>
        /// This occurs when a folder is removed
        /// </summary>
        private void RepopulateTagList()
        {
            // Checked tags are remembered as -1 before the table is cleared, so when the remaining
            // folders report them again AddTagToTagList restores them as checked.
            mTagHt.Clear();
            foreach (ListViewItem item in mTagsListView.CheckedItems)
            {
                mTagHt[item.Text.ToLower().Trim()] = -1;
            }

            mTagsListView.Items.Clear();
            // All thumbnail state is reset together: controls, reference counts, the displayed
            // list and the caption.
            mThumbnailFlowLayoutPanel.Controls.Clear();
            mThumbnailHT.Clear();
            mThumbnailDisplay.Clear();
            mPreviewGroupBox.Text = FormStrings.ThumbnailPreview_Text;

            foreach (ListViewItem item in mSelectedTagFolderListView.Items)
            {
                GetTagsFromDatabase(item.Text);
            }
        }

        /// <summary>
        /// Reads one folder's stored tags from TaggingDB and skips null or empty entries. Off the
        /// UI thread, each tag is queued with BeginInvoke, so the list fills after this method
        /// returns.
        /// </summary>
        private void GetTagsFromDatabase(string path)
        {
            string[] tags = TaggingDB.Instance.GetTagsFromFolder(path, "Keywords");

            foreach (string tag in tags)
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    try
                    {
                        if (this.InvokeRequired)
                        {
                            try
                            {
                                this.BeginInvoke(mAddTagDelegate, new object[] { tag });
                            }
                            catch (Exception)
                            {
                                DBG.VERBOSE("SmartTagCtrl::GetTagsFromDatabase() - couldn't add tag - " + tag);
                            }
                        }
                        else
                        {
                            AddTagToTagList(tag);
                        }    
                    }
                    catch (Exception e)
                    {
                        DBG.ERROR("SmartTagCtrl::GetTagsFromDatabase - Error adding tags - " + e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Must run on the UI thread; it shows the scanned and total counts and makes the panel
        /// visible.
        /// </summary>
        private void UpdateScanningForTagsLabel()
        {
            mScanningForTagsLabel.Text = String.Format(FormStrings.CollectingTags_Text,
                                                                mTotalFilesScannedCount,
                                                                mTotalFilesToScanCount);
            mScanningPanel.Visible = true;
        }

        private void HideScanningForTagsLabel()
        {
            mScanningPanel.Visible = false;
        }

        private void HideScanningLabel()
        {
            if (this.mScanningPanel.Visible)
            {
                this.mScanningPanel.Visible = false;
            }
        }

        /// <summary>
        /// Setting each item's Checked raises ItemCheck for it, so every tag's thumbnails are
        /// recounted one tag at a time.
        /// </summary>
        private void mCheckAllTagsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in mTagsListView.Items)
            {
                item.Checked = this.mCheckAllTagsCheckBox.Checked;
            }
        }
    }
}
