/*
 * An in-memory implementation of IGartelixClientFacade that keeps jobs in a Hashtable keyed by
 * Guid and answers engine, status, security, space and log queries with fixed values. EnumJobs,
 * both AddJob overloads and RemoveJob read or change the same job table. The constructor fills it
 * with two jobs, so the table is never empty at first.
 */
using System;
using System.Collections;

using Gartelix.Client;

using Tanagra.DataClad;
using Tanagra.DataClad.Utility;
using Tanagra.BMU.Configuration;
using Tanagra.Interop;


namespace Gartelix.Client
{
	public class GartelixClientFacadeStub : IGartelixClientFacade
	{
		/// <summary>
		/// Maps each job's Guid to its JobInfo. Hashtable.Add throws ArgumentException on a key
		/// that is already present.
		/// </summary>
		private Hashtable mJobs = new Hashtable();

		/// <summary>
		/// Each seeded job gets a fresh Guid, so after construction EnumJobs returns exactly two
		/// entries.
		/// </summary>
		public GartelixClientFacadeStub()
		{
			Guid id = Guid.NewGuid();
			mJobs.Add(id, new JobInfo(id, "Job 1"));

			id = Guid.NewGuid();
			mJobs.Add(id, new JobInfo(id, "Job 2"));
		}

		private EngineControllerStatusChangedHandler mOnStatusChanged;
		public event EngineControllerStatusChangedHandler OnStatusChanged
		{
			// Synchronized accessors lock on the instance, so two threads subscribing at once
			// cannot lose a handler while the delegate list is combined.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { mOnStatusChanged += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { mOnStatusChanged -= value; }
		}
		private JobsChangedHandler mOnJobAdded;
		public event JobsChangedHandler OnJobAdded
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { mOnJobAdded += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { mOnJobAdded -= value; }
		}
		private JobsChangedHandler mOnJobDeleted;
		public event JobsChangedHandler OnJobDeleted
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { mOnJobDeleted += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { mOnJobDeleted -= value; }
		}

		public IEngineController GetEngineController()
		{
			return null;
		}
		public SecurityLevel GetEngineSecurityLevel()
		{
			return SecurityLevel.Medium;
		}
		public SecurityLevel GetJobSecurityLevel(Guid jobId)
		{
			return SecurityLevel.Medium;
		}
		/// <summary>
		/// providerType is ignored. The values are copied into an ArrayList so they can become a
		/// typed JobInfo array, in Hashtable order rather than insertion order.
		/// </summary>
		public JobInfo[] EnumJobs(ProviderType providerType)
		{
			ArrayList al = new ArrayList(mJobs.Values);
			return (JobInfo[])al.ToArray(typeof(JobInfo));
		}
		public bool ValidateJobName(string name)
		{
			return true;
		}
		/// <summary>
		/// config and rules are ignored; every call adds a job with a new Guid and the name "test".
		/// </summary>
		public JobInfo AddJob(Hashtable config, ProcessingRules rules)
		{
			JobInfo info = new JobInfo(Guid.NewGuid(), "test");
			mJobs.Add(info.Id, info);
			return info;
		}
		/// <summary>
		/// The key is info.JobID, so adding the same wizard info twice throws from Hashtable.Add.
		/// </summary>
		public JobInfo AddJob(WizardConfigInfo info)
		{
			JobInfo newInfo = new JobInfo(info.JobID, "test");
			mJobs.Add(newInfo.Id, newInfo);
			return newInfo;
		}
		public JobInfo GetJobInfo(Guid jobId)
		{
			return null;
		}
		public string[] EnumValidFileTypesForProvider(Tanagra.DataClad.Utility.ProviderInfo provider)
		{
			return new string[0];
		}
		public StatusCode GetJobStatus(Guid jobId)
		{
			return StatusCode.Idle;
		}
		/// <summary>
		/// Removing an id that is not in the table does nothing and does not throw.
		/// </summary>
		public void RemoveJob(Guid jobId)
		{
			mJobs.Remove(jobId);
		}
		/// <summary>
		/// Returns the same count for every jobId, whether or not the job exists.
		/// </summary>
		public int GetItemCount(Guid jobId)
		{
			return 100;
		}
		public long GetAvailableSpace(Guid jobId)
		{
			return 1000;
		}
		public long GetUsedSpace(Guid jobId)
		{
			return 500000;
		}
		/// <summary>
		/// Returns null rather than an empty array, so callers must check for null before
		/// iterating.
		/// </summary>
		public QueueElement[] EnumActivityLog(Guid jobId)
		{
			QueueElement[] els = null;
			return els;
		}
		public QueueElement[] EnumErrorLog(Guid jobId)
		{
			QueueElement[] els = null;
			return els;			
		}
		public ProcessingRules GetRulesForJob(Guid jobId)
		{
			return null;
		}
		public void SetRulesForJob(Guid jobId, ProcessingRules rules)
		{
		}
		public void Verify()
		{
		}
		public void VerifyJob(Guid jobId, bool bFullVerify)
		{
		}
		public void Pause()
		{
		}
		public void Resume()
		{
		}
		public void HandleDeviceEvent(DeviceEventArgs args)
		{
		}
		public void EnableWatcher(Guid providerInstanceId, bool bEnable)
		{
		}
		public StatusCode GetEngineStatus()
		{
			return StatusCode.Running;
		}
		public XMLSettings.Settings GetConfigSettingsForJob(Guid jobId)
		{
			return null;
		}
		public void SetConfigSettingsForJob(Guid jobId, XMLSettings.Settings config)
		{
		}
		public void Dispose()
		{
		}
	}
}
