/*
 * Prepares and controls a file-system tally for one processing rule. The constructor works out the
 * rule's extension filter, its tag when the rule has tags, a list of outermost paths with nested
 * duplicates removed, and whether hidden files count. It then builds an FSTally2Thread from these
 * values. The tally methods forward to that thread, and the properties expose the computed values.
 */
using System;
using System.Collections;
using Tanagra.DataClad;
using Tanagra.Utility;

namespace Gartelix.Client {
    public class ProcessingRuleTallyThread 
    {
        public RuleCategory ProcessingRuleCategory
        {
            get { return mProcessingRuleCategory; }
        }

        public ProcessingRules.ProcessingRuleRow ProcessingRuleRow
        {
            get { return mProcessingRuleRow; }
        }

        public FSTally2Thread TallyThread
        {
            get { return mTallyThread; }
        }

        public string GetId() { return mId; }
        public string GetName() { return mName; }

        public string[] PathList
        {
            get { return mPathList; }
        }

        public string[] Extensions
        {
            get { return mExtensions; }
        }

        public string Tag
        {
            get { return mTag; }
        }

        public PathSpec[] ExclusionPaths
        {
            get { return mExclusionPaths; }
        }

        public bool CountHidden
        {
            get { return mCountHidden; }
        }

        /// <summary>
        /// Same as the full constructor with needToTally set to true.
        /// </summary>
        public ProcessingRuleTallyThread( ProcessingRules.ProcessingRuleRow processingRuleRow, PathSpec[] exclusionPaths, RuleCategory processingRuleCategory)
            :this(processingRuleRow, exclusionPaths, processingRuleCategory, true)
        {            
        }

          /// <summary>
          /// When needToTally is false, the path loop skips every path, so mPathList is empty and
          /// the tally thread gets no paths. The hidden flag and other fields are still computed.
          /// </summary>
          public ProcessingRuleTallyThread( ProcessingRules.ProcessingRuleRow processingRuleRow, PathSpec[] exclusionPaths, RuleCategory processingRuleCategory, bool needToTally)
          {
              this.mProcessingRuleRow = processingRuleRow;

              mExtensions = ProcessingRulesHelper.GetFilters( processingRuleRow );
              // A first filter of "*.*" becomes null, meaning no extension filter; only the first
              // element is tested.
              if (mExtensions != null && mExtensions.Length > 0 && mExtensions[0] == "*.*" ) {
                  mExtensions = null;
              }

              // In case of SmartTag, copying a tag to local variable.
              if ( ProcessingRulesHelper.HasTags(processingRuleRow) ) {
                  // The rule's description is used as the tag text.
                  mTag = processingRuleRow.Description;
              }

              PathSpec[] pathSpecList = ProcessingRulesHelper.GetPathsForRule( processingRuleRow );
              // Remove dupes from the path list to keep from over-tallying
              ArrayList paths = new ArrayList();
              // Keeps only the outermost folders, using a folder-prefix test. With "C:\Docs\Work"
              // stored, adding "C:\Docs" removes the stored path and adds "C:\Docs"; adding
              // "C:\Docs\Work\A" after that is skipped. Exact repeats are skipped first.
              foreach ( PathSpec ps in pathSpecList ) {  // do an O(n^2) check for dupes. Shouldn't be too bad a number.
                  try {
                      // Special paths are resolved before comparing. An ArgumentException here or
                      // in the checks below is logged, and that path is skipped.
                      string specialPath = SpecialPaths.GetSpecialPath( ps.Path );
                      if( !needToTally )
                          continue;
                      if ( paths.Contains( specialPath) ) continue;
                      bool bNeedToAddPath = true;
                      // Iterates over a copy because matching entries are removed from paths
                      // inside the loop.
                      ArrayList tmpList = (ArrayList)paths.Clone();
                      foreach ( string pp in tmpList ) {
                          if ( IsSameOrUnder( pp, specialPath ) ) paths.Remove( pp );
                          else if ( IsSameOrUnder( specialPath, pp ) ) {
                              // Don't need to add new path.
                              bNeedToAddPath = false;
                              break;
                          }
                      }
                      if ( bNeedToAddPath )
                          paths.Add( SpecialPaths.GetSpecialPath( ps.Path ) );
                  }
                  catch(ArgumentException ex) {
                      DBG.WARNING( "*** QuickPickListView::Tally() - " + ex.ToString() );
                  }
              }
              // We want to count the hidden files in the given paths if the folder itself is hidden.
              mCountHidden = false;
              if ( pathSpecList.Length > 0 ) {
                  // Only the first path is tested, case-insensitively. For example, a path
                  // "C:\Users\X\Documents" with description "Documents" gives true. With no paths
                  // the flag stays false.
                  mCountHidden = pathSpecList[0].Path.ToLower().Contains( processingRuleRow.Description.ToLower() );
              }
              mPathList = (string [])paths.ToArray( typeof(string) );

              mExclusionPaths = exclusionPaths;
              mId = processingRuleRow.ID;
              mName = SpecialPaths.GetSpecialName( processingRuleRow.Description );
              mProcessingRuleCategory = processingRuleCategory;

              // The hidden flag is passed both to FSTally2 and as a separate argument.
              mTallyThread = new FSTally2Thread( new FSTally2( mCountHidden ),
                                                                 mPathList,
                                                                 true,
                                                                 mExtensions,
                                                                 mTag,
                                                                 mExclusionPaths,
                                Tanagra.DataClad.Utility.Blacklist.Instance,
                // Gartelix Premium Patch 2: take hidden into attributes for Fixed volume
                CountHidden,true);
          }

       

