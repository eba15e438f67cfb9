/*
 * Builds the last page of the restore wizard from a Hashtable of results: a status line, a line
 * naming where the files went (a link when there is a folder), a list of per-file errors or
 * warnings, and one button that reads Exit or Next. The constructor sets the UI culture, creates
 * the controls, applies branding and then runs DoRestoreResult, which reads the table and calls
 * the Show helpers in a fixed order; later helpers overwrite or append label text set by earlier
 * ones. The mouse, selection and link handlers run after that, and the button hands control back
 * to the host through ExitClicked or NextClicked.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;
using Tanagra.Utility;
using Tanagra.BMU.BusinessLogic;
using Tanagra.DataClad.Providers;

namespace Gartelix.Client.UI.Restore
{
    /// <summary>
    /// This page displays the result of the restore operation.
    /// </summary>
    public class RestoreResultCtrl : System.Windows.Forms.UserControl
    {
        #region Delegates

        /// <summary>
        /// Both events take no arguments; the host decides what Exit and Next lead to.
        /// </summary>
        public delegate void ExitHandler();
        public delegate void NextHandler();

        #endregion

        #region Events

        public event ExitHandler ExitClicked;
        public event NextHandler NextClicked;

        #endregion

        #region Private Variables

        /// <summary>
        /// Reads the localized strings for status text, file counts and labels; GetString returns
        /// null for a missing key, and the ToLower or ToUpper calls that follow would then throw
        /// inside the try blocks.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Built from the branding language and assigned to the thread in the constructor, so
        /// resources load in that language.
        /// </summary>
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);

        private string mProductName = string.Empty;
        /// <summary>
        /// Empty means files went back to their original location; this decides the location text,
        /// whether a link exists, and together with mRestoreCount whether the button reads Next.
        /// </summary>
        private string mRestorePath = string.Empty;
        private string mRestoreLocFormat = string.Empty;
        /// <summary>
        /// Replaced in the constructor by the caller's table; the empty instance created here is
        /// never read.
        /// </summary>
        private Hashtable mInfoTable = new Hashtable();
        private ArrayList mRestoreErrors = new ArrayList();
        private ArrayList mRestoreMsg = new ArrayList();

        /// <summary>
        /// Read from "restore_count" and used for the "1 file" / "N files" wording and in
        /// SetButtonText.
        /// </summary>
        private int mRestoreCount;
        /// <summary>
        /// True makes the button raise ExitClicked, false NextClicked; SetButtonText sets it.
        /// </summary>
        private bool mIsLastPage = true;
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern int ShellExecuteA(int hwnd, string lpOperation,
           string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        private const int SW_SHOWNORMAL = 1;

        /// <summary>
        /// The last raw text shown as a tooltip, so MouseMove does not re-show the same tip on
        /// every mouse movement.
        /// </summary>
        private string mPreviousToolTipText = string.Empty;

        #endregion

       

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private CustomButton mButton;
        private TextBox mRestoreMsgDetails;
        private Label mRestoreMsgLabel;
        private Label mRestoreStatus;
        private LinkLabel mRestoreLocation;
        private ListView mRestoreMsgList;
        private ColumnHeader mFileColumn;
        private ColumnHeader mMsgColumn;
        private ToolTip mToolTips;

        /// <summary>
        /// Static and shared by all instances: each constructor overwrites it with its own Name.
        /// </summary>
        public static string CtrlKey = string.Empty;

        #endregion

        #region Constructor

        public RestoreResultCtrl(Hashtable ht)
        {
            // Must come before InitializeComponent, because the designer's
            // ComponentResourceManager picks localized text and layout based on the current UI
            // culture.
            Thread.CurrentThread.CurrentUICulture = ci;
            InitializeComponent();

            // Requires InitializeComponent first, since that is where Name is set.
            CtrlKey = this.Name;
            mInfoTable = ht;
            // Branding runs before DoRestoreResult, so mProductName is already set when
            // ShowRestoreErrors formats its message.
            DoBranding();
            DoRestoreResult();
        }

        #endregion

        #region Private Methods

        private void DoBranding()
        {
            Branding b = Branding.Instance;
            b.SetFont(this);
            mProductName = b.GetName(Branding.NameType.ProductName);
            // The designer text for this label holds a format placeholder that is filled with the
            // product name.
            mRestoreMsgLabel.Text = string.Format(mRestoreMsgLabel.Text, mProductName);

            mButton.SetButtonStyle(CustomButton.ButtonStyle.Style1);

            b.SetLinkColor(mRestoreLocation, Branding.ColorType.RestoreToLocationLinkColor);
        }

        private void mRestoreLocation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DBG.INFO("RestoreResultCtrl::mRestoreLocation_LinkClicked() - Restore location clicked");
            
            if((mRestorePath.Length != 0) || mRestoreLocation.Enabled)
            {
                DBG.INFO("RestoreResultCtrl::mRestoreLocation_LinkClicked() - Showing " + mRestorePath + " in Windows Explorer");
                // The "explore" verb opens the folder in Windows Explorer; a handle of 0 means no
                // owner window.
                ShellExecuteA(0, "explore", mRestorePath, null, null, SW_SHOWNORMAL);
            }
        }

        private void mRestoreMsgList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Returns null when the pointer is over blank space below the last row.
            ListViewItem item = mRestoreMsgList.GetItemAt(e.X, e.Y);
            string msg = null;
            
            if (item != null)
            {
                // Past the first column's width the pointer is over the result-code column
                // (SubItems[1]); otherwise over the file name (SubItems[0]).
                if (e.X > mRestoreMsgList.Columns[0].Width)
                {
                    msg = item.SubItems[1].Text;
                }
                else
                {
                    msg = item.SubItems[0].Text;
                }
            }

            if (msg == null)
            {
                // Showing an empty string clears any tip that is visible while the pointer is
                // outside a row.
                mToolTips.Show(string.Empty, mRestoreMsgList);
                return;
            }

            if (!string.IsNullOrEmpty(mPreviousToolTipText))
            {
                // Case-insensitive match against the previous text means moving within the same
                // cell keeps the existing tip rather than re-showing it.
                if (string.Compare(msg, mPreviousToolTipText, true) == 0)
                {
                    return;
                }
            }

            try
            {
                string tempMsg = msg;

                // Bounded by the original length while msg grows with each insert. For a
                // 120-character message, i takes the values 50 and 100, so "\r" is inserted at
                // index 51 and then at 101.
                for (int i = 50; i < tempMsg.Length; i += 50)
                {
                    msg = msg.Insert(i + 1, "\r");
                }

                mToolTips.IsBalloon = false;
                // Placed at the pointer's X, and below the row at twice the row height, so the tip
                // does not cover the hovered cell.
                mToolTips.Show(msg, mRestoreMsgList, e.X, item.Position.Y + item.Bounds.Height * 2);
                // The unwrapped text is stored so it matches the next raw msg in the comparison
                // above.
                mPreviousToolTipText = tempMsg;
            }
            catch
            {
            }
        }

        private void mRestoreMsgList_MouseLeave(object sender, System.EventArgs e)
        {
            mToolTips.Hide(mRestoreMsgList);
        }
        
        private void mRestoreMsgList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DBG.INFO("RestoreResultCtrl::mRestoreMsgList_SelectedIndexChanged() - Exit button clicked, Exiting");
            
            ListView lv = (ListView)sender;

            string msg = null;

            if (lv.SelectedItems.Count > 0)
            {
                // The third subitem holds the full message. Only two column headers exist, so it
                // is not shown in the list and only appears in the details box.
                msg = lv.SelectedItems[0].SubItems[2].Text;
            }

            // Deselecting leaves no selected item, so the details box is cleared.
            if (msg == null)
            {
                msg = string.Empty;
            }

            mRestoreMsgDetails.Text = msg;
        }

        private void mButton_Click(object sender, EventArgs e)
        {
            if(mIsLastPage)
            {
                // With no subscriber the click does nothing.
                if (ExitClicked != null)
                {
                    DBG.INFO("RestoreResultCtrl::mRestoreMsgList_SelectedIndexChanged() - Exit button clicked, Exiting");
                    ExitClicked();
                }
            }
            else
            {
                if (NextClicked != null)
                {
                    NextClicked();
                }
            }
        }

        private void DoRestoreResult()
        {          
            try
            {
                // Every cast below throws if its key is missing or holds another type
                // (restore_count, restore_folder and user_cancelled must be present); the catch at
                // the end logs the exception and leaves the page as far as it got.
                mRestoreCount = (int)mInfoTable["restore_count"];

                string restoreCountStr = mRestoreCount.ToString();

                if (mRestoreCount == 1)
                {
                    restoreCountStr = restoreCountStr + " " + resourcesFormStrings.GetString("File.Text").ToLower();
                }
                else
                {
                    restoreCountStr = restoreCountStr + " " + resourcesFormStrings.GetString("Files.Text").ToLower();
                }

                mRestorePath = (string)mInfoTable["restore_folder"];
                bool cancelled = (bool)mInfoTable["user_cancelled"];
                ArrayList restoreErrors = (ArrayList)mInfoTable["restore_errors"];
                ArrayList restoreMsg = (ArrayList)mInfoTable["restore_msg"];

                // The "task" key is optional; without it the page acts as a plain restore and
                // shows the generic texts.
                RuleTask task = RuleTask.NoBackup;

                if (mInfoTable.ContainsKey("task"))
                {
                    task = (RuleTask)mInfoTable["task"];
                }
              

                // Comes after mRestoreCount and mRestorePath are read, because the Exit/Next
                // choice depends on both.
                SetButtonText(task);

                bool bAppend = false;

                // Reset so that the list, details box and label appear only when a later step has
                // something to show.
                mRestoreMsgList.Items.Clear();
                mRestoreMsgList.Visible = false;
                mRestoreMsgDetails.Text = "";
                mRestoreMsgDetails.Visible = false;
                mRestoreMsgLabel.Visible = false;

                ShowRestoreLocation(restoreCountStr);
                DBG.INFO("RestoreResultCtrl::DoRestoreResult() - # files restored = " + restoreCountStr);
                
                // Cancelled takes precedence over Complete; Complete is shown only when there are
                // no errors.
                if (cancelled)
                {
                    ShowRestoreCancelled(task);
                    bAppend = true;
                }
                else if(restoreErrors == null || restoreErrors.Count == 0)
                {
                    ShowRestoreComplete(task);
                }
                DBG.INFO("RestoreResultCtrl::DoRestoreResult() - " + mRestoreStatus.Text);
                
                // Runs even after a cancellation, and ShowRestoreErrors then overwrites both the
                // status text and the message label.
                if (restoreErrors != null && restoreErrors.Count > 0)
                {
                    DBG.INFO("RestoreResultCtrl::DoRestoreResult() - # restore errors = " + restoreErrors.Count);
                    ShowRestoreErrors(restoreErrors);
                }

                if (restoreMsg != null && restoreMsg.Count > 0)
                {
                    // When cancelled or errors are present, the warning note is added after the
                    // existing label text; otherwise it replaces that text.
                    if (restoreErrors != null && restoreErrors.Count > 0)
                    {
                        bAppend = true;
                    }
                    DBG.INFO("RestoreResultCtrl::DoRestoreResult() - # restore messages (warnings) = " + restoreMsg.Count);
                    ShowRestoreMsg(restoreMsg, bAppend);
                }

                // The hint to select a row is added only when a list is shown and the restore was
                // not cancelled.
                if (mRestoreMsgLabel.Visible && !cancelled)
                {
                    mRestoreMsgLabel.Text += "  " + resourcesFormStrings.GetString("SelectForMoreInfo.Text");
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("*** RestoreResultCtrl::DoRestoreResult() - " + ex.ToString());
            }
        }

        private void ShowRestoreLocation(string restoreCountDesc)
        {
            try
            {
                // No folder: the text names the original location and a zero-length LinkArea makes
                // the label show no link.
                if (mRestorePath == string.Empty)
                {
                    mRestoreLocation.Text = string.Format(resourcesFormStrings.GetString("OriginalLocation.Text"), restoreCountDesc);
                    mRestoreLocation.LinkArea = new LinkArea(0, 0);
                }
                else
                {
                    string restoreLocFormat = resourcesFormStrings.GetString("RestoredLocation.Text");
                    int restorePathPos = restoreLocFormat.IndexOf("{1}");
                    string restoreLoc = string.Format(restoreLocFormat, restoreCountDesc,mRestorePath);

                    // Formatting replaces "{0}" (three characters, like "{1}") with the count
                    // text, which moves "{1}" by the count's length minus 3. For example, "{0}
                    // restored to {1}" with "5 files" has "{1}" at 16, and the link starts at 16 +
                    // 7 - 3 = 20, where the path begins.
                    if ((restorePathPos + restoreCountDesc.Length - "{1}".Length) > -1)
                    {
                        mRestoreLocation.LinkArea = new LinkArea(restorePathPos + restoreCountDesc.Length - "{1}".Length, mRestorePath.Length);
                    }
                    else
                    {
                        // Falls back to the label's current length, taken before the new text is
                        // assigned on the next step.
                        mRestoreLocation.LinkArea = new LinkArea(0, mRestoreLocation.Text.Length);
                    }
       
                    mRestoreLocation.Text = restoreLoc;
                }

                mRestoreLocation.Visible = true;
            }
            catch (Exception ex)
            {
                DBG.ERROR("*** RestoreResultCtrl::ShowRestoreLocation() - " + ex.ToString());
            }
        }

        private void ShowRestoreCancelled(RuleTask task)
        {
            try
            {
                switch (task)
                {
                    // Only restore-and-reactivate uses its own strings; every other task value,
                    // including unlisted ones, gets the plain restore-cancelled texts.
                    case RuleTask.RestoreAndEnable:
                        mRestoreStatus.Text = resourcesFormStrings.GetString("RestoreAndReactivateCancelled.Text").ToUpper();
                        mRestoreMsgLabel.Text = resourcesFormStrings.GetString("AllFilesNotRestored2.Text");
                        break;

                    case RuleTask.NoBackup:
                    case RuleTask.RestoreFiles:
                    case RuleTask.RestoreAndDisable:
                    default:
                        mRestoreStatus.Text = resourcesFormStrings.GetString("RestoreCancelled.Text").ToUpper();
                        mRestoreMsgLabel.Text = resourcesFormStrings.GetString("AllFilesNotRestored.Text");
                        break;
                }

                mRestoreStatus.Visible = true;
                mRestoreMsgLabel.Visible = true;
            }
            catch (Exception ex)
            {
                DBG.ERROR("*** RestoreResultCtrl::ShowRestoreCancelled() - " + ex.ToString());
            }
        }

        private void ShowRestoreComplete(RuleTask task)
        {
            try
            {
                switch (task)
                {
                    // As in ShowRestoreCancelled, only RestoreAndEnable gets distinct text; all
                    // other values share the default.
                    case RuleTask.RestoreAndEnable:
                        mRestoreStatus.Text = resourcesFormStrings.GetString("RestoreAndReactivateComplete.Text").ToUpper();
                        break;
                    
                    case RuleTask.NoBackup:
                    case RuleTask.RestoreFiles:
                    case RuleTask.RestoreAndDisable:
                    default:
                        mRestoreStatus.Text = resourcesFormStrings.GetString("RestoreComplete.Text").ToUpper();
                        break;
                }

                // A clean restore has no message list, so the label stays hidden.
                mRestoreMsgLabel.Visible = false;
            }
            catch (Exception ex)
            {
                DBG.ERROR("*** RestoreResultCtrl::ShowRestoreComplete() - " + ex.ToString());
            }
        }

        private void ShowRestoreMsg(ArrayList restoreMsg, bool bAppend)
        {
            try
            {
                mRestoreMsgLabel.Visible = true;
                mRestoreMsgList.Visible = true;
                mRestoreMsgDetails.Visible = true;
                if (bAppend)
                {
                    mRestoreMsgLabel.Text += "  " + resourcesFormStrings.GetString("RestoreAdditionalMessage.Text");
                }
                else
                {
                    mRestoreMsgLabel.Text = resourcesFormStrings.GetString("RestoreAdditionalMessage.Text");
                }

                ListViewItem item;
                // Each entry must be a RestoreProgressEventArgs, or the foreach cast throws and
                // the rest of the list is not added.
                foreach (RestoreProgressEventArgs args in restoreMsg)
                {
                    item = new ListViewItem(args.FileName);
                    // Columns are file name, result-code text, then the full message; MouseMove
                    // and SelectedIndexChanged read the subitems by these indexes.
                    item.SubItems.Add(ResultCodes.ResultCodeText(args.Result));
                    item.SubItems.Add(args.Message);
                    mRestoreMsgList.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("*** RestoreResultCtrl::ShowRestoreMsg() - " + ex.ToString());
            }
        }

        private void ShowRestoreErrors(ArrayList restoreErrors)
        {
            try
            {
                mRestoreMsgLabel.Visible = true;
                mRestoreMsgList.Visible = true;
                mRestoreMsgDetails.Visible = true;
                // Overwrites any Cancelled status text set earlier.
                mRestoreStatus.Text = resourcesFormStrings.GetString("RestoreError.Text").ToUpper();
                // Replaces the label text, so a cancellation note set before this call is lost.
                mRestoreMsgLabel.Text = string.Format(resourcesFormStrings.GetString("RestoreErrorMessage.Text"), mProductName);

                ListViewItem item;
                // Adds to the list rather than clearing it; warnings added later by ShowRestoreMsg
                // appear after these errors.
                foreach (RestoreProgressEventArgs args in restoreErrors)
                {
                    item = new ListViewItem(args.FileName);
                    item.SubItems.Add(ResultCodes.ResultCodeText(args.Result));
                    item.SubItems.Add(args.Message);
                    mRestoreMsgList.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("*** RestoreResultCtrl::ShowRestoreErrors() - " + ex.ToString());
            }
        }

        private void SetButtonText(RuleTask task)
        {
            try
            {
                switch (task)
                {
                    case RuleTask.RestoreAndDisable:
                    case RuleTask.RestoreFiles:
                        // A plain restore or restore-and-disable that put at least one file back
                        // in its original location leads to a further page (Next). A restore to a
                        // chosen folder, or one that restored no files, ends here with Exit.
                        if(mRestorePath == string.Empty && mRestoreCount > 0)
                        {
                            mIsLastPage = false;
                        }
                        else
                        {
                            mIsLastPage = true;
                        }
                        break;
                    
                    // These tasks, and any other task value, always end the wizard on this page.
                    case RuleTask.RestoreAndEnable:
                    case RuleTask.NoBackup:
                    default:
                        mIsLastPage = true;
                        break;
                }

                if(mIsLastPage)
                {
                    mButton.Text = resourcesFormStrings.GetString("Exit.Text");
                }
                else
                {
                    mButton.Text = resourcesFormStrings.GetString("Next.Text");
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("*** RestoreResultCtrl::SetButtonText() - " + ex.ToString());
            }
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent did not run; it holds the tooltip
            // component.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreResultCtrl));
            this.mButton = new Tanagra.Utility.CustomButton();
            this.mRestoreMsgDetails = new System.Windows.Forms.TextBox();
            this.mRestoreMsgLabel = new System.Windows.Forms.Label();
            this.mRestoreStatus = new System.Windows.Forms.Label();
            this.mRestoreLocation = new System.Windows.Forms.LinkLabel();
            this.mRestoreMsgList = new System.Windows.Forms.ListView();
            this.mFileColumn = new System.Windows.Forms.ColumnHeader();
            this.mMsgColumn = new System.Windows.Forms.ColumnHeader();
            this.mToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // mButton
            // 
            resources.ApplyResources(this.mButton, "mButton");
            this.mButton.BackColor = System.Drawing.Color.Transparent;
            this.mButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mButton.ClickImage")));
            this.mButton.CornerRadius = 0;
            this.mButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mButton.DisableImage")));
            this.mButton.ForeColor = System.Drawing.Color.Black;
            this.mButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mButton.HoverImage")));
            this.mButton.Name = "mButton";
            this.mButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mButton.NormalImage")));
            this.mButton.ShieldIcon = false;
            this.mButton.Click += new System.EventHandler(this.mButton_Click);
            // 
            // mRestoreMsgDetails
            // 
            resources.ApplyResources(this.mRestoreMsgDetails, "mRestoreMsgDetails");
            this.mRestoreMsgDetails.BackColor = System.Drawing.Color.White;
            this.mRestoreMsgDetails.Name = "mRestoreMsgDetails";
            this.mRestoreMsgDetails.ReadOnly = true;
            // 
            // mRestoreMsgLabel
            // 
            resources.ApplyResources(this.mRestoreMsgLabel, "mRestoreMsgLabel");
            this.mRestoreMsgLabel.Name = "mRestoreMsgLabel";
            // 
            // mRestoreStatus
            // 
            resources.ApplyResources(this.mRestoreStatus, "mRestoreStatus");
            this.mRestoreStatus.Name = "mRestoreStatus";
            // 
            // mRestoreLocation
            // 
            resources.ApplyResources(this.mRestoreLocation, "mRestoreLocation");
            this.mRestoreLocation.Name = "mRestoreLocation";
            this.mRestoreLocation.UseCompatibleTextRendering = true;
            this.mRestoreLocation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mRestoreLocation_LinkClicked);
            // 
            // mRestoreMsgList
            // 
            resources.ApplyResources(this.mRestoreMsgList, "mRestoreMsgList");
            this.mRestoreMsgList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mFileColumn,
            this.mMsgColumn});
            this.mRestoreMsgList.FullRowSelect = true;
            this.mRestoreMsgList.MultiSelect = false;
            this.mRestoreMsgList.Name = "mRestoreMsgList";
            this.mRestoreMsgList.UseCompatibleStateImageBehavior = false;
            this.mRestoreMsgList.View = System.Windows.Forms.View.Details;
            this.mRestoreMsgList.SelectedIndexChanged += new System.EventHandler(this.mRestoreMsgList_SelectedIndexChanged);
            // 
            // mFileColumn
            // 
            resources.ApplyResources(this.mFileColumn, "mFileColumn");
            // 
            // mMsgColumn
            // 
            resources.ApplyResources(this.mMsgColumn, "mMsgColumn");
            // 
            // mToolTips
            // 
            this.mToolTips.AutoPopDelay = 5000;
            this.mToolTips.InitialDelay = 1000;
            this.mToolTips.ReshowDelay = 500;
            // 
            // RestoreResultCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mRestoreLocation);
            this.Controls.Add(this.mButton);
            this.Controls.Add(this.mRestoreMsgDetails);
            this.Controls.Add(this.mRestoreMsgLabel);
            this.Controls.Add(this.mRestoreStatus);
            this.Controls.Add(this.mRestoreMsgList);
            this.DoubleBuffered = true;
            this.Name = "RestoreResultCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
