using System;
using System.Collections;
using System.Runtime.Remoting;
using Tanagra.Utility;

namespace Tanagra.DataClad
{
    /// <summary>
    /// Reaches the engine controller that the engine service publishes over .NET remoting.
    /// </summary>
    public class ProxyEngineControllerFactory
    {
        private static readonly ProxyEngineControllerFactory mInstance = new ProxyEngineControllerFactory();
        private readonly Hashtable mLocal = Hashtable.Synchronized(new Hashtable());

        public static ProxyEngineControllerFactory Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The controller at the url (e.g. "ipc://channel/name"); calls on it throw
        /// RemotingException while the service is not there. A controller published in this
        /// AppDomain is returned itself, so that its events reach subscribers that cannot be
        /// remoted (objects neither MarshalByRefObject nor serializable).
        /// </summary>
        public IEngineController GetEngineController(string url)
        {
            DBG.INFO("ProxyEngineControllerFactory::GetEngineController() - " + url);
            IEngineController local = (IEngineController)mLocal[url];
            return local ?? (IEngineController)Activator.GetObject(typeof(IEngineController), url);
        }

        /// <summary>
        /// Publishes a controller of this AppDomain at the url ("ipc://port/objectUri") on the
        /// channel registered for that port.
        /// </summary>
        public void Publish(string url, MarshalByRefObject controller)
        {
            string objectUri = url.Substring(url.IndexOf('/', url.IndexOf("://") + 3) + 1);
            DBG.INFO("ProxyEngineControllerFactory::Publish() - " + objectUri);
            RemotingServices.Marshal(controller, objectUri);
            mLocal[url] = controller;
        }

        /// <summary>
        /// Takes the controller published at the url off the channel.
        /// </summary>
        public void Withdraw(string url)
        {
            MarshalByRefObject controller = (MarshalByRefObject)mLocal[url];
            if (controller != null)
            {
                RemotingServices.Disconnect(controller);
                mLocal.Remove(url);
            }
        }
    }

    /// <summary>
    /// The base of the engine's plan controllers as the client sees them: adds the list of tasks
    /// that wait for the user (HUD).
    /// </summary>
    public abstract class ProxyMessageSinkController : MarshalByRefObject
    {
        private HUD mHUD = new HUD();

        public HUD HUD
        {
            get { return mHUD; }
        }
    }

    /// <summary>
    /// The tasks of a plan that wait for the user (out of space, ...).
    /// </summary>
    public class HUD : MarshalByRefObject
    {
        private ArrayList mTasks = ArrayList.Synchronized(new ArrayList());

        public void Add(IUserInterventionTask task)
        {
            mTasks.Add(task);
        }

        /// <summary>
        /// The user did what the tasks waited for.
        /// </summary>
        public void Clear()
        {
            mTasks.Clear();
        }

        public int GetUserInterventionTaskCount()
        {
            return mTasks.Count;
        }

        public IUserInterventionTask[] GetUserInterventionTasks()
        {
            lock (mTasks.SyncRoot)
            {
                return (IUserInterventionTask[])mTasks.ToArray(typeof(IUserInterventionTask));
            }
        }
    }

    /// <summary>
    /// Something the user must do before the plan can go on.
    /// </summary>
    public interface IUserInterventionTask
    {
    }

    [Serializable]
    public class OutOfSpaceUserInterventionTask : IUserInterventionTask
    {
    }

    [Serializable]
    public class OutOfDestinationSpaceUserInterventionTask : IUserInterventionTask
    {
    }

    [Serializable]
    public class OutOfLocalSpaceUserInterventionTask : IUserInterventionTask
    {
    }
}
