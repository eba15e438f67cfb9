/*
 * Reads physical disks from WMI and builds a DiskInfo tree: each Win32_DiskDrive instance becomes
 * a DiskInfo, its related Win32_DiskPartition instances become PartitionInfo entries, and each
 * partition's related Win32_LogicalDisk instances become VolumeInfo entries. The adapter behind
 * DriveSettingsManager decides which disks are kept: a disk is accepted only when
 * GetDeviceExtendedInfo reports valid data, and accepted disks then get their power states and
 * extended info attached. GetDisksFromSystem has two modes. With an empty or null cache it runs
 * this adapter check and registers accepted drives with ExternalDriveNotifier. With a filled cache
 * it rebuilds only the WMI part and copies adapter-derived values from the cache. Both public
 * methods run under one static lock.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Gartelix.Common;
using System.IO;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    //Static Helper class to get device information using the WMI classes.
    public static class WMIManager
    {

        #region constants

        /// <summary>
        /// WMI class names are matched case-insensitively, so this spelling still selects
        /// Win32_DiskDrive.
        /// </summary>
        private const string WMI_DISK_DRIVE = "Win32_Diskdrive";
        private const string WMI_PARTITION = "Win32_DiskPartition";
        private const string WMI_VOLUME = "Win32_LogicalDisk";
        
        #endregion

        #region static members

        //Gets a disk by Name (e.g. PhysicalDrive1)
        public static DiskInfo GetDiskByName(string name)
        {
            // The same static lock guards GetDisksFromSystem. It is held across the WMI query and
            // the adapter calls, so a slow adapter call blocks the other method too.
            object workingLock = WMIManager.lockObject;
            lock (workingLock)
            {
                DBG.INFO("WMIManager::GetDiskByName() - Getting Disk Info for: " + name);
                ManagementClass mc = new ManagementClass(WMI_DISK_DRIVE);
                // All disk drives are enumerated, and filtering by name happens client-side in the
                // loop below.
                ManagementObjectCollection col = mc.GetInstances(); //Execute the Query
                DiskInfo result;
                foreach (ManagementObject obj in col) //there should be only one if the cache is well maintained.
                {
                    // This is an exact, case-sensitive comparison with the WMI Name property,
                    // unlike the case-insensitive cache lookup in GetDisksFromSystem.
                    if ((string)obj["Name"] == name)
                    {
                        //here we get the extended info directly from the adapter
                        bool bResult;
                        // bResult is true only when the adapter call returns 0 and its validity
                        // byte is 1; otherwise the disk is treated as unsupported.
                        DEVICE_INFO extendedInfo = DriveSettingsManager.Instance.GetDeviceExtendedInfo(name, out bResult);
                        if (bResult)
                        {
                            //in this case the device is supported by the adapter
                            result = WMIManager.CreateDiskInfo(obj);
                            // Power queries use the ID that CreateDiskInfo copied from DeviceID. A
                            // failing query yields DiskPowerState.Error rather than an exception.
                            result.PowerState = DriveSettingsManager.Instance.GetPowerState(result.ID);
                            result.PowerStateDefault = DriveSettingsManager.Instance.GetPowerStateDefault(result.ID);
                            result.DeviceInfo = extendedInfo;
                            DBG.INFO("WMIManager::GetDiskByName() - Info Obtained successfully for: " + result.ID);
                            return result;
                        }
                        // The first instance whose name matches ends the search, so a disk the
                        // adapter rejects returns null without checking later instances.
                        return null;
                    }
                }
                
            }
            // This is reached when no instance has a matching name.
            return null;
        }

        //Retrieves the disks from the source object.
        public static List<DiskInfo> GetDisksFromSystem(List<DiskInfo> disksCache)
        {
            object workingLock = WMIManager.lockObject;
            lock (workingLock)
            {
                DBG.INFO("WMIManager::GetDisksFromSystem() - Getting all disk from system...");
                // The list is built fresh on each call, so a disk that WMI no longer reports is
                // absent from the result.
                List<DiskInfo> output = new List<DiskInfo>();
                ManagementClass mc = new ManagementClass(WMI_DISK_DRIVE);
                ManagementObjectCollection col = mc.GetInstances();//Execute the Query

                foreach (ManagementObject obj in col)
                {
                    // DeviceID is used both as the adapter key in discovery mode and as the cache
                    // lookup key in refresh mode.
                    string deviceID = (string)obj["DeviceID"];
                    string PNPDeviceID = (string)obj["PNPDeviceID"];

                    DBG.VERBOSE(String.Format("WMIManager::GetDisksFromSystem() - Filtering device: {0}-{1}", PNPDeviceID, deviceID));

                    // The mode is chosen once per call from the cache argument. In refresh mode a
                    // disk that is not in the cache is skipped, so new disks only appear through a
                    // call with an empty or null cache.
                    if (disksCache == null || disksCache.Count == 0)
                    {
                        //we only add disks the adapter can manage
                        bool bResult;
                        DEVICE_INFO extendedInfo = DriveSettingsManager.Instance.GetDeviceExtendedInfo(deviceID,out bResult);
                        if (bResult)
                        {
                            //in this case the device is supported by the adapter, so we add it to our cache
                            DiskInfo diskInfo = WMIManager.CreateDiskInfo(obj);
                            diskInfo.PowerState = DriveSettingsManager.Instance.GetPowerState(diskInfo.ID);
                            diskInfo.PowerStateDefault = DriveSettingsManager.Instance.GetPowerStateDefault(diskInfo.ID);
                            diskInfo.DeviceInfo = extendedInfo;
                            output.Add(diskInfo);
                            DBG.INFO(String.Format("WMIManager::GetDisksFromSystem() - Device accepted: {0}-{1}", PNPDeviceID, deviceID));
                            // Registration with the notifier happens only in discovery mode and
                            // only for accepted disks.
                            ExternalDriveNotifier.Instance.AddDrive(PNPDeviceID, deviceID);
                        }
                    }
                    else // we only renew the info with the extended information from the cache
                    {
                        // The cached disk's Name is compared with this instance's DeviceID after
                        // lowering both; Find returns the first match.
                        DiskInfo diskInCache = disksCache.Find(delegate(DiskInfo di)
                        {
                            return di.Name.ToLower() == deviceID.ToLower();
                        });
                        if (diskInCache != null)
                        {
                            // WMI-derived data such as size, partitions and volumes is rebuilt
                            // now. Power states, extended info and CapacityLedsOnCount are copied
                            // from the cache, so this branch makes no adapter calls.
                            DiskInfo diskInfo = WMIManager.CreateDiskInfo(obj);
                            diskInfo.PowerState = diskInCache.PowerState;
                            diskInfo.PowerStateDefault = diskInCache.PowerStateDefault;
                            diskInfo.DeviceInfo = diskInCache.DeviceInfo;
                            diskInfo.CapacityLedsOnCount = diskInCache.CapacityLedsOnCount;
                            output.Add(diskInfo);
                            DBG.INFO(String.Format("WMIManager::GetDisksFromSystem() - Device info refreshed: {0}-{1}", PNPDeviceID, deviceID));
                        }
                    }
                }
                return output;
            }
        }

        //Disk info helper
        private static DiskInfo CreateDiskInfo(ManagementObject queryObj)
        {
            // Each property is copied only when WMI returns it non-null; an absent one keeps the
            // DiskInfo default. Numbers go through ToString and Parse, so a Size of 500107862016
            // becomes a long from its decimal text. A value outside the target type's range
            // throws, and nothing in this class catches it.
            DiskInfo diskInfo = new DiskInfo();

            if (queryObj["BytesPerSector"] != null)
            {
                diskInfo.BytesPerSector = Int32.Parse(queryObj["BytesPerSector"].ToString());
            }

            if (queryObj["Caption"] != null)
            {
                diskInfo.Caption = queryObj["Caption"].ToString();
            }

            if (queryObj["Description"] != null)
            {
                diskInfo.Description = queryObj["Description"].ToString();
            }

            if (queryObj["DeviceID"] != null)
            {
                // ID becomes the key that the power-state queries and the adapter calls use for
                // this disk.
                diskInfo.ID = queryObj["DeviceID"].ToString();
            }

            if (queryObj["Index"] != null)
            {
                diskInfo.Index = Int32.Parse(queryObj["Index"].ToString());

            }

            if (queryObj["InterfaceType"] != null)
            {
                diskInfo.InterfaceType = queryObj["InterfaceType"].ToString();
            }

            if (queryObj["Manufacturer"] != null)
            {
                diskInfo.Manufacturer = queryObj["Manufacturer"].ToString();
            }

            if (queryObj["MediaType"] != null)
            {
                diskInfo.MediaType = queryObj["MediaType"].ToString();
            }

            if (queryObj["Model"] != null)
            {
                diskInfo.Model = queryObj["Model"].ToString();
            }

            if (queryObj["Partitions"] != null)
            {
                diskInfo.PartitionsNumber = Int32.Parse(queryObj["Partitions"].ToString());
            }

            if (queryObj["PNPDeviceID"] != null)
            {
                diskInfo.PNPDeviceID = queryObj["PNPDeviceID"].ToString();
            }

            if (queryObj["SectorsPerTrack"] != null)
            {
                diskInfo.SectorsPerTrack = Int32.Parse(queryObj["SectorsPerTrack"].ToString());
            }

            if (queryObj["Signature"] != null)
            {
                diskInfo.Signature = Int64.Parse(queryObj["Signature"].ToString());
            }

            if (queryObj["Size"] != null)
            {
                diskInfo.Size = Int64.Parse(queryObj["Size"].ToString());
            }

            if (queryObj["Status"] != null)
            {
                diskInfo.Status = queryObj["Status"].ToString();
            }

            if (queryObj["TotalCylinders"] != null)
            {
                diskInfo.TotalCylinders = Int32.Parse(queryObj["TotalCylinders"].ToString());
            }

            if (queryObj["TotalHeads"] != null)
            {
                diskInfo.TotalHeads = Int32.Parse(queryObj["TotalHeads"].ToString());
            }

            if (queryObj["TotalSectors"] != null)
            {
                diskInfo.TotalSectors = Int64.Parse(queryObj["TotalSectors"].ToString());
            }

            if (queryObj["TotalTracks"] != null)
            {
                diskInfo.TotalTracks = Int64.Parse(queryObj["TotalTracks"].ToString());
            }

            if (queryObj["TracksPerCylinder"] != null)
            {
                diskInfo.TracksPerCylinder = Int32.Parse(queryObj["TracksPerCylinder"].ToString());
            }

            if (queryObj["Name"] != null)
            {
                diskInfo.Name = queryObj["Name"].ToString();
            }

            // Partitions are read last, and each partition recursively reads its volumes. Building
            // one disk therefore issues one association query for the disk plus one for each
            // partition.
            diskInfo.Partitions = WMIManager.GetPartitionsFromDisk(queryObj);
            return diskInfo;
        }

        //Gets the partitions from a disk
        private static Dictionary<string, PartitionInfo> GetPartitionsFromDisk(ManagementObject disk)
        {
            // Partitions are keyed by their DeviceID. Dictionary.Add throws if two related
            // partitions report the same ID.
            Dictionary<string, PartitionInfo> output = new Dictionary<string, PartitionInfo>();
            PartitionInfo partition;
            // GetRelated with a class name returns the Win32_DiskPartition instances associated
            // with this disk drive.
            ManagementObjectCollection objCol = disk.GetRelated(WMI_PARTITION);
            foreach (ManagementObject obj in objCol)
            {
                partition = new PartitionInfo();

                if (obj["BlockSize"] != null)
                {
                    partition.BlockSize = Int32.Parse(obj["BlockSize"].ToString());
                }

                if (obj["Bootable"] != null)
                {
                    // WMI booleans stringify as "True" or "False", which Boolean.Parse accepts;
                    // the other flag properties below use the same conversion.
                    partition.Bootable = Boolean.Parse(obj["Bootable"].ToString());
                }

                if (obj["BootPartition"] != null)
                {
                    partition.BootPartition = Boolean.Parse(obj["BootPartition"].ToString());
                }

                if (obj["Caption"] != null)
                {
                    partition.Caption = obj["Caption"].ToString();
                }

                if (obj["Description"] != null)
                {
                    partition.Description = obj["Description"].ToString();
                }

                if (obj["DeviceID"] != null)
                {
                    partition.ID = obj["DeviceID"].ToString();
                }

                if (obj["DiskIndex"] != null)
                {
                    partition.DiskIndex = Int32.Parse(obj["DiskIndex"].ToString());
                }

                if (obj["HiddenSectors"] != null)
                {
                    partition.HiddenSectors = Int32.Parse(obj["HiddenSectors"].ToString());
                }

                if (obj["Index"] != null)
                {
                    partition.Index = Int32.Parse(obj["Index"].ToString());
                }

                if (obj["NumberOfBlocks"] != null)
                {
                    partition.NumberOfBlocks = Int64.Parse(obj["NumberOfBlocks"].ToString());
                }

                if (obj["PrimaryPartition"] != null)
                {
                    partition.PrimaryPartition = Boolean.Parse(obj["PrimaryPartition"].ToString());
                }

                if (obj["RewritePartition"] != null)
                {
                    partition.RewritePartition = Boolean.Parse(obj["RewritePartition"].ToString());
                }

                if (obj["Size"] != null)
                {
                    partition.Size = Int64.Parse(obj["Size"].ToString());
                }

                if (obj["StartingOffset"] != null)
                {
                    partition.StartingOffset = Int64.Parse(obj["StartingOffset"].ToString());
                }

                if (obj["Type"] != null)
                {
                    partition.Type = obj["Type"].ToString();
                }

                // Volumes are attached to the partition they belong to, so each volume appears
                // under its own partition in the tree.
                partition.Volumes = WMIManager.GetVolumesFromPartition(obj);
                output.Add(partition.ID, partition);
            }
            return output;
        }

        //Gets the volumens from a partition
        private static Dictionary<string, VolumeInfo> GetVolumesFromPartition(ManagementObject partition)
        {
            Dictionary<string, VolumeInfo> output = new Dictionary<string, VolumeInfo>();
            VolumeInfo volume;
            // This returns the Win32_LogicalDisk instances associated with this partition. Their
            // DeviceID, a drive letter such as "C:", is what VolumeInfo.VolumeLabel later passes
            // to DriveInfo.
            ManagementObjectCollection objCol = partition.GetRelated(WMI_VOLUME);
            foreach (ManagementObject obj in objCol)
            {
                volume = new VolumeInfo();

                if (obj["Caption"] != null)
                {
                    volume.Caption = obj["Caption"].ToString();
                }

                if (obj["Compressed"] != null)
                {
                    volume.Compressed = Boolean.Parse(obj["Compressed"].ToString());
                }

                if (obj["Description"] != null)
                {
                    volume.Description = obj["Description"].ToString();
                }

                if (obj["DeviceID"] != null)
                {
                    volume.ID = obj["DeviceID"].ToString();
                }

                if (obj["DriveType"] != null)
                {
                    volume.DriveType = Int16.Parse(obj["DriveType"].ToString());
                }

                if (obj["FileSystem"] != null)
                {
                    volume.FileSystem = obj["FileSystem"].ToString();
                }

                if (obj["FreeSpace"] != null)
                {
                    // Free bytes, which VolumeInfo.GetUsedSpace subtracts from Size.
                    volume.FreeSpace = Int64.Parse(obj["FreeSpace"].ToString());
                }

                if (obj["Name"] != null)
                {
                    volume.Name = obj["Name"].ToString();
                }

                if (obj["QuotasDisabled"] != null)
                {
                    volume.QuotasDisabled = Boolean.Parse(obj["QuotasDisabled"].ToString());
                }

                if (obj["QuotasIncomplete"] != null)
                {
                    volume.QuotasIncomplete = Boolean.Parse(obj["QuotasIncomplete"].ToString());
                }

                if (obj["QuotasRebuilding"] != null)
                {
                    volume.QuotasRebuilding = Boolean.Parse(obj["QuotasRebuilding"].ToString());
                }

                if (obj["Size"] != null)
                {
                    volume.Size = Int64.Parse(obj["Size"].ToString());
                }

                if (obj["Status"] != null)
                {
                    volume.Status = obj["Status"].ToString();
                }

                if (obj["SupportsDiskQuotas"] != null)
                {
                    volume.SupportsDiskQuotas = Boolean.Parse(obj["SupportsDiskQuotas"].ToString());
                }

                if (obj["SupportsFileBasedCompression"] != null)
                {
                    volume.SupportsFileBasedCompression = Boolean.Parse(obj["SupportsFileBasedCompression"].ToString());
                }

                if (obj["VolumeDirty"] != null)
                {
                    volume.VolumeDirty = Boolean.Parse(obj["VolumeDirty"].ToString());
                }

                if (obj["VolumeSerialNumber"] != null)
                {
                    volume.VolumeSerialNumber = obj["VolumeSerialNumber"].ToString();
                }

                // Volumes are keyed by their DeviceID. A duplicate ID makes Add throw, which is
                // not caught in this class.
                output.Add(volume.ID, volume);
            }
            return output;
        }

        #endregion

        #region data members

        /// <summary>
        /// This one static lock is shared by both public methods. Being private, no outside code
        /// can take it and interleave with them.
        /// </summary>
        private static object lockObject = new object();

        #endregion
        
    }
}
