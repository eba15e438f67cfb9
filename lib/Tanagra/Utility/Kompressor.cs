using System.IO;
using System.IO.Compression;

namespace Tanagra.Utility
{
    /// <summary>
    /// Compresses files (log files that the user mails in).
    /// </summary>
    public static class Kompressor
    {
        /// <summary>
        /// Writes a gzip copy of the file beside it and returns its path (the file name plus ".gz").
        /// </summary>
        public static string CompressFile(string path)
        {
            string packed = path + ".gz";
            using (FileStream input = File.OpenRead(path))
            using (FileStream output = File.Create(packed))
            using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
            {
                input.CopyTo(zip);
            }
            return packed;
        }
    }
}
