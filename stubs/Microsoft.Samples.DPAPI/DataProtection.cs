// Stand-in for Microsoft.Samples.DPAPI (a sample wrapper of CryptProtectData): DataProtection over System.Security.Cryptography.ProtectedData.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Samples.DPAPI
{
    /// <summary>Protects strings for this user or this machine; the protected form is Base64 text.</summary>
    public static class DataProtection
    {
        #region Constants

        /// <summary>CRYPTPROTECT_LOCAL_MACHINE: any user of this machine may unprotect the data.</summary>
        private const int LocalMachine = 4;

        #endregion

        #region Methods

        /// <summary>
        /// Protects the text and returns it as Base64. The description is the data description of
        /// CryptProtectData, which the managed API does not keep (it is no key: unprotecting needs none).
        /// Flag 4 (local machine) picks the machine scope, else the current user's.
        /// </summary>
        public static string ProtectData(string data, string description, int flags)
        {
            DataProtectionScope scope = (flags & LocalMachine) != 0 ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(data), null, scope));
        }

        /// <summary>Unprotects Base64 text made by ProtectData, in the user's scope or else the machine's.</summary>
        public static string UnprotectData(string data)
        {
            byte[] bytes = Convert.FromBase64String(data);
            byte[] plain;
            try
            {
                plain = ProtectedData.Unprotect(bytes, null, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException)
            {
                plain = ProtectedData.Unprotect(bytes, null, DataProtectionScope.LocalMachine);
            }
            return Encoding.UTF8.GetString(plain);
        }

        #endregion
    }
}
