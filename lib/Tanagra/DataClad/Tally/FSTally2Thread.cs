using Tanagra.DataClad.Utility;

namespace Tanagra.Utility
{
    /// <summary>
    /// An FSTally2Command without a parent control: Run starts the count on its worker thread,
    /// which can be suspended, resumed and cancelled. Notify is raised on the worker thread with
    /// this object as sender.
    /// </summary>
    public class FSTally2Thread
    {
        public delegate void Tally2ProgressEventHandler(object sender, FSTally2Command.Tally2ProgressEventArgs args);

        #region Members

        private FSTally2Command mCommand;

        public event Tally2ProgressEventHandler Notify;

        #endregion

        public FSTally2Thread(FSTally2 mask, string[] paths, bool subFolders, string[] extensions, string tag,
            PathSpec[] exclusions, Blacklist blacklist, bool hiddenFolders, bool distribution)
        {
            mCommand = new FSTally2Command(null, mask, paths, subFolders, extensions, tag, exclusions, blacklist,
                hiddenFolders, distribution);
            mCommand.Notify += delegate(object sender, FSTally2Command.Tally2ProgressEventArgs args)
            {
                Tally2ProgressEventHandler notify = Notify;
                if (notify != null)
                {
                    notify(this, args);
                }
            };
        }

        public FSTally2Info TallyInfo
        {
            get { return mCommand.TallyInfo; }
        }

        public bool CancelRequested
        {
            get { return mCommand.CancelRequested; }
            set { mCommand.CancelRequested = value; }
        }

        public void Run()
        {
            mCommand.Start();
        }

        public void Suspend()
        {
            mCommand.Suspend();
        }

        public void Resume()
        {
            mCommand.Resume();
        }
    }
}
