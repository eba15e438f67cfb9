using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// A failure of the program's own logic (not of the system or the user's input).
    /// </summary>
    public class GalvilixException : Exception
    {
        public GalvilixException(string message) : base(message)
        {
        }
    }
}
