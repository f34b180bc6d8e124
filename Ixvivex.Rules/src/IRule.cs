/*
 * A condition-action pair with a target type and inconsistent-state flag.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Rules
{
    public interface IRule : IConditionAction, IRuntimePart
    {
        Type TargetType { get; }
        bool AllowInconsistentState { get; }
    }
}
