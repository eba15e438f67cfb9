using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// A backup belongs to another computer or user.
    /// </summary>
    [Serializable]
    public class OwnershipException : Exception
    {
        public OwnershipException(string message) : base(message) { }
        public OwnershipException(string message, Exception inner) : base(message, inner) { }
    }
}
