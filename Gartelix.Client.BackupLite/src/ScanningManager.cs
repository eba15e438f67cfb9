/*
 * Scans chosen directories with a Tanagra file-tally command and groups its per-extension totals
 * into five categories: picture, video, music, office and other. Callers set the directories with
 * AddDirectoryToScan, call AddFileTypeToFilter once for each of the five categories to load that
 * category's extension list, and then call StartScanning. Each progress notification from the
 * command rebuilds the shared mFileTypeCollection from the command's current file-type
 * distribution and raises UpdateAllFileTypes. When the command completes, or when starting it
 * fails, ScanningFinished is raised with that same table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Gartelix.Client.UI;
using Tanagra.Utility;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.UI;

namespace Gartelix.Client.BackupLite
{
	//Delegates for the events.
	internal delegate void ScanningFinished(Hashtable h);
	internal delegate void ScanningHandler(Hashtable h);

	/// <summary>
	/// Holds the five category extension lists, the directory list and the running tally command,
	/// which GetFileTally exposes after StartScanning has created it.
	/// </summary>
	internal class ScanningManager
	{
		private ISynchronizeInvoke mParent;
		private ArrayList mImageExtensions;
		private ArrayList mOfficeExtensions;
		private ArrayList mSongsExtensions;
		private ArrayList mVideoExtensions;
		private ArrayList mOtherExtensions;
        private ArrayList mDirectories;
        private Tanagra.Utility.FSTally2Command mCmdAllFileTypes;

        public event ScanningFinished ScanningFinished;
        public event ScanningHandler UpdateAllFileTypes;

		/// <summary>
		/// Keyed by a FileType value, which maps to a Hashtable of extension key to TotalTally, and
		/// by strings such as "PICTURETally", which map to that category's summed TotalTally.
		/// Entries from earlier scans are not removed, so a later scan adds to or replaces them.
		/// </summary>
		public Hashtable mFileTypeCollection = System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveHashtable();
             
        /// <summary>
        /// The synchronizing object is kept only to be handed to the tally command when a scan
        /// starts.
        /// </summary>
        public ScanningManager(ISynchronizeInvoke p)
        {
            mParent = p;
            mDirectories = new ArrayList();
        }

        public void AddDirectoryToScan(ArrayList dir)
        {
            // Keeps a reference to the caller's list instead of copying it, so later changes the
            // caller makes to that list are seen by StartScanning.
            mDirectories = dir;
        }

        public void AddFileTypeToFilter(FileType f)
        {
            // Each call replaces the list for one category. All five categories must be loaded
            // before scanning.
            SetSupportedFileExtensions(f);
        }
        
        public FSTally2Command GetFileTally()
        {
            return this.mCmdAllFileTypes;
        }

        /// <summary>
		/// Set up the appropriate file extensions that are considered valid for the various file
		/// types that we are interested in.
		/// </summary>
        private void SetSupportedFileExtensions( FileType f )
        {
            try
            {
                switch( f )
                {
                    case FileType.PICTURE:
                        string[] pictureStrings = KnownApplicationsHelper.Instance.GetFileTypes( new Guid( "4510D4AF-2510-402C-80B5-BAE99A74DDEE" ) );
                        this.mImageExtensions = new ArrayList( pictureStrings );
                        break;          
                    case FileType.VIDEO:         
                        string[] videoStrings = KnownApplicationsHelper.Instance.GetFileTypes(new Guid("951B8A15-B83B-4AD3-B0D6-0F0D594F6B12"));
                        this.mVideoExtensions = new ArrayList(videoStrings);                  
                        break;
                    case FileType.OFFICE:
                        string[] officeStrings = KnownApplicationsHelper.Instance.GetFileTypes(new Guid("9C7D0D25-8943-45E9-A484-951A8F6A2315"));
                        this.mOfficeExtensions = new ArrayList(officeStrings);                  
                        break;
                    case FileType.MUSIC:
                        string[] musicStrings = KnownApplicationsHelper.Instance.GetFileTypes(new Guid("49475A5B-129F-4AC9-A528-8412B453B561"));
                        this.mSongsExtensions = new ArrayList(musicStrings);                
                        break;
                    // The other category joins three lookups, in order, into one list.
                    case FileType.OTHER:                   
                        string[] yearbookStrings = KnownApplicationsHelper.Instance.GetFileTypes(new Guid("D339F6A9-9BAF-4DD5-934E-8DF22F3096F9"));   
                        string[] shatterproofStrings = KnownApplicationsHelper.Instance.GetFileTypes(new Guid("051DD89F-C233-4E82-BC45-E106357157EA"));
                        string[] webLinkStrings = KnownApplicationsHelper.Instance.GetFileTypes(new Guid("720C5881-0387-4C1E-A572-C70E93680CD1"));
                        this.mOtherExtensions = new ArrayList();
                        foreach (string i in yearbookStrings)
                        {
                            this.mOtherExtensions.Add(i);
                        }
                        foreach (string j in shatterproofStrings)
                        {
                            this.mOtherExtensions.Add(j);
                        }
                        foreach (string k in webLinkStrings)
                        {
                            this.mOtherExtensions.Add(k);
                        }
                        break;
                }
            } 
            catch(Exception e)
            {
                Tanagra.Utility.DBG.VERBOSE("ScanningManager::SetSupportedFileExtensions() " + e.ToString());
            }
        }

        public void StartScanning()
        {
            try 
            {
                // If mDirectories was set to null, dirs stays null and MakeRules throws on it. The
                // catch below then reports completion without scanning.
                string[] dirs = null;
                if(mDirectories!=null)
                { 
                     dirs = (string[])mDirectories.ToArray(typeof(string));
                }

			    // Every category list must have been filled through AddFileTypeToFilter before
			    // scanning; a missing one is still null here, and the exception is logged and
			    // completion is reported at once without a scan.
			    string[] pics = (string[])mImageExtensions.ToArray(typeof(string));
			    string[] videos = (string[])mVideoExtensions.ToArray(typeof(string));
                string[] songs = (string[])mSongsExtensions.ToArray(typeof(string));
                string[] office = (string[])mOfficeExtensions.ToArray(typeof(string));
                string[] other = (string[])mOtherExtensions.ToArray(typeof(string));

                // Concatenates the five lists in the order picture, video, music, office, other.
                // Each list starts at the sum of the earlier lengths; for example, with 3 picture,
                // 2 video and 4 music extensions, music starts at index 5 and office at index 9.
                string[] filetypes = new string[pics.Length + videos.Length + songs.Length + office.Length + other.Length];
                this.mImageExtensions.CopyTo(filetypes, 0);
                this.mVideoExtensions.CopyTo(filetypes, pics.Length);
                this.mSongsExtensions.CopyTo(filetypes, pics.Length + videos.Length);
                this.mOfficeExtensions.CopyTo(filetypes, pics.Length + videos.Length + songs.Length);
                this.mOtherExtensions.CopyTo(filetypes, pics.Length + videos.Length + songs.Length + office.Length);

                // mask shows everything in the tally, allows Exclude to work
                Tanagra.Utility.FSTally2 mask = new Tanagra.Utility.FSTally2(false);
                // The exclusion paths are computed from the default rules plus one include rule
                // for each scanned directory.
                mCmdAllFileTypes = new Tanagra.Utility.FSTally2Command(mParent,
                                                                                mask,
                                                                                dirs,
                                                                                true,
                                                                                null,
                                                                                null,
                                                                                ProcessingRulesHelper.ExclusionPathsForRules(MakeRules(dirs)),
                                                                                Tanagra.DataClad.Utility.Blacklist.Instance,
                                                                                false,
                                                                                true);
                // Both handlers are attached before Start so that notifications and completion
                // raised after the command starts reach this class.
                mCmdAllFileTypes.Notify += new Tanagra.Utility.FSTally2Command.Tally2ProgressEventHandler(this.Scanning_AllFileTypes);
                mCmdAllFileTypes.Completed += new EventHandler(mCmdAllFileTypes_Completed);
                mCmdAllFileTypes.Start();
            }
            catch (Exception e)
            {
                Tanagra.Utility.DBG.VERBOSE("ScanningManager::StartScanning() " + e.ToString());
                // Calling the completion handler directly means listeners still get
                // ScanningFinished, with whatever the collection already holds, when setup fails.
                mCmdAllFileTypes_Completed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts from the rules in config\DefaultRules.xml and adds one include rule per
        /// directory. Each added rule gets a fresh Guid and has a single recursive PathSpec for
        /// that directory with empty filters. The rule type string is read from the RuleType app
        /// setting.
        /// </summary>
        private ProcessingRules MakeRules(string[] dirs)
        {
            ProcessingRules rules = new ProcessingRules();
            rules.ReadXml(Tanagra.Utility.ConfigManager.Instance.PathToConfig("config\\DefaultRules.xml"));

            foreach (string dir in dirs)
            {
                Tanagra.Utility.PathSpec p = new Tanagra.Utility.PathSpec(dir, true, string.Empty, new string[]{}, new string[]{});
                Tanagra.Utility.PathSpec[] paths = new Tanagra.Utility.PathSpec[1];
                paths[0] = p;
                Tanagra.DataClad.ProcessingRulesHelper.AddRuleWithFilters(rules, Guid.NewGuid(), true, false, System.Configuration.ConfigurationManager.AppSettings["RuleType"], dir,
                    ProcessingRulesAction.Include.ToString(), Guid.Empty, paths);
            }

            return rules;
        }

        private void mCmdAllFileTypes_Completed(object sender, EventArgs e)
        {
            if (ScanningFinished != null)
            {
                ScanningFinished(mFileTypeCollection);
            }
        }

        /// <summary>
        /// The extension is upper-cased before lookup, and the lists are checked in the order
        /// picture, video, music, other, office. An extension found in more than one list goes to
        /// the first match, and one found in none is counted as OTHER.
        /// </summary>
        private FileType  GetFileTypeBasedOnFileExtension(string ext)
        {
            ext = ext.ToUpper();
            if (this.mImageExtensions.Contains(ext))
            {
                return FileType.PICTURE;
            }
            else if (this.mVideoExtensions.Contains(ext))
            {
                return FileType.VIDEO;
            }
            else if (this.mSongsExtensions.Contains(ext))
            {
                return FileType.MUSIC;
            }
            else if(this.mOtherExtensions.Contains(ext))
            {
                return FileType.OTHER;
            }
            else if (this.mOfficeExtensions.Contains(ext))
            {
                return FileType.OFFICE;
            }
            else
            {
                return FileType.OTHER;
            }

        }
        /// <summary>
        /// Stores the tally for one extension under its category, creating that category's inner
        /// table on first use. An existing entry for the same key is overwritten rather than
        /// summed, because each notification carries the full current distribution.
        /// </summary>
        private void UpdateFileTypeCollectionValue(FileType ft, DictionaryEntry item)
        {
            try
            {
                string itemKey = item.Key.ToString();
                if (mFileTypeCollection != null && mFileTypeCollection.ContainsKey(ft))
                {
                    Hashtable h = (Hashtable)mFileTypeCollection[ft];
                    if (h.ContainsKey(itemKey))
                    {
                        h[itemKey] = item.Value as TotalTally;
                    }
                    else
                    {
                        h.Add(itemKey, item.Value as TotalTally);
                    }
                }
                else
                {
                    Hashtable h = new Hashtable();
                    h.Add(itemKey, item.Value as TotalTally);
                    mFileTypeCollection.Add(ft, h);
                }
            }
            catch (Exception e)
            {
                Tanagra.Utility.DBG.VERBOSE(e.ToString());
            }
        }
        /// <summary>
        /// Adds a zero "&lt;Category&gt;Tally" entry if none exists, and then recomputes it from
        /// scratch over the category's inner table. The reset avoids double counting, because the
        /// inner values are replaced on every notification. For example, jpg with 100 bytes in 2
        /// files and png with 50 bytes in 1 file give PICTURETally 150 bytes in 3 files. A category
        /// with no inner table keeps its zero tally.
        /// </summary>
        private void UpdateFileTypeCumulativeTally(FileType ft)
        {
            if (mFileTypeCollection != null && mFileTypeCollection.Count > 0)
            {
                Hashtable h = (Hashtable)mFileTypeCollection[ft];
                if (!mFileTypeCollection.ContainsKey(ft.ToString() + "Tally"))
                {
                    mFileTypeCollection.Add(ft.ToString() + "Tally", new TotalTally(0,0));
                }

                // h is null when no extension of this category has been seen, since the lookup on
                // a missing key yields null.
                if (mFileTypeCollection.ContainsKey(ft.ToString() + "Tally") && h != null && h.Count > 0)
                {
                    TotalTally tally = mFileTypeCollection[ft.ToString() + "Tally"] as TotalTally;
                    tally.TotalBytes = 0;
                    tally.TotalFiles = 0;
                    foreach (DictionaryEntry d in h)
                    {
                        TotalTally t = d.Value as TotalTally;
                        tally.Add(t.TotalBytes, t.TotalFiles);
                    }
                }
            }
        }
        /// <summary>
        /// Each extension key is given a leading '*' if it has none, so "jpg" becomes "*jpg"
        /// (looked up as "*JPG"), while "*.jpg" is left as it is. Every case of the switch passes
        /// on the category that was found, and anything unmatched goes to OTHER.
        /// </summary>
        private void UpdateFileTypeCollection(Hashtable FileTypeDistribution)
        {
            try
            {
                foreach (DictionaryEntry item in FileTypeDistribution)
                {
                    string itemKey = !item.Key.ToString().Contains("*") ? '*' + item.Key.ToString() : item.Key.ToString();
                    FileType ft = this.GetFileTypeBasedOnFileExtension(itemKey);
                    switch (ft)
                    {
                        case FileType.PICTURE:
                            UpdateFileTypeCollectionValue(FileType.PICTURE, item);
                            break;
                        case FileType.VIDEO:
                            UpdateFileTypeCollectionValue(FileType.VIDEO, item);
                            break;
                        case FileType.MUSIC:
                            UpdateFileTypeCollectionValue(FileType.MUSIC, item);
                            break;
                        case FileType.OFFICE:
                            UpdateFileTypeCollectionValue(FileType.OFFICE, item);
                            break;
                        case FileType.OTHER:
                        default:
                            UpdateFileTypeCollectionValue(FileType.OTHER, item);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Tanagra.Utility.DBG.VERBOSE(e.ToString());
            }
        }
        /// <summary>
        /// The totals depend on the inner tables, so this must run after UpdateFileTypeCollection
        /// on each notification.
        /// </summary>
        private void UpdateCumulativeTally()
        {
            if (mFileTypeCollection != null && mFileTypeCollection.Count > 0)
            {
                UpdateFileTypeCumulativeTally(FileType.PICTURE);
                UpdateFileTypeCumulativeTally(FileType.VIDEO);
                UpdateFileTypeCumulativeTally(FileType.MUSIC);
                UpdateFileTypeCumulativeTally(FileType.OFFICE);
                UpdateFileTypeCumulativeTally(FileType.OTHER);
            }


        }
        /// <summary>
        /// Reads the distribution from the command that raised the event instead of from the event
        /// arguments. Listeners receive the live collection, so they see later updates to it.
        /// </summary>
        private void Scanning_AllFileTypes(object sender, FSTally2Command.Tally2ProgressEventArgs args)
        {
            try
            {                          
                FSTally2Command cmd = sender as FSTally2Command;                
                FSTally2Info tally = cmd.TallyInfo;
                Hashtable FileTypeDistribution = tally.FileTypeDistribution;
                UpdateFileTypeCollection(FileTypeDistribution);
                UpdateCumulativeTally();
            
                if (this.UpdateAllFileTypes != null)
                {
                    this.UpdateAllFileTypes(mFileTypeCollection);
                }
            }
            catch (Exception e)
            {
                Tanagra.Utility.DBG.VERBOSE(e.ToString());
            }
        }
	}
}
