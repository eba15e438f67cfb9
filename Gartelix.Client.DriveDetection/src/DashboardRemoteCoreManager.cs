/*
 * Asks a local Windows service, over .NET remoting, for the external drives it knows about, and
 * turns them into a table of device properties keyed by drive letter. The static
 * GetPidVidFromService is the only public entry point. It uses ServiceManager to check that the
 * named service is installed and to wait for it to run. It then builds an instance that connects
 * through RemotingController, registers a ServiceEventSubscriber, queries the drives and removes
 * the subscriber again. The instance fields hold the proxy and subscriber between those steps, so
 * InitializeRemoting must succeed before the query and cleanup use them.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Tanagra.Utility;
using Gartelix.Dashboard.Remote;
using Gartelix.Dashboard.Remote.Domain_Model;
using System.Collections;

namespace Gartelix.Client.DriveDetection
{
    public class DashboardRemoteCoreManager
    {
        /// <summary>
        /// Returns null when the service is missing, does not reach Running within the configured
        /// wait, or remoting cannot be set up; otherwise returns a table that may be empty. It only
        /// waits for the service and never starts it. The instance is discarded after the call, but
        /// the proxy it obtained stays cached in RemotingController, so later calls reuse it.
        /// </summary>
        public static Hashtable GetPidVidFromService(string serviceName)
        {
            Hashtable table = null;
            DashboardRemoteCoreManager dRCM = new DashboardRemoteCoreManager();
            ServiceManager sM = new ServiceManager(serviceName);

            DBG.INFO("DashboardRemoteCoreManager::GetPidVidFromService - Checking service " + serviceName);
            if (!sM.IsServiceInstalled())
                DBG.INFO("DashboardRemoteCoreManager::GetPidVidFromService - " + serviceName + " is not installed.");
            else if (!sM.WaitForServiceStart())
                DBG.INFO("DashboardRemoteCoreManager::GetPidVidFromService - " + serviceName + "is NOT started.");
            else
                if (!dRCM.InitializeRemoting())
                    DBG.INFO("DashboardRemoteCoreManager::GetPidVidFromService - " + serviceName + " remote initalize failed.");
                else
                {
                    table = dRCM.GetSupportedDevicesPIDAndVID();
                    // Detaches the subscriber that InitializeRemoting attached, and only after the
                    // query has finished using the connection.
                    dRCM.DoCleanUp();
                }
            return table;
        }

        private const string REMOTE_URI = "ipc://GartelixDashRChannel/RemotableUri";
        private Gartelix.Dashboard.Remote.IRemoteServer remoteControll;
        private ServiceEventSubscriber remoteEventsSubscriber;

        /// <summary>
        /// Returns false when the proxy is null, or when getting the proxy or attaching the
        /// subscriber throws; the exception is logged, not rethrown. The server identifies the
        /// subscriber by ConfigManager.Instance.ClientID.
        /// </summary>
        private bool InitializeRemoting()
        {
            bool initialized;
            try
            {
                remoteControll = RemotingController.GetRemote(REMOTE_URI);
                DBG.INFO(string.Format("DashboardRemoteCoreManager::InitializeRemoting - Remote control at {0} valid: {1}", REMOTE_URI, (remoteControll != null).ToString()));
                if (remoteControll == null)
                    return false;

                remoteEventsSubscriber = new ServiceEventSubscriber(ConfigManager.Instance.ClientID);
                remoteEventsSubscriber.Attach(remoteControll);

                initialized = true;
            }
            catch (Exception e)
            {
                DBG.ERROR("DashboardRemoteCoreManager::InitializeRemoting - " + e.Message + e.StackTrace);
                initialized = false;
            }

            return initialized;
        }

        /// <summary>
        /// Any exception during the query or the loop is logged and ends the loop. The result then
        /// holds the drives added before the failure, and it is an empty table rather than null
        /// when nothing was added.
        /// </summary>
        private Hashtable GetSupportedDevicesPIDAndVID()
        {
            Hashtable devices = new Hashtable();
            try
            {
                List<DiskInfo> disks = remoteControll.GetAllExternalDrives();
                foreach (DiskInfo disk in disks)
                {
                    DEVICE_INFO deviceInfo = disk.DeviceInfo;

                    // Takes the ID of the first volume in the first partition that has one. A disk
                    // with no volumes keeps the empty string; it is logged and then skipped below.
                    string driveLetter = string.Empty;
                    foreach (PartitionInfo partition in disk.Partitions.Values)
                    {
                        foreach (VolumeInfo volume in partition.Volumes.Values)
                        {
                            driveLetter = volume.ID;
                            break;
                        }

                        if (driveLetter != string.Empty)
                            break;
                    }

                    // Uppercase hex, left-padded with zeros to at least four digits: a PID of 0x1A
                    // gives "1A", then "01A", then "001A". Values longer than four hex digits are
                    // kept whole.
                    string PID = deviceInfo.PID.ToString("X");
                    while (PID.Length < 4)
                        PID = string.Format("0{0}", PID);
                    string VID = deviceInfo.VID.ToString("X");
                    while (VID.Length < 4)
                        VID = string.Format("0{0}", VID);

                    DBG.INFO(string.Format("DashboardRemoteCoreManager::GetPidVidFromService - Product Name:{0}    PID:{1}    VID:{2}   Serial No:{3}",
                                              deviceInfo.cProductID, PID, VID, deviceInfo.cSerialNo));

                    if (driveLetter == string.Empty)
                        continue;

                    SeagateExternalDeviceProperties pvInfo =
                    new SeagateExternalDeviceProperties("ExternalHardDrive", driveLetter, disk.Description, (long)disk.GetFreeSpace(), PID, VID, deviceInfo.cSerialNo);
                    // Keyed by drive letter, so a later disk reporting the same volume ID replaces
                    // the earlier entry.
                    devices[driveLetter] = pvInfo;
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("DashboardRemoteCoreManager::GetSupportedDevicesPIDAndVID - Error retrieving pid/vid from service - " + e.ToString());
            }
            return devices;
        }

        private void DoCleanUp()
        {
            if (remoteControll != null)
                remoteControll.RemoveEventsObserver(remoteEventsSubscriber);
        }

    }
}
