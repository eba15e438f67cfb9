/*
 * Shows the files deleted under one folder path and restores the checked ones through a backup
 * provider. On load, the form collects every provider whose processing-rule path matches the
 * folder and binds them to the provider combo box. Selecting a provider opens that provider's
 * SQLite manifest, walks the folder tree for distinct deletion dates, lists them as option buttons
 * and bolds them on the calendar. Picking a date, from a button or the calendar, has
 * RefreshDeletionList gather that day's deleted files into mDeletedFileList, and RefreshFileList
 * then draws them with icons or thumbnails. Restore runs a RestoreCommand for the checked rows,
 * and its Notify callbacks collect errors and info until a final notification swaps the view for a
 * results list. mManifest, mProvider, mSelectedDate/mSelectedDateStr and mDeletionDates are shared
 * by all these steps and must stay in step with each other.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Resources;
using System.Globalization;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.UI;
using Tanagra.Interop;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Restore
{
    /// <summary>
    /// The form has two modes, the deleted-file browser and the restore-results list. Which one is
    /// active is read from mListView.Visible, and the two buttons' texts track it.
    /// </summary>
    public class RestoreNamespace : Form
    {
        /// <summary>
        /// Passed as nShowCmd to ShellExecute so the Explorer window opens in its normal size and
        /// position.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        /// <summary>
        /// Supplies the message-box captions and texts and the Back/Exit button labels used when
        /// the form switches to the results view.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings",
        System.Reflection.Assembly.GetExecutingAssembly());
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);
        private string mProductName = string.Empty;
        private string mPath = string.Empty;
        private string mManifestPath = string.Empty;
        private string mThumbsPath = string.Empty;
        private long mFolderId;
        private IBackupProvider mProvider;
        private IManifest mManifest;
        private IMessageSinkController[] mMessageSinkControllers;
        /// <summary>
        /// Holds patterns in the form "*" plus an uppercase extension; AddThumbnail builds the same
        /// form, so ".jpg" is looked up as "*.JPG".
        /// </summary>
        private ArrayList mImageFileExtensions = new ArrayList();
        /// <summary>
        /// The four button texts double as mode flags: the click handlers compare a button's
        /// current Text against them to decide what to do.
        /// </summary>
        private string mCancelText = string.Empty;
        private string mRestoreText = string.Empty;
        private string mBackText = string.Empty;
        private string mExitText = string.Empty;
        /// <summary>
        /// Designer text of mDescLinkLabel, used as a format string whose {0} is replaced by mPath
        /// whenever the description is reset.
        /// </summary>
        private string mOriginalDesc = string.Empty;
        /// <summary>
        /// Set in Load just before the provider combo box is bound. Before that,
        /// SetProviderInformation only records the manifest path and provider, without reading
        /// dates.
        /// </summary>
        private bool mIsLoaded;
        private View mCurrentView = View.LargeIcon;
        /// <summary>
        /// mSelectedDate and mSelectedDateStr are kept together. DateTime.MinValue and an empty
        /// string both mean no date is selected. The string is the short-date form used as the key
        /// in mDeletionDates and as the name and text of each date button.
        /// </summary>
        private DateTime mSelectedDate = DateTime.MinValue;
        private string mSelectedDateStr = string.Empty;
        /// <summary>
        /// Distinct short-date strings of deletions found anywhere under mPath.
        /// GetDeletedDateEntries sorts them chronologically.
        /// </summary>
        private ArrayList mDeletionDates = new ArrayList();
        /// <summary>
        /// Maps each deleted FSItem, whose Name has been rewritten to a full path, to the short
        /// time-of-day string of its deletion.
        /// </summary>
        private Hashtable mDeletedFileList = new Hashtable();
        /// <summary>
        /// Maps each date string to the index of its button in mDeletedDatesPanel.
        /// </summary>
        private Hashtable mDateToItemMap = new Hashtable();
        /// <summary>
        /// Number of images the designer placed in mImageList and mThumbnails. RefreshFileList
        /// removes only images beyond these counts, so the built-in images survive every refresh.
        /// </summary>
        private int mImageListCount;
        private int mThumbnailsCount;
        /// <summary>
        /// Index of the provider whose manifest is currently loaded, so that reselecting the same
        /// entry does not reload it.
        /// </summary>
        private int mProviderComboBoxCurrentIndex;
        /// <summary>
        /// Counts ProgressType.Count notifications. Any count above zero adds the "restored to
        /// folder" line to the completion text.
        /// </summary>
        private int mRestoreCount;
        /// <summary>
        /// Error and info notifications collected while a restore runs. Each list is emptied once
        /// its rows have been shown.
        /// </summary>
        private ArrayList mRestoreErrors = new ArrayList();
        private ArrayList mRestoreInfo = new ArrayList();
        private IContainer components;
        private ImageList mThumbnails;
        private MonthCalendar mMonthCalendar;
        private ListView mListView;
        private ColumnHeader mNameColumn;
        private ColumnHeader mDeletedTimeColumn;
        private ImageList mImageList;
        private TextBox mRestoreMsgDetails;
        private Label mRestoreMsgLabel;
        private ListView mRestoreMsgList;
        private ColumnHeader mFileColumn;
        private ColumnHeader mMsgColumn;
        private DevComponents.DotNetBar.ItemPanel mDeletedDatesPanel;
        private Panel mMainPanel;
        private Label mDeletedListLabel;
        private Label mDeleteDatesLabel;
        private CustomButton mButton2;
        private PictureBox mLogoPic;
        private LinkLabel mDescLinkLabel;
        private ToolTip mToolTip;
        private ColumnHeader mLocationColumn;
        private ComboBox mViewTypeComboBox;
        private Label mViewTypeLabel;
        private ImageList mCalImageList;
        private LinkLabel mSelectNoneLinkLabel;
        private LinkLabel mSelectAllLinkLabel;
        private ComboBox mProviderComboBox;
        private CustomButton mButton1;
        #region Constructors
        /// <summary>
        /// A deletedDate of DateTime.MinValue means no date is preselected, and
        /// GetDeletedDateEntries then picks the earliest one. InitializeComponent must run first,
        /// because the following lines read control texts and image-list counts that it creates.
        /// </summary>
        public RestoreNamespace(string path, DateTime deletedDate, IMessageSinkController[] messageSinkControllers)
        {
            mIsLoaded = false;
            InitializeComponent();
            // This is a static switch, so it turns off the WinForms cross-thread access check for
            // every control in the process, not just this form.
            CheckForIllegalCrossThreadCalls = false;
            mPath = path;
            mSelectedDate = deletedDate;
            // Uses the current culture's short date format, the same one GetDeletionDates uses, so
            // string comparisons against mDeletionDates match.
            mSelectedDateStr = deletedDate == DateTime.MinValue ? string.Empty : deletedDate.ToShortDateString();
            mImageFileExtensions = Tanagra.DataClad.DataAccess.KnownApplicationsHelper.Instance.ImageFileExtensions;
            // The designer texts are captured here, before any mode switch changes them, so
            // SetButtons and the click handlers can compare against them later.
            mOriginalDesc = mDescLinkLabel.Text;
            mCancelText = mButton1.Text;
            mRestoreText = mButton2.Text;
            mBackText = resourcesFormStrings.GetString("Back.Text");
            mExitText = resourcesFormStrings.GetString("Exit.Text");
            mImageListCount = mImageList.Images.Count;
            mThumbnailsCount = mThumbnails.Images.Count;
            mMessageSinkControllers = messageSinkControllers;
            DoBranding();
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// mListView sorts ascending by item text and uses check boxes to mark files for restore.
        /// mMonthCalendar allows a single day to be selected. mButton1 also carries
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RestoreNamespace));
            mThumbnails = new ImageList(components);
            mMonthCalendar = new MonthCalendar();
            mListView = new ListView();
            mNameColumn = new ColumnHeader();
            mLocationColumn = new ColumnHeader();
            mDeletedTimeColumn = new ColumnHeader();
            mImageList = new ImageList(components);
            mDeletedDatesPanel = new DevComponents.DotNetBar.ItemPanel();
            mRestoreMsgDetails = new TextBox();
            mRestoreMsgLabel = new Label();
            mRestoreMsgList = new ListView();
            mFileColumn = new ColumnHeader();
            mMsgColumn = new ColumnHeader();
            mMainPanel = new Panel();
            mProviderComboBox = new ComboBox();
            mSelectNoneLinkLabel = new LinkLabel();
            mSelectAllLinkLabel = new LinkLabel();
            mViewTypeComboBox = new ComboBox();
            mLogoPic = new PictureBox();
            mDescLinkLabel = new LinkLabel();
            mButton2 = new CustomButton();
            mButton1 = new CustomButton();
            mDeleteDatesLabel = new Label();
            mViewTypeLabel = new Label();
            mDeletedListLabel = new Label();
            mToolTip = new ToolTip(components);
            mCalImageList = new ImageList(components);
            mMainPanel.SuspendLayout();
            ((ISupportInitialize)mLogoPic).BeginInit();
            this.SuspendLayout();
            //
            // mThumbnails
            //
            mThumbnails.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(mThumbnails, "mThumbnails");
            mThumbnails.TransparentColor = Color.Transparent;
            //
            // mMonthCalendar
            //
            resources.ApplyResources(mMonthCalendar, "mMonthCalendar");
            mMonthCalendar.ForeColor = Color.Black;
            mMonthCalendar.MaxSelectionCount = 1;
            mMonthCalendar.Name = "mMonthCalendar";
            mMonthCalendar.ShowTodayCircle = false;
            mMonthCalendar.TitleBackColor = Color.LightSteelBlue;
            mMonthCalendar.TitleForeColor = Color.Black;
            mMonthCalendar.TrailingForeColor = Color.DarkGray;
            mMonthCalendar.DateSelected += new DateRangeEventHandler(mMonthCalendar_DateSelected);
            //
            // mListView
            //
            resources.ApplyResources(mListView, "mListView");
            mListView.CheckBoxes = true;
            mListView.Columns.AddRange(new ColumnHeader[] { mNameColumn, mLocationColumn, mDeletedTimeColumn });
            mListView.FullRowSelect = true;
            mListView.HideSelection = false;
            mListView.LargeImageList = mThumbnails;
            mListView.Name = "mListView";
            mListView.ShowItemToolTips = true;
            mListView.SmallImageList = mImageList;
            mListView.Sorting = SortOrder.Ascending;
            mListView.UseCompatibleStateImageBehavior = false;
            mListView.MouseMove += new MouseEventHandler(mListView_MouseMove);
            //
            // mNameColumn
            //
            resources.ApplyResources(mNameColumn, "mNameColumn");
            //
            // mLocationColumn
            //
            resources.ApplyResources(mLocationColumn, "mLocationColumn");
            //
            // mDeletedTimeColumn
            //
            resources.ApplyResources(mDeletedTimeColumn, "mDeletedTimeColumn");
            //
            // mImageList
            //
            mImageList.ImageStream = (ImageListStreamer)resources.GetObject("mImageList.ImageStream");
            mImageList.TransparentColor = Color.Transparent;
            mImageList.Images.SetKeyName(0, "cal.bmp");
            mImageList.Images.SetKeyName(1, "FolderClosed.ico");
            //
            // mDeletedDatesPanel
            //
            mDeletedDatesPanel.BackgroundStyle.BackColor = Color.White;
            mDeletedDatesPanel.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            mDeletedDatesPanel.BackgroundStyle.BorderBottomWidth = 1;
            mDeletedDatesPanel.BackgroundStyle.BorderColor = Color.FromArgb(127, 157, 185);
            mDeletedDatesPanel.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            mDeletedDatesPanel.BackgroundStyle.BorderLeftWidth = 1;
            mDeletedDatesPanel.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            mDeletedDatesPanel.BackgroundStyle.BorderRightWidth = 1;
            mDeletedDatesPanel.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            mDeletedDatesPanel.BackgroundStyle.BorderTopWidth = 1;
            mDeletedDatesPanel.BackgroundStyle.PaddingBottom = 1;
            mDeletedDatesPanel.BackgroundStyle.PaddingLeft = 1;
            mDeletedDatesPanel.BackgroundStyle.PaddingRight = 1;
            mDeletedDatesPanel.BackgroundStyle.PaddingTop = 1;
            resources.ApplyResources(mDeletedDatesPanel, "mDeletedDatesPanel");
            mDeletedDatesPanel.ForeColor = Color.Black;
            mDeletedDatesPanel.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            mDeletedDatesPanel.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            mDeletedDatesPanel.Name = "mDeletedDatesPanel";
            mDeletedDatesPanel.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
            //
            // mRestoreMsgDetails
            //
            resources.ApplyResources(mRestoreMsgDetails, "mRestoreMsgDetails");
            mRestoreMsgDetails.BackColor = Color.White;
            mRestoreMsgDetails.Name = "mRestoreMsgDetails";
            mRestoreMsgDetails.ReadOnly = true;
            //
            // mRestoreMsgLabel
            //
            mRestoreMsgLabel.BackColor = Color.Transparent;
            resources.ApplyResources(mRestoreMsgLabel, "mRestoreMsgLabel");
            mRestoreMsgLabel.Name = "mRestoreMsgLabel";
            //
            // mRestoreMsgList
            //
            resources.ApplyResources(mRestoreMsgList, "mRestoreMsgList");
            mRestoreMsgList.Columns.AddRange(new ColumnHeader[] { mFileColumn, mMsgColumn });
            mRestoreMsgList.FullRowSelect = true;
            mRestoreMsgList.MultiSelect = false;
            mRestoreMsgList.Name = "mRestoreMsgList";
            mRestoreMsgList.UseCompatibleStateImageBehavior = false;
            mRestoreMsgList.View = View.Details;
            mRestoreMsgList.SelectedIndexChanged += new EventHandler(mRestoreMsgList_SelectedIndexChanged);
            //
            // mFileColumn
            //
            resources.ApplyResources(mFileColumn, "mFileColumn");
            //
            // mMsgColumn
            //
            resources.ApplyResources(mMsgColumn, "mMsgColumn");
            //
            // mMainPanel
            //
            mMainPanel.BackColor = Color.Transparent;
            mMainPanel.Controls.Add(mProviderComboBox);
            mMainPanel.Controls.Add(mSelectNoneLinkLabel);
            mMainPanel.Controls.Add(mSelectAllLinkLabel);
            mMainPanel.Controls.Add(mViewTypeComboBox);
            mMainPanel.Controls.Add(mLogoPic);
            mMainPanel.Controls.Add(mDescLinkLabel);
            mMainPanel.Controls.Add(mButton2);
            mMainPanel.Controls.Add(mButton1);
            mMainPanel.Controls.Add(mDeleteDatesLabel);
            mMainPanel.Controls.Add(mDeletedDatesPanel);
            mMainPanel.Controls.Add(mMonthCalendar);
            mMainPanel.Controls.Add(mListView);
            mMainPanel.Controls.Add(mViewTypeLabel);
            mMainPanel.Controls.Add(mDeletedListLabel);
            mMainPanel.Controls.Add(mRestoreMsgDetails);
            mMainPanel.Controls.Add(mRestoreMsgLabel);
            mMainPanel.Controls.Add(mRestoreMsgList);
            resources.ApplyResources(mMainPanel, "mMainPanel");
            mMainPanel.Name = "mMainPanel";
            //
            // mProviderComboBox
            //
            mProviderComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            mProviderComboBox.FormattingEnabled = true;
            resources.ApplyResources(mProviderComboBox, "mProviderComboBox");
            mProviderComboBox.Name = "mProviderComboBox";
            mProviderComboBox.SelectedIndexChanged += new EventHandler(mProviderComboBox_SelectedIndexChanged);
            //
            // mSelectNoneLinkLabel
            //
            mSelectNoneLinkLabel.BackColor = Color.Transparent;
            resources.ApplyResources(mSelectNoneLinkLabel, "mSelectNoneLinkLabel");
            mSelectNoneLinkLabel.ForeColor = SystemColors.WindowText;
            mSelectNoneLinkLabel.Name = "mSelectNoneLinkLabel";
            mSelectNoneLinkLabel.TabStop = true;
            mSelectNoneLinkLabel.UseCompatibleTextRendering = true;
            mSelectNoneLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(mSelectNoneLinkLabel_LinkClicked);
            //
            // mSelectAllLinkLabel
            //
            mSelectAllLinkLabel.BackColor = Color.Transparent;
            resources.ApplyResources(mSelectAllLinkLabel, "mSelectAllLinkLabel");
            mSelectAllLinkLabel.ForeColor = SystemColors.WindowText;
            mSelectAllLinkLabel.Name = "mSelectAllLinkLabel";
            mSelectAllLinkLabel.TabStop = true;
            mSelectAllLinkLabel.UseCompatibleTextRendering = true;
            mSelectAllLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(mSelectAllLinkLabel_LinkClicked);
            //
            // mViewTypeComboBox
            //
            mViewTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            mViewTypeComboBox.FormattingEnabled = true;
            mViewTypeComboBox.Items.AddRange(new object[] {
                resources.GetString("mViewTypeComboBox.Items"),
                resources.GetString("mViewTypeComboBox.Items1")});
            resources.ApplyResources(mViewTypeComboBox, "mViewTypeComboBox");
            mViewTypeComboBox.Name = "mViewTypeComboBox";
            mViewTypeComboBox.SelectedIndexChanged += new EventHandler(mViewTypeComboBox_SelectedIndexChanged);
            //
            // mLogoPic
            //
            resources.ApplyResources(mLogoPic, "mLogoPic");
            mLogoPic.Name = "mLogoPic";
            mLogoPic.TabStop = false;
            //
            // mDescLinkLabel
            //
            resources.ApplyResources(mDescLinkLabel, "mDescLinkLabel");
            mDescLinkLabel.Name = "mDescLinkLabel";
            mDescLinkLabel.TabStop = true;
            mDescLinkLabel.UseCompatibleTextRendering = true;
            mDescLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(mDescLinkLabel_LinkClicked);
            //
            // mButton2
            //
            resources.ApplyResources(mButton2, "mButton2");
            mButton2.BackColor = Color.Transparent;
            mButton2.ClickImage = (Image)resources.GetObject("mButton2.ClickImage");
            mButton2.CornerRadius = 0;
            mButton2.Cursor = Cursors.Hand;
            mButton2.DisableImage = (Image)resources.GetObject("mButton2.DisableImage");
            mButton2.ForeColor = Color.Black;
            mButton2.HoverImage = (Image)resources.GetObject("mButton2.HoverImage");
            mButton2.Name = "mButton2";
            mButton2.NormalImage = (Image)resources.GetObject("mButton2.NormalImage");
            mButton2.ShieldIcon = false;
            mButton2.Click += new EventHandler(mButton2_Click);
            //
            // mButton1
            //
            resources.ApplyResources(mButton1, "mButton1");
            mButton1.BackColor = Color.Transparent;
            mButton1.ClickImage = (Image)resources.GetObject("mButton1.ClickImage");
            mButton1.CornerRadius = 0;
            mButton1.Cursor = Cursors.Hand;
            mButton1.DialogResult = DialogResult.Cancel;
            mButton1.DisableImage = (Image)resources.GetObject("mButton1.DisableImage");
            mButton1.ForeColor = Color.Black;
            mButton1.HoverImage = (Image)resources.GetObject("mButton1.HoverImage");
            mButton1.Name = "mButton1";
            mButton1.NormalImage = (Image)resources.GetObject("mButton1.NormalImage");
            mButton1.ShieldIcon = false;
            mButton1.Click += new EventHandler(mButton1_Click);
            //
            // mDeleteDatesLabel
            //
            resources.ApplyResources(mDeleteDatesLabel, "mDeleteDatesLabel");
            mDeleteDatesLabel.Name = "mDeleteDatesLabel";
            //
            // mViewTypeLabel
            //
            resources.ApplyResources(mViewTypeLabel, "mViewTypeLabel");
            mViewTypeLabel.Name = "mViewTypeLabel";
            //
            // mDeletedListLabel
            //
            resources.ApplyResources(mDeletedListLabel, "mDeletedListLabel");
            mDeletedListLabel.Name = "mDeletedListLabel";
            //
            // mToolTip
            //
            mToolTip.AutoPopDelay = 5000;
            mToolTip.InitialDelay = 1000;
            mToolTip.ReshowDelay = 500;
            //
            // mCalImageList
            //
            mCalImageList.ImageStream = (ImageListStreamer)resources.GetObject("mCalImageList.ImageStream");
            mCalImageList.TransparentColor = Color.Transparent;
            mCalImageList.Images.SetKeyName(0, "cal.ico");
            mCalImageList.Images.SetKeyName(1, "Highlight.bmp");
            //
            // RestoreNamespace
            //
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.WhiteSmoke;
            this.Controls.Add(mMainPanel);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "RestoreNamespace";
            Load += new EventHandler(RestoreNamespace_Load);
            Shown += new EventHandler(RestoreNamespace_Shown);
            mMainPanel.ResumeLayout(false);
            mMainPanel.PerformLayout();
            ((ISupportInitialize)mLogoPic).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #region Branding
        /// <summary>
        /// Label text colours are changed only when SetWindowBackground reports that a branded
        /// background was applied. The product name is cached for later message-box captions.
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;
            b.SetFont(this);
            b.SetWindowIcon(this, Branding.IconType.Product);
            if (b.SetWindowBackground(this))
            {
                b.SetRegularTextColor(mDescLinkLabel);
                b.SetRegularTextColor(mDeleteDatesLabel);
                b.SetRegularTextColor(mViewTypeLabel);
                b.SetRegularTextColor(mDeletedListLabel);
                b.SetRegularTextColor(mRestoreMsgLabel);
            }
            b.SetImage(mLogoPic, Branding.ImageType.ProductSmall);
            mProductName = b.GetName(Branding.NameType.Product);
            mButton1.SetButtonStyle(CustomButton.ButtonStyle.Style2);
            mButton2.SetButtonStyle(CustomButton.ButtonStyle.Style2);
            b.SetLinkColor(mDescLinkLabel, Branding.ColorType.HotText);
            b.SetLinkColor(mSelectAllLinkLabel, Branding.ColorType.HotText);
            b.SetLinkColor(mSelectNoneLinkLabel, Branding.ColorType.HotText);
        }
        #endregion
        #region Events
        /// <summary>
        /// Setting TopMost to true and then back to false raises the window above others without
        /// leaving it always on top. SetForegroundWindow then asks Windows to give it focus.
        /// </summary>
        private void RestoreNamespace_Shown(object sender, EventArgs e)
        {
            this.Activate();
            this.Show();
            TopMost = true;
            TopMost = false;
            User32.SetForegroundWindow(this.Handle.ToInt32());
        }
        private void RestoreNamespace_Load(object sender, System.EventArgs e)
        {
            this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Only the path part of the description is a clickable link. IndexOf locates the first
            // occurrence of mPath in the formatted text.
            mDescLinkLabel.Text = string.Format(mOriginalDesc, mPath);
            mDescLinkLabel.LinkArea = new LinkArea(mDescLinkLabel.Text.IndexOf(mPath), mPath.Length);
            // For a narrow calendar, the list view is moved to start 20 px right of the calendar's
            // right edge. For example, a calendar at X 10 and width 180, with the list at X 260,
            // gives diff 60. The list moves to X 210, which is 10 + 180 + 20, and widens by 40.
            // Both select links then shift left by the same amount so they stay aligned with the
            // list.
            if (mMonthCalendar.Width < 200)
            {
                Point lvLoc = mListView.Location;
                int xa = lvLoc.X;
                int diff = xa - mMonthCalendar.Width - 20;
                mListView.Location = new Point(xa - diff + mMonthCalendar.Location.X, mListView.Location.Y);
                mListView.Size = new Size(mListView.Size.Width + diff - 20, mListView.Size.Height);
                Point sLoc = mSelectNoneLinkLabel.Location;
                diff = sLoc.X - mListView.Location.X;
                mSelectNoneLinkLabel.Location = new Point(mListView.Location.X, mSelectNoneLinkLabel.Location.Y);
                mSelectAllLinkLabel.Location = new Point(mSelectAllLinkLabel.Location.X - diff, mSelectAllLinkLabel.Location.Y);
            }
            // Makes the date-button panel exactly as wide as the calendar above it.
            mDeletedDatesPanel.Size = new Size(mMonthCalendar.Size.Width, mDeletedDatesPanel.Size.Height);
            mViewTypeComboBox.Text = mViewTypeComboBox.Items[0].ToString();
            mProviderComboBox.Items.Clear();
            ArrayList added = new ArrayList();
            ProcessingRules rules = ProcessingRulesManager.Instance.Rules;
            // A path row matches in two ways. The first needs an enabled "Include" rule whose path
            // equals mPath, with or without a trailing backslash. The second ignores the enabled
            // flag and the action: the row's path only has to appear inside mPath and not be a
            // drive root. For example, a row "C:\Docs" matches mPath "C:\Docs\Work" through the
            // second clause, but "C:\" never matches that way.
            foreach (ProcessingRules.PathRow row in rules.Path)
            {
                if ((row.ProcessingRuleRow.Enabled && row.ProcessingRuleRow.Action == "Include"
                    && (row.Path_text.Equals(mPath) || row.Path_text.Equals(mPath + "\\")))
                    || (!row.Path_text.EndsWith(@":\") && mPath.Contains(row.Path_text)))
                {
                    string providerId = row.ProcessingRuleRow.ProviderID;
                    string provName = string.Empty;
                    IBackupProvider prov = null;
                    // Provider ids are compared case-insensitively with each sink's id. If no sink
                    // matches, the item is still added, with an empty name and a null provider.
                    foreach (IMessageSinkController m in mMessageSinkControllers)
                    {
                        if (m.GetMessageSinkId().ToString().ToUpper() == providerId.ToUpper())
                        {
                            provName = m.GetName();
                            prov = (IBackupProvider)m.GetProvider();
                            break;
                        }
                    }
                    ProviderComboBoxItem pcbi = new ProviderComboBoxItem(providerId, provName, prov);
                    // Duplicates are filtered with ArrayList.Contains, which relies on
                    // ProviderComboBoxItem's Equals.
                    if (!added.Contains(pcbi))
                    {
                        added.Add(pcbi);
                        DBG.INFO("RestoreNamespace::RestoreNamespace_Load() - Added backup:  " + provName + ", " + providerId);
                    }
                }
            }
            // Setting the flag before binding lets the selection of the first provider load that
            // provider's dates through SetProviderInformation.
            mIsLoaded = true;
            mProviderComboBox.DataSource = added;
            mProviderComboBox.DisplayMember = "Name";
            if (mProviderComboBox.Items.Count > 0)
            {
                mProviderComboBox.SelectedIndex = 0;
            }
            else
            {
                // With no matching backup plan the user is told so and the form closes. The return
                // skips reading dates from a manifest that was never chosen.
                MsgBox.ShowMsg(null, mProductName, resourcesFormStrings.GetString("NoPlansForPathMsg.Text"),
                    MsgBox.MsgIcons.Info, MsgBox.MsgButtons.Ok);
                Close();
                return;
            }
            // Depends on mManifestPath having been set when the first provider was selected above.
            GetDeletedDateEntries();
            Activate();
            Focus();
        }
        private void mDescLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens mPath in Windows Explorer through the shell's "explore" verb. The returned
            // code is not checked.
            int error = ShellExecuteA(0, "explore", mPath, null, null, SW_SHOWNORMAL);
        }
        /// <summary>
        /// Attached to every date button's CheckedChanged event, which also fires when a button is
        /// unchecked, so only the newly checked button acts. Returning when the date is unchanged
        /// avoids a second manifest query.
        /// </summary>
        private void mSelectedDate_SelectionChanged(object sender, System.EventArgs e)
        {
            DevComponents.DotNetBar.ButtonItem button = sender as DevComponents.DotNetBar.ButtonItem;
            if (button.Checked)
            {
                string newKey = button.Text;
                if (mSelectedDateStr == newKey)
                {
                    return;
                }
                mSelectedDateStr = newKey;
                // Parsing with the current culture reverses the ToShortDateString used to build
                // the button text.
                mSelectedDate = DateTime.Parse(newKey);
                mMonthCalendar.SetDate(mSelectedDate);
                RefreshDeletionList();
                RefreshFileList();
            }
        }
        /// <summary>
        /// Any checked date button is unchecked first. A calendar day with no deletions empties the
        /// list and clears the selection.
        /// </summary>
        private void mMonthCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            string oldKey = string.Empty;
            DevComponents.DotNetBar.ButtonItem c = mDeletedDatesPanel.GetChecked();
            if (c != null)
            {
                c.Checked = false;
                oldKey = c.Text;
            }
            int index = mDeletionDates.IndexOf(e.Start.ToShortDateString());
            if (index == -1)
            {
                mListView.Items.Clear();
                mSelectedDate = DateTime.MinValue;
                mSelectedDateStr = string.Empty;
                mDeletedFileList.Clear();
                RemoveSelectedDate();
                return;
            }
            string newKey = mDeletionDates[index] as string;
            c = mDeletedDatesPanel.GetItem(newKey) as DevComponents.DotNetBar.ButtonItem;
            c.Checked = true;
            // Reloads when the list is empty or when the chosen day differs from the one whose
            // button was checked before.
            if (mListView.Items.Count == 0 || oldKey != newKey)
            {
                RefreshDeletionList();
                RefreshFileList();
            }
        }
        private void mRestoreMsgList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Row sub-items are file name, result-code text and message, so index 2 puts the full
            // message in the details box.
            ListView lv = (ListView)sender;
            if (lv.SelectedItems.Count > 0)
            {
                mRestoreMsgDetails.Text = lv.SelectedItems[0].SubItems[2].Text;
            }
            else
            {
                mRestoreMsgDetails.Text = string.Empty;
            }
        }
        /// <summary>
        /// In browse mode this button is Cancel and closes the dialog. In results mode it is Back:
        /// reloading the file list calls ShowDeletedList when the list is hidden, which brings the
        /// browser back and resets both buttons.
        /// </summary>
        private void mButton1_Click(object sender, System.EventArgs e)
        {
            if (mButton1.Text == mCancelText)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else
            {
                RefreshDeletionList();
                RefreshFileList();
                mRestoreCount = 0;
            }
        }
        /// <summary>
        /// In results mode this button is Exit and closes the dialog with OK. In browse mode it is
        /// Restore.
        /// </summary>
        private void mButton2_Click(object sender, System.EventArgs e)
        {
            if (mButton2.Text == mExitText)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                if (mListView.CheckedItems.Count == 0)
                {
                    MsgBox.ShowMsg(this, resourcesFormStrings.GetString("NoRestoreItemsSelectedCaption.Text"),
                        resourcesFormStrings.GetString("NoRestoreItemsSelectedMsg.Text"),
                        MsgBox.MsgIcons.Error, MsgBox.MsgButtons.Ok);
                    return;
                }
                else
                {
                    ArrayList fsd = new ArrayList();
                    ArrayList items = new ArrayList();
                    foreach (ListViewItem li in mListView.CheckedItems)
                    {
                        string deletedFileName = string.Empty;
                        try
                        {
                            // ToolTipText holds the full path set in RefreshFileList, which is the
                            // key the manifest needs. A file whose lookup throws is reported by
                            // its display name and left out of the restore.
                            deletedFileName = li.ToolTipText;
                            FileInstance fi = mManifest.GetLatestInstance(deletedFileName);
                            RestoreItem ri = new RestoreItem(mProvider, fi.Name, fi);
                            items.Add(ri);
                        }
                        catch (Exception exc)
                        {
                            DBG.ERROR("### RestoreNamespace::mButton2_Click() - " + exc.ToString());
                            fsd.Add(li.Text);
                        }
                    }
                    // The failed names are joined one per line, with blank lines around them, and
                    // passed as {0}, with the product name as {1}.
                    if (fsd.Count > 0)
                    {
                        string str = "\r\n";
                        foreach (string s in (string[])fsd.ToArray(typeof(string)))
                        {
                            str += "\r\n" + s;
                        }
                        str += "\r\n\r\n";
                        MsgBox.ShowMsg(this,
                            resourcesFormStrings.GetString("GetFileInfoErrorCaption.Text"),
                            string.Format(resourcesFormStrings.GetString("GetFileInfoErrorMsg.Text"), str, mProductName),
                            MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.Ok);
                    }
                    if (items.Count > 0)
                    {
                        // The result is shown later, when Notify reports FinalText or Completed;
                        // the handler queues the result display onto the form through BeginInvoke.
                        RestoreCommand command = new RestoreCommand(items, mProvider);
                        command.Notify += new ProgressEventHandler(RestoreCommand_Notify);
                        command.Run();
                    }
                    // The button stays disabled until SetButtons re-enables it after the result is
                    // shown.
                    mButton2.Enabled = false;
                }
            }
        }
        private void mSelectAllLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (ListViewItem li in mListView.Items)
            {
                li.Checked = true;
            }
        }
        private void mSelectNoneLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (ListViewItem li in mListView.Items)
            {
                li.Checked = false;
            }
        }
        private void mProviderComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ProviderComboBoxItem pcbi = (ProviderComboBoxItem)mProviderComboBox.Items[mProviderComboBox.SelectedIndex];
            // A provider is loaded when no manifest has been opened yet or when a different entry
            // is chosen.
            if (mManifest == null || mProviderComboBoxCurrentIndex != mProviderComboBox.SelectedIndex)
            {
                mProviderComboBoxCurrentIndex = mProviderComboBox.SelectedIndex;
                SetProviderInformation(pcbi);
            }
        }
        #endregion
        #region Deletion Meat
        /// <summary>
        /// This covers path and every directory level below it that EnumDirectoriesForDirectory
        /// reports.
        /// </summary>
        private void GetAllDeletedFiles(string path, long startDate, long endDate)
        {
            // dirs holds paths relative to path and grows while it is being walked. The loop
            // re-reads Count on every pass, so appended subfolders are visited too, giving a
            // breadth-first walk. For example, with C:\A containing B, which contains C, dirs
            // starts as ["B"]; visiting B appends "B\C", which is visited next.
            mDeletedFileList.Clear();
            FSItem[] items = GetDeletedFilesForFolder(path, startDate, endDate);
            foreach (FSItem dfi in items)
            {
                AddDeletedFileToList(dfi, path);
            }
            ArrayList dirs = new ArrayList(mManifest.EnumDirectoriesForDirectory(path));
            string dirPath;
            for (int i = 0; i < dirs.Count; i++)
            {
                string d = (string)dirs[i];
                dirPath = System.IO.Path.Combine(path, d);
                foreach (string sub in mManifest.EnumDirectoriesForDirectory(dirPath))
                {
                    dirs.Add(System.IO.Path.Combine(d, sub));
                }
                items = GetDeletedFilesForFolder(dirPath, startDate, endDate);
                foreach (FSItem dfi in items)
                {
                    AddDeletedFileToList(dfi, dirPath);
                }
            }
        }
        /// <summary>
        /// Rewrites item.Name to a full path before storing it. A Hashtable.Add that throws, such
        /// as for a key already present, is logged and that item is skipped.
        /// </summary>
        private void AddDeletedFileToList(FSItem item, string path)
        {
            if (item == null)
            {
                return;
            }
            try
            {
                item.Name = System.IO.Path.Combine(path, item.Name);
                // ParentId is read as a Windows file time, and only the time of day is kept,
                // because the list always covers a single day.
                string deleteTime = DateTime.FromFileTime(item.ParentId).ToShortTimeString();
                mDeletedFileList.Add(item, deleteTime);
            }
            catch (Exception e)
            {
                DBG.WARNING("*** RestoreNamespace::AddDeletedFileToList() - " + e.ToString());
            }
        }
        private FSItem[] GetDeletedFilesForFolder(string path, long startDate, long endDate)
        {
            return mManifest.EnumDeletedFileItemsForDirectory(path, startDate, endDate);
        }
        /// <summary>
        /// Rebuilds the list view from mDeletedFileList, creating one new image per file in the
        /// list that matches the current view.
        /// </summary>
        private void RefreshFileList()
        {
            // Coming back from the results view, this switches the controls back to the browser
            // before drawing.
            if (!mListView.Visible)
            {
                ShowDeletedList(true);
            }
            mListView.Items.Clear();
            mListView.BeginUpdate();
            // Removes the images added by the previous refresh. Going from the end keeps the
            // remaining indices valid, and the designer images below the saved counts are kept.
            for (int i = mImageList.Images.Count - 1; i >= mImageListCount; i--)
            {
                mImageList.Images.RemoveAt(i);
            }
            for (int i = mThumbnails.Images.Count - 1; i >= mThumbnailsCount; i--)
            {
                mThumbnails.Images.RemoveAt(i);
            }
            // A day with no deleted files left has its date taken out of the panel, the list and
            // the calendar. EndUpdate still runs before the return.
            if (mDeletedFileList.Count == 0)
            {
                RemoveSelectedDate();
                mListView.EndUpdate();
                return;
            }
            foreach (FSItem item in mDeletedFileList.Keys)
            {
                // Details view uses small shell icons, and the other views use thumbnails. The
                // index returned refers to the image list that matches the view.
                int imageIndex = 0;
                if (mCurrentView == View.Details)
                {
                    imageIndex = AddIcon(item);
                }
                else
                {
                    imageIndex = AddThumbnail(item);
                }
                ListViewItem li = new ListViewItem(System.IO.Path.GetFileName(item.Name), imageIndex);
                li.SubItems.Add(System.IO.Path.GetDirectoryName(item.Name));
                li.SubItems.Add(mDeletedFileList[item].ToString());
                // ToolTipText keeps the full path, which mButton2_Click later uses to look the
                // file up in the manifest.
                li.Tag = item.Id;
                li.ToolTipText = item.Name;
                mListView.Items.Add(li);
            }
            mListView.EndUpdate();
        }
        private int AddIcon(FSItem item)
        {
            Icon i = ExtractIcon.GetFileIcon(item.Name, ExtractIcon.IconSize.Small, false);
            mImageList.Images.Add(i);
            return mImageList.Images.Count - 1;
        }
        /// <summary>
        /// For a known image extension, this loads the stored thumbnail. If there is none, or
        /// loading fails, it uses the large shell icon. The result is scaled to the image list
        /// width.
        /// </summary>
        private int AddThumbnail(FSItem item)
        {
            Image i = null;
            int size = mThumbnails.ImageSize.Width;
            ImageViewer iv = new ImageViewer();
            string ext = System.IO.Path.GetExtension(item.Name);
            if (mImageFileExtensions.Contains("*" + ext.ToUpper()))
            {
                try
                {
                    string sFileName = System.IO.Path.GetFileNameWithoutExtension(item.Name);
                    FileInstance fi = mManifest.GetLatestInstance(item.Name);
                    // The thumbnail path is <manifest folder>\thumbs\<folder id>\<name>.<instance
                    // id><ext>. For example, photo.jpg with instance id 7 in folder id 12 resolves
                    // to thumbs\12\photo.7.jpg.
                    string thumbFileName = sFileName + "." + fi.InstanceID + ext;
                    long folderId = mManifest.GetDirectoryId(System.IO.Path.GetDirectoryName(item.Name));
                    string thumbPath = System.IO.Path.Combine(mThumbsPath, folderId.ToString());
                    string fullPath = System.IO.Path.Combine(thumbPath, thumbFileName);
                    i = Image.FromFile(fullPath);
                }
                catch
                {
                    DBG.VERBOSE("RestoreNamespace::AddThumbnail() - Error getting thumbnail for file "
                        + item.Name);
                }
            }
            if (i == null)
            {
                Icon icon = ExtractIcon.GetFileIcon(item.Name, ExtractIcon.IconSize.Large, false);
                i = icon.ToBitmap();
            }
            Image t = iv.ScaleImage(i, size);
            mThumbnails.Images.Add(t);
            return mThumbnails.Images.Count - 1;
        }

        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern int ShellExecuteA(int hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
        #endregion
        #region Provider Meat
        /// <summary>
        /// The thumbs folder sits next to the manifest file.
        /// </summary>
        private void SetProviderInformation(ProviderComboBoxItem pcbi)
        {
            mManifestPath = pcbi.GetManifestPath();
            mThumbsPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(mManifestPath), "thumbs");
            mProvider = pcbi.Provider;
            // Before Load finishes, only the path and provider are recorded.
            if (mIsLoaded)
            {
                GetDeletedDateEntries();
                // Files are reloaded only if a date is still selected after the new provider's
                // dates were read.
                if (mSelectedDate != DateTime.MinValue)
                {
                    RefreshDeletionList();
                    RefreshFileList();
                }
            }
        }
        private void GetDeletedDateEntries()
        {
            mDeletedDatesPanel.Items.Clear();
            mDateToItemMap.Clear();
            mMonthCalendar.RemoveAllBoldedDates();
            // Replaces any earlier manifest with the selected provider's SQLite manifest. Every
            // later query in this form goes through it.
            mManifest = Tanagra.DataClad.DataAccess.SqlManifestFactory.Instance.GetManifest(mManifestPath, "sqlite", false);
            mFolderId = mManifest.GetDirectoryId(mPath);
            mDeletionDates.Clear();
            GetDeletionDates(mPath);
            // Array.Sort with keys reorders the strings by their parsed dates. Sorting the strings
            // themselves would put "10/1" before "9/30".
            string[] sortedDates = (string[])mDeletionDates.ToArray(typeof(string));
            DateTime[] sortKeys = new DateTime[sortedDates.Length];
            for (int k = 0; k < sortedDates.Length; k++)
            {
                sortKeys[k] = DateTime.Parse(sortedDates[k]);
            }
            Array.Sort(sortKeys, sortedDates);
            mDeletionDates.Clear();
            mDeletionDates.AddRange(sortedDates);
            mDeletedDatesPanel.Items.Clear();
            // Stays 0 when the preselected date is not found, so the earliest date's button gets
            // checked.
            int selectedIndex = 0;
            foreach (string d in mDeletionDates)
            {
                DevComponents.DotNetBar.ButtonItem item = new DevComponents.DotNetBar.ButtonItem(d, d);
                item.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
                item.Image = mCalImageList.Images[0];
                item.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
                item.CheckedChanged += new System.EventHandler(mSelectedDate_SelectionChanged);
                item.OptionGroup = "dates";
                int index = mDeletedDatesPanel.Items.Add(item);
                if (!mDateToItemMap.Contains(d))
                {
                    mDateToItemMap.Add(d, index);
                }
                if (mSelectedDateStr == d)
                {
                    selectedIndex = index;
                }
                mMonthCalendar.AddBoldedDate(DateTime.Parse(d));
            }
            if (mDeletionDates.Count > 0)
            {
                // With no preselected date, the earliest date becomes the selection. A preselected
                // date absent from this provider's dates is cleared.
                if (mSelectedDate == DateTime.MinValue || mSelectedDateStr == string.Empty)
                {
                    mSelectedDateStr = mDeletionDates[0].ToString();
                    mSelectedDate = DateTime.Parse(mSelectedDateStr);
                }
                else if (!mDeletionDates.Contains(mSelectedDateStr))
                {
                    mSelectedDateStr = string.Empty;
                    mSelectedDate = DateTime.MinValue;
                }
            }
            mMonthCalendar.UpdateBoldedDates();
            if (mDeletedDatesPanel.Items.Count > 0)
            {
                DevComponents.DotNetBar.ButtonItem item = mDeletedDatesPanel.Items[selectedIndex] as DevComponents.DotNetBar.ButtonItem;
                item.Checked = true;
            }
            mDeletedDatesPanel.Refresh();
        }
        /// <summary>
        /// Recurses depth-first through every subfolder. The manifest returns deletion times as
        /// file-time strings, which are reduced to short dates and stored once each.
        /// </summary>
        private void GetDeletionDates(string path)
        {
            string[] dictionary = mManifest.EnumDeletedDatesForDirectory(path);
            string cDate;
            foreach (string date in dictionary)
            {
                cDate = DateTime.FromFileTime(Convert.ToInt64(date)).ToShortDateString();
                if (!mDeletionDates.Contains(cDate))
                {
                    mDeletionDates.Add(cDate);
                }
            }
            string[] dirs = mManifest.EnumDirectoriesForDirectory(path);
            foreach (string dir in dirs)
            {
                GetDeletionDates(System.IO.Path.Combine(path, dir));
            }
        }
        /// <summary>
        /// Drops the current date from the checked panel button, from mDeletionDates and from the
        /// calendar's bold dates. It does nothing when no date is selected.
        /// </summary>
        private void RemoveSelectedDate()
        {
            if (mSelectedDate == DateTime.MinValue || mSelectedDateStr == string.Empty)
            {
                return;
            }
            DevComponents.DotNetBar.ButtonItem buttonItem = mDeletedDatesPanel.GetChecked();
            if (buttonItem != null)
            {
                mDeletedDatesPanel.Items.Remove(buttonItem);
            }
            mDeletionDates.Remove(mSelectedDateStr);
            mMonthCalendar.RemoveBoldedDate(mSelectedDate);
            mMonthCalendar.UpdateBoldedDates();
        }
        private void RefreshDeletionList()
        {
            try
            {
                // With no date selected, the list is emptied, so the next RefreshFileList shows
                // nothing.
                if (mSelectedDateStr == string.Empty || mSelectedDate == DateTime.MinValue)
                {
                    mDeletedFileList.Clear();
                    return;
                }
                mMonthCalendar.SetDate(mSelectedDate);
                // Covers exactly one local day: the time of day is dropped, so 15:30 on a given
                // day becomes that day's 00:00, and the end is the next day's 00:00. ToFileTime
                // converts both to UTC file times for the manifest query.
                DateTime date1 = new DateTime(mSelectedDate.Year, mSelectedDate.Month, mSelectedDate.Day);
                DateTime date2 = date1.AddDays(1.0);
                GetAllDeletedFiles(mPath, date1.ToFileTime(), date2.ToFileTime());
            }
            catch (Exception e)
            {
                DBG.ERROR("RestoreNamespace - unable to retrieve deletion information: " + e.ToString());
            }
        }
        #region Restore Meat
        /// <summary>
        /// FinalText shows the completion view and Completed shows the cancelled view; both are
        /// queued onto the form with BeginInvoke. Error and Info notifications are stored, and
        /// Count notifications add to mRestoreCount. ResultCode notifications are ignored.
        /// </summary>
        private void RestoreCommand_Notify(object sender, ProgressEventArgs args)
        {
            switch (args.Type)
            {
                case ProgressType.ResultCode:
                    return;
                case ProgressType.FinalText:
                    {
                        DBG.INFO("RestoreNameSpace::command_Notify() - Restore done");
                        this.BeginInvoke(new MethodInvoker(ShowRestoreComplete));
                        break;
                    }
                case ProgressType.Completed:
                    {
                        DBG.INFO("RestoreNameSpace::command_Notify() - Restore cancelled");
                        this.BeginInvoke(new MethodInvoker(ShowRestoreCancelled));
                        break;
                    }
                case ProgressType.Error:
                    {
                        DBG.WARNING("*** RestoreNameSpace::command_Notify() - Restore error = " + args.Message);
                        // Stored as the base type. ShowRestoreErrors later casts each entry to
                        // RestoreProgressEventArgs.
                        mRestoreErrors.Add(args);
                        break;
                    }
                case ProgressType.Info:
                    {
                        DBG.INFO("RestoreNameSpace::command_Notify() - Restore message = " + args.Message);
                        mRestoreInfo.Add(args);
                        break;
                    }
                case ProgressType.Count:
                    {
                        mRestoreCount++;
                        break;
                    }
            }
        }
        private void ShowRestoreComplete()
        {
            // The heading is uppercased. The folder line is added only when at least one Count
            // notification arrived.
            string s = resourcesFormStrings.GetString("RestoreComplete.Text").ToUpper();
            if (mRestoreCount > 0)
            {
                s += "\r\n" + string.Format(resourcesFormStrings.GetString("RestoreToFolderComplete.Text"), mPath);
            }
            ShowRestoreResult(true, s);
        }
        private void ShowRestoreCancelled()
        {
            string msg = string.Format("{0}\r\n{1}",
                resourcesFormStrings.GetString("RestoreCancelled.Text").ToUpper(),
                string.Format(resourcesFormStrings.GetString("RestoreToFolderCancelled.Text"),
                mPath));
            ShowRestoreResult(false, msg);
        }
        /// <summary>
        /// SetButtons runs last because it reads mListView.Visible, which ShowErrorsInfo has just
        /// set to false, so the buttons become Back and Exit.
        /// </summary>
        private void ShowRestoreResult(bool bChangeDesc, string sDescMsg)
        {
            ShowErrorsInfo(bChangeDesc);
            ShowDescLabel(sDescMsg);
            SetButtons();
        }
        /// <summary>
        /// After everything is hidden and the message list is cleared, the results controls become
        /// visible only if errors or info messages were collected.
        /// </summary>
        private void ShowErrorsInfo(bool bChangeDesc)
        {
            HideAll();
            ShowDeletedList(false);
            ShowRestoreMsgList(false);
            if (mRestoreErrors.Count > 0)
            {
                DBG.INFO("RestoreNameSpace::ShowErrorsInfo() - Errors detected during restore. Showing error dialog...");
                ShowRestoreErrors(bChangeDesc);
            }
            if (mRestoreInfo.Count > 0)
            {
                DBG.INFO("RestoreNameSpace::ShowErrorsInfo() - Additional info during restore.  Showing info messages...");
                ShowRestoreInfo();

            }
        }
        private void ShowRestoreErrors(bool bChangeDesc)
        {
            if (bChangeDesc)
            {
                string msg = string.Format("{0}\r\n{1}",
                resourcesFormStrings.GetString("RestoreError.Text").ToUpper(),
                string.Format(resourcesFormStrings.GetString("RestoreToFolderErrors.Text"),
                mPath));
                ShowDescLabel(msg);
            }
            // The label format receives the form's window title as {0}.
            mRestoreMsgLabel.Text = string.Format(resourcesFormStrings.GetString("RestoreErrorMessage.Text"), Text);
            try
            {
                // An entry that is not a RestoreProgressEventArgs throws here and is logged. The
                // list is cleared either way.
                foreach (RestoreProgressEventArgs e in mRestoreErrors)
                {
                    ListViewItem li = new ListViewItem(e.FileName);
                    li.SubItems.Add(ResultCodes.ResultCodeText(e.Result));
                    li.SubItems.Add(e.Message);
                    mRestoreMsgList.Items.Add(li);
                }
                ShowRestoreMsgList(true);
            }
            catch (Exception e)
            {
                DBG.ERROR("### RestoreNamespace::ShowRestoreErrors() - " + e.ToString());
            }
            mRestoreErrors.Clear();
        }
        private void ShowRestoreInfo()
        {
            // Appends to the label text set by ShowRestoreErrors. When there were no errors, the
            // label was already emptied by ShowRestoreMsgList(false).
            mRestoreMsgLabel.Text += "\r\n"
                + string.Format(resourcesFormStrings.GetString("RestoreAdditionalMessage.Text"));
            try
            {
                foreach (RestoreProgressEventArgs e in mRestoreInfo)
                {
                    ListViewItem li = new ListViewItem(e.FileName);
                    li.SubItems.Add(ResultCodes.ResultCodeText(e.Result));
                    li.SubItems.Add(e.Message);
                    mRestoreMsgList.Items.Add(li);
                }
                ShowRestoreMsgList(true);
            }
            catch (Exception e)
            {
                DBG.ERROR("### RestoreNamespace::ShowRestoreInfo() - " + e.ToString());
            }
            mRestoreInfo.Clear();
        }
        #endregion
        #endregion
        #region UI
        /// <summary>
        /// Shows the text of the column under the cursor, except in LargeIcon view. The column is
        /// found by adding up widths: with widths 150, 200 and 100, X 220 lies between 150 and 350,
        /// so the location column is used. A cursor exactly on a boundary finds no column and shows
        /// an empty tip.
        /// </summary>
        private void mListView_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem lvi = mListView.GetItemAt(e.X, e.Y);
            if (lvi == null)
            {
                return;
            }
            if (mCurrentView == View.LargeIcon)
            {
                return;
            }
            string tip = null;
            int width = 0;
            int sum = 0;
            for (int i = 0; i < mListView.Columns.Count; i++)
            {
                sum = width + mListView.Columns[i].Width;
                if (e.X > width && e.X < sum)
                {
                    tip = lvi.SubItems[i].Text;
                    break;
                }
                width = sum;
            }
            if (tip == null)
            {
                mToolTip.Show(string.Empty, mListView);
                return;
            }
            try
            {
                string t = tip;
                // Wraps long text by inserting "\r" after the first backslash found at or after
                // each 50-character step. If there is none it uses a space, and if there is
                // neither it stops wrapping.
                for (int i = 50; i < t.Length; i += 50)
                {
                    int backslash = t.IndexOf("\\", i);
                    if (backslash > 0)
                    {
                        i = backslash;
                    }
                    else
                    {
                        int space = t.IndexOf(" ", i);
                        if (space > 0)
                        {
                            i = space;
                        }
                        else
                        {
                            break;
                        }
                    }
                    tip = tip.Insert(i + 1, "\r");
                }
                mToolTip.IsBalloon = false;
                // The tip is placed below the hovered row, at the cursor's X.
                mToolTip.Show(tip, mListView, e.X, lvi.Position.Y + lvi.Bounds.Height * 2);
            }
            catch
            {
            }
        }
        private void mListView_MouseLeave(object sender, EventArgs e)
        {
            mToolTip.Hide(mListView);
        }
        /// <summary>
        /// Index 1 selects Details, and any other index selects LargeIcon. The list is rebuilt only
        /// when the view actually changes, because the images it needs come from a different image
        /// list.
        /// </summary>
        private void mViewTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (mViewTypeComboBox.SelectedIndex)
            {
                case 1:
                    {
                        mCurrentView = View.Details;
                        mListView.ShowItemToolTips = false;
                        break;
                    }
                case 0:
                default:
                    {
                        mCurrentView = View.LargeIcon;
                        mListView.ShowItemToolTips = true;
                        mListView.Alignment = ListViewAlignment.Default;
                        mListView.Alignment = ListViewAlignment.Top;
                        break;
                    }
            }
            if (mCurrentView != mListView.View)
            {
                mListView.View = mCurrentView;
                RefreshFileList();
            }
        }
        private void HideAll()
        {
            mDescLinkLabel.Visible = false;
            mDeleteDatesLabel.Visible = false;
            mDeletedDatesPanel.Visible = false;
            mMonthCalendar.Visible = false;
            mListView.Visible = false;
            mDeletedListLabel.Visible = false;
            mViewTypeLabel.Visible = false;
            mViewTypeComboBox.Visible = false;
            mSelectAllLinkLabel.Visible = false;
            mSelectNoneLinkLabel.Visible = false;
            mRestoreMsgLabel.Visible = false;
            mRestoreMsgList.Visible = false;
            mProviderComboBox.Visible = false;
            mRestoreMsgDetails.Visible = false;
        }
        /// <summary>
        /// Switches between the browser controls and the results controls. Hiding the browser also
        /// clears the old results rows and details. The description and buttons are then reset to
        /// match the new state.
        /// </summary>
        private void ShowDeletedList(bool bShow)
        {
            mDeleteDatesLabel.Visible = bShow;
            mDeletedDatesPanel.Visible = bShow;
            mMonthCalendar.Visible = bShow;
            mListView.Visible = bShow;
            mDeletedListLabel.Visible = bShow;
            mViewTypeLabel.Visible = bShow;
            mViewTypeComboBox.Visible = bShow;
            mSelectAllLinkLabel.Visible = bShow;
            mProviderComboBox.Visible = bShow;
            mSelectNoneLinkLabel.Visible = bShow;
            mRestoreMsgLabel.Visible = !bShow;
            mRestoreMsgList.Visible = !bShow;
            mRestoreMsgDetails.Visible = !bShow;
            if (!bShow)
            {
                mRestoreMsgList.Items.Clear();
                mRestoreMsgDetails.Text = string.Empty;
            }
            ShowDescLabel(string.Empty);
            SetButtons();
        }
        /// <summary>
        /// Hiding also clears the label, rows and details, so the next restore starts from an empty
        /// results view.
        /// </summary>
        private void ShowRestoreMsgList(bool bShow)
        {
            mRestoreMsgLabel.Visible = bShow;
            mRestoreMsgList.Visible = bShow;
            mRestoreMsgDetails.Visible = bShow;
            if (!bShow)
            {
                mRestoreMsgLabel.Text = string.Empty;
                mRestoreMsgList.Items.Clear();
                mRestoreMsgDetails.Text = string.Empty;
            }
        }
        /// <summary>
        /// An empty message restores the path description while the browser is visible and blanks
        /// it otherwise. The link area covers mPath only when the text contains it; otherwise the
        /// text has no link.
        /// </summary>
        private void ShowDescLabel(string msg)
        {
            if (msg != null && msg != string.Empty)
            {
                mDescLinkLabel.Text = msg;
            }
            else
            {
                if (mDeletedListLabel.Visible)
                {
                    mDescLinkLabel.Text = string.Format(mOriginalDesc, mPath);
                }
                else
                {
                    mDescLinkLabel.Text = string.Empty;
                }
            }
            if (mDescLinkLabel.Text.Contains(mPath))
            {
                mDescLinkLabel.LinkArea = new LinkArea(mDescLinkLabel.Text.IndexOf(mPath), mPath.Length);
            }
            else
            {
                mDescLinkLabel.LinkArea = new LinkArea(0, 0);
            }
            mDescLinkLabel.Visible = true;
        }
        /// <summary>
        /// The texts set here are what mButton1_Click and mButton2_Click compare against. Both
        /// buttons are re-enabled, including Restore after it was disabled during a restore.
        /// </summary>
        private void SetButtons()
        {

            if (mListView.Visible)
            {
                mButton1.Text = mCancelText;
                mButton2.Text = mRestoreText;
            }
            else
            {
                mButton1.Text = mBackText;
                mButton2.Text = mExitText;
            }
            mButton1.Enabled = true;
            mButton2.Enabled = true;

        }
        #endregion
    }
}
