using System;
using System.Collections;

namespace Gartelix.Client.UI
{
    /// <summary>
    /// The destination chosen on the create-backup screen.
    /// </summary>
    public class CreateBackupEventArgs : EventArgs
    {
        private DestinationItem mDestinationItem;

        /// <summary>
        /// The selected file types stay with the screen, which keeps them up to date.
        /// </summary>
        public CreateBackupEventArgs(DestinationItem destinationItem, Hashtable selectedFileTypes)
        {
            mDestinationItem = destinationItem;
        }

        public DestinationItem DestinationItem
        {
            get { return mDestinationItem; }
        }
    }
}
