using System;
using System.Windows.Forms;

namespace Tanagra.DataClad.Utility
{
    /// <summary>
    /// The state of the engine or of one plan. The low 16 bits (OPERATIONAL_BITS = StatusField)
    /// hold one operational status, where a larger bit is the more pressing one; bits 16-19 hold
    /// the security level (larger = worse); the bits above are state flags added to the status.
    /// Names that callers spell differently for the same status are aliases.
    /// </summary>
    [Flags]
    public enum StatusCode
    {
        /// <summary>The engine service runs and reports nothing else.</summary>
        BACKUP_SERVICE_RUNNING = 0,
        Running = BACKUP_SERVICE_RUNNING,

        Idle = 0x1,
        idle = Idle,
        Waiting = 0x2,
        Pending = Waiting,
        Scanning = 0x4,
        Backup = 0x8,
        /// <summary>A plan copies its files: the main window's Copying, the shell's backing_up.</summary>
        Copying = 0x10,
        Executing = Copying,
        backing_up = Copying,
        Paused = 0x20,
        paused = Paused,
        PausedStop = 0x40,
        Disabled = 0x80,
        Aborted = 0x100,
        Error = 0x200,
        error = Error,
        STATUS_NOT_AVAILABLE = 0x8000,
        OPERATIONAL_BITS = 0xFFFF,
        StatusField = OPERATIONAL_BITS,

        LOCAL_BACKUP_NEEDED = 0x10000,
        OFFSITE_BACKUP_NEEDED = 0x20000,
        LOCAL_BACKUP_FAILED = 0x30000,
        OFFSITE_BACKUP_FAILED = 0x40000,
        BACKUP_DISABLED = 0x50000,
        SECURITY_LEVEL_BITS = 0xF0000,

        MSC_INITIALIZING = 0x100000,
        MSC_REBUILD = 0x200000,
        SYNCING = 0x400000
    }

    /// <summary>
    /// Texts for the user that tell a status.
    /// </summary>
    public static class StatusCodeFormatter
    {
        /// <summary>
        /// The status in a few words; shortForm leaves out the detail that follows a dash.
        /// </summary>
        public static string ToFriendlyString(StatusCode status, bool shortForm)
        {
            string text;
            switch (status & StatusCode.StatusField)
            {
                case StatusCode.Idle: text = "Idle"; break;
                case StatusCode.Waiting: text = "Waiting"; break;
                case StatusCode.Scanning: text = "Scanning"; break;
                case StatusCode.Backup: text = "Backing up"; break;
                case StatusCode.Copying: text = "Copying"; break;
                case StatusCode.Paused: text = "Paused"; break;
                case StatusCode.PausedStop: text = "Stopped"; break;
                case StatusCode.Disabled: text = "Disabled"; break;
                case StatusCode.Aborted: text = "Aborted"; break;
                case StatusCode.Error: text = "Error"; break;
                case StatusCode.STATUS_NOT_AVAILABLE: text = "Status not available"; break;
                default: text = "Running"; break;
            }
            if (!shortForm)
            {
                string extended = GetExtendedString(status);
                if (extended.Length > 0)
                {
                    text += " - " + extended;
                }
            }
            return text;
        }

        /// <summary>
        /// The state flags carried with the status ("Initializing", "Rebuilding", "Synchronizing"),
        /// or "".
        /// </summary>
        public static string GetExtendedString(StatusCode status)
        {
            if ((status & StatusCode.MSC_INITIALIZING) != 0)
            {
                return "Initializing";
            }
            if ((status & StatusCode.MSC_REBUILD) != 0)
            {
                return "Rebuilding";
            }
            if ((status & StatusCode.SYNCING) != 0)
            {
                return "Synchronizing";
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Shows an error of a sign-in or account form: code and message, with optional data.
    /// </summary>
    public delegate void SetErrorDelegate(Control userControl, string errorCode, string errorMessage, object optionalData);
}
