using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Tanagra.DataClad.DataAccess;

namespace Tanagra.Utility
{
    /// <summary>
    /// The tags of the user's pictures: the "Keywords" that photo programs write into the
    /// picture file (XMP dc:subject). Reading a folder (GetTagsFromFolder) records the tags of its
    /// pictures in Tags.txt in the data folder, one picture a line: its path, then its tags,
    /// separated by tabs; the tagged-file lookups answer from that record, so they also find
    /// pictures read earlier that are now only in a backup.
    /// </summary>
    public class TaggingDB
    {
        #region Members

        private const string KEYWORDS = "Keywords";
        private const int XMP_LENGTH = 256 * 1024;

        private static readonly Regex mSubject = new Regex("<dc:subject>(.*?)</dc:subject>", RegexOptions.Singleline);
        private static readonly Regex mItem = new Regex("<rdf:li[^>]*>([^<]*)</rdf:li>");
        private static readonly char mSep = Path.DirectorySeparatorChar;
        private static readonly StringComparison mPathCase = mSep == '/' ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        private static readonly object mInstanceLock = new object();
        private static TaggingDB mInstance = null;

        private readonly string mFile;

        /// <summary>Picture path -> its tags (string[]).</summary>
        private readonly Hashtable mTags = new Hashtable();

        #endregion

        #region Construction

        private TaggingDB()
        {
            mFile = ConfigManager.Instance.AppDataPath("Tags.txt");
            if (File.Exists(mFile))
            {
                foreach (string line in File.ReadAllLines(mFile, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    string[] tags = new string[parts.Length - 1];
                    Array.Copy(parts, 1, tags, 0, tags.Length);
                    mTags[parts[0]] = tags;
                }
            }
        }

        public static TaggingDB Instance
        {
            get
            {
                lock (mInstanceLock)
                {
                    if (mInstance == null)
                    {
                        mInstance = new TaggingDB();
                    }
                    return mInstance;
                }
            }
        }

        #endregion

        #region Lookups

        /// <summary>
        /// Reads the tags of the pictures in the folder and its subfolders, records them, and
        /// gives each tag found once. Only the field "Keywords" is known.
        /// </summary>
        public string[] GetTagsFromFolder(string path, string field)
        {
            if (field != KEYWORDS)
            {
                return new string[0];
            }
            string folder = Folder(path);
            Hashtable found = new Hashtable();
            ReadFolder(folder, found);
            ArrayList tags = new ArrayList();
            lock (mTags)
            {
                foreach (string file in new ArrayList(mTags.Keys))
                {
                    if (Under(file, folder))
                    {
                        mTags.Remove(file);
                    }
                }
                foreach (DictionaryEntry entry in found)
                {
                    mTags[entry.Key] = entry.Value;
                    foreach (string tag in (string[])entry.Value)
                    {
                        if (!tags.Contains(tag))
                        {
                            tags.Add(tag);
                        }
                    }
                }
                Save();
            }
            return (string[])tags.ToArray(typeof(string));
        }

        /// <summary>
        /// Every recorded picture with the tag.
        /// </summary>
        public string[] GetTaggedFiles(string tag, string field)
        {
            return GetTaggedFiles(new ArrayList(new string[] { tag }), field, null);
        }

        /// <summary>
        /// The recorded pictures with the tag in the folders (and their subfolders).
        /// </summary>
        public string[] GetTaggedFiles(string tag, string field, ArrayList folders)
        {
            return GetTaggedFiles(new ArrayList(new string[] { tag }), field, folders);
        }

        /// <summary>
        /// The recorded pictures with any of the tags (ignoring case) in the folders, or in any
        /// folder when folders is null.
        /// </summary>
        public string[] GetTaggedFiles(ArrayList tags, string field, ArrayList folders)
        {
            ArrayList files = new ArrayList();
            if (field != KEYWORDS)
            {
                return new string[0];
            }
            lock (mTags)
            {
                foreach (DictionaryEntry entry in mTags)
                {
                    string file = (string)entry.Key;
                    if (HasAny((string[])entry.Value, tags) && InFolders(file, folders))
                    {
                        files.Add(file);
                    }
                }
            }
            return (string[])files.ToArray(typeof(string));
        }

        #endregion

        #region Helpers

        private static void ReadFolder(string folder, Hashtable found)
        {
            try
            {
                ArrayList pictures = KnownApplicationsHelper.Instance.ImageFileExtensions;
                foreach (string file in Directory.GetFiles(folder))
                {
                    if (pictures.Contains("*" + Path.GetExtension(file).ToUpper()))
                    {
                        string[] tags = ReadTags(file);
                        if (tags.Length > 0)
                        {
                            found[file] = tags;
                        }
                    }
                }
                foreach (string dir in Directory.GetDirectories(folder))
                {
                    ReadFolder(dir, found);
                }
            }
            catch (Exception ex)
            {
                DBG.WARNING("TaggingDB::ReadFolder() - " + folder + " - " + ex.Message);
            }
        }

        /// <summary>
        /// The keywords in the XMP packet near the start of a picture file.
        /// </summary>
        private static string[] ReadTags(string file)
        {
            ArrayList tags = new ArrayList();
            try
            {
                byte[] head = new byte[XMP_LENGTH];
                int length;
                using (FileStream stream = File.OpenRead(file))
                {
                    length = stream.Read(head, 0, head.Length);
                }
                Match subject = mSubject.Match(Encoding.UTF8.GetString(head, 0, length));
                foreach (Match item in mItem.Matches(subject.Groups[1].Value))
                {
                    string tag = System.Net.WebUtility.HtmlDecode(item.Groups[1].Value).Trim();
                    if (tag.Length > 0 && !tags.Contains(tag))
                    {
                        tags.Add(tag);
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.WARNING("TaggingDB::ReadTags() - " + file + " - " + ex.Message);
            }
            return (string[])tags.ToArray(typeof(string));
        }

        private void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (DictionaryEntry entry in mTags)
            {
                text.Append((string)entry.Key).Append('\t').Append(String.Join("\t", (string[])entry.Value)).Append('\n');
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(mFile));
                File.WriteAllText(mFile, text.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                DBG.ERROR("### TaggingDB::Save() - " + ex.Message);
            }
        }

        private static bool HasAny(string[] fileTags, ArrayList tags)
        {
            foreach (string tag in fileTags)
            {
                foreach (string wanted in tags)
                {
                    if (String.Equals(tag, wanted, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool InFolders(string file, ArrayList folders)
        {
            if (folders == null)
            {
                return true;
            }
            foreach (string folder in folders)
            {
                if (Under(file, Folder(folder)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A folder path in this system's form without a closing separator ("/" stays "/").
        /// </summary>
        private static string Folder(string path)
        {
            string folder = path.Replace('\\', mSep).TrimEnd(mSep);
            return folder.Length == 0 ? mSep.ToString() : folder;
        }

        private static bool Under(string file, string folder)
        {
            return file.StartsWith(folder.TrimEnd(mSep) + mSep, mPathCase);
        }

        #endregion
    }
}
