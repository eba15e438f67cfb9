using System;
using System.IO;
using Microsoft.Samples.DPAPI;
using Tanagra.DataClad.DataAccess;
using Tanagra.Utility;

namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// The store of a plan on a drive or share: its folder destPath (the plan's "dest") mirrors the
    /// source paths (/home/u/a.txt is kept as destPath/home/u/a.txt, C:\a.txt as destPath/C/a.txt).
    /// The newest version of a file has the file's name and its source's write time; older versions
    /// are name.1 (the newer) to name.(n-1), n = the plan's ProviderSettings/revisions.
    /// </summary>
    public class FSFileStore2 : IFileStore2
    {
        private string mDestPath;
        private string mBackupName;
        private string mInstanceId;

        public FSFileStore2(string destPath, string backupName, string instanceId)
        {
            mDestPath = destPath.Replace('\\', Path.DirectorySeparatorChar);
            mBackupName = backupName;
            mInstanceId = instanceId;
        }

        #region Restore

        /// <summary>
        /// The file in a secure plan's folder that notes its password (a salted hash), so that a
        /// plan found on a drive is known as secure and the password typed for it can be checked.
        /// </summary>
        public const string PasswordFile = "PasswordHash";

        /// <summary>
        /// Where a stored version lies (InstanceID 0 the newest, n its name.n) and whether it is
        /// encrypted (the plan's ProviderSettings/secure; for a plan this computer lacks, its
        /// PasswordFile).
        /// </summary>
        public StoreFileInstance GetInstanceInfo(FileInstance instance)
        {
            string stored = GetStorePath(instance.Name);
            return new StoreFileInstance(instance.Name, instance.InstanceID == 0 ? stored : stored + "." + instance.InstanceID,
                Convert.ToBoolean(InstanceManager.Instance.GetSettingStr(mInstanceId, "ProviderSettings", "secure",
                File.Exists(Path.Combine(mDestPath, PasswordFile)).ToString())));
        }

        /// <summary>
        /// Whether password is the one the plan's files were encrypted with, as its PasswordFile notes.
        /// </summary>
        public bool IsPasswordValid(string password)
        {
            string note = Path.Combine(mDestPath, PasswordFile);
            if (!File.Exists(note))
            {
                return false;
            }
            string text = File.ReadAllText(note);
            return text == PasswordNote(password, Convert.FromBase64String(text.Split(' ')[0]));
        }

        private static string PasswordNote(string password, byte[] salt)
        {
            using (System.Security.Cryptography.Rfc2898DeriveBytes kdf = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, 10000))
            {
                return Convert.ToBase64String(salt) + " " + Convert.ToBase64String(kdf.GetBytes(32));
            }
        }

        /// <summary>
        /// The source folders kept in folder (its names); for null or "" the roots ("/" on this
        /// host, else the drives "C:").
        /// </summary>
        public string[] EnumerateFolders(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                string[] drives = Names(Directory.GetDirectories(mDestPath));
                return Path.DirectorySeparatorChar != '/' ? Array.ConvertAll(drives, d => d + ":")
                    : drives.Length == 0 ? drives : new[] { "/" };
            }
            string dir = GetStorePath(folder);
            return Directory.Exists(dir) ? Names(Directory.GetDirectories(dir)) : new string[0];
        }

        /// <summary>
        /// The names of the source files kept in folder, without their older versions (name.n)
        /// and, at the store's root, without the plan's own files (its ProcessingRules.xml); none
        /// above the roots (null or "").
        /// </summary>
        public string[] EnumerateFiles(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return new string[0];
            }
            string dir = GetStorePath(folder);
            if (!Directory.Exists(dir) || dir.TrimEnd(Path.DirectorySeparatorChar) == mDestPath.TrimEnd(Path.DirectorySeparatorChar))
            {
                return new string[0];
            }
            return Array.FindAll(Names(Directory.GetFiles(dir)), name => !IsOlderVersion(Path.Combine(dir, name)));
        }

        /// <summary>
        /// The kept versions of a source file, newest first (InstanceID 0, then 1 for name.1 ...);
        /// each is Deleted once the source file is gone.
        /// </summary>
        public FileInstance[] EnumerateInstances(string path)
        {
            string stored = GetStorePath(path);
            bool deleted = !File.Exists(path);
            System.Collections.Generic.List<FileInstance> instances = new System.Collections.Generic.List<FileInstance>();
            for (string version = stored; File.Exists(version); version = stored + "." + instances.Count)
            {
                FileInfo info = new FileInfo(version);
                instances.Add(new FileInstance(instances.Count, path, deleted, info.Length, info.LastWriteTimeUtc));
            }
            return instances.ToArray();
        }

        /// <summary>
        /// The source paths of the kept files whose extension is ext ("doc", ".doc" or "*.doc").
        /// </summary>
        public string[] EnumerateFileExtension(string extension)
        {
            string ext = "." + extension.TrimStart('*', '.');
            System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
            foreach (string folder in EnumerateFolders(null))
            {
                AddFiles(folder, ext, files);
            }
            return files.ToArray();
        }

        private void AddFiles(string folder, string ext, System.Collections.Generic.List<string> files)
        {
            foreach (string file in EnumerateFiles(folder))
            {
                if (string.Equals(Path.GetExtension(file), ext, StringComparison.OrdinalIgnoreCase))
                {
                    files.Add(Path.Combine(folder, file));
                }
            }
            foreach (string sub in EnumerateFolders(folder))
            {
                AddFiles(Path.Combine(folder, sub), ext, files);
            }
        }

        /// <summary>
        /// Writes a kept version of its source file to toPath, decrypted with password when it is
        /// encrypted, with the write time it had.
        /// </summary>
        public void GetInstance(FileInstance instance, string toPath, string password)
        {
            StoreFileInstance inst = GetInstanceInfo(instance);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(toPath)));
            if (inst.Encrypted)
            {
                // Into a temp file first, so that a wrong password leaves toPath as it was.
                string temp = FileUtilities.GetTempFile();
                try
                {
                    FileUtilities.Decrypt(inst.StoreLocation, temp, password);
                    File.Copy(temp, toPath, true);
                }
                finally
                {
                    FileUtilities.ReleaseTempFile(temp);
                }
            }
            else
            {
                File.Copy(inst.StoreLocation, toPath, true);
            }
            File.SetLastWriteTimeUtc(toPath, instance.LastWriteTimeUtc);
        }

        /// <summary>
        /// True for name.n when name is kept too: an older version, not a source file.
        /// </summary>
        private static bool IsOlderVersion(string file)
        {
            string ext = Path.GetExtension(file).TrimStart('.');
            int n;
            return int.TryParse(ext, out n) && n > 0 && ext == n.ToString() && File.Exists(file.Substring(0, file.Length - ext.Length - 1));
        }

        private static string[] Names(string[] paths)
        {
            return Array.ConvertAll(paths, p => Path.GetFileName(p));
        }

        #endregion

        /// <summary>
        /// The plan's password (ProviderSettings/encryption_password, kept protected), "" without one.
        /// </summary>
        public string GetEncryptionKey()
        {
            string password = InstanceManager.Instance.GetSettingStr(mInstanceId, "ProviderSettings", "encryption_password", string.Empty);
            return password.Length == 0 ? password : DataProtection.UnprotectData(password);
        }

        public bool Ping()
        {
            return Directory.Exists(mDestPath);
        }

        /// <summary>
        /// Where the newest version of a source file is kept.
        /// </summary>
        public string GetStorePath(string file)
        {
            string path = Path.GetFullPath(file).Replace(":", string.Empty).TrimStart('\\', '/');
            return Path.Combine(mDestPath, path.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// True when the store holds the file as it is now: the same write time, to the 2 seconds a
        /// FAT drive keeps.
        /// </summary>
        public bool IsCurrent(string file)
        {
            string stored = GetStorePath(file);
            return File.Exists(stored) && Math.Abs((File.GetLastWriteTimeUtc(stored) - File.GetLastWriteTimeUtc(file)).TotalSeconds) < 2;
        }

        /// <summary>
        /// Stores path (the file, or its encrypted copy) as the newest version of inst.Name; the
        /// versions before it move up by one and the oldest beyond the plan's revisions is dropped.
        /// </summary>
        public void PutInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            string stored = GetStorePath(inst.Name);
            int revisions = Math.Max(1, Convert.ToInt32(InstanceManager.Instance.GetSettingStr(mInstanceId, "ProviderSettings", "revisions", "1")));
            Directory.CreateDirectory(Path.GetDirectoryName(stored));
            for (int n = revisions - 1; n >= 1; n--)
            {
                string older = n == 1 ? stored : stored + "." + (n - 1);
                if (File.Exists(older))
                {
                    File.Delete(stored + "." + n);
                    File.Move(older, stored + "." + n);
                }
            }
            File.Copy(path, stored, true);
            File.SetLastWriteTimeUtc(stored, File.GetLastWriteTimeUtc(inst.Name));
            if (encrypted && !File.Exists(Path.Combine(mDestPath, PasswordFile)))
            {
                File.WriteAllText(Path.Combine(mDestPath, PasswordFile), PasswordNote(GetEncryptionKey(), Guid.NewGuid().ToByteArray()));
            }
        }

        /// <summary>
        /// Stores a file in use (read from its source or its shadow copy path) as PutInstance does.
        /// </summary>
        public void PutOutlookInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            PutInstance(inst, path, encrypted, isNew, existsAtDest);
        }

        /// <summary>
        /// Deletes a kept version; the older ones move up by one (name.(n+1) becomes name.n).
        /// </summary>
        public void RemoveInstance(FileInstance instance)
        {
            string stored = GetStorePath(instance.Name);
            File.Delete(GetInstanceInfo(instance).StoreLocation);
            for (long n = instance.InstanceID + 1; File.Exists(stored + "." + n); n++)
            {
                File.Move(stored + "." + n, n == 1 ? stored : stored + "." + (n - 1));
            }
        }
    }

    /// <summary>
    /// The online store of a plan, reached over HTTP.
    /// </summary>
    public class S3HttpFileStore : IFileStore2, IDisposable
    {
        private string mJob;
        private string mInstanceId;
        private bool mSecure;
        private int mRevisions;

        public S3HttpFileStore()
        {
        }

        public S3HttpFileStore(string job, string instanceId, bool secure, int revisions)
        {
            mJob = job;
            mInstanceId = instanceId;
            mSecure = secure;
            mRevisions = revisions;
        }

        public void InitJob(string passwordHash, string password, string subscriptionId, bool create)
        {
            throw new NotImplementedException("S3HttpFileStore.InitJob");
        }

        public void Initialize(bool includeGeminiCheck)
        {
            throw new NotImplementedException("S3HttpFileStore.Initialize");
        }

        public void SetPlanName(string planName)
        {
            throw new NotImplementedException("S3HttpFileStore.SetPlanName");
        }

        public bool IsPasswordValid(string password)
        {
            throw new NotImplementedException("S3HttpFileStore.IsPasswordValid");
        }

        public bool IsValidJobName(string name)
        {
            throw new NotImplementedException("S3HttpFileStore.IsValidJobName");
        }

        public JobInfo[] EnumStoreJobs()
        {
            throw new NotImplementedException("S3HttpFileStore.EnumStoreJobs");
        }

        public Stream GetMetaData(string planName)
        {
            throw new NotImplementedException("S3HttpFileStore.GetMetaData");
        }

        public void RemoveBackupDestination(string jobName)
        {
            throw new NotImplementedException("S3HttpFileStore.RemoveBackupDestination");
        }

        public bool LoadGartelixUrls()
        {
            throw new NotImplementedException("S3HttpFileStore.LoadGartelixUrls");
        }

        public ulong GetAvailableSpace()
        {
            throw new NotImplementedException("S3HttpFileStore.GetAvailableSpace");
        }

        public ulong GetUsedSpace()
        {
            throw new NotImplementedException("S3HttpFileStore.GetUsedSpace");
        }

        public string GetEncryptionKey()
        {
            throw new NotImplementedException("S3HttpFileStore.GetEncryptionKey");
        }

        public bool Ping()
        {
            throw new NotImplementedException("S3HttpFileStore.Ping");
        }

        public void PutInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            throw new NotImplementedException("S3HttpFileStore.PutInstance");
        }

        public void PutOutlookInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            throw new NotImplementedException("S3HttpFileStore.PutOutlookInstance");
        }

        public void Dispose()
        {
        }
    }
}
