using System.Drawing;

namespace Tanagra.Utility
{
    /// <summary>
    /// Kinds of backup destination, by the look of their picture.
    /// </summary>
    public enum MDriveType
    {
        Folder, Online, FileCopy, Removable, iPod, Swap, FTP, HardDisk
    }

    /// <summary>
    /// Pictures of backup destinations, from the brand's drive images: removable kinds show a
    /// USB drive, remote kinds a network drive, the others a local drive.
    /// </summary>
    public class DriveImageHelper
    {
        public enum DriveImageSize
        {
            Size32 = 32
        }

        private static readonly DriveImageHelper mInstance = new DriveImageHelper();

        public static DriveImageHelper Instance
        {
            get { return mInstance; }
        }

        public Image GetImage(MDriveType type, DriveImageSize size)
        {
            Branding.ImageType image = Branding.ImageType.DriveLocal;
            if (type == MDriveType.Removable || type == MDriveType.iPod)
            {
                image = Branding.ImageType.DriveUSB;
            }
            else if (type == MDriveType.Online || type == MDriveType.FTP)
            {
                image = Branding.ImageType.DriveNAS;
            }
            using (Image picture = Branding.Instance.GetImage(image))
            {
                return new Bitmap(picture, (int)size, (int)size);
            }
        }
    }
}
