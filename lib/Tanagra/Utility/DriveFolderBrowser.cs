/*
 * A modal folder picker over the given drive roots. Each tree node keeps its full path in Tag and
 * starts with one blank placeholder child, so it shows an expand sign. Fill swaps that placeholder
 * for the real subfolders the first time the node opens or is used. OnLoad walks the tree down to
 * SelectedPath, OK copies the selected node's path into SelectedPath and info, and Make New Folder
 * creates a folder under the selected node.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// A folder picker limited to the given drives: a tree of their folders, read as they are
    /// opened. After OK, <see cref="info"/> holds the chosen folder.
    /// </summary>
    public class DriveFolderBrowser : Form
    {
        #region Members

        private readonly Label mDescLabel = new Label();
        private readonly TreeView mTree = new TreeView();
        private readonly Button mNewFolderButton = new Button();
        private readonly Button mOkButton = new Button();
        private readonly Button mCancelButton = new Button();
        /// <summary>
        /// Never null, because the setter turns null into an empty string; OnLoad relies on this
        /// when it reads Length.
        /// </summary>
        private string mSelectedPath = String.Empty;

        /// <summary>The chosen folder; null until OK.</summary>
        public DirectoryInfo info = null;

        #endregion

        #region Construction

        /// <param name="driveRoots">Roots of the drives offered ("E:\", "/media/USB1/").</param>
        public DriveFolderBrowser(ArrayList driveRoots)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(340, 380);

            mDescLabel.SetBounds(12, 9, 316, 36);
            mTree.SetBounds(12, 48, 316, 282);
            mNewFolderButton.SetBounds(12, 342, 100, 26);
            mOkButton.SetBounds(172, 342, 75, 26);
            mCancelButton.SetBounds(253, 342, 75, 26);
            mNewFolderButton.Text = "Make New Folder";
            mOkButton.Text = "OK";
            mCancelButton.Text = "Cancel";
            // Only Cancel closes the dialog by itself; OK gets its result from mOkButton_Click, so
            // the dialog stays open while nothing is selected.
            mCancelButton.DialogResult = DialogResult.Cancel;
            AcceptButton = mOkButton;
            CancelButton = mCancelButton;
            Controls.AddRange(new Control[] { mDescLabel, mTree, mNewFolderButton, mOkButton, mCancelButton });

            // Filling here, before the node expands, means the user sees the real subfolders and
            // never the placeholder.
            mTree.BeforeExpand += delegate(object sender, TreeViewCancelEventArgs e) { Fill(e.Node); };
            mOkButton.Click += mOkButton_Click;
            mNewFolderButton.Click += mNewFolderButton_Click;

            // Each root is both the shown text and the path of its top node.
            foreach (string root in driveRoots)
            {
                mTree.Nodes.Add(NewNode(root, root));
            }
        }

        #endregion

        #region Properties

        public string DescLabel
        {
            get { return mDescLabel.Text; }
            set { mDescLabel.Text = value; }
        }

        public bool ShowNewFolderButton
        {
            get { return mNewFolderButton.Visible; }
            set { mNewFolderButton.Visible = value; }
        }

        /// <summary>
        /// The folder selected when the dialog opens.
        /// </summary>
        public string SelectedPath
        {
            get { return mSelectedPath; }
            set { mSelectedPath = value ?? String.Empty; }
        }

        #endregion

        #region Tree

        /// <summary>
        /// Opens the tree down to the selected path, when it is on one of the drives.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (mSelectedPath.Length == 0)
            {
                return;
            }
            TreeNodeCollection nodes = mTree.Nodes;
            TreeNode found = null;
            // Each pass goes one level deeper, into the first node whose path is a prefix of the
            // selected path. Both sides get exactly one trailing separator, so "C:\Data" does not
            // match "C:\Data2". For "E:\Photos\2020" the loop matches "E:\", then "E:\Photos",
            // then "E:\Photos\2020", and stops when no child matches. found is the deepest match,
            // or null when no drive matched.
            for (bool more = true; more; )
            {
                more = false;
                foreach (TreeNode node in nodes)
                {
                    string path = ((string)node.Tag).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    if ((mSelectedPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(path, StringComparison.OrdinalIgnoreCase))
                    {
                        found = node;
                        Fill(node);
                        node.Expand();
                        nodes = node.Nodes;
                        more = true;
                        break;
                    }
                }
            }
            mTree.SelectedNode = found;
        }

        private static TreeNode NewNode(string text, string path)
        {
            TreeNode node = new TreeNode(text);
            node.Tag = path;
            // A node is unfilled only while its single child is this placeholder with a null Tag.
            node.Nodes.Add(String.Empty);
            return node;
        }

        /// <summary>
        /// Reads a node's subfolders the first time it opens.
        /// </summary>
        private void Fill(TreeNode node)
        {
            // Any other set of children means the node was already filled. After filling, a folder
            // with no subfolders has zero children, so it is never read again.
            if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
            {
                return;
            }
            // The placeholder is cleared before reading, so a folder that cannot be read ends up
            // empty and is not retried.
            node.Nodes.Clear();
            try
            {
                string[] dirs = Directory.GetDirectories((string)node.Tag);
                Array.Sort(dirs, StringComparer.CurrentCultureIgnoreCase);
                foreach (string dir in dirs)
                {
                    node.Nodes.Add(NewNode(Path.GetFileName(dir), dir));
                }
            }
            catch (Exception ex)
            {
                DBG.WARNING("DriveFolderBrowser::Fill() - " + node.Tag + " - " + ex.Message);
            }
        }

        #endregion

        #region Buttons

        private void mOkButton_Click(object sender, EventArgs e)
        {
            // Without a selection, the click does nothing.
            if (mTree.SelectedNode == null)
            {
                return;
            }
            mSelectedPath = (string)mTree.SelectedNode.Tag;
            info = new DirectoryInfo(mSelectedPath);
            DialogResult = DialogResult.OK;
        }

        private void mNewFolderButton_Click(object sender, EventArgs e)
        {
            TreeNode parent = mTree.SelectedNode;
            if (parent == null)
            {
                return;
            }
            // Filling first matters. If the node were unfilled, adding the new node would give it
            // two children, and Fill would then never replace the placeholder.
            Fill(parent);
            try
            {
                string path = Path.Combine((string)parent.Tag, "New Folder");
                // Tries "New Folder", then "New Folder (2)", "New Folder (3)" and so on, and takes
                // the first name not taken.
                for (int i = 2; Directory.Exists(path); i++)
                {
                    path = Path.Combine((string)parent.Tag, "New Folder (" + i + ")");
                }
                Directory.CreateDirectory(path);
                TreeNode node = NewNode(Path.GetFileName(path), path);
                parent.Nodes.Add(node);
                mTree.SelectedNode = node;
            }
            catch (Exception ex)
            {
                // On failure the tree is left as it was, and the error goes only to the log.
                DBG.ERROR("### DriveFolderBrowser::mNewFolderButton_Click() - " + ex.Message);
            }
        }

        #endregion
    }
}
