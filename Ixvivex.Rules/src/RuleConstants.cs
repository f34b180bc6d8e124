/*
 * Defines the ids for the rules bundle and its extension points; RulePoint and RuleInstaller link
 * the rule and installer attributes to their points.
 */
namespace Ixvivex.Rules
{
    public static class RuleConstants
    {
        public const string BundleId = "ixvivex.rules";
        public const string InternalBundleId = "ixvivex.rules.internal";
        public const string RulePoint = "ixvivex.rules.rulePoint";
        public const string RuleSetContextPoint = "ixvivex.rules.ruleSetContextPoint";
        public const string RuleEngineId = "ixvivex.rules.internal.ruleEngine";
        public const string RuleInstaller = "ixvivex.rules.installer";
    }
}
