using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// A backup was made by a version of the program this one cannot read.
    /// </summary>
    [Serializable]
    public class VersionMismatchException : Exception
    {
        public VersionMismatchException(string message) : base(message) { }
        public VersionMismatchException(string message, Exception inner) : base(message, inner) { }
    }
}
