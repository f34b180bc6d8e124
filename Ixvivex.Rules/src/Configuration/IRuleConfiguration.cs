/*
 * Declares what a rule configuration reports: target type and implementation names.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.Rules.Configuration
{
    public interface IRuleConfiguration : IRuntimePart
    {
        string TargetType { get; }
        string Implementation { get; }
    }
}
