using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tanagra.Utility
{
    /// <summary>
    /// The product's log. Every line carries the time, the thread and the level; the lines go to
    /// the listeners that the shells add (a log file) and to the debug output.
    /// </summary>
    public static class DBG
    {
        #region Members

        private static readonly object mLock = new object();
        private static TextWriter mWriter = null;
        private static string mLogFile = null;

        #endregion

        #region Listeners

        /// <summary>
        /// Adds a log file. A bare file name goes into the logs folder of the product data path.
        /// </summary>
        /// <param name="logFile">File name or full path of the log.</param>
        public static void AddListener(string logFile)
        {
            string path = logFile;
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(Path.Combine(Branding.GetProductDataPath(), "logs"), logFile);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            lock (mLock)
            {
                if (mWriter != null)
                {
                    mWriter.Dispose();
                }
                mWriter = TextWriter.Synchronized(new StreamWriter(path, true) { AutoFlush = true });
                mLogFile = path;
            }
        }

        /// <summary>
        /// Full path of the log file, or null before a listener is added.
        /// </summary>
        public static string LogFile
        {
            get { return mLogFile; }
        }

        #endregion

        #region Levels

        public static void INFO(string msg)
        {
            Write("INFO", msg);
        }

        public static void WARNING(string msg)
        {
            Write("WARNING", msg);
        }

        public static void ERROR(string msg)
        {
            Write("ERROR", msg);
        }

        public static void VERBOSE(string msg)
        {
            Write("VERBOSE", msg);
        }

        private static void Write(string level, string msg)
        {
            string line = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now, Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.ToString(), level, msg);
            Debug.WriteLine(line);
            lock (mLock)
            {
                // Once the runtime shuts down, the finalizers that still log may run after the
                // log file's own one has closed it.
                if (mWriter != null && !Environment.HasShutdownStarted)
                {
                    mWriter.WriteLine(line);
                }
            }
        }

        #endregion
    }
}
