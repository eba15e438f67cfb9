/*
 * Shows a list of backups in a Windows Forms control. The user picks one and chooses between
 * restoring everything or selecting files, and the control reports that choice to its host through
 * events. The constructor sets the thread UI culture, builds the controls, shows or hides the
 * "don't see backup" link by product level, applies branding and fills the list from a hashtable.
 * Selecting a row caches its name and index in fields, and the Next button passes those cached
 * values out, so the host gets whatever the selection handler last recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

using Tanagra.Utility;


namespace Gartelix.Client.UI.Restore
{
	/// <summary>
	/// Select Backup Restore Control
	/// </summary>
	public class RestoreSelectedBackupCtrl : UserControl
	{
		#region Events

		/// <summary>
		/// CancelHandler
		/// </summary>
		public delegate void CancelHandler();

		/// <summary>
		/// NextHandler
		/// </summary>
		public delegate void NextHandler(string selectedBackup, int selectedIndex, bool restoreAll);

		/// <summary>
		/// CancelClicked event
		/// </summary>
		public event                        CancelHandler CancelClicked;

		/// <summary>
		/// NextClicked event
		/// </summary>
		public event                        NextHandler NextClicked;

		/// <summary>
		/// DontSeeBackupHandler
		/// </summary>
		public delegate void                DontSeeBackupHandler();

		/// <summary>
		/// DontSeeBackupClicked event
		/// </summary>
		public event                        DontSeeBackupHandler DontSeeBackupClicked;

		#endregion Events

		#region Public members

		/// <summary>
		/// Control key
		/// </summary>
		public static string                CtrlKey = string.Empty;

		#endregion Public members

		#region Private and protected members

		/// <summary>
		/// String lookups through this manager pass no culture, so they follow the thread UI
		/// culture that the constructor sets.
		/// </summary>
		ResourceManager                     resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
		System.Globalization.CultureInfo    ci = new System.Globalization.CultureInfo( Branding.Instance.Language, false );

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label mBoldLabel;
		private Tanagra.Utility.CustomButton mCancelButton;
		private System.Windows.Forms.RadioButton mSelectFilesRadioButton;
		private System.Windows.Forms.RadioButton mRestoreAllRadioButton;
		private System.Windows.Forms.Label mSelectBackupLabel;
		private System.Windows.Forms.Label mSelectFilesLabel;
		private CustomButton mNextButton;
		private ListView mBackupListView;
		private ColumnHeader mBackupNameColumnHeader;
		private LinkLabel mDontSeeBackupLinkLabel;
		private Panel mBackupListViewPanel;
		private SplitContainer mSplitContainer;
		private ColumnHeader mLastBackupTimeColumnHeader;

		/// <summary>
		/// Written by the selection handler and passed out unchanged by the Next button; both keep
		/// their last values when the selection is cleared.
		/// </summary>
		int                                 mSelectedIndex = 0;

		string                              mProductLevel = "A55497FF-7EAF-47FB-A161-21436488E5D5";
		string                              mSelectedBackup = string.Empty;

		#endregion Private and protected members

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public RestoreSelectedBackupCtrl(Hashtable backupList, int selectedIndex)
		{
			// Set before InitializeComponent so that ApplyResources loads text and layout for the
			// branded language; this changes the culture of the whole calling thread, not just
			// this control.
			Thread.CurrentThread.CurrentUICulture = ci;

			InitializeComponent();

			// Static, so it holds the name of the most recently built instance, which after
			// InitializeComponent is "RestoreSelectedBackupCtrl".
			CtrlKey = this.Name;

			mProductLevel = ConfigManager.Instance.ProductLevel;

			// The link is hidden only when the configured product level equals the value this
			// field starts with; any other value, including null, shows it.
			switch (mProductLevel)
			{
				case "A55497FF-7EAF-47FB-A161-21436488E5D5":
				{
					mDontSeeBackupLinkLabel.Visible = false;
					break;
				}

				default:
				{
					mDontSeeBackupLinkLabel.Visible = true;
					break;
				}
			}

			// Set branding
			DoBranding();

			// Populate backup lists
			PopulateBackupList(backupList, selectedIndex);
		}

		#endregion Constructors

		#region Public properties

		/// <summary>
		/// Gets selected item.
		/// </summary>
		public string SelectedItem
		{
			get
			{
				// Callers in this class read this only after checking that a row is selected;
				// multi-select is off, so the first selected row is the only one.
				if (null != mBackupListView.SelectedItems)
				{
					ListViewItem    lvi = mBackupListView.SelectedItems[0] as ListViewItem;

					return lvi.Text;
				}

				return null;
			}
		}

		#endregion Public properties

		#region Private and protected functions

		/// <summary>
		/// Each key becomes a row's first column and its value may fill the second column; the
		/// previous contents are cleared first, so calling this again replaces the list.
		/// </summary>
		private void PopulateBackupList(Hashtable backupList, int selectedIndex)
		{
			mBackupListView.Items.Clear();
			mBackupListView.BeginUpdate();

			foreach (string Key in backupList.Keys)
			{
				// A failing entry, such as one whose value is null so ToString throws, is logged
				// and skipped, and the remaining entries are still listed.
				try
				{
					ListViewItem	lvi = new ListViewItem( Key );

					string          sValue = backupList[Key].ToString();

					// A value whose text ends with its key, for example "D:\Backups\Home" for key
					// "Home", adds no second column; any other value fills the last-backup-time
					// column.
					if (!sValue.EndsWith(Key))
						lvi.SubItems.Add( sValue );

					mBackupListView.Items.Add( lvi );

					Tanagra.Utility.DBG.INFO("RestoreSelectedBackupCtrl::PopulateBackupList() - Added backup " + Key);
				}
				catch (Exception e)
				{
					Tanagra.Utility.DBG.WARNING("*** RestoreSelectedBackupCtrl::PopulateBackupList() - " + e.ToString());
				}
			}

			// selectedIndex must be below the number of rows added; an empty table leaves nothing
			// selected.
			if (mBackupListView.Items.Count > 0)
				mBackupListView.Items[selectedIndex].Selected = true;

			mBackupListView.EndUpdate();
		}
		#endregion Private and protected functions

		#region Branding

		private void DoBranding()
		{
		    Branding  lBranding = Tanagra.Utility.Branding.Instance;

            lBranding.SetFont(this);
            this.mNextButton.SetButtonStyle(CustomButton.ButtonStyle.OKButton);
            this.mCancelButton.SetButtonStyle(CustomButton.ButtonStyle.CancelButton);
            lBranding.SetLinkColor(this.mDontSeeBackupLinkLabel,Branding.ColorType.Blue1);
		    // Runs after InitializeComponent has loaded the link label's text, because the link
		    // range is computed from that text.
		    FixLinkArea();
		}

        private void FixLinkArea()
        {
            String click_here = resourcesFormStrings.GetString("ClickHereMessage.Text");
            if (click_here != null)
            {
                // For the text "Don't see your backup? Click here" and a resource "Click here",
                // this gives 23, so the link covers 10 characters starting there.
                int clickIndex = mDontSeeBackupLinkLabel.Text.LastIndexOf(click_here);
                // A result of -1 (not found), 0 or 1 makes the whole text the link; if the
                // resource string is missing, the link area stays as the designer set it.
                if (clickIndex > 1)
                {
                    mDontSeeBackupLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(clickIndex, click_here.Length);
                }
                else
                {
                    mDontSeeBackupLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(0, mDontSeeBackupLinkLabel.Text.Length);
                }
            }
        }
		#endregion Branding

		#region Event handlers

        private void mCancelButton_Click(object sender, EventArgs e)
		{
			Tanagra.Utility.DBG.INFO("RestoreSelectedBackupCtrl::mCancelButton_Click() - Cancel button clicked");

			if (CancelClicked != null)
				CancelClicked();
		}

		private void mNextButton_Click(object sender, EventArgs e)
		{
            Tanagra.Utility.DBG.INFO("RestoreSelectedBackupCtrl::mNextButton_Click() - Next button clicked");

            // With no row selected, the user gets a message and no event is raised.
            if (mBackupListView.SelectedItems.Count == 0)
            {
                // No backup selected to restore
                Tanagra.Utility.DBG.INFO("RestoreSelectedBackupCtrl::mNextButton_Click() - No backup selected to restore - displaying message to user");

                Tanagra.Utility.MsgBox.ShowMsg( this, resourcesFormStrings.GetString("SelectBackupCaption.Text"), resourcesFormStrings.GetString("SelectBackupToRestore.Text"),Tanagra.Utility.MsgBox.MsgIcons.exclaim, Tanagra.Utility.MsgBox.MsgButtons.OK);
            }
            else
            {
                Tanagra.Utility.DBG.INFO("RestoreSelectedBackupCtrl::mNextButton_Click() - Selected backup to restore = " + SelectedItem);

                // Restore-all is checked by default in the designer, so an untouched form reports
                // true as the third argument.
                if (NextClicked != null)
                    NextClicked(mSelectedBackup, mSelectedIndex, mRestoreAllRadioButton.Checked);
            }
		}

		private void mDontSeeBackupLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Tanagra.Utility.DBG.INFO("RestoreSelectedBackupCtrl::mDontSeeBackupLinkLabel_LinkClicked() - Don't see backup link clicked");

			if (DontSeeBackupClicked != null)
				DontSeeBackupClicked();
		}

		private void mBackupListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changing rows raises this once with nothing selected and again for the new row; the
			// count check skips the empty pass, so the cache keeps the last real selection.
			if (mBackupListView.SelectedItems.Count !=0)
			{
				mSelectedIndex = mBackupListView.SelectedIndices[0];
				mSelectedBackup = SelectedItem;
			}
		}

		#endregion Event handlers

		#region Dispose and Initialize Component

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if(components != null)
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
		    ComponentResourceManager resources = new ComponentResourceManager(typeof (RestoreSelectedBackupCtrl));
		    this.mBoldLabel = new System.Windows.Forms.Label();
		    this.mSelectFilesRadioButton = new System.Windows.Forms.RadioButton();
		    this.mRestoreAllRadioButton = new System.Windows.Forms.RadioButton();
		    this.mSelectBackupLabel = new System.Windows.Forms.Label();
		    this.mSelectFilesLabel = new System.Windows.Forms.Label();
		    this.mBackupListView = new System.Windows.Forms.ListView();
		    this.mBackupNameColumnHeader = new System.Windows.Forms.ColumnHeader();
		    this.mLastBackupTimeColumnHeader = new System.Windows.Forms.ColumnHeader();
		    this.mDontSeeBackupLinkLabel = new System.Windows.Forms.LinkLabel();
		    this.mBackupListViewPanel = new System.Windows.Forms.Panel();
		    this.mNextButton = new Tanagra.Utility.CustomButton();
		    this.mCancelButton = new Tanagra.Utility.CustomButton();
		    this.mSplitContainer = new System.Windows.Forms.SplitContainer();
		    this.mBackupListViewPanel.SuspendLayout();
		    this.mSplitContainer.Panel1.SuspendLayout();
		    this.mSplitContainer.Panel2.SuspendLayout();
		    this.mSplitContainer.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // mBoldLabel
		    // 
		    resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
		    this.mBoldLabel.Name = "mBoldLabel";
		    // 
		    // mSelectFilesRadioButton
		    // 
		    resources.ApplyResources(this.mSelectFilesRadioButton, "mSelectFilesRadioButton");
		    this.mSelectFilesRadioButton.Name = "mSelectFilesRadioButton";
		    this.mSelectFilesRadioButton.TabStop = true;
		    this.mSelectFilesRadioButton.UseVisualStyleBackColor = true;
		    // 
		    // mRestoreAllRadioButton
		    // 
		    resources.ApplyResources(this.mRestoreAllRadioButton, "mRestoreAllRadioButton");
		    this.mRestoreAllRadioButton.Checked = true;
		    this.mRestoreAllRadioButton.Name = "mRestoreAllRadioButton";
		    this.mRestoreAllRadioButton.TabStop = true;
		    this.mRestoreAllRadioButton.UseVisualStyleBackColor = true;
		    // 
		    // mSelectBackupLabel
		    // 
		    resources.ApplyResources(this.mSelectBackupLabel, "mSelectBackupLabel");
		    this.mSelectBackupLabel.Name = "mSelectBackupLabel";
		    // 
		    // mSelectFilesLabel
		    // 
		    resources.ApplyResources(this.mSelectFilesLabel, "mSelectFilesLabel");
		    this.mSelectFilesLabel.Name = "mSelectFilesLabel";
		    // 
		    // mBackupListView
		    // 
		    resources.ApplyResources(this.mBackupListView, "mBackupListView");
		    this.mBackupListView.AutoArrange = false;
		    this.mBackupListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mBackupNameColumnHeader,
            this.mLastBackupTimeColumnHeader});
		    this.mBackupListView.ForeColor = System.Drawing.Color.Black;
		    this.mBackupListView.FullRowSelect = true;
		    this.mBackupListView.GridLines = true;
		    this.mBackupListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		    this.mBackupListView.HideSelection = false;
		    this.mBackupListView.MultiSelect = false;
		    this.mBackupListView.Name = "mBackupListView";
		    this.mBackupListView.Sorting = System.Windows.Forms.SortOrder.Descending;
		    this.mBackupListView.UseCompatibleStateImageBehavior = false;
		    this.mBackupListView.View = System.Windows.Forms.View.Details;
		    this.mBackupListView.SelectedIndexChanged += new System.EventHandler(this.mBackupListView_SelectedIndexChanged);
		    // 
		    // mBackupNameColumnHeader
		    // 
		    resources.ApplyResources(this.mBackupNameColumnHeader, "mBackupNameColumnHeader");
		    // 
		    // mLastBackupTimeColumnHeader
		    // 
		    resources.ApplyResources(this.mLastBackupTimeColumnHeader, "mLastBackupTimeColumnHeader");
		    // 
		    // mDontSeeBackupLinkLabel
		    // 
		    resources.ApplyResources(this.mDontSeeBackupLinkLabel, "mDontSeeBackupLinkLabel");
		    this.mDontSeeBackupLinkLabel.Name = "mDontSeeBackupLinkLabel";
		    this.mDontSeeBackupLinkLabel.TabStop = true;
		    this.mDontSeeBackupLinkLabel.UseCompatibleTextRendering = true;
		    this.mDontSeeBackupLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mDontSeeBackupLinkLabel_LinkClicked);
		    // 
		    // mBackupListViewPanel
		    // 
		    resources.ApplyResources(this.mBackupListViewPanel, "mBackupListViewPanel");
		    this.mBackupListViewPanel.BackColor = System.Drawing.Color.Transparent;
		    this.mBackupListViewPanel.Controls.Add(this.mBackupListView);
		    this.mBackupListViewPanel.ForeColor = System.Drawing.SystemColors.WindowText;
		    this.mBackupListViewPanel.Name = "mBackupListViewPanel";
		    // 
		    // mNextButton
		    // 
		    resources.ApplyResources(this.mNextButton, "mNextButton");
		    this.mNextButton.BackColor = System.Drawing.Color.Transparent;
		    this.mNextButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mNextButton.ClickImage")));
		    this.mNextButton.CornerRadius = 0;
		    this.mNextButton.Cursor = System.Windows.Forms.Cursors.Hand;
		    this.mNextButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mNextButton.DisableImage")));
		    this.mNextButton.ForeColor = System.Drawing.Color.Black;
		    this.mNextButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mNextButton.HoverImage")));
		    this.mNextButton.Name = "mNextButton";
		    this.mNextButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mNextButton.NormalImage")));
		    this.mNextButton.ShieldIcon = false;
		    this.mNextButton.Click += new System.EventHandler(this.mNextButton_Click);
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
		    // mSplitContainer
		    // 
		    resources.ApplyResources(this.mSplitContainer, "mSplitContainer");
		    this.mSplitContainer.Name = "mSplitContainer";
		    // 
		    // mSplitContainer.Panel1
		    // 
		    this.mSplitContainer.Panel1.Controls.Add(this.mBackupListViewPanel);
		    this.mSplitContainer.Panel1.Controls.Add(this.mSelectBackupLabel);
		    // 
		    // mSplitContainer.Panel2
		    // 
		    this.mSplitContainer.Panel2.Controls.Add(this.mSelectFilesRadioButton);
		    this.mSplitContainer.Panel2.Controls.Add(this.mDontSeeBackupLinkLabel);
		    this.mSplitContainer.Panel2.Controls.Add(this.mRestoreAllRadioButton);
		    this.mSplitContainer.Panel2.Controls.Add(this.mSelectFilesLabel);
		    // 
		    // RestoreSelectedBackupCtrl
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.BackColor = System.Drawing.Color.White;
		    this.Controls.Add(this.mSplitContainer);
		    this.Controls.Add(this.mNextButton);
		    this.Controls.Add(this.mCancelButton);
		    this.Controls.Add(this.mBoldLabel);
		    this.Name = "RestoreSelectedBackupCtrl";
		    this.mBackupListViewPanel.ResumeLayout(false);
		    this.mSplitContainer.Panel1.ResumeLayout(false);
		    this.mSplitContainer.Panel2.ResumeLayout(false);
		    this.mSplitContainer.ResumeLayout(false);
		    this.ResumeLayout(false);

		}
		#endregion
		#endregion Dispose and Initialize Component
	}
}
