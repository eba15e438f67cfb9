using System;
using Gartelix.Server.Providers;
using Tanagra.DataClad.Providers;
using Xunit;

namespace Gartelix.Tests
{
    public class ProviderOnlineTests
    {
        [Fact]
        public void OnlinePlanNameIsCheckedByTheStoreOnlyForANewPlanAndItsSpaceNeverRunsOut()
        {
            using (BackupOnlineProviderConfigPanel panel = new BackupOnlineProviderConfigPanel())
            {
                Assert.True(panel.ValidateJobName("My plan", RuleTask.RENAME));
                Assert.True(panel.ValidateJobName("My plan", RuleTask.RELINK_VERIFY));
                Assert.True(panel.ValidateJobName("My plan", RuleTask.INVALID));
                // Without a store that answers, a new plan's name is refused.
                Assert.False(panel.ValidateJobName("My plan", RuleTask.CreateNew));

                SpaceInfo space = panel.GetSpaceInformation(null);
                Assert.Equal(ProviderDestinationStatus.Good, space.Status);
                Assert.Equal(UInt64.MaxValue, space.Available);
            }
        }
    }
}
