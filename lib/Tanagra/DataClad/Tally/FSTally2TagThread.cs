using System;
using System.Collections;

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

        public void Run()
        {
            // Reading the keyword tags of files needs the tag index (TaggingDB), not written yet.
            throw new NotImplementedException("FSTally2TagThread.Run: tally by tag");
        }
    }
}
