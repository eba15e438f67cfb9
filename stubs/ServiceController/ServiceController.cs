// Stand-in for System.ServiceProcess.ServiceController (the Windows service manager): a service is installed and running while a process of this machine runs its program, <ServiceName>.exe.
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        Running = 4
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A service of this machine. Services are not installed apart from running here: the
    /// services are the programs the processes run, and each is started by its own command.
    /// </summary>
    public class ServiceController
    {
        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        /// <summary>
        /// Running while a process runs the service's program; read anew on each call.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get { return RunningPrograms().Contains(ServiceName) ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        public static ServiceController[] GetServices()
        {
            return RunningPrograms().ConvertAll(name => new ServiceController(name)).ToArray();
        }

        public void Refresh()
        {
        }

        public void Start()
        {
            throw new InvalidOperationException("Cannot start service " + ServiceName + " on this computer: it is started by its own command.");
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now >= end)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// The programs (name of the first .exe of the command line) that this machine's processes run.
        /// </summary>
        private static List<string> RunningPrograms()
        {
            List<string> names = new List<string>();
            foreach (string process in Directory.GetDirectories("/proc"))
            {
                try
                {
                    string program = Array.Find(File.ReadAllText(Path.Combine(process, "cmdline")).Split('\0'),
                        arg => arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
                    if (program != null && !names.Contains(Path.GetFileNameWithoutExtension(program)))
                        names.Add(Path.GetFileNameWithoutExtension(program));
                }
                catch (Exception)
                {
                    // not a process, or one that ended meanwhile
                }
            }
            return names;
        }
    }
}
