using System;

namespace Tanagra.DataClad
{
    /// <summary>
    /// Picks a rule by its id within one plan (provider instance); Guid.Empty as provider matches
    /// the rule in any plan (the default rules carry the empty provider id).
    /// </summary>
    public class RuleMatch
    {
        private Guid mProviderId;
        private Guid mRuleId;

        public RuleMatch(Guid providerId, Guid ruleId)
        {
            mProviderId = providerId;
            mRuleId = ruleId;
        }

        public bool Matches(ProcessingRules.ProcessingRuleRow row)
        {
            return ProcessingRulesHelper.SameId(row.ID, mRuleId.ToString()) &&
                (mProviderId == Guid.Empty || ProcessingRulesHelper.SameId(row.ProviderID, mProviderId.ToString()));
        }
    }

    /// <summary>
    /// The Action of a rule.
    /// </summary>
    public enum ProcessingRulesAction
    {
        Include,
        Exclude
    }
}
