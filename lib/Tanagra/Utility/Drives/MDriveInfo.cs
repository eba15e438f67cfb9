using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("Gartelix.Tests")]

namespace Tanagra.Utility
{
    /// <summary>
    /// A drive of this host: the mount (or drive letter) that holds a given path, with its type,
    /// label and space. A drive mounted under /media or /run/media is removable.
    /// </summary>
    public class MDriveInfo
    {
        #region Types

        /// <summary>
        /// Kind of drive. Names that mean the same kind are aliases of one value; names that the
        /// callers handle in separate cases of one switch keep values of their own.
        /// </summary>
        public enum DeviceType
        {
            Unknown = 0,
            Removable = 1,
            RemovableDisk = Removable,
            Fixed = 2,
            HardDisk = Fixed,
            Harddrive = Fixed,
            HarddriveVirtualSystemDrive = 3,
            SSD = 4,
            Network = 5,
            NetworkDrive = Network,
            NAS = Network,
            CDRom = 6,
            CDROM = CDRom,
            DVD = CDRom,
            Floppy = 7,
            FTP = 8,
            Online = 9,
            WebShare = Online,
            TANAGRAONLINE = Online,
            Affiliate = 10
        }

        #endregion

        #region Members

        private DriveInfo mDriveInfo = null;
        private string mName;

        #endregion

        #region Construction

