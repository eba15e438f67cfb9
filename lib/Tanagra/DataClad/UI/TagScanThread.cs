/*
 * Feeds a queue of folders to one background thread that reads each folder's keyword tags and
 * raises OnScannedForTagEvent with them. AddFolderToScan, RemoveFolder and Scan all lock mFolders;
 * the thread ends when it finds the queue empty, so folders added later need another Start.
 */
using System;
using System.Collections;
using System.Threading;
using Tanagra.Utility;

namespace Tanagra.DataClad.UI
{
    public delegate void ScannedForTagAction(object sender, ScannedForTagActionEventArgs args);

    /// <summary>
    /// The keyword tags found in one folder.
    /// </summary>
    public class ScannedForTagActionEventArgs : EventArgs
    {
        private string mInitFolder;
        private string[] mTagList;

        public ScannedForTagActionEventArgs(string initFolder, string[] tagList)
        {
            mInitFolder = initFolder;
            mTagList = tagList;
        }

        public string InitFolder
        {
            get { return mInitFolder; }
        }

        public string[] TagList
        {
            get { return mTagList; }
        }
    }

    /// <summary>
    /// Scans folders for the keyword tags of their pictures.
    /// </summary>
    public class TagScanThread
    {
        private ArrayList mFolders = new ArrayList();
        private Thread mThread;

        public event ScannedForTagAction OnScannedForTagEvent;

        public bool IsRunning
        {
            get { return mThread != null && mThread.IsAlive; }
        }

        public void AddFolderToScan(string folder)
        {
            lock (mFolders)
            {
                // A folder still waiting is not queued twice; once it has been taken for scanning
                // it can be queued again.
                if (!mFolders.Contains(folder))
                {
                    mFolders.Add(folder);
                }
            }
        }

        public void RemoveFolder(string folder)
        {
            lock (mFolders)
            {
                // Drops only a folder that is still waiting; the one being scanned is unaffected.
                mFolders.Remove(folder);
            }
        }

        /// <summary>
        /// Reads, on a background thread, the keyword tags of the pictures in each folder added
        /// and not scanned yet, and reports each folder's tags.
        /// </summary>
        public void Start()
        {
            mThread = new Thread(new ThreadStart(Scan));
            mThread.Name = "TagScanThread";
            // A background thread does not keep the process alive at exit.
            mThread.IsBackground = true;
            mThread.Start();
        }

        private void Scan()
        {
            while (true)
            {
                string folder;
                lock (mFolders)
                {
                    if (mFolders.Count == 0)
                    {
                        return;
                    }
                    folder = (string)mFolders[0];
                    // The folder leaves the queue before it is scanned, so the tag read runs
                    // outside the lock and a failing folder is not retried.
                    mFolders.RemoveAt(0);
                }
                try
                {
                    string[] tags = TaggingDB.Instance.GetTagsFromFolder(folder, "Keywords");
                    if (OnScannedForTagEvent != null)
                    {
                        // Raised on the scanning thread, so handlers that touch controls must
                        // marshal to the UI thread.
                        OnScannedForTagEvent(this, new ScannedForTagActionEventArgs(folder, tags));
                    }
                }
                catch (Exception ex)
                {
                    // Catching here keeps one bad folder from ending the scan of the rest.
                    DBG.ERROR("### TagScanThread::Scan() - " + folder + " - " + ex.Message);
                }
            }
        }

        public void Stop()
        {
        }
    }
}
