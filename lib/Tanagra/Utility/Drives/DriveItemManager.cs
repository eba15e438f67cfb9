using System.Collections;

namespace Tanagra.Utility
{
    /// <summary>
    /// The destination drives offered to the user and the external devices the detector found.
    /// A drive that holds a device whose vendor ID is in the detector's list is an OEM drive; a
    /// drive that holds any found device is a generic OEM drive.
    /// </summary>
    public class DriveItemManager
    {
        #region Members

        private ArrayList mDriveItems = new ArrayList();
        private ExternalDeviceProperties[] mExternalDeviceProperties;
        private ArrayList mAllExternalDeviceProperties;
        private ArrayList mValidVids;

        #endregion

        #region Construction

        /// <param name="drives">MDriveInfo of each destination drive</param>
        /// <param name="externalDevices">devices attached now</param>
        /// <param name="allExternalDevices">devices seen so far; arrivals are added later</param>
        /// <param name="validVids">vendor IDs of the OEM's devices (may be null)</param>
        public DriveItemManager(ArrayList drives, ExternalDeviceProperties[] externalDevices,
            ExternalDeviceProperties[] allExternalDevices, ArrayList validVids)
        {
            mExternalDeviceProperties = externalDevices;
            mAllExternalDeviceProperties = allExternalDevices == null ? new ArrayList() : new ArrayList(allExternalDevices);
            mValidVids = validVids == null ? new ArrayList() : validVids;
            foreach (MDriveInfo drive in drives)
            {
                AddDrive(drive);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The DriveItem of each destination drive.
        /// </summary>
        public ArrayList DriveItems
        {
            get { return mDriveItems; }
        }

        public ExternalDeviceProperties[] ExternalDeviceProperties
        {
            get { return mExternalDeviceProperties; }
            set { mExternalDeviceProperties = value; }
        }

        /// <summary>
        /// The OEM drive with the most free space, or null.
        /// </summary>
        public DriveItem OEMDriveItemWithMostSpace
        {
            get { return MostSpace(true, true); }
        }

        /// <summary>
        /// The drive of any found external device with the most free space, or null.
        /// </summary>
        public DriveItem GenericOEMDriveItemWithMostSpace
        {
            get { return MostSpace(true, false); }
        }

        public DriveItem DriveWithMostSpace
        {
            get { return MostSpace(false, false); }
        }

        #endregion

        #region Methods

        public void AddToAllExternalDeviceProperties(ExternalDeviceProperties device)
        {
            mAllExternalDeviceProperties.Add(device);
        }

        /// <summary>
        /// Adds the drive unless it is listed already, and gives its DriveItem.
        /// </summary>
        public DriveItem AddDrive(MDriveInfo drive)
        {
            foreach (DriveItem item in mDriveItems)
            {
                if (item.Drive.Name == drive.Name)
                {
                    return item;
                }
            }
            DriveItem di = new DriveItem(drive, drive.Name, drive.Description);
            mDriveItems.Add(di);
            DBG.INFO("DriveItemManager::AddDrive() - " + di.DriveDescription);
            return di;
        }

        public void RemoveDrive(DriveItem item)
        {
            if (item != null)
            {
                mDriveItems.Remove(item);
            }
        }

        private DriveItem MostSpace(bool external, bool validVid)
        {
            DriveItem best = null;
            foreach (DriveItem item in mDriveItems)
            {
                if (external && !HoldsDevice(item, validVid))
                {
                    continue;
                }
                if (best == null || item.DriveFreeSpace > best.DriveFreeSpace)
                {
                    best = item;
                }
            }
            return best;
        }

        private bool HoldsDevice(DriveItem item, bool validVid)
        {
            foreach (ExternalDeviceProperties device in mAllExternalDeviceProperties)
            {
                if (device.Location.TrimEnd('\\', '/') == item.Drive.Name.TrimEnd('\\', '/') &&
                    (!validVid || mValidVids.Contains(device.VID)))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
