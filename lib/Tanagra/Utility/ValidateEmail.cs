using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Tanagra.Utility
{
    /// <summary>
    /// Checks and tidies e-mail addresses.
    /// </summary>
    public static class ValidateEmail
    {
        private static readonly Regex mAddress = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// True for one address of the form name@domain.tld.
        /// </summary>
        public static bool isValid(string email)
        {
            return email != null && mAddress.IsMatch(email.Trim());
        }

        /// <summary>
        /// A list of addresses (separated by commas, semicolons or spaces) with each address once,
        /// ignoring case, joined by ", ".
        /// </summary>
        public static string RemoveDuplicateEmails(string emails)
        {
            List<string> unique = new List<string>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string email in (emails ?? String.Empty).Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (seen.Add(email))
                {
                    unique.Add(email);
                }
            }
            return String.Join(", ", unique.ToArray());
        }
    }
}
