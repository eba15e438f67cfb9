/*
 * Presents processing rules whose action is Include as two checkable lists, one for location rules
 * and one for file categories, plus a toggleable list of per-extension options for the clicked
 * category. A caller sets Rules and, if wanted, the two rule-test delegates, then calls
 * LoadSmartPick, and later reads the checked rule rows from both lists through
 * CheckedIncludeSmartPick. The first time a category is clicked, its extension options are read
 * from a Settings file and cached in mAdvancedOptionsList. Those same ListViewItem objects are
 * what the extension list shows, what category check changes update and what SaveAdvancedSettings
 * writes back.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.IO;

using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Gartelix.Client;
using Tanagra.Utility;
using XMLSettings;
using System.Globalization;
using System.Threading;


namespace Gartelix.Client.UI.Configuration
{
    public class SmartPicksCtrl : UserControl
    {
        /// <summary>
        /// Culture built from the branding language in the constructor and also made the thread's
        /// UI culture.
        /// </summary>
        private CultureInfo ci;

        /// <summary>
        /// Supplies localized strings from the FormStrings resources of this assembly, such as the
        /// "hide" caption of the advanced button; lookups follow the thread's UI culture that the
        /// constructor sets.
        /// </summary>
        ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        #region public fields

        /// <summary>
        /// LoadSmartPick lists a rule only when this returns true for the rule's ID; when it is
        /// null, no rule is filtered out by it.
        /// </summary>
        public IsDefaultRuleDelegate IsDefaultRuleHandler;
        /// <summary>
        /// A true result for a rule's ID puts the rule in the by-location list and false puts it in
        /// the file categories list; when null, every listed rule goes to the location list.
        /// </summary>
        public IsLocationRuleDelegate IsLocationRuleHandler;

        /// <summary>
        /// Returns the live cache rather than a copy, so changes made through it affect what
        /// SaveAdvancedSettings writes.
        /// </summary>
        public Hashtable AdvancedOptionsList { get { return mAdvancedOptionsList;} }

        /// <summary>
        /// Writes each cached extension item under its rule's ID, keyed by the extension in
        /// sub-item 2, with the value "description,True" or "description,False". For example, a
        /// checked item with description "Word Document" and extension ".doc" is saved as key
        /// ".doc", value "Word Document,True". Only rules present in mAdvancedOptionsList are
        /// written, and within this control PopulateAdvancedViewList is what fills it.
        /// </summary>
        public void SaveAdvancedSettings(){
            string fileName = UserRuleDefine.Instance.UserExtOptionFile();
            Settings settings = new Settings("User's Rule options", fileName);
            foreach (ProcessingRules.ProcessingRuleRow row in mAdvancedOptionsList.Keys) {
                ArrayList extensionsList = (ArrayList)mAdvancedOptionsList[row];
                foreach (ListViewItem item in extensionsList) {
                    string key = item.SubItems[2].Text; // ext
                    string val = item.SubItems[1].Text; // description
                    string keyValStr = string.Format("{0},{1}", val, item.Checked ? "True" : "False");
                    settings.SaveSettingStr(row.ID, key, keyValStr);
                }
            }
        }

        /// <summary>
        /// Write-only. It must be set before LoadSmartPick, which lists nothing while it is null.
        /// </summary>
        public ProcessingRules Rules
        {
            set { mProcessingRules = value; }
        }

        /// <summary>
        /// Read only by PopulateFileTypeViewList; SaveAdvancedSettings and PopulateAdvancedViewList
        /// ask UserRuleDefine for the file path instead.
        /// </summary>
        public string UserExtOptionFile
        {
            set{ mUserExtOptionFile = value;}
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
        /// Collects the rule rows stored in the Tag of each checked item, location rules first and
        /// then file categories, each in CheckedItems order; it returns an empty array when nothing
        /// is checked.
        /// </summary>
        public ProcessingRules.ProcessingRuleRow[] CheckedIncludeSmartPick
        {
            get
            {
                ArrayList checkedRules = new ArrayList();

                foreach (ListViewItem item in mByLocationListView.CheckedItems)
                {
                    ProcessingRules.ProcessingRuleRow currentRow = (ProcessingRules.ProcessingRuleRow)item.Tag;
                    checkedRules.Add(currentRow);
                }

                foreach (ListViewItem item in mFileCategoriesListView.CheckedItems)
                {
                    ProcessingRules.ProcessingRuleRow currentRow = (ProcessingRules.ProcessingRuleRow)item.Tag;
                    checkedRules.Add(currentRow);
                }

                return (ProcessingRules.ProcessingRuleRow[])checkedRules.ToArray(typeof(ProcessingRules.ProcessingRuleRow));
            }
        }
        #endregion

        #region private members
        /// <summary>
        /// Designer caption of the advanced button, kept so ShowOrHideAdvancedOptions can restore
        /// it after showing the localized "hide" text.
        /// </summary>
        private string mAdvancedOptionButtonOriginalText = string.Empty;
        /// <summary>
        /// Maps a rule row to an ArrayList of ListViewItems (text empty, sub-item 1 description,
        /// sub-item 2 extension). Entries are only added, never removed, so a rule's cached check
        /// states outlive LoadSmartPick reloads.
        /// </summary>
        private Hashtable mAdvancedOptionsList = new Hashtable();
        /// <summary>
        /// Created on first use by PopulateFileTypeViewList once the option file exists, then
        /// reused.
        /// </summary>
        private Settings mFileTypeSettings;
        private ProcessingRules mProcessingRules;
        private string mUserExtOptionFile;

        #endregion

        private ImageList mRuleTypeImageList = new ImageList();
        private ImageList mFileTypeImageList = new ImageList();

        /// <summary>
        /// The UI culture is set before InitializeComponent so that ApplyResources loads localized
        /// layout and text. Failures in the culture or branding steps are swallowed so the control
        /// is still built.
        /// </summary>
        public SmartPicksCtrl()
        {
            try
            {
                ci = new CultureInfo(Branding.Instance.Language, false);
                //to programmatically set the UI culture to the user-selected culture
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch
            {
            }

            InitializeComponent();
            try
            {
                DoBranding();
            }
            catch
            { 
            }

            // Read after InitializeComponent because that is where the caption is loaded from
            // resources.
            mAdvancedOptionButtonOriginalText = mAdvancedOptionButton.Text;

            // Both rule lists use IconImageHelper's rule images; AddRow picks the image index per
            // rule ID.
            mByLocationListView.SmallImageList = IconImageHelper.Instance.ImageIconRule();
            mFileCategoriesListView.SmallImageList = IconImageHelper.Instance.ImageIconRule();
            mByLocationListView.SmallImageList = IconImageHelper.Instance.ImageIconRule();

        }

        /// <summary>
        /// Applies the branding font to the control and gives the advanced button its bitmap style.
        /// </summary>
        private void DoBranding()
        {
            Branding branding = Branding.Instance;
            branding.SetFont(this);
            mAdvancedOptionButton.SetButtonStyle(CustomButton.ButtonStyle.BitmapButton);
        }

        private void SmartPicksCtrl_Load(object sender, EventArgs e)
        {
        }

        #region UI Event Handlers
        /*This event handler is called when the state of the CheckBox control has changed
         *In this case we are going to select all or deselect all items depending on the CheckBox state*/
        private void mSelectAllCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            Console.WriteLine("mSelectAllCheckBox_CheckStateChanged");
            // Affects only the file categories list, not the location list. Each item's Checked
            // change raises ItemChecked, which carries the state over to that category's cached
            // extension options.
            UpdateCheckedFileCategoriesItems(mSelectAllCheckBox.Checked);
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Sets every category item to the given state; an empty list is a no-op.
        /// </summary>
        private void UpdateCheckedFileCategoriesItems( bool bChecked)
        {
            int itemCount = mFileCategoriesListView.Items.Count;
            if ( itemCount > 0 )
            {
                for ( int i = 0; i < itemCount; i++)
                {
                    mFileCategoriesListView.Items[i].Checked = bChecked;
                }
            }
        }

        /// <summary>
        /// Sets every item in the extension list. These are the cached objects of the current
        /// category, so the cache changes too.
        /// </summary>
        private void UpdateCheckedFileExtensionItems( bool bChecked)
        {
            int itemCount = mFileTypeExtensionListView.Items.Count;
            if ( itemCount > 0 )
            {
                for ( int i = 0; i < itemCount; i++)
                {
                    mFileTypeExtensionListView.Items[i].Checked = bChecked;
                }
            }
        }

        /// <summary>
        /// The row must have a cache entry; both callers check for one before calling.
        /// </summary>
        private void UpdateAdvancedOptionItems( ProcessingRules.ProcessingRuleRow row, bool bChecked)
        {
            ArrayList items = (ArrayList)mAdvancedOptionsList[row];
            foreach (ListViewItem item in items)
            {
                item.Checked = bChecked;
            }
        }
        #endregion

         #region public functions

        /// <summary>
        /// Clears and rebuilds both rule lists from mProcessingRules, but leaves
        /// mAdvancedOptionsList as it is, so earlier extension choices are kept.
        /// </summary>
        public void LoadSmartPick()
        {
            mFileCategoriesListView.Items.Clear();
            mByLocationListView.Items.Clear();

            // Populate file category and by location list view
            if (null != mProcessingRules)
            {
                foreach ( ProcessingRules.ProcessingRuleRow row in mProcessingRules.ProcessingRule)
                {
                    // hide rules which are saved as hidden
                    bool bHidden = !row.IsHiddenNull() && row.Hidden;
                    if (bHidden)
                        continue;

                    bool bIsDefaultRules = false;
                    if (null != IsDefaultRuleHandler)
                    {
                        bIsDefaultRules = !IsDefaultRuleHandler(row.ID);
                    }

                    if (bIsDefaultRules == false ) // Hide default rules
                    {
                        // The action test ignores case, so "include" also passes; rows with any
                        // other action are not listed.
                        if (string.Compare(row.Action, "Include", true) == 0)
                        {
                            bool bIsLocationRules = true;
                            if ( null != IsLocationRuleHandler )
                                bIsLocationRules = IsLocationRuleHandler(row.ID);

                            if (null != IsDefaultRuleHandler)
                            {
                                bIsDefaultRules = !IsDefaultRuleHandler(row.ID);
                            }
                            // if it's not a build-in smart rule, add it to the user assigned list
                            bool enabled = false;
                            if(row.Enabled)
                                enabled = true;

                            // The item starts checked exactly when the rule is enabled.
                            AddRow(row, enabled, bIsLocationRules);
                        }
                    }
                }
            }


        }

        // if its a location rule , add it to the Locations control
        //if its a file category , add it to the file category list
        private ListViewItem AddRow(ProcessingRules.ProcessingRuleRow row, bool isEnabled, bool isLocation)
        {
            // Builds one item whose text is the SpecialPaths display name of the description and
            // whose Tag is the row. CheckedIncludeSmartPick and the event handlers cast that Tag
            // back to a row.
            int id = IconImageHelper.Instance.GetRuleIndex(row.ID);
            string sDescription = SpecialPaths.GetSpecialName(row.Description);
            ListViewItem item = new ListViewItem(sDescription, id);

            item.Tag = row;
            item.Checked = isEnabled;
            if (isLocation)
            {
                if(!this.mByLocationListView.Items.Contains(item))
                    mByLocationListView.Items.Add(item);
            }
            else
            {
                if (!this.mFileCategoriesListView.Items.Contains(item))
                mFileCategoriesListView.Items.Add(item);
            }
            return item;

        }


        private void mAdvanceOptionButton_Click(object sender, EventArgs e)
        {
            ShowOrHideAdvancedOptions();
        }

        /// <summary>
        /// Flips the extension list's visibility. Showing it puts the localized hide text on the
        /// button; hiding it restores the original caption.
        /// </summary>
        private void ShowOrHideAdvancedOptions()
        {
            mFileTypeExtensionListView.Visible = !mFileTypeExtensionListView.Visible;
            if (mFileTypeExtensionListView.Visible)
            {
                mAdvancedOptionButton.Text = resourcesFormStrings.GetString("HideAdvancedOptions.Text");// "Hide Advanced Option";
            }
            else
            {
                mAdvancedOptionButton.Text = mAdvancedOptionButtonOriginalText;
            }
        }


        /// <summary>
        /// A cached rule reuses the same item objects, so earlier check changes survive. Otherwise
        /// it reads every saved key/value for the rule ID and caches the new items. BeginUpdate and
        /// EndUpdate batch the additions into one redraw.
        /// </summary>
        private void PopulateAdvancedViewList(ProcessingRules.ProcessingRuleRow row)
        {
   
            this.mFileTypeExtensionListView.Items.Clear();
            this.mFileTypeExtensionListView.BeginUpdate();
            if (mAdvancedOptionsList[row] != null)
            {
                ArrayList list = (ArrayList)mAdvancedOptionsList[row];
                foreach (ListViewItem item in list)
                {
                    this.mFileTypeExtensionListView.Items.Add(item);
                }
            }
            else
            {
                ArrayList extensionList = new ArrayList();
                string fileName = UserRuleDefine.Instance.UserExtOptionFile();
                // When the file is missing, nothing is cached, so the next click on that category
                // tries the file again.
                if (File.Exists(fileName) == true)
                {
                    Settings settings = new Settings("User's Rule options", fileName);
                    string[,] keyval = settings.GetSettingAll(row.ID);
                    UserRuleDefine.Instance.GetFileTypeExtensions(row.ID, false);
                    for (int u = 0; u < keyval.GetLength(0); u++)
                    {
                        Console.WriteLine("Key: {0}  Values: {1}", keyval[u, 0], keyval[u, 1]);
                        ListViewItem item = new ListViewItem();
                        // A value such as "Word Document,True" splits into the description "Word
                        // Document" and the flag "True". The description goes to sub-item 1 and
                        // the extension key to sub-item 2, the indices SaveAdvancedSettings reads.
                        string[] val = keyval[u, 1].Split(',');
                        item.Text = "";
                        item.SubItems.Add(val[0]);
                        item.SubItems.Add(keyval[u, 0]);

                        // Depends on the click handler having set mCurrentFileCategorySelected
                        // first. If that category is unchecked, every extension starts unchecked
                        // whatever flag was saved.
                        if (mCurrentFileCategorySelected.Checked)
                        {
                            item.Checked = Convert.ToBoolean(val[1]);
                        }
                        else
                        {

                            item.Checked = false;
                        }

                        extensionList.Add(item);
                        this.mFileTypeExtensionListView.Items.Add(item);

                    }
                    mAdvancedOptionsList[row] = extensionList;
                }
            }
            this.mFileTypeExtensionListView.EndUpdate();
        }

        #endregion

        /// <summary>
        /// Last category item the click handler acted on; clicking it again skips reloading, and
        /// ItemChecked compares against it.
        /// </summary>
        ListViewItem mCurrentFileCategorySelected;

        /// <summary>
        /// The advanced button is enabled only while a category is selected. Clicking the same
        /// category again returns early, so the extension list is not rebuilt. A category without a
        /// file-type filter shows an empty extension list.
        /// </summary>
        private void mFileCategoriesListView_Click(object sender, EventArgs e)
        {
            ListView tempListView = (ListView)sender;
            if (tempListView.SelectedItems.Count > 0)
            {
                if (!mAdvancedOptionButton.Enabled)
                {
                    mAdvancedOptionButton.Enabled = true;
                }
                ListViewItem listItem = tempListView.SelectedItems[0];
                if (listItem == mCurrentFileCategorySelected)
                {
                    return;
                }
                this.mCurrentFileCategorySelected = listItem;
                ProcessingRules.ProcessingRuleRow row = (ProcessingRules.ProcessingRuleRow)listItem.Tag;
                if (UserRuleDefine.Instance.HasFileTypeFilter(row.ID.ToString()))
                {
                    PopulateAdvancedViewList(row);
                }
                else
                {
                    mFileTypeExtensionListView.Items.Clear();
                }
            }
            else
            {
                if (mAdvancedOptionButton.Enabled)
                {
                    mAdvancedOptionButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds a read-only-style summary of one rule's saved extensions: each item's text is
        /// "extension (description)" and every item starts checked whatever flag was saved.
        /// </summary>
        private void PopulateFileTypeViewList( ProcessingRules.ProcessingRuleRow   row)
        {
            mFileTypeExtensionListView.Items.Clear();

            if( mFileTypeSettings == null &&
                !string.IsNullOrEmpty(mUserExtOptionFile) &&
                File.Exists( mUserExtOptionFile) == true )
                mFileTypeSettings = new Settings( "User's Rule options", mUserExtOptionFile );

            if( mFileTypeSettings != null ){
                string [,] keyvalpair = mFileTypeSettings.GetSettingAll(row.ID);
                if( keyvalpair != null ){
                    for( int i=0; i< keyvalpair.GetLength(0); i++ )
                    {
                        ListViewItem item = new ListViewItem();
                        string[] val = keyvalpair[i, 1].Split(',');
                        // For example, key ".pdf" with value "PDF File,False" gives the text ".pdf
                        // (PDF File)".
                        item.Text = string.Format("{0} ({1})",keyvalpair[i,0], val[0]); //ext
                        item.Checked = true;
                        mFileTypeExtensionListView.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// When the extension list is showing the checked category, its visible items (the cached
        /// ones) follow the new state. For any other category with cached options, the cache
        /// entries are updated directly. Categories never clicked have no cache entry and nothing
        /// happens.
        /// </summary>
        private void mFileCategoriesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (mFileTypeExtensionListView.Visible)
            {
                if (e.Item == mCurrentFileCategorySelected)
                {
                    ListViewItem item = (ListViewItem)e.Item;
                    UpdateCheckedFileExtensionItems(item.Checked);
                }else if (mAdvancedOptionsList[e.Item.Tag] != null)
                {
                    UpdateAdvancedOptionItems((ProcessingRules.ProcessingRuleRow)e.Item.Tag, e.Item.Checked);
                }
            }
             else if (mAdvancedOptionsList[e.Item.Tag] != null)
            {    
                UpdateAdvancedOptionItems((ProcessingRules.ProcessingRuleRow)e.Item.Tag, e.Item.Checked);
            }
        }

        private void mFileCategoriesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a category only shows the extension list; it never hides it.
            if (!mFileTypeExtensionListView.Visible)
                ShowOrHideAdvancedOptions();
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private CheckBox mSelectAllCheckBox;
        private Label label3;
        private ListView mFileTypeExtensionListView;
        private ColumnHeader columnHeader2;
        private ListView mFileCategoriesListView;
        private ColumnHeader columnHeader1;
        private Panel panel2;
        private Label label2;
        private Panel panel1;
        private Label label1;
        private ListView mByLocationListView;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private CustomButton mAdvancedOptionButton;

        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: resources supply positions and text for the current UI culture, and
        /// this is where the click, check and selection handlers are attached.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartPicksCtrl));
            this.mSelectAllCheckBox = new CheckBox();
            this.label3 = new Label();
            this.mFileTypeExtensionListView = new ListView();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.mFileCategoriesListView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.panel2 = new Panel();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.mByLocationListView = new ListView();
            this.mAdvancedOptionButton = new CustomButton();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSelectAllCheckBox
            // 
            resources.ApplyResources(this.mSelectAllCheckBox, "mSelectAllCheckBox");
            this.mSelectAllCheckBox.Name = "mSelectAllCheckBox";
            this.mSelectAllCheckBox.UseVisualStyleBackColor = true;
            this.mSelectAllCheckBox.CheckStateChanged += new EventHandler(this.mSelectAllCheckBox_CheckStateChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // mFileTypeExtensionListView
            // 
            resources.ApplyResources(this.mFileTypeExtensionListView, "mFileTypeExtensionListView");
            this.mFileTypeExtensionListView.BorderStyle = BorderStyle.FixedSingle;
            this.mFileTypeExtensionListView.CheckBoxes = true;
            this.mFileTypeExtensionListView.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader2,
                this.columnHeader3,
                this.columnHeader4});
            this.mFileTypeExtensionListView.FullRowSelect = true;
            this.mFileTypeExtensionListView.HeaderStyle = ColumnHeaderStyle.None;
            this.mFileTypeExtensionListView.MultiSelect = false;
            this.mFileTypeExtensionListView.Name = "mFileTypeExtensionListView";
            this.mFileTypeExtensionListView.UseCompatibleStateImageBehavior = false;
            this.mFileTypeExtensionListView.View = View.Details;
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // mFileCategoriesListView
            // 
            resources.ApplyResources(this.mFileCategoriesListView, "mFileCategoriesListView");
            this.mFileCategoriesListView.BorderStyle = BorderStyle.FixedSingle;
            this.mFileCategoriesListView.CheckBoxes = true;
            this.mFileCategoriesListView.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1});
            this.mFileCategoriesListView.FullRowSelect = true;
            this.mFileCategoriesListView.HeaderStyle = ColumnHeaderStyle.None;
            this.mFileCategoriesListView.HideSelection = false;
            this.mFileCategoriesListView.MultiSelect = false;
            this.mFileCategoriesListView.Name = "mFileCategoriesListView";
            this.mFileCategoriesListView.UseCompatibleStateImageBehavior = false;
            this.mFileCategoriesListView.View = View.Details;
            this.mFileCategoriesListView.ItemChecked += new ItemCheckedEventHandler(this.mFileCategoriesListView_ItemChecked);
            this.mFileCategoriesListView.SelectedIndexChanged += new EventHandler(this.mFileCategoriesListView_SelectedIndexChanged);
            this.mFileCategoriesListView.Click += new EventHandler(this.mFileCategoriesListView_Click);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = SystemColors.GradientInactiveCaption;
            this.panel2.Controls.Add(this.label2);
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = SystemColors.GradientInactiveCaption;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // mByLocationListView
            // 
            resources.ApplyResources(this.mByLocationListView, "mByLocationListView");
            this.mByLocationListView.BorderStyle = BorderStyle.None;
            this.mByLocationListView.CheckBoxes = true;
            this.mByLocationListView.FullRowSelect = true;
            this.mByLocationListView.GridLines = true;
            this.mByLocationListView.HeaderStyle = ColumnHeaderStyle.None;
            this.mByLocationListView.MultiSelect = false;
            this.mByLocationListView.Name = "mByLocationListView";
            this.mByLocationListView.UseCompatibleStateImageBehavior = false;
            this.mByLocationListView.View = View.List;
            // 
            // mAdvancedOptionButton
            // 
            resources.ApplyResources(this.mAdvancedOptionButton, "mAdvancedOptionButton");
            this.mAdvancedOptionButton.BackColor = Color.Transparent;
            this.mAdvancedOptionButton.ClickImage = ((Image)(resources.GetObject("mAdvancedOptionButton.ClickImage")));
            this.mAdvancedOptionButton.CornerRadius = 0;
            this.mAdvancedOptionButton.Cursor = Cursors.Hand;
            this.mAdvancedOptionButton.DisableImage = ((Image)(resources.GetObject("mAdvancedOptionButton.DisableImage")));
            this.mAdvancedOptionButton.ForeColor = Color.Black;
            this.mAdvancedOptionButton.HoverImage = ((Image)(resources.GetObject("mAdvancedOptionButton.HoverImage")));
            this.mAdvancedOptionButton.Name = "mAdvancedOptionButton";
            this.mAdvancedOptionButton.NormalImage = ((Image)(resources.GetObject("mAdvancedOptionButton.NormalImage")));
            this.mAdvancedOptionButton.ShieldIcon = false;
            this.mAdvancedOptionButton.Click += new EventHandler(this.mAdvanceOptionButton_Click);
            // 
            // SmartPicksCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.mAdvancedOptionButton);
            this.Controls.Add(this.mSelectAllCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.mFileTypeExtensionListView);
            this.Controls.Add(this.mFileCategoriesListView);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mByLocationListView);
            this.DoubleBuffered = true;
            this.Name = "SmartPicksCtrl";
            this.Load += new EventHandler(this.SmartPicksCtrl_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
