using System;

namespace Tanagra.DataClad.Utility
{
    /// <summary>
    /// Who a provider is: its registered id and name.
    /// </summary>
    [Serializable]
    public class ProviderInfo
    {
        private Guid mId;
        private string mName;

        public ProviderInfo(Guid id, string name)
        {
            mId = id;
            mName = name;
        }

        public Guid Id
        {
            get { return mId; }
        }

        public string Name
        {
            get { return mName; }
        }
    }
}
