using System;

namespace Gartelix.Client.UI
{
    /// <summary>
    /// Describes which backup settings the advanced configuration screen opens: those of a plan
    /// still to be created, or those saved for an existing plan.
    /// </summary>
    public class OpenSelectedSettingsEventArgs : EventArgs
    {
        #region Data members
        private bool mSaveSettings;
        private bool mForCreateBackup;
        private Guid mId;
        private ProcessingRules mProcessingRules;
        private bool mEncrypted;
        #endregion

        #region Constructor
        /// <summary>
        /// The revision count, revision switch and password stay with the create-backup controller
        /// that supplied them, so they are not kept here.
        /// </summary>
        public OpenSelectedSettingsEventArgs(bool saveSettings, bool forCreateBackup, Guid id, ProcessingRules rules,
            int revisions, bool revisionsEnabled, bool encrypted, string password = null)
        {
            mSaveSettings = saveSettings;
            mForCreateBackup = forCreateBackup;
            mId = id;
            mProcessingRules = rules;
            mEncrypted = encrypted;
        }
        #endregion

        #region Properties
        /// <summary>
        /// True when changes are saved to an existing plan.
        /// </summary>
        public bool SaveSettings
        {
            get { return mSaveSettings; }
        }

        /// <summary>
        /// True when the settings are edited for a backup not created yet.
        /// </summary>
        public bool ForCreateBackup
        {
            get { return mForCreateBackup; }
        }

        /// <summary>
        /// The plan's instance id; Guid.Empty before the plan exists.
        /// </summary>
        public Guid Id
        {
            get { return mId; }
        }

        public ProcessingRules ProcessingRules
        {
            get { return mProcessingRules; }
        }

        public bool Encrypted
        {
            get { return mEncrypted; }
        }
        #endregion
    }
}