        public void BeginTally() {
            mTallyThread.Run();
        }

        /// <summary>
        /// Sets the cancel flag and then resumes, so a suspended thread can run on and see the
        /// request.
        /// </summary>
        public void CancelTally() { 
            mTallyThread.CancelRequested = true;
            ResumeTally();
        }

        public void ResumeTally() {
            mTallyThread.Resume();
        }

        public void SuspendTally() {
            mTallyThread.Suspend();
        } 

        /// <summary>
        /// Uses +=, so each call adds another progress handler.
        /// </summary>
        public void SetNotify( FSTally2Thread.Tally2ProgressEventHandler notify ) {
            mTallyThread.Notify += notify;
        }

        /// <summary>
        /// Ordinal, case-sensitive test that path equals folder or lies below it. "C:\Docs\A" under
        /// "C:\Docs" is true because the next character is a separator. "C:\DocsOld" is false. A
        /// folder ending in a separator, such as "C:\", matches every path that starts with it.
        /// </summary>
        private static bool IsSameOrUnder( string path, string folder ) {
            if ( !path.StartsWith( folder, StringComparison.Ordinal ) ) return false;
            if ( path.Length == folder.Length ) return true;
            char sep = System.IO.Path.DirectorySeparatorChar;
            char alt = System.IO.Path.AltDirectorySeparatorChar;
            char last = folder.Length > 0 ? folder[folder.Length - 1] : '\0';
            if ( last == sep || last == alt ) return true;
            char next = path[folder.Length];
            return next == sep || next == alt;
        }

        #region Private Fields

        private RuleCategory mProcessingRuleCategory;
        private ProcessingRules.ProcessingRuleRow mProcessingRuleRow;
        private FSTally2Thread mTallyThread;
        private string mId;
        private string mName;
        private string [] mPathList;
        private string [] mExtensions;
        private string mTag;
        private PathSpec[] mExclusionPaths;

        private bool mCountHidden;    // Gartelix Premium Patch 2
        
        #endregion

        /// <summary>
        /// Backup, Personal and Tags are aliases with the same values as SmartPick, Folder and
        /// SmartTag.
        /// </summary>
        public enum RuleCategory{ SmartPick = 0, Folder = 1, SmartTag = 2, Backup = SmartPick, Personal = Folder, Tags = SmartTag};
    }
}
