using System;
using System.IO;
using System.Security.Cryptography;

namespace Tanagra.Utility
{
    /// <summary>
    /// Temporary files and file encryption for uploads.
    /// </summary>
    public static class FileUtilities
    {
        private const int ITERATIONS = 10000;

        /// <summary>
        /// A new empty file in the temp folder, for the caller to fill and release.
        /// </summary>
        public static string GetTempFile()
        {
            return Path.GetTempFileName();
        }

        /// <summary>
        /// Deletes a temp file; a failure is logged.
        /// </summary>
        public static void ReleaseTempFile(string path)
        {
            try
            {
                if (!String.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### FileUtilities::ReleaseTempFile() - " + path + " - " + ex.Message);
            }
        }

        /// <summary>
        /// Encrypts a file with AES-256-CBC. Output: 16-byte salt, 16-byte IV, then the cipher text;
        /// the key is PBKDF2 (SHA-1, 10000 rounds) of the password with the salt.
        /// </summary>
        public static void Encrypt(string inFile, string outFile, string password)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, ITERATIONS))
            using (Aes aes = Aes.Create())
            {
                aes.Key = kdf.GetBytes(32);
                aes.GenerateIV();
                using (FileStream input = File.OpenRead(inFile))
                using (FileStream output = File.Create(outFile))
                {
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        input.CopyTo(crypto);
                    }
                }
            }
        }
    }
}
