/*
 * Gives client code one entry point to a remote backup engine whose proxy comes from
 * ProxyEngineControllerFactory for a configured URL. The first read of EngineController attaches
 * to the proxy and subscribes three handlers, which re-raise the engine's job-added, job-deleted
 * and status events as this object's own events. Most operations get the controller, make one
 * remote call and, on any exception, detach and throw ServiceNotRespondingException, so the next
 * access attaches again; a few log the error and return a default instead. Adding jobs, removing
 * jobs and changing rules also edit the shared ProcessingRulesManager rule set and save it to
 * BackupRules.xml before the engine is told to reconfigure the job. Dispose detaches from the
 * proxy, and every public call afterwards throws ObjectDisposedException.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using Tanagra.BMU.Configuration;
using Tanagra.DataClad;
using Tanagra.Interop;
using Tanagra.Utility;
using ConfigManager = Tanagra.Utility.ConfigManager;
using XMLSettings;
using System.IO;

namespace Gartelix.Client
{
	public class GartelixClientFacade : IGartelixClientFacade, IDisposable
	{
		/// <summary>
		/// Attaches on first use and again after any detach, so callers never hold a stale proxy;
		/// it either returns a non-null controller or throws.
		/// </summary>
		public IEngineController EngineController
		{
			get
			{
				if(IsDisposed)
					throw new ObjectDisposedException("GartelixClientFacade Disposed");
				
				// The lock on this makes two threads reading the property together attach only
				// once, so the handlers are not subscribed twice.
				lock (this)
				{
					if(mEngineController == null)
					{
						// AttachToRemoteController leaves mEngineController null when the factory
						// returns nothing, which the next check turns into an exception.
						AttachToRemoteController(mEngineControllerUrl);
						if (mEngineController == null)
							throw new ServiceNotRespondingException("Unable to attach to engine controller");
					}
					return mEngineController;
				}
			}
		}

		/// <summary>
		/// Reads the endpoint from application settings, so a missing key stops construction
		/// instead of failing later at the first remote call.
		/// </summary>
		public GartelixClientFacade()
		{
			mEngineControllerUrl = System.Configuration.ConfigurationManager.AppSettings["Gartelix Service Url"];
			// The "Gartelix Service Url" key must be present in the application settings.
			if(mEngineControllerUrl == null) 
				throw new System.Configuration.ConfigurationException("Missing setting fpr GartelixServiceUrl");
			// Every "{user}" in the setting becomes the current Windows user name, so each user on
			// the machine reaches an endpoint built from their own name.
			mEngineControllerUrl = mEngineControllerUrl.Replace("{user}",System.Environment.UserName);
			mJobs = new System.Collections.Hashtable();
			// The three delegates are built once and kept in fields, so Attach and Detach add and
			// remove these same instances.
			mStatusChangedDelegate = new EngineControllerStatusChangedHandler(this.mEngineController_OnStatusChanged);
			mJobAddedDelegate = new MessageSinksChangedHandler(this.mEngineController_OnMessageSinkAdded);
			mJobDeletedDelegate = new MessageSinksChangedHandler(this.mEngineController_OnMessageSinkDeleted);
		}

		/// <summary>
		/// The URL is taken as given; unlike the default constructor, no "{user}" replacement is
		/// done.
		/// </summary>
		public GartelixClientFacade(string serviceUrl)
		{
			if(serviceUrl == null ||serviceUrl.Length == 0)
				throw new ArgumentException("argument can not be null or empty","serviceUrl");
			mEngineControllerUrl = serviceUrl;
			
			mJobs = new System.Collections.Hashtable();
			mStatusChangedDelegate = new EngineControllerStatusChangedHandler(this.mEngineController_OnStatusChanged);
			mJobAddedDelegate = new MessageSinksChangedHandler(this.mEngineController_OnMessageSinkAdded);
			mJobDeletedDelegate = new MessageSinksChangedHandler(this.mEngineController_OnMessageSinkDeleted);

		}

		/// <summary>
		/// Raised on the engine's callback with this object as sender and the engine's arguments
		/// passed on unchanged.
		/// </summary>
		public event EngineControllerStatusChangedHandler OnStatusChanged;

		/// <summary>
		/// Carries a JobInfo whose name and controller are looked up when the engine reports the
		/// new sink.
		/// </summary>
		public event JobsChangedHandler OnJobAdded;

		/// <summary>
		/// Carries a JobInfo with the deleted id and an empty name.
		/// </summary>
		public event JobsChangedHandler OnJobDeleted;

		public IEngineController GetEngineController()
		{
			return EngineController;
		}

		/// <summary>
		/// A failed status call detaches and rethrows wrapped, so the caller sees
		/// ServiceNotRespondingException and the next call attaches again.
		/// </summary>
		public Tanagra.DataClad.Utility.StatusCode GetEngineStatus()
		{
			IEngineController engineController = EngineController;
			if(engineController == null)
				throw new ServiceNotRespondingException("Failed to connect to Service");

			Tanagra.DataClad.Utility.StatusCode status;
			try
			{
				status = engineController.GetStatus();
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to get status",rme);
			}
			return status;
		}

		/// <summary>
		/// Reports remote failures as SecurityLevel.Error instead of throwing; only a disposed
		/// object or a failed attach throws.
		/// </summary>
		public SecurityLevel GetEngineSecurityLevel()
		{
			SecurityLevel retVal = SecurityLevel.Error;
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			IEngineController engineController = EngineController;
			if(engineController != null)
			{
				try
				{
					Tanagra.DataClad.Utility.StatusCode status = engineController.GetStatus();
					// Job statuses are folded in only while the engine reports
					// BACKUP_SERVICE_RUNNING; any other engine status is mapped as it is.
					if(status == Tanagra.DataClad.Utility.StatusCode.BACKUP_SERVICE_RUNNING)
					{
						//
						// combine status codes of all job controllers
						//
						System.Collections.ICollection controllers = engineController.EnumMessageSinkControllers();
						foreach(Tanagra.DataClad.IMessageSinkController controller in controllers)
						{
							Tanagra.DataClad.Utility.StatusCode jobStatus;
							try
							{
								jobStatus = controller.GetStatus();
								//
								// update security level
								//
								if((jobStatus & Tanagra.DataClad.Utility.StatusCode.SECURITY_LEVEL_BITS) > (status & Tanagra.DataClad.Utility.StatusCode.SECURITY_LEVEL_BITS))
								{
									// Clearing the security field first makes the OR that follows
									// replace it, rather than mixing the old and new bits.
									status = status & Tanagra.DataClad.Utility.StatusCode.OPERATIONAL_BITS;
									status = status | (jobStatus & Tanagra.DataClad.Utility.StatusCode.SECURITY_LEVEL_BITS);
								}
								//
								// update status level
								//
								if((jobStatus & Tanagra.DataClad.Utility.StatusCode.OPERATIONAL_BITS) > (status & Tanagra.DataClad.Utility.StatusCode.OPERATIONAL_BITS))
								{
									// Keeps only the security field, which may already hold a
									// job's value, and then sets the job's operational field.
									status = status & Tanagra.DataClad.Utility.StatusCode.SECURITY_LEVEL_BITS;
									status = status | (jobStatus & Tanagra.DataClad.Utility.StatusCode.OPERATIONAL_BITS);
								}
							}
							catch(Exception innerException)
							{
								// A job that fails to answer is logged and left out of the
								// combined status, and the other jobs are still checked.
								Tanagra.Utility.DBG.ERROR(innerException.ToString());
							}
						}
					}
					// Only the security field of the combined status decides the level.
					retVal = MapStatusCodeToSecurityLevel(status);
				}
				catch(Exception ex)
				{
					Tanagra.Utility.DBG.ERROR(ex.ToString());
					// A failure of the engine-level calls detaches, so the next call attaches
					// again.
					DetachFromRemoteController();
					retVal = Gartelix.Client.SecurityLevel.Error;
				}
			}
			return retVal;
		}

		public void Verify()
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			IEngineController engineController = EngineController;
			if(engineController == null)
				throw new ServiceNotRespondingException("Failed to connect to Service");

			try
			{
				engineController.VerifyAllMessageSinks();
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to Verify",rme);
			}
		}

		public void Pause()
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			IEngineController engineController = EngineController;
			if(engineController == null)
				throw new ServiceNotRespondingException("Failed to connect to Service");

			try
			{
				engineController.Pause();
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to pause",rme);
			}
		}

		public void Resume()
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			IEngineController engineController = EngineController;
			if(engineController == null)
				throw new ServiceNotRespondingException("Failed to connect to Service");

			try
			{
				engineController.Resume();
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to resume",rme);
			}
		}

		/// <summary>
		/// Errors from the engine are logged and not thrown, and this path does not detach, so the
		/// controller stays attached.
		/// </summary>
		public void HandleDeviceEvent(DeviceEventArgs args)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			IEngineController engineController = EngineController;
			if(engineController != null)
			{
				try
				{
					engineController.HandleDeviceEvent(args);
				}
				catch(Exception e)
				{
					DBG.ERROR("Failed to notify engine of device event: " + e.ToString());
				}
			}
		}

        /// <summary>
        /// Same error handling as HandleDeviceEvent: remote failures are logged and the controller
        /// stays attached.
        /// </summary>
        public void EnableWatcher(Guid providerInstanceId, bool bEnable)
        {
            if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			IEngineController engineController = EngineController;
			if(engineController != null)
			{
				try
				{
					engineController.EnableWatcher(providerInstanceId, bEnable);
				}
				catch(Exception e)
				{
					DBG.ERROR("Failed to notify engine of device event: " + e.ToString());
				}
            }
        }

		/// <summary>
		/// Returns STATUS_NOT_AVAILABLE when the job id is unknown or the remote call fails; a
		/// failure also detaches.
		/// </summary>
		public Tanagra.DataClad.Utility.StatusCode GetJobStatus(Guid jobId)
		{
			Tanagra.DataClad.Utility.StatusCode status = Tanagra.DataClad.Utility.StatusCode.STATUS_NOT_AVAILABLE;
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			// A failed attach throws here, outside the try, so that case reaches the caller as
			// ServiceNotRespondingException.
			IEngineController engineController = EngineController;

			try
			{
				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					status = jobController.GetStatus();
				}
			}
			catch (Exception e)
			{
				DBG.ERROR(e.ToString());
				DetachFromRemoteController();
			}

			return status;
		}

		/// <summary>
		/// An unknown job yields STATUS_NOT_AVAILABLE, and the level is whatever
		/// MapStatusCodeToSecurityLevel gives for its security bits.
		/// </summary>
		public SecurityLevel GetJobSecurityLevel(Guid jobId)
		{
			SecurityLevel level = Gartelix.Client.SecurityLevel.Error;
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			Tanagra.DataClad.Utility.StatusCode status = GetJobStatus(jobId);
			level = MapStatusCodeToSecurityLevel(status);
			return level;
		}

		/// <summary>
		/// Lists every message sink on the engine. Remote errors are not caught here, so they reach
		/// the caller unwrapped and the controller stays attached.
		/// </summary>
		public JobInfo[] EnumJobs(ProviderType providerType)
		{
			System.Collections.ArrayList jobs = new ArrayList();
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			IEngineController engineController = EngineController;
			foreach(Tanagra.DataClad.IMessageSinkController controller in engineController.EnumMessageSinkControllers())
			{
				JobInfo jl = new JobInfo(controller.GetMessageSinkId(),controller.GetName());
				jl.Controller = controller;
				jobs.Add(jl);
			}
			// The typed ToArray gives a JobInfo[]; an engine with no sinks gives an empty array.
			return (JobInfo[])jobs.ToArray(typeof(JobInfo));
		}

		public JobInfo GetJobInfo(Guid jobId)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			IEngineController engineController = EngineController;
			Tanagra.DataClad.IMessageSinkController controller = engineController.GetMessageSinkControllerById(jobId);
			// The id passed in is used as the JobInfo id; only the name is read from the
			// controller.
			JobInfo jl = new JobInfo(jobId,controller.GetName());
			jl.Controller = controller;
			return jl;
		}

		/// <summary>
		/// Creates the job instance locally, retargets and merges its rules into the shared rule
		/// set, saves them, and only then asks the engine to configure the new sink. If that last
		/// call fails, the instance and saved rules stay in place.
		/// </summary>
		public JobInfo AddJob(Hashtable config,ProcessingRules rules)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			//
			// need a copy of the config so the CreateInstance below can 
			// add the ProviderId when persisting the job config's to disk.
			//
			Hashtable passwordConfig = new Hashtable(config.Count);
			foreach(string key in config.Keys)
			{
				passwordConfig[key] = config[key];
			}

			// CreateInstance gets the copy, so anything it adds stays out of the caller's table.
			string instanceId = ConfigLogic.CreateInstance(passwordConfig);
			// The caller's own config table is changed: it gets the new instance id under
			// "provider_instance_id".
			config["provider_instance_id"] = instanceId;

			ProcessingRules filteredRules = rules;
			// replace rules for provider all with this provider
			Guid emptyGuid = System.Guid.Empty;
			// Rules keyed to the empty Guid, meaning all providers, are rewritten to name the new
			// instance id.
			ProcessingRulesHelper.ReplaceProviderID(filteredRules, emptyGuid.ToString(),instanceId);
			ProcessingRulesHelper.ReplaceVirtualDirsWithRealOnes(rules);
			ProcessingRulesHelper.AddRules(ProcessingRulesManager.Instance.Rules,rules);
			// The rule file is written before ConfigMessageSink is called.
			ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));

			IEngineController engineController = EngineController;
			try
			{
				engineController.ConfigMessageSink(new System.Guid(instanceId));
				// Success returns null rather than a JobInfo; OnJobAdded is raised if the engine
				// reports the new sink.
				return null;
			}
			catch(Exception e)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to Configure job",e);
			}
		}

        /// <summary>
        /// Builds a fresh rule set holding two "sync"/"Include" rules, one for the left folder and
        /// one for the right, both tagged with info.JobID. These are merged, saved and configured
        /// the same way as in the other AddJob.
        /// </summary>
        public JobInfo AddJob(WizardConfigInfo info)
        {
            if (IsDisposed)
                throw new ObjectDisposedException("GartelixClientFacade Disposed");

            string instanceId = ConfigLogic.CreateInstance(info);
            ProcessingRules rules = new ProcessingRules();
            // Constraints are switched on before any rule is added, so the two adds below run with
            // them on.
            rules.EnforceConstraints = true;
            ProcessingRulesHelper.AddRuleWithFilters(rules, new Guid("{469CBA5B-2410-4582-8E72-CBAC8269483E}"),
                true, false, "sync", "Left Folder", "Include", info.JobID,
                new PathSpec(info.LeftFolder, true, "Left Folder"));
            ProcessingRulesHelper.AddRuleWithFilters(rules, new Guid("{8149A463-37C3-40A0-9A97-4C0803913CAC}"),
                true, false, "sync", "Right Folder", "Include", info.JobID,
                new PathSpec(info.RightFolder, true, "Right Folder"));

            ProcessingRulesHelper.AddRules(ProcessingRulesManager.Instance.Rules, rules);
            ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));

            IEngineController engineController = EngineController;
            try
            {
                engineController.ConfigMessageSink(new System.Guid(instanceId));
                return null;
            }
            catch (Exception e)
            {
                DetachFromRemoteController();
                throw new ServiceNotRespondingException("Failed to Configure job", e);
            }
        }


		/// <summary>
		/// Rejects a name that is null or empty, contains a character from Path.InvalidPathChars
		/// such as '|', or equals an existing job name. string.Compare is case-sensitive here, so
		/// "Docs" is accepted beside an existing "docs".
		/// </summary>
		public bool ValidateJobName(string name)
		{
			bool nameOk = true;
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			if(name == null || name.Length == 0)
				return false;

			if(name.IndexOfAny(Path.InvalidPathChars) != -1)
				return false;
			// The duplicate check needs the engine, so a failed attach throws instead of returning
			// false.
			JobInfo[] jobs = EnumJobs(ProviderType.All);
			foreach(JobInfo job in jobs)
			{
				if(string.Compare(job.Name,name) == 0) 
					return false;
			}

			return nameOk;
		}

		/// <summary>
		/// Tears a job down in order: stop any running sync, clean up the provider's destination
		/// and temp folders, delete the snapshot database, delete the settings file, drop the job's
		/// rules, then delete the sink on the engine. The last step runs even when the id is
		/// unknown. Any exception detaches and is wrapped, and steps already done are not undone.
		/// </summary>
		public void RemoveJob(System.Guid jobId)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			IEngineController engineController = EngineController;
			try
			{
				Tanagra.DataClad.IMessageSinkController controller = engineController.GetMessageSinkControllerById(jobId);
				if(controller != null)
				{
					Tanagra.DataClad.Utility.StatusCode st = controller.GetStatus();
					DBG.INFO("GartelixClientFacade::RemoveJob() - Status = " + st.ToString());
					// SYNCING is a flag inside the status, so it is tested with a mask; other bits
					// set at the same time do not hide it.
					if( (st & Tanagra.DataClad.Utility.StatusCode.SYNCING) == Tanagra.DataClad.Utility.StatusCode.SYNCING)
					{
						DBG.INFO("GartelixClientFacade::RemoveJob() - Sync in progress, stopping sync now");
						controller.Pause(-1, true);	// wait as long as necessary for the syncing to end before returning (True param)
					}

					// Read while the controller is intact; the file is deleted only after provider
					// and snapshot cleanup.
					string configFile = controller.PathToSettings();
					// Clean up the provider before deleting
					Tanagra.DataClad.Providers.IProvider bmp = controller.GetProvider();
					// An online plan's objects go with it; a drive's backup stays where it is.
					bmp.RemoveBackupFromDestination(Convert.ToString(bmp.GetConfig()["dest"]));
					bmp.DeleteTempDirectories();
					
					// Try to delete the snapshot DB. If it's locked or someone else has it open, 
					// try to get everything to release the DB and then do it again.
					try 
					{
						this.DeleteSnapShotDB(jobId.ToString());
					}
					catch (IOException)
					{
						// A locked snapshot database gets one retry after the provider is stopped
						// with Stop(300000). If the retry also throws, Start is skipped and the
						// exception reaches the outer handler.
						bmp.Stop(300000);
						this.DeleteSnapShotDB(jobId.ToString()); // try again after the provider is closed and everything released
						bmp.Start();
					}

					if(File.Exists(configFile))
					{
						File.Delete(configFile);
					}
	
					// Rules are removed by instance id only when the controller was found.
					ProcessingRulesManager.Instance.DeleteRulesByInstanceId(jobId.ToString());
				}
				
				engineController.DeleteMessageSink(jobId);
			}
			catch (Exception e)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to delete job",e);
			}
		}

		/// <summary>
		/// Returns -1 for an unknown job id; a remote failure detaches and throws.
		/// </summary>
		public int GetItemCount(Guid jobId)
		{
			int itemCount = -1;
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			IEngineController engineController = EngineController;

			try
			{
				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					itemCount = jobController.GetBackedUpCount();
				}
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to get status",rme);
			}

			return itemCount;
		}


		/// <summary>
		/// Returns -1 for an unknown job; the engine's value is cast to long.
		/// </summary>
		public long GetAvailableSpace(Guid jobId)
		{
			long  availableSpace = -1;
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			IEngineController engineController = EngineController;

			try
			{
				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					availableSpace = (long)jobController.GetFreeSpace();
				}
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to get status",rme);
			}

			return availableSpace;
		}

		/// <summary>
		/// Same contract as GetAvailableSpace: -1 for an unknown job, wrapped exception on a remote
		/// failure.
		/// </summary>
		public long GetUsedSpace(Guid jobId)
		{
			long  usedSpace = -1;
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			IEngineController engineController = EngineController;

			try
			{
				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					usedSpace = (long)jobController.GetUsedSpace();
				}
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to get status",rme);
			}

			return usedSpace;
		}

		/// <summary>
		/// The log is copied into a local list inside the try, so the typed array is built from
		/// that copy; a missing log is logged and gives an empty array.
		/// </summary>
		public QueueElement[]  EnumActivityLog(Guid jobId)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			
			System.Collections.ArrayList logElements = new ArrayList();
			
			IEngineController engineController = EngineController;

			try
			{

				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					// The cast needs the log object to be an ActiveArrayList2; any other type
					// throws and is wrapped like a remote failure.
					Tanagra.DataClad.ActiveArrayList2 log =(Tanagra.DataClad.ActiveArrayList2) jobController.GetLog();
					if(log == null)
						DBG.ERROR("Failed to get log from job " + jobId.ToString());
					else
						logElements.AddRange(log);
				}
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to get status",rme);
			}

			return (Tanagra.DataClad.QueueElement[]) logElements.ToArray(typeof(Tanagra.DataClad.QueueElement));
		}

		/// <summary>
		/// Same shape as EnumActivityLog, read from the job's error list instead.
		/// </summary>
		public Tanagra.DataClad.QueueElement[]  EnumErrorLog(Guid jobId)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");
			
			System.Collections.ArrayList errorElements = new ArrayList();
			
			IEngineController engineController = EngineController;

			try
			{

				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					Tanagra.DataClad.ActiveArrayList2 errors = (Tanagra.DataClad.ActiveArrayList2)jobController.GetErrors();
					if(errors == null)
						DBG.ERROR("Failed to get log from job " + jobId.ToString());
					else
						errorElements.AddRange(errors);
				}
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to get status",rme);
			}

			return (Tanagra.DataClad.QueueElement[]) errorElements.ToArray(typeof(Tanagra.DataClad.QueueElement));
		}

		/// <summary>
		/// Reads only the local rule set and makes no engine call.
		/// </summary>
		public ProcessingRules GetRulesForJob(Guid jobId)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			// Clearing the cache first makes the filter read the current rules.
			ProcessingRulesHelper.ClearFilteredRuleCache();
			ProcessingRules filteredRules = ProcessingRulesHelper.FilterByProviderID(ProcessingRulesManager.Instance.Rules,jobId.ToString(),true);

			return filteredRules;
		}

		/// <summary>
		/// Replaces the job's rules: the old ones are deleted before the new ones are added, so
		/// both sets never sit together in the saved file. The engine is then told to reconfigure
		/// the job.
		/// </summary>
		public void SetRulesForJob(Guid jobId,ProcessingRules rules)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			ConfigLogic.DeleteRules(ProcessingRulesManager.Instance.Rules,jobId.ToString());
			ProcessingRulesHelper.AddRules(ProcessingRulesManager.Instance.Rules,rules);
			ProcessingRulesManager.Instance.SafeSave(ConfigManager.Instance.AppDataPath("BackupRules.xml"));

			IEngineController engineController = EngineController;
			try
			{
				engineController.ConfigMessageSink(jobId);
			}
			catch(Exception e)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to Configure job",e);
			}

			
		}

		/// <summary>
		/// The flag is passed to the engine unchanged; a failure detaches and is wrapped.
		/// </summary>
		public void VerifyJob(Guid jobId,bool bFullVerify)
		{
			if(IsDisposed)
				throw new ObjectDisposedException("GartelixClientFacade Disposed");

			IEngineController engineController = EngineController;
			try
			{
				engineController.VerifyMessageSink(jobId,bFullVerify);
			}
			catch (Exception rme)
			{
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to Verify",rme);
			}

		}

		/// <summary>
		/// Loads the settings from a fresh temp copy, so edits to the returned Settings leave the
		/// job's file alone until SetConfigSettingsForJob copies them back. The temp file is not
		/// removed here.
		/// </summary>
		public Settings GetConfigSettingsForJob(Guid jobId)
		{
			IEngineController engineController = EngineController;
			try
			{
				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					string path = jobController.PathToSettings();
							
					string tempFile = System.IO.Path.GetTempFileName(); 
					System.IO.File.Copy(path,tempFile,true);
					XMLSettings.Settings instanceConfig = new XMLSettings.Settings("",tempFile);

					return instanceConfig;
				}
				else
					throw new ArgumentException("Invalid job id: " + jobId.ToString());
			}
			catch (Exception rme)
			{
				DBG.ERROR(rme.ToString());
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to Verify",rme);
			}
		}

		/// <summary>
		/// Copies the file named by config.XMLFileName, as it is on disk, over the job's settings
		/// file and then has the engine reconfigure the job, so the Settings must already be saved
		/// to that file.
		/// </summary>
		public void SetConfigSettingsForJob(Guid jobId,Settings config)
		{
			IEngineController engineController = EngineController;
			try
			{
				Tanagra.DataClad.IMessageSinkController jobController = engineController.GetMessageSinkControllerById(jobId);
				if(jobController != null)
				{
					string jobSettingsFile = jobController.PathToSettings();
					System.IO.File.Copy(config.XMLFileName,jobSettingsFile,true);
					engineController.ConfigMessageSink(jobId);
				}
				else
					throw new ArgumentException("Invalid job id: " + jobId.ToString());
			}
			catch (Exception rme)
			{
				DBG.ERROR(rme.ToString());
				DetachFromRemoteController();
				throw new ServiceNotRespondingException("Failed to Verify",rme);
			}
		}

		/// <summary>
		/// Only the security field counts. OFFSITE_BACKUP_FAILED and LOCAL_BACKUP_NEEDED give Low,
		/// LOCAL_BACKUP_FAILED and OFFSITE_BACKUP_NEEDED give Medium, BACKUP_DISABLED gives High,
		/// and any other value, zero included, gives Error.
		/// </summary>
		private SecurityLevel MapStatusCodeToSecurityLevel(Tanagra.DataClad.Utility.StatusCode status)
		{
			SecurityLevel retVal = Gartelix.Client.SecurityLevel.Error;

			switch ((status & Tanagra.DataClad.Utility.StatusCode.SECURITY_LEVEL_BITS))
			{
				case Tanagra.DataClad.Utility.StatusCode.OFFSITE_BACKUP_FAILED :
					retVal = Gartelix.Client.SecurityLevel.Low;
					break;

				case Tanagra.DataClad.Utility.StatusCode.BACKUP_DISABLED :
					retVal = Gartelix.Client.SecurityLevel.High;
					break;
	
				case Tanagra.DataClad.Utility.StatusCode.LOCAL_BACKUP_FAILED :
					retVal = Gartelix.Client.SecurityLevel.Medium;
					break;
	
				case Tanagra.DataClad.Utility.StatusCode.OFFSITE_BACKUP_NEEDED :
					retVal = Gartelix.Client.SecurityLevel.Medium;
					break;
	
				case Tanagra.DataClad.Utility.StatusCode.LOCAL_BACKUP_NEEDED :
					retVal = Gartelix.Client.SecurityLevel.Low;
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Subscribes the handlers only when the factory returned a controller; a null result
		/// leaves the field null for the property to report.
		/// </summary>
		private void AttachToRemoteController(string controllerURL)
		{
			mEngineController = Tanagra.DataClad.ProxyEngineControllerFactory.Instance.GetEngineController(controllerURL);
			if(mEngineController != null)
			{
				mEngineController.OnMessageSinkAdded += mJobAddedDelegate;
				mEngineController.OnMessageSinkDeleted += mJobDeletedDelegate;
				mEngineController.OnStatusChanged += mStatusChangedDelegate;
			}
		}

		/// <summary>
		/// Unsubscribes, disposes the proxy and clears the field, so the next EngineController read
		/// attaches again; it does nothing when already detached.
		/// </summary>
		private void DetachFromRemoteController()
		{
			if(mEngineController != null)
			{
				mEngineController.OnStatusChanged-= mStatusChangedDelegate;
				mEngineController.OnMessageSinkAdded-= mJobAddedDelegate;
				mEngineController.OnMessageSinkDeleted-= mJobDeletedDelegate;
				IDisposable disposable = (IDisposable)mEngineController;
				if(disposable != null)
					disposable.Dispose();
				mEngineController = null;
			}
		}

		/// <summary>
		/// Passes false, so the finalizer does not detach from the proxy; only the disposed flag is
		/// set.
		/// </summary>
		~GartelixClientFacade()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// A second call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!IsDisposed)
			{
				try
				{
					if (disposing)
					{
						DetachFromRemoteController();
					}
				}
				finally
				{
					// Set in finally, so the object counts as disposed even when detaching throws.
					IsDisposed = true;
				}
			}
		}

		/// <summary>
		/// Looks up the job only when someone is subscribed. An unknown id throws
		/// ApplicationException on the engine's callback. It reads the field directly instead of
		/// the property, so it does not attach.
		/// </summary>
		private void mEngineController_OnMessageSinkAdded(object sender,MessageSinksChangedEventArgs args)
		{
			DBG.INFO("Job added: " + args.MessageSinkId.ToString());
			if(OnJobAdded != null)
			{
				Tanagra.DataClad.IMessageSinkController jobController = mEngineController.GetMessageSinkControllerById(args.MessageSinkId);
				if(jobController != null)
				{
					JobInfo jl = new JobInfo(args.MessageSinkId,jobController.GetName());
					jl.Controller = jobController;
					OnJobAdded(this,new JobsChangedEventArgs(jl));
				}
				else
					throw new ApplicationException("Failed to look up name for job " + args.MessageSinkId.ToString());
			}

		}
		
		/// <summary>
		/// The job no longer exists, so no name lookup is made and the name is left empty.
		/// </summary>
		private void mEngineController_OnMessageSinkDeleted(object sender,MessageSinksChangedEventArgs args)
		{
			DBG.INFO("Job deleted: " + args.MessageSinkId.ToString());
			if(OnJobDeleted != null)
				OnJobDeleted(this,new JobsChangedEventArgs(new JobInfo(args.MessageSinkId,string.Empty)));
		}

		/// <summary>
		/// Logs the new status and passes it on unchanged.
		/// </summary>
		private void mEngineController_OnStatusChanged(object sender,EngineControllerStatusChangedEventArgs args)
		{
			DBG.INFO("Status changed: " + args.Status.ToString());
			if(OnStatusChanged != null)
				OnStatusChanged(this,args);
		}

		/// <summary>
		/// Builds the path as the job's snapshot folder plus "&lt;id&gt;-snapshot.db3". A missing
		/// file does nothing; a locked file throws IOException, which RemoveJob catches.
		/// </summary>
		private void DeleteSnapShotDB(string instanceID)
		{
			string snapshotPath = SyncUtilities.GetSnapshotDBPath(instanceID);
			string path = System.IO.Path.Combine(snapshotPath, instanceID + "-snapshot.db3");
			if(System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}
		
		/// <summary>
		/// Set once at construction and used for every attach, including reattaches after a
		/// failure.
		/// </summary>
		private string mEngineControllerUrl;

		/// <summary>
		/// Null while detached; set by AttachToRemoteController and cleared by
		/// DetachFromRemoteController.
		/// </summary>
		private IEngineController mEngineController;

		/// <summary>
		/// Created by both constructors.
		/// </summary>
		private System.Collections.Hashtable mJobs;

		// To catch redundant calls to Dispose.
		private bool IsDisposed;

		/// <summary>
		/// Held in a field so this same instance is subscribed on attach and removed on detach.
		/// </summary>
		private EngineControllerStatusChangedHandler mStatusChangedDelegate;

		/// <summary>
		/// Held in fields for the same reason: attach and detach use these same instances.
		/// </summary>
		private MessageSinksChangedHandler mJobAddedDelegate, mJobDeletedDelegate;

	}
}
