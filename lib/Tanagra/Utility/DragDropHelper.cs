using System.Collections;
using System.IO;

namespace Tanagra.Utility
{
    /// <summary>
    /// Sorts the paths of a drag and drop into folders and files.
    /// </summary>
    public static class DragDropHelper
    {
        /// <summary>
        /// The paths that are folders, in order.
        /// </summary>
        public static ArrayList FilterFolders(string[] paths)
        {
            ArrayList folders = new ArrayList();
            foreach (string path in paths ?? new string[0])
            {
                if (Directory.Exists(path))
                {
                    folders.Add(path);
                }
            }
            return folders;
        }

        /// <summary>
        /// The paths that are files, in order.
        /// </summary>
        public static ArrayList FilterFiles(string[] paths)
        {
            ArrayList files = new ArrayList();
            foreach (string path in paths ?? new string[0])
            {
                if (File.Exists(path))
                {
                    files.Add(path);
                }
            }
            return files;
        }
    }
}
