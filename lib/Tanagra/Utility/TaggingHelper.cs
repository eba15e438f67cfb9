using System;
using System.Collections;
using System.IO;

namespace Tanagra.Utility
{
    /// <summary>
    /// Where tagged pictures are looked for.
    /// </summary>
    public static class TaggingHelper
    {
        /// <summary>
        /// The folders scanned for tags until the user picks others: the user's Pictures folder,
        /// when there is one, ending with a separator.
        /// </summary>
        public static string[] GetDefaultFolders()
        {
            ArrayList folders = new ArrayList();
            string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (pictures.Length > 0 && Directory.Exists(pictures))
            {
                folders.Add(pictures.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            }
            return (string[])folders.ToArray(typeof(string));
        }
    }
}
