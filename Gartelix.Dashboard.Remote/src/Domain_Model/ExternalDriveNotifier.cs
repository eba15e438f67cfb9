using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using Gartelix.Common;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    /// <summary>
    /// Singleton that watches WMI for Win32_DiskDrive instances appearing and disappearing. It
    /// reports only USB, 1394 and "mini" drives, which the log calls eSata. It keeps a table from
    /// PNPDeviceID to DeviceID so a removal is reported only for a drive it already knows.
    /// </summary>
    public sealed class ExternalDriveNotifier
    {
        /// <summary>Query condition that corresponds to disk drive only.</summary>
        private const string QUERY_CONDITION_DD = "TargetInstance ISA 'Win32_DiskDrive'";

        /// <summary>
        /// Amount of seconds that has to pass before the query is executed 
        /// once again to solicit new devices.
        /// </summary>
        private const int POOLING_INTERVAL = 2;

        /// <summary>
        /// WMI objects (drives and volumes) will be retrieved from this scope.
        /// </summary>
        private const string MANAGEMENT_SCOPE = "root\\CIMV2";

        /// <summary>
        /// Value for checking USB type disks only.
        /// </summary>
        private const string USB_INTERFACE_TYPE = "USB";

        /// <summary>
        /// Value for checking Fire Wire type disks only.
        /// </summary>
        private const string FIREWIRE_INTERFACE_TYPE = "1394";


        /// <summary>
        /// Created on the first read of Instance. Every later read returns this same object.
        /// </summary>
        private static ExternalDriveNotifier instance = null;

        /// <summary>
        /// Dummy delegate added to the event to cover for the instance where 
        /// it is being asked if the event has any listners.
        /// </summary>
        public event ExternalDriveEventHandler ExternalDriveInserted = delegate { };

        /// <summary>
        /// Dummy delegate added to the event to cover for the instance where 
        /// it is being asked if the event has any listners.
        /// </summary>
        public event ExternalDriveEventHandler ExternalDriveRemoved = delegate { };

        public delegate void ExternalDriveEventHandler(object sender, ExternalDriveEventArgs e);

        /// <summary>
        /// Hash table proposed by Microsoft in order to hold log
        /// of all inserted drives.
        /// </summary>
        private Hashtable insertedDrivesHashtable;

        /// <summary>
        /// This objects registers for insert notification.
        /// It captures all insert events, which later have to be further 
        /// filtered in order to use only removable disks.
        /// </summary>
        private ManagementEventWatcher insertedManagementEventWatcherDD;

        /// <summary>
        /// This objects registers for remove notification.
        /// It captures all remove events, which later have to be further 
        /// filtered in order to use only removable disks.
        /// </summary>
        private ManagementEventWatcher removeManagementEventWatcherDD;

        /// <summary>
        /// Builds both watchers but starts neither, so no events arrive until Start is called.
        /// </summary>
        private ExternalDriveNotifier()
        {
            // Define management scope for Windows Management Interface (WMI).
            ManagementScope managementScope = new ManagementScope(MANAGEMENT_SCOPE);

            // This just enables optimizations during remove event.
            managementScope.Options.EnablePrivileges = true;


            // Query for disks
            WqlEventQuery eventQuery = new WqlEventQuery();
            eventQuery.EventClassName = "__InstanceCreationEvent";
            // WITHIN makes WMI poll every POOLING_INTERVAL seconds, so a notification can lag the
            // physical change by up to 2 s.
            eventQuery.WithinInterval = new TimeSpan(0, 0, POOLING_INTERVAL);
            eventQuery.Condition = QUERY_CONDITION_DD;

            insertedManagementEventWatcherDD = new ManagementEventWatcher(managementScope, eventQuery);


            // Mirrors the creation query on the same scope and condition, so removals are matched
            // against the same kind of object as inserts.
            WqlEventQuery eventQuery2 = new WqlEventQuery();
            eventQuery2.EventClassName = "__InstanceDeletionEvent";
            eventQuery2.WithinInterval = new TimeSpan(0, 0, POOLING_INTERVAL);
            eventQuery2.Condition = QUERY_CONDITION_DD;

            removeManagementEventWatcherDD = new ManagementEventWatcher(managementScope, eventQuery2);

            // Filled by insert events and AddDrive. An entry leaves only when a removal event for
            // its PNPDeviceID arrives.
            insertedDrivesHashtable = new Hashtable();
        }

        public static ExternalDriveNotifier Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ExternalDriveNotifier();
                }

                return instance;
            }
        }

        /// <summary>
        /// Records a drive found by other means so its later removal is reported. A PNPDeviceID
        /// already present is ignored and keeps its first DeviceID.
        /// </summary>
        public void AddDrive(string pnpDeviceID, string deviceID)
        {
            DBG.VERBOSE(string.Format("ExternalDriveNotifier::AddDrive() - Drive added from outside of detector. {0}-{1}", pnpDeviceID, deviceID));
            if (!insertedDrivesHashtable.ContainsKey(pnpDeviceID))
            {
                insertedDrivesHashtable.Add(pnpDeviceID, deviceID);
            }
        }

        /// <summary>
        /// Each handler is attached before its watcher starts, so the first event cannot arrive
        /// unhandled.
        /// </summary>
        public void Start()
        {
            // Watch for insert events.
            insertedManagementEventWatcherDD.EventArrived +=
                new EventArrivedEventHandler(insertEventArrived);
            insertedManagementEventWatcherDD.Start();


            // Watch for delete events.
            removeManagementEventWatcherDD.EventArrived +=
              new EventArrivedEventHandler(removeEventArrived);
            removeManagementEventWatcherDD.Start();

            DBG.INFO("ExternalDriveNotifier::Start() - Started listening for DiskDrive events...");
        }

        public void Stop()
        {
            insertedManagementEventWatcherDD.Stop();
            // Detaching a fresh delegate works because delegate equality compares target and
            // method, not instance.
            insertedManagementEventWatcherDD.EventArrived -= new EventArrivedEventHandler(insertEventArrived);

            removeManagementEventWatcherDD.Stop();
            removeManagementEventWatcherDD.EventArrived -= new EventArrivedEventHandler(removeEventArrived);

            DBG.INFO("ExternalDriveNotifier::Start() - Stopped listening for Disk Drive events.");
        }

        /// <summary>Returns true is interface is external.</summary>
        private bool IsExternalInterface(string interfaceType)
        {
            // Case-insensitive, so "usb" also matches.
            return ((String.Compare(interfaceType, USB_INTERFACE_TYPE, true) == 0) ||
                   (String.Compare(interfaceType, FIREWIRE_INTERFACE_TYPE, true) == 0));
        }

        /// <summary>
        /// If this is external disk drive, process its insertion.
        /// </summary>
        private string FindInsertedDiskDriveData(PropertyDataCollection properties)
        {
            // Only object-valued properties are examined. For these events that is the drive
            // carried in TargetInstance, and plain-valued properties are skipped.
            foreach (PropertyData pd in properties)
            {
                ManagementBaseObject mbo = null;

                if ((mbo = pd.Value as ManagementBaseObject) != null)
                {
                    // ToString on a null property value throws NullReferenceException out of the
                    // event handler.
                    string pnpDeviceID = mbo.Properties["PNPDeviceID"].Value.ToString();
                    string deviceID = mbo.Properties["DeviceID"].Value.ToString();
                    string interfaceType = mbo.Properties["InterfaceType"].Value.ToString();

                    DBG.INFO(String.Format("ExternalDriveNotifier::FindInsertedDiskDriveData() - Investigating for insertion device: {0} - {1} - {2}", 
                                            pnpDeviceID, deviceID, interfaceType));

                    if (this.IsExternalInterface(interfaceType))
                    {
                        // Hashtable.Add throws ArgumentException if this PNPDeviceID is already
                        // recorded, for example through AddDrive.
                        insertedDrivesHashtable.Add(pnpDeviceID, deviceID);
                        DBG.INFO("Interface is external. Added entry.");
                        return (string)insertedDrivesHashtable[pnpDeviceID];
                    }
                    else
                    {
                        bool mini;
                        // Drives that are not USB or 1394 are kept only if DriveSettingsManager
                        // reports them as mini.
                        DriveSettingsManager.Instance.GetDeviceExtendedInfo(deviceID, out mini);
                        if (mini)
                        {
                            insertedDrivesHashtable.Add(pnpDeviceID, deviceID);
                            DBG.INFO("Interface is eSata. Added entry.");
                            return (string)insertedDrivesHashtable[pnpDeviceID];
                        }
                    }

                    // The drive object did not qualify. The loop moves on and the method ends up
                    // returning null.
                    DBG.INFO("Interface is NOT external nor eSata. Filtered out.");
                }
            }

            return null;
        }

        /// <summary>
        /// If this is external disk drive, process its removal.
        /// </summary>
        private string FindRemovedDiskDriveData(PropertyDataCollection properties)
        {
            foreach (PropertyData pd in properties)
            {
                ManagementBaseObject mbo = null;

                if ((mbo = pd.Value as ManagementBaseObject) != null)
                {
                    string pnpDeviceID = mbo.Properties["PNPDeviceID"].Value.ToString();
                    string deviceID = mbo.Properties["DeviceID"].Value.ToString();
                    string interfaceType = mbo.Properties["InterfaceType"].Value.ToString();

                    DBG.INFO(String.Format("ExternalDriveNotifier::FindRemovedDiskDriveData() - Investigating for remove device: {0} - {1} - {2}", 
                                                pnpDeviceID, deviceID, interfaceType));

                    // Interface type is not rechecked here. Only drives recorded on insert or by
                    // AddDrive are reported; any other drive is logged and dropped.
                    if (insertedDrivesHashtable.ContainsKey(pnpDeviceID))
                    {
                        // Keep track of the disk being removed.
                        string removedDiskDeviceName = (string)insertedDrivesHashtable[pnpDeviceID];

                        // We should remove it from our log.
                        insertedDrivesHashtable.Remove(pnpDeviceID);

                        DBG.INFO(String.Format("ExternalDriveNotifier::FindRemovedDiskDriveData() - Device entry found and removed: {0}-{1}", 
                                    pnpDeviceID, removedDiskDeviceName));
                        return removedDiskDeviceName;
                    }
                    else
                    {
                        DBG.ERROR("ExternalDriveNotifier::FindRemovedDiskDriveData() - Device entry not found: " + pnpDeviceID);
                    }
                }
            }

            return null;
        }
        
        private void insertEventArrived(object sender, EventArrivedEventArgs e)
        {
            DBG.INFO("ExternalDriveNotifier::insertEventArrived() - Insert Event Arrived.");

            if (ExternalDriveInserted != null)
            {
                // The lookup also records the drive in the table, so a later removal can be
                // matched.
                string deviceName = FindInsertedDiskDriveData(e.NewEvent.Properties);

                if (!string.IsNullOrEmpty(deviceName))
                {
                    DBG.INFO(String.Format("ExternalDriveNotifier::insertEventArrived() - deviceName={0} firing insert event further.", deviceName));
                    // EventArrived comes in on the watcher's callback thread, so handlers run
                    // there and not on the thread that called Start.
                    ExternalDriveInserted(
                        this,
                        new ExternalDriveEventArgs(deviceName));
                }
                else
                {
                    DBG.ERROR("ExternalDriveNotifier::insertEventArrived() - deviceName=NULL");
                }
            }
        }

        private void removeEventArrived(object sender, EventArrivedEventArgs e)
        {
            DBG.INFO("ExternalDriveNotifier::removeEventArrived() - Remove Event Arrived.");

            if (ExternalDriveRemoved != null)
            {
                string deviceName = FindRemovedDiskDriveData(e.NewEvent.Properties);

                if (!string.IsNullOrEmpty(deviceName))
                {
                    DBG.INFO(String.Format("ExternalDriveNotifier::removeEventArrived() - deviceName={0} firing remove event further.", deviceName));
                    ExternalDriveRemoved(
                        this,
                        new ExternalDriveEventArgs(deviceName));
                }
                else
                {
                    DBG.ERROR("ExternalDriveNotifier::removeEventArrived() - deviceName=NULL");
                }
            }
        }
    }

    /// <summary>
    /// Serializable so it can be passed by value to IEventsSubscriber callbacks. It does not derive
    /// from EventArgs.
    /// </summary>
    [Serializable]
    public class ExternalDriveEventArgs
    {
        private string deviceName;
        public string DeviceName
        {
            get { return deviceName; }
        }

        /// <summary>
        /// deviceName holds the Win32_DiskDrive DeviceID, not the PNPDeviceID.
        /// </summary>
        public ExternalDriveEventArgs(string deviceName)
        {
            this.deviceName = deviceName;
        }
    }
}
