/*
 * Fills the Hashtable that RestoreResultCtrl takes, clicks its button and reports which event was
 * raised. The test maps the restore folder, count and task to a "next" or "exit" outcome.
 */
using System.Collections;
using System.Windows.Forms;
using Gartelix.Client.UI.Restore;
using Tanagra.DataClad.Providers;
using Xunit;

namespace Gartelix.Tests
{
    public class UIRestoreResultTests
    {
        private static string Click(string restoreFolder, int count, RuleTask task)
        {
            // These keys and value types are what the control reads: an int count, a folder
            // string, a cancel flag, two lists and the task.
            Hashtable ht = new Hashtable();
            ht["restore_count"] = count;
            ht["restore_folder"] = restoreFolder;
            ht["user_cancelled"] = false;
            ht["restore_errors"] = new ArrayList();
            ht["restore_msg"] = new ArrayList();
            ht["task"] = task;
            string raised = null;
            using (RestoreResultCtrl ctrl = new RestoreResultCtrl(ht))
            {
                ctrl.NextClicked += delegate { raised = "next"; };
                ctrl.ExitClicked += delegate { raised = "exit"; };
                ((Button)ctrl.Controls.Find("mButton", true)[0]).PerformClick();
            }
            // Stays null if the click raised neither event.
            return raised;
        }

        [Fact]
        public void ResultGoesOnOnlyAfterFilesWentBackToTheirPlaceForARestoreThatCanReactivate()
        {
            // "next" needs all three of an empty restore folder (files back in their own place), a
            // non-zero count and RestoreFiles.
            Assert.Equal("next", Click(string.Empty, 3, RuleTask.RestoreFiles));
            // Files restored to another folder end the flow.
            Assert.Equal("exit", Click("/tmp/restored", 3, RuleTask.RestoreFiles));
            Assert.Equal("exit", Click(string.Empty, 0, RuleTask.RestoreAndDisable));
            // Even with files restored in place, only RestoreFiles goes on.
            Assert.Equal("exit", Click(string.Empty, 3, RuleTask.RestoreAndEnable));
        }
    }
}
