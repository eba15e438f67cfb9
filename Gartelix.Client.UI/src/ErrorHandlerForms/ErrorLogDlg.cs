/*
 * Shows a job's recorded file errors from a per-job SQLite file and, when branding enables it, a
 * second tab bound to the message sink's log. The constructor works out the database path from the
 * message sink id, and the database wrapper is only created when FileErrorDB is first read, which
 * happens when Load fills the list. The checkable list view drives the rest: selecting a row fills
 * the long description, column clicks re-sort it, and mouse moves show a wrapped tooltip for the
 * cell under the cursor. The clear buttons remove entries from both the database and the list, and
 * the transient-errors checkbox writes its state back to the file-error config.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

using Tanagra.Utility;
using Tanagra.DataClad;
using Tanagra.DataClad.Utility;

namespace Gartelix.Client.UI.ErrorHandlerForms
{
	public class ErrorLogDlg : System.Windows.Forms.Form
    {
		/// <summary>
		/// Supplies the caption and message text shown when the hide-transient checkbox is checked.
		/// </summary>
		private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Tanagra.BMU.Tools.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());

		/// <summary>
		/// Built from the branding language; it is used as the UI culture and to format error
		/// timestamps.
		/// </summary>
		private System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(Branding.Instance.Language, false);

		private ErrorLogColumnSorter lvwColumnSorter;
		/// <summary>
		/// Stays null until the FileErrorDB property creates it.
		/// </summary>
		private SQLiteFileError mFileErrorDB;
		private IMessageSinkController mMessageSinkController;

		private string mProductName = string.Empty;
		private string mJobId = string.Empty;
		private string mJobIdPath = string.Empty;

		private string mPreviousToolTipText = string.Empty;
		/// <summary>
		/// Set while the constructor loads the checkbox from config, so the CheckedChanged handler
		/// neither shows its message nor writes the value straight back.
		/// </summary>
		private bool mIgnoreCheck = false;
		private System.Windows.Forms.ListView mListView;
		private System.Windows.Forms.ColumnHeader mErrorColumm;
		private System.Windows.Forms.ColumnHeader mErrorDescriptionColumn;
		private System.Windows.Forms.ColumnHeader mFilePathColumn;
		private System.Windows.Forms.ImageList mErrorImageList;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ColumnHeader mFileNameColumn;
		private Tanagra.Utility.CustomButton mCloseButton;
		private System.Windows.Forms.Label label1;
		private Tanagra.Utility.CustomButton mClearCheckedButton;
		private Tanagra.Utility.CustomButton mClearAllButton;
		private System.Windows.Forms.ToolTip mListViewToolTip;
		private System.Windows.Forms.ColumnHeader mErrorTimeColumn;
		private System.Windows.Forms.TextBox mLongDescriptionLabel;
		private System.Windows.Forms.PictureBox mLogoPic;
		private System.Windows.Forms.CheckBox mHideTransientCheckBox;
		private System.Windows.Forms.TabControl mTabControl;
		private System.Windows.Forms.TabPage mErrorLogTab;
		private System.Windows.Forms.TabPage mBackupLogTab;
		private Tanagra.BMU.Tools.MessageListBox messageListBox1;
		private Tanagra.Utility.CustomButton mCloseButton2;
		private System.ComponentModel.IContainer components;

		public ErrorLogDlg(IMessageSinkController messageSinkController)
		{
			// Must run before InitializeComponent, because ApplyResources picks localized
			// resources by the current UI culture.
			Thread.CurrentThread.CurrentUICulture = ci;

			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();

			mMessageSinkController = messageSinkController;

			// Must follow the assignment above, since DoBranding may bind the message list to
			// mMessageSinkController.GetLog().
			DoBranding();

			mJobId = mMessageSinkController.GetMessageSinkId().ToString();
			mJobIdPath = ConfigManager.Instance.AppDataPath("");
			// For sink id 42 this appends \instances\42\42-errors.db3 to the application data
			// path.
			mJobIdPath = mJobIdPath + "\\instances\\" + mJobId + "\\" + mJobId + "-errors.db3";

			DBG.INFO("ErrorLogDlg::ErrorLogDlg() - ***** " + mJobIdPath);

			// The localized title holds a {0} placeholder that receives the sink's name.
			this.Text = string.Format(this.Text, mMessageSinkController.GetName());

			string providerType =InstanceManager.Instance.GetSettingStr(mJobId, "Instance", "ProviderTypeID", string.Empty);

			lvwColumnSorter = new ErrorLogColumnSorter();

			// make sure the check will not be updated
			mIgnoreCheck = true;

			// A missing setting falls back to "True", so the box starts checked by default.
			mHideTransientCheckBox.Checked = Convert.ToBoolean(ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.FileErrorCfgURL, "Behavior", "HideTransientErrors", Boolean.TrueString));		

			// reset the check 
			mIgnoreCheck = false;
		}
		
		public ErrorLogDlg(IMessageSinkController  messageSinkController, bool selectErrorLog) : this(messageSinkController)
		{
			if (selectErrorLog)
			{
				// Looks the tab up by reference because DoBranding may have removed the backup
				// tab, which shifts tab positions.
				mTabControl.SelectedIndex = mTabControl.TabPages.IndexOf(mErrorLogTab);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorLogDlg));
			this.mErrorImageList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.mLongDescriptionLabel = new System.Windows.Forms.TextBox();
			this.mCloseButton = new Tanagra.Utility.CustomButton();
			this.mClearCheckedButton = new Tanagra.Utility.CustomButton();
			this.label1 = new System.Windows.Forms.Label();
			this.mClearAllButton = new Tanagra.Utility.CustomButton();
			this.mListViewToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mLogoPic = new System.Windows.Forms.PictureBox();
			this.mHideTransientCheckBox = new System.Windows.Forms.CheckBox();
			this.mTabControl = new System.Windows.Forms.TabControl();
			this.mBackupLogTab = new System.Windows.Forms.TabPage();
			this.mCloseButton2 = new Tanagra.Utility.CustomButton();
			this.messageListBox1 = new Tanagra.BMU.Tools.MessageListBox();
			this.mErrorLogTab = new System.Windows.Forms.TabPage();
			this.mListView = new System.Windows.Forms.ListView();
			this.mErrorColumm = new System.Windows.Forms.ColumnHeader();
			this.mErrorTimeColumn = new System.Windows.Forms.ColumnHeader();
			this.mErrorDescriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.mFileNameColumn = new System.Windows.Forms.ColumnHeader();
			this.mFilePathColumn = new System.Windows.Forms.ColumnHeader();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).BeginInit();
			this.mTabControl.SuspendLayout();
			this.mBackupLogTab.SuspendLayout();
			this.mErrorLogTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// mErrorImageList
			// 
			this.mErrorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mErrorImageList.ImageStream")));
			this.mErrorImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.mErrorImageList.Images.SetKeyName(0, "");
			this.mErrorImageList.Images.SetKeyName(1, "");
			this.mErrorImageList.Images.SetKeyName(2, "");
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.mLongDescriptionLabel);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// mLongDescriptionLabel
			// 
			this.mLongDescriptionLabel.AcceptsReturn = true;
			this.mLongDescriptionLabel.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.mLongDescriptionLabel, "mLongDescriptionLabel");
			this.mLongDescriptionLabel.Name = "mLongDescriptionLabel";
			this.mLongDescriptionLabel.ReadOnly = true;
			// 
			// mCloseButton
			// 
			resources.ApplyResources(this.mCloseButton, "mCloseButton");
			this.mCloseButton.BackColor = System.Drawing.Color.Transparent;
			this.mCloseButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton.ClickImage")));
			this.mCloseButton.CornerRadius = 0;
			this.mCloseButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mCloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mCloseButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton.DisableImage")));
			this.mCloseButton.ForeColor = System.Drawing.Color.Black;
			this.mCloseButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton.HoverImage")));
			this.mCloseButton.Name = "mCloseButton";
			this.mCloseButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton.NormalImage")));
			this.mCloseButton.ShieldIcon = false;
			this.mCloseButton.Click += new System.EventHandler(this.mCloseButton_Click);
			// 
			// mClearCheckedButton
			// 
			resources.ApplyResources(this.mClearCheckedButton, "mClearCheckedButton");
			this.mClearCheckedButton.BackColor = System.Drawing.Color.Transparent;
			this.mClearCheckedButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mClearCheckedButton.ClickImage")));
			this.mClearCheckedButton.CornerRadius = 0;
			this.mClearCheckedButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mClearCheckedButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mClearCheckedButton.DisableImage")));
			this.mClearCheckedButton.ForeColor = System.Drawing.Color.Black;
			this.mClearCheckedButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mClearCheckedButton.HoverImage")));
			this.mClearCheckedButton.Name = "mClearCheckedButton";
			this.mClearCheckedButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mClearCheckedButton.NormalImage")));
			this.mClearCheckedButton.ShieldIcon = false;
			this.mClearCheckedButton.Click += new System.EventHandler(this.mClearButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Name = "label1";
			// 
			// mClearAllButton
			// 
			resources.ApplyResources(this.mClearAllButton, "mClearAllButton");
			this.mClearAllButton.BackColor = System.Drawing.Color.Transparent;
			this.mClearAllButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mClearAllButton.ClickImage")));
			this.mClearAllButton.CornerRadius = 0;
			this.mClearAllButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mClearAllButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mClearAllButton.DisableImage")));
			this.mClearAllButton.ForeColor = System.Drawing.Color.Black;
			this.mClearAllButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mClearAllButton.HoverImage")));
			this.mClearAllButton.Name = "mClearAllButton";
			this.mClearAllButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mClearAllButton.NormalImage")));
			this.mClearAllButton.ShieldIcon = false;
			this.mClearAllButton.Click += new System.EventHandler(this.mClearAllButton_Click);
			// 
			// mListViewToolTip
			// 
			this.mListViewToolTip.AutoPopDelay = 5000;
			this.mListViewToolTip.InitialDelay = 1000;
			this.mListViewToolTip.ReshowDelay = 500;
			// 
			// mLogoPic
			// 
			this.mLogoPic.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mLogoPic, "mLogoPic");
			this.mLogoPic.Name = "mLogoPic";
			this.mLogoPic.TabStop = false;
			// 
			// mHideTransientCheckBox
			// 
			resources.ApplyResources(this.mHideTransientCheckBox, "mHideTransientCheckBox");
			this.mHideTransientCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.mHideTransientCheckBox.Name = "mHideTransientCheckBox";
			this.mHideTransientCheckBox.UseVisualStyleBackColor = false;
			this.mHideTransientCheckBox.CheckedChanged += new System.EventHandler(this.mHideTransientCheckBox_CheckedChanged);
			// 
			// mTabControl
			// 
			resources.ApplyResources(this.mTabControl, "mTabControl");
			this.mTabControl.Controls.Add(this.mBackupLogTab);
			this.mTabControl.Controls.Add(this.mErrorLogTab);
			this.mTabControl.Name = "mTabControl";
			this.mTabControl.SelectedIndex = 0;
			// 
			// mBackupLogTab
			// 
			this.mBackupLogTab.BackColor = System.Drawing.Color.White;
			this.mBackupLogTab.Controls.Add(this.mCloseButton2);
			this.mBackupLogTab.Controls.Add(this.messageListBox1);
			resources.ApplyResources(this.mBackupLogTab, "mBackupLogTab");
			this.mBackupLogTab.Name = "mBackupLogTab";
			this.mBackupLogTab.UseVisualStyleBackColor = true;
			// 
			// mCloseButton2
			// 
			resources.ApplyResources(this.mCloseButton2, "mCloseButton2");
			this.mCloseButton2.BackColor = System.Drawing.Color.Transparent;
			this.mCloseButton2.ClickImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton2.ClickImage")));
			this.mCloseButton2.CornerRadius = 0;
			this.mCloseButton2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mCloseButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCloseButton2.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton2.DisableImage")));
			this.mCloseButton2.ForeColor = System.Drawing.Color.Black;
			this.mCloseButton2.HoverImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton2.HoverImage")));
			this.mCloseButton2.Name = "mCloseButton2";
			this.mCloseButton2.NormalImage = ((System.Drawing.Image)(resources.GetObject("mCloseButton2.NormalImage")));
			this.mCloseButton2.ShieldIcon = false;
			this.mCloseButton2.Click += new System.EventHandler(this.mCloseButton2_Click);
			// 
			// messageListBox1
			// 
			resources.ApplyResources(this.messageListBox1, "messageListBox1");
			this.messageListBox1.DataSource = null;
			this.messageListBox1.Name = "messageListBox1";
			// 
			// mErrorLogTab
			// 
			this.mErrorLogTab.BackColor = System.Drawing.Color.White;
			this.mErrorLogTab.Controls.Add(this.mClearCheckedButton);
			this.mErrorLogTab.Controls.Add(this.mLogoPic);
			this.mErrorLogTab.Controls.Add(this.mHideTransientCheckBox);
			this.mErrorLogTab.Controls.Add(this.label1);
			this.mErrorLogTab.Controls.Add(this.mCloseButton);
			this.mErrorLogTab.Controls.Add(this.mClearAllButton);
			this.mErrorLogTab.Controls.Add(this.mListView);
			this.mErrorLogTab.Controls.Add(this.groupBox1);
			this.mErrorLogTab.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.mErrorLogTab, "mErrorLogTab");
			this.mErrorLogTab.Name = "mErrorLogTab";
			this.mErrorLogTab.UseVisualStyleBackColor = true;
			// 
			// mListView
			// 
			resources.ApplyResources(this.mListView, "mListView");
			this.mListView.AutoArrange = false;
			this.mListView.CheckBoxes = true;
			this.mListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.mErrorColumm,
			this.mErrorTimeColumn,
			this.mErrorDescriptionColumn,
			this.mFileNameColumn,
			this.mFilePathColumn});
			this.mListView.FullRowSelect = true;
			this.mListView.HideSelection = false;
			this.mListView.MultiSelect = false;
			this.mListView.Name = "mListView";
			this.mListView.SmallImageList = this.mErrorImageList;
			this.mListView.UseCompatibleStateImageBehavior = false;
			this.mListView.View = System.Windows.Forms.View.Details;
			this.mListView.Resize += new System.EventHandler(this.mListView_Resize);
			this.mListView.SelectedIndexChanged += new System.EventHandler(this.mListView_SelectedIndexChanged);
			this.mListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.mListView_ColumnClick);
			this.mListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mListView_MouseMove);
			this.mListView.MouseLeave += new System.EventHandler(this.mListView_MouseLeave);
			// 
			// mErrorColumm
			// 
			resources.ApplyResources(this.mErrorColumm, "mErrorColumm");
			// 
			// mErrorTimeColumn
			// 
			resources.ApplyResources(this.mErrorTimeColumn, "mErrorTimeColumn");
			// 
			// mErrorDescriptionColumn
			// 
			resources.ApplyResources(this.mErrorDescriptionColumn, "mErrorDescriptionColumn");
			// 
			// mFileNameColumn
			// 
			resources.ApplyResources(this.mFileNameColumn, "mFileNameColumn");
			// 
			// mFilePathColumn
			// 
			resources.ApplyResources(this.mFilePathColumn, "mFilePathColumn");
			// 
			// ErrorLogDlg
			// 
			this.AcceptButton = this.mCloseButton;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.mTabControl);
			this.DoubleBuffered = true;
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "ErrorLogDlg";
			this.Load += new System.EventHandler(this.ErrorLogDlg_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ErrorLogDlg_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).EndInit();
			this.mTabControl.ResumeLayout(false);
			this.mBackupLogTab.ResumeLayout(false);
			this.mErrorLogTab.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/////////////////////////////////////////////////////////////////////////////
		//
		// DO BRANDING
		//
		private void DoBranding()
		{
			Branding b = Branding.Instance;

			//connect the brand basics - font, window image, and background
			b.SetFont(this as Control);
			b.SetWindowIcon(this as Form);
			b.SetWindowBackground(this as Form);
			b.SetImage(mLogoPic);

			//Get the product name from the Branding config and set the label
			mProductName = b.GetName(Branding.NameType.ProductName);
			// The label's resource text carries a {0} placeholder for the branded product name.
			label1.Text = string.Format(label1.Text, mProductName);

			bool showBackupErrorTab = b.GetValue(Branding.Config.BackupErrorTab, false);
			
			// Without the backup tab the message list never gets a data source.
			if (showBackupErrorTab == false)
			{
				mTabControl.TabPages.Remove(mBackupLogTab);
			}
			else
			{
				messageListBox1.DataSource = mMessageSinkController.GetLog();
			}

			//send buttons to correct images
			mCloseButton.SetButtonStyle(CustomButton.ButtonStyle.Normal);
			mCloseButton2.SetButtonStyle(CustomButton.ButtonStyle.Normal);
			mClearAllButton.SetButtonStyle(CustomButton.ButtonStyle.Normal);
			mClearCheckedButton.SetButtonStyle(CustomButton.ButtonStyle.Normal);
		}

		/// <summary>
		/// Creates the SQLite wrapper on first access and reuses it for every later read, removal
		/// and purge.
		/// </summary>
		private SQLiteFileError FileErrorDB
		{
			get
			{
				if (mFileErrorDB == null)
				{
					mFileErrorDB = new SQLiteFileError(mJobIdPath);           
				}

				return mFileErrorDB;
			}
		}

		private void LoadErrors()
		{
			mListView.BeginUpdate();
			mListView.Items.Clear();

			// Each element is cast to AutoBackupErrorItem in the loop, so any other type would
			// throw.
			ArrayList al = FileErrorDB.GetAll();

			foreach (AutoBackupErrorItem item in al)
			{
				AddItemToListView(item);
			}

			// Assigning the sorter while updates are suspended sorts the freshly added items once.
			mListView.ListViewItemSorter = lvwColumnSorter;

			mListView.EndUpdate();
		}

		/// <summary>
		/// Builds one row whose five cells follow the column order: an empty first cell, timestamp,
		/// short description, file name and full path.
		/// </summary>
		private void AddItemToListView(AutoBackupErrorItem item)
		{
			string[] array = new string[5];
			DataRow drow = null;
			drow = ErrorDefinitions.Instance.Select(((int)item.ErrorID).ToString()); 
			ErrorDefinitions.FileErrorResultCode returnCode = (ErrorDefinitions.FileErrorResultCode) item.ErrorID;

			array[0] = string.Empty;
			array[1] = item.FileTimeStamp.ToString("G", ci);
			
			// Only a definition with an Image value supplies the short text; error 5 would then
			// read "short text (5)", and otherwise the enum name is shown.
			if (drow != null && drow["Image"] != DBNull.Value)
			{
				array[2] = string.Format("{0} ({1})", drow["short_text"].ToString(), (int)item.ErrorID);
    		}
			else
			{
				array[2] = returnCode.ToString();
			}

			// build the file columns
			
			array[3] = Path.GetFileName(item.FileName);
			// The full path in this cell is the key mClearButton_Click passes to
			// FileErrorDB.Remove.
			array[4] = item.FileName;

			ListViewItem lvItem;

			if (drow != null && drow["Image"] != DBNull.Value)
			{
				// The Image value is used as an index into mErrorImageList.
				lvItem = new ListViewItem(array, (int)drow["Image"]);
			}
			else
			{
				lvItem = new ListViewItem(array);
			}
			// The original item is kept so the selection handler can read its error id and file
			// name.
			lvItem.Tag = item;
			mListView.Items.Add(lvItem);
		}

		private void ErrorLogDlg_Load(object sender, System.EventArgs e)
		{
			LoadErrors();

			if (mListView.Items.Count > 0)
			{
				// Selecting the first row raises SelectedIndexChanged, which fills the description
				// box.
				mListView.Items[0].Selected = true;
			}
		}

		private void mListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Cleared first, so the box stays empty when nothing is selected or the error has no
			// definition.
			mLongDescriptionLabel.Text = string.Empty;

			ListView list = (ListView) sender;

			if (list.SelectedItems.Count > 0)
			{
				DataRow drow = null;

				AutoBackupErrorItem errorItem = (AutoBackupErrorItem) list.SelectedItems[0].Tag;

				if (errorItem != null)
				{
					ErrorDefinitions errorDefs = ErrorDefinitions.Instance;
					drow = errorDefs.Select(((int)errorItem.ErrorID).ToString()); 

					if (drow != null)
					{
						string longDescription = errorDefs.GetLongDescription((ErrorDefinitions.FileErrorResultCode)errorItem.ErrorID, errorItem.FileName);
						// Shows the enum name, a blank line, then the long description built for
						// that file.
						mLongDescriptionLabel.Text = ((ErrorDefinitions.FileErrorResultCode)errorItem.ErrorID).ToString() + "\r\n\r\n" + longDescription;
					}
				}
			}
		}

		/// <summary>
		/// Clicking the sorted column flips its direction, and clicking any other column sorts it
		/// ascending; Sort uses lvwColumnSorter because LoadErrors installed it.
		/// </summary>
		private void mListView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			if ( e.Column == lvwColumnSorter.SortColumn )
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
			mListView.Sort();
		}

		/// <summary>
		/// Finds the column under the cursor by adding up column widths; with widths 20 and 100,
		/// X=50 falls in column 1. Because the test is strict, a point exactly on a boundary gives
		/// no tooltip.
		/// </summary>
		private void mListView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListViewItem lvItem = mListView.GetItemAt(e.X, e.Y);
			string toolTip = null;

			int leftLid = 0;
			int rightLid = 0;

			if (lvItem != null)
			{
				for (int i = 0; i < mListView.Columns.Count; i++) 
				{
					rightLid = leftLid + mListView.Columns[i].Width;

					if (e.X > leftLid && e.X < rightLid)
					{
						toolTip = lvItem.SubItems[i].Text;
						break;
					}

					leftLid = rightLid;
				}
			}

			if (toolTip == null)
			{
				mListViewToolTip.Show(string.Empty, mListView);
			}
			else 
			{
				// The tooltip is shown again only when the text differs, ignoring case, from the
				// last one shown, so it is not redrawn on every mouse move.
				if (string.IsNullOrEmpty(mPreviousToolTipText) || string.Compare(toolTip, mPreviousToolTipText, true) != 0)
				{
					try
					{
						string origToolTip = toolTip;
						// A carriage return is inserted about every 50 characters; a 120-character
						// text gets two. Any exception from Insert or Show is swallowed by the
						// empty catch.
						for (int i = 50; i < origToolTip.Length; i+=50)
						{
							toolTip = toolTip.Insert(i+1, "\r");
						}

						mListViewToolTip.IsBalloon = false;
						mListViewToolTip.Show(toolTip, mListView, e.X, lvItem.Position.Y + lvItem.Bounds.Height*2);
						// Stores the unwrapped text, so the comparison above checks like against
						// like.
						mPreviousToolTipText = origToolTip;
					}
					catch
					{}
				}
			}
		}

		private void mListView_MouseLeave(object sender, System.EventArgs e)
		{
			mListViewToolTip.Hide(mListView);
		}

		private void mListView_Resize(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Control ctrl = (System.Windows.Forms.Control)sender;
			System.Windows.Forms.Form frm = ctrl.FindForm();
			int i;
			// When maximized, each visible column is sized to its contents, and zero-width columns
			// stay hidden.
			if(frm.WindowState == System.Windows.Forms.FormWindowState.Maximized)
			{
				for(i = 0; i < mListView.Columns.Count; i++){
					if(mListView.Columns[i].Width > 0){
						mListView.Columns[i].Width = -2; //magic number for setting the column width to fit the contents
					}
				}
			}
			else
			{
				// Splits the width left after the first column; for a 820 wide list with a 20 wide
				// first column that gives 200, 120 and 240, and the path column fills the rest.
				int width = mListView.Width - mErrorColumm.Width;

				mErrorTimeColumn.Width = (int)(width * 0.25);
				mErrorDescriptionColumn.Width = (int)(width * 0.15);
				mFileNameColumn.Width = (int)(width * 0.3);
				mFilePathColumn.Width = -2;
			}
	    }

		private void mClearButton_Click(object sender, System.EventArgs e)
		{
			// they selected all items, so clean them all
			if (mListView.CheckedItems.Count == mListView.Items.Count)
			{
				ClearAll();
			}
			else if (mListView.CheckedItems.Count > 0)
			{
				foreach(ListViewItem lvItem in mListView.CheckedItems)
				{
					//remove all items so far
				FileErrorDB.Remove(lvItem.SubItems[4].Text);
					mListView.Items.Remove(lvItem);
				}
			}
		}

		private void ClearAll()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				
				// set the sorter to nothing before clearing so the items are not re-added one at a time, which takes forever
				mListView.ListViewItemSorter = null;
				
				mListView.BeginUpdate();

				// The database is purged before the list is emptied, so the stored entries go away
				// as well.
				FileErrorDB.Purge();
				mListView.Items.Clear();
			}

			finally
			{
				mListView.EndUpdate();
				
				// restore the sorter
				mListView.ListViewItemSorter = lvwColumnSorter;
				this.Cursor = Cursors.Default;
			}
		}

		private void mClearAllButton_Click(object sender, System.EventArgs e)
		{
			ClearAll();
		}

		private void mHideTransientCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mIgnoreCheck == false)
			{
				// The informational message appears only when checking the box, but the new state
				// is saved either way as "True" or "False", which the constructor reads back.
				if (mHideTransientCheckBox.Checked == true)
				{
					Tanagra.Utility.MsgBox.ShowMsg(this, resourcesFormStrings.GetString("HideTransientErrorsCaption.Text"), resourcesFormStrings.GetString("HideTransientErrorsMsg.Text"), Tanagra.Utility.MsgBox.MsgIcons.Information, Tanagra.Utility.MsgBox.MsgButtons.OK);
				}

				ConfigManager.Instance.SaveSettingStr(ConfigManager.ConfigFile.FileErrorCfgURL, "Behavior", "HideTransientErrors", mHideTransientCheckBox.Checked.ToString());
			}
		}

		private void ErrorLogDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Detaches the message list from the sink's log when the dialog closes.
			messageListBox1.DataSource = null;
		}

		private void mCloseButton_Click(object sender, System.EventArgs e)
		{
			// The caller receives Cancel from this button, just as it does from the backup tab's
			// close button.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void mCloseButton2_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
    }
}
