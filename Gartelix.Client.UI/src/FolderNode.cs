/*
 * Tree node built with image index 0 and selected-image index 1, carrying three public flags that
 * start false.
 */
using System.Windows.Forms;

namespace Gartelix.Client.UI
{
    public class FolderNode: TreeNode
    {
        public bool Populated = false;
        public bool UserSelected = false;
        public bool UserUnselected = false;

        public FolderNode(string label)
            : base(label, 0, 1)
        {
        }
    }
}
