using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// The small icons of backup rules, one image list shared by the rule lists and trees. Its
    /// slots are fixed: each default rule has its own, 13 is a folder, 15 a drive, 23 a tag rule.
    /// The images are blank squares until brand art fills them.
    /// </summary>
    public class IconImageHelper
    {
        #region Members

        private const int COUNT = 24;
        private const int FOLDER = 13;

        private static readonly IconImageHelper mInstance = new IconImageHelper();

        private ImageList mRuleImages = null;

        /// <summary>Rule id (upper case) -> slot.</summary>
        private readonly Hashtable mRuleIndex = new Hashtable();

        #endregion

        private IconImageHelper()
        {
            mRuleIndex["9C7D0D25-8943-45E9-A484-951A8F6A2315"] = 0;  // Documents
            mRuleIndex["49475A5B-129F-4AC9-A528-8412B453B561"] = 1;  // Music
            mRuleIndex["951B8A15-B83B-4AD3-B0D6-0F0D594F6B12"] = 2;  // Videos
            mRuleIndex["1ABD4004-2F41-4A3D-93F9-62F56CA86BC7"] = 3;  // Messages
            mRuleIndex["720C5881-0387-4C1E-A572-C70E93680CD1"] = 5;  // Web links
            mRuleIndex["4510D4AF-2510-402C-80B5-BAE99A74DDEE"] = 18; // Pictures
            mRuleIndex["22F9C564-21B7-420F-9876-D514C00CDD00"] = 23; // Tags
        }

        public static IconImageHelper Instance
        {
            get { return mInstance; }
        }

        #region Methods

        /// <summary>
        /// The image list of the rule icons (16 x 16).
        /// </summary>
        public ImageList ImageIconRule()
        {
            if (mRuleImages == null)
            {
                mRuleImages = new ImageList();
                mRuleImages.ColorDepth = ColorDepth.Depth32Bit;
                for (int i = 0; i < COUNT; i++)
                {
                    mRuleImages.Images.Add(new Bitmap(16, 16));
                }
            }
            return mRuleImages;
        }

        /// <summary>
        /// The slot of a rule's icon; a rule without one of its own shows a folder.
        /// </summary>
        public int GetRuleIndex(string ruleId)
        {
            object index = mRuleIndex[(ruleId ?? String.Empty).Trim('{', '}').ToUpper()];
            return index == null ? FOLDER : (int)index;
        }

        /// <summary>
        /// True when the path is a whole local hard drive ("C:\", "/"), not a folder in one.
        /// </summary>
        public bool IsLocalDrive(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }
            char sep = Path.DirectorySeparatorChar;
            string root = path.Replace('\\', sep).TrimEnd(sep) + sep;
            MDriveInfo drive = new MDriveInfo(root);
            return String.Equals(drive.Name, root, StringComparison.OrdinalIgnoreCase)
                && (drive.DriveType == MDriveInfo.DeviceType.Fixed || drive.DriveType == MDriveInfo.DeviceType.SSD
                    || drive.DriveType == MDriveInfo.DeviceType.HarddriveVirtualSystemDrive);
        }

        #endregion
    }
}
