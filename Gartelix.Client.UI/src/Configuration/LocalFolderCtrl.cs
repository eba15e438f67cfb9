using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Text.RegularExpressions;

using Tanagra.Utility;

namespace Gartelix.Client.UI.Configuration
{
    /// <summary>
    /// Shows fixed drives as a checkable folder tree whose subfolders load on demand, plus an
    /// optional filter of file-type patterns.
    /// </summary>
    public class LocalFolderCtrl : UserControl
    {
        public LocalFolderCtrl()
        {
            InitializeComponent();
            // The image indices assigned to drive and folder nodes below refer to this list.
            mLocalFoldersTreeView.ImageList = IconImageHelper.Instance.ImageIconRule();

        }

        public string[] FileExtensions
        {
            get
            {
                if (mIncludeExtensionsCheckBox.Checked)
                {
                    return (string[])mFileExtensions.ToArray(typeof(string));
                }
                return new string[0];
            }
        }
 
        /// <summary>
        /// Get the checked fixed drive folders selected by the user.
        /// </summary>
        /// 
        public string[] CheckedLocalFolders
        {
            get
            {                
                // Paths come out drive by drive, depth first, in tree order.
                ArrayList checkedNodes = new ArrayList();
                foreach (FolderNode drive in mLocalFoldersTreeView.Nodes)
                {
                    AddCheckedNodes(checkedNodes, drive);
                }

                return (string[])checkedNodes.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Add checked nodes to this folder along with all it's children.
        /// </summary>
        /// <param name="checkedNodes">
        /// Parent backup rule folder collection where the user selected folder(s) will be added.
        /// </param>
        /// <param name="node">
        /// The selected folder to be added to the Rule folder collection tree.
        /// </param>
        private void AddCheckedNodes(ArrayList checkedNodes, FolderNode node)
        {
            if (node != null)
            {
                string path = node.FullPath;
                // A selected, readable folder is added without visiting its children, so it stands
                // for its whole subtree. A selected folder without Read access falls through to
                // its children.
                if (node.UserSelected && IOPermissions.HasPermission(path, FileSystemRights.Read))
                {
                    // This check keeps the same path from being added twice.
                    if (!checkedNodes.Contains(node.FullPath))
                        checkedNodes.Add(node.FullPath);
                } 
                else if (node.Nodes != null)
                {
                    // This node is not selected so it's children must be examined.  If a child node is selected it should be included,
                    // but only if the folder has READ permission
                    foreach (FolderNode child in node.Nodes)
                    {
                        AddCheckedNodes(checkedNodes, child);
                    }
                }
            }
        }

        public void PopulateLocalFoldersTreeView()
        {
            this.mLocalFoldersTreeView.BeginUpdate();

            this.mLocalFoldersTreeView.Nodes.Clear();
            MDriveInfo[] fixedDrives = MDriveInfo.GetFixedDrives();
            foreach (MDriveInfo mdi in fixedDrives)
            {
                // The trailing backslash is trimmed so the drive node reads like "C:". Child paths
                // are then built from FullPath with the tree's separator.
                string folderName = mdi.Name.TrimEnd("\\/".ToCharArray());
                FolderNode node = new FolderNode(folderName);

				node.ImageIndex = 15;
				node.SelectedImageIndex = node.ImageIndex;

                this.mLocalFoldersTreeView.Nodes.Add(node);

                // Each drive's first level loads up front so drives show an expand glyph.
                PopulateSubNodes(node);
            }

            this.mLocalFoldersTreeView.EndUpdate();

            // Selecting the first drive raises AfterSelect, which expands and loads it.
            if (this.mLocalFoldersTreeView.Nodes.Count > 0)
                this.mLocalFoldersTreeView.SelectedNode = this.mLocalFoldersTreeView.Nodes[0]; //select first drive
        }
 
        /// <summary>
        /// Populate the current FolderNode by adding all accessible sub-directories.
        /// </summary>
        /// <param name="node">
        /// The currently browsed folder where it's sub-directories are added under it's parent node.
        /// </param>
        /// 
        private void PopulateSubNodes(FolderNode node)
        {
            // The Populated flag makes this run only once per node. A failed listing leaves the
            // flag false, so the node is retried later.
            if (node.Populated) // check to see if this node has already been populated
                return;

            string sDir = node.FullPath;
            string[] subdirs = null;
            try
            {
                // The backslash is appended because a bare "C:" refers to the drive's current
                // directory, not its root.
                subdirs = System.IO.Directory.GetDirectories(sDir + "\\");
            }
            catch (UnauthorizedAccessException uae)
            {
                DBG.VERBOSE("AddBackupRuleDlg::PopulateSubNodes() - " + uae.ToString());
                return;
            }
            catch (Exception ex)
            {
                DBG.WARNING(String.Format("*** AddBackupRuleDlg::PopulateSubNodes() - Path: {0} Msg: {1}", sDir, ex.ToString()));
                return;
            }


            foreach (string subdir in subdirs)
            {
                string dirName = System.IO.Path.GetFileName(subdir);
                // For a drive root, sDir becomes "C:\" so Combine gives "C:\Users" rather than the
                // drive-relative "C:Users".
                if (sDir.Length < 3)
                    sDir += "\\";
                string combinedPath = System.IO.Path.Combine(sDir, dirName);

                // check to see if the folder can be read by the calling user
                if (IOPermissions.HasPermission(combinedPath, FileSystemRights.ReadPermissions))
                {
                    DirectoryInfo di = new System.IO.DirectoryInfo(combinedPath);
                    // temporary folders and reparse points are omitted
                    if ((di.Attributes & (FileAttributes.Temporary | FileAttributes.ReparsePoint)) == 0)
                    {
                        FolderNode newNode = new FolderNode(dirName);
                        newNode.ImageIndex = 13;
                        newNode.SelectedImageIndex = newNode.ImageIndex;
                        node.Nodes.Add(newNode);

                        // If the parent node is checked, check this node as well
                        // Ignore this step if the user has explicitly checked or unchecked this folder
                        bool parentsChecked = false;
                        // Walks up the ancestors and the nearest explicit mark wins. If a
                        // user-checked ancestor comes first, the node starts checked; if a
                        // user-unchecked one comes first, it does not.
                        for (TreeNode parent = newNode.Parent as FolderNode; parent != null; parent = parent.Parent as FolderNode)
                        {
                            if ((parent as FolderNode).UserSelected)
                            {
                                parentsChecked = true;
                            }
                            else if ((parent as FolderNode).UserUnselected)
                            {
                                break;
                            }
                        }

                        // A programmatic Checked change raises AfterCheck with Action Unknown, so
                        // no user flag is set on the new node.
                        if (parentsChecked)
                            newNode.Checked = true;
                    }
                }
            }
        
            node.Populated = true;
        }

        /// <summary>
        /// Method kicks in if the local tree view folder check box is checked or unchecked. The child folders are checked or unchecked accordingly.
        /// </summary>
        private void mLocalFoldersTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            FolderNode node = e.Node as FolderNode;
 
            // Action Unknown means the change came from code, such as a cascade. Only user clicks
            // set UserSelected or UserUnselected, but a cascaded check still clears
            // UserUnselected.
            if (node.Checked) // if check box is checked
            {
                if (e.Action != TreeViewAction.Unknown)
                {
                    node.UserSelected = true;
                    string nodeName = e.Node.FullPath;
                    nodeName = nodeName.ToLower();
                    if (!nodeName.EndsWith(@"\"))
                        nodeName += @"\";
                }
                node.UserUnselected = false;
                // Each child's Checked change raises AfterCheck again, carrying the cascade
                // through the loaded subtree. Folders loaded later take the state through the
                // ancestor walk in PopulateSubNodes.
                this.CheckFolder(node);
            }
            else if (!node.Checked) // if check box is unchecked
            {
                if (e.Action != TreeViewAction.Unknown)
                    node.UserUnselected = true;
                node.UserSelected = false;
                // A cascaded uncheck clears UserSelected on every loaded descendant.
                this.UncheckFolder(node);
            }
          
        }

		private void CheckFolder(FolderNode node)
        {
            foreach (FolderNode child in node.Nodes)
            {
                child.Checked = true;
                child.UserUnselected = false;
            }
        }

        private void UncheckFolder(FolderNode node)
        {
            foreach (FolderNode child in node.Nodes)
            {
                child.Checked = false;
                child.UserSelected = false;
            }
        }

        /// <summary>
        /// Invokes this method when the local folder treeview is selected.
        /// </summary>
        /// 
  
        private void mLocalFoldersTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            FolderNode node = e.Node as FolderNode;
            // Expand raises BeforeExpand, which loads the children's subfolders one level ahead.
            node.Expand();
            PopulateSubNodes(node);     
        }

        /// <summary>
        /// Invokes this method when the local tree view folder is expanded.
        /// </summary>
        /// 
        private void mLocalFoldersTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeView view = sender as TreeView;
            try
            {
                view.BeginUpdate();
                Cursor.Current = Cursors.WaitCursor;

                // Loading one level ahead lets each child show the right expand glyph. An error on
                // one child does not stop the others.
                foreach (FolderNode n in e.Node.Nodes)
                {
                    try
                    {
                        this.PopulateSubNodes(n);
                    }
                    catch
                    {
                        //for now just squelch the exception
                    }
                }
            }
            finally
            {
                // The finally block restores the cursor and ends the update even if loading
                // throws.
                Cursor.Current = Cursors.Default;
                view.EndUpdate();
            }
            
        }

        public void FocusExtensionsTextBox()
        {
            mIncludeExtensionsTextBox.Focus();
        }

		#region Verify file extensions for proper syntax.
        /// <summary>
        /// Method to validate if the file extensions entered by the given user is a valid "*.***" syntax.
        /// </summary>
        public bool ValidateExtension()
        {
            bool isSuccessful = true;
			if (mIncludeExtensionsCheckBox.Checked)
			{
				// Each entry must be "*." followed only by letters or digits. From "*.docx;
				// *.PDF;" the two patterns are kept and the trailing empty entry is skipped, while
				// "*.tar.gz" or "doc" fail.
				Regex extensionTest = new Regex(@"^\*\.[a-z0-9]+$", RegexOptions.IgnoreCase);

				string[] includeExtensions = mIncludeExtensionsTextBox.Text.Split(new char[] { ';' });
				if (includeExtensions.Length == 0)
                    return true;

				// The list is cleared before parsing. After a failure it holds only the entries
				// before the first invalid one. Stored patterns keep the user's casing.
				mFileExtensions.Clear();
				foreach (string rawPattern in includeExtensions)
				{
					string pattern = rawPattern.Trim();
					if (pattern != string.Empty)
					{
						if (!extensionTest.IsMatch(pattern.ToLower()))
						{
							isSuccessful = false;
							break;
						}

						// add the extension to our private list of extensions
						mFileExtensions.Add(pattern);
					}
				}
				return isSuccessful;
            }

            return true;

        }
		#endregion

		#region File Extension Support
        /// <summary>
        /// Member variable that stores the collection of user selected file extensions.
        /// </summary>
        /// 
        private ArrayList mFileExtensions = new ArrayList();

        /// <summary>
        /// Enables the file extension text box when the include file extensions check box is checked.
        /// </summary>
        /// <param name="sender">
        /// System generated sender object
        /// </param>
        /// <param name="e">
        /// System generated sender event object
        /// </param>
        /// 
        private void mIncludeExtensionsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.mIncludeExtensionsTextBox.Enabled = this.mIncludeExtensionsCheckBox.Checked;
        }
		#endregion

