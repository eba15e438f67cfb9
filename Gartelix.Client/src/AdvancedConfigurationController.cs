using System;
using System.Collections;
using System.Configuration;
using System.IO;

using Tanagra.BMU;
using Tanagra.DataClad;
using Tanagra.Utility;

using Gartelix.Client.UI;

namespace Gartelix.Client
{
	/// <summary>
	/// Summary description for AdvancedConfigurationController.
	/// </summary>
	public class AdvancedConfigurationController
	{
        /// <summary>
        /// Asked when the user includes a folder that lies under an excluded path; its return value
        /// decides whether the folder is still added. If no handler is attached, the folder is
        /// added without asking.
        /// </summary>
        public AddExcludedFolderToIncludeEventHandler OnAddExcludedFolderToIncludeHandler;

		#region Properties

	    public ProcessingRules ProcessingRules
	    {
		    get { return mProcessingRules; }
		    set { mProcessingRules = value; }
	    }

	    public IAdvancedConfigurationCtrl ConfigCtrl
	    {
            set { mConfigCtrl = value; }
	    }

	    public Guid ProviderInstanceId
	    {
		    get { return mProviderInstanceId; }
	    }

	    public bool SaveSettings
	    {
		    get { return mSaveSettings; }
	    }

		#endregion
		#region Member Variables
		private Guid mProviderInstanceId = Guid.Empty;
		private string mProviderName = string.Empty;

		// Do we save the settings or just validate
		private bool mSaveSettings = false;

	    private ProcessingRules mProcessingRules = null;
		private IAdvancedConfigurationCtrl mConfigCtrl = null;

		/// <summary>
		/// Keyed by lower-cased folder path ending in a separator, so the same folder typed with
		/// different case or without a trailing separator counts as a duplicate. A removed folder
		/// gets a null value rather than being taken out of the table.
		/// </summary>
		private Hashtable mConfigTallyFolderItems = new Hashtable();

		/// <summary>
		/// Keyed by rule row ID, holding the tally thread for each included rule. Removing a rule
		/// sets its entry to null.
		/// </summary>
		private Hashtable mConfigTallyItems = new Hashtable();

        private TallyTagThreadManager mTallyTagThreadManager = new TallyTagThreadManager();
		#endregion
		#region Constructors
	    public AdvancedConfigurationController(ProcessingRules rules, IAdvancedConfigurationCtrl configCtrl, 
                                                Guid providerId, string providerName, bool saveSettings)
		{
			mProcessingRules = rules;
			mConfigCtrl = configCtrl;
			mProviderInstanceId = providerId;
			mProviderName = providerName;
			mSaveSettings = saveSettings;
		}
		#endregion

        /// <summary>
        /// Gives both tally tables a fresh start, so folders recorded earlier no longer block
        /// adding them again.
        /// </summary>
        public void ResetTallyTrackers()
        {
            mConfigTallyFolderItems = new Hashtable();
            mConfigTallyItems = new Hashtable();
        }

		#region Rules Modification
		/// <summary>
		/// Add the processing rules to the UI.
		/// </summary>
		public void AddRulesToUI()
		{
			if (mProcessingRules != null && mConfigCtrl != null)
			{
				foreach (ProcessingRules.ProcessingRuleRow row in mProcessingRules.ProcessingRule)
				{
                    // A null Hidden column counts as visible, so rows written without the column
                    // still show up.
                    if (row.IsHiddenNull() || row.Hidden == false)
                    {
						// Provider IDs are compared without regard to case. Only enabled rules of
						// this provider instance are shown.
						if (String.Compare(row.ProviderID, mProviderInstanceId.ToString(), true) == 0 &&
							row.Enabled == true)
						{
							AddRowToUI(this, row);
						}
					}		
				}
			}
		}

