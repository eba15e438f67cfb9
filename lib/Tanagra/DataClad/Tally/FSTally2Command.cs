/*
 * Counts the files and bytes under a list of folders on a background thread. It walks the folders
 * recursively, or, when a tag is given, takes the file list from the tagging index instead. Each
 * candidate file passes through Counts (hidden, extension, blacklist, exclusions) and is added to
 * mInfo under its lock, while TallyInfo and the progress events hand out copies of it. Progress is
 * sent at most once per 250 ms, except the final event, and goes through the parent's BeginInvoke
 * when the parent needs invoking. Suspend and Resume pause and continue the walk between folders
 * through mRunning, and a cancelled run ends without the final Notify or Completed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Tanagra.DataClad.Utility;

namespace Tanagra.Utility
{
    /// <summary>
    /// Counts the files and bytes under a set of folders on a worker thread, by extension, leaving
    /// out excluded paths, blacklisted files and (unless asked) hidden ones. Progress is reported
    /// through Notify (on the parent's thread when a parent is given), the end through Completed.
    /// </summary>
    public class FSTally2Command
    {
        #region Delegates and event args

        public delegate void Tally2ProgressEventHandler(object sender, Tally2ProgressEventArgs args);

        public class Tally2ProgressEventArgs : EventArgs
        {
            private string mPath;
            private FSTally2Info mTally;

            public Tally2ProgressEventArgs(string path, FSTally2Info tally)
            {
                mPath = path;
                mTally = tally;
            }

            /// <summary>The folder being counted.</summary>
            public string Path
            {
                get { return mPath; }
            }

            /// <summary>The counts so far.</summary>
            public FSTally2Info Tally
            {
                get { return mTally; }
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Minimum gap between progress events; the final event ignores it.
        /// </summary>
        private const int NOTIFY_INTERVAL_MS = 250;
        private const string KEYWORDS = "Keywords";

        private ISynchronizeInvoke mParent;
        private FSTally2 mMask;
        private string[] mDirs;
        private bool mSubFolders;
        private string[] mExtensions;
        private string mTag;
        private PathSpec[] mExclusions;
        private Blacklist mBlacklist;
        private bool mHiddenFolders;
        private bool mDistribution;
        /// <summary>
        /// Shared between the worker, which adds to it under lock(mInfo), and callers of TallyInfo,
        /// which copy it under the same lock. Start does not reset it, so a second Start adds onto
        /// the earlier counts.
        /// </summary>
        private FSTally2Info mInfo = new FSTally2Info();
        private Thread mThread;
        /// <summary>
        /// Volatile because CancelAndWait sets it on the caller's thread while the worker checks it
        /// once per folder or tagged file.
        /// </summary>
        private volatile bool mCancel;
        /// <summary>
        /// Starts signalled, so the worker runs freely; Suspend resets it and the worker then
        /// blocks at the next folder it enters.
        /// </summary>
        private ManualResetEvent mRunning = new ManualResetEvent(true);
        /// <summary>
        /// Starts at MinValue so the first progress event is never held back; only the worker
        /// thread reads and writes it.
        /// </summary>
        private DateTime mLastNotify = DateTime.MinValue;

        public event Tally2ProgressEventHandler Notify;
        public event EventHandler Completed;

        #endregion

        #region Constructor

        /// <param name="parent">Control whose thread receives the events, or null.</param>
        /// <param name="mask">What to count (hidden files or not).</param>
        /// <param name="dirs">Folders to count.</param>
        /// <param name="subFolders">Count the subfolders too.</param>
        /// <param name="extensions">Only these extensions ("*.jpg"), or null for all.</param>
        /// <param name="tag">Only files carrying this keyword tag, or null.</param>
        /// <param name="exclusions">Paths left out.</param>
        /// <param name="blacklist">Files never backed up, or null.</param>
        /// <param name="hiddenFolders">Go into hidden folders too.</param>
        /// <param name="distribution">Fill FileTypeDistribution.</param>
        public FSTally2Command(ISynchronizeInvoke parent, FSTally2 mask, string[] dirs, bool subFolders, string[] extensions,
            string tag, PathSpec[] exclusions, Blacklist blacklist, bool hiddenFolders, bool distribution)
        {
            mParent = parent;
            // A null mask counts no hidden files, and null dirs or exclusions become empty arrays.
            // An empty dir list gives a run that at once raises the final Notify and Completed.
            // Null extensions or blacklist mean no filtering by them.
            mMask = mask ?? new FSTally2(false);
            mDirs = dirs ?? new string[0];
            mSubFolders = subFolders;
            mExtensions = extensions;
            mTag = tag;
            mExclusions = exclusions ?? new PathSpec[0];
            mBlacklist = blacklist;
            mHiddenFolders = hiddenFolders;
            mDistribution = distribution;
        }

        #endregion

        #region Properties

        /// <summary>
        /// A copy of the counts so far.
        /// </summary>
        public FSTally2Info TallyInfo
        {
            get
            {
                lock (mInfo)
                {
                    // Returns a copy rather than mInfo itself, so the caller's object does not
                    // change while the worker goes on adding.
                    return mInfo.Snapshot();
                }
            }
        }

        public bool IsRunning
        {
            // False before Start and once the worker has returned.
            get { return mThread != null && mThread.IsAlive; }
        }

        internal bool CancelRequested
        {
            get { return mCancel; }
            set { mCancel = value; }
        }

        #endregion

        #region Control

        public void Start()
        {
            // Clears a cancel left from an earlier run; without this, a restarted command would
            // stop at its first folder.
            mCancel = false;
            mThread = new Thread(Run);
            mThread.IsBackground = true;
            mThread.Name = "FSTally2Command";
            mThread.Start();
        }

        /// <summary>
        /// Stops the count and waits for the worker to end.
        /// </summary>
        public void CancelAndWait()
        {
            mCancel = true;
            // Wakes a suspended worker so it can see the cancel flag; without this, Join would
            // wait forever on a worker blocked in WaitOne.
            mRunning.Set();
            if (mThread != null)
            {
                // Blocks the calling thread until the worker ends. Events for a parent that needs
                // invoking are posted with BeginInvoke, so the worker does not wait on the
                // parent's thread.
                mThread.Join();
            }
        }

        internal void Suspend()
        {
            mRunning.Reset();
        }

        internal void Resume()
        {
            mRunning.Set();
        }

        #endregion

        #region Worker

        private void Run()
        {
            try
            {
                foreach (string dir in mDirs)
                {
                    // Empty, missing and vanished folders are passed over without error.
                    if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                    {
                        if (mTag != null)
                        {
                            WalkTagged(dir);
                        }
                        else
                        {
                            Walk(new DirectoryInfo(dir));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception that escapes here stops the remaining folders, but the final events
                // below are still raised unless the run was cancelled.
                DBG.ERROR("### FSTally2Command::Run() - " + e.ToString());
            }
            if (mCancel)
            {
                DBG.INFO("FSTally2Command::Run() - cancelled");
                return;
            }
            // last = true bypasses the 250 ms limit, so subscribers always get the final counts,
            // with an empty path.
            RaiseNotify(string.Empty, true);
            Raise(Completed, new object[] { this, EventArgs.Empty });
        }

        private void Walk(DirectoryInfo dir)
        {
            // Blocks here while suspended, so suspend and cancel take effect between folders, not
            // within one folder's file list.
            mRunning.WaitOne();
            if (mCancel)
            {
                return;
            }
            FileInfo[] files;
            DirectoryInfo[] subDirs;
            try
            {
                files = dir.GetFiles();
                // A folder that cannot be listed, such as one whose access is denied, is skipped
                // together with its subfolders and its files.
                subDirs = mSubFolders ? dir.GetDirectories() : new DirectoryInfo[0];
            }
            catch (Exception e)
            {
                DBG.VERBOSE("FSTally2Command::Walk() - skipped " + dir.FullName + ": " + e.Message);
                return;
            }
            foreach (FileInfo file in files)
            {
                Count(file);
            }
            // Raised after the folder's own files and before its subfolders, so the path names the
            // folder just finished.
            RaiseNotify(dir.FullName, false);
            foreach (DirectoryInfo sub in subDirs)
            {
                FileAttributes attributes = sub.Attributes;
                // Reparse points are never followed, hidden folders are entered only with
                // mHiddenFolders, and blacklisted folders are not entered at all; exclusions apply
                // to files only, in Counts.
                if ((attributes & FileAttributes.ReparsePoint) != 0 ||
                    ((attributes & FileAttributes.Hidden) != 0 && !mHiddenFolders) ||
                    (mBlacklist != null && mBlacklist.IsBlacklisted(sub.FullName)))
                {
                    continue;
                }
                // Depth-first recursion, one stack frame per folder level.
                Walk(sub);
            }
        }

        /// <summary>
        /// Counts the pictures in dir (and, with subfolders, under it) that carry the keyword tag,
        /// as the tag index reads them.
        /// </summary>
        private void WalkTagged(string dir)
        {
            // Called for the folder before GetTaggedFiles queries it, with the same "Keywords"
            // field name.
            TaggingDB.Instance.GetTagsFromFolder(dir, KEYWORDS);
            foreach (string file in TaggingDB.Instance.GetTaggedFiles(mTag, KEYWORDS, new ArrayList(new string[] { dir })))
            {
                if (mCancel)
                {
                    return;
                }
                // Without subfolders, only files directly in dir count. dir is trimmed of a
                // trailing separator and compared case-sensitively, so dir "C:\Pics\" keeps
                // "C:\Pics\a.jpg" and drops "C:\Pics\2021\b.jpg".
                if (mSubFolders || Path.GetDirectoryName(file) == dir.TrimEnd(Path.DirectorySeparatorChar))
                {
                    // Tagged files still pass through Counts, so the hidden, extension, blacklist
                    // and exclusion rules apply to them too.
                    Count(new FileInfo(file));
                }
            }
            // One progress event per tagged folder, after all its files.
            RaiseNotify(dir, false);
        }

        private void Count(FileInfo file)
        {
            if (Counts(file))
            {
                lock (mInfo)
                {
                    if (mDistribution)
                    {
                        // With the distribution on, "Photo.JPG" of 2048 bytes adds 1 file and 2048
                        // bytes to the totals and to the ".jpg" entry; a file without an extension
                        // goes under "".
                        mInfo.AddFile(file.Extension.ToLowerInvariant(), file.Length);
                    }
                    else
                    {
                        mInfo.Add(1, file.Length);
                    }
                }
            }
        }

        private bool Counts(FileInfo file)
        {
            // The checks run in order: hidden, extension, blacklist, then each exclusion. The
            // first one that fails leaves the file out, and null exclusion entries are ignored.
            if ((file.Attributes & FileAttributes.Hidden) != 0 && !mMask.CountHidden)
            {
                return false;
            }
            if (mExtensions != null && !PathSpec.MatchesExtension(file.Name, mExtensions))
            {
                return false;
            }
            if (mBlacklist != null && mBlacklist.IsBlacklisted(file.FullName))
            {
                return false;
            }
            foreach (PathSpec exclusion in mExclusions)
            {
                if (exclusion != null && exclusion.Matches(file.FullName))
                {
                    return false;
                }
            }
            return true;
        }

        private void RaiseNotify(string path, bool last)
        {
            // Skipped when nobody listens. A non-final event within 250 ms of the last one is
            // dropped: after an event at 0 ms, a folder finished at 100 ms sends nothing and one
            // finished at 300 ms does.
            if (Notify == null || (!last && (DateTime.UtcNow - mLastNotify).TotalMilliseconds < NOTIFY_INTERVAL_MS))
            {
                return;
            }
            mLastNotify = DateTime.UtcNow;
            // The event carries a copy taken now, so a handler that runs later through BeginInvoke
            // sees the counts as they were at this moment.
            Raise(Notify, new object[] { this, new Tally2ProgressEventArgs(path, TallyInfo) });
        }

        private void Raise(Delegate handler, object[] args)
        {
            if (handler == null)
            {
                return;
            }
            try
            {
                // When the parent needs invoking, the handler is posted and the worker does not
                // wait for it; otherwise the handler runs on the worker thread itself.
                if (mParent != null && mParent.InvokeRequired)
                {
                    mParent.BeginInvoke(handler, args);
                }
                else
                {
                    handler.DynamicInvoke(args);
                }
            }
            catch (Exception e)
            {
                // Exceptions from a directly run handler, or from posting one, are logged here and
                // the count goes on.
                DBG.ERROR("### FSTally2Command::Raise() - " + e.ToString());
            }
        }

        #endregion
    }
}
