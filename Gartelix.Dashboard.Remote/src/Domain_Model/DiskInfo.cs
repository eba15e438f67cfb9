/*
 * Describes one physical disk as a serializable record with geometry, identity and power fields,
 * plus a dictionary of partitions whose volumes carry free-space figures. GetFreeSpace walks every
 * volume of every partition and sums its FreeSpace, and GetUsedSpace subtracts that total from the
 * inherited Size, so both rely on Size and the volume figures sharing one unit. ToString builds a
 * label from the device information and the volume IDs. No call order is required: each result
 * reflects whatever values were last assigned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Gartelix.Common;
namespace Gartelix.Dashboard.Remote.Domain_Model
{
    [Serializable]
    public class DiskInfo : CommonInfo
    {
        /// <summary>
        /// Starts as an empty dictionary so the space totals and ToString work on a new object. The
        /// setter accepts any replacement, and a null one would make those methods throw when they
        /// enumerate it.
        /// </summary>
        private Dictionary<String, PartitionInfo> partitions = new Dictionary<String, PartitionInfo>();
        private Int32 bytesPerSector = 0;
        private String interfaceType = String.Empty;
        private String manufacturer = String.Empty;
        private String mediaType = String.Empty;
        private String model = String.Empty;
        private Int32 partitionsNumber = 0;
        private String pnpDeviceID = String.Empty;
        private Int32 sectorsPerTrack = 0;
        private Int64 signature = 0;
        private String status = String.Empty;
        private Int32 totalCylinders = 0;
        private Int32 totalHeads = 0;
        private Int64 totalSectors = 0;
        private Int64 totalTracks = 0;
        private Int32 tracksPerCylinder = 0;
        private Int32 index = 0;
        /// <summary>
        /// Unlike the other string fields this one starts as null, so reading Name before it is set
        /// gives null rather than an empty string.
        /// </summary>
        private String name = null;
        private DiskPowerState powerState = DiskPowerState.Unknown;
        private DiskPowerState powerStateDefault = DiskPowerState.Unknown;
        private Int32 capacityLedsOnCount = 0;
        /// <summary>
        /// ToString reads its product field, so a value assigned through DeviceInfo changes the
        /// label's opening text.
        /// </summary>
        private DEVICE_INFO deviceInfo = new DEVICE_INFO();

        #region Accessors

        public Dictionary<String, PartitionInfo> Partitions
        {
            get { return partitions; }
            set { partitions = value; }
        }

        public Int32 BytesPerSector
        {
            get { return bytesPerSector; }
            set { bytesPerSector = value; }
        }

        public String InterfaceType
        {
            get { return interfaceType; }
            set { interfaceType = value; }
        }

        public String Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }

        public String MediaType
        {
            get { return mediaType; }
            set { mediaType = value; }
        }

        public String Model
        {
            get { return model; }
            set { model = value; }
        }

        public Int32 PartitionsNumber
        {
            get { return partitionsNumber; }
            set { partitionsNumber = value; }
        }

        public String PNPDeviceID
        {
            get { return pnpDeviceID; }
            set { pnpDeviceID = value; }
        }

        public Int32 SectorsPerTrack
        {
            get { return sectorsPerTrack; }
            set { sectorsPerTrack = value; }
        }

        public Int64 Signature
        {
            get { return signature; }
            set { signature = value; }
        }

        public String Status
        {
            get { return status; }
            set { status = value; }
        }

        public Int32 TotalCylinders
        {
            get { return totalCylinders; }
            set { totalCylinders = value; }
        }

        public Int32 TotalHeads
        {
            get { return totalHeads; }
            set { totalHeads = value; }
        }

        public Int64 TotalSectors
        {
            get { return totalSectors; }
            set { totalSectors = value; }
        }

        public Int64 TotalTracks
        {
            get { return totalTracks; }
            set { totalTracks = value; }
        }

        public Int32 TracksPerCylinder
        {
            get { return tracksPerCylinder; }
            set { tracksPerCylinder = value; }
        }

        public Int32 Index
        {
            get { return index; }
            set { index = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public DiskPowerState PowerState
        {
            get { return powerState; }
            set { powerState = value; }
        }

        public DiskPowerState PowerStateDefault
        {
            get { return powerStateDefault; }
            set { powerStateDefault = value; }
        }
        public Int32 CapacityLedsOnCount
        {
            get { return capacityLedsOnCount; }
            set { capacityLedsOnCount = value; }
        }

        public DEVICE_INFO DeviceInfo
        {
            get { return deviceInfo; }
            set { deviceInfo = value; }
        }
        #endregion

        /// <summary>
        /// Returns Size minus the summed free space as a double. For example, a Size of 500 with
        /// volumes reporting 100 and 50 free gives 500 - 150 = 350. With no partitions or volumes
        /// the free total is 0, so the whole Size counts as used.
        /// </summary>
        public double GetUsedSpace()
        {
            return Size - GetFreeSpace();
        }

        /// <summary>
        /// Adds FreeSpace over every volume in every partition, starting from 0, so a disk with no
        /// partitions or no volumes reports 0 free.
        /// </summary>
        public double GetFreeSpace()
        {
            double freeSpace = 0;
            foreach (PartitionInfo partitionInfo in Partitions.Values)
            {
                foreach (VolumeInfo volumeInfo in partitionInfo.Volumes.Values)
                {
                    freeSpace += volumeInfo.FreeSpace;
                }
            }
            return freeSpace;
        }

        /// <summary>
        /// Writes the product field, one space, then each volume ID in parentheses with no
        /// separator between them. For example, volume IDs C: and D: give the product text followed
        /// by " (C:)(D:)". The volumes appear in the dictionaries' enumeration order.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder("");
            sb.Append(deviceInfo.cProductID);
            sb.Append(" ");
            foreach (PartitionInfo partitionInfo in Partitions.Values)
            {
                foreach (VolumeInfo volumeInfo in partitionInfo.Volumes.Values)
                {
                    sb.AppendFormat("({0})", volumeInfo.ID);
                }
            }

            return sb.ToString();
        }
    }
}
