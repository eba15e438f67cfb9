using System.IO;

namespace Tanagra.Utility
{
    /// <summary>
    /// Where a backup plan keeps its files.
    /// </summary>
    public static class SyncUtilities
    {
        /// <summary>
        /// The folder of the plan's snapshot database &lt;id&gt;-snapshot.db3: the plan's folder
        /// &lt;data&gt;\instances\&lt;id&gt;, beside its error log.
        /// </summary>
        public static string GetSnapshotDBPath(string instanceId)
        {
            return Path.Combine(ConfigManager.Instance.InstanceDir, instanceId);
        }
    }
}
