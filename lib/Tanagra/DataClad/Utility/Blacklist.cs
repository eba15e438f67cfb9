using System;
using System.IO;

namespace Tanagra.DataClad.Utility
{
    /// <summary>
    /// Files and folders that are never backed up nor counted: the system's paging, hibernation and
    /// recycle-bin files and the volume's system folder.
    /// </summary>
    public class Blacklist
    {
        #region Members

        private static readonly Blacklist mInstance = new Blacklist();

        private static readonly string[] mNames = new string[]
        {
            "pagefile.sys", "hiberfil.sys", "swapfile.sys", "System Volume Information", "$Recycle.Bin", "RECYCLER"
        };

        #endregion

        public static Blacklist Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// True when the file or folder (or a folder above it) is on the list.
        /// </summary>
        public bool IsBlacklisted(string path)
        {
            foreach (string part in path.Split(Path.DirectorySeparatorChar, '\\', '/'))
            {
                foreach (string name in mNames)
                {
                    if (part.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
