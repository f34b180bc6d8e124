/*
 * Declares a context name paired with a read-only collection of rule ids.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Rules.Configuration
{
    public interface IRuleSetContextConfiguration : IRuntimePart
    {
        string Context { get; }
        IReadOnlyCollection<string> RuleIds { get; }
    }
}
