/*
 * Shows the inactive backups in a list so the user can pick one, and reports the user's button
 * choices to a controller through events instead of acting on them. The constructor sets the UI
 * culture, builds the designer layout, records the control key, relabels the left button on pages
 * after the first, applies branding and fills the list from the name-to-value table it is given.
 * The right button raises NextClicked only when a row is selected, and the controller then reads
 * SelectedItem. The left button raises CancelClicked on the first page and BackClicked on the
 * others.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using System.Resources;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Reactivate
{
    public class ReactivateInactiveCtrl : UserControl
    {
        /// <summary>
        /// Static, so every instance shares it and each constructor overwrites it with the
        /// control's Name, which InitializeComponent sets to "ReactivateInactiveCtrl".
        /// </summary>
        public static string CtrlKey = String.Empty;

        /// <summary>
        /// Controller will subscribe to this event to get notified when the "Cancel" button is clicked
        /// </summary>
        public event CancelHandler CancelClicked;
        public delegate void CancelHandler();

        /// <summary>
        /// Controller will subscribe to this event to get notified when the "Back/OK" button is clicked
        /// </summary>
        public event BackHandler BackClicked;
        public delegate void BackHandler(string ctrlKey);

        /// <summary>
        /// Controller will subscribe to this event to get notified when the "Next" button is clicked
        /// </summary>
        public event NextHandler NextClicked;
        public delegate void NextHandler();

        private System.ComponentModel.IContainer components;
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Built during field initialisation from the branding language, before the constructor
        /// body makes it the thread's UI culture.
        /// </summary>
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);
        private Label mBoldLabel;
        private Label mMsgLabel;
        private CustomButton mRightButton;
        private CustomButton mLeftButton;
        private Panel mBackupListViewPanel;
        private ListView mBackupListView;
        private ColumnHeader mBackupNameColumnHeader;
        private ColumnHeader mLastBackupTimeColumnHeader;

        private Hashtable mBackupList = new Hashtable();
        private bool mIsFirstPage;

        /// <summary>
        /// Gets the selected item from the ListView of inactive backups.
        /// </summary>
        public string SelectedItem
        {
            get
            {
                // The list view allows one selection only (MultiSelect is false), so the first
                // selected item is the whole selection; with nothing selected, null is returned.
                if (mBackupListView.SelectedItems != null && mBackupListView.SelectedItems.Count > 0)
                {
                    ListViewItem item = mBackupListView.SelectedItems[0];
                    return item.Text;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ReactivateInactiveCtrl(bool isFirstPage, Hashtable backupList)
        {
            // Set before InitializeComponent so the ComponentResourceManager and the FormStrings
            // lookups pick resources for the branding language.
            Thread.CurrentThread.CurrentUICulture = ci;

            // This call is required by the Win Form Designer.
            InitializeComponent();

            // Must follow InitializeComponent, which is where Name is assigned.
            CtrlKey = Name;
            mIsFirstPage = isFirstPage;

            if (!mIsFirstPage)
            {
                // On pages after the first the left button reads as Back; on the first page it
                // keeps its designer text.
                mLeftButton.Text = resourcesFormStrings.GetString("Back.Text");
            }

            DoBranding();

            PopulateBackupList(backupList);
        }

        private void PopulateBackupList(Hashtable backupList)
        {
            mBackupListView.Items.Clear();
            mBackupListView.BeginUpdate();

            ListViewItem item;
            string nameValue;
            // Keys are backup names and values fill the second column; neither the table nor any
            // value may be null, because ToString is called on each value.
            foreach (string nameKey in backupList.Keys)
            {
                item = new ListViewItem(nameKey);
                nameValue = backupList[nameKey].ToString();
                // The second column stays empty when the value text ends with the name: key
                // "Office" with value "Office" adds no sub-item, while any other value is shown
                // beside the name.
                if (!(nameValue.EndsWith(nameKey)))
                {
                    item.SubItems.Add(backupList[nameKey].ToString());
                }

                mBackupListView.Items.Add(item);
                DBG.INFO("ReactivateInactiveCtrl::PopulateBackupList() - Added inactive backup " + nameKey);
            }
            if (mBackupListView.Items.Count > 0)
            {
                // The designer sets Sorting to Descending, so this selects the first row in sorted
                // order and gives Next a default choice.
                mBackupListView.Items[0].Selected = true; ;
            }
            mBackupListView.EndUpdate();
        }

        private void DoBranding()
        {
            Branding branding = Branding.Instance;

            branding.SetFont(this);

            string deviceName = branding.GetName(Branding.NameType.DeviceName);
            // The designer text is a format string whose {0} is filled with the device name; this
            // happens once, so a second call to DoBranding would find no placeholder left.
            mMsgLabel.Text = String.Format(mMsgLabel.Text, deviceName);

            mLeftButton.SetButtonStyle(CustomButton.ButtonStyle.Secondary);
            mRightButton.SetButtonStyle(CustomButton.ButtonStyle.Primary);
        }

        private void mRightButton_Click(object sender, EventArgs e)
        {
            DBG.INFO("ReactivateInactiveCtrl::mRightButton_Click() - Next button clicked");
            // With no selection, a warning is shown and no event is raised, so a NextClicked
            // listener can count on SelectedItem being non-null.
            if (mBackupListView.SelectedItems.Count == 0)
            {
                DBG.INFO("ReactivateInactiveCtrl::mRightButton_Click() - No backup selected to restore - displaying message to user");
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("SelectBackupCaption.Text"), resourcesFormStrings.GetString("SelectBackupToReactivate.Text"), MsgBox.MsgIcons.WARN, MsgBox.MsgButtons.OkCancel);
                return;
            }
            if (NextClicked != null)
            {
                DBG.INFO("ReactivateInactiveCtrl::mRightButton_Click() - Selected backup to restore = " + SelectedItem);
                NextClicked();
            }
        }

        private void mLeftButton_Click(object sender, EventArgs e)
        {
            if (mIsFirstPage)
            {
                DBG.INFO("ReactivateInactiveCtrl::mLeftButton_Click() - Cancel button clicked");
                if (CancelClicked != null)
                {
                    CancelClicked();
                }
            }
            else
            {
                DBG.INFO("ReactivateInactiveCtrl::mLeftButton_Click() - Backup button clicked");
                if (BackClicked != null)
                {
                    BackClicked(CtrlKey);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReactivateInactiveCtrl));
            this.mBoldLabel = new System.Windows.Forms.Label();
            this.mMsgLabel = new System.Windows.Forms.Label();
            this.mLeftButton = new Tanagra.Utility.CustomButton();
            this.mRightButton = new Tanagra.Utility.CustomButton();
            this.mBackupListViewPanel = new System.Windows.Forms.Panel();
            this.mBackupListView = new System.Windows.Forms.ListView();
            this.mBackupNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.mLastBackupTimeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.mBackupListViewPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBoldLabel
            // 
            resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
            this.mBoldLabel.Name = "mBoldLabel";
            // 
            // mMsgLabel
            // 
            resources.ApplyResources(this.mMsgLabel, "mMsgLabel");
            this.mMsgLabel.Name = "mMsgLabel";
            // 
            // mLeftButton
            // 
            resources.ApplyResources(this.mLeftButton, "mLeftButton");
            this.mLeftButton.BackColor = System.Drawing.Color.Transparent;
            this.mLeftButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.ClickImage")));
            this.mLeftButton.CornerRadius = 0;
            this.mLeftButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mLeftButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.DisableImage")));
            this.mLeftButton.ForeColor = System.Drawing.Color.Black;
            this.mLeftButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.HoverImage")));
            this.mLeftButton.Name = "mLeftButton";
            this.mLeftButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.NormalImage")));
            this.mLeftButton.ShieldIcon = false;
            this.mLeftButton.Click += new System.EventHandler(this.mLeftButton_Click);
            // 
            // mRightButton
            // 
            resources.ApplyResources(this.mRightButton, "mRightButton");
            this.mRightButton.BackColor = System.Drawing.Color.Transparent;
            this.mRightButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.ClickImage")));
            this.mRightButton.CornerRadius = 0;
            this.mRightButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mRightButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.DisableImage")));
            this.mRightButton.ForeColor = System.Drawing.Color.Black;
            this.mRightButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.HoverImage")));
            this.mRightButton.Name = "mRightButton";
            this.mRightButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.NormalImage")));
            this.mRightButton.ShieldIcon = false;
            this.mRightButton.Click += new System.EventHandler(this.mRightButton_Click);
            // 
            // mBackupListViewPanel
            // 
            this.mBackupListViewPanel.BackColor = System.Drawing.Color.Transparent;
            this.mBackupListViewPanel.Controls.Add(this.mBackupListView);
            this.mBackupListViewPanel.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.mBackupListViewPanel, "mBackupListViewPanel");
            this.mBackupListViewPanel.Name = "mBackupListViewPanel";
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
            // 
            // mBackupNameColumnHeader
            // 
            resources.ApplyResources(this.mBackupNameColumnHeader, "mBackupNameColumnHeader");
            // 
            // mLastBackupTimeColumnHeader
            // 
            resources.ApplyResources(this.mLastBackupTimeColumnHeader, "mLastBackupTimeColumnHeader");
            // 
            // ReactivateInactiveCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mBackupListViewPanel);
            this.Controls.Add(this.mLeftButton);
            this.Controls.Add(this.mRightButton);
            this.Controls.Add(this.mMsgLabel);
            this.Controls.Add(this.mBoldLabel);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ReactivateInactiveCtrl";
            this.mBackupListViewPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
