/*
 * Runs the actions of only those rules whose conditions hold, provided at least one does.
 * EvaluateRules checks each condition and notes the passing rules. Unless the strategy is
 * check-only, it replaces the collected check results with those rules' action results. Execute
 * always wraps the results in a new composite whose success means some condition held.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
    public class ExecuteOnAtLeastOneComplianceRule : RuleExecutionStrategy
    {
        public static readonly ExecuteOnAtLeastOneComplianceRule Instance = new ExecuteOnAtLeastOneComplianceRule(false);
        public static readonly ExecuteOnAtLeastOneComplianceRule CheckOnlyInstance = new ExecuteOnAtLeastOneComplianceRule(true);

        protected ExecuteOnAtLeastOneComplianceRule(bool checkOnly) : base(checkOnly) {}

        #region IRuleExecutionStrategy implementation

        public override IRuleExecutionResult Execute(IEnumerable<IRule> rules, object target, IDictionary<string, IParameter> context)
        {
            List<IRuleExecutionResult> executionResults = new List<IRuleExecutionResult>();
            bool atLeastOneRuleIsEnforced = EvaluateRules(target, context, executionResults, rules);
            // The message is copied only when there is exactly one result. For example, if only
            // the second of three rules passes and actions run, that one action result's message
            // becomes the composite's message.
            string message = executionResults.Count == 1 ?
                executionResults[0].Message :
                string.Empty;
            return new RuleExecutionResult(succeeded: atLeastOneRuleIsEnforced, message: message, code: null, severity: RuleSeverity.Info, composites: executionResults.ToArray());
        }

        #endregion

        #region private methods
        private bool EvaluateRules(
            object target,
            IDictionary<string, IParameter> context,
            List<IRuleExecutionResult> results,
            IEnumerable<IRule> rules)
        {
            bool atLeastOneRuleIsEnforced = false;
            // Kept separately so that actions run only for passing rules, in their original order.
            List<IRule> rulesToExecute = new List<IRule>();

            foreach (var rule in rules)
            {
                var ruleValidationResult = rule.CheckCondition(target, context);
                results.Add(ruleValidationResult);
                if (ruleValidationResult.Succeeded == true)
                {
                    rulesToExecute.Add(rule);
                    atLeastOneRuleIsEnforced = true;
                }
            }

            if (atLeastOneRuleIsEnforced && !CheckOnly)
            {
                // Clearing also drops the failing rules' check results, so the composite then
                // holds only action results.
                results.Clear();
                foreach (var rule in rulesToExecute)
                {
                    results.Add(rule.ExecuteAction(target, context));
                }
            }
            return atLeastOneRuleIsEnforced;
        }
        #endregion
    }
}
