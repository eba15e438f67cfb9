using System;
using System.IO;
using System.Security.AccessControl;

namespace Tanagra.Utility
{
    /// <summary>
    /// Whether the user may read a folder or file, found by trying it.
    /// </summary>
    public static class IOPermissions
    {
        /// <summary>
        /// True when the user can read the path (list a folder, open a file). The reading rights
        /// (Read, ReadData, ReadPermissions ...) are all answered by that one test.
        /// </summary>
        public static bool HasPermission(string path, FileSystemRights rights)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    using (var entries = Directory.EnumerateFileSystemEntries(path).GetEnumerator())
                    {
                        entries.MoveNext();
                    }
                    return true;
                }
                using (File.OpenRead(path))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                DBG.INFO("IOPermissions::HasPermission() - no " + rights + " on " + path + " - " + ex.Message);
                return false;
            }
        }
    }
}
