using System.Windows.Forms;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;
using System.IO;


namespace Gartelix.Client.UI.Restore
{
    /// <summary>
    /// A simple type to store all the elements of the Provider combobox
    /// </summary>
    public class ProviderComboBoxItem
    {
        private string mId;
        private string mName;
        private IBackupProvider mProvider;

        public ProviderComboBoxItem(string id, string name, IBackupProvider provider)
        {
            mId = id;
            mName = name;
            mProvider = provider;
        }

        /// <summary>
        /// Builds the manifest path as InstanceDir\&lt;id&gt;\manifest.db3, the id in lower case as the
        /// engine names the plan's folder. For example, instance dir "C:\Inst" and id "P1" give
        /// "C:\Inst\p1\manifest.db3".
        /// </summary>
        public string GetManifestPath()
        {
            string instanceDir = ConfigManager.Instance.InstanceDir;

            string instanceManifestPath = Path.Combine(Path.Combine(instanceDir, mId.ToLower()), "manifest.db3");

            return (string)instanceManifestPath;
        }

        public string Name
        {
            get { return mName; }
        }

        public string Id
        {
            get { return mId; }
        }

        public IBackupProvider Provider
        {
            get { return mProvider; }
        }

        public override string ToString()
        {
            return mName;
        }

        public override bool Equals(object obj)
        {
            // Two items are equal only when id, name and provider all match, so this agrees with
            // GetHashCode.
            return obj is ProviderComboBoxItem && this == (ProviderComboBoxItem)obj;
        }

        public override int GetHashCode()
        {
            // Id, name and provider must all be non-null, because each one is dereferenced here.
            return mId.GetHashCode() ^ mName.GetHashCode() ^ mProvider.GetHashCode();
        }

        public static bool operator ==(ProviderComboBoxItem x, ProviderComboBoxItem y)
        {
            // Both operands are dereferenced, so neither may be null. Providers are compared by
            // reference.
            return x.mId == y.mId && x.mName == y.mName && x.mProvider == y.mProvider;
        }

        public static bool operator !=(ProviderComboBoxItem x, ProviderComboBoxItem y)
        {
            return !(x == y);
        }
    }
}
