/*
 * Stops at the first rule whose condition fails. In check-only mode it returns that failed check;
 * otherwise it runs only that rule's action and returns the action's result. Later rules are
 * neither checked nor run. If every condition holds, the last check result is returned, and with
 * no rules a fresh success.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
    public class ExecuteOnlyFirstViolatingRule : RuleExecutionStrategy
    {
        public static readonly ExecuteOnlyFirstViolatingRule Instance = new ExecuteOnlyFirstViolatingRule(false);
        public static readonly ExecuteOnlyFirstViolatingRule CheckOnlyInstance = new ExecuteOnlyFirstViolatingRule(true);

        protected ExecuteOnlyFirstViolatingRule(bool checkOnly) : base(checkOnly) {}

        #region IRuleExecutionStrategy implementation
        public override IRuleExecutionResult Execute(IEnumerable<IRule> rules, object target, IDictionary<string, IParameter> context)
        {
            IRuleExecutionResult checkResult = RuleExecutionResult.Success;
            foreach (var rule in rules)
            {
                checkResult = rule.CheckCondition(target, context);
                if (checkResult.Succeeded == false)
                {
                    if (CheckOnly == true)
                    {
                        break;
                    }
                    checkResult = rule.ExecuteAction(target, context);
                    break;
                }
            }
            return checkResult;
        }
        #endregion
    }
}
