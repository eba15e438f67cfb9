/*
 * Declares the delegate types and event argument classes that carry engine news to listeners: a
 * file starting or finishing processing with its result code, the percent progress of one file, a
 * status change of the engine or a plan, a plan added or deleted, and a drive arriving or leaving,
 * plus the exception for an engine that cannot be reached or fails to answer. Every argument class
 * is serializable and read-only: each value is set once in the constructor and exposed through a
 * getter.
 */
using System;
using Tanagra.DataClad.Providers.ResultCodes;
using Tanagra.DataClad.Utility;

namespace Tanagra.DataClad
{
    /// <summary>
    /// One handler type serves both the begin and finish events of a plan, so Result is also
    /// present when processing has only started.
    /// </summary>
    public delegate void ProcessingEventHandler(object sender, ProcessingEventArgs args);
    public delegate void ProcessingProgressEventHandler(object sender, ProcessingProgressEventArgs args);
    public delegate void EngineControllerStatusChangedHandler(object sender, EngineControllerStatusChangedEventArgs args);
    public delegate void MessageSinksChangedHandler(object sender, MessageSinksChangedEventArgs args);
    /// <summary>
    /// The argument type is taken from the Providers namespace, not from the classes below.
    /// </summary>
    public delegate void MessageSinkControllerNotifyDestinationStatusHandler(object sender,
        Tanagra.DataClad.Providers.NotifyDestinationStatusEventArgs args);

    /// <summary>
    /// A file the plan starts or has finished processing, with the result.
    /// </summary>
    [Serializable]
    public class ProcessingEventArgs : EventArgs
    {
        private string mFile;
        private ResultCode mResult;

        public ProcessingEventArgs(string file, ResultCode result)
        {
            mFile = file;
            mResult = result;
        }

        public string File
        {
            get { return mFile; }
        }

        public ResultCode Result
        {
            get { return mResult; }
        }
    }

    /// <summary>
    /// How far (percent) the plan is with one file.
    /// </summary>
    [Serializable]
    public class ProcessingProgressEventArgs : EventArgs
    {
        private string mFile;
        /// <summary>
        /// A percent by the class summary; the constructor stores any int without checking its
        /// range.
        /// </summary>
        private int mProgress;

        public ProcessingProgressEventArgs(string file, int progress)
        {
            mFile = file;
            mProgress = progress;
        }

        public string File
        {
            get { return mFile; }
        }

        public int Progress
        {
            get { return mProgress; }
        }
    }

    /// <summary>
    /// Raised by the engine and by each plan alike; both OnStatusChanged events use this argument
    /// type.
    /// </summary>
    [Serializable]
    public class EngineControllerStatusChangedEventArgs : EventArgs
    {
        private StatusCode mStatus;

        public EngineControllerStatusChangedEventArgs(StatusCode status)
        {
            mStatus = status;
        }

        public StatusCode Status
        {
            get { return mStatus; }
        }
    }

    /// <summary>
    /// A plan (message sink) was added or deleted.
    /// </summary>
    [Serializable]
    public class MessageSinksChangedEventArgs : EventArgs
    {
        private Guid mMessageSinkId;

        public MessageSinksChangedEventArgs(Guid messageSinkId)
        {
            mMessageSinkId = messageSinkId;
        }

        public Guid MessageSinkId
        {
            get { return mMessageSinkId; }
        }
    }

    /// <summary>
    /// A drive arrived or was removed.
    /// </summary>
    [Serializable]
    public class DeviceEventArgs : EventArgs
    {
        /// <summary>
        /// The members take the default values 0 and 1, so they cannot be compared with the raw
        /// numeric codes of the Windows device messages they are named after.
        /// </summary>
        public enum EventType
        {
            DBT_DEVICEARRIVAL,
            DBT_DEVICEREMOVECOMPLETE
        }

        private EventType mEvent;
        /// <summary>
        /// Stored as given; no format is checked here.
        /// </summary>
        private string mDriveLetter;

        public DeviceEventArgs(EventType eventType, string driveLetter)
        {
            mEvent = eventType;
            mDriveLetter = driveLetter;
        }

        public EventType Event
        {
            get { return mEvent; }
        }

        public string DriveLetter
        {
            get { return mDriveLetter; }
        }
    }

    /// <summary>
    /// The engine could not be reached or failed to answer.
    /// </summary>
    [Serializable]
    public class ServiceNotRespondingException : Exception
    {
        public ServiceNotRespondingException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the failure that caused the engine to go unanswered as InnerException.
        /// </summary>
        public ServiceNotRespondingException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
