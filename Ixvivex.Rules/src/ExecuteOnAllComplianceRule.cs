/*
 * Runs every rule's action only when every rule's condition holds. Conditions are checked first,
 * with one result collected per rule. If all succeed and the strategy is not check-only, those
 * results are replaced by the action results. A single result is returned unwrapped; otherwise the
 * results are wrapped in a composite whose success reflects only the condition checks.
 */
using System.Collections.Generic;

namespace Ixvivex.Rules
{
    public class ExecuteOnAllComplianceRule : RuleExecutionStrategy
    {
        public static readonly ExecuteOnAllComplianceRule Instance = new ExecuteOnAllComplianceRule(false);
        public static readonly ExecuteOnAllComplianceRule CheckOnlyInstance = new ExecuteOnAllComplianceRule(true);

        protected ExecuteOnAllComplianceRule(bool checkOnly) : base(checkOnly) { }

        public override IRuleExecutionResult Execute(
            IEnumerable<IRule> rules,
            object target,
            IDictionary<string, Core.Runtime.Parameterization.IParameter> context)
        {
            var isTargetCompliant = true;
            var executionResults = new List<IRuleExecutionResult>();
            foreach (var rule in rules)
            {
                var ruleValidationResult = rule.CheckCondition(target, context);
                executionResults.Add(ruleValidationResult);
                if (ruleValidationResult.Succeeded == false) { isTargetCompliant = false; }
            }
            if (isTargetCompliant && !CheckOnly)
            {
                executionResults.Clear();
                // rules is enumerated a second time here, so a lazy sequence is evaluated again.
                foreach (var rule in rules)
                {
                    executionResults.Add(rule.ExecuteAction(target, context));
                }
            }
            // With no rules the count is zero, so a succeeding composite with an empty Composites
            // array is returned.
            return executionResults.Count == 1 ?
                executionResults[0] :
                new RuleExecutionResult(succeeded: isTargetCompliant, message: string.Empty, code: null, severity: RuleSeverity.Info, composites: executionResults.ToArray());
        }
    }
}
