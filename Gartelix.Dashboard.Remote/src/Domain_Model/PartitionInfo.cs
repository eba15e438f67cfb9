/*
 * Describes one disk partition as a serializable record. It holds layout figures such as block
 * size, block count, hidden sectors and starting offset, boot and primary flags, and a dictionary
 * of the volumes the partition contains. DiskInfo enumerates these volumes to total free space and
 * to list volume IDs in its label.
 */
using System;
using System.Collections.Generic;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    [Serializable]
    public class PartitionInfo : CommonInfo
    {
        /// <summary>
        /// Starts empty so an owning disk can enumerate it right away. A partition with no volumes
        /// adds nothing to the disk's free space.
        /// </summary>
        private Dictionary<String, VolumeInfo> volumes = new Dictionary<String, VolumeInfo>();
        private Int32 blockSize = 0;
        private Boolean bootable = false;
        private Boolean bootPartition = false;
        /// <summary>
        /// Holds only the owning disk's number, not a reference to it. The link to a DiskInfo
        /// object is made through that disk's Partitions dictionary.
        /// </summary>
        private Int32 diskIndex = 0;
        private Int32 hiddenSectors = 0;
        private Int32 index = 0;
        private Int64 numberOfBlocks = 0;
        private Boolean primaryPartition = false;
        private Boolean rewritePartition = false;
        private Int64 startingOffset = 0;
        private String type = String.Empty;

        public Dictionary<String, VolumeInfo> Volumes
        {
            get { return volumes; }
            set { volumes = value; }
        }

        public Int32 BlockSize
        {
            get { return blockSize; }
            set { blockSize = value; }
        }

        public Boolean Bootable
        {
            get { return bootable; }
            set { bootable = value; }
        }

        public Boolean BootPartition
        {
            get { return bootPartition; }
            set { bootPartition = value; }
        }

        public Int32 DiskIndex
        {
            get { return diskIndex; }
            set { diskIndex = value; }
        }

        public Int32 HiddenSectors
        {
            get { return hiddenSectors; }
            set { hiddenSectors = value; }
        }

        public Int32 Index
        {
            get { return index; }
            set { index = value; }
        }

        public Int64 NumberOfBlocks
        {
            get { return numberOfBlocks; }
            set { numberOfBlocks = value; }
        }

        public Boolean PrimaryPartition
        {
            get { return primaryPartition; }
            set { primaryPartition = value; }
        }

        public Boolean RewritePartition
        {
            get { return rewritePartition; }
            set { rewritePartition = value; }
        }

        public Int64 StartingOffset
        {
            get { return startingOffset; }
            set { startingOffset = value; }
        }

        public String Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
