// Stand-in for System.Management (WMI) events: __InstanceCreationEvent and __InstanceDeletionEvent of this host's disks, raised as mounts come and go.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Unix.Native;

namespace System.Management
{
    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; private set; }
    }

    public class ConnectionOptions
    {
        public bool EnablePrivileges { get; set; }
    }

    /// <summary>
    /// The namespace of the WMI classes; this host has one (root\CIMV2).
    /// </summary>
    public class ManagementScope
    {
        private readonly ConnectionOptions mOptions = new ConnectionOptions();

        public ManagementScope(string path)
        {
        }

        public ConnectionOptions Options
        {
            get { return mOptions; }
        }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery()
        {
        }

        public WqlEventQuery(string eventClassName)
        {
            EventClassName = eventClassName;
        }

        public string EventClassName { get; set; }

        public TimeSpan WithinInterval { get; set; }

        public string Condition { get; set; }
    }

    /// <summary>
    /// Raises __InstanceCreationEvent or __InstanceDeletionEvent "TargetInstance ISA '&lt;class&gt;'"
    /// when an instance of the class appears or goes, the instance being the event's
    /// TargetInstance. The instances are compared when this host's mount table changes and at
    /// least every WithinInterval, on a background thread. Other events (Win32_PowerManagementEvent)
    /// do not come on this host. There is no finalizer: a watcher left running ends with the process.
    /// </summary>
    public class ManagementEventWatcher : IDisposable
    {
        private readonly WqlEventQuery mQuery;
        private volatile Thread mThread;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(WqlEventQuery query)
            : this(null, query)
        {
        }

        public ManagementEventWatcher(ManagementScope scope, WqlEventQuery query)
        {
            mQuery = query;
        }

        public void Start()
        {
            Match target = Regex.Match(mQuery.Condition ?? String.Empty, @"TargetInstance\s+ISA\s+'(\w+)'", RegexOptions.IgnoreCase);
            bool creation = mQuery.EventClassName == "__InstanceCreationEvent";
            if (mThread != null || !target.Success || !(creation || mQuery.EventClassName == "__InstanceDeletionEvent"))
                return;
            mThread = new Thread(() => Watch(target.Groups[1].Value, creation));
            mThread.IsBackground = true;
            mThread.Name = "ManagementEventWatcher " + mQuery.EventClassName;
            mThread.Start();
        }

        public void Stop()
        {
            mThread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Watch(string className, bool creation)
        {
            int within = mQuery.WithinInterval > TimeSpan.Zero ? (int)mQuery.WithinInterval.TotalMilliseconds : 2000;
            // /proc/self/mounts reports a change of the mount table as POLLPRI.
            Pollfd[] mountTable = { new Pollfd { fd = Syscall.open("/proc/self/mounts", OpenFlags.O_RDONLY), events = PollEvents.POLLPRI } };
            List<ManagementObject> before = ManagementClass.GetInstances(className);
            while (mThread == Thread.CurrentThread)
            {
                Syscall.poll(mountTable, within);
                try
                {
                    List<ManagementObject> then = before;
                    List<ManagementObject> now = before = ManagementClass.GetInstances(className);
                    foreach (ManagementObject instance in creation ? now : then)
                    {
                        if (mThread == Thread.CurrentThread && !(creation ? then : now).Exists(o => Equals(o["DeviceID"], instance["DeviceID"])))
                        {
                            ManagementBaseObject e = new ManagementBaseObject();
                            e.Properties.Add("TargetInstance", instance);
                            EventArrivedEventHandler handler = EventArrived;
                            if (handler != null)
                                handler(this, new EventArrivedEventArgs(e));
                        }
                    }
                }
                catch (Exception)
                {
                    // A mount gone while it is read, or a handler's error, is looked at again on
                    // the next change; it ends neither the watcher nor the process.
                }
            }
            Syscall.close(mountTable[0].fd);
        }
    }
}
