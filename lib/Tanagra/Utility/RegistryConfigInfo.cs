/*
 * Reads and writes per-user registry values under one key path, built once from the Branding
 * company and product names, through a lazily created shared instance. GetValue opens the key
 * read-only on each call and falls back to the caller's default when the key or value is missing
 * or reading fails, logging the error. SetValue creates the key if needed and lets its failures
 * reach the caller.
 */
using System;
using Microsoft.Win32;

namespace Tanagra.Utility
{
    /// <summary>
    /// Values the program keeps in the registry under CurrentUser\Software\&lt;company&gt;\&lt;product&gt;
    /// (Mono keeps the registry in files under the user's home).
    /// </summary>
    public class RegistryConfigInfo
    {
        #region Members

        private static readonly object mLock = new object();
        private static RegistryConfigInfo mInstance = null;
        private readonly string mKeyPath;

        #endregion

        #region Instance

        private RegistryConfigInfo()
        {
            Branding b = Branding.Instance;
            mKeyPath = @"Software\" + b.GetName(Branding.NameType.Company) + @"\" + b.GetName(Branding.NameType.ProductName);
        }

        public static RegistryConfigInfo Instance
        {
            get
            {
                lock (mLock)
                {
                    // Created on first use inside the lock, so concurrent first calls still share
                    // one instance.
                    if (mInstance == null)
                    {
                        mInstance = new RegistryConfigInfo();
                    }
                    return mInstance;
                }
            }
        }

        #endregion

        #region Values

        /// <summary>
        /// The value, or the default when it is missing or the registry cannot be read.
        /// </summary>
        public object GetValue(string name, object defaultValue)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(mKeyPath))
                {
                    // OpenSubKey gives null while the key does not exist yet, which yields the
                    // default.
                    return key == null ? defaultValue : key.GetValue(name, defaultValue);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### RegistryConfigInfo::GetValue() - " + name + " - " + ex.Message);
                return defaultValue;
            }
        }

        public void SetValue(string name, object value)
        {
            // CreateSubKey opens the key writable, creating it on the first write.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(mKeyPath))
            {
                key.SetValue(name, value);
            }
        }

        #endregion
    }
}
