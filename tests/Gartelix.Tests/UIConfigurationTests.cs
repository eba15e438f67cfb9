/*
 * Builds a LocalFolderCtrl, fills its folder tree and walks it down to a folder created under
 * /tmp. It selects each level before reading the level's child nodes. It then marks the folder as
 * picked and checks that CheckedLocalFolders gives back a path that exists on disk.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gartelix.Client.UI;
using Gartelix.Client.UI.Configuration;
using Xunit;

namespace Gartelix.Tests
{
    public class UIConfigurationTests
    {
        [Fact]
        public void LocalFolderTreeListsTheSystemDriveAndGivesAPickedFolderAsAPathThatExists()
        {
            string dir = Path.Combine("/tmp", "GxLocal" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            try
            {
                using (LocalFolderCtrl ctrl = new LocalFolderCtrl())
                {
                    ctrl.CreateControl();
                    ctrl.PopulateLocalFoldersTreeView();
                    TreeView tree = (TreeView)ctrl.Controls.Find("mLocalFoldersTreeView", true)[0];
                    // The top level holds drive nodes. The root's folders sit one level down, and
                    // the root node's own text is empty.
                    FolderNode tmp = tree.Nodes.Cast<FolderNode>().SelectMany(d => d.Nodes.Cast<FolderNode>())
                        .Single(n => n.Text == "tmp" && n.Parent.Text == string.Empty);
                    // Each node is selected before its Nodes are read on the next line.
                    tree.SelectedNode = tmp;
                    FolderNode picked = tmp.Nodes.Cast<FolderNode>().Single(n => n.Text == Path.GetFileName(dir));
                    tree.SelectedNode = picked;
                    Assert.Equal(new[] { "sub" }, picked.Nodes.Cast<FolderNode>().Select(n => n.Text));

                    picked.UserSelected = true;
                    // Single() also checks that exactly one folder comes back as checked.
                    string path = ctrl.CheckedLocalFolders.Single();
                    Assert.True(Directory.Exists(path), path);
                    Assert.True(Directory.Exists(Path.Combine(path, "sub")));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
