/*
 * Keeps one FSTally2TagThread per path in mTagTallyThreads and a reverse index from each tag to
 * the list of paths it was added to. Callers register paths and tags, attach progress handlers per
 * folder, then BeginTally runs every thread. A thread must exist for a path before tags or
 * handlers can be attached to it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Tanagra.Utility;

namespace Gartelix.Client
{
	public class TallyTagThreadManager
	{
		Hashtable  mTagTallyThreads;
		Hashtable mTagQuickPicks;
		Hashtable mTagPaths;
		
		public TallyTagThreadManager()
		{
			this.mTagTallyThreads = new Hashtable();
			this.mTagQuickPicks = new Hashtable();
			this.mTagPaths = new Hashtable();
		}

		public void AddTagTally(string path, string tag)
		{
			// Creating the thread first is required, since AddTagToPath ignores paths with no
			// thread.
			AddTagTally(path);
			AddTagToPath(path, tag);
		}

		public void AddTagTally(string path)
		{
			// A path already present keeps its existing thread.
			if(mTagTallyThreads[path] == null)
				mTagTallyThreads[path] = new FSTally2TagThread(new Hashtable(), path, true);
		}

		public void AddTagToPath(string path, string tag)
		{
			// A tag for an unknown path is dropped and not indexed in mTagPaths.
			if((FSTally2TagThread)mTagTallyThreads[path] != null)
			{
				((FSTally2TagThread)mTagTallyThreads[path]).AddTag(tag);
				if(mTagPaths[tag] == null)
					mTagPaths[tag] = new ArrayList();
				((ArrayList)mTagPaths[tag]).Add(path);
			}
		}

		/// <summary>
		/// Runs under the same lock as AddNotify; an exception from any Run ends the loop, so later
		/// threads are not started, and the error is logged.
		/// </summary>
		public void BeginTally()
		{
            lock (this)
            {
                try
                {
                    FSTally2TagThread tagThread;
                    foreach (string s in mTagTallyThreads.Keys)
                    {
                        tagThread = (FSTally2TagThread)mTagTallyThreads[s];
                        tagThread.Run();
                    }
                }
                catch (Exception e)
                {
                    DBG.ERROR("TallyTagThreadManager::BeginTally - Error starting thread - " + e.ToString());
                }
            }

		}

		/// <summary>
		/// Removes the tag from each path's thread.
		/// </summary>
		public void CancelTally(string tag)
		{
			FSTally2TagThread tagThread;
			foreach(string s in mTagTallyThreads.Keys )
			{
				tagThread = (FSTally2TagThread)mTagTallyThreads[s];
				tagThread.RemoveTag(tag);
			}
		}

        public void CancelTally()
        {
            FSTally2TagThread tagThread;
            foreach (string s in mTagTallyThreads.Keys)
            {
                tagThread = (FSTally2TagThread)mTagTallyThreads[s];
                lock (this)
                {
                    DBG.VERBOSE("FSTagTallyManager::CancelTally() - Tally Command cancelled");
                }
            }
        }

		/// <summary>
		/// Subscribes the handler only if a thread exists for the folder, so it must be called
		/// after AddTagTally for that folder.
		/// </summary>
		public void AddNotify(FSTally2TagThread.TagTallyProgressEventHandler notify, string folder)
		{
            lock (this)
            {
                if (mTagTallyThreads[folder] != null)
                {
                    ((FSTally2TagThread)mTagTallyThreads[folder]).Notify += notify;
                }
            }
		}

	}
}
