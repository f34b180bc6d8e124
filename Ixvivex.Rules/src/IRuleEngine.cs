/*
 * Declares the rule registry. Rules are looked up by id, rule type, target type, context name or
 * target object. They are checked against a target through a supplied strategy, and rules can be
 * added, removed or tested for membership.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
    public interface IRuleEngine
    {
        IRule GetRule(string id);
        IRule GetRule(Type ruleType);
        T GetRule<T>() where T : IRule;
        IEnumerable<IRule> GetRulesForType(Type targetType);
        IEnumerable<IRule> GetRulesForContext(string context);
        IEnumerable<IRule> GetRulesFor(object targetObject);
        IRuleExecutionResult CheckRuleForTarget(
            string id,
            IRuleExecutionStrategy ruleExecutionStrategy,
            object target,
            IDictionary<string, IParameter> context);
        /// <summary>
        /// T is constrained to IRule, so it names the rule's own type, as in GetRule&lt;T&gt;, not
        /// the target type.
        /// </summary>
        IRuleExecutionResult CheckRuleWithTypeOnTarget<T>(
            IRuleExecutionStrategy ruleExecutionStrategy,
            object target, IDictionary<string, IParameter> context)
            where T : IRule;
        IRuleExecutionResult CheckRulesForTarget(
            IRuleExecutionStrategy ruleExecutionStrategy,
            object target,
            IDictionary<string, IParameter> context);
        /// <summary>
        /// The type used to select rules is passed separately from the target object the strategy
        /// runs them on.
        /// </summary>
        IRuleExecutionResult CheckRulesForTargetTypeOnTarget(
            IRuleExecutionStrategy ruleExecutionStrategy,
            Type rulesTargetType,
            object target,
            IDictionary<string, IParameter> context);

        void AddRule(IRule rule);
        void AddRule(string extensionId);

        void RemoveRule(string id);

        bool ContainsRule(IRule rule);
        bool ContainsRule(string id);
    }
}
