/*
 * Holds one vendor-specific external device detector, chosen by a type string when it is first
 * created, and forwards queries and device arrival or removal notices to it.
 * CreateDetectExternalDevice must run before DetectNewDevice, RemoveDevice or IsConnected, because
 * these use the detector without a null check. The other query methods return false, null or an
 * empty result when no detector exists. The connection state is cached after the first check, so
 * the detection predicates do not repeat the slow query.
 */
using System;
using System.ServiceProcess;
using System.Collections;
using Tanagra.Utility;
using Tanagra.DataClad.GartelixRemoteCore;

namespace Gartelix.Client.DriveDetection
{
    /// <summary>
    /// class that manages adding the appropriate external device to the drive detector.
    /// This allows the backup client to be vendor independant.
    /// </summary>
    public class DetectExternalDeviceManager
    {
        /// <summary>
        /// Assigned only by CreateDetectExternalDevice, and only while it is still null, so it is
        /// never replaced once set.
        /// </summary>
        private DetectExternalDevice mDetectExternalDevice;

        // IsConnected is time costly to check...
        //  The first result is remembered and reused unless the cache is bypassed
        private bool mIsConnected;
        /// <summary>
        /// Set on the first IsConnected check; together with mIsConnected it makes later cached
        /// calls return that first result.
        /// </summary>
        private bool mCheckedConnection;


        /// <summary>
        /// Does nothing once a detector exists, so a second call with a different type keeps the
        /// first detector. Labels are matched exactly and case-sensitively, and any unlisted or
        /// null type falls to the generic DetectExternalDevice. nType and bDisplayShield are passed
        /// unchanged to every detector.
        /// </summary>
        public void CreateDetectExternalDevice(string type, Branding.NameType nType, bool bDisplayShield)
        {
            if (mDetectExternalDevice == null)
            {
                switch (type)
                {
                    case "wd":
                        {
                            DBG.INFO("DetectExternalDeviceManager::CreatedDetectExternalDevice() - Detecting WD drives");
                            // The delegate is bound here to a method of the
                            // GartelixRemoteCoreManager singleton, and the detector invokes it
                            // later when it needs it.
                            DetectWDExternalDevice.StartWDDriveInfoDelegate startWDDriveInfoDelegate
                                = new DetectWDExternalDevice.StartWDDriveInfoDelegate(GartelixRemoteCoreManager.Instance.StartWDDriveInfo);
                            mDetectExternalDevice = new DetectWDExternalDevice(nType, bDisplayShield, startWDDriveInfoDelegate);
                            break;
                        }
                    case "ng":
                        {
                            DBG.INFO("DetectExternalDeviceManager::CreatedDetectExternalDevice() - Detecting NG drives");
                            mDetectExternalDevice = new DetectNetGearExternalDevice(nType, bDisplayShield);
                            break;
                        }
                    case "bt":
                    case "buffalotech":
                        {
                            DBG.INFO("DetectExternalDeviceManager::CreatedDetectExternalDevice() - Detecting BT drives");
                            mDetectExternalDevice = new DetectBuffaloExternalDevice(nType, bDisplayShield);
                            break;
                        }
                    case "lexar":
                        {
                            DBG.INFO("DetectExternalDeviceManager::CreatedDetectExternalDevice() - Detecting Lexar drives");
                            mDetectExternalDevice = new DetectLexarExternalDevice(nType, bDisplayShield);
                            break;
                        }
                    case "sgm":
                    case "Seagate_Java":
                    case "Seagate_WindowsForms":
                        {
                            DBG.INFO("DetectExternalDeviceManager::CreatedDetectExternalDevice() - Detecting Seagate drives");

                            // These three labels give the detector the static
                            // DashboardRemoteCoreManager.GetPidVidFromService. The detector can
                            // call it with a service name to get a table keyed by drive letter, or
                            // null when the service is unavailable.
                            DetectExternalDevice.GetPidVidFromServiceDelegate getPidVidFromServiceDelegate
                                = new DetectExternalDevice.GetPidVidFromServiceDelegate(DashboardRemoteCoreManager.GetPidVidFromService);
                            mDetectExternalDevice = new DetectSeagateExternalDevice(nType, bDisplayShield, getPidVidFromServiceDelegate);
                            break;
                        }
                    default:
                        {
                            DBG.INFO("DetectExternalDeviceManager::CreatedDetectExternalDevice() - Detecting external drives");
                            mDetectExternalDevice = new DetectExternalDevice(nType, bDisplayShield);
                            break;
                        }
                }
            }
        }

