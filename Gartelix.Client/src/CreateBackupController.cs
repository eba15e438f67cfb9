/*
 * Builds and saves backup plans. The controller keeps a working set of processing rules, loaded
 * from the default rules file, together with revision and encryption options. CreateBackup stamps
 * those rules with a fresh instance ID and picks a provider from the destination's drive type. It
 * then checks the destination path through ValidateBackup and writes a temporary settings file.
 * Finally it either creates the destination folder and clones through the hard-disk provider, or
 * hands off to the online provider helper. SaveModifiedBackupInfo replaces the global rules for a
 * provider with the working set and saves them. ResetInformation restores the defaults so the same
 * controller can be reused.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using XMLSettings;

using Tanagra.BMU.Configuration;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;

using Gartelix.Client.UI;

namespace Gartelix.Client
{
	/// <summary>
	/// Create Backup Controller for creating and configuring new backups
	/// </summary>
	public class CreateBackupController
	{
		/// <summary>
		/// Outcome codes carried back in CreateBackupResponse; CreateBackup maps validation results
		/// onto PlanAlreadyExistAtDestination, ReactivatePlanAtDestination and GeneralError, and a
		/// failed folder creation onto CreateFolderError.
		/// </summary>
		public enum SaveBackupResponse
		{
			Success = 1,
			CreateFolderError = 2,
			GeneralError = 3,
			PlanAlreadyExistAtDestination = 4,
			ReactivatePlanAtDestination = 5
		};

		#region Properties
		/// <summary>
		/// Working rule set edited by EnableRule, AddExceptionToRule and ClearExceptionsInRow;
		/// ResetInformation replaces it with a fresh load of the default rules.
		/// </summary>
		public ProcessingRules CurrentProcessingRules
		{
			get { return mCurrentProcessingRules; }
			set { mCurrentProcessingRules = value; }
		}

		/// <summary>
		/// Written to provider settings as Revisions + 1, so the default of 1 is stored as 2.
		/// </summary>
		public int Revisions
		{
            get { return mRevisions;}
            set { mRevisions = value; }
		}

		public bool RevisionsEnabled
		{
			get { return mRevisionsEnabled; }
			set { mRevisionsEnabled = value; }
		}

		public bool Encrypt
		{
			get { return mEncrypt; }
			set { mEncrypt = value; }
		}

		public string Password
		{
			get { return mPassword; }
			set { mPassword = value; }
		}

		public string EncryptedPassword
		{
			get { return mEncryptedPassword; }
			set { mEncryptedPassword = value; }
		}
		#endregion
		/// <summary>
		/// InitializeProcessingRules assigns a new object here on construction and on every reset,
		/// so a caller still holding the object from CurrentProcessingRules keeps the previous one.
		/// </summary>
		private ProcessingRules mCurrentProcessingRules;

		private int mRevisions = 1;
		private bool mRevisionsEnabled = false;
		private bool mEncrypt = false;
		// Password normalized to 8 bit ascii
		private string mPassword = string.Empty;
		// Password encoded in utf8
		private string mEncryptedPassword = string.Empty;

		/// <summary>
		/// Starts with the default rules and option values by way of ResetInformation.
		/// </summary>
		public CreateBackupController()
		{
			ResetInformation();
		}

		/// <summary>
		/// Reloads the default rules from disk and clears the encryption and revision options, so
		/// edits made for an earlier plan do not carry over.
		/// </summary>
		public void ResetInformation()
		{
			InitializeProcessingRules();

			mEncrypt = false;
			mEncryptedPassword = string.Empty;
			mPassword = string.Empty;
			
			mRevisionsEnabled = false;
            mRevisions = 1;
		}

		#region Pipeline Methods
		/// <summary>
		/// Loads DefaultRules.xml from the config folder. When the rule found by the first fixed ID
		/// is enabled, it also tries to turn on the rule for each detected mail client, through
		/// EnableSystemDriveRule, which enables it only if its paths lie on the system drive.
		/// </summary>
		private void InitializeProcessingRules()
		{
			mCurrentProcessingRules = new ProcessingRules();
			mCurrentProcessingRules.ReadXml(ConfigManager.Instance.PathToConfig("config\\DefaultRules.xml"));

			ProcessingRules.ProcessingRuleRow messagesRule = ProcessingRulesHelper.GetRuleByRuleId(
                    mCurrentProcessingRules, new RuleMatch(Guid.Empty, new Guid("1ABD4004-2F41-4A3D-93F9-62F56CA86BC7")));
			if (messagesRule.Enabled == true)
			{
				// The root of the system's drive, for example "C:\" or "/".
				string windowsDrive = SpecialPaths.GetSpecialPath("[SystemDrive]");
				// Windows Mail/Outlook Express within Vista
				if (OLUtility.IsWindowsMailInstalled())
				{
					EnableSystemDriveRule(new Guid("8FA9D762-2301-4A4C-AB57-58CA500FB529"), windowsDrive);
				}
				// Outlook
				if (OLUtility.IsOutlookInstalled())
				{
					EnableSystemDriveRule(new Guid("53626F3D-382A-4fbf-9B4E-D5161555E963"), windowsDrive);
				}
			}
		}

		/// <summary>
		/// Enable the specific rule if the path that defines it is within the system drive
		/// </summary>
		/// <param name="ruleId"></param>
		/// <param name="systemDrive"></param>
		public void EnableSystemDriveRule(Guid ruleId, string systemDrive)
		{
			// The RuleMatch uses an empty provider GUID because the default rules carry the empty
			// provider ID until CreateBackup replaces it.
			ProcessingRules.ProcessingRuleRow ruleRow = ProcessingRulesHelper.GetRuleByRuleId(mCurrentProcessingRules, new RuleMatch(Guid.Empty, ruleId));
            PathSpec[] pathSpecs = ProcessingRulesHelper.GetPathsForRule(ruleRow);
			foreach (PathSpec pathSpec in pathSpecs)
			{
				// Uses a case-sensitive prefix test. With systemDrive "C:\" a path "C:\Users\x"
				// enables the rule, while "D:\Mail" or "c:\Mail" does not. The first match enables
				// the rule and returns; no match leaves Enabled unchanged.
				if (String.IsNullOrEmpty(pathSpec.Path) == false)
				{
					if (pathSpec.Path.StartsWith(systemDrive))
					{
						ruleRow.Enabled = true;
						DBG.INFO("CreateBackupController::DoCreateBackup() - Set to back up " + ruleRow.Description +
							" because we're backing up entire drive " + systemDrive + ", path = " + pathSpec.Path);
						return;
					}
				}
			}
			return;
		}

		/// <summary>
		/// Validate the backup against other backups on a destination drive
		/// </summary> 
		/// <param name="backupText"></param>
		/// <param name="backupList"></param>
		/// <returns></returns>
        public ValidateResult ValidateBackup(DestinationItem destinationItem, Hashtable ruleConfig,
            string backupText, ref Hashtable backupList, ref Hashtable lastBackedUpList, 
            ref Hashtable driveList, ref Hashtable instanceIDList)
		{
			// Starts as Failure; any exception below turns it into Error, which CreateBackup
			// reports as GeneralError.
			ValidateResult result = ValidateResult.Failure;
			try
			{
				// CreateBackup stores the backup name under this key before calling here.
				string name = Convert.ToString(ruleConfig["provider_instance_name"]);

				StringBuilder builder = new StringBuilder();
				// Like CreateBackup, this adds a separator after Destination when it is missing,
				// so validation checks the same path that gets created.
				string destination = destinationItem.DriveItem.Destination;
				builder.AppendFormat("{0}{1}_{2}", 
					(destination.EndsWith("\\") ? destination : destination + "\\"),
					Environment.UserName, backupText);
				string destPlusName = String.Format("{0}\\{1}",builder.ToString(),name);

				// The ref tables are passed straight to BackupPlansHelper, so whatever it writes
				// into them reaches the caller.
				result = BackupPlansHelper.ValidateBackup(destPlusName, destinationItem.DriveItem.DriveType, ruleConfig, 
					ref backupList, ref lastBackedUpList, ref driveList, ref instanceIDList);
			}
			catch (Exception e)
			{
				DBG.ERROR("### CreateBackupController::ValidateBackUp() " + e.ToString());
				result = ValidateResult.Error;
			}
			return result;
		}


		/// <summary>
		/// Create the backup.  
		/// </summary>
        public CreateBackupResponse CreateBackup(
            DestinationItem destinationItem, string backupText, ref Hashtable backupList, 
            ref Hashtable lastBackedUpList, ref Hashtable driveList, ref Hashtable instanceIDList)
        {
			// Every path below assigns a response before returning, including the early return and
			// the catch.
			CreateBackupResponse createBackupResponse = null;

			SaveBackupResponse saveBackupResponse = SaveBackupResponse.Success;
			try
			{
				// procRules is the same object as mCurrentProcessingRules, so the filter update,
				// provider ID replacement and virtual directory replacement all change the
				// controller's working rules in place.
				ProcessingRules procRules = mCurrentProcessingRules;

				ProcessingRulesHelper.UpdateFilterToProviderRule(procRules, true);
				
				// A new instance ID is generated on each call; it is written in upper case over
				// the empty-GUID provider IDs in the rules, tying them to this plan.
				Guid instanceId = Guid.NewGuid();
				string instanceIdStr = instanceId.ToString().ToUpper();
				ProcessingRulesHelper.ReplaceProviderID(mCurrentProcessingRules, 
														Guid.Empty.ToString(), 
														instanceIdStr);

				ProcessingRulesHelper.ReplaceVirtualDirsWithRealOnes(procRules);
				
				string backupName = destinationItem.BackupName;
				
				// Key-value bag handed to validation and to the providers. Later steps add
				// provider_type, provider_name, provider_instance_settings and Password, and also
				// dest for plans that are not online.
				Hashtable ruleConfig = new Hashtable();
				ruleConfig["provider_instance_name"] = backupName;
				ruleConfig["rules"] = procRules;
				ruleConfig["provider_instance_id"] = instanceIdStr;
				ruleConfig["task"] = RuleTask.AddBackup;

				ExternalDeviceProperties extDevProps = null;

				string providerName;
				Guid providerType;
				// The drive type picks the provider name and type GUID. Every case except WebShare
				// also builds ExternalDeviceProperties from the drive, and any unlisted type falls
				// through to the hard-disk provider.
				switch (destinationItem.DriveItem.DriveType)
				{
					case MDriveInfo.DeviceType.DVD:
					{
						providerName = "Tanagra.RemovableStorage";
						providerType = new Guid("2F91BF94-F772-4308-B1D7-5ACA820543F8");
						extDevProps = new ExternalDeviceProperties(
											"USBKey",
											destinationItem.DriveItem.Destination,
											destinationItem.DriveItem.DriveName,
											(long) destinationItem.DriveItem.DriveFreeSpace);
					}
					break;

					case MDriveInfo.DeviceType.NAS:
					{
						providerName = "Tanagra.FileCopy";
						providerType = new Guid("182D5E33-0D92-48A2-85B4-F1AF3F757E3A");
						extDevProps = new ExternalDeviceProperties(
												"NasDevice",
												destinationItem.DriveItem.Destination,
												destinationItem.DriveItem.DriveName,
												(long) destinationItem.DriveItem.DriveFreeSpace);
					}
					break;

					case MDriveInfo.DeviceType.WebShare:
					{
						providerName = "Gartelix.Server.Providers.BackupOnline";
						providerType = new Guid("34B7BF7F-3095-422C-8DF7-1EEFF06EC3E2");
					}
					break;

					case MDriveInfo.DeviceType.Affiliate:
					case MDriveInfo.DeviceType.Harddrive:
					case MDriveInfo.DeviceType.HarddriveVirtualSystemDrive:
					default:
					{
                        providerName = "Tanagra.HardDisk";
                        providerType = new Guid("52D09E46-4370-4106-87AC-5025ACFF808F");
						extDevProps = new ExternalDeviceProperties(
											"ExternalHardDrive",
											destinationItem.DriveItem.Destination,
											destinationItem.DriveItem.DriveName,
											(long) destinationItem.DriveItem.DriveFreeSpace);
					}
					break;
				}
				ruleConfig["provider_type"] = providerType.ToString();
				ruleConfig["provider_name"] = providerName;

				// Runs only after ruleConfig holds provider_type and provider_name, so validation
				// sees the chosen provider.
				ValidateResult result = ValidateBackup(destinationItem, ruleConfig, backupText, 
					ref backupList, ref lastBackedUpList, ref driveList, ref instanceIDList);
				
				switch (result)
				{
					// AlreadyExists and Error write the empty GUID back over the instance ID, so
					// the working rules can be used for another attempt; ExistsInactive keeps the
					// new ID in the rules.
					case ValidateResult.AlreadyExists:
						ProcessingRulesHelper.ReplaceProviderID(mCurrentProcessingRules, instanceIdStr, Guid.Empty.ToString());
						createBackupResponse = new CreateBackupResponse(SaveBackupResponse.PlanAlreadyExistAtDestination);
						break;
				
					case ValidateResult.ExistsInactive:
						createBackupResponse = new CreateBackupResponse(SaveBackupResponse.ReactivatePlanAtDestination);
						break;
				
					case ValidateResult.Error:
						ProcessingRulesHelper.ReplaceProviderID(mCurrentProcessingRules, instanceIdStr, Guid.Empty.ToString());
						createBackupResponse = new CreateBackupResponse(SaveBackupResponse.GeneralError);
						break;
				
					default:
						// Save information in settings file
						string tempFile = Path.GetTempFileName();
						File.Delete(tempFile);
						
						// Save values in xml files
						Settings settings = new Settings(string.Empty, tempFile);
						string name = (string)ruleConfig["provider_instance_name"];
						settings.SaveSettingStr("ProviderSettings", "usermachine", name);
						settings.SaveSettingStr("ProviderSettings", "InstanceID", instanceIdStr);
																		
						// Stored one higher than Revisions, for example 3 is saved as 4;
						// SaveModifiedBackupInfo uses the same offset.
						settings.SaveSettingInt("ProviderSettings", "revisions", mRevisions + 1);
						settings.SaveSettingStr("ProviderSettings", "revisions_enabled", mRevisionsEnabled.ToString());
						settings.SaveSettingStr("ProviderSettings", "secure", mEncrypt.ToString());
						// The encryption password is saved only when encryption is on, while
						// mPassword is passed along in ruleConfig["Password"].
						if (mEncrypt)
						{
							settings.SaveSettingStr("ProviderSettings", "encryption_password", mEncryptedPassword);
						}
						settings.SaveSettingStr("ProviderSettings", "proxy_filecopy", Boolean.FalseString);

						// Copies the user's SendConfigInfo setting into the plan's settings, with
						// "True" as the fallback value passed to GetSettingStr.
						string sendConfigInfo = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.UserSettings, "Setting", "SendConfigInfo", Boolean.TrueString);
						settings.SaveSettingStr("ProviderSettings", "SendConfig", sendConfigInfo);
						
						ruleConfig["provider_instance_settings"] = settings;
						ruleConfig["Password"] = mPassword;
						// Only perform the sync create if this isn't an online backup
						if (providerType.ToString().ToUpper() != "34B7BF7F-3095-422C-8DF7-1EEFF06EC3E2".ToUpper())
						{
							string destination = destinationItem.DriveItem.Destination;
							StringBuilder builder = new StringBuilder();
							builder.AppendFormat("{0}{1}_{2}", 
								(destination.EndsWith("\\") ? destination : destination + "\\"),
								Environment.UserName, backupText);
							// Same path formula as ValidateBackup, so the folder created is the
							// one that was validated.
							string destPlusName = String.Format("{0}\\{1}",builder.ToString(),name);
							ruleConfig["dest"] = destPlusName;
							settings.SaveSettingStr("ProviderSettings", "dest", destPlusName);

							// If the folder cannot be created, the method returns
							// CreateFolderError at once without calling any provider.
							try
							{
								if (!Directory.Exists(destPlusName))
								{
									Directory.CreateDirectory(destPlusName);
								}
							}
							catch (Exception e)
							{
								DBG.ERROR("### CreateBackupController::CreateBackup() - Couldn't create backup folder - " + destPlusName + " - " + e.ToString());
								saveBackupResponse = SaveBackupResponse.CreateFolderError;
								createBackupResponse = new CreateBackupResponse(saveBackupResponse);
								return createBackupResponse;
							}
							
							if (saveBackupResponse == SaveBackupResponse.Success)
							{
								OCBHardDiskProvider ocbHardDiskProvider = new OCBHardDiskProvider(ruleConfig);
								// Gartelix.Client.UI.Configuration handles this
								ocbHardDiskProvider.AddSystemDiskRule = false;
								ocbHardDiskProvider.ExternalDevice = extDevProps;
								ocbHardDiskProvider.CloneExistingBackup(false);
							}
						}
						else
						{
							OCBOnlineBackupProviderHelper ocbOnlineBackupProviderHelper = new OCBOnlineBackupProviderHelper(ruleConfig);
							// Have the online provider save it's data to the config local files
							ocbOnlineBackupProviderHelper.CreateOnlineBackupPlan(settings);
						}
						saveBackupResponse = SaveBackupResponse.Success;
						// A successful response carries ruleConfig, the rules and the backup name
						// for the caller.
						createBackupResponse = new CreateBackupResponse(saveBackupResponse, ruleConfig, procRules, backupName);
                        break;
				}
			}
			catch (Exception e)
			{
				// Any exception raised in the steps above, including those from the provider
				// calls, is logged and turned into GeneralError.
				DBG.ERROR("### CreateBackupController::CreateBackup() - " + e.ToString());
				saveBackupResponse = SaveBackupResponse.GeneralError;
				createBackupResponse = new CreateBackupResponse(saveBackupResponse);
			}
			return createBackupResponse;
		}


		
		/// <summary>
		/// Find the row associated with the rule id and provider id and enable or
		/// disable it
		/// </summary>
		/// <param name="providerId"></param>
		/// <param name="ruleId"></param>
		/// <param name="enable"></param>
		/// <returns></returns>
		public ProcessingRules.ProcessingRuleRow EnableRule(Guid providerId, Guid ruleId, bool enable)
		{
			// Returns the matched row after setting Enabled, or null when nothing matches or the
			// lookup throws; errors are logged, not rethrown.
			ProcessingRules.ProcessingRuleRow ruleRow = null;
			try
			{
                RuleMatch ruleMatch = new RuleMatch(providerId, ruleId);
                ruleRow = ProcessingRulesHelper.GetRuleByRuleId(mCurrentProcessingRules, ruleMatch);
				if (ruleRow != null)
				{
					ruleRow.Enabled = enable;
				}
			}
			catch (Exception e)
			{
				DBG.ERROR("CreateBackupController::EnableRule - Couldn't enable row " + ruleId + " for " + providerId + " : " + e.ToString());
			}
			return ruleRow;
		}

		/// <summary>
		/// Add an exception for the given extension to the rule.
		/// Remember that the exception row is tied only to the ruleId.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="extension"></param>
		public void AddExceptionToRule(ProcessingRules.ProcessingRuleRow row, string extension)
		{
			// The new exception row is linked to the given rule row, so ClearExceptionsInRow will
			// later find and remove it through that row.
			mCurrentProcessingRules.Exception.AddExceptionRow(extension, row);
		}

		public void ClearExceptionsInRow(ProcessingRules.ProcessingRuleRow row)
		{
			// The child rows are cloned into a fixed array first, so the loop is not walking rows
			// as they leave the table.
			ProcessingRules.ExceptionRow[] exlist = (ProcessingRules.ExceptionRow[]) row.GetExceptionRows().Clone();
			foreach (ProcessingRules.ExceptionRow exception in exlist)
			{
				mCurrentProcessingRules.Exception.RemoveExceptionRow(exception);
			}
		}

		/// <summary>
		/// Save the processing rules to disk and also save the providerinstance properties that
		/// have changed.
		/// </summary>
		/// <returns></returns>
		public SaveBackupResponse SaveModifiedBackupInfo(Guid providerId)
		{
			// An empty settings path makes the overload below skip the provider settings update.
			return SaveModifiedBackupInfo(providerId, string.Empty);
		}

		/// <summary>
		/// Deletes the provider's rules from the global rule set and then adds the working set, so
		/// afterwards the global rules for this provider match the working rules.
		/// </summary>
		public SaveBackupResponse SaveModifiedBackupInfo(Guid providerId, string pathToProviderInstanceSettings)
		{
			SaveBackupResponse saveBackupResponse = SaveBackupResponse.Success;
			try
			{
				// There are situations where the ID's were copied over from an old configuration
                // AddRules also communicates changes to the filterserver
                ConfigLogic.DeleteRules(ProcessingRulesManager.Instance.Rules, providerId.ToString());
                ProcessingRulesHelper.AddRules(ProcessingRulesManager.Instance.Rules, mCurrentProcessingRules);

				// Fixup the rules in-memory just to prove there are no dupe extension entries
				DBG.INFO("CreateBackupController::SaveModifiedBackupInfo() - Fixing rules");

				// FixupRules reports whether it changed anything; here the result only affects
				// logging.
				bool ruleFixupNeeded = ProcessingRulesManager.Instance.FixupRules(ProcessingRulesManager.Instance.Rules);
				if (ruleFixupNeeded == true)
				{
					DBG.INFO("CreateBackupController::SaveModifiedBackupInfo() - Duplicate rules detected and removed");
				}

                // Save the rules with your safe merge algorithm
                // Since the rules file changed and filterserver got an update, the
                // monitor service may pick up the change and restart the archiving
                ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));

				// Revisions are rewritten only when a settings path is given, using the same +1
				// offset as CreateBackup.
				if (pathToProviderInstanceSettings != string.Empty)
				{
					Settings persistentSettings = new Settings(string.Empty, pathToProviderInstanceSettings);
					persistentSettings.SaveSettingInt("ProviderSettings", "revisions", mRevisions + 1);
					persistentSettings.SaveSettingStr("ProviderSettings", "revisions_enabled", mRevisionsEnabled.ToString());
				}
			}
			catch (Exception)
			{
				// Any failure during delete, add, fixup or save comes back as GeneralError,
				// without logging.
				saveBackupResponse = SaveBackupResponse.GeneralError;
			}

			return saveBackupResponse;
		}

		#endregion
	}
}
