/*
 * Packages one backup plan's activity tile as readonly fields. The single constructor sets every
 * field once, copying each argument into the field of the same name. It does no checking or
 * converting, so null strings or null tables pass through unchanged.
 */
using System;
using System.Collections;
using Tanagra.DataClad.Utility;

namespace Gartelix.Client.UI
{
    /// <summary>
    /// A snapshot of one backup plan's activity tile, sent to listeners of
    /// ActivityPlanPanelCtrl.OnUpdateGuiNotify.
    /// </summary>
    public class BackUpActivityEventArgs : EventArgs
    {
        /// <summary>
        /// The fields are readonly, so a listener cannot reassign them after the event is raised.
        /// </summary>
        public readonly bool DestinationAvailable;
        public readonly bool WarningsOrErrors;
        public readonly StatusCode Status;
        public readonly string PlanName;
        public readonly string PendingText;
        public readonly int Progress;
        public readonly string StatusText1;
        public readonly string StatusText2;
        public readonly string BackedUpText;
        /// <summary>
        /// Both tables are stored by reference, not copied. Entries the sender changes later are
        /// visible to every listener holding this object.
        /// </summary>
        public readonly Hashtable BackedUpFileTypeCount;
        public readonly Hashtable BackedUpFileTypeSize;
        public readonly ulong FreeSpace;

        public BackUpActivityEventArgs(bool destinationAvailable, bool warningsOrErrors, StatusCode status,
            string planName, string pendingText, int progress, string statusText1, string statusText2,
            string backedUpText, Hashtable backedUpFileTypeCount, Hashtable backedUpFileTypeSize, ulong freeSpace)
        {
            DestinationAvailable = destinationAvailable;
            WarningsOrErrors = warningsOrErrors;
            Status = status;
            PlanName = planName;
            PendingText = pendingText;
            Progress = progress;
            StatusText1 = statusText1;
            StatusText2 = statusText2;
            BackedUpText = backedUpText;
            BackedUpFileTypeCount = backedUpFileTypeCount;
            BackedUpFileTypeSize = backedUpFileTypeSize;
            FreeSpace = freeSpace;
        }
    }
}