        public DetectExternalDevice GetDetectExternalDevice()
        {
            return mDetectExternalDevice;
        }

        public bool IsConnected()
        {
            return IsConnected(true);
        }

        /// <summary>
        /// With useCache true, only the first call queries the detector. Passing false forces a
        /// fresh query and updates the value that later cached calls return.
        /// </summary>
        public bool IsConnected(bool useCache)
        {
            if (!mCheckedConnection ||
                !useCache)
            {
                mCheckedConnection = true;
                mIsConnected = mDetectExternalDevice.IsConnected();
            }

            return mIsConnected;
        }

        public bool ExternalDeviceWasDetected()
        {
            bool wasDetected = false;

            if (mDetectExternalDevice != null)
            {
                // Short-circuits: if the detector reports that it once had a valid device, the
                // connection check is skipped.
                if (mDetectExternalDevice.HadValidDevice() ||
                    IsConnected() == true)
                {
                    wasDetected = true;
                }
            }

            DBG.INFO("DetectExternalDeviceManager::ExternalDeviceWasDetected() - Valid external drive detected = " + wasDetected.ToString());

            return wasDetected;
        }

        public bool ExternalDeviceIsDetected()
        {
            bool detected = false;

            // All three must hold: a detector exists, the cached connection check is true, and
            // HasValidDevices reports valid devices. Evaluation stops at the first false.
            if (mDetectExternalDevice != null &&
                IsConnected() == true &&
                mDetectExternalDevice.HasValidDevices())
            {
                detected = true;
            }

            return detected;
        }

        public ExternalDeviceProperties[] GetAllDevices()
        {
            // Stays null, not an empty array, when no detector has been created.
            ExternalDeviceProperties[] devices = null;

            if (mDetectExternalDevice != null)
            {
                devices = mDetectExternalDevice.GetAllDevices();
            }

            return devices;
        }

        /// <summary>
        /// Unlike GetAllDevices, this always returns an array. It is empty when there is no
        /// detector, no VID list, or no device whose VID appears in the list. Matching uses
        /// ArrayList.Contains, so it relies on Equals between each device's VID and the list
        /// entries.
        /// </summary>
        public ExternalDeviceProperties[] GetAllDevicesWithValidVid()
        {
            ArrayList allDevices = new ArrayList();
            ExternalDeviceProperties[] devices = null;

            if (mDetectExternalDevice != null)
            {
                devices = mDetectExternalDevice.GetAllDevices();
            }

            ArrayList vids = GetValidVids();

            if (vids != null &&
                devices != null)
            {
                foreach (ExternalDeviceProperties device in devices)
                {
                    if (vids.Contains(device.VID))
                    {
                        allDevices.Add(device);
                    }
                }
            }

            return (ExternalDeviceProperties[])allDevices.ToArray(typeof(ExternalDeviceProperties));
        }

        /// <summary>
        /// Null when no detector exists; GetAllDevicesWithValidVid treats that as matching nothing.
        /// </summary>
        public ArrayList GetValidVids()
        {
            ArrayList vids = null;

            if (mDetectExternalDevice != null)
            {
                vids = mDetectExternalDevice.GetValidVids();
            }

            return vids;
        }

        /// <summary>
        /// The arrival is handled by whichever vendor detector was chosen at creation.
        /// </summary>
        public void DetectNewDevice(MDriveInfo driveInfo)
        {
            mDetectExternalDevice.DetectNewDevice(driveInfo);
        }

        public void RemoveDevice(MDriveInfo driveInfo)
        {
            mDetectExternalDevice.RemoveDevice(driveInfo);
        }

        /// <summary>
        /// Has the same signature as DashboardRemoteCoreManager.GetPidVidFromService.
        /// </summary>
        public delegate Hashtable GetPidVidFromServiceDelegate(string serviceName);
    }
}
