/*
 * Defines what providers hand to the rest of the program: event arguments for a message to the
 * user and for a destination's change of availability, and exceptions for backup name problems and
 * for stops that need the user. Each argument object takes all its values in the constructor and
 * exposes them only through getters, so it cannot change once raised.
 */
using System;
using Tanagra.DataClad.Providers.ResultCodes;

namespace Tanagra.DataClad.Providers
{
    public delegate void NotifyUserEventHandler(object sender, NotifyUserEventArgs args);

    /// <summary>
    /// A message of a provider for the user.
    /// </summary>
    [Serializable]
    public class NotifyUserEventArgs : EventArgs
    {
        public enum NotifyUserFlag
        {
            Info,
            Warning,
            Error,
            Permanent
        }

        private NotifyUserFlag mFlag;
        private string mCaption;
        private string mMessage;
        private string mUrl;

        /// <summary>
        /// Values are stored unchecked, so null strings pass straight through to the getters.
        /// </summary>
        public NotifyUserEventArgs(NotifyUserFlag flag, string caption, string message, string url)
        {
            mFlag = flag;
            mCaption = caption;
            mMessage = message;
            mUrl = url;
        }

        public NotifyUserFlag Flag
        {
            get { return mFlag; }
        }

        public string Caption
        {
            get { return mCaption; }
        }

        public string Message
        {
            get { return mMessage; }
        }

        public string Url
        {
            get { return mUrl; }
        }
    }

    /// <summary>
    /// The destination of a plan was lost or found again.
    /// </summary>
    [Serializable]
    public class NotifyDestinationStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Several names share a value: Available and RegainAccess are 0, while NotAvailable,
        /// Unavailable and LostAccess are 1. A switch may list only one name per value, and
        /// ToString may show any of the aliases.
        /// </summary>
        public enum State
        {
            Available,
            RegainAccess = Available,
            NotAvailable,
            Unavailable = NotAvailable,
            LostAccess = NotAvailable
        }

        private State mStatus;

        public NotifyDestinationStatusEventArgs(State status)
        {
            mStatus = status;
        }

        public State Status
        {
            get { return mStatus; }
        }
    }

    [Serializable]
    public class DuplicateBackupNameException : Exception
    {
        public DuplicateBackupNameException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class IllegalBackupNameException : Exception
    {
        public IllegalBackupNameException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The backup cannot go on until the user acts (e.g. frees space).
    /// </summary>
    [Serializable]
    public class UserInterventionRequiredException : Exception
    {
        private ResultCode mResult;

        public UserInterventionRequiredException(ResultCode result, string message, Exception inner)
            : base(message, inner)
        {
            // Set only here and read through Result; message and inner go to the base Exception.
            mResult = result;
        }

        public ResultCode Result
        {
            get { return mResult; }
        }
    }
}
