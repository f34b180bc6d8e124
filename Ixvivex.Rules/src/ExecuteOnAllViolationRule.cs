/*
 * Runs every rule's action only when every rule's condition fails. isTargetCompliant starts true
 * and is cleared by any condition that succeeds, so with no rules it stays true and no action
 * runs. The returned result is built from the condition-check results.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
    public class ExecuteOnAllViolationRule : RuleExecutionStrategy
    {
        public static readonly ExecuteOnAllViolationRule Instance = new ExecuteOnAllViolationRule(false);
        public static readonly ExecuteOnAllViolationRule CheckOnlyInstance = new ExecuteOnAllViolationRule(true);

        protected ExecuteOnAllViolationRule(bool checkOnly) : base (checkOnly) {}

        public override IRuleExecutionResult Execute(IEnumerable<IRule> rules, object target, IDictionary<string, IParameter> context)
        {
            bool isTargetCompliant = true;
            List<IRuleExecutionResult> executionResults = new List<IRuleExecutionResult>();

            foreach (IRule rule in rules)
            {
                IRuleExecutionResult ruleValidationResult = rule.CheckCondition(target, context);
                executionResults.Add(ruleValidationResult);
                if (ruleValidationResult.Succeeded == true) { isTargetCompliant = false; }
            }

            if (isTargetCompliant && !CheckOnly)
            {
                foreach (IRule rule in rules)
                {
                    rule.ExecuteAction(target, context);
                }
            }

            if(executionResults.Count == 1 && executionResults[0].Succeeded == isTargetCompliant)
            {
                return executionResults[0];
            }

            // Succeeded here is true when every condition failed. For example, two rules whose
            // checks both fail give a succeeding composite that holds two failed check results.
            return new RuleExecutionResult(succeeded: isTargetCompliant, message: string.Empty, code: null, severity: RuleSeverity.Info, composites: executionResults.ToArray());
        }
    }
}
