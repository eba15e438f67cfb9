using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Gartelix.Dashboard.Remote;
using Gartelix.Dashboard.Remote.Domain_Model;
using Xunit;

namespace Gartelix.Tests
{
    public class DashboardRemoteTests
    {
        [Fact]
        public void DriveServiceAnswersOverIpc()
        {
            string port = "GartelixDashTest" + Guid.NewGuid().ToString("N");
            IpcChannel channel = new IpcChannel(port);
            ChannelServices.RegisterChannel(channel, false);
            try
            {
                RemotingServices.Marshal(new RemoteServerImpl(), "RemotableUri");
                IRemoteServer remote = (IRemoteServer)Activator.GetObject(typeof(IRemoteServer), "ipc://" + port + "/RemotableUri");
                List<DiskInfo> drives = remote.GetAllExternalDrives();
                Assert.NotNull(drives);
            }
            finally
            {
                ChannelServices.UnregisterChannel(channel);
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
            Assert.Equal(150, disk.GetFreeSpace());
            Assert.Equal(350, disk.GetUsedSpace());
        }
    }
}
