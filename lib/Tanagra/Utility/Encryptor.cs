using System;
using System.Security.Cryptography;
using System.Text;

namespace Tanagra.Utility
{
    /// <summary>
    /// Hashes of secrets, so the secret itself is not stored or sent.
    /// </summary>
    public static class Encryptor
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text, as 64 lower-case hex digits.
        /// </summary>
        public static string HashFromString(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
