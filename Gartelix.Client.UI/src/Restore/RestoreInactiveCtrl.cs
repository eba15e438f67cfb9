/*
 * A wizard page that lists inactive backups from a Hashtable of plan name to last-backup value,
 * and lets the user pick one to restore. Navigation goes out through three events. NextClicked
 * fires only when a row is selected, and the host then reads SelectedItem. The left button raises
 * CancelClicked on the first page and BackClicked on any other page. The constructor flag fixes
 * this choice and also relabels the button. Construction sets the UI culture, builds the controls,
 * applies branding and fills the list, in that order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Tanagra.DataClad;
using Tanagra.Utility;
using System.Data;
using System.Timers;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Resources;
using DevComponents.DotNetBar;

namespace Gartelix.Client.UI.Restore
{
    /// <summary>
    /// Control to let the user choose an inactive backup to restore
    /// </summary>
    public class RestoreInactiveCtrl : System.Windows.Forms.UserControl
    {
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// The false argument ignores the user's regional overrides, so only the branding language
        /// decides formatting.
        /// </summary>
        CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);

        /// <summary>
        /// Custom control key
        /// </summary>
        public static string CtrlKey = String.Empty;

        /// <summary>
        /// Back handler
        /// </summary>
        public delegate void BackHandler(string ctrlKey);
        /// <summary>
        /// Backing delegate for BackClicked; the host receives CtrlKey, so it knows which page is
        /// being left.
        /// </summary>
        private BackHandler mBackHandler;

        /// <summary>
        /// Cancel handler
        /// </summary>
        public delegate void CancelHandler();
        private CancelHandler mCancelHandler;
        
        /// <summary>
        /// Next handler
        /// </summary>
        public delegate void NextHandler();
        private NextHandler mNextHandler;

        /// <summary>
        /// Set once in the constructor: true makes the left button act as Cancel, false makes it
        /// act as Back.
        /// </summary>
        private bool mIsFirstPage;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mBoldLabel;
        private System.Windows.Forms.Label mMsgLabel;
        private CustomButton mRightButton;
        private CustomButton mLeftButton;
        private System.Windows.Forms.Panel mBackupListViewPanel;
        private System.Windows.Forms.ListView mBackupListView;
        private System.Windows.Forms.ColumnHeader mBackupNameColumnHeader;
        private System.Windows.Forms.ColumnHeader mLastBackupTimeColumnHeader;

        /// <summary>
        /// Cancel Handler event
        /// </summary>
        public event CancelHandler CancelClicked
        {
            // Synchronized locks on the instance, so concurrent add and remove calls cannot drop a
            // handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mCancelHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mCancelHandler -= value;
            }
        }

        /// <summary>
        /// Back Handler event
        /// </summary>
        public event BackHandler BackClicked
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mBackHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mBackHandler -= value;
            }
        }

        /// <summary>
        /// Next Handler event
        /// </summary>
        public event NextHandler NextClicked
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mNextHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mNextHandler -= value;
            }
        }

        /// <summary>
        /// Selected item
        /// </summary>
        public string SelectedItem
        {
            // MultiSelect is false, so at most one row is selected. Its Text is the plan name from
            // the first column, and null means no selection.
            get
            {
                if (mBackupListView.SelectedItems.Count > 0)
                {
                    ListViewItem item = mBackupListView.SelectedItems[0];
                    return item.Text;  
                }
                return null;
            }
        }

        // private member
        private Hashtable mBackupList = new Hashtable();

        /// <summary>
        /// Ctor
        /// </summary>
        public RestoreInactiveCtrl(bool isFirstPage, Hashtable backupList)
        {
            // Must come before InitializeComponent, because resources are applied using
            // CurrentUICulture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

            InitializeComponent();

            // set the control key
            CtrlKey = this.Name;

            mIsFirstPage = isFirstPage;
            if (!mIsFirstPage)
            {
                // Only pages after the first replace the designer label; the first page keeps the
                // resource text.
                mLeftButton.Text = resourcesFormStrings.GetString("Back.Text");
            }

            // Do branding
            DoBranding();

            // populate the backup list
            PopulateBackupList(backupList);
        }

        /// <summary>
        /// Populate the backup list
        /// </summary>
        /// <param name="backupList"></param>
        private void PopulateBackupList(Hashtable backupList)
        {
            // The list is rebuilt from scratch on each call, so earlier rows never survive.
            mBackupListView.Items.Clear();
            // Painting is suspended until EndUpdate, so adding many rows doesn't redraw the
            // control after each one.
            mBackupListView.BeginUpdate();

            // Create the items to add to the list view
            foreach (string planName in backupList.Keys)
            {
                // Hashtable keys come back in no fixed order. The view sorts rows by item text in
                // descending order, set in the designer.
                ListViewItem item = new ListViewItem(planName);
                // A null value for a key throws a NullReferenceException here.
                string backupTime = backupList[planName].ToString();
                
                // The second column is filled only when the value text does not end with the plan
                // name. For key "Docs", the value "3 hours ago" is shown, while "old Docs" leaves
                // the column blank.
                if (!backupTime.EndsWith(planName))
                {
                    item.SubItems.Add(backupList[planName].ToString());
                }
                
                // Add the item to the list view control
                mBackupListView.Items.Add(item);
                DBG.INFO("RestoreInactiveCtrl::PopulateBackupList() - Added inactive backup " + planName);
            }
            
            // Default to selecting the first item
            if (mBackupListView.Items.Count > 0)
            {
                // Pre-selecting the first row lets Next work without a click. With an empty table
                // nothing is selected, and Next shows the message instead.
                mBackupListView.Items[0].Selected = true;
            }
            
            // Repaints once, now that all rows have been added.
            mBackupListView.EndUpdate();
        }

        /// <summary>
        /// Do branding
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;

            b.SetFont(this);

            string BrandName = b.GetName(Branding.NameType.PlainBrandName);
            // The message resource is a format string whose {0} receives the plain brand name.
            mMsgLabel.Text = String.Format(mMsgLabel.Text, BrandName);

            // do buttons
            mLeftButton.SetButtonStyle(CustomButton.ButtonStyle.Left);
            mRightButton.SetButtonStyle(CustomButton.ButtonStyle.Right);
        }

        /// <summary>
        /// Next button
        /// </summary>
        private void mRightButton_Click(object sender, EventArgs e)
        {
            DBG.INFO("RestoreInactiveCtrl::mRightButton_Click() - Next button clicked");
            // Guards the event, so subscribers can rely on SelectedItem being non-null.
            if (mBackupListView.SelectedItems.Count == 0)
            {
                DBG.INFO("RestoreInactiveCtrl::mRightButton_Click() - No backup selected to restore - displaying message to user");
                MsgBox.ShowMsg(this, resourcesFormStrings.GetString("SelectBackupCaption.Text"), resourcesFormStrings.GetString("SelectBackupToRestore.Text"), MsgBox.MsgIcons.Info, MsgBox.MsgButtons.OK);
                // Returning here keeps NextClicked from firing without a selection.
                return;
            }

            // Invoke the Next Handler
            if (mNextHandler != null)
            {
                DBG.INFO("RestoreInactiveCtrl::mRightButton_Click() - Selected backup to restore = " + SelectedItem);
                // When nobody has subscribed, the click is only logged.
                mNextHandler();
            }
        }

        /// <summary>
        /// Left button
        /// </summary>
        private void mLeftButton_Click(object sender, System.EventArgs e)
        {
            // The branch is fixed at construction, matching the label set in the constructor.
            if (mIsFirstPage)
            {
                DBG.INFO("RestoreInactiveCtrl::mLeftButton_Click() - Cancel button clicked");
                if (mCancelHandler != null)
                {
                    mCancelHandler();
                }
            }
            else
            {
                DBG.INFO("RestoreInactiveCtrl::mLeftButton_Click() - Backup button clicked");
                if (mBackHandler != null)
                {
                    // CtrlKey is static and holds this control's Name, "RestoreInactiveCtrl",
                    // which every instance shares.
                    mBackHandler(CtrlKey);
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

        /// <summary>
        /// Designer layout. FullRowSelect and HideSelection set to false keep the chosen row
        /// highlighted even after focus moves to a button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreInactiveCtrl));
            this.mBoldLabel = new System.Windows.Forms.Label();
            this.mMsgLabel = new System.Windows.Forms.Label();
            this.mLeftButton = new CustomButton();
            this.mRightButton = new CustomButton();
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
            this.mLeftButton.ClickImage = (System.Drawing.Image)resources.GetObject("mLeftButton.ClickImage");
            this.mLeftButton.CornerRadius = 0;
            this.mLeftButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mLeftButton.DisableImage = (System.Drawing.Image)resources.GetObject("mLeftButton.DisableImage");
            this.mLeftButton.ForeColor = System.Drawing.Color.Black;
            this.mLeftButton.HoverImage = (System.Drawing.Image)resources.GetObject("mLeftButton.HoverImage");
            this.mLeftButton.Name = "mLeftButton";
            this.mLeftButton.NormalImage = (System.Drawing.Image)resources.GetObject("mLeftButton.NormalImage");
            this.mLeftButton.ShieldIcon = false;
            this.mLeftButton.Click += new System.EventHandler(this.mLeftButton_Click);
            // 
            // mRightButton
            // 
            resources.ApplyResources(this.mRightButton, "mRightButton");
            this.mRightButton.BackColor = System.Drawing.Color.Transparent;
            this.mRightButton.ClickImage = (System.Drawing.Image)resources.GetObject("mRightButton.ClickImage");
            this.mRightButton.CornerRadius = 0;
            this.mRightButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mRightButton.DisableImage = (System.Drawing.Image)resources.GetObject("mRightButton.DisableImage");
            this.mRightButton.ForeColor = System.Drawing.Color.Black;
            this.mRightButton.HoverImage = (System.Drawing.Image)resources.GetObject("mRightButton.HoverImage");
            this.mRightButton.Name = "mRightButton";
            this.mRightButton.NormalImage = (System.Drawing.Image)resources.GetObject("mRightButton.NormalImage");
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
            // RestoreInactiveCtrl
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
            this.Name = "RestoreInactiveCtrl";
            this.mBackupListViewPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
