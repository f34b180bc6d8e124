/*
 * Extension point for code that registers rules into a rule engine.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.Rules
{
    [ExtensionPoint(RuleConstants.RuleInstaller, RuleConstants.BundleId, Name = "Rule Installer")]
    public interface IRuleInstaller
    {
        void Install(IRuleEngine ruleEngine);
    }
}
