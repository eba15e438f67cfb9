/*
 * Wraps a JobInfo in serializable event arguments that demand full trust of callers and
 * subclasses, and renders it as the job name followed by its id in parentheses.
 */
using System;
using System.Security.Policy;
using System.Security.Permissions;

namespace Gartelix.Client
{
    [Serializable()]
    [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSetAttribute(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class JobsChangedEventArgs : EventArgs
    {
        JobInfo		mJobInfo;

        public JobInfo Job
        {
            get
            {
                return mJobInfo;
            }
        }

        /// <summary>
        /// Keeps the reference, so later changes to the JobInfo show through Job.
        /// </summary>
        public JobsChangedEventArgs(JobInfo jobInfo)
        {
            mJobInfo = jobInfo;
        }

        public override string ToString()
        {
            // A null JobInfo throws NullReferenceException here; a null Name formats as empty
            // text.
            return String.Format("{0} ({1})",mJobInfo.Name,mJobInfo.Id);
        }
    }
}
