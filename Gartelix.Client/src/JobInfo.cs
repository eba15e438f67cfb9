/*
 * Holds a job's identifier, name and message-sink controller as settable properties, so a JobInfo
 * can be built empty and filled in later, or created with its id and name.
 */
using System;
using Tanagra.DataClad;

namespace Gartelix.Client
{
    public sealed class JobInfo
    {
        Guid        mGuid;
        string      mName;

        IMessageSinkController  mController;

        public Guid Id      
        {
            get
            {
                return mGuid;
            }
            set
            {
               mGuid = value;
            }

        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public IMessageSinkController Controller
        {
            get
            {
                return mController;
            }
            set
            {
                mController = value;
            }
        }

        /// <summary>
        /// Leaves Id as Guid.Empty and Name as null until the setters run.
        /// </summary>
        public JobInfo()
        {
        }

        /// <summary>
        /// Controller is not set here and stays null until assigned through its property.
        /// </summary>
        public JobInfo(Guid id, string name)
        {
            mGuid = id;
            mName = name;
        }
    }
}
