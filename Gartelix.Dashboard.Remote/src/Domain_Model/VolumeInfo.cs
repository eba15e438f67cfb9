/*
 * Holds a snapshot of one logical volume, filled from Win32_LogicalDisk properties by
 * WMIManager.GetVolumesFromPartition and stored under its partition. Most members are plain fields
 * behind get/set pairs. The inherited ID, Caption, Description and Size are set the same way.
 * VolumeLabel is the exception: it is not stored but read live from the file system on each get.
 * GetUsedSpace derives used bytes from the inherited Size and the stored FreeSpace.
 */
using System;
using System.IO;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    [Serializable]
    public class VolumeInfo : CommonInfo
    {
        /// <summary>
        /// String fields start empty rather than null, because the WMI reader only assigns a
        /// property when WMI returns a non-null value, so an absent property reads back as "".
        /// </summary>
        private string fileSystem = String.Empty;
        private string name = String.Empty;
        private string status = String.Empty;
        private string volumeSerialNumber = String.Empty;
        private bool compressed = false;
        /// <summary>
        /// Raw Win32_LogicalDisk DriveType code, parsed with Int16.Parse; no mapping to names
        /// happens here.
        /// </summary>
        private short driveType = 0;
        private long freeSpace = 0L;
        private bool quotasDisabled = false;
        private bool quotasIncomplete = false;
        private bool quotasRebuilding = false;
        private bool supportsDiskQuotas = false;
        private bool supportsFileBasedCompression = false;
        private bool volumeDirty = false;

        public bool Compressed
        {
            get { return compressed; }
            set { compressed = value; }
        }

        public short DriveType
        {
            get { return driveType; }
            set { driveType = value; }
        }

        public string FileSystem
        {
            get { return fileSystem; }
            set { fileSystem = value; }
        }

        public long FreeSpace
        {
            get { return freeSpace; }
            set { freeSpace = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool QuotasDisabled
        {
            get { return quotasDisabled; }
            set { quotasDisabled = value; }
        }

        public bool QuotasIncomplete
        {
            get { return quotasIncomplete; }
            set { quotasIncomplete = value; }
        }

        public bool QuotasRebuilding
        {
            get { return quotasRebuilding; }
            set { quotasRebuilding = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public bool SupportsDiskQuotas
        {
            get { return supportsDiskQuotas; }
            set { supportsDiskQuotas = value; }
        }

        public bool SupportsFileBasedCompression
        {
            get { return supportsFileBasedCompression; }
            set { supportsFileBasedCompression = value; }
        }

        public bool VolumeDirty
        {
            get { return volumeDirty; }
            set { volumeDirty = value; }
        }

        public string VolumeSerialNumber
        {
            get { return volumeSerialNumber; }
            set { volumeSerialNumber = value; }
        }

        public string VolumeLabel
        {
            // The ID, a volume DeviceID such as "C:", is handed to DriveInfo on every read, so the
            // label can change between calls.
            get { 
                string volumeLabel = "Local Disk";
                // Any exception, such as a drive that is not ready or an ID DriveInfo rejects, is
                // swallowed and the "Local Disk" fallback is returned.
                try
                {
                    volumeLabel = new DriveInfo(this.ID).VolumeLabel;
                    if (String.IsNullOrEmpty(volumeLabel))
                        volumeLabel = "Local Disk";
                }
                catch { }
                return volumeLabel;
            }
        }

        //Gets the used bytes on disk
        public double GetUsedSpace()
        {
            // The long subtraction is widened to double; for example, Size 500 and FreeSpace 120
            // give 380.
            return this.Size - this.FreeSpace;
        }
    }
}
