/*
 * Runs the actions of only those rules whose conditions fail, provided at least one does.
 * EvaluateRules records every check result and every failing rule. Unless the strategy is
 * check-only, it replaces the recorded results with those rules' action results. Execute reports
 * success when some condition failed.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
    public class ExecuteOnAtLeastOneViolationRule : RuleExecutionStrategy
    {
        public static readonly ExecuteOnAtLeastOneViolationRule Instance = new ExecuteOnAtLeastOneViolationRule(false);
        public static readonly ExecuteOnAtLeastOneViolationRule CheckOnlyInstance = new ExecuteOnAtLeastOneViolationRule(true);

        protected ExecuteOnAtLeastOneViolationRule(bool checkOnly) : base(checkOnly) {}

        #region IRuleExecutionStrategy implementation
        public override IRuleExecutionResult Execute(IEnumerable<IRule> rules, object target, IDictionary<string, IParameter> context)
        {
            List<IRuleExecutionResult> executionResults = new List<IRuleExecutionResult>();
            bool atLeastOneRuleIsViolated = EvaluateRules(target, context, executionResults, rules);
            // A lone result is passed through only when its Succeeded matches that outcome. One
            // failing rule whose action succeeds is returned as is. A failing action, or a
            // check-only run, is wrapped in a succeeding composite, and a single passing rule
            // gives a failed composite.
            return executionResults.Count == 1 && executionResults[0].Succeeded == atLeastOneRuleIsViolated ?
                executionResults[0] :
                new RuleExecutionResult(succeeded: atLeastOneRuleIsViolated, message: string.Empty, code: null, severity: RuleSeverity.Info, composites: executionResults.ToArray());
        }
        #endregion

        #region private methods
        private bool EvaluateRules(
            object target,
            IDictionary<string, IParameter> context,
            List<IRuleExecutionResult> results,
            IEnumerable<IRule> rules)
        {
            bool atLeastOneRuleIsViolated = false;
            List<IRule> rulesToExecute = new List<IRule>();

            foreach (var rule in rules)
            {
                var ruleValidationResult = rule.CheckCondition(target, context);
                results.Add(ruleValidationResult);
                // Here Succeeded false marks a violation, the reverse of the compliance
                // strategies.
                if (ruleValidationResult.Succeeded == false)
                {
                    rulesToExecute.Add(rule);
                    atLeastOneRuleIsViolated = true;
                }
            }

            if (atLeastOneRuleIsViolated && !CheckOnly)
            {
                // Afterwards the results hold only action results, one per failing rule, in rule
                // order.
                results.Clear();
                foreach (var rule in rulesToExecute)
                {
                    results.Add(rule.ExecuteAction(target, context));
                }
            }

            return atLeastOneRuleIsViolated;
        }
        #endregion
    }
}
