using System;
using Gartelix.Client.UI.Configuration;

namespace Gartelix.Client.UI
{
    /// <summary>
    /// A rule row the user added to the backup selection.
    /// </summary>
    public class AddRuleActionEventArgs : EventArgs
    {
        private ProcessingRules.ProcessingRuleRow mRow;

        public AddRuleActionEventArgs(ProcessingRules.ProcessingRuleRow row)
        {
            mRow = row;
        }

        public ProcessingRules.ProcessingRuleRow ProcessingRuleRow
        {
            get { return mRow; }
        }
    }

    /// <summary>
    /// A rule row the user removed from the include or exclude list.
    /// </summary>
    public class RemoveRuleActionEventArgs : EventArgs
    {
        private ProcessingRules.ProcessingRuleRow mRow;

        /// <summary>
        /// The list and the rule's category are known to the handler from the row itself.
        /// </summary>
        public RemoveRuleActionEventArgs(RulesAction action, ProcessingRules.ProcessingRuleRow row,
            ProcessingRuleTallyThread.RuleCategory category)
        {
            mRow = row;
        }

        public ProcessingRules.ProcessingRuleRow ProcessingRuleRow
        {
            get { return mRow; }
        }
    }

    /// <summary>
    /// A tag the user removed from the backup selection.
    /// </summary>
    public class RemoveTagRuleActionEventArgs : EventArgs
    {
        private string mTag;

        public RemoveTagRuleActionEventArgs(RulesAction action, string tag)
        {
            mTag = tag;
        }

        public string Tag
        {
            get { return mTag; }
        }
    }

    /// <summary>
    /// A folder the user added to the include or exclude list, with the file extensions it is
    /// limited to (none means every file).
    /// </summary>
    public class AddPathRuleActionEventArgs : EventArgs
    {
        private RulesAction mAction;
        private string mPath;
        private string[] mExtensions;

        public AddPathRuleActionEventArgs(RulesAction action, string path, string[] fileExtensions)
        {
            mAction = action;
            mPath = path;
            mExtensions = fileExtensions;
        }

        public RulesAction RulesAction
        {
            get { return mAction; }
        }

        public string Path
        {
            get { return mPath; }
        }

        public string[] FileExtensions
        {
            get { return mExtensions; }
        }
    }

    /// <summary>
    /// A tag, with the folders searched for it, that the user added to the backup selection.
    /// </summary>
    public class AddTagRuleActionEventArgs : EventArgs
    {
        private RulesAction mAction;
        private TagItem mTagItem;

        public AddTagRuleActionEventArgs(RulesAction action, TagItem tagItem)
        {
            mAction = action;
            mTagItem = tagItem;
        }

        public RulesAction RulesAction
        {
            get { return mAction; }
        }

        public TagItem TagItem
        {
            get { return mTagItem; }
        }
    }

    /// <summary>
    /// Asks the host to show the add-rule screen for the given rule set.
    /// </summary>
    public class DisplayAddBackupRuleCtrlEventArgs : EventArgs
    {
        public readonly ProcessingRules ProcessingRules;

        public DisplayAddBackupRuleCtrlEventArgs(ProcessingRules rules)
        {
            ProcessingRules = rules;
        }
    }

    /// <summary>
    /// Not raised with any data a listener reads; declared by QuickPickChangeEventHandler.
    /// </summary>
    public class UpdateSelectedQuickPickEventArgs : EventArgs
    {
    }
}