		/// <summary>
		/// Add a rule to the UI.  This allows the user to see the rule and be able to remove it.
		/// </summary>
		/// <param name="row"></param>
        private void AddRowToUI(Object sender, ProcessingRules.ProcessingRuleRow row)
		{
			PathSpec[] excludedPaths = ProcessingRulesHelper.ExclusionPathsForRules(mProcessingRules);
            ProcessingRuleTallyThread.RuleCategory ruleCategory = ProcessingRuleTallyThread.RuleCategory.Backup;
			// Rules found in the provider's default set are tallied as Backup; any other rule
			// counts as Personal.
			if (IsDefaultRule(row.ID) == false)
			{
                ruleCategory = ProcessingRuleTallyThread.RuleCategory.Personal;
			}

			bool isLocationRule = false;
			if (row.Action == RulesAction.Include.ToString())
			{
				isLocationRule = true;
			}

            ProcessingRuleTallyThread tallyThread = new ProcessingRuleTallyThread(row, excludedPaths, ruleCategory, isLocationRule);

			if (row.Action == RulesAction.Include.ToString())
			{
				mConfigCtrl.AddToIncludedRules(tallyThread);

				mConfigTallyItems[row.ID] = tallyThread;

                if (ruleCategory == ProcessingRuleTallyThread.RuleCategory.Personal)
				{
					// Keyed by the first path of the rule, normalized the same way as when a path
					// is added, so a lookup by normalized path finds it.
					string folderKey = tallyThread.PathList[0];
					if (folderKey.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
					{
						folderKey = folderKey + Path.DirectorySeparatorChar;
					}
					mConfigTallyFolderItems[folderKey.ToLower()] = 1;
				}
			}
			else if (row.Action == RulesAction.Exclude.ToString())
			{
				mConfigCtrl.AddToExcludedRules(tallyThread);
			}
		}

		/// <summary>
		/// Add the specified path to the configuration so that if matches the extensions listed.
		/// This will update the processing rules structure for disk serialization.
		/// If the folder added is an excluded folder, then give a chance to adjust the rules
		/// (adding in extentions) to be added but at least pop up a message that this will be added.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="fileExtensions"></param>
        private void AddRowToUI(Object sender, string path, string[] fileExtensions, RulesAction ruleAction)
		{
			bool allowedToAdd = true;

			PathSpec[] excludedPaths = ProcessingRulesHelper.ExclusionPathsForRules(mProcessingRules);

			string testPath = path;
			// Adds a trailing separator before the prefix test, so that "C:\Data" is not taken to
			// lie under an excluded "C:\Dat\".
			if (testPath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
			{
				testPath = testPath + Path.DirectorySeparatorChar;
			}
			testPath = testPath.ToLower();

			// first check to see if this is an excluded path
			// if so, ask to see if this should still be added
			foreach (PathSpec excludedPath in excludedPaths)
			{
				// A case-insensitive prefix match, so subfolders of an excluded path also trigger
				// the prompt. The handler can run once for every excluded path that matches, and
				// the last answer wins.
				if (testPath.StartsWith(excludedPath.Path.ToLower()))
				{
                    if (OnAddExcludedFolderToIncludeHandler != null)
                    {
                        allowedToAdd = OnAddExcludedFolderToIncludeHandler(sender, path);
                    }
				}
			}

			// Next check to make sure it isn't already an included folder
			if (allowedToAdd == true && mConfigTallyFolderItems[testPath] == null)
			{
				PathSpec pathSpec = new PathSpec(path, true, String.Empty, fileExtensions, new string[0]);
				PathSpec[] paths = {pathSpec};
				// The row is added to mProcessingRules before the UI is touched, so the saved
				// rules change even if the UI call fails afterwards.
				ProcessingRules.ProcessingRuleRow row = ProcessingRulesHelper.AddRuleWithFilters(mProcessingRules, Guid.NewGuid(), 
																						true, false, 
						                                                                ConfigurationManager.AppSettings["RuleType"], 
						                                                                path, ruleAction.ToString(), 
						                                                                mProviderInstanceId, paths);

				// Add row to the UI
				// This will also add the tallying thread to the mConfigTallyItems collection
                ProcessingRuleTallyThread tallyThread = new ProcessingRuleTallyThread(row, excludedPaths, 
                                                            ProcessingRuleTallyThread.RuleCategory.Personal);

				if (ruleAction == Gartelix.Client.UI.RulesAction.Include)
				{
					mConfigCtrl.AddToIncludedRules(tallyThread);

					mConfigTallyFolderItems[testPath] = 1;

					mConfigTallyItems[row.ID] = tallyThread;
				}
				else if (ruleAction == Gartelix.Client.UI.RulesAction.Exclude)
				{
					mConfigCtrl.AddToExcludedRules(tallyThread);
				}
			}
		}

		/// <summary>
		/// Add the specified tag to the rules collection.  This assumes that
		/// the tagItem.Folders has a set of data.
		/// This method is called when the user has selected a tag from one of the dialogs
		/// that exposes the loading of the tags (ManageTagsDialog)
		/// </summary>
		/// <param name="tagItem"></param>
        private void AddRowToUI(Object sender, Gartelix.Client.UI.Configuration.TagItem tagItem, 
            RulesAction ruleAction)
		{
			if (tagItem.Tag != string.Empty)
			{
				int index = 0;
				// The array length comes from Folders, so an empty tag still yields a rule row
				// with no paths.
				PathSpec[] tagPaths = new PathSpec[tagItem.Folders.Length];
				foreach (string folder in tagItem.Folders)
				{
					string[] tags = {tagItem.Tag};
					PathSpec tagPath = new PathSpec(folder, true, String.Empty, new string[0], tags, new string[0]);
					tagPaths[index++] = tagPath;
				}
				ProcessingRules.ProcessingRuleRow row = ProcessingRulesHelper.AddRuleWithFilters(mProcessingRules, Guid.NewGuid(), 
																						true, false, 
						                                                                ConfigurationManager.AppSettings["RuleType"], 
						                                                                tagItem.Tag, ruleAction.ToString(), 
						                                                                mProviderInstanceId, tagPaths);

				// Add row tally to the UI
				PathSpec[] excludedPaths = ProcessingRulesHelper.ExclusionPathsForRules(mProcessingRules);

                // The tag thread is already processing the folders in the manage tags dialog
                // We don't want to actually tag again since it will reprocess the same tag info
				foreach (string path in tagItem.Folders)
				{
					// Reuses the tally the tag dialog already runs for this path and tag, so the
					// folders are not tagged a second time. Exclude rules are recorded but are
					// never shown in the UI.
					mTallyTagThreadManager.AddTagTally(path, tagItem.Tag);

					if (ruleAction == Gartelix.Client.UI.RulesAction.Include)
					{
						mConfigCtrl.AddToIncludedRules(tagItem.Tag, path, mTallyTagThreadManager);
					}
				}
			}
		}


		/// <summary>
		/// Turn on rule in the provider configuration indicated by the update in
		/// the passed in args
		/// </summary>
		/// <param name="row"></param>
		private void EnableRule(ProcessingRules.ProcessingRuleRow row)
		{
			// Update the underlying structure
			row.Enabled = true;
		}


		/// <summary>
		/// Remove the rule from the UI.
		/// </summary>
		/// <param name="row"></param>
		private void RemoveRowFromUI(ProcessingRules.ProcessingRuleRow row)
		{

			PathSpec[] excludedPaths = ProcessingRulesHelper.ExclusionPathsForRules(mProcessingRules);

			if (row.Action == RulesAction.Include.ToString())
			{
				mConfigCtrl.RemoveFromIncludedRules(row.ID);

				// If this is a personal file/folder, then we need to clear out folder item 
				// in the mConfigTallyFolderItems collection
				if (mConfigTallyItems[row.ID] is ProcessingRuleTallyThread)
				{
					ProcessingRuleTallyThread tallyThread = (ProcessingRuleTallyThread) mConfigTallyItems[row.ID];
					if (tallyThread.ProcessingRuleCategory == ProcessingRuleTallyThread.RuleCategory.Personal)
					{
						string inclPath = tallyThread.PathList[0];
						string testPath = inclPath;
						// Applies the same normalization as when a path is added, so the key
						// matches what was stored.
						if (testPath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
						{
							testPath = testPath + Path.DirectorySeparatorChar;
						}
						testPath = testPath.ToLower();

						// Since we opted to remove this item from the list, we need to update
						// the folder lists so that the folder is removed from the list
						// and can be added back in again.  Just setting it to null so that
						// length count isn't affected
						mConfigTallyFolderItems[testPath] = null;
					}
				}

				mConfigTallyItems[row.ID] = null;
			}
			else if (row.Action == RulesAction.Exclude.ToString())
			{
				// Exclusions are always removed under the Personal category, whatever category the
				// row had.
				mConfigCtrl.RemoveFromExcludedRules(row.ID, 
                    ProcessingRuleTallyThread.RuleCategory.Personal);
			}
		}

		/// <summary>
		/// Remove all the data associated with the tag from the selected folders
		/// </summary>
		/// <param name="tag"></param>
		private void RemoveRowFromUI(string tag)
		{
			mConfigCtrl.RemoveFromIncludedRules(tag, 
                ProcessingRuleTallyThread.RuleCategory.Tags);
		}


		/// <summary>
		/// Turn off rule in the provider configuration indicated by the update in 
		/// the passed in args
		/// </summary>
		/// <param name="row"></param>
		private void DisableRule(ProcessingRules.ProcessingRuleRow row)
		{
			// Update the main structure
			row.Enabled = false;
		}

		private void RemoveFromRules()
		{
		}
		#endregion

		#region Command Handlers
		/// <summary>
		/// Add the rules to the configuration
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void AddRulesAction(object sender, AddRuleActionEventArgs args)
		{
			if (args.ProcessingRuleRow != null)
			{
				EnableRule(args.ProcessingRuleRow);
				AddRowToUI(sender, args.ProcessingRuleRow);
			}
		}

		/// <summary>
		/// Add rule with the path entered
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void AddPathToRulesAction(object sender, Gartelix.Client.UI.AddPathRuleActionEventArgs args)
		{
			if (args.Path != null)
			{
                AddRowToUI(sender, args.Path, args.FileExtensions, args.RulesAction);
			}
		}

        public void AddTagToRulesAction(object sender, Gartelix.Client.UI.AddTagRuleActionEventArgs args)
        {
            if (args.TagItem != null)
            {
                AddRowToUI(sender, args.TagItem, args.RulesAction);
            }
        }

		/// <summary>
		/// Remove the selected rule from the configuration
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void RemoveRulesAction(object sender, RemoveRuleActionEventArgs args)
		{
			if (args.ProcessingRuleRow != null)
			{
				DisableRule(args.ProcessingRuleRow);
				RemoveRowFromUI(args.ProcessingRuleRow);
			}
		}

		/// <summary>
		/// Remove all selected rules associated with a tag
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void RemoveTagRulesAction(object sender, RemoveTagRuleActionEventArgs args)
		{
			if (args.Tag != null)
			{
				// Set the row associated with the tag to be disabled
				ProcessingRules.ProcessingRuleRow row = ProcessingRulesHelper.GetRuleByTag(mProcessingRules, 
					mProviderInstanceId.ToString(), args.Tag);
				if (row != null)
				{
					// Remove from the collection
					mProcessingRules.ProcessingRule.RemoveProcessingRuleRow(row);
					// The tally is cancelled before the UI entries go, so no running tally reports
					// into entries that are being removed.
					mTallyTagThreadManager.CancelTally(args.Tag);

					// Remove the configuration
					RemoveRowFromUI(args.Tag);
				}
			}
		}
		#endregion

		#region Helper Methods
		public bool IsDefaultRule(string rowId)
		{
            ProcessingRules defaultRules = ProcessingRulesHelper.GetDefaultRule(mProviderName);
			return ProcessingRulesHelper.IsRuleItemExist(defaultRules, rowId);
		}

		public bool IsLocationRule(string rowId)
		{
			bool isLocation = true;
			ProcessingRules defaultRules = ProcessingRulesHelper.GetDefaultRule(mProviderName);
            RuleMatch tempMatch = new RuleMatch(Guid.Empty, new Guid(rowId));
            ProcessingRules.ProcessingRuleRow rulerow = ProcessingRulesHelper.GetRuleByRuleId(defaultRules, tempMatch);
			// A default rule with a non-empty application ID is tied to an application, not a
			// location. This throws if rowId is not a GUID or no default rule matches it.
			if (rulerow.ApplicationID != null)
			{
				if (rulerow.ApplicationID != Guid.Empty.ToString())
				{
					isLocation = false;
				}
			}
			return isLocation;
		}
		#endregion
	}
}
