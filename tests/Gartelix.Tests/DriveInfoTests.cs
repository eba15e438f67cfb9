/*
 * Checks how MDriveInfo classifies mount roots: a location under a media folder counts as
 * removable, while "/", a bare "/media/" and "/mnt/media/x" stay fixed. Network and CD drive types
 * map to NAS and DVD. The system root is never offered among the non-system drives.
 */
using System.IO;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class DriveInfoTests
    {
        [Theory]
        [InlineData("/media/USB1/", DriveType.Fixed, MDriveInfo.DeviceType.Removable)]
        [InlineData("/run/media/user/Backup", DriveType.Fixed, MDriveInfo.DeviceType.Removable)]
        [InlineData("/", DriveType.Fixed, MDriveInfo.DeviceType.Fixed)]
        [InlineData("/media/", DriveType.Fixed, MDriveInfo.DeviceType.Fixed)]
        [InlineData("/mnt/media/x", DriveType.Fixed, MDriveInfo.DeviceType.Fixed)]
        [InlineData("/srv/share", DriveType.Network, MDriveInfo.DeviceType.NAS)]
        [InlineData("E:\\", DriveType.CDRom, MDriveInfo.DeviceType.DVD)]
        public void MountUnderMediaIsRemovable(string root, DriveType type, MDriveInfo.DeviceType expected)
        {
            Assert.Equal(expected, MDriveInfo.GetDeviceType(root, type));
        }

        [Fact]
        public void SystemDriveIsFixedAndNoDestination()
        {
            MDriveInfo system = new MDriveInfo("/usr/lib");
            // A path inside the root filesystem resolves to its mount point, "/".
            Assert.Equal("/", system.Name);
            Assert.Equal(MDriveInfo.DeviceType.Harddrive, system.DriveType);
            foreach (MDriveInfo drive in MDriveInfo.GetAllNonSystemDrives())
            {
                Assert.NotEqual("/", drive.Name);
            }
        }
    }
}
