using System;
using System.Collections;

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

        public event ScannedForTagAction OnScannedForTagEvent;

        public bool IsRunning
        {
            get { return false; }
        }

        public void AddFolderToScan(string folder)
        {
            if (!mFolders.Contains(folder))
            {
                mFolders.Add(folder);
            }
        }

        public void RemoveFolder(string folder)
        {
            mFolders.Remove(folder);
        }

        public void Start()
        {
            // Reading keyword tags of pictures belongs to the tagging job (TaggingDB), not written yet.
            throw new NotImplementedException("TagScanThread.Start");
        }

        public void Stop()
        {
        }
    }
}
