/*
 * Runs a set of rules against one target and combines their outcomes.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
	public interface IRuleExecutionStrategy
    {
		IRuleExecutionResult Execute(
			IEnumerable<IRule> rules,
			object target,
			IDictionary<string, IParameter> context);
    }
}
