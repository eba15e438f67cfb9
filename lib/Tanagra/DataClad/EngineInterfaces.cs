/*
 * Declares the contracts between a client and the backup engine: IEngineController lists plans,
 * finds them by Guid, changes and checks them, and raises events when a plan is added or deleted
 * or its status changes. Each plan is reached through IMessageSinkController, which raises
 * per-file processing, progress and notification events and answers for its queue, space, counts,
 * current file and logs. QueueStats, QueueElement and ActiveArrayList2 are serializable data types
 * for queue figures and log entries.
 */
using System;
using System.Collections;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Utility;

namespace Tanagra.DataClad
{
    /// <summary>
    /// The backup engine: its plans (message sinks) and their control.
    /// </summary>
    public interface IEngineController
    {
        /// <summary>
        /// Handlers receive the Guid of the added or deleted plan through
        /// MessageSinksChangedEventArgs.
        /// </summary>
        event MessageSinksChangedHandler OnMessageSinkAdded;
        event MessageSinksChangedHandler OnMessageSinkDeleted;
        event EngineControllerStatusChangedHandler OnStatusChanged;

        StatusCode GetStatus();
        IMessageSinkController[] EnumMessageSinkControllers();
        /// <summary>
        /// Plans are identified by the same Guid that GetMessageSinkId returns.
        /// </summary>
        IMessageSinkController GetMessageSinkControllerById(Guid id);
        void ConfigMessageSink(Guid id);
        void DeleteMessageSink(Guid id);
        void VerifyAllMessageSinks();
        void VerifyMessageSink(Guid id, bool full);
        void EnableWatcher(Guid id, bool enable);
        void Pause();
        void Resume();
        void HandleDeviceEvent(DeviceEventArgs args);
    }

    /// <summary>
    /// One backup plan running in the engine.
    /// </summary>
    public interface IMessageSinkController
    {
        event ProcessingEventHandler OnProcessingBegin;
        event ProcessingEventHandler OnProcessingFinish;
        event ProcessingProgressEventHandler OnProcessingProgress;
        event EngineControllerStatusChangedHandler OnStatusChanged;
        event MessageSinkControllerNotifyDestinationStatusHandler OnNotifyDestinationStatus;
        event NotifyUserEventHandler OnNotifyUser;

        Guid GetMessageSinkId();
        string GetName();
        string PathToSettings();
        StatusCode GetStatus();
        IProvider GetProvider();
        string GetProviderType();
        void Pause(int timeoutMs, bool wait);
        void Resume();
        bool IsPaused();
        void SetIdle(bool idle);
        bool BackupComplete();
        void SetBackupComplete(bool complete);
        void SetUpdateCounts(bool update);
        bool IsScheduled();
        int GetPauseIndex();
        string GetPauseUntilTime();
        QueueStats GetPendingQueueStats();
        int GetBackedUpCount();
        /// <summary>
        /// Space figures are unsigned, unlike the int file counts below.
        /// </summary>
        ulong GetUsedSpace();
        ulong GetFreeSpace();
        Hashtable GetBackedUpFileTypeCount();
        Hashtable GetBackedUpFileTypeSize();
        int GetFileErrorCount();
        int GetFileWarningCount();
        string GetCurrentProgress();
        string GetCurrentFile();
        long GetCurrentFileSize();
        int GetCurrentFileProgressBar();
        /// <summary>
        /// The return type is object, so callers must cast; this interface does not fix the
        /// concrete type.
        /// </summary>
        object GetLastBackupTime();
        object GetLog();
        object GetErrors();
    }

    /// <summary>
    /// Files and bytes waiting in a plan's queue.
    /// </summary>
    [Serializable]
    public struct QueueStats
    {
        /// <summary>
        /// Public mutable fields on a struct: changing a copy leaves the original unchanged. count
        /// is signed while bytes is unsigned.
        /// </summary>
        public long count;
        public ulong bytes;
    }

    /// <summary>
    /// One entry of a plan's activity or error log.
    /// </summary>
    [Serializable]
    public class QueueElement
    {
    }

    /// <summary>
    /// The list a plan keeps its log in.
    /// </summary>
    [Serializable]
    public class ActiveArrayList2 : ArrayList
    {
    }
}
