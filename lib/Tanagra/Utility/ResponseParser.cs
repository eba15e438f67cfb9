using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// Reads a reply of the account server: its first line is the status ("ok" when the request
    /// was done, otherwise the reason it was refused); further lines carry data.
    /// </summary>
    public class ResponseParser
    {
        private readonly string mStatus;

        /// <param name="response">The reply; empty or null when the server could not be reached.</param>
        public ResponseParser(string response)
        {
            mStatus = (response ?? String.Empty).Split('\n')[0].Trim();
        }

        public bool isValidStatus()
        {
            return String.Equals(mStatus, "ok", StringComparison.OrdinalIgnoreCase);
        }
    }
}
