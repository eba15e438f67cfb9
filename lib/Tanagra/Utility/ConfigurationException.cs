using System;

namespace Tanagra.Utility
{
    /// <summary>
    /// A backup destination or plan is set up wrongly or cannot be reached with its settings.
    /// </summary>
    [Serializable]
    public class ConfigurationException : Exception
    {
        public ConfigurationException(string message) : base(message) { }
        public ConfigurationException(string message, Exception inner) : base(message, inner) { }
    }
}