        #region Generated component designer code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalFolderCtrl));
            this.mLocalFoldersTreeView = new Vista.Api.TreeView();
            this.label7 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.mIncludeExtensionsTextBox = new System.Windows.Forms.TextBox();
            this.mIncludeExtensionsCheckBox = new System.Windows.Forms.CheckBox();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // mLocalFoldersTreeView
            // 
            resources.ApplyResources(this.mLocalFoldersTreeView, "mLocalFoldersTreeView");
            this.mLocalFoldersTreeView.CheckBoxes = true;
            this.mLocalFoldersTreeView.ItemHeight = 16;
            this.mLocalFoldersTreeView.Name = "mLocalFoldersTreeView";
            this.mLocalFoldersTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.mLocalFoldersTreeView_AfterCheck);
            this.mLocalFoldersTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.mLocalFoldersTreeView_BeforeExpand);
            this.mLocalFoldersTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.mLocalFoldersTreeView_AfterSelect);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panel4.Controls.Add(this.label8);
            this.panel4.Name = "panel4";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // mIncludeExtensionsTextBox
            // 
            resources.ApplyResources(this.mIncludeExtensionsTextBox, "mIncludeExtensionsTextBox");
            this.mIncludeExtensionsTextBox.Name = "mIncludeExtensionsTextBox";
            // 
            // mIncludeExtensionsCheckBox
            // 
            resources.ApplyResources(this.mIncludeExtensionsCheckBox, "mIncludeExtensionsCheckBox");
            this.mIncludeExtensionsCheckBox.Name = "mIncludeExtensionsCheckBox";
            this.mIncludeExtensionsCheckBox.UseVisualStyleBackColor = true;
            this.mIncludeExtensionsCheckBox.CheckedChanged += new System.EventHandler(this.mIncludeExtensionsCheckBox_CheckedChanged);
            // 
            // LocalFolderCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mIncludeExtensionsCheckBox);
            this.Controls.Add(this.mIncludeExtensionsTextBox);
            this.Controls.Add(this.mLocalFoldersTreeView);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.panel4);
            this.Name = "LocalFolderCtrl";
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		public Vista.Api.TreeView mLocalFoldersTreeView;
        private Label label7;
        private Panel panel4;
        private Label label8;
        private TextBox mIncludeExtensionsTextBox;
        private CheckBox mIncludeExtensionsCheckBox;
        #endregion
    }
}
