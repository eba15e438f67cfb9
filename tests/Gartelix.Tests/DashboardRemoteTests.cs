/*
 * Tests for the dashboard remote layer. The first starts the dashboard service executable under
 * mono as a separate process and drives it over IPC, against real bind mounts from MediaMount.
 * Eventually gives each asynchronous step about five seconds. The second test checks the disk
 * model's space arithmetic with no service.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Gartelix.Client.DriveDetection;
using Gartelix.Dashboard.Remote;
using Gartelix.Dashboard.Remote.Domain_Model;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class DashboardRemoteTests
    {
        private static bool Eventually(Func<bool> condition)
        {
            // Tries up to 25 times at 200 ms and then evaluates the condition once more for the
            // result.
            for (int i = 0; i < 25 && !condition(); i++)
                Thread.Sleep(200);
            return condition();
        }

        [Fact]
        public void StartedServiceListsTheDrivesSetsAnLedTestsADriveAndFollowsMounts()
        {
            using (MediaMount mount = new MediaMount())
            {
                Process service = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GartelixDashboardService.exe") + "\"") { UseShellExecute = false });
                try
                {
                    Hashtable devices = null;
                    Assert.True(Eventually(() => (devices = DashboardRemoteCoreManager.GetPidVidFromService("GartelixDashboardService")) != null));
                    // The service's table is keyed by mount root, including the trailing slash.
                    Assert.IsType<SeagateExternalDeviceProperties>(devices[mount.Root]);

                    IRemoteServer remote = RemotingController.GetRemote("ipc://GartelixDashRChannel/RemotableUri");
                    // Disk IDs are the mount root without the trailing slash, e.g.
                    // "/media/GxTest1a2b3c4d".
                    string disk = mount.Root.TrimEnd('/');
                    bool ledOn = false;
                    Assert.True(remote.SetSelectedDevice(disk));
                    Assert.True(remote.SetLedState(true, disk));
                    Assert.True(remote.GetLedState(ref ledOn, disk));
                    Assert.True(ledOn);
                    Assert.True(remote.TestDrive(disk));

                    MediaMount second = new MediaMount();
                    string secondDisk = second.Root.TrimEnd('/');
                    Assert.True(Eventually(() => remote.GetAllExternalDrives().Exists(d => d.ID == secondDisk)));
                    second.Dispose();
                    Assert.True(Eventually(() => !remote.GetAllExternalDrives().Exists(d => d.ID == secondDisk)));
                }
                finally
                {
                    // Sends SIGTERM, and the exit code of 0 checked below shows the service
                    // stopped cleanly on it.
                    MediaMount.Run("kill", "-TERM " + service.Id);
                    service.WaitForExit();
                }
                Assert.Equal(0, service.ExitCode);
            }
        }

        [Fact]
        public void DiskFreeSpaceIsTheSumOfItsVolumes()
        {
            DiskInfo disk = new DiskInfo();
            disk.Size = 500;
            PartitionInfo partition = new PartitionInfo();
            partition.Volumes.Add("E:", new VolumeInfo { ID = "E:", FreeSpace = 100 });
            partition.Volumes.Add("F:", new VolumeInfo { ID = "F:", FreeSpace = 50 });
            disk.Partitions.Add("0", partition);
            // Free space is 100 + 50 = 150, and used space is the size 500 minus 150 = 350.
            Assert.Equal(150, disk.GetFreeSpace());
            Assert.Equal(350, disk.GetUsedSpace());
        }
    }
}
