/*
 * Carries the outcome of CreateBackup: the status code and, on success only, the rule
 * configuration, processing rules and backup name. Failure responses leave those three null.
 */
using System.Collections;

namespace Gartelix.Client
{
	/// <summary>
	/// Create backup response that is cached within the Move Dialog
	/// 
	/// </summary>
	public class CreateBackupResponse
	{
		#region Properties
		public CreateBackupController.SaveBackupResponse SaveBackupResponse
		{
			get { return mSaveBackupResponse; }
		}

		public Hashtable RuleConfig
		{
			get { return mRuleConfig; }
		}

		public ProcessingRules ProcessingRules
		{
            get { return mProcessingRules; }
		}

		public string BackupName
		{
			get { return mBackupName; }
		}
		#endregion
		/// <summary>
		/// Defaults to Success, but both constructors overwrite it.
		/// </summary>
		private CreateBackupController.SaveBackupResponse mSaveBackupResponse = CreateBackupController.SaveBackupResponse.Success;
		private Hashtable mRuleConfig = null;
		private ProcessingRules mProcessingRules = null;
		private string mBackupName = null;

		public CreateBackupResponse(CreateBackupController.SaveBackupResponse saveBackupResponse)
		{
			mSaveBackupResponse = saveBackupResponse;
		}

		/// <summary>
		/// Used by CreateBackup on success; it stores the caller's objects as given.
		/// </summary>
		public CreateBackupResponse(CreateBackupController.SaveBackupResponse saveBackupResponse, 
			Hashtable ruleConfig, ProcessingRules processingRules, string backupName)
		{
			mSaveBackupResponse = saveBackupResponse;
			mRuleConfig = ruleConfig;
			mProcessingRules = processingRules;
			mBackupName = backupName;
		}
	}
}
