/*
 * Counts, for each tag in a table shared with the caller, the tagged files under one folder and
 * their bytes. For each tag, the worker asks the tagging index for the files, totals them into a
 * fresh FSTally2Info, stores it in the table and raises Notify. AddTag, RemoveTag and the worker
 * all lock the table. The worker works from a copy of its keys, so tags may be added or removed
 * while it runs.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace Tanagra.Utility
{
    /// <summary>
    /// Counts, under one folder, the files that carry each of the given keyword tags.
    /// </summary>
    public class FSTally2TagThread
    {
        public delegate void TagTallyProgressEventHandler(object sender, FSTally2TagProgressEventArgs args);

        public class FSTally2TagProgressEventArgs : EventArgs
        {
            private string mPath;
            private string mTagItem;
            private FSTally2Info mTally;

            public FSTally2TagProgressEventArgs(string path, string tagItem, FSTally2Info tally)
            {
                mPath = path;
                mTagItem = tagItem;
                mTally = tally;
            }

            public string Path
            {
                get { return mPath; }
            }

            public string TagItem
            {
                get { return mTagItem; }
            }

            public FSTally2Info Tally
            {
                get { return mTally; }
            }
        }

        #region Members

        private const string KEYWORDS = "Keywords";
        private Hashtable mTags;
        private string mPath;
        private bool mSubFolders;

        public event TagTallyProgressEventHandler Notify;

        #endregion

        /// <param name="tags">Tag -> FSTally2Info, filled as the count goes.</param>
        public FSTally2TagThread(Hashtable tags, string path, bool subFolders)
        {
            mTags = tags;
            mPath = path;
            mSubFolders = subFolders;
        }

        public void AddTag(string tag)
        {
            lock (mTags)
            {
                // Adding a tag that is already present keeps its existing counts.
                if (!mTags.ContainsKey(tag))
                {
                    mTags[tag] = new FSTally2Info();
                }
            }
        }

        public void RemoveTag(string tag)
        {
            lock (mTags)
            {
                mTags.Remove(tag);
            }
        }

        /// <summary>
        /// Counts, on a background thread, the pictures under the folder that carry each tag and
        /// reports each tag's count and bytes through Notify.
        /// </summary>
        public void Run()
        {
            // Each call starts a new thread, and two calls work on the same table at once.
            Thread thread = new Thread(new ThreadStart(Tally));
            thread.Name = "FSTally2TagThread";
            thread.IsBackground = true;
            thread.Start();
        }

        private void Tally()
        {
            try
            {
                TaggingDB.Instance.GetTagsFromFolder(mPath, KEYWORDS);
                ArrayList folders = new ArrayList(new string[] { mPath });
                ArrayList tags;
                lock (mTags)
                {
                    // Tags added after this copy is taken are not counted in this run.
                    tags = new ArrayList(mTags.Keys);
                }
                foreach (string tag in tags)
                {
                    // The tag's entry is replaced whole once its count is done, so the table holds
                    // either the old result or the complete new one.
                    FSTally2Info info = new FSTally2Info();
                    foreach (string file in TaggingDB.Instance.GetTaggedFiles(tag, KEYWORDS, folders))
                    {
                        // Without subfolders, only files directly in the folder count, compared
                        // ignoring case after trimming both kinds of separator. For example,
                        // "D:\Pics\" keeps "D:\Pics\x.jpg" and drops "D:\Pics\Sub\y.jpg".
                        if (mSubFolders || String.Equals(System.IO.Path.GetDirectoryName(file), mPath.TrimEnd('/', '\\'), StringComparison.OrdinalIgnoreCase))
                        {
                            info.Add(1, new FileInfo(file).Length);
                        }
                    }
                    lock (mTags)
                    {
                        // A tag removed during its count is not put back and gets no Notify.
                        if (!mTags.ContainsKey(tag))
                        {
                            continue;
                        }
                        mTags[tag] = info;
                    }
                    // Runs on the worker thread and is handed the same object now stored in the
                    // table.
                    if (Notify != null)
                    {
                        Notify(this, new FSTally2TagProgressEventArgs(mPath, tag, info));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, for any tag, ends the run: the remaining tags keep their earlier
                // entries and get no Notify.
                DBG.ERROR("### FSTally2TagThread::Tally() - " + mPath + " - " + ex.Message);
            }
        }
    }
}
