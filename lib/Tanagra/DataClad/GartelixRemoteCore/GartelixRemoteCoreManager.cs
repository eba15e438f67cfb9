using System;
using Tanagra.Utility;

namespace Tanagra.DataClad.GartelixRemoteCore
{
    /// <summary>
    /// Client of the remote-core Windows service (WD drive information, shadow copy of files in
    /// use). This host has no such service: it never runs, and the callers take their own
    /// way (the drive listing, the plain file copy).
    /// </summary>
    public class GartelixRemoteCoreManager
    {
        #region Singleton

        private static readonly GartelixRemoteCoreManager mInstance = new GartelixRemoteCoreManager();

        public static GartelixRemoteCoreManager Instance
        {
            get { return mInstance; }
        }

        private GartelixRemoteCoreManager()
        {
        }

        #endregion

        #region Service

        /// <summary>
        /// Whether the remote-core service runs; false on this host.
        /// </summary>
        /// <param name="logResult">log the answer</param>
        public bool IsServiceRunning(bool logResult)
        {
            if (logResult)
            {
                DBG.INFO("GartelixRemoteCoreManager::IsServiceRunning() - No remote-core service on this host");
            }
            return false;
        }

        /// <summary>
        /// Asks the service to start collecting WD drive information; false when it does not run.
        /// </summary>
        public bool StartWDDriveInfo()
        {
            bool running = IsServiceRunning(true);
            DBG.INFO("GartelixRemoteCoreManager::StartWDDriveInfo() - Started = " + running);
            return running;
        }

        /// <summary>
        /// Has the service copy a file in use through a shadow copy, encrypted with the key.
        /// Callers ask IsServiceRunning first; without the service this throws.
        /// </summary>
        public void StartEncryptCopy(string source, string destination, string key)
        {
            DBG.ERROR("### GartelixRemoteCoreManager::StartEncryptCopy() - Service not running, " + source + " not copied");
            throw new InvalidOperationException("The remote-core service is not running.");
        }

        #endregion
    }
}
