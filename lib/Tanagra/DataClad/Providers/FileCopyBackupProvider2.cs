using System;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;

namespace Tanagra.FileCopy
{
    /// <summary>
    /// Backs up to a folder of a drive or share (the registered providers Tanagra.RemovableStorage,
    /// Tanagra.FileCopy and Tanagra.HardDisk): the plan's "dest" holds an FSFileStore2. When the
    /// plan is secure, each file is encrypted to a temp file with the plan's password first.
    /// </summary>
    public class FileCopyBackupProvider2 : BackupProviderBase
    {
        protected override IFileStore2 CreateFileStore()
        {
            return new FSFileStore2(Convert.ToString(mConfig["dest"]), mJobName, mInstanceID);
        }

        /// <summary>
        /// Whether the store lacks the file as it is now.
        /// </summary>
        public override bool NeedsBackup(string file)
        {
            return !((FSFileStore2)mStore).IsCurrent(file);
        }

        protected override bool BackupAFile(string fileToBackup, ref StoreFileInstance inst, bool useShadowCopyService,
            bool fileExistsAtDest)
        {
            if (mSecure)
            {
                string key = mStore.GetEncryptionKey();
                if (key.Length == 0)
                {
                    throw new ConfigurationException("No encryption key!");
                }
                string outFileName = FileUtilities.GetTempFile();
                try
                {
                    FileUtilities.Encrypt(fileToBackup, outFileName, key);
                    mStore.PutInstance(inst, outFileName, true, !fileExistsAtDest, fileExistsAtDest);
                }
                finally
                {
                    FileUtilities.ReleaseTempFile(outFileName);
                }
            }
            else
            {
                mStore.PutInstance(inst, fileToBackup, false, !fileExistsAtDest, fileExistsAtDest);
            }
            PutTimeStampFile();
            return true;
        }
    }
}
