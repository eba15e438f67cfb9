using System;
using System.Collections;
using System.IO;

namespace Tanagra.Utility
{
    /// <summary>
    /// Finds the external devices attached to this host (the removable mounts) and tells which
    /// are the OEM's, by a whitelist of USB vendor IDs. Looking is costly: the list found is kept
    /// and looked for again on a device's arrival or removal.
    /// </summary>
    public class DetectExternalDevice
    {
        /// <summary>
        /// Asks the service of the given name for its devices: location -> SeagateExternalDeviceProperties,
        /// or null when the service cannot answer.
        /// </summary>
        public delegate Hashtable GetPidVidFromServiceDelegate(string serviceName);

        #region Members

        protected Branding.NameType mNameType;
        protected bool mDisplayShield;
        protected ArrayList mValidVids = new ArrayList();
        private ArrayList mDevices = null;
        private bool mHadValidDevice = false;

        #endregion

        public DetectExternalDevice(Branding.NameType nameType, bool displayShield)
        {
            mNameType = nameType;
            mDisplayShield = displayShield;
        }

        #region Detection

        /// <summary>
        /// Looks for the attached devices; true when there is one.
        /// </summary>
        public virtual bool IsConnected()
        {
            Detect();
            return mDevices.Count > 0;
        }

        /// <summary>
        /// Whether an OEM device was ever found since start.
        /// </summary>
        public bool HadValidDevice()
        {
            return mHadValidDevice;
        }

        /// <summary>
        /// Whether an OEM device is attached now.
        /// </summary>
        public bool HasValidDevices()
        {
            foreach (ExternalDeviceProperties device in GetAllDevices())
            {
                if (mValidVids.Contains(device.VID))
                {
                    return true;
                }
            }
            return false;
        }

        public ExternalDeviceProperties[] GetAllDevices()
        {
            if (mDevices == null)
            {
                Detect();
            }
            return (ExternalDeviceProperties[])mDevices.ToArray(typeof(ExternalDeviceProperties));
        }

        /// <summary>
        /// Vendor IDs of the OEM's devices (four upper-case hex digits).
        /// </summary>
        public ArrayList GetValidVids()
        {
            return mValidVids;
        }

        public void DetectNewDevice(MDriveInfo driveInfo)
        {
            DBG.INFO("DetectExternalDevice::DetectNewDevice() - " + driveInfo.Name);
            Detect();
        }

        public void RemoveDevice(MDriveInfo driveInfo)
        {
            DBG.INFO("DetectExternalDevice::RemoveDevice() - " + driveInfo.Name);
            Detect();
        }

        private void Detect()
        {
            mDevices = FindDevices();
            if (HasValidDevices())
            {
                mHadValidDevice = true;
            }
            DBG.INFO("DetectExternalDevice::Detect() - External devices found = " + mDevices.Count);
        }

        /// <summary>
        /// The attached devices: one ExternalHardDrive for each ready removable drive.
        /// </summary>
        protected virtual ArrayList FindDevices()
        {
            ArrayList devices = new ArrayList();
            foreach (MDriveInfo drive in MDriveInfo.GetDrives(false, true, false, false, true))
            {
                ExternalDeviceProperties device = new ExternalDeviceProperties("ExternalHardDrive", drive.Name, drive.Description, (long)drive.FreeSpace);
                device.VID = GetVid(drive.Name);
                devices.Add(device);
            }
            return devices;
        }

        /// <summary>
        /// USB vendor ID of the disk mounted at the root, from the device manager's (udev) data;
        /// empty when unknown.
        /// </summary>
        private static string GetVid(string root)
        {
            try
            {
                string mountPoint = root.Length > 1 ? root.TrimEnd('/') : root;
                foreach (string line in File.ReadAllLines("/proc/self/mountinfo"))
                {
                    string[] fields = line.Split(' ');
                    if (fields[4].Replace("\\040", " ") != mountPoint)
                    {
                        continue;
                    }
                    string udevData = "/run/udev/data/b" + fields[2];
                    if (File.Exists(udevData))
                    {
                        foreach (string entry in File.ReadAllLines(udevData))
                        {
                            if (entry.StartsWith("E:ID_VENDOR_ID="))
                            {
                                return entry.Substring(15).ToUpper();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("### DetectExternalDevice::GetVid() - " + e.Message);
            }
            return string.Empty;
        }

        #endregion
    }
}
