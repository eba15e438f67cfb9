/*
 * Holds plain data records for the backup screens: a backup destination with its drive, names,
 * description and default flag, plus count and size pairs for files already backed up and for
 * pending files. DestinationItem fixes its drive, default name and description at construction,
 * while BackupName and IsDefault stay editable. BackupInfoFileSizeAndCount pairs one backed-up
 * record with one pending record. Each record starts at zero count and zero size unless it is
 * replaced through a constructor or setter. BakupLiteUtility has no members beyond an empty
 * constructor.
 */
namespace Gartelix.Client.UI
{
    public class BakupLiteUtility
    {
        public BakupLiteUtility()
        {
        }
    }

    /// <summary>
    /// store backup destination information
    /// </summary>
    public class DestinationItem
    {
        private Tanagra.Utility.DriveItem mDriveItem;
        private string mDefaultBackupName = "";
        private string mBackupName = "";
        private string mDescription = "";
        private bool mIsDefault = false;

        public Tanagra.Utility.DriveItem DriveItem
        {
            get
            {
                return mDriveItem;
            }
        }

        public string DefaultBackupName
        {
            get 
            { 
                return mDefaultBackupName; 
            }
        }

        /// <summary>
        /// Editable name that starts as a copy of DefaultBackupName, so DefaultBackupName still
        /// holds the original after the name is changed.
        /// </summary>
        public string BackupName
        {
            get { return mBackupName; }
            set { mBackupName = value; }
        }

        public string Description
        {
            get { return mDescription; }
        }

        public bool IsDefault
        {
            get { return mIsDefault; }
            set { mIsDefault = value; }
        }

        public DestinationItem(
            Tanagra.Utility.DriveItem driveItem,
            string defaultBackupName,
            string description,
            bool isDefault)
        {
            mDriveItem = driveItem;
            mDefaultBackupName = defaultBackupName;
            mDescription = description;
            mIsDefault = isDefault;

            // Seeding the editable name from the default means both read the same value, e.g.
            // "Backup1", until BackupName is set.
            mBackupName = mDefaultBackupName;

        }
    
    }
    /// <summary>
    /// store the file size and count for already backed up files
    /// </summary>
    public class BackedUpFileSizeAndCount
    {
        private long mCount;
        /// <summary>
        /// Count is signed while Size is unsigned, so Size cannot hold a negative value.
        /// </summary>
        private ulong mSize;
        public long Count
        {
            get { return mCount; }
            set { mCount = value; }
        }
        public ulong Size
        {
            get { return mSize; }
            set { mSize = value; }
        }
        public BackedUpFileSizeAndCount(long c, ulong s)
        {
            Count = c;
            Size = s;
        }

        /// <summary>
        /// Replaces both values rather than adding to them: after (3, 512), a call with (5, 1024)
        /// leaves 5 and 1024.
        /// </summary>
        public void UpdateBackedUpFileSizeAndCount(long c, ulong s)
        {
            Count = c;
            Size = s;
        }

        public BackedUpFileSizeAndCount()
        {
            Count = 0;
            Size = 0;
        }
    }
    /// <summary>
    /// store the file size and count for existing pending files within a backup destination
    /// </summary>
    public class PendingFileSizeAndCount
    {
        private long mCount;
        private ulong mSize;
        public long Count
        {
            get { return mCount; }
            set { mCount = value; }
        }
        public ulong Size
        {
            get { return mSize; }
            set { mSize = value; }
        }
        public PendingFileSizeAndCount(long c, ulong s)
        {
            Count = c;
            Size = s;
        }

        public void UpdatePendingFileSizeAndCount(long c, ulong s)
        {
            Count = c;
            Size = s;
        }

        public PendingFileSizeAndCount()
        {
            Count = 0;
            Size = 0;
        }
    }

    /// <summary>
    /// create an information component that holds already backed up and pending backup file information
    /// </summary>

    public class BackupInfoFileSizeAndCount
    {
        /// <summary>
        /// Each container gets its own zeroed records, so BackedUpInfo and PendingInfo are not null
        /// unless null is set or passed to the constructor.
        /// </summary>
        private BackedUpFileSizeAndCount backedUpInfo = new BackedUpFileSizeAndCount();
        private PendingFileSizeAndCount pendingInfo = new PendingFileSizeAndCount();

        public BackedUpFileSizeAndCount BackedUpInfo
        {
            get {return backedUpInfo;}
            set { backedUpInfo = value; }
        }

        public PendingFileSizeAndCount PendingInfo
        {
            get { return pendingInfo; }
            set { pendingInfo = value; }
        }

        public BackupInfoFileSizeAndCount()
        {
            
        }
        /// <summary>
        /// Stores the given references as they are, so later changes made through those objects
        /// also show through this container.
        /// </summary>
        public BackupInfoFileSizeAndCount(BackedUpFileSizeAndCount backedUp, PendingFileSizeAndCount pending)
        {
            backedUpInfo = backedUp;
            pendingInfo = pending;
        }
    }







}
