using System;
using System.Collections;
using System.IO;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;

namespace Tanagra.BMU.Service
{
    /// <summary>
    /// The backup engine: one plan controller per saved plan (a settings file
    /// ConfigManager.InstanceDir\&lt;id&gt;.xml). Its lease never expires.
    /// </summary>
    public class EngineController : MarshalByRefObject, IEngineController, IDisposable
    {
        #region Members

        private readonly Hashtable mPlans = Hashtable.Synchronized(new Hashtable());
        private bool mPaused;

        public event MessageSinksChangedHandler OnMessageSinkAdded;
        public event MessageSinksChangedHandler OnMessageSinkDeleted;
        public event EngineControllerStatusChangedHandler OnStatusChanged;

        #endregion

        #region Construction

        /// <summary>
        /// Loads the plans saved in the instances folder; a file whose name is not a plan id is skipped.
        /// </summary>
        public EngineController()
        {
            string dir = ConfigManager.Instance.InstanceDir;
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "*.xml"))
                {
                    Guid id;
                    if (Guid.TryParse(Path.GetFileNameWithoutExtension(file), out id))
                    {
                        mPlans[id] = new MessageSinkController(id);
                    }
                }
            }
            DBG.INFO("EngineController::EngineController() - " + mPlans.Count + " plans");
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// A client lets go of the controller; the controller stays with the service
        /// (BMUService.Dispose takes it off the channel).
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Plans

        public IMessageSinkController[] EnumMessageSinkControllers()
        {
            lock (mPlans.SyncRoot)
            {
                IMessageSinkController[] plans = new IMessageSinkController[mPlans.Count];
                mPlans.Values.CopyTo(plans, 0);
                return plans;
            }
        }

        /// <summary>
        /// The plan of the id, or null.
        /// </summary>
        public IMessageSinkController GetMessageSinkControllerById(Guid id)
        {
            return (IMessageSinkController)mPlans[id];
        }

        /// <summary>
        /// A plan was created or its settings changed: (re)loads its settings; a new plan is
        /// added and reported by OnMessageSinkAdded.
        /// </summary>
        public void ConfigMessageSink(Guid id)
        {
            DBG.INFO("EngineController::ConfigMessageSink() - " + id);
            if (!File.Exists(ConfigManager.Instance.PathToInstanceSettings(id.ToString())))
            {
                throw new ArgumentException("No settings for plan " + id);
            }
            InstanceManager.Instance.LoadSettings(id.ToString());
            MessageSinkController plan = (MessageSinkController)mPlans[id];
            if (plan != null)
            {
                plan.Reload();
                return;
            }
            plan = new MessageSinkController(id);
            if (mPaused)
            {
                plan.Pause(-1, false);
            }
            mPlans[id] = plan;
            if (OnMessageSinkAdded != null)
            {
                OnMessageSinkAdded(this, new MessageSinksChangedEventArgs(id));
            }
        }

        /// <summary>
        /// Drops a deleted plan (the caller removes its settings file) and reports it by
        /// OnMessageSinkDeleted.
        /// </summary>
        public void DeleteMessageSink(Guid id)
        {
            DBG.INFO("EngineController::DeleteMessageSink() - " + id);
            MessageSinkController plan = (MessageSinkController)mPlans[id];
            if (plan != null)
            {
                plan.Stop();
                mPlans.Remove(id);
                if (OnMessageSinkDeleted != null)
                {
                    OnMessageSinkDeleted(this, new MessageSinksChangedEventArgs(id));
                }
            }
        }

        public void VerifyAllMessageSinks()
        {
            foreach (MessageSinkController plan in EnumMessageSinkControllers())
            {
                plan.Verify();
            }
        }

        public void VerifyMessageSink(Guid id, bool full)
        {
            GetPlan(id).Verify();
        }

        /// <summary>
        /// Turns the watching of a plan's sources on or off; the watcher belongs to the backup run.
        /// </summary>
        public void EnableWatcher(Guid id, bool enable)
        {
            DBG.INFO("EngineController::EnableWatcher() - " + GetPlan(id).GetName() + " " + enable);
        }

        private MessageSinkController GetPlan(Guid id)
        {
            MessageSinkController plan = (MessageSinkController)mPlans[id];
            if (plan == null)
            {
                throw new ArgumentException("Unknown plan " + id);
            }
            return plan;
        }

        #endregion

        #region Status

        /// <summary>
        /// Paused after Pause(), else running.
        /// </summary>
        public StatusCode GetStatus()
        {
            return mPaused ? StatusCode.Paused : StatusCode.BACKUP_SERVICE_RUNNING;
        }

        /// <summary>
        /// Pauses every plan.
        /// </summary>
        public void Pause()
        {
            foreach (IMessageSinkController plan in EnumMessageSinkControllers())
            {
                plan.Pause(-1, false);
            }
            SetPaused(true);
        }

        /// <summary>
        /// Resumes every plan.
        /// </summary>
        public void Resume()
        {
            foreach (IMessageSinkController plan in EnumMessageSinkControllers())
            {
                plan.Resume();
            }
            SetPaused(false);
        }

        private void SetPaused(bool paused)
        {
            if (mPaused != paused)
            {
                mPaused = paused;
                if (OnStatusChanged != null)
                {
                    OnStatusChanged(this, new EngineControllerStatusChangedEventArgs(GetStatus()));
                }
            }
        }

        /// <summary>
        /// A drive (its root path) arrived or was removed: the plans backing up to it report
        /// their destination available or not.
        /// </summary>
        public void HandleDeviceEvent(DeviceEventArgs args)
        {
            DBG.INFO("EngineController::HandleDeviceEvent() - " + args.Event + " " + args.DriveLetter);
            NotifyDestinationStatusEventArgs.State state = args.Event == DeviceEventArgs.EventType.DBT_DEVICEARRIVAL
                ? NotifyDestinationStatusEventArgs.State.Available : NotifyDestinationStatusEventArgs.State.NotAvailable;
            string root = args.DriveLetter.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            foreach (MessageSinkController plan in EnumMessageSinkControllers())
            {
                if ((plan.Destination + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    plan.NotifyDestinationStatus(state);
                }
            }
        }

        #endregion
    }
}
