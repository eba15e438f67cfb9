/*
 * Drive detection tests that run against real bind mounts under /media. MediaMount makes a
 * temporary folder appear as a mounted drive and runs external commands. As an xUnit class
 * fixture, a single MediaMount is shared by every test in DriveDetectionTests and disposed after
 * them. The tests build detector and drive-list objects, some with private state set by
 * reflection, and check that the mount joins and leaves their lists. A stub IRemoteServer feeds
 * canned disks to the dashboard manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Gartelix.Client.BackupLite;
using Gartelix.Client.DriveDetection;
using Gartelix.Common;
using Gartelix.Dashboard.Remote;
using Gartelix.Dashboard.Remote.Domain_Model;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    /// <summary>
    /// A folder bind-mounted under /media: a removable drive of this host (the tests run as root).
    /// </summary>
    public class MediaMount : IDisposable
    {
        /// <summary>
        /// Eight hex digits of a new GUID keep roots apart when several mounts exist at once.
        /// </summary>
        public readonly string Root = "/media/GxTest" + Guid.NewGuid().ToString("N").Substring(0, 8) + "/";
        private readonly string mSource = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public MediaMount()
        {
            Directory.CreateDirectory(mSource);
            Directory.CreateDirectory(Root);
            // Both folders must exist before the bind mount. A non-zero exit fails the
            // constructor.
            Assert.Equal(0, Run("mount", "--bind " + mSource + " " + Root));
        }

        public static int Run(string file, string args)
        {
            // Runs the command directly (no shell) and waits for it, so the caller sees its exit
            // code.
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
            p.WaitForExit();
            return p.ExitCode;
        }

        public void Dispose()
        {
            // Unmount first: the root folder is then empty and can be deleted without recursion.
            Run("umount", Root);
            Directory.Delete(Root);
            Directory.Delete(mSource);
        }
    }

    public class DriveDetectionTests : IClassFixture<MediaMount>
    {
        private readonly MediaMount mMount;

        public DriveDetectionTests(MediaMount mount)
        {
            mMount = mount;
        }

        [Theory]
        [InlineData("wd", "1058")]
        [InlineData("sgm", "0BC2")]
        [InlineData("bt", "0411")]
        public void OemDetectorListsTheRemovableDrive(string oem, string vid)
        {
            DetectExternalDeviceManager manager = new DetectExternalDeviceManager();
            manager.CreateDetectExternalDevice(oem, Branding.NameType.BackupLite, true);

            Assert.True(manager.IsConnected());
            ExternalDeviceProperties device = Array.Find(manager.GetAllDevices(), d => d.Location == mMount.Root);
            Assert.NotNull(device);
            Assert.Equal("ExternalHardDrive", device.DeviceType);
            // The OEM's vendor ID list is expected to contain the hex ID from the theory data,
            // e.g. "0BC2" for "sgm".
            Assert.Contains(vid, manager.GetValidVids().ToArray());
            // A bind mount has no USB vendor ID, so it is not one of the OEM's devices.
            Assert.False(manager.ExternalDeviceIsDetected());
            Assert.Empty(manager.GetAllDevicesWithValidVid());

            DriveItemManager drives = new DriveItemManager(MDriveInfo.GetDrives(false, true, true, true, true),
                manager.GetAllDevices(), manager.GetAllDevices(), manager.GetValidVids());
            // With no valid-VID device, the generic pick falls back to the removable mount with
            // most space, while the OEM pick stays null.
            Assert.Equal(mMount.Root, drives.GenericOEMDriveItemWithMostSpace.Destination);
            Assert.Null(drives.OEMDriveItemWithMostSpace);
        }

        [Fact]
        public void ArrivedDriveJoinsAndRemovedDriveLeavesTheList()
        {
            DetectExternalDeviceManager manager = new DetectExternalDeviceManager();
            manager.CreateDetectExternalDevice("lexar", Branding.NameType.BackupLite, true);
            string root = "/media/GxGone" + Guid.NewGuid().ToString("N").Substring(0, 8) + "/";
            Directory.CreateDirectory(root);
            // A second bind mount of the fixture's root gives a separate removable location to add
            // and remove.
            Assert.Equal(0, MediaMount.Run("mount", "--bind " + mMount.Root + " " + root));
            // Arrival and removal are reported to the manager explicitly, not through device
            // notifications.
            manager.DetectNewDevice(new MDriveInfo(root));
            Assert.Contains(manager.GetAllDevices(), d => d.Location == root);
            MediaMount.Run("umount", root);
            Directory.Delete(root);
            manager.RemoveDevice(new MDriveInfo(root));
            Assert.DoesNotContain(manager.GetAllDevices(), d => d.Location == root);
        }

        [Fact]
        public void AnUnmountedDriveLeavesTheMainWindowsDriveList()
        {
            // GetUninitializedObject skips the constructor. SuppressFinalize keeps the finalizer
            // from running on this half-built object.
            BackupLiteMonitorShell shell = (BackupLiteMonitorShell)FormatterServices.GetUninitializedObject(typeof(BackupLiteMonitorShell));
            GC.SuppressFinalize(shell);
            MediaMount gone = new MediaMount();
            // The list is read while gone is still mounted, so it starts with both mounts.
            DriveItemManager drives = new DriveItemManager(MDriveInfo.GetDrives(false, true, false, false, true),
                new ExternalDeviceProperties[0], new ExternalDeviceProperties[0], new ArrayList());
            typeof(BackupLiteMonitorShell).GetField("mDriveItemManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(shell, drives);
            gone.Dispose();
            // The private method is invoked after the unmount and must drop only the location that
            // is gone.
            typeof(BackupLiteMonitorShell).GetMethod("RemoveDrivesNotReady", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shell, null);
            Assert.DoesNotContain(drives.DriveItems.Cast<DriveItem>(), d => d.Drive.Name == gone.Root);
            Assert.Contains(drives.DriveItems.Cast<DriveItem>(), d => d.Drive.Name == mMount.Root);
        }

        /// <summary>
        /// A stub that returns only its Disks list; every other call returns false or Unknown.
        /// </summary>
        private class DashboardService : IRemoteServer
        {
            public List<DiskInfo> Disks = new List<DiskInfo>();
            public List<DiskInfo> GetAllExternalDrives() { return Disks; }
            public bool SetLedState(bool ledOn, string diskID) { return false; }
            public bool SetCapacityLedState(bool ledOn, string diskID, int percentage) { return false; }
            public bool TestDrive(string diskID) { return false; }
            public bool GetLedState(ref bool ledOn, string diskID) { return false; }
            public bool GetCapacityLedState(ref bool ledOn, string diskID) { return false; }
            public bool SetPowerState(DiskPowerState state, string diskID) { return false; }
            public DiskPowerState GetPowerState(string diskID) { return DiskPowerState.Unknown; }
            public DiskPowerState GetPowerStateDefault(string diskID) { return DiskPowerState.Unknown; }
            public bool SetSelectedDevice(string diskID) { return false; }
            public void AddEventsObserver(IEventsSubscriber observer) { }
            public void RemoveEventsObserver(IEventsSubscriber observer) { }
        }

        [Fact]
        public void DashboardDiskWithoutVolumeDoesNotDropTheNextDisk()
        {
            DashboardService service = new DashboardService();
            // The first disk has no partitions or volumes, so it has no location; the test shows
            // the disk after it is still listed.
            service.Disks.Add(new DiskInfo { Description = "Blank" });
            DiskInfo disk = new DiskInfo { Description = "Backup", DeviceInfo = new DEVICE_INFO { VID = 0x0BC2, PID = 0x50A5, cSerialNo = "NA0X" } };
            PartitionInfo partition = new PartitionInfo();
            partition.Volumes.Add("/media/USB2/", new VolumeInfo { ID = "/media/USB2/", FreeSpace = 10 });
            disk.Partitions.Add("0", partition);
            service.Disks.Add(disk);

            DashboardRemoteCoreManager manager = new DashboardRemoteCoreManager();
            typeof(DashboardRemoteCoreManager).GetField("remoteControll", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, service);
            Hashtable devices = (Hashtable)typeof(DashboardRemoteCoreManager).GetMethod("GetSupportedDevicesPIDAndVID", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);

            ExternalDeviceProperties device = (ExternalDeviceProperties)devices["/media/USB2/"];
            Assert.Equal("/media/USB2/", device.Location);
            // The numeric VID 0x0BC2 comes out as the four-digit uppercase hex string "0BC2".
            Assert.Equal("0BC2", device.VID);
        }
    }
}
