using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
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
        /// The file in a secure plan's folder that notes its password (Encryptor's hash of it), so
        /// that a plan found on a drive is known as secure and the password typed for it can be checked.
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
            return File.Exists(note) && File.ReadAllText(note) == Encryptor.HashFromString(password);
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

        public string[] EnumerateFileExtension(string extension)
        {
            return FilesWithExtension(this, extension);
        }

        /// <summary>
        /// The source paths of the files a store keeps whose extension is ext ("doc", ".doc" or "*.doc").
        /// </summary>
        internal static string[] FilesWithExtension(IFileStore2 store, string extension)
        {
            string ext = "." + extension.TrimStart('*', '.');
            System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
            foreach (string folder in store.EnumerateFolders(null))
            {
                AddFiles(store, folder, ext, files);
            }
            return files.ToArray();
        }

        private static void AddFiles(IFileStore2 store, string folder, string ext, System.Collections.Generic.List<string> files)
        {
            foreach (string file in store.EnumerateFiles(folder))
            {
                if (string.Equals(Path.GetExtension(file), ext, StringComparison.OrdinalIgnoreCase))
                {
                    files.Add(Path.Combine(folder, file));
                }
            }
            foreach (string sub in store.EnumerateFolders(folder))
            {
                AddFiles(store, Path.Combine(folder, sub), ext, files);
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
            // The new version is copied whole before the kept ones move up: a copy that fails (the
            // destination is full) leaves them as they were.
            string part = stored + ".part";
            try
            {
                File.Copy(path, part, true);
            }
            catch
            {
                File.Delete(part);
                throw;
            }
            for (int n = revisions - 1; n >= 1; n--)
            {
                string older = n == 1 ? stored : stored + "." + (n - 1);
                if (File.Exists(older))
                {
                    File.Delete(stored + "." + n);
                    File.Move(older, stored + "." + n);
                }
            }
            File.Delete(stored);
            File.Move(part, stored);
            File.SetLastWriteTimeUtc(stored, File.GetLastWriteTimeUtc(inst.Name));
            if (encrypted && !File.Exists(Path.Combine(mDestPath, PasswordFile)))
            {
                File.WriteAllText(Path.Combine(mDestPath, PasswordFile), Encryptor.HashFromString(GetEncryptionKey()));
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
    /// The online store of a plan, reached over HTTP at the setting OnlineBackup/StoreUrl
    /// (OnlineBackup.xml). The signed-in account's objects are kept under account/, a plan's under
    /// account/plan/: its PlanInfo (owner token, whether it is encrypted, the hash of its password),
    /// its rules (ProcessingRules.xml) and each kept version of a source file under the source path
    /// without its root, ";" and the source's write time in UTC ticks (home/u/a.txt;638712345678901234).
    /// Of each file the newest revisions versions are kept.
    /// </summary>
    public class S3HttpFileStore : IFileStore2, IDisposable
    {
        private const string PLAN_INFO = "PlanInfo";
        private const string META_DATA = "ProcessingRules.xml";

        private string mJob;
        private string mInstanceId;
        private bool mSecure;
        private int mRevisions;
        private string mOwnerToken = string.Empty;
        private string mPassword;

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

        #region Plan

        public void InitJob(string passwordHash, string password, string subscriptionId, bool create)
        {
            mOwnerToken = passwordHash;
            mPassword = password;
        }

        /// <summary>
        /// Saves the plan's PlanInfo in the store, which makes the plan there on first use.
        /// </summary>
        public void Initialize(bool includeGeminiCheck)
        {
            string info = mOwnerToken + "\n" + mSecure + "\n" + Encryptor.HashFromString(mPassword ?? string.Empty);
            Send("PUT", mJob + "/" + PLAN_INFO, new MemoryStream(Encoding.UTF8.GetBytes(info)));
        }

        /// <summary>
        /// Saves the plan's rules in the store (GetMetaData reads them).
        /// </summary>
        public void PutMetaData(ProcessingRules rules)
        {
            MemoryStream data = new MemoryStream();
            rules.WriteXml(data);
            data.Position = 0;
            Send("PUT", mJob + "/" + META_DATA, data);
        }

        public void SetPlanName(string planName)
        {
            mJob = planName;
        }

        /// <summary>
        /// Whether the password is the one the plan was saved with; false for no such plan.
        /// </summary>
        public bool IsPasswordValid(string password)
        {
            string[] info = PlanInfo(mJob);
            return info != null && info[2] == Encryptor.HashFromString(password ?? string.Empty);
        }

        /// <summary>
        /// True for a name that no plan of the account has yet.
        /// </summary>
        public bool IsValidJobName(string name)
        {
            return PlanInfo(name) == null;
        }

        public JobInfo[] EnumStoreJobs()
        {
            List<JobInfo> jobs = new List<JobInfo>();
            foreach (string plan in Names(List(string.Empty), true))
            {
                string[] info = PlanInfo(plan);
                if (info != null)
                {
                    jobs.Add(new JobInfo(plan, Convert.ToBoolean(info[1]), info[0]));
                }
            }
            return jobs.ToArray();
        }

        /// <summary>
        /// The plan's rules as the plan saved them, null for none.
        /// </summary>
        public Stream GetMetaData(string planName)
        {
            byte[] data = Get(planName + "/" + META_DATA);
            return data == null ? null : new MemoryStream(data);
        }

        /// <summary>
        /// Removes the plan with all its objects from the store.
        /// </summary>
        public void RemoveBackupDestination(string jobName)
        {
            Send("DELETE", jobName + "/", null);
        }

        /// <summary>
        /// The owner token, "True"/"False" (encrypted) and the password's hash of a plan; null for
        /// no such plan.
        /// </summary>
        private string[] PlanInfo(string plan)
        {
            byte[] data = Get(plan + "/" + PLAN_INFO);
            return data == null ? null : Encoding.UTF8.GetString(data).Split('\n');
        }

        #endregion

        #region Account

        /// <summary>
        /// Saves the address of the account's objects in the store as the BackupOverviewUrl (the
        /// page View Info Online opens) when the store answers; false when it does not.
        /// </summary>
        public bool LoadGartelixUrls()
        {
            if (!Ping())
            {
                return false;
            }
            ConfigManager.Instance.BackupOverviewUrl = Url(string.Empty);
            return true;
        }

        public ulong GetAvailableSpace()
        {
            return Space()[1];
        }

        public ulong GetUsedSpace()
        {
            return Space()[0];
        }

        private ulong[] Space()
        {
            return Array.ConvertAll(Encoding.UTF8.GetString(Get("?space")).Split(' '), s => Convert.ToUInt64(s));
        }

        #endregion

        #region Files

        /// <summary>
        /// The plan's password: the one given to InitJob, else the plan's
        /// ProviderSettings/encryption_password (kept protected); "" without one.
        /// </summary>
        public string GetEncryptionKey()
        {
            if (!string.IsNullOrEmpty(mPassword))
            {
                return mPassword;
            }
            string password = InstanceManager.Instance.GetSettingStr(mInstanceId, "ProviderSettings", "encryption_password", string.Empty);
            return password.Length == 0 ? password : DataProtection.UnprotectData(password);
        }

        public bool Ping()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadString(StoreUrl) == "ok";
                }
            }
            catch (Exception e)
            {
                DBG.WARNING("S3HttpFileStore::Ping() - " + StoreUrl + " - " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// True when the store holds the file as it is now: its newest version has the file's write
        /// time, to the millisecond (a restored file gets its time to the microsecond).
        /// </summary>
        public bool IsCurrent(string file)
        {
            List<long[]> versions = Versions(file);
            return versions.Count > 0 && Math.Abs(versions[0][0] - File.GetLastWriteTimeUtc(file).Ticks) < TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Stores path (the file, or its encrypted copy) as the newest version of inst.Name and
        /// drops the oldest versions beyond the plan's revisions.
        /// </summary>
        public void PutInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            using (Stream body = File.OpenRead(path))
            {
                Send("PUT", Key(inst.Name) + ";" + File.GetLastWriteTimeUtc(inst.Name).Ticks, body);
            }
            List<long[]> versions = Versions(inst.Name);
            for (int n = Math.Max(1, mRevisions); n < versions.Count; n++)
            {
                Send("DELETE", Key(inst.Name) + ";" + versions[n][0], null);
            }
        }

        public void PutOutlookInstance(StoreFileInstance inst, string path, bool encrypted, bool isNew, bool existsAtDest)
        {
            PutInstance(inst, path, encrypted, isNew, existsAtDest);
        }

        #endregion

        #region Restore

        /// <summary>
        /// The source folders kept in folder (its names); for null or "" the roots ("/" on this
        /// host, else the drives "C:").
        /// </summary>
        public string[] EnumerateFolders(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                string[] drives = Names(List(mJob), true);
                return Path.DirectorySeparatorChar != '/' ? Array.ConvertAll(drives, d => d + ":")
                    : drives.Length == 0 ? drives : new[] { "/" };
            }
            return Names(List(Key(folder)), true);
        }

        /// <summary>
        /// The names of the source files kept in folder; none above the roots (null or "").
        /// </summary>
        public string[] EnumerateFiles(string folder)
        {
            List<string> files = new List<string>();
            if (string.IsNullOrEmpty(folder))
            {
                return files.ToArray();
            }
            foreach (string name in Names(List(Key(folder)), false))
            {
                int version = name.LastIndexOf(';');
                if (version > 0 && !files.Contains(name.Substring(0, version)))
                {
                    files.Add(name.Substring(0, version));
                }
            }
            return files.ToArray();
        }

        /// <summary>
        /// The kept versions of a source file, newest first (InstanceID 0, 1 ...); each is Deleted
        /// once the source file is gone.
        /// </summary>
        public FileInstance[] EnumerateInstances(string path)
        {
            bool deleted = !File.Exists(path);
            List<FileInstance> instances = new List<FileInstance>();
            foreach (long[] version in Versions(path))
            {
                instances.Add(new FileInstance(instances.Count, path, deleted, version[1], new DateTime(version[0], DateTimeKind.Utc)));
            }
            return instances.ToArray();
        }

        public string[] EnumerateFileExtension(string extension)
        {
            return FSFileStore2.FilesWithExtension(this, extension);
        }

        /// <summary>
        /// Writes a kept version of its source file to toPath, decrypted with password when the
        /// plan is secure, with the write time it had.
        /// </summary>
        public void GetInstance(FileInstance instance, string toPath, string password)
        {
            byte[] data = Get(Key(instance.Name) + ";" + Versions(instance.Name)[(int)instance.InstanceID][0]);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(toPath)));
            // Into a temp file first, so that a wrong password leaves toPath as it was.
            string temp = FileUtilities.GetTempFile();
            string plain = mSecure ? FileUtilities.GetTempFile() : temp;
            try
            {
                File.WriteAllBytes(temp, data);
                if (mSecure)
                {
                    FileUtilities.Decrypt(temp, plain, password);
                }
                File.Copy(plain, toPath, true);
            }
            finally
            {
                FileUtilities.ReleaseTempFile(temp);
                FileUtilities.ReleaseTempFile(plain);
            }
            File.SetLastWriteTimeUtc(toPath, instance.LastWriteTimeUtc);
        }

        /// <summary>
        /// Deletes a kept version of a source file.
        /// </summary>
        public void RemoveInstance(FileInstance instance)
        {
            Send("DELETE", Key(instance.Name) + ";" + Versions(instance.Name)[(int)instance.InstanceID][0], null);
        }

        /// <summary>
        /// The write times (UTC ticks) and sizes of the kept versions of a source file, newest first.
        /// </summary>
        private List<long[]> Versions(string file)
        {
            string prefix = Path.GetFileName(file) + ";";
            List<long[]> versions = new List<long[]>();
            long ticks;
            foreach (string line in List(Key(Path.GetDirectoryName(Path.GetFullPath(file)))))
            {
                string[] entry = line.Split('\t');
                if (entry.Length == 2 && entry[0].StartsWith(prefix) && long.TryParse(entry[0].Substring(prefix.Length), out ticks))
                {
                    versions.Add(new long[] { ticks, Convert.ToInt64(entry[1]) });
                }
            }
            versions.Sort((a, b) => b[0].CompareTo(a[0]));
            return versions;
        }

        #endregion

        #region Requests

        /// <summary>
        /// The plan's key of a source path: the plan, then the path without its root.
        /// </summary>
        private string Key(string path)
        {
            string relative = Path.GetFullPath(path).Replace(":", string.Empty).Replace('\\', '/').Trim('/');
            return relative.Length == 0 ? mJob : mJob + "/" + relative;
        }

        private static string StoreUrl
        {
            get { return ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.OnlineBackupSettingsFile, "OnlineBackup", "StoreUrl", string.Empty); }
        }

        /// <summary>
        /// The address of a key of the signed-in account; each part of the key escaped.
        /// </summary>
        private static string Url(string key)
        {
            string user = ConfigManager.Instance.UserName;
            if (string.IsNullOrEmpty(user))
            {
                throw new ConfigurationException("Not signed in to the online store");
            }
            string[] parts = key.Split('/');
            for (int i = 0; i < parts.Length && !parts[i].StartsWith("?"); i++)
            {
                parts[i] = Uri.EscapeDataString(parts[i]);
            }
            return StoreUrl + Uri.EscapeDataString(user) + "/" + string.Join("/", parts);
        }

        /// <summary>
        /// The object of a key; null when the store has none.
        /// </summary>
        private static byte[] Get(string key)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadData(Url(key));
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
                throw;
            }
        }

        /// <summary>
        /// The entries of a folder of the store ("name/" for a folder, "name TAB size" for an
        /// object); none when it is not there.
        /// </summary>
        private static string[] List(string folder)
        {
            byte[] data = Get(folder.Length == 0 ? folder : folder + "/");
            return data == null ? new string[0] : Encoding.UTF8.GetString(data).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The names of the folders (or else of the objects) among entries.
        /// </summary>
        private static string[] Names(string[] entries, bool folders)
        {
            List<string> names = new List<string>();
            foreach (string entry in entries)
            {
                if (entry.EndsWith("/") == folders)
                {
                    names.Add(folders ? entry.TrimEnd('/') : entry.Split('\t')[0]);
                }
            }
            return names.ToArray();
        }

        /// <summary>
        /// Sends a PUT of body, or a DELETE (body null), for a key.
        /// </summary>
        private static void Send(string method, string key, Stream body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url(key));
            request.Method = method;
            if (body != null)
            {
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    body.CopyTo(stream);
                }
            }
            request.GetResponse().Close();
        }

        #endregion

        public void Dispose()
        {
        }
    }
}
