using System;
using System.IO;
using System.Security.Cryptography;

namespace Tanagra.Utility
{
    /// <summary>
    /// Temporary files, and file encryption for uploads and backups with its decryption.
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

        /// <summary>
        /// Undoes Encrypt: reads the salt and IV, derives the key from the password the same way
        /// and writes the plain text; a wrong password throws.
        /// </summary>
        public static void Decrypt(string inFile, string outFile, string password)
        {
            using (FileStream input = File.OpenRead(inFile))
            {
                byte[] salt = new byte[16];
                byte[] iv = new byte[16];
                if (input.Read(salt, 0, 16) != 16 || input.Read(iv, 0, 16) != 16)
                {
                    throw new CryptographicException("Not an encrypted file: " + inFile);
                }
                using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, ITERATIONS))
                using (Aes aes = Aes.Create())
                using (CryptoStream crypto = new CryptoStream(input, aes.CreateDecryptor(kdf.GetBytes(32), iv), CryptoStreamMode.Read))
                using (FileStream output = File.Create(outFile))
                {
                    crypto.CopyTo(output);
                }
            }
        }
    }
}