        /// <summary>
        /// The drive that holds the path: a drive letter ("E:", "E:\") or any rooted path of this
        /// host. A path of no drive gives a drive of Unknown type with no space.
        /// </summary>
        public MDriveInfo(string path)
        {
            mName = path;
            try
            {
                mDriveInfo = new DriveInfo(Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : Path.GetPathRoot(path));
                mName = mDriveInfo.Name;
                if (!mName.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    mName += Path.DirectorySeparatorChar;
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("### MDriveInfo::MDriveInfo() - No drive for " + path + " - " + e.Message);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Root of the drive, ending with a separator ("E:\", "/media/USB1/").
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Volume label; on this host the name of the mount folder ("USB1"), empty for "/".
        /// </summary>
        public string Label
        {
            get
            {
                try
                {
                    string label = mDriveInfo.VolumeLabel;
                    if (label == mDriveInfo.Name)
                    {
                        label = Path.GetFileName(label.TrimEnd('/'));
                    }
                    return label;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The kind of drive; "On" (as a plan's destination "Online" begins) is the online store.
        /// </summary>
        public DeviceType DriveType
        {
            get { return mName == "On" ? DeviceType.Online : mDriveInfo == null ? DeviceType.Unknown : GetDeviceType(mDriveInfo.Name, mDriveInfo.DriveType); }
        }

        /// <summary>
        /// Size of the drive in bytes, 0 when it is not ready.
        /// </summary>
        public ulong Capacity
        {
            get
            {
                try { return (ulong)mDriveInfo.TotalSize; }
                catch { return 0; }
            }
        }

        /// <summary>
        /// Bytes free for the user, 0 when the drive is not ready.
        /// </summary>
        public ulong FreeSpace
        {
            get
            {
                try { return (ulong)mDriveInfo.AvailableFreeSpace; }
                catch { return 0; }
            }
        }

        /// <summary>
        /// Text of the drive in lists: "label (root)".
        /// </summary>
        internal string Description
        {
            get { return string.Format("{0} ({1})", Label, Name); }
        }

        private bool IsReady
        {
            get { return mDriveInfo != null && mDriveInfo.IsReady; }
        }

        private bool IsSystemDrive
        {
            get { return Name == new MDriveInfo(RuntimeEnvironment.GetRuntimeDirectory()).Name; }
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Classification

        /// <summary>
        /// The type of a drive from its root and the system's type: mounted under /media or
        /// /run/media is removable, whatever the file system.
        /// </summary>
        internal static DeviceType GetDeviceType(string root, DriveType type)
        {
            string path = root.Replace('\\', '/').TrimEnd('/');
            if (path.StartsWith("/media/") || path.StartsWith("/run/media/"))
            {
                return DeviceType.Removable;
            }
            switch (type)
            {
                case System.IO.DriveType.Removable:
                    return DeviceType.Removable;
                case System.IO.DriveType.Fixed:
                    return DeviceType.Fixed;
                case System.IO.DriveType.Network:
                    return DeviceType.Network;
                case System.IO.DriveType.CDRom:
                    return DeviceType.CDRom;
                default:
                    return DeviceType.Unknown;
            }
        }

        #endregion

        #region Drive lists

        /// <summary>
        /// The drives of the kinds asked for (fixed, removable, network, CD), each in the order of
        /// the system's list; with readyOnly, drives without media are left out.
        /// </summary>
        public static ArrayList GetDrives(bool fixedDrives, bool removable, bool network, bool cdrom, bool readyOnly)
        {
            ArrayList drives = new ArrayList();
            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                MDriveInfo drive = new MDriveInfo(di.Name);
                switch (drive.DriveType)
                {
                    case DeviceType.Fixed:
                        if (!fixedDrives) continue;
                        break;
                    case DeviceType.Removable:
                        if (!removable) continue;
                        break;
                    case DeviceType.Network:
                        if (!network) continue;
                        break;
                    case DeviceType.CDRom:
                        if (!cdrom) continue;
                        break;
                    default:
                        continue;
                }
                if (!readyOnly || drive.IsReady)
                {
                    drives.Add(drive);
                }
            }
            return drives;
        }

        /// <summary>
        /// Every ready drive but the one that holds the system.
        /// </summary>
        public static ArrayList GetAllNonSystemDrives()
        {
            ArrayList drives = GetDrives(true, true, true, true, true);
            foreach (MDriveInfo drive in drives)
            {
                if (drive.IsSystemDrive)
                {
                    drives.Remove(drive);
                    break;
                }
            }
            return drives;
        }

        public static MDriveInfo[] GetFixedDrives()
        {
            return (MDriveInfo[])GetDrives(true, false, false, false, true).ToArray(typeof(MDriveInfo));
        }

        /// <summary>
        /// Roots of the drives that can take an external-hard-drive backup: removable drives and
        /// fixed drives other than the system's.
        /// </summary>
        public static ArrayList GetExternalDriveLetters()
        {
            ArrayList roots = new ArrayList();
            foreach (MDriveInfo drive in GetAllNonSystemDrives())
            {
                if (drive.DriveType == DeviceType.Fixed || drive.DriveType == DeviceType.Removable)
                {
                    roots.Add(drive.Name);
                }
            }
            return roots;
        }

        public static ArrayList GetUSBKeyDriveLetters()
        {
            return Roots(GetDrives(false, true, false, false, true));
        }

        public static ArrayList GetRemoteDriveLetters()
        {
            return Roots(GetDrives(false, false, true, false, true));
        }

        private static ArrayList Roots(ArrayList drives)
        {
            ArrayList roots = new ArrayList();
            foreach (MDriveInfo drive in drives)
            {
                roots.Add(drive.Name);
            }
            return roots;
        }

        /// <summary>
        /// Largest file the file system of the drive holding the path can keep: 4 GB - 1 on FAT32,
        /// 2 GB - 1 on FAT16, no limit (long.MaxValue) otherwise; 0 when the drive is not found.
        /// </summary>
        public static long GetDriveMaxFileSize(string path, bool log)
        {
            long size = 0;
            string format = string.Empty;
            try
            {
                format = new MDriveInfo(path).mDriveInfo.DriveFormat.ToUpper();
                if (format == "FAT32" || format == "VFAT")
                {
                    size = uint.MaxValue;
                }
                else if (format == "FAT" || format == "FAT16" || format == "MSDOS")
                {
                    size = int.MaxValue;
                }
                else
                {
                    size = long.MaxValue;
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("### MDriveInfo::GetDriveMaxFileSize() - " + path + " - " + e.Message);
            }
            if (log)
            {
                DBG.INFO("MDriveInfo::GetDriveMaxFileSize() - " + path + " (" + format + "): " + size);
            }
            return size;
        }

        #endregion
    }
}
