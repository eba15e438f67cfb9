/*
 * Keeps a cache of the system's removable disks, read through WMIManager, and serves it to remote
 * clients through IRemoteServer, passing most LED, power, test and selection calls to the
 * DriveSettingsManager singleton once the disk ID is found in the cache. The constructor fills the
 * cache, subscribes to drive insert and remove notifications and to test progress, starts two
 * timers, sets each disk's capacity LEDs and starts a WMI power event watcher. Drive events, the
 * disk timer and the LED timer change the cache and then fan out to the subscribers in mObservers
 * through NotifyObserver. TestDrive raises mTestInProgressFlag, which makes both timers and the
 * resume handler skip their work. mDiskCacheUpdateTokens, armed when a new disk is inserted, lets
 * the disk timer rebuild the cache a limited number of times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Configuration;
using System.Timers;
using Gartelix.Dashboard.Remote.Domain_Model;
using Gartelix.Common;

namespace Gartelix.Dashboard.Remote
{
    /// <summary>
    /// Deriving from MarshalByRefObject means remoting clients reach this instance through a proxy;
    /// InitializeLifetimeService below keeps that proxy from expiring.
    /// </summary>
    [Serializable]
    public class RemoteServerImpl : MarshalByRefObject , IRemoteServer
    {
        /// <summary>
        /// Number of disk timer ticks allowed to rebuild the cache after a new disk is inserted;
        /// with the default 30 second interval, 2 tokens cover about one minute, counting only
        /// ticks that find at least one observer and no test running.
        /// </summary>
        private const int DISK_CACHE_TOKEN_COUNT = 2;
        private const int POWER_MANAGEMENT_EVENT_RESUME = 7;

        /// <summary>
        /// A WqlEventQuery built from only a class name selects every event of that class, so the
        /// handler filters on EventType itself.
        /// </summary>
        private const string POWER_MANAGEMENT_EVENT = "Win32_PowerManagementEvent";

        /// <summary>
        /// Taken only by ExternalDriveInserted and ExternalDriveRemoved around their cache changes;
        /// the timers, FindDisk and GetAllExternalDrives read the cache without it.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Serializes the device call and the CapacityLedsOnCount update in DoRefreshCapacityLed,
        /// which can run from the constructor, the LED timer, the power watcher thread and the
        /// insert handler.
        /// </summary>
        private object lockOnCapacityLedRefreshObject = new object();
        /// <summary>
        /// Entries are matched by ID, case-insensitively, everywhere except ExternalDriveRemoved,
        /// which matches by Name; UpdateDiskData swaps in a whole new list.
        /// </summary>
        private List<DiskInfo> disksCache = new List<DiskInfo>();
        /// <summary>
        /// Also serves as the lock for add, remove and the snapshot in NotifyObserver.
        /// </summary>
        private List<IEventsSubscriber> mObservers = new List<IEventsSubscriber>();
        ManagementEventWatcher powerEventWatcher;
        /// <summary>
        /// Starts at 0, so the disk timer does nothing until the first new disk is inserted.
        /// </summary>
        private int mDiskCacheUpdateTokens;

        /// <summary>
        /// Read by both timers and the power event handler; while true they skip all refresh work.
        /// </summary>
        bool mTestInProgressFlag;
        System.Timers.Timer mUpdateLedsTimer;
        System.Timers.Timer mUpdateDisksTimer;
        /// <summary>
        /// Set only when DriveSettingsManager accepts the selection; stays null if that ID is not
        /// in the cache.
        /// </summary>
        DiskInfo mSelectedDisk;

        #region Constructor / Destructor

        /// <summary>
        /// Initializes the server, gets all removable disks info, registers 
        /// for external device notification events and starts periodic timer
        /// </summary>
        public RemoteServerImpl()
        {
            // Any exception is only logged, so construction always succeeds, but every step after
            // the failing one is skipped, such as timers never created or the power watcher never
            // started.
            try
            {                
                DBG.INFO("RemoteServerImpl::RemoteServerImpl() - CTOR: Initializing RemoveServer. Getting disks, registering for drive notifications ...");
                // Initial fill; UpdateDiskData later passes the current cache instead of null.
                disksCache = WMIManager.GetDisksFromSystem(null);                
                

                // register for device inserted / removed events
                ExternalDriveNotifier.Instance.ExternalDriveInserted += ExternalDriveInserted;
                ExternalDriveNotifier.Instance.ExternalDriveRemoved += ExternalDriveRemoved;
                // Handlers are attached before Start so that no notification raised right after
                // starting is missed.
                ExternalDriveNotifier.Instance.Start();

                DBG.INFO("RemoteServerImpl::RemoteServerImpl() - CTOR: Registering for progress reports and starting timers...");
                DriveSettingsManager.Instance.TestProgress += NotifyOfTestProgress;
                // Both timers are running before the LED loop below, so their first ticks can
                // overlap with it on pool threads.
                InitLedsTimer();
                InitDisksTimer();
                
                // Set CapacityLed state
                for (int i = 0; i < disksCache.Count; ++i)
                {
                    DiskInfo diskInfo = disksCache[i];
                    DBG.INFO("RemoteServerImpl::RemoteServerImpl() - Set capacity LEDs.");
                    // Sets the LEDs to match current fullness; DoRefreshCapacityLed writes to the
                    // device only when the LED count differs from the disk's stored
                    // CapacityLedsOnCount.
                    DoRefreshCapacityLed(diskInfo);
                }

                // Register POWER_MANAGEMENT events                
                WqlEventQuery query = new WqlEventQuery(POWER_MANAGEMENT_EVENT);
                powerEventWatcher = new ManagementEventWatcher(query);
                powerEventWatcher.EventArrived += new EventArrivedEventHandler(powerEventWatcher_EventArrived);
                // Start listening for events
                powerEventWatcher.Start();

                DBG.INFO("Done.");
            }
            catch (Exception ex)
            {
                DBG.INFO("RemoteServerImpl::RemoteServerImpl() - " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on the finalizer thread only after the instance is collected; if the constructor
        /// stopped before a field was assigned, the first null access jumps to the catch and the
        /// rest of the cleanup is skipped.
        /// </summary>
        ~RemoteServerImpl()
        {
            try
            {
                DBG.INFO("RemoteServerImpl::~RemoteServerImpl() - DESCTOR: Unregister for events, stoping timers, cleanup...");
                ExternalDriveNotifier.Instance.Stop();
                ExternalDriveNotifier.Instance.ExternalDriveInserted -= ExternalDriveInserted;
                ExternalDriveNotifier.Instance.ExternalDriveRemoved -= ExternalDriveRemoved;

                mUpdateLedsTimer.Stop();
                mUpdateLedsTimer.Enabled = false;
                // Removing with a new delegate instance works because delegates compare equal when
                // their target and method match.
                mUpdateLedsTimer.Elapsed -= new System.Timers.ElapsedEventHandler(mUpdateTimer_Elapsed);
                mUpdateLedsTimer.Dispose();

                mUpdateDisksTimer.Stop();
                mUpdateDisksTimer.Enabled = false;
                mUpdateDisksTimer.Elapsed -= new System.Timers.ElapsedEventHandler(mUpdateDisksTimer_Elapsed);
                mUpdateDisksTimer.Dispose();

                disksCache.Clear();

                powerEventWatcher.Stop();
                powerEventWatcher.EventArrived -= new EventArrivedEventHandler(powerEventWatcher_EventArrived);
                powerEventWatcher.Dispose();
                DBG.INFO("Done.");
            }
            catch (Exception ex)
            {
                DBG.INFO("RemoteServerImpl::~RemoteServerImpl() - " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// A null lease gives the remoted object an unlimited lifetime, so idle clients keep their
        /// proxy.
        /// </summary>
        public override   object InitializeLifetimeService()
        {
            return null;
        }
        #endregion

        #region Observer Mechanism
        /// <summary>
        /// Re-registering a client with the same SubscriberID replaces its old entry, so each
        /// client is held at most once and is notified once per event.
        /// </summary>
        public void AddEventsObserver(IEventsSubscriber observer)
        {
            try
            {
                DBG.INFO("RemoteServerImpl::AddEventsObserver() - Attaching observer...");
                // A null observer is ignored and nothing is thrown to the caller.
                if (observer == null)
                {
                    DBG.INFO("RemoteServerImpl::AddEventsObserver() - Observer to attach is null.");
                    return;
                }

                //remove, if already present
                int removed;
                lock (mObservers)
                    removed = mObservers.RemoveAll(subscriber => IsRemovableSubscriber(observer, subscriber));
                DBG.INFO(String.Format("RemoteServerImpl::AddEventsObserver() - Removed {0} previous instances.", removed));

                lock (mObservers)
                    mObservers.Add(observer);

                DBG.INFO("RemoteServerImpl::AddEventsObserver() - Observer attached.");
            }
            catch (Exception ex)
            {
                DBG.INFO("RemoteServerImpl::AddEventsObserver() - Error attaching observer.\n " + ex.Message + ex.StackTrace);
                // Rethrown after logging, so the remote caller sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Removes every entry matching the observer's SubscriberID and, as in AddEventsObserver,
        /// any entry whose ID can no longer be read.
        /// </summary>
        public void RemoveEventsObserver(IEventsSubscriber observer)
        {
            try
            {
                if (observer == null)
                {
                    DBG.INFO("RemoteServerImpl::RemoveEventsObserverObserver() - Observer to remove is null.");
                    return;
                }

                DBG.INFO("RemoteServerImpl::RemoveEventsObserver() - Removing observer(s)...");
                int removed;
                lock (mObservers)
                    removed = mObservers.RemoveAll(subscriber => IsRemovableSubscriber(observer, subscriber));
                DBG.INFO(String.Format("RemoteServerImpl::RemoveEventsObserver() - Observer(s) removed: {0}.", removed));
            }
            catch (Exception ex)
            {
                DBG.INFO("RemoteServerImpl::RemoveEventsObserver() - Error removing observer.\n " + ex.Message + ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Disk Information
        /// <summary>
        /// Returns the cached list without querying the system; only drive events and the disk
        /// timer refresh it.
        /// </summary>
        public List<DiskInfo> GetAllExternalDrives()
        {
            try
            {
                DBG.INFO("RemoteServerImpl::GetAllExternalDrives() - Returning all cached drives. count=" + disksCache.Count);
                return disksCache;
            }
            catch (Exception ex)
            {
                DBG.ERROR("RemoteServerImpl::GetAllExternalDrives() - " + ex.Message + ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Device Settings
        /// <summary>
        /// The state goes to DriveSettingsManager without the disk ID; on success it is recorded on
        /// the cached disk, but the method returns false if the ID is not cached even though the
        /// device call succeeded.
        /// </summary>
        public bool SetPowerState(DiskPowerState state, string diskID)
        {
            DBG.INFO(String.Format("RemoteServerImpl::SetPowerState()"));
            bool result = DriveSettingsManager.Instance.SetPowerState(state);
            if (result)
            {
                FindDisk(diskID);

                // String.Compare with ignoreCase true makes "USB\ABC" and "usb\abc" the same disk.
                int idx = disksCache.FindIndex(d => String.Compare(d.ID, diskID, true) == 0);
                if (idx != -1)
                    disksCache[idx].PowerState = state;
                else
                {
                    DBG.ERROR("RemoteServerImpl::SetPowerState() - Disk not found: " + diskID);
                    return false;
                }
            }
            return result;
        }


        public DiskPowerState GetPowerState(string diskID)
        {
            return DriveSettingsManager.Instance.GetPowerState(diskID);
        }

        public DiskPowerState GetPowerStateDefault(string diskID)
        {
            return DriveSettingsManager.Instance.GetPowerStateDefault(diskID);
        }

        /// <summary>
        /// The disk ID only gates the call; DriveSettingsManager.SetLedState receives just the
        /// on/off value, and an unknown ID returns false without touching the device.
        /// </summary>
        public bool SetLedState(bool ledOn, string diskID)
        {
            DiskInfo device = FindDisk(diskID);
            if (device != null)
            {
               DBG.INFO(String.Format("RemoteServerImpl::SetLedState()"));

                return DriveSettingsManager.Instance.SetLedState(ledOn);
            }
            else
                DBG.ERROR("RemoteServerImpl::SetLedState() - Disk not found: " + diskID);
            return false;
        }

        /// <summary>
        /// Only disks whose bCapacityLedSupported is above 0 forward the request; the percentage is
        /// passed on unchanged.
        /// </summary>
        public bool SetCapacityLedState(bool ledOn, string diskID, int percentage)
        {
            DiskInfo disk = FindDisk(diskID);
            if (disk != null)
            {
                if (disk.DeviceInfo.bCapacityLedSupported > 0)
                {
                    DBG.INFO(String.Format("RemoteServerImpl::SetCapacityLedState() - bCapacityLedSupported={0} percentage={1}%", disk.DeviceInfo.bCapacityLedSupported, percentage));

                    return DriveSettingsManager.Instance.SetCapacityLedState(ledOn, percentage);
                }
                else
                {
                    DBG.INFO(String.Format("RemoteServerImpl::SetCapacityLedState() Not support for {0}", diskID));
                    return false;
                }
            }
            else
                DBG.ERROR("RemoteServerImpl::SetLedState() - Disk not found: " + diskID);
            return false;
        }

        /// <summary>
        /// On an unknown ID ledOn keeps the caller's value and false is returned; otherwise
        /// DriveSettingsManager fills ledOn and supplies the result.
        /// </summary>
        public bool GetLedState(ref bool ledOn, string diskID)
        {
            DiskInfo device = FindDisk(diskID);
            if (device != null)
            {
                return DriveSettingsManager.Instance.GetLedState(ref ledOn);
            }
            else
                DBG.ERROR("RemoteServerImpl::GetLedState() - Disk not found: " + diskID);
            return false;
        }

        /// <summary>
        /// Disks without a capacity LED report the ordinary LED state instead, so callers always
        /// get some LED value for a known disk.
        /// </summary>
        public bool GetCapacityLedState(ref bool ledOn, string diskID)
        {
            DiskInfo disk = FindDisk(diskID);
            if (disk != null)
            {
                if (disk.DeviceInfo.bCapacityLedSupported > 0)
                    return DriveSettingsManager.Instance.GetCapacityLedState(ref ledOn);
                else
                    return DriveSettingsManager.Instance.GetLedState(ref ledOn);
            }
            else
                DBG.ERROR("RemoteServerImpl::GetLedState() - Disk not found: " + diskID);
            return false;
        }
        #endregion

        #region Actions
        /// <summary>
        /// Runs the test synchronously on the calling thread; the flag pauses both timers and the
        /// resume handler meanwhile, and progress reaches clients through NotifyOfTestProgress.
        /// </summary>
        public  bool TestDrive(string diskID)
        {
            try
            {
                DiskInfo device = FindDisk(diskID);
                if (device != null)
                {
                    mTestInProgressFlag = true;
                    bool isOk;
                    try
                    {
                        isOk = DriveSettingsManager.Instance.TestDrive(device);
                    }
                    finally
                    {
                        // Cleared in finally so a throwing test cannot leave the timers paused for
                        // good.
                        mTestInProgressFlag = false;
                    }
                    if (isOk)
                    {
                        DBG.INFO("RemoteServerImpl::TestDrive() - Test Drive returned, result= " + isOk.ToString());
                        return true;
                    }
                    else
                    {
                        DBG.ERROR("RemoteServerImpl::TestDrive() - Test Drive returned, result= " + isOk.ToString());
                        return false;
                    }
                }
                else
                {
                    DBG.ERROR("RemoteServerImpl::TestDrive() - Disk not found: " + diskID);
                    return false;
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("RemoteServerImpl::TestDrive() - " + ex.Message + ex.StackTrace);
                // Exceptions are turned into a false result rather than reaching the remote
                // caller.
                return false;
            }
        }

        /// <summary>
        /// DriveSettingsManager decides whether selection succeeds; the cached disk is looked up
        /// only afterwards, and a missing one is just logged.
        /// </summary>
        public bool SetSelectedDevice(string diskID)
        {
            try
            {
                bool result = DriveSettingsManager.Instance.SetSelectedDevice(diskID);
                if (result)
                {
                    mSelectedDisk = FindDisk(diskID);
                    if (mSelectedDisk != null)
                        DBG.INFO("RemoteServerImpl::SetSelectedDevice() - Set new device:" + mSelectedDisk.DeviceInfo.cProductID + " - " + mSelectedDisk.ID);
                    else
                        DBG.INFO("RemoteServerImpl::SetSelectedDevice() - Set new device...NOT found: " + diskID);
                }
                return result;
            }
            catch (Exception ex)
            {
                DBG.ERROR("RemoteServerImpl::SetSelectedDevice() - " + ex.Message + ex.StackTrace);
                return false;
            }
        }

        #endregion
        #region Internal Logic
        private void InitDisksTimer()
        {
            int iTime;
            // A missing, non-numeric, zero or negative DiskUpdateTime falls back to 30 seconds;
            // "45" gives an interval of 45000 ms.
            if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["DiskUpdateTime"], out iTime) || iTime <= 0)
                iTime = 30;
            DBG.INFO(String.Format("RemoteServerImpl::RemoteServerImpl() - Disks updateTime is {0} seconds.", iTime));

            mUpdateDisksTimer = new System.Timers.Timer();
            // AutoReset true repeats Elapsed on thread pool threads, so ticks can overlap with
            // each other, with the LED timer and with drive events.
            mUpdateDisksTimer.AutoReset = true;
            // The seconds-to-milliseconds product is unchecked int arithmetic, so values above
            // 2147483 seconds wrap.
            mUpdateDisksTimer.Interval = iTime * 1000; //ms
            mUpdateDisksTimer.Elapsed += new System.Timers.ElapsedEventHandler(mUpdateDisksTimer_Elapsed);
            mUpdateDisksTimer.Enabled = true;
            mUpdateDisksTimer.Start();
        }

        private void InitLedsTimer()
        {
            int iTime; //default is 1 minute                
            // A missing, non-numeric, zero or negative LedUpdateTime falls back to 60 seconds.
            if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["LedUpdateTime"], out iTime) || iTime <= 0)
                iTime = 60;
            DBG.INFO(String.Format("RemoteServerImpl::RemoteServerImpl() - Leds updateTime is {0} seconds.", iTime));

            mUpdateLedsTimer = new System.Timers.Timer();
            mUpdateLedsTimer.AutoReset = true;
            mUpdateLedsTimer.Interval = iTime * 1000; //ms
            mUpdateLedsTimer.Elapsed += new System.Timers.ElapsedEventHandler(mUpdateTimer_Elapsed);
            mUpdateLedsTimer.Enabled = true;
            mUpdateLedsTimer.Start();
        }

        /// <summary>
        /// Matches by SubscriberID; when reading either ID throws, as a remote proxy whose client
        /// has exited can, the entry counts as removable so it is purged.
        /// </summary>
        private bool IsRemovableSubscriber(IEventsSubscriber observer, IEventsSubscriber subscriber)
        {
            bool isRemovable = false;
            try
            {
                isRemovable = subscriber.SubscriberID == observer.SubscriberID;
            }
            catch (Exception)
            {
                DBG.INFO("RemoteServerImpl::Add(Remove)EventsObserver() - Subscriber already disposed.");
                isRemovable = true;
            }

            return isRemovable;
        }
        #endregion

        #region Notifications
        /// <summary>
        /// Iterates through all observers, based on event type and notifies them. 
        /// Used for Drive inserted, drive removed and periodic update.
        /// </summary>
        private void NotifyObserver(EventType type, ExternalDriveEventArgs e)
        {
            try
            {
                DBG.INFO(String.Format("RemoteServerImpl::NotifyObserver() - Notifying observers...\nEvent type: {0}, DriveID: {1}", type.ToString(), e != null ? e.DeviceName : String.Empty));

                // Each subscriber is notified in its own try block. A subscriber that throws is
                // dropped from the list and the loop goes on with the rest.
                List<IEventsSubscriber> observers;
                // Enumerates a copy so that failing subscribers can be removed inside the loop and
                // concurrent Add or Remove calls cannot disturb the iteration.
                lock (mObservers)
                    observers = new List<IEventsSubscriber>(mObservers);
                foreach (IEventsSubscriber subscriber in observers)
                {
                    try
                    {
                        switch (type)
                        {
                            case EventType.DriveInserted:
                                subscriber.DeviceInserted(e);
                                break;

                            case EventType.DriveRemoved:
                                subscriber.DeviceRemoved(e);
                                break;                        

                            // Sent by both timers and by ExternalDriveInserted when a known disk
                            // reappears; e is null for the timer cases.
                            case EventType.PeriodicUpdate:
                                subscriber.PeriodicUpdate();
                                break;

                            default:
                                DBG.WARNING("RemoteServerImpl::NotifyObserver() - Unhandled event arrived: " + type.ToString());
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failing subscriber is removed from the real list, so later events
                        // skip it; the remaining subscribers in the snapshot are still notified.
                        DBG.ERROR("RemoteServerImpl::NotifyObserver() - Subscriber failed, removing it. " + ex.Message + ex.StackTrace);
                        lock (mObservers)
                            mObservers.Remove(subscriber);
                    }
                 }
            }
            catch (Exception ex)
            {
                DBG.ERROR("RemoteServerImpl::NotifyObserver() - " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Refreshes the internal disk cache by gathering all disk information from system.
        /// </summary>
        private void UpdateDiskData()
        {
            DBG.VERBOSE("RemoteServerImpl::UpdateDiskData() - Updating disk cache...");
            
            // The current cache is handed to WMIManager and the returned list replaces the
            // reference in one assignment; called only from the disk timer.
            disksCache = WMIManager.GetDisksFromSystem(disksCache);

            NotifyObserver(EventType.PeriodicUpdate, null);
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Searches for disk based on iD.
        /// </summary>
        /// <param name="diskID">Disk iD</param>
        private DiskInfo FindDisk(string diskID)
        {
            // Returns the first case-insensitive ID match, or null when none matches.
            return disksCache.Find(d => String.Compare(d.ID, diskID, true) == 0);
        }        
        #endregion
        #region Timers Methods
        /// <summary>
        /// Runs on a WMI event thread; only the resume event type triggers work, and only while no
        /// test is running.
        /// </summary>
        private void powerEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // EventType is read from the arrived WMI event object and converted to int for
            // comparison.
            int eventType = System.Convert.ToInt32(e.NewEvent.Properties["EventType"].Value);
            if (eventType == POWER_MANAGEMENT_EVENT_RESUME
                && mTestInProgressFlag == false)//wake up
            {
                for (int i = 0; i < disksCache.Count; i++)
                {
                    DiskInfo diskInfo = disksCache[i];
                    DBG.VERBOSE(String.Format("RemoteServerImpl::powerEventWatcher_EventArrived() - bCapacityLedSupported: {0} DriveLetter: {1} ID: {2}", diskInfo.DeviceInfo.bCapacityLedSupported, diskInfo.DeviceInfo.cDriveLetter, diskInfo.ID));
                    // Same per-disk LED refresh as the LED timer, so LEDs are set again right
                    // after resume instead of waiting for the next tick.
                    DoRefreshCapacityLed(diskInfo);
                }
            }
        }

        /// <summary>
        /// Periodically updates the internal disk cache.
        /// </summary>
        private void mUpdateDisksTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // With 2 tokens and an observer present, two ticks rebuild the cache and later
                // ticks do nothing until another new disk arrives; with no observers no token is
                // spent.
                if (mObservers != null && mObservers.Count > 0 
                    && mTestInProgressFlag == false
                    && mDiskCacheUpdateTokens > 0)
                {
                    DBG.INFO("RemoteServerImpl::mUpdateDisksTimer_Elapsed() - Token # before decrement= " + mDiskCacheUpdateTokens.ToString());
                    UpdateDiskData();
                    // Decremented only after UpdateDiskData returns, so a tick that throws keeps
                    // its token and the next tick retries.
                    mDiskCacheUpdateTokens --;
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("RemoteServerImpl::mUpdateDisksTimer_Elapsed() - " + ex.Message + ex.StackTrace);
            }
        }

        private void mUpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (mTestInProgressFlag == false)
                {
                    // Free space is refreshed first so the periodic update and the LED percentages
                    // below use current values.
                    UpdateDiskFilledSpace();
                    if (mObservers != null && mObservers.Count > 0)
                    {
                        NotifyObserver(EventType.PeriodicUpdate, null);
                    }
                    for (int i = 0; i < disksCache.Count; i++)
                    {
                        DiskInfo diskInfo = disksCache[i];
                        DBG.VERBOSE(String.Format("RemoteServerImpl::mUpdateTimer_Elapsed() - bCapacityLedSupported: {0} DriveLetter: {1} ID: {2}", diskInfo.DeviceInfo.bCapacityLedSupported, diskInfo.DeviceInfo.cDriveLetter, diskInfo.ID));
                        DoRefreshCapacityLed(diskInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("RemoteServerImpl::mUpdateTimer_Elapsed() - " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region CapacityLed&FreeSpace
        /// <summary>
        /// For each cached volume, finds a ready system drive whose name without backslashes
        /// matches case-insensitively, e.g. "E:\" becomes "e:" and matches volume "E:", and copies
        /// its TotalFreeSpace; volumes with no match keep their old value.
        /// </summary>
        private void UpdateDiskFilledSpace()
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            for (int i = 0; i < disksCache.Count; i++)
            {
                DiskInfo diskInfo = disksCache[i];
                foreach (PartitionInfo partition in diskInfo.Partitions.Values)
                {
                    foreach (VolumeInfo volume in partition.Volumes.Values)
                    {
                        foreach (DriveInfo d in allDrives)
                        {
                            // Drives that are not ready are skipped, since reading TotalFreeSpace
                            // on them throws.
                            if (d.IsReady)
                            {
                                if (d.Name.Replace("\\", "").ToLower() == volume.Name.ToLower())
                                    volume.FreeSpace = d.TotalFreeSpace;
                            }
                        }
                    }
                }
            }
        }

        private void DoRefreshCapacityLed(DiskInfo diskInfo)
        {
            DBG.INFO("DoRefreshCapacityLed");
            if (diskInfo.DeviceInfo.bCapacityLedSupported > 0)
            {

                // Used space as a whole percent of Size, truncated: 300 GB used of 1000 GB gives
                // 30, which maps to 2 LEDs.
                int percentFilled = (int)((diskInfo.GetUsedSpace() * 100d) / diskInfo.Size);
                int ledCount = GetCapacityLedsNoByPercentage(percentFilled);
                // The device is told only when the band changes, so a move from 30% to 45% sends
                // nothing, while 30% to 55% sends 55.
                if (ledCount != diskInfo.CapacityLedsOnCount)
                {
                    lock (lockOnCapacityLedRefreshObject)
                    {
                        // The device receives the raw percentage, not the LED count; the count is
                        // stored only to detect band changes.
                        DriveSettingsManager.Instance.RefreshCapacityLedState(diskInfo.ID, percentFilled);

                        diskInfo.CapacityLedsOnCount = ledCount;
                        DBG.INFO(String.Format("RemoteServerImpl::DoRefreshCapacityLed() - Set new CapacityLedsOnCount={0} ", diskInfo.CapacityLedsOnCount));
                    }
                }
            }
        }

        /// <summary>
        /// Bands are below 26 for 1 LED, 26 to 50 for 2, 51 to 85 for 3 and 86 or more for 4;
        /// negative input gives 1, so at least one LED is always reported.
        /// </summary>
        private int GetCapacityLedsNoByPercentage(int percentFilled)
        {
            if (percentFilled < 26)
                return 1;
            if (percentFilled < 51)
                return 2;
            if (percentFilled < 86)
                return 3;
            return 4;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Checks if device should be added to cache, or just updated (if present in cache).
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event data</param>
        private void ExternalDriveInserted(object sender, ExternalDriveEventArgs e)
        {
            try
            {
                DBG.INFO("RemoteServerImpl::ExternalDriveInserted() - Inserted drive: " + e.DeviceName);
                lock (lockObject)
                {
                    // The disk is read fresh from WMI by device name; a null result leaves the
                    // cache unchanged and notifies nobody.
                    DiskInfo newDiskInfo = WMIManager.GetDiskByName(e.DeviceName);
                    if (newDiskInfo != null)
                    {
                        // Disk may be present in cache. Replace it with the new diskInfo in that case, notify the observers.
                        int idx = disksCache.FindIndex(diskInfo => String.Compare(diskInfo.ID, newDiskInfo.ID, true) == 0);
                        if (idx != -1)
                        {
                            // A disk whose ID is already cached is replaced in place and announced
                            // as a periodic update, with no tokens armed and no LED refresh.
                            disksCache[idx] = newDiskInfo;

                            NotifyObserver(EventType.PeriodicUpdate, e);
                        }
                        else
                        {
                            //sometimes a new disk is not detected,
                            //forcing update of cache for a several minutes helps
                            DBG.INFO("RemoteServerImpl::ExternalDriveInserted() - Setting update tokens...");
                            // Arms the disk timer so it rebuilds the cache on its next ticks as
                            // long as an observer is registered.
                            mDiskCacheUpdateTokens = DISK_CACHE_TOKEN_COUNT;

                            DBG.INFO("RemoteServerImpl::ExternalDriveInserted() - Adding disk to cache...");
                            disksCache.Add(newDiskInfo);
                            // Observers are notified while lockObject is still held, so a slow
                            // subscriber delays the remove handler's cache change.
                            NotifyObserver(EventType.DriveInserted, e);

                            DoRefreshCapacityLed(newDiskInfo);
                        }
                    }
                }
 }
            catch (Exception ex)
            {
                DBG.INFO("RemoteServerImpl::ExternalDriveInserted() - " + ex.Message + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Removes device from cache, notifies observers of this event.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event data</param>
        private void ExternalDriveRemoved(object sender, ExternalDriveEventArgs e)
        {
            try
            {
                DBG.INFO("RemoteServerImpl::ExternalDriveRemoved() - Removed drive: " + e.DeviceName);
                // Matched by Name, not ID, lowercasing both sides; the lookup runs outside
                // lockObject and only the removal takes it.
                DiskInfo removedDeviceInfo = disksCache.Find(di => di.Name.ToLower() == e.DeviceName.ToLower());
                if (removedDeviceInfo != null)
                {
                    lock (lockObject)
                    {
                        disksCache.Remove(removedDeviceInfo);
                    }
                    // Called after the lock is released; an unknown drive is only logged and
                    // nobody is notified.
                    NotifyObserver(EventType.DriveRemoved, e);

                }
                else
                    DBG.INFO("RemoteServerImpl::ExternalDriveRemoved() - Could not find drive: " + e.DeviceName);
            }
            catch (Exception ex)
            {
                DBG.INFO("RemoteServerImpl::ExternalDriveRemoved() - " + ex.Message + ex.StackTrace);
            }
        }
        #endregion Event Handlers

        #region Test Progress Notification
        /// <summary>
        /// Raised by DriveSettingsManager while TestDrive runs; unlike NotifyObserver it walks
        /// mObservers directly without a copy, so the first subscriber that throws ends the loop
        /// for the rest and stays registered.
        /// </summary>
        private void NotifyOfTestProgress(int percent, int status)
        {
            try
            {
                foreach (IEventsSubscriber observer in this.mObservers)
                    observer.ReportDriveTestProgress(percent, status);
            }
            catch (Exception ex)
            {
                DBG.ERROR("RemoteServerImpl::NotifyOfTestProgress() - " + ex.Message + ex.StackTrace);
            }
        }
        #endregion
    }
}
