// Stand-in for System.Management (WMI): Win32_DiskDrive, Win32_DiskPartition and Win32_LogicalDisk of this host, read from /proc/self/mountinfo, /sys/block and statvfs.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Unix.Native;

namespace System.Management
{
    /// <summary>
    /// A WMI object: its properties by name (any case); a property the object lacks reads as null.
    /// </summary>
    public class ManagementBaseObject
    {
        private readonly PropertyDataCollection mProperties = new PropertyDataCollection();

        public PropertyDataCollection Properties
        {
            get { return mProperties; }
        }

        public object this[string propertyName]
        {
            get { return mProperties[propertyName].Value; }
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly Dictionary<string, PropertyData> mItems = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public PropertyData this[string propertyName]
        {
            get
            {
                PropertyData data;
                return mItems.TryGetValue(propertyName, out data) ? data : new PropertyData(propertyName, null);
            }
        }

        internal void Add(string name, object value)
        {
            mItems[name] = new PropertyData(name, value);
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.Values.GetEnumerator();
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> mItems;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            mItems = items;
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }

    /// <summary>
    /// An instance of a WMI class with the instances associated with it (a disk's partitions, a
    /// partition's logical disks).
    /// </summary>
    public class ManagementObject : ManagementBaseObject
    {
        internal readonly string ClassName;
        internal readonly List<ManagementObject> Related = new List<ManagementObject>();

        internal ManagementObject(string className)
        {
            ClassName = className;
        }

        public ManagementObjectCollection GetRelated(string relatedClass)
        {
            return new ManagementObjectCollection(Related.FindAll(o => String.Compare(o.ClassName, relatedClass, true) == 0));
        }

        internal ManagementObject Set(string name, object value)
        {
            Properties.Add(name, value);
            return this;
        }
    }

    /// <summary>
    /// A WMI class of this host. Its instances: Win32_DiskDrive lists each mount under /media or
    /// /run/media as a USB disk (DeviceID and Name are the mount point) holding one partition, the
    /// mounted device, which holds one logical disk, the mount (DeviceID the drive's root, Name
    /// the mount point). Other classes have no instances here.
    /// </summary>
    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path)
            : base(path)
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(GetInstances(ClassName));
        }

        internal static List<ManagementObject> GetInstances(string className)
        {
            List<ManagementObject> disks = new List<ManagementObject>();
            if (String.Compare(className, "Win32_DiskDrive", true) != 0)
                return disks;

            // mount-id parent-id major:minor root mount-point options [optional fields] - type source options
            foreach (string line in File.ReadAllLines("/proc/self/mountinfo"))
            {
                string[] f = line.Split(' ');
                string mountPoint = Unescape(f[4]);
                Statvfs vfs;
                if (!(mountPoint.StartsWith("/media/") || mountPoint.StartsWith("/run/media/")) || Syscall.statvfs(mountPoint, out vfs) != 0)
                    continue;
                int sep = Array.IndexOf(f, "-");
                string fileSystem = f[sep + 1];
                string source = Unescape(f[sep + 2]);
                long volumeSize = (long)(vfs.f_blocks * vfs.f_frsize);

                // The block device mounted (/sys/block/<disk>[/<partition>]); none for a file system
                // without one.
                string disk = null, partition = null;
                foreach (string dir in Directory.GetFileSystemEntries("/sys/block"))
                {
                    if (Read(dir, "dev") == f[2])
                        disk = dir;
                    foreach (string sub in Directory.GetFileSystemEntries(dir))
                        if (Read(sub, "dev") == f[2])
                        {
                            disk = dir;
                            partition = sub;
                        }
                }
                long diskSize = disk == null ? volumeSize : 512 * long.Parse(Read(disk, "size"));
                long partitionSize = partition == null ? diskSize : 512 * long.Parse(Read(partition, "size"));
                string model = disk == null ? source : Read(disk, "device/model") ?? Path.GetFileName(disk);

                ManagementObject logicalDisk = new ManagementObject("Win32_LogicalDisk")
                    .Set("DeviceID", mountPoint + "/").Set("Name", mountPoint).Set("Caption", mountPoint)
                    .Set("Description", "Removable Disk").Set("DriveType", 2).Set("FileSystem", fileSystem)
                    .Set("Size", volumeSize).Set("FreeSpace", (long)(vfs.f_bavail * vfs.f_frsize))
                    .Set("VolumeSerialNumber", vfs.f_fsid.ToString("X8"));
                ManagementObject diskPartition = new ManagementObject("Win32_DiskPartition")
                    .Set("DeviceID", source).Set("Caption", source).Set("Index", 0).Set("DiskIndex", disks.Count)
                    .Set("Size", partitionSize).Set("BlockSize", 512).Set("NumberOfBlocks", partitionSize / 512)
                    .Set("PrimaryPartition", true).Set("Bootable", false).Set("BootPartition", false).Set("Type", fileSystem);
                diskPartition.Related.Add(logicalDisk);
                ManagementObject diskDrive = new ManagementObject("Win32_DiskDrive")
                    .Set("DeviceID", mountPoint).Set("Name", mountPoint).Set("PNPDeviceID", "USBSTOR\\" + source + "\\" + mountPoint)
                    .Set("InterfaceType", "USB").Set("MediaType", "External hard disk media").Set("Description", "Disk drive")
                    .Set("Caption", model).Set("Model", model).Set("Manufacturer", disk == null ? null : Read(disk, "device/vendor"))
                    .Set("Index", disks.Count).Set("Partitions", 1).Set("BytesPerSector", 512).Set("Size", diskSize).Set("Status", "OK");
                diskDrive.Related.Add(diskPartition);

                // A mount over another one hides it.
                disks.RemoveAll(d => (string)d["DeviceID"] == mountPoint);
                disks.Add(diskDrive);
            }
            return disks;
        }

        private static string Read(string dir, string file)
        {
            string path = Path.Combine(dir, file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        /// <summary>
        /// A path of the mount table, whose spaces and other specials are written as \ooo.
        /// </summary>
        private static string Unescape(string path)
        {
            return Regex.Replace(path, @"\\([0-7]{3})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 8)).ToString());
        }
    }
}
