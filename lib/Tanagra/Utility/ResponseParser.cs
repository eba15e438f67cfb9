using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// Reads a reply of the account server: its first line is the status ("ok" when the request
    /// was done, otherwise the reason it was refused); further lines carry data.
    /// </summary>
    public class ResponseParser
    {
        private readonly string[] mLines;
        private readonly string mStatus;

        /// <param name="response">The reply; empty or null when the server could not be reached.</param>
        public ResponseParser(string response)
        {
            mLines = (response ?? String.Empty).Split('\n');
            mStatus = mLines[0].Trim();
        }

        public bool isValidStatus()
        {
            return String.Equals(mStatus, "ok", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The value of a data line "key=value"; "" when the reply has none.
        /// </summary>
        public string GetValue(string key)
        {
            foreach (string line in mLines)
            {
                if (line.StartsWith(key + "="))
                {
                    return line.Substring(key.Length + 1).Trim();
                }
            }
            return String.Empty;
        }
    }
}
