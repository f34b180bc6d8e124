/*
 * Pairs a condition check with an action; each takes the target and a parameter dictionary and
 * returns a result.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
    public interface IConditionAction
    {
        IRuleExecutionResult CheckCondition(
            object target,
            IDictionary<string, IParameter> context);

        IRuleExecutionResult ExecuteAction(
            object target,
            IDictionary<string, IParameter> context);
    }
}
