using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// One path of a rule: a folder (or a file pattern), whether its subfolders count, and the
    /// extension ("*.jpg") and keyword tag filters that narrow it.
    /// </summary>
    public class PathSpec
    {
        #region Members

        private string mPath;
        private bool mSubFolders;
        private string mName;
        private string[] mIncludeExtensions;
        private string[] mTags;
        private string[] mExcludeExtensions;

        #endregion

        #region Constructors

        public PathSpec(string path, bool subFolders, string name)
            : this(path, subFolders, name, new string[0], new string[0], new string[0])
        {
        }

        public PathSpec(string path, bool subFolders, string name, string[] includeExtensions, string[] excludeExtensions)
            : this(path, subFolders, name, includeExtensions, new string[0], excludeExtensions)
        {
        }

        public PathSpec(string path, bool subFolders, string name, string[] includeExtensions, string[] tags,
            string[] excludeExtensions)
        {
            mPath = path;
            mSubFolders = subFolders;
            mName = name;
            mIncludeExtensions = includeExtensions ?? new string[0];
            mTags = tags ?? new string[0];
            mExcludeExtensions = excludeExtensions ?? new string[0];
        }

        #endregion

        #region Properties

        public string Path
        {
            get { return mPath; }
        }

        public bool SubFolders
        {
            get { return mSubFolders; }
        }

        public string Name
        {
            get { return mName; }
        }

        public string[] IncludeExtensions
        {
            get { return mIncludeExtensions; }
        }

        public string[] Tags
        {
            get { return mTags; }
        }

        public string[] ExcludeExtensions
        {
            get { return mExcludeExtensions; }
        }

        #endregion

        #region Matching

        /// <summary>
        /// True when the file lies in this path (directly, or below it when SubFolders is set) and
        /// passes the extension filters. Paths compare case-insensitively, with either separator.
        /// </summary>
        public bool Matches(string file)
        {
            string name = Normalize(file);
            string dir = name.Substring(0, Math.Max(0, name.LastIndexOf('/')));
            string root = Normalize(mPath);
            bool inPath = dir.Equals(root, StringComparison.OrdinalIgnoreCase) ||
                (mSubFolders && dir.StartsWith(root + "/", StringComparison.OrdinalIgnoreCase)) ||
                name.Equals(root, StringComparison.OrdinalIgnoreCase);
            if (!inPath)
            {
                return false;
            }
            if (mIncludeExtensions.Length > 0 && !MatchesExtension(file, mIncludeExtensions))
            {
                return false;
            }
            return !MatchesExtension(file, mExcludeExtensions);
        }

        /// <summary>
        /// True when the file's extension is in the list ("*.jpg", ".jpg" or "jpg"; "*.*" matches all).
        /// </summary>
        public static bool MatchesExtension(string file, string[] extensions)
        {
            if (extensions == null)
            {
                return false;
            }
            string ext = System.IO.Path.GetExtension(file).TrimStart('.');
            foreach (string pattern in extensions)
            {
                string p = pattern.TrimStart('*').TrimStart('.');
                if (p == "*" || p.Equals(ext, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').TrimEnd('/');
        }

        #endregion
    }
}
