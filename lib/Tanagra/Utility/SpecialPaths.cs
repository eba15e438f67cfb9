using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Tanagra.Utility
{
    /// <summary>
    /// Paths written with a leading token in brackets, e.g. "[SystemDrive]" or "[MyPictures]\Holidays",
    /// as the backup rules store them. A token is "SystemDrive" (the root of the system's drive) or
    /// the name of an Environment.SpecialFolder; it resolves to this host's folder.
    /// </summary>
    public static class SpecialPaths
    {
        private static readonly Regex mToken = new Regex(@"^\[(\w+)\]");

        /// <summary>
        /// The path with its token replaced by this host's folder; a path without a token is returned
        /// as it is. An unknown token throws ArgumentException.
        /// </summary>
        public static string GetSpecialPath(string path)
        {
            Match m = mToken.Match(path ?? String.Empty);
            if (!m.Success)
            {
                return path;
            }
            string folder;
            if (m.Groups[1].Value.Equals("SystemDrive", StringComparison.OrdinalIgnoreCase))
            {
                folder = Path.GetPathRoot(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : Environment.CurrentDirectory);
            }
            else
            {
                Environment.SpecialFolder special;
                if (!Enum.TryParse(m.Groups[1].Value, true, out special))
                {
                    throw new ArgumentException("Unknown special path " + m.Value, "path");
                }
                // Mono gives the home folder for My Documents; the documents live in its Documents folder.
                folder = special == Environment.SpecialFolder.MyDocuments && Environment.OSVersion.Platform == PlatformID.Unix
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents")
                    : Environment.GetFolderPath(special);
            }
            string rest = path.Substring(m.Length).TrimStart('\\', '/');
            return rest.Length == 0 ? folder : Path.Combine(folder, rest.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// The name to show for a rule description: a token becomes its words ("[MyPictures]" gives
        /// "My Pictures"); other text is returned as it is.
        /// </summary>
        public static string GetSpecialName(string description)
        {
            Match m = mToken.Match(description ?? String.Empty);
            if (!m.Success)
            {
                return description;
            }
            return Regex.Replace(m.Groups[1].Value, "(?<=[a-z])(?=[A-Z])", " ") + description.Substring(m.Length);
        }
    }
}
